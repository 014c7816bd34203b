using System;
using System.Net;
using System.Runtime.InteropServices;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

#pragma warning disable 1591

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// Encapsulates an active connection to a network share, and provides facility unc
	/// </summary>
	public class NetworkConnection
	{
		private Logger logger = Logger.GetLogger("NetworkConnection");

		private string networkName;
		private string user;
		private NetworkCredential credentials;
		private bool isConnected;

		/// <summary>
		/// Guards isConnected and contextCount against concurrent activation, release and timer
		/// callbacks.
		/// </summary>
		private object connectionChangeLock = new object();
		private int contextCount;

		private System.Timers.Timer disconnectTimer;

		[StructLayout(LayoutKind.Sequential)]
		public class NetResource
		{
			public ResourceScope Scope;
			public ResourceType ResourceType;
			public ResourceDisplaytype DisplayType;
			public int Usage;
			public string LocalName;
			public string RemoteName;
			public string Comment;
			public string Provider;
		}

		/// <summary>
		/// Creates an instance of the <see cref="NetworkConnection"/> class.
		/// </summary>
		/// <param name="networkName">Name of the network.</param>
		/// <param name="credentials">The credentials.</param>
		public NetworkConnection(string networkName, NetworkCredential credentials)
		{
			this.networkName = networkName;
			this.credentials = credentials;
			this.user = string.IsNullOrEmpty(credentials.Domain) ? credentials.UserName : string.Format(@"{0}\{1}", credentials.Domain, credentials.UserName);
		}

		/// <summary>
		/// Activates this instance.
		/// </summary>
		/// <returns>A reference count decrementer, which is ideally passed straight into a "using" call.</returns>
		public IDisposable Activate()
		{
			// The first activation connects; each activation must be balanced by disposing the
			// returned object.
			RegisterContext();
			return new ContextDecrementer(() => DeregisterContext());
		}

		/// <summary>
		/// Disconnects this instance.
		/// </summary>
		/// <exception cref="VirtualFileIOException">If there is an error performing the network
		/// disconnection.</exception>
		public void Disconnect()
		{
			lock (connectionChangeLock)
			{
				if (!isConnected)
				{
					return;
				}
				// State is cleared before the Win32 call, so a failed cancel still leaves the
				// instance marked disconnected and the count at zero.
				isConnected = false;
				contextCount = 0;
				CancelDelayedDisconnect();
				// Passing true forces the connection closed even if files are open on it.
				var result = WNetCancelConnection2(networkName, 0, true);
				if (result != 0)
				{
					var lastWin32Error = Marshal.GetLastWin32Error();
					var win32ErrorMessage = Win32Error.GetErrorMessage(lastWin32Error);
					throw new VirtualFileIOException("Error disconnecting to remote share " + this.ToString() + ": " + result + " / " + lastWin32Error + " / " + win32ErrorMessage + " ");
				}
				logger.Debug("Disconnected from " + this.ToString());
			}
		}

		/// <summary>
		/// Delay disconnecting, in the event that the connection is reused some time shortly after
		/// the last use.
		/// </summary>
		private void DelayedDisconnect()
		{
			// One timer is reused across idle periods; restarting it pushes the disconnect back to
			// a full delay.
			if (disconnectTimer == null)
			{
				var logTag = Logger.GetTag();
				disconnectTimer = new System.Timers.Timer();
				disconnectTimer.Elapsed += (sender, e) =>
				{
					try 
					{
						// The timer runs on a pool thread, so the log tag of the scheduling thread
						// is reapplied there.
						Logger.SetTag(logTag);
						lock (connectionChangeLock)
						{
							if (isConnected && contextCount == 0)
							{
								Disconnect();
							}
						}
					} 
					catch (Exception ex) 
					{
						logger.Error("Error while disconnecting", ex);
					}
					finally
					{
						Logger.ClearTag();
					}
				};
			}
			else
			{
				disconnectTimer.Stop();
			}

			logger.Debug("Will disconnect " + this.ToString() + " in " + DISCONNECT_DELAY + "ms");
			disconnectTimer.Interval = DISCONNECT_DELAY; // ms
			disconnectTimer.Start();
		}

		private void CancelDelayedDisconnect()
		{
			if (disconnectTimer != null)
			{
				logger.Debug("Cancelling scheduled disconnect for " + this.ToString());
				disconnectTimer.Stop();
				// The timer is dropped, so the next idle period builds a fresh one.
				disconnectTimer = null;
			}
		}

		private void RegisterContext()
		{
			lock (connectionChangeLock)
			{
				// Only the first user connects; later users share the existing connection.
				if (contextCount == 0)
				{
					Connect();
				}
				CancelDelayedDisconnect();
				contextCount++;
				logger.Debug("Registering context for network connection (" + this.ToString() + "): count=" + contextCount);
			}
		}

		private void DeregisterContext()
		{
			lock (connectionChangeLock)
			{
				contextCount--;
				logger.Debug("Deregistering context for network connection (" + this.ToString() + "): count=" + contextCount);
				// When the last user leaves, the share stays connected for DISCONNECT_DELAY ms in
				// case it is reused.
				if (contextCount == 0)
				{
					DelayedDisconnect();
				}
			}
		}

		[DllImport("mpr.dll")]
		private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);
		[DllImport("mpr.dll")]
		private static extern int WNetCancelConnection2(string name, int flags, bool force);

		/// <summary>
		/// Connect to the remote share.
		/// </summary>
		/// <exception cref="VirtualFileIOException">Thrown if the remote share
		/// connection cannot be initialised.</exception>
		private void Connect()
		{
			// Flags 0 makes a temporary connection that is not remembered across logons.
			var result = WNetAddConnection2(new NetResource {
																Scope = ResourceScope.GlobalNetwork,
																ResourceType = ResourceType.Disk,
																DisplayType = ResourceDisplaytype.Share,
																RemoteName = networkName
															}
										  , credentials.Password, user, 0);

			// WNetAddConnection2 returns 0 on success; the returned code and the last Win32 error
			// both go into the message.
			if (result != 0)
			{
				var lastWin32Error = Marshal.GetLastWin32Error();
				var win32ErrorMessage = Win32Error.GetErrorMessage(lastWin32Error);
				throw new VirtualFileIOException("Error connecting to remote share " + this.ToString() + ": "
					+ result + " / " + lastWin32Error + " / " + win32ErrorMessage + " ");
			}
			// Set only after a successful call, so a failed connect leaves the instance
			// disconnected.
			isConnected = true;
			logger.Debug("Connected to " + this.ToString());
		}

		/// <summary>
		/// Conver this instance to a string.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents the current <see cref="Object"/>.
		/// </returns>
		public override string ToString()
		{
			return user + "@" + networkName;
		}

		/// <summary>
		/// The time to wait between the last use of the connection and when it is
		/// actually disconnected (in ms).
		/// </summary>
		private const int DISCONNECT_DELAY = 300000;

		/// <summary>
		/// This instance creates one of these "decrementers", which instead of allowing the instancer
		/// to perform a deregistration context, instead do it on behalf of the instancer when the context
		/// deal is disposed.
		/// </summary>
		private class ContextDecrementer : IDisposable
		{
			private readonly Action decrementCallback;

			public ContextDecrementer(Action decrementCallback)
			{
				this.decrementCallback = decrementCallback;
			}

			public void Dispose()
			{
				// Disposing twice would decrement the count twice.
				decrementCallback();
			}
		}

		public enum ResourceScope
		{
			Connected = 1,
			GlobalNetwork,
			Remembered,
			Recent,
			Context
		};

		public enum ResourceType
		{
			Any = 0,
			Disk = 1,
			Print = 2,
			Reserved = 8,
		}

		public enum ResourceDisplaytype
		{
			Generic = 0x0,
			Domain = 0x01,
			Server = 0x02,
			Share = 0x03,
			File = 0x04,
			Group = 0x05,
			Network = 0x06,
			Root = 0x07,
			Shareadmin = 0x08,
			Directory = 0x09,
			Tree = 0x0a,
			Ndscontainer = 0x0b
		}
	}
}
