using System;
using System.Collections.Generic;
using System.Reflection;
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Messaging
{
	/// <summary>
	/// Answers the admin command DC64 that another server of the cluster sends (see
	/// <see cref="MessageProcessor"/>): decodes the <see cref="DataContractMethod"/>, runs the named
	/// operation of <see cref="RemoteAccess"/> for the session, and returns the encoded
	/// <see cref="DataContractMethodResponse"/> holding its result or the exception it threw.
	/// </summary>
	internal static class DataContractDispatcher
	{
		private static readonly Logger log = Logger.GetLogger("DataContractDispatcher");

		/// <summary>
		/// Runs the encoded call for the session and returns the encoded answer. Throws
		/// UnauthorizedAccessException unless the session's user is logged in to the admin site
		/// and is a member of the admins group, and FormatException if the argument is not a call.
		/// </summary>
		internal static string Dispatch(FtpSession session, string request)
		{
			CheckCaller(session);
			DataContractMethod method;
			try
			{
				method = DataContractCodec.DecodeMethod(request);
			}
			catch (Exception e)
			{
				throw new FormatException("Not a data-contract call: " + e.Message, e);
			}

			DataContractMethodResponse response = new DataContractMethodResponse();
			try
			{
				response.Result = Invoke(session, method);
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				log.Debug("{0}.{1} failed: {2}", method.PlugInName, method.MethodName, e.Message);
				response.IsException = true;
				response.ExceptionData = new DataContractException(e);
			}
			try
			{
				return DataContractCodec.EncodeResponse(response);
			}
			catch (Exception e) when (response.IsException)
			{
				// some values of the exception cannot be encoded: send its type and message only
				log.Debug("Exception data of {0} cannot be encoded: {1}", response.ExceptionData.TypeName, e.Message);
				object message;
				response.ExceptionData.SerializationData.TryGetValue("Message", out message);
				response.ExceptionData.SerializationData = new Dictionary<string, object> { { "Message", message } };
				return DataContractCodec.EncodeResponse(response);
			}
		}

		/// <summary>
		/// Only a logged-in member of the admins group on the admin site may call.
		/// </summary>
		private static void CheckCaller(FtpSession session)
		{
			ServerUser user = session.User;
			if (!session.IsUserLogged() || user == null || !session.Site.IsAdmin())
				throw new UnauthorizedAccessException("Cluster messages are accepted only from administrators on the admin site");
			ConfigDataSet config = session.Site.Server.ConfigDataSetReadOnly;
			if (config.Membership.FindByUserIDGroupID(user.UserID, SystemGuids.AdminsGroup) == null)
				throw new UnauthorizedAccessException("Cluster messages are accepted only from administrators on the admin site");
		}

		/// <summary>
		/// Runs the named public method of a RemoteAccess initialised for the session.
		/// </summary>
		private static object Invoke(FtpSession session, DataContractMethod method)
		{
			if (method.PlugInName != MessageProcessor.PLUGIN_NAME)
				throw new MissingMethodException("No plug-in " + method.PlugInName + " takes data-contract calls");
			object[] arguments = method.Arguments ?? new object[0];
			MethodInfo target = FindMethod(method.MethodName, arguments);
			log.Debug("{0}.{1} called by {2}", method.PlugInName, method.MethodName, session.UserName);
			using (RemoteAccess remoteAccess = new RemoteAccess())
			{
				remoteAccess.Initialize(new SessionPlugInInfo(session));
				remoteAccess.Init(session.LogTag);
				return target.Invoke(remoteAccess, arguments);
			}
		}

		/// <summary>
		/// The public instance method of RemoteAccess with the name whose parameters take the arguments.
		/// </summary>
		private static MethodInfo FindMethod(string name, object[] arguments)
		{
			foreach (MethodInfo m in typeof(RemoteAccess).GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != name || m.DeclaringType == typeof(object))
					continue;
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length != arguments.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < parameters.Length; i++)
				{
					Type type = parameters[i].ParameterType;
					if (arguments[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(arguments[i]))
						fits = false;
				}
				if (fits)
					return m;
			}
			throw new MissingMethodException(typeof(RemoteAccess).Name, name);
		}

		/// <summary>
		/// Plug-in information of a RemoteAccess run for a session: its objects are the session's.
		/// </summary>
		private class SessionPlugInInfo : IPlugInInfo
		{
			private readonly IObjectProvider session;

			internal SessionPlugInInfo(IObjectProvider session)
			{
				this.session = session;
			}

			public IObjectProvider ObjectProvider { get { return session; } }

			public string PlugInConfiguration { get { return null; } }

			public string PlugInConfigurationPath { get { return null; } }

			public string PlugInName { get { return MessageProcessor.PLUGIN_NAME; } }

			public Guid PlugInIdentifier { get { return Guid.Empty; } }

			public bool IsSystemPlugIn { get { return true; } }

			public string AssemblyPath { get { return null; } }

			public Exception Exception { get { return null; } }

			public string RuntimeAssemblyName { get { return typeof(RemoteAccess).Assembly.FullName; } }

			public string Status { get { return "Loaded"; } }
		}
	}
}
