/*
 * Tests the JavaScript file-system plug-in in-process. Each test instance creates a fresh
 * configuration database in its own temp folder, starts a Server on it, and edits the live
 * server.Config dataset. AddScriptedFolder adds a plug-in row carrying the script, a node type and
 * a "/scripted" folder node on a disk folder. LogIn adds a user and builds a session for it
 * directly. Lookups through site.VirtualFileSystem then pass through the script, and whatever it
 * leaves unhandled falls to the folder adapter. Dispose stops the server and removes the folder
 * after each test.
 */
using System;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The scripted file-system adapter as the virtual file system joins it: a folder node whose
	/// node type is a file-system plug-in of class FileSystemScript with its script in the
	/// plug-in's configuration, over a disk folder (the default delegate, the folder adapter).
	/// </summary>
	public class FileSystemScriptTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "fss-" + Guid.NewGuid().ToString("N"));
		private readonly Server server;
		private readonly Site site;
		private readonly ConfigDataSet config;

		public FileSystemScriptTests()
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			server = new Server(path);
			server.Start(false);
			site = server.Sites.Single(s => s.SiteID == SystemGuids.DefaultSite);
			config = server.Config;
			// Points the "Home" node at a folder inside the temp folder, so user home folders are
			// created there too.
			config.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == "Home").Configuration = Path.Combine(dir, "users");
		}

		public void Dispose()
		{
			server.Stop();
			// Connection pools are cleared so the database file is released before the folder is
			// deleted.
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		/// <summary>
		/// A folder "/scripted" on the disk folder "data", served by a FileSystemScript plug-in
		/// running the given script; returns the disk folder.
		/// </summary>
		private string AddScriptedFolder(string script)
		{
			DateTime now = DateTime.Now;
			// Every row added in this class is tagged with the first existing change set.
			ConfigDataSet.ChangeSetRow cs = config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First();
			ConfigDataSet.PlugInRow plugIn = config.PlugIn.NewPlugInRow();
			plugIn.PlugInID = Guid.NewGuid();
			plugIn.PlugInTypeID = SqliteConfigStore.FileSystemPlugInType;
			plugIn.Name = "Scripted Folder";
			plugIn.ClassName = "EnterpriseDT.Net.FtpServer.Extensions.Javascript.FileSystemScript";
			// The script text lives in the plug-in's Configuration, while the node's Configuration
			// (below) holds the disk folder that the delegate adapter serves.
			plugIn.Configuration = script;
			plugIn.System = false;
			plugIn.CreatedTime = plugIn.ModifiedTime = now;
			plugIn.ChangeSetID = cs.ChangeSetID;
			config.PlugIn.AddPlugInRow(plugIn);
			ConfigDataSet.NodeTypeRow type = config.NodeType.AddNodeTypeRow(Guid.NewGuid(), plugIn, "Scripted Folder", true, false, true, now, now, cs);

			string data = Path.Combine(dir, "data");
			Directory.CreateDirectory(data);
			ConfigDataSet.NodeRow row = config.Node.NewNodeRow();
			row.NodeID = Guid.NewGuid();
			row.NodeTypeID = type.NodeTypeID;
			row.Name = "scripted";
			row.Configuration = data;
			// Owned by the admin user and group, so other users may only read and list. The upload
			// test widens this to rwxrwxrwx.
			row.Permissions = "rwxr-xr-x";
			row.OwnerID = SystemGuids.AdminUser;
			row.GroupID = SystemGuids.AdminsGroup;
			row.Hidden = false;
			row.ShowRecursiveListing = false;
			row.System = false;
			row.CreatedTime = row.ModifiedTime = now;
			row.ChangeSetID = cs.ChangeSetID;
			config.Node.AddNodeRow(row);
			return data;
		}

		/// <summary>A session of a new user "bob" of the default site, as after log-in.</summary>
		private FtpSession LogIn()
		{
			DateTime now = DateTime.Now;
			ConfigDataSet.ChangeSetRow cs = config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First();
			ConfigDataSet.UserRow user = config.User.NewUserRow();
			// Every boolean column starts false so none is left unset. Enabled is then set to true
			// explicitly.
			foreach (System.Data.DataColumn column in config.User.Columns)
				if (column.DataType == typeof(bool))
					user[column] = false;
			user.UserID = Guid.NewGuid();
			user.UserName = "bob";
			user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
			user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
			user.Enabled = true;
			user.FileEncryptionMode = 0;
			user.CreatedTime = user.ModifiedTime = now;
			user.ChangeSetID = cs.ChangeSetID;
			config.User.AddUserRow(user);
			ConfigDataSet.SiteUserRow siteUser = config.SiteUser.NewSiteUserRow();
			siteUser.SiteID = site.SiteID;
			siteUser.UserID = user.UserID;
			siteUser.Enabled = true;
			siteUser.CreatedTime = siteUser.ModifiedTime = now;
			siteUser.ChangeSetID = cs.ChangeSetID;
			config.SiteUser.AddSiteUserRow(siteUser);
			// The session is built directly and given its user, skipping any protocol log-in and
			// password check. That is why the user has no password hash.
			FtpSession session = new FtpSession(site, null);
			// Resolving the user through the site's user manager confirms that the running site
			// sees rows added to the live dataset.
			session.User = site.UserManager.FindUserById(site, user.UserID);
			Assert.NotNull(session.User);
			return session;
		}

		[Fact]
		public void ScriptListsAndServesItsOwnFiles()
		{
			// getFileInfos adds two synthetic entries to the delegate's real listing. read serves
			// text only for note.txt and returns null otherwise.
			string data = AddScriptedFolder(
				"function getFileInfos(path, pattern, session, node) {" +
				"  return [{ name: 'note.txt', length: 5 }, { name: 'sub', isFolder: true }].concat(base.getFileInfos()); }" +
				"function read(path, session, node) {" +
				"  return path.indexOf('note.txt') >= 0 ? { text: 'from ' + session.userName } : null; }");
			File.WriteAllText(Path.Combine(data, "disk.txt"), "on disk");
			// The session named admin is bob's.
			FtpSession admin = LogIn();

			VirtualFileInfo[] infos = site.VirtualFileSystem.GetFile(admin, "/scripted").GetFileInfos(admin, null);

			Assert.Contains(infos, i => i.Name == "note.txt" && !i.IsDirectory && i.Length == 5);
			Assert.Contains(infos, i => i.Name == "sub" && i.IsDirectory);
			// base.getFileInfos() is the delegate folder adapter's listing of the disk folder
			Assert.Contains(infos, i => i.Name == "disk.txt");
			using (StreamReader reader = new StreamReader(site.VirtualFileSystem.GetFile(admin, "/scripted/note.txt").GetInputStream(admin)))
				Assert.Equal("from " + admin.UserName, reader.ReadToEnd());
			// read returns null for other files, which then come from the delegate
			using (StreamReader reader = new StreamReader(site.VirtualFileSystem.GetFile(admin, "/scripted/disk.txt").GetInputStream(admin)))
				Assert.Equal("on disk", reader.ReadToEnd());
		}

		[Fact]
		public void UploadToTheFileOfOnWriteBeginReplacesOrAppends()
		{
			string data = AddScriptedFolder(
				"function onWriteBegin(path, session, node) { return { file: '" + Path.Combine(dir, "data", "up.txt") + "' }; }");
			config.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == "scripted").Permissions = "rwxrwxrwx";
			// The old text is 17 characters, so an exact "new" afterwards shows that Create
			// truncated the file rather than overwriting in place.
			File.WriteAllText(Path.Combine(data, "up.txt"), "a longer old text");
			FtpSession admin = LogIn();
			VirtualFile file = site.VirtualFileSystem.GetFile(admin, "/scripted/up.txt");

			using (StreamWriter writer = new StreamWriter(file.GetOutputStream(admin, VirtualFileMode.Create)))
				writer.Write("new");
			Assert.Equal("new", File.ReadAllText(Path.Combine(data, "up.txt")));
			// Append must keep "new" and add to it.
			using (StreamWriter writer = new StreamWriter(file.GetOutputStream(admin, VirtualFileMode.Append)))
				writer.Write(" and more");
			Assert.Equal("new and more", File.ReadAllText(Path.Combine(data, "up.txt")));
		}

		[Fact]
		public void WithoutHandlersTheFolderAdapterServes()
		{
			// The script defines no handler functions, so every operation goes straight to the
			// folder adapter.
			string data = AddScriptedFolder("var unused = 1;");
			File.WriteAllText(Path.Combine(data, "a.txt"), "hello");
			FtpSession admin = LogIn();

			VirtualFile file = site.VirtualFileSystem.GetFile(admin, "/scripted/a.txt");

			Assert.True(file.FileExists(admin));
			using (StreamReader reader = new StreamReader(file.GetInputStream(admin)))
				Assert.Equal("hello", reader.ReadToEnd());
		}
	}
}
