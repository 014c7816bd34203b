using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The account settings of a user that decide whether it may log in over a protocol.
	/// </summary>
	internal interface IUserAccount
	{
		/// <summary>Log-in name.</summary>
		string UserName { get; }

		/// <summary>True if the account may log in.</summary>
		bool Enabled { get; }

		/// <summary>When the account expires, or DateTime.MaxValue if it never does.</summary>
		DateTime ExpiryDate { get; }

		/// <summary>True if the account may use HTTP.</summary>
		bool HTTPEnabled { get; }

		/// <summary>True if the account may use HTTPS.</summary>
		bool HTTPSEnabled { get; }
	}

	/// <summary>
	/// The account settings of a user, read from its configuration row.
	/// </summary>
	internal class UserAccount : IUserAccount
	{
		private readonly string userName;
		private readonly bool enabled;
		private readonly DateTime expiryDate;
		private readonly bool httpEnabled;
		private readonly bool httpsEnabled;

		/// <summary>Copies the settings from the user's row.</summary>
		internal UserAccount(ConfigDataSet.UserRow row)
		{
			userName = row.UserName;
			enabled = row.Enabled;
			expiryDate = row.IsExpiryDateNull() ? DateTime.MaxValue : row.ExpiryDate;
			httpEnabled = row.HTTPEnabled;
			httpsEnabled = row.HTTPSEnabled;
		}

		/// <inheritdoc/>
		public string UserName { get { return userName; } }

		/// <inheritdoc/>
		public bool Enabled { get { return enabled; } }

		/// <inheritdoc/>
		public DateTime ExpiryDate { get { return expiryDate; } }

		/// <inheritdoc/>
		public bool HTTPEnabled { get { return httpEnabled; } }

		/// <inheritdoc/>
		public bool HTTPSEnabled { get { return httpsEnabled; } }
	}
}
