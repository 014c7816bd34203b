using System;
using System.IO;
using System.Text;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// Loads and saves the whole content of files in the virtual file system as text.
	/// </summary>
	public class ContentManager
	{
		private VirtualFileSystemProvider provider;

		/// <summary>
		/// Create for a provider
		/// </summary>
		internal ContentManager(VirtualFileSystemProvider provider)
		{
			this.provider = provider;
		}

		/// <summary>
		/// Read a file as UTF-8 text
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="path">The absolute virtual path</param>
		/// <returns>The text</returns>
		public string Load(ISession session, string path)
		{
			using (Stream stream = provider.GetFile(session, path).GetInputStream(session))
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Write a file as UTF-8 text, replacing its content
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="path">The absolute virtual path</param>
		/// <param name="content">The text</param>
		public void Save(ISession session, string path, string content)
		{
			using (Stream stream = provider.GetFile(session, path).GetOutputStream(session, VirtualFileMode.Create))
			{
				byte[] bytes = new UTF8Encoding(false).GetBytes(content);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
