/*
 * Runs one scripted SFTP session against an S3-backed folder and an Azure-backed folder of the
 * server, checks both the client's output and the backing store, and downloads a file from each
 * store over HTTP. The nested Server fixture is created once for the class. Its static Configure
 * runs inside the base constructor, before the server process starts: it starts a moto_server
 * process and an AzureFiles.FileService on free ports, adds a file-system plug-in folder and a
 * file-server web app for each store, and creates the bucket. Every test instance gets its own
 * OpenSsh working folder holding the same 300000-byte upload file. The tests share one bucket and
 * one share folder, so the HTTP test keeps its files under "web/", which the SFTP checks leave
 * out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// S3 and Azure folders of `run`, over SFTP (Debian's OpenSSH client) and HTTP: "/S3" on
	/// bucket "bkt" of moto's S3 server, "/Azure" on share "share" of the stand-in Azure Files
	/// service (stubs/AzureFiles), each also served by a file-server web app (/s3, /az).
	/// </summary>
	public class CloudFolderTests : IClassFixture<CloudFolderTests.Server>
	{
		private readonly Server server;
		private readonly OpenSsh ssh;
		private readonly string dir;
		/// <summary>
		/// Filled from Random(1) in the constructor, so every test uploads and expects the same
		/// bytes.
		/// </summary>
		private readonly byte[] data = new byte[300000];

		public CloudFolderTests(Server server)
		{
			this.server = server;
			ssh = new OpenSsh(server.SshPort);
			dir = ssh.Dir;
			new Random(1).NextBytes(data);
			// The sftp commands use relative local names (up.bin, down.bin), and the tests read
			// down.bin back from ssh.Dir, so those names are taken to resolve in this folder.
			File.WriteAllBytes(Path.Combine(dir, "up.bin"), data);
		}

		/// <summary>
		/// {0} is the folder root. After this script only made/moved.bin should be left: up.bin is
		/// renamed into made, gone is created and removed again, and old.txt (seeded by each test)
		/// is deleted. The leading "-" on the last get makes OpenSSH's batch mode go on past its
		/// failure, so the exit code stays 0 while the output still carries the not-found message.
		/// </summary>
		private const string Commands = "ls {0}\nput up.bin {0}/up.bin\nget {0}/up.bin down.bin\nmkdir {0}/made\nmkdir {0}/gone\nrmdir {0}/gone\n" +
			"rename {0}/up.bin {0}/made/moved.bin\nrm {0}/old.txt\nls {0}/made\n-get {0}/missing.txt\n";

		[Fact]
		public void S3FolderOverSftp()
		{
			// Seeded straight into the bucket, so both the ls and the rm in the script have
			// something to find.
			server.S3Put("old.txt", Encoding.ASCII.GetBytes("old"));
			string output;
			int code = ssh.Sftp("alice", FtpTestServer.Password, string.Format(Commands, "/S3"), out output);

			// The sftp transcript is the assertion message, so a failing command shows up in the
			// test result.
			Assert.True(code == 0, output);
			Assert.Contains("old.txt", output);
			Assert.Contains("moved.bin", output);
			Assert.Contains("\"/S3/missing.txt\" not found", output);
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "down.bin")));
			// Mkdir on S3 is expected to leave a "made/" key, and the rename to leave only the
			// moved object. Keys come back in order, so "made/" sorts before "made/moved.bin".
			Assert.Equal(new[] { "made/", "made/moved.bin" }, server.S3Keys());
			Assert.Equal(data, server.S3Get("made/moved.bin"));
		}

		[Fact]
		public void AzureFolderOverSftp()
		{
			// The share is a plain local folder that the file service serves, so the test seeds
			// and checks files directly on disk.
			string share = server.Share;
			File.WriteAllText(Path.Combine(share, "old.txt"), "old");
			string output;
			int code = ssh.Sftp("alice", FtpTestServer.Password, string.Format(Commands, "/Azure"), out output);

			Assert.True(code == 0, output);
			Assert.Contains("old.txt", output);
			Assert.Contains("moved.bin", output);
			Assert.Contains("\"/Azure/missing.txt\" not found", output);
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "down.bin")));
			// "web" is excluded because the HTTP test may already have created it in the same
			// share folder.
			Assert.Equal(new[] { "made" }, Directory.GetFileSystemEntries(share).Select(Path.GetFileName).Where(n => n != "web"));
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(share, "made", "moved.bin")));
		}

		[Fact]
		public void S3AndAzureFilesDownloadOverHttp()
		{
			// Both files go under web/, which S3Keys and the Azure listing check skip, so test
			// order does not matter.
			server.S3Put("web/s3.bin", data);
			Directory.CreateDirectory(Path.Combine(server.Share, "web"));
			File.WriteAllBytes(Path.Combine(server.Share, "web", "az.bin"), data);
			using (HttpClient client = new HttpClient())
			{
				// The site has HTTPBasicAuth on, so the credentials are sent pre-emptively as a
				// Basic header.
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + FtpTestServer.Password)));
				Assert.Equal(data, client.GetByteArrayAsync("http://127.0.0.1:" + server.HttpPort + "/s3/web/s3.bin").Result);
				Assert.Equal(data, client.GetByteArrayAsync("http://127.0.0.1:" + server.HttpPort + "/az/web/az.bin").Result);
			}
		}

		/// <summary>
		/// The test server with SFTP and HTTP (Basic log-in) on the default site, moto's S3 server
		/// with the bucket "bkt", the stand-in Azure Files service, and the S3 and Azure folders
		/// on them.
		/// </summary>
		public class Server : FtpTestServer, IDisposable
		{
			/// <summary>
			/// Static because Configure is a static callback run from the base constructor, and the
			/// instance members read what it set up later.
			/// </summary>
			private static readonly string cloudDir = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));
			private static Process moto;
			private static AzureFiles.FileService azure;
			private static int s3Port, sshPort;

			internal int SshPort { get { return sshPort; } }
			internal int HttpPort { get; private set; }

			/// <summary>The stand-in's folder of the share.</summary>
			internal string Share { get { return Path.Combine(cloudDir, "share"); } }

			/// <summary>
			/// The base constructor waits only for the FTP and implicit FTPS ports, so this one
			/// also waits for the SFTP and HTTP ports it enabled.
			/// </summary>
			public Server() : base(true, Configure)
			{
				HttpPort = HttpServerTests.Server.ReadHttpPort(ConfigPath, SystemGuids.DefaultSite);
				WaitForPort(sshPort);
				WaitForPort(HttpPort);
			}

			private static void Configure(ConfigDataSet ds)
			{
				s3Port = FreePort();
				// Both output streams are redirected and drained by empty handlers, so moto_server
				// never blocks on a full pipe.
				moto = Process.Start(new ProcessStartInfo("moto_server", "-H 127.0.0.1 -p " + s3Port) { RedirectStandardError = true, RedirectStandardOutput = true });
				moto.ErrorDataReceived += (s, e) => { };
				moto.OutputDataReceived += (s, e) => { };
				moto.BeginErrorReadLine();
				moto.BeginOutputReadLine();
				int azurePort = FreePort();
				// The file service is rooted at cloudDir, and the share "share" is its subfolder,
				// which must exist first.
				Directory.CreateDirectory(Path.Combine(cloudDir, "share"));
				azure = new AzureFiles.FileService(azurePort, cloudDir);

				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				site.SFTPEnabled = site.HTTPEnabled = site.HTTPBasicAuth = true;
				// The base constructor already set PortSFTP to a free port; SFTP is only switched
				// on here.
				sshPort = site.PortSFTP;
				Guid alice = ds.User["alice"].UserID;
				// The credentials match those of S3(), and serviceURL points the adapter at the
				// local moto_server port instead of AWS.
				ConfigDataSet.NodeRow s3 = AddFolder(ds, "S3", "EnterpriseDT.Net.FtpServer.Extensions.S3.S3FileSystemAdapter", alice,
					"{\"isAWS\":false,\"serviceURL\":\"http://127.0.0.1:" + s3Port + "\",\"accessKeyID\":\"key\",\"secretAccessKey\":\"secret\",\"bucket\":\"bkt\",\"directory\":\"\"}");
				// The connection string is followed by a newline and the share path "/share/";
				// FileEndpoint points at the local file service under the account name.
				ConfigDataSet.NodeRow az = AddFolder(ds, "Azure", "EnterpriseDT.Net.FtpServer.Extensions.Azure.AzureFileSystemAdapter", alice,
					"DefaultEndpointsProtocol=http;AccountName=acct;AccountKey=a2V5;FileEndpoint=http://127.0.0.1:" + azurePort + "/acct\n/share/");
				HttpServerTests.Server.AddFileServerWebApp(ds, site, s3, "/s3");
				HttpServerTests.Server.AddFileServerWebApp(ds, site, az, "/az");

				// moto_server starts asynchronously, so bucket creation is retried every 200 ms.
				// The exception filter stops catching once 30 seconds have passed, which lets the
				// failure escape and break the fixture.
				DateTime end = DateTime.Now.AddSeconds(30);
				using (AmazonS3Client client = S3())
				{
					while (true)
					{
						try
						{
							client.PutBucketAsync("bkt").Wait();
							break;
						}
						catch (AggregateException) when (DateTime.Now < end)
						{
							System.Threading.Thread.Sleep(200);
						}
					}
				}
			}

			/// <summary>A top-level folder of the file-system plug-in class, owned by the user.</summary>
			private static ConfigDataSet.NodeRow AddFolder(ConfigDataSet ds, string name, string className, Guid owner, string configuration)
			{
				ConfigDataSet.PlugInRow plugIn = HttpServerTests.Server.AddPlugIn(ds, SqliteConfigStore.FileSystemPlugInType, name + " Folder", className, null);
				ConfigDataSet.NodeTypeRow type = ds.NodeType.AddNodeTypeRow(Guid.NewGuid(), plugIn, name + " Folder", true, false, true, DateTime.Now, DateTime.Now, null);
				ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
				node.NodeID = Guid.NewGuid();
				node.NodeTypeID = type.NodeTypeID;
				node.Name = name;
				node.Configuration = configuration;
				node.Hidden = node.ShowRecursiveListing = node.System = false;
				node.Permissions = "rwxr-xr-x";
				node.OwnerID = owner;
				node.GroupID = SystemGuids.UsersGroup;
				node.CreatedTime = node.ModifiedTime = DateTime.Now;
				ds.Node.AddNodeRow(node);
				return node;
			}

			/// <summary>A client of moto's S3 server.</summary>
			private static AmazonS3Client S3()
			{
				return new AmazonS3Client(new BasicAWSCredentials("key", "secret"),
					new AmazonS3Config { ServiceURL = "http://127.0.0.1:" + s3Port, ForcePathStyle = true });
			}

			internal void S3Put(string key, byte[] body)
			{
				using (AmazonS3Client s3 = S3())
					s3.PutObjectAsync(new PutObjectRequest { BucketName = "bkt", Key = key, InputStream = new MemoryStream(body) }).Wait();
			}

			internal byte[] S3Get(string key)
			{
				using (AmazonS3Client s3 = S3())
				using (GetObjectResponse response = s3.GetObjectAsync("bkt", key).Result)
				using (MemoryStream body = new MemoryStream())
				{
					// The body is copied out before the response is disposed.
					response.ResponseStream.CopyTo(body);
					return body.ToArray();
				}
			}

			/// <summary>The keys in the bucket, but those of the HTTP test (web/).</summary>
			internal string[] S3Keys()
			{
				using (AmazonS3Client s3 = S3())
					return s3.ListObjectsAsync("bkt").Result.S3Objects.Select(o => o.Key).Where(k => !k.StartsWith("web/")).ToArray();
			}

			/// <summary>
			/// `new` hides the base Dispose. Because the class lists IDisposable again, the
			/// interface call lands here. The order is: the server process first, then the file
			/// service, the whole moto_server process tree, and the temp folder.
			/// </summary>
			public new void Dispose()
			{
				base.Dispose();
				azure.Dispose();
				moto.Kill(true);
				moto.WaitForExit(10000);
				if (Directory.Exists(cloudDir))
					Directory.Delete(cloudDir, true);
			}
		}
	}
}
