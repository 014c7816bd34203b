/*
 * Serves the server's administration data as a read-only virtual file system. The tree holds log
 * files found on log4net appenders (rolled backups included), a live log stream, an XML list of
 * users, the configuration database as a binary file and as one XML file per table row, an OS-info
 * JSON file, and .jss extension scripts mapped to real files. Each operation works out what to
 * return by comparing the virtual path, written without a leading slash, against a fixed set of
 * names. Log lookups call UpdateLogFiles first, because logFiles is rebuilt from the appenders on
 * every call. Every change is refused except writing an extension script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using log4net;
using log4net.Appender;
using log4net.Core;
using Microsoft.Win32;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;
using EnterpriseDT.Util.Json;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Net.FtpServer.DBAuth;
using EnterpriseDT.Net.FtpServer.FileSystem;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Every virtual entry except extension scripts and log files is built in memory on each
	/// request. Lengths are therefore found by rendering the content and counting its bytes.
	/// </summary>
	public class AdminAdapter : FileSystemAdapter
	{
		/// <summary>
		/// Virtual folder names, which are combined with "/" and no leading slash. For example,
		/// LOG_DIRECTORY + "/" + REALTIME_FILE gives "log/Realtime.log", and the log and audit
		/// names give "log/Audit".
		/// </summary>
		public const string LOG_DIRECTORY = "log";
		public const string AUDIT_DIRECTORY = "Audit";
		public const string LOG_CONFIG_FILE = "log.config";
		public const string USER_DIRECTORY = "user";
		public const string CONFIG_DIRECTORY = "config";
		public const string EXTENSIONS_DIRECTORY = "extensions";

		/// <summary>
		/// Virtual file names: the binary config database under config, the users XML under user,
		/// the live log under log, and the OS-info JSON at the root.
		/// </summary>
		public const string CONFIG_FILE = "config.db";
		public const string USER_LIST = "listWithPasswords.xml";
		public const string REALTIME_FILE = "Realtime.log";
		public const string OS_INFO_FILE = "operatingSystemInfo.json";

		public const int MAX_EVENT_BUFFER_SIZE = 1000;

		private static log4net.Repository.ILoggerRepository EmptyLogRepository = LogManager.CreateRepository("temp");
		private Logger logger = Logger.GetLogger("AdminAdapter");
		private DateTime systemStartTime = DateTime.MinValue;
		/// <summary>
		/// Maps a virtual path such as "log/X.log" or "log/X.log.1" to the LogFile for the matching
		/// disk file. A rolled backup may not exist on disk yet, so every lookup also checks
		/// FileInfo.Exists.
		/// </summary>
		private Dictionary<string, LogFile> logFiles = new Dictionary<string, LogFile>();
		/// <summary>
		/// Names of config tables that are left out of the config folder listing. DirectoryExists
		/// and FindDataRow don't consult this list, so those tables can still be reached by an
		/// explicit path.
		/// </summary>
		private List<string> backupDatatableList = new List<string>();

		private AdminConfigData dbDataset = new AdminConfigData();
		/// <summary>
		/// Maps a logger name to a category name and is handed to the EventFilterAppender that
		/// feeds the live log stream. It is filled once, by InitLoggerSet.
		/// </summary>
		private Dictionary<string, string> loggerSet = new Dictionary<string, string>();

		/// <summary>
		/// Registers the tables hidden from the listing, then fills loggerSet. Both happen before
		/// any request can list or stream anything.
		/// </summary>
		public AdminAdapter() : base()
		{
			backupDatatableList.Add("TrashHeap1");
			backupDatatableList.Add("TrashHeap2");
			backupDatatableList.Add("SyncInfo");
			backupDatatableList.Add("ChangeSet");

			InitLoggerSet();

		}

		/// <summary>
		/// Gives "user/listWithPasswords.xml", the only file shown in the user folder.
		/// </summary>
		private string HiddenXMLFile()
		{
			return AdminAdapter.USER_DIRECTORY + "/" + AdminAdapter.USER_LIST;
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Virtual paths are handed back unchanged. This adapter keeps no mapping to disk paths
		/// except the ones it resolves internally for logs and plug-ins.
		/// </summary>
		public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
		{
			return path;
		}


		/// <summary>
		/// The checks run in order and the first match wins. The log map is refreshed first so that
		/// newly rolled files are seen.
		/// </summary>
		public override bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			UpdateLogFiles();

			if (path == HiddenXMLFile())
				return true;

			if (path == AdminAdapter.OS_INFO_FILE)
				return true;

			if (logFiles.ContainsKey(path) && logFiles[path].FileInfo.Exists)
				return true;

			if (path == LOG_DIRECTORY+"/"+REALTIME_FILE)
				return true;

			if (path == CONFIG_DIRECTORY +  "/" + CONFIG_FILE)
				return true;

			// Matches paths of the form config/<Table>/<key>.xml whose key names an existing row.
			if (FindDataRow(session, path) != null) // /config/AAAA.xml
				return true;


			// A name directly under extensions counts only if a plug-in row exists with that
			// PlugInID and its configuration path ends in .jss, case-insensitively. It must also
			// exist on disk.
			if (PathUtil.GetFolderPath(path) == EXTENSIONS_DIRECTORY && path != EXTENSIONS_DIRECTORY)
			{
				ConfigDataSet.PlugInRow plugin = FindPlugin(session, path);
				if (plugin != null)
				{
					if (PathUtil.GetExtension(plugin.ConfigurationPath).ToLower() == ".jss")
					{
						// GetRealPluginPath looks the plug-in up again and expands the
						// application-data placeholder in ConfigurationPath before File.Exists
						// tests it.
						return File.Exists(GetRealPluginPath(session, path));
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The empty path is the root. Besides the fixed folders, the only other folders are
		/// config/&lt;Table&gt;, one for each table in the config dataset.
		/// </summary>
		public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{


			if (path == "")
				return true;
			else if (path == AdminAdapter.LOG_DIRECTORY)
				return true;
			else if (path == AdminAdapter.LOG_DIRECTORY + "/" + AdminAdapter.AUDIT_DIRECTORY)
				return true;
			else if (path == AdminAdapter.USER_DIRECTORY)
				return true;
			else if (path == AdminAdapter.CONFIG_DIRECTORY)
				return true;
			else if (path == AdminAdapter.EXTENSIONS_DIRECTORY)
				return true;

			
			// /config/AAA
			ConfigDataSet dbset = ((Session)session).Site.Server.GetConfigDBDataSet();
			List<string> pathElements = PathTools.GetPathElements(path);
			if (pathElements.Count == 2 && pathElements[0] == AdminAdapter.CONFIG_DIRECTORY)
			{
				if (dbset.Tables.Contains(pathElements[1]))
					return true;
			}
			


			return false;

		}


		/// <summary>
		/// Works out the content from the path in a fixed order: OS info, an existing log file, the
		/// live log, an extension script, the users XML, then config data. Anything else throws
		/// VirtualFileNotFoundException.
		/// </summary>
		public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
		{
			UpdateLogFiles();

			// The JSON is generated fresh on each read.
			if (path.Equals(OS_INFO_FILE))
			{
				return new MemoryStream(OSKindDescription());
			}

			if (logFiles.ContainsKey(path) && logFiles[path].FileInfo.Exists)
			{
				// The log file is shared for read/write because log4net keeps it open.
				return new LogFileStream(logFiles[path].FileInfo.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			}
			else if (path == LOG_DIRECTORY + "/" + REALTIME_FILE)
			{
				// This stream has no end of its own. It keeps delivering new log events until the
				// client closes it.
				return GetRealtimeStream();
			}
			else if (PathUtil.GetFolderPath(path) == EXTENSIONS_DIRECTORY)
			{
				// ReadWrite sharing lets the script be opened while it is also open for writing.
				return new FileStream(GetRealPluginPath(session, path), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}


			// Check if server's hidden xml is requested
			if (path == this.HiddenXMLFile())
			{
				Edition edition = ((Session)session).Site.Server.GetConfigDBDataSet().ConfigEdition;
				// Editions below Professional get a permission error instead of the user list.
				if (edition < Edition.Professional)
					throw new EnterpriseDT.Net.FtpServer.FileSystem.VirtualFilePermissionException("Feature not available in CompleteFTP {0}.  Requires CompleteFTP {1} or higher", new object[] { edition, Edition.Professional });
				// Passing true lets the XML include clear-text passwords as well as hashes.
				return StreamFromXMLDocument(serverAsUserXML(session, true));
			}

			
			// Double check that virtual path starts with /config/
			List<string> pathElements = PathTools.GetPathElements(path);
			// For config paths, element 1 is either the binary database file name or a table name.
			// In the table case, FindDataRow uses element 2 as the row key.
			if (pathElements[0] == CONFIG_DIRECTORY)
			{

				// Check if config.db is requested
				if (pathElements[1] == AdminAdapter.CONFIG_FILE)
				{
					// This is the whole configuration database as bytes, served from memory.
					return new MemoryStream(((Session)session).Site.Server.ConfigStore.GetBinaryDatabaseDocument());
				}
				
				// Return existing /config/xxAAxx.xml
				DataRow configRow = FindDataRow(session, pathElements);
				if (configRow != null)
				{
					// The row is rendered by GetConfig into indented UTF-8 XML.
					return StreamFromXMLDocument(GetConfig(configRow));
				}
			}
			
			throw new VirtualFileNotFoundException(path);
		}

		/// <summary>
		/// Builds a JSON object with the upper-cased platform name, the runtime's OS description
		/// and the OS architecture, encoded as UTF-8 bytes. GetFileInfos and GetFileLength call it
		/// only to learn its length.
		/// </summary>
		private byte[] OSKindDescription()
		{
			var json = new
			{
				Platform = AdminAdapter.GetCurrentOSPlatform().ToString().ToUpper(),
				Description = RuntimeInformation.OSDescription,
				Arch = RuntimeInformation.OSArchitecture.ToString()
			};
			return System.Text.Encoding.UTF8.GetBytes(JsonSerializer.SerializeObject(json));
		}


		/// <summary>
		/// Uses reflection to read every public static OSPlatform property of OSPlatform, then
		/// returns the first one that RuntimeInformation.IsOSPlatform confirms. If none matches,
		/// FirstOrDefault returns default(OSPlatform).
		/// </summary>
		public static OSPlatform GetCurrentOSPlatform()
		{
			return typeof(OSPlatform)
				.GetProperties(BindingFlags.Public | BindingFlags.Static)
				.Where(p => p.PropertyType == typeof(OSPlatform))
				.Select(p => (OSPlatform)p.GetValue(null))
				.FirstOrDefault(p => RuntimeInformation.IsOSPlatform(p));
		}


		/// <summary>
		/// A queue appender is attached to the root logger for the lifetime of the returned stream.
		/// Reads come from the appender's queue, and closing the stream takes the appender off
		/// again.
		/// </summary>
		private Stream GetRealtimeStream()
		{
			LoggingEventQueueAppender loggerAppender =
					new LoggingEventQueueAppender(LoggingEventQueueAppender.Direction.Read, 0, true, false);
			log4net.Repository.Hierarchy.Hierarchy logRepository = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
			// The filter appender passes an event on to the queue only when FilterLoggingEvent
			// returns true. It also receives the loggerSet map.
			EventFilterAppender eventFilterAppender = new EventFilterAppender(loggerAppender, new LoggingEventFilter(FilterLoggingEvent), loggerSet);
			// Once attached to the root, the appender receives events from every logger in the
			// default repository.
			logRepository.Root.AddAppender(eventFilterAppender);


			DelegateStream result = new DelegateStream();
			// Reads are delegated to the queue's stream, so what a client reads is the log events
			// arriving after this point.
			result.SetReadHandler(delegate (byte[] buffer, int offset, int count) { return loggerAppender.QueueStream.Read(buffer, offset, count); });
			// The reported length is the current queue length plus 1,000,000. This keeps the
			// stream looking larger than what has been read so far. The 1,000,000 matches the size
			// shown for Realtime.log in listings and in GetFileLength.
			result.SetLengthHandler(delegate () { return loggerAppender.QueueLength + 1000000; });
			// The order matters. Unblocking first releases any reader waiting on the queue, then
			// the appender is detached so no more events are queued, and last the queue stream is
			// closed.
			result.SetCloseHandler(delegate () { 
					loggerAppender.UnBlockQueue();
					logRepository.Root.RemoveAppender(eventFilterAppender);
					loggerAppender.QueueStream.Close();
				});

			return result;
		}

		/// <summary>
		/// Returns false to drop an event from the live stream. Audit messages from sessions on the
		/// admin site are dropped. So is anything from the ConfigLog and Audit loggers, because
		/// those would feed back into the stream that is logging them.
		/// </summary>
		private bool FilterLoggingEvent(LoggingEvent loggingEvent)
		{
			if (loggingEvent.MessageObject is Trigger.AuditTriggerMessage)
			{
				Trigger.AuditTriggerMessage msg = (Trigger.AuditTriggerMessage)loggingEvent.MessageObject;
				if (msg.GetSession() is UserSession)
				{
					UserSession session = (UserSession)msg.GetSession();
					if (session.Site.IsAdmin())
						return false; // ignore commands issued by the admin user account. This is log events from the log client - not actual users.
				}
			}

			if (loggingEvent.LoggerName == "ConfigLog" || loggingEvent.LoggerName == AdminAdapter.AUDIT_DIRECTORY)
				return false; // ConfigLog and Audit creates recursive listeners because every time a row is added to the log, the listener fires again.

			return true;
		}

		/// <summary>
		/// Copies up to cnt bytes from src, starting at srcOfs, into trg at ofs, and advances ofs,
		/// cnt and totalRead by the amount copied. For example, with src.Length 10, srcOfs 4 and
		/// cnt 3, it copies 3 bytes and srcOfs becomes 7.
		/// </summary>
		private static void ReadFromStream(ref byte[] src, ref int srcOfs, byte[] trg, ref int ofs, ref int cnt, ref int totalRead)
		{
			int read = Math.Min(src.Length - srcOfs, cnt);

			System.Array.Copy(src, srcOfs, trg, ofs, read);
			// When the rest of src is used up, say srcOfs 4 and cnt 10 so 6 bytes are copied, src
			// is set to null and srcOfs to 0 to mark the buffer as drained.
			if (read < src.Length - srcOfs)
				srcOfs += read;
			else
			{
				src = null;
				srcOfs = 0;
			}
			totalRead += read;
			ofs += read;
			cnt -= read;
		}


		/// <summary>
		/// Log files are refused with a permission error. A path directly under extensions opens
		/// the plug-in's real file for writing, and every other path is reported as not found.
		/// </summary>
		public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
		{
			UpdateLogFiles();

			if (logFiles.ContainsKey(path) && logFiles[path].FileInfo.Exists)
				throw new VirtualFilePermissionException("Cannot write to log-file: {0}", new object[] { path });

			if (PathUtil.GetFolderPath(path) == EXTENSIONS_DIRECTORY)
			{
				try
				{
					// FileMode.Create replaces any existing script content. The FileShare.Read
					// setting lets readers open the file at the same time.
					return new FileStream(GetRealPluginPath(session, path), FileMode.Create, FileAccess.Write, FileShare.Read);
				}
				catch (FileNotFoundException) {}
			}

			// Other than extension scripts, the admin virtual file system does not allow to write to files.
			throw new VirtualFileNotFoundException(path);
		}

		/// <summary>
		/// Returns the entries of one virtual folder. The pattern argument isn't applied here, so
		/// every entry in the folder is returned.
		/// </summary>
		public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			// stable list of items to return
			List<VirtualFileInfo> items = new List<VirtualFileInfo>();

			// The root holds the four fixed folders plus the OS-info file. That file's length is
			// found by generating the JSON.
			if (path == "")
			{
				items.Add(new VirtualFileInfo(LOG_DIRECTORY));
				items.Add(new VirtualFileInfo(USER_DIRECTORY));
				items.Add(new VirtualFileInfo(CONFIG_DIRECTORY));
				items.Add(new VirtualFileInfo(EXTENSIONS_DIRECTORY));
				items.Add(new VirtualFileInfo(AdminAdapter.OS_INFO_FILE)
				{
					IsDirectory = false,
					Length = OSKindDescription().Length
				});

			}

			// List log directory
			else if (path == LOG_DIRECTORY || path == AdminAdapter.LOG_DIRECTORY + "/" + AdminAdapter.AUDIT_DIRECTORY)
			{
				// subdirs are simply added (will only list what they contain, if they contain anything)
				if (path == LOG_DIRECTORY)
				{
					// add log/Audit
					if (((Session)session).Site.Server.GetConfigDBDataSet().ConfigEdition >= Edition.Professional)
						items.Add(new VirtualFileInfo(AdminAdapter.AUDIT_DIRECTORY));

					// The live log is listed with the fixed 1,000,000-byte size and the current
					// time, because it has no real size or date.
					items.Add(new VirtualFileInfo(REALTIME_FILE, 1000000, DateTime.Now, DateTime.Now, null));
				}

				// Both log and log/Audit list only those log files whose virtual parent folder
				// equals the requested path and that exist on disk.
				UpdateLogFiles();
				foreach (string logpath in logFiles.Keys)
				{
					// The folder is everything before the last "/". For example, "log/Audit/a.log"
					// gives "log/Audit".
					string folder = logpath.Substring(0, logpath.LastIndexOf('/'));
					LogFile logFile = logFiles[logpath];
					if (folder == path && logFile.FileInfo.Exists)
						items.Add(logFile);
				}
			}

			// User folder contains a single xml file with all user information (like CompleteFTP Professional)
			else if (path == USER_DIRECTORY)
			{
				// The size is found by rendering the whole user list and counting its bytes.
				long length;
				using (Stream stream = this.StreamFromXMLDocument(serverAsUserXML(session, true)))
					length = streamLength(stream);
				items.Add(new VirtualFileInfo(USER_LIST, length, DateTime.Now, DateTime.Now, null));
			}

			// Config folder contains list of datatables
			else if (path == CONFIG_DIRECTORY)
			{
				// The binary database is produced here only to measure its length.
				int length = ((Session)session).Site.Server.ConfigStore.GetBinaryDatabaseDocument().Length;
				items.Add(new VirtualFileInfo(CONFIG_FILE, length, DateTime.Now,DateTime.Now, null));
				foreach (DataTable table in ((Session)session).Site.Server.GetConfigDBDataSet().Tables)
				{
					// Each remaining table is listed as a folder of size 0.
					if (!backupDatatableList.Contains(table.TableName))
						items.Add(new VirtualFileInfo(table.TableName, true, 0, DateTime.Now, DateTime.Now, null));
				}
			}

			else if (path.StartsWith(AdminAdapter.CONFIG_DIRECTORY + "/"))
			{
				// Datatable folder contains each individual row as xml
				List<string> pathElements = PathTools.GetPathElements(path);
				// Only config/<Table> lists rows. A deeper path under config returns an empty
				// list.
				if (pathElements.Count == 2)
				{
					ConfigDataSet dataset = ((Session)session).Site.Server.GetConfigDBDataSet();
					string dataTableName = pathElements[1];
					if (dataset.Tables.Contains(dataTableName))
					{
						DataTable dataTable = dataset.Tables[dataTableName];
						foreach (DataRow row in dataTable.Rows)
						{
							string filename = "";
							// The file name joins the primary-key values with "-", after removing
							// any "-" inside each value. For example, a single GUID key becomes
							// its 32 hex digits plus ".xml", and a GUID key with a second key "A"
							// gives "<32 hex>-A.xml". FindDataRow parses these names back.
							foreach (DataColumn primaryKey in dataTable.PrimaryKey)
							{
								if (filename != "")
									filename += "-";
								filename += row[primaryKey].ToString().Replace("-", "");
							}
							filename += ".xml";

							// Rows without a CreatedTime column get the current time. Rows with a
							// null ModifiedTime fall back to the created time.
							DateTime createdTime;
							if (dataTable.Columns.Contains("CreatedTime"))
								createdTime = (DateTime)row["CreatedTime"];
							else
								createdTime = DateTime.Now;

							DateTime modifiedTime;
							if (dataTable.Columns.Contains("ModifiedTime"))
							{
								if (row.IsNull("ModifiedTime"))
									modifiedTime = createdTime;
								else
									modifiedTime = (DateTime)row["ModifiedTime"];
							}
							else
								modifiedTime = DateTime.Now;
								
							// Each row's length is found by rendering its XML.
							long length;
							using (Stream stream = this.StreamFromXMLDocument(GetConfig(row)))
								length = streamLength(stream);

							items.Add(new VirtualFileInfo(filename, length, createdTime, modifiedTime, null));
						}
					}
				}
			}

			else if(PathUtil.GetFolderPath(path) == EXTENSIONS_DIRECTORY)
			{
				// Only plug-ins that have an AssemblyPath and whose configuration path ends
				// exactly in ".jss" are listed. Each one is named by its PlugInID, with the size
				// and times of its real file.
				foreach (ConfigDataSet.PlugInRow plugin in ((Session)session).Site.Server.GetConfigDBDataSet().PlugIn)
				{
					if (plugin.IsAssemblyPathNull() || PathUtil.GetExtension(plugin.ConfigurationPath) != ".jss")
						continue;

					try
					{
						FileInfo fileInfo = new FileInfo(GetRealPluginPath(plugin));
						// FileInfo.Length throws when the file is missing. The catch below logs a
						// warning and leaves that plug-in out instead of failing the whole
						// listing.
						items.Add(new VirtualFileInfo(plugin.PlugInID.ToString(), fileInfo.Length, fileInfo.CreationTime, fileInfo.LastWriteTime, null));
					}
					catch (Exception ignore)
					{
						logger.Warn("Error accessing plug-in", ignore);
					}
				}
			}

			else
			{
				// Any other path isn't a folder of this adapter.
				throw new VirtualDirectoryNotFoundException(path);
			}

			return items.ToArray();
		}


		/// <summary>
		/// The checks follow the same order as FileExists and GetReadStream, so a size matches what
		/// would be read. Content built in memory is rendered in full just to count its bytes.
		/// </summary>
		public override long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			UpdateLogFiles();

			if (path == AdminAdapter.OS_INFO_FILE)
			{
				return OSKindDescription().Length;
			}

			if (logFiles.ContainsKey(path) && logFiles[path].FileInfo.Exists)
				return logFiles[path].FileInfo.Length;

			// This fixed value matches the listing and the base length of the realtime stream.
			if (path == LOG_DIRECTORY + "/" + REALTIME_FILE)
				return 1000000;

			if (path == HiddenXMLFile())
			{
				using (Stream stream = this.StreamFromXMLDocument(serverAsUserXML(session, true)))
					return streamLength(stream);
			}

			// This check comes before the config checks, so config/<Table> reports 0 instead of
			// being treated as a file.
			if (DirectoryExists(session, node, path))
				return 0;

			// The plug-in must exist and be a .jss script, otherwise the file counts as not found.
			// A missing real file is reported the same way.
			if (PathUtil.GetFolderPath(path) == EXTENSIONS_DIRECTORY && path != EXTENSIONS_DIRECTORY)
			{
				ConfigDataSet.PlugInRow plugin = FindPlugin(session, path);
				if (plugin != null)
				{
					if (PathUtil.GetExtension(plugin.ConfigurationPath).ToLower() == ".jss")
					{
						try
						{
							return new FileInfo(GetRealPluginPath(plugin)).Length;
						}
						catch (FileNotFoundException) 
						{
							throw new VirtualFileNotFoundException(path);
						}
					}
				}
				throw new VirtualFileNotFoundException(path);
			}
			

			// /config/XXXX.xml
			List<string> ss = PathTools.GetPathElements(path);
			// Here element 1 is either config.db or a table name, and FindDataRow needs three
			// elements to find a row.
			if (ss[0] == CONFIG_DIRECTORY)
			{
				if (ss[1] == CONFIG_FILE)
					return ((Session)session).Site.Server.ConfigStore.GetBinaryDatabaseDocument().Length;

				DataRow configRow = FindDataRow(session, ss);
				if (configRow != null)
				{
					using (Stream stream = this.StreamFromXMLDocument(GetConfig(configRow)))
						return streamLength(stream);
				}
			}

			// XXXX has to be datatables, not PlugIn XML because /extensions/XXXX is handled above
			throw new VirtualFileNotFoundException(path);
		}

		/// <summary>
		/// Only existing log files report their real write time. Every other path, folders
		/// included, reports the time the configuration database was last changed.
		/// </summary>
		public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			// The OS info is generated on demand, so it reports the current time.
			if (path == AdminAdapter.OS_INFO_FILE)
			{
				return DateTime.Now;
			}

			UpdateLogFiles();

			if (logFiles.ContainsKey(path) && logFiles[path].FileInfo.Exists)
				return logFiles[path].FileInfo.LastWriteTime;

			// for all other files, the modified time is when the configuration was last modified.
			return ((Session)session).Site.Server.ConfigStore.GetConfigDBLastModified();
		}

		/// <summary>
		/// Every operation below that would change the tree throws a permission error. The adapter
		/// is read-only apart from GetWriteStream for extension scripts.
		/// </summary>
		public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
		{
			throw new VirtualFilePermissionException("Cannot change modified time");
		}

		public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot create folder");
		}

		public override void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot delete file");
		}

		public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot delete folder");
		}

		public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new VirtualFilePermissionException("Cannot move file");
		}

		public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new VirtualFilePermissionException("Cannot copy file");
		}


		/// <summary>
		/// This adapter provides no size watching.
		/// </summary>
		public override ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
		{
			return null;
		}


		/// <summary>
		/// Only paths whose folder is exactly extensions are accepted. The file name must be GUID
		/// text, because the Guid constructor throws a FormatException otherwise. A GUID with no
		/// matching plug-in row gives null.
		/// </summary>
		private static ConfigDataSet.PlugInRow FindPlugin(ISession session, string virtualPath)
		{
			if (PathUtil.GetFolderPath(virtualPath) != EXTENSIONS_DIRECTORY)
				throw new InvalidVirtualPathException("Extension plug-ins may only be loaded from /{0}", new object[] { AdminAdapter.EXTENSIONS_DIRECTORY });
			ConfigDataSet dataset = ((Session)session).Site.Server.GetConfigDBDataSet();
			string filename = PathUtil.GetFileName(virtualPath);
			return dataset.PlugIn.FindByPlugInID(new Guid(filename));
		}

		private static string GetRealPluginPath(ConfigDataSet.PlugInRow plugin)
		{
			return AppDataTools.ReplaceApplicationDataFolderPath(plugin.ConfigurationPath);
		}

		/// <summary>
		/// Unlike the overload that takes a row, this one throws VirtualFileNotFoundException when
		/// no plug-in matches the path.
		/// </summary>
		private static string GetRealPluginPath(ISession session, string virtualPath)
		{
			ConfigDataSet.PlugInRow plugin = FindPlugin(session, virtualPath);
			if (plugin == null)
				throw new VirtualFileNotFoundException(virtualPath);

			return AppDataTools.ReplaceApplicationDataFolderPath(plugin.ConfigurationPath);
		}

		/// <summary>
		/// The map is rebuilt from every appender in the default log4net repository on each call,
		/// because rolling changes which files exist. Every FileAppender is added, along with the
		/// backup names its rolling settings allow.
		/// </summary>
		private void UpdateLogFiles()
		{
			logFiles.Clear(); // list must be refreshed every time because log-files are rolling.

			foreach (log4net.Appender.IAppender appender in LogManager.GetRepository().GetAppenders())
			{
				// generic tracing from log4j-based code
				if (appender is FileAppender)
				{
					string filename = ((FileAppender)appender).File;
					string virtualPath;
					// The audit appender's files go under log/Audit and all others directly under
					// log. Only the disk file name is kept, so two appenders writing files with
					// the same name in different folders would share one virtual path.
					if (appender.Name != AuditTrigger.AUDIT_APPENDER_NAME)
						virtualPath = LOG_DIRECTORY + "/" + Path.GetFileName(filename);
					else
						virtualPath = LOG_DIRECTORY + "/" + AUDIT_DIRECTORY + "/" + Path.GetFileName(filename);

					logger.Log(EnterpriseDT.Util.Debug.Level.ALL, "Found log file {0}", new object[] { filename });

					// The indexer replaces an earlier entry for the same virtual path instead of
					// throwing.
					logFiles[virtualPath] = new LogFile(filename);
					if (appender is RollingFileAppender)
					{
						RollingFileAppender rfa = (RollingFileAppender)appender;
						// One entry is added for each allowed backup, from 1 to
						// MaxSizeRollBackups. If that setting is 0 or less, nothing is added.
						for (int i = 1; i <= rfa.MaxSizeRollBackups; i++)
						{
							string rollingVirtualPath = null;
							string rollingFilename = null;
							if (rfa.RollingStyle == RollingFileAppender.RollingMode.Date)
							{
								string dateFormat = "{0}{1:" + AuditTrigger.DATE_FORMAT + "}";
								// Date rolling uses one backup per previous day. Backup i is the
								// base name with the date i days before today appended in
								// AuditTrigger.DATE_FORMAT, on both the virtual and the real name.
								DateTime rollingDate = DateTime.Today.Add(new TimeSpan(-i, 0, 0, 0));
								rollingVirtualPath = string.Format(dateFormat, virtualPath, rollingDate);
								rollingFilename = string.Format(dateFormat, filename, rollingDate);
							}
							else
							{
								// Size rolling uses numeric suffixes. For example, with three
								// backups, "log/a.log" also maps "log/a.log.1" to "log/a.log.3"
								// onto the disk files with the same suffixes.
								rollingVirtualPath = virtualPath + "." + i.ToString();
								rollingFilename = filename + "." + i.ToString();
							}
							logFiles[rollingVirtualPath] = new LogFile(rollingFilename);
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects exactly three elements: config, a table name, and a key file name. It returns
		/// null for any other shape or a key that isn't found.
		/// </summary>
		private DataRow FindDataRow(ISession session, List<string> ss)
		{
			ConfigDataSet dataset = ((Session)session).Site.Server.GetConfigDBDataSet();

			// "/config" + "/" + "xxAAxx" + "/" + "AA-11111111.xml"
			if (ss.Count == 3 && ss[0] == AdminAdapter.CONFIG_DIRECTORY)
			{
				// check if /config/xxAAxx exists
				if (dataset.Tables.Contains(ss[1]))
				{
					string dataTableName = ss[1];
					if (dataset.Tables.Contains(dataTableName))
					{
						//: /config/xxAAxx/AA-1111111.xml 
						DataTable table = dataset.Tables[dataTableName];
						// The name without ".xml" is split into parts by CommaSeparatedList, with
						// "-" as the separator. This reverses the joining done in GetFileInfos.
						string[] parts = CommaSeparatedList.FromString(ss[2].Replace(".xml", ""), "-");
						// The number of parts must equal the number of primary-key columns. For
						// example, "X-Y.xml" matches only a table with a two-column key.
						if (parts.Length != table.PrimaryKey.Length)
							return null;

						object[] pk = new object[parts.Length];
						for (int i = 0; i < pk.Length; i++)
						{
							// GUID key columns are parsed from the dash-free hex form used in
							// listings. All other columns are matched as strings.
							if (table.PrimaryKey[i].DataType == typeof(Guid))
								pk[i] = new Guid(parts[i]);
							else
								pk[i] = parts[i];
						}
						// Rows.Find looks the row up by its full primary key, in key-column order.
						DataRow row = table.Rows.Find(pk);
						if (row != null)
						{
							return row;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Splits the path and passes the pieces to the list-based overload above.
		/// </summary>
		private DataRow FindDataRow(ISession session, string path)
		{
			List<string> ss = PathTools.GetPathElements(path);
			return FindDataRow(session, ss);
		}

		/// <summary>
		/// Reads the stream to its end one byte at a time and counts the bytes. The stream is used
		/// up afterwards, so callers use it only for sizing and dispose of it.
		/// </summary>
		private long streamLength(Stream stream)
		{
			long totalLength = 0;
			while (stream.ReadByte() >= 0)
				totalLength++;
			return totalLength;
		}

		/// <summary>
		/// Writes the document as UTF-8 with two-space indentation. It returns a fresh MemoryStream
		/// positioned at 0, because the buffer it wrote to is disposed when the using block ends.
		/// </summary>
		private Stream StreamFromXMLDocument(XmlDocument xmlDocument)
		{
			using (MemoryStream outStr = new MemoryStream())
			{
				using (XmlTextWriter tx = new XmlTextWriter(outStr, System.Text.Encoding.UTF8))
				{
					tx.Formatting = Formatting.Indented;
					tx.Indentation = 2;
					xmlDocument.WriteTo(tx);
					tx.Close();
					return new MemoryStream(outStr.ToArray());
				}
			}

		}

		/// <summary>
		/// Renders a row as an element named after its table, with one child element per column in
		/// column order. Null values leave the child empty.
		/// </summary>
		private XmlDocument GetConfig(DataRow configRow)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement rootElement = doc.CreateElement(configRow.Table.TableName);
			doc.AppendChild(rootElement);

			foreach (DataColumn dataColumn in configRow.Table.Columns)
			{
				XmlElement propertyElement = doc.CreateElement(dataColumn.ColumnName);
				rootElement.AppendChild(propertyElement);

				if (!configRow.IsNull(dataColumn))
				{
					object value = configRow[dataColumn];
					// Binary columns are shown only as the word "binary". Dates use a fixed
					// 24-hour year-month-day pattern, and everything else uses ToString.
					if (value is byte[])
						propertyElement.InnerText = "binary";
					else if (value is DateTime)
						propertyElement.InnerText = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
					else
						propertyElement.InnerText = value.ToString();
				}
			}

			return doc;
		}

		/// <summary>
		/// Retrieves the active user accounts as an xml document
		/// </summary>
		/// <param name="includeVirtualHome">true, includes the users' clear-text passwords where available</param>
		/// <returns></returns>
		private XmlDocument serverAsUserXML(ISession session, bool includeVirtualHome)
		{
			// Builds a Users root with one User element per account. Each one carries its
			// attributes, then optional password elements, then public keys grouped by algorithm,
			// then a SiteHome element for each site where the user has a virtual home.
			XmlDocument xml = new XmlDocument();
			XmlElement usersElement = xml.CreateElement("Users");
			xml.AppendChild(usersElement);

			EnterpriseDT.Net.FtpServer.Core.Server server = ((Session)session).Site.Server;

			foreach (OleDbUser user in server.UserManager.GetAllUsers())
			{
				XmlElement userElement = xml.CreateElement("User");
				userElement.SetAttribute("UserName", user.UserName);
				userElement.SetAttribute("Enabled", user.Enabled.ToString());
				// An expiry of DateTime.MaxValue means no expiry, so no attribute is written.
				if (user.ExpiryDate < DateTime.MaxValue)
					userElement.SetAttribute("ExpiryDate", user.ExpiryDate.ToString());

				userElement.SetAttribute("AuthenticationMethod", user.AuthenticationMethod);

				if (user.FullName != null) userElement.SetAttribute("FullName", user.FullName);
				userElement.SetAttribute("ID", user.UserID.ToString());

				// Password elements are written only for users that don't use a native MD5 hash.
				// The MD5 element needs a non-null hash, and the clear-text element needs the flag
				// set and a non-null result from GetPassword.
				if (user.IsUsingNativeMD5Hash() == false)
				{
					string md5hash = user.PasswordHash;
					if (md5hash != null)
					{
						XmlElement elementPassword = xml.CreateElement("Password");
						userElement.AppendChild(elementPassword);
						elementPassword.SetAttribute("Encoding", "MD5");
						elementPassword.InnerText = md5hash;
					}

					// When moving server context into user context, password may be sent in clear text. (Only for admins)
					string pass = user.GetPassword(session.Password);
					if (includeVirtualHome && pass != null)
					{
						XmlElement elementPassword = xml.CreateElement("Password");
						userElement.AppendChild(elementPassword);
						elementPassword.SetAttribute("Encoding", "None");
						elementPassword.InnerText = pass;
					}
				}

				// Each key type gets its own outer PublicKey element, holding one inner PublicKey
				// element per key with its Algorithm and base64 key body. A user with both RSA and
				// DSA keys therefore gets two outer elements.
				if (user.HasPublicKeyDSA())
				{
					XmlElement elementPublicKey = xml.CreateElement("PublicKey");
					userElement.AppendChild(elementPublicKey);
					foreach (EnterpriseDT.Net.Ssh.Tallelio.PKI.DSAPublicKey pubkey in user.SSHPublicKeyDSA)
					{
						XmlElement elementPubKey = xml.CreateElement("PublicKey");
						elementPublicKey.AppendChild(elementPubKey);
						elementPubKey.SetAttribute("Algorithm", "DSA");
						elementPubKey.InnerText = pubkey.FormatBase64EncodedPublicKeyBody();
					}
				}

				if (user.HasPublicKeyRSA())
				{
					XmlElement elementPublicKey = xml.CreateElement("PublicKey");
					userElement.AppendChild(elementPublicKey);
					foreach (EnterpriseDT.Net.Ssh.Tallelio.PKI.RSAPublicKey pubkey in user.SSHPublicKeyRSA)
					{
						XmlElement elementPubKey = xml.CreateElement("PublicKey");
						elementPublicKey.AppendChild(elementPubKey);
						elementPubKey.SetAttribute("Algorithm", "RSA");
						elementPubKey.InnerText = pubkey.FormatBase64EncodedPublicKeyBody();
					}
				}

				if (user.HasPublicKeyEd25519())
				{
					XmlElement elementPublicKey = xml.CreateElement("PublicKey");
					userElement.AppendChild(elementPublicKey);
					foreach (EnterpriseDT.Net.Ssh.Tallelio.PKI.Ed25519PublicKey pubkey in user.SSHPublicKeyEd25519)
					{
						XmlElement elementPubKey = xml.CreateElement("PublicKey");
						elementPublicKey.AppendChild(elementPubKey);
						elementPubKey.SetAttribute("Algorithm", "Ed25519");
						elementPubKey.InnerText = pubkey.FormatBase64EncodedPublicKeyBody();
					}
				}

				if (user.HasPublicKeyECDSA())
				{
					XmlElement elementPublicKey = xml.CreateElement("PublicKey");
					userElement.AppendChild(elementPublicKey);
					foreach (EnterpriseDT.Net.Ssh.Tallelio.PKI.ECDSAPublicKey pubkey in user.SSHPublicKeyECDSA)
					{
						XmlElement elementPubKey = xml.CreateElement("PublicKey");
						elementPublicKey.AppendChild(elementPubKey);
						elementPubKey.SetAttribute("Algorithm", "ECDSA");
						elementPubKey.InnerText = pubkey.FormatBase64EncodedPublicKeyBody();
					}
				}

				// Every site on the server is checked. The SiteHome element records the node type,
				// the virtual path for this session and the home's configuration text.
				foreach (Site site in server.GetSites())
				{
					if (user.HasVirtualHome(site))
					{
						DBAuth.IConfig virtualHomeConfig = user.GetVirtualHome((Session)session, site);

						XmlElement elementVirtualPath = xml.CreateElement("SiteHome");
						userElement.AppendChild(elementVirtualPath);
						elementVirtualPath.SetAttribute("Site", site.Name);
						elementVirtualPath.SetAttribute("Type", virtualHomeConfig.NodeType.Name);
						elementVirtualPath.SetAttribute("VirtualPath", virtualHomeConfig.GetPath(session));
						elementVirtualPath.InnerText = virtualHomeConfig.Configuration;
					}
				}

				usersElement.AppendChild(userElement);
			}
			return xml;
		}

		/// <summary>
		/// Maps logger names to category names such as Admin, Core, FTP or SSH. Because the
		/// dictionary indexer overwrites, a name assigned twice keeps the later category.
		/// </summary>
		private void InitLoggerSet()
		{
			loggerSet["AdminAdapter"] = "Admin";
			loggerSet["EventQueueAppender"] = "Admin";
			loggerSet["AdminCustomCommands"] = "Admin";
			loggerSet["FolderAdmin"] = "Admin";
			loggerSet["LogChannel"] = "Admin";
			loggerSet["RemoteAccess"] = "Admin";
			loggerSet["ServerLink"] = "Admin";
			loggerSet["SourceCodeManager"] = "Admin";
			loggerSet["UserAdmin"] = "Admin";
			loggerSet["ClusterManager"] = "Cluster";
			loggerSet["ClusterNode"] = "Cluster";
			loggerSet["ClusterNodeBuilder"] = "Cluster";
			loggerSet["ConfigMerge"] = "Cluster";
			loggerSet["DataSetMerger"] = "Cluster";
			loggerSet["ConfigDataSet"] = "Core";
			loggerSet["ConfigLog"] = "Core";
			loggerSet["ConfigBackup"] = "Core";
			loggerSet["ConfigStore"] = "Core";
			loggerSet["Configuration"] = "Core";
			loggerSet["SecureConfiguration"] = "Core";
			loggerSet["AWUAuthenticator"] = "Core";
			loggerSet["Authenticator"] = "Core";
			loggerSet["AutoBanner"] = "Core";
			loggerSet["BandwidthLimiter"] = "Core";
			loggerSet["EmailProcessor"] = "Core";
			loggerSet["Group"] = "Core";
			loggerSet["IPFilterNameResolver"] = "Core";
			loggerSet["KeyVerifier"] = "Core";
			loggerSet["ListenerManager"] = "Core";
			loggerSet["MemoryUsage"] = "Health";
			loggerSet["PlugInManager"] = "Core";
			loggerSet["RemoteMethodInvoker"] = "Core";
			loggerSet["processUser"] = "Core";
			loggerSet["ProtocolListener"] = "Core";
			loggerSet["MetronomeThread"] = "Core";
			loggerSet["Server"] = "Core";
			loggerSet["UserSession"] = "Core";
			loggerSet["Site"] = "Core";
			loggerSet["SiteCommandProcessor"] = "Core";
			loggerSet["SocketListener"] = "Core";
			loggerSet["ThreadRunner"] = "Core";
			loggerSet["TimedEventThread"] = "Core";
			loggerSet["ImpersonationContext"] = "Core";
			loggerSet["User"] = "Core";
			loggerSet["UserConfig"] = "Core";
			loggerSet["UserProfile"] = "Core";
			loggerSet["UserCustomCommands"] = "Core";
			loggerSet["UserManager"] = "Core";
			loggerSet["DBAuth"] = "Core";
			loggerSet["DirectorySizeCalculator"] = "Core";
			loggerSet["WindowsSizeWatcher"] = "Core";
			loggerSet["VirtualFileSystem"] = "Core";
			loggerSet["FileSystemNode"] = "Core";
			loggerSet["RootFileSystemNode"] = "Core";
			loggerSet["ServerFolderBrowser"] = "Core";
			loggerSet["VirtualPath"] = "Core";
			loggerSet["FolderAdapter"] = "Core";
			loggerSet["SpecialFolder"] = "Core";
			loggerSet["WindowsAdapter"] = "Core";
			loggerSet["VersionDetails"] = "Core";
			loggerSet["WindowsImpersonation"] = "Core";
			loggerSet["WindowsUserTools"] = "Core";
			// The key here is the value of AUDIT_DIRECTORY, "Audit". FilterLoggingEvent also drops
			// events from that logger before they reach the live stream.
			loggerSet[AUDIT_DIRECTORY] = "Event";
			loggerSet["EmailTrigger"] = "Event";
			loggerSet["ProcessTrigger"] = "Event";
			loggerSet["TriggerManager"] = "Event";
			loggerSet["ShareAPI"] = "FileSharing";
			loggerSet["ShareIndex"] = "FileSharing";
			loggerSet["ShareInfo"] = "FileSharing";
			loggerSet["ShareFolderAdapter"] = "FileSharing";
			loggerSet["ShareWebApp"] = "FileSharing";
			loggerSet["BandwidthThrottler"] = "FTP";
			loggerSet["UnixFileParser2"] = "FTP";
			loggerSet["ExEventAggregator"] = "FTP";
			loggerSet["ExFTPActiveDataSocket"] = "FTP";
			loggerSet["ExFTPClient"] = "FTP";
			loggerSet["ExFTPConnection"] = "FTP";
			loggerSet["ExFTPControlSocket"] = "FTP";
			loggerSet["ExFTPPassiveDataSocket"] = "FTP";
			loggerSet["FTPActiveDataSocket"] = "FTP";
			loggerSet["FTPClient"] = "FTP";
			loggerSet["FTPConnection"] = "FTP";
			loggerSet["FTPControlSocket"] = "FTP";
			loggerSet["FTPDataSocket"] = "FTP";
			loggerSet["FTPFileFactory"] = "FTP";
			loggerSet["FTPFileSystemWatcher"] = "FTP";
			loggerSet["FTPServerWatcher"] = "FTP";
			loggerSet["FTPShell"] = "FTP";
			loggerSet["FTPSynchronizer"] = "FTP";
			loggerSet["TransferCounter"] = "FTP";
			loggerSet["FTPConnectionPool"] = "FTP";
			loggerSet["FTPTask"] = "FTP";
			loggerSet["FTPTaskProcessor"] = "FTP";
			loggerSet["OS400FileParser"] = "FTP";
			loggerSet["ClientRecursiveOperations"] = "FTP";
			loggerSet["ConnRecursiveOperations"] = "FTP";
			loggerSet["RecursiveOperations"] = "FTP";
			loggerSet["ScriptEngine"] = "FTP";
			loggerSet["SecureFTPConnection"] = "FTP";
			loggerSet["TandemFileParser"] = "FTP";
			loggerSet["UnixFileParser"] = "FTP";
			loggerSet["VMSFileParser"] = "FTP";
			loggerSet["WindowsFileParser"] = "FTP";
			loggerSet["SSLFTPActiveDataSocket"] = "FTP";
			loggerSet["SSLFTPCertificate"] = "FTP";
			loggerSet["SSLFTPClient"] = "FTP";
			loggerSet["SSLFTPControlSocket"] = "FTP";
			loggerSet["SSLFTPPassiveDataSocket"] = "FTP";
			loggerSet["SSLFTPSocket"] = "FTP";
			loggerSet["AuthCommand"] = "FTP";
			loggerSet["CdUpCommand"] = "FTP";
			loggerSet["ClearControlChannelCommand"] = "FTP";
			loggerSet["CwdCommand"] = "FTP";
			loggerSet["DeleteCommand"] = "FTP";
			loggerSet["FTPCommand"] = "FTP";
			loggerSet["FTPCommandProcessor"] = "FTP";
			loggerSet["FTPConfiguration"] = "FTP";
			// FTPConnection was already mapped above, so this repeats the same FTP category.
			loggerSet["FTPConnection"] = "FTP";
			loggerSet["FTPSession"] = "FTP";
			loggerSet["LangCommand"] = "FTP";
			loggerSet["ListCommand"] = "FTP";
			loggerSet["MTDMCommand"] = "FTP";
			loggerSet["MFMTCommand"] = "FTP";
			loggerSet["MkdCommand"] = "FTP";
			loggerSet["ModifyTimestamp"] = "FTP";
			loggerSet["OptsCommand"] = "FTP";
			loggerSet["PassCommand"] = "FTP";
			loggerSet["PassiveCommand"] = "FTP";
			loggerSet["PassiveListener"] = "FTP";
			loggerSet["PBSZCommand"] = "FTP";
			loggerSet["PortCommand"] = "FTP";
			loggerSet["PROTCommand"] = "FTP";
			loggerSet["QuitCommand"] = "FTP";
			loggerSet["RemoveDirCommand"] = "FTP";
			loggerSet["RenameCommand"] = "FTP";
			loggerSet["RestartCommand"] = "FTP";
			loggerSet["RetrieveCommand"] = "FTP";
			loggerSet["SiteCommand"] = "FTP";
			loggerSet["SizeCommand"] = "FTP";
			loggerSet["StoreCommand"] = "FTP";
			loggerSet["TransferCommand"] = "FTP";
			loggerSet["UserCommand"] = "FTP";
			loggerSet["XcrcCommand"] = "FTP";
			loggerSet["FileTransferBuffer"] = "Gateway";
			loggerSet["GatewayAuthenticator"] = "Gateway";
			loggerSet["GatewayConnection"] = "Gateway";
			loggerSet["GatewayFileSystemAdapter"] = "Gateway";
			loggerSet["GDataClient"] = "Google";
			loggerSet["HTTPClient"] = "HTTP";
			loggerSet["HttpRequest"] = "HTTP";
			loggerSet["HttpHeader"] = "HTTP";
			loggerSet["HttpProxyConnector"] = "HTTP";
			loggerSet["CustomCommandWebApp"] = "HTTP";
			loggerSet["FileModule"] = "HTTP";
			loggerSet["FilePutModule"] = "HTTP";
			loggerSet["HttpClientContext"] = "HTTP";
			loggerSet["HTTPConfiguration"] = "HTTP";
			loggerSet["HTTPConnection"] = "HTTP";
			loggerSet["HttpRequestContext"] = "HTTP";
			loggerSet["HttpRequest"] = "HTTP";
			loggerSet["HttpRequestParser"] = "HTTP";
			loggerSet["HttpResponse"] = "HTTP";
			loggerSet["MemorySessionStore"] = "HTTP";
			loggerSet["HTTPUserSession"] = "HTTP";
			loggerSet["LoginWebApp"] = "HTTP";
			loggerSet["MultipartDecoder"] = "HTTP";
			loggerSet["RedirectRule"] = "HTTP";
			loggerSet["RegexRedirectRule"] = "HTTP";
			loggerSet["WebAppExtension"] = "HTTP";
			loggerSet["FileServerWebApp"] = "HTTP";
			loggerSet["Connector"] = "HTTP";
			loggerSet["ElFinderWebApp"] = "HTTP";
			loggerSet["VirtualFileSystemDriver"] = "HTTP";
			loggerSet["JsonDB"] = "JSS";
			loggerSet["IndexDb"] = "JSS";
			loggerSet["Indexer"] = "JSS";
			loggerSet["JavascriptProcessor"] = "JSS";
			loggerSet["JSS"] = "JSS";
			loggerSet["SQLTransactionSync"] = "JSS";
			loggerSet["WorkerUtilsDatabase"] = "JSS";
			loggerSet["AuthenticatorScript"] = "JSS";
			loggerSet["CustomCommandScript"] = "JSS";
			loggerSet["ExtensionScriptHelper"] = "JSS";
			loggerSet["FileSystemScript"] = "JSS";
			loggerSet["TriggerScript"] = "JSS";
			loggerSet["SAML"] = "SAML";
			loggerSet["SamlAuthenticationAction"] = "SAML";
			loggerSet["SamlWebApp"] = "SAML";
			loggerSet["BaseSocket"] = "Sockets";
			loggerSet["HostNameResolver"] = "Sockets";
			loggerSet["ProxyConnector"] = "Sockets";
			loggerSet["Socks4Helper"] = "Sockets";
			loggerSet["Socks5Helper"] = "Sockets";
			loggerSet["Socks5UserNamePasswordAuthMethod"] = "Sockets";
			loggerSet["SocksConnector"] = "Sockets";
			loggerSet["AbstractSFTPChannelReceiver"] = "SSH";
			loggerSet["AuthMethods"] = "SSH";
			loggerSet["PasswordAuthentication"] = "SSH";
			loggerSet["PublicKeyAuthentication"] = "SSH";
			loggerSet["ExecChannel"] = "SSH";
			loggerSet["ExecChannelReceiver"] = "SSH";
			loggerSet["KnownHostsManager"] = "SSH";
			loggerSet["Moduli"] = "SSH";
			loggerSet["OpenSSHPrivateKeyFormat"] = "SSH";
			loggerSet["PrivateKeyFactory"] = "SSH";
			loggerSet["PublicKeyFactory"] = "SSH";
			loggerSet["PuTTYPrivateKeyFormat"] = "SSH";
			loggerSet["SCPChannel"] = "SSH";
			loggerSet["SCPChannelReceiver"] = "SSH";
			loggerSet["SCPServer"] = "SSH";
			loggerSet["SECSHPublicKeyFormat"] = "SSH";
			loggerSet["ServerKeyExchanger"] = "SSH";
			loggerSet["SFTPChannelReceiver"] = "SSH";
			loggerSet["SFTPConfiguration"] = "SSH";
			loggerSet["SFTPConnection"] = "SSH";
			loggerSet["SFTPFile"] = "SSH";
			loggerSet["SFTPFileAttributes"] = "SSH";
			loggerSet["SFTPFileStreamReader"] = "SSH";
			loggerSet["SFTPFileStreamWriter"] = "SSH";
			loggerSet["SFTPMessage"] = "SSH";
			loggerSet["SFTPMessageFactory"] = "SSH";
			loggerSet["SFTPMessageProcessor"] = "SSH";
			loggerSet["SFTPMessageStore"] = "SSH";
			loggerSet["SFTPServerMessageFactory"] = "SSH";
			loggerSet["SFTPSession"] = "SSH";
			loggerSet["SFTPSubsystem"] = "SSH";
			loggerSet["AttributesCache"] = "SSH";
			loggerSet["FileDetails"] = "SSH";
			loggerSet["SFTPSubsystemServer"] = "SSH";
			loggerSet["SSHAuthService"] = "SSH";
			loggerSet["SSHDotComPrivateKeyFormat"] = "SSH";
			loggerSet["SSHFTPClient"] = "SSH";
			loggerSet["SSHSCPClient"] = "SSH";
			loggerSet["SSHServerChannel"] = "SSH";
			loggerSet["TCPIPForward"] = "SSH";
			loggerSet["CdCommand"] = "SSH";
			loggerSet["CpCommand"] = "SSH";
			loggerSet["ExecCommand"] = "SSH";
			loggerSet["HelpCommand"] = "SSH";
			loggerSet["LsCommand"] = "SSH";
			loggerSet["MkdirCommand"] = "SSH";
			loggerSet["MvCommand"] = "SSH";
			loggerSet["PwdCommand"] = "SSH";
			// QuitCommand was mapped to FTP earlier. This later assignment leaves it as SSH.
			loggerSet["QuitCommand"] = "SSH";
			loggerSet["QuotaCommand"] = "SSH";
			loggerSet["RmCommand"] = "SSH";
			// SiteCommand also ends up as SSH, replacing its earlier FTP mapping.
			loggerSet["SiteCommand"] = "SSH";
			loggerSet["UnixShell"] = "SSH";
			loggerSet["WinSCPShell"] = "SSH";
			loggerSet["CompressionFactory"] = "SSH";
			loggerSet["SSHChannel"] = "SSH";
			loggerSet["SSHConnection"] = "SSH";
			loggerSet["AbstractKeyExchanger"] = "SSH";
			loggerSet["ClientKeyExchanger"] = "SSH";
			loggerSet["RSAKeyPair"] = "SSH";
			loggerSet["PlainSocket"] = "SSH";
			loggerSet["ProtocolNegotiationHandler"] = "SSH";
			loggerSet["ChannelDataWindow"] = "SSH";
			loggerSet["SSH2Channel"] = "SSH";
			loggerSet["SSH2Connection"] = "SSH";
			loggerSet["SSH2PacketBuilder"] = "SSH";
			loggerSet["SSHConnectionReceiver"] = "SSH";
			loggerSet["SSHUtil"] = "SSH";
			loggerSet["AsyncResult"] = "SSL";
			loggerSet["Certificate"] = "SSL";
			loggerSet["CertificateStore"] = "SSL";
			loggerSet["ClientHandshakeLayer"] = "SSL";
			loggerSet["CompatibilityLayer"] = "SSL";
			loggerSet["X509DistinguishedName"] = "SSL";
			loggerSet["HandshakeLayer"] = "SSL";
			loggerSet["SecureNetworkStream"] = "SSL";
			loggerSet["SecureSocket"] = "SSL";
			loggerSet["ServerHandshakeLayer"] = "SSL";
			loggerSet["SocketController"] = "SSL";
			loggerSet["TransferBuffer"] = "SSL";
			loggerSet["ActivationKeyReader"] = "Utility";
			loggerSet["AsyncRunner"] = "Utility";
			loggerSet["Sequence"] = "Utility";
			loggerSet["CertificateRequestGenerator"] = "Utility";
			loggerSet["FilenameFilterData"] = "Utility";
			loggerSet["DirectoryTools"] = "Utility";
			loggerSet["LicenseProperties"] = "Utility";
			loggerSet["LocalAddress"] = "Utility";
			loggerSet["Lock"] = "Utility";
			loggerSet["PathUtil"] = "Utility";
			// TransferBuffer was mapped to SSL above. This later assignment leaves it as Utility.
			loggerSet["TransferBuffer"] = "Utility";
			loggerSet["ZStream"] = "Utility";

		}
	}
}
