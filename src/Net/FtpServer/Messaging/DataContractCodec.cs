using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Messaging
{
	/// <summary>
	/// Base-64 data-contract encoding of cluster messages: the calls (<see cref="DataContractMethod"/>)
	/// that one server sends as the admin command DC64 and the answers (<see cref="DataContractMethodResponse"/>)
	/// that the other server replies with.
	/// </summary>
	internal static class DataContractCodec
	{
		/// <summary>Types that may appear as arguments or results of cluster messages: those of the
		/// RemoteAccess operations.</summary>
		private static readonly Type[] knownTypes = typeof(Admin.RemoteAccess)
			.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.SelectMany(m => m.GetParameters().Select(p => p.ParameterType).Append(m.ReturnType))
			.Where(t => t != typeof(void))
			.Append(typeof(Version))
			.Distinct().ToArray();

		/// <summary>Encodes a call.</summary>
		internal static string EncodeMethod(DataContractMethod method)
		{
			return Encode(typeof(DataContractMethod), method);
		}

		/// <summary>Decodes a call; throws FormatException or SerializationException if it is not one.</summary>
		internal static DataContractMethod DecodeMethod(string text)
		{
			return (DataContractMethod) Decode(typeof(DataContractMethod), text);
		}

		/// <summary>Encodes an answer.</summary>
		internal static string EncodeResponse(DataContractMethodResponse response)
		{
			return Encode(typeof(DataContractMethodResponse), response);
		}

		/// <summary>Decodes an answer; throws FormatException or SerializationException if it is not one.</summary>
		internal static DataContractMethodResponse DecodeResponse(string text)
		{
			return (DataContractMethodResponse) Decode(typeof(DataContractMethodResponse), text);
		}

		private static string Encode(Type type, object value)
		{
			using (MemoryStream m = new MemoryStream())
			{
				new DataContractSerializer(type, knownTypes).WriteObject(m, value);
				return Convert.ToBase64String(m.ToArray());
			}
		}

		private static object Decode(Type type, string text)
		{
			byte[] data = Convert.FromBase64String(text == null ? "" : text.Trim());
			using (MemoryStream m = new MemoryStream(data))
			{
				return new DataContractSerializer(type, knownTypes).ReadObject(m);
			}
		}
	}
}
