namespace EnterpriseDT.Net.Ftp.Ssh
{
    using System.Runtime.CompilerServices;
    using System;
	using System.Collections.Generic;
	using System.IO;
    using System.Text;
    using EnterpriseDT.Net.Ssh.Tallelio.PKI;
    using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
    using EnterpriseDT.Util.Debug;

	/// <summary>
	/// A dynamic factory that can create KeyPair objects using the first
	/// private key format that matches the format of the given key pair.
	/// Use this class to transparently support multiple key formats, rather
	/// than being dependant on a single format like OpenSSH.
	/// </summary>
	public class PrivateKeyFactory
	{
		static Logger log = EnterpriseDT.Util.Debug.Logger.GetLogger("PrivateKeyFactory");


		/// <summary>
		/// Generate a key based on the array of correctly formatted key data. This method will auto-recognize
		/// the format of the array and return a corresponding key pair.
		/// </summary>
		/// <param name="formattedKey">An array of previously formatted key data.</param>
		/// <param name="passphrase">The passphrase to use to read the private key bytes.</param>
		/// <returns>A KeyPair</returns>
		public KeyPair GetKeyPair(byte[] formattedKey, string passphrase)
		{		
			// Find the format that parses this key correctly and return a new KeyPair object
			return GetFormat(formattedKey).GetKeyPair(formattedKey, passphrase);
		}

		// The key data may hold multiple keys, each ending with an "-----END " line.
		// We assume that each key is on its own lines
		internal KeyPair[] InnerGetKeyPairs(byte[] keyData, string passphrase)  
		{
			List<KeyPair> pairs = new List<KeyPair>();

			// ms collects every byte of the current key including newlines, while ml holds only
			// the current line without its newline so it can be tested for the END marker.
			using (MemoryStream ms = new MemoryStream())
		{
			using (MemoryStream ml = new MemoryStream())
				{

				    using (MemoryStream reader = new MemoryStream(keyData))
				    {					
				    	int b;
				    	while( ( b = reader.ReadByte( ) ) >= 0 ) {
				    		ms.WriteByte((byte)b);
				    		// A line is only examined when its newline arrives; a final line
				    		// with no trailing newline is examined after the loop.
				    		if(b==((int)'\n')) {							
				    			string l = System.Text.Encoding.ASCII.GetString(ml.ToArray());
								ml.SetLength(0);
								// Once an END line is seen, everything buffered since the previous
								// key becomes one key's data, and ms is cleared for the next one.
								if(l.IndexOf("-----END ")>=0) 
								{
									byte[] keyBits = ms.ToArray();
									ms.SetLength(0);

									// Each key is parsed with the same passphrase; one failing key
									// throws and discards the keys already read.
									pairs.Add(GetKeyPair(keyBits, passphrase));
								} 							
				    		} else {
				    			ml.WriteByte((byte)b);
				    		}
				    	}
				    	if(System.Text.Encoding.ASCII.GetString(ml.ToArray()).IndexOf("-----END ")>=0)
				    	{
				    		pairs.Add(GetKeyPair(ms.ToArray(), passphrase));
				    	}
				    }
			}	
			}

			return pairs.ToArray();						
		}

		/// <summary>
		/// Generate a key pair based on raw array of key data in a file. This method will auto-recognize
		/// the given key format.
		/// </summary>
		/// <param name="privateKeyFile">The private key file.</param>
		/// <param name="passphrase">The passphrase to use to read the private key file.</param>
		/// <returns></returns>
		public KeyPair GetKeyPair(String privateKeyFile, String passphrase) {
			using (MemoryStream os = new MemoryStream())
			{		
				
				FileStream ins = null;
				try {				
					byte[] buf = new byte[1024];
					ins = new FileStream(privateKeyFile, FileMode.Open, FileAccess.Read);
					int read = 0;
					while ((read = ins.Read(buf, 0, buf.Length)) != 0) {
						os.Write(buf, 0, read);
					}			
					// The whole file is buffered into memory first because format detection needs
					// all the bytes at once.
					return GetKeyPair(os.ToArray(), passphrase);
				} finally {
					if(ins !=null) ins.Close();
					os.Close();
				}	
			}
		}
		
		
		/// <summary>
		/// This method runs through a known list of key formats.
		/// </summary>
		/// <param name="bytes">An array of key data in a known format.</param>
		/// <returns>A key pair format that can create a key pair based on the given key data.</returns>
		/// <exception cref="SFTPException">if the key does not match any known private key format</exception>	
		private IKeyPairFormat GetFormat(byte[] bytes)
		{		 
			// Order matters: the first format whose test matches wins, so a broader test placed
			// earlier would take keys meant for a later format.
			if(OpenSSHPrivateKeyFormat.IsFormatted(bytes))
			{ 
				return new OpenSSHPrivateKeyFormat();
			}
            if (OpenSSHNewPrivateKeyFormat.IsFormatted(bytes))
            {
                return new OpenSSHNewPrivateKeyFormat();
            }
			
			if(SSHComPrivateKeyFormat.IsFormatted(bytes))
			{
				return new SSHComPrivateKeyFormat();
			}
			
			if(SSHRSAPrivateKeyFormat.IsFormatted(bytes))
			{
				return new SSHRSAPrivateKeyFormat();
			}
				
			if(PuTTYPrivateKeyFormat.IsFormatted(bytes))
			{
				return new PuTTYPrivateKeyFormat();
			} 
	
			string msg = "Failed to recognize key format. Supported formats are OpenSSH, New OpenSSH, SSH.com and PuTTY.";
			log.Error(msg);
			throw new SFTPException(msg);
		}
	}
}
