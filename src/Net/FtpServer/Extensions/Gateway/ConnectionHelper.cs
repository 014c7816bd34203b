using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// Makes connections to outside servers from their XML or from URIs such as
	/// "sftp://user:password@host:2222/dir".
	/// </summary>
	public static class ConnectionHelper
	{
		/// <summary>A connection with the settings of the connection XML (defaults if empty).</summary>
		public static SecureFTPConnection CreateConnection(string xml)
		{
			SecureFTPConnection conn = new SecureFTPConnection();
			if (!string.IsNullOrWhiteSpace(xml))
				conn.ReadXml(xml);
			return conn;
		}

		/// <summary>
		/// An editable view of the connection XML's settings; every change hands the new XML to
		/// the update action.
		/// </summary>
		public static Dynamo UpdateAction(string xml, Action<string> update)
		{
			SecureFTPConnection conn = CreateConnection(xml);
			Dynamo dynamo = CommandLineHelper.ToDynamo(conn);
			dynamo.PropertyChanged += (sender, e) => update(conn.GetXml());
			return dynamo;
		}

		/// <summary>
		/// Sets the connection from the URI: protocol (ftp, ftps, ftpsi, sftp, scp), server,
		/// port, directory and, if includeCredentials is set, the user name and password.
		/// </summary>
		/// <exception cref="ArgumentException">if the URI or its protocol is not valid</exception>
		public static void ParseUri(SecureFTPConnection conn, string uri, bool includeCredentials)
		{
			Uri u;
			if (!Uri.TryCreate(uri.Trim(), UriKind.Absolute, out u))
				throw new ArgumentException("Not a URI: " + uri);
			conn.Protocol = GetProtocol(u.Scheme);
			conn.ServerAddress = u.Host;
			if (!u.IsDefaultPort && u.Port > 0)
				conn.ServerPort = u.Port;
			if (includeCredentials && u.UserInfo.Length > 0)
			{
				string[] parts = u.UserInfo.Split(new char[] { ':' }, 2);
				conn.UserName = Uri.UnescapeDataString(parts[0]);
				if (parts.Length > 1)
					conn.Password = Uri.UnescapeDataString(parts[1]);
			}
			string dir = Uri.UnescapeDataString(u.AbsolutePath);
			if (dir.Length > 1)
				conn.ServerDirectory = dir;
		}

		/// <summary>The name a connection is listed under: its URL without user or directory.</summary>
		public static string GetConnectionName(SecureFTPConnection conn)
		{
			return conn.GetURL(false, false, false);
		}

		private static FileTransferProtocol GetProtocol(string scheme)
		{
			switch (scheme.ToLowerInvariant())
			{
				case "ftp":
					return FileTransferProtocol.FTP;
				case "ftps":
					return FileTransferProtocol.FTPSExplicit;
				case "ftpsi":
					return FileTransferProtocol.FTPSImplicit;
				case "sftp":
					return FileTransferProtocol.SFTP;
				case "scp":
					return FileTransferProtocol.SCP;
				default:
					throw new ArgumentException("Unsupported protocol: " + scheme);
			}
		}
	}
}
