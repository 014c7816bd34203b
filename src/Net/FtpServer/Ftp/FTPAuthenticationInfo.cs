using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// A password log-in attempt of a session (FTP, or HTTP when a web app grants access), as
	/// authenticator plug-ins see it.
	/// </summary>
	internal class FTPAuthenticationInfo : IAuthenticationInfo
	{
		private ServerSession session;

		private string userName;

		private string password;

		private List<string> groups = new List<string>();

		private Dictionary<string, object> tags = new Dictionary<string, object>();

		internal FTPAuthenticationInfo(ServerSession session, string userName, string password)
		{
			this.session = session;
			this.userName = userName;
			this.password = password;
		}

		public string UserName
		{
			get { return userName; }
		}

		public bool IsValidUserName { get; set; }

		/// <summary>
		/// Sites have no default domain here: operating-system users are Linux users.
		/// </summary>
		public string DefaultDomain
		{
			get { return null; }
		}

		public string HomeDirectory { get; set; }

		public IPEndPoint RemoteEndPoint
		{
			get { return session.RemoteEndPoint; }
		}

		public ISession Session
		{
			get { return session; }
		}

		public string SiteName
		{
			get { return session.Site.Name; }
		}

		public AuthenticationMethod AuthenticationMethod
		{
			get { return AuthenticationMethod.Password; }
		}

		public string Password
		{
			get { return password; }
		}

		public bool IsCorrectPassword { get; set; }

		public bool MustChangePassword { get; set; }

		public bool IsValidKey { get; set; }

		/// <summary>
		/// FTP logs in by password only, so there is no key.
		/// </summary>
		public PublicKeyAlgorithm KeyAlgorithm
		{
			get { return default(PublicKeyAlgorithm); }
		}

		public byte[] KeyCheckData
		{
			get { return null; }
		}

		public byte[] SignatureBlob
		{
			get { return null; }
		}

		public List<string> Groups
		{
			get { return groups; }
		}

		public Dictionary<string, object> Tags
		{
			get { return tags; }
		}
	}
}
