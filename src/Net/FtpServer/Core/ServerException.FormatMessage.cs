using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class ServerException
	{
		/// <summary>
		/// Construct a new server exception
		/// </summary>
		/// <param name="innerException">The inner exception that is the cause of the exception, or null</param>
		/// <param name="messageFormat">The exception message format. Uses
		/// the same format as String.Format() does.</param>
		/// <param name="messageArgs">The message arguments. Uses the same format as
		/// String.Format() does.</param>
		public ServerException(Exception innerException, string messageFormat, params object[] messageArgs) :
			base(FormatMessage(messageFormat, messageArgs), innerException)
		{
		}

		/// <summary>
		/// Constructor used for deserialization
		/// </summary>
		protected ServerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Formats the message; a message without arguments is taken as it is, so braces in it
		/// need no escaping.
		/// </summary>
		private static string FormatMessage(string messageFormat, object[] messageArgs)
		{
			if (messageFormat == null || messageArgs == null || messageArgs.Length == 0)
				return messageFormat;
			try
			{
				return string.Format(CultureInfo.CurrentCulture, messageFormat, messageArgs);
			}
			catch (FormatException)
			{
				return messageFormat + " " + string.Join(", ", messageArgs);
			}
		}
	}
}
