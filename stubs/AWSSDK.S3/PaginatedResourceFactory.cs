// Stands in for Amazon.Util.PaginatedResourceFactory and PaginatedResourceInfo of the AWSSDK.Core
// .NET Framework build, absent from its .NET Core build: a lazy enumeration of the items of a
// paged list call, fetching the next page with the token of the previous response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Amazon.Util
{
	/// <summary>
	/// Describes a paged call: the client, the method, the request, where the items are in the
	/// response and which properties carry the page token.
	/// </summary>
	public class PaginatedResourceInfo
	{
		internal object Client { get; private set; }
		internal string MethodName { get; private set; }
		internal object Request { get; private set; }
		internal string ItemListPropertyPath { get; private set; }
		internal string TokenRequestPropertyPath { get; private set; }
		internal string TokenResponsePropertyPath { get; private set; }

		public PaginatedResourceInfo WithClient(object client) { Client = client; return this; }
		public PaginatedResourceInfo WithMethodName(string methodName) { MethodName = methodName; return this; }
		public PaginatedResourceInfo WithRequest(object request) { Request = request; return this; }
		public PaginatedResourceInfo WithItemListPropertyPath(string path) { ItemListPropertyPath = path; return this; }
		public PaginatedResourceInfo WithTokenRequestPropertyPath(string path) { TokenRequestPropertyPath = path; return this; }
		public PaginatedResourceInfo WithTokenResponsePropertyPath(string path) { TokenResponsePropertyPath = path; return this; }
	}

	/// <summary>
	/// Makes lazy enumerations over paged calls.
	/// </summary>
	public static class PaginatedResourceFactory
	{
		/// <summary>
		/// Returns an IEnumerable&lt;TItemType&gt; of every item of every page; pages are fetched as
		/// the enumeration reaches them, by the client's async method of the given name.
		/// </summary>
		public static object Create<TItemType, TRequestType, TResponseType>(PaginatedResourceInfo info)
		{
			MethodInfo method = info.Client.GetType().GetMethod(info.MethodName + "Async",
				new Type[] { typeof(TRequestType), typeof(CancellationToken) });
			if (method == null)
				throw new ArgumentException("No method " + info.MethodName + " on " + info.Client.GetType().Name);
			return Enumerate<TItemType, TResponseType>(info, method);
		}

		private static IEnumerable<TItemType> Enumerate<TItemType, TResponseType>(PaginatedResourceInfo info, MethodInfo method)
		{
			PropertyInfo requestToken = info.Request.GetType().GetProperty(info.TokenRequestPropertyPath);
			object firstToken = requestToken.GetValue(info.Request);
			object token = firstToken;
			do
			{
				requestToken.SetValue(info.Request, token);
				var task = (Task<TResponseType>)method.Invoke(info.Client, new object[] { info.Request, CancellationToken.None });
				TResponseType response = task.GetAwaiter().GetResult();
				var items = (IEnumerable)typeof(TResponseType).GetProperty(info.ItemListPropertyPath).GetValue(response);
				if (items != null)
				{
					foreach (TItemType item in items)
						yield return item;
				}
				token = typeof(TResponseType).GetProperty(info.TokenResponsePropertyPath).GetValue(response);
			}
			while (token != null && !(token is string && ((string)token).Length == 0));
			requestToken.SetValue(info.Request, firstToken);
		}
	}
}
