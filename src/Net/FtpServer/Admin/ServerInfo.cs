/*
 * ServerInfo holds a server's ID, sync change set ID and version, plus a dictionary from other
 * server IDs to the time each was last contacted. It uses custom serialization. GetObjectData
 * writes the scalar fields, then a count, then one numbered ID/time pair per dictionary entry. The
 * serialization constructor reads the same keys back to rebuild the dictionary, so key names must
 * stay in step between the two.
 */
#region using

using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Core;

#endregion

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Server information.
	/// </summary>
	[Serializable]
	public class ServerInfo : ISerializable
	{
		private Guid serverID;
		private Guid syncChangeSetID;
		private string version;
		private Dictionary<Guid, DateTime> lastContactTimes;

        //=====================================================
        // Construct
        //=====================================================
		
		/// <summary>
		/// Default construct.
		/// </summary>
		public ServerInfo() 
		{

			// The dictionary is created up front so LastContactTimes never returns null; the
			// getter hands out this live instance, and callers change it directly.
			this.lastContactTimes = new Dictionary<Guid, DateTime>();
		}


		#region public properties

        /// <summary>
        /// Gets/sets the server ID.
        /// </summary>
        public Guid ServerID
        {
            get { return serverID; }
            set { serverID = value; }
        }

        /// <summary>
        /// Gets/sets the synchronization change set ID.
        /// </summary>
        public Guid SyncChangeSetID
        {
            get { return syncChangeSetID; }
            set { syncChangeSetID = value; }
        }

        /// <summary>
        /// Gets/sets the server version.
        /// </summary>
        public string VersionNumber
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets the last contact times.
        /// </summary>
        public Dictionary<Guid, DateTime> LastContactTimes
        {
            get { return lastContactTimes; }
        }
        #endregion


        #region ISerializable Members

		/// <summary>
		/// Construct using serialization.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="info"></param>
		public ServerInfo (SerializationInfo info, StreamingContext context) 
		{

			// The serialization constructor does not run the default constructor, so the
			// dictionary must be created here as well.
			this.lastContactTimes = new Dictionary<Guid, DateTime>();

			this.serverID = (Guid)info.GetValue("ServerID", typeof(Guid));
			this.syncChangeSetID = (Guid)info.GetValue("SyncChangeSetID", typeof(Guid));
			this.version = info.GetString("Version");
			// The loop bound comes from the count written by GetObjectData; a count of 2 reads
			// ServerID0/LastContact0, then ServerID1/LastContact1.
			int num = info.GetInt32("ServerCount");
			for (int i=0; i<num; i++) 
			{
				Guid id = (Guid)info.GetValue("ServerID" + i.ToString(), typeof(Guid));
				DateTime lastContact = info.GetDateTime("LastContact" + i.ToString());
				// Indexer assignment means a repeated ID overwrites the earlier entry instead of
				// throwing.
				this.lastContactTimes[id] = lastContact;
			}
		}

		/// <summary>
		/// Serialize the object.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="info"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

			info.AddValue("ServerID", this.serverID);
			info.AddValue("SyncChangeSetID", this.syncChangeSetID);
			info.AddValue("Version", this.version);
			info.AddValue("ServerCount", this.lastContactTimes.Count);
			// The same counter suffixes both key names so each ID stays paired with its own
			// contact time.
			int i = 0;
			foreach(Guid id in this.lastContactTimes.Keys) 
			{
				DateTime lastContact = this.lastContactTimes[id];
				info.AddValue("ServerID"+i.ToString(), id);
				info.AddValue("LastContact"+i.ToString(), lastContact);
				i++;
			}
        }
        #endregion

	}
}
