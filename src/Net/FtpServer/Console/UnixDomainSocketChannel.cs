/*
 * Serves a text command console over a Unix domain socket. StartAsync starts a background loop
 * that repeatedly calls ProcessCommands, which binds a listener at path, accepts one client at a
 * time, reads its text, runs it through a fresh executor from the factory and writes back the
 * result. Stop cancels the token and disposes the listener, ending any pending accept, and
 * DisposeResources deletes the socket file under the lock that also guards binding.
 */
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Util.Debug;
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EnterpriseDT.Net.FtpServer.Console {
	/// <summary>
	/// Implements a Unix Domain Channel where you can connect using Unix Domain socket.
	/// The command are passed as pure text, and the results are returned as text.
	/// 
	/// This channel is very handy when you run the server inside Docker, and you want to
	/// pass commands at the docker host for management
	/// </summary>
	public class UnixDomainSocketChannel {
		private static Logger log = Logger.GetLogger("UnixDomainSocketChannel");
		private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
		private Socket serverSocket;
		private readonly object LOCK = new object();
		public string path;
		private Func<IExecutor> _createExecutor;

		public UnixDomainSocketChannel(Func<IExecutor> createExecutor, string path) {
			this._createExecutor = createExecutor;
			this.path = path;
		}

		public async Task StartAsync() {
			_ = Task.Run(async () => {
				try {
					// After ProcessCommands returns, such as after an "exit" command, this loop
					// binds a new listener.
					while (!_cancellation.IsCancellationRequested) {
						await ProcessCommands(_cancellation.Token);
					}
				} catch (OperationCanceledException ) {
					log.Debug("Unix Domain Socket channel closing.");
				} catch (Exception ex) {
					log.Error("Error while starting Unix Domain Socket channel", ex);
				}
			});
		}

		private async Task ProcessCommands(CancellationToken cancellationToken) {
			lock (LOCK) {
				// Binding fails if a file already exists at path, so a leftover socket file is
				// removed first.
				if (File.Exists(path)) {
					log.Debug("Deleting " + path);
					File.Delete(path);
				}
				serverSocket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
				serverSocket.Bind(new UnixDomainSocketEndPoint(path));
				serverSocket.Listen(1);
				log.Info($"Listening for commands on Unix Domain Socket at {path}");
				// Decimal 504 is octal 770, which gives read, write and execute to owner and group
				// and nothing to others.
				chmod(path, 504);

			}
			try {
				while (!cancellationToken.IsCancellationRequested) {
					Socket clientSocket = null;
					NetworkStream networkStream = null;
					try {
						log.Debug("Waiting for a connection...");
						clientSocket = await serverSocket.AcceptAsync();
						using IExecutor executor = _createExecutor();
						networkStream = new NetworkStream(clientSocket, ownsSocket: true);

						using StreamReader reader = new StreamReader(networkStream, Encoding.UTF8, true, -1, leaveOpen: true);
						using StreamWriter writer = new StreamWriter(networkStream, Encoding.UTF8, -1, leaveOpen: true) { AutoFlush = true };
						
						StringBuilder builder = new StringBuilder();
						int r;
						// Input ends at character code 4, so a client can finish a command without
						// closing its side, or at end of stream.
						while (!cancellationToken.IsCancellationRequested && (r = reader.Read()) != -1) {
							if (r == 4) {
								log.Debug("EOF received, processing commands.");
								break;
							}
							builder.Append((char)r);
						}
						String input = builder.ToString();
						log.Debug("Received commands: " + input);
						// This breaks out of the accept loop, and the finally disposes the
						// listener and deletes the file.
						if (input.Trim().Equals("exit", StringComparison.InvariantCultureIgnoreCase)) {
							break;
						}
						// If the factory returns null, no result is written back.
						var result = executor?.Execute(input);
						log.Debug("Response: " + result);
						if (result != null) {
							await writer.WriteLineAsync(result);
							log.Debug("Wrote response");
						}
					} catch (Exception ex) {
						// Errors after cancellation come from the disposed listener and are not
						// logged.
						if (!cancellationToken.IsCancellationRequested) {
							log.Error("Error in Unix Domain Socket communication", ex);
						}
					} finally {
						networkStream?.Dispose();
						clientSocket?.Dispose();
					}
				}
			} finally {
				DisposeResources();
			}
		}
		public void Stop() {
			_cancellation.Cancel();
			// Disposing the listener here makes a pending AcceptAsync fail, so ProcessCommands
			// sees the cancellation.
			DisposeResources();
		}
		private void DisposeResources() {
			lock (LOCK) {
				log.Debug("Disposing UDS");
				serverSocket?.Dispose();
				serverSocket = null;
				log.Debug("Deleting " + path);
				File.Delete(path);
			}
		}

		[DllImport("libc", EntryPoint = "chmod", SetLastError = true)]
		private static extern int chmod(string path, uint mode);
	}
}
