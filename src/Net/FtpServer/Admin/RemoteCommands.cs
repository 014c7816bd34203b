using System;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Server plug-in that gives access to the objects used to
	/// remotely administer the server.
	/// </summary>
	public partial class RemoteCommands : PlugIn
	{
		/// <summary>
		/// Object provider, available after a successful call to initialize().
		/// </summary>
		private IObjectProvider objectProvider;

		/// <summary>
		/// Called by the FTP server and communicates information about
		/// the plug-in.
		/// </summary>
		/// <param name="info">Plug-in information</param>
		public override void Initialize(IPlugInInfo info)
		{
			// Each property below looks its object up through this provider on every access.
			// Before Initialize runs, the provider is null and every property throws.
			this.objectProvider = info.ObjectProvider;
		}

		/// <summary>
		/// Dispose the plug-in.
		/// </summary>
		public override void Dispose()
		{
		}

		/// <summary>
		/// Gets the server instance.
		/// </summary>
		/// <value>The server.</value>
		internal Server Server
		{
			get
			{
				// If the provider returns another type under this key, the cast throws. A null
				// result is returned as null.
				return (Server) this.objectProvider.GetObject("server");
			}
		}

		/// <summary>
		/// Gets the server configuration, in read-only mode.
		/// </summary>
		/// <value>The configuration set.</value>
		internal ConfigDataSet ConfigSetReadOnly
		{
			get
			{
				return this.Server.ConfigDataSetReadOnly;
			}
		}

		/// <summary>
		/// Gets the configuration store.
		/// </summary>
		/// <value>The configuration store.</value>
		internal IConfigStore ConfigStore
		{
			get
			{
                return this.Server.ConfigStore;
            }
		}

        /// <summary>
        /// Gets the edition.
        /// </summary>
        /// <value>The edition.</value>
        internal Edition Edition
        {
            get
            {
                // The edition is read from the read-only configuration on each access, so it
                // follows whatever configuration the server currently holds.
                return ConfigSetReadOnly.ConfigEdition;
            }
        }

		/// <summary>
		/// Gets the current site.
		/// </summary>
		/// <value>The site.</value>
		internal Site Site
		{
			get
			{
				return (Site) this.objectProvider.GetObject("site");
			}
		}

        /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <value>The session.</value>
        internal Session Session
		{
			get
			{
				return (Session) this.objectProvider.GetObject("session");
			}
		}

		/// <summary>
		/// Gets the user currently logged-in.
		/// </summary>
		/// <value>The user.</value>
		internal ServerUser User
		{
			get
			{
				return (ServerUser) this.objectProvider.GetObject("user");
			}
		}
	}
}
