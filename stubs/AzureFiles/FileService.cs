// Stand-in for the Azure Files service (the file REST API of a storage account), for tests and
// tries of the Azure folders: it answers the calls that the Azure folder adapter makes through
// WindowsAzure.Storage 9.3.3 (directories: create, get properties, list, delete; files: create
// with a length, put range, resize, get properties and metadata, get with a range, delete, copy)
// on files on disk: http://127.0.0.1:<port>/<account>/<share>/<path> is <folder>/<share>/<path>.
// Shared Key signatures are not checked; no metadata is kept (the adapter sets none).

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AzureFiles
{
	/// <summary>
	/// An Azure Files service over a folder on disk, on a loopback port.
	/// </summary>
	public class FileService : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string root;

		/// <summary>Serves the folder on the port until disposed.</summary>
		public FileService(int port, string folder)
		{
			root = Path.GetFullPath(folder);
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>AzureFiles &lt;port&gt; &lt;folder&gt;: serves until stopped.</summary>
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: AzureFiles <port> <folder>   (FileEndpoint=http://127.0.0.1:<port>/<account>)");
				return 2;
			}
			using (new FileService(int.Parse(args[0]), args[1]))
			{
				Console.WriteLine("Serving " + args[1] + " on port " + args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				response.Headers["x-ms-request-id"] = Guid.NewGuid().ToString();
				response.Headers["x-ms-version"] = request.Headers["x-ms-version"] ?? "2018-03-28";
				string path = ToPath(request.Url);
				if (path == null)
					Error(response, 400, "InvalidUri");
				else if (request.QueryString["restype"] == "directory")
					Directory(request, response, path);
				else
					File(request, response, path);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(request.HttpMethod + " " + request.Url + ": " + e);
				Error(response, 500, "InternalError");
			}
			try
			{
				response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>The disk path of /account/share/path, or null if it is outside the folder.</summary>
		private string ToPath(Uri url)
		{
			// Unlike Azure Files, which keeps each storage account apart, this drops the account
			// segment, so every account name reaches the same folder. Any top-level folder also
			// serves as a share without being created. A missing share folder gives ParentNotFound
			// or ResourceNotFound here, where the service answers ShareNotFound.
			string[] parts = Uri.UnescapeDataString(url.AbsolutePath).Trim('/').Split('/', 2);
			string path = Path.GetFullPath(Path.Combine(root, parts.Length > 1 ? parts[1] : ""));
			return path.StartsWith(root + "/") ? path : null;
		}

		private void Directory(HttpListenerRequest request, HttpListenerResponse response, string path)
		{
			bool exists = System.IO.Directory.Exists(path);
			switch (request.HttpMethod)
			{
				case "PUT":
					if (exists || System.IO.File.Exists(path))
						Error(response, 409, "ResourceAlreadyExists");
					else if (!System.IO.Directory.Exists(Path.GetDirectoryName(path)))
						Error(response, 404, "ParentNotFound");
					else
					{
						System.IO.Directory.CreateDirectory(path);
						Properties(response, new DirectoryInfo(path), 201);
					}
					break;
				case "DELETE":
					if (!exists)
						Error(response, 404, "ResourceNotFound");
					else if (System.IO.Directory.GetFileSystemEntries(path).Length > 0)
						Error(response, 409, "DirectoryNotEmpty");
					else
					{
						System.IO.Directory.Delete(path);
						response.StatusCode = 202;
					}
					break;
				default:
					if (!exists)
						Error(response, 404, "ResourceNotFound");
					else if (request.QueryString["comp"] == "list")
						List(request, response, path);
					else
						Properties(response, new DirectoryInfo(path), 200);
					break;
			}
		}

		/// <summary>The directory's files and subdirectories, all in one page.</summary>
		private void List(HttpListenerRequest request, HttpListenerResponse response, string path)
		{
			// The prefix, marker and maxresults parameters that Azure Files accepts on a listing
			// are ignored here.
			string[] parts = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/').Split('/', 3);
			XElement entries = new XElement("Entries");
			foreach (FileSystemInfo info in new DirectoryInfo(path).EnumerateFileSystemInfos())
			{
				if (info is FileInfo)
					entries.Add(new XElement("File", new XElement("Name", info.Name),
						new XElement("Properties", new XElement("Content-Length", ((FileInfo)info).Length))));
				else
					entries.Add(new XElement("Directory", new XElement("Name", info.Name), new XElement("Properties")));
			}
			XElement result = new XElement("EnumerationResults",
				new XAttribute("ServiceEndpoint", request.Url.GetLeftPart(UriPartial.Authority) + "/" + parts[0] + "/"),
				new XAttribute("ShareName", parts.Length > 1 ? parts[1] : ""),
				new XAttribute("DirectoryPath", parts.Length > 2 ? parts[2] : ""),
				entries, new XElement("NextMarker"));
			Body(response, 200, "application/xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + result);
		}

		private void File(HttpListenerRequest request, HttpListenerResponse response, string path)
		{
			bool exists = System.IO.File.Exists(path);
			string comp = request.QueryString["comp"];
			if (request.HttpMethod == "PUT" && comp == null)
			{
				string source = request.Headers["x-ms-copy-source"];
				string from = source == null ? null : ToPath(new Uri(source));
				if (!System.IO.Directory.Exists(Path.GetDirectoryName(path)) || System.IO.Directory.Exists(path))
					Error(response, 404, "ParentNotFound");
				else if (source != null && (from == null || !System.IO.File.Exists(from)))
					Error(response, 404, "CannotVerifyCopySource");
				else if (source != null)
				{
					// The copy finishes before the answer is sent and always reports success.
					// Azure Files may instead answer pending and complete the copy later.
					System.IO.File.Copy(from, path, true);
					response.Headers["x-ms-copy-id"] = Guid.NewGuid().ToString();
					response.Headers["x-ms-copy-status"] = "success";
					Properties(response, new FileInfo(path), 202);
				}
				else
				{
					using (FileStream stream = new FileStream(path, FileMode.Create))
						stream.SetLength(long.Parse(request.Headers["x-ms-content-length"]));
					Properties(response, new FileInfo(path), 201);
				}
				return;
			}
			if (!exists)
			{
				Error(response, 404, "ResourceNotFound");
				return;
			}
			long[] range = Range(request.Headers["x-ms-range"] ?? request.Headers["Range"]);
			long length = new FileInfo(path).Length;
			if (request.HttpMethod == "DELETE")
			{
				System.IO.File.Delete(path);
				response.StatusCode = 202;
			}
			else if (request.HttpMethod == "PUT" && comp == "range")
			{
				if (range == null || range[1] >= length)
				{
					Error(response, 416, "InvalidRange");
					return;
				}
				byte[] data = new byte[range[1] - range[0] + 1];
				if (request.Headers["x-ms-write"] != "clear")
					request.InputStream.ReadExactly(data, 0, data.Length);
				using (FileStream stream = new FileStream(path, FileMode.Open))
				{
					stream.Position = range[0];
					stream.Write(data, 0, data.Length);
				}
				Properties(response, new FileInfo(path), 201);
			}
			else if (request.HttpMethod == "PUT" && comp == "properties")
			{
				if (request.Headers["x-ms-content-length"] != null)
					using (FileStream stream = new FileStream(path, FileMode.Open))
						stream.SetLength(long.Parse(request.Headers["x-ms-content-length"]));
				Properties(response, new FileInfo(path), 200);
			}
			else if (request.HttpMethod == "HEAD" || (request.HttpMethod == "GET" && comp == null))
			{
				if (range != null && range[0] >= length)
				{
					Error(response, 416, "InvalidRange");
					return;
				}
				long start = range == null ? 0 : range[0];
				long end = range == null ? length - 1 : Math.Min(range[1], length - 1);
				Properties(response, new FileInfo(path), range == null ? 200 : 206);
				response.Headers["x-ms-type"] = "File";
				response.ContentType = "application/octet-stream";
				if (range != null)
					response.Headers["Content-Range"] = "bytes " + start + "-" + end + "/" + length;
				response.ContentLength64 = end - start + 1;
				if (request.HttpMethod == "GET")
				{
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						stream.Position = start;
						byte[] buffer = new byte[end - start + 1];
						stream.ReadExactly(buffer, 0, buffer.Length);
						response.OutputStream.Write(buffer, 0, buffer.Length);
					}
				}
			}
			else
				Error(response, 400, "UnsupportedHttpVerb");
		}

		/// <summary>The first and last byte of "bytes=a-b", or null.</summary>
		private static long[] Range(string header)
		{
			if (header == null || !header.StartsWith("bytes="))
				return null;
			string[] ends = header.Substring(6).Split('-');
			return new[] { long.Parse(ends[0]), ends[1].Length > 0 ? long.Parse(ends[1]) : long.MaxValue };
		}

		/// <summary>The status with the ETag and Last-Modified of the file or directory.</summary>
		private static void Properties(HttpListenerResponse response, FileSystemInfo info, int status)
		{
			response.StatusCode = status;
			response.Headers["ETag"] = "\"0x" + info.LastWriteTimeUtc.Ticks.ToString("X") + "\"";
			response.Headers["Last-Modified"] = info.LastWriteTimeUtc.ToString("R");
		}

		private static void Error(HttpListenerResponse response, int status, string code)
		{
			response.Headers["x-ms-error-code"] = code;
			Body(response, status, "application/xml",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><Error><Code>" + code + "</Code><Message>" + code + "</Message></Error>");
		}

		private static void Body(HttpListenerResponse response, int status, string type, string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			response.StatusCode = status;
			response.ContentType = type;
			response.ContentLength64 = data.Length;
			response.OutputStream.Write(data, 0, data.Length);
		}
	}
}
