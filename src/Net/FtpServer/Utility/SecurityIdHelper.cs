using System;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Shows a machine's security identifier (SID) in its usual "S-R-A-S1-S2..." form.
	/// </summary>
	internal static class SecurityIdHelper
	{
		/// <summary>
		/// Converts a SID held as the Base64 text of its binary form to the "S-..." form. Any other
		/// identifier (e.g. a Linux machine-id) is returned as it is.
		/// </summary>
		public static string ConvertSecurityIdStringtoRealSecurityIdString(string securityId)
		{
			if (string.IsNullOrEmpty(securityId) || securityId.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
				return securityId;
			byte[] sid;
			try
			{
				sid = Convert.FromBase64String(securityId);
			}
			catch (FormatException)
			{
				return securityId;
			}
			// binary SID: revision, sub-authority count, 48-bit big-endian authority, then
			// 32-bit little-endian sub-authorities
			if (sid.Length < 8 || sid[0] != 1 || sid.Length != 8 + 4 * sid[1])
				return securityId;
			long authority = 0;
			for (int i = 2; i < 8; i++)
				authority = (authority << 8) | sid[i];
			StringBuilder result = new StringBuilder();
			result.AppendFormat("S-{0}-{1}", sid[0], authority);
			for (int i = 0; i < sid[1]; i++)
				result.AppendFormat("-{0}", BitConverter.ToUInt32(sid, 8 + 4 * i));
			return result.ToString();
		}
	}
}
