using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// The user session of an SSH connection: logs the user in (password or public key, first
	/// against the site's users in the configuration, then through the site's authenticator
	/// plug-ins) and is the session its SFTP, SCP and terminal channels work in.
	/// </summary>
	internal class SSHUserSession : FtpThreadSSH2
	{
		private static readonly Logger log = Logger.GetLogger("SSHAuthService");

		private SFTPServerTransport transport;
		private SFTPProtocolSession protocolSession;
		private string homePath = "/";
		private string protocolName = "SSH";
		private bool logInPosted;
		private int closed;

		internal SSHUserSession(Site site, ILogTag logTag, SFTPServerTransport transport, SFTPProtocolSession protocolSession)
			: base(site, logTag)
		{
			this.transport = transport;
			this.protocolSession = protocolSession;
		}

		public override IPEndPoint RemoteEndPoint
		{
			get { return transport.RemoteEndPoint; }
		}

		public override IPEndPoint LocalEndPoint
		{
			get { return transport.LocalEndPoint; }
		}

		/// <summary>
		/// "SFTP", "SCP" or "SSH" (terminal), after the channel the client last started.
		/// </summary>
		public override string ProtocolName
		{
			get { return protocolName; }
		}

		/// <summary>
		/// Sets the protocol of the channel the client started; the first one posts the log-in,
		/// so that the triggers see it as an SFTP, SCP or terminal log-in.
		/// </summary>
		internal void SetProtocolName(string name)
		{
			protocolName = name;
			if (!logInPosted)
			{
				logInPosted = true;
				PostEvent(TriggerEventType.LogIn, null, null, 0, null);
			}
		}

		/// <summary>
		/// Posts the event to the triggers. The audit trigger leaves SFTP sessions to the SFTP
		/// layer, which writes their audit lines here.
		/// </summary>
		internal override void PostEvent(TriggerEventType type, string path, string oldPath, long bytesTransferred, Exception ex)
		{
			base.PostEvent(type, path, oldPath, bytesTransferred, ex);
			AuditTrigger audit = IsSftp() && Site.Server.TriggerManager != null ? Site.Server.TriggerManager.FindSiteEvent<AuditTrigger>() : null;
			if (audit != null)
				audit.Audit(new TriggerEvent(type, this, path, oldPath, bytesTransferred, ex), true);
		}

		/// <summary>The SSH connection.</summary>
		public override object GetConnection()
		{
			return transport;
		}

		public override bool IsSftp()
		{
			return protocolName == "SFTP";
		}

		public override string FullHomePath
		{
			get { return homePath; }
		}

		/// <summary>
		/// Closes the connection and tells the session's handlers; only the first call does
		/// anything.
		/// </summary>
		public override void Close()
		{
			if (System.Threading.Interlocked.Exchange(ref closed, 1) != 0)
				return;
			transport.Close();
			OnSessionClosed();
		}

		#region Log-in

		/// <summary>
		/// Logs the user in by password. True if the user is logged in.
		/// </summary>
		internal bool LogIn(string userName, string password)
		{
			bool? outcome = LogInConfigUser(userName, SSHAuthenticationType.Password, delegate(ConfigDataSet.UserRow row, OleDbUser user)
			{
				return !row.IsPasswordHashNull() && PasswordHelper.VerifyPassword(row.PasswordHash, row.UserID.ToString(), password);
			});
			if (outcome == null)
				outcome = LogInThroughAuthenticators(new Ftp.FTPAuthenticationInfo(this, userName, password));
			return Counted(userName, "password", outcome.Value);
		}

		/// <summary>
		/// Logs the user in by public key: the signature over the session data must verify with
		/// one of the user's keys. True if the user is logged in.
		/// </summary>
		/// <param name="keyCheckData">the data the client signed</param>
		/// <param name="signatureBlob">the signature: string algorithm, string signature</param>
		internal bool LogIn(string userName, byte[] keyCheckData, byte[] signatureBlob)
		{
			string algorithmName = System.Text.Encoding.ASCII.GetString(new SSHDataReader(signatureBlob).ReadString());
			PublicKeyAlgorithm algorithm = PublicKeyAlgorithms.FromString(algorithmName);
			bool? outcome = LogInConfigUser(userName, SSHAuthenticationType.PublicKey, delegate(ConfigDataSet.UserRow row, OleDbUser user)
			{
				try
				{
					if (PublicKeyAlgorithms.IsRSA(algorithm))
						SSHUtils.VerifyRSASignature(user.SSHPublicKeyRSA, keyCheckData, signatureBlob, algorithm);
					else if (algorithm >= PublicKeyAlgorithm.ECDSA_SHA2_NISTP256 && algorithm <= PublicKeyAlgorithm.ECDSA_SHA2_NISTP521)
						SSHUtils.VerifyECDSA(user.SSHPublicKeyECDSA, keyCheckData, signatureBlob);
					else
						return false;
					return true;
				}
				catch (VerifyException e)
				{
					log.Debug("Key of {0} refused: {1}", userName, e.Message);
					return false;
				}
			});
			if (outcome == null)
				outcome = LogInThroughAuthenticators(new Ftp.FTPAuthenticationInfo(this, userName, algorithm, keyCheckData, signatureBlob));
			return Counted(userName, "public key", outcome.Value);
		}

		/// <summary>
		/// Whether the user may hold the key (the client asks before it signs): false only for a
		/// user of the configuration who has no such key; authenticators decide once signed.
		/// </summary>
		internal bool MayHoldKey(string userName, byte[] keyBlob)
		{
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				var row = config.User[userName];
				if (row == null || row.IsWindowsUser)
					return true;
				OleDbUser user = Site.UserManager.FindUserById(Site, row.UserID);
				if (user == null)
					return false;
				foreach (PublicKey key in user.SSHPublicKeyRSA)
				{
					if (ByteArrayUtil.AreEqual(key.GetBlob(), keyBlob))
						return true;
				}
				foreach (PublicKey key in user.SSHPublicKeyECDSA)
				{
					if (ByteArrayUtil.AreEqual(key.GetBlob(), keyBlob))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Counts the attempt in the site's monitor and logs it; a failure is recorded by the
		/// site's auto-banner.
		/// </summary>
		private bool Counted(string userName, string method, bool loggedIn)
		{
			if (loggedIn)
			{
				Site.SiteMonitor.Increment(MonitorCounter.Logins, MonitorProtocol.SSH);
				log.Info("User {0} logged in from {1} by {2}", userName, RemoteEndPoint, method);
			}
			else
			{
				Site.SiteMonitor.Increment(MonitorCounter.FailedLogins, MonitorProtocol.SSH);
				Site.AutoBanner.RecordFailure(RemoteEndPoint.Address);
				log.Warn("Log-in of {0} from {1} by {2} refused", userName, RemoteEndPoint, method);
				PostEvent(TriggerEventType.LogIn, null, null, 0, new AuthenticationException("Log-in of {0} by {1} refused", userName, method));
			}
			return loggedIn;
		}

		private delegate bool CredentialCheck(ConfigDataSet.UserRow row, OleDbUser user);

		/// <summary>
		/// Logs in a user of the configuration's user table, or returns null if the table has no
		/// such (non operating-system) user. The credentials must check; then the user must be
		/// an enabled user of the site, not expired, allowed this way of logging in and at least
		/// one of SFTP, SCP and the terminal.
		/// </summary>
		private bool? LogInConfigUser(string userName, SSHAuthenticationType method, CredentialCheck check)
		{
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				var row = config.User[userName];
				if (row == null || row.IsWindowsUser)
					return null;
				OleDbUser user = Site.UserManager.FindUserById(Site, row.UserID);
				if (user == null || !check(row, user))
					return false;
				if (!row.Enabled || !Site.IsEnabledOnSite(row.UserID))
					return false;
				if (!row.IsExpiryDateNull() && row.ExpiryDate <= DateTime.Now)
					return false;
				if (!row.IsSSHAuthTypesNull() && ((SSHAuthenticationType)row.SSHAuthTypes & method) == 0)
					return false;
				if (!row.SFTPEnabled && !row.SCPEnabled && !row.SSHTerminalEnabled)
					return false;
				CompleteLogIn(user, userName, null);
				return true;
			}
		}

		/// <summary>
		/// Asks the site's authenticator plug-ins, in the plug-in manager's order, about the
		/// user. The first that knows the user decides; an authenticated user gets the
		/// settings of the user the authenticator names as its log-in-as user.
		/// </summary>
		private bool LogInThroughAuthenticators(Ftp.FTPAuthenticationInfo info)
		{
			foreach (KeyValuePair<string, IAuthenticatorPlugIn> loaded in Site.LoadAuthenticators(this))
			{
				string name = loaded.Key;
				IAuthenticatorPlugIn authenticator = loaded.Value;
				try
				{
					authenticator.CheckUserName(info);
					if (!info.IsValidUserName)
						continue;
					authenticator.Authenticate(info);
					bool correct = info.AuthenticationMethod == AuthenticationMethod.Password ? info.IsCorrectPassword && !info.MustChangePassword : info.IsValidKey;
					if (!correct)
						return false;
					OleDbUser user = Site.UserManager.GetUser(Site, authenticator.LogInAsUserName);
					if (user == null || !user.Enabled || !Site.IsEnabledOnSite(user.UserID))
						return false;
					foreach (var tag in info.Tags)
						Tags[tag.Key] = tag.Value;
					log.Debug("User {0} authenticated by {1} as {2}", info.UserName, name, user.UserName);
					CompleteLogIn(user, info.UserName, info.Password);
					return true;
				}
				catch (SSHException e)
				{
					log.Debug("Authenticator {0}: {1}", name, e.Message);
					return false;
				}
				catch (AuthenticationException e)
				{
					log.Debug("Authenticator {0}: {1}", name, e.Message);
					return false;
				}
				finally
				{
					IDisposable disposable = authenticator as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
			return false;
		}

		/// <summary>
		/// Makes the user the session's user and moves to its home folder.
		/// </summary>
		private void CompleteLogIn(OleDbUser user, string userName, string password)
		{
			User = user;
			UserName = userName;
			Password = password;
			IsUserLogged(true);
			homePath = Site.GetHomeFolder(this).AbsolutePath;
			SetWorkingDirectory(homePath);
			protocolSession.LoggedIn(this);
		}

		#endregion
	}
}
