using System;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// A piece of work without arguments or result.
	/// </summary>
	public delegate void Runner();

	/// <summary>
	/// Handles an exception thrown by work run by <see cref="AsyncRunner"/>.
	/// </summary>
	public delegate void AsyncRunnerErrorHandler(Exception ex);

	/// <summary>
	/// One step of a <see cref="Sequence"/>.
	/// </summary>
	public delegate void AsyncAction(Sequence sequence);

	/// <summary>
	/// Receives trace messages of a <see cref="Sequence"/>.
	/// </summary>
	public delegate void AsyncActionTraceHandler(string message);
}
