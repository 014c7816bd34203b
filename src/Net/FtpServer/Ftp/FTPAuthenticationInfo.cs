using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// A log-in attempt of a session (FTP, HTTP, or SSH by password or public key), as
	/// authenticator plug-ins see it.
	/// </summary>
	internal class FTPAuthenticationInfo : IAuthenticationInfo
	{
		private ServerSession session;

		private string userName;

		private string password;

		private PublicKeyAlgorithm keyAlgorithm;

		private byte[] keyCheckData;

		private byte[] signatureBlob;

		private List<string> groups = new List<string>();

		private Dictionary<string, object> tags = new Dictionary<string, object>();

		internal FTPAuthenticationInfo(ServerSession session, string userName, string password)
		{
			this.session = session;
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// A public-key attempt (SSH): the data the client signed and its signature.
		/// </summary>
		internal FTPAuthenticationInfo(ServerSession session, string userName, PublicKeyAlgorithm keyAlgorithm, byte[] keyCheckData, byte[] signatureBlob)
		{
			this.session = session;
			this.userName = userName;
			this.keyAlgorithm = keyAlgorithm;
			this.keyCheckData = keyCheckData;
			this.signatureBlob = signatureBlob;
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
			get { return keyCheckData == null ? AuthenticationMethod.Password : AuthenticationMethod.PublicKey; }
		}

		public string Password
		{
			get { return password; }
		}

		public bool IsCorrectPassword { get; set; }

		public bool MustChangePassword { get; set; }

		public bool IsValidKey { get; set; }

		public PublicKeyAlgorithm KeyAlgorithm
		{
			get { return keyAlgorithm; }
		}

		public byte[] KeyCheckData
		{
			get { return keyCheckData; }
		}

		public byte[] SignatureBlob
		{
			get { return signatureBlob; }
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
