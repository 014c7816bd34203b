/*
 * Turns a virtual path under a configured folder node into a native path. GetNativePath gets the
 * node's FolderSettings from a cache keyed by the configuration string, fills in %...% macros from
 * the session, and, if any remain, from environment variables read while impersonating the user.
 * It then cuts off the "?" options, which may create the folder and grant the user full control.
 * Personate uses the same cached settings, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

#pragma warning disable 1591

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	
	/// <summary>
	/// The folder virtual filesystem adapter.
	/// </summary>
	public class FolderAdapter : WindowsArchiveAdapter, IPlugIn
	{
		private Logger logger = Logger.GetLogger("FolderAdapter");
		/// <summary>
		/// Keyed by the node's raw configuration string; entries are added on first use and never
		/// removed.
		/// </summary>
		private Dictionary<string, FolderSettings> cache = new Dictionary<string, FolderSettings>();

		internal override NativePath GetNativePath(ISession session, IFileSystemNode node, string virtualPath)
		{
			// only replace directory separators if the node is based on
			// the native (Windows) file system
			if (StringCache.GetPathType(GetNodeConfiguration(session, node, null)) == PathType.Windows)
			{
				// For Windows nodes, alternate separators become the native one before the rooted
				// check and the later combine.
				virtualPath = virtualPath.Replace(StringCache.ALT_DS, Path.DirectorySeparatorChar);
			}
			var config = GetConfig(session, node, virtualPath);
			var path = config.Path;
			// A rooted virtual path throws here; an empty one is allowed and yields the configured
			// folder itself.
			if (virtualPath.Length > 0 && Path.IsPathRooted(virtualPath))
			{
				throw new ArgumentException("Invalid folder-name: " + virtualPath, "virtualPath");
			}
			// macro substitution
			if (path.Contains("%"))
			{
				var s = (Security.IUserSession)session;
				path = path.Replace("%ExternalHomeFolder%", session.ExtHomePath);
				path = path.Replace("%UserName%", session.UserName);
				path = path.Replace("%UserNameHash%", s.User.GetUserNameHash().ToString());
				path = path.Replace("%UserIDHash%", s.User.GetUserIdHash().ToString());
				path = path.Replace("%DomainName%", session.DomainName);
				path = path.Replace("%HomeBaseFolder%", session.DefaultHomePath);
				path = path.Replace("%SiteID%", session.SiteID.ToString());
				logger.Debug("Substituting macros in {0}", path);
				// if there are unresolved variables
				if (Regex.Replace(path, @"\?.*", "").Contains("%"))
				{
					// The user's profile is loaded while impersonating, before each environment
					// variable is substituted by name.
					using (s.Personate(true))
					{
						s.User.LoadProfile();
						foreach (var variable in SpecialFolder.GetEnvironmentVariables())
						{
							path = path.Replace("%" + variable.Key + "%", variable.Value);
						}
					}
				}
			}
			// parameterised options (only AutoCreate for now)
			var paramPos = path.IndexOf("?");
			if (paramPos >= 0)
			{
				// Options are split on '&' and matched exactly, percent signs included, so
				// "?%AutoCreate%&%NoPermissionUpdate%" creates the folder but adds no permission
				// entry.
				var options = path.Substring(paramPos + 1).Split('&');
				var autoCreate = options.Any(a => a == "%AutoCreate%");
				var autoCreateUnpriv = options.Any(a => a == "%NoPermissionUpdate%");
				path = path.Substring(0, paramPos);
				// automatically create folder (if AutoCreate specified)
				if (autoCreate)
				{
					// Auto-creation needs an absolute path; a relative one throws and names the
					// node.
					if (!Path.IsPathRooted(path))
					{
						throw new InvalidVirtualPathException("Path configured for folder, {0}, is not absolute: {1}",
							node.GetPath(session), path);
					}
					var directory = new DirectoryInfo(path);
					if (!directory.Exists)
					{
						// Creation runs under the folder's own credentials when configured,
						// otherwise under PersonationManager's default.
						using (config.Credentials == null ? PersonationManager.GetInstance().Personate() : config.Personate())
						{
							CreateDirectory(path);
							if (session.IsWindowsUser && !autoCreateUnpriv)
							{
								// A failure to add the access entry is only logged; the created
								// folder stays.
								try
								{
									AccessControlUtil.AddNtfsPermission(path, session.UserName, FileSystemRights.FullControl, AccessControlType.Allow, true);
								}
								catch (Exception e)
								{
									logger.Error("Could not add ACE for path {0} for user {1}", e, path, session.UserName);
								}
							}
						}
					}
				}
			}
			// combine path and virtual path to get the actual native path
			return new NativePath(PathUtil.Combine(config.GetPathType() == PathType.Windows ? '\\' : '/', path, virtualPath), config.GetPathType());
		}

		/// <summary>
		/// Impersonates the node configuration credentials, if any exist
		/// </summary>
		/// <param name="session"></param>
		/// <param name="node"></param>
		/// <param name="virtualPath"></param>
		/// <returns></returns>
		internal override IDisposable Personate(ISession session, IFileSystemNode node, string virtualPath)
		{ 
			var config = GetConfig(session, node, virtualPath);
			var credentials = config.Credentials;
			if (credentials == null)
			{
				// Returning null means no impersonation; a using block accepts a null resource.
				return null;
			}
			return config.Personate();
		}

		private FolderSettings GetConfig(ISession session, IFileSystemNode node, string virtualPath)
		{
			var configuration = GetNodeConfiguration(session, node, virtualPath);
			FolderSettings result;
			// The cache is a plain Dictionary guarded by a lock on itself.
			lock (cache)
			{
				if (!cache.TryGetValue(configuration, out result))
				{
					// The first lookup of a configuration string builds its settings; later
					// lookups, from any thread, share that instance.
					result = cache[configuration] = new FolderSettings(configuration);
				}
			}
			return result;
		}

		public override void Dispose()
		{
			// Each cached FolderSettings is disposed, but the entries stay in the dictionary.
			foreach (var config in cache.Values)
			{
				config.Dispose();
			}
		}

		public void CreateDirectory(string path)
		{
			logger.Debug("CreateDirectory(" + path + ")");
			var directoryInfo = new DirectoryInfo(path);
			if (directoryInfo.Exists)
			{
				return;
			}
			// Creation fails with DirectoryNotFoundException only when the drive root is missing;
			// an existing directory returns at once.
			if (!directoryInfo.Root.Exists)
			{
				throw new DirectoryNotFoundException("Drive not found: " + directoryInfo.Root.Name);
			}
            if (!directoryInfo.Parent.Exists)
			{
				logger.Debug("Parent doesn't exist - creating");
				// Missing parents are created by recursion before the child. For C:\a\b\c with
				// only C:\a present, C:\a\b is created first, then c.
				CreateDirectory(directoryInfo.Parent.FullName);
			}
			directoryInfo.Create();
		}
		
		protected override FolderConfiguration NewConfigurationObject(string configuration)
		{
			var config = new FolderSettings(configuration);
			if (config.Credentials == null)
			{
				// Empty credentials give the Credentials setters below an object to write into.
				config.Credentials = new PersonationProvider(null, null);
			}
			// Getters show "*******" for any non-empty user name or password and null otherwise,
			// so stored values are never exposed; setters write straight into config.
			return new FolderConfiguration(() => config.ToString())
				.AddProperty("Path", () => config.Path, p => config.Path = p)
				.AddField("Credentials", new Dynamo()
					.AddProperty("UserName", () => string.IsNullOrEmpty(config.Credentials?.UserName) ? 
						null : 
						"*******", 
						userName => config.Credentials.UserName = userName)
					.AddProperty("Password", () => string.IsNullOrEmpty(config.Credentials?.Password) ?
						null :
						"*******", 
						password => config.Credentials.Password = password));
		}
	}
}
