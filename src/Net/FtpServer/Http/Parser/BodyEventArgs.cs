using System;

namespace EnterpriseDT.Net.FtpServer.Http.Parser {
	/// <summary>
	/// Body event arguments
	/// </summary>
	public class BodyEventArgs : EventArgs {
		/// <summary>
		/// Constructor.
		/// </summary>
		public BodyEventArgs(byte[] buffer, int offset, int count) {
			Buffer = buffer;
			Offset = offset;
			Count = count;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public BodyEventArgs() {
		}

		/// <summary>
		/// Gets or sets the buffer of the body part.
		/// </summary>
		public byte[] Buffer  {
			get { return buffer; }
			set { this.buffer = value; }
		}

		/// <summary>
		/// Gets or sets the size of the body part.
		/// </summary>
		public int Count  {
			get { return count; }
			set { this.count = value; }
		}

		/// <summary>
		/// Gets or sets the offset within the buffer where the body passage starts.
		/// </summary>
		public int Offset  {
			get { return offset; }
			set { this.offset = value; }
		}

		private byte[] buffer;
		private int count;
		private int offset;
	}
}
