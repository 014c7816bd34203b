/*
 * Completes SAML sign-in and sign-out for a server web session. LoginAction checks the assertion's
 * issuer against the configured identity providers and derives a user name from the subject or an
 * attribute. It then grants access and, if the assertion expires within a year, schedules a task
 * on the server's session manager that clears the HTTP session id at expiry. The assertion and the
 * matched provider are kept as tags on the user session, and the assertion tag is removed only
 * when login reaches its end without throwing. LogoutAction logs the session's user off.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using dk.nita.saml20;
using dk.nita.saml20.Actions;
using dk.nita.saml20.config;
using dk.nita.saml20.protocol;
using dk.nita.saml20.Specification.frej;
using dk.nita.saml20.Specification;
using dk.nita.saml20.applications;
using dk.nita.saml20.Bindings.HttpPost;

using dk.nita.saml20.Bindings;
using dk.nita.saml20.Bindings.HttpRedirect;
using dk.nita.saml20.Schema.Core;
using dk.nita.saml20.Schema.Protocol;
using dk.nita.saml20.Utils;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Extensions;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml {
    /// <summary>
    /// Action invoked after successful login
    /// </summary>
    public class SamlAuthenticationAction : IAction {
        static Logger log = Logger.GetLogger("SamlAuthenticationAction");

        public const string ACTION_NAME = "CompleteFTPSamlLogin";

        private string _name;
        public string Name {
            // An unset or empty name falls back to ACTION_NAME.
            get { return !string.IsNullOrEmpty(_name) ? _name : ACTION_NAME; }
            set { _name = value; }
        }

        /// <summary>
        /// Invoked when a user has successfully logged in.
        /// </summary>
        public void LoginAction(AbstractEndpointHandler handler, SamlHttpContext context, Saml20Assertion assertion) {
            SamlContext samlCtx = (SamlContext)context;

            // The assertion is stored before any check, so if a later step throws, the tag stays
            // set, because only the final statement of a completed login removes it.
            samlCtx.Session.UserSession.Tags["SAMLAssertion"] = assertion;

            String UserName = null;

            if (assertion.Issuer == null) {
                throw new AuthenticationException("SAML assertion contained no issuer");
            }

            //Check if we know who this came from
            IdpInfo idpInfo = samlCtx.IDPs.Find(i => SamePrincipal(assertion, i));
            if (idpInfo == null) {
                SamlWebApp.LogIdps(samlCtx.IDPs);
                throw new AuthenticationException("Assertion's issuer, {0}, didn't match any configured IDP", assertion.Issuer);
            }
                        
            samlCtx.Session.UserSession.Tags["SAMLIDP"] = idpInfo;

            // The user name is chosen in this order. With no configured attribute, the subject
            // value is used, or the first value of the only attribute. Otherwise the attributes
            // are searched by Name or FriendlyName. With no configured attribute and several
            // attributes, the search compares against an empty name.
            if (idpInfo.UserNameAttribute == "" && assertion.Subject != null && assertion.Subject.Value != null) {
                UserName = assertion.Subject.Value;
            }
            else if (idpInfo.UserNameAttribute == "" && assertion.Attributes.Count == 1) {
                UserName = assertion.Attributes[0].AttributeValue[0];
            }
            else {

                // If several attributes match, the last one wins. For example, with "uid"
                // configured and attributes mail and uid, the first value of uid is used.
                foreach (SamlAttribute attr in assertion.Attributes) {
                    if (attr.Name == idpInfo.UserNameAttribute || attr.FriendlyName == idpInfo.UserNameAttribute) {
                        UserName = attr.AttributeValue[0];
                    }
                }
                if (UserName == null) {
                    if (assertion.Attributes.Count > 0) {
                        log.Warn(
"No attributes match the configured user-name attribute (i.e. {0})\nThe following {1} attribute(s) were provided:",
                            idpInfo.UserNameAttribute, assertion.Attributes.Count);

                        assertion.Attributes.ForEach(a => log.Warn("  {0} ({1})", a.Name, a.FriendlyName));
                    }
                    else {
                        log.Warn(
"No attributes match the configured user-name attribute (i.e. {0})\nNo attributes were provided", idpInfo.UserNameAttribute);
                    }
                    throw new AuthenticationException("No user-name provided (looking for SAML attribute {0})", idpInfo.UserNameAttribute);            
                }
            }

            // For example, the prefix "ext_" and the name "alice" give "ext_alice".
            if (!String.IsNullOrWhiteSpace(idpInfo.UserNamePrefix))
                UserName = idpInfo.UserNamePrefix + UserName;


            samlCtx.Session.GrantAccess(UserName, "", false, null, false, SystemGuids.SAMLAuthPlugIn);

            // MaxValue means no expiry, and a past or current time leaves no positive timeout, so
            // neither case schedules a logout.
            if (assertion.NotOnOrAfter < DateTime.MaxValue && assertion.NotOnOrAfter > DateTime.Now) {

                // For example, a NotOnOrAfter two hours ahead gives a timeout of 7,200,000 ms when
                // passed to Add.
                var timeout = assertion.NotOnOrAfter - DateTime.Now;

                // If it's more than 365 days, it seems unlikely that it's going to be a well-specified options so
                // we'd better not include it
                if (timeout.TotalDays < 365) {
                    log.Info("Session will time out at {0} (i.e. in {1})", assertion.NotOnOrAfter, timeout);

                    // Keying by user name lets both the timer body and the close handler remove
                    // the entry by the same tag.
                    string runnerTag = $"saml-{UserName}";
                    var server = samlCtx.Session.UserSession.Site.Server.SessionManager;

                    var userSession = samlCtx.Session.UserSession;
                    // At expiry the task removes its own entry and clears the HTTP session id,
                    // which ends the web login.
                    server.Add((int)timeout.TotalMilliseconds, runnerTag, () => {
                        log.Info("SAML session timeout ({0}) for {1} - logging out", timeout, userSession.UserName);
                        server.Remove(runnerTag);
                        samlCtx.Session.HttpSession.SessionId = null;
                    });

                    // If the session closes before expiry, the scheduled entry is dropped so the
                    // timer does not fire for a closed session.
                    samlCtx.Session.UserSession.SessionClosed += (object sender, SessionClosedEventArgs e) => {
                        server.Remove(runnerTag);
                    };
                } else {
                    log.Debug("No time-out set");
                }
            } else {
                log.Debug("No time-out set");
            }

            samlCtx.Session.UserSession.Tags.Remove("SAMLAssertion");

        }

        /// <summary>
        /// A direct match on the provider ID is tried first. After that the provider's metadata is
        /// parsed, and a null at any step of the chain gives false.
        /// </summary>
        static bool SamePrincipal(Saml20Assertion a, IdpInfo i) {
            // Yes it was - the IDP itself
            if (i.ID == a.Issuer)
                return true;

            // Alternatively, we'll match the metadata
            IDPEndPoint endPoint = IDPEndpoints.Parse(i.Metadata);
            return (endPoint != null &&
                endPoint.metadata != null &&
                endPoint.metadata.Entity != null &&
                  endPoint.metadata.Entity.ID == a.Issuer);
        }

        /// <summary>
        /// Invoked when a user has logged out using SAML Single Logout
        /// and before the user is redirected to the logged out page
        /// </summary>
        public void LogoutAction(AbstractEndpointHandler handler, SamlHttpContext context, bool IdPInitiated) {
            SamlContext samlCtx = (SamlContext)context;

            // Logging off applies whether the logout was started by the identity provider or by
            // this side.
            samlCtx.Session.LogUserOff();
        }

        /// <summary>
        /// Invoked when a user has logged out using Soap Logout
        /// </summary>
        public void SoapLogoutAction(AbstractEndpointHandler handler, SamlHttpContext context, string userId) {
            throw new NotImplementedException();
        }
    }
}
