using System;
using System.IO;
using log4net;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Utility.EncryptStream;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Implements a CPWD <see langword="custom"/> <see langword="command"/> for the FTP server.
    /// This command allows a user to change his password, allowing <see cref="FtpServer"/>
    /// users to change their passwords without requiring the assistance of an administrator.
    /// </summary>
    public class UserCustomCommands : CustomCommands
    {
        Logger         log = Logger.GetLogger( "UserCustomCommands" );
        Server server;
  

        public override void Initialize( IPlugInInfo info )
        {
            base.Initialize( info );
            server = ( Server )info.ObjectProvider.GetObject( "server" );
        }

        /// <summary>
        /// Change the logged in users password. 
        /// </summary>
        [CustomCommandHelp("CPWD newpassword")]
        [CustomCommandName("CPWD")]
        public string ChangePassword( string newPassword )
        {
            // The server-wide setting is checked before the Windows-user check, so when changes
            // are disabled every user gets that message.
            if( !server.GetServerConfiguration().AllowChangePassword )
            {    
                log.Warn( "Changing passwords not permitted - cannot password of user {0}",
                                     null, Session.UserName );
                throw new ServerException( "Changing passwords not permitted" );
            }
			// Windows users' passwords are not managed by this server, so the change is refused.
			if ( Session.IsWindowsUser )
			    // Cannot change password of windows user
			{
                log.Warn( "Cannot change password of Windows user {0}",
                                     null, Session.UserName );
                throw new ServerException( "Cannot change Windows user password" );
			}

            // Assigning the session password is the whole change; no old password is asked for.
            Session.Password = newPassword;            
            return "CPWD successful";
        }

        /// <summary>
        /// Calculate CRC of complete file
        /// </summary>
        [CustomCommandHelp("XCRC file-path")]
        [CustomCommandName("XCRC")]
        public long Xcrc(string filePath)
        {
            // Offset and length of -1 are passed to ask for the whole file.
            return Xcrc(filePath, -1, -1);
        }

        /// <summary>
        /// Calculate CRC of file from start (in bytes)
        /// </summary>
        [CustomCommandHelp("XCRC file-path offset length")]
        [CustomCommandName("XCRC")]
        public uint Xcrc(string filePath, long offset, int length)
        {
			// Relative paths are taken from the user's home folder; absolute paths are passed to
			// the file system view as given.
			if(PathUtil.IsRelative(filePath))
			{
				filePath = PathUtil.Combine(Session.FullHomePath, filePath);
			}

            VirtualFile file = ((SessionInternal)Session).GetFileSystemView().
                    GetFile(Session, filePath);
            return file.GetCrc32(Session, offset, length);
        }

        [CustomCommandHelp("ENCRYPTENABLED")]
        [CustomCommandName("ENCRYPTENABLED")]
        public string EncryptEnabled()
        {
            return Session.IsFileEncryptionEnabled.ToString().ToLower();
        }

        /// <summary>
        /// The help text shows the path as optional, but the method takes it as a required
        /// argument.
        /// </summary>
        [CustomCommandHelp("ENCRYPTED [file-path]")]
        [CustomCommandName("ENCRYPTED")]
        public string Encrypted(string filePath)
        {
			if(PathUtil.IsRelative(filePath))
			{
				filePath = PathUtil.Combine(Session.FullHomePath, filePath);
			}
            VirtualFile file = ((SessionInternal)Session).GetFileSystemView().GetFile(Session, filePath);
            // The stream is opened only to inspect its type and is disposed straight after.
            using (Stream fileStream = file.GetInputStream(Session))
            {
                // Any stream that is not a PossiblyEncryptedFileStream reports "false". Results
                // are lower-case, e.g. "true" rather than "True".
                return (fileStream is PossiblyEncryptedFileStream) ? ((PossiblyEncryptedFileStream)fileStream).Encrypted.ToString().ToLower() : "false";
            }
        }
    }
}
