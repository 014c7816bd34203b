namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.IO;
	using System.Text;
	using EnterpriseDT.Util.Debug;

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
		/// Sets the permissions of a remote file.
		/// </summary>
		public void ChMod(int permissions, string path)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public void ChangeOwner(int ownerID, string path)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public void ChangeGroup(int groupID, string path)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public void CreateSymbolicLink(string linkPath, string targetPath)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		/// <summary>
		/// Sends an admin command through the SFTP site-command extension and returns its reply.
		/// </summary>
		public string Site(string command)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		/// <summary>
		/// Exchanges software identities with the server through the SFTP extension.
		/// </summary>
		public SoftwareIdentity GetServerIdentity(SoftwareIdentity clientIdentity)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override string Pwd()
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override void ChDir(string dir)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override string[] Dir(string dirname)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override FTPFile[] DirDetails(string dirname)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		internal override void Get(Stream local, string localFile, string remote)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override long Put(Stream input, string remote, bool append)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}

		public override void Put(string local, string remote, bool append)
		{
			CheckConnection(true);
			throw new NotImplementedException("issue 4");
		}
	}
}
