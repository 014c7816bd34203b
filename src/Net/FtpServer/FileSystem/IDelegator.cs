namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// An adapter that hands its work on to another object.
/// </summary>
public interface IDelegator
{
	/// <summary>
	/// The object the work is handed on to
	/// </summary>
	object Delegate { get; }
}
