using System;
using System.Collections.Generic;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Json;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;

namespace EnterpriseDT.Net.FtpServer.Extensions.AdminAPI
{
    public partial class AdminAPIWebApp
    {
        /// <summary>
        /// The admin API always needs a logged-in user.
        /// </summary>
        public override bool RequiresAuthentication(string method, string path)
        {
            return true;
        }

        /// <summary>
        /// Serves a request of an administrator: the path below the web app's path walks the
        /// configuration object of the admin scripts (sites, users, groups, folders, ...). A
        /// request without a JSON body reads what the path names; a JSON body sets properties
        /// of the object named, or calls the function named with its "arguments". Changes are
        /// saved. The answer is JSON.
        /// </summary>
        internal override void Process(WebAppContext context)
        {
            WebAppResponse response = context.GetResponse();
            object result;
            try
            {
                CheckAdministrator();
                result = Process(context, context.GetRequest());
            }
            catch (InvalidVirtualPathException e)
            {
                result = new NotFoundException(e.Message);
            }
            catch (ArgumentException e)
            {
                result = new BadRequestException(e.Message);
            }
            catch (Exception e)
            {
                result = e;
            }
            if (result is Exception && !(result is HttpException))
                _log.Error((Exception)result);
            Http1xExtension.Reply(response, result, true);
        }

        private object Process(IHttpContext context, WebAppRequest request)
        {
            // the configuration's lists are walked as script arrays
            using (JavaScriptEngine engine = new JavaScriptEngine(false, options =>
            {
                var wrap = options.Interop.WrapObjectHandler;
                options.Interop.WrapObjectHandler = (e, target, type) => target is Array
                    ? new JsArray(e, ((Array)target).Cast<object>().Select(o => JsValue.FromObject(e, o)).ToArray())
                    : wrap(e, target, type);
            }))
            using (RemoteAccess remoteAccess = new RemoteAccess())
            {
                engine.ConsoleWrite = line => _log.Debug(line);
                remoteAccess.Initialize(plugInInfo);
                Dynamo api = JSSConfigAPI.Create(engine, remoteAccess, "AdminAPI");
                engine.SetValue("config", api);

                string path = Uri.UnescapeDataString(request.Uri.AbsolutePath);
                IEnumerable<string> parts = path.Substring(Math.Min(Path.Length, path.Length))
                    .Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                List<object> args = new List<object>();
                object obj = ProcessPath(context, parts, engine, JsValue.FromObject(engine.Engine, api), args);

                string body = request.GetBodyText();
                JsonObject data = null;
                if (body.Trim().Length > 0)
                {
                    data = JsonRpc.ToJsonValue(JsonSerializer.DeserializeDynamic(body)) as JsonObject;
                    if (data == null)
                        throw new ArgumentException("The request's body must be a JSON object");
                }

                if (obj is Function)
                {
                    ApplyJsonArgs(data, engine, args);
                    obj = engine.Engine.Invoke((Function)obj, args.ToArray());
                }
                else if (data != null)
                {
                    DynamoObject target = obj is ObjectInstance ? ((ObjectInstance)obj).ToObject() as DynamoObject : null;
                    if (target == null)
                        throw new ArgumentException("Properties can't be set at " + path);
                    ApplyFtpSiteConfig(target, data, engine);
                }
                if (data != null)
                    engine.Execute("config.applyChanges()", "AdminAPI");
                return obj is JsValue ? JssConfigExecutor.ToPlainObject((JsValue)obj, 0) : obj;
            }
        }

        /// <summary>
        /// Only a member of a group allowed to use this plug-in (the admins group) on a site
        /// that allows administration gets through.
        /// </summary>
        private void CheckAdministrator()
        {
            UserSession session = (UserSession)Session;
            ServerUser user = session.User;
            if (user != null && !session.IsAnonymous && session.Site.AllowAdmin())
            {
                ConfigDataSet config = session.Site.Server.Config;
                lock (config)
                {
                    ConfigDataSet.UserRow row = config.User.FindByUserID(user.UserID);
                    if (row != null && row.GetMembershipRows().Any(m =>
                        config.GroupPlugInPermission.FindByGroupIDPlugInID(m.GroupID, PlugInIdentifier) != null))
                        return;
                }
            }
            _log.Warn("Admin API refused to {0}", session.UserName);
            throw new ForbiddenException("Administrators only", null);
        }
    }
}
