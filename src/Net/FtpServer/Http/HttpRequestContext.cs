using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The client connection a response is written to: a socket stream, or a TLS stream over
	/// it. Header and body writes go out in the order they are made.
	/// </summary>
	internal class HttpRequestContext
	{
		private static readonly Logger log = Logger.GetLogger("HttpRequestContext");

		private readonly Stream stream;
		private readonly bool secure;
		private readonly IPEndPoint remoteEndPoint;
		private readonly object writeLock = new object();
		private bool dataSocketConnected = true;
		private bool closed;
		private SocketError lastError = System.Net.Sockets.SocketError.Success;

		/// <summary>
		/// Creates the context of a connection.
		/// </summary>
		/// <param name="stream">stream to the client</param>
		/// <param name="secure">true if the stream is TLS</param>
		/// <param name="remoteEndPoint">the client's address</param>
		internal HttpRequestContext(Stream stream, bool secure, IPEndPoint remoteEndPoint)
		{
			this.stream = stream;
			this.secure = secure;
			this.remoteEndPoint = remoteEndPoint;
		}

		/// <summary>
		/// True for an HTTPS connection.
		/// </summary>
		internal bool IsSecure
		{
			get { return secure; }
		}

		/// <summary>
		/// The client's address.
		/// </summary>
		internal IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		/// <summary>
		/// False once writes to the client are to be dropped.
		/// </summary>
		internal bool DataSocketConnected
		{
			get { return dataSocketConnected && !closed; }
			set { dataSocketConnected = value; }
		}

		/// <summary>
		/// True once the connection has been closed or has failed.
		/// </summary>
		internal bool IsClosed
		{
			get { return closed; }
		}

		/// <summary>
		/// The error that ended the connection, or Success.
		/// </summary>
		internal SocketError LastError
		{
			get { return lastError; }
		}

		/// <summary>
		/// Writes bytes to the client.
		/// </summary>
		internal void SendData(byte[] buffer, int offset, int count)
		{
			lock (writeLock)
			{
				if (closed)
					throw new IOException("HTTP connection is closed");
				try
				{
					stream.Write(buffer, offset, count);
				}
				catch (IOException e)
				{
					log.Debug("Write to {0} failed: {1}", remoteEndPoint, e.Message);
					SocketError(System.Net.Sockets.SocketError.ConnectionReset);
					throw;
				}
			}
		}

		/// <summary>
		/// Writes text (ASCII: chunk sizes and line ends) to the client.
		/// </summary>
		internal void SendData(string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			SendData(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Writes the response headers. The write completes before any body write starts, so
		/// headers and body stay in order.
		/// </summary>
		internal void BeginSendData(byte[] buffer)
		{
			SendData(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Ends the connection: Success after a response that closes it, another value after a
		/// failure.
		/// </summary>
		internal void SocketError(SocketError error)
		{
			lock (writeLock)
			{
				if (closed)
					return;
				closed = true;
				lastError = error;
			}
			log.Debug("Closing connection to {0} ({1})", remoteEndPoint, error);
			try
			{
				stream.Flush();
			}
			catch (Exception)
			{
			}
			try
			{
				stream.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
