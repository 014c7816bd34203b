using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;

namespace EnterpriseDT.Util.Debug
{
	/// <summary>
	/// A log4net appender that queues the formatted log lines for a reader, who takes them from
	/// <see cref="QueueStream"/> (e.g. a live log shown to an administrator).
	/// </summary>
	public class LoggingEventQueueAppender : AppenderSkeleton
	{
		/// <summary>Which way the queued events go.</summary>
		public enum Direction
		{
			/// <summary>Events appended to the logger are read from the queue stream.</summary>
			Read
		}

		private const int DefaultMaxQueuedLines = 1000;

		private readonly Queue<byte[]> queue = new Queue<byte[]>();
		private readonly int maxQueuedLines;
		private readonly bool blockingRead;
		private readonly bool includeExceptions;
		private readonly QueueReadStream stream;
		private long queueLength;
		private bool unblocked;

		/// <param name="direction">which way the events go</param>
		/// <param name="maxQueuedLines">most lines kept waiting (older ones are dropped); 0 for the default of 1000</param>
		/// <param name="blockingRead">whether a read waits for a line when the queue is empty (otherwise it returns 0)</param>
		/// <param name="includeExceptions">whether an event's exception is written after its line</param>
		public LoggingEventQueueAppender(Direction direction, int maxQueuedLines, bool blockingRead, bool includeExceptions)
		{
			this.maxQueuedLines = maxQueuedLines > 0 ? maxQueuedLines : DefaultMaxQueuedLines;
			this.blockingRead = blockingRead;
			this.includeExceptions = includeExceptions;
			Layout = new PatternLayout("%date{yyyy-MM-dd HH:mm:ss,fff} %-5level [%logger] %message%newline");
			stream = new QueueReadStream(this);
		}

		/// <summary>The stream the queued lines are read from.</summary>
		public Stream QueueStream
		{
			get { return stream; }
		}

		/// <summary>Number of bytes waiting in the queue.</summary>
		public long QueueLength
		{
			get
			{
				lock (queue)
				{
					return queueLength;
				}
			}
		}

		/// <summary>Ends any waiting read; reads from then on return what is left, then 0.</summary>
		public void UnBlockQueue()
		{
			lock (queue)
			{
				unblocked = true;
				Monitor.PulseAll(queue);
			}
		}

		protected override void Append(LoggingEvent loggingEvent)
		{
			StringBuilder line = new StringBuilder(RenderLoggingEvent(loggingEvent));
			if (includeExceptions && loggingEvent.ExceptionObject != null)
				line.AppendLine(loggingEvent.ExceptionObject.ToString());
			byte[] bytes = Encoding.UTF8.GetBytes(line.ToString());
			lock (queue)
			{
				if (unblocked)
					return;
				while (queue.Count >= maxQueuedLines)
					queueLength -= queue.Dequeue().Length;
				queue.Enqueue(bytes);
				queueLength += bytes.Length;
				Monitor.PulseAll(queue);
			}
		}

		private int ReadQueue(byte[] buffer, int offset, int count, ref byte[] pending, ref int pendingOffset)
		{
			if (pending == null)
			{
				lock (queue)
				{
					while (queue.Count == 0 && blockingRead && !unblocked)
						Monitor.Wait(queue);
					if (queue.Count == 0)
						return 0;
					pending = queue.Dequeue();
					queueLength -= pending.Length;
					pendingOffset = 0;
				}
			}
			int n = Math.Min(count, pending.Length - pendingOffset);
			Array.Copy(pending, pendingOffset, buffer, offset, n);
			pendingOffset += n;
			if (pendingOffset >= pending.Length)
				pending = null;
			return n;
		}

		/// <summary>The reading end of the queue.</summary>
		private class QueueReadStream : Stream
		{
			private readonly LoggingEventQueueAppender appender;
			private byte[] pending;
			private int pendingOffset;
			private long position;

			public QueueReadStream(LoggingEventQueueAppender appender)
			{
				this.appender = appender;
			}

			public override bool CanRead { get { return true; } }

			public override bool CanSeek { get { return false; } }

			public override bool CanWrite { get { return false; } }

			public override long Length { get { return position + appender.QueueLength; } }

			public override long Position
			{
				get { return position; }
				set { throw new NotSupportedException("Seek"); }
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				int n = appender.ReadQueue(buffer, offset, count, ref pending, ref pendingOffset);
				position += n;
				return n;
			}

			public override void Flush()
			{
			}

			public override long Seek(long offset, SeekOrigin origin)
			{
				throw new NotSupportedException("Seek");
			}

			public override void SetLength(long value)
			{
				throw new NotSupportedException("SetLength");
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				throw new NotSupportedException("Write");
			}

			protected override void Dispose(bool disposing)
			{
				appender.UnBlockQueue();
				base.Dispose(disposing);
			}
		}
	}
}
