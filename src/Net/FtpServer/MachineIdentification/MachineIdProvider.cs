using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.MachineIdentification
{
	/// <summary>
	/// Reads the identifier of this machine that activation keys are bound to.
	/// </summary>
	internal static class MachineIdProvider
	{
		private static readonly Logger log = Logger.GetLogger("MachineIdProvider");

		private static readonly string[] MachineIdFiles = { "/etc/machine-id", "/var/lib/dbus/machine-id" };

		/// <summary>
		/// The machine ID of the given kind: the operating system's machine ID (falling back to the host
		/// name where there is none) or the host name. With hashed set, a SHA-256 hex digest is returned.
		/// </summary>
		public static string GetMachineID(MachineIDType type, bool hashed)
		{
			string id = null;
			if (type == MachineIDType.MachineID)
			{
				foreach (string file in MachineIdFiles)
				{
					try
					{
						if (File.Exists(file))
						{
							id = File.ReadAllText(file).Trim();
							if (id.Length > 0)
								break;
						}
					}
					catch (IOException e)
					{
						log.Debug("Could not read {0}: {1}", file, e.Message);
					}
					catch (UnauthorizedAccessException e)
					{
						log.Debug("Could not read {0}: {1}", file, e.Message);
					}
				}
			}
			if (string.IsNullOrEmpty(id))
				id = Environment.MachineName;
			if (hashed)
				id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id)));
			return id;
		}
	}
}
