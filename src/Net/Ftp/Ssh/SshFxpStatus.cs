using System;
using System.Text;
using System.Collections.Specialized;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	public class SshFxpStatus : SFTPMessage
	{
		#region Constants

		/** Status code indicating the operation succeeded */
		public const int SSH_FX_OK = 0;

		/** Status code indicating the end of a file has been reached */
		public const int SSH_FX_EOF = 1;

		/** Status code indicating the specified file or path could not be found */
		public const int SSH_FX_NO_SUCH_FILE = 2;

		/**
		Status code indicating the current user does not have permissions to 
		perform the desired operation
		 */
		public const int SSH_FX_PERMISSION_DENIED = 3;

		/** Status code indicating the request operation has failed */
		public const int SSH_FX_FAILURE = 4;

		/** Status code indicating a request to perform an operation was malformed */
		public const int SSH_FX_BAD_MESSAGE = 5;

		/** Status code indicating the client is not connected to the server */
		public const int SSH_FX_NO_CONNECTION = 6;

		/** Status code indicating the connection to the server has been lost */
		public const int SSH_FX_CONNECTION_LOST = 7;

		/**
		Status code indicating the operation is not supported by the server
		 */
		public const int SSH_FX_OP_UNSUPPORTED = 8;

		/**
		Status code indicating a operation is requested for a unknown handle */
		public const int SSH_FX_INVALID_HANDLE = 9;

		/**
		Status code indicating the specified file path could not be found
		or accessed by the sender. */
		public const int SSH_FX_NO_SUCH_PATH = 10;

		/**
		Status code indicating the operation was an attempt to overwrite 
		a file which already exists.
		 */
		public const int SSH_FX_FILE_ALREADY_EXISTS = 11;

		/**
		Status code indicating the object of the operation is write protected.
		*/
		public const int SSH_FX_WRITE_PROTECT = 12;

		/**
		Status code indicating no media is in the device.
		 */
		public const int SSH_FX_NO_MEDIA = 13;

		public const int SSH_FX_NO_SPACE_ON_FILESYSTEM = 14;
		public const int SSH_FX_QUOTA_EXCEEDED = 15;
		public const int SSH_FX_UNKNOWN_PRINCIPAL = 16;
		public const int SSH_FX_LOCK_CONFLICT = 17;
		public const int SSH_FX_DIR_NOT_EMPTY = 18;
		public const int SSH_FX_NOT_A_DIRECTORY = 19;
		public const int SSH_FX_INVALID_FILENAME = 20;
		public const int SSH_FX_LINK_LOOP = 21;
		public const int SSH_FX_CANNOT_DELETE = 22;
		public const int SSH_FX_INVALID_PARAMETER = 23;
		public const int SSH_FX_FILE_IS_A_DIRECTORY = 24;
		public const int SSH_FX_BYTE_RANGE_LOCK_CONFLICT = 25;
		public const int SSH_FX_BYTE_RANGE_LOCK_REFUSED = 26;
		public const int SSH_FX_DELETE_PENDING = 27;
		public const int SSH_FX_FILE_CORRUPT = 28;
		public const int SSH_FX_OWNER_INVALID = 29;
		public const int SSH_FX_GROUP_INVALID = 30;

		#endregion

		private int errorCode;
		private string errorMessage;
		private string language;
		private Encoding encoding;

		private StringCollection extended;

		internal override string Name
		{
			get { return "SSH_FXP_STATUS"; }
		}

		/// <summary>
		/// Only SSH_FX_OK (0) counts as success; every other code, including EOF, is a failure.
		/// </summary>
		internal bool Success
		{
			get { return errorCode == 0; }
		}

		internal int GetErrorCode()
		{
			return errorCode;
		}

		internal string GetErrorMessage()
		{
			return errorMessage;
		}

		internal string GetLanguage()
		{
			return language;
		}

		internal StringCollection GetExtended()
		{
			return extended;
		}

		public SshFxpStatus(uint requestId, int errorCode, string msg, Encoding encoding)
			: base(SSH_FXP_STATUS)
		{
			extended = new StringCollection();
			SetRequestId(requestId);
			this.errorCode = errorCode;
			this.errorMessage = msg;
			this.language = "";
			this.encoding = encoding;
		}

		internal byte[] GetBytes(int version)
		{
			// The head holds the 4-byte length prefix, 1 type byte, 4 for the request id and 4 for
			// the error code.
			int headLength = 4 + 1 + 4 + 4;
			byte[] b = null;
			int totalLength = 0;
			// Both strings are encoded even for version below 3, so neither may be null.
			byte[] msgBytes = encoding.GetBytes(errorMessage);
			byte[] langBytes = encoding.GetBytes(language);
			//do not attach error messages if client does not speak protocol version 3
			int i = 0;
			// Only peers at protocol version 3 or above receive the message and language strings;
			// older peers get just the 13-byte head. For a message "x" and an empty language,
			// totalLength is 1 + 4 + 4 + 4 + 1 + 4 + 0 = 18 and the buffer is 22 bytes long.
			if (version >= 3)
			{
				b = new byte[headLength + 4 + msgBytes.Length + 4 + langBytes.Length];
				// totalLength leaves out its own 4-byte prefix, which is why it is 4 less than the
				// buffer size.
				totalLength = 1 + 4 + 4 + 4 + msgBytes.Length + 4 + langBytes.Length;
			}
			else
			{
				b = new byte[headLength];
				totalLength = 1 + 4 + 4;
			}
			// Fields are written at a running offset i; each step must advance i by exactly the
			// width it wrote.
			ByteArrayUtil.WriteInt(b, i, totalLength);
			i += 4;
			b[i++] = SSH_FXP_STATUS;
			ByteArrayUtil.WriteUInt(b, i, GetRequestId());
			i += 4;
			ByteArrayUtil.WriteInt(b, i, errorCode);
			i += 4;
			if (version >= 3)
			{
				ByteArrayUtil.WriteInt(b, i, msgBytes.Length);
				i += 4;
				Array.Copy(msgBytes, 0, b, i, msgBytes.Length);
				i += msgBytes.Length;
				ByteArrayUtil.WriteInt(b, i, langBytes.Length);
				i += 4;
				Array.Copy(langBytes, 0, b, i, langBytes.Length);
			}
			return b;
		}

		/// <summary>
		/// Only the request id and error code are required. Everything after them is read only
		/// while at least 4 bytes remain, so short replies from older peers still parse.
		/// </summary>
		internal SshFxpStatus(SSHDataReader reader, int length, Encoding encoding)
			: base(SSH_FXP_STATUS, length)
		{
			extended = new StringCollection();
			SetRequestId(reader.ReadUInt32());
			errorCode = reader.ReadInt32();
			this.encoding = encoding;

			SFTPMessage.log.Debug("ErrorCode|Status=" + errorCode.ToString());
			//	is optional
			if (reader.Available < 4)
				return;
			//	the client may be old and not know of recent additions to the
			//	protocol including error messages
			try
			{
				errorMessage = encoding.GetString(reader.ReadString());
				//	is optional (JSCAPE does not send this)
				if (reader.Available < 4)
					return;
				// The language and extended strings are decoded as ASCII whatever encoding was
				// passed in.
				language = Encoding.ASCII.GetString(reader.ReadString());

				// Any trailing strings are collected as extended data until fewer than 4 bytes are
				// left.
				while (reader.Available >= 4)
				{
					string s = Encoding.ASCII.GetString(reader.ReadString());
					if (s != null)
						extended.Add(s);
				}
			}
			catch (System.IO.IOException ex)
			{
				SFTPMessage.log.Warn(string.Concat("Corrupt message/data in SSH_FXP_STATUS - ignoring (", ex.Message, ")"));
			}
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(base.ToString());
			result.Append(Environment.NewLine).Append("errorCode=").Append(errorCode);
			result.Append(Environment.NewLine).Append("errorMessage=").Append(errorMessage);
			result.Append(Environment.NewLine).Append("language=").Append(language);
			return result.ToString();
		}
	}
}
