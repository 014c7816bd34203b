using System;
using System.Collections.Generic;
using System.Globalization;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// Reads connections written as command-line options, the form older gateway folders were
	/// configured with ("-protocol sftp -host h -port 22 -user u -password p -dir /d"), or as a
	/// URI; and shows a connection as an editable object.
	/// </summary>
	public static class CommandLineHelper
	{
		/// <summary>
		/// Sets the connection from the options (or URI); the user name and password are taken
		/// only if includeCredentials is set.
		/// </summary>
		/// <exception cref="ArgumentException">on an unknown option or a missing value</exception>
		public static void ParseConnection(SecureFTPConnection conn, string commandLine, bool includeCredentials)
		{
			string text = commandLine.Trim();
			if (text.Contains("://"))
			{
				ConnectionHelper.ParseUri(conn, text, includeCredentials);
				return;
			}
			List<string> args = Split(text);
			for (int i = 0; i < args.Count; i++)
			{
				string name = args[i].TrimStart('-').ToLowerInvariant();
				if (name.Length == 0 || !args[i].StartsWith("-"))
					throw new ArgumentException("Expected an option at '" + args[i] + "'");
				if (i + 1 >= args.Count)
					throw new ArgumentException("No value for option " + args[i]);
				string value = args[++i];
				switch (name)
				{
					case "protocol":
						conn.Protocol = (FileTransferProtocol)Enum.Parse(typeof(FileTransferProtocol), value, true);
						break;
					case "host":
					case "server":
						conn.ServerAddress = value;
						break;
					case "port":
						conn.ServerPort = int.Parse(value, CultureInfo.InvariantCulture);
						break;
					case "user":
						if (includeCredentials)
							conn.UserName = value;
						break;
					case "password":
						if (includeCredentials)
							conn.Password = value;
						break;
					case "dir":
						conn.ServerDirectory = value;
						break;
					default:
						throw new ArgumentException("Unknown option " + args[i - 1]);
				}
			}
		}

		/// <summary>
		/// An editable view of the connection: protocol, serverAddress, serverPort, userName,
		/// password and serverDirectory, read from and written to the connection.
		/// </summary>
		public static Dynamo ToDynamo(SecureFTPConnection conn)
		{
			return new Dynamo()
				.AddProperty<string>("protocol", () => conn.Protocol.ToString(),
					value => conn.Protocol = (FileTransferProtocol)Enum.Parse(typeof(FileTransferProtocol), value, true))
				.AddProperties<string>(conn, "ServerAddress", "UserName", "Password", "ServerDirectory")
				.AddProperties<int>(conn, "ServerPort");
		}

		/// <summary>Splits on white space; double quotes keep a value with spaces together.</summary>
		private static List<string> Split(string text)
		{
			var args = new List<string>();
			int i = 0;
			while (i < text.Length)
			{
				while (i < text.Length && char.IsWhiteSpace(text[i]))
					i++;
				if (i >= text.Length)
					break;
				int start;
				if (text[i] == '"')
				{
					start = ++i;
					while (i < text.Length && text[i] != '"')
						i++;
					args.Add(text.Substring(start, i - start));
					i++;
				}
				else
				{
					start = i;
					while (i < text.Length && !char.IsWhiteSpace(text[i]))
						i++;
					args.Add(text.Substring(start, i - start));
				}
			}
			return args;
		}
	}
}
