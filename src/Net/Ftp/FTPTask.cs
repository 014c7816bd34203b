namespace EnterpriseDT.Net.Ftp
{
	using System;
	using System.Threading;

	/// <summary>
	/// An asynchronous operation of a connection (the IAsyncResult of the Begin/End methods).
	/// </summary>
	public class FTPTask : IAsyncResult
	{
		private readonly MethodIdentifier methodIdentifier;
		private readonly AsyncCallback callback;
		private readonly object asyncState;
		private readonly ManualResetEvent done = new ManualResetEvent(false);
		private volatile bool isCompleted;
		private object result;
		private Exception error;

		internal FTPTask(MethodIdentifier methodIdentifier, AsyncCallback callback, object asyncState)
		{
			this.methodIdentifier = methodIdentifier;
			this.callback = callback;
			this.asyncState = asyncState;
		}

		public MethodIdentifier MethodIdentifier
		{
			get { return methodIdentifier; }
		}

		public object AsyncState
		{
			get { return asyncState; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get { return done; }
		}

		public bool CompletedSynchronously
		{
			get { return false; }
		}

		public bool IsCompleted
		{
			get { return isCompleted; }
		}

		/// <summary>
		/// The exception the task ended with, or null.
		/// </summary>
		public Exception Error
		{
			get { return error; }
		}

		internal void Complete(object result, Exception error)
		{
			this.result = result;
			this.error = error;
			isCompleted = true;
			done.Set();
			if (callback != null)
				callback(this);
		}

		/// <summary>
		/// Blocks until the task has finished; rethrows the exception it ended with.
		/// </summary>
		public void WaitForCompletion()
		{
			done.WaitOne();
			if (error != null)
				throw error;
		}

		/// <summary>
		/// The value the task's method returned.
		/// </summary>
		public object GetResult()
		{
			return result;
		}
	}
}
