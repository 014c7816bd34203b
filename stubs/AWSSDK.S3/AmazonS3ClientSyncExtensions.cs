// Stands in for the synchronous AmazonS3Client members of the AWSSDK.S3 .NET Framework build
// (GetObject, InitiateMultipartUpload, UploadPart, CompleteMultipartUpload), which the package's
// .NET Core build keeps internal. Each one runs the public async call and waits for it.
using Amazon.S3.Model;

namespace Amazon.S3
{
	/// <summary>
	/// Synchronous calls of the S3 client, over its async API.
	/// </summary>
	public static class AmazonS3ClientSyncExtensions
	{
		/// <summary>Gets an object (its response stream stays open for reading).</summary>
		public static GetObjectResponse GetObject(this AmazonS3Client client, GetObjectRequest request)
		{
			return client.GetObjectAsync(request).GetAwaiter().GetResult();
		}

		/// <summary>Gets the object with the given key from the bucket.</summary>
		public static GetObjectResponse GetObject(this AmazonS3Client client, string bucketName, string key)
		{
			return client.GetObjectAsync(bucketName, key).GetAwaiter().GetResult();
		}

		/// <summary>Starts a multipart upload.</summary>
		public static InitiateMultipartUploadResponse InitiateMultipartUpload(this AmazonS3Client client, InitiateMultipartUploadRequest request)
		{
			return client.InitiateMultipartUploadAsync(request).GetAwaiter().GetResult();
		}

		/// <summary>Uploads one part of a multipart upload.</summary>
		public static UploadPartResponse UploadPart(this AmazonS3Client client, UploadPartRequest request)
		{
			return client.UploadPartAsync(request).GetAwaiter().GetResult();
		}

		/// <summary>Completes a multipart upload, assembling its parts.</summary>
		public static CompleteMultipartUploadResponse CompleteMultipartUpload(this AmazonS3Client client, CompleteMultipartUploadRequest request)
		{
			return client.CompleteMultipartUploadAsync(request).GetAwaiter().GetResult();
		}
	}
}
