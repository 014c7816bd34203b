using System;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Util.License
{
	/// <summary>
	/// What a licence says: edition, owner, expiry and whether it holds. An instance that was not
	/// read from a verified activation key says nothing: free edition, no owner, not legal.
	/// </summary>
	public class EDTLicenseData
	{
		/// <summary>The licensed edition.</summary>
		public Edition Edition { get; protected set; } = Edition.Free;

		/// <summary>The licensee, or null.</summary>
		public string Owner { get; protected set; }

		/// <summary>The day the licence ends.</summary>
		public DateTime ExpiryDate { get; protected set; } = DateTime.MinValue;

		/// <summary>True if the licence was read from a key that verified.</summary>
		public virtual bool IsLegal()
		{
			return false;
		}

		/// <summary>True if the licence is legal and not expired.</summary>
		public virtual bool IsValid()
		{
			return IsLegal() && ExpiryDate >= DateTime.Today;
		}

		/// <summary>Number of file-sharing users the licence allows.</summary>
		public virtual int GetFileSharingUsers()
		{
			return 0;
		}
	}

	/// <summary>
	/// A licence given by an activation key for one machine. The key must verify against the given
	/// public key; no key format is known to this program, so no key verifies and every licence
	/// reports itself as not valid (the server then runs in Developer Mode).
	/// </summary>
	public class License : EDTLicenseData
	{
		private static readonly Logger log = Logger.GetLogger("License");

		private readonly string publicKeyHex;
		private readonly string activationKey;
		private readonly string machineID;
		private readonly MachineIDType machineIDType;

		public License(string publicKeyHex, string activationKey, string machineID, MachineIDType machineIDType)
		{
			this.publicKeyHex = publicKeyHex;
			this.activationKey = activationKey;
			this.machineID = machineID;
			this.machineIDType = machineIDType;
			log.Debug("Activation key for machine {0} ({1}) could not be verified", machineID, machineIDType);
		}

		/// <summary>True if the activation key has the form that the public key verifies. Never true here.</summary>
		public bool ActivationKeyFormatCorrect()
		{
			return false;
		}

		/// <summary>True if the licence is valid for this machine now.</summary>
		public bool Eval()
		{
			return ActivationKeyFormatCorrect() && IsValid();
		}

		/// <summary>True if the licence is a trial licence.</summary>
		public bool Trial()
		{
			return false;
		}

		/// <summary>True if the licence is a temporary (time-limited) one.</summary>
		public bool IsTemporary()
		{
			return false;
		}

		/// <summary>Whom the licence covers. A key that does not verify covers one machine only.</summary>
		public LicenseType ToLicenseType()
		{
			return LicenseType.Single;
		}

		/// <summary>Why the licence does not hold.</summary>
		public string GetErrorMessage()
		{
			if (string.IsNullOrWhiteSpace(activationKey))
				return "No activation key";
			return "The activation key could not be verified";
		}
	}
}
