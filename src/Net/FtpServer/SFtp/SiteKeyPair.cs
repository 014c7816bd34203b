using System;
using System.IO;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// A site's SSH host key pairs (RSA and DSA), stored in the site row as OpenSSH private-key
	/// files without a passphrase.
	/// </summary>
	internal static class SiteKeyPair
	{
		private static readonly Logger log = Logger.GetLogger("SiteKeyPair");

		/// <summary>
		/// The site's key pair of the given algorithm; when the site has none, a new one is made
		/// and stored if create is set (else null is returned).
		/// </summary>
		internal static KeyPair GetKeyPair(ConfigDataSet.SiteRow site, SSHPublicKeyAlgorithm algorithm, bool create)
		{
			string column = GetColumn(algorithm);
			if (site.IsNull(column))
			{
				if (!create)
					return null;
				log.Info("Generating {0} host key for site {1}", algorithm, site.Name);
				site[column] = algorithm == SSHPublicKeyAlgorithm.RSA ? KeyGenerator.GenerateRSAKey("") : KeyGenerator.GenerateDSAKey("");
			}
			return new PrivateKeyFactory().GetKeyPair((byte[]) site[column], "");
		}

		/// <summary>
		/// Replaces the site's key pair of the given algorithm with a private key in any format
		/// the key factory reads, opened with the given passphrase.
		/// </summary>
		internal static void SetKeyPair(ConfigDataSet.SiteRow site, SSHPublicKeyAlgorithm algorithm, byte[] key, string password)
		{
			string column = GetColumn(algorithm);
			KeyPair keyPair = new PrivateKeyFactory().GetKeyPair(key, password ?? "");
			string expected = algorithm == SSHPublicKeyAlgorithm.RSA ? "RSA" : "DSA";
			if (!keyPair.KeyFormat.ToString().StartsWith(expected, StringComparison.OrdinalIgnoreCase))
				throw new ConfigException("The key is not a {0} key", expected);
			using (var buffer = new MemoryStream())
			{
				new OpenSSHKeyFile(keyPair).WriteKeyFile(buffer, "", "");
				site[column] = buffer.ToArray();
			}
		}

		private static string GetColumn(SSHPublicKeyAlgorithm algorithm)
		{
			switch (algorithm)
			{
				case SSHPublicKeyAlgorithm.RSA:
					return "SSHKeyPairRSA";
				case SSHPublicKeyAlgorithm.DSA:
					return "SSHKeyPairDSA";
				default:
					throw new ArgumentException("Only RSA and DSA host keys are kept per site: " + algorithm);
			}
		}
	}
}
