/*
 * Represents the SSH_FXP_LSTAT request, which carries a request ID and a path. It is built either
 * from values or from a reader positioned just after the type byte, and Serialize turns it back
 * into a length-prefixed packet.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	internal class SshFxpLstat : SFTPMessage
	{
		private string path;

		internal override string Name
		{
			get { return "SSH_FXP_LSTAT"; }
		}

		internal string Path
		{
			get { return path; }
		}
		/// <summary>
		/// Create FXP_LSTAT message 
		/// </summary>
		internal SshFxpLstat(uint requestId, string path)
			: base(SSH_FXP_LSTAT)
		{
			SetRequestId(requestId);
			this.path = path;
		}

		/// <summary>
		/// Create from raw data regarded as FXP_LSTAT message
		/// </summary>
		internal SshFxpLstat(SSHDataReader reader, int length)
			: base(SSH_FXP_LSTAT, length)
		{
			SetRequestId(reader.ReadUInt32());
			// The path is decoded as UTF-8 here and encoded the same way in Serialize.
			path = Encoding.UTF8.GetString(reader.ReadString());
		}

		/// <summary>
		/// Serialize into raw data
		/// </summary>
		internal override byte[] Serialize()
		{
			SSHDataWriter writer = new SSHDataWriter();
			byte[] pathBytes = Encoding.UTF8.GetBytes(path);
			// The 9 counts the type byte, the 4-byte request ID and the path's 4-byte length, so a
			// 2-byte path gives 11.
			writer.Write(9 + pathBytes.Length);
			writer.Write(Type);
			writer.Write(GetRequestId());
			writer.WriteString(pathBytes);
			return writer.ToByteArray();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(base.ToString());
			result.Append(Environment.NewLine).Append("path=").Append(path);
			return result.ToString();
		}
	}
}
