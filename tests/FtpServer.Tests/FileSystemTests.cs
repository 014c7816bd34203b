/*
 * Runs the disk-folder adapter against a fresh temporary folder that a stub node supplies as its
 * configuration, and deletes the folder in Dispose. The single test walks one folder through its
 * life: it creates "docs", writes a 3-byte file into it, lists both levels, renames the folder to
 * "papers", then deletes the file and the folder. At the end the root lists empty and listing the
 * gone folder throws.
 */
using System;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Windows;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The disk folder adapter on a temporary folder: create, list, rename, delete.
	/// </summary>
	public class FileSystemTests : IDisposable
	{
		/// <summary>
		/// A folder node mapped to a disk folder
		/// </summary>
		private class FolderNode : IFileSystemNode
		{
			/// <summary>
			/// The adapter resolves relative paths such as "docs/a.txt" against this native folder,
			/// as the checks against Path.Combine(root, ...) show.
			/// </summary>
			public FolderNode(string folder) { Configuration = folder; }
			public Guid Identifier { get; } = Guid.NewGuid();
			public string Configuration { get; private set; }
			public DateTime ModifiedTime { get; } = DateTime.Now;
			/// <summary>
			/// Both accessors are empty, so handlers are dropped and the node never raises Changed.
			/// </summary>
			public event EventHandler Changed { add { } remove { } }
			public string GetPath(ISession session) { return "/Home"; }
			public NodePermissions GetAppliedPermissions(ISession session)
			{
				return new NodePermissions(Identifier, "rwxr-xr-x", Guid.NewGuid(), Guid.NewGuid());
			}
		}

		private readonly string root;

		public FileSystemTests()
		{
			// xUnit builds a new instance for each test, and the GUID suffix gives each one its
			// own folder, so runs cannot collide.
			root = Path.Combine(Path.GetTempPath(), "fs-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
		}

		public void Dispose()
		{
			// A recursive delete also removes whatever a failed test left behind.
			Directory.Delete(root, true);
		}

		[Fact]
		public void CreateListRenameDelete()
		{
			FolderAdapter adapter = new FolderAdapter();
			FolderNode node = new FolderNode(root);

			// Every adapter call passes a null session, so none of these operations depend on one.
			adapter.CreateDirectory(null, node, "docs");
			Assert.True(Directory.Exists(Path.Combine(root, "docs")));
			Assert.True(adapter.DirectoryExists(null, node, "docs"));

			using (Stream stream = adapter.GetWriteStream(null, node, "docs/a.txt", VirtualFileMode.Create))
				stream.Write(new byte[] { 1, 2, 3 }, 0, 3);

			// Only "docs" shows at the root because a.txt sits inside it; its length is 3 from the
			// three bytes written above.
			VirtualFileInfo[] list = adapter.GetFileInfos(null, node, "", null);
			Assert.Single(list);
			Assert.Equal("docs", list[0].Name);
			Assert.True(list[0].IsDirectory);
			VirtualFileInfo file = adapter.GetFileInfos(null, node, "docs", null).Single();
			Assert.Equal("a.txt", file.Name);
			Assert.Equal(3, file.Length);

			// MoveFile on a folder renames it; here the same adapter and node serve as both source
			// and destination.
			Assert.True(adapter.MoveFile(null, node, "docs", adapter, node, "papers"));
			Assert.False(adapter.DirectoryExists(null, node, "docs"));
			Assert.Equal(3, adapter.GetFileLength(null, node, "papers/a.txt"));

			// The file goes first so that the folder is empty when DeleteDirectory runs.
			adapter.DeleteFile(null, node, "papers/a.txt");
			adapter.DeleteDirectory(null, node, "papers");
			Assert.Empty(adapter.GetFileInfos(null, node, "", null));
			// Listing a folder that is gone throws instead of returning an empty array.
			Assert.Throws<VirtualDirectoryNotFoundException>(() => adapter.GetFileInfos(null, node, "papers", null));
		}
	}
}
