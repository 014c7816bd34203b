// Stands in for the synchronous file-share calls of the WindowsAzure.Storage .NET Framework build
// (Exists, OpenRead, OpenWrite, Resize, FetchAttributes, Create, Delete, StartCopy,
// ListFilesAndDirectories, CloudFileStream.Commit), which its .NET Standard build lacks. Each one
// runs the package's async call and waits for it.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.WindowsAzure.Storage.File
{
	/// <summary>
	/// Synchronous calls on files and directories of a cloud file share, over the async API.
	/// </summary>
	public static class CloudFileSyncExtensions
	{
		/// <summary>True if the file exists.</summary>
		public static bool Exists(this CloudFile file)
		{
			return file.ExistsAsync().GetAwaiter().GetResult();
		}

		/// <summary>True if the directory exists.</summary>
		public static bool Exists(this CloudFileDirectory directory)
		{
			return directory.ExistsAsync().GetAwaiter().GetResult();
		}

		/// <summary>Opens the file for reading.</summary>
		public static Stream OpenRead(this CloudFile file)
		{
			return file.OpenReadAsync().GetAwaiter().GetResult();
		}

		/// <summary>
		/// Opens the file for writing: with a size, the file is created (or replaced) with that
		/// size; with null, the existing file is written.
		/// </summary>
		public static CloudFileStream OpenWrite(this CloudFile file, long? size)
		{
			return file.OpenWriteAsync(size).GetAwaiter().GetResult();
		}

		/// <summary>Sets the file's size.</summary>
		public static void Resize(this CloudFile file, long size)
		{
			file.ResizeAsync(size).GetAwaiter().GetResult();
		}

		/// <summary>Reads the file's properties and metadata.</summary>
		public static void FetchAttributes(this CloudFile file)
		{
			file.FetchAttributesAsync().GetAwaiter().GetResult();
		}

		/// <summary>Reads the directory's properties and metadata.</summary>
		public static void FetchAttributes(this CloudFileDirectory directory)
		{
			directory.FetchAttributesAsync().GetAwaiter().GetResult();
		}

		/// <summary>Creates the directory.</summary>
		public static void Create(this CloudFileDirectory directory)
		{
			directory.CreateAsync().GetAwaiter().GetResult();
		}

		/// <summary>Deletes the file.</summary>
		public static void Delete(this CloudFile file)
		{
			file.DeleteAsync().GetAwaiter().GetResult();
		}

		/// <summary>Deletes the (empty) directory.</summary>
		public static void Delete(this CloudFileDirectory directory)
		{
			directory.DeleteAsync().GetAwaiter().GetResult();
		}

		/// <summary>Starts a server-side copy of the source file to this file; returns the copy ID.</summary>
		public static string StartCopy(this CloudFile file, CloudFile source)
		{
			return file.StartCopyAsync(source).GetAwaiter().GetResult();
		}

		/// <summary>Every file and directory directly in the directory, page by page.</summary>
		public static IEnumerable<IListFileItem> ListFilesAndDirectories(this CloudFileDirectory directory)
		{
			FileContinuationToken token = null;
			do
			{
				FileResultSegment segment = directory.ListFilesAndDirectoriesSegmentedAsync(token).GetAwaiter().GetResult();
				foreach (IListFileItem item in segment.Results)
					yield return item;
				token = segment.ContinuationToken;
			}
			while (token != null);
		}

		/// <summary>Commits what was written to the file.</summary>
		public static void Commit(this CloudFileStream stream)
		{
			stream.CommitAsync().GetAwaiter().GetResult();
		}
	}
}
