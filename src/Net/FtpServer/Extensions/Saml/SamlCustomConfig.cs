/*
 * Carries the per-site SAML settings that SamlWebApp.ParseCustomConfig reads from the stored XML:
 * one IdpInfo per configured identity provider, plus the certificate chain validation flag.
 */
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml
{
    public class IdpInfo
    {
        string _name = null;
        public string Name { get { return _name; } set { _name = value; } }

        string _id = null;
        public string ID { get { return _id; } set { _id = value; } }

        string _userNameAttribute = null;
        public string UserNameAttribute { get { return _userNameAttribute; } set { _userNameAttribute = value; } }

        string _userNamePrefix = null;
        public string UserNamePrefix { get { return _userNamePrefix; } set { _userNamePrefix = value; } }

        bool _userMatching = false;
        /// <summary>
        /// The setter is internal, so only this assembly, for example ParseCustomConfig, can switch
        /// user matching on; the authenticator reads the flag from the session.
        /// </summary>
        public bool UserMatching { get { return _userMatching; } internal set { _userMatching = value; } }

        byte[] _metadata = null;
        /// <summary>
        /// Decoded from base64 element text and parsed into IdP endpoints.
        /// </summary>
        public byte[] Metadata { get { return _metadata; } set { _metadata = value; } }
    }

    public class SamlCustomConfig
    {
        List<IdpInfo> _idpInfos;

        public List<IdpInfo> IdpInfos { get { return _idpInfos; } set { _idpInfos = value; } }

        bool _chainValidation;

        public bool ChainValidation { get { return _chainValidation; } set { _chainValidation = value; } }
    }
}
