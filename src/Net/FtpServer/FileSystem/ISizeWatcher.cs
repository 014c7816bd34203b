namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// Raised when a watched size changes.
/// </summary>
public delegate void SizeUpdatedEventHandler(object sender, SizeEventArgs args);

/// <summary>
/// Watches the total size of a file or directory.
/// </summary>
public interface ISizeWatcher
{
	/// <summary>
	/// The path being watched
	/// </summary>
	string Path { get; }

	/// <summary>
	/// True once the size is known
	/// </summary>
	bool IsAvailable { get; }

	/// <summary>
	/// The current size in bytes
	/// </summary>
	long Size { get; }

	/// <summary>
	/// Raised when the size changes
	/// </summary>
	event SizeUpdatedEventHandler SizeUpdated;

	/// <summary>
	/// Start watching (reference counted)
	/// </summary>
	void Attach();

	/// <summary>
	/// Stop watching (reference counted)
	/// </summary>
	void Release();
}
