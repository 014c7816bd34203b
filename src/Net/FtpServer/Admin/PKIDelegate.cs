using System;
using System.Data;
using System.Text;
using EnterpriseDT.CF;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Administers the users and groups of the server configuration: adds, updates
	/// and removes users with their passwords, public keys, home folders and
	/// protocol access, and adds and removes groups.
	/// </summary>
	internal class PKIDelegate 
	{
		#region Fields
		private static Logger logger = Logger.GetLogger("UserAdmin");
		private PublicKeyFactory publicKeyFactory;
	    private Server server;
	    private Session session;
	    private ConfigDataSet configSet;
	    #endregion

		internal PKIDelegate(Server server, Session session)
		{
			this.publicKeyFactory = new PublicKeyFactory ();
		    this.server = server;
		    this.session = session;   
		    // Captured once when the object is built. Setting a home dir switches it to the set
		    // that holds the user, and later lookups of nodes and of the default home dir use that set.
		    this.configSet = server.ConfigDataSetReadOnly;
		}

		#region Public Singleton site and its home-directory properties

		/// <summary>
		/// Gets the non-system site (we use the first site only).
		/// </summary>
		/// <value>The non-system site.</value>
		public ConfigDataSet.SiteRow NonSystemSite
		{
			get
			{
				// Only the first non-system site is used. If there is no such site, the index
				// fails.
				return this.configSet.NonSystemSites [0];
			}
		}

		/// <summary>
		/// Gets the default home dir node row.
		/// </summary>
		/// <value>The default home dir node row.</value>
		public ConfigDataSet.NodeRow DefaultHomeDirNodeRow
		{
			get
			{
				return NonSystemSite.DefaultHomeDirRow;
			}
		}

		/// <summary>
		/// Gets the default home dir ID.
		/// </summary>
		/// <value>The default home dir ID.</value>
		public Guid DefaultHomeDirID
		{
			get
			{
				return this.DefaultHomeDirNodeRow.NodeID;
			}
		}

		/// <summary>
		/// Gets the default home dir.
		/// </summary>
		/// <value>The default home dir.</value>
		public string DefaultHomeDir
		{
			get
			{
				ConfigDataSet.NodeRow homeDirNodeRow = this.DefaultHomeDirNodeRow;
				// With no configuration on the node this returns null, and GetChildHomeDir then
				// throws.
				if (!DefaultHomeDirNodeRow.IsConfigurationNull())
				{
					return homeDirNodeRow.Configuration;
				}
				else
				{
					return null;
				}
			}
		}
		#endregion

		#region internal void AddUser(ConfigDataSet cds, string username, string password, bool isPasswordHashed, string homeDir, string fullName, string description, string publicKey, bool fromExisting)
		/// <summary>
		/// Adds the user.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="isPasswordHashed">if set to <c>true</c> [is password hashed].</param>
		/// <param name="homeDir">The home dir.</param>
		/// <param name="fullName">The full name.</param>
		/// <param name="description">The description.</param>
		/// <param name="publicKey">The public key.</param>
		/// <param name="fromExisting">if set to <c>true</c> [from existing].</param>
		internal void AddUser(ConfigDataSet cds, 
			string username, string password, bool isPasswordHashed, 
			string homeDir, string fullName, string description, string publicKey,
			bool fromExisting)
		{
			// The duplicate check counts only server-authenticated users, so a
			// Windows-authenticated user with the same name does not block the add.
			string filter = String.Format("UserName='{0}' AND AuthenticationTypeID='{1}'", ConfigDataSet.Escape (username), SecurityServices.AuthenticationTypeID.SERVER.ID);
			if (cds.User.Select (filter).Length == 1 && !fromExisting) 
			{
				throw new ConfigException ("User already exists {0}", username);
			}
			if (password == null)
			{
				throw new ConfigException ("Password or hashed password must be supplied: {0}", username);
			}
			// Add a user row
			ConfigDataSet.UserRow userRow = Create(cds, false, false);
			userRow.UserName = username;
			if (fullName != null)
				userRow.FullName = fullName;
			if (description != null)
				userRow.Description = description;
			if (isPasswordHashed)
			{
				userRow.PasswordHash = password;
			}
			else
			{
				// The row's UserID is hashed together with the password, so this must run after
				// Create has produced the row.
				userRow.PasswordHash = PasswordHelper.GetPasswordHash(userRow.UserID.ToString(), password);
			}

			if (publicKey != null)
			{
				SetUserPublicKey (userRow, publicKey);
			}

			// A null homeDir gives a folder named after the user inside the default home dir.
			string d = homeDir;
			SetUserHomeDir (userRow, d);
		}

		/// <summary>
		/// Sets an authorized public key for the user.
		/// </summary>
		/// <param name="userRow">User.</param>
		/// <param name="publicKey">The public key.</param>
		private void SetUserPublicKey (ConfigDataSet.UserRow userRow, string publicKey) 
		{
			try 
			{
				// The key text is read as ASCII bytes. Any parse error becomes a ConfigException.
				EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey _key = publicKeyFactory.GeneratePublicKey (Encoding.ASCII.GetBytes(publicKey)); 
				byte[] keyData = _key.ToByteArrayOpenSSH ("");
				// Only DSA and RSA keys are stored. A key in any other format parses without error
				// but is kept in neither column.
				if (_key.KeyFormat == EnterpriseDT.Net.Ssh.Tallelio.SSHC.PublicKeyAlgorithm.DSA) 
				{
					userRow.SSHPublicKeyDSA = keyData;
				} 
				else if (_key.KeyFormat == EnterpriseDT.Net.Ssh.Tallelio.SSHC.PublicKeyAlgorithm.RSA) 
				{
					userRow.SSHPublicKeyRSA = keyData;
				}
			} 
			catch (Exception e) 
			{   
				// The parser's message goes only to the log. The caller sees the generic text.
				logger.Error("Failed to read public key: " + e.Message);
				throw new ConfigException ("Failed to read user public key");
			}
		}
		#endregion

		#region internal void UpdateUser(ConfigDataSet cds, string username, CommandLine.OptionsUserUpdate x)
		/// <summary>
		/// Updates the user.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="username">The username.</param>
		/// <param name="x">The values to update.</param>
		internal void UpdateUser(ConfigDataSet cds, string username,
			CommandLine.OptionsUserUpdate x)
		{
			// Unlike AddUser, this filter ignores the authentication type. A Windows user and a
			// server user with the same name therefore match twice, which ends in "Error finding
			// user".
			string filter = String.Format("UserName='{0}'", ConfigDataSet.Escape (username));
			ConfigDataSet.UserRow[] rows = (ConfigDataSet.UserRow[]) cds.User.Select (filter);
			if (rows.Length == 1)
			{
				ConfigDataSet.UserRow userRow = rows [0];

				// Enabled is a bool and cannot be null, so a separate flag says whether to apply
				// it.
				if (x.EnabledChanged)
					userRow.Enabled = x.Enabled;

				// Here and below, null means leave the field unchanged.
				if (x.FullName != null)
					userRow.FullName = x.FullName;

				if (x.Description != null)
					userRow.Description = x.Description;

				if (x.Password != null)
				{
					if (x.IsPasswordHashed)
					{
						userRow.PasswordHash = x.Password;
					}
					else
					{
						userRow.PasswordHash = PasswordHelper.GetPasswordHash(userRow.UserID.ToString(), x.Password);
					}
				}
				if (x.PublicKey != null)
				{
					SetUserPublicKey (userRow, x.PublicKey);
				}
				if (x.HomeDir != null)
				{
					SetUserHomeDir (userRow, x.HomeDir);
				}
				if (x.Permissions != null)
				{
					SetUserAccess (userRow, x.Permissions);
				}
			}
			else if (rows.Length == 0)
			{
				throw new ConfigException ("Unknown user {0}", username);
			}
			else
			{
				throw new ConfigException ("Error finding user {0}", username);
			}
		}
		/// <summary>
		/// Sets, adds or removes the user's access to FTP, FTPS, SFTP, SCP, SSH,
		/// SSH forwarding, HTTP and HTTPS.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="rolesDelta">An action (=, - or +) followed by a
		/// comma-separated list of protocols.</param>
        private void SetUserAccess (ConfigDataSet.UserRow user, string rolesDelta)
		{
			// Everything starts disabled, so with '=' only the listed protocols end up enabled.
			bool FTPEnabled = false;
			bool FTPSEnabled = false;
			bool SFTPEnabled = false;
			bool SCPEnabled = false;
			bool SSHTerminalEnabled = false;
			bool SSHForwardingEnabled = false;
            bool HTTPEnabled = false;
            bool HTTPSEnabled = false;

			// first read in the protocols listed in the delta
			string[] roles = rolesDelta.Substring (1).ToUpper ().Split (',');
			foreach(string s in roles) 
			{
				if (s == "FTP")
					FTPEnabled = true;
				else if (s == "FTPS")
					FTPSEnabled = true;
				else if (s == "SFTP")
					SFTPEnabled = true;
				else if (s == "SCP")
					SCPEnabled = true;
				else if (s == "SSH")
					SSHTerminalEnabled = true;
				else if (s == "SSHFORWARDING")
					SSHForwardingEnabled = true;
                else if (s == "HTTP")
                    HTTPEnabled = true;
                else if (s == "HTTPS")
                    HTTPSEnabled = true;
            }

			// now merge this in with the previous access roles
			switch (rolesDelta [0]) 
			{
				// Example: a user with FTP and SFTP given "-ftp" keeps SFTP only.
				case '-': // remove
					FTPEnabled = user.FTPEnabled && !FTPEnabled;
					FTPSEnabled = user.FTPSEnabled && !FTPSEnabled;
					SFTPEnabled = user.SFTPEnabled && !SFTPEnabled;
					SCPEnabled = user.SCPEnabled && !SCPEnabled;
					SSHTerminalEnabled = user.SSHTerminalEnabled && !SSHTerminalEnabled;
					SSHForwardingEnabled = user.SSHForwardingEnabled && !SSHForwardingEnabled;
                    HTTPEnabled = user.HTTPEnabled && !HTTPEnabled;
                    HTTPSEnabled = user.HTTPSEnabled && !HTTPSEnabled;
                    break;
				// Example: a user with SSH given "+http" ends with SSH and HTTP.
				case '+': // add
					FTPEnabled = user.FTPEnabled || FTPEnabled;
					FTPSEnabled = user.FTPSEnabled || FTPSEnabled;
					SFTPEnabled = user.SFTPEnabled || SFTPEnabled;
					SCPEnabled = user.SCPEnabled || SCPEnabled;
					SSHTerminalEnabled = user.SSHTerminalEnabled || SSHTerminalEnabled;
					SSHForwardingEnabled = user.SSHForwardingEnabled || SSHForwardingEnabled;
                    HTTPEnabled = user.HTTPEnabled || HTTPEnabled;
                    HTTPSEnabled = user.HTTPSEnabled || HTTPSEnabled;
                    break;
				// Example: "=SSH" leaves only terminal access, whatever was set before.
				case '=': // overriding
                    break;
				default:
					// This throws before any field is written, so a bad action leaves the user
					// unchanged.
					throw new ConfigException ("Action must be one of =, - or +");
			}

			user.FTPEnabled = FTPEnabled;
			user.FTPSEnabled = FTPSEnabled;
			user.SFTPEnabled = SFTPEnabled;
			user.SCPEnabled = SCPEnabled;
			user.SSHTerminalEnabled = SSHTerminalEnabled;
			user.SSHForwardingEnabled = SSHForwardingEnabled;
            user.HTTPEnabled = HTTPEnabled;
            user.HTTPSEnabled = HTTPSEnabled;
        }
		#endregion

		#region internal static void RemoveUser(ConfigDataSet cds, string username)
		/// <summary>
		/// Removes the user.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="username">The username.</param>
		internal static void RemoveUser(ConfigDataSet cds, string username)
		{
			// A user that an authenticator logs in as cannot be removed. The name is compared with
			// ==, so only an exact match blocks removal.
			foreach (ConfigDataSet.AuthenticatorRow authenticatorRow in cds.Authenticator)
			{
				if (authenticatorRow.UserRow != null && authenticatorRow.UserRow.UserName == username)
					throw new ConfigException ("User, {0}, is the log-in-as user for the authenticator, {1}, for site, {2}",	 
						authenticatorRow.UserRow.UserName, authenticatorRow.PlugInRow.Name, authenticatorRow.SiteRow.Name);
			}
			string filter = String.Format("UserName='{0}'", ConfigDataSet.Escape (username));
			ConfigDataSet.UserRow[] rows = (ConfigDataSet.UserRow[]) cds.User.Select (filter);
			if (rows.Length == 1)
			{
				ConfigDataSet.UserRow userRow = rows [0];

				// Before deleting the user, remove any node ownership info
				foreach (ConfigDataSet.NodeRow nodeRow in userRow.OwnedNodeRows)
				{
					nodeRow.SetOwnerIDNull ();
					nodeRow.SetGroupIDNull ();
					nodeRow.SetPermissionsNull ();
				}
				userRow.Delete();
			}
			else if (rows.Length == 0)
			{
				throw new ConfigException ("Unknown user {0}", username);
			}
			else
			{
				throw new ConfigException ("Error finding user {0}", username);
			}
		}
		#endregion

		#region internal static ConfigDataSet.UserRow Create(ConfigDataSet cds, bool hasWindowsAuth, bool hasWindowsAccess)
		/// <summary>
		/// Creates a user row with either Windows or server authentication and access control.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="hasWindowsAuth">if set to <c>true</c>, Windows authentication is used.</param>
		/// <param name="hasWindowsAccess">if set to <c>true</c>, Windows access control is used.</param>
		/// <returns>ConfigDataSet.UserRow.</returns>
		internal static ConfigDataSet.UserRow Create(ConfigDataSet cds, bool hasWindowsAuth, bool hasWindowsAccess)
		{
			ConfigDataSet.UserRow userRow = cds.User.NewUserRow();
			// The new row is added to the table at once, below, so callers fill in the remaining
			// fields on a row that is already part of cds.
			userRow.AuthenticationTypeID = hasWindowsAuth ? SecurityServices.AuthenticationTypeID.WINDOWS.ID : SecurityServices.AuthenticationTypeID.SERVER.ID;
			userRow.AuthorizationTypeID = hasWindowsAccess ? SecurityServices.AuthorizationTypeID.WINDOWS.ID : SecurityServices.AuthorizationTypeID.SERVER.ID;
			userRow.HomeDirIsRoot = false;
			userRow.ReportDecryptedSize = false;
			cds.User.AddUserRow (userRow);

			// Now create corresponding SiteUser rows in which the user is enabled on all
			// non-system sites and disabled on the system sites.
			foreach (ConfigDataSet.SiteRow siteRow in cds.Site)
			{
				ConfigDataSet.SiteUserRow siteUserRow = cds.SiteUser.NewSiteUserRow();
				siteUserRow.SiteRow = siteRow;
				siteUserRow.UserRow = userRow;
				// The user starts enabled on every non-system site and disabled on system sites.
				siteUserRow.Enabled = !siteRow.System;
				cds.SiteUser.AddSiteUserRow (siteUserRow);
			}

			// put it into "Users" group
			ConfigDataSet.GroupRow UsersGroup = cds.Group.FindByGroupID (EnterpriseDT.Net.FtpServer.Core.SystemGuids.UsersGroup);
			// Every new user joins the Users group. Both times are local time.
			cds.Membership.AddMembershipRow(userRow, UsersGroup, DateTime.Now, DateTime.Now, null);
			
            return userRow;
		}
		#endregion

		#region internal static ConfigDataSet.GroupRow AddGroup(ConfigDataSet cds, string group)
		/// <summary>
		/// Adds the group.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="group">The group.</param>
		/// <returns>ConfigDataSet.GroupRow.</returns>
		internal static ConfigDataSet.GroupRow AddGroup(ConfigDataSet cds, string group)
		{
			// Names are compared case-insensitively, so "Admins" and "admins" count as the same
			// group.
			if (System.Linq.Enumerable.Any (cds.Group, g => g.Name.ToLower () == group.ToLower ()))
			{
				throw new ConfigException ("A group with the name, " + group + ", already exists");
			}

			// Add a group row
			ConfigDataSet.GroupRow groupRow = cds.Group.AddGroupRow (Guid.NewGuid(), group, DateTime.Now, DateTime.Now, false, null);
			return groupRow;
		}
		#endregion

		#region private void SetUserHomeDir(ConfigDataSet.UserRow user, string homeDir)
		/// <summary>
		/// Sets the user home dir on every site the user is enabled on.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="homeDir">The home dir.</param>
		private void SetUserHomeDir(ConfigDataSet.UserRow user, string homeDir)
		{
            // A new row counts as not existing, so a home node already holding a different path is
            // an error. For a loaded row the node is moved to the new path instead.
            bool fromExisting = user.RowState != DataRowState.Added;
            this.configSet = (ConfigDataSet) user.Table.DataSet;

			foreach (ConfigDataSet.SiteUserRow siteUserRow in user.GetSiteUserRows())
			{
				if (siteUserRow.Enabled)
				{
					// Clear the existing node and attach the user's home node
					if (!siteUserRow.IsNodeIDNull())
					{
						siteUserRow.SetNodeIDNull();
					}
					ConfigDataSet.NodeRow mayberoot = UpdateUserHomeRootDir(user.UserName, homeDir, fromExisting);
                    if (mayberoot == null)
                    {
                        return;
                    }
                    // After the first site, later sites reuse the same node without error, so all
                    // enabled sites share one home node.
                    fromExisting = true;

					if (siteUserRow.NodeRow != mayberoot)
					{
						siteUserRow.NodeRow = mayberoot;
					}

					// Permissions 700, the Users group and ownership are set only on nodes created
					// in this call. An existing node keeps its own settings.
					if (siteUserRow.NodeRow.RowState == DataRowState.Added)
					{
						if (siteUserRow.NodeRow.IsPermissionsNull() || siteUserRow.NodeRow.Permissions != "700")
						{
							siteUserRow.NodeRow.Permissions = "700";
						}
						if (siteUserRow.NodeRow.IsGroupIDNull() || siteUserRow.NodeRow.GroupID != SystemGuids.UsersGroup)
						{
							siteUserRow.NodeRow.GroupID = SystemGuids.UsersGroup;
						}
						if (siteUserRow.NodeRow.UserRow != user)
						{
							siteUserRow.NodeRow.UserRow = user;
						}
					}
				}
			}
		}


		/// <summary>
		/// Finds or creates the user's node below the default home directory.
		/// </summary>
		/// <param name="username">Username of the user.</param>
		/// <param name="path">New path of the user.</param>
		/// <param name="alwaysCreateOrMove">If true, an existing node is moved to the given path;
		/// otherwise a different path is an error.</param>
		/// <returns>ConfigDataSet.NodeRow.</returns>
		private ConfigDataSet.NodeRow UpdateUserHomeRootDir(string username, string path, bool alwaysCreateOrMove)
		{
			// The home node is matched by name under the default home dir, not by path.
			ConfigDataSet.NodeRow n = FindDefaultHomeNode (username);
			if (path != null)
			{
				if (n == null)
				{
					// Create node
					return CreateNewDefaultHomeNode(username, path);
				}
				else if (n.NodeTypeID != SystemGuids.WindowsFolder)
				{
					// A node of another type with the user's name blocks the home dir.
					throw new ConfigException ("Folder already exists in virtual file-system (non-Windows folder)");
				}
				else
				{
					if (n.Configuration != path) 
					{
						if (alwaysCreateOrMove)
						{
							// Only the configured path changes. The folder on disk is neither
							// created nor moved here.
							n.Configuration = path;
						}
						else 
						{
							throw new ConfigException ("Folder already exists in virtual file-system (different path)");
						}
					}
					return n;
				}
			}
			else
			{ // No path given: use a folder named after the user in the default home dir
				if (n == null)
				{
					// Create node
					return CreateNewDefaultHomeNode(username, GetChildHomeDir (username) );
				}
				else
				{
					// An existing node is returned whatever path it holds.
					return n;
				}
				
			}
		}

        /// <summary>
        /// Creates the new default home node.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="homeDir">The home dir.</param>
        /// <returns>ConfigDataSet.NodeRow.</returns>
        /// <exception cref="EnterpriseDT.Net.FtpServer.Config.ConfigException">The default home folder does not exist on the server.</exception>
        private ConfigDataSet.NodeRow CreateNewDefaultHomeNode(string username, string homeDir)
        {
            // Create the new node
            ConfigDataSet.NodeRow nodeRow = this.configSet.Node.NewNodeRow();
            nodeRow.NodeID = Guid.NewGuid();
            nodeRow.NodeTypeRow = configSet.NodeType.FindByNodeTypeID(SystemGuids.WindowsFolder);
            // The parent and name used here are what FindDefaultHomeNode searches by, so this node
            // is found again on the next call.
            nodeRow.ParentNodeID = DefaultHomeDirID;
            nodeRow.Name = username;
            nodeRow.Configuration = homeDir;
            nodeRow.Hidden = false;
            nodeRow.ShowRecursiveListing = false;
            nodeRow.System = false;
            try
            {
                // An existing folder is accepted. A missing parent folder becomes a
                // ConfigException.
                Util.FileActions.CreateDirectory(homeDir);
            }
            catch (EnterpriseDT.Net.FtpServer.Utility.DirectoryExistsException) { }
            catch (System.IO.DirectoryNotFoundException)
            {
                throw new ConfigException(String.Format("The Windows user root folder, {0}, does not exist on the server.", DefaultHomeDir));
            }
            // The row is added only after the folder step succeeds, so a failure leaves no node
            // row behind.
            configSet.Node.AddNodeRow(nodeRow);
            return nodeRow;
        }

        /// <summary>
        /// Gets the child home dir (typically, the user's name).
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns>System.String.</returns>
        public string GetChildHomeDir(string username)
		{
			return System.IO.Path.Combine (DefaultHomeDir, username);
		}

		/// <summary>
		/// Finds the default home node.
		/// </summary>
		/// <param name="username">The username.</param>
		/// <returns>ConfigDataSet.NodeRow.</returns>
		private ConfigDataSet.NodeRow FindDefaultHomeNode(string username)
		{
			string filter = String.Format ("ParentNodeID='{0}' AND Name='{1}'", DefaultHomeDirID, ConfigDataSet.Escape (username));
			ConfigDataSet.NodeRow[] nodeRows = (ConfigDataSet.NodeRow[]) configSet.Node.Select (filter);
			if (nodeRows.Length == 0)
			{
				return null;
			}
			else
			{
				// If several nodes match, only the first is used.
				return nodeRows [0];
			}
		}

		#endregion

		#region internal static void RemoveGroup(ConfigDataSet cds, string group)
		/// <summary>
		/// Removes the group.
		/// </summary>
		/// <param name="cds">The CDS.</param>
		/// <param name="group">The group.</param>
		internal static void RemoveGroup(ConfigDataSet cds, string group)
		{
			string filter = String.Format("Name='{0}'", ConfigDataSet.Escape(group));
			ConfigDataSet.GroupRow[] groupRows = (ConfigDataSet.GroupRow[])cds.Group.Select (filter);
			if (groupRows.Length == 1)
			{
				ConfigDataSet.GroupRow groupRow = groupRows [0];
				// System groups such as Users cannot be deleted.
				if (groupRow.System)
				{
					throw new ConfigException ("Group, " + groupRow.Name + ", is a system group and can't be deleted");
				}
				// Before deleting the group, remove any node ownership info
				foreach (ConfigDataSet.NodeRow nodeRow in groupRow.GetNodeRows ())
				{
					// The owner is cleared as well as the group, so these nodes lose their user
					// owner too.
					nodeRow.SetOwnerIDNull ();
					nodeRow.SetGroupIDNull ();
					nodeRow.SetPermissionsNull ();
				}

				// Remove memberships
				foreach (ConfigDataSet.MembershipRow membershipRow in groupRow.GetMembershipRows ())
				{
					// Memberships are deleted before the group, so none refers to a deleted group
					// row.
					membershipRow.Delete();
				}

				// Remove the group itself
				groupRow.Delete();
			}
			else if (groupRows.Length == 0)
			{
				throw new ConfigException ("Unknown group {0}", group);
			}
			else
			{
				throw new ConfigException ("Error finding group {0}", group);
			}
		}
		#endregion

	}
}
