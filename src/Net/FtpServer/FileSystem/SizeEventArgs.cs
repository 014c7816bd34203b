namespace EnterpriseDT.Net.FtpServer.FileSystem;


/// <summary>
/// A simple data holder to report file system size changes.
/// </summary>
public class SizeEventArgs
{
	/// <summary>
	/// Holds the directory and its size before and after a change; the values never change after
	/// construction.
	/// </summary>
	private string directory;
	private long oldSize;
	private long newSize;
	
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="directory"></param>
	/// <param name="oldSize"></param>
	/// <param name="newSize"></param>
	public SizeEventArgs(string directory, long oldSize, long newSize)
	{
		this.directory = directory;
		this.oldSize = oldSize;
		this.newSize = newSize;
	}
	
	/// <summary>Directory in question</summary>
	public string Directory => this.directory;
	
	/// <summary>Previous size of directory</summary>
	public long OldSize => this.oldSize;
	
	/// <summary>New size of directory</summary>
	public long NewSize => this.newSize;
}
