using System;
using System.Linq;
using EnterpriseDT.Net.Ftp;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Extension is a class that can be inherited from to quickly 
    /// create an custom server plug-in object. 
    /// </summary>
    public class Extension : PlugIn
    {
        /// <summary>
        /// Holds the PlugInInfo object which can be used by descendant objects 
        /// in their initialization routines.
        /// </summary>
        protected IPlugInInfo plugInInfo;

        #region IPlugIn Members

        /// <remarks>
        /// The server calls this method to initialize the plug-in.
        /// </remarks>
        public override void Initialize(IPlugInInfo info)
        {
            // Subclasses that override Initialize must call this, or the Extension properties
            // throw on a null plugInInfo.
            plugInInfo = info;
        }

        #endregion

        /// <summary>
        /// Returns the plug-in configuration
        /// </summary>
        public string ExtensionConfiguration
        {
            get { return plugInInfo.PlugInConfiguration; }
        }

        public string ExtensionConfigurationPath
        {
            get { return plugInInfo.PlugInConfigurationPath; }
        }
        
        /// <summary>
        /// Returns the plug-in's assigned identifier
        /// </summary>
        public Guid ExtensionIdentifier
        {
            get { return plugInInfo.PlugInIdentifier; }
        }
        
        /// <summary>
        /// Returns the plug-in's name
        /// </summary>
        public string ExtensionName
        {
            get { return plugInInfo.PlugInName; }
        }
     
		/// <summary>
		/// Called by the server to release the plug-in - any
		/// clean-up code should be placed here.
		/// </summary>
        public override void Dispose()
		{
		}
    }
}
