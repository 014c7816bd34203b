/*
 * Represents the SSH_FXP_SETSTAT request, which pairs a path with the file attributes to apply to
 * it. It uses the SSH_FXP_OPEN layout without the flags field, and the path is in the caller's
 * Encoding.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	internal class SshFxpSetstat : SFTPMessage
	{
		private string path;
		private SFTPFileAttributes attributes;
		private Encoding encoding;

		internal override string Name
		{
			get { return "SSH_FXP_SETSTAT"; }
		}

		internal string Path
		{
			get { return path; }
		}

		internal SFTPFileAttributes GetAttributes()
		{
			return attributes;
		}

		public SshFxpSetstat(uint requestId, string path, SFTPFileAttributes attributes,
									Encoding encoding)
			: base(SSH_FXP_SETSTAT)
		{
			SetRequestId(requestId);
			this.path = path;
			this.attributes = attributes;
			this.encoding = encoding;
		}

		internal SshFxpSetstat(SSHDataReader reader, int length, Encoding encoding)
			: base(SSH_FXP_SETSTAT, length)
		{
			SetRequestId(reader.ReadUInt32());
			this.encoding = encoding;
			path = encoding.GetString(reader.ReadString());
			// The attributes follow the path directly, with no flags between them.
			attributes = new SFTPFileAttributes(reader);
		}

		internal override byte[] Serialize()
		{
			SSHDataWriter message = new SSHDataWriter();
			byte[] pathBytes = encoding.GetBytes(path);
			// Unlike SshFxpOpen, attributes are required here, and null throws before anything is
			// written.
			byte[] attrBytes = attributes.ToByteArray();
			// Example: a 3-byte path and 8 attribute bytes give 9 + 3 + 8 = 20.
			message.Write(9 + pathBytes.Length + attrBytes.Length);
			message.Write(Type);
			message.Write(GetRequestId());
			message.WriteString(pathBytes);
			message.Write(attrBytes);
			return message.ToByteArray();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(base.ToString());
			result.Append(Environment.NewLine).Append("path=").Append(path);
			result.Append(Environment.NewLine).Append("attributes=").Append(attributes.ToString());
			return result.ToString();
		}
	}
}
