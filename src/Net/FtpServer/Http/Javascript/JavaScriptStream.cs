using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// A write-only stream whose bytes and close are handed to delegates, carrying data for whoever
	/// gets the stream back when it is closed.
	/// </summary>
	public class JavaScriptStream : Stream {
		private long position;
		private object data;
		private bool closed;

		/// <summary>
		/// Receives the bytes written (buffer, offset, count).
		/// </summary>
		public Action<byte[], int, int> WriteAction { get; set; }

		/// <summary>
		/// Called once when the stream is closed.
		/// </summary>
		public Action CloseAction { get; set; }

		public void SetData(object data) {
			this.data = data;
		}

		public object GetData() {
			return data;
		}

		public override bool CanRead {
			get { return false; }
		}

		public override bool CanSeek {
			get { return false; }
		}

		public override bool CanWrite {
			get { return !closed; }
		}

		public override long Length {
			get { return position; }
		}

		public override long Position {
			get { return position; }
			set { throw new NotSupportedException(); }
		}

		public override void Write(byte[] buffer, int offset, int count) {
			if (closed)
				throw new ObjectDisposedException("JavaScriptStream");
			if (WriteAction != null)
				WriteAction(buffer, offset, count);
			position += count;
		}

		/// <summary>
		/// Nothing is buffered here.
		/// </summary>
		public override void Flush() {
		}

		public override int Read(byte[] buffer, int offset, int count) {
			throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin) {
			throw new NotSupportedException();
		}

		public override void SetLength(long value) {
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && !closed) {
				closed = true;
				if (CloseAction != null)
					CloseAction();
			}
			base.Dispose(disposing);
		}
	}
}
