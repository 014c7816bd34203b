using System.IO;

namespace EnterpriseDT.Util.Debug
{
	/// <summary>
	/// A log file opened for reading while the logger may still be writing to it. The length is
	/// fixed when the file is opened, so a reader gets the file as it was then, whole lines
	/// written later excluded.
	/// </summary>
	public class LogFileStream : FileStream
	{
		private readonly long lengthAtOpen;

		public LogFileStream(string path, FileMode mode, FileAccess access, FileShare share)
			: base(path, mode, access, share)
		{
			lengthAtOpen = base.Length;
		}

		public override long Length
		{
			get { return lengthAtOpen; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			long left = lengthAtOpen - Position;
			if (left <= 0)
				return 0;
			if (count > left)
				count = (int)left;
			return base.Read(buffer, offset, count);
		}
	}
}
