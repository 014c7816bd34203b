using System.Diagnostics;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.S3
{
	/// <summary>
	/// Passes the trace output of the AWS SDK to a logger, at the <see cref="TRACE"/> level.
	/// </summary>
	public class S3TraceListener : TraceListener
	{
		/// <summary>
		/// The level SDK traces are logged at (the finest level there is).
		/// </summary>
		public static readonly Level TRACE = Level.ALL;

		private readonly Logger log;

		/// <summary>Logs SDK traces to the given logger.</summary>
		public S3TraceListener(Logger log)
		{
			this.log = log;
		}

		public override void Write(string message)
		{
			log.Log(TRACE, "{0}", message);
		}

		public override void WriteLine(string message)
		{
			log.Log(TRACE, "{0}", message);
		}
	}
}
