namespace Protocols
{
	using EnterpriseDT.Net.FtpServer.Core;
	using EnterpriseDT.Util.Debug;
	using Startup;
	using System.Net.Sockets;

	internal abstract class ProtocolService
	{
		internal static string ProtocolLabel1;

		internal static string ProtocolLabel2;

		internal static string ProtocolLabel3;

		internal static string ProtocolLabel4;

		internal static string ProtocolLabel5;

		internal static string ProtocolLabel6;

		internal static string ProtocolLabel7;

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
			ProtocolLabel1 = Resources.ProtocolText.Label1;
			ProtocolLabel2 = Resources.ProtocolText.Label2;
			ProtocolLabel3 = Resources.ProtocolText.Label3;
			ProtocolLabel4 = Resources.ProtocolText.Label4;
			ProtocolLabel5 = Resources.ProtocolText.Label5;
			ProtocolLabel6 = Resources.ProtocolText.Label6;
			ProtocolLabel7 = Resources.ProtocolText.Label7;
		}
	}
}
