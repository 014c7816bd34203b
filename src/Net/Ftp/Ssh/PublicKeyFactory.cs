namespace EnterpriseDT.Net.Ftp.Ssh {
    using System.Runtime.CompilerServices;
    using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using Org.BouncyCastle.Asn1.Nist;
	using Org.BouncyCastle.Asn1.X9;
	using Org.BouncyCastle.Crypto.Parameters;
	using Org.BouncyCastle.Math.EC;

	/// <summary>
	/// A dynamic factory that can create PublicKeys using the first
	/// format that matches the given input.
	/// 
	/// Use this class to transparently support multiple key formats, rather
	/// than being dependant on a single format like OpenSSH.
	/// </summary>
	public class PublicKeyFactory 
	{
		static Logger log = EnterpriseDT.Util.Debug.Logger.GetLogger("PublicKeyFactory");
		OpenSSHPublicKeyFormat openSsh;
		SSHComPublicKeyFormat sshCom;
	
		public PublicKeyFactory() 
		{
			openSsh = new OpenSSHPublicKeyFormat();
			sshCom = new SSHComPublicKeyFormat();
		}
		
		/// <summary>
		/// Generate a public key based on the array of correctly formatted 
		/// key data. This method will auto-recognize the format of the array
		/// and return a corresponding public key.
		/// </summary>
		/// <param name="formattedKey">An array of previously formatted key data.</param>
		/// <returns>A public key</returns>
		public PublicKey GeneratePublicKey(byte[] formattedKey)
		{ 
			// The algorithm named in the outer format is applied over the one inside the blob by
			// GetKeyFromBlob.
			FormattedKey k = ParseFormat(formattedKey);
			return GetKeyFromBlob(k.GetKeyBlob(), k.Algorithm);
		}
		
		/// <summary>
		/// Generate a public key based on raw array of key data in a file. 
		/// This method will auto-recognize the given key format.
		/// </summary>
		/// <param name="publicKeyFile">The public key file.</param>
		/// <returns></returns>
		public PublicKey GeneratePublicKey(String publicKeyFile)
		{
			using (MemoryStream os = new MemoryStream())
			{		
				
				FileStream ins = null;
				try {				
					byte[] buf = new byte[1024];
					ins = new FileStream(publicKeyFile, FileMode.Open, FileAccess.Read);
					int read = 0;
					while ((read = ins.Read(buf, 0, buf.Length)) != 0) {
						os.Write(buf, 0, read);
					}			
					// ToArray still works on a closed MemoryStream, so closing it before reading
					// the bytes is harmless.
					os.Close();
					return GeneratePublicKey(os.ToArray());
				} finally {
					if(ins !=null) ins.Close();
					os.Close();
				}	
			}
		}	
		
		internal PublicKey GetKeyFromBlob(byte[] keyblob, String algorithm)
		{
			SSH2DataReader reader = new SSH2DataReader(keyblob);
			  
			// The blob starts with its algorithm name as an SSH string, followed by the
			// algorithm's fields in wire order.
			PublicKeyAlgorithm algo = AlgorithmConverter.ConvertSA(Encoding.ASCII.GetString(reader.ReadString()));
			PublicKey key = null;
			if(PublicKeyAlgorithm.DSA == algo) {
				// DSA fields arrive as p, q, g, y, but the DSAPublicKey constructor takes p, g, q,
				// y.
				BigInteger p = reader.ReadMPInt();
				BigInteger q = reader.ReadMPInt();
				BigInteger g = reader.ReadMPInt();
				BigInteger y = reader.ReadMPInt();
				key = new DSAPublicKey(p, g, q, y);			
			}
			else if(PublicKeyAlgorithm.RSA==algo ||
				PublicKeyAlgorithm.RSA_SHA2_256==algo ||
				PublicKeyAlgorithm.RSA_SHA2_512==algo) {
				BigInteger n = reader.ReadMPInt();
				BigInteger e = reader.ReadMPInt();
				key = new RSAPublicKey(n, e);
			} else if(
				algo == PublicKeyAlgorithm.ECDSAsha2Nistp256 || 
				algo == PublicKeyAlgorithm.ECDSAsha2Nistp384 || 
				algo == PublicKeyAlgorithm.ECDSAsha2Nistp521) {
				X9ECParameters curve = getCurveParams(algo);
				// The curve name field is read only to advance past it; the curve actually used
				// comes from the algorithm name.
				String curveName = Encoding.ASCII.GetString(reader.ReadString());
				Org.BouncyCastle.Math.EC.ECPoint q = curve.Curve.DecodePoint(reader.ReadString());
				ECDomainParameters parameters = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H, curve.GetSeed());
				key = new ECDSAPublicKey(new Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters(q, parameters), algo);
			} else if(algo == PublicKeyAlgorithm.Ed25519) {
				byte[] pubkey = reader.ReadString();
				key = new Ed25519PublicKey(new Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters(pubkey));
			}
		
			// For an algorithm not handled above key stays null, and a non-null algorithm then
			// causes a NullReferenceException here.
			if(algorithm!=null)
				key.KeyAlgorithm = AlgorithmConverter.ConvertSA(algorithm);

			return key;
		}
		
		internal static X9ECParameters getCurveParams(PublicKeyAlgorithm algo) {
			if(algo== PublicKeyAlgorithm.ECDSAsha2Nistp256) {
				return NistNamedCurves.GetByName("P-256");
			} else if(algo== PublicKeyAlgorithm.ECDSAsha2Nistp384) {
				return NistNamedCurves.GetByName("P-384");
			} else if(algo== PublicKeyAlgorithm.ECDSAsha2Nistp521) {
				return NistNamedCurves.GetByName("P-521");
			}
			throw new SSHException("Could not find curve for algorithm "+algo.ToString());         
		}
	

		internal PublicKey[] getKeysFromBlob(byte[] blob) 
		{
			// A null blob gives an empty array rather than an error.
			if(blob==null)
				 return new PublicKey[0];
				 
			string s = System.Text.Encoding.ASCII.GetString(blob).Trim();
			ArrayList keys = new ArrayList();
			
			// A blob from GetBlobForKeys begins with a "MULTI" line, then one OpenSSH public key
			// per line; the first line is skipped.
			if(s.StartsWith("MULTI")) {
				OpenSSHPublicKeyFormat format = new OpenSSHPublicKeyFormat();
				StringReader sr = new StringReader(s);
				sr.ReadLine();
				string l = null;
				// Blank lines are not skipped, so each line after the header must hold a key.
				while((l=sr.ReadLine())!=null) {					
					byte[] b = format.GetKeyBlob(System.Text.Encoding.ASCII.GetBytes(l));
					keys.Add(GetKeyFromBlob(b, null));
				}
			} else {			
				FormattedKey fk = ParseFormat(blob);
				keys.Add(GetKeyFromBlob(fk.GetKeyBlob(), fk.Algorithm));
			}	

			return (PublicKey[])keys.ToArray(typeof(PublicKey));
		}
		
		internal byte[] GetBlobForKeys(PublicKey[] pks) 
		{
			using(MemoryStream ms = new MemoryStream())
			{			
				// This header is what getKeysFromBlob looks for to tell a multi-key list from a
				// single key.
				byte[] magic = Encoding.ASCII.GetBytes("MULTI\n");
				ms.Write(magic, 0, magic.Length);
				
				foreach(PublicKey key in pks)
				{
					key.WriteOpenSSH(ms, null, false);						
				}
				
				return ms.ToArray();
			}
		}
		
		internal List<byte[]> GetBlobsForKeys(PublicKey[] pks) 
		{
			List<byte[]> bls = new List<byte[]>();
			foreach(PublicKey key in pks)
			{
				// Each key becomes its own OpenSSH-format array, with no MULTI header.
				bls.Add(key.ToByteArrayOpenSSH(""));
			}
			return bls;
		}

		/// <summary>
		/// Searches for a public key format that can 
		/// parse the given key data.
		/// </summary>
		/// <param name="bytes">An array of key data in a known format.</param>
		/// <returns>The algorithm and key blob read from the given key data.</returns>
		/// <exception cref="SFTPException">if the key does not match any known public key format</exception>	
		
		internal FormattedKey ParseFormat(byte[] bytes)
		{		 
			IPublicKeyFormat format = GetFormat(bytes);
			string algo = format.PeekAlgorithm(bytes);
			byte[] k = format.GetKeyBlob(bytes);

			return new FormattedKey(algo, k);
			
		}

		private IPublicKeyFormat GetFormat(byte[] bytes)
		{		 
			// OpenSSH is tried before SSH.com, so data that satisfies both is read as OpenSSH.
			if(openSsh.IsFormatted(bytes))
			{ 
				return openSsh;
			}
			
			if(sshCom.IsFormatted(bytes))
			{
				return sshCom;
			}
				
			string msg = "Failed to recognize public key format";
			log.Error(msg);
			throw new SFTPException(msg);
		}
	}
}
