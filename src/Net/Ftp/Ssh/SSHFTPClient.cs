namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Util.Debug;
	using Renci.SshNet;
	using Renci.SshNet.Common;
	using Renci.SshNet.Sftp;

	/// <summary>
	/// SFTP client. It shares the SSH session settings (authentication, algorithms, known hosts,
	/// proxies) of the SCP client and adds the SFTP operations and settings.
	/// </summary>
	public class SSHFTPClient : SSHSCPClient
	{
		private static readonly Logger log = Logger.GetLogger("SSHFTPClient");

		private string umask = "0022";
		private Encoding filenameEncoding;
		private LineTerminatorType serverLineTerminator = LineTerminatorType.Automatic;
		private int maxQueuedReadRequests = 16;
		private bool parallelTransferMode = true;
		private SftpClient sftp;

		public SSHFTPClient()
		{
			logTag = new LogTag("SSHFTPClient");
		}

		/// <summary>
		/// Octal umask applied to the permissions of created files, e.g. "0022".
		/// </summary>
		public string UMask
		{
			get { return umask; }
			set
			{
				Convert.ToInt32(value, 8);
				umask = value;
			}
		}

		/// <summary>
		/// Octal permissions of new files: 0666 without the bits of UMask.
		/// </summary>
		public string DefaultPermissions
		{
			get { return "0" + Convert.ToString(0x1B6 & ~Convert.ToInt32(umask, 8), 8); }
		}

		/// <summary>
		/// Encoding of file names (null means UTF-8).
		/// </summary>
		public Encoding FilenameEncoding
		{
			get { return filenameEncoding; }
			set { filenameEncoding = value; }
		}

		public LineTerminatorType ServerLineTerminator
		{
			get { return serverLineTerminator; }
			set { serverLineTerminator = value; }
		}

		public int MaxQueuedReadRequests
		{
			get { return maxQueuedReadRequests; }
			set { maxQueuedReadRequests = value; }
		}

		public bool ParallelTransferMode
		{
			get { return parallelTransferMode; }
			set { parallelTransferMode = value; }
		}

		/// <summary>
		/// Opens the SSH session as the SCP client does, then an SFTP session over a second
		/// connection to the same server.
		/// </summary>
		public override void Connect()
		{
			base.Connect();
			StandardSocket sftpSocket = new StandardSocket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp, logTag);
			try
			{
				ConnectSocket(sftpSocket, remoteHost, controlPort, CreateProxyInfo(socks, _proxySettings));
				sftp = sshClient.OpenSFTPChannel(sftpSocket.Socket);
			}
			catch (SSHException e)
			{
				QuitImmediately();
				throw new SFTPException(e.Message);
			}
			cwd = sftp.WorkingDirectory;
		}

		/// <summary>
		/// Sets the permissions of a remote file.
		/// </summary>
		public void ChMod(int permissions, string path)
		{
			CheckConnection(true);
			Call(() => sftp.ChangePermissions(Remote(path), short.Parse(Convert.ToString(permissions & 0x1FF, 8))));
		}

		public void ChangeOwner(int ownerID, string path)
		{
			CheckConnection(true);
			SftpFileAttributes attributes = Call(() => sftp.GetAttributes(Remote(path)));
			attributes.UserId = ownerID;
			Call(() => sftp.SetAttributes(Remote(path), attributes));
		}

		public void ChangeGroup(int groupID, string path)
		{
			CheckConnection(true);
			SftpFileAttributes attributes = Call(() => sftp.GetAttributes(Remote(path)));
			attributes.GroupId = groupID;
			Call(() => sftp.SetAttributes(Remote(path), attributes));
		}

		public void CreateSymbolicLink(string linkPath, string targetPath)
		{
			CheckConnection(true);
			Call(() => sftp.SymbolicLink(Remote(targetPath), Remote(linkPath)));
		}

		/// <summary>
		/// Sends an admin command through the SFTP site-command extension and returns its reply.
		/// SSH.NET, which carries SFTP here, sends no extension requests.
		/// </summary>
		public string Site(string command)
		{
			CheckConnection(true);
			throw new NotSupportedException("SFTP site commands are not supported by this client; use FTP or FTPS");
		}

		/// <summary>
		/// Exchanges software identities with the server through the SFTP extension, which
		/// SSH.NET can't send.
		/// </summary>
		public SoftwareIdentity GetServerIdentity(SoftwareIdentity clientIdentity)
		{
			CheckConnection(true);
			throw new NotSupportedException("The SFTP identity extension is not supported by this client");
		}

		public override string Pwd()
		{
			CheckConnection(true);
			return cwd;
		}

		/// <summary>
		/// The path on the server: a relative path is taken from the working directory.
		/// </summary>
		private string Remote(string path)
		{
			if (string.IsNullOrEmpty(path))
				return cwd;
			return path.StartsWith("/") ? path : cwd.TrimEnd('/') + "/" + path;
		}

		public override void ChDir(string dir)
		{
			CheckConnection(true);
			Call(() => sftp.ChangeDirectory(Remote(dir)));
			cwd = sftp.WorkingDirectory;
		}

		public override void CdUp()
		{
			ChDir("..");
		}

		public override string[] Dir(string dirname)
		{
			return DirDetails(dirname).Select(f => f.Name).ToArray();
		}

		public override FTPFile[] DirDetails(string dirname)
		{
			CheckConnection(true);
			return Call(() => sftp.ListDirectory(Remote(dirname)))
				.Where(f => f.Name != "." && f.Name != "..")
				.Select(f => new FTPFile(null, f.Name, f.Length, f.IsDirectory, f.LastWriteTime)
				{
					Path = f.FullName,
					IsLink = f.IsSymbolicLink,
					Owner = f.UserId.ToString(),
					Group = f.GroupId.ToString(),
					Permissions = Permissions(f.OwnerCanRead, f.OwnerCanWrite, f.OwnerCanExecute, f.GroupCanRead,
						f.GroupCanWrite, f.GroupCanExecute, f.OthersCanRead, f.OthersCanWrite, f.OthersCanExecute)
				}).ToArray();
		}

		/// <summary>
		/// The permission flags as a string such as "rwxr-xr-x".
		/// </summary>
		private static string Permissions(params bool[] flags)
		{
			return new string(flags.Select((set, i) => set ? "rwx"[i % 3] : '-').ToArray());
		}

		public override void MkDir(string dir)
		{
			CheckConnection(true);
			Call(() => sftp.CreateDirectory(Remote(dir)));
		}

		public override void RmDir(string path)
		{
			CheckConnection(true);
			Call(() => sftp.DeleteDirectory(Remote(path)));
		}

		public override void Delete(string path)
		{
			CheckConnection(true);
			Call(() => sftp.DeleteFile(Remote(path)));
		}

		public override void Rename(string from, string to)
		{
			CheckConnection(true);
			Call(() => sftp.RenameFile(Remote(from), Remote(to)));
		}

		public override bool Exists(string path)
		{
			CheckConnection(true);
			return Call(() => sftp.Exists(Remote(path)));
		}

		public override long Size(string path)
		{
			CheckConnection(true);
			return Call(() => sftp.GetAttributes(Remote(path))).Size;
		}

		public override DateTime ModTime(string path)
		{
			CheckConnection(true);
			return Call(() => sftp.GetLastWriteTime(Remote(path)));
		}

		public override void SetModTime(string path, DateTime modTime)
		{
			CheckConnection(true);
			Call(() => sftp.SetLastWriteTime(Remote(path), modTime));
		}

		internal override void Get(Stream local, string localFile, string remote)
		{
			CheckConnection(true);
			lastFileTransferred = remote;
			OnCommandSent(new FTPMessageEventArgs("RETR " + remote));
			bool failed = true;
			try
			{
				Call(() =>
				{
					using (Stream input = sftp.OpenRead(Remote(remote)))
						Copy(input, local, localFile, remote, TransferDirection.DOWNLOAD);
				});
				failed = false;
			}
			finally
			{
				if (closeStreamsAfterTransfer || localFile != null)
					local.Close();
				if (failed && deleteOnFailure && localFile != null)
					File.Delete(localFile);
			}
			OnReplyReceived(new FTPMessageEventArgs("OK"));
		}

		public override long Put(Stream input, string remote)
		{
			return Upload(input, null, remote, false);
		}

		public override void Put(string local, string remote)
		{
			Put(local, remote, false);
		}

		public override long Put(Stream input, string remote, bool append)
		{
			return Upload(input, null, remote, append);
		}

		public override void Put(string local, string remote, bool append)
		{
			Upload(new FileStream(local, FileMode.Open, FileAccess.Read), local, remote, append);
		}

		private long Upload(Stream input, string localFile, string remote, bool append)
		{
			CheckConnection(true);
			lastFileTransferred = remote;
			OnCommandSent(new FTPMessageEventArgs((append ? "APPE " : "STOR ") + remote));
			try
			{
				Call(() =>
				{
					using (Stream output = sftp.Open(Remote(remote), append ? FileMode.Append : FileMode.Create, FileAccess.Write))
						Copy(input, output, localFile, remote, TransferDirection.UPLOAD);
				});
			}
			finally
			{
				if (closeStreamsAfterTransfer || localFile != null)
					input.Close();
			}
			OnReplyReceived(new FTPMessageEventArgs("OK"));
			return lastBytesTransferred;
		}

		/// <summary>
		/// Runs an SFTP request, turning SSH.NET's errors into SFTPExceptions (with the SFTP status
		/// code the server answered), as the FTP client turns error replies into FTPExceptions.
		/// </summary>
		private T Call<T>(Func<T> request)
		{
			try
			{
				return request();
			}
			catch (SshException e)
			{
				SftpException status = e as SftpException;
				throw new SFTPException(e.Message, status != null ? (int)status.StatusCode : -1);
			}
		}

		private void Call(Action request)
		{
			Call(() => { request(); return 0; });
		}

		/// <summary>
		/// Copies a transfer in chunks of TransferBufferSize, raising the transfer events, keeping
		/// to the bandwidth limit and stopping when the transfer is cancelled.
		/// </summary>
		private void Copy(Stream from, Stream to, string localFile, string remote, TransferDirection direction)
		{
			Stream localStream = direction == TransferDirection.DOWNLOAD ? to : from;
			OnTransferStartedEx(localFile != null ? new TransferEventArgs(localFile, remote, direction, transferType) :
				new TransferEventArgs(localStream, remote, direction, transferType));
			cancelTransfer = false;
			if (throttler != null)
				throttler.Reset();
			lastBytesTransferred = 0;
			long bytesSinceLastNotification = 0;
			byte[] buf = new byte[transferBufferSize];
			int n;
			while ((n = from.Read(buf, 0, buf.Length)) > 0)
			{
				if (cancelTransfer)
				{
					log.Info("Transfer has been cancelled by client request");
					OnTransferCancelled(new TransferEventArgs(localStream, remote, direction, transferType));
					throw new FTPTransferCancelledException("Transfer cancelled.", lastBytesTransferred);
				}
				to.Write(buf, 0, n);
				lastBytesTransferred += n;
				bytesSinceLastNotification += n;
				if (throttler != null)
					throttler.ThrottleTransfer(lastBytesTransferred);
				if (bytesSinceLastNotification > monitorInterval)
				{
					bytesSinceLastNotification = 0;
					OnBytesTransferred(new BytesTransferredEventArgs(remote, lastBytesTransferred, 0));
				}
			}
			OnTransferCompleteEx(localFile != null ? new TransferEventArgs(localFile, remote, direction, transferType) :
				new TransferEventArgs(localStream, remote, direction, transferType));
		}
	}
}
