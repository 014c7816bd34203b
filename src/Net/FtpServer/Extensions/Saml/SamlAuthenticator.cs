/*
 * Authenticates users whose session already carries a SAML assertion, so it never checks a
 * password itself. CheckUserName and Authenticate act only when the session holds a SAMLAssertion
 * tag. Authenticate may then map the login to an existing user, kept in an instance field that
 * LogInAsUserName reads back, and it copies group claims into the authentication info.
 * NewConfigurationObject turns a stored string into editable settings and per-IdP profiles,
 * accepting either the full SAML config XML or a bare IdP metadata document.
 */
using dk.nita.saml20;
using dk.nita.saml20.Schema.Core;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml
{
    public class SamlAuthenticator : Authenticator
    {
        static Logger Log = Logger.GetLogger("SamlAuthenticator");
        /// <summary>
        /// Set only by the user-matching branch of Authenticate; while it is null, LogInAsUserName
        /// falls back to the base implementation.
        /// </summary>
        string _logInAsUserName = null;

        public override string Name
        {
            get
            {
                return "SAML";
            }
        }

        public override void CheckUserName(IUserInfo suppliedUserInfo)
        {
            // Sessions without an assertion are left untouched, so other authenticators can
            // decide.
            if (!suppliedUserInfo.Session.Tags.ContainsKey("SAMLAssertion")) return;
            suppliedUserInfo.IsValidUserName = true;
        }

        public override void Authenticate(IAuthenticationInfo authInfo)
        {
            if (!authInfo.Session.Tags.ContainsKey("SAMLAssertion")) return;
            // The assertion itself is the proof of identity, so the password check is passed
            // outright.
            authInfo.IsCorrectPassword = true;

            Saml20Assertion samlAssertion = (Saml20Assertion)authInfo.Session.Tags["SAMLAssertion"];


            if (Log.DebugEnabled) samlAssertion.Attributes.ForEach(a => Log.Debug("  {0} = {1}", a.Name, a.AttributeValue != null ? string.Join(", ", a.AttributeValue) : "(null)"));

            // Relies on the session also holding the IdP's IdpInfo under the SAMLIDP tag.
            if (((IdpInfo)authInfo.Session.Tags["SAMLIDP"]).UserMatching)
            {
                var session = (FtpSession)authInfo.Session;
                var user = session.UserManager.GetUser(session.Site, authInfo.UserName);
                // A null lookup result leaves the field null, so LogInAsUserName reverts to the
                // base value, which the else branch logs.
                _logInAsUserName = user?.UserName;
                if (user != null) Log.Debug("Found matching user {0}", _logInAsUserName);
                else Log.Debug("No matching user found - using {0}", LogInAsUserName);
            }

            // Only the first attribute whose lower-cased name contains the group claim URI is
            // used, and each non-blank value becomes one group.
            SamlAttribute attr = samlAssertion.Attributes.Find(a => a != null && a.Name != null && a.Name.ToLower().Contains("schemas.xmlsoap.org/claims/group"));
            if (attr != null && attr.AttributeValue != null) foreach (string grp in attr.AttributeValue) if (!string.IsNullOrWhiteSpace(grp)) authInfo.Groups.Add(grp);

            attr = samlAssertion.Attributes.Find(a => a != null && a.Name != null && a.Name.ToLower() == "group");
            // Each value of an attribute named group, in any case, is a list: "a,b;c" adds a, b
            // and c, with the pieces added untrimmed.
            if (attr != null && attr.AttributeValue != null) foreach (string grpList in attr.AttributeValue) if (!string.IsNullOrWhiteSpace(grpList)) foreach (string grp in grpList.Split(',', ';')) authInfo.Groups.Add(grp);
        }

        public override string LogInAsUserName
        {
            get
            {
                if (_logInAsUserName == null) return base.LogInAsUserName;
                return _logInAsUserName;
            }
        }

        protected override AuthenticatorConfiguration NewConfigurationObject(string configuration)
        {
            SamlConfig conf = new SamlConfig();

            if (!string.IsNullOrWhiteSpace(configuration))
            {
                try
                {
                    conf.LoadXml(configuration);
                }
                catch (Exception ex)
                {
                    Log.Debug("Couldn't load configuration as a CompleteFTP SAML XML format: " + ex.Message);

                    try
                    {
                        // Fallback: the whole string is treated as one IdP's metadata; if that
                        // also fails, the error is only logged and a config without IdPs is
                        // returned.
                        conf.IDPs.Add(IdpInfoFromStr(configuration));
                    }
                    catch (Exception ex2)
                    {
                        Log.Debug("Couldn't load configuration as IDP metadata", ex2);
                    }
                }
            }

            // Every getter and setter closes over conf, so edits made through the returned object
            // change conf, and GetXml serializes its current state. Profiles are keyed by IdP ID;
            // adding one parses metadata into a new IDP, and removal always reports success.
            return new AuthenticatorConfiguration(() => conf.GetXml())
                .AddProperty("validateCerts", () => conf.ChainValidation, v => conf.ChainValidation = v)
                .AddProperties<string>(conf, nameof(SamlConfig.SiteUrl), nameof(SamlConfig.GivenName), nameof(SamlConfig.Company), nameof(SamlConfig.EmailAddress), nameof(SamlConfig.TelephoneNumber))
                .AddProperty("Surname", () => conf.SurName, value => conf.SurName = value)
                .DefineProfiles(() => conf.IDPs, idp => idp.ID, idp => new Dynamo()
                    .AddProperties<string>(idp, nameof(IDP.ID), nameof(IDP.UserNameAttribute), nameof(IDP.UserNamePrefix))
                    .AddProperties<bool>(idp, nameof(IDP.UserMatching))
                    .AddProperty("metadata", () => System.Text.Encoding.UTF8.GetString(idp.Metadata), m => idp.Metadata = System.Text.Encoding.UTF8.GetBytes(m)),
                    metadata => { var idp = IdpInfoFromStr(metadata); conf.IDPs.Add(idp); return idp; },
                    idp => { conf.IDPs.Remove(idp); return true; }
            );
        }

        /// <summary>
        /// Returns the entityID of the first EntityDescriptor in the SAML 2.0 metadata namespace;
        /// any failure, including invalid XML, is rethrown as a FormatException whose message
        /// carries the cause.
        /// </summary>
        internal static string ParseMetadata(string xmlData)
        {
            try
            {
                XDocument xmlDoc = XDocument.Parse(xmlData);
                XNamespace ns = "urn:oasis:names:tc:SAML:2.0:metadata";
                var attribute = xmlDoc.Descendants(ns + "EntityDescriptor").Attributes("entityID").FirstOrDefault();
                if (attribute == null || string.IsNullOrEmpty(attribute.Value))
                {
                    throw new FormatException("The entityID attribute is not found or is empty.");
                }
                return attribute.Value;
            }
            catch (Exception ex)
            {
                throw new FormatException("Error parsing metadata: " + ex.Message);
            }
        }

        internal static IDP IdpInfoFromStr(string idp)
        {
            var name = ParseMetadata(idp);
            // The entityID must be an absolute URI or this throws; its host becomes the display
            // name.
            var uri = new Uri(name);

            return new IDP() { Metadata = Encoding.UTF8.GetBytes(idp.Trim()), ID = name, Name = uri.Host };
        }
    }
}
