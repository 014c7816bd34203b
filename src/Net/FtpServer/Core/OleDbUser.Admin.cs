using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.DBAuth;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The account details that the admin file system exports (user list with passwords and keys).
	/// </summary>
	public partial class OleDbUser
	{
		private static readonly Regex PlainMD5Hash = new Regex("^[0-9A-Fa-f]{32}$");

		private readonly ConfigDataSet.UserRow userRow;

		/// <summary>When the account expires (DateTime.MaxValue if never).</summary>
		public DateTime ExpiryDate
		{
			get { return userRow.IsExpiryDateNull() ? DateTime.MaxValue : userRow.ExpiryDate; }
		}

		/// <summary>ID of the way the user is authenticated (e.g. SERVER, WINDOWS).</summary>
		public string AuthenticationMethod
		{
			get { return userRow.AuthenticationTypeID; }
		}

		/// <summary>The stored password hash, or null.</summary>
		public string PasswordHash
		{
			get { return userRow.IsPasswordHashNull() ? null : userRow.PasswordHash; }
		}

		/// <summary>
		/// True if the stored password hash is in this server's own salted form, which no other
		/// system can check; false if there is none or it is a plain MD5 hash.
		/// </summary>
		public bool IsUsingNativeMD5Hash()
		{
			string hash = PasswordHash;
			return hash != null && !PlainMD5Hash.IsMatch(hash);
		}

		/// <summary>
		/// The user's password in clear text, for an administrator's session (whose password must
		/// be given); null if none is stored.
		/// </summary>
		public string GetPassword(string sessionPassword)
		{
			if (string.IsNullOrEmpty(sessionPassword))
				return null;
			return userRow.Password;
		}

		public bool HasPublicKeyDSA()
		{
			return SSHPublicKeyDSA.Length > 0;
		}

		public bool HasPublicKeyRSA()
		{
			return SSHPublicKeyRSA.Length > 0;
		}

		public bool HasPublicKeyEd25519()
		{
			return SSHPublicKeyEd25519.Length > 0;
		}

		public bool HasPublicKeyECDSA()
		{
			return SSHPublicKeyECDSA.Length > 0;
		}

		/// <summary>The user's DSA public keys.</summary>
		public DSAPublicKey[] SSHPublicKeyDSA
		{
			get { return GetKeys<DSAPublicKey>(userRow.IsSSHPublicKeyDSANull() ? null : userRow.SSHPublicKeyDSA); }
		}

		/// <summary>The user's RSA public keys.</summary>
		public RSAPublicKey[] SSHPublicKeyRSA
		{
			get { return GetKeys<RSAPublicKey>(userRow.IsSSHPublicKeyRSANull() ? null : userRow.SSHPublicKeyRSA); }
		}

		/// <summary>The user's Ed25519 public keys.</summary>
		internal Ed25519PublicKey[] SSHPublicKeyEd25519
		{
			get { return GetKeys<Ed25519PublicKey>(userRow.IsSSHPublicKeyEd25519Null() ? null : userRow.SSHPublicKeyEd25519); }
		}

		/// <summary>The user's ECDSA public keys.</summary>
		public ECDSAPublicKey[] SSHPublicKeyECDSA
		{
			get { return GetKeys<ECDSAPublicKey>(userRow.IsSSHPublicKeyECDSANull() ? null : userRow.SSHPublicKeyECDSA); }
		}

		private static T[] GetKeys<T>(byte[] blob) where T : PublicKey
		{
			List<T> keys = new List<T>();
			if (blob == null || blob.Length == 0)
				return keys.ToArray();
			foreach (PublicKey key in new PublicKeyFactory().getKeysFromBlob(blob))
			{
				T k = key as T;
				if (k != null)
					keys.Add(k);
			}
			return keys.ToArray();
		}

		/// <summary>True if the user has a home folder of its own on the site.</summary>
		public bool HasVirtualHome(Site site)
		{
			return GetHomeNode(site) != null;
		}

		/// <summary>The user's home folder on the site, or null if it has none of its own.</summary>
		public IConfig GetVirtualHome(Session session, Site site)
		{
			ConfigDataSet.NodeRow node = GetHomeNode(site);
			return node == null ? null : new NodeConfig(node);
		}

		private ConfigDataSet.NodeRow GetHomeNode(Site site)
		{
			ConfigDataSet config = (ConfigDataSet)userRow.Table.DataSet;
			lock (config)
			{
				ConfigDataSet.SiteUserRow siteUser = config.SiteUser.FindBySiteIDUserID(site.SiteID, UserID);
				if (siteUser == null || siteUser.IsNodeIDNull())
					return null;
				return config.Node.FindByNodeID(siteUser.NodeID);
			}
		}
	}
}
