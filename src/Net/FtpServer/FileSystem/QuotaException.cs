namespace EnterpriseDT.Net.FtpServer.FileSystem;


/// <summary>
/// An error indicating too many bytes are attempting to be written,
/// as per the group specification.
/// </summary>
public class QuotaException
	: VirtualFileSystemException
{
	/// <summary>
	/// Has no setter and no constructor, so QuotaExcess stays 0 unless a subclass assigns it.
	/// </summary>
	private long quotaExcess;

	/// <summary>
	/// Creates the exception for the number of bytes over the quota
	/// </summary>
	/// <param name="quotaExcess">Bytes over the quota</param>
	public QuotaException(long quotaExcess)
		: base("Quota exceeded by {0} bytes", quotaExcess)
	{
		this.quotaExcess = quotaExcess;
	}
	
	public long QuotaExcess => this.quotaExcess;
}
