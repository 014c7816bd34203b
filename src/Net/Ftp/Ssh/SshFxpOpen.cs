/*
 * Represents an SFTP open-file request. It is either built from a path, open flags and optional
 * attributes for sending, or parsed back from a reader. Serialize writes a length-prefixed packet,
 * encoding the path with the encoding supplied at construction.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	internal class SshFxpOpen : SFTPMessage
	{
		private string path;
		private int pflags;
		private SFTPFileAttributes attributes;
		private Encoding encoding;

		internal override string Name
		{
			get { return "SSH_FXP_OPEN"; }
		}

		internal string Path
		{
			get { return path; }
		}

		internal int GetPflags()
		{
			return pflags;
		}

		internal SFTPFileAttributes GetAttributes()
		{
			return attributes;
		}

		public SshFxpOpen(uint requestId, string path, int pflags, SFTPFileAttributes attributes, Encoding encoding)
			: base(SSH_FXP_OPEN)
		{
			SetRequestId(requestId);
			this.path = path;
			this.pflags = pflags;
			this.attributes = attributes;
			this.encoding = encoding;
		}

		/// <summary>
		/// Reads the fields in wire order: request id, length-prefixed path, flags, then
		/// attributes. The reader is expected to be positioned just past the type byte.
		/// </summary>
		public SshFxpOpen(SSHDataReader reader, int length, Encoding encoding)
			: base(SSH_FXP_OPEN, length)
		{
			SetRequestId(reader.ReadUInt32());
			this.encoding = encoding;
			path = encoding.GetString(reader.ReadString());
			pflags = reader.ReadInt32();
			attributes = new SFTPFileAttributes(reader);
		}

		internal override byte[] Serialize()
		{
			SSHDataWriter message = new SSHDataWriter();
			byte[] pathBytes = encoding.GetBytes(path);
			// Null attributes contribute zero bytes, so nothing follows pflags on the wire.
			byte[] attrBytes = new byte[0];
			if (attributes != null)
				attrBytes = attributes.ToByteArray();
			// The length prefix excludes itself. The 9 counts the type byte, request id and the
			// path's length field, and the 4 counts pflags, so a 5-byte path with no attributes
			// gives 18.
			message.Write(9 + pathBytes.Length + 4 + attrBytes.Length);
			message.Write(Type);
			message.Write(GetRequestId());
			message.WriteString(pathBytes);
			message.Write(pflags);
			message.Write(attrBytes);
			return message.ToByteArray();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(base.ToString());
			result.Append(Environment.NewLine).Append("absolutePath=").Append(path);
			result.Append(Environment.NewLine).Append("flags=").Append(pflags);
			result.Append(Environment.NewLine).Append("attributes=").Append(attributes);
			return result.ToString();
		}
	}
}
