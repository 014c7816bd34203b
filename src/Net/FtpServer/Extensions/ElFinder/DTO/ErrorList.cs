using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO
{
	/// <summary>
	/// Yields an 'error' element holding one error message (an elFinder error key).
	/// </summary>
	public class ErrorList
	{
		private string errorMessage;

		/// <summary>The error with the given message.</summary>
		public ErrorList(string errorMessage)
		{
			this.errorMessage = errorMessage;
		}

		/// <summary>Error message</summary>
		[JsonField("error")]
		public string ErrorMessage
		{
			get { return errorMessage; }
		}
	}
}
