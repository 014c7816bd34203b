/*
 * Connects a JavaScript engine to the server's authentication steps. Each step looks up a script
 * function by name (checkUserName, authenticate, loadUserInfo or setPassword), calls it with the
 * user name and a dictionary built by GetVars, and copies the script's return value into the
 * server's user-info objects. Initialize must run before anything else: it fetches the session,
 * sets up the engine helper, and registers the helper so plug-in updates reach the engine; Dispose
 * removes that registration. JavaScriptException and ParserException are logged and rethrown as
 * ServerErrorException. When the inherited loadedUserInfo is set, CheckUserName and Authenticate
 * skip the script.
 */
namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
    using EnterpriseDT.Net.FtpServer.Core;
    using EnterpriseDT.Net.FtpServer.Http.Javascript;
    using EnterpriseDT.Net.FtpServer.Utility;
    using EnterpriseDT.Util.Debug;
    using Esprima;
    using Jint.Native.Function;
    using Jint.Runtime;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Scriptable authentication.
    /// </summary>
    public class AuthenticatorScript : Authenticator
    {
        private Logger logger = Logger.GetLogger("AuthenticatorScript");
        /// <summary>
        /// Created with the instance, but its Server is only usable once Initialize has called
        /// jsHelper.Initialize.
        /// </summary>
        private JavascriptEngineHelper jsHelper = new JavascriptEngineHelper();

        private PlugInManager m_pluginManager;
        /// <summary>
        /// Kept from Initialize so that SetPassword can take the user name from the session.
        /// </summary>
        private Session m_session;

        /// <summary>
        /// Every function lookup and invoke in this class goes through the helper's current engine.
        /// </summary>
        private JavaScriptEngine Server => jsHelper.Server;

        /// <summary>
        /// Initializes this plugin and supplies all relevant info.
        /// </summary>
        /// <param name="info">The info.</param>
        public override void Initialize(IPlugInInfo info)
        {
            base.Initialize(info);
            // Hard cast: if the object provider's "session" entry is some other type,
            // InvalidCastException is thrown here.
            m_session = (Session)info.ObjectProvider.GetObject("session");
            jsHelper.Initialize(m_session, info.PlugInIdentifier, info.PlugInName, info.PlugInConfiguration, info.PlugInConfigurationPath, new Guid?(SystemGuids.AdminUser));

            m_pluginManager = m_session.Site.Server.PlugInManager;

            // Routes update events for this plug-in identifier to the helper, so script or
            // configuration changes reach the engine.
            m_pluginManager.AddPlugInUpdateHandler(PlugInIdentifier, new PlugInUpdateEventHandler(jsHelper.OnPlugInUpdate));
        }

        /// <summary>
        /// Disposes this plugin.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Builds a new delegate over the same target and method; .NET delegates with equal
            // target and method compare equal. This assumes Initialize has already set
            // m_pluginManager.
            m_pluginManager.RemovePlugInUpdateHandler(PlugInIdentifier, new PlugInUpdateEventHandler(jsHelper.OnPlugInUpdate));
        }

        /// <summary>
        /// Will return true if set password is supported by this authentication provider.
        /// </summary>
        public override bool SupportsChangePassword
        {
            get
            {
                // Decided by whether the script currently defines setPassword, so the answer can
                // change when the script is reloaded.
                return Server.GetFunction("setPassword") != null;
            }
        }

        /// <summary>
        /// Checks the user name against a user name validity policy. This can be used to
        /// reject all user-name containing spaces or or such things.
        /// 
        /// If the username is not indicated by this provider, this method should do nothing.
        /// On errors, a AuthenticatorExeption should be thrown.
        /// </summary>
        /// <param name="userInfo">All info of the attempt to authenticate.</param>
        public override void CheckUserName(IUserInfo userInfo)
        {
            base.CheckUserName(userInfo);
            // User info already loaded means the base check is all that runs.
            if (loadedUserInfo != null)
                return;

            var jsCheckUserName = Server.GetFunction("checkUserName");
            // Without a checkUserName function, this provider rejects every user name.
            if (jsCheckUserName == null)
            {
                userInfo.IsValidUserName = false;
                return;
            }
            try
            {
                var vars = GetVars(userInfo);
                var result = Server.Invoke(jsCheckUserName, userInfo.UserName, vars);

                // Only a boolean return counts. A string, a number or undefined marks the name
                // invalid.
                if (result is bool)
                {
                    userInfo.IsValidUserName = (bool)result;
                }
                else
                {
                    userInfo.IsValidUserName = false;
                }
            }
            catch (JavaScriptException ex)
            {
                // Both catch blocks log through the engine and then wrap only the message.
                // ParserException covers script syntax errors.
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
            catch (ParserException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
        }

        /// <summary>
        /// If not supplied info, authenticates the specified user against using this authenication module.
        /// Otherwise, the data is used. This way, it is possible to reuse keys that have already been decrypted,
        /// for example. 
        /// </summary>
        /// <param name="authInfo">All info of the attempt to authenticate, and that results from it.</param>
        public override void Authenticate(IAuthenticationInfo authInfo)
        {
            // With loaded user info, the base class authenticates against that data and the script
            // is not called.
            if (loadedUserInfo != null)
            {
                base.Authenticate(authInfo);
                return;
            }

            var jsAuth = Server.GetFunction("authenticate");
            // No authenticate function means authInfo is returned untouched.
            if (jsAuth == null)
                return;
            try
            {
                var vars = GetVars(authInfo);

                // The key-check callbacks are set again on each call so the closures capture this
                // attempt's authInfo; the script calls them with key text.
                Server.SetFunction("isValidDSAKey", new Func<string, bool>(key => IsValidDSAKey(key, authInfo)));
                Server.SetFunction("isValidRSAKey", new Func<string, bool>(key => IsValidRSAKey(key, authInfo)));

                // The script receives (userName, password, vars) in that order.
                var result = Server.Invoke(jsAuth, authInfo.UserName, authInfo.Password, vars);
                // A null result clears only IsCorrectPassword; IsValidUserName keeps its previous
                // value.
                if (result == null)
                {
                    authInfo.IsCorrectPassword = false;
                    return;
                }

                if (result is bool)
                {
                    // A boolean result sets both flags; for example, true marks the name valid and
                    // the password correct.
                    authInfo.IsValidUserName = authInfo.IsCorrectPassword = (bool)result;
                }
                else
                {
                    // A result that is neither null nor boolean must be a dictionary. A string,
                    // for example, makes this cast throw InvalidCastException, which neither catch
                    // block handles.
                    var obj = (IDictionary<string, object>)result;
                    // A missing key, or a value of the wrong type, leaves the matching field
                    // unchanged. isCorrectPassword also sets IsValidUserName.
                    if (obj.TryGetValue("isCorrectPassword", out object isCorrectPassword) && isCorrectPassword is bool)
                    {
                        authInfo.IsValidUserName = authInfo.IsCorrectPassword = (bool)isCorrectPassword;
                    }

                    if (obj.TryGetValue("isValidKey", out object isValidKey) && isValidKey is bool)
                    {
                        authInfo.IsValidKey = (bool)isValidKey;
                    }


                    if (obj.TryGetValue("mustChangePassword", out object mustChangePassword) && mustChangePassword is bool)
                    {
                        authInfo.MustChangePassword = (bool)mustChangePassword;
                    }

                    if (obj.TryGetValue("homeDirectory", out object homeDirectory) && homeDirectory is string)
                    {
                        authInfo.HomeDirectory = (string)homeDirectory;
                    }

                    // Only a string[] is accepted. Groups are appended to any that authInfo
                    // already holds, not replaced.
                    if (obj.TryGetValue("groups", out object groups) && groups is string[])
                    {
                        authInfo.Groups.AddRange((string[])groups);
                    }

                    if (obj.TryGetValue("tags", out object tags) && tags is IDictionary<string, object>)
                    {
                        var dynamoTags = (IDictionary<string, object>)tags;
                        foreach (var key in dynamoTags.Keys)
                        {
                            // Script tags are merged in, and each one overwrites an existing tag
                            // with the same key.
                            authInfo.Tags[key] = dynamoTags[key];
                        }
                    }
                }
            }
            catch (JavaScriptException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
            catch (ParserException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads info about  user.
        /// </summary>
        /// <param name="userInfo">The info.</param>
        /// <returns>The loaded user info.</returns>
        public override LoadedUserInfo LoadUserInfo(IUserInfo userInfo)
        {
            // No loadUserInfo function gives a null result, the same as a script that returns
            // null.
            var jsLoadUserInfo = Server.GetFunction("loadUserInfo");
            if (jsLoadUserInfo == null)
                return null;
            try
            {
                var result = Server.Invoke(jsLoadUserInfo, userInfo.UserName, GetVars(userInfo));
                if (result == null)
                    return null;

                var loadedUserInfo = new LoadedUserInfo();
                // A bare string result is taken as the password hash, and nothing else is filled
                // in.
                if (result is string)
                {
                    loadedUserInfo.PasswordHash = result.ToString();
                }
                else if (result is IDictionary<string, object>)
                {
                    var dynamo = (IDictionary<string, object>)result;

                    if (dynamo.TryGetValue("password", out object password) && password is string)
                    {
                        loadedUserInfo.Password = (string)password;
                    }

                    // Unlike the other keys, there is no type test here: null is stored as is, and
                    // any non-string value makes the cast throw InvalidCastException.
                    if (dynamo.TryGetValue("passwordSalt", out object passwordSalt))
                    {
                        loadedUserInfo.PasswordSalt = (string)passwordSalt;
                    }

                    if (dynamo.TryGetValue("passwordHash", out object passwordHash))
                    {
                        loadedUserInfo.PasswordHash = (string)passwordHash;
                    }

                    if (dynamo.TryGetValue("mustChangePassword", out object mustChangePassword) && mustChangePassword is bool)
                    {
                        loadedUserInfo.MustChangePassword = (bool)mustChangePassword;
                    }

                    if (dynamo.TryGetValue("homeDirectory", out object homeDirectory) && homeDirectory is string)
                    {
                        loadedUserInfo.HomeDirectory = (string)homeDirectory;
                    }

                    if (dynamo.TryGetValue("groups", out object groups) && groups is string[])
                    {
                        loadedUserInfo.Groups.AddRange((string[])groups);
                    }

                    if (dynamo.TryGetValue("tags", out object tags) && tags is IDictionary<string, object>)
                    {
                        var dynamoTags = (IDictionary<string, object>)tags;
                        foreach (var key in dynamoTags.Keys)
                        {
                            loadedUserInfo.Tags[key] = dynamoTags[key];
                        }
                    }

                    // The singular and plural key fields add to the same list. Each key's text is
                    // stored as ASCII bytes, so non-ASCII characters become '?'.
                    if (dynamo.TryGetValue("dsaPublicKey", out object dsaPublicKey) && dsaPublicKey is string)
                    {
                        loadedUserInfo.DSAPublicKeys.Add(Encoding.ASCII.GetBytes((string)dsaPublicKey));
                    }

                    if (dynamo.TryGetValue("dsaPublicKeys", out object dsaPublicKeys) && dsaPublicKeys is string[])
                    {
                        foreach (var key in (string[])dsaPublicKeys)
                        {
                            loadedUserInfo.DSAPublicKeys.Add(Encoding.ASCII.GetBytes(key));
                        }
                    }

                    if (dynamo.TryGetValue("rsaPublicKey", out object rsaPublicKey) && rsaPublicKey is string)
                    {
                        loadedUserInfo.RSAPublicKeys.Add(Encoding.ASCII.GetBytes((string)rsaPublicKey));
                    }

                    if (dynamo.TryGetValue("rsaPublicKeys", out object rsaPublicKeys) && rsaPublicKeys is string[])
                    {
                        foreach (var key in (string[])rsaPublicKeys)
                        {
                            loadedUserInfo.RSAPublicKeys.Add(Encoding.ASCII.GetBytes(key));
                        }
                    }
                }
                // A result that is neither a string nor a dictionary still yields an empty
                // LoadedUserInfo, not null.
                return loadedUserInfo;
            }
            catch (JavaScriptException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
            catch (ParserException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the users password.
        /// </summary>
        /// <param name="suppliedUserInfo">The provided user info.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <exception cref="EnterpriseDT.Net.FtpServer.Http.Javascript.JsException">No setPassword(newPassword,oldPassword) function found.</exception>
        /// <exception cref="EnterpriseDT.Net.FtpServer.Core.ServerErrorException">
        /// Javascript exception: " + ex.Message
        /// or
        /// Javascript exception: " + ex.Message
        /// </exception>
        /// <inheritdoc />
        public override void SetPassword(IUserInfo suppliedUserInfo, string oldPassword, string newPassword)
        {
            try
            {
                // The lookup is inside the try, but JsException is not caught, so a missing
                // function reaches the caller unwrapped.
                var jsSetPassword = Server.GetFunction("setPassword");
                if (jsSetPassword == null)
                    throw new JsException("No setPassword(newPassword,oldPassword) function found.");

                // The user name comes from the session, not from suppliedUserInfo. The new
                // password is passed before the old one.
                Server.Invoke(jsSetPassword, m_session.UserName, newPassword, oldPassword);
            }
            catch (JavaScriptException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
            catch (ParserException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
        }


        /// <summary>
        /// Builds the vars dictionary given to every script call: connection, session and user-name
        /// details, converted where the engine needs its own form.
        /// </summary>
        private Dynamo GetVars(IUserInfo userInfo)
        {
            return new Dynamo()
                .AddField("defaultDomain", userInfo.DefaultDomain)
                .AddField("homeDirectory", userInfo.HomeDirectory)
                .AddField("isValidUserName", userInfo.IsValidUserName)
                .AddField("remoteEndPoint", Server.ToDynamo(userInfo.RemoteEndPoint))
                .AddField("session", Server.ToDynamo(userInfo.Session))
                .AddField("siteName", userInfo.SiteName)
                .AddField("userName", userInfo.UserName)
                ;
        }

        /// <summary>
        /// Adds the authentication-attempt fields to the user fields. Enum values are passed as
        /// strings, and both public-key fields are always empty arrays.
        /// </summary>
        private Dynamo GetVars(IAuthenticationInfo authInfo)
        {
            return GetVars(authInfo as IUserInfo)
                .AddField("authenticationMethod", authInfo.AuthenticationMethod.ToString())
                .AddField("isCorrectPassword", authInfo.IsCorrectPassword)
                .AddField("isValidKey", authInfo.IsValidKey)
                .AddField("keyAlgorithm", authInfo.KeyAlgorithm.ToString())
                .AddField("mustChangePassword", authInfo.MustChangePassword)
                .AddField("password", authInfo.Password)
                .AddField("dsaPublicKey", new string[0])
                .AddField("rsaPublicKey", new string[0])
                ;
        }
    }
}
