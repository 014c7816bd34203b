namespace EnterpriseDT.Net.FtpServer
{
	/// <summary>
	/// A dictionary that keeps its entries in the order they were added, so that request
	/// arguments and response headers are handed on in the order the client or web app gave them.
	/// </summary>
	public class OrderedDictionary<TKey, TValue> : System.Collections.Generic.OrderedDictionary<TKey, TValue>
	{
		/// <summary>
		/// Creates an empty dictionary.
		/// </summary>
		public OrderedDictionary()
		{
		}
	}
}
