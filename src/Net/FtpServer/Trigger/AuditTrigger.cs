using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;
using log4net.Appender;
using log4net.Layout;
using System.IO;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	/// <summary>
	/// Audit records every file transfer.
	/// </summary>
	public class AuditTrigger : Trigger
	{
		protected static Logger log = Logger.GetLogger("Audit");
		public static string DATE_FORMAT = ".yyyyMMdd";

		/// <summary>
		/// The log4net appender name
		/// </summary>
		public static string AUDIT_APPENDER_NAME = "Audit";

		private IServerConfig ServerConfiguration;

		/// <summary>
		/// Set in the startup to store the file name of the audit file in order to ensure we know how many there are
		/// </summary>
		public string auditFilePrefix = null;

		/// <summary>
		/// Set in the startup to store the file name of the audit file in order to ensure we know how many there are
		/// </summary>
		public string auditFileExtension = null;

		/// <summary>
		/// Determines if auditing is enabled
		/// </summary>
		private bool auditEnabled;

		private DateTime lastManageDate = DateTime.MinValue;

		/// <see cref="EnterpriseDT.Net.FtpServer.Core.ITrigger.Initialize"/>
		public override void Initialize(IPlugInInfo info)
		{
			Server server = (Server) info.ObjectProvider.GetObject("server");
			ServerConfiguration = server.GetServerConfiguration();
			this.auditEnabled = this.ServerConfiguration.AuditEnabled;

			RollingFileAppender appender = GetAppender();

			if (appender != null)
			{
				// Forces daily date-based rolling with a ".yyyyMMdd" suffix, overriding the
				// configured pattern. GetDateFromFileName depends on this format.
				appender.DatePattern = DATE_FORMAT;
				appender.RollingStyle = RollingFileAppender.RollingMode.Date;
				if (appender.File != null)
				{
					// If the file name is not set, the prefix stays null and ManageAuditFiles
					// never deletes anything.
					auditFilePrefix = Path.GetFileNameWithoutExtension(appender.File);
					auditFileExtension = Path.GetExtension(appender.File);
				}
				else
				log.Warn("Audit file name isn't set, so old audit files won't be deleted.");
				PatternLayout layout = appender.Layout as PatternLayout;
				if (layout != null)
				{
					layout.Header = "";
					layout.Footer = "";
					// skip the stuff that log4net adds to the front and tap into the message we have constructed
					layout.ConversionPattern = "%date{dd MMM yyyy HH:mm:ss}&#x9;%message&#x9;%newline";
				}
			}
		}

		/// <summary>
		/// Gets a path to the audit log specified in the log4net setup
		/// </summary>
		public static string GetAuditDirectory()
		{
			return Path.GetDirectoryName(GetAppender().File);
		}

		private static RollingFileAppender GetAppender()
		{
			foreach (var appender in log4net.LogManager.GetRepository().GetAppenders())
			{
				if (appender.Name == AUDIT_APPENDER_NAME)
					return (appender as RollingFileAppender);
			}

			return null;
		}

		/// <see cref="EnterpriseDT.Net.FtpServer.Core.ITrigger.OnTriggerEvent"/>
		public override void OnTriggerEvent(TriggerEvent eventInfo)
		{
			Audit(eventInfo, false);
		}

		/// <summary>
		/// Writes the audit line of a session's event (if auditing is on); the SFTP layer calls
		/// it for the SFTP sessions that <see cref="OnTriggerEvent"/> leaves to it.
		/// </summary>
		internal void Audit(TriggerEvent eventInfo, bool bySftpLayer)
		{
			if (auditEnabled)
			{
				SessionThread session = (SessionThread) eventInfo.Session;
				if (session == null)
				{
					// Server started/stopped event
					return;
				}
				if (session.GetCurrentData() == null)
				{
					return;
				}
				// SFTP sessions return here so that the SFTP layer's own logging doesn't produce a
				// second line for the same event.
				if (!bySftpLayer && session is FtpThreadSSH2 && ((FtpThreadSSH2) session).IsSftp())
				{
					// the SFTP layer will be called upon to do the logging
					return;
				}
				string ip = session.RemoteEndPoint != null ? session.RemoteEndPoint.Address.ToString() : "?";
				// Failed events are recorded under the event name with "Fail" appended, for
				// example "UploadFileFail".
				string eventName = eventInfo.EventType.ToString() + (eventInfo.Exception != null ? "Fail" : "");
					

				if (eventInfo.EventType == TriggerEventType.UploadFile
					|| eventInfo.EventType == TriggerEventType.DownloadFile)
				{
					log.Audit("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t", 
						session.Site.Name, 
						ip,
						session.User.UserName,
						eventName, 
						eventInfo.Path, 
						eventInfo.BytesTransferred);	
				}
				else if(eventInfo.EventType == TriggerEventType.LogIn)
				{
					string protocol = session.GetCurrentData().Protocol.Name;
					if (session.GetCurrentData().Protocol.Name == IProtocol.SFTP)
					{
						protocol = "SSH";
					}
					string localPort = session.LocalEndPoint != null ? session.LocalEndPoint.Port.ToString() : "?";
					string userName = session.User != null ? session.User.UserName : "unknown user";

					// Anonymous logins record the supplied password in the log. All other logins
					// write a fixed mask instead.
					if (session.IsAnonymous)
					{
						log.Audit("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", session.Site.Name, ip,
							userName, eventName,
							session.Password, protocol, localPort);
					}
					else
					{
						log.Audit("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", session.Site.Name, ip,
							userName, eventName,
							"******", protocol, localPort);
					}
				}
				else if (eventInfo.Path == null)
				{
					log.Audit("{0}\t{1}\t{2}\t{3}\t\t\t", 
						session.Site.Name, ip, session.User.UserName, eventName);
				}
				else if (eventInfo.OldPath == null)
				{
					log.Audit("{0}\t{1}\t{2}\t{3}\t{4}\t\t", 
						session.Site.Name, ip, session.User.UserName, eventName, eventInfo.Path);
				}
				else 
				{
					log.Audit("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t", 
						session.Site.Name, ip, session.User.UserName,
						eventName, eventInfo.OldPath, eventInfo.Path);
				}

				ManageAuditFiles();
			}
		}

		/// <summary>
		/// Checks to see if audit files need managing, and deletes excess audit files if needed
		/// </summary>
		private void ManageAuditFiles()
		{
			// Serialises the cleanup so that two sessions logging at once can't both pass the
			// daily check and delete the same files.
			lock (this)
			{
				if (auditFilePrefix == null)
				{
					return;
				}

				// Inefficient to check this every time, but we don't appear to have an event that will allow this
				// to be assessed only when the app is broken for date.
				if (DateTime.Now.Date <= lastManageDate)
				{
					return;
				}
				
				lastManageDate = DateTime.Now.Date;

				if (!this.ServerConfiguration.AuditUseRollingFiles || this.ServerConfiguration.AuditMaxRollingFiles <= 0)
				{
					// Unlimited files, or not using rolling, so don't sweat it now.
					return;
				}

				string directory = GetAuditDirectory();

				// We cannot only look at the files that have dates matching the rolling pattern.
				// This is because a pattern definition can be changed midway (e.g. it goes from .yyyy to .yyyyMMdd)
				// which can lead to some log files never being removed which may result in running out of disk space.
				var filesToDelete = new DirectoryInfo(directory)
					.GetFiles(auditFilePrefix + "*" + auditFileExtension + "*")
					.Select(f => new { File = f , FileDate = GetDateFromFileName(f.Name)})
					.Where(f => f.FileDate.HasValue)
					.OrderByDescending(f => f.FileDate)
					.Skip(this.ServerConfiguration.AuditMaxRollingFiles)
					.Select(f => f.File);

				foreach (var fileToDelete in filesToDelete)
				{
					// A failed delete, for example a file still held open, is logged and skipped
					// so the rest are still tried. It is retried on the next day's pass.
					try
					{
						fileToDelete.Delete();
					}
					catch (Exception e)
					{
						log.Error("Failed to delete excess audit file: " + fileToDelete.FullName, e);
					}
				}
			}
		}

		/// <summary>
		/// Parses the date part of a rolling file name by removing the extension and the prefix,
		/// then a leading dot. For example, with prefix "audit" and extension ".log",
		/// "audit.log.20240105" becomes "20240105" and parses as yyyyMMdd. Names left with another
		/// date pattern, or with no date, return null and are never deleted.
		/// </summary>
		private DateTime? GetDateFromFileName(string filename)
		{
			try
			{
				if (string.IsNullOrEmpty(filename))
					return null;
				string name = string.IsNullOrEmpty(auditFileExtension) ? filename : filename.Replace(auditFileExtension, "");
				return DateTime.ParseExact(name.Replace(auditFilePrefix, "").TrimStart('.'), DATE_FORMAT.TrimStart('.'), null);
			}
			catch (FormatException)
			{ }

			return null;
		}
	}
}
