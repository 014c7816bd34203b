using System;
using System.Collections.Generic;

namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// The reply of a JSON-RPC method: either a <see cref="JsonRpcResult"/> or a <see cref="JsonRpcError"/>.
	/// </summary>
	public abstract class JsonRpcResponse
	{
	}

	/// <summary>
	/// A successful JSON-RPC reply carrying the method's result (null for none).
	/// </summary>
	public class JsonRpcResult : JsonRpcResponse
	{
		/// <summary>Creates a reply without a result.</summary>
		public JsonRpcResult()
		{
		}

		/// <summary>Creates a reply with the given result.</summary>
		public JsonRpcResult(object result)
		{
			Result = result;
		}

		/// <summary>The method's result.</summary>
		public object Result { get; private set; }
	}

	/// <summary>
	/// A failed JSON-RPC reply: an error code and its message.
	/// </summary>
	public class JsonRpcError : JsonRpcResponse
	{
		/// <summary>Code used for errors made from an exception.</summary>
		public const int ServerError = -32000;

		/// <summary>Creates an error reply with the given code and message.</summary>
		public JsonRpcError(int code, string message)
		{
			Error = new JsonObject();
			Error["code"] = code;
			Error["message"] = message;
		}

		/// <summary>Creates an error reply from an exception (its message, code -32000).</summary>
		public JsonRpcError(Exception ex) : this(ServerError, ex.Message)
		{
		}

		/// <summary>The error: "code" and "message".</summary>
		public JsonObject Error { get; private set; }
	}

	/// <summary>
	/// Thrown when a JSON-RPC reply holds an error; the message is the remote error's message (or its code
	/// when there is no message).
	/// </summary>
	public class JsonRpcRemoteException : Exception
	{
		/// <summary>Creates the exception with the remote error's message and code.</summary>
		public JsonRpcRemoteException(string message, object code) : base(message)
		{
			Code = code;
		}

		/// <summary>The remote error's code, as sent.</summary>
		public object Code { get; private set; }
	}

	/// <summary>
	/// Reads JSON-RPC replies.
	/// </summary>
	public static class JsonRpc
	{
		/// <summary>
		/// Parses a JSON-RPC reply and returns its result, with objects as <see cref="JsonObject"/> and arrays as
		/// <see cref="JsonArray"/>. A reply holding an error throws <see cref="JsonRpcRemoteException"/>.
		/// </summary>
		public static object Unmarshall(string json)
		{
			IDictionary<string, object> reply = ToJsonValue(JsonSerializer.DeserializeDynamic(json)) as IDictionary<string, object>;
			if (reply == null)
				throw new FormatException("JSON-RPC reply is not a JSON object");
			object error;
			if (reply.TryGetValue("error", out error) && error != null)
			{
				IDictionary<string, object> err = error as IDictionary<string, object>;
				if (err == null)
					throw new JsonRpcRemoteException(error.ToString(), null);
				object message, code;
				err.TryGetValue("message", out message);
				err.TryGetValue("code", out code);
				throw new JsonRpcRemoteException((message ?? code ?? "").ToString(), code);
			}
			object result;
			reply.TryGetValue("result", out result);
			return result;
		}

		/// <summary>
		/// Turns a value read by <see cref="JsonSerializer.DeserializeDynamic"/> into <see cref="JsonObject"/>s and
		/// <see cref="JsonArray"/>s; other values are returned as they are.
		/// </summary>
		internal static object ToJsonValue(object value)
		{
			if (value is IDictionary<string, object>)
			{
				JsonObject obj = new JsonObject();
				foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
					obj[pair.Key] = ToJsonValue(pair.Value);
				return obj;
			}
			if (value is List<object>)
			{
				JsonArray array = new JsonArray();
				foreach (object item in (List<object>)value)
					array.Add(ToJsonValue(item));
				return array;
			}
			return value;
		}
	}
}
