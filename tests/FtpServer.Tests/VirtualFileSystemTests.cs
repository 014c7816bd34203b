/*
 * Exercises the default site's virtual file system end to end. Each test instance makes a fresh
 * configuration database in its own temporary folder and starts a server on it. It then adds
 * users, site memberships and folder nodes by editing rows of the server's live configuration
 * dataset. Sessions are built by looking the user up rather than by a real log-in, and paths are
 * resolved through the site's virtual file system. The tests check home folders, disk mapping,
 * archive navigation, owner/group/other rights, inheritance and path normalisation. Dispose stops
 * the server and deletes the whole temporary folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The virtual file system as the server joins it: a new configuration, the server started
	/// without listeners, its default site's file system and a session of a user of the
	/// configuration.
	/// </summary>
	public class VirtualFileSystemTests : IDisposable
	{
		/// <summary>
		/// A unique folder per instance: xUnit builds a new instance for each test, so no two tests
		/// share a configuration file or disk tree.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "vfs-" + Guid.NewGuid().ToString("N"));
		private readonly string homeRoot;
		private readonly Server server;
		private readonly Site site;
		private readonly ConfigDataSet config;

		public VirtualFileSystemTests()
		{
			homeRoot = Path.Combine(dir, "users");
			Directory.CreateDirectory(homeRoot);
			string path = Path.Combine(dir, "config.db");
			// Writes a new configuration database at the path the Server constructor then opens.
			ConfigCreator.Create(path);
			server = new Server(path);
			server.Start(false);
			// Single throws unless exactly one site has the default site's id.
			site = server.Sites.Single(s => s.SiteID == SystemGuids.DefaultSite);
			// The server's own dataset, so rows added or changed through it are what the running
			// site reads on its next lookup, as ChangedConfigurationIsSeenAtOnce shows.
			config = server.Config;
			// The users' home folder on disk: a temporary folder instead of the installed one
			FindNode("Home").Configuration = homeRoot;
		}

		public void Dispose()
		{
			server.Stop();
			// Releases pooled SQLite connections so that config.db is no longer held open when the
			// folder is deleted recursively.
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		private ConfigDataSet.NodeRow FindNode(string name)
		{
			// Single throws on zero or several matches, so a test must not add a second node whose
			// name is looked up here.
			return config.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == name);
		}

		/// <summary>A user of the default site, member of the given groups.</summary>
		private Guid AddUser(string name, params Guid[] groups)
		{
			// One timestamp serves as both created and modified time for every row added below.
			DateTime now = DateTime.Now;
			ConfigDataSet.UserRow user = config.User.NewUserRow();
			// Every boolean column is first set to false so none is left unset when the row is
			// added; the flags that matter, such as Enabled, are then set explicitly.
			foreach (System.Data.DataColumn column in config.User.Columns)
				if (column.DataType == typeof(bool))
					user[column] = false;
			user.UserID = Guid.NewGuid();
			user.UserName = name;
			user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
			user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
			user.Enabled = true;
			user.FileEncryptionMode = 0;
			user.CreatedTime = user.ModifiedTime = now;
			// Any existing change set satisfies the reference; First throws if the created
			// configuration has none.
			user.ChangeSetID = config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First().ChangeSetID;
			config.User.AddUserRow(user);
			// Membership of the default site; NodeID is left unset, so the home folder falls back
			// to the home root, which HomeFolderOfTheSiteMembershipIsItsNode overrides.
			ConfigDataSet.SiteUserRow siteUser = config.SiteUser.NewSiteUserRow();
			siteUser.SiteID = site.SiteID;
			siteUser.UserID = user.UserID;
			siteUser.Enabled = true;
			siteUser.CreatedTime = siteUser.ModifiedTime = now;
			siteUser.ChangeSetID = user.ChangeSetID;
			config.SiteUser.AddSiteUserRow(siteUser);
			// Each given id must already be a row of the Group table, since the membership row is
			// built from the found group row.
			foreach (Guid group in groups)
				config.Membership.AddMembershipRow(user, config.Group.FindByGroupID(group), now, now, config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First());
			return user.UserID;
		}

		/// <summary>A session of the user, as the FTP session is after log-in.</summary>
		private FtpSession LogIn(Guid userID)
		{
			FtpSession session = new FtpSession(site, null);
			// The user comes from the site's user manager, so the session holds the same user
			// object the file system checks rights against; no password is checked.
			session.User = site.UserManager.FindUserById(site, userID);
			Assert.NotNull(session.User);
			return session;
		}

		/// <summary>
		/// A folder node as the admin folder command adds it: a disk folder ("windows" type)
		/// under the parent (null for the root), with owner, group and permissions if given.
		/// </summary>
		private ConfigDataSet.NodeRow AddFolder(ConfigDataSet.NodeRow parent, string name, string mappingPath,
			string permissions = null, Guid? owner = null, Guid? group = null)
		{
			// A null mapping path makes a virtual folder with no disk folder; otherwise the disk
			// folder is created first so the adapter finds it.
			if (mappingPath != null)
				Directory.CreateDirectory(mappingPath);
			ConfigDataSet.NodeRow row = config.Node.NewNodeRow();
			row.NodeID = Guid.NewGuid();
			// Without a parent id the node sits directly under "/".
			if (parent != null)
				row.ParentNodeID = parent.NodeID;
			row.NodeTypeID = mappingPath != null ? SystemGuids.WindowsFolder : SystemGuids.VirtualFolder;
			row.Name = name;
			if (mappingPath != null)
				row.Configuration = mappingPath;
			// Permissions, owner and group left unset make a node that inherits its parent's
			// rights (see FoldersWithoutTheirOwnRightsInheritTheParents).
			if (permissions != null)
				row.Permissions = permissions;
			if (owner != null)
				row.OwnerID = owner.Value;
			if (group != null)
				row.GroupID = group.Value;
			row.Hidden = false;
			row.ShowRecursiveListing = false;
			row.System = false;
			row.CreatedTime = row.ModifiedTime = DateTime.Now;
			row.ChangeSetID = config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First().ChangeSetID;
			config.Node.AddNodeRow(row);
			return row;
		}

		private VirtualFile GetFile(ISession session, string path)
		{
			return site.VirtualFileSystem.GetFile(session, path);
		}

		[Fact]
		public void UsersHomeFolderIsMadeOnDiskUnderTheHomeRoot()
		{
			FtpSession bob = LogIn(AddUser("bob"));

			// With no home node of its own, the home is the home root plus the user name, and this
			// call makes it on disk: nothing under the home root existed before.
			VirtualFile home = site.GetHomeFolder(bob);

			Assert.Equal("/Home/bob", home.AbsolutePath);
			Assert.Equal(Path.Combine(homeRoot, "bob"), home.GetLocation(bob));
			Assert.True(Directory.Exists(Path.Combine(homeRoot, "bob")));
			Assert.True(GetFile(bob, "/Home/bob").DirectoryExists(bob));
		}

		[Fact]
		public void HomeFolderOfTheSiteMembershipIsItsNode()
		{
			Guid userID = AddUser("carol");
			// Named after the user under "Home" but mapped elsewhere, so the virtual path is
			// unchanged while the disk location moves and nothing is made under the home root.
			ConfigDataSet.NodeRow node = AddFolder(FindNode("Home"), "carol", Path.Combine(dir, "elsewhere", "carol"));
			// Set before LogIn, so the session's user already carries this home node.
			config.SiteUser.Cast<ConfigDataSet.SiteUserRow>().Single(u => u.UserID == userID).NodeID = node.NodeID;
			FtpSession carol = LogIn(userID);

			VirtualFile home = site.GetHomeFolder(carol);

			Assert.Equal("/Home/carol", home.AbsolutePath);
			Assert.Equal(Path.Combine(dir, "elsewhere", "carol"), home.GetLocation(carol));
			Assert.False(Directory.Exists(Path.Combine(homeRoot, "carol")));
		}

		[Fact]
		public void AddedFolderAppearsInTheTree()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			string data = Path.Combine(dir, "data");
			// Owned by the admin user in the admins group, so the test user falls under the last
			// three bits, r-x: enough to list and read.
			AddFolder(null, "data", data, "rwxr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);
			File.WriteAllText(Path.Combine(data, "a.txt"), "hello");

			Assert.Contains(GetFile(bob, "/").GetFileInfos(bob, null), i => i.Name == "data" && i.IsDirectory);
			VirtualFile file = GetFile(bob, "/data/a.txt");
			Assert.True(file.FileExists(bob));
			using (StreamReader reader = new StreamReader(file.GetInputStream(bob)))
				Assert.Equal("hello", reader.ReadToEnd());
		}

		/// <summary>A folder entry ("docs/", as zip tools write) and a file entry in it.</summary>
		private static ZipArchiveEntry CreateFolderAndFileEntries(ZipArchive zip)
		{
			// A name ending in "/" is a directory entry in a zip archive.
			zip.CreateEntry("docs/");
			return zip.CreateEntry("docs/b.txt");
		}

		[Fact]
		public void ZipFileIsEnteredAsAFolderWhenTheSiteAllowsIt()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			string data = Path.Combine(dir, "data");
			AddFolder(null, "data", data, "rwxr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);
			// Both usings end before any lookup, so the writer is flushed and the archive's
			// central directory is written before the server opens it.
			using (ZipArchive zip = ZipFile.Open(Path.Combine(data, "a.zip"), ZipArchiveMode.Create))
			using (StreamWriter writer = new StreamWriter(CreateFolderAndFileEntries(zip).Open()))
				writer.Write("inside");
			// Set after the archive exists; the flag is read on each lookup, as the last assertion
			// shows once it is switched off.
			config.Site.FindBySiteID(site.SiteID).ArchiveNavEnabled = true;

			// The archive is listed under its name with "!" appended and reported as a directory.
			Assert.Contains(GetFile(bob, "/data").GetFileInfos(bob, null), i => i.Name == "a.zip!" && i.IsDirectory);
			Assert.True(GetFile(bob, "/data/a.zip!").DirectoryExists(bob));
			Assert.True(GetFile(bob, "/data/a.zip!/docs").DirectoryExists(bob));
			Assert.Contains(GetFile(bob, "/data/a.zip!/docs").GetFileInfos(bob, null), i => i.Name == "b.txt" && !i.IsDirectory);
			using (StreamReader reader = new StreamReader(GetFile(bob, "/data/a.zip!/docs/b.txt").GetInputStream(bob)))
				Assert.Equal("inside", reader.ReadToEnd());

			config.Site.FindBySiteID(site.SiteID).ArchiveNavEnabled = false;
			Assert.False(GetFile(bob, "/data/a.zip!").DirectoryExists(bob));
		}

		[Fact]
		public void FileFolderListsAndServesItsOneFile()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			string data = Path.Combine(dir, "data");
			// Read-only for everyone (r-xr-xr-x); other.txt in the same disk folder must not be
			// listed, which Single checks.
			ConfigDataSet.NodeRow node = AddFolder(null, "report", data, "r-xr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);
			File.WriteAllText(Path.Combine(data, "report.txt"), "hello");
			File.WriteAllText(Path.Combine(data, "other.txt"), "other");
			// A folder of the file adapter, configured with the path of the one file it shows
			ConfigDataSet.PlugInRow plugIn = HttpServerTests.Server.AddPlugIn(config, SqliteConfigStore.FileSystemPlugInType,
				"File", "EnterpriseDT.Net.FtpServer.FileSystem.Windows.FileAdapter", null);
			// The node is created as a disk folder, then switched to a new node type bound to the
			// file adapter plug-in, and its configuration is changed from the folder to one file
			// in it.
			node.NodeTypeID = config.NodeType.AddNodeTypeRow(Guid.NewGuid(), plugIn, "File", true, false, true, DateTime.Now, DateTime.Now, null).NodeTypeID;
			node.Configuration = Path.Combine(data, "report.txt");

			Assert.Equal("report.txt", GetFile(bob, "/report").GetFileInfos(bob, null).Single().Name);
			using (StreamReader reader = new StreamReader(GetFile(bob, "/report/report.txt").GetInputStream(bob)))
				Assert.Equal("hello", reader.ReadToEnd());
		}

		[Fact]
		public void CreatingAFolderWithWriteRightsMakesItOnDisk()
		{
			Guid userID = AddUser("bob");
			FtpSession bob = LogIn(userID);
			string data = Path.Combine(dir, "data");
			// The test user owns the node, so the owner bits rwx allow creating a folder in it.
			AddFolder(null, "data", data, "rwxr-xr-x", userID, SystemGuids.UsersGroup);

			VirtualFile folder = GetFile(bob, "/data/new");
			folder.CreateDirectory(bob);

			Assert.True(Directory.Exists(Path.Combine(data, "new")));
			Assert.True(GetFile(bob, "/data/new").DirectoryExists(bob));
		}

		[Fact]
		public void CreatingAFolderWithoutWriteRightsIsRefusedAndMakesNothing()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			string data = Path.Combine(dir, "data");
			// Owned by the admin user, so the test user gets the "other" bits r-x: no write, hence
			// the refusal and an unchanged disk.
			AddFolder(null, "data", data, "rwxr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);

			Assert.Throws<VirtualFilePermissionException>(() => GetFile(bob, "/data/new").CreateDirectory(bob));
			Assert.False(Directory.Exists(Path.Combine(data, "new")));
		}

		[Fact]
		public void PathsOutsideTheTreeOrMissingFoldersAreNotFound()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			string data = Path.Combine(dir, "data");
			// Full rights for all, so each failure below comes from the path not existing, not
			// from permissions.
			AddFolder(null, "data", data, "rwxrwxrwx", SystemGuids.AdminUser, SystemGuids.AdminsGroup);

			Assert.Throws<VirtualDirectoryNotFoundException>(() => GetFile(bob, "/nowhere/new").CreateDirectory(bob));
			Assert.False(GetFile(bob, "/nowhere").DirectoryExists(bob));
			Assert.Throws<VirtualDirectoryNotFoundException>(() => GetFile(bob, "/nowhere").GetFileInfos(bob, null));
			Assert.False(GetFile(bob, "/data/missing").DirectoryExists(bob));
			Assert.Throws<VirtualDirectoryNotFoundException>(() => GetFile(bob, "/data/missing").GetFileInfos(bob, null));
			// A new folder directly in a virtual folder changes the tree's structure: refused
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(bob, "/new").CreateDirectory(bob));
		}

		[Fact]
		public void OwnerGroupAndAllUsersGetTheirOwnRights()
		{
			Guid group = Guid.NewGuid();
			// A new group that only the member user joins.
			config.Group.AddGroupRow(group, "staff", DateTime.Now, DateTime.Now, false, config.ChangeSet.Cast<ConfigDataSet.ChangeSetRow>().First());
			Guid ownerID = AddUser("owner");
			FtpSession owner = LogIn(ownerID);
			FtpSession member = LogIn(AddUser("member", group));
			FtpSession other = LogIn(AddUser("other"));
			// Worked example "rwxr-x---": owner rwx, group r-x, others ---. The owner may create,
			// the member may list and change folder but not write, and the third user may not even
			// read.
			AddFolder(null, "data", Path.Combine(dir, "data"), "rwxr-x---", ownerID, group);

			// Made by the owner, so the member's listing below has exactly one entry.
			GetFile(owner, "/data/byOwner").CreateDirectory(owner);
			Assert.Single(GetFile(member, "/data").GetFileInfos(member, null));
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(member, "/data/byMember").CreateDirectory(member));
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(other, "/data").GetFileInfos(other, null));

			Assert.True(GetFile(owner, "/data").GetEffectivePermissions(owner)[PermissionBits.DirDelete]);
			Assert.False(GetFile(member, "/data").GetEffectivePermissions(member)[PermissionBits.FileWrite]);
			Assert.True(GetFile(member, "/data").GetEffectivePermissions(member)[PermissionBits.DirChange]);
			Assert.False(GetFile(other, "/data").GetEffectivePermissions(other)[PermissionBits.FileRead]);
		}

		[Fact]
		public void FoldersWithoutTheirOwnRightsInheritTheParents()
		{
			Guid ownerID = AddUser("owner");
			FtpSession owner = LogIn(ownerID);
			FtpSession other = LogIn(AddUser("other"));
			// A virtual folder (no disk folder) giving its owner rwx and nobody else anything.
			ConfigDataSet.NodeRow top = AddFolder(null, "top", null, "rwx------", ownerID, SystemGuids.AdminsGroup);
			// No permissions, owner or group of its own, so the owner gets rwx through the parent
			// and the other user nothing.
			AddFolder(top, "inherits", Path.Combine(dir, "inherits"));
			// Permissions alone don't make the node's own rights: owner and group come with them
			AddFolder(top, "partial", Path.Combine(dir, "partial"), "rwxrwxrwx");
			// All three given, so these rights replace the parent's and rwx for others lets the
			// other user create folders here.
			AddFolder(top, "own", Path.Combine(dir, "own"), "rwxrwxrwx", SystemGuids.AdminUser, SystemGuids.AdminsGroup);

			GetFile(owner, "/top/inherits/x").CreateDirectory(owner);
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(other, "/top/inherits/y").CreateDirectory(other));
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(other, "/top/partial/y").CreateDirectory(other));
			GetFile(other, "/top/own/y").CreateDirectory(other);
			Assert.True(Directory.Exists(Path.Combine(dir, "own", "y")));
		}

		[Fact]
		public void ChangedConfigurationIsSeenAtOnce()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			// Starts mapped to an empty folder, read-only for all.
			ConfigDataSet.NodeRow row = AddFolder(null, "data", Path.Combine(dir, "one"), "r-xr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);
			Directory.CreateDirectory(Path.Combine(dir, "two", "sub"));
			Assert.Empty(GetFile(bob, "/data").GetFileInfos(bob, null));

			// Only the row changes; the next lookup already lists the new folder's content.
			row.Configuration = Path.Combine(dir, "two");
			Assert.Equal("sub", GetFile(bob, "/data").GetFileInfos(bob, null).Single().Name);

			// Others now get "---", and the test user is neither owner nor group member, so
			// listing is refused.
			row.Permissions = "rwx------";
			Assert.Throws<VirtualFilePermissionException>(() => GetFile(bob, "/data").GetFileInfos(bob, null));

			// Deleting the row removes /data from the tree at once.
			row.Delete();
			Assert.False(GetFile(bob, "/data").DirectoryExists(bob));
		}

		[Fact]
		public void DotsAndMissingElementsResolveInsideTheTree()
		{
			FtpSession bob = LogIn(AddUser("bob"));
			AddFolder(null, "data", Path.Combine(dir, "data"), "rwxrwxrwx", SystemGuids.AdminUser, SystemGuids.AdminsGroup);

			// Traced: "/data/.." goes back to "/", "data" descends again, "." is dropped, "sub" is
			// added and the trailing "/" is ignored, giving "/data/sub". The deepest node is data,
			// and the rest, "sub", is left for its adapter.
			VirtualFile file = GetFile(bob, "/data/../data/./sub/");
			Assert.Equal("/data/sub", file.AbsolutePath);
			Assert.Equal("sub", file.AdapterPath);
			Assert.Equal("data", file.GetNode(bob).Name);
			Assert.Equal(Path.Combine(dir, "data", "sub"), file.GetLocation(bob));

			// ".." never climbs above the root
			Assert.Equal("/data", GetFile(bob, "/../../data").AbsolutePath);
			// "/.." stays at the root, which is the virtual root folder.
			Assert.True(GetFile(bob, "/..").IsVirtualFolder());

			// Missing elements stay with the deepest node for its adapter to resolve
			VirtualFile missing = GetFile(bob, "/data/a/b/c");
			// "a", "b" and "c" exist nowhere, yet the lookup succeeds; only asking the adapter
			// shows the path is missing.
			Assert.Equal("a/b/c", missing.AdapterPath);
			Assert.False(missing.Exists(bob));
			// A path not starting with "/" is rejected outright.
			Assert.Throws<ArgumentException>(() => GetFile(bob, "data"));
		}
	}
}
