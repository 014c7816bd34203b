/*
 * Handles MKD by mapping the argument to a virtual directory and refusing with 550 if a directory
 * or a file already exists at that path. Otherwise it creates the directory through the session
 * and replies 257. Failures from mapping, checking or creating become replies by exception type:
 * 501 for a bad path or an unexpected error, and 550 for permission, not-found and unsupported
 * cases. Each failure is logged by its message only.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {

	using EnterpriseDT.Net.FtpServer.Core;
	using EnterpriseDT.Net.FtpServer.FileSystem;
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using System;

	/// <summary>
	/// SITE-specific command processor for the 'MKD' (Make Directory) commmand.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class MKDCommandProcessor : CommandProcessor {

		static readonly string NAME = "MKD";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process.
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			try {
				// The mapped object is used only for the existence checks and the log text,
				// because creation goes through s.CreateDirectory with the raw args.
				IVirtualDirectory f = s.MapToDirectoryPath(args);
				if (f.DirectoryExists(s)) {
					log.Info("Directory {0} exists", f.GetPhysicalFileName());	
					return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
						MessageID.DirectoryExists,
						new object [] { args }
					);
				}
				
				// A file with the same name also blocks creation, so this path returns before any
				// directory is made over it.
				if (f.FileExists(s)) {
					log.Info("File {0} exists", f.GetPhysicalFileName());	
					return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
						MessageID.FileExists,
						new object [] { args }
					);
				}

				IVirtualDirectory directory = s.CreateDirectory(args);
				log.Info("Directory {0} created", directory.GetPhysicalFileName());	
				// The reply echoes the client's argument rather than the physical path that was
				// logged.
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_257_FileCreated, 
					MessageID.CreatedDir,
					new object[] { args }
				);				
			} catch (InvalidVirtualPathException exc) {
				log.Error(exc.Message);
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters, 
					MessageID.InvalidDirectoryName
				);
			} catch (VirtualFilePermissionException exc) {
				log.Error(exc.Message);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
					MessageID.OperationNotPermitted,
					new object [] { name }
				);
			} catch (VirtualNotFoundException exc) {
				log.Error(exc.Message);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
					MessageID.NoSuchFile,
					new object [] { args }
				);
			} catch (UnsupportedOperationException exc) {
				log.Error(exc.Message);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired, 
					MessageID.OperationNotSupported,
					new object [] { name }
				);
			} catch (Exception exc) {
				log.Error(exc.Message);

				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters, 
					MessageID.ServerError,
					new object[] { args }
				);
			}
		}		
	}
}
