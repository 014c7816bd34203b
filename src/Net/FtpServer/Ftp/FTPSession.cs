using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SslProtocols = System.Security.Authentication.SslProtocols;
using EnterpriseDT.Mentalis.Security.Ssl;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// The server side of one FTP or FTPS client connection: greeting, command loop, log-in
	/// state, working directory and TLS state of the control connection.
	/// </summary>
	internal class FTPSession : FtpSession
	{
		private static readonly Logger log = Logger.GetLogger("FTPSession");

		/// <summary>
		/// Failed log-ins after which the session is closed.
		/// </summary>
		private const int MAX_LOGIN_ATTEMPTS = 3;

		/// <summary>
		/// Time allowed for a TLS handshake, in milliseconds.
		/// </summary>
		private const int TLS_HANDSHAKE_TIMEOUT = 30000;

		private FTPControlConnection connection;

		private FTPProtocolSession protocolSession;

		/// <summary>
		/// Name of the authenticator plug-in that logged the user in, or null for a user of
		/// the configuration's user table.
		/// </summary>
		private string authenticatorName;

		private bool implicitTLS;

		private FTPMessageLogger messageLogger;

		private FTPCommandDispatcher dispatcher = FTPCommandDispatcher.Instance;

		private string pendingUserName;

		private int failedLogins;

		private string homePath = "/";

		private int closed;

		/// <summary>
		/// Creates the session of a connection accepted on the site's FTP port, or on its
		/// implicit FTPS port when <paramref name="implicitTLS"/> is set.
		/// </summary>
		internal FTPSession(Site site, Socket socket, ILogTag logTag, bool implicitTLS, FTPProtocolSession protocolSession)
			: base(site, logTag)
		{
			this.implicitTLS = implicitTLS;
			this.protocolSession = protocolSession;
			connection = new FTPControlConnection(socket);
			messageLogger = new FTPMessageLogger(site.Server.Config);
		}

		/// <summary>
		/// The control connection.
		/// </summary>
		internal FTPControlConnection FTPConnection
		{
			get { return connection; }
		}

		/// <summary>
		/// Gives the reply texts of this session and logs its traffic.
		/// </summary>
		internal FTPMessageLogger GetMessageLogger()
		{
			return messageLogger;
		}

		/// <summary>
		/// True if the connection was accepted on the implicit FTPS port.
		/// </summary>
		internal bool IsImplicitTLS
		{
			get { return implicitTLS; }
		}

		public override IPEndPoint RemoteEndPoint
		{
			get { return connection.RemoteEndPoint; }
		}

		public override IPEndPoint LocalEndPoint
		{
			get { return connection.LocalEndPoint; }
		}

		public override string ProtocolName
		{
			get { return connection.IsSecure() ? "FTPS" : "FTP"; }
		}

		/// <summary>The control connection.</summary>
		public override object GetConnection()
		{
			return connection;
		}

		/// <summary>
		/// The virtual path of the logged-in user's home folder.
		/// </summary>
		public override string FullHomePath
		{
			get { return homePath; }
		}

		/// <summary>
		/// The user name given by USER and not yet logged in, or null.
		/// </summary>
		internal string PendingUserName
		{
			get { return pendingUserName; }
			set { pendingUserName = value; }
		}

		#region Command loop

		/// <summary>
		/// Serves the client until it quits or the connection drops. Runs on the session's
		/// own thread.
		/// </summary>
		internal void Run()
		{
			Logger.SetTag(LogTag);
			try
			{
				log.Debug("{0} session {1} from {2}", implicitTLS ? "FTPS" : "FTP", Id, RemoteEndPoint);
				if (implicitTLS && !StartTLS())
					return;
				SendReply(new ProcessResult(FTPResponseCode.C_220_ServiceReady, Site.FTPConfiguration.WelcomeMessage
					?? messageLogger.GetMessage(MessageID.Welcome, new object[] { Site.Name })));
				while (closed == 0)
				{
					string line = connection.ReadLine();
					if (line == null)
					{
						log.Debug("Client {0} closed the connection", RemoteEndPoint);
						break;
					}
					ProcessResult result;
					try
					{
						result = dispatcher.Dispatch(this, line);
					}
					catch (Exception e)
					{
						log.Error("Error processing '{0}'", e, line.StartsWith("PASS", StringComparison.OrdinalIgnoreCase) ? "PASS" : line);
						result = new ProcessResult(FTPResponseCode.C_501_SyntaxErrorInParameters,
							messageLogger.GetMessage(MessageID.ServerError, null));
					}
					SendReply(result);
					if (result.AfterReply != null)
						result.AfterReply();
					if (result.CloseSession)
						break;
				}
			}
			catch (IOException e)
			{
				if (closed == 0)
					log.Debug("Connection from {0} lost: {1}", RemoteEndPoint, e.Message);
			}
			catch (SocketException e)
			{
				log.Debug("Connection from {0} lost: {1}", RemoteEndPoint, e.Message);
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception e)
			{
				log.Error("Session {0} failed", e, Id);
			}
			finally
			{
				Close();
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Sends a reply to the client.
		/// </summary>
		internal void SendReply(ProcessResult result)
		{
			messageLogger.LogReply(result);
			connection.WriteReply((int)result.Code, result.Lines);
		}

		/// <summary>
		/// Closes the connection and tells the listener and the session's handlers.
		/// </summary>
		public override void Close()
		{
			if (System.Threading.Interlocked.Exchange(ref closed, 1) != 0)
				return;
			log.Debug("Closing session {0} ({1})", Id, RemoteEndPoint);
			connection.Close();
			OnSessionClosed();
			protocolSession.Close();
		}

		#endregion

		#region TLS

		/// <summary>
		/// Runs the TLS handshake on the control connection with the site's certificate.
		/// Returns false, having logged why, if there is no certificate or the handshake fails.
		/// </summary>
		internal bool StartTLS()
		{
			SiteCertificate certificate = Site.FTPConfiguration.GetCertificate();
			if (certificate == null)
			{
				log.Error("Site {0} has no usable certificate for TLS", Site.Name);
				return false;
			}
			try
			{
				connection.StartTLS(certificate.Certificate, GetSslProtocols(), TLS_HANDSHAKE_TIMEOUT);
				return true;
			}
			catch (Exception e)
			{
				log.Warn("TLS handshake with {0} failed: {1}", RemoteEndPoint, e.Message);
				Close();
				return false;
			}
		}

		/// <summary>
		/// True if the site has a certificate that TLS can use.
		/// </summary>
		internal bool IsTLSAvailable()
		{
			return Site.FTPConfiguration.GetCertificate() != null;
		}

		/// <summary>
		/// The TLS versions the site allows (its minimum version and above).
		/// </summary>
		private SslProtocols GetSslProtocols()
		{
			SecureProtocol allowed = Site.GetAllowedSSLProtocols();
			SslProtocols protocols = SslProtocols.None;
			if ((allowed & SecureProtocol.Tls1) != 0)
				protocols |= SslProtocols.Tls;
			if ((allowed & SecureProtocol.Tls11) != 0)
				protocols |= SslProtocols.Tls11;
			if ((allowed & SecureProtocol.Tls12) != 0)
				protocols |= SslProtocols.Tls12;
			if ((allowed & SecureProtocol.Tls13) != 0)
				protocols |= SslProtocols.Tls13;
			return protocols;
		}

		#endregion

		#region Log-in

		/// <summary>
		/// Checks the password of the pending user, first against the site's users in the
		/// configuration, then through the site's authenticator plug-ins, and logs the user in
		/// if it is right. Returns the message of the outcome; <paramref name="args"/> gets its
		/// arguments.
		/// </summary>
		internal MessageID LogIn(string password, out object[] args)
		{
			string userName = pendingUserName;
			args = new object[] { userName, ProtocolName };
			MessageID? outcome = LogInConfigUser(userName, password);
			if (outcome == null)
				outcome = LogInThroughAuthenticators(userName, password);

			MonitorProtocol protocol = implicitTLS ? MonitorProtocol.FTPSImplicit : MonitorProtocol.FTP;
			if (outcome == MessageID.LoggedIn)
			{
				Site.SiteMonitor.Increment(MonitorCounter.Logins, protocol);
				failedLogins = 0;
				pendingUserName = null;
				log.Info("User {0} logged in from {1} ({2})", userName, RemoteEndPoint, ProtocolName);
				PostEvent(TriggerEventType.LogIn, null, null, 0, null);
			}
			else
			{
				Site.SiteMonitor.Increment(MonitorCounter.FailedLogins, protocol);
				failedLogins++;
				Site.AutoBanner.RecordFailure(RemoteEndPoint.Address);
				log.Warn("Log-in of {0} from {1} refused: {2}", userName, RemoteEndPoint, outcome);
				PostEvent(TriggerEventType.LogIn, null, null, 0, new AuthenticationException("Log-in of {0} refused: {1}", userName, outcome));
			}
			return outcome.Value;
		}

		/// <summary>
		/// True once the client has failed to log in too often; the session then closes.
		/// </summary>
		internal bool TooManyFailedLogins
		{
			get { return failedLogins >= MAX_LOGIN_ATTEMPTS; }
		}

		/// <summary>
		/// Logs in a user of the configuration's user table, or returns null if the table has
		/// no such (non operating-system) user. The password is checked against the user's
		/// salted hash (the user ID is the salt); then the user must be an enabled user of the
		/// site, not expired, and allowed to use this protocol.
		/// </summary>
		private MessageID? LogInConfigUser(string userName, string password)
		{
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				var row = config.User[userName];
				if (row == null || row.IsWindowsUser)
					return null;
				if (row.IsPasswordHashNull() || !PasswordHelper.VerifyPassword(row.PasswordHash, row.UserID.ToString(), password))
					return MessageID.LoginIncorrect;
				OleDbUser user = Site.UserManager.FindUserById(Site, row.UserID);
				if (user == null)
					return MessageID.LoginIncorrect;
				if (!row.Enabled || !Site.IsEnabledOnSite(row.UserID))
					return MessageID.UserDisabled;
				if (!row.IsExpiryDateNull() && row.ExpiryDate <= DateTime.Now)
					return MessageID.UserExpired;
				if (!(connection.IsSecure() ? row.FTPSEnabled : row.FTPEnabled))
					return MessageID.ProtocolNotAllowed;
				CompleteLogIn(user, userName, password, row.IsLanguageIDNull() ? null : row.LanguageID);
				return MessageID.LoggedIn;
			}
		}

		/// <summary>
		/// Asks the site's authenticator plug-ins, in the plug-in manager's order, about the
		/// user. The first that knows the user decides; an authenticated user gets the
		/// settings of the user the authenticator names as its log-in-as user.
		/// </summary>
		private MessageID LogInThroughAuthenticators(string userName, string password)
		{
			foreach (KeyValuePair<string, IAuthenticatorPlugIn> loaded in Site.LoadAuthenticators(this))
			{
				string name = loaded.Key;
				IAuthenticatorPlugIn authenticator = loaded.Value;
				try
				{
					FTPAuthenticationInfo info = new FTPAuthenticationInfo(this, userName, password);
					authenticator.CheckUserName(info);
					if (!info.IsValidUserName)
						continue;
					authenticator.Authenticate(info);
					if (!info.IsCorrectPassword)
						return MessageID.LoginIncorrect;
					if (info.MustChangePassword)
						return MessageID.PasswordExpired;
					OleDbUser user = Site.UserManager.GetUser(Site, authenticator.LogInAsUserName);
					if (user == null || !user.Enabled || !Site.IsEnabledOnSite(user.UserID))
						return MessageID.UserDisabled;
					foreach (var tag in info.Tags)
						Tags[tag.Key] = tag.Value;
					log.Debug("User {0} authenticated by {1} as {2}", userName, name, user.UserName);
					CompleteLogIn(user, userName, password, null);
					authenticatorName = name;
					return MessageID.LoggedIn;
				}
				catch (PasswordExpiredException e)
				{
					log.Debug("Authenticator {0}: {1}", name, e.Message);
					return MessageID.PasswordExpired;
				}
				catch (AuthenticationException e)
				{
					log.Debug("Authenticator {0}: {1}", name, e.Message);
					return MessageID.LoginIncorrect;
				}
				finally
				{
					IDisposable disposable = authenticator as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
			return MessageID.LoginIncorrect;
		}

		/// <summary>
		/// Makes the user the session's user and moves to its home folder.
		/// </summary>
		private void CompleteLogIn(OleDbUser user, string userName, string password, string languageID)
		{
			User = user;
			UserName = userName;
			Password = password;
			messageLogger.LanguageID = languageID;
			IsUserLogged(true);
			homePath = Site.GetHomeFolder(this).AbsolutePath;
			SetWorkingDirectory(homePath);
			connection.LoggedIn();
			protocolSession.LoggedIn();
		}

		/// <summary>
		/// The password the user logged in with. Setting it once the user is logged in (SITE
		/// CPWD) changes the user's password: in the configuration's user table, or through the
		/// authenticator that logged the user in.
		/// </summary>
		public override string Password
		{
			get { return base.Password; }
			set
			{
				if (IsUserLogged())
					ChangePassword(base.Password, value);
				base.Password = value;
			}
		}

		/// <summary>
		/// Changes the logged-in user's password.
		/// </summary>
		/// <exception cref="ServerException">the user's password cannot be changed here</exception>
		private void ChangePassword(string oldPassword, string newPassword)
		{
			if (string.IsNullOrEmpty(newPassword))
				throw new ServerException("The new password is empty");
			string policyError = Site.Server.Config.Globals.ValidatePassword(newPassword);
			if (policyError != null)
				throw new ServerException(policyError);
			if (authenticatorName != null)
			{
				ChangePasswordThroughAuthenticator(oldPassword, newPassword);
				return;
			}
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				var row = config.User.FindByUserID(User.UserID);
				if (row == null)
					throw new ServerException("User {0} no longer exists", UserName);
				DateTime now = DateTime.Now;
				row.Password = newPassword;
				row.PasswordChangeTime = now;
				row.ModifiedTime = now;
				Site.Server.ConfigStore.Save(this, false);
			}
			log.Info("User {0} changed its password", UserName);
		}

		/// <summary>
		/// Asks the authenticator that logged the user in to change the password.
		/// </summary>
		private void ChangePasswordThroughAuthenticator(string oldPassword, string newPassword)
		{
			IAuthenticatorPlugIn authenticator = Site.Server.PlugInManager.GetPlugIn(this, SiteID, authenticatorName, false) as IAuthenticatorPlugIn;
			try
			{
				if (authenticator == null || !authenticator.SupportsChangePassword)
					throw new ServerException("Authenticator {0} cannot change passwords", authenticatorName);
				FTPAuthenticationInfo info = new FTPAuthenticationInfo(this, UserName, oldPassword);
				authenticator.CheckUserName(info);
				authenticator.SetPassword(info, oldPassword, newPassword);
			}
			finally
			{
				IDisposable disposable = authenticator as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
			log.Info("User {0} changed its password through {1}", UserName, authenticatorName);
		}

		#endregion

		#region File system

		/// <summary>
		/// Makes the folder at the path (absolute, or relative to the working directory) the
		/// working directory.
		/// </summary>
		/// <exception cref="InvalidVirtualPathException">the path is not valid</exception>
		/// <exception cref="VirtualDirectoryNotFoundException">there is no such folder</exception>
		internal void ChangeDirectory(string path)
		{
			string fullPath = FTPPath.Resolve(GetWorkingDirectory(), path);
			VirtualFile folder = Site.VirtualFileSystem.GetFile(this, fullPath);
			if (!folder.DirectoryExists(this))
				throw new VirtualDirectoryNotFoundException(fullPath);
			folder.CheckPermission(this, PermissionBits.DirChange);
			SetWorkingDirectory(fullPath);
			log.Debug("Working directory of session {0} is {1}", Id, fullPath);
		}

		/// <summary>
		/// The file-system entry at the path (absolute, or relative to the working directory),
		/// whether it exists or not.
		/// </summary>
		internal IVirtualDirectory MapToDirectoryPath(string path)
		{
			return (IVirtualDirectory)Site.VirtualFileSystem.GetFile(this, FTPPath.Resolve(GetWorkingDirectory(), path));
		}

		/// <summary>
		/// Creates the folder at the path (absolute, or relative to the working directory).
		/// </summary>
		internal IVirtualDirectory CreateDirectory(string path)
		{
			VirtualFile folder = Site.VirtualFileSystem.GetFile(this, FTPPath.Resolve(GetWorkingDirectory(), path));
			folder.CreateDirectory(this);
			return (IVirtualDirectory)folder;
		}

		#endregion
	}
}
