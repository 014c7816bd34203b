#region using

using System;
using EnterpriseDT.Net.FtpServer.Core;

#endregion
namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Exception indicating that the configuration could not be saved.
	/// </summary>
	public class ConfigSaveException : ServerErrorException
	{
		/// <summary>
		/// Tells handlers whether the failure should stop the save entirely or only be reported.
		/// </summary>
		private bool isFatal;


		//================================================
		// Construction
		//================================================

		/// <summary>
		/// Construct
		/// </summary>
		/// <param name="messageFormat"></param>
		/// <param name="messageArgs"></param>
		public ConfigSaveException(bool isFatal, Exception innerException, string messageFormat, params object[] messageArgs)
			: base(innerException, messageFormat, messageArgs)
		{
			this.isFatal = isFatal;
		}


		//================================================
		// Public
		//================================================

		/// <summary>
		/// Gets whether this is a fatal error.
		/// </summary>
		public bool IsFatal
		{
			get { return this.isFatal; }
		}
	}
}
