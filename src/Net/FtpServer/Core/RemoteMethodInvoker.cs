using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;

using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.Ftp;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Invokes plug-in methods on a remote server via admin commands.
	/// </summary>
	public class RemoteMethodInvoker
	{
		private static Logger log = Logger.GetLogger("RemoteMethodInvoker");

		/// <summary>
		/// Invokes a text remote method and returns the result.
		/// </summary>
		/// <param name="ftp">The connection to the server</param>
		/// <param name="plugInName">The plug-in name</param>
		/// <param name="methodName">The method name</param>
		/// <param name="methodArguments">Method arguments</param>
		/// <returns>Result</returns>
		public static object InvokeByText(SecureFTPConnection ftp, string plugInName, 
			string methodName, params object[] methodArguments)
		{
			log.Debug("Remote method invocation: {0}.{1}", plugInName, methodName);
			
			// Convert the arguments to text
			List<string> arguments = new List<string>();
			foreach (object nullableArg in methodArguments) {
				// We are are only interested in serializing non-null args
				if (nullableArg == null) {
					arguments.Add(null);
				} else {
					arguments.Add(nullableArg.ToString());
				}
			}
			return ftp.InvokeAdminCommand("\"" + plugInName + "." + methodName +
				"\"", arguments.ToArray());
		}

		/// <summary>
		/// Invokes a SOAP remote method and returns the result.
		/// </summary>
		/// <param name="ftp">The connection to the server</param>
		/// <param name="plugInInterface">The interface as seen by the client</param>
		/// <param name="plugInName">The plug-in name</param>
		/// <param name="methodName">The method name</param>
		/// <param name="methodArguments">Method arguments</param>
		/// <returns>Result</returns>
		public static object InvokeBySOAP(SecureFTPConnection ftp, Type plugInInterface, 
			string plugInName, string methodName, params object[] methodArguments)
		{
			log.Debug("Remote method invocation: {0}.{1}", plugInName, methodName);
			
			// Get the method meta data from the interface
			MethodInfo method = plugInInterface.GetMethod(methodName,
				BindingFlags.Public | BindingFlags.Instance);
			if (method == null) 
			{
				throw new MissingMethodException(plugInName, methodName);
			}

			RemoteSoapMethod remoteMethod = new RemoteSoapMethod(plugInName, 
				method, methodArguments);
			SoapFormatter formatter = new SoapFormatter();
			string soapString = "";

			using (MemoryStream m = new MemoryStream()) 
			{
				// Serialize the invocation using the SoapFormatter
				formatter.Serialize(m, remoteMethod);	
				// Now write out the stream as a Base64 string
				string soapBase64String = Convert.ToBase64String(m.GetBuffer(), 0, (int)m.Length);
				// It seems to be difficult to ensure that the SOAP is output from the
				// serializer in a specific encoding, so to get around this problem, we
				// base 64 encode it at this end and decode it at the other end.

				// Invoke it
				soapString = ftp.InvokeAdminCommand("SOAP64", soapBase64String);
			}

			MemoryStream m2 = new MemoryStream(Convert.FromBase64String(soapString));
			RemoteSoapMethod remoteMethodResponse = new RemoteSoapMethod();
			formatter.Binder = remoteMethodResponse;
			object res = formatter.Deserialize(m2);

			// Deal with exceptions
			if (res is RemoteSoapMethod) 
			{
				res = (remoteMethodResponse.ExceptionResult != null 
					&& remoteMethodResponse.ExceptionResult.Length > 0)
					? remoteMethodResponse.ExceptionResult[0]
						: null;
			} 
			else if (res is SoapFault) 
			{
				SoapFault f = (SoapFault)res;
				if (f.Detail is Exception) 
				{
					throw (Exception)f.Detail;
				} 
				else 
				{
					Exception ex = new RemoteSoapException(f);

					try 
					{
						// Try to reconstruct the exception
						ServerFault sf = (ServerFault)f.Detail;
						Type t = Type.GetType(sf.ExceptionType);
						if (t != null) 
						{
							ex = (Exception)Activator.CreateInstance(t, 
								new object[] { sf.ExceptionMessage});
						}
					} 
					catch (Exception e) 
					{
						log.Error(e); 
					}
					throw ex;
				}
			}

			return res;			
		}


		/// <summary>
		/// Invokes a DataContract remote method and returns the result.
		/// </summary>
		/// <param name="ftp">The connection to the server</param>
		/// <param name="plugInInterface">The interface as seen by the client</param>
		/// <param name="plugInName">The plug-in name</param>
		/// <param name="methodName">The method name</param>
		/// <param name="methodArguments">Method arguments</param>
		/// <returns>Result</returns>
		public static object InvokeByDataContract(SecureFTPConnection ftp, Type plugInInterface, 
			string plugInName, string methodName, params object[] methodArguments)
		{
			log.Debug("Remote method invocation: {0}.{1}", plugInName, methodName);

			// Create the method
			DataContractMethod remoteMethod = new DataContractMethod() {
				PlugInName = plugInName, MethodName = methodName, 
				Arguments = methodArguments };

			string dataContractString = "";

			using (MemoryStream m = new MemoryStream()) {

				// Serialize the invocation using the DataContractSerializer
				DataContractSerializer ser = new DataContractSerializer(
					typeof(DataContractMethod), 
					DataContractCommon.Instance.KnownDataContractTypes);

				ser.WriteObject(m, remoteMethod);

				// Fix the incorrect GUID serialization
				string xml = Encoding.UTF8.GetString(m.ToArray());
				xml = FixGUIDSerialization(xml);

				// Now write out the stream as a Base64 string.
				string soapBase64String = Convert.ToBase64String(
					Encoding.UTF8.GetBytes(xml));
				// It seems to be difficult to ensure that the SOAP is output from the
				// serializer in a specific encoding, so to get around this problem, we
				// base 64 encode it at this end and decode it at the other end.

				// Invoke it
				dataContractString = ftp.InvokeAdminCommand("DC64", soapBase64String);
			}

			byte[] data = Convert.FromBase64String(dataContractString);

			DataContractSerializer ser2 = new DataContractSerializer(
				typeof(DataContractMethodResponse), 
				DataContractCommon.Instance.KnownDataContractTypes);

			// Fix the incorrect GUID deserialization
			string str = Encoding.UTF8.GetString(data);
			str = FixGUIDSerialization(str);
			data = Encoding.UTF8.GetBytes(str);

			using (MemoryStream m = new MemoryStream(data)) {

				DataContractMethodResponse remoteMethodResponse = 
					(DataContractMethodResponse) ser2.ReadObject(m);

				if (remoteMethodResponse.IsException) {

					DataContractException dce = remoteMethodResponse.ExceptionData;

					// Attempt to duplicate the actual exception thrown.
					Type exceptionType = Type.GetType(dce.TypeName);
					if (exceptionType == null) {
						var typeNameMatch = Regex.Match(dce.TypeName, "^[^,]*");
						exceptionType = Type.GetType(typeNameMatch.Value);
					}
					if (exceptionType != null) {
						Exception baseEx = null;
						try {
							// Use reflection to invoke the internal serialization constructor
							SerializationInfo si = new SerializationInfo(exceptionType, 
								new FormatterConverter());

							// Fill in the serialization data
							foreach (var kvp in dce.SerializationData) {
								si.AddValue(kvp.Key, kvp.Value);
							}

							// Invoke the internal constructor.
							StreamingContext sc = new StreamingContext(StreamingContextStates.All);
							baseEx = Activator.CreateInstance(exceptionType, 
								BindingFlags.Instance | BindingFlags.NonPublic, null, 
								new object[] { si, sc }, null) as Exception;
						}
						catch {
							// Unable to create the exception
							throw new RemoteException(dce.SerializationData.ContainsKey("Message")
								? dce.SerializationData["Message"].ToString()
								: "Failed to reconstruct original exception.",
								dce.TypeName, dce.SerializationData);
						}
						if (baseEx != null) {
							throw baseEx;
						}
					}
					throw new RemoteException("Unknown exception type.", 
						dce.TypeName, dce.SerializationData);
				}

				return remoteMethodResponse.Result;
		    }			
		}

		internal static string FixGUIDSerialization(string a)
		{
			return Regex.Replace(a, "\"System.Guid[^\"]*\"", "\"System.Guid\"");
		}
	}
}
