#region using

using System;
using EnterpriseDT.Net.Ftp;

#endregion
namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	///<para> Represents an event which might occur when configuration is saved.</para>
	/// </summary>
	public class ConfigSaveErrorEventArgs : FTPEventArgs
	{
		/// <summary>
		/// Internal so only this assembly raises it; the flag is kept separately from the
		/// exception, so it need not match ConfigSaveException.IsFatal.
		/// </summary>
		internal ConfigSaveErrorEventArgs(Exception exception, bool isFatal)
		{
			this.exception = exception;
			this.isFatal = isFatal;
		}


		//===========================================================
		// Public Properties
		//===========================================================
		/// <summary>
		/// Gets the exception
		/// </summary>
		public Exception Exception
		{
			get { return this.exception; }
		}

		/// <summary>
		/// Gets a value determining whether this is a fatal error.
		/// </summary>
		public bool IsFatal
		{
			get { return this.isFatal; }
		}


		//===========================================================
		// Private Data
		//===========================================================
		private Exception exception;
		private bool isFatal;
	}
}
