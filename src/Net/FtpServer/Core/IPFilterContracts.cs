using System;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// What an IP filter decides for an address.
	/// </summary>
	public enum IPFilterAction
	{
		/// <summary>Allowed unless a deny rule matches</summary>
		Allow,
		/// <summary>Denied</summary>
		Deny,
		/// <summary>Allowed even if a deny rule matches</summary>
		AllowAlways,
		/// <summary>The same as AllowAlways, under the name the scripting API uses</summary>
		AlwaysAllow = AllowAlways
	}

	/// <summary>
	/// Kind of mask of an IP filter rule.
	/// </summary>
	public enum IPFilterMaskType
	{
		/// <summary>Matches every address ("*")</summary>
		All,
		/// <summary>IPv4 or IPv6 address, range or partial address</summary>
		IP,
		/// <summary>Dotted domain name</summary>
		DomainName,
		/// <summary>Single network (host) name</summary>
		NetworkName,
		/// <summary>Not a valid mask</summary>
		Invalid
	}

	/// <summary>
	/// A filter that decides whether a client address may connect.
	/// </summary>
	public interface IIPFilter
	{
		/// <summary>The reason for the latest decision.</summary>
		string Reason { get; }

		/// <summary>Decides on the address.</summary>
		IPFilterAction GetFilterAction(IPAddress address);
	}

	/// <summary>
	/// Resolves addresses against the rules whose masks are host or domain names.
	/// </summary>
	public interface IPFilterResolver
	{
		/// <summary>
		/// Returns the name rule that matches the address, or null if none does (or the
		/// address has not been resolved yet).
		/// </summary>
		ConfigDataSet.IPFilterRuleRow Resolve(IPAddress address);
	}

	/// <summary>
	/// Called when an address has been banned automatically.
	/// </summary>
	public delegate void AutoBanEventHandler(IPAddress address);
}
