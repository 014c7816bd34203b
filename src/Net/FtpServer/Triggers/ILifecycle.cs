using System;
using EnterpriseDT.Net.FtpServer.Trigger;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A plug-in that is told of the server's life-cycle and session events.
	/// </summary>
	public interface ILifecycle
	{
		/// <summary>Handles one event.</summary>
		void OnTriggerEvent(TriggerEvent eventInfo);
	}
}
