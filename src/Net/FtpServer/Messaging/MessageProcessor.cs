using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Messaging
{
	/// <summary>
	/// Exchanges cluster messages with another server over an administration connection. A
	/// message is a call of one of the remote server's administration operations (RemoteAccess):
	/// the call is sent as the admin command DC64, a base-64 data-contract <see cref="DataContractMethod"/>,
	/// and the answer is a base-64 <see cref="DataContractMethodResponse"/>.
	/// </summary>
	internal class MessageProcessor
	{
		private static readonly Logger log = Logger.GetLogger("MessageProcessor");

		/// <summary>Name of the administration plug-in whose operations are called.</summary>
		internal const string PLUGIN_NAME = "RemoteAccess";

		/// <summary>Admin command that carries a data-contract call.</summary>
		internal const string DATA_CONTRACT_COMMAND = "DC64";

		private readonly SecureFTPConnection connection;

		/// <summary>Creates the processor over a connected administration connection.</summary>
		internal MessageProcessor(SecureFTPConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			this.connection = connection;
		}

		/// <summary>
		/// Asks the remote (primary) server to synchronize the given server's configuration.
		/// </summary>
		internal void RequestSynchronization(Guid serverID)
		{
			Invoke("RequestSynchronization", serverID);
		}

		/// <summary>
		/// Calls the named administration operation of the remote server and returns its result.
		/// An exception thrown by the operation is thrown here again (as a
		/// <see cref="ClusterSyncException"/> if its type cannot be rebuilt).
		/// </summary>
		internal object Invoke(string methodName, params object[] arguments)
		{
			log.Debug("Calling {0}.{1} on {2}", PLUGIN_NAME, methodName, connection.ServerAddress);
			DataContractMethod method = new DataContractMethod();
			method.PlugInName = PLUGIN_NAME;
			method.MethodName = methodName;
			method.Arguments = arguments;
			string reply = connection.InvokeAdminCommand(DATA_CONTRACT_COMMAND, DataContractCodec.EncodeMethod(method));
			DataContractMethodResponse response;
			try
			{
				response = DataContractCodec.DecodeResponse(reply);
			}
			catch (FormatException)
			{
				throw new ClusterSyncException("Unexpected reply to {0}: {1}", methodName, reply);
			}
			if (response.IsException)
				throw ToException(methodName, response.ExceptionData);
			return response.Result;
		}

		/// <summary>
		/// The exception the remote operation threw, as far as it can be rebuilt here.
		/// </summary>
		private static Exception ToException(string methodName, DataContractException data)
		{
			Dictionary<string, object> values = data == null ? null : data.SerializationData;
			object message = null;
			if (values != null)
				values.TryGetValue("Message", out message);
			string typeName = data == null || data.TypeName == null ? "" : data.TypeName;
			if (typeName.StartsWith(typeof(NotPrimaryException).FullName + ","))
			{
				object connectionInfo = null;
				if (values != null)
					values.TryGetValue("ConnectionInfo", out connectionInfo);
				return new NotPrimaryException(connectionInfo as string);
			}
			return new ClusterSyncException("{0} failed on the remote server: {1}", methodName,
				message != null ? message : typeName);
		}
	}
}
