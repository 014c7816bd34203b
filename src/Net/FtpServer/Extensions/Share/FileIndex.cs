using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
	/// <summary>
	/// A user's share-index (index.json in the user's share folder), read for changing: the files stored for
	/// sharing, each with its share ID, share URL, dates and share settings. The file is a JSON object whose
	/// "items" array holds the entries (see <see cref="ItemWrapper"/>).
	/// </summary>
	public class FileIndex
	{
		private static readonly Logger log = Logger.GetLogger("ShareIndex");

		private string indexPath;
		private JsonArray items;

		/// <summary>
		/// Reads the share-index at the given path on disk; a missing file gives an empty index.
		/// </summary>
		public FileIndex(Session session, string indexPath)
		{
			this.indexPath = indexPath;
			this.items = ShareIndexClient.ReadItems(indexPath) ?? new JsonArray();
		}

		/// <summary>
		/// The entry of the file at the given path (relative to the share folder), or null if there is none.
		/// </summary>
		public ItemWrapper GetItemWrapper(string filePath)
		{
			foreach (ItemWrapper wrapper in Wrappers())
			{
				if (wrapper.FilePath == filePath)
					return wrapper;
			}
			return null;
		}

		/// <summary>
		/// Adds an entry for a file with the next free share ID. Its share URL is the server URL followed by
		/// the account ID and share ID (4 bytes each, little-endian) in 6-bit character encoding; it expires
		/// <see cref="ShareAPI.DEFAULT_EXPIRY_DAYS"/> days from now.
		/// </summary>
		public ItemWrapper Add(string serverUrl, uint accountId, string filePath, DateTime nowUtc)
		{
			int shareId = 0;
			foreach (ItemWrapper existing in Wrappers())
				shareId = Math.Max(shareId, existing.ShareID);
			shareId++;

			byte[] key = new byte[8];
			BitConverter.GetBytes(accountId).CopyTo(key, 0);
			BitConverter.GetBytes(shareId).CopyTo(key, 4);

			ItemWrapper wrapper = new ItemWrapper(new JsonObject());
			wrapper.ShareID = shareId;
			wrapper.FilePath = filePath;
			wrapper.SharePath = (serverUrl ?? "").TrimEnd('/') + "/" + Char64Encoding.Encode(key);
			wrapper.CreatedDateUTC = nowUtc;
			wrapper.ModifiedDateUTC = nowUtc;
			wrapper.ExpiryDateUTC = nowUtc.AddDays(ShareAPI.DEFAULT_EXPIRY_DAYS);
			items.Add(wrapper.JsonObject);
			log.Debug("Added share {0} for {1}", shareId, filePath);
			return wrapper;
		}

		/// <summary>
		/// Removes the entry of the file at the given path; throws <see cref="FileNotFoundException"/> if there is none.
		/// </summary>
		public void Remove(string filePath)
		{
			ItemWrapper wrapper = GetItemWrapper(filePath);
			if (wrapper == null)
				throw new FileNotFoundException("Not in share-index: " + filePath, filePath);
			items.Remove(wrapper.JsonObject);
		}

		/// <summary>
		/// The entries whose file path matches a pattern in which '*' stands for any text and '?' for one character.
		/// </summary>
		public List<ItemWrapper> FindShares(string pattern)
		{
			Regex regex = new Regex("^" + Regex.Escape(pattern ?? "*").Replace("\\*", ".*").Replace("\\?", ".") + "$");
			List<ItemWrapper> result = new List<ItemWrapper>();
			foreach (ItemWrapper wrapper in Wrappers())
			{
				if (wrapper.FilePath != null && regex.IsMatch(wrapper.FilePath))
					result.Add(wrapper);
			}
			return result;
		}

		/// <summary>
		/// Writes the index back to its file, creating the folder if needed.
		/// </summary>
		public void Save(Session session)
		{
			JsonObject index = new JsonObject();
			index["items"] = items;
			string dir = Path.GetDirectoryName(indexPath);
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(indexPath, JsonSerializer.SerializeObject(index, JsonFormat.Pretty));
		}

		private IEnumerable<ItemWrapper> Wrappers()
		{
			foreach (object item in items)
			{
				if (item is JsonObject)
					yield return new ItemWrapper((JsonObject)item);
			}
		}
	}
}
