/*
 * Wraps another Stream and presents it as a Stream of its own: capability flags, length, position,
 * reads, writes, seeks, flushes and closes all go straight to the wrapped stream, with no data
 * held in this class.
 */
using System.IO;

namespace EnterpriseDT.CF
{
	public sealed class BufferedStream : Stream
	{
		/// <summary>
		/// Every member reads or changes this stream, so a null stream passed in is accepted here
		/// and only fails at the first member call.
		/// </summary>
		private Stream underlyingStream;
		private int bufferSize;
		
		public BufferedStream(Stream stream) : base()
		{
			this.underlyingStream = stream;
		}
		
		/// <summary>
		/// Chains to the one-argument constructor first, so the wrapped stream is set before the
		/// size is recorded.
		/// </summary>
		public BufferedStream(Stream stream, int bufferSize) : this(stream)
		{
			this.bufferSize = bufferSize;
		}

		public override bool CanRead
		{
			get
			{
				return underlyingStream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return underlyingStream.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return underlyingStream.CanWrite;
			}
		}

		public override long Length
		{
			get
			{
				return underlyingStream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return underlyingStream.Position;
			}
			set
			{
				underlyingStream.Position = value;
			}
		}
		
		/// <summary>
		/// Flushes the stream.
		/// </summary>
		public override void Flush()
		{
			underlyingStream.Flush();
		}
		
		/// <summary>
		/// Closes the stream.
		/// </summary>
		public override void Close()
		{
			// Closes the wrapped stream too, so whoever passed it in cannot go on using it.
			underlyingStream.Close();
		}
		
		public override int Read(byte[] array, int offset, int count)
		{
			return underlyingStream.Read(array, offset, count);
		}
		
		public override int ReadByte()
		{
			return underlyingStream.ReadByte();
		}
		
		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			return underlyingStream.Seek(offset, origin);
		}
		
		public override void SetLength(long value)
		{
			underlyingStream.SetLength(value);
		}
		
		public override void Write(byte[] array, int offset, int count)
		{
			underlyingStream.Write(array, offset, count);
		}
		
		public override void WriteByte(byte value)
		{
			underlyingStream.WriteByte(value);
		}
	}
}
