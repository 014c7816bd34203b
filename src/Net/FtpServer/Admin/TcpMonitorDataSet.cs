using System;
using System.Data;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// The machine's TCP connections, one row per connection.
	/// </summary>
	[Serializable]
	public class TcpMonitorDataSet : DataSet
	{
		private readonly TcpPortDataTable tcpPort;

		public TcpMonitorDataSet()
		{
			DataSetName = "TcpMonitorDataSet";
			tcpPort = new TcpPortDataTable();
			Tables.Add(tcpPort);
		}

		/// <summary>The connections.</summary>
		public TcpPortDataTable TcpPort
		{
			get { return tcpPort; }
		}

		/// <summary>
		/// Table of TCP connections: local and remote address and port, state, and owning process.
		/// </summary>
		[Serializable]
		public class TcpPortDataTable : DataTable
		{
			public TcpPortDataTable() : base("TcpPort")
			{
				Columns.Add("LocalAddress", typeof(string));
				Columns.Add("LocalPort", typeof(int));
				Columns.Add("RemoteAddress", typeof(string));
				Columns.Add("RemotePort", typeof(int));
				Columns.Add("State", typeof(string));
				Columns.Add("ProcessId", typeof(int));
				Columns.Add("ProcessName", typeof(string));
			}

			public DataRow AddTcpPortRow(string localAddress, int localPort, string remoteAddress, int remotePort,
				string state, int processId, string processName)
			{
				return Rows.Add(localAddress, localPort, remoteAddress, remotePort, state, processId, processName);
			}
		}
	}
}
