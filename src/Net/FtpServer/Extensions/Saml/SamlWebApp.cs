/*
 * Serves SAML sign-on endpoints under this web app's path: service provider metadata, starting
 * authentication at an IDP, receiving the IDP's sign-on response, and logout. Each request runs
 * under a static lock. It loads the site's SAML XML into the library's static configuration slots,
 * wraps the request and response with a fresh cache, dispatches on the path suffix, then copies
 * the library's cookies onto the site response. FinallyConfig clears those configuration slots
 * afterwards. ParseCustomConfig reads the IDP list and chain-validation flag from the same XML
 * that InitSamlConfigs loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using EnterpriseDT.Util;
using dk.nita.saml20;
using dk.nita.saml20.Actions;
using dk.nita.saml20.config;
using dk.nita.saml20.protocol;
using dk.nita.saml20.Utils;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Util.Debug;
using System.Xml;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml
{
    public class SamlWebApp : WebAppExtension
    {
        static Logger Log = Logger.GetLogger("SamlWebApp");

        // Guards the SAML library's static configuration and cache for the length of a request.
        private static readonly object SamlStateLock = new object();

        /// <summary>
        /// Returns false for every method and path, so users who are not signed in can reach these
        /// endpoints.
        /// </summary>
        public override bool RequiresAuthentication(string method, string path)
        {
            return false;
        }

        internal override void Process(EnterpriseDT.Net.FtpServer.Http.WebAppContext context)
        {
            // The lock spans the whole try/finally, so configuration set by InitSamlConfigs and
            // cleared by FinallyConfig is never shared by two requests at once.
            lock (SamlStateLock)
            try
            {
                // Installs a LogTrace as the library's trace source on the first request only.
                if (Trace._source == null)
                    Trace._source = new LogTrace();

                // When the web app is disabled, nothing is loaded or written, but the finally
                // block still runs FinallyConfig.
                if (!SiteWebAppRow.Enabled) return;

                SamlRequest samlRequest = new(context.GetRequest(), context.HTTPConnection.IsSecure);

                Log.Debug("Initializing SAML web-app");
                // This must run before any handler below, because the handlers read the static
                // configuration it sets.
                List<IdpInfo> idps = InitSamlConfigs(context.UserSession.Site, Path);

                SamlResponse response = new(context.GetResponse(), samlRequest);

                // A fresh cache per request is stored in a static slot of the library, so
                // requests are processed one at a time under SamlStateLock.
                Cache cache = new Cache();
                dk.nita.saml20.SamlRuntime.Cache = cache;

                SamlContext samlContext = new(samlRequest, response, cache, context, idps);

                samlContext.LoggedOut += OnLoggedOutFromIdp;

                bool authenticate = false;

                // Routes on the case-insensitive text after Path: for example, Path "/saml" and
                // URL "/saml/Login" give "login". Any other suffix, including an empty one, throws
                // FileNotFoundException.
                switch (context.HttpRequest.Url.AbsolutePath.Substring(Path.Length).TrimStart('/').ToLower())
                {
                    case "metadata":
                        Log.Info("Returning SAML service provider metadata");
                        new Saml20MetadataHandler().ProcessRequest(samlContext);
                        break;

                    case "authenticate":
                        if (idps.Count == 0) throw new SamlException("No SAML IDPs configured.");
                        // The sign-on for this case runs after the switch, once an IDP has been
                        // chosen.
                        authenticate = true;
                        break;

                    case "login":
                        Log.Info("Logged in via SAML IDP");
                        new Saml20SignonHandler().ProcessRequest(samlContext);
                        // After the handler has consumed the IDP's response, the browser is sent
                        // on to the site's login web app.
                        response.Redirect(samlContext.Session.UserSession.Site.HTTPConfiguration.GetWebAppUrl(SystemGuids.LoginWebApp));
                        break;

                    case "logout":
                        Log.Info("Logging out from SAML IDP");
                        new Saml20LogoutHandler().ProcessRequest(samlContext);
                        break;

                    default:
                        throw new FileNotFoundException(context.HttpRequest.Url.AbsolutePath);
                }

                if (authenticate)
                {
                    LogIdps(idps);

                    // If there is more than one IDP we need to know which one to authenticate with
                    IdpInfo? selectedIdp = IdentifySelectedIdp(samlRequest, idps);

                    // Hands the chosen IDP to the sign-on handler as UTF-8, Base64, then
                    // URL-encoded text: for example, ID "abc" becomes "YWJj".
                    samlRequest.QueryString["_saml_idp"] = HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(selectedIdp.ID)));

                    Log.Info("Authenticating via SAML IDP {0} ({1}) with attribute {2}", selectedIdp.Name, selectedIdp.ID, selectedIdp.UserNameAttribute);

                    new Saml20SignonHandler().ProcessRequest(samlContext);
                }

                // Copy cookies to site
                foreach (SamlHttpCookie c in response.Cookies)
                    context.HttpResponse.Cookies.Add(new ResponseCookie(c.Name, c.Value, DateTime.MinValue, c.HttpOnly, c.Secure, (SameSiteType)c.SameSite));
            }
            finally
            {
                // Runs on every exit, including exceptions, so the next request rebuilds
                // configuration from its own site's XML.
                FinallyConfig();
            }
        }

        internal static void LogIdps(List<IdpInfo> idps)
        {
            // Checking DebugEnabled first skips the loop entirely when debug logging is off.
            if (idps.Count > 0 && Log.DebugEnabled) idps.ForEach(i => Log.Debug("Found configured IDP {0}, {1}, {2}", i.Name, i.ID, i.UserNameAttribute));
        }

        /// <summary>
        /// A query parameter "idp" is matched against each IDP's ID or Name, and the first match in
        /// list order wins. An unmatched value throws. Without the parameter, more than one IDP
        /// throws, and a single IDP is used as is.
        /// </summary>
        private static IdpInfo IdentifySelectedIdp(SamlRequest request, List<IdpInfo> idps)
        {
            IdpInfo? selectedIdp = null;

            // If there is more than one IDP we need to know which one to authenticate with
            var searchIdp = request.QueryString["idp"];

            if (searchIdp != null)
            {
                selectedIdp = idps.Find(i => i.ID == searchIdp || i.Name == searchIdp);
                if (selectedIdp == null) throw new SamlException("No IDP with name or ID, " + searchIdp + ", could be found.");
            }
            else
            {
                if (idps.Count > 1) throw new SamlException("IDP ID must be specified since more than one IDP have been configured.");
                selectedIdp = idps[0];
            }

            return selectedIdp;
        }

        private void OnLoggedOutFromIdp(object sender, EventArgs e)
        {
        }

        public static List<IdpInfo> InitSamlConfigs(Site site, string path)
        {
            // The Find check keeps later requests from adding a second SamlAuthenticationAction to
            // the shared default actions.
            if (Actions.GetDefaultActions().Find(action => action is SamlAuthenticationAction) == null)
                Actions.GetDefaultActions().Add(new SamlAuthenticationAction());

            XmlDocument doc = new XmlDocument();

            string configuration = site.HTTPConfiguration.SAMLConfiguration;

            if (configuration == null) throw new ConfigException("SAML authenticator is not configured for site {0}", site.Name);

            doc.LoadXml(configuration);

            // Nulling _config after setting _configXML makes GetConfig rebuild from this site's
            // XML instead of returning an earlier object.
            ConfigurationInstance<FederationConfig>._configXML = doc.DocumentElement!["Federation"]!.OuterXml;
            ConfigurationInstance<FederationConfig>._config = null;

            // SAML messages are signed with the site's web certificate.
            ConfigurationInstance<FederationConfig>.GetConfig().SigningCertificate.SetCertificate(site.HTTPConfiguration.WebCertificate.Certificate);

            ConfigurationInstance<SAML20FederationConfig>._configXML = doc.DocumentElement["SAML20Federation"]!.OuterXml;
            ConfigurationInstance<SAML20FederationConfig>._config = null;

            // Find service endpoints and map to local path
            var fedConfig = ConfigurationInstance<SAML20FederationConfig>.GetConfig();
            foreach (var ep in fedConfig.ServiceProvider.serviceEndpoints)
            {
                // Relative endpoint paths are joined with this web app's path so that they fall
                // under the routes handled in Process.
                if (PathUtil.IsRelative(ep.localPath)) ep.localPath = PathUtil.Combine(path, ep.localPath);
            }

            // Parses the configuration string a second time to get the IDP list and chain flag.
            SamlCustomConfig customConf = ParseCustomConfig(configuration);

            // Each IDP's decoded metadata is added as an IDP endpoint, in list order.
            customConf.IdpInfos.ForEach(idp => fedConfig.IDPEndPoints.Add(IDPEndpoints.Parse(idp.Metadata)));

            dk.nita.saml20.Specification.DefaultCertificateSpecification.ChainValidation = customConf.ChainValidation;

            return customConf.IdpInfos;
        }

        public static SamlCustomConfig ParseCustomConfig(string configuration)
        {
            SamlCustomConfig customConf = new SamlCustomConfig()
            {
                IdpInfos = new List<IdpInfo>(),
                ChainValidation = false
            };

            // A null configuration yields an empty IDP list with chain validation off.
            if (configuration == null) return customConf;

            XmlDocument doc = new XmlDocument();

            doc.LoadXml(configuration);

            // Each child of IDPMetadatas is one IDP. The name, id, userNameAttribute and
            // userNamePrefix attributes are dereferenced directly, so a missing one throws
            // NullReferenceException. Inner text must be valid Base64, or FromBase64String throws
            // FormatException. userMatching is optional and is true only for the text "true" in
            // any case.
            foreach (XmlNode idp in doc.DocumentElement!["IDPMetadatas"]!.ChildNodes)
            {
                customConf.IdpInfos.Add(new IdpInfo()
                {
                    Name = idp.Attributes!["name"]!.Value,
                    ID = idp.Attributes["id"]!.Value,
                    UserNameAttribute = idp.Attributes["userNameAttribute"]!.Value,
                    UserNamePrefix = idp.Attributes["userNamePrefix"]!.Value,
                    UserMatching = idp.Attributes["userMatching"] != null ? idp.Attributes["userMatching"]!.InnerText.ToLower() == "true" : false,
                    Metadata = Convert.FromBase64String(idp.InnerText),
                });
            }

            // Boolean.Parse accepts "true" or "false" in any case and throws FormatException for
            // other text.
            customConf.ChainValidation = Boolean.Parse(doc.DocumentElement["ChainValidation"]!.InnerText);

            return customConf;
        }

        private void FinallyConfig()
        {
            // Both configuration types are reset, text and parsed object alike.
            ConfigurationInstance<FederationConfig>._configXML = null;
            ConfigurationInstance<FederationConfig>._config = null;
            ConfigurationInstance<SAML20FederationConfig>._configXML = null;
            ConfigurationInstance<SAML20FederationConfig>._config = null;
        }
    }
}
