using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The part of a session that tells the server's triggers (e-mail, audit, process rules,
	/// event recording) what its user does.
	/// </summary>
	public abstract partial class ServerSession
	{
		private bool logInPosted;

		/// <summary>
		/// Posts an event of the session's user to the triggers: a log-in (refused if
		/// <paramref name="ex"/> is set), or a transfer or change of a file or folder, which is
		/// posted only once a user is set. The log-out is posted when a session whose log-in was
		/// posted closes.
		/// </summary>
		/// <param name="type">the event</param>
		/// <param name="path">the virtual path of the file or folder, or null</param>
		/// <param name="oldPath">the path before a rename, or null</param>
		/// <param name="bytesTransferred">bytes uploaded or downloaded</param>
		/// <param name="ex">why the log-in or transfer failed, or null</param>
		internal virtual void PostEvent(TriggerEventType type, string path, string oldPath, long bytesTransferred, Exception ex)
		{
			if (type == TriggerEventType.LogIn)
				logInPosted |= ex == null;
			else if (user == null)
				return;
			Triggers.TriggerManager triggers = site != null ? site.Server.TriggerManager : null;
			if (triggers != null)
				triggers.OnSessionEvent(type, this, path, oldPath, bytesTransferred, ex);
		}

		/// <summary>
		/// Posts the log-out if the session's log-in was posted.
		/// </summary>
		private void PostLogOut()
		{
			if (logInPosted)
			{
				logInPosted = false;
				PostEvent(TriggerEventType.LogOut, null, null, 0, null);
			}
		}
	}
}
