using System.Collections;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Core;
using Listener = yQ4jSMIOOhwpcDRMsIVc.C7guYrIONql0QvQu9K0M;

namespace hUSRlNIASHIY0vM3CvxS
{
	/// <summary>
	/// The protocol listeners of one site. Enumeration walks a snapshot, so listeners may be
	/// added or removed meanwhile.
	/// </summary>
	internal class WR1lGQIAdBFLsqr9ZfjD : IEnumerable<Listener>
	{
		private List<Listener> listeners = new List<Listener>();

		internal void Add(Listener listener)
		{
			lock (listeners)
			{
				listeners.Add(listener);
			}
		}

		/// <summary>
		/// The number of listeners.
		/// </summary>
		internal int JjZIAbva7Gv()
		{
			lock (listeners)
			{
				return listeners.Count;
			}
		}

		/// <summary>
		/// Starts every listener; each binds the addresses it is not listening on yet.
		/// </summary>
		internal void Start()
		{
			foreach (Listener listener in Snapshot())
				listener.Start();
		}

		/// <summary>
		/// Stops every listener and closes its connections.
		/// </summary>
		internal void Stop()
		{
			foreach (Listener listener in Snapshot())
				listener.Stop();
		}

		/// <summary>
		/// Stops accepting on every listener; open connections keep running.
		/// </summary>
		internal void Close()
		{
			foreach (Listener listener in Snapshot())
				listener.Close();
		}

		/// <summary>
		/// Removes every listener.
		/// </summary>
		internal void y8TIA1EfJS0()
		{
			lock (listeners)
			{
				foreach (Listener listener in listeners)
					listener.Invalidate();
				listeners.Clear();
			}
		}

		/// <summary>
		/// Removes one listener.
		/// </summary>
		internal void QDjIAv2v2A2(Listener listener)
		{
			lock (listeners)
			{
				if (listeners.Remove(listener))
					listener.Invalidate();
			}
		}

		/// <summary>
		/// The current status of each listener.
		/// </summary>
		internal Dictionary<Listener, ProtocolStatus> fxAIAsN8d35()
		{
			Dictionary<Listener, ProtocolStatus> statuses = new Dictionary<Listener, ProtocolStatus>();
			foreach (Listener listener in Snapshot())
				statuses[listener] = listener.Status;
			return statuses;
		}

		private List<Listener> Snapshot()
		{
			lock (listeners)
			{
				return new List<Listener>(listeners);
			}
		}

		public IEnumerator<Listener> GetEnumerator()
		{
			return Snapshot().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
