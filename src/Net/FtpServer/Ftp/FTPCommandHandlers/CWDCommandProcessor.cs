/*
 * Handles CWD by asking the session to change its working directory and turning the outcome into
 * an FTP reply. On success the reply carries the working directory read from the session after the
 * change. Each known failure type maps to its own code and message, and any other exception
 * becomes 501 with a server-error message.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using System;
		
	using EnterpriseDT.Net.FtpServer.Util;
	using EnterpriseDT.Net.FtpServer.FileSystem;
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;
	
	/// <summary>
	///	SITE-specific command processor for the 
	///	'CWD' (Change working directory) command.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class CWDCommandProcessor : CommandProcessor {

		static readonly string NAME = "CWD";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process.
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			try {				
				// Any exception thrown by the session is caught below. The specific catches must
				// stay ahead of the general Exception catch, or they would never run.
				s.ChangeDirectory(args);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_250_RequestedFileActionOK, 
					MessageID.ChangedDir,
					new object[] {
						s.GetWorkingDirectory()
					}
				);
			} catch (InvalidVirtualPathException exc) {
				log.Error(exc.Message, exc);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters, 
					MessageID.InvalidFileOrFolderName
				);
			} catch (VirtualFilePermissionException exc) {
				log.Error(exc.Message, exc);

				// Permission failures name the command in the reply, while a missing directory,
				// handled below, names the requested path.
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
					MessageID.OperationNotPermitted,
					new object [] { name }
				);
			} catch (VirtualDirectoryNotFoundException exc) {
				log.Error(exc.Message, exc);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
					MessageID.NoSuchFile,
					new object [] { args }
				);
			} catch (Exception exc) {
				log.Error(exc.Message, exc);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters, 
					MessageID.ServerError
				);
			}			
		}
	}
}
