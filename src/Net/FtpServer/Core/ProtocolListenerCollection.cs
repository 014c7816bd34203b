using System.Collections;
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The protocol listeners of one site. Enumeration walks a snapshot, so listeners may be
	/// added or removed meanwhile.
	/// </summary>
	internal class ProtocolListenerCollection : IEnumerable<ProtocolListener>
	{
		private List<ProtocolListener> listeners = new List<ProtocolListener>();

		internal void Add(ProtocolListener listener)
		{
			lock (listeners)
			{
				listeners.Add(listener);
			}
		}

		/// <summary>
		/// The number of listeners.
		/// </summary>
		internal int GetCount()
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
			foreach (ProtocolListener listener in Snapshot())
				listener.Start();
		}

		/// <summary>
		/// Stops every listener and closes its connections.
		/// </summary>
		internal void Stop()
		{
			foreach (ProtocolListener listener in Snapshot())
				listener.Stop();
		}

		/// <summary>
		/// Stops accepting on every listener; open connections keep running.
		/// </summary>
		internal void Close()
		{
			foreach (ProtocolListener listener in Snapshot())
				listener.Close();
		}

		/// <summary>
		/// Removes every listener.
		/// </summary>
		internal void Clear()
		{
			lock (listeners)
			{
				foreach (ProtocolListener listener in listeners)
					listener.Invalidate();
				listeners.Clear();
			}
		}

		/// <summary>
		/// Removes one listener.
		/// </summary>
		internal void Remove(ProtocolListener listener)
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
		internal Dictionary<ProtocolListener, ProtocolStatus> GetStatuses()
		{
			Dictionary<ProtocolListener, ProtocolStatus> statuses = new Dictionary<ProtocolListener, ProtocolStatus>();
			foreach (ProtocolListener listener in Snapshot())
				statuses[listener] = listener.Status;
			return statuses;
		}

		private List<ProtocolListener> Snapshot()
		{
			lock (listeners)
			{
				return new List<ProtocolListener>(listeners);
			}
		}

		public IEnumerator<ProtocolListener> GetEnumerator()
		{
			return Snapshot().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
