using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// A pipe between a transfer with an outside server and a client of this server. The
	/// transfer side and the client side each get one end: <see cref="Proxy"/> is written to and
	/// <see cref="Target"/> is read from. Reading a download, the transfer writes Proxy and the
	/// client reads Target; writing an upload, the client writes Proxy and the transfer reads
	/// Target. The transfer reports its end with <see cref="Complete"/>. If the other side waits
	/// longer than the stall timeout, or the client closes its end before the end of a download,
	/// <see cref="Cancel"/> is raised so the transfer can be stopped.
	/// </summary>
	public class ConnectionProgressStream
	{
		private static readonly Logger log = Logger.GetLogger("ConnectionProgressStream");

		/// <summary>Which way the data goes, seen from this server's client.</summary>
		public enum Direction
		{
			/// <summary>The client reads (a download from the outside server).</summary>
			Read,
			/// <summary>The client writes (an upload to the outside server).</summary>
			Write
		}

		/// <summary>Most bytes buffered between the ends before the writer waits.</summary>
		private const int MAX_BUFFERED = 1024 * 1024;

		private readonly object sync = new object();
		private readonly Queue<byte[]> chunks = new Queue<byte[]>();
		private readonly Direction direction;
		private readonly long length;
		private readonly int stallTimeout;
		private readonly bool waitOnClose;
		private readonly bool throwOnClose;
		private readonly PipeEnd proxy;
		private readonly PipeEnd target;
		private byte[] current;
		private int currentOffset;
		private int buffered;
		private long read;
		private bool writerClosed;
		private bool readerClosed;
		private bool completed;
		private bool cancelled;
		private Exception error;

		/// <summary>Raised (once) when the transfer should be stopped.</summary>
		public event EventHandler Cancel;

		/// <summary>
		/// A pipe for a transfer of known length; stallTimeout is in seconds (0 for none).
		/// </summary>
		public ConnectionProgressStream(long length, Direction direction, int stallTimeout)
			: this(length, direction, stallTimeout, false, false)
		{
		}

		/// <summary>
		/// A pipe for a transfer of unknown length; stallTimeout is in seconds (0 for none). If
		/// waitOnClose is set, closing the written end waits for the transfer to complete; if
		/// throwOnClose is also set, that close throws the transfer's error.
		/// </summary>
		public ConnectionProgressStream(Direction direction, int stallTimeout, bool waitOnClose, bool throwOnClose)
			: this(-1, direction, stallTimeout, waitOnClose, throwOnClose)
		{
		}

		private ConnectionProgressStream(long length, Direction direction, int stallTimeout, bool waitOnClose, bool throwOnClose)
		{
			this.length = length;
			this.direction = direction;
			this.stallTimeout = stallTimeout;
			this.waitOnClose = waitOnClose;
			this.throwOnClose = throwOnClose;
			proxy = new PipeEnd(this, true);
			target = new PipeEnd(this, false);
		}

		/// <summary>The end that is written to.</summary>
		public Stream Proxy
		{
			get { return proxy; }
		}

		/// <summary>The end that is read from.</summary>
		public Stream Target
		{
			get { return target; }
		}

		/// <summary>
		/// Reports the end of the transfer, with its error or null. The reader gets the rest of
		/// the data, then the end (or the error).
		/// </summary>
		public void Complete(Exception e)
		{
			lock (sync)
			{
				completed = true;
				writerClosed = true;
				if (e != null && error == null)
					error = e;
				Monitor.PulseAll(sync);
			}
			if (e != null)
				log.Debug("Transfer ended with error: {0}", e.Message);
		}

		private int TimeoutMillis
		{
			get { return stallTimeout > 0 ? stallTimeout * 1000 : Timeout.Infinite; }
		}

		/// <summary>Waits on the lock; false if the stall timeout passed.</summary>
		private bool Wait()
		{
			return Monitor.Wait(sync, TimeoutMillis);
		}

		private void Stalled(string what)
		{
			RaiseCancel();
			throw new IOException("Transfer stalled: no " + what + " for " + stallTimeout + " seconds");
		}

		private void RaiseCancel()
		{
			EventHandler handler;
			lock (sync)
			{
				if (cancelled)
					return;
				cancelled = true;
				handler = Cancel;
			}
			if (handler != null)
			{
				try
				{
					handler(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					log.Warn("Cancelling the transfer failed: {0}", e.Message);
				}
			}
		}

		private void Write(byte[] buffer, int offset, int count)
		{
			if (count == 0)
				return;
			lock (sync)
			{
				while (buffered >= MAX_BUFFERED && !readerClosed)
				{
					if (!Wait())
						Stalled("reading");
				}
				if (readerClosed)
					throw new IOException("The reading side of the transfer has closed");
				byte[] chunk = new byte[count];
				Buffer.BlockCopy(buffer, offset, chunk, 0, count);
				chunks.Enqueue(chunk);
				buffered += count;
				Monitor.PulseAll(sync);
			}
		}

		/// <summary>
		/// Fills the buffer, or reads up to the end of the transfer: a client that reads at
		/// offsets (SFTP) takes a short read for the end of the file.
		/// </summary>
		private int Read(byte[] buffer, int offset, int count)
		{
			int total = 0, n;
			while (total < count && (n = ReadSome(buffer, offset + total, count - total)) > 0)
				total += n;
			return total;
		}

		private int ReadSome(byte[] buffer, int offset, int count)
		{
			lock (sync)
			{
				while (true)
				{
					if (current == null && chunks.Count > 0)
					{
						current = chunks.Dequeue();
						currentOffset = 0;
					}
					if (current != null)
					{
						int n = Math.Min(count, current.Length - currentOffset);
						Buffer.BlockCopy(current, currentOffset, buffer, offset, n);
						currentOffset += n;
						buffered -= n;
						read += n;
						if (currentOffset == current.Length)
							current = null;
						Monitor.PulseAll(sync);
						return n;
					}
					if (error != null)
						throw new IOException("Transfer failed: " + error.Message, error);
					// A download has ended once the transfer completes (its error, if any, comes
					// with that); an upload once the client closes its end.
					if ((direction == Direction.Read ? completed : writerClosed) || (length >= 0 && read >= length))
						return 0;
					if (!Wait())
						Stalled("data");
				}
			}
		}

		private void CloseWriter()
		{
			lock (sync)
			{
				writerClosed = true;
				Monitor.PulseAll(sync);
			}
			if (direction == Direction.Write && waitOnClose)
			{
				lock (sync)
				{
					while (!completed)
					{
						if (!Wait())
							Stalled("end of transfer");
					}
					if (throwOnClose && error != null)
						throw new IOException("Transfer failed: " + error.Message, error);
				}
			}
		}

		private void CloseReader()
		{
			bool early;
			lock (sync)
			{
				readerClosed = true;
				early = !completed;
				chunks.Clear();
				current = null;
				buffered = 0;
				Monitor.PulseAll(sync);
			}
			// A download closed by the client before its end is stopped.
			if (early && direction == Direction.Read)
				RaiseCancel();
		}

		/// <summary>One end of the pipe.</summary>
		private class PipeEnd : Stream
		{
			private readonly ConnectionProgressStream pipe;
			private readonly bool writer;
			private bool closed;

			internal PipeEnd(ConnectionProgressStream pipe, bool writer)
			{
				this.pipe = pipe;
				this.writer = writer;
			}

			public override bool CanRead { get { return !writer; } }

			public override bool CanWrite { get { return writer; } }

			public override bool CanSeek { get { return false; } }

			public override long Length
			{
				get
				{
					if (pipe.length < 0)
						throw new NotSupportedException("Length");
					return pipe.length;
				}
			}

			public override long Position
			{
				get { return pipe.read; }
				set { throw new NotSupportedException("Position"); }
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				if (writer)
					throw new NotSupportedException("Read");
				return pipe.Read(buffer, offset, count);
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				if (!writer)
					throw new NotSupportedException("Write");
				pipe.Write(buffer, offset, count);
			}

			public override long Seek(long offset, SeekOrigin origin)
			{
				throw new NotSupportedException("Seek");
			}

			public override void SetLength(long value)
			{
				throw new NotSupportedException("SetLength");
			}

			public override void Flush()
			{
			}

			protected override void Dispose(bool disposing)
			{
				if (!closed)
				{
					closed = true;
					if (writer)
						pipe.CloseWriter();
					else
						pipe.CloseReader();
				}
				base.Dispose(disposing);
			}
		}
	}
}
