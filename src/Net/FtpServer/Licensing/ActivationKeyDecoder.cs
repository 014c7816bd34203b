using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Licensing
{
	/// <summary>
	/// Reads the licence key out of an activation key made for a machine. The activation key must be
	/// decrypted with the given public key; no key format is known to this program, so nothing decrypts.
	/// </summary>
	internal class ActivationKeyDecoder
	{
		private readonly string publicKeyHex;
		private readonly string activationKey;
		private readonly string machineID;
		private readonly MachineIDType machineIDType;

		public ActivationKeyDecoder(string publicKeyHex, string activationKey, string machineID, MachineIDType machineIDType)
		{
			this.publicKeyHex = publicKeyHex;
			this.activationKey = activationKey;
			this.machineID = machineID;
			this.machineIDType = machineIDType;
		}

		/// <summary>True if the activation key could be decrypted. Never true here.</summary>
		public bool IsDecrypted()
		{
			return false;
		}

		/// <summary>True if the decrypted key is for this machine and in date.</summary>
		public bool IsValid()
		{
			return IsDecrypted();
		}

		/// <summary>The licence key inside the activation key, or null.</summary>
		public string GetLicenseKey()
		{
			return null;
		}
	}
}
