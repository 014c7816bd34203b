using System;
using System.IO;
using System.Linq;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.ConfigBackup
{
	/// <summary>
	/// Keeps copies of the configuration database in a "backup" folder next to it: one before every
	/// overwrite, and one a day when changes are saved. The newest copies are kept, older ones deleted.
	/// </summary>
	internal class BackupManager
	{
		private static readonly Logger log = Logger.GetLogger("BackupManager");

		/// <summary>Time between two routine backups.</summary>
		private static readonly TimeSpan Interval = TimeSpan.FromDays(1);

		/// <summary>Number of backups kept.</summary>
		private const int MaxBackups = 30;

		private readonly string filePath;
		private readonly string backupDir;

		public BackupManager(string path)
		{
			filePath = Path.GetFullPath(path);
			backupDir = Path.Combine(Path.GetDirectoryName(filePath), "backup");
		}

		private string[] GetBackups()
		{
			if (!Directory.Exists(backupDir))
				return new string[0];
			string pattern = Path.GetFileNameWithoutExtension(filePath) + "-*" + Path.GetExtension(filePath);
			return Directory.GetFiles(backupDir, pattern).OrderBy(f => f, StringComparer.Ordinal).ToArray();
		}

		/// <summary>Copies the database to a new time-stamped backup file and returns its path.</summary>
		public string CreateBackup()
		{
			Directory.CreateDirectory(backupDir);
			string name = Path.GetFileNameWithoutExtension(filePath) + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + Path.GetExtension(filePath);
			string backupPath = Path.Combine(backupDir, name);
			File.Copy(filePath, backupPath, true);
			log.Info("Backed up configuration to {0}", backupPath);
			string[] backups = GetBackups();
			for (int i = 0; i < backups.Length - MaxBackups; i++)
			{
				try
				{
					File.Delete(backups[i]);
				}
				catch (IOException e)
				{
					log.Warn("Could not delete old backup {0}: {1}", backups[i], e.Message);
				}
			}
			return backupPath;
		}

		/// <summary>Makes a backup if the newest one is older than the backup interval.</summary>
		public void BackupIfDue()
		{
			if (!File.Exists(filePath))
				return;
			string[] backups = GetBackups();
			if (backups.Length == 0 || File.GetLastWriteTime(backups[backups.Length - 1]) < DateTime.Now - Interval)
				CreateBackup();
		}
	}
}
