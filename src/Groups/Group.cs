/*
 * Wraps one group row of the configuration, reading and writing its ID and name through the row,
 * and leaves membership checks to the user.
 */
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;
using Startup;
using Accounts;
namespace Groups
{
	internal class Group
	{
		private Logger log;

		private ConfigDataSet.GroupRow row;

		internal Group(ConfigDataSet.GroupRow row_)
		{
			ModuleInitializer.Initialize();
			log = Logger.GetLogger("Group");
			row = row_;
		}

		public System.Guid GroupID
		{
			get
			{
				return row.GroupID;
			}
		}

		public string Name
		{
			get
			{
				return row.Name;
			}
			set
			{
				// Writes straight into the row, so the rename lands in that row's data set.
				row.Name = value;
			}
		}

		public bool HasMember(Accounts.User user)
		{
			return user.IsMemberOf(this);
		}
	}
}
