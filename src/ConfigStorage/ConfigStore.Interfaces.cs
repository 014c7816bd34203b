using System;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The configuration store as the rest of the server sees it.
	/// </summary>
	internal interface IConfigStore
	{
		ConfigDataSet Config { get; }

		string FilePath { get; }

		void Save(ISession session, bool backup);

		void Save(ISession session, bool backup, bool newChangeSet, bool logChanges);

		void SaveConfig(ISession session, bool backup, bool newChangeSet, bool logChanges);

		void AddUser(ISession session, bool backup);

		void SetProperty(ISession session, bool backup, bool newChangeSet, bool logChanges);

		void ResetAll(ISession session, ConfigDataSet newConfig);

		byte[] GetBinaryDatabaseDocument();

		DateTime GetConfigDBLastModified();
	}

	/// <summary>
	/// The configuration store as the cluster-node builder uses it.
	/// </summary>
	internal interface IAkServerConfigStore
	{
		ConfigDataSet LoadConfigFromStore();

		void SaveConfigToStore(ISession session, bool backup);
	}

	/// <summary>
	/// The names under which the server, the admin channel and the cluster code use the store.
	/// </summary>
	internal partial class ConfigStore
	{
		/// <summary>The configuration held by the store.</summary>
		public ConfigDataSet Config
		{
			get { return ConfigData; }
		}

		/// <summary>The configuration held by the store.</summary>
		public ConfigDataSet LoadConfig()
		{
			return ConfigData;
		}

		/// <summary>The configuration held by the store.</summary>
		public ConfigDataSet LoadConfigFromStore()
		{
			return ConfigData;
		}

		/// <summary>Saves the configuration's changes.</summary>
		public void SaveConfig(ISession session, bool backup, bool newChangeSet, bool logChanges)
		{
			Save(session, backup, newChangeSet, logChanges);
		}

		/// <summary>Saves the configuration's changes.</summary>
		public void SaveConfigToStore(ISession session, bool backup)
		{
			Save(session, backup);
		}

		/// <summary>Saves a user added to the configuration.</summary>
		public void AddUser(ISession session, bool backup)
		{
			Save(session, backup);
		}

		/// <summary>Saves a changed setting.</summary>
		public void SetProperty(ISession session, bool backup, bool newChangeSet, bool logChanges)
		{
			Save(session, backup, newChangeSet, logChanges);
		}

		/// <summary>Replaces the whole configuration.</summary>
		public void ResetAll(ISession session, ConfigDataSet newConfig)
		{
			Overwrite(session, newConfig);
		}

		/// <summary>A copy of the database file without keys and passwords.</summary>
		public byte[] GetBinaryDatabaseDocument()
		{
			return GetSafeCopy();
		}

		/// <summary>When the database file was last written.</summary>
		public DateTime GetConfigDBLastModified()
		{
			return LastWriteTime;
		}

		/// <summary>
		/// Reads this machine's ID of the kind the server row's activation key is for. If the row is this
		/// machine's, the store takes that ID as its machine ID. Returns null for other servers' rows.
		/// </summary>
		public string GetAndUpdateMachineId(ConfigDataSet.ServerRow serverRow, Logger logger)
		{
			ConfigDataSet.ServerRow machineRow = configDataSet.MachineServerRow;
			if (machineRow == null || machineRow.ServerID != serverRow.ServerID)
				return null;
			string id = MachineIdentification.MachineIdProvider.GetMachineID(serverRow.CurrentMachineIDType, false);
			if (id != null && id != machineID)
			{
				logger.Info("Machine ID of server {0} is now {1}", serverRow.Name, id);
				machineID = id;
			}
			return id;
		}
	}
}
