using System;
using EnterpriseDT.Util;
using Debug = EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Base class for server plug-ins.
    /// </summary>
    public abstract class PlugIn : IPlugIn, IDisposable
    {                   
        /// <summary>
        /// Empty until the host assigns an identifier through PlugInIdentifier; a new instance
        /// carries Guid.Empty.
        /// </summary>
        Guid pluginId = Guid.Empty;
        /// <summary>
        /// Null until SetLogTag is called, so GetLogTag may return null before the host wires
        /// logging.
        /// </summary>
        Debug.ILogTag logTag;        
    
        /// <summary>Initializes plugin</summary>
        public abstract void Initialize(IPlugInInfo info);        

        #region IDisposable
                
        /// <summary>Disposes resources allocated by plug-in instance</summary>
        public abstract void Dispose();

        #endregion       

        #region IPlugIn

        /// <summary>
        /// Gets the identifier of plugin
        /// </summary>
        public Guid PlugInIdentifier
        {
            get { return pluginId; }
            set { pluginId = value; }
        }

        /// <summary>
        /// Called when a session has logged in
        /// </summary>
        public virtual void OnLoggedIn(ISession session)
            {}
        #endregion  
            
        /// <summary>
        /// Internal accessors keep the log tag out of the public plug-in contract while letting the
        /// host set and read it.
        /// </summary>
        internal Debug.ILogTag GetLogTag()
        {
            return logTag;
        }

        internal void SetLogTag(Debug.ILogTag value)
        {
            logTag = value;
        }

        /// <summary>
        /// Called by the plug-in manager once Initialize has succeeded, to hand over the log
        /// tag the plug-in logs under.
        /// </summary>
        internal void Init(Debug.ILogTag logTag)
        {
            SetLogTag(logTag);
        }
    }
}
