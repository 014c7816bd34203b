using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// The password policy of a configuration, as a script object over its global settings.
	/// </summary>
	internal static class PasswordPolicy
	{
		/// <summary>
		/// The policy: whether passwords are stored, the minimum length, the kinds of character
		/// required, whether users may change their password, and the soft and hard expiry in days.
		/// </summary>
		internal static Dynamo ToDynamo(ConfigDataSet config, bool readOnly)
		{
			ConfigDataSet.GlobalRow row = config.Global[0];
			return new Dynamo()
				.AddProperty<bool>(row, "storePasswords", "StorePasswords", readOnly)
				.AddProperty<short>(row, "minLength", "PasswordMinLength", readOnly)
				.AddProperty<bool>(row, "mixedCase", "PasswordMixedCase", readOnly)
				.AddProperty<bool>(row, "digit", "PasswordDigit", readOnly)
				.AddProperty<bool>(row, "special", "PasswordSpecial", readOnly)
				.AddProperty<bool>(row, "allowChange", "AllowChangePassword", readOnly)
				.AddProperty<int>(row, "expirySoftDays", "PasswordExpirySoftDays", readOnly)
				.AddProperty<int>(row, "expiryHardDays", "PasswordExpiryHardDays", readOnly)
				.AddField("_type", "PasswordPolicy");
		}
	}
}
