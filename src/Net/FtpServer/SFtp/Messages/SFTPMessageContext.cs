using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.SFtp.Files;

namespace EnterpriseDT.Net.FtpServer.SFtp.Messages
{
	/// <summary>
	/// Pairs an SFTP message with the details of the file it refers to.
	/// </summary>
	internal class SFTPMessageContext
	{
		private SFTPMessage _message;
		private FileDetails _fileDetails;

		/// <summary>
		/// Both values are stored as given and cannot be changed later; nulls are not rejected.
		/// </summary>
		internal SFTPMessageContext(SFTPMessage message, FileDetails fileDetails)
		{
			_message = message;
			_fileDetails = fileDetails;
		}

		internal SFTPMessage Message
		{
			get
			{
				return _message;
			}
		}

		internal FileDetails FileDetails
		{
			get
			{
				return _fileDetails;
			}
		}
	}
}
