using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Reporting information.
	/// </summary>
	[Serializable]
	public class ReportingInfo
	{
		/// <summary>
		/// Reporting status
		/// </summary>
		public enum ReportingStatus 
		{
			/// <summary>
			/// Have not started.
			/// </summary>
			Pending,
			/// <summary>
			/// Not Started: disabled 
			/// </summary>
			Disabled,
			/// <summary>
			/// Importing historical data
			/// </summary>
			Importing,
			/// <summary>
			/// Running: Accepting CSV data
			/// </summary>
			Running,
			/// <summary>
			/// An error occurred
			/// </summary>
			Error
		}

		/// <summary>
		/// A new instance starts at the first enum value, Pending.
		/// </summary>
		private ReportingStatus status;
		private int importedFileCount;
		/// <summary>
		/// Error is set independently of Status, so callers must not assume it is only non-null in
		/// the Error state.
		/// </summary>
		private string error;


		/// <summary>
		/// Construct.
		/// </summary>
		public ReportingInfo() 
		{
		}

	    /// <summary>
		/// Get the reporting status.
		/// </summary>
		public ReportingStatus Status 
		{
			get { return this.status; }
			set { this.status = value; }
		}

		/// <summary>
		/// Get/set the number of raw files imported.
		/// </summary>
		public int ImportedFileCount
		{
			get { return this.importedFileCount; }
			set { this.importedFileCount = value; }
		}

		/// <summary>
		/// Get/set the error message.
		/// </summary>
		public string Error
		{
			get { return this.error; }
			set { this.error = value; }
		}
	}
}
