using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.SecurityServices;

namespace FtpServer.Tests
{
	/// <summary>
	/// A server started with `run` on its own temp configuration: the sites on free loopback
	/// ports, implicit FTPS enabled on the default site, and three users of the default site
	/// with home folders in the temp folder, all with the password "secret1": alice and dave
	/// (who changes his password), bob (disabled) and carol (expired).
	/// </summary>
	public class FtpTestServer : IDisposable
	{
		internal const string Password = "secret1";

		private readonly string dir = Path.Combine(Path.GetTempPath(), "ftptest-" + Guid.NewGuid().ToString("N"));
		private Process process;

		internal int FtpPort { get; private set; }
		internal int ImplicitPort { get; private set; }

		/// <summary>The native home folder of the user.</summary>
		internal string Home(string user)
		{
			return Path.Combine(dir, "home", user);
		}

		internal string ConfigPath
		{
			get { return Path.Combine(dir, "config.db"); }
		}

		public FtpTestServer() : this(true)
		{
		}

		protected FtpTestServer(bool allowChangePassword, Action<ConfigDataSet> configure = null)
		{
			Directory.CreateDirectory(dir);
			ConfigCreator.Create(ConfigPath);
			ConfigStore store = new ConfigStore(ConfigPath);
			ConfigDataSet ds = store.ConfigData;
			foreach (ConfigDataSet.SiteRow site in ds.Site)
			{
				site.PortFTP = FreePort();
				site.PortFTPSImplicit = FreePort();
				site.PortSFTP = FreePort();
				site.PortHTTP = FreePort();
				site.PortHTTPS = FreePort();
				site.SFTPEnabled = site.HTTPEnabled = site.HTTPSEnabled = false;
			}
			ConfigDataSet.SiteRow defaultSite = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			defaultSite.FTPSImplicitEnabled = true;
			FtpPort = defaultSite.PortFTP;
			ImplicitPort = defaultSite.PortFTPSImplicit;
			ds.Global[0].AllowChangePassword = allowChangePassword;
			AddUser(ds, defaultSite, "alice", true, null);
			AddUser(ds, defaultSite, "bob", false, null);
			AddUser(ds, defaultSite, "carol", true, DateTime.Now.AddDays(-1));
			AddUser(ds, defaultSite, "dave", true, null);
			configure?.Invoke(ds);
			store.Save(null, false);
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);

			var info = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false
			};
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FtpServer.dll"));
			info.ArgumentList.Add("run");
			info.ArgumentList.Add("--config-path");
			info.ArgumentList.Add(ConfigPath);
			process = Process.Start(info);
			process.OutputDataReceived += (s, e) => { };
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			WaitForPort(FtpPort);
			WaitForPort(ImplicitPort);
		}

		/// <summary>
		/// Adds a user of the site, as the user administration does: a user row with the
		/// password hash salted with the user ID, and a home folder node below the site's
		/// default home folder.
		/// </summary>
		private void AddUser(ConfigDataSet ds, ConfigDataSet.SiteRow site, string name, bool enabled, DateTime? expiry)
		{
			DateTime now = DateTime.Now;
			ConfigDataSet.UserRow user = ds.User.NewUserRow();
			user.UserID = Guid.NewGuid();
			user.UserName = name;
			user.FullName = name;
			user.PasswordHash = PasswordHelper.GetPasswordHash(user.UserID.ToString(), Password);
			user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
			user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
			user.Enabled = enabled;
			if (expiry != null)
				user.ExpiryDate = expiry.Value;
			user.System = false;
			user.FTPEnabled = user.FTPSEnabled = user.SFTPEnabled = user.SCPEnabled = true;
			user.HTTPEnabled = user.HTTPSEnabled = true;
			user.SSHTerminalEnabled = user.SSHForwardingEnabled = false;
			user.JSSEnabled = user.SharingEnabled = false;
			user.FileEncryptionMode = (int)FileEncryptionMode.Inherit;
			user.HomeDirIsRoot = user.ReportDecryptedSize = user.TwoFactorAuthEnabled = false;
			user.LanguageID = "en";
			user.CreatedTime = user.ModifiedTime = now;
			ds.User.AddUserRow(user);

			Directory.CreateDirectory(Home(name));
			ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
			node.NodeID = Guid.NewGuid();
			node.ParentNodeID = site.DefaultHomeDirID;
			node.NodeTypeID = SystemGuids.WindowsFolder;
			node.Name = name;
			node.Configuration = Home(name);
			node.Hidden = node.ShowRecursiveListing = node.System = false;
			node.Permissions = "700";
			node.OwnerID = user.UserID;
			node.GroupID = SystemGuids.UsersGroup;
			node.CreatedTime = node.ModifiedTime = now;
			ds.Node.AddNodeRow(node);

			ConfigDataSet.SiteUserRow siteUser = ds.SiteUser.NewSiteUserRow();
			siteUser.SiteID = site.SiteID;
			siteUser.UserID = user.UserID;
			siteUser.NodeID = node.NodeID;
			siteUser.Enabled = true;
			siteUser.CreatedTime = siteUser.ModifiedTime = now;
			ds.SiteUser.AddSiteUserRow(siteUser);
		}

		internal static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		protected void WaitForPort(int port)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (DateTime.Now < end && !process.HasExited)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						client.Connect(IPAddress.Loopback, port);
						return;
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(200);
				}
			}
			throw new InvalidOperationException("The server did not listen on port " + port);
		}

		public void Dispose()
		{
			if (!process.HasExited)
				process.Kill(true);
			process.WaitForExit(10000);
			process.Dispose();
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		/// <summary>Connects a client to the FTP port, or to the implicit FTPS port, from a given local address.</summary>
		internal FtpTestClient Connect(bool implicitTls = false, IPAddress source = null)
		{
			return new FtpTestClient(implicitTls ? ImplicitPort : FtpPort, implicitTls, source);
		}
	}

	/// <summary>
	/// A minimal FTP client over a socket: sends command lines and reads (multi-line) replies,
	/// and switches to TLS for AUTH TLS or from the start (implicit FTPS).
	/// </summary>
	internal class FtpTestClient : IDisposable
	{
		private readonly TcpClient client;
		private Stream stream;

		internal FtpTestClient(int port, bool implicitTls, IPAddress source = null)
		{
			client = source == null ? new TcpClient() : new TcpClient(new IPEndPoint(source, 0));
			client.ReceiveTimeout = 20000;
			client.Connect(IPAddress.Loopback, port);
			stream = client.GetStream();
			if (implicitTls)
				StartTls();
			Greeting = ReadReply();
		}

		internal string Greeting { get; private set; }

		internal bool IsSecure
		{
			get { return stream is SslStream; }
		}

		internal void StartTls()
		{
			SslStream ssl = new SslStream(stream, false, (sender, cert, chain, errors) => true);
			ssl.AuthenticateAsClient("localhost");
			stream = ssl;
		}

		/// <summary>Sends a command and returns the whole reply, e.g. "257 ...".</summary>
		internal string Send(string command)
		{
			byte[] data = Encoding.UTF8.GetBytes(command + "\r\n");
			stream.Write(data, 0, data.Length);
			stream.Flush();
			return ReadReply();
		}

		/// <summary>USER and PASS; returns the reply to PASS.</summary>
		internal string LogIn(string user, string password)
		{
			string reply = Send("USER " + user);
			if (!reply.StartsWith("331"))
				return reply;
			return Send("PASS " + password);
		}

		/// <summary>Reads a reply; for a multi-line reply, its lines joined by newlines.</summary>
		internal string ReadReply()
		{
			string first = ReadLine();
			if (first == null)
				return null;
			if (first.Length < 4 || first[3] != '-')
				return first;
			StringBuilder all = new StringBuilder(first);
			string end = first.Substring(0, 3) + " ";
			while (true)
			{
				string line = ReadLine();
				if (line == null)
					return all.ToString();
				all.Append('\n').Append(line);
				if (line.StartsWith(end))
					return all.ToString();
			}
		}

		private string ReadLine()
		{
			MemoryStream line = new MemoryStream();
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0)
					return line.Length > 0 ? Encoding.UTF8.GetString(line.ToArray()) : null;
				if (b == '\n')
					return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
				line.WriteByte((byte)b);
			}
		}

		/// <summary>True if the server has closed the connection.</summary>
		internal bool IsClosedByServer()
		{
			try
			{
				return stream.ReadByte() < 0;
			}
			catch (IOException)
			{
				return true;
			}
		}

		public void Dispose()
		{
			client.Dispose();
		}
	}
}
