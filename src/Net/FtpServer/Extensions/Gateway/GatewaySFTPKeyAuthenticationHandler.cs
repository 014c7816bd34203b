using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// Gives the secret the gateway sends to the outside server when a client logs in with a
	/// public key.
	/// </summary>
	public static class GatewaySFTPKeyAuthenticationHandler
	{
		/// <summary>
		/// A key login proves the client holds its private key, but that key never reaches the
		/// gateway, so there is nothing the gateway could log in upstream with: key logins are
		/// refused.
		/// </summary>
		/// <exception cref="AuthenticationException">always</exception>
		public static string GetPassword(IAuthenticationInfo authInfo)
		{
			throw new AuthenticationException("User {0}: public-key logins cannot be passed on to a gateway server", authInfo.UserName);
		}
	}
}
