using System.Collections.Generic;
using System.Data;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	internal partial class UserManager
	{
		/// <summary>
		/// Every user of the server's configuration, in the order of the User table.
		/// </summary>
		internal List<OleDbUser> GetAllUsers()
		{
			List<OleDbUser> users = new List<OleDbUser>();
			ConfigDataSet config = server.Config;
			lock (config)
			{
				foreach (ConfigDataSet.UserRow row in config.User)
				{
					if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
						users.Add(new OleDbUser(row));
				}
			}
			return users;
		}
	}
}
