/*
 * Base class for each network protocol the server offers. A subclass supplies its protocol kind
 * and creates a session for each accepted socket, while the base class holds the display name and
 * port that identify the service. Two services are equal only when they have the same runtime
 * type, name and port, so the same protocol on two ports counts as two services. The static labels
 * are read from the resources once, when the type is first used.
 */
namespace Protocols
{
	using EnterpriseDT.Net.FtpServer.Core;
	using EnterpriseDT.Util.Debug;
	using Startup;
	using System.Net.Sockets;

	internal abstract class ProtocolService
	{
		internal static string FTPLabel;

		internal static string FTPSLabel;

		internal static string SFTPLabel;

		internal static string SCPLabel;

		internal static string SSHLabel;

		internal static string HTTPLabel;

		internal static string HTTPSLabel;

		private int port;

		private string name;

		protected ProtocolService(string name_, int port_)
		{
			ModuleInitializer.Initialize();
			name = name_;
			port = port_;
		}

		public int Port
		{
			get
			{
				return port;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			// Equals and GetHashCode both use the name, so renaming a service while it sits in a
			// hashed set or dictionary leaves it filed under its old hash.
			internal set
			{
			    name = value;
			}
		}

		public abstract Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag);

		public override bool Equals(object other_)
		{
			if (other_ == null || GetType() != other_.GetType())
			{
				return false;
			}
			ProtocolService otherService = (ProtocolService)other_;
			return name == otherService.name && port == otherService.port;
		}

		public abstract MonitorProtocol Protocol { get; }

		public override int GetHashCode()
		{
			// Built from the same name and port that Equals compares, so equal services hash
			// alike.
			return (name + port).GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}

		static ProtocolService()
		{
			ModuleInitializer.Initialize();
			FTPLabel = Resources.ProtocolText.Label1;
			FTPSLabel = Resources.ProtocolText.Label2;
			SFTPLabel = Resources.ProtocolText.Label3;
			SCPLabel = Resources.ProtocolText.Label4;
			SSHLabel = Resources.ProtocolText.Label5;
			HTTPLabel = Resources.ProtocolText.Label6;
			HTTPSLabel = Resources.ProtocolText.Label7;
		}
	}
}
