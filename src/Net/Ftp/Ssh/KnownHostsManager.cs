namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.Text;
	using System.ComponentModel;
	using System.Collections;
	using System.IO;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.Ssh;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

	/// <summary>
	/// Provides support for managing known hosts and their host keys in
	/// SSH Client.
	/// <p>
	/// When SSH Client connects to a host using host key algorithm (ssh-dss or ssh-rsa)
	/// it tries to match the host's key with a known_host key stored for that host. 
	/// </summary>
	public class KnownHostsManager
	{
		
		private static Logger log = Logger.GetLogger("KnownHostsManager");
        private static char[] COMMA_SPLITTER = new char[]{','};

        /// <summary>
        /// Maps host name to a Hashtable of algorithm name to PublicKey. Each host keeps at most
        /// one key per algorithm, and a later key for the same algorithm replaces the earlier one.
        /// </summary>
        Hashtable hostkeys;
        PublicKeyFactory publicKeyFactory;
        string knownHostsFile;
		/// <summary> 
		/// Writes the known hosts and their host keys out to a file.
		/// </summary>
		/// <param name="filename">Name of the file to write the known hosts to (this filename
		/// is typically 'known_hosts'.
		/// </param>
		public void WriteKnownHosts(String filename)
		{
			log.Debug("Writing to known hosts file '" + filename + "'");
			StreamWriter sw = null;
			try
			{
				// The file is overwritten, not appended to.
				sw = new StreamWriter(filename);
				IEnumerator hostNames = hostkeys.Keys.GetEnumerator();

				while (hostNames.MoveNext())
				{
					String host = (String) hostNames.Current;

					Hashtable hostKeyHash = (Hashtable) hostkeys[host];

					if (hostKeyHash != null)
					{
						IEnumerator keyAlgorithms = hostKeyHash.Keys.GetEnumerator();
						while (keyAlgorithms.MoveNext())
						{
							String keyAlgorithm = (String) keyAlgorithms.Current;

							if (keyAlgorithm != null)
							{
								PublicKey pk = (PublicKey) hostKeyHash[keyAlgorithm];

								if (pk != null)
								{
                                    // The encoded blob is the algorithm name followed by the key
                                    // fields. This is the same blob that ParseKnownHostLine
                                    // decodes with GeneratePublicKey.
                                    SSH2DataWriter w = new SSH2DataWriter();
                                    w.Write(keyAlgorithm);
                                    pk.ToBytes(w);
                                    String encoded = Encoding.ASCII.GetString(Crypto.Encoding.Base64.Encode(w.ToByteArray()));

									// One line per host and algorithm, as "host alg base64". A key
									// shared by several hosts is written once for each host and
									// not joined with commas.
									sw.Write(host);
									sw.Write(" ");
									sw.Write(keyAlgorithm);
									sw.Write(" ");
									sw.WriteLine(encoded);
								}
							}
						}
					}
				}
			}
			finally
			{
				if (sw != null)
				{
					sw.Close();
				}
			}
			log.Debug("Successfully written to known hosts file '" + filename + "'");
		}

		/// <summary> 
		/// Loads the specified known hosts file and reads the known hosts and their host keys in.
		/// </summary>
		/// <param name="knownHostsFile">Name of the file to load the known hosts from (this filename
		/// is typically 'known_hosts'.
		/// </param>
		public void LoadKnownHosts(String knownHostsFile)
		{
			log.Info("Reading known hosts file '" + knownHostsFile + "'");

			Stream fs = new FileStream(knownHostsFile, FileMode.Open,
									   FileAccess.Read, FileShare.ReadWrite);
			// Entries are added to those already held; nothing is cleared first. The file name is
			// recorded only if the load did not throw.
			LoadKnownHosts(fs);
			fs.Close();

			this.knownHostsFile = knownHostsFile;

			log.Info("Successfully read known hosts file '" + knownHostsFile + "'");
		}

		/// <summary> 
		/// Loads known hosts and their host keys in from the specified stream
		/// </summary>
		/// <param name="knownHostStream">Stream to load the known hosts from.
		/// </param>
		public void LoadKnownHosts(System.IO.Stream knownHostStream)
		{
			StreamReader br = null;

			try
			{
				br = new StreamReader(knownHostStream);
				String line = null;

				while ((line = br.ReadLine()) != null)
				{
					// Lines are trimmed first, so an indented "#" line still counts as a comment.
					line = line.Trim();
					if (!line.StartsWith("#"))
					{
						ParseKnownHostLine(line);
					}
				}
			}
			finally
			{
				if (br != null)
				{
					br.Close();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the file which contains the known hosts and their key signatures, typically known_hosts.
		/// <p>
		/// If set to null then all known hosts are removed and host key checking
		/// will not be performed.
		/// </summary>
		[Description("File containing the list of known hosts and their public keys."),
		 DefaultValue((string) null),
		 NotifyParentProperty(true)]
		public String KnownHostsFile
		{
			get
			{
				return knownHostsFile;
			}

			set
			{
				// A non-null value merges the file into the current keys. Only null clears them.
				if (value != null)
				{
					LoadKnownHosts(value);
				}
				else
				{
					this.knownHostsFile = null;
					ClearKnownHosts();
				}
			}
		}

		/// <summary>
		/// Removes all known hosts and their public keys
		/// </summary>
		public void ClearKnownHosts()
		{
			hostkeys.Clear();
		}

		/// <summary> 
		/// Adds a known host and its associated public file to the known hosts.
		/// </summary>
		/// <param name="host"></param>
		/// <param name="publicKeyFile"></param>
		public void AddKnownHost(string host, string publicKeyFile)
		{
			PublicKey pk = publicKeyFactory.GeneratePublicKey(publicKeyFile);
			AddHostKey(host, pk);
		}

		/// <summary> 
		/// Adds a known host and its associated public file to the known hosts.
		/// </summary>
		/// <param name="host"></param>
		/// <param name="publicKeyFile"></param>
		public void AddKnownHost(string host, byte[] publicKeyFile)
		{
			PublicKey pk = publicKeyFactory.GeneratePublicKey(publicKeyFile);
			AddHostKey(host, pk);
		}

		internal PublicKey GetHostKey(string host, string keyAlgorithm)
		{
			if (host == null) 
            {
				return null;
			}
			Hashtable hostKeyHash = (Hashtable) hostkeys[host];
			if (hostKeyHash != null)
			{
				return (PublicKey) hostKeyHash[keyAlgorithm];
			}
			return null;
		}

		internal PublicKey[] GetHostKeys(string keyAlgorithm)
		{
			ArrayList keyList = new ArrayList();

			IEnumerator enumerator = hostkeys.Values.GetEnumerator();
			while(enumerator.MoveNext())
			{
				// Collects this algorithm's key from every host, so the result may hold the same
				// key more than once when it is listed under several names.
				PublicKey key = (PublicKey) ((Hashtable)enumerator.Current)[keyAlgorithm];
				if (key != null)
				{
					keyList.Add(key);
				}
			}

			return (PublicKey[]) keyList.ToArray(typeof(PublicKey));
		}

		private void ParseKnownHostLine(String line)
		{
			String[] pieces = StringUtil.Split(line);

			// Lines with fewer than three fields are logged and skipped, so one bad line does not
			// stop the rest of the file from loading.
			if (pieces.Length < 3)
			{
				log.Error("Failed to parse known_hosts line '" + line + "'");
				return;
			}

			String hosts = pieces[0];
			String keyAlgorithm = pieces[1];
			byte[] raw = Encoding.ASCII.GetBytes(pieces[2]);
            raw = Crypto.Encoding.Base64.Decode(raw);

            PublicKey publicKey = publicKeyFactory.GetKeyFromBlob(raw, keyAlgorithm);
            Add(hosts, publicKey);
        }

        /// <summary>
        /// Add a hostname to the known hosts
        /// </summary>
        /// <param name="hosts">comma-separated host names to be associated with key</param>
        /// <param name="key">PublicKey to add</param>
        public void Add(string hosts, PublicKey key)
        {
			// "a, b,,c" adds a, b and c; empty names after trimming are skipped.
			String[] hostNames = hosts.Split(COMMA_SPLITTER);
			for (int i = 0; i < hostNames.Length; i++)
			{
				String trimmed = hostNames[i].Trim();
				if (trimmed.Length > 0) {
					AddHostKey(trimmed, key);
				}
			}
		}

        /// <summary>
        /// Is the key loaded for the specified host?
        /// </summary>
        /// <param name="host"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsKeyLoaded(string host, PublicKey key)
        {
            if (host == null)
                return false;

            Hashtable hostKeyHash = (Hashtable)hostkeys[host];
            if (hostKeyHash == null)
                return false;

			// The lookup is by the key's own algorithm, so a host known only under another
			// algorithm gives false.
			string alg = PublicKeyAlgorithms.ToString(key.KeyAlgorithm);
			PublicKey match = (PublicKey) hostKeyHash[alg];
			if (match == null)
			{
				return false;
			}
			if (match.Equals(key)) 
			{
				return true;
			}
			return false;
		}

		/// <summary> 
		/// Adds public key specified for a specified host name to the known hosts.
		/// <p>
		/// This method is typically used when a new host connects for the
		/// first time and the user will be asked to accept the hosts public key.
		/// </summary>
		/// <param name="host">host name to be associated with key</param>
		/// <param name="key">PublicKey to add</param>
		public void AddHostKey(string host, PublicKey key)
		{
			Hashtable hostKeyHash = (Hashtable) hostkeys[host];

			if (hostKeyHash == null)
			{
				// First key for this host, create hashtable and join to host manager
				hostKeyHash = new Hashtable();

				hostkeys[host] = hostKeyHash;
			}
			
            // Put the key in
			string alg = PublicKeyAlgorithms.ToString(key.KeyAlgorithm);
			hostKeyHash[alg] = key;

			log.Debug("Added " + alg + " public key to host manager for host '" + host + "'");
		}

		/// <summary>
		/// Gets the number of known hosts that this known hosts manager has loaded.
		/// <p>
		/// This number may not be the same as the number of
		/// lines in your known hosts file because multiple host names can be
		/// associated with a single key in the known_hosts file.
		/// <p>
		/// For example, in a known_hosts file the same key may occur for two host
		/// names
		/// <p>
		/// <TT>203.0.113.12 sshd-dss 890jkla0823nksdf8na09j..<BR>
		/// 203.0.113.13 sshd-dss 890jkla0823nksdf8na09j..</TT>
		/// <p>
		/// is two known hosts.
		/// </summary>
		/// <returns> number of known hosts loaded by this manager
		/// </returns>
		[Browsable(false)]
		public int NumHosts
		{
			// This counts distinct host names, not keys. A line listing two comma-separated hosts
			// adds two.
			get
			{
				return hostkeys.Count;
			}
		}
			
		/// <summary> 
		/// Return the location of the known hosts file.
		/// </summary>
		/// <returns> string representation of this object
		/// </returns>
		public override string ToString()
		{
			return knownHostsFile;
		}

		/// <summary>
		/// Creates a KnownHostsManager with an initially empty 
        /// list of known hosts.
		/// <p>
		/// Use the methods of this class to populate the contents 
        /// of the known hosts manager.
		/// </summary>
		public KnownHostsManager()
		{
			hostkeys = new Hashtable();
            publicKeyFactory = new PublicKeyFactory();
        }
	}
}
