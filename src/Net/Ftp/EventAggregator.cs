namespace EnterpriseDT.Net.Ftp
{
	using System;

	/// <summary>
	/// Gathers the message and progress events of a connection so that one subscriber can
	/// follow them (e.g. a log view).
	/// </summary>
	public class EventAggregator
	{
		private FTPConnection connection;

		public event FTPMessageHandler CommandSent;
		public event FTPMessageHandler ReplyReceived;
		public event BytesTransferredHandler BytesTransferred;

		public EventAggregator(FTPConnection connection)
		{
			this.connection = connection;
			connection.CommandSent += delegate(object s, FTPMessageEventArgs e) { if (CommandSent != null) CommandSent(s, e); };
			connection.ReplyReceived += delegate(object s, FTPMessageEventArgs e) { if (ReplyReceived != null) ReplyReceived(s, e); };
			connection.BytesTransferred += delegate(object s, BytesTransferredEventArgs e) { if (BytesTransferred != null) BytesTransferred(s, e); };
		}

		public FTPConnection Connection
		{
			get { return connection; }
		}
	}

	/// <summary>
	/// Event aggregator that also gathers the TLS events.
	/// </summary>
	public class SecureFTPConnectionEventAggregator : EventAggregator
	{
		public event Ssl.SSLFTPSecureEventHandler SecuringConnection;
		public event Ssl.SSLFTPSecureEventHandler SecuredConnection;

		public SecureFTPConnectionEventAggregator(SecureFTPConnection connection) : base(connection)
		{
			connection.SecuringConnection += delegate(object s, Ssl.SSLFTPSecureEventArgs e) { if (SecuringConnection != null) SecuringConnection(s, e); };
			connection.SecuredConnection += delegate(object s, Ssl.SSLFTPSecureEventArgs e) { if (SecuredConnection != null) SecuredConnection(s, e); };
		}
	}
}
