using System;
using Amazon.S3.IO;

namespace EnterpriseDT.Net.FtpServer.Extensions.S3
{
	public static class S3DirectoryInfoExtensions
	{
		public static S3DirectoryInfo Move(this S3DirectoryInfo fromDir, S3DirectoryInfo toDir)
		{

			if(toDir.Exists)
			{
				throw new ArgumentException("Destination for Rename operation already exists", "toDir");
			}

			// First create the destination directory
			toDir.Create();

			// Enumerate through sub-directories and move them
			foreach (S3DirectoryInfo subDir in fromDir.EnumerateDirectories())
			{
				subDir.MoveTo(toDir);
			}

			// Enumerate through files in the current directory and move those too
			foreach (S3FileInfo file in fromDir.EnumerateFiles())
			{
				file.MoveTo(toDir);
			}

			fromDir.Delete();

			return toDir;
		}
	}
}
