using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// JSON-RPC 2.0 over HTTP for web apps: recognising a call, running it and writing the
    /// JSON reply.
    /// </summary>
    internal static class Http1xExtension
    {
        private static readonly Logger log = Logger.GetLogger("Http1xExtension");

        /// <summary>JSON-RPC error code of a method that failed.</summary>
        internal const int ServerError = -32000;

        /// <summary>JSON-RPC error code of a body that is not JSON.</summary>
        internal const int ParseError = -32700;

        /// <summary>JSON-RPC error code of a call without a method.</summary>
        internal const int InvalidRequest = -32600;

        /// <summary>
        /// True if the request is a JSON-RPC call: a POST whose body is JSON.
        /// </summary>
        internal static bool IsJsonRpc(WebAppRequest request)
        {
            if (request.Method != "POST")
                return false;
            string contentType;
            if (!request.Headers.TryGetValue("Content-Type", out contentType))
            {
                foreach (string name in request.Headers.Keys)
                {
                    if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        contentType = request.Headers[name];
                }
            }
            return contentType != null &&
                (contentType.StartsWith("application/json", StringComparison.OrdinalIgnoreCase) ||
                 contentType.StartsWith("application/json-rpc", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the JSON-RPC call from the body, runs it through the given function and
        /// returns the JSON-RPC reply object (with "result" or "error" and the call's "id").
        /// Arguments by position are passed in order; arguments by name in the order given.
        /// </summary>
        internal static object JsonRpc(WebAppRequest request, Func<string, object[], object> call)
        {
            object id = null;
            IDictionary<string, object> message;
            try
            {
                message = JsonSerializer.DeserializeDynamic(request.GetBodyText()) as IDictionary<string, object>;
            }
            catch (Exception e)
            {
                return ErrorReply(null, ParseError, "Parse error: " + e.Message);
            }
            if (message == null)
                return ErrorReply(null, InvalidRequest, "Invalid request: not a JSON object");
            message.TryGetValue("id", out id);
            object methodValue;
            string method = message.TryGetValue("method", out methodValue) ? methodValue as string : null;
            if (string.IsNullOrEmpty(method))
                return ErrorReply(id, InvalidRequest, "Invalid request: no method");

            List<object> arguments = new List<object>();
            object parameters;
            if (message.TryGetValue("params", out parameters) && parameters != null)
            {
                if (parameters is IDictionary<string, object>)
                    arguments.AddRange(((IDictionary<string, object>)parameters).Values);
                else if (parameters is IList)
                    foreach (object value in (IList)parameters)
                        arguments.Add(value);
                else
                    arguments.Add(parameters);
            }
            try
            {
                object result = call(method, arguments.ToArray());
                // A method that builds its own JSON-RPC reply gives its error or its result.
                if (result is JsonRpcError)
                {
                    Dictionary<string, object> errorReply = new Dictionary<string, object>();
                    errorReply["jsonrpc"] = "2.0";
                    errorReply["error"] = ((JsonRpcError)result).Error;
                    errorReply["id"] = id;
                    return errorReply;
                }
                if (result is JsonRpcResult)
                    result = ((JsonRpcResult)result).Result;
                Dictionary<string, object> reply = new Dictionary<string, object>();
                reply["jsonrpc"] = "2.0";
                reply["result"] = result;
                reply["id"] = id;
                return reply;
            }
            catch (Exception e)
            {
                e = Unwrap(e);
                log.Warn("JSON-RPC call of {0} failed: {1}", method, e.Message);
                return ErrorReply(id, ServerError, e.Message);
            }
        }

        /// <summary>
        /// Writes the reply as JSON. An exception is written as {"error": {"code", "message"}}
        /// with the exception's HTTP status (500 unless it is an HttpException).
        /// </summary>
        /// <param name="response">the web app's response</param>
        /// <param name="result">the reply object, or an exception</param>
        /// <param name="pretty">true to indent the JSON</param>
        internal static void Reply(WebAppResponse response, object result, bool pretty)
        {
            if (result is Exception)
            {
                Exception e = Unwrap((Exception)result);
                response.Status = e is HttpException ? ((HttpException)e).HttpStatusCode : HttpStatusCode.InternalServerError;
                result = ErrorReply(null, ServerError, e.Message);
                ((Dictionary<string, object>)result).Remove("jsonrpc");
                ((Dictionary<string, object>)result).Remove("id");
            }
            response.ContentType = "application/json";
            response.SetResponseText(JsonSerializer.SerializeObject(result, pretty ? JsonFormat.Pretty : JsonFormat.Compact));
        }

        private static Dictionary<string, object> ErrorReply(object id, int code, string message)
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error["code"] = code;
            error["message"] = message;
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["jsonrpc"] = "2.0";
            reply["error"] = error;
            reply["id"] = id;
            return reply;
        }

        private static Exception Unwrap(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return e;
        }
    }
}
