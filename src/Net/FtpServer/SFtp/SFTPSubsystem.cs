/*
 * Serves SFTP version 3 requests from one channel stream: Run reads length-prefixed packets,
 * Process dispatches each by type, and every reply is written back length-prefixed and flushed by
 * Send. Open files and directory listings live in the handles dictionary under names "h1", "h2"
 * and so on. READ, WRITE, READDIR, FSTAT, FSETSTAT and CLOSE find their entry there. A request
 * that throws is answered with a STATUS reply whose code depends on the exception type. When the
 * channel ends, each handle still open is closed with an exception, so its upload or download is
 * reported as failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.SFtp.Files;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// The "sftp" subsystem: an SFTP version 3 server (draft-ietf-secsh-filexfer-02) over the
	/// site's virtual file system, which checks the user's permissions itself. Requests are
	/// answered one at a time, in the order they come.
	/// </summary>
	internal class SFTPSubsystem
	{
		private static readonly Logger log = Logger.GetLogger("SFTPSubsystem");

		private const uint SSH_FX_OK = 0;
		private const uint SSH_FX_EOF = 1;
		private const uint SSH_FX_NO_SUCH_FILE = 2;
		private const uint SSH_FX_PERMISSION_DENIED = 3;
		private const uint SSH_FX_FAILURE = 4;
		private const uint SSH_FX_OP_UNSUPPORTED = 8;

		/// <summary>
		/// A request without the WRITE bit opens the file for reading; no read flag is tested.
		/// </summary>
		private const uint SSH_FXF_WRITE = 0x02;
		private const uint SSH_FXF_APPEND = 0x04;
		private const uint SSH_FXF_CREAT = 0x08;
		private const uint SSH_FXF_TRUNC = 0x10;

		/// <summary>Entries sent in one reply to READDIR.</summary>
		private const int NAMES_PER_REPLY = 100;

		private SSHUserSession session;
		private Stream channel;
		/// <summary>
		/// Handle name to open file or listing; CLOSE removes an entry, and Run's finally closes
		/// whatever is left.
		/// </summary>
		private Dictionary<string, FileDetails> handles = new Dictionary<string, FileDetails>();
		/// <summary>
		/// Incremented before use, so the first handle is "h1"; OPEN and OPENDIR share the counter,
		/// so their names do not clash.
		/// </summary>
		private int lastHandle;

		internal SFTPSubsystem(SSHUserSession session, Stream channel)
		{
			this.session = session;
			this.channel = channel;
		}

		/// <summary>
		/// Answers the client's requests until it closes the channel.
		/// </summary>
		internal void Run()
		{
			try
			{
				byte[] packet;
				while ((packet = ReadPacket()) != null)
					Process(new SSHDataReader(packet));
			}
			finally
			{
				// Each handle the client left open is told its transfer failed, by way of the
				// exception passed to Close.
				foreach (FileDetails details in handles.Values)
					Close(details, new IOException("The channel closed before the file"));
				handles.Clear();
				channel.Dispose();
			}
		}

		/// <summary>
		/// The next packet (without its length), or null at the end of the channel.
		/// </summary>
		private byte[] ReadPacket()
		{
			byte[] length = new byte[4];
			if (!ReadFully(length))
				return null;
			// A big-endian 32-bit length, e.g. bytes 00 00 01 04 give a 260-byte packet.
			byte[] packet = new byte[(length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3]];
			return ReadFully(packet) ? packet : null;
		}

		private bool ReadFully(byte[] buffer)
		{
			int offset = 0;
			while (offset < buffer.Length)
			{
				int n = channel.Read(buffer, offset, buffer.Length - offset);
				// A read of zero means the stream ended; a packet cut short is dropped and treated
				// as the end.
				if (n <= 0)
					return false;
				offset += n;
			}
			return true;
		}

		private void Process(SSHDataReader reader)
		{
			byte type = reader.ReadByte();
			// INIT carries no request id, so it is answered before an id is read, always with
			// version 3.
			if (type == SFTPMessage.SSH_FXP_INIT)
			{
				SSHDataWriter version = new SSHDataWriter();
				version.Write(SFTPMessage.SSH_FXP_VERSION);
				version.Write(3);
				Send(version);
				return;
			}
			// Every other request starts with an id, which its reply echoes.
			uint id = reader.ReadUInt32();
			try
			{
				Process(type, id, reader);
			}
			catch (Exception e)
			{
				// Permission errors map to PERMISSION_DENIED and the three not-found exceptions to
				// NO_SUCH_FILE; anything else is FAILURE, with the exception's message sent to the
				// client.
				uint code = SSH_FX_FAILURE;
				if (e is VirtualFilePermissionException)
					code = SSH_FX_PERMISSION_DENIED;
				else if (e is VirtualNotFoundException || e is FileNotFoundException || e is DirectoryNotFoundException)
					code = SSH_FX_NO_SUCH_FILE;
				log.Debug("Request {0} of {1} failed: {2}", type, session.UserName, e.Message);
				SendStatus(id, code, e.Message);
			}
		}

		private void Process(byte type, uint id, SSHDataReader reader)
		{
			VirtualFile file;
			FileDetails details;
			switch (type)
			{
				case SFTPMessage.SSH_FXP_REALPATH:
					// The path is only made absolute; the file is not looked up and the attributes
					// are empty.
					string path = ReadPath(reader);
					SendName(id, new string[] { path }, new string[] { path }, new SFTPFileAttributes[] { new SFTPFileAttributes() });
					break;
				case SFTPMessage.SSH_FXP_STAT:
				case SFTPMessage.SSH_FXP_LSTAT:
					file = GetFile(ReadPath(reader));
					// STAT and LSTAT are handled alike; a missing file becomes NO_SUCH_FILE
					// through the catch in Process.
					if (!file.Exists(session))
						throw new VirtualFileNotFoundException(file.AbsolutePath);
					SendAttributes(id, GetAttributes(file));
					break;
				case SFTPMessage.SSH_FXP_FSTAT:
					SendAttributes(id, GetAttributes(GetHandle(reader).File));
					break;
				case SFTPMessage.SSH_FXP_OPENDIR:
					file = GetFile(ReadPath(reader));
					// The whole listing is read here; READDIR then pages through it.
					details = new FileDetails("h" + (++lastHandle), file.AbsolutePath, file);
					details.Listing = file.GetFileInfos(session, null);
					AddHandle(id, details);
					break;
				case SFTPMessage.SSH_FXP_READDIR:
					ReadDirectory(id, GetHandle(reader));
					break;
				case SFTPMessage.SSH_FXP_OPEN:
					// The attributes that follow the flags in an OPEN request are not read.
					Open(id, GetFile(ReadPath(reader)), reader.ReadUInt32());
					break;
				case SFTPMessage.SSH_FXP_READ:
					Read(id, GetHandle(reader), reader.ReadUInt64(), reader.ReadUInt32());
					break;
				case SFTPMessage.SSH_FXP_WRITE:
					details = GetHandle(reader);
					Seek(details, reader.ReadUInt64());
					byte[] data = reader.ReadString();
					details.Stream.Write(data, 0, data.Length);
					details.Offset += data.Length;
					details.Transferred += data.Length;
					SendStatus(id, SSH_FX_OK, "");
					break;
				case SFTPMessage.SSH_FXP_CLOSE:
					details = GetHandle(reader);
					// Removed before closing, so the handle is gone even if Close throws and the
					// client gets a failure status.
					handles.Remove(details.Handle);
					Close(details, null);
					if (details.IsWrite)
						log.Info("{0} uploaded {1}", session.UserName, details.Path);
					SendStatus(id, SSH_FX_OK, "");
					break;
				case SFTPMessage.SSH_FXP_MKDIR:
					GetFile(ReadPath(reader)).CreateDirectory(session);
					SendStatus(id, SSH_FX_OK, "");
					break;
				case SFTPMessage.SSH_FXP_RMDIR:
					GetFile(ReadPath(reader)).DeleteDirectory(session);
					SendStatus(id, SSH_FX_OK, "");
					break;
				case SFTPMessage.SSH_FXP_REMOVE:
					GetFile(ReadPath(reader)).DeleteFile(session);
					SendStatus(id, SSH_FX_OK, "");
					break;
				case SFTPMessage.SSH_FXP_RENAME:
					file = GetFile(ReadPath(reader));
					VirtualFile target = GetFile(ReadPath(reader));
					SendStatus(id, file.MoveTo(session, target) ? SSH_FX_OK : SSH_FX_FAILURE, "");
					break;
				case SFTPMessage.SSH_FXP_SETSTAT:
					SetAttributes(id, GetFile(ReadPath(reader)), new SFTPFileAttributes(reader));
					break;
				case SFTPMessage.SSH_FXP_FSETSTAT:
					SetAttributes(id, GetHandle(reader).File, new SFTPFileAttributes(reader));
					break;
				default:
					// Unknown types still get a STATUS reply carrying their id.
					SendStatus(id, SSH_FX_OP_UNSUPPORTED, "Unsupported request " + type);
					break;
			}
		}

		/// <summary>
		/// Opens a file for reading, or for writing: appending, from the start (creating or
		/// truncating) or over the existing file.
		/// </summary>
		private void Open(uint id, VirtualFile file, uint flags)
		{
			// If opening the stream throws, the counter has moved on but no handle is added.
			FileDetails details = new FileDetails("h" + (++lastHandle), file.AbsolutePath, file);
			if ((flags & SSH_FXF_WRITE) != 0)
			{
				// Resume unless a flag says otherwise: WRITE|CREAT|TRUNC (0x1A) gives Create,
				// WRITE|CREAT (0x0A) gives Create only for a missing file, and Resume on an
				// existing one.
				VirtualFileMode mode = VirtualFileMode.Resume;
				if ((flags & SSH_FXF_APPEND) != 0)
					mode = VirtualFileMode.Append;
				else if ((flags & SSH_FXF_TRUNC) != 0 || ((flags & SSH_FXF_CREAT) != 0 && !file.FileExists(session)))
					mode = VirtualFileMode.Create;
				details.Stream = file.GetOutputStream(session, mode);
				details.IsWrite = true;
			}
			else
				details.Stream = file.GetInputStream(session);
			AddHandle(id, details);
		}

		/// <summary>
		/// Closes the stream of an open file and tells the file that the upload or download
		/// ended, failed if <paramref name="ex"/> is set or closing fails.
		/// </summary>
		private void Close(FileDetails details, Exception ex)
		{
			// Directory handles have no stream, so nothing is closed or notified for them.
			if (details.Stream == null)
				return;
			try
			{
				details.Stream.Dispose();
			}
			catch (Exception e)
			{
				// A failure to dispose replaces ex, so the notification reports it before it
				// propagates.
				ex = e;
				throw;
			}
			finally
			{
				if (details.IsWrite)
					details.File.NotifyUploadClosed(session, details.Transferred, ex);
				else
					details.File.NotifyDownloadClosed(session, details.Stream, details.Transferred, ex);
			}
		}

		private void Read(uint id, FileDetails details, ulong offset, uint length)
		{
			// At or past the end: EOF without moving the stream (an S3 stream would open a ranged
			// GET there, which S3 refuses).
			if (details.Stream.CanSeek && (long)offset >= details.Stream.Length)
			{
				SendStatus(id, SSH_FX_EOF, "End of file");
				return;
			}
			Seek(details, offset);
			// Capped at 64 KiB: a request for 100000 bytes returns at most 65536, and the client
			// asks again for the rest.
			byte[] buffer = new byte[Math.Min(length, 65536)];
			int n = details.Stream.Read(buffer, 0, buffer.Length);
			details.Offset += Math.Max(n, 0);
			details.Transferred += Math.Max(n, 0);
			if (n <= 0)
			{
				SendStatus(id, SSH_FX_EOF, "End of file");
				return;
			}
			SSHDataWriter reply = new SSHDataWriter();
			reply.Write(SFTPMessage.SSH_FXP_DATA);
			reply.Write(id);
			// A short read is copied into an exact-size array, so the data string's length equals
			// the bytes read.
			reply.WriteString(n == buffer.Length ? buffer : SubArray(buffer, n));
			Send(reply);
		}

		/// <summary>
		/// Moves to the offset of a request. A file whose stream can't seek is read or written
		/// in order only (reads may skip ahead; a skip past the end stays at the end).
		/// </summary>
		private static void Seek(FileDetails details, ulong offset)
		{
			long target = (long)offset;
			if (details.Stream.CanSeek)
				details.Stream.Position = target;
			else if (target < details.Offset || (target > details.Offset && details.IsWrite))
				throw new IOException("The file can only be read or written in order");
			// For a stream that can't seek, a read ahead is reached by reading and discarding up
			// to 8 KiB at a time, e.g. from 0 to 20000 in reads of 8192, 8192 and 3616.
			byte[] skip = new byte[8192];
			while (details.Offset < target)
			{
				int n = details.Stream.Read(skip, 0, (int)Math.Min(skip.Length, target - details.Offset));
				// The stream ended before the target; Offset stays at the end and the next read
				// then returns EOF.
				if (n <= 0)
					return;
				details.Offset += n;
			}
			details.Offset = target;
		}

		private void ReadDirectory(uint id, FileDetails details)
		{
			// Paged by NAMES_PER_REPLY: 250 entries go out as 100, 100 and 50, then EOF.
			int count = Math.Min(NAMES_PER_REPLY, details.Listing.Length - details.ListingPosition);
			if (count <= 0)
			{
				SendStatus(id, SSH_FX_EOF, "End of listing");
				return;
			}
			string[] names = new string[count];
			string[] longNames = new string[count];
			SFTPFileAttributes[] attributes = new SFTPFileAttributes[count];
			for (int i = 0; i < count; i++)
			{
				VirtualFileInfo info = details.Listing[details.ListingPosition + i];
				names[i] = info.Name;
				attributes[i] = GetAttributes(info.IsDirectory, info.Length, info.LastWriteTime);
				// An "ls -l" line: link count 1, owner and group both the user's name, size 0 for
				// directories, time in invariant-culture format.
				longNames[i] = string.Format("{0} 1 {1,-8} {1,-8} {2,12} {3} {4}",
					FormatMode(info.IsDirectory), session.UserName, info.IsDirectory ? 0 : info.Length,
					info.LastWriteTime.ToString("MMM dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), info.Name);
			}
			details.ListingPosition += count;
			SendName(id, names, longNames, attributes);
		}

		/// <summary>
		/// Sets the modification time if the client gives one; other attributes (owner,
		/// permissions) are the file system's to decide and are left as they are.
		/// </summary>
		private void SetAttributes(uint id, VirtualFile file, SFTPFileAttributes attributes)
		{
			if (attributes.ModifiedTime.HasValue)
				file.SetModifiedTime(session, attributes.ModifiedTime.Value.ToLocalTime());
			SendStatus(id, SSH_FX_OK, "");
		}

		private SFTPFileAttributes GetAttributes(VirtualFile file)
		{
			bool isDirectory = file.DirectoryExists(session);
			// Directories report size 0 without asking for a length.
			return GetAttributes(isDirectory, isDirectory ? 0 : file.GetLength(session), file.GetModifiedTime(session));
		}

		private static SFTPFileAttributes GetAttributes(bool isDirectory, long length, DateTime modifiedTime)
		{
			SFTPFileAttributes attributes = new SFTPFileAttributes();
			// A negative length is sent as 0.
			attributes.Size = (ulong)Math.Max(0, length);
			// Unix mode bits for a directory or a regular file, matching FormatMode.
			attributes.Permissions = isDirectory ? 0x41edu : 0x81a4u;
			// Access and modification time are both set to the modification time.
			attributes.SetTimes(modifiedTime, modifiedTime);
			return attributes;
		}

		/// <summary>The "ls -l" form of the mode (drwxr-xr-x, -rw-r--r--).</summary>
		private static string FormatMode(bool isDirectory)
		{
			return isDirectory ? "drwxr-xr-x" : "-rw-r--r--";
		}

		/// <summary>
		/// A path of the request, made absolute against the working directory.
		/// </summary>
		private string ReadPath(SSHDataReader reader)
		{
			string path = System.Text.Encoding.UTF8.GetString(reader.ReadString());
			// Relative paths resolve against the working directory, which log-in sets to the home
			// folder.
			return VirtualFile.CombinePath(session.GetWorkingDirectory(), path);
		}

		private VirtualFile GetFile(string path)
		{
			return session.Site.VirtualFileSystem.GetFile(session, path);
		}

		private FileDetails GetHandle(SSHDataReader reader)
		{
			string handle = System.Text.Encoding.UTF8.GetString(reader.ReadString());
			FileDetails details;
			// An unknown handle becomes a FAILURE status through the catch in Process.
			if (!handles.TryGetValue(handle, out details))
				throw new IOException("Invalid handle " + handle);
			return details;
		}

		private void AddHandle(uint id, FileDetails details)
		{
			// Stored before the reply goes out; a duplicate name would overwrite the earlier
			// entry.
			handles[details.Handle] = details;
			SSHDataWriter reply = new SSHDataWriter();
			reply.Write(SFTPMessage.SSH_FXP_HANDLE);
			reply.Write(id);
			reply.Write(details.Handle);
			Send(reply);
		}

		private void SendName(uint id, string[] names, string[] longNames, SFTPFileAttributes[] attributes)
		{
			SSHDataWriter reply = new SSHDataWriter();
			reply.Write(SFTPMessage.SSH_FXP_NAME);
			reply.Write(id);
			// The count, then a name, long name and attributes for each entry.
			reply.Write(names.Length);
			for (int i = 0; i < names.Length; i++)
			{
				reply.Write(names[i]);
				reply.Write(longNames[i]);
				reply.Write(attributes[i].ToByteArray());
			}
			Send(reply);
		}

		private void SendAttributes(uint id, SFTPFileAttributes attributes)
		{
			SSHDataWriter reply = new SSHDataWriter();
			reply.Write(SFTPMessage.SSH_FXP_ATTRS);
			reply.Write(id);
			reply.Write(attributes.ToByteArray());
			Send(reply);
		}

		private void SendStatus(uint id, uint code, string message)
		{
			SSHDataWriter reply = new SSHDataWriter();
			reply.Write(SFTPMessage.SSH_FXP_STATUS);
			reply.Write(id);
			reply.Write(code);
			// A null message is sent empty; the second empty string is the language tag.
			reply.Write(message ?? "");
			reply.Write("");
			Send(reply);
		}

		/// <summary>
		/// Sends a reply with its length in front.
		/// </summary>
		private void Send(SSHDataWriter reply)
		{
			byte[] body = reply.ToByteArray();
			SSHDataWriter packet = new SSHDataWriter();
			// WriteString puts the body's length in front, which ReadPacket on the other side
			// expects.
			packet.WriteString(body);
			byte[] bytes = packet.ToByteArray();
			channel.Write(bytes, 0, bytes.Length);
			// Flushed per reply, so the client gets each answer without waiting for more output.
			channel.Flush();
		}

		private static byte[] SubArray(byte[] buffer, int length)
		{
			byte[] result = new byte[length];
			Array.Copy(buffer, result, length);
			return result;
		}
	}
}
