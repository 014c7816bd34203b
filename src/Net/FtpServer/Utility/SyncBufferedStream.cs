using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// A buffered stream over another stream whose calls are serialized, so that several threads
	/// may share it. Writes reach the inner stream in chunks of the buffer's size (the rest when
	/// flushed or closed); reads fetch up to the buffer's size at a time.
	/// </summary>
	public class SyncBufferedStream : Stream
	{
		private readonly BufferedStream stream;
		private readonly object sync = new object();

		/// <summary>Buffers the given stream with a buffer of the given size.</summary>
		public SyncBufferedStream(Stream stream, int bufferSize)
		{
			this.stream = new BufferedStream(stream, bufferSize);
		}

		public override bool CanRead { get { lock (sync) return stream.CanRead; } }

		public override bool CanWrite { get { lock (sync) return stream.CanWrite; } }

		public override bool CanSeek { get { lock (sync) return stream.CanSeek; } }

		public override long Length { get { lock (sync) return stream.Length; } }

		public override long Position
		{
			get { lock (sync) return stream.Position; }
			set { lock (sync) stream.Position = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			lock (sync) return stream.Read(buffer, offset, count);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			lock (sync) stream.Write(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			lock (sync) return stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			lock (sync) stream.SetLength(value);
		}

		public override void Flush()
		{
			lock (sync) stream.Flush();
		}

		/// <summary>Flushes the buffer and closes the inner stream.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (sync) stream.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
