using System;
using System.IO;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
	/// <summary>
	/// Reads a user's share-index (index.json in the user's share folder): a JSON object whose "items" array
	/// holds one entry per stored file (see <see cref="ItemWrapper"/>).
	/// </summary>
	public class ShareIndexClient
	{
		private static readonly Logger log = Logger.GetLogger("ShareIndexClient");

		private ISession session;
		private string indexPath;

		/// <summary>
		/// Creates a reader of the share-index at the given path on disk.
		/// </summary>
		public ShareIndexClient(ISession session, string indexPath)
		{
			this.session = session;
			this.indexPath = indexPath;
		}

		/// <summary>
		/// Returns the entry with the given share ID, or null if the index has none or does not exist.
		/// </summary>
		public ItemWrapper FindByShareId(int shareId)
		{
			JsonArray items = ReadItems(indexPath);
			if (items == null)
				return null;
			foreach (object item in items)
			{
				if (item is JsonObject)
				{
					ItemWrapper wrapper = new ItemWrapper((JsonObject)item);
					if (wrapper.ShareID == shareId)
						return wrapper;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the "items" array of a share-index; null if the file does not exist.
		/// </summary>
		internal static JsonArray ReadItems(string indexPath)
		{
			if (!File.Exists(indexPath))
				return null;
			JsonObject index;
			try
			{
				index = JsonRpc.ToJsonValue(JsonSerializer.DeserializeDynamic(File.ReadAllText(indexPath))) as JsonObject;
			}
			catch (Exception ex)
			{
				log.Error("Corrupt share-index {0}", ex, indexPath);
				throw new ShareApiException(104, "Error while reading share-index");
			}
			if (index == null)
			{
				log.Error("Corrupt share-index {0}: not a JSON object", indexPath);
				throw new ShareApiException(104, "Error while reading share-index");
			}
			return index.TryGetValue("items", out object items) ? items as JsonArray : null;
		}
	}
}
