using System;
using System.Net;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// An HTTP request from a web browser.
    /// </summary>
    public partial class WebAppRequest
    {
        private Uri uri;
        private IPEndPoint remoteEndPoint;
        private string method;
        private OrderedDictionary<string, WebAppArgument> params_;
        private OrderedDictionary<string, WebAppArgument> getParams;
        private OrderedDictionary<string, WebAppArgument> postParams;
        private OrderedDictionary<string, WebAppFileArgument> fileParams;
        private OrderedDictionary<string, string> headers;
        private RequestCookies cookies;

        /// <summary>
        /// Copies the query string, form fields, uploaded files, headers and cookies into this
        /// request's own dictionaries.
        /// </summary>
        internal WebAppRequest(HttpListenerRequest request)
        {
            
            params_ = new OrderedDictionary<string, WebAppArgument>();
            getParams = new OrderedDictionary<string, WebAppArgument>();
            postParams = new OrderedDictionary<string, WebAppArgument>();
            fileParams = new OrderedDictionary<string, WebAppFileArgument>();
            headers = new OrderedDictionary<string, string>();

            // Query string values become GET arguments, and form fields become POST arguments.
            AddArguments(request.QueryString, getParams);
            AddArguments(request.Form, postParams);

            if (request.Form != null)
            {
                // Each file field becomes one argument with a null value, holding one unnamed
                // WebAppFileArgument per uploaded file. It replaces a form field of the same name
                // in postParams, and the indexer returns null for it.
                foreach(string fileArg in request.Form.Files.Keys)
                {
                    WebAppArgument arg = new WebAppArgument(fileArg, null);
                    foreach(HttpFile file in request.Form.Files[fileArg])
                    {
                        arg.AddArgument(new WebAppFileArgument(
                            fileArg, file.Filename, file.ContentType));
                    }
                    postParams[fileArg] = arg;
                }
            }

            // POST parameters take precendence if there are
            // duplicates.
            foreach (string name in getParams.Keys)
            {
                params_[name] = getParams[name];
            }
            foreach (string name in postParams.Keys)
            {
                params_[name] = postParams[name];
            }

            foreach (string key in request.Headers.Keys)
            {
                headers[key] = request.Headers[key];
            }
            cookies = request.Cookies;
            uri = request.Url;
            method = request.RawMethod;
            remoteEndPoint = request.RemoteEndPoint;
            body = request.Body;
        }

        /// <summary>
        /// For each item, its children are walked through a lookup by name. Named children become
        /// named sub-arguments, where the last one wins on duplicates. Unnamed children add one
        /// unnamed sub-argument per value. A repeated top-level name replaces the earlier entry in
        /// b.
        /// </summary>
        private static void AddArguments(
            HttpInput a, OrderedDictionary<string, WebAppArgument> b)
        {
            if (a == null) return;
            foreach (HttpInputItem item in a)
            {
                HttpInputItem ucItem = a[item.Name];
                WebAppArgument arg = new WebAppArgument(
                    item.Name, item.Value);
                foreach (HttpInputItem subItem in ucItem)
                {
                    if (subItem.Name != "")
                    {
                        // Named parameter.
                        arg.AddArgument(subItem.Name, subItem.Value);
                    }
                    else
                    {
                        // Unnamed parameter.
                        foreach (string value in subItem.Values)
                        {
                            arg.AddArgument(new WebAppArgument(null, value));
                        }
                    }
                }
                b[item.Name] = arg;
            }
        }

        private static void AddArguments(RequestCookies a,
            System.Collections.Generic.Dictionary<string, WebAppArgument> b)
        {
            if (a == null) return;
            foreach (RequestCookie item in a)
            {
              b[item.Name] = new WebAppArgument(item.Name, item.Value);
            }
        }

        /// <summary>
        /// The URI of the request.
        /// </summary>
        public Uri Uri { 
            get { return uri; } 
            set { uri = value; }
        }

        /// <summary>
        /// The upper case HTTP 1.1 command of this
        /// request, e.g. GET, POST, HEAD, CONNECT etc.
        /// </summary>
        public string Method {
            get { return method; }
            set { method = value; }
        }

        /// <summary>
        /// The remote IP address and port of the client.
        /// </summary>
        public IPEndPoint RemoteEndPoint
        {
            get { return remoteEndPoint; }
        }

        /// <summary>
        /// Value for the specified URL argument or POST argument. URL
        /// arguments are parameters that are sent in the
        /// URL using either GET or POST. Returns the
        /// GET/POST argument value or null if the key is
        /// not present.
        /// </summary>
        public string this[string name] {
            get
            {
                // A missing key gives null instead of throwing. The value comes from params_, so a
                // POST value hides a GET value of the same name.
                if (!params_.ContainsKey(name)) return null;
                return params_[name].Value;
            }
        }

        /// <summary>
        /// GET arguments.
        /// </summary>
        public OrderedDictionary<string, WebAppArgument> GetArguments {
            get { return getParams; } 
        }

        /// <summary>
        /// POST arguments.
        /// </summary>
        public OrderedDictionary<string, WebAppArgument> PostArguments {
            get { return postParams; }
        }

        /// <summary>
        /// All arguments.
        /// </summary>
        public OrderedDictionary<string, WebAppArgument> AllArguments {
            get { return params_; }
        }

        /// <summary>
        /// HTTP headers sent by the client.
        /// </summary>
        public OrderedDictionary<string, string> Headers {
            get { return headers; }
        }

        /// <summary>
        /// Cookies delivered with the request.
        /// </summary>
        public RequestCookies Cookies
        {
            get { return cookies; }
        }

        private object tag;

        /// <summary>
        /// State of the request. Use this properly to store
        /// state between handling a request and sending back
        /// a response.
        /// </summary>
        public object State
        {
            get { return tag; }
            set { tag = value; }
        }

        ///<inheritdoc/>
        public override string ToString()
        {
            return Uri.ToString();
        }
    }
}
