using System;

using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.CompleteBox.Shares
{
	/// <summary>
	/// The sharing settings of one shared file, kept in the "shares" object of its share-index entry.
	/// The generic (link) share is the one anybody holding the share URL uses.
	/// </summary>
	public class Shares
	{
		private const string GenericKey = "generic";

		private JsonObject obj;

		/// <summary>
		/// Wraps the "shares" object of a share-index entry.
		/// </summary>
		public Shares(JsonObject jsonObject)
		{
			this.obj = jsonObject;
		}

		/// <summary>
		/// The settings of the link share, created (disabled, no password) if the entry has none.
		/// </summary>
		public SharePermissions GenericPermissions
		{
			get
			{
				if (!(obj.TryGetValue(GenericKey, out object generic) && generic is JsonObject))
				{
					generic = new JsonObject();
					obj[GenericKey] = generic;
				}
				return new SharePermissions((JsonObject)generic);
			}
		}

		/// <summary>
		/// The default share of a file, which is its link share.
		/// </summary>
		public SharePermissions GetDefault()
		{
			return GenericPermissions;
		}
	}

	/// <summary>
	/// Whether a share is enabled and the MD5 hash of its password (null for none).
	/// </summary>
	public class SharePermissions
	{
		private JsonObject obj;

		/// <summary>
		/// Wraps the JSON object of one share.
		/// </summary>
		public SharePermissions(JsonObject jsonObject)
		{
			this.obj = jsonObject;
		}

		/// <summary>
		/// True if the share may be used; false when unset.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return obj.TryGetValue("enabled", out object value) && value is bool && (bool)value;
			}
			set
			{
				obj["enabled"] = value;
			}
		}

		/// <summary>
		/// The salted hash of the share's password (<see cref="EnterpriseDT.Util.Passwords.PasswordHasher.SaltedHashPW"/>), or null if it has none.
		/// </summary>
		public string PasswordHash
		{
			get
			{
				return obj.TryGetValue("passwordHash", out object value) ? value as string : null;
			}
			set
			{
				if (value == null)
					obj.Remove("passwordHash");
				else
					obj["passwordHash"] = value;
			}
		}
	}
}
