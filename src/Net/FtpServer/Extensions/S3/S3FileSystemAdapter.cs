using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Configuration;

using log4net;

using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.IO;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using Amazon;
using Amazon.Runtime;
using Amazon.Runtime.Internal;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Amazon.Util;

namespace EnterpriseDT.Net.FtpServer.Extensions.S3
{
	/// <summary>
	/// Adapter for services such as Backblaze, Wasabi, Linode etc. which 
	/// support the S3 API
	/// </summary>
	public class S3FileSystemAdapter : FileSystemAdapter
	{
		/// <summary>
		/// Our logger
		/// </summary>
		private static Logger log = Logger.GetLogger("S3FileSystemAdapter");

		//---------------------------------------------------------------------
		static S3FileSystemAdapter()
		{
			// This runs once per process. AWS SDK tracing, metrics and response logging are
			// switched on only when our logger is at trace level or finer.
			if (Logger.CurrentLevel.GetLevel() >= S3TraceListener.TRACE.GetLevel())
			{
				AWSConfigs.AddTraceListener("Amazon", new S3TraceListener(log)); 
				AWSConfigs.LoggingConfig.LogMetrics = true;
				AWSConfigs.LoggingConfig.LogResponses = ResponseLoggingOption.Always;
				AWSConfigs.LoggingConfig.LogTo = LoggingOptions.SystemDiagnostics;
			}
		}
		
		//---------------------------------------------------------------------
		/// <see cref="IFileSystemAdapter.GetAdapterFilePath"/>
		public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
		{
			return path;
		}

		/// <see cref="VirtualFileSystemProvider.PathDelimiter"/>
		public override string PathDelimiter
		{
			get
			{
				return "/";
			}
		}
		
		/// <see cref="IFileSystemAdapter.FileExists"/>
		public override bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3FileInfo fileinfo = s3.GetFile(node, path);
				return fileinfo.Exists;
			}
			catch (HttpErrorResponseException e)
			{
				// Probably expected when checking for files that don't exist
				if (e.Response.StatusCode != HttpStatusCode.NotFound)
				{
					log.Error(e);
				}
				return false;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				return false;
			}
			catch (Exception e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.DirectoryExists"/>
		public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{
			// An empty path is the folder root, which always exists.
			if (string.IsNullOrEmpty(path))
			{
				return true;
			}

			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3DirectoryInfo dirinfo = s3.GetDirectory(node, path);
				return dirinfo.Exists;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for directories that don't exist
				log.Debug(e.Message);
				return false;
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
		
		/// <see cref="IFileSystemAdapter.GetReadStream"/>
		public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
		{
			// NOTE: we don't use the native S3 client stream because it is stated to be
			// non-resilient to network failures, and there is a need to support 
			// multiple readers (when restart used)
			
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);

				// The folder's Directory setting is prepended to every key, so a user path "a.txt"
				// with Directory "home" reads "home/a.txt".
				S3Config cfg = S3Config.Parse(node.Configuration);
				if (!string.IsNullOrWhiteSpace(cfg.Directory))
				{
					path = PathUtil.Combine(cfg.Directory, path);
				}
				// Original stream is actually a NetworkResponse.StreamWrapper, which says
				// Stream will die on network error
				S3FileInfo fileinfo = new S3FileInfo(s3, cfg.Bucket, path);
				Stream orig = s3.GetObject(new GetObjectRequest() 
					{ BucketName = cfg.Bucket, Key = path }).ResponseStream;
				// pos tracks bytes consumed so a seek can tell when it is already in place. len is
				// -1 until the object length is first fetched.
				long pos = 0;
				long len = -1;
				// Simple implementation just skips to a position
				return new DelegatedStream(
					// Read
					(byte[] buffer, int offset, int count) =>
					{
						int toread = count;
						int total = 0;
						
						// A network stream may return fewer bytes than asked for, so this loops
						// until count bytes are read. It returns less only at end of data.
						do 
						{
							int read = orig.Read(buffer, offset, toread - total);
							if (read == 0)
								break; // EOF
								
							total += read;
							pos += read;
							offset += read;

						}
						while (total < toread);
						
						return total;
					},
					// Length
					() => {
						// The length is fetched lazily and only once, then cached in len.
						if (len < 0)
							len = fileinfo.Length;
						return len;
					},
					// Seek
					(long offset, SeekOrigin origin) =>
					{
						// A seek to the current position is a no-op, which avoids a new request
						// when a reader restarts where it already is.
						if (offset == pos)
							return pos;
						
						// The length is needed first because the range request below runs from pos
						// to len.
						if (len < 0)
							len = fileinfo.Length;
						
						// Seeking drops the current response and opens a new ranged GET from the
						// new position. This lets several restarted readers each start at their
						// own offset.
						orig.Close();
						pos = offset;
						orig = s3.GetObject(new GetObjectRequest() 
							{ BucketName = cfg.Bucket, Key = path, ByteRange = new ByteRange(pos, len) }).ResponseStream;
						
						return pos;
					},
					// Close
					() => {
						orig.Close();
					}
				);
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.GetWriteStream"/>
		public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
		{
			try
			{
				if (mode == VirtualFileMode.Append)
				{
					// Object storage can't append to an object, so append mode is refused before
					// anything is created or overwritten.
					throw new NotSupportedException("S3 adapter does not support appending");
				}
				
				AmazonS3Client s3 = GetS3Client(session, node);
				TransferUtility tfr = new TransferUtility(s3);
				
				S3Config cfg = S3Config.Parse(node.Configuration);
				if (!string.IsNullOrWhiteSpace(cfg.Directory))
				{
					path = PathUtil.Combine(cfg.Directory, path);
				}
				// Append isn't supported at all, so wipe the file and start again
				// S3 stream also doesn't allow us to seek even though write only
				// but want to emulate that, so we can't upload 
				// Also S3 has problems with explicit flushing on multi-part uploads, so
				// don't wrap with BufferedStream, just use internal buffer and multiple
				// WriteParts
				tfr.Upload(new MemoryStream(new byte[0]), cfg.Bucket, path);
				
				// Captured variables
				string uploadID = null;
				// These captured values hold the upload state across the Write and Close
				// delegates. Each returned stream gets its own set.
				List<PartETag> partETags = new List<PartETag>();
				long fpos = 0;

				// The 5 MB buffer gathers small writes into chunks that are at least the S3
				// minimum part size before they reach the Write delegate.
				return new SyncBufferedStream(
					// Simple implementation of writes
					new DelegatedStream(
						// Write
						(byte[] buffer, int offset, int count) =>
						{
							if (uploadID == null)
							{
								// Once a multipart upload has started, every later write becomes a
								// part, whatever its size. The first chunk decides the mode: under
								// the 5 MB S3 minimum part size it is sent as one whole object and
								// fpos records its length.
								if (count < 5 * 1024 * 1024) // S3 minimum chunk size
								{
									// Write it in one go
									tfr.Upload(new MemoryStream(buffer, offset, count), cfg.Bucket, path);
									fpos = count;
								}
								else
								{
									// Need to separate the chunks
									log.Debug("Initiating multi-part upload for {0} to {1}", path, cfg.Bucket);
									InitiateMultipartUploadResponse resp = s3.InitiateMultipartUpload(new InitiateMultipartUploadRequest() 
									{
										BucketName = cfg.Bucket, 
										Key = path
									});
									
									uploadID = resp.UploadId;
								}
							}
							
							if (uploadID != null)
							{
								UploadPartResponse resp = s3.UploadPart(new UploadPartRequest() 
								{
									BucketName = cfg.Bucket, 
									Key = path, 
									UploadId = uploadID, 
									PartNumber = partETags.Count + 1,
									FilePosition = fpos,
									PartSize = count,
									InputStream = new MemoryStream(buffer, offset, count)
								});
								
								log.Debug("Uploading part {0} of {1} to {2}", resp.PartNumber, path, cfg.Bucket);
								partETags.Add(new PartETag(resp.PartNumber, resp.ETag));
								fpos += count;
							}
						}
						, null     // no length (not readable)
						, null     // no seek (forward only)
						// Close
						, () => {
							// A multipart upload has to be completed with every part's ETag before
							// the object is assembled. If nothing was written (fpos still 0), a
							// zero-length object is written so the file exists.
							if (uploadID != null)
							{
								log.Debug("Completing {0}-part upload of {1} to {2}", partETags.Count, path, cfg.Bucket);
								// Must close with multi-part complete
								s3.CompleteMultipartUpload(new CompleteMultipartUploadRequest() 
								{
									BucketName = cfg.Bucket, 
									Key = path, 
									UploadId = uploadID, 
									// Required to reassemble parts in order
									PartETags = partETags
								});
							}
							else if (fpos == 0)
							{
								// Zero length file
								new TransferUtility(s3).Upload(new MemoryStream(), cfg.Bucket, path);
							}
						}
					)
					, 5 * 1024 * 1024 // 5MB Buffer
				);
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
		
		/// <see cref="IFileSystemAdapter.GetFileInfos"/>
		public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3Config cfg = S3Config.Parse(node.Configuration);
				if (!string.IsNullOrWhiteSpace(cfg.Directory))
				{
					path = PathUtil.Combine(cfg.Directory, path);
				}
				// A trailing "/" makes the prefix match only the folder's contents. "docs" alone
				// would also match "docs2/x".
				if (!string.IsNullOrWhiteSpace(path))
				{
					path = PathUtil.EnsureTrailingSeparator(path);
				}
				
				ListObjectsRequest request = new ListObjectsRequest() 
				{
					BucketName = cfg.Bucket,
					Delimiter = "/", // no subfolders
					Prefix = path
				};
				
				VirtualFileInfo[] files = ListAllObjects(s3, request)
					// Filter out the root
					.Where(s3Object => s3Object.Key != path)
					// Convert to virtual file info
					.Select(s3Object => ConvertToVirtualFileInfo(s3Object))
					// Expand enumerator
					.ToArray();

				VirtualFileInfo[] folders = ListAllCommonPrefixes(s3, request)
					// Filter out root
					.Where(folderPath => folderPath != path)
					// Extract folder name, then make virtual file info from it
					.Select(folderPath => folderPath.Substring(path.Length).TrimEnd('/'))
					// Filter out existing (multiple folders with same name)
					.Where(name => files.Any(f => f.Name == name) == false)
					.Select(name => ConvertToVirtualFileInfo(name))
					// Expand enumerator
					.ToArray();

				if (cfg.AccurateTimestamps)
				{
					foreach (VirtualFileInfo fileOrFolder in folders)
					{
						// This rebuilds the subfolder's marker key, so "docs/" and "sub" give
						// "docs/sub/". With an empty path, "/sub/" is trimmed to "sub/".
						string key = path.TrimEnd('/') + "/" + fileOrFolder.Name + "/";
						key = key.TrimStart('/');
						// A subfolder without a marker object keeps its placeholder timestamps.
						// Only a storage error is swallowed here.
						try
						{
							var metaResult = s3.GetObject(cfg.Bucket, key);
							fileOrFolder.CreationTime = fileOrFolder.LastWriteTime = metaResult.LastModified;
						}
						catch (AmazonS3Exception)
						{
							log.Debug("S3 bucket has no metadata for " + key);
						}
					}
				}

				// Files come first, then folders.
				return new [] { files, folders }.SelectMany(f => f).ToArray();
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <summary>
		/// Provides a lazily-evaluated enumerable of all S3 objects. Will perform multiple
		/// lazy requests under the hood if the results span multiple pages. 
		/// </summary>
		// http://docs.aws.amazon.com/sdkfornet/latest/apidocs/html/Amazon_Util_PaginatedResourceFactoryTItemTRequestTResponse.htm
		private static IEnumerable<S3Object> ListAllObjects(AmazonS3Client client, ListObjectsRequest request)
		{
			// The pages are fetched lazily with Marker/NextMarker, so enumerating the result may
			// issue several ListObjects requests.
			return (IEnumerable<S3Object>)PaginatedResourceFactory.Create<S3Object, ListObjectsRequest, ListObjectsResponse>(
				new PaginatedResourceInfo()
					.WithClient(client)
					.WithMethodName("ListObjects")
					.WithRequest(request)
					.WithItemListPropertyPath("S3Objects")
					.WithTokenRequestPropertyPath("Marker")
					.WithTokenResponsePropertyPath("NextMarker"));
		}

		private static VirtualFileInfo ConvertToVirtualFileInfo(S3Object s3Object)
		{
			return new VirtualFileInfo()
			{
				Name = PathUtil.GetFileName(s3Object.Key.TrimEnd('/')),
				IsDirectory = s3Object.Key.EndsWith("/"),
				Length = s3Object.Size,
				CreationTime = s3Object.LastModified,    // no creation time in S3
				LastWriteTime = s3Object.LastModified
			};
		}

		/// <summary>
		/// Provides a lazily-evaluated enumerable of all S3 folders. Will perform multiple
		/// lazy requests under the hood if the results span multiple pages. 
		/// </summary>
		// http://docs.aws.amazon.com/sdkfornet/latest/apidocs/html/Amazon_Util_PaginatedResourceFactoryTItemTRequestTResponse.htm
		private static IEnumerable<string> ListAllCommonPrefixes(AmazonS3Client client, ListObjectsRequest request)
		{
			// This uses the same paging as ListAllObjects but collects the CommonPrefixes, which
			// are the subfolders under the delimiter.
			return (IEnumerable<string>)PaginatedResourceFactory.Create<string, ListObjectsRequest, ListObjectsResponse>(
				new PaginatedResourceInfo()
					.WithClient(client)
					.WithMethodName("ListObjects")
					.WithRequest(request)
					.WithItemListPropertyPath("CommonPrefixes")
					.WithTokenRequestPropertyPath("Marker")
					.WithTokenResponsePropertyPath("NextMarker"));
		}

		private static VirtualFileInfo ConvertToVirtualFileInfo(string name)
		{
			return new VirtualFileInfo()
			{
				Name = name,    // This is all we'll know, cheaper to get this list
				IsDirectory = true,
				Length = 0,
				CreationTime = new DateTime(1900, 1, 1),  // no creation time in S3
				LastWriteTime = new DateTime(1900, 1, 1)
			};
		}

		/// <see cref="IFileSystemAdapter.IsFileLengthKnown"/>
		public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
		{
			// The length counts as known exactly when the file exists.
			return FileExists(session, node, path);
		}

		/// <see cref="IFileSystemAdapter.GetFileLength"/>
		public override long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);

				S3FileInfo fileinfo = s3.GetFile(node, path);
				if (!fileinfo.Exists)
				{
					throw new VirtualFileNotFoundException(path);
				}
				return fileinfo.Length;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
		
		/// <see cref="IFileSystemAdapter.GetModifiedTime"/>
		public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				// No timestamps are kept for directories
				if (DirectoryExists(session, node, path))
				{
					// Directories have no stored timestamp, so DateTime.MinValue is returned.
					return DateTime.MinValue;
				}

				AmazonS3Client s3 = GetS3Client(session, node);

				S3FileInfo fileinfo = s3.GetFile(node, path);
				if (!fileinfo.Exists)
				{
					throw new VirtualFileNotFoundException(path);
				}
				return fileinfo.LastWriteTime;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
		
		/// <see cref="IFileSystemAdapter.SetModifiedTime"/>
		public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
		{
			try
			{
				throw new NotSupportedException("SetModifiedTime");
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.CreateDirectory"/>
		public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3DirectoryInfo dirinfo = s3.GetDirectory(node, path);
				// NB: Empty directory is represented by a zero-length file with a magic prefix in S3
				dirinfo.Create();
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
 		
		/// <see cref="IFileSystemAdapter.DeleteFile"/>
		public override void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3FileInfo fileinfo = s3.GetFile(node, path);
				fileinfo.Delete();
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.DeleteDirectory"/>
		public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				AmazonS3Client s3 = GetS3Client(session, node);
				S3DirectoryInfo dirinfo = s3.GetDirectory(node, path);
				dirinfo.Delete();
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException(path);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}
		
		/// <see cref="IFileSystemAdapter.MoveFile"/>
		public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			// Sorry, you can't move files out of Amazon S3 bucket->folders
			if (!fromNode.Equals(toNode))
			{
				// Source and target must be the same folder node, because one client and bucket
				// serve both ends.
				throw new VirtualNotFoundException("Can't move files out of Amazon S3 folders");
			}
			
			try
			{
				// Anything that isn't an existing file is moved as a directory.
				bool fileExists = FileExists(session, fromNode, fromPath);
				AmazonS3Client s3 = GetS3Client(session, fromNode);
				if (fileExists)
				{
					S3FileInfo fileinfo = s3.GetFile(fromNode, fromPath);
					fileinfo.MoveTo(s3.GetFile(toNode, toPath));
				}
				else
				{
					S3DirectoryInfo dirinfo = s3.GetDirectory(fromNode, fromPath);
					dirinfo.Move(s3.GetDirectory(toNode, toPath));
				}

				return true;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException("Failed to move from {0} to {1}", fromPath, toPath);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.CopyFile"/>
		public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			// Sorry, you can't copy files out of Amazon S3 bucket->folders
			if (!fromNode.Equals(toNode))
			{
				// As with move, copying works only within one folder node.
				throw new VirtualNotFoundException("Can't copy files out of Amazon S3 folders");
			}
			
			try
			{
				AmazonS3Client s3 = GetS3Client(session, fromNode);
				S3FileInfo fromInfo = s3.GetFile(fromNode, fromPath);
				S3FileInfo toInfo = s3.GetFile(toNode, toPath);
				fromInfo.CopyTo(toInfo);
				return true;
			}
			catch (AmazonS3Exception e)
			{
				// Probably expected when checking for files that don't exist
				log.Debug(e.Message);
				throw new VirtualFilePermissionException("Failed to move from {0} to {1}", fromPath, toPath);
			}
			catch (IOException e)
			{
				throw new ServerErrorException(e, e.Message);
			}
		}

		/// <see cref="IFileSystemAdapter.GetSizeWatcher"/>
		public override ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
		{
			// Not supported
			return null; 			
		}

		/// <summary>
		/// Get or create a client for this session
		/// </summary>
		protected AmazonS3Client GetS3Client(ISession session, IFileSystemNode node)
		{
			// client per session, not thread-safe
			string skey = "AmazonS3Client" + node.Identifier;
			object sobj;
			AmazonS3Client s3;

			// One client is kept per session and per folder node, keyed by the node identifier in
			// the session tags.
			if (!session.Tags.TryGetValue(skey, out sobj))
			{
				// Construct new S3 client
				S3Config cfg = S3Config.Parse(node.Configuration);
				if (cfg.IsAWS)
				{
					if (string.IsNullOrWhiteSpace(cfg.RegionName))
					{
						throw new ConfigException("No region name (required for AWS S3 buckets)");
					}
					else
					{
						string regName = cfg.RegionName;
						// The region setting may be a display label with the system name in
						// trailing parentheses, so "Label (eu-west-1)" gives "eu-west-1". A bare
						// name is used as it is.
						int bracket = regName.LastIndexOf('(');
						if (bracket >= 0)
						{
							regName = regName.Substring(bracket+1).TrimEnd(')');
						}
						
						// Real AWS endpoint
						var region = RegionEndpoint.GetBySystemName(regName);
						// Without explicit credentials the default credential chain is used
						if (!string.IsNullOrWhiteSpace(cfg.AccessKeyID) && !string.IsNullOrWhiteSpace(cfg.SecretAccessKey))
						{
							// Explicit keys are used only when both are set. Otherwise the SDK's
							// default credential chain applies.
							s3 = new AmazonS3Client(cfg.AccessKeyID, cfg.SecretAccessKey, region);
						}
						else
						{
							s3 = new AmazonS3Client(region);
						}
						sobj = s3;
						session.Tags[skey] = s3;
					}
				}
				else 
				{
					if (string.IsNullOrWhiteSpace(cfg.ServiceURL))
					{
						throw new ConfigException("No service URL (required for non-AWS S3 compatible buckets)"); 
					}
					else
					{
						// Non-AWS endpoint (Backblaze etc)
						// https://stackoverflow.com/questions/7061926/use-amazon-s3-net-api-with-an-alternative-s3-compatible-endpoint
						// Note that Backblaze doesn't support virtual-hosted-style
						var s3Config = new AmazonS3Config
							{
							  ServiceURL = cfg.ServiceURL,
							  ForcePathStyle = true
							};
							
						if (!string.IsNullOrWhiteSpace(cfg.AccessKeyID) && !string.IsNullOrWhiteSpace(cfg.SecretAccessKey))
						{
							// The same rule applies here: both keys or neither.
							s3 = new AmazonS3Client(cfg.AccessKeyID, cfg.SecretAccessKey, s3Config);
						}
						else
						{
							s3 = new AmazonS3Client(s3Config);
						}
						sobj = s3;
						session.Tags[skey] = s3;
					}
				}
			}
			
			// sobj is either the cached client or the one just built.
			return (AmazonS3Client)sobj;
		}

		/// <see cref="FileSystemProviderBase.NewConfigurationObject"/>
		protected override FolderConfiguration NewConfigurationObject(string configuration)
		{
			S3Config config;
			// An unparsable configuration falls back to default settings instead of failing.
			if (!S3Config.TryParse(configuration, out config))
			{
				config = new S3Config();
			}
			// The settings are written back through S3Config.ToString, and only the listed
			// properties are exposed for editing.
			return new FolderConfiguration(() => config.ToString())
				.AddProperties<string>(config, 
					"RegionName", "AccessKeyID", "SecretAccessKey", "Bucket", "Directory", 
					"ServiceURL")
				.AddProperties<bool>(config,
					"IsAWS", "AccurateTimestamps");
		}

	}
}
