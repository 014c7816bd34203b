namespace EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams
{
	/// <summary>
	/// Direction and timeout of a channel stream.
	/// </summary>
	public class SocketStreamSetup
	{
		/// <summary>
		/// Which way data flows through the stream.
		/// </summary>
		public enum Direction
		{
			Read,
			Write
		}

		private Direction direction;
		private int timeout;

		public SocketStreamSetup(Direction direction, int timeout)
		{
			this.direction = direction;
			this.timeout = timeout;
		}

		public Direction StreamDirection
		{
			get { return direction; }
		}

		public int Timeout
		{
			get { return timeout; }
		}
	}
}
