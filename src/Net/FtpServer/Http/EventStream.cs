using System;
using System.IO;
using System.Threading;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// A stream of server-sent events: a web app writes events into it while the response
	/// reads them out. A read waits until an event arrives; once the writer closes the stream,
	/// reads return 0 and the response ends.
	/// </summary>
	internal class EventStream : Stream
	{
		private readonly MemoryStream pending = new MemoryStream();
		private readonly object sync = new object();
		private bool completed;

		/// <summary>
		/// True: the response must end on the first empty read rather than wait for more
		/// data, as it does for files still being written.
		/// </summary>
		internal bool EndsOnEmptyRead()
		{
			return true;
		}

		/// <summary>
		/// Ends the stream: reads return what is left, then 0.
		/// </summary>
		internal void Complete()
		{
			lock (sync)
			{
				completed = true;
				Monitor.PulseAll(sync);
			}
		}

		/// <inheritdoc/>
		public override int Read(byte[] buffer, int offset, int count)
		{
			lock (sync)
			{
				while (pending.Length == 0 && !completed)
					Monitor.Wait(sync);
				if (pending.Length == 0)
					return 0;
				byte[] data = pending.GetBuffer();
				int n = (int)Math.Min(count, pending.Length);
				Array.Copy(data, 0, buffer, offset, n);
				int rest = (int)pending.Length - n;
				Array.Copy(data, n, data, 0, rest);
				pending.SetLength(rest);
				return n;
			}
		}

		/// <inheritdoc/>
		public override void Write(byte[] buffer, int offset, int count)
		{
			lock (sync)
			{
				if (completed)
					throw new ObjectDisposedException("event stream");
				pending.Seek(0, SeekOrigin.End);
				pending.Write(buffer, offset, count);
				Monitor.PulseAll(sync);
			}
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			Complete();
			base.Dispose(disposing);
		}

		/// <inheritdoc/>
		public override bool CanRead { get { return true; } }

		/// <inheritdoc/>
		public override bool CanWrite { get { return !completed; } }

		/// <inheritdoc/>
		public override bool CanSeek { get { return false; } }

		/// <inheritdoc/>
		public override long Length { get { throw new NotSupportedException(); } }

		/// <inheritdoc/>
		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <inheritdoc/>
		public override void Flush()
		{
		}

		/// <inheritdoc/>
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		/// <inheritdoc/>
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
	}
}
