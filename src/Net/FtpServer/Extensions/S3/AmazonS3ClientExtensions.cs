/*
 * Extension methods that map an FTP path to an S3 directory or file in the bucket named by a
 * node's configuration, putting the configured directory in front of the path when one is set.
 */
using System;
using Amazon.S3;
using Amazon.S3.IO;
using EnterpriseDT.Net.FtpServer.FileSystem;

namespace EnterpriseDT.Net.FtpServer.Extensions.S3
{
	public static class AmazonS3ClientExtensions
	{
		public static S3DirectoryInfo GetDirectory(this AmazonS3Client client, IFileSystemNode node, String path)
		{
			var config = S3Config.Parse(node.Configuration);

			if (!string.IsNullOrWhiteSpace(config.Directory))
			{
				path = EnterpriseDT.Util.PathUtil.Combine(config.Directory, path);
			}

			// Only the directory variant turns forward slashes into backslashes before building
			// S3DirectoryInfo; GetFile passes its path on unchanged.
			path = path.Replace("/", @"\");

			return new S3DirectoryInfo(client, config.Bucket, path);
		}

		public static S3FileInfo GetFile(this AmazonS3Client client, IFileSystemNode node, String path)
		{
			var config = S3Config.Parse(node.Configuration);

			if (!string.IsNullOrWhiteSpace(config.Directory))
			{
				path = EnterpriseDT.Util.PathUtil.Combine(config.Directory, path);
			}

			return new S3FileInfo(client, config.Bucket, path);
		}
	}
}
