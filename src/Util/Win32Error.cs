using System;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Text for operating-system error codes.
	/// </summary>
	public static class Win32Error
	{
		/// <summary>
		/// Get the system message for an error code
		/// </summary>
		/// <param name="errorCode">The code (e.g. from Marshal.GetLastWin32Error)</param>
		/// <returns>The message</returns>
		public static string GetErrorMessage(int errorCode)
		{
			return new System.ComponentModel.Win32Exception(errorCode).Message;
		}
	}
}
