using System.Data;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Helpers for DataRows.
	/// </summary>
	internal static class DataRowEx
	{
		/// <summary>
		/// True if the row is new, deleted, or any of the given columns differs between its original
		/// and current versions.
		/// </summary>
		public static bool HasSpecificChanges(DataRow row, DataColumn[] columns)
		{
			if (row == null)
				return false;
			if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Deleted)
				return true;
			if (!row.HasVersion(DataRowVersion.Original) || !row.HasVersion(DataRowVersion.Current))
				return false;
			foreach (DataColumn column in columns)
			{
				object before = row[column, DataRowVersion.Original];
				object after = row[column, DataRowVersion.Current];
				if (before is byte[] a && after is byte[] b)
				{
					if (!a.SequenceEqual(b))
						return true;
				}
				else if (!Equals(before, after))
				{
					return true;
				}
			}
			return false;
		}
	}
}
