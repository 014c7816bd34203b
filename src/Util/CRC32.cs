/*
 * Computes the reflected CRC-32 of a byte range of a file, using a 256-entry table built once;
 * ReadWrite sharing lets the file be read while another writer holds it open.
 */
namespace EnterpriseDT.Util
{
	using System.IO;

	/// <summary>
	/// CRC-32 (IEEE 802.3) of file contents.
	/// </summary>
	public class CRC32
	{
		private static readonly uint[] table = MakeTable();

		private static uint[] MakeTable()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		/// <summary>
		/// CRC of length bytes of the file from offset (-1 = to the end).
		/// </summary>
		public uint CalculateCRC(string path, long offset, int length)
		{
			uint crc = 0xFFFFFFFFu;
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				fs.Seek(offset, SeekOrigin.Begin);
				// A negative length reads to the end of the file; the loop also stops early at end
				// of file.
				long remaining = length < 0 ? long.MaxValue : length;
				byte[] buf = new byte[65536];
				int read;
				while (remaining > 0 && (read = fs.Read(buf, 0, (int)System.Math.Min(buf.Length, remaining))) > 0)
				{
					for (int i = 0; i < read; i++)
						crc = table[(crc ^ buf[i]) & 0xff] ^ (crc >> 8);
					remaining -= read;
				}
			}
			// The final inversion pairs with the all-ones starting register.
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
