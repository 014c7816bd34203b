using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Supplies the description of a <see cref="MonitorSpec"/>.
	/// </summary>
	public delegate string ToStringDelegate(MonitorSpec spec);
}
