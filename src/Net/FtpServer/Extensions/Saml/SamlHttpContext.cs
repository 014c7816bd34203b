/*
 * Adapts the server's web request, response and context types to the SAML library's abstract HTTP
 * classes. SamlRequest fills its own query, parameter, header and cookie collections once, in its
 * constructor, from the wrapped WebAppRequest. SamlResponse forwards content type, headers, text
 * and redirects to the WebAppResponse. A redirect only records the URL, and End does nothing.
 * SamlContext bundles both with the web app context and the list of configured identity providers,
 * which SamlAuthenticationAction reaches by casting the context back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Specialized;
using dk.nita.saml20;
using dk.nita.saml20.config;
using dk.nita.saml20.protocol.pages;
using dk.nita.saml20.Specification.frej;
using dk.nita.saml20.Bindings.HttpPost;
using dk.nita.saml20.Bindings;
using dk.nita.saml20.Bindings.HttpRedirect;
using dk.nita.saml20.Schema.Core;
using dk.nita.saml20.Schema.Protocol;
using dk.nita.saml20.Utils;
using System.IO.Compression;
using System.Web;
using System.Security.Claims;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Core;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml {
    public class SamlRequest : SamlHttpRequest {
        WebAppRequest request;
        NameValueCollection qsCollection, paramCollection, headerCollection;
        SamlHttpCookieCollection cookies;
        string remoteAddress;
        bool isSecure;

        internal SamlRequest(WebAppRequest request, bool isSecure) {
            this.request = request;
            this.isSecure = isSecure;

            qsCollection = new NameValueCollection();
            headerCollection = new NameValueCollection();
            paramCollection = new NameValueCollection();
            cookies = new SamlHttpCookieCollection();

            // The NameValueCollection indexer setter replaces any existing value, so a repeated
            // argument name keeps the last value.
            foreach (WebAppArgument arg in request.GetArguments.Values) {
                qsCollection[arg.Name] = arg.Value;
            }

            // Params is built from all arguments, while QueryString holds only the GET arguments.
            foreach (WebAppArgument arg in request.AllArguments.Values) {
                paramCollection[arg.Name] = arg.Value;
            }

            foreach (string hdr in request.Headers.Keys) {
                headerCollection[hdr] = request.Headers[hdr];
            }

            foreach (RequestCookie cookie in request.Cookies) {
                cookies.Add(new SamlHttpCookie(cookie.Name, cookie.Value));
            }

            // The remote endpoint's string form is captured once and returned by UserHostAddress.
            remoteAddress = request.RemoteEndPoint.ToString();
        }

        public override NameValueCollection QueryString {
            get { return qsCollection; }
        }

        public override NameValueCollection Params {
            get { return paramCollection; }
        }

        public override NameValueCollection Headers {
            get { return headerCollection; }
        }

        public override Stream InputStream {
            get { throw new NotImplementedException(); }
        }

        public override string RawUrl {
            get { return request.Uri.ToString(); }
        }

        public override string RequestType {
            // The method is upper-cased, so "post" is reported as "POST".
            get { return request.Method.ToUpper(); }
        }

        public override Uri Url {
            get { return request.Uri; }
        }

        public override string UserHostAddress {
            get { return remoteAddress; }
        }

        public override SamlHttpCookieCollection Cookies {
            get { return cookies; }
        }

        public override bool IsSecureConnection {
            get { return isSecure; }
        }

        public override string UserAgent {
            get {
                // The header name is matched ignoring case, and null is returned when the request
                // has no User-Agent header.
                var key = headerCollection.AllKeys.Where(k => k.ToLower() == "user-agent").FirstOrDefault();
                return key == null ? null : headerCollection[key];
            }
        }
    }

    public class SamlResponse : SamlHttpResponse {
        WebAppResponse response;

        internal SamlResponse(WebAppResponse response, SamlRequest request) : base(request) {
            this.response = response;
        }

        public override string ContentType {
            get { return response.ContentType; }
            set { response.ContentType = value; }
        }

        public override Stream OutputStream {
            get { return response.CreateOutputStream(); }
        }

        public override Encoding ContentEncoding {
            // Without a Content-Encoding header this is UTF-8. Otherwise the header value is
            // resolved with Encoding.GetEncoding, which throws for an unknown name.
            get {
                string encName;
                if (!response.Headers.TryGetValue("Content-Encoding", out encName))
                    return Encoding.UTF8;
                return Encoding.GetEncoding(encName);
            }
            // Stores the encoding's WebName, for example "utf-8", overwriting any earlier value.
            set { response.Headers["Content-Encoding"] = value.WebName; }
        }
        public override void Redirect(string destinationUrl) {
            // Delegates to the two-argument overload with stopProcessing set to true.
            this.Redirect(destinationUrl, true);
        }

        /// <summary>
        /// Intentionally empty, so the wrapped response is not ended here and the server finishes
        /// sending it.
        /// </summary>
        public override void End() {

        }

        public override void AddHeader(string name, string value) {
            // Uses Add rather than the overwriting indexer that the ContentEncoding setter uses.
            response.Headers.Add(name, value);
        }

        public override void Write(string text) {
            response.AppendResponseText(text);
        }

        public override void Redirect(string redirectUrl, bool stopProcessing) {
            // Only RedirectUrl is recorded and stopProcessing is ignored, so the caller carries on
            // after this call returns.
            response.RedirectUrl = redirectUrl;
        }
    }

    public class SamlContext : SamlHttpContext {
        // Replace's HttpContext
        WebAppContext session;
        SamlRequest request;
        SamlResponse response;
        List<IdpInfo> idps;

        /// <summary>
        /// The IdP list is the one SamlAuthenticationAction searches to match an assertion's
        /// issuer.
        /// </summary>
        internal SamlContext(SamlRequest request, SamlResponse response, SamlCache cache, WebAppContext context, List<IdpInfo> idps) : base(request, response, cache) {
            this.request = request;
            this.response = response;
            this.session = context;
            this.idps = idps;
        }

        internal WebAppContext Session {
            get { return session; }
        }

        internal SamlRequest Request {
            get { return request; }
        }

        internal SamlResponse Response {
            get { return response; }
        }

        internal List<IdpInfo> IDPs {
            get { return idps; }
        }
    }
}
