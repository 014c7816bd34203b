using System;
using System.IO;

using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Log file.
	/// </summary>
	public class LogFile : VirtualFileInfo
	{
		/// <summary>
		/// The FileInfo is built once and its Exists, Length and times may reflect the state when
		/// first read rather than the current disk state.
		/// </summary>
		private FileInfo fileInfo;


		#region public constructor

		/// <summary>
		/// Construct.
		/// </summary>
		/// <param name="filePath">Path to file</param>
		public LogFile(String filePath)
		{
			fileInfo = new FileInfo(filePath);
			Name = fileInfo.Name;
			IsDirectory = false;

		}

		#endregion


		#region public properties

	    /// <summary>
	    /// The length of the file in bytes.
	    /// </summary>
	    public override long Length
		{
			get 
			{
				// A missing file reports -1 instead of throwing, so callers must treat a negative
				// length as absent.
				if(!fileInfo.Exists)
					return -1;
				else
					return fileInfo.Length;
			}

			set {
	        	// Setting only stores into the base; the getter never reads it back.
	        	base.Length = value;
	        }
		}

	    /// <summary>
	    /// The time the file was created.
	    /// </summary>
	    public override DateTime CreationTime
	    {
	        get {
	            // A missing file reports the current time, so this value changes on each read.
	            if(!fileInfo.Exists)
	                return DateTime.Now;
	            else
	                return fileInfo.CreationTime;
	        }

	        set {
	            base.CreationTime = value;
	        }
	    }

	    /// <summary>
	    /// The time the time the file was last modified.
	    /// </summary>
	    public override DateTime LastWriteTime
	    {
	        get {
	            if(!fileInfo.Exists)
	                return DateTime.Now;
	            else
	                return fileInfo.LastWriteTime;
	        }

	        set {
	            base.LastWriteTime = value;
	        }
	    }

	    /// <summary>
	    /// File information objext.
	    /// </summary>
	    public FileInfo FileInfo
	    {
	        get {
	            return fileInfo;
	        }
	    }


	    #endregion
	}
}
