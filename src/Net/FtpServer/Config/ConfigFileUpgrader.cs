using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using EnterpriseDT.Net.FtpServer.Config.ADO;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Brings a configuration database file up to the schema of this version: a missing file is
	/// created with the configuration of a new server (as <c>config new</c> does), and tables that
	/// an existing file lacks are added.
	/// </summary>
	internal class ConfigFileUpgrader
	{
		private static readonly Logger log = Logger.GetLogger("ConfigFileUpgrader");

		private readonly string path;

		public ConfigFileUpgrader(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException("path");
			this.path = Path.GetFullPath(path);
			BackupEnabled = true;
			LoggingEnabled = true;
		}

		/// <summary>Whether an existing file is copied aside before it is changed.</summary>
		public bool BackupEnabled { get; set; }

		/// <summary>Whether the steps are logged at INFO level (at DEBUG level otherwise).</summary>
		public bool LoggingEnabled { get; set; }

		/// <summary>Creates or upgrades the file.</summary>
		public void Upgrade()
		{
			if (!File.Exists(path))
			{
				Log("Creating configuration database {0}", path);
				ConfigCreator.Create(path);
				return;
			}

			List<string> missing = new List<string>();
			using (IDbConnection connection = SQLiteConnectionFactory.CreateConnection(path))
			{
				connection.Open();
				HashSet<string> existing = GetTableNames(connection);
				foreach (string statement in SqliteConfigStore.GenerateSchema(new ConfigDataSet()))
				{
					string table = GetCreatedTable(statement);
					if (!existing.Contains(table))
						missing.Add(statement);
				}
				if (missing.Count == 0)
				{
					Log("Configuration database {0} is up to date", path);
					return;
				}
				connection.Close();
			}

			if (BackupEnabled)
			{
				string backupPath = path + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";
				File.Copy(path, backupPath, true);
				Log("Copied configuration database to {0}", backupPath);
			}

			using (IDbConnection connection = SQLiteConnectionFactory.CreateConnection(path))
			{
				connection.Open();
				using (IDbTransaction transaction = connection.BeginTransaction())
				{
					foreach (string statement in missing)
					{
						Log("Adding table {0} to {1}", GetCreatedTable(statement), path);
						using (IDbCommand command = connection.CreateCommand())
						{
							command.Transaction = transaction;
							command.CommandText = statement;
							command.ExecuteNonQuery();
						}
					}
					transaction.Commit();
				}
			}
		}

		private static HashSet<string> GetTableNames(IDbConnection connection)
		{
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			using (IDbCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT name FROM sqlite_master WHERE type='table'";
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						names.Add(reader.GetString(0));
				}
			}
			return names;
		}

		/// <summary>The table name of a "CREATE TABLE [name] (...)" statement.</summary>
		private static string GetCreatedTable(string statement)
		{
			int start = statement.IndexOf('[') + 1;
			return statement.Substring(start, statement.IndexOf(']') - start);
		}

		private void Log(string format, params object[] args)
		{
			if (LoggingEnabled)
				log.Info(format, args);
			else
				log.Debug(format, args);
		}
	}
}
