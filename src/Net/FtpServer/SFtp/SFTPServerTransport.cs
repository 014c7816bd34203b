using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using RSAParameters = System.Security.Cryptography.RSAParameters;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Algorithms;
using Microsoft.DevTunnels.Ssh.Events;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Util.Debug;
using SshBuffer = Microsoft.DevTunnels.Ssh.Buffer;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// The SSH connection of one client: the SSH-2 protocol (Microsoft.DevTunnels.Ssh) over the
	/// accepted socket, configured from the site (authentication methods, algorithms, host
	/// key). It hands log-in attempts to the user session and channels to the packet handler.
	/// </summary>
	internal class SFTPServerTransport
	{
		private static readonly Logger log = Logger.GetLogger("SSHConnection");

		private Site site;
		private Socket socket;
		private ILogTag logTag;
		private SFTPProtocolSession protocolSession;
		private IPEndPoint localEndPoint;
		private IPEndPoint remoteEndPoint;
		private SshServerSession sshSession;
		private SFTPSession session;
		private SSHUserSession userSession;
		private ManualResetEvent closedEvent = new ManualResetEvent(false);
		private int closed;

		/// <summary>
		/// What the client signed in its last public-key log-in attempt and its signature
		/// (RFC 4252 7: the signed data, and "string algorithm || string signature").
		/// </summary>
		private byte[] keyCheckData;
		private byte[] signatureBlob;

		internal SFTPServerTransport(Site site, Socket socket, ILogTag logTag, SFTPProtocolSession protocolSession)
		{
			this.site = site;
			this.socket = socket;
			this.logTag = logTag;
			this.protocolSession = protocolSession;
			localEndPoint = (IPEndPoint)socket.LocalEndPoint;
			remoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
		}

		internal IPEndPoint LocalEndPoint
		{
			get { return localEndPoint; }
		}

		internal IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		internal ILogTag LogTag
		{
			get { return logTag; }
		}

		internal Site Site
		{
			get { return site; }
		}

		/// <summary>The SSH session of the connection.</summary>
		internal SFTPSession Session
		{
			get { return session; }
		}

		/// <summary>The user session, logged in once authentication has succeeded.</summary>
		internal SSHUserSession UserSession
		{
			get { return userSession; }
		}

		/// <summary>
		/// Serves the connection until it closes. Runs on the session's own thread.
		/// </summary>
		internal void Run()
		{
			Logger.SetTag(logTag);
			try
			{
				session = new SFTPSession(site, this);
				userSession = new SSHUserSession(site, logTag, this, protocolSession);
				session.SetProtocolState(ProtocolState.Connected);
				session.StartLoginTimeout();
				session.Ph = new SshPacketHandler(this);
				sshSession = new SshServerSession(CreateConfiguration(), new TraceSource("SSH", SourceLevels.Off));
				sshSession.Credentials = new SshServerCredentials(GetHostKeys());
				sshSession.Authenticating += OnAuthenticating;
				sshSession.ClientAuthenticated += OnClientAuthenticated;
				sshSession.ChannelOpening += session.Ph.OnChannelOpening;
				sshSession.Closed += delegate { Close(); };
				sshSession.ConnectAsync(new NetworkStream(socket, false)).GetAwaiter().GetResult();
				closedEvent.WaitOne();
			}
			catch (Exception e)
			{
				log.Warn("SSH connection from {0} failed: {1}", remoteEndPoint, e.Message);
				Close();
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// The package's configuration narrowed to what the site allows: authentication methods
		/// and algorithms (a setting the site leaves empty allows all), with the public-key
		/// algorithms replaced by ones that record what clients sign.
		/// </summary>
		private SshSessionConfiguration CreateConfiguration()
		{
			SshSessionConfiguration config = new SshSessionConfiguration(true, false, false);
			ConfigDataSet.SiteRow row;
			lock (site.Server.Config)
				row = site.Server.Config.Site.FindBySiteID(site.SiteID);
			SSHAuthenticationType authTypes = row.IsSSHAuthTypesNull() ? SSHAuthenticationType.All : (SSHAuthenticationType)row.SSHAuthTypes;
			config.AuthenticationMethods.Clear();
			if ((authTypes & SSHAuthenticationType.Password) != 0)
				config.AuthenticationMethods.Add("password");
			if ((authTypes & SSHAuthenticationType.PublicKey) != 0)
				config.AuthenticationMethods.Add("publickey");
			config.MaxClientAuthenticationAttempts = row.IsMaxLoginAttemptsNull() || row.MaxLoginAttempts <= 0 ? 3 : row.MaxLoginAttempts;
			if (!row.IsSSHKeyExchangeNull())
				Keep(config.KeyExchangeAlgorithms, SSHKeyExchangeMethodHelper.ConvertMethodToHelper((SSHKeyExchangeMethod)row.SSHKeyExchange));
			if (!row.IsSSHCipherNull())
				Keep(config.EncryptionAlgorithms, SSHCipherAlgorithmHelper.ConvertMethodToHelper((SSHCipherAlgorithm)row.SSHCipher));
			if (!row.IsSSHMACNull())
				Keep(config.HmacAlgorithms, SSHMACAlgorithmHelper.ConvertMethodToHelper((SSHMACAlgorithm)row.SSHMAC));
			if (!row.IsSSHKeyAlgorithmNull())
				Keep(config.PublicKeyAlgorithms, SSHPublicKeyAlgorithmHelper.ConvertMethodToHelper((SSHPublicKeyAlgorithm)row.SSHKeyAlgorithm));
			List<PublicKeyAlgorithm> keyAlgorithms = new List<PublicKeyAlgorithm>();
			foreach (PublicKeyAlgorithm algorithm in config.PublicKeyAlgorithms)
			{
				if (algorithm is Rsa)
					keyAlgorithms.Add(new RecordingRsa(algorithm.Name, algorithm.HashAlgorithmName, this));
				else if (algorithm is ECDsa)
					keyAlgorithms.Add(new RecordingECDsa(algorithm.Name, algorithm.HashAlgorithmName, this));
			}
			config.PublicKeyAlgorithms.Clear();
			foreach (PublicKeyAlgorithm algorithm in keyAlgorithms)
				config.PublicKeyAlgorithms.Add(algorithm);
			return config;
		}

		/// <summary>
		/// Removes the algorithms whose names are not listed.
		/// </summary>
		private static void Keep<T>(ICollection<T> algorithms, string[] names) where T : SshAlgorithm
		{
			List<T> removed = new List<T>();
			foreach (T algorithm in algorithms)
			{
				if (algorithm != null && Array.IndexOf(names, algorithm.Name) < 0)
					removed.Add(algorithm);
			}
			foreach (T algorithm in removed)
				algorithms.Remove(algorithm);
		}

		/// <summary>
		/// The site's RSA host key, generated into the configuration if the site has none.
		/// </summary>
		private IKeyPair[] GetHostKeys()
		{
			ConfigDataSet config = site.Server.Config;
			RSAKeyPair key;
			lock (config)
			{
				ConfigDataSet.SiteRow row = config.Site.FindBySiteID(site.SiteID);
				bool generate = row.IsSSHKeyPairRSANull();
				key = (RSAKeyPair)SiteKeyPair.GetKeyPair(row, SSHPublicKeyAlgorithm.RSA, true);
				if (generate)
					site.Server.ConfigStore.Save(session, false);
			}
			RSAParameters p = ((RSAPublicKey)key.PublicKey).GetParameters();
			int length = p.Modulus.Length;
			p.D = Fit(key.D.getBytes(), length);
			p.P = Fit(key.P.getBytes(), length / 2);
			p.Q = Fit(key.Q.getBytes(), length / 2);
			p.DP = Fit(RSAKeyPair.ComputeExp(key.D, key.P).getBytes(), length / 2);
			p.DQ = Fit(RSAKeyPair.ComputeExp(key.D, key.Q).getBytes(), length / 2);
			p.InverseQ = Fit(key.QInverse.getBytes(), length / 2);
			Rsa.KeyPair hostKey = new HostKey();
			hostKey.ImportParameters(p);
			return new IKeyPair[] { hostKey };
		}

		/// <summary>
		/// A big-endian number as exactly the given number of bytes.
		/// </summary>
		private static byte[] Fit(byte[] value, int length)
		{
			int start = 0;
			while (value.Length - start > length && value[start] == 0)
				start++;
			byte[] result = new byte[length];
			Array.Copy(value, start, result, length - (value.Length - start), value.Length - start);
			return result;
		}

		/// <summary>
		/// Records what a client signed for a public-key log-in (called as the package checks the
		/// signature, before it raises the log-in event).
		/// </summary>
		internal void RecordSignature(string algorithmName, SshBuffer signedData, SshBuffer signature)
		{
			EnterpriseDT.Net.Ssh.Tallelio.SSHC.SSHDataWriter writer = new EnterpriseDT.Net.Ssh.Tallelio.SSHC.SSHDataWriter();
			writer.Write(algorithmName);
			writer.WriteString(signature.ToArray());
			keyCheckData = signedData.ToArray();
			signatureBlob = writer.ToByteArray();
		}

		/// <summary>
		/// A log-in attempt: the user session decides; the package is answered with a principal
		/// for a user logged in, or none.
		/// </summary>
		private void OnAuthenticating(object sender, SshAuthenticatingEventArgs e)
		{
			Logger.SetTag(logTag);
			session.SetProtocolState(ProtocolState.Authenticating);
			bool accepted = false;
			try
			{
				switch (e.AuthenticationType)
				{
					case SshAuthenticationType.ClientPassword:
						accepted = userSession.LogIn(e.Username, e.Password);
						break;
					case SshAuthenticationType.ClientPublicKeyQuery:
						accepted = userSession.MayHoldKey(e.Username, e.PublicKey.GetPublicKeyBytes(e.PublicKey.KeyAlgorithmName).ToArray());
						break;
					case SshAuthenticationType.ClientPublicKey:
						byte[] data = keyCheckData, signature = signatureBlob;
						keyCheckData = signatureBlob = null;
						accepted = data != null && userSession.LogIn(e.Username, data, signature);
						break;
				}
			}
			catch (Exception ex)
			{
				log.Error("Log-in of {0} failed", ex, e.Username);
			}
			ClaimsPrincipal principal = accepted ? new ClaimsPrincipal(new ClaimsIdentity(new Claim[] { new Claim(ClaimTypes.Name, e.Username) }, "ssh")) : null;
			e.AuthenticationTask = Task.FromResult(principal);
		}

		private void OnClientAuthenticated(object sender, EventArgs e)
		{
			session.SetProtocolState(ProtocolState.Authenticated);
			site.Server.GetTimer().ClearTasks(session.GetSessionId());
		}

		/// <summary>
		/// Ends the SSH session and the connection; only the first call does anything.
		/// </summary>
		internal void Close()
		{
			if (Interlocked.Exchange(ref closed, 1) != 0)
				return;
			log.Debug("Closing SSH connection from {0}", remoteEndPoint);
			if (session != null)
			{
				session.SetProtocolState(ProtocolState.Closed);
				site.Server.GetTimer().ClearTasks(session.GetSessionId());
			}
			try
			{
				if (sshSession != null)
					sshSession.Dispose();
			}
			catch (Exception e)
			{
				log.Debug("Closing the SSH session: {0}", e.Message);
			}
			protocolSession.Close();
			if (userSession != null)
				userSession.Close();
			closedEvent.Set();
		}

		/// <summary>
		/// The RSA host key. Its public key blob names the key type "ssh-rsa" whatever the
		/// signature algorithm (RFC 8332 3); the package would write "rsa-sha2-512" there, which
		/// clients such as SSH.NET refuse.
		/// </summary>
		private class HostKey : Rsa.KeyPair, IKeyPair
		{
			SshBuffer IKeyPair.GetPublicKeyBytes(string algorithmName)
			{
				return GetPublicKeyBytes(KeyAlgorithmName);
			}
		}

		/// <summary>
		/// The package's RSA signature algorithm, recording what clients sign.
		/// </summary>
		private class RecordingRsa : Rsa
		{
			private SFTPServerTransport transport;

			internal RecordingRsa(string name, string hashName, SFTPServerTransport transport) : base(name, hashName)
			{
				this.transport = transport;
			}

			public override IVerifier CreateVerifier(IKeyPair keyPair)
			{
				return new RecordingVerifier(Name, base.CreateVerifier(keyPair), transport);
			}
		}

		/// <summary>
		/// The package's ECDSA signature algorithm, recording what clients sign.
		/// </summary>
		private class RecordingECDsa : ECDsa
		{
			private SFTPServerTransport transport;

			internal RecordingECDsa(string name, string hashName, SFTPServerTransport transport) : base(name, hashName)
			{
				this.transport = transport;
			}

			public override IVerifier CreateVerifier(IKeyPair keyPair)
			{
				return new RecordingVerifier(Name, base.CreateVerifier(keyPair), transport);
			}
		}

		private class RecordingVerifier : IVerifier
		{
			private string algorithmName;
			private IVerifier verifier;
			private SFTPServerTransport transport;

			internal RecordingVerifier(string algorithmName, IVerifier verifier, SFTPServerTransport transport)
			{
				this.algorithmName = algorithmName;
				this.verifier = verifier;
				this.transport = transport;
			}

			public int DigestLength
			{
				get { return verifier.DigestLength; }
			}

			public bool Verify(SshBuffer data, SshBuffer signature)
			{
				transport.RecordSignature(algorithmName, data, signature);
				return verifier.Verify(data, signature);
			}

			public void Dispose()
			{
				IDisposable disposable = verifier as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}
	}
}
