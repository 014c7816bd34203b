/*
 * Resolves a URL path, split into segments, against a tree of JavaScript objects held by the Jint
 * engine, and gathers leftover segments as call arguments. ProcessPath walks the segments. In an
 * array it picks the element whose name or siteName matches the segment. In a plain object it
 * reads the named property, falling back to the object's _get function. Once it reaches a function
 * or non-object value, every further segment goes into args. ApplyJsonArgs takes arguments from a
 * JSON body instead, and ApplyFtpSiteConfig copies JSON properties onto a configuration object
 * after checking that each name exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Security;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using Jint;
using Jint.Native.Symbol;
using EnterpriseDT.Net.FtpServer.FileSystem;
using Jint.Native.Array;
using Jint.Native.Object;
using Jint.Native;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using Jint.Native.Function;

namespace EnterpriseDT.Net.FtpServer.Extensions.AdminAPI
{
    public partial class AdminAPIWebApp : WebAppExtension
    {
        /// <summary>
        /// Logger named "AdminAPI", created in the constructor.
        /// </summary>
        private Logger _log;

        /// <summary>
        /// Returns the node the path reaches and fills args as a side effect; args may be reset
        /// when that node has a _list member. Throws InvalidVirtualPathException when a segment
        /// matches nothing.
        /// </summary>
        static object ProcessPath(IHttpContext context, IEnumerable<string> parts, JavaScriptEngine engine, object obj, List<object> args)
        {
            string currentPath = "";
            foreach (string part in parts)
            {
                // currentPath is only used in the missing-property message; a miss in an array
                // reports the request's URL path instead.
                currentPath += "/" + part;
                if (obj is JsArray)
                {
                    var arr = (JsArray)obj;
                    ObjectInstance found = null;
                    // Linear scan where the first match wins, so duplicate names resolve to the
                    // earliest element.
                    for (int i = 0; i < arr.Length; i++)
                    {
                        var o = (JsValue)arr[i];
                        var dobj = (DynamoObject)o.ToObject();
                        object nameObj;
                        if (!dobj.TryGetValue("name", out nameObj) && !dobj.TryGetValue("siteName", out nameObj) && nameObj == null)
                        {
                            throw new InvalidVirtualPathException("Can't reference the array at path {0}. Please contact support.", context.HttpRequest.UrlAsUri.AbsolutePath);
                        }
                        // Spaces are removed from both sides before the case-insensitive compare,
                        // so segment "MySite" matches name "My Site".
                        if (String.Equals(nameObj.ToString().Replace(" ", ""), part.Replace(" ", ""), StringComparison.CurrentCultureIgnoreCase))
                        {
                            found = (ObjectInstance)o;
                            break;
                        }
                    }

                    if (found == null)
                    {
                        throw new InvalidVirtualPathException("No such path {0}", context.HttpRequest.UrlAsUri.AbsolutePath);
                    }
                    obj = found;
                }
                else if (obj is ObjectInstance && !(obj is Function))
                {
                    var dict = ((ObjectInstance)obj);
                    var current = (JsValue)dict[part];
                    if (current == null || current.IsNull() || current.IsUndefined())
                    {
                        // _get acts as a fallback lookup: it is invoked with the segment text, and
                        // its result is used when the property itself is missing.
                        if (((ObjectInstance)obj)["_get"] is Function)
                        {
                            var func = (Function)((ObjectInstance)obj)["_get"];
                            var result = engine.Engine.Invoke(func, part);
                            if (result is JsValue)
                            {
                                current = (JsValue)result;
                            }
                            else
                            {
                                // Non-JsValue results are wrapped so that the null/undefined check
                                // below and later segments always see a JsValue.
                                current = JsValue.FromObject(engine.Engine, result);
                            }
                        }
                        if(current == null || current.IsNull() || current.IsUndefined()) {
                            throw new InvalidVirtualPathException("No such path {0}", currentPath);
                        }
                    }
                    obj = (JsValue)current;
                }
                else
                {
                    // Example: for path f/a/b where f is a function, "a" and "b" are appended to
                    // args in that order.
                    args.Add(part);
                }
            }
            // A lone "sites" segment that yields an array is turned into a plain string array
            // holding each element's name property.
            if(parts.Count() == 1 && parts.First().ToLower() == "sites" && obj is Jint.Native.Array.ArrayInstance) {
                var arr = (Jint.Native.Array.ArrayInstance)obj;
                var sites = new List<string>();
                for (int i = 0; i < arr.Count(); i++)
                {
                    var site = (Jint.Native.Object.ObjectInstance)arr.Get(i);
                    sites.Add(((Jint.Native.Object.ObjectInstance)site)["name"].ToString());
                }
                obj = sites.ToArray();
            }
            // An object exposing _list is replaced by that member, and args are reset to a single
            // false; any URL arguments collected earlier are dropped.
            if(((obj is ObjectInstance)) && !(obj is JsArray) && !(obj is Function)) {
                var d = ((ObjectInstance)obj)["_list"];
                if(d != null && !d.IsNull() && !d.IsUndefined()) {
                    obj = ((ObjectInstance)obj)["_list"];
                    args.Clear();
                    args.Add(false);
                }
            }
            return obj;
        }

        /// <summary>
        /// Moves the "arguments" array from the JSON body into args and removes the key so it is
        /// not treated as data later. Supplying arguments both in the URL and in the body is
        /// rejected.
        /// </summary>
        static void ApplyJsonArgs(JsonObject data, JavaScriptEngine engine, List<object> args)
        {
            if (data != null && data.ContainsKey("arguments"))
            {
                if (args.Count > 0)
                {
                    throw new ArgumentException("Function arguments can't be present both in URL and in JSON data");
                }
                var a = data["arguments"] as JsonArray;
                if (a == null)
                {
                    throw new ArgumentException("Argument field of JSON data must be an array");
                }
                foreach (var arg_ in a)
                {
                    args.Add(arg_);
                }
                data.Remove("arguments");
            }
        }

        /// <summary>
        /// Each key must already be a property of root. JSON arrays may only go to array properties
        /// and are stored via ToArray, while other values are set as given. Keys are applied in
        /// order, so an error part-way leaves the earlier keys already set.
        /// </summary>
        void ApplyFtpSiteConfig(DynamoObject root, JsonObject dataMap, JavaScriptEngine engine)
        {
            foreach (var pair in dataMap)
            {
                if (!root.PropertyNames.Contains(pair.Key))
                {
                    throw new ArgumentException("No such property: " + pair.Key);
                }
                var arr = pair.Value as JsonArray;
                if (arr != null)
                {
                    if (!root.IsArrayProperty(pair.Key))
                    {
                        throw new ArgumentException("Array property, " + pair.Key + ", must be set to an array value");
                    }
                    var objarr = (object[])root.GetValue(pair.Key);
                    root.SetValue(pair.Key, arr.ToArray());
                }
                else
                {
                    root.SetValue(pair.Key, pair.Value);
                }
            }
        }

        public AdminAPIWebApp()
        {
            // the logger for this class
            _log = Logger.GetLogger( "AdminAPI" );
        }
    }
}
