using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Utility.EncryptStream
{
	/// <summary>
	/// A file stream that may be encrypted at rest. An encrypted file starts with a header
	/// (magic, salt, nonce); its content is AES-256 in counter mode with a key derived from the
	/// password (PBKDF2-SHA256), so it can be read from and appended to at any position.
	/// Whether an existing file is encrypted is taken from its header; a new (or truncated) file
	/// is encrypted if asked for. Positions and lengths are those of the plain content.
	/// </summary>
	public class PossiblyEncryptedFileStream : Stream
	{
		private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("EDTENC01");
		private const int SALT_LEN = 16;
		private const int NONCE_LEN = 8;
		private const int HEADER_LEN = 8 + SALT_LEN + NONCE_LEN;
		private const int KEY_ITERATIONS = 10000;

		private FileStream file;
		private IDisposable context;
		private bool encrypted;
		private int headerLength;
		private ICryptoTransform aes;
		private byte[] nonce;
		private bool appendOnly;

		/// <summary>
		/// Open a file
		/// </summary>
		/// <param name="context">Disposed when the stream is closed (or null)</param>
		/// <param name="path">The file</param>
		/// <param name="encrypt">Encrypt the file if it is created or truncated</param>
		/// <param name="password">The password of encrypted files</param>
		/// <param name="mode">File mode</param>
		/// <param name="access">File access</param>
		/// <param name="share">File share</param>
		/// <param name="bufferSize">Buffer size</param>
		public PossiblyEncryptedFileStream(IDisposable context, string path, bool encrypt, string password,
			FileMode mode, FileAccess access, FileShare share, int bufferSize)
		{
			this.context = context;
			appendOnly = mode == FileMode.Append;
			// The header must be readable even when only writing
			FileMode openMode = appendOnly ? FileMode.OpenOrCreate : mode;
			FileAccess openAccess = (access & FileAccess.Write) != 0 ? FileAccess.ReadWrite : FileAccess.Read;
			file = new FileStream(path, openMode, openAccess, share, bufferSize);
			try
			{
				byte[] header = new byte[HEADER_LEN];
				if (file.Length >= HEADER_LEN && ReadFully(file, header) && StartsWithMagic(header))
				{
					if (string.IsNullOrEmpty(password))
						throw new IOException("The file is encrypted and no password is set: " + Path.GetFileName(path));
					SetUp(password, header);
				}
				else if (encrypt && file.Length == 0 && (access & FileAccess.Write) != 0)
				{
					if (string.IsNullOrEmpty(password))
						throw new IOException("No encryption password is set");
					RandomNumberGenerator.Fill(new Span<byte>(header, 8, SALT_LEN + NONCE_LEN));
					Array.Copy(MAGIC, header, MAGIC.Length);
					file.Position = 0;
					file.Write(header, 0, header.Length);
					SetUp(password, header);
				}
				file.Position = appendOnly ? file.Length : headerLength;
			}
			catch
			{
				file.Dispose();
				throw;
			}
		}

		private static bool ReadFully(Stream stream, byte[] buffer)
		{
			stream.Position = 0;
			int read = 0;
			while (read < buffer.Length)
			{
				int n = stream.Read(buffer, read, buffer.Length - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		private static bool StartsWithMagic(byte[] header)
		{
			for (int i = 0; i < MAGIC.Length; i++)
				if (header[i] != MAGIC[i])
					return false;
			return true;
		}

		private void SetUp(string password, byte[] header)
		{
			byte[] salt = new byte[SALT_LEN];
			Array.Copy(header, 8, salt, 0, SALT_LEN);
			nonce = new byte[NONCE_LEN];
			Array.Copy(header, 8 + SALT_LEN, nonce, 0, NONCE_LEN);
			byte[] key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, KEY_ITERATIONS, HashAlgorithmName.SHA256, 32);
			Aes cipher = Aes.Create();
			cipher.Key = key;
			cipher.Mode = CipherMode.ECB;
			cipher.Padding = PaddingMode.None;
			aes = cipher.CreateEncryptor();
			encrypted = true;
			headerLength = HEADER_LEN;
		}

		/// <summary>
		/// True if the file is encrypted
		/// </summary>
		public bool Encrypted
		{
			get { return encrypted; }
		}

		/// <summary>
		/// XOR data at a plain-content position with the key stream
		/// </summary>
		private void Transform(byte[] buffer, int offset, int count, long position)
		{
			byte[] counter = new byte[16];
			byte[] block = new byte[16];
			Array.Copy(nonce, counter, NONCE_LEN);
			long blockIndex = -1;
			for (int i = 0; i < count; i++)
			{
				long p = position + i;
				if (p / 16 != blockIndex)
				{
					blockIndex = p / 16;
					for (int k = 0; k < 8; k++)
						counter[8 + k] = (byte)(blockIndex >> (56 - 8 * k));
					aes.TransformBlock(counter, 0, 16, block, 0);
				}
				buffer[offset + i] ^= block[p % 16];
			}
		}

		/// <summary>True if readable</summary>
		public override bool CanRead
		{
			get { return !appendOnly && file.CanRead; }
		}

		/// <summary>True if seekable</summary>
		public override bool CanSeek
		{
			get { return !appendOnly && file.CanSeek; }
		}

		/// <summary>True if writable</summary>
		public override bool CanWrite
		{
			get { return file.CanWrite; }
		}

		/// <summary>Length of the plain content</summary>
		public override long Length
		{
			get { return file.Length - headerLength; }
		}

		/// <summary>Position in the plain content</summary>
		public override long Position
		{
			get { return file.Position - headerLength; }
			set { Seek(value, SeekOrigin.Begin); }
		}

		/// <summary>Flush</summary>
		public override void Flush()
		{
			file.Flush();
		}

		/// <summary>Read</summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (!CanRead)
				throw new NotSupportedException("The stream is not readable");
			long position = Position;
			int n = file.Read(buffer, offset, count);
			if (encrypted && n > 0)
				Transform(buffer, offset, n, position);
			return n;
		}

		/// <summary>Write</summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (!encrypted)
			{
				file.Write(buffer, offset, count);
				return;
			}
			byte[] data = new byte[count];
			Array.Copy(buffer, offset, data, 0, count);
			Transform(data, 0, count, Position);
			file.Write(data, 0, count);
		}

		/// <summary>Seek in the plain content</summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			if (!CanSeek)
				throw new NotSupportedException("The stream is not seekable");
			long target = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? Position + offset : Length + offset;
			if (target < 0)
				throw new IOException("Seek before the start of the file");
			file.Position = target + headerLength;
			return target;
		}

		/// <summary>Set the length of the plain content</summary>
		public override void SetLength(long value)
		{
			file.SetLength(value + headerLength);
		}

		/// <summary>Close the file, then dispose the context</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && file != null)
			{
				try
				{
					file.Dispose();
					if (aes != null)
						aes.Dispose();
				}
				finally
				{
					file = null;
					if (context != null)
						context.Dispose();
					context = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
