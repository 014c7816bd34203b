using System;
using EnterpriseDT.Net.FtpServer.Email;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// The names under which the configuration and the e-mail sender use the global settings.
	/// </summary>
	internal partial class Globals : IAutoNotifyConfiguration, Core.IServerConfig
	{
		public int GetVersionMajor()
		{
			return GetMajorVersion();
		}

		public int GetVersionMiddle()
		{
			return GetMiddleVersion();
		}

		public int GetVersionMinor()
		{
			return GetMinorVersion();
		}

		public Edition GetConfigEdition()
		{
			return GetEdition();
		}

		public void SetConfigEdition(Edition edition)
		{
			SetEdition(edition);
		}

		/// <summary>Raises the events of the settings that changed in the Global row.</summary>
		internal void HandleGlobalsRowChanged(System.Data.DataRowChangeEventArgs e)
		{
			OnGlobalRowChanged(e);
		}

		public bool HasProcessRuleSettingChanges()
		{
			return HasProcessChanges();
		}

		public bool HasEmailNotificationSettingChanges()
		{
			return HasSmtpChanges();
		}

		public bool HasOtherEventSettingChanges()
		{
			return HasAuditChanges();
		}

		public bool HasAdditionalEventSettingChanges()
		{
			return HasEventRecordingChanges();
		}

		/// <summary>Raised when an SMTP setting changed.</summary>
		public event EventHandler OnEmailConfigurationChanged
		{
			add { SmtpSettingsChanged += value; }
			remove { SmtpSettingsChanged -= value; }
		}
	}
}
