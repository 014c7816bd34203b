using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class ServerException
	{
		/// <summary>
		/// Construct a new server exception
		/// </summary>
		/// <param name="innerException">The exception that is the cause of this one, or null.</param>
		/// <param name="messageFormat">The exception message format. Uses
		/// the same format as String.Format() does.</param>
		/// <param name="messageArgs">The message arguments.</param>
		public ServerException(Exception innerException, string messageFormat, params object[] messageArgs) :
			base(Format(messageFormat, messageArgs), innerException)
		{
		}

		private static string Format(string messageFormat, object[] messageArgs)
		{
			if (messageArgs == null || messageArgs.Length == 0)
				return messageFormat;
			try
			{
				return string.Format(messageFormat, messageArgs);
			}
			catch (FormatException)
			{
				return messageFormat;
			}
		}
	}
}
