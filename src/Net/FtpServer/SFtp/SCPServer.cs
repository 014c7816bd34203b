/*
 * Runs one scp command over an SSH channel against the site's virtual file system. The constructor
 * takes the options and target path from the command line, and Run then either receives files
 * (sink) or sends them (source), each protocol line being answered by a zero byte or by an error
 * line. Receive keeps a current folder that "D" lines descend into and "E" lines climb out of,
 * while Send walks folders recursively. Copy counts bytes into a shared field that the upload and
 * download notifications report. Error and refused lines set the exit status that Run sends when
 * it closes the channel.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.DevTunnels.Ssh;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// The server end of an "scp -t" (the client uploads) or "scp -f" (the client downloads)
	/// command, in the SCP protocol of rcp: "C mode size name", "D mode 0 name" and "E"
	/// lines, each answered by a zero byte (or 1 and an error line), over the site's virtual
	/// file system.
	/// </summary>
	internal class SCPServer
	{
		private static readonly Logger log = Logger.GetLogger("SCPServer");

		private SSHUserSession session;
		private SshChannel channel;
		private Stream stream;
		/// <summary>
		/// True when any option word holds a "t"; otherwise the server is the source.
		/// </summary>
		private bool sink;
		private bool recursive;
		private string path;
		/// <summary>
		/// Set to 1 by Error and by a refused line; sent as the channel's exit status.
		/// </summary>
		private int exitStatus;
		/// <summary>
		/// Bytes moved by the current Copy, kept in a field so that a failing copy still reports
		/// how far it got.
		/// </summary>
		private long copied;

		internal SCPServer(SSHUserSession session, SshChannel channel, string command)
		{
			this.session = session;
			this.channel = channel;
			stream = new SshStream(channel);
			string[] words = command.Split(' ');
			// words[0] is the command name; options run until the first word without "-", or up to
			// a "--", which is skipped.
			int i = 1;
			for (; i < words.Length && words[i].StartsWith("-"); i++)
			{
				if (words[i] == "--")
				{
					i++;
					break;
				}
				sink |= words[i].Contains("t");
				recursive |= words[i].Contains("r");
			}
			// The remaining words are rejoined so that names with spaces survive; an empty rest
			// means the working directory.
			path = string.Join(" ", words, i, words.Length - i).Trim('\'', '"');
			path = VirtualFile.CombinePath(session.GetWorkingDirectory(), path.Length > 0 ? path : ".");
		}

		/// <summary>
		/// Runs the transfer, then sends the exit status and closes the channel.
		/// </summary>
		internal void Run()
		{
			log.Debug("SCP {0} {1} for {2}", sink ? "to" : "from", path, session.UserName);
			try
			{
				if (sink)
					Receive();
				else if (ReadByte() == 0)
					Send(GetFile(path));
			}
			catch (EndOfStreamException)
			{
			}
			channel.CloseAsync((uint)exitStatus).Wait();
		}

		#region Sink (upload)

		private void Receive()
		{
			VirtualFile folder = GetFile(path);
			// If the target is an existing folder, the names in "C" and "D" lines are placed
			// inside it; otherwise the first such line writes to the target path itself.
			bool intoFolder = folder.DirectoryExists(session);
			long? modifiedTime = null;
			Ok();
			string line;
			while ((line = ReadLine()) != null)
			{
				if (line.Length == 0)
					continue;
				switch (line[0])
				{
					case 'T':
						// The first field of a "T" line is the modification time in seconds since
						// the Unix epoch; it applies only to the next "C" file.
						modifiedTime = long.Parse(line.Substring(1).Split(' ')[0], CultureInfo.InvariantCulture);
						Ok();
						break;
					case 'D':
						VirtualFile dir = intoFolder ? GetFile(VirtualFile.Combine(folder.AbsolutePath, Name(line))) : folder;
						if (!Try(delegate
						{
							if (!dir.DirectoryExists(session))
								dir.CreateDirectory(session);
						}))
							return;
						folder = dir;
						intoFolder = true;
						Ok();
						break;
					case 'E':
						// Leaves the folder that the matching "D" line entered.
						folder = GetFile(VirtualFile.GetParentPath(folder.AbsolutePath));
						Ok();
						break;
					case 'C':
						// At most three fields, so spaces stay in the name: "C0644 12 a b.txt"
						// gives mode "0644", size 12 and name "a b.txt".
						string[] fields = line.Substring(1).Split(new char[] { ' ' }, 3);
						long size = long.Parse(fields[1], CultureInfo.InvariantCulture);
						VirtualFile file = intoFolder ? GetFile(VirtualFile.Combine(folder.AbsolutePath, fields[2])) : folder;
						Stream output = null;
						// If the file can't be opened, the client gets an error line and the loop
						// reads its next line.
						if (!Try(delegate { output = file.GetOutputStream(session, VirtualFileMode.Create); }))
							break;
						copied = 0;
						try
						{
							using (output)
							{
								Ok();
								Copy(stream, output, size);
							}
						}
						catch (Exception e)
						{
							file.NotifyUploadClosed(session, copied, e);
							throw;
						}
						file.NotifyUploadClosed(session, copied, null);
						if (modifiedTime.HasValue)
							Try(delegate { file.SetModifiedTime(session, DateTimeOffset.FromUnixTimeSeconds(modifiedTime.Value).LocalDateTime); });
						modifiedTime = null;
						// After the file's bytes the client sends one status byte, which is read
						// before acknowledging.
						ReadByte();
						Ok();
						log.Info("{0} uploaded {1} by SCP", session.UserName, file.AbsolutePath);
						break;
					default:
						// 1 and 2: the client's warnings and errors
						break;
				}
			}
		}

		#endregion

		#region Source (download)

		private void Send(VirtualFile file)
		{
			if (file.DirectoryExists(session))
			{
				if (!recursive)
				{
					Error(file.AbsolutePath + ": not a regular file");
					return;
				}
				// A folder is announced with a "D" line, its entries are sent in turn, and "E"
				// closes it.
				if (!WriteLine("D0755 0 " + file.Name))
					return;
				VirtualFileInfo[] infos = null;
				if (!Try(delegate { infos = file.GetFileInfos(session, null); }))
					return;
				foreach (VirtualFileInfo info in infos)
					Send(GetFile(VirtualFile.Combine(file.AbsolutePath, info.Name)));
				WriteLine("E");
				return;
			}
			Stream input = null;
			long length = 0;
			if (!Try(delegate
			{
				if (!file.FileExists(session))
					throw new VirtualFileNotFoundException(file.AbsolutePath);
				length = file.GetLength(session);
				input = file.GetInputStream(session);
			}))
				return;
			copied = 0;
			try
			{
				using (input)
				{
					if (!WriteLine("C0644 " + length + " " + file.Name))
						return;
					Copy(input, stream, length);
				}
			}
			catch (Exception e)
			{
				file.NotifyDownloadClosed(session, input, copied, e);
				throw;
			}
			file.NotifyDownloadClosed(session, input, copied, null);
			// A zero byte after the data marks the file complete; the client answers with its own
			// byte.
			stream.WriteByte(0);
			stream.Flush();
			ReadByte();
			log.Info("{0} downloaded {1} by SCP", session.UserName, file.AbsolutePath);
		}

		#endregion

		private VirtualFile GetFile(string path)
		{
			return session.Site.VirtualFileSystem.GetFile(session, path);
		}

		/// <summary>The name of a "C" or "D" line.</summary>
		private static string Name(string line)
		{
			return line.Substring(1).Split(new char[] { ' ' }, 3)[2];
		}

		/// <summary>
		/// Runs an operation on the file system; if it fails, the client is told and false
		/// returned.
		/// </summary>
		private bool Try(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				// A closed channel is passed up to Run instead of being reported to the client as
				// a file error.
				if (e is EndOfStreamException)
					throw;
				log.Debug("SCP of {0}: {1}", session.UserName, e.Message);
				Error(e is VirtualFilePermissionException ? "Permission denied" : e.Message);
				return false;
			}
		}

		private void Ok()
		{
			stream.WriteByte(0);
			stream.Flush();
		}

		private void Error(string message)
		{
			exitStatus = 1;
			// A leading byte 1 tells the client that an error message follows instead of a zero
			// acknowledgment.
			byte[] bytes = Encoding.UTF8.GetBytes("\u0001scp: " + message + "\n");
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
		}

		/// <summary>
		/// Sends a line and reads the client's answer; false (and exit status 1) if it refused.
		/// </summary>
		private bool WriteLine(string line)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			int answer = ReadByte();
			if (answer == 0)
				return true;
			// After its nonzero byte the client sends a message line, which is read here for the
			// log.
			log.Debug("SCP client refused {0}: {1}", line, ReadLine());
			exitStatus = 1;
			return false;
		}

		private int ReadByte()
		{
			int b = stream.ReadByte();
			if (b < 0)
				throw new EndOfStreamException();
			return b;
		}

		/// <summary>The next line, or null at the end of the channel.</summary>
		private string ReadLine()
		{
			MemoryStream line = new MemoryStream();
			int b;
			while ((b = stream.ReadByte()) != '\n')
			{
				if (b < 0)
					return line.Length > 0 ? Encoding.UTF8.GetString(line.ToArray()) : null;
				line.WriteByte((byte)b);
			}
			return Encoding.UTF8.GetString(line.ToArray());
		}

		/// <summary>
		/// Copies a file's bytes; <see cref="copied"/> counts them.
		/// </summary>
		private void Copy(Stream from, Stream to, long length)
		{
			byte[] buffer = new byte[32768];
			while (length > 0)
			{
				// It never asks for more than the bytes still due, so the next protocol line stays
				// in the stream; 70000 bytes, for example, are read as 32768, 32768 and 4464.
				int n = from.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
				// A source that ends before the stated size is treated as the end of the stream.
				if (n <= 0)
					throw new EndOfStreamException();
				to.Write(buffer, 0, n);
				copied += n;
				length -= n;
			}
			to.Flush();
		}
	}
}
