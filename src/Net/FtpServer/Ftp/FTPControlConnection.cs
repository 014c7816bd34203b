using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// The control connection of an FTP session: reads command lines and writes replies, in
	/// clear or over TLS once <see cref="StartTLS"/> has run.
	/// </summary>
	internal class FTPControlConnection
	{
		private static readonly Logger log = Logger.GetLogger("FTPControlConnection");

		/// <summary>
		/// Longest command line accepted before log-in.
		/// </summary>
		private const int MAX_LINE = 8192;

		/// <summary>
		/// Longest command line accepted from a logged-in user: a cluster message (SITE DC64)
		/// carries a whole configuration.
		/// </summary>
		private const int MAX_LOGGED_IN_LINE = 64 * 1024 * 1024;

		private int maxLine = MAX_LINE;

		private Socket socket;

		private Stream stream;

		private SslStream sslStream;

		private Encoding encoding = new UTF8Encoding(false);

		private IPEndPoint localEndPoint;

		private IPEndPoint remoteEndPoint;

		internal FTPControlConnection(Socket socket)
		{
			this.socket = socket;
			localEndPoint = (IPEndPoint)socket.LocalEndPoint;
			remoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
			stream = new NetworkStream(socket, false);
		}

		internal IPEndPoint LocalEndPoint
		{
			get { return localEndPoint; }
		}

		internal IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		/// <summary>
		/// True once TLS protects the control connection.
		/// </summary>
		internal bool IsSecure()
		{
			return sslStream != null && sslStream.IsAuthenticated;
		}

		/// <summary>
		/// The TLS protocol in use, or None.
		/// </summary>
		internal SslProtocols SslProtocol
		{
			get { return IsSecure() ? sslStream.SslProtocol : SslProtocols.None; }
		}

		/// <summary>
		/// Runs the server side of a TLS handshake on the connection; afterwards all traffic is
		/// encrypted.
		/// </summary>
		internal void StartTLS(X509Certificate2 certificate, SslProtocols protocols, int timeoutMillis)
		{
			SslStream ssl = new SslStream(stream, false);
			int oldTimeout = socket.ReceiveTimeout;
			socket.ReceiveTimeout = timeoutMillis;
			try
			{
				ssl.AuthenticateAsServer(certificate, false, protocols, false);
			}
			finally
			{
				socket.ReceiveTimeout = oldTimeout;
			}
			sslStream = ssl;
			stream = ssl;
			log.Debug("TLS established with {0} ({1}, {2})", remoteEndPoint, ssl.SslProtocol, ssl.NegotiatedCipherSuite);
		}

		/// <summary>
		/// Lets the logged-in user send the longer command lines.
		/// </summary>
		internal void LoggedIn()
		{
			maxLine = MAX_LOGGED_IN_LINE;
		}

		/// <summary>
		/// Reads one command line (without its CR LF), or returns null when the client has
		/// closed the connection.
		/// </summary>
		internal string ReadLine()
		{
			MemoryStream line = new MemoryStream();
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0)
					return line.Length > 0 ? Decode(line) : null;
				if (b == '\n')
					return Decode(line);
				if (line.Length >= maxLine)
					throw new IOException("Command line longer than " + maxLine + " bytes");
				line.WriteByte((byte)b);
			}
		}

		private string Decode(MemoryStream line)
		{
			string s = encoding.GetString(line.GetBuffer(), 0, (int)line.Length);
			return s.TrimEnd('\r');
		}

		/// <summary>
		/// Writes a reply; a reply of several lines is written in the multi-line form of
		/// RFC 959 ("code-" on each line but the last).
		/// </summary>
		internal void WriteReply(int code, string[] lines)
		{
			StringBuilder reply = new StringBuilder();
			for (int i = 0; i < lines.Length; i++)
			{
				reply.Append(code).Append(i < lines.Length - 1 ? '-' : ' ').Append(lines[i]).Append("\r\n");
			}
			byte[] data = encoding.GetBytes(reply.ToString());
			lock (this)
			{
				stream.Write(data, 0, data.Length);
				stream.Flush();
			}
		}

		/// <summary>
		/// Closes the TLS layer, if any, and the socket.
		/// </summary>
		internal void Close()
		{
			try
			{
				stream.Dispose();
			}
			catch (Exception e)
			{
				log.Debug("Error closing control stream: {0}", e.Message);
			}
			try
			{
				socket.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
