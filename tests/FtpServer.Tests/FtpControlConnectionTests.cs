using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using EnterpriseDT.Net.FtpServer.Ftp;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The FTP control connection over a loopback socket pair: command lines, multi-line
	/// replies and the TLS upgrade of AUTH TLS.
	/// </summary>
	public class FtpControlConnectionTests
	{
		private static void Connect(out Socket server, out TcpClient client)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			client = new TcpClient();
			client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			server = listener.AcceptSocket();
			listener.Stop();
		}

		/// <summary>
		/// A self-signed certificate, stored and read back as PKCS#12 like a site's certificate.
		/// </summary>
		private static X509Certificate2 CreateCertificate()
		{
			using (RSA rsa = RSA.Create(2048))
			{
				CertificateRequest request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
				{
					return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pkcs12, "pw"), "pw");
				}
			}
		}

		[Fact]
		public void ReadsLinesAndWritesMultiLineReplies()
		{
			Socket server;
			TcpClient client;
			Connect(out server, out client);
			using (client)
			{
				FTPControlConnection connection = new FTPControlConnection(server);
				NetworkStream clientStream = client.GetStream();
				byte[] commands = Encoding.ASCII.GetBytes("USER bob\r\nNOOP\n");
				clientStream.Write(commands, 0, commands.Length);
				Assert.Equal("USER bob", connection.ReadLine());
				Assert.Equal("NOOP", connection.ReadLine());

				connection.WriteReply(214, new[] { "first", "last" });
				StreamReader reader = new StreamReader(clientStream, Encoding.ASCII);
				Assert.Equal("214-first", reader.ReadLine());
				Assert.Equal("214 last", reader.ReadLine());

				client.Client.Shutdown(SocketShutdown.Send);
				Assert.Null(connection.ReadLine());
				connection.Close();
			}
		}

		[Fact]
		public void StartTLSSecuresTheConnection()
		{
			Socket server;
			TcpClient client;
			Connect(out server, out client);
			using (client)
			using (X509Certificate2 certificate = CreateCertificate())
			{
				FTPControlConnection connection = new FTPControlConnection(server);
				Assert.False(connection.IsSecure());

				SslStream clientTls = new SslStream(client.GetStream(), false, (sender, cert, chain, errors) => true);
				Task handshake = clientTls.AuthenticateAsClientAsync("localhost");
				connection.StartTLS(certificate, SslProtocols.None, 10000);
				handshake.Wait(10000);

				Assert.True(connection.IsSecure());
				byte[] command = Encoding.ASCII.GetBytes("PBSZ 0\r\n");
				clientTls.Write(command, 0, command.Length);
				Assert.Equal("PBSZ 0", connection.ReadLine());
				connection.WriteReply(200, new[] { "PBSZ 0 command successful" });
				StreamReader reader = new StreamReader(clientTls, Encoding.ASCII);
				Assert.Equal("200 PBSZ 0 command successful", reader.ReadLine());
				connection.Close();
			}
		}
	}
}
