using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Base of all sessions: the state every protocol's session shares (site, user, end points,
	/// tags). The protocol classes derive from it through <see cref="Session"/>.
	/// </summary>
	public abstract partial class ServerSession : ISession, IObjectProvider, IPlugInProvider, Security.IUserSession
	{
		private static readonly Logger log = Logger.GetLogger("ServerSession");

		private static int lastId;

		private readonly int id;
		private readonly object lockObject = new object();
		private readonly Dictionary<string, object> tags = new Dictionary<string, object>();
		private Site site;
		private ServerUser user;
		private string userName;
		private string password;
		private DateTime loggedInTime;
		private ParameterHandler parameterHandler;
		private readonly Dictionary<string, IPlugIn> plugIns = new Dictionary<string, IPlugIn>();
		private readonly Dictionary<string, IPlugIn> plugInEditors = new Dictionary<string, IPlugIn>();

		/// <summary>
		/// Creates a session of the given site.
		/// </summary>
		protected ServerSession(Site site)
		{
			this.id = Interlocked.Increment(ref lastId);
			this.site = site;
		}

		/// <summary>Raised when the session has been closed.</summary>
		public event EventHandler<SessionClosedEventArgs> SessionClosed;

		/// <inheritdoc/>
		public int Id { get { return id; } }

		/// <summary>Lock held while the file system changes per-session state.</summary>
		public object GetLockObject()
		{
			return lockObject;
		}

		/// <inheritdoc/>
		public Site Site
		{
			get { return site; }
			protected set { site = value; }
		}

		/// <inheritdoc/>
		public Guid SiteID { get { return site != null ? site.SiteID : Guid.Empty; } }

		/// <summary>The logged-in user, or null.</summary>
		public ServerUser User
		{
			get { return user; }
			set
			{
				user = value;
				if (value != null)
				{
					userName = value.UserName;
					loggedInTime = DateTime.Now;
				}
			}
		}

		/// <inheritdoc/>
		public virtual string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		/// <inheritdoc/>
		public virtual string Password
		{
			get { return password; }
			set { password = value; }
		}

		/// <summary>When the user logged in.</summary>
		public DateTime LoggedInTime { get { return loggedInTime; } }

		/// <summary>Bytes used by the user's home folder; -1 if not measured.</summary>
		public virtual long DiskUsage { get { return -1; } }

		/// <inheritdoc/>
		public virtual string DomainName { get { return null; } }

		/// <inheritdoc/>
		public abstract IPEndPoint RemoteEndPoint { get; }

		/// <summary>The server's end point of the connection.</summary>
		public abstract IPEndPoint LocalEndPoint { get; }

		/// <summary>Name of the protocol, e.g. "FTP" or "SFTP".</summary>
		public abstract string ProtocolName { get; }

		/// <inheritdoc/>
		public object SessionToken { get; set; }

		/// <inheritdoc/>
		public IDictionary<string, object> Tags { get { return tags; } }

		/// <inheritdoc/>
		public virtual string FullHomePath { get { return null; } }

		/// <inheritdoc/>
		public virtual string ExtHomePath { get { return null; } }

		/// <inheritdoc/>
		public virtual string DefaultHomePath { get { return null; } }

		/// <inheritdoc/>
		public virtual bool IsWindowsUser { get { return false; } }

		/// <inheritdoc/>
		public virtual void LoadWindowsUserProfile()
		{
			// Operating-system users have no profile to load on Linux.
		}

		/// <inheritdoc/>
		public virtual string EncryptionPassword { get { return null; } }

		/// <inheritdoc/>
		public virtual bool IsFileEncryptionEnabled { get { return false; } }

		/// <inheritdoc/>
		public abstract void Close();

		/// <summary>
		/// The connection parameters the client sent, or null if the protocol has none.
		/// </summary>
		public virtual ParameterHandler GetParameterHandler()
		{
			return parameterHandler;
		}

		/// <summary>Sets the connection parameters of the session.</summary>
		protected void SetParameterHandler(ParameterHandler handler)
		{
			parameterHandler = handler;
		}

		/// <summary>
		/// The native path (as the file-system adapter sees it) of the given virtual path.
		/// </summary>
		public virtual string GetAdapterFilePath(string path)
		{
			// A relative path is taken from the root.
			return site.VirtualFileSystem.GetFile(this, FileSystem.Virtual.VirtualFile.CombinePath("/", path)).GetLocation(this);
		}

		/// <summary>
		/// Posts the log-out, disposes the session's plug-in instances and tells the
		/// SessionClosed handlers that this session is closed.
		/// </summary>
		protected void OnSessionClosed()
		{
			PostLogOut();
			DisposePlugIns();
			EventHandler<SessionClosedEventArgs> handler = SessionClosed;
			if (handler != null)
				handler(this, new SessionClosedEventArgs(this));
		}

		/// <inheritdoc/>
		public IPlugIn GetPlugIn(string name)
		{
			lock (lockObject)
			{
				IPlugIn p;
				return plugIns.TryGetValue(name, out p) ? p : null;
			}
		}

		/// <inheritdoc/>
		public void AddPlugIn(string name, IPlugIn plugIn)
		{
			lock (lockObject)
			{
				plugIns[name] = plugIn;
			}
		}

		/// <inheritdoc/>
		public IPlugIn GetPlugInEditor(string name)
		{
			lock (lockObject)
			{
				IPlugIn p;
				return plugInEditors.TryGetValue(name, out p) ? p : null;
			}
		}

		/// <inheritdoc/>
		public void AddPlugInEditor(string name, IPlugIn plugIn)
		{
			lock (lockObject)
			{
				plugInEditors[name] = plugIn;
			}
		}

		private void DisposePlugIns()
		{
			List<IPlugIn> all = new List<IPlugIn>();
			lock (lockObject)
			{
				all.AddRange(plugIns.Values);
				all.AddRange(plugInEditors.Values);
				plugIns.Clear();
				plugInEditors.Clear();
			}
			foreach (IPlugIn p in all)
			{
				try
				{
					p.Dispose();
				}
				catch (Exception e)
				{
					log.Warn("Error while disposing plug-in of session {0}", e, id);
				}
			}
		}

		/// <summary>Loads the operating-system profile of the user.</summary>
		public void LoadProfile()
		{
			LoadWindowsUserProfile();
		}

		/// <summary>
		/// Acts as the session's user until the result is disposed.
		/// </summary>
		public virtual IDisposable Personate(bool elevate)
		{
			// The server process can't change its identity for one thread on Linux, so files are
			// accessed as the server's own user; null is disposed of by "using" as nothing.
			return null;
		}

		/// <summary>
		/// "session" is the session itself; anything else is asked of the site.
		/// </summary>
		public virtual object GetObject(string name)
		{
			if (name == "session")
				return this;
			if (name == "user")
				return user;
			return site != null ? site.GetObject(name) : null;
		}
	}

	/// <summary>
	/// Parameters a client sends with its connection (e.g. name=value pairs of the log-in).
	/// </summary>
	public class ParameterHandler
	{
		private readonly Dictionary<string, string> parameters =
			new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The parameters, by name.</summary>
		public IDictionary<string, string> Parameters
		{
			get { return parameters; }
		}
	}

	/// <summary>
	/// A session over a client connection of a protocol listener.
	/// </summary>
	public abstract partial class Session : ServerSession
	{
		/// <summary>Creates a session of the given site.</summary>
		protected Session(Site site) : base(site)
		{
		}
	}

	/// <summary>
	/// A session that runs on its own thread, as every protocol session does.
	/// </summary>
	public abstract partial class SessionThread : Session
	{
		/// <summary>Creates a session of the given site.</summary>
		protected SessionThread(Site site) : base(site)
		{
		}

		/// <summary>True if the user logged in anonymously.</summary>
		public virtual bool IsAnonymous { get { return false; } }
	}

	/// <summary>
	/// The session of a user, as web applications and the administration see it.
	/// </summary>
	public abstract partial class UserSession : SessionThread
	{
		/// <summary>Creates a session of the given site.</summary>
		protected UserSession(Site site) : base(site)
		{
		}

		/// <summary>
		/// The listener that accepted the session's connection; the session is no longer valid
		/// once the listener has left its site.
		/// </summary>
		internal ProtocolListener Listener { get; set; }
	}

	/// <summary>
	/// A user session with access to the server-side file system view.
	/// </summary>
	public abstract partial class SessionInternal : UserSession
	{
		/// <summary>Creates a session of the given site.</summary>
		protected SessionInternal(Site site) : base(site)
		{
		}
	}

	/// <summary>
	/// A file-transfer session (FTP, FTPS, SFTP, SCP). Created directly, it is an internal
	/// session with no connection that runs server-side jobs (e.g. process triggers) as a user.
	/// </summary>
	public partial class FtpSession : SessionInternal
	{
		private bool isInternal;
		private bool isUserLogged;
		private string workingDirectory = "/";

		/// <summary>Creates a session of the given site, logging under the given tag.</summary>
		public FtpSession(Site site, ILogTag logTag) : base(site)
		{
			LogTag = logTag;
		}

		/// <summary>True if the session has no client and runs server-side jobs.</summary>
		public bool IsInternal() { return isInternal; }

		/// <summary>Marks the session as internal (or not).</summary>
		public void IsInternal(bool value) { isInternal = value; }

		/// <summary>True if a user has logged in.</summary>
		public bool IsUserLogged() { return isUserLogged; }

		/// <summary>Marks the user as logged in (or not).</summary>
		public void IsUserLogged(bool value) { isUserLogged = value; }

		/// <summary>The client connection, or null for an internal session.</summary>
		public virtual object GetConnection() { return null; }

		/// <summary>The current virtual directory.</summary>
		public virtual string GetWorkingDirectory() { return workingDirectory; }

		/// <summary>Sets the current virtual directory.</summary>
		protected void SetWorkingDirectory(string path) { workingDirectory = path; }

		/// <inheritdoc/>
		public override IPEndPoint RemoteEndPoint { get { return null; } }

		/// <inheritdoc/>
		public override IPEndPoint LocalEndPoint { get { return null; } }

		/// <inheritdoc/>
		public override string ProtocolName { get { return "Internal"; } }

		/// <summary>
		/// An internal session holds no connection; closing it tells the handlers.
		/// </summary>
		public override void Close()
		{
			OnSessionClosed();
		}
	}

	/// <summary>
	/// A session over SSH (SFTP, SCP or terminal).
	/// </summary>
	public abstract partial class FtpThreadSSH2 : FtpSession
	{
		/// <summary>Creates a session of the given site.</summary>
		protected FtpThreadSSH2(Site site, ILogTag logTag) : base(site, logTag)
		{
		}

		/// <summary>True if the SSH channel runs the SFTP subsystem.</summary>
		public abstract bool IsSftp();
	}
}
