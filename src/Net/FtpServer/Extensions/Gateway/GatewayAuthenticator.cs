/*
 * Authenticates FTP server users by logging in with their credentials to the remote servers listed
 * in a configuration data set, trying them in ascending Order. The first successful upstream
 * connection becomes the session token. Initialize loads the XML configuration into the shared
 * config field, Authenticate reads it, and Dispose detaches from the last stored connection.
 * NewConfigurationObject builds a separate data set from XML or a single connection URI and
 * exposes its rows as profiles that can be listed, added, edited and deleted.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using EnterpriseDT.Net.Ftp;
using System.IO;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
    public class GatewayAuthenticator : Authenticator
    {
        public override string Name
        {
            get
            {
                return "Gateway";
            }
        }
        private EnterpriseDT.Util.Debug.Logger log;
        private GatewayDataSet config;
        private GatewayConnection completeFTP;

        public override void CheckUserName(IUserInfo userInfo)
        {
            // Every user name is accepted here; the real check happens when Authenticate connects
            // upstream.
            userInfo.IsValidUserName = true;
        }

        public override void Initialize(IAuthInitInfo info)
        {
            base.Initialize(info);

            // Clearing first keeps a repeated Initialize from merging old rows with new ones; the
            // null XmlResolver stops the reader from resolving external resources.
            config.Clear();
            if (info.Configuration != null)
                config.ReadXml(new System.Xml.XmlTextReader(new System.IO.StringReader(info.Configuration)) { XmlResolver = null });
        }

        public override void Dispose()
        {
            base.Dispose();
            if (completeFTP != null)
                completeFTP.Detach(this);
        }

        public override void Authenticate(IAuthenticationInfo authInfo)
        {
            // With no rows the method returns without setting either flag, so the user stays
            // unauthenticated.
            if(config.Authenticator.Count == 0)
                return; //got no authentication providers

            string password;
            bool isKeyAuth;
            switch(authInfo.AuthenticationMethod)
            {
                case AuthenticationMethod.Password:
                    isKeyAuth = false;
                    password = authInfo.Password;
                    break;
                case AuthenticationMethod.PublicKey:
                    isKeyAuth = true;
                    // For key logins the upstream password comes from the key handler, not from
                    // the client.
                    password = GatewaySFTPKeyAuthenticationHandler.GetPassword(authInfo);
                    break;
                default:
                    throw new AuthenticationException("Unsupported authentication method");
            }

            DataView dv = new DataView(config.Authenticator);
            // Rows are tried lowest Order first; rows with Orders 2, 1, 3 are tried as 1, 2, 3.
            dv.Sort = "Order";
            foreach(DataRowView drv in dv)
            {
                GatewayDataSet.AuthenticatorRow r = (GatewayDataSet.AuthenticatorRow)drv.Row;
                log.Debug("Trying {0}", r.Name);
                try
                {
                    GatewayConnection conn = new GatewayConnection(r.Connection);
                    // A key login can only be passed on to an SFTP or SCP upstream; any other
                    // protocol throws into the catch below, and the next row is tried.
                    if(isKeyAuth && (conn.Protocol != FileTransferProtocol.SFTP && conn.Protocol != FileTransferProtocol.SCP))
                        throw new AuthenticationException("Public key authentication doesn't work with " + conn.Protocol.ToString());
                    conn.UserName = authInfo.UserName;
                    conn.Password = password;
                    conn.Connect();

                    // Kept in the field so Dispose can detach later; this only happens after
                    // Connect has succeeded.
                    completeFTP = conn;
                    completeFTP.Attach(this);

                    if (isKeyAuth)
                        authInfo.IsValidKey = true;
                    else
                        authInfo.IsCorrectPassword = true;

                    // The open upstream connection is handed to the session as its token.
                    authInfo.Session.SessionToken = completeFTP;
                    log.Debug("Successfully authenticated with {0}, {1} @ {2}", r.Name, authInfo.UserName, completeFTP.ToString());
                    return;
                }
                catch(Exception ex)
                {
                    // Any failure in a row (bad connection data, wrong protocol, refused login) is
                    // logged and the loop moves on; if every row fails, neither flag is set.
                    log.Error("Authentication failed with {0}", ex, r.Name);
                }
            }
        }

        public GatewayAuthenticator()
        {
            this.log = EnterpriseDT.Util.Debug.Logger.GetLogger("GatewayAuthenticator");
            this.config = new GatewayDataSet();
        }

        protected override AuthenticatorConfiguration NewConfigurationObject(string configuration)
        {
            // This local set, not the field, is the one the local functions and lambdas below read
            // and change.
            GatewayDataSet config = new GatewayDataSet();
            if (!String.IsNullOrEmpty(configuration))
            {
                // Text starting with '<' is read as a whole data set; anything else is taken as
                // one connection URI and becomes the first row. XML read errors are logged and not
                // rethrown.
                if (configuration.TrimStart().StartsWith("<"))
                {
                    try
                    {
                        config.ReadXml(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(configuration)));
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error while loading gateway authenticator configuration", ex);
                    }
                }
                else
                {
                    InitConnection(configuration);
                }
            }

            return new AuthenticatorConfiguration(
                () =>
                {
                    return config.GetXml();
                }).DefineProfiles<GatewayDataSet.AuthenticatorRow>(
                () =>
                {
                    return config.Authenticator;
                },
                authRow =>
                {
                    // A profile's address is found by building a connection from the row's stored
                    // XML.
                    return ConnectionHelper.CreateConnection(authRow.Connection).ServerAddress;
                },
                authRow =>
                {
                    return new Dynamo()
                        .AddProperties<int>(authRow, "Order")
                        .AddProperties<string>(authRow, "Name")
                        .AddField("Connection", ConnectionHelper.UpdateAction(authRow.Connection, xml => authRow.Connection = xml));
                },
                conf =>
                {
                    return InitConnection(conf);
                },
                authRow =>
                {
                    authRow.Delete();
                    return true;
                }
            );

            // Parses a URI into a connection, names it, and stores its XML as a new row with the
            // next Order. Parse errors are rethrown as ArgumentException carrying the original
            // message.
            GatewayDataSet.AuthenticatorRow InitConnection(string conf)
            {
                string name;
                string xml;
                try
                {
                    SecureFTPConnection conn = new SecureFTPConnection();
                    ConnectionHelper.ParseUri(conn, conf, false);
                    name = ConnectionHelper.GetConnectionName(conn);
                    xml = conn.GetXml();
                }
                catch(Exception ex)
                {
                    throw new ArgumentException("Couldn't parse URI: " + ex.Message);
                }

                // Existing names are matched by case-insensitive prefix, so adding "serv" when
                // "Server1" exists is rejected.
                if(GetProfile(name, false) != null)
                    throw new ArgumentException("A connection with name that's the same or similar to '" + name + "' already exists.");

                GatewayDataSet.AuthenticatorRow authRow = config.Authenticator.AddAuthenticatorRow(Guid.NewGuid(), name, xml);
                authRow.Order = NextProfileOrder();
                return authRow;
            }

            int NextProfileOrder()
            {
                // With Orders 1 and 4 present the next is 5; an empty table starts at 1.
                if (config.Authenticator.Count > 0)
                    return config.Authenticator.Max(a => a.Order) + 1;
                return 1;
            }

            GatewayDataSet.AuthenticatorRow GetProfile(string name, bool throwExceptionIfNull)
            {
                // Blank names never match, so they are not treated as duplicates.
                if (string.IsNullOrWhiteSpace(name))
                    return null;
                GatewayDataSet.AuthenticatorRow p = config.Authenticator.FirstOrDefault(a => a.Name.ToLower().StartsWith(name.ToLower()));
                if (throwExceptionIfNull && p == null)
                    throw new ArgumentException("No such connection: " + name);
                return p;
            }
        }

        /// <summary>
        /// An empty or whitespace xml yields a connection with default settings; otherwise its
        /// settings are read from the xml.
        /// </summary>
        private static SecureFTPConnection CreateConnection(string xml)
        {
            SecureFTPConnection conn = new SecureFTPConnection();
            if (!String.IsNullOrWhiteSpace(xml))
            {
                conn.ReadXml(xml);
            }
            return conn;
        }
    }
}
