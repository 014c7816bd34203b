using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Runs the admin commands that arrive over the admin channel: each command's script runs in
	/// its own JavaScript engine against the server's live configuration, after adminCommands.js.
	/// The script's completion value is returned as one line of JSON; console output comes
	/// before it, as the JSS console prints it; an error is returned as {"error":{"message":...}}.
	/// </summary>
	public class JssConfigExecutor : IExecutor
	{
		private static readonly Logger log = Logger.GetLogger("JssConfigExecutor");

		/// <summary>Deepest nesting of objects turned into JSON.</summary>
		private const int MAX_DEPTH = 32;

		private readonly Core.Server server;
		private readonly string udsPath;
		private readonly string adminCommandsJsPath;

		public JssConfigExecutor(Core.Server server, string udsPath, string adminCommandsJsPath)
		{
			this.server = server;
			this.udsPath = udsPath;
			this.adminCommandsJsPath = adminCommandsJsPath;
		}

		/// <summary>
		/// Runs adminCommands.js and then the given script, and returns the result as compact JSON
		/// ("" for none).
		/// </summary>
		public string Execute(string input)
		{
			var output = new List<string>();
			try
			{
				log.Debug("Admin command received on {0}", udsPath);
				using (var engine = new JavaScriptEngine(false))
				using (var remoteAccess = new RemoteAccess())
				{
					engine.ConsoleWrite = output.Add;
					remoteAccess.Initialize(new AdminPlugInInfo(server));
					engine.SetValue("config", JSSConfigAPI.Create(engine, remoteAccess, "admin"));
					engine.Execute(File.ReadAllText(adminCommandsJsPath), Path.GetFileName(adminCommandsJsPath));
					JsValue result = engine.Execute(input, "command");
					return FormatResult(ToPlainObject(result, 0), output);
				}
			}
			catch (Exception e)
			{
				Exception cause = e;
				while ((cause is TargetInvocationException || cause is TypeInitializationException) && cause.InnerException != null)
					cause = cause.InnerException;
				log.Warn("Admin command failed: {0}", cause.Message);
				log.Debug(cause.ToString());
				var error = new Dictionary<string, object> { { "message", cause.Message } };
				return JsonSerializer.SerializeObject(new Dictionary<string, object> { { "error", error } });
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// The console lines come first, then the value: together as one string when the value
		/// is a scalar, the value alone when it is an object or array (the lines are logged).
		/// </summary>
		private static string FormatResult(object value, List<string> output)
		{
			if (value == null || value is string || value is bool || value is double || value is long)
			{
				var lines = new List<string>(output);
				if (value != null)
					lines.Add(value is bool ? value.ToString().ToLower() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
				if (lines.Count == 0)
					return "";
				return JsonSerializer.SerializeObject(string.Join("\n", lines));
			}
			foreach (string line in output)
				log.Info(line);
			return JsonSerializer.SerializeObject(value);
		}

		/// <summary>
		/// Turns a script value into strings, numbers, booleans, lists and ordered dictionaries:
		/// wrapped .NET objects are unwrapped, Dynamo objects flattened (getters evaluated,
		/// methods skipped), functions skipped.
		/// </summary>
		internal static object ToPlainObject(JsValue value, int depth)
		{
			if (value == null || value.IsUndefined() || value.IsNull())
				return null;
			if (value.IsString())
				return value.AsString();
			if (value.IsBoolean())
				return value.AsBoolean();
			if (value.IsNumber())
			{
				double d = value.AsNumber();
				if (Math.Floor(d) == d && Math.Abs(d) < 9007199254740992d)
					return (long) d;
				return d;
			}
			if (value.IsDate())
				return value.AsDate().ToDateTime();
			if (depth > MAX_DEPTH)
				return null;
			var wrapper = value as IObjectWrapper;
			if (wrapper != null)
				return ToPlainObject(wrapper.Target, depth + 1);
			if (value is Function)
				return null;
			if (value.IsArray())
			{
				var list = new List<object>();
				foreach (JsValue item in value.AsArray())
					list.Add(ToPlainObject(item, depth + 1));
				return list;
			}
			var obj = value as ObjectInstance;
			if (obj != null)
			{
				var dict = new Dictionary<string, object>();
				foreach (var property in obj.GetOwnProperties())
				{
					if (!property.Key.IsString() || !property.Value.Enumerable)
						continue;
					JsValue v = obj.Get(property.Key);
					if (v is Function)
						continue;
					dict[property.Key.AsString()] = ToPlainObject(v, depth + 1);
				}
				return dict;
			}
			return value.ToString();
		}

		private static object ToPlainObject(object value, int depth)
		{
			if (value == null || value is string || value is bool || value is Guid || value is DateTime
				|| value is Enum || value is byte[] || value.GetType().IsPrimitive || value is decimal)
				return value;
			if (value is JsValue)
				return ToPlainObject((JsValue) value, depth);
			if (value is DBNull || value is Delegate || depth > MAX_DEPTH)
				return null;
			var dynamo = value as DynamoObject;
			if (dynamo != null)
			{
				// simple values first, then nested objects and lists; names starting with "_"
				// are the API's own (type tags, internal helpers)
				var simple = new Dictionary<string, object>();
				var nested = new Dictionary<string, object>();
				foreach (string name in new List<string>(dynamo.GetDynamicMemberNames()))
				{
					if (name.StartsWith("_") || simple.ContainsKey(name) || nested.ContainsKey(name))
						continue;
					object member;
					try
					{
						member = dynamo.GetValue(name);
					}
					catch (Exception e)
					{
						log.Debug("Skipping {0}: {1}", name, e.Message);
						continue;
					}
					if (member is Delegate)
						continue;
					object plain = ToPlainObject(member, depth + 1);
					if (plain is IDictionary || (plain is IList && !(plain is byte[])))
						nested[name] = plain;
					else
						simple[name] = plain;
				}
				foreach (var entry in nested)
					simple[entry.Key] = entry.Value;
				return simple;
			}
			var dictionary = value as IDictionary;
			if (dictionary != null)
			{
				var dict = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dictionary)
					dict[Convert.ToString(entry.Key)] = ToPlainObject(entry.Value, depth + 1);
				return dict;
			}
			var enumerable = value as IEnumerable;
			if (enumerable != null)
			{
				var list = new List<object>();
				foreach (object item in enumerable)
					list.Add(ToPlainObject(item, depth + 1));
				return list;
			}
			return value;
		}

		/// <summary>
		/// What the remote-access plug-in is initialized with: the server, its admin site, a
		/// session of that site for the local caller and the admin user.
		/// </summary>
		private class AdminPlugInInfo : IPlugInInfo, IObjectProvider
		{
			private readonly Core.Server server;
			private readonly Site site;
			private readonly AdminChannelSession session;

			internal AdminPlugInInfo(Core.Server server)
			{
				this.server = server;
				site = FindAdminSite(server);
				session = new AdminChannelSession(site);
				session.User = server.UserManager.GetUser(SystemGuids.AdminUser);
			}

			private static Site FindAdminSite(Core.Server server)
			{
				Site fallback = null;
				foreach (Site s in server.GetSites())
				{
					if (s.SiteID == SystemGuids.AdminSite)
						return s;
					if (fallback == null && s.AllowAdmin())
						fallback = s;
				}
				if (fallback == null)
					throw new ServerErrorException("The server has no administration site");
				return fallback;
			}

			public object GetObject(string name)
			{
				switch (name)
				{
					case "server":
						return server;
					case "site":
						return site;
					case "session":
						return session;
					case "user":
						return session.User;
					default:
						return site.GetObject(name);
				}
			}

			public IObjectProvider ObjectProvider { get { return this; } }

			public string PlugInConfiguration { get { return null; } }

			public string PlugInConfigurationPath { get { return null; } }

			public string PlugInName { get { return "RemoteAccess"; } }

			public Guid PlugInIdentifier { get { return Guid.Empty; } }

			public bool IsSystemPlugIn { get { return true; } }

			public string AssemblyPath { get { return null; } }

			public Exception Exception { get { return null; } }

			public string RuntimeAssemblyName { get { return typeof(RemoteAccess).Assembly.FullName; } }

			public string Status { get { return "Loaded"; } }
		}

		/// <summary>
		/// The session of a command received on the local admin channel: it has no protocol
		/// listener, and its caller is on this machine.
		/// </summary>
		private class AdminChannelSession : Session
		{
			private static readonly IPEndPoint local = new IPEndPoint(IPAddress.Loopback, 0);

			internal AdminChannelSession(Site site) : base(site)
			{
			}

			public override IPEndPoint RemoteEndPoint { get { return local; } }

			public override IPEndPoint LocalEndPoint { get { return local; } }

			public override string ProtocolName { get { return "Admin channel"; } }

			public override void Close()
			{
				OnSessionClosed();
			}
		}
	}
}
