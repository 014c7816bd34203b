/*
 * Sends JSON-RPC style POST requests over HTTPS to a licensing server for account, order and
 * license-key operations, and turns remote errors into LicenseException objects with readable
 * text. Each public call builds a parameter dictionary and goes through InvokeRequest, which wraps
 * it in a request envelope, posts it to a service script under the server path and unmarshalls the
 * reply. Login and VerifyAccountRequest start a new cookie container, so cookies the server sets
 * there are sent with later calls on the same instance. In-flight requests are tracked so AbortAll
 * can cancel them from another thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Licensing
{
    class ConnectRpcClient
    {
        #region Private Fields
        private static string sourcePath = "/src";
        private static string serverPath = sourcePath + "/server/";
        private static string errorCodesPath = sourcePath + "/common/errorCodes.js";
        private string baseUrl;
        private Logger log = Logger.GetLogger("NORREMEXConnectRPC");
        /// <summary>
        /// Null until Login or VerifyAccountRequest runs; while null, requests carry no container
        /// and any cookies in responses are not kept.
        /// </summary>
        private CookieContainer cookies;
        /// <summary>
        /// Guarded by locking the list itself, because InvokeRequest adds and removes entries while
        /// AbortAll may iterate them on another thread.
        /// </summary>
        private List<HttpWebRequest> activeRequests = new List<HttpWebRequest>();
        /// <summary>
        /// Maps error codes to display messages; it stays null until GetErrorMessage first needs
        /// it.
        /// </summary>
        private Dictionary<string, string> errorMessages;
        #endregion

        #region Constructors

        public ConnectRpcClient(string fqdn)
        {
            baseUrl = "https://" + fqdn.TrimEnd('/');
            // ServicePointManager is process-wide, so this callback replaces any earlier one and
            // applies to every HttpWebRequest in the process; it accepts a certificate only when
            // validation reported no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                (obj, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }
        #endregion

        #region Public Methods

        public string GetStatus(int timeout)
        {
            // The timeout is in milliseconds and covers both the request and stream reads; zero or
            // a negative value falls back to 30 seconds.
            return (string)InvokeWithTimeout("status.jss", "getStatus", timeout);
        }

        public void Login(string userName, string password)
        {
            Dictionary<string, object> c = new Dictionary<string, object>();
            c["userName"] = userName;
            c["password"] = password;
            // A fresh container drops cookies from any earlier session before logging in.
            this.cookies = new CookieContainer();
            this.InvokeWithParams("users.jss", "login", c);
        }

        public void RequestAccount(string email, string firstName, string lastName, string company)
        {
            Dictionary<string, object> e = new Dictionary<string, object>();
            e["email"] = email;
            e["firstName"] = firstName;
            e["lastName"] = lastName;
            e["company"] = company;
            this.InvokeWithParams("users.jss", "requestAccount", e);
        }

        public string VerifyAccountRequest(string code)
        {
            Dictionary<string, object> c = new Dictionary<string, object>();
            c["code"] = code;
            // Sent as a fixed value with every verification request.
            c["recaptchaResponse"] = "manager";

            // Starts a new cookie container, discarding cookies from any earlier login.
            this.cookies = new CookieContainer();
            return (string)this.InvokeWithParams("users.jss", "verifyAccountRequest", c);
        }

        internal string GetFreeLicenseID()
        {
            object id = this.Invoke("licenses.jss", "getFreeLicenseID");
            // A null result stays null; otherwise the ID is converted to text whatever its JSON
            // type.
            if (id == null)
            {
                return null;
            }
            return id.ToString();
        }

        public string OrderFreeProduct(bool sendActivationInstructions)
        {
            Dictionary<string, object> e = new Dictionary<string, object>();
            e["sendActivationInstructions"] = sendActivationInstructions;
            return this.InvokeWithParams("orders.jss", "orderFreeProduct", e).ToString();
        }

        public string GetLicenseByPurchaseRef(string purchaseRef)
        {
            Dictionary<string, object> b = new Dictionary<string, object>();
            b["licenseID"] = purchaseRef;
            // The result is cast to a JSON object; null yields null, otherwise only its licenseID
            // member is returned.
            JsonObject c = (JsonObject)this.InvokeWithParams("licenses.jss", "getLicenseByPurchaseRef", b);
            if (c == null)
            {
                return null;
            }
            return (string)c["licenseID"];
        }

        public string GenerateActivationKey(string licenseID, string licenseTarget)
        {
            Dictionary<string, object> c = new Dictionary<string, object>();
            c["licenseID"] = licenseID;
            c["licenseTarget"] = licenseTarget;
            return (string)this.InvokeWithParams("licenses.jss", "generateActivationKey", c);
        }

        public string GenerateDeactivationKey(string licenseID, string licenseTarget)
        {
            Dictionary<string, object> c = new Dictionary<string, object>();
            c["licenseID"] = licenseID;
            c["licenseTarget"] = licenseTarget;
            return (string)this.InvokeWithParams("licenses.jss", "generateDeactivationKey", c);
        }

        public string ReleaseActivationKey(string licenseID, string releaseKey)
        {
            Dictionary<string, object> c = new Dictionary<string, object>();
            c["licenseID"] = licenseID;
            c["releaseKey"] = releaseKey;
            return (string)this.InvokeWithParams("licenses.jss", "releaseActivationKey", c);
        }
        
        /// <summary>
        /// The three helpers differ only in what they pass: -1 as timeout selects the 30 second
        /// default, and null parameters leave out the params member.
        /// </summary>
        private object Invoke(string service, string method)
        {
            return this.InvokeRequest(service, method, null, -1);
        }

        private object InvokeWithTimeout(string service, string method, int timeout)
        {
            return this.InvokeRequest(service, method, null, timeout);
        }

        private object InvokeWithParams(string service, string method, Dictionary<string, object> parameters)
        {
            return this.InvokeRequest(service, method, parameters, -1);
        }

        private object InvokeRequest(string service, string method, Dictionary<string, object> parameters, int timeout)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(this.baseUrl + serverPath + service);
            try
            {
                // Registered before any network work so AbortAll can cancel this request while it
                // connects, writes or waits for the response.
                List<HttpWebRequest> obj = activeRequests;
                lock (obj)
                {
                    this.activeRequests.Add(httpWebRequest);
                }
                httpWebRequest.CookieContainer = this.cookies;
                // Example: InvokeWithTimeout with 5000 sets both timeouts to 5000 ms; Invoke
                // passes -1, giving 30000 ms.
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = (timeout > 0) ? timeout : 30 * 1000;
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                // The envelope always carries id 1; "params" is added only when parameters were
                // given, so Invoke sends just version, id and method.
                dictionary["version"] = "2.0";
                dictionary["id"] = 1;
                dictionary["method"] = method;
                if (parameters != null)
                {
                    dictionary["params"] = parameters;
                }
                byte[] bytes = Encoding.ASCII.GetBytes(JsonSerializer.SerializeObject(dictionary));
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = (long)bytes.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string text = streamReader.ReadToEnd();
                return JsonRpc.Unmarshall(text);
            }
            catch (JsonRpcRemoteException ex)
            {
                // The remote message is treated as an error code: it is kept as the first argument
                // and looked up for display text. Other exceptions, such as a WebException from a
                // timeout or abort, propagate unchanged.
                throw new LicenseException(ex.Message, this.GetErrorMessage(ex.Message));
            }
            finally
            {
                // Runs on success and failure alike, so failed or aborted requests do not stay in
                // the list.
                List<HttpWebRequest> obj = activeRequests;
                lock (obj)
                {
                    this.activeRequests.Remove(httpWebRequest);
                }
            }
        }
        /// <summary>
        /// Aborting makes the blocked call in InvokeRequest throw a WebException on its own thread.
        /// Holding the lock also delays that thread's removal in its finally block until the loop
        /// ends, so the list cannot change during iteration.
        /// </summary>
        public void AbortAll()
		{
            lock(activeRequests)
			{
				foreach(HttpWebRequest httpWebRequest in this.activeRequests)
				{
					httpWebRequest.Abort();
				}
			}
		}
        #endregion

        #region Static private methods

        private static string UrlEncodePathSegment(string value)
        {
            return HttpUtility.UrlEncode((value != null) ? value.Trim() : "").Replace("%2f", "%252f");
        }
        private string GetErrorMessage(string code)
        {
            // Loaded at most once per instance; if loading fails, the empty dictionary is cached
            // too and every code maps to itself.
            if (this.errorMessages == null)
            {
                this.errorMessages = this.LoadErrorMessages();
            }
            string result;
            if (!this.errorMessages.TryGetValue(code, out result))
            {
                // Unknown codes fall back to the code text itself.
                result = code;
            }
            return result;
        }
        private Dictionary<string, string> LoadErrorMessages()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            try
            {
                // The error texts come from a script file fetched with a plain GET, without the
                // session cookies or the custom timeout.
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(this.baseUrl + errorCodesPath);
                httpWebRequest.Method = "GET";
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string text = streamReader.ReadToEnd();
                // Matches a line such as "  NOT_FOUND: 'License not found'," giving code NOT_FOUND
                // and message "License not found"; the code must be letters, digits or underscores
                // and the message cannot contain a double quote.
                Regex regex = new Regex("^[ \\t]*(?<code>[a-zA-Z0-9_]+)[ \\t]*:[ \\t]*['\"](?<message>[^\"]+)['\"]");
                // Splitting on '\n' can leave a '\r' at the end of a line, which does no harm
                // because the pattern is not anchored at the end.
                foreach (string input in text.Split(new char[]
                {
                    '\n'
                }))
                {
                    Match match = regex.Match(input);
                    if (match.Success)
                    {
                        string value = match.Groups["code"].Captures[0].Value;
                        string value2 = match.Groups["message"].Captures[0].Value;
                        // A later line with the same code overwrites the earlier message.
                        dictionary[value] = value2;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including network or HTTP errors, is logged, and the method returns
                // the entries parsed so far, which may be none.
                this.log.Error(ex);
            }
            return dictionary;
        }
        #endregion
    }
}
