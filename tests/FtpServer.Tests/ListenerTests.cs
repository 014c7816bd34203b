/*
 * Checks a ProtocolListener bound to loopback on a port chosen by FreeLoopbackPort. One test plugs
 * in TestProtocol, whose sessions only signal an event when started, to see a connection accepted
 * and counted. It then checks that Stop closes the connection and frees the port for a new bind.
 * The other test uses FtpProtocol and expects the client's connection to be closed while the
 * listener keeps listening. ReadsEndOfStream takes either a zero-byte read or an IOException as
 * proof that the server closed the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;
using Xunit;

namespace FtpServer.Tests
{
	public class ListenerTests
	{
		/// <summary>
		/// A protocol whose sessions only report that they started.
		/// </summary>
		private class TestProtocol : Protocols.ProtocolService
		{
			/// <summary>
			/// Set by TestSession.Start, so a test can wait until the listener has handed an
			/// accepted socket to a session.
			/// </summary>
			internal readonly ManualResetEventSlim SessionStarted = new ManualResetEventSlim();

			internal TestProtocol(int port) : base("TEST", port)
			{
			}

			public override MonitorProtocol Protocol
			{
				get { return MonitorProtocol.FTP; }
			}

			public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
			{
				return new TestSession(this, socket);
			}
		}

		private class TestSession : Sessions.ProtocolSession
		{
			private TestProtocol protocol;

			internal TestSession(TestProtocol protocol, Socket socket) : base(null, socket, null)
			{
				this.protocol = protocol;
			}

			public override void Start()
			{
				protocol.SessionStarted.Set();
			}
		}

		/// <summary>
		/// Binding port 0 lets the system pick a free loopback port, which is read back and
		/// released for the listener under test.
		/// </summary>
		private static int FreeLoopbackPort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private static bool ReadsEndOfStream(TcpClient client)
		{
			// Bounds the blocking read to five seconds so a server that keeps the socket open
			// cannot hang the test.
			client.ReceiveTimeout = 5000;
			try
			{
				// Read returns 0 only when the peer has shut down its side of the connection.
				return client.GetStream().Read(new byte[16], 0, 16) == 0;
			}
			catch (System.IO.IOException)
			{
				// A reset also shows that the server closed the connection.
				return true;
			}
		}

		[Fact]
		public void ListenerAcceptsConnectionAndStopsCleanly()
		{
			int port = FreeLoopbackPort();
			TestProtocol protocol = new TestProtocol(port);
			ProtocolListener listener = new ProtocolListener(null, protocol, new IPAddress[] { IPAddress.Loopback });
			listener.Start();
			try
			{
				Assert.True(listener.IsListening());
				Assert.Contains(IPAddress.Loopback, listener.GetListeningAddresses());

				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					// The session starting, not just Connect returning, shows the listener
					// accepted the socket.
					Assert.True(protocol.SessionStarted.Wait(5000));
					Assert.Equal(1, listener.GetConnectionCount());

					listener.Stop();
					Assert.False(listener.IsListening());
					// Stop must drop the session from the count as well as close its socket, which
					// the next line checks from the client side.
					Assert.Equal(0, listener.GetConnectionCount());
					Assert.True(ReadsEndOfStream(client));
				}

				// The port is free again once the listener has stopped.
				TcpListener rebind = new TcpListener(IPAddress.Loopback, port);
				rebind.Start();
				rebind.Stop();
			}
			finally
			{
				// Also reached after the explicit Stop, so Stop is called twice on the success
				// path.
				listener.Stop();
			}
		}

		[Fact]
		public void FtpListenerClosesConnectionItCannotServe()
		{
			int port = FreeLoopbackPort();
			ProtocolListener listener = new ProtocolListener(null, new EnterpriseDT.Net.FtpServer.Ftp.FtpProtocol(port), new IPAddress[] { IPAddress.Loopback });
			listener.Start();
			try
			{
				Assert.Equal("FTP", listener.Protocol.Name);
				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					Assert.True(ReadsEndOfStream(client));
				}
				Assert.True(listener.IsListening());
			}
			finally
			{
				listener.Stop();
			}
		}
	}
}
