using System;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// What the primary knows of one server of its cluster: its ID, name and when it was last
	/// heard from.
	/// </summary>
	internal class SecondaryServerProponent
	{
		private static readonly Logger log = Logger.GetLogger("SecondaryServerProponent");

		private readonly object syncLock = new object();

		private readonly ClusterManager manager;

		private DateTime lastContactTime = DateTime.MinValue;

		public SecondaryServerProponent(ClusterManager manager, Guid serverID, string name)
		{
			this.manager = manager;
			ServerID = serverID;
			Name = name;
		}

		/// <summary>ID of the server (its row in the Server table).</summary>
		public Guid ServerID { get; private set; }

		/// <summary>Name of the server.</summary>
		public string Name { get; set; }

		/// <summary>When the server was last heard from (DateTime.MinValue if never).</summary>
		public DateTime LastContactTime
		{
			get
			{
				lock (syncLock)
				{
					return lastContactTime;
				}
			}
		}

		/// <summary>Records that the server was heard from at the given time.</summary>
		public void UpdateUseiTime(DateTime time)
		{
			lock (syncLock)
			{
				if (time > lastContactTime)
					lastContactTime = time;
			}
			log.Debug("Contact with {0} at {1}", this, time);
		}

		/// <summary>Switches test mode on or off on the server.</summary>
		public void SetTestMode(bool isTestMode)
		{
			// only the primary passes the mode on, so a secondary does not send it back
			if (!manager.IsPrimary)
			{
				log.Debug("Not the primary: test mode of {0} left alone", this);
				return;
			}
			ConfigurationConnectionAccessor remote = manager.ConnectTo(ServerID);
			try
			{
				remote.SetTestMode(isTestMode);
				UpdateUseiTime(DateTime.Now);
			}
			finally
			{
				remote.Close();
			}
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})", Name, ServerID);
		}
	}
}
