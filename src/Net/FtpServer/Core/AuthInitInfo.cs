using System;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// Initialization information about the authenticator.
	/// We wrap the configdataset AuthenticatorRow with this class.
	public class AuthInitInfo : IAuthInitInfo
	{
		
		ConfigDataSet.AuthenticatorRow authRow;
		private string logInAsUsername;

		Edition configEdition;

		public AuthInitInfo(Edition configEdition, ConfigDataSet.AuthenticatorRow authenticatorRow)
		{
			this.configEdition = configEdition;

			this.authRow = authenticatorRow;
			this.logInAsUsername = authenticatorRow.UserRow.UserName;
		}

		internal Edition ConfigurationEdition
		{
			get
			{
				return configEdition;
			}
		}

		/// The aSiteID that has been configured for this authenticator instance.
		/// You can use this ID to load site specific configuration details from
		/// your configuration system.
		public Guid SiteID
		{
			get
			{
				return (System.Guid)this.authRow.SiteID;
			}
		}

		/// The site name that has been configured for this authenticator instance.
		public String SiteName
		{
			get
			{
				return (System.String)this.authRow.SiteRow.Name;
			}
		}

		/// The plugin instance id that has been configured for this authenticator instance.
		public Guid PlugInID
		{
			get
			{
				return (System.Guid)this.authRow.PlugInID;
			}
		}

		/// The plugin instancename that has been configured for this authenticator instance.
		public String PlugInName
		{
			get
			{
				return (System.String)this.authRow.PlugInRow.Name;
			}
		}

		/// The UserID that has been configured for this authenticator instance.
		/// This property is for this instance of the authenticator only. You should
		/// not set this, it is only provided as a helper variable to load this instances
		/// configuration data from the configuration store.
		/// Use AutoCreateHomeOverrides to force the creation of the this users per client
		/// home folder overrides.
		public Guid LogInAsUserID
		{
			get
			{
				return (System.Guid)this.authRow.UserID;
			}
		}

		/// The username that has been configured for this authenticator instance.
		/// This property is for this instance of the authenticator only. You should
		/// not set this, it is only provided as a helper variable to load this instances
		/// configuration data from the configuration store.
		public String LogInAsUserName
		{
			get
			{
				return logInAsUsername;
			}
			set
			{
				logInAsUsername = value;
			}
		}

		public String Configuration
		{
			get
			{
				if(this.authRow.IsConfigurationNull())
				{
					return null;
				}
				else
				{
					return (System.String)this.authRow.Configuration;
				}
			}
		}

	
	}
}
