// Stands in for Amazon.S3.IO.S3FileInfo and S3DirectoryInfo of the AWSSDK.S3 .NET Framework build,
// absent from its .NET Core build: files and folders of a bucket seen as a file system. Keys may use
// '\' or '/' between folder names; a folder "a\b" is the key prefix "a/b/", and an empty folder
// is kept as a zero-length object named "a/b/".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Amazon.S3.Model;
using Amazon.Util;

namespace Amazon.S3.IO
{
	/// <summary>
	/// A file (object) of a bucket.
	/// </summary>
	public sealed class S3FileInfo
	{
		private readonly AmazonS3Client client;
		private readonly string bucket;
		private readonly string key;

		/// <summary>The file with the given key in the bucket.</summary>
		public S3FileInfo(AmazonS3Client client, string bucket, string key)
		{
			this.client = client;
			this.bucket = bucket;
			this.key = S3DirectoryInfo.ToObjectKey(key);
		}

		/// <summary>The file's key.</summary>
		public string Key { get { return key; } }

		/// <summary>The file's name (the last part of its key).</summary>
		public string Name
		{
			get { return key.Substring(key.LastIndexOf('/') + 1); }
		}

		/// <summary>True if the object exists.</summary>
		public bool Exists
		{
			get { return GetMetadata() != null; }
		}

		/// <summary>The object's size in bytes.</summary>
		public long Length
		{
			get { return GetExistingMetadata().ContentLength; }
		}

		/// <summary>When the object was last written (local time).</summary>
		public DateTime LastWriteTime
		{
			get { return GetExistingMetadata().LastModified; }
		}

		/// <summary>Deletes the object.</summary>
		public void Delete()
		{
			client.DeleteObjectAsync(bucket, key).GetAwaiter().GetResult();
		}

		/// <summary>Copies the object to the given file, replacing it.</summary>
		public S3FileInfo CopyTo(S3FileInfo file)
		{
			client.CopyObjectAsync(bucket, key, file.bucket, file.key).GetAwaiter().GetResult();
			return file;
		}

		/// <summary>Moves the object to the given file: a copy, then a delete.</summary>
		public S3FileInfo MoveTo(S3FileInfo file)
		{
			CopyTo(file);
			Delete();
			return file;
		}

		/// <summary>Moves the object into the given folder, keeping its name.</summary>
		public S3FileInfo MoveTo(S3DirectoryInfo directory)
		{
			return MoveTo(new S3FileInfo(client, bucket, directory.Prefix + Name));
		}

		private GetObjectMetadataResponse GetExistingMetadata()
		{
			GetObjectMetadataResponse metadata = GetMetadata();
			if (metadata == null)
				throw new FileNotFoundException("No object " + key + " in bucket " + bucket);
			return metadata;
		}

		private GetObjectMetadataResponse GetMetadata()
		{
			try
			{
				return client.GetObjectMetadataAsync(bucket, key).GetAwaiter().GetResult();
			}
			catch (AmazonS3Exception e)
			{
				if (e.StatusCode == HttpStatusCode.NotFound)
					return null;
				throw;
			}
		}
	}

	/// <summary>
	/// A folder (key prefix) of a bucket; the empty key is the bucket's root.
	/// </summary>
	public sealed class S3DirectoryInfo
	{
		private readonly AmazonS3Client client;
		private readonly string bucket;
		private readonly string prefix;

		/// <summary>The folder with the given key in the bucket.</summary>
		public S3DirectoryInfo(AmazonS3Client client, string bucket, string key)
		{
			this.client = client;
			this.bucket = bucket;
			string k = ToObjectKey(key).TrimEnd('/');
			this.prefix = k.Length == 0 ? "" : k + "/";
		}

		/// <summary>Turns '\' into '/' and drops a leading '/'.</summary>
		internal static string ToObjectKey(string key)
		{
			return (key ?? "").Replace('\\', '/').TrimStart('/');
		}

		/// <summary>The key prefix of the folder's contents ("" for the root, else ending in '/').</summary>
		internal string Prefix { get { return prefix; } }

		/// <summary>The folder's name (the bucket's name for the root).</summary>
		public string Name
		{
			get
			{
				if (prefix.Length == 0)
					return bucket;
				string k = prefix.TrimEnd('/');
				return k.Substring(k.LastIndexOf('/') + 1);
			}
		}

		/// <summary>
		/// True if the bucket exists (for the root) or if any object has the folder's prefix.
		/// </summary>
		public bool Exists
		{
			get
			{
				try
				{
					var response = client.ListObjectsAsync(new ListObjectsRequest()
					{
						BucketName = bucket,
						Prefix = prefix,
						MaxKeys = 1
					}).GetAwaiter().GetResult();
					return prefix.Length == 0 || response.S3Objects.Count > 0;
				}
				catch (AmazonS3Exception e)
				{
					if (e.StatusCode == HttpStatusCode.NotFound)
						return false;
					throw;
				}
			}
		}

		/// <summary>Creates the folder's marker object (or the bucket, for the root).</summary>
		public void Create()
		{
			if (prefix.Length == 0)
			{
				client.PutBucketAsync(bucket).GetAwaiter().GetResult();
				return;
			}
			client.PutObjectAsync(new PutObjectRequest()
			{
				BucketName = bucket,
				Key = prefix,
				InputStream = new MemoryStream(new byte[0])
			}).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Deletes the files of this folder and its marker object; sub-folders are left.
		/// </summary>
		public void Delete()
		{
			foreach (S3Object obj in ListObjects())
				client.DeleteObjectAsync(bucket, obj.Key).GetAwaiter().GetResult();
			if (prefix.Length > 0)
				client.DeleteObjectAsync(bucket, prefix).GetAwaiter().GetResult();
		}

		/// <summary>The sub-folders directly under this folder.</summary>
		public IEnumerable<S3DirectoryInfo> EnumerateDirectories()
		{
			return ((IEnumerable<string>)PaginatedResourceFactory.Create<string, ListObjectsRequest, ListObjectsResponse>(
				NewListing("CommonPrefixes")))
				.Select(p => new S3DirectoryInfo(client, bucket, p));
		}

		/// <summary>The files directly in this folder (not its marker object).</summary>
		public IEnumerable<S3FileInfo> EnumerateFiles()
		{
			return ListObjects()
				.Where(o => o.Key != prefix)
				.Select(o => new S3FileInfo(client, bucket, o.Key));
		}

		/// <summary>
		/// Moves this folder, with all it holds, to be a sub-folder of the given folder.
		/// </summary>
		public S3DirectoryInfo MoveTo(S3DirectoryInfo directory)
		{
			var target = new S3DirectoryInfo(client, bucket, directory.Prefix + Name);
			target.Create();
			foreach (S3DirectoryInfo sub in EnumerateDirectories().ToList())
				sub.MoveTo(target);
			foreach (S3FileInfo file in EnumerateFiles().ToList())
				file.MoveTo(target);
			Delete();
			return target;
		}

		private IEnumerable<S3Object> ListObjects()
		{
			return (IEnumerable<S3Object>)PaginatedResourceFactory.Create<S3Object, ListObjectsRequest, ListObjectsResponse>(
				NewListing("S3Objects"));
		}

		private PaginatedResourceInfo NewListing(string itemListProperty)
		{
			return new PaginatedResourceInfo()
				.WithClient(client)
				.WithMethodName("ListObjects")
				.WithRequest(new ListObjectsRequest() { BucketName = bucket, Prefix = prefix, Delimiter = "/" })
				.WithItemListPropertyPath(itemListProperty)
				.WithTokenRequestPropertyPath("Marker")
				.WithTokenResponsePropertyPath("NextMarker");
		}
	}
}
