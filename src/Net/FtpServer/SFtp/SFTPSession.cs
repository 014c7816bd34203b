using System;
using System.Globalization;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.SFtp 
{
	/// <summary>
	/// Represents an SFTP session - all state of the session is encapsulated in
	/// this class.
	/// </summary>
	internal class SFTPSession : Session 
    {		
		internal SFTPSession(Site site, SFTPServerTransport xport) 
            :   base(site, xport)
		{
			// The culture starts as the site default and is assigned directly, bypassing the
			// support check in the UserCulture setter.
			_log = Logger.GetLogger("SFTPSession");
			_locale = CultureInfo.GetCultureInfo(site.Configuration.DefaultCulture);			
		}
		
		/*
		 *  Accessors and mutators
		 */
		internal SFTPServerTransport SFTPConnection
		{
			get
			{
				// The constructor hands the base an SFTPServerTransport, and this cast relies on
				// that.
				return (SFTPServerTransport)Connection;
			}			
		}
		
		/// <summary>
		/// Gets and sets the versions string.
		/// </summary>
		/// <value>Versions string.</value>
		internal string StrVersion
		{
			get
			{
				return _strVersion;
			}
			set
			{
				_strVersion = value;
			}
		}
		
		///<summary>
		/// Returns the previous protocol state
		///</summary>
		///<returns>The previous protocol state</returns>
		internal ProtocolState GetPreviousProtocolState()
		{
			return _previousProtocolState;
		}
		
		/// <summary>
		/// Returns the current protocol state
		/// </summary>
		/// <returns>The current protocol state</returns>
		internal ProtocolState GetCurrentProtocolState()
		{
			lock (this)
			{				
				return _protocolState;
			}
		}
		
		/// <summary>
		/// Sets the protocol state to the new state and sets the 
		/// previous state to the old protocol state.
		/// </summary>
		/// <param name="newState">The new protocol state.</param>
		internal void SetProtocolState(ProtocolState newState)
		{			
			// The previous and current states change under the same lock that
			// GetCurrentProtocolState takes, so a reader of the current state sees either the old
			// value or the new one.
			lock (this)
			{
				if ( _log.DebugEnabled ) 
				{
					_log.Debug("Current="+_protocolState+", previous="+
						_previousProtocolState+", new state="+newState);				
				}
				// The old state must be saved before it is overwritten, or the previous state is
				// lost.
				_previousProtocolState = _protocolState;
				_protocolState = newState;					
			}
		}
		
		/// <summary>
		/// Returns <see langword="true"/> if the server is in client (data) mode, 
		/// and awaiting a connection from another server. Only applies to FXP.
		/// </summary>		
		internal bool ClientModeListening
		{
			get
			{
				return _clientModeListening;
			}
			set { _clientModeListening = value; }
		}
		
		/// <summary>
		/// Current concurrent request count
		/// </summary>
		internal int ConcurrentRequests
		{
			get
			{
				return _concurrentRequests;
			}
			set 
			{ 
				_concurrentRequests = value; 
			}
		}
		
		internal SshPacketHandler Ph
		{
			get
			{
				return _ph;
			}
			set
			{
				_ph = value;
			}
		}

		///<summary>
		/// Gets/sets the user's culture info
		///</summary>
		internal CultureInfo UserCulture
		{
			get
			{
				return _locale;
			}
			set 
			{ 
				// An unsupported culture is rejected with an exception and the current culture is
				// kept.
				if (!GetSiteConfiguration().SupportsCulture(value))
					throw new NotSupportedException("Culture, "+value.Name+", is not supported.");
				
				_locale = value;
			}
		}

        internal override void StartLoginTimeout()
        {
            // login timeout
            int to = Site.SFTPConfiguration.TimeoutLogin;
            // A timeout of zero or less disables the login timer.
            if (to > 0)
            {
                _log.Log(EnterpriseDT.Util.Debug.Level.DEBUG, "Launching login timeout ({0} ms): {1}", to, Name);
                // The timer entry is keyed by the session id and wraps timeoutLogin.
                Site.Server.GetTimer().Add(to, GetSessionId(), new Runner(timeoutLogin));
            }
        }
		
		/// <summary>
		/// Closes the session when login does not finish in time. Exceptions from Close are logged,
		/// not rethrown, so the log tag is always cleared afterwards.
		/// </summary>
		private void timeoutLogin()
		{
			Logger.SetTag(LogTag);
			try
			{
				_log.Warn("TimeoutLogin: {0}", null, GetSessionId());
				this.Close();
			}
			catch (Exception e)
			{
				_log.Error("OnIdleTimeout", e);
			}			
			Logger.ClearTag();
		}
        
		/*
		 *  Private members and methods
		 */		
		
		private Logger _log;			  // class logger
		private string _strVersion;		 // versions string
		private bool _clientModeListening;		// are we listening as a data connection (fxp)
		private int _concurrentRequests;        // number of concurrently executing requests
		private SshPacketHandler _ph;           // handler for reading packets from client
		private ProtocolState _protocolState;	// current protocol state
		private ProtocolState _previousProtocolState; // previous protocol state
		private CultureInfo _locale;			// the user's locale
	}
}
