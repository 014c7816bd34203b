/*
 * Defines the base class for SFTP messages and the attribute block they carry. SFTPMessage holds a
 * type byte, a request id that is set after construction, and, for received messages, the length
 * from the wire. Subclasses supply Name and override Serialize to add their fields.
 * SFTPFileAttributes reads and writes a layout in which a flags word decides which fields follow.
 * Its nullable getters return null for fields whose flag is clear, so flags alone says which
 * stored values count.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	/// <summary>
	/// An SFTP protocol message (draft-ietf-secsh-filexfer): a type byte and, for requests and
	/// replies, a request id.
	/// </summary>
	public abstract class SFTPMessage
	{
		/// <summary>
		/// One logger is shared by all message instances.
		/// </summary>
		internal static Logger log = Logger.GetLogger("SFTPMessage");

		/// <summary>
		/// Request types run from 1 to 20, reply types from 101 to 105, and extended messages use
		/// 200 and 201.
		/// </summary>
		public const byte SSH_FXP_INIT = 1;
		public const byte SSH_FXP_VERSION = 2;
		public const byte SSH_FXP_OPEN = 3;
		public const byte SSH_FXP_CLOSE = 4;
		public const byte SSH_FXP_READ = 5;
		public const byte SSH_FXP_WRITE = 6;
		public const byte SSH_FXP_LSTAT = 7;
		public const byte SSH_FXP_FSTAT = 8;
		public const byte SSH_FXP_SETSTAT = 9;
		public const byte SSH_FXP_FSETSTAT = 10;
		public const byte SSH_FXP_OPENDIR = 11;
		public const byte SSH_FXP_READDIR = 12;
		public const byte SSH_FXP_REMOVE = 13;
		public const byte SSH_FXP_MKDIR = 14;
		public const byte SSH_FXP_RMDIR = 15;
		public const byte SSH_FXP_REALPATH = 16;
		public const byte SSH_FXP_STAT = 17;
		public const byte SSH_FXP_RENAME = 18;
		public const byte SSH_FXP_READLINK = 19;
		public const byte SSH_FXP_SYMLINK = 20;
		public const byte SSH_FXP_STATUS = 101;
		public const byte SSH_FXP_HANDLE = 102;
		public const byte SSH_FXP_DATA = 103;
		public const byte SSH_FXP_NAME = 104;
		public const byte SSH_FXP_ATTRS = 105;
		public const byte SSH_FXP_EXTENDED = 200;
		public const byte SSH_FXP_EXTENDED_REPLY = 201;

		private byte type;
		private int length;
		private uint requestId;

		/// <summary>
		/// This constructor is for messages built locally, so Length stays 0.
		/// </summary>
		protected SFTPMessage(byte type)
		{
			this.type = type;
		}

		/// <summary>
		/// A message read from the wire, whose length field said length.
		/// </summary>
		protected SFTPMessage(byte type, int length)
		{
			this.type = type;
			this.length = length;
		}

		public byte Type
		{
			get { return type; }
		}

		/// <summary>
		/// The length the message had on the wire (0 for messages built locally).
		/// </summary>
		internal int Length
		{
			get { return length; }
		}

		internal abstract string Name { get; }

		/// <summary>
		/// No constructor sets the request id. It must be set before Serialize, or 0 is sent.
		/// </summary>
		public void SetRequestId(uint requestId)
		{
			this.requestId = requestId;
		}

		public uint GetRequestId()
		{
			return requestId;
		}

		/// <summary>
		/// Returns the message with its length prefix. This base form holds only the type and
		/// request id; messages with more fields override it.
		/// </summary>
		internal virtual byte[] Serialize()
		{
			// The 5 counts the type byte and the four-byte request id that follow it.
			SSHDataWriter writer = new SSHDataWriter();
			writer.Write(5);
			writer.Write(type);
			writer.Write(requestId);
			return writer.ToByteArray();
		}

		public override string ToString()
		{
			// Subclasses give Name, so the text shows the message kind and its id.
			return Name + " requestId=" + requestId;
		}
	}

	/// <summary>
	/// SFTP (version 3) file attributes: size, owner and group ids, permissions, access and
	/// modification times, and extended pairs, each present when its flag is set.
	/// </summary>
	internal class SFTPFileAttributes
	{
		/// <summary>
		/// Each flag bit guards one group of fields on the wire, and the high bit marks extended
		/// pairs.
		/// </summary>
		internal const uint SSH_FILEXFER_ATTR_SIZE = 0x00000001;
		internal const uint SSH_FILEXFER_ATTR_UIDGID = 0x00000002;
		internal const uint SSH_FILEXFER_ATTR_PERMISSIONS = 0x00000004;
		internal const uint SSH_FILEXFER_ATTR_ACMODTIME = 0x00000008;
		internal const uint SSH_FILEXFER_ATTR_EXTENDED = 0x80000000;

		private uint flags;
		private ulong size;
		private uint uid, gid;
		private uint permissions;
		private uint atime, mtime;
		/// <summary>
		/// This starts empty so that ToString and ToByteArray work on attributes that had no
		/// extended pairs.
		/// </summary>
		private string[] extended = new string[0];

		internal SFTPFileAttributes()
		{
		}

		/// <summary>
		/// The groups are read in the same fixed order that ToByteArray writes them. Extended data
		/// is a pair count followed by that many name and value strings, stored flat. For example,
		/// a count of 2 fills four slots.
		/// </summary>
		internal SFTPFileAttributes(SSHDataReader reader)
		{
			flags = reader.ReadUInt32();
			if ((flags & SSH_FILEXFER_ATTR_SIZE) != 0)
				size = reader.ReadUInt64();
			if ((flags & SSH_FILEXFER_ATTR_UIDGID) != 0)
			{
				uid = reader.ReadUInt32();
				gid = reader.ReadUInt32();
			}
			if ((flags & SSH_FILEXFER_ATTR_PERMISSIONS) != 0)
				permissions = reader.ReadUInt32();
			if ((flags & SSH_FILEXFER_ATTR_ACMODTIME) != 0)
			{
				atime = reader.ReadUInt32();
				mtime = reader.ReadUInt32();
			}
			if ((flags & SSH_FILEXFER_ATTR_EXTENDED) != 0)
			{
				int count = reader.ReadInt32();
				extended = new string[count * 2];
				for (int i = 0; i < extended.Length; i++)
					extended[i] = Encoding.UTF8.GetString(reader.ReadString());
			}
		}

		/// <summary>
		/// Setting null clears the flag but leaves the old size stored. It is no longer read back
		/// or written.
		/// </summary>
		internal ulong? Size
		{
			get { return (flags & SSH_FILEXFER_ATTR_SIZE) != 0 ? size : (ulong?)null; }
			set
			{
				if (value.HasValue) { size = value.Value; flags |= SSH_FILEXFER_ATTR_SIZE; }
				else flags &= ~SSH_FILEXFER_ATTR_SIZE;
			}
		}

		internal uint? Permissions
		{
			get { return (flags & SSH_FILEXFER_ATTR_PERMISSIONS) != 0 ? permissions : (uint?)null; }
			set
			{
				if (value.HasValue) { permissions = value.Value; flags |= SSH_FILEXFER_ATTR_PERMISSIONS; }
				else flags &= ~SSH_FILEXFER_ATTR_PERMISSIONS;
			}
		}

		/// <summary>
		/// Owner ids can be set but not cleared again.
		/// </summary>
		internal void SetOwner(uint uid, uint gid)
		{
			this.uid = uid;
			this.gid = gid;
			flags |= SSH_FILEXFER_ATTR_UIDGID;
		}

		/// <summary>
		/// These return 0 when the UIDGID flag is clear, so an unset value cannot be told apart
		/// from id 0.
		/// </summary>
		internal uint Uid { get { return uid; } }
		internal uint Gid { get { return gid; } }

		/// <summary>
		/// Sets access and modification times (UTC).
		/// </summary>
		internal void SetTimes(DateTime accessTime, DateTime modifiedTime)
		{
			// Local times are converted to UTC, then to whole Unix seconds, and the fraction is
			// dropped. For example, 00:01:30.9 UTC on the epoch day gives 90.
			atime = (uint)new DateTimeOffset(accessTime.ToUniversalTime()).ToUnixTimeSeconds();
			mtime = (uint)new DateTimeOffset(modifiedTime.ToUniversalTime()).ToUnixTimeSeconds();
			flags |= SSH_FILEXFER_ATTR_ACMODTIME;
		}

		internal DateTime? ModifiedTime
		{
			// The result is always a UTC DateTime, whatever kind was passed to SetTimes.
			get { return (flags & SSH_FILEXFER_ATTR_ACMODTIME) != 0 ? DateTimeOffset.FromUnixTimeSeconds(mtime).UtcDateTime : (DateTime?)null; }
		}

		internal DateTime? AccessTime
		{
			get { return (flags & SSH_FILEXFER_ATTR_ACMODTIME) != 0 ? DateTimeOffset.FromUnixTimeSeconds(atime).UtcDateTime : (DateTime?)null; }
		}

		/// <summary>
		/// The extended flag is set only when attributes are read from the wire, so locally built
		/// attributes never write extended pairs.
		/// </summary>
		internal byte[] ToByteArray()
		{
			SSHDataWriter w = new SSHDataWriter();
			w.Write(flags);
			if ((flags & SSH_FILEXFER_ATTR_SIZE) != 0)
				w.Write(size);
			if ((flags & SSH_FILEXFER_ATTR_UIDGID) != 0)
			{
				w.Write(uid);
				w.Write(gid);
			}
			if ((flags & SSH_FILEXFER_ATTR_PERMISSIONS) != 0)
				w.Write(permissions);
			if ((flags & SSH_FILEXFER_ATTR_ACMODTIME) != 0)
			{
				w.Write(atime);
				w.Write(mtime);
			}
			if ((flags & SSH_FILEXFER_ATTR_EXTENDED) != 0)
			{
				w.Write(extended.Length / 2);
				foreach (string s in extended)
					w.WriteString(Encoding.UTF8.GetBytes(s));
			}
			return w.ToByteArray();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("flags=0x" + flags.ToString("x"));
			if ((flags & SSH_FILEXFER_ATTR_SIZE) != 0) sb.Append(" size=").Append(size);
			if ((flags & SSH_FILEXFER_ATTR_UIDGID) != 0) sb.Append(" uid=").Append(uid).Append(" gid=").Append(gid);
			// Permissions are shown in octal, for example 420 becomes 644.
			if ((flags & SSH_FILEXFER_ATTR_PERMISSIONS) != 0) sb.Append(" permissions=").Append(Convert.ToString(permissions, 8));
			if ((flags & SSH_FILEXFER_ATTR_ACMODTIME) != 0) sb.Append(" atime=").Append(atime).Append(" mtime=").Append(mtime);
			return sb.ToString();
		}
	}
}
