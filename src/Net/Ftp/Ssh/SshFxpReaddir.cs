/*
 * Represents the SSH_FXP_READDIR request, made of a request ID and an opaque handle that stays raw
 * bytes in both directions, so no text encoding is applied.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	internal class SshFxpReaddir : SFTPMessage
	{
		private byte[] handle;

		internal override string Name
		{
			get { return "SSH_FXP_READDIR"; }
		}
		internal byte[] GetHandle()
		{
			return handle;
		}

		public SshFxpReaddir(uint requestId, byte[] handle)
			: base(SSH_FXP_READDIR)
		{
			SetRequestId(requestId);
			this.handle = handle;
		}

		public SshFxpReaddir(SSHDataReader reader, int length)
			: base(SSH_FXP_READDIR, length)
		{
			SetRequestId(reader.ReadUInt32());
			handle = reader.ReadString();
		}

		internal override byte[] Serialize()
		{
			SSHDataWriter message = new SSHDataWriter();
			// The length is the type byte, the request ID and the handle's length prefix (9) plus
			// the handle, so a 4-byte handle gives 13.
			message.Write(9 + handle.Length);
			message.Write(Type);
			message.Write(GetRequestId());
			message.WriteString(handle);
			return message.ToByteArray();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(base.ToString());
			// The handle is shown as hex because it is binary.
			result.Append(Environment.NewLine).Append("handle=").Append(SessionRelatedObject.FormatHex(handle));
			return result.ToString();
		}
	}
}
