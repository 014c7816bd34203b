namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.IO;
	using System.Text;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

	/// <summary>
	/// A private key file format that reads and writes key pairs.
	/// </summary>
	public interface IKeyPairFormat
	{
		KeyPair GetKeyPair(byte[] formattedKey, string passphrase);

		byte[] FormatKeyPair(KeyPair keyPair, string passphrase);
	}

	/// <summary>
	/// Base of the private key formats.
	/// </summary>
	public abstract class AbstractPrivateKeyFormat
	{
		protected AbstractPrivateKeyFormat()
		{
		}
	}

	/// <summary>
	/// A public key file format.
	/// </summary>
	public interface IPublicKeyFormat
	{
		bool IsFormatted(byte[] formattedKey);

		string PeekAlgorithm(byte[] formattedKey);

		byte[] GetKeyBlob(byte[] formattedKey);
	}

	/// <summary>
	/// An algorithm name with the SSH key blob read from a formatted key.
	/// </summary>
	public class FormattedKey
	{
		private string algorithm;
		private byte[] blob;

		public FormattedKey(string algorithm, byte[] blob)
		{
			this.algorithm = algorithm;
			this.blob = blob;
		}

		public string Algorithm
		{
			get { return algorithm; }
		}

		public byte[] GetKeyBlob()
		{
			return blob;
		}
	}

	/// <summary>
	/// The OpenSSH public key format: one line "algorithm base64-blob [comment]".
	/// </summary>
	public class OpenSSHPublicKeyFormat : IPublicKeyFormat
	{
		private static string[] Fields(byte[] formattedKey)
		{
			string s = Encoding.ASCII.GetString(formattedKey).Trim();
			return s.Split(new char[] { ' ', '\t', '\r', '\n' }, 3, StringSplitOptions.RemoveEmptyEntries);
		}

		public bool IsFormatted(byte[] formattedKey)
		{
			string[] f = Fields(formattedKey);
			if (f.Length < 2)
				return false;
			try
			{
				PublicKeyAlgorithms.FromString(f[0]);
				Convert.FromBase64String(f[1]);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public string PeekAlgorithm(byte[] formattedKey)
		{
			return Fields(formattedKey)[0];
		}

		public byte[] GetKeyBlob(byte[] formattedKey)
		{
			string[] f = Fields(formattedKey);
			if (f.Length < 2)
				throw new SFTPException("Invalid OpenSSH public key");
			return Convert.FromBase64String(f[1]);
		}
	}

	/// <summary>
	/// The SSH.com / RFC 4716 public key format ("---- BEGIN SSH2 PUBLIC KEY ----").
	/// </summary>
	public class SSHComPublicKeyFormat : IPublicKeyFormat
	{
		private const string BEGIN = "---- BEGIN SSH2 PUBLIC KEY ----";
		private const string END = "---- END SSH2 PUBLIC KEY ----";

		public bool IsFormatted(byte[] formattedKey)
		{
			string s = Encoding.ASCII.GetString(formattedKey);
			return s.IndexOf(BEGIN) >= 0 && s.IndexOf(END) >= 0;
		}

		public string PeekAlgorithm(byte[] formattedKey)
		{
			SSHDataReader r = new SSHDataReader(GetKeyBlob(formattedKey));
			return Encoding.ASCII.GetString(r.ReadString());
		}

		public byte[] GetKeyBlob(byte[] formattedKey)
		{
			StringReader r = new StringReader(Encoding.ASCII.GetString(formattedKey));
			string line;
			bool inKey = false, continued = false;
			StringBuilder body = new StringBuilder();
			while ((line = r.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == BEGIN) { inKey = true; continue; }
				if (line == END) break;
				if (!inKey) continue;
				if (continued)
				{
					continued = line.EndsWith("\\");
					continue;
				}
				if (line.IndexOf(':') > 0)
				{
					continued = line.EndsWith("\\");
					continue;
				}
				body.Append(line);
			}
			if (body.Length == 0)
				throw new SFTPException("Invalid SSH2 public key");
			return Convert.FromBase64String(body.ToString());
		}
	}
}
