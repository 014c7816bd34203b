using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Http
{
	public partial class WebAppResponse
	{
		/// <summary>
		/// A new stream whose writes are added to the response text, as
		/// <see cref="AppendResponseText"/> adds text.
		/// </summary>
		internal Stream CreateOutputStream()
		{
			return new OutputStream(this);
		}

		/// <summary>
		/// Appends what is written to the response text of a web-app response.
		/// </summary>
		private class OutputStream : Stream
		{
			private readonly WebAppResponse response;

			internal OutputStream(WebAppResponse response)
			{
				this.response = response;
			}

			public override bool CanRead { get { return false; } }

			public override bool CanSeek { get { return false; } }

			public override bool CanWrite { get { return true; } }

			public override long Length { get { return response.GetLength(); } }

			public override long Position
			{
				get { return response.GetLength(); }
				set { throw new NotSupportedException(); }
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				byte[] data = new byte[count];
				Array.Copy(buffer, offset, data, 0, count);
				response.ChangeResponseData(data);
			}

			public override void Flush()
			{
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				throw new NotSupportedException();
			}

			public override long Seek(long offset, SeekOrigin origin)
			{
				throw new NotSupportedException();
			}

			public override void SetLength(long value)
			{
				throw new NotSupportedException();
			}
		}
	}
}
