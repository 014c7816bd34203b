using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Http.Server
{
	/// <summary>
	/// A URL rule of a site, applied to each request before it reaches a web app.
	/// </summary>
	internal interface IHTTPRule
	{
		/// <summary>Path the rule matches.</summary>
		string FromPath { get; }

		/// <summary>Path the rule sends the request to.</summary>
		string ToPath { get; }

		/// <summary>True for a redirect the client sees, false for a server-side forward.</summary>
		bool Transient { get; }

		/// <summary>
		/// Applies the rule; returns true if the response is complete and no further rules or
		/// web apps are to run.
		/// </summary>
		bool Process(IHTTPRequest request, IHTTPResponse response, HttpSession httpSession, Session userSession);
	}

	/// <summary>
	/// A request as URL rules see it.
	/// </summary>
	internal interface IHTTPRequest
	{
		/// <summary>The request URL.</summary>
		System.Uri Uri { get; }

		/// <summary>Continues processing the request as if it had been made for the given path.</summary>
		void Forward(string path);
	}

	/// <summary>
	/// A response as URL rules see it.
	/// </summary>
	internal interface IHTTPResponse
	{
		/// <summary>Answers with a redirect (302) to the given URL.</summary>
		void Redirect(string url);
	}
}
