using System;
using System.IO;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// A forward-only, read-only stream whose reads, length and close are done by handlers set
	/// after it is made.
	/// </summary>
	public class DelegateStream : Stream
	{
		/// <summary>Reads up to count bytes into the buffer; returns the number read (0 at the end).</summary>
		public delegate int ReadHandler(byte[] buffer, int offset, int count);

		/// <summary>The length of the stream.</summary>
		public delegate long LengthHandler();

		/// <summary>Called once when the stream is closed.</summary>
		public delegate void CloseHandler();

		private ReadHandler readHandler;
		private LengthHandler lengthHandler;
		private CloseHandler closeHandler;
		private long position;

		public void SetReadHandler(ReadHandler handler)
		{
			readHandler = handler;
		}

		public void SetLengthHandler(LengthHandler handler)
		{
			lengthHandler = handler;
		}

		public void SetCloseHandler(CloseHandler handler)
		{
			closeHandler = handler;
		}

		public override bool CanRead { get { return readHandler != null; } }

		public override bool CanSeek { get { return false; } }

		public override bool CanWrite { get { return false; } }

		public override long Length
		{
			get
			{
				if (lengthHandler == null)
					throw new NotSupportedException("Length");
				return lengthHandler();
			}
		}

		public override long Position
		{
			get { return position; }
			set { throw new NotSupportedException("Seek"); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (readHandler == null)
				throw new NotSupportedException("Read");
			int read = readHandler(buffer, offset, count);
			position += read;
			return read;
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
			CloseHandler handler = closeHandler;
			closeHandler = null;
			if (handler != null)
				handler();
			base.Dispose(disposing);
		}
	}
}
