/*
 * Describes a piece of software by name, version, edition, API version and instance ID, and
 * converts it to and from a length-prefixed binary record. The internal constructor reads the five
 * fields as UTF-8 strings, in that order, from an SSHDataReader. Serialize writes them back in the
 * same order after an answer code, an error code and an optional protocol name, so the two agree
 * only while that order is kept.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	public class SoftwareIdentity
	{
		internal static Version ProtocolVersion = new Version(1, 0);
		private string softwareName;
		private string softwareVersion;
		private string softwareEdition;
		private string api;
		private string id;

		public string SoftwareName
		{
			get { return softwareName; }
			set { softwareName = value; }
		}

		public string SoftwareVersion
		{
			get { return softwareVersion; }
			set { softwareVersion = value; }
		}

		public string SoftwareEdition
		{
			get { return softwareEdition; }
			set { softwareEdition = value; }
		}

		public string APIVersion
		{
			get { return api; }
			set { api = value; }
		}

		public string InstanceID
		{
			get { return id; }
			set { id = value; }
		}

		public SoftwareIdentity()
		{ }

		internal SoftwareIdentity(SSHDataReader reader)
		{
			SoftwareName = Encoding.UTF8.GetString(reader.ReadString());
			SoftwareVersion = Encoding.UTF8.GetString(reader.ReadString());
			SoftwareEdition = Encoding.UTF8.GetString(reader.ReadString());
			APIVersion = Encoding.UTF8.GetString(reader.ReadString());
			InstanceID = Encoding.UTF8.GetString(reader.ReadString());
		}

		/// <summary>
		/// Each part is sized first and its write is queued, because the total length has to be
		/// written ahead of the body. Example: a null protocolName and five empty fields give 1 + 4
		/// + 5 × 4 = 25 as the prefix.
		/// </summary>
		internal byte[] Serialize(string protocolName, byte serverAnswerCode, uint sshErrorCode)
		{
			var protocol = new SSHDataWriter();
			var parts = new List<Tuple<int, Action>>
			{
				new Tuple<int, Action>(1, () => protocol.Write(serverAnswerCode)),
				new Tuple<int, Action>(4, () => protocol.Write(sshErrorCode))
			};

			if (protocolName != null)
			{
				Write(protocolName, parts, protocol);
			}

			Write(SoftwareName, parts, protocol);
			Write(SoftwareVersion, parts, protocol);
			Write(SoftwareEdition, parts, protocol);
			Write(APIVersion, parts, protocol);
			Write(InstanceID, parts, protocol);

			protocol.Write(parts.Select(p => p.Item1).Sum());

			foreach (var part in parts)
			{
				part.Item2();
			}

			return protocol.ToByteArray();
		}

		private static void Write(string fieldValue, List<Tuple<int, Action>> parts, SSHDataWriter protocol)
		{
			var bytesInString = Encoding.UTF8.GetBytes(fieldValue);
			// Each string counts as a 4-byte length plus its UTF-8 bytes, and a null field makes
			// GetBytes throw.
			parts.Add(new Tuple<int, Action>(4 + bytesInString.Length, () => protocol.WriteString(bytesInString)));
		}

		public override string ToString()
		{
			var result = new StringBuilder(base.ToString());
			result.Append(Environment.NewLine).Append("softwareName=").Append(SoftwareName)
				.Append("softwareVersion=").Append(SoftwareVersion)
				.Append("softwareEdition=").Append(SoftwareEdition)
				.Append("apiVersion=").Append(APIVersion)
				.Append("instanceID=").Append(InstanceID);
			return result.ToString();
		}
	}
}
