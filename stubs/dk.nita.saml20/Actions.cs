// Stand-in for dk.nita.saml20.Actions (OIOSAML.NET SAML 2.0 library, ported without System.Web;
// not available as a package): the actions the endpoint handlers run after a sign-on or a
// log-out, and the list of them. The server adds its SamlAuthenticationAction to that list.

using System.Collections.Generic;
using dk.nita.saml20.protocol;

namespace dk.nita.saml20.Actions
{
	/// <summary>
	/// Work done after a sign-on or a log-out.
	/// </summary>
	public interface IAction
	{
		/// <summary>Name of the action.</summary>
		string Name { get; set; }

		/// <summary>Runs after a user has signed on with the assertion.</summary>
		void LoginAction(AbstractEndpointHandler handler, SamlHttpContext context, Saml20Assertion assertion);

		/// <summary>Runs after a user has logged out by single log-out.</summary>
		void LogoutAction(AbstractEndpointHandler handler, SamlHttpContext context, bool IdPInitiated);

		/// <summary>Runs after a user has logged out by SOAP log-out.</summary>
		void SoapLogoutAction(AbstractEndpointHandler handler, SamlHttpContext context, string userId);
	}

	/// <summary>
	/// The actions the endpoint handlers run.
	/// </summary>
	public static class Actions
	{
		private static readonly List<IAction> defaultActions = new List<IAction>();

		/// <summary>The actions, in the order they run; one list for the process.</summary>
		public static List<IAction> GetDefaultActions()
		{
			return defaultActions;
		}
	}
}
