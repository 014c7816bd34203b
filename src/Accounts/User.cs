using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace Accounts
{
	/// <summary>
	/// A user account read from its configuration row.
	/// </summary>
	internal class User
	{
		private ConfigDataSet.UserRow row;

		internal User(ConfigDataSet.UserRow row_)
		{
			row = row_;
		}

		public Guid UserID
		{
			get { return row.UserID; }
		}

		public string UserName
		{
			get { return row.UserName; }
		}

		/// <summary>
		/// True if one of the user's membership rows names the group.
		/// </summary>
		public bool IsMemberOf(Groups.Group group)
		{
			foreach (ConfigDataSet.MembershipRow membership in row.GetMembershipRows())
			{
				if (membership.GroupID == group.GroupID)
					return true;
			}
			return false;
		}
	}
}
