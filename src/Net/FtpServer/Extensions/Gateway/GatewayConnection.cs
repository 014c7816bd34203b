using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// A connection to an outside FTP, FTPS, SFTP or SCP server that gateway folders work through.
	/// Its holders (authenticators, adapters) are counted: Login connects for the first holder and
	/// Logout disconnects after the last. One operation runs at a time; a transfer holds the
	/// connection until it ends.
	/// </summary>
	public class GatewayConnection : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("GatewayConnection");

		/// <summary>Bytes between transfer progress notifications.</summary>
		private const long NOTIFY_INTERVAL = 1024 * 1024;

		private readonly SecureFTPConnection connection;
		private readonly HashSet<object> holders = new HashSet<object>();
		private readonly object sync = new object();
		private string passiveDirectory;

		/// <summary>A connection with the settings of the connection XML (not yet connected).</summary>
		public GatewayConnection(string xml)
		{
			connection = ConnectionHelper.CreateConnection(xml);
		}

		public FileTransferProtocol Protocol
		{
			get { return connection.Protocol; }
		}

		public string UserName
		{
			get { return connection.UserName; }
			set { connection.UserName = value; }
		}

		public string Password
		{
			get { return connection.Password; }
			set { connection.Password = value; }
		}

		/// <summary>The current directory on the server.</summary>
		public string ServerDirectory
		{
			get { lock (sync) return connection.ServerDirectory; }
			set { lock (sync) connection.ServerDirectory = value; }
		}

		private IFileTransferClient Client
		{
			get { return connection.ActiveClient; }
		}

		/// <summary>Connects and logs in; remembers the directory the server starts in.</summary>
		public void Connect()
		{
			lock (sync)
			{
				connection.Connect();
				passiveDirectory = connection.ServerDirectory;
				log.Debug("Connected to {0}, starting in {1}", this, passiveDirectory);
			}
		}

		/// <summary>
		/// The directory the server put the user in after login (the user's home there).
		/// </summary>
		public string GetPassiveDirectory()
		{
			return passiveDirectory;
		}

		/// <summary>Adds a holder of the (already connected) connection.</summary>
		public void Attach(object holder)
		{
			lock (holders)
				holders.Add(holder);
		}

		/// <summary>Removes a holder; the connection stays open for the others (and the session).</summary>
		public void Detach(object holder)
		{
			lock (holders)
				holders.Remove(holder);
		}

		/// <summary>Adds a holder, connecting first if the connection is not open.</summary>
		public void Login(object holder)
		{
			lock (sync)
			{
				if (!connection.IsConnected)
					Connect();
			}
			Attach(holder);
		}

		/// <summary>Removes a holder; the last one out disconnects.</summary>
		public void Logout(object holder)
		{
			bool last;
			lock (holders)
			{
				holders.Remove(holder);
				last = holders.Count == 0;
			}
			if (last)
				Disconnect(false);
		}

		/// <summary>Closes the connection (abruptly: without saying goodbye to the server).</summary>
		public void Disconnect(bool abruptly)
		{
			if (connection.IsConnected)
			{
				log.Debug("Disconnecting from {0}", this);
				connection.Close(abruptly);
			}
		}

		/// <summary>Has transfers report their progress every megabyte, logged at debug level.</summary>
		public void ConfigureBytesNotification()
		{
			connection.TransferNotifyInterval = NOTIFY_INTERVAL;
			connection.TransferNotifyListings = false;
			connection.BytesTransferred += (sender, e) => log.Debug("{0}: {1} bytes transferred", this, e.ByteCount);
		}

		public bool Exists(string path)
		{
			lock (sync) return Client.Exists(path);
		}

		/// <summary>True if the server can change into the directory (it changes back after).</summary>
		public bool DirectoryExists(string path)
		{
			lock (sync)
			{
				string current = Client.Pwd();
				try
				{
					Client.ChDir(path);
				}
				catch (FileTransferException)
				{
					return false;
				}
				Client.ChDir(current);
				return true;
			}
		}

		public long GetSize(string path)
		{
			lock (sync) return Client.Size(path);
		}

		public FTPFile[] GetFileInfos(string path)
		{
			lock (sync) return Client.DirDetails(path);
		}

		public DateTime GetLastWriteTime(string path)
		{
			lock (sync) return Client.ModTime(path);
		}

		/// <summary>Sets the file's modified time (MFMT over FTP, attributes over SFTP/SCP).</summary>
		public void SetLastWriteTime(string path, DateTime time)
		{
			lock (sync)
			{
				SSHSCPClient ssh = Client as SSHSCPClient;
				if (ssh != null)
				{
					ssh.SetModTime(path, time);
					return;
				}
				FTPClient ftp = Client as FTPClient;
				if (ftp == null)
					throw new NotSupportedException("Setting the modified time over " + Protocol);
				string stamp = time.ToUniversalTime().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				ftp.ValidateReply(ftp.SendCommand("MFMT " + stamp + " " + path), "213");
			}
		}

		/// <summary>Changes the permissions (octal, e.g. "644") of the file (SFTP only).</summary>
		public void ChangeMode(string path, string octalPermissions)
		{
			lock (sync) connection.ChangeMode(octalPermissions, path);
		}

		public void CreateDirectory(string path)
		{
			lock (sync) Client.MkDir(path);
		}

		public void DeleteFile(string path)
		{
			lock (sync) Client.Delete(path);
		}

		public void DeleteDirectory(string path)
		{
			lock (sync) Client.RmDir(path);
		}

		public void RenameFile(string from, string to)
		{
			lock (sync) Client.Rename(from, to);
		}

		/// <summary>Stops the transfer under way (the transfer then fails).</summary>
		public void CancelTransfer()
		{
			Client.CancelTransfer();
		}

		/// <summary>Starts downloading the file into the stream.</summary>
		public IAsyncResult BeginDownloadStream(Stream destination, string path, AsyncCallback callback, object state)
		{
			return Run(() => Client.Get(destination, path), callback, state);
		}

		/// <summary>Waits for the download to end; throws its error.</summary>
		public void EndDownloadStream(IAsyncResult asyncResult)
		{
			((Task)asyncResult).GetAwaiter().GetResult();
		}

		/// <summary>Starts uploading the stream to the file, replacing it or appending to it.</summary>
		public IAsyncResult BeginUploadStream(Stream source, string path, bool append, AsyncCallback callback, object state)
		{
			return Run(() =>
			{
				if (!append)
				{
					Client.Put(source, path);
					return;
				}
				SSHSCPClient ssh = Client as SSHSCPClient;
				FTPClient ftp = Client as FTPClient;
				if (ssh != null)
					ssh.Put(source, path, true);
				else if (ftp != null)
					ftp.Append(source, path);
				else
					throw new NotSupportedException("Appending over " + Protocol);
			}, callback, state);
		}

		/// <summary>Waits for the upload to end; throws its error.</summary>
		public void EndUploadStream(IAsyncResult asyncResult)
		{
			((Task)asyncResult).GetAwaiter().GetResult();
		}

		/// <summary>Runs the transfer on the thread pool, holding the connection meanwhile.</summary>
		private IAsyncResult Run(Action transfer, AsyncCallback callback, object state)
		{
			Task task = Task.Factory.StartNew(s =>
			{
				lock (sync)
					transfer();
			}, state, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
			if (callback != null)
				task.ContinueWith(t => callback(t), TaskScheduler.Default);
			return task;
		}

		/// <summary>Disconnects.</summary>
		public void Dispose()
		{
			Disconnect(false);
		}

		/// <summary>The server's URL with the user name (no password).</summary>
		public override string ToString()
		{
			return connection.GetURL(false, true, false);
		}
	}
}
