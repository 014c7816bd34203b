/*
 * Holds one identity provider's settings as edited through the SAML authenticator's configuration
 * profiles: its entity ID, a name taken from the entity ID's host, raw metadata bytes and
 * user-name options.
 */
namespace EnterpriseDT.Net.FtpServer.Extensions.Saml
{
    public class IDP
    {
        string _name;
        public string Name { get { return _name; } set { _name = value; } }

        byte[] _metadata;
        /// <summary>
        /// Trimmed metadata XML encoded as UTF-8; the profile's metadata property converts it to
        /// and from a string.
        /// </summary>
        public byte[] Metadata { get { return _metadata; } set { _metadata = value; } }

        string _id;
        public string ID { get { return _id; } set { _id = value; } }

        string _userNameAttribute;
        public string UserNameAttribute { get { return _userNameAttribute; } set { _userNameAttribute = value; } }

        object? _userNamePrefix;
        public object? UserNamePrefix { get { return _userNamePrefix; } set { _userNamePrefix = value; } }

        bool _userMatching;

        public bool UserMatching
        {
            get { return _userMatching; }
            set { _userMatching = value; }
        }


    }
}
