using System;
using System.Threading;
using EnterpriseDT.Util.Debug;


namespace EnterpriseDT.Mirror {
	/// <summary>
	/// Internal class used by async operations to simulate completed
	/// IAsyncResults.
	/// </summary>
	internal class AsyncResult : IAsyncResult {

		/// <summary>
		/// Completion is signalled once to the callback and also through a lazily created
		/// ManualResetEvent for waiting threads.
		/// </summary>
		private bool completed;	
		private object state;
		private object monitorHolder;
		private ManualResetEvent waitHandle;
		private Exception asyncException;
		private AsyncCallback callback;
		
		private Logger log;
		
		internal AsyncResult(AsyncCallback receiveCallback, 
				object asyncState, object sendMonitor) {
			state = asyncState;
			completed = false;
			monitorHolder = sendMonitor;
			callback = receiveCallback;
			// Assign a sequential ID to this result
			lock (idLock) {
				id = nextId++;
			}
		
			// Below DEBUG, log stays null and all logging is skipped.
			if (Logger.CurrentLevel.GetLevel() >= Level.DEBUG.GetLevel())
				log = Logger.GetLogger("AsyncResult");
		}
		
		/// <summary>
		/// Sets the response as complete, and notifies all observers, 
		/// (callback, sending thread) of the IAsyncResult of the change.
		/// </summary>
		public void NotifyResponseCompletion() {
			NotifyCompletion(this.AsyncException);
		}
		
		/// <summary>
		/// Sets the response as complete, along with an exception if applicable,
		/// and notifies all observers, (callback, sending thread) of the 
		/// IAsyncResult of the change.
		/// </summary>
		public void NotifyCompletion(Exception th) {
		
			bool invokeCallback = false;
			lock (this) {
				// Find out first if the callback is required - must release
				// IAsyncResult lock before calling, to avoid deadlock if the
				// thread that is calling Send happens to check the IAsyncResult
				// for completion.
				invokeCallback = callback != null && !completed;
				if (log != null)
					log.Log(Level.ALL, "Notify setting completed: {0} {1}", (th == null ? "null" : th.Message), id);
				asyncException = th;
				completed = true;
			}
			
			try{
				if (invokeCallback) {
					if (log != null)
						log.Log(Level.ALL, "Notify callback: {0}", id);
					
					// The caller must hold sendMonitor's lock, or Monitor.Exit throws. The lock is
					// released so the callback can take it.
					if (monitorHolder != null) Monitor.Exit(monitorHolder);
					try {
						callback(this);
					}
					catch (Exception e) {
						if (log != null)
							log.Error("Exception thrown by receive callback", e);
					}
				}
			} finally {
				// The lock is retaken before returning, so the caller's lock state is as it was.
				if (invokeCallback && monitorHolder != null)
					Monitor.Enter(monitorHolder);
					
				// Now notify any threads waiting using the IAsyncWaitHandle.
				lock (this) {
					if (log != null)
						log.Log(Level.ALL, "Notify setting wait: {0}", id);
					((ManualResetEvent)this.AsyncWaitHandle).Set();
				}
			}
		}
		
		/// <summary>
		/// Blocks the calling thread until the IAsyncResult shows completion.
		/// </summary>
		public bool WaitSpecific(int millis) {
			lock (this) {
				if (this.IsCompleted) {
					if (log != null)
						log.Log(Level.ALL, "WaitOne completed: {0}", id);
					return true;
				}
				// If timeout is requested as 0, override to -1.
				if (millis == 0)
					millis = Timeout.Infinite;
				if (log != null)
					log.Log(Level.ALL, "WaitOne begin: {0} {1}", millis, id);
				// The lock on this is released while blocking, so NotifyCompletion can take it and
				// signal.
				Monitor.Exit(this);
				bool didwait = AsyncWaitHandle.WaitOne(millis, false);
				Monitor.Enter(this);
				
				if (log != null)
					log.Log(didwait ? Level.ALL : Level.DEBUG, "WaitOne end: {0} {1}", didwait, id);
				return didwait;
			}
		}

	  public WaitHandle AsyncWaitHandle {

		get {
			lock (this) {
				if (waitHandle == null) {
					// Starts in the completed state, so a handle made after completion is already
					// signalled.
					waitHandle = new ManualResetEvent(completed);
				}
				return waitHandle;
			}
		}
	  }

	  public Exception AsyncException {
		get {
			return asyncException;
		}
		set {
			if (log != null)
				log.Log(Level.ALL, "Setting AsyncException: {0}", value != null ? value.Message : "null");
			asyncException = value;
		}
	  }

	  public bool IsCompleted {
		get {
			return completed;
		}
	  }

	  public bool CompletedSynchronously {
		get {
			return false;
		}
	  }

	  public object AsyncState {
		get {
			return state;
		}
	  }
	  
	  /// <summary>
	  /// Retrieves an ID for this IAsyncResult.
	  /// </summary>
	  public long Id {
		get {
			return id;
		}
	  }
	  
	  private static object idLock = new object();
	  private static long nextId = 0;
	  private long id;

	}
	
}
