using System;
using System.Data;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// An error in the configuration or in a change to it.
	/// </summary>
	[Serializable]
	public class ConfigException : ServerException
	{
		public ConfigException(string message) : base("{0}", message)
		{
		}

		public ConfigException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs)
		{
		}

		public ConfigException(Exception innerException, string messageFormat, params object[] messageArgs) :
			base(innerException, messageFormat, messageArgs)
		{
		}
	}

	/// <summary>
	/// Two versions of one configuration row could not be merged.
	/// </summary>
	[Serializable]
	public class MergeConflictException : ConfigException
	{
		public MergeConflictException(DataRow oldRow, DataRow newRow) :
			base("Merge conflict in {0}: {1}", oldRow.Table.TableName, ConfigDataSet.GetRowAsText(newRow, ", ", DataRowVersion.Default, true))
		{
			OldRow = oldRow;
			NewRow = newRow;
		}

		/// <summary>The row as it was.</summary>
		public DataRow OldRow { get; private set; }

		/// <summary>The row that could not be merged into it.</summary>
		public DataRow NewRow { get; private set; }
	}
}
