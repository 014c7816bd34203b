using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A user defined in the server's configuration database.
	/// </summary>
	public partial class OleDbUser : ServerUser
	{
		private readonly bool enabled;

		/// <summary>Creates the user from its configuration row.</summary>
		internal OleDbUser(ConfigDataSet.UserRow row) : base(row.UserID, row.UserName)
		{
			FullName = row.IsFullNameNull() ? null : row.FullName;
			enabled = row.Enabled;
			SharingEnabled = row.SharingEnabled;
			userRow = row;
		}

		/// <summary>True if the user may log in.</summary>
		public bool Enabled
		{
			get { return enabled; }
		}
	}
}
