#region using

using System;

#endregion
namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Auditfile statistics.
	/// </summary>
	[Serializable]
	public class AuditFileStats
	{
		/// <summary>
		/// All counts are plain setters with no check that they stay non-negative.
		/// </summary>
		private int fileCount;
		private long byteCount;
		private int lineCount;
		/// <summary>
		/// No rule keeps FromDate at or before ToDate.
		/// </summary>
		private DateTime fromDate;
		private DateTime toDate;

		#region public properties

		/// <summary>
		/// Gets/sets count of all the existing audit files
		/// </summary>
		public int FileCount
		{
			get { return fileCount; }
			set { fileCount = value; }
		}

		/// <summary>
		/// Gets/sets count of bytes in all the existing audit files
		/// </summary>
		public long ByteCount
		{
			get { return byteCount; }
			set { byteCount = value; }
		}


		/// <summary>
		/// Gets/sets count of content lines(not counting headers) in the audit file
		/// </summary>
		public int LineCount
		{
			get { return lineCount; }
			set { lineCount = value; }
		}


		/// <summary>
		/// Gets/sets the early time of the collection time stamp
		/// </summary>
		public DateTime FromDate
		{
			get { return fromDate; }
			set { this.fromDate = value; }
		}


		/// <summary>
		/// Gets/sets the late time of the collection time stamp
		/// </summary>
		public DateTime ToDate
		{
			get { return toDate; }
			set { this.toDate = value; }
		}
		#endregion
	}
}
