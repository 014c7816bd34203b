/*
 * Records server trigger events into a SQLite database kept in the audit directory, and can
 * backfill it from the tab-separated Audit.log files found there. While recording is enabled,
 * OnTriggerEvent turns each event into an EventDatum and adds it to a capped in-memory queue. A
 * background writer thread, started on demand under a semaphore, first loads the database: it
 * creates it from create.sql, applies chained upgrade scripts and optionally imports audit logs.
 * The writer then inserts queued items one at a time. Import status and error text are persisted
 * in the Status table, so a completed import is not repeated on later loads. Writer and import
 * access go through one shared connection that closes itself three seconds after its last command
 * or transaction is released.
 */
namespace EnterpriseDT.Net.FtpServer.Trigger;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Admin;
using Config;
using Core;
using Devart.Data.SQLite;
using EnterpriseDT.Util.Debug;
using Timer = System.Timers.Timer;

/// <summary>
/// Records events to a database
/// </summary>
public class EventRecorder : Trigger {
    private static readonly Logger Logger = Logger.GetLogger(nameof(EventRecorder));

    private ConfigStore _configStore = null!;
    private readonly SQLiteConnectionPool _sqliteConnectionPool;
    /// <summary>
    /// Hand-off between OnTriggerEvent, which adds, and the writer thread, which blocks taking;
    /// items come out in arrival order because it wraps a ConcurrentQueue.
    /// </summary>
    private readonly BlockingCollection<EventDatum> _eventDataQueue;
    /// <summary>
    /// Current writer thread; replaced with a new one whenever EnsureRecordingThreadRunning finds
    /// it missing or finished.
    /// </summary>
    private Thread? _recordEventsThread;
    /// <summary>
    /// Shared by all instances and used only to number thread names, giving EventRecorder#0,
    /// EventRecorder#1 and so on.
    /// </summary>
    private static int _nextThreadID;
    /// <summary>
    /// Binary semaphore that keeps thread start and Dispose's cancel-and-join from interleaving.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;
    private readonly string _auditDirectory;
    private readonly string _databasePath;
    private string _scriptDirectory;
    /// <summary>
    /// Replaced each time a writer thread is started, so Dispose cancels the token of the most
    /// recently started thread.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// From configuration; when false, LoadDatabase never imports audit logs and a newly created
    /// database records Disabled as its import status.
    /// </summary>
    private bool _auditImport;
    private bool _enabled;
    /// <summary>
    /// Starts as Pending, the enum's zero value, until LoadDatabase reads a stored status or the
    /// import sets one.
    /// </summary>
    private ImportStatus _importStatus;
    private string? _importError;
    /// <summary>
    /// Number of audit files recorded in the AuditFile table; seeded from the database when an
    /// import starts and raised after each committed file.
    /// </summary>
    private int _auditFileCount;

    
    /// <summary>
    /// Default constructor
    /// </summary>
    public EventRecorder() {
        _eventDataQueue = new BlockingCollection<EventDatum>(new ConcurrentQueue<EventDatum>());
        _semaphore = new SemaphoreSlim(1, 1);
        _auditDirectory = AuditTrigger.GetAuditDirectory();
        
        // The database lives beside the audit logs; CreateDatabaseFile and the deletion helpers
        // all work on this same path.
        _databasePath = Path.Combine(_auditDirectory, "events.db");
        // create.sql and the upgrade_*.sql scripts are read from this folder.
        _scriptDirectory = Path.Combine(PathManager.GetPath(AppDir.SQL), "events");
        // Driver pooling is turned off; the SQLiteConnectionPool below holds its own single
        // connection instead.
        _sqliteConnectionPool = new SQLiteConnectionPool("Data Source=" + _databasePath + ";Pooling=False");
        _cancellationTokenSource = new CancellationTokenSource();
    }
       
        
    /// <summary>
    /// Initialize this object with configuration information
    /// </summary>
    /// <param name="info"></param>
    public override void Initialize(IPlugInInfo info) {
        base.Initialize(info);
        Core.Server server = (Core.Server)info.ObjectProvider.GetObject("server");
        _configStore = server.ConfigStore;
        Globals cfg = server.Globals;
        // While this is false, OnTriggerEvent returns at once.
        Enabled = cfg.EventRecordingEnabled;
        _auditImport = cfg.EventImportAuditing;
        // The writer is started right away, so database creation, upgrades and any import run
        // before the first event arrives.
        if (Enabled) {
            EnsureRecordingThreadRunning();
        } else {
            // Disabling stops any running writer and releases the connection and queue;
            // AuditFileCount is reset because nothing is being recorded.
            Dispose();
            AuditFileCount = 0;
        }
    }

    
    /// <summary>
    /// Dispose of this object and free resources
    /// </summary>
    public override void Dispose() {
        base.Dispose();
        if (_cancellationTokenSource != null) {
            try {
                // Holding the semaphore means EnsureRecordingThreadRunning cannot start a fresh
                // thread between the cancel and the join.
                _semaphore.Wait();
                _cancellationTokenSource.Cancel();
                // Waits for the writer to notice the cancellation; the writer checks the token
                // between inserts and while it waits on the queue.
                _recordEventsThread?.Join();
            } catch (AggregateException e) {
                if (e.InnerException is TaskCanceledException) {
                    Logger.Debug("Event recorder thread cancelled successfully.");
                } else {
                    Logger.Error("Error while disposing of EventRecorder", e);
                }
            } finally {
                _semaphore.Release();
            }
        }

        // Runs whether or not a writer existed, and only after any writer has been joined, so the
        // shared connection is closed after its last use.
        _sqliteConnectionPool.Dispose();
        _eventDataQueue.Dispose();
    }


    public bool Enabled {
        get => _enabled;
        private set => _enabled = value;
    }

    /// <summary>
    /// Mirrors the Import row of the Status table after LoadDatabase or SetImportStatus.
    /// </summary>
    public ImportStatus AuditImportStatus {
        get => _importStatus;
        private set => _importStatus = value;
    }
    /// <summary>
    /// Holds the innermost exception message of a failed import, or the empty string that is set
    /// alongside any other status.
    /// </summary>
    public string? AuditImportError {
        get => _importError;
        private set => _importError = value;
    }

    public int AuditFileCount {
        get => _auditFileCount;
        private set => _auditFileCount = value;
    }

    
    /// <summary>
    /// Callback invoked by server when a trigger event occurs.
    /// </summary>
    /// <param name="eventInfo">Information about what happened.</param>
    public override void OnTriggerEvent(TriggerEvent eventInfo) {
        if (!Enabled) {
            return;
        }
      
        ISession session = eventInfo.Session;
        string? siteName = null;
        ServerUser? user = null;
        string? protocol = null;
        // Site, user and protocol are only available from the concrete Session type; other
        // sessions leave them null.
        if (session is Session s3) {
            siteName = s3.Site?.Name;
            user = s3.User;
            protocol = s3.GetCurrentData()?.Protocol.Name;
        }

        // CreatedTime is the local time at which the event is recorded. Success is true exactly
        // when the event carries no exception.
        EventDatum eventDatum = new EventDatum {
            CreatedTime = DateTime.Now,
            SiteName = siteName,
            RemoteAddress = session?.RemoteEndPoint?.Address.ToString(),
            UserID = user?.UserID,
            UserName = user?.UserName,
            EventType = eventInfo.EventType,
            Success = eventInfo.Exception == null,
            Path = eventInfo.Path,
            OldPath = eventInfo.OldPath,
            BytesTransferred = eventInfo.BytesTransferred,
            Protocol = protocol,
        };
        
        // Caps the backlog near 1000 items. When the queue is full, the oldest entry is removed
        // and logged so the new event still fits, keeping memory bounded while the writer is
        // behind or the database is unavailable.
        if (_eventDataQueue.Count >= 1000) {
            _eventDataQueue.TryTake(out var deqeuedDatum);
            Logger.Warn($"The event data queue is full. Dumping oldest eventDatum: {deqeuedDatum}");
        }
        _eventDataQueue.Add(eventDatum);
        // Called for every event, so a writer that ended, for example after a failed database
        // load, is restarted by the next event.
        EnsureRecordingThreadRunning();
    }

    /// <summary>
    /// Starts a new below-normal-priority writer thread, with a fresh cancellation source, when
    /// none exists or the previous one has finished.
    /// </summary>
    private void EnsureRecordingThreadRunning() {
        _semaphore.Wait();
        try {
            // A dead thread counts as absent, so this check both starts the first writer and
            // replaces one that exited.
            if (_recordEventsThread == null || !_recordEventsThread.IsAlive) {
                _cancellationTokenSource = new CancellationTokenSource();

                var me = this;
                // Thread runs the async method and discards the returned Task. The method waits
                // synchronously, so the thread stays alive for as long as writing is in
                // progress, and IsAlive reflects whether a writer is running.
                me._recordEventsThread = new Thread(() => RecordEventsThread(_cancellationTokenSource.Token)) {
                    Priority = ThreadPriority.BelowNormal,
                    Name = $"{nameof(EventRecorder)}#{_nextThreadID++}",
                };
                _recordEventsThread.Start();
            }
        } finally {
            _semaphore.Release();
        }
    }

    
    /// <summary>
    /// Writes EventData objects in the queue to the database as they appear.
    /// </summary>
    /// <param name="cancellationToken"></param>
    private async Task RecordEventsThread(CancellationToken cancellationToken) {
        try {
            // Database setup, including any audit import, runs on this thread before the first
            // queued event is written; events keep queuing meanwhile.
            LoadDatabase(cancellationToken);
        } catch (Exception e) {
            Logger.Error("Failed to create events database", e);
            // The thread ends here. The queue keeps filling up to its cap until a later event
            // starts a new writer, which retries the load.
            return;
        }

        while (!cancellationToken.IsCancellationRequested) {
            // Waits with no timeout for the next item. A cancellation during the wait makes
            // TryTake throw OperationCanceledException, which ends this method.
            if (!_eventDataQueue.TryTake(out var eventDatum, -1, cancellationToken)) {
                continue;
            }

            // An event is retried only while the database file is missing and being recreated; any
            // other write failure drops the event after logging it.
            bool retryFlag = true;
            while (retryFlag && !cancellationToken.IsCancellationRequested) {
                try {
                    InsertEventDatum(eventDatum);
                    retryFlag = false;
                } catch (Exception e) {
                    // A missing file means the database was removed while recording; it is
                    // rebuilt, and then the same event is tried again.
                    if (!File.Exists(_databasePath)) {
                        Logger.Info("Recreating events database");
                        // Retries the rebuild once a second until it succeeds or cancellation is
                        // requested; the wait wakes early on cancellation.
                        do {
                            try {
                                LoadDatabase(cancellationToken);
                                break;
                            } catch (Exception e2) {
                                Logger.Warn("Failed to create events database, will retry in 1 second", e2);
                                cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(1));
                            }
                        } while (!cancellationToken.IsCancellationRequested);
                    } else {
                        Logger.Error($"Failed to write events data, {eventDatum} to database", e);
                        // The file exists, so the failure is not caused by a missing database;
                        // giving up here keeps one bad row from blocking the queue.
                        retryFlag = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes one row. Imported rows pass a transaction and their AuditFile id; live events use a
    /// pooled command and leave AuditFileID null.
    /// </summary>
    private void InsertEventDatum(EventDatum eventDatum, int? auditFileID = null, SQLiteTransaction? trans = default) {
        using SQLiteCommand cmd = trans?.GetCommand() ?? _sqliteConnectionPool.Acquire();

        cmd.CommandText = @"
            INSERT INTO EventDatum (
                CreatedTime, SiteName, RemoteAddress, UserID, UserName, EventType,
                Success, Path, OldPath, BytesTransferred, Protocol, AuditFileID
            ) VALUES (
                @CreatedTime, @SiteName, @RemoteAddress, @UserID, @UserName, @EventType,
                @Success, @Path, @OldPath, @BytesTransferred, @Protocol, @AuditFileID
            );";
        // EventType is stored as the enum name and Success as 1 or 0; UserID is bound as text
        // because it is a Guid.
        cmd.Parameters.AddWithValue("EventType", eventDatum.EventType.ToString());
        cmd.Parameters.AddWithValue("SiteName", eventDatum.SiteName);
        cmd.Parameters.AddWithValue("RemoteAddress", eventDatum.RemoteAddress);
        cmd.Parameters.AddWithValue("UserID", eventDatum.UserID?.ToString());
        cmd.Parameters.AddWithValue("UserName", eventDatum.UserName);
        cmd.Parameters.AddWithValue("Success", eventDatum.Success == true ? 1 : 0);
        cmd.Parameters.AddWithValue("Path", eventDatum.Path);
        cmd.Parameters.AddWithValue("OldPath", eventDatum.OldPath);
        cmd.Parameters.AddWithValue("BytesTransferred", eventDatum.BytesTransferred);
        cmd.Parameters.AddWithValue("Protocol", eventDatum.Protocol);
        cmd.Parameters.AddWithValue("CreatedTime", eventDatum.CreatedTime);
        // A missing id is bound as null, so live events have no audit file.
        cmd.Parameters.AddWithValue("AuditFileID", auditFileID.HasValue ? auditFileID.Value : null);

        cmd.ExecuteNonQuery();
    }


    private int GetAuditFileCount(SQLiteTransaction trans) {
        using var cmd = trans.GetCommand();
        cmd.CommandText = @"SELECT COUNT(*) FROM AuditFile";
        // COUNT(*) comes back as a 64-bit integer, hence the unbox to long before narrowing to
        // int.
        return (int)(long)cmd.ExecuteScalar();
    }
    
    private bool IsFileImported(string filePath, SQLiteTransaction trans) {
        using var cmd = trans.GetCommand();
        // A file counts as imported once an AuditFile row with its exact path exists, even if that
        // file produced no events.
        cmd.CommandText = "SELECT COUNT(*) FROM AuditFile WHERE FilePath=@FilePath;";
        cmd.Parameters.AddWithValue("FilePath", filePath);

        return (long)cmd.ExecuteScalar() > 0;
    }

    private int InsertAuditFile(string filePath, SQLiteTransaction trans) {
        using var cmd = trans.GetCommand();
        cmd.CommandText = @"
            INSERT INTO AuditFile (
                FilePath, CreatedTime, ModifiedTime
            ) VALUES (
                @FilePath, datetime('now'), datetime('now')
            );";
        cmd.Parameters.AddWithValue("FilePath", filePath);
        cmd.ExecuteNonQuery();

        // Reads the id on the same command, and so on the same connection, that did the insert,
        // which last_insert_rowid requires.
        cmd.CommandText = @"SELECT last_insert_rowid()";
        return Convert.ToInt32(cmd.ExecuteScalar());
    }
    
    /// <summary>
    /// Stores the event count and the earliest and latest timestamps; fromTime and toTime are null
    /// for a file with no accepted events.
    /// </summary>
    private void UpdateAuditFileEntry(int auditFileID, int eventCount, DateTime? fromTime, DateTime? toTime,
                                      SQLiteTransaction trans) {
        using var cmd = trans.GetCommand();
        cmd.CommandText = @"
            UPDATE AuditFile 
            SET EventCount=@EventCount, FromTime=@FromTime, ToTime=@ToTime, ModifiedTime=datetime('now') 
            WHERE AuditFileID=@AuditFileID;";
        
        cmd.Parameters.AddWithValue("AuditFileID", auditFileID);
        cmd.Parameters.AddWithValue("EventCount", eventCount);
        cmd.Parameters.AddWithValue("FromTime", fromTime);
        cmd.Parameters.AddWithValue("ToTime", toTime);
        cmd.ExecuteNonQuery();
    }
    
      
    /// <summary>
    /// Updates the in-memory status and persists it. The default empty error overwrites any stored
    /// error text, while an explicit null leaves the stored ImportError row untouched.
    /// </summary>
    private void SetImportStatus(ImportStatus status, string? error = "") {
        AuditImportStatus = status;
        AuditImportError = error;
        PutDatabaseStatus("Import", status.ToString());
        if (error != null) {
            PutDatabaseStatus("ImportError", error);
        }
    }

    private ImportStatus? GetImportStatus() {
        var status = GetDatabaseStatus("Import");
        if (status == null) {
            return null;
        }
        // Parses the stored enum name; a stored value that names no member makes Enum.Parse throw.
        return (ImportStatus)Enum.Parse(typeof(ImportStatus), status);
    }
    
    private string? GetImportError() {
        return GetDatabaseStatus("ImportError");
    } 
    
    private string? GetDatabaseStatus(string variable) {
        using var cmd = _sqliteConnectionPool.Acquire();
        cmd.CommandText = "SELECT Value FROM Status WHERE Variable = @Variable";
        cmd.Parameters.AddWithValue("@Variable", variable);
        var result = cmd.ExecuteScalar();
        // Returns null only when no Status row matches; a row whose Value is NULL comes back as
        // DBNull, whose ToString gives the empty string.
        return result?.ToString();
    }

    private void PutDatabaseStatus(string variable, string? value) {
        using var cmd = _sqliteConnectionPool.Acquire();
        // Chooses insert or update by reading the row first. That read acquires a second pooled
        // command while this one is still held.
        cmd.CommandText = GetDatabaseStatus(variable) == null
                ? "INSERT INTO Status (Variable, Value) VALUES (@Variable, @Value)"
                : "UPDATE Status SET Value = @Value WHERE Variable = @Variable";
        cmd.Parameters.AddWithValue("@Variable", variable);
        cmd.Parameters.AddWithValue("@Value", value);
        cmd.ExecuteNonQuery();
    }


    private void LoadDatabase(CancellationToken cancellationToken) {
        // Creation also writes the initial import status, so a fresh database starts as Preparing
        // or Disabled.
        if (!File.Exists(_databasePath)) {
            CreateDatabaseFile();
        }

        // Runs on every load, so an existing file is brought up to the newest schema that the
        // script folder can reach.
        UpgradeDatabaseIfNeeded();

        var importStatus = GetImportStatus();
        if (importStatus != null) {
            // A null status keeps the in-memory value.
            AuditImportStatus = (ImportStatus)importStatus;
        }
        AuditImportError = GetImportError();
        
        // The import repeats on every load until it has completed once, so a Failed or interrupted
        // import is tried again.
        if (_auditImport && AuditImportStatus != ImportStatus.Complete) {
            ImportAuditLogsIfNeeded(cancellationToken);
        }
    }



    /// <returns>False if the import was cancelled, otherwise true</returns>
    private bool ImportAuditLogsIfNeeded(CancellationToken cancellationToken) {
        try {
            Logger.Debug("Importing audit logs into events database");
            int totalEvents = 0;
            SQLiteTransaction? trans = null;
            bool completed = false;

            try {
                // Marks Processing and clears the stored error before any file is touched.
                SetImportStatus(ImportStatus.Processing);

                // Import old audit event data from the Audit.log for backward compatibility.
                // This may result in duplicate events.
                var protocolDict = new Dictionary<string, string>();
                // Keeps only Audit.log and Audit.log.yyyyMMdd; other names that match the wildcard
                // are dropped by the exact checks.
                var auditFilePaths = Directory.EnumerateFiles(_auditDirectory, "Audit.log*")
                                              .Where(path => {
                                                   string fileName = Path.GetFileName(path);
                                                   return fileName.Equals("Audit.log") ||
                                                          Regex.IsMatch(fileName, @"^Audit\.log\.\d{8}$");
                                               })
                                              .Select(path => new {
                                                   path,
                                                   logDate = Path.GetFileName(path).Equals("Audit.log")
                                                           ? DateTime.Now.Date
                                                           : DateTime.ParseExact(Path.GetFileName(path).Substring(10),
                                                                                 "yyyyMMdd", CultureInfo.InvariantCulture)
                                               })
                                              .OrderBy(file => file.logDate)
                                              .Select(file => file.path);

                // This first transaction reads the count of files already recorded and is then
                // reused for the first file.
                trans = _sqliteConnectionPool.GetTransaction();
                AuditFileCount = GetAuditFileCount(trans);

                foreach (var path in auditFilePaths) {
                    // When cancelled between files, the finally rolls back the open transaction
                    // and the stored status stays Processing.
                    if (cancellationToken.IsCancellationRequested) return false;

                    // trans may be null here after the commit of the previous file, so a fresh
                    // transaction is opened before the lookup.
                    trans ??= _sqliteConnectionPool.GetTransaction();
                    // A skipped file leaves the open transaction in place for the next file.
                    if (IsFileImported(path, trans)) {
                        Logger.Debug("{0} already imported", path);
                        continue;
                    }

                    // The AuditFile row is inserted first so every event row can reference its id;
                    // the file row and its events commit or roll back together.
                    int auditFileID = InsertAuditFile(path, trans);
                    int numLogEvents = 0;
                    Logger.Debug("Importing {0}", path);
                    
                    DateTime? fromTime = null;
                    DateTime? toTime = null;
                    
                    // Sorting by time buffers all of the file's accepted events in memory before
                    // the first insert.
                    foreach (var data in LogAuditReader.GetLogAuditEvents(path, protocolDict).OrderBy(datum => datum.CreatedTime)) {
                        if (cancellationToken.IsCancellationRequested) return false;

                        // Because of the sort, the first event sets fromTime and the last sets
                        // toTime; for events at 10:00, 10:05 and 10:09, the row gets 10:00 to
                        // 10:09.
                        if (fromTime == null || fromTime > data.CreatedTime) {
                            fromTime = data.CreatedTime;
                        }
                        if (toTime == null || toTime < data.CreatedTime) {
                            toTime = data.CreatedTime;
                        }
                        
                        try {
                            // Opens a transaction only if trans was cleared; normally the file's
                            // transaction is still open here.
                            trans ??= _sqliteConnectionPool.GetTransaction();
                            InsertEventDatum(data, auditFileID, trans);
                            numLogEvents++;
                            totalEvents++;
                            // Logs progress every 10,000 events counted across all files, at
                            // 10,000, then 20,000, and so on.
                            if (totalEvents > 0 && totalEvents % 10000 == 0) {
                                Logger.Info($"Imported {totalEvents:N0} audit events...");
                            }
                        } catch {
                            // Rolls back this file's AuditFile row and the events inserted so far,
                            // then clears trans so the finally does not roll back a second time.
                            trans!.Rollback();
                            trans = null;
                            throw;
                        }
                    }

                    trans ??= _sqliteConnectionPool.GetTransaction();
                    UpdateAuditFileEntry(auditFileID, numLogEvents, fromTime, toTime, trans);
                    // Each file is committed as a whole, together with its AuditFile row. After
                    // the commit trans is null, so the next use opens a new transaction.
                    trans.Commit();
                    trans = null;
                    // Counted only after the commit, so the count matches files whose rows are
                    // durable.
                    AuditFileCount++;
                    Logger.Debug("Imported {0}", path);
                }

                // Reached when every eligible file has been imported or skipped; the stored error
                // is cleared to the empty string.
                SetImportStatus(ImportStatus.Complete);
                completed = true;
            } catch (Exception e) {
                Logger.Error("Error while importing audit data. Aborting...");
                // Rethrown to the outer handler, which records the failure after the finally has
                // rolled back.
                throw;
            } finally {
                // Commits whatever is pending on success. On an exception or cancellation the
                // pending file is rolled back, so it is imported again on the next run.
                if (completed) {
                    // Commits a transaction that is still open only because there were no files or
                    // the last files were all skipped, so only lookups ran in it.
                    trans?.Commit();
                } else {
                    trans?.Rollback();
                }
                if (totalEvents > 0) {
                    Logger.Info($"Imported a total of {totalEvents} audit events into events database");
                }
            }
        } catch (Exception ex) {
            Logger.Error("Error while reading and inserting audit logging data into events database", ex);

            // Find the ultimate cause.
            while (ex.InnerException != null) {
                ex = ex.InnerException;
            }

            // The stored status becomes Failed with the innermost message. The method still
            // returns true, so a failure shows only through the status.
            SetImportStatus(ImportStatus.Failed, ex.Message);
        }

        return true;
    }
    
    
    /// <summary>
    /// Creates the events database file and its schema.
    /// </summary>
    private void CreateDatabaseFile() {
        try {
            // Creates an empty file first; the shared connection then opens that file to run the
            // schema script.
            SQLiteConnection.CreateFile(_databasePath);

            using var cmd = _sqliteConnectionPool.Acquire();
            // The whole of create.sql is sent as a single command text.
            cmd.CommandText = File.ReadAllText(Path.Combine(_scriptDirectory, "create.sql"));
            cmd.ExecuteNonQuery();
            
            // Relies on create.sql having created the Status table.
            SetImportStatus(_auditImport ? ImportStatus.Preparing : ImportStatus.Disabled);
        } catch (Exception e) {
            // A partly created file is removed, so the next load starts from scratch instead of
            // upgrading a broken schema.
            if (File.Exists(_databasePath)) {
                try {
                    // Closes the shared connection first so its handle does not block the delete.
                    _sqliteConnectionPool.Clear();
                    DeleteAnyExistingDatabaseFile(_databasePath);
                } catch (Exception e2) {
                    Logger.Error("Could not delete invalid events DB", e2);
                }
            }

            // Callers receive the original failure; the writer thread logs it and stops.
            throw;
        }
    }

    /// <summary>
    /// Public entry point that removes events.db and its journal; the file must be released by
    /// other users within the retry window.
    /// </summary>
    public void DeleteDatabaseFile() {
        DeleteAnyExistingDatabaseFile(_databasePath);
    }
    
    private static void DeleteAnyExistingDatabaseFile(string path) {
        if (!File.Exists(path)) {
            return;
        }
        // Clears driver pools and runs finalizers so that connection handles still held by
        // unreferenced objects are closed before the delete.
        SQLiteConnection.ClearAllPools(true);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        
        // Attempt to delete the file with retries. Sometimes the file is still locked. There is no other
        // way to deterministically determine when the file handles have been closed.

        bool deletedCorrectly = false;
        // Allows up to nine attempts, sleeping 100, 200 and so on up to 900 ms, about 4.5 seconds
        // in total. Only an IOException leads to another try.
        int attempts = 1;
        while (attempts < 10 && !deletedCorrectly) {
            try {
                Thread.Sleep(attempts * 100);
                if (File.Exists(path)) {
                    File.Delete(path);
                }
                // SQLite's rollback journal sits beside the database as events.db-journal and is
                // removed with it.
                if (File.Exists(path + "-journal")) {
                    File.Delete(path + "-journal");
                }
                deletedCorrectly = true;
            } catch (IOException ) {
                attempts++;
            }
        }

        if (!deletedCorrectly) {
            // Thrown once the attempts are used up; the message appends the path directly.
            throw new IOException("Unable to delete file" + path);
        }
    }


    /// <summary>
    /// Three-part schema version compared part by part: major first, then middle, then minor. For
    /// example, 2.0.0 is greater than 1.9.9.
    /// </summary>
    public class Version {
        public int Major { get; private set; }
        public int Middle { get; private set; }
        public int Minor { get; private set; }

        public Version(int major, int middle, int minor) {
            Major = major;
            Middle = middle;
            Minor = minor;
        }

        public int CompareTo(Version other) {
            // Any version ranks above null.
            if (other == null) {
                return 1;
            }

            if (Major != other.Major) {
                return Major.CompareTo(other.Major);
            }

            if (Middle != other.Middle) {
                return Middle.CompareTo(other.Middle);
            }

            return Minor.CompareTo(other.Minor);
        }

        /// <summary>
        /// Equal exactly when all three parts match.
        /// </summary>
        public override bool Equals(object? obj) {
            return obj is Version other && CompareTo(other) == 0;
        }

        /// <summary>
        /// Each operator calls CompareTo on its left operand, so that operand must not be null.
        /// </summary>
        public static bool operator <=(Version v1, Version v2) {
            return v1.CompareTo(v2) <= 0;
        }

        public static bool operator >=(Version v1, Version v2) {
            return v1.CompareTo(v2) >= 0;
        }

        public static bool operator <(Version v1, Version v2) {
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator >(Version v1, Version v2) {
            return v1.CompareTo(v2) > 0;
        }
    }
    
    private void UpgradeDatabaseIfNeeded() {
        var scriptDir = new DirectoryInfo(_scriptDirectory);

        // All upgrade steps share one transaction, so either every script applies or the database
        // keeps its starting version.
        using var trans = _sqliteConnectionPool.GetTransaction();

        try {
            var currentVersion = getDBVersion(trans);

            while (true) {
                // Script names follow upgrade_<from>_to_<to>.sql with dash-separated parts;
                // upgrade_1-0-0_to_1-1-0.sql gives from 1.0.0 and to 1.1.0. The first script whose
                // from version equals the current version is chosen.
                var versionedScript = scriptDir.GetFiles("upgrade_*.sql")
                                               .Select(f => new {
                                                    f.FullName,
                                                    FromVersion = getVersionNumber(Regex.Split(f.Name, "_to_")[0].Replace("upgrade_", "")),
                                                    ToVersion = getVersionNumber(Regex.Split(f.Name, "_to_")[1].Replace(".sql", "")),
                                                })
                                               .FirstOrDefault(f => currentVersion.Equals(f.FromVersion));
                if (versionedScript == null) {
                    // no more upgrade scripts
                    break;
                }

                using (var cmd = trans.GetCommand()) {
                    // Each script must record its new version in the Version table itself, because
                    // the loop re-reads the version instead of trusting the to part of the file
                    // name.
                    cmd.CommandText = File.ReadAllText(versionedScript.FullName);
                    cmd.ExecuteNonQuery();
                }

                var newVersion = getDBVersion(trans);

                // Assert that the version has changed. This prevents an infinite loop.
                if (newVersion <= currentVersion) {
                    var msg = "Event DB upgrade script version number incorrect: " + versionedScript.FullName;
                    throw new ConfigException(msg);
                }

                currentVersion = newVersion;
            }

            trans.Commit();
        } catch (Exception e) {
            // Rollback also disposes the wrapper, so the using declaration does nothing further.
            trans.Rollback();
            throw;
        }
    }

    /// <summary>
    /// Parses a dash-separated triple such as 1-2-3 into Version(1, 2, 3); a name without three
    /// integer parts throws.
    /// </summary>
    private Version getVersionNumber(string upgradeFileName) {
        var parts = upgradeFileName.Split('-');
        return new Version(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
    }

    /// <summary>
    /// Reads the version inside the given transaction, so a version written by an uncommitted
    /// upgrade script is already visible.
    /// </summary>
    private Version getDBVersion(SQLiteTransaction transaction) {
        using var cmd = transaction.GetCommand();
        cmd.CommandText = "SELECT Major, Middle, Minor FROM Version DESC LIMIT 1";
        using var reader = cmd.ExecuteReader();
        reader.Read();
        return new Version(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
    }


    /// <summary>
    /// Stored by name in the Status table, so renaming a member stops stored values from parsing.
    /// </summary>
    public enum ImportStatus {
        Pending,
        Disabled,
        Preparing,
        Processing,
        Complete,
        Failed
    }

    
    /// <summary>
    /// Parses tab-separated audit log lines into EventDatum objects for the import.
    /// </summary>
    private static class LogAuditReader {
        private static readonly Logger Logger = Logger.GetLogger(nameof(LogAuditReader));

        /// <summary>
        /// Lazy iterator: the file is opened on the first MoveNext, and the finally that deletes
        /// the temp copy runs when enumeration ends or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<EventDatum> GetLogAuditEvents(string filePath, Dictionary<string, string> protocolDict) {
            string? tempFilePath = null;
            try {
                // The current audit.log is locked, so read from a copy of it
                FileStream file;
                if (Path.GetFileName(filePath).Equals("audit.log", StringComparison.OrdinalIgnoreCase)) {
                    // Only the live log is copied; rotated files are opened in place with read
                    // sharing.
                    tempFilePath = Path.GetTempFileName();
                    File.Copy(filePath, tempFilePath, true);
                    file = File.Open(tempFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                } else {
                    file = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }

                using var reader = new StreamReader(file);
                string? line;
                
                bool reportedLineError = false;
                int lineNum = 0;
                while ((line = reader.ReadLine()) != null) {
                    lineNum++;
                    // Expected columns: 0 timestamp, 1 site, 2 remote address, 3 user, 4 event
                    // type, 5 path, and 6 holding size, protocol or old path depending on the
                    // type.
                    var parts = line.Split('\t');

                    if (parts.Length < 7) {
                        // Only the first bad line of each file is logged, so a malformed file
                        // produces one message instead of one per line.
                        if (reportedLineError == false) {
                            reportedLineError = true;
                            Logger.Error($"Line {lineNum} of {filePath} has less than 7 columns");
                        }
                        continue; // invalid format
                    }

                    string eventTypeString = parts[4];
                    bool success = true;
                    // A Fail suffix marks a failed event; UploadFileFail becomes UploadFile with
                    // success set to false.
                    if (eventTypeString.EndsWith("Fail")) {
                        eventTypeString = eventTypeString.Substring(0, eventTypeString.Length - "Fail".Length);
                        success = false;
                    }

                    if (!Enum.TryParse(eventTypeString, out TriggerEventType eventType)) {
                        if (reportedLineError == false) {
                            reportedLineError = true;
                            Logger.Error($"Unrecognized eventType {parts[4]} on line {lineNum} of {filePath}");
                        }
                        continue; // invalid format
                    }

                    string siteName = parts[1];
                    string remoteAddress = parts[2];
                    string userName = parts[3];
                    // Pairs later events with the protocol of their login. Sessions with the same
                    // address, user and site share one entry, and the latest login wins.
                    string protocolKey = $"{remoteAddress}|{userName}|{siteName}";

                    if (eventType != TriggerEventType.LogIn && !protocolDict.ContainsKey(protocolKey)) {
                        // Skip events that have no preceding LogIn event for the same address, user and site
                        continue;
                    }

                    // Column 0 must be exactly 20 characters in the form dd MMM yyyy HH:mm:ss;
                    // lines that fail this are dropped without any log message.
                    if (parts[0].Length >= 20 && DateTime.TryParseExact(parts[0], "dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var createdTime)) {
                        var eventDatum = new EventDatum {
                            CreatedTime = createdTime,
                            SiteName = siteName,
                            RemoteAddress = remoteAddress,
                            UserName = userName,
                            EventType = eventType,
                            Success = success,
                        };

                        switch (eventDatum.EventType) {
                        case TriggerEventType.UploadFile:
                            eventDatum.Path = parts[5];
                            // An unparsable size leaves BytesTransferred at 0.
                            if (long.TryParse(parts[6], out long up)) {
                                eventDatum.BytesTransferred = up;
                            }
                            if (protocolDict.ContainsKey(protocolKey)) {
                                eventDatum.Protocol = protocolDict[protocolKey];
                            }
                            break;
                        case TriggerEventType.DownloadFile:
                            eventDatum.Path = parts[5];
                            if (long.TryParse(parts[6], out long dn)) {
                                eventDatum.BytesTransferred = dn;
                            }
                            if (protocolDict.ContainsKey(protocolKey)) {
                                eventDatum.Protocol = protocolDict[protocolKey];
                            }
                            break;
                        case TriggerEventType.LogIn:
                            // A login's column 6 carries the protocol; storing it lets later
                            // events with the same key pick it up, and a failed login registers
                            // the key too.
                            var protocol = parts[6];
                            protocolDict[protocolKey] = protocol;
                            eventDatum.Protocol = protocol;
                            break;
                        default:
                            // Column 5 becomes Path and column 6 becomes OldPath.
                            if (parts.Length > 5) {
                                eventDatum.Path = parts[5];
                            }
                            if (parts.Length > 6) {
                                eventDatum.OldPath = parts[6];
                            }
                            if (protocolDict.ContainsKey(protocolKey)) {
                                eventDatum.Protocol = protocolDict[protocolKey];
                            }
                            break;
                        }

                        yield return eventDatum;
                    }
                }
            } finally {
                if (tempFilePath != null) {
                    File.Delete(tempFilePath);
                }
            }
        }
    }
    
    /// <summary>
    /// Gets statistics about the files in the Audit directory
    /// </summary>
    public static AuditFileStats GetAuditFileStats() {
        string directory = AuditTrigger.GetAuditDirectory();
        string fileNameFilter = "Audit.log*";
        // Pairs each file with a sort date and its size: now for the live Audit.log, otherwise the
        // yyyyMMdd suffix after the 10-character prefix.
        var files = Directory.GetFiles(directory, fileNameFilter).Select(file => {
                                        FileInfo info = new FileInfo(file);
                                        if (file.EndsWith("Audit.log")) {
                                            return (DateTime.Now, file, info.Length);
                                        }
                                        return (DateTime.ParseExact(Path.GetFileName(file).Substring(10), "yyyyMMdd", CultureInfo.InvariantCulture), file, info.Length);
                                    })
                                    .ToList();

        if (files.Count == 0) {
            // With no files, every field keeps its default.
            return new AuditFileStats();
        }
        
        int fileCount = files.Count();
        // Sizes are read from disk again; this total is the figure the line estimate scales.
        long fileByteCount = files.Sum(file => new FileInfo(file.Item2).Length);

        string? tempDiskFile = null;
        var audit = files.FirstOrDefault(f => f.file.EndsWith("Audit.log"));
        if (audit.Item2 != null) {
            // The live log is replaced in the list by a temp copy that keeps its date and size, so
            // the readers below do not open the file in use.
            tempDiskFile = Path.GetTempFileName();
            File.Copy(audit.Item2, tempDiskFile, overwrite: true);
            files[files.IndexOf(audit)] = (audit.Item1, tempDiskFile, audit.Item3);
        }

        // The from date is the first timestamp in the oldest file that has one; the to date is the
        // last timestamp in the newest file that has one.
        var fromDate = GetLogStamp(files.OrderBy(f => f.Item1).Select(f => f.Item2));
        var toDate = GetLogStamp(files.OrderByDescending(f => f.Item1).Select(f =>f.Item2), getFirst: false);


        int sampleSize = 0, totalSize = 0;
        // Samples up to 100 lines from the start of the files in directory order. TakeWhile
        // re-reads sampleSize, so no further file is opened once 100 lines are counted.
        foreach (var file in files.TakeWhile(f => sampleSize < 100)) {
            using var reader = new StreamReader(file.Item2);

            string? line;
            while (sampleSize < 100 && (line = reader.ReadLine()) != null) {
                totalSize += System.Text.Encoding.UTF8.GetByteCount(line) + 2; // Add 2 for the line terminator
                sampleSize++;
            }
        }

        double sampleAverage = sampleSize > 0 ? (double)totalSize / sampleSize : 0.0;
        // Estimates lines as total bytes divided by average line bytes. For example, 100 sampled
        // lines of 12,000 bytes give 120 bytes per line, and 1,200,000 bytes in total give 10,000
        // lines.
        double totalLines = sampleAverage > 0 ? fileByteCount / sampleAverage : 0;
        
        if (tempDiskFile != null) {
            File.Delete(tempDiskFile);
        }

        return new AuditFileStats {
            FileCount = fileCount,
            ByteCount = (long)fileByteCount,
            LineCount = (int)totalLines,
            FromDate = fromDate ?? DateTime.MinValue,
            ToDate = toDate ?? DateTime.MinValue
        };
    }

    /// <summary>
    /// Runs caller-supplied SQL with named parameters on its own connection, separate from the
    /// shared one, and returns each row as an object array.
    /// </summary>
    public object?[][] Query(string sql, QueryParameter[]? parameters) {
        if (!File.Exists(_databasePath)) {
            // With no database file yet this returns null, so callers must check for null before
            // reading rows.
            return null!;
        }
        
        string source = $"Data Source=" + _databasePath + "; Version=3;";
        using SQLiteConnection connection = new SQLiteConnection(source);

        connection.Open();
        using SQLiteCommand command = new SQLiteCommand(sql, connection);
        if (parameters != null) {
            foreach (var param in parameters) {
                command.Parameters.AddWithValue(param.Name, param.Value); 
            }
        }

        var result = extractResult(command);

        connection.Close();
        connection.Dispose();
        // Clears the driver pool for this connection string so no idle handle keeps the file open.
        SQLiteConnection.ClearPool(connection);
         
        return result;
    }

    /// <summary>
    /// Scans files in the given order and returns a stamp from the first file that holds a valid
    /// one: its first stamp when getFirst is true, otherwise its last.
    /// </summary>
    private static DateTime? GetLogStamp(IEnumerable<string> files, bool getFirst = true) {
        foreach (var file in files) {
            using var reader = new StreamReader(file);

            DateTime? lastValidDate = null;

            string? line;
            while ((line = reader.ReadLine()) != null) {
                if (TryParseExactCustom(line, out DateTime date)) {
                    if (getFirst) {
                        return date;
                    } else {
                        lastValidDate = date;
                    }
                }
            }
            if (lastValidDate != null) {
                return lastValidDate;
            }
        }
        return null;
    }
    

    internal static bool TryParseExactCustom(string line, out DateTime date) {
        string stampFormat = "dd MMM yyyy HH:mm:ss";

        date = DateTime.MinValue;
        // The format spans exactly 20 characters (2+1+3+1+4+1+8), so only the first 20 characters
        // are parsed and whatever follows, such as a tab, is ignored.
        return line.Length >= 20 && DateTime.TryParseExact(line.Substring(0, 20), stampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    private static object?[][] extractResult(SQLiteCommand command) {
        using var resultReader = command.ExecuteReader();

        var fieldCount = resultReader.FieldCount;
        List<object?[]> result = new List<object?[]>();
        while (resultReader.Read()) {
            object[] data = new object[fieldCount];
            resultReader.GetValues(data);
            // DBNull values become null, so callers can test with ordinary null checks.
            result.Add(data.Select(v => v is DBNull ? null : v).ToArray());
        }
        return result.ToArray();
    }
    
    
    /// <summary>
    /// In-memory form of one event row, built from a live trigger or a parsed audit line.
    /// </summary>
    private class EventDatum {
        public DateTime CreatedTime { get; set; }
        public string? SiteName { get; set; }
        public string? RemoteAddress { get; set; }
        public string? UserName { get; set; }
        public Guid? UserID { get; set; }

        public TriggerEventType EventType { get; set; }
        public bool Success { get; set; }
        public string? Path { get; set; }
        public string? OldPath { get; set; }
        public long BytesTransferred { get; set; }
        public string? Protocol { get; set; }

        /// <summary>
        /// Short form used in log messages: time of day, event type and user name, with an empty
        /// name when the user is null.
        /// </summary>
        public override string ToString() {
            return $"{CreatedTime.TimeOfDay} {EventType} {UserName ?? ""}";
        }
    }

    /// <summary>
    /// A single shared connection with reference counting. Outstanding commands from Acquire and
    /// open transactions keep it open; when both counts reach zero, a one-shot 3-second timer
    /// closes it.
    /// </summary>
    private class SQLiteConnectionPool : IDisposable {
        private readonly SQLiteConnection _sqliteConnection;
        private readonly Timer _timer;
        private readonly object _lockObj = new();

        private int _connectionCount = 0;
        private List<SQLiteTransaction> _transactions = new();

        public SQLiteConnectionPool(string connectionString) {    
            _sqliteConnection = new SQLiteConnection {
                ConnectionString = connectionString,
            };

            // AutoReset false makes the timer fire once per Start; EnsureOpen stops it whenever
            // the connection is used again.
            _timer = new Timer(3000) {
                AutoReset = false,
            };
            _timer.Elapsed += TimerOnElapsed;
        }

        public void Dispose() {
            _timer.Dispose();
            _sqliteConnection.Close();
            _sqliteConnection.Dispose();
        }
        
        /// <summary>
        /// Opens the connection if needed and registers the transaction; the transaction's dispose
        /// callback removes it and may start the close timer.
        /// </summary>
        internal SQLiteTransaction GetTransaction() {
            lock (_lockObj) {
                EnsureOpen();
                var trans = new SQLiteTransaction(_sqliteConnection, onDisposed: onTransDisposed);
                _transactions.Add(trans);
                return trans;
            }
            
            void onTransDisposed(SQLiteTransaction t) {
                lock (_lockObj) {
                    _transactions.Remove(t);
                    // Commands created through a transaction are not counted, so the transaction
                    // entry alone holds the connection open.
                    if (_transactions.Count == 0 && _connectionCount == 0) {
                        _timer.Start();
                    }
                }
            }
        }

        public SQLiteCommand Acquire() {
            lock (_lockObj) {
                EnsureOpen();
                var cmd = _sqliteConnection.CreateCommand();
                // Every acquired command must be disposed: its Disposed event lowers the count,
                // and a command that is never disposed keeps the connection open.
                _connectionCount++;
                cmd.Disposed += onConnectionDisposed;
                return cmd;
            }

            void onConnectionDisposed(object? sender, EventArgs args) {
                lock (_lockObj) {
                    _connectionCount--;
                    if (_transactions.Count == 0 && _connectionCount == 0) {
                        _timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the connection now and cancels any pending timed close; a later Acquire or
        /// GetTransaction reopens it.
        /// </summary>
        public void Clear() {
            lock (_lockObj) {
                if (_sqliteConnection.State != ConnectionState.Closed) {
                    _sqliteConnection.Close();
                    _timer.Stop();
                }
            }
        }

        /// Ensures the underlying SQLite connection is open and marks the connection pool as still in use
        private void EnsureOpen() {
            if (_sqliteConnection.State == ConnectionState.Closed) {
                _sqliteConnection.Open();
            }
            _timer.Stop();
        }

        /// <summary>
        /// Runs on a timer thread and goes through Clear, which takes the same lock as Acquire and
        /// GetTransaction.
        /// </summary>
        private void TimerOnElapsed(object? sender, ElapsedEventArgs args) {
            Clear();
        }
    }
    
    /// <summary>
    /// Wraps a driver transaction so the pool learns when it ends. Commit and Rollback both end it,
    /// after which every method except Dispose throws ObjectDisposedException.
    /// </summary>
    private class SQLiteTransaction : IDisposable {
        private bool _disposed = false;
        private readonly Devart.Data.SQLite.SQLiteTransaction _transaction;
        private readonly Action<SQLiteTransaction> _onDisposed;

        public SQLiteTransaction(SQLiteConnection conn, Action<SQLiteTransaction> onDisposed) {    
            // Begins at once, so the connection must already be open; GetTransaction ensures this.
            _transaction = conn.BeginTransaction();
            _onDisposed = onDisposed;
        }

        public SQLiteCommand GetCommand() {
            if (_disposed) {
                throw new ObjectDisposedException(nameof(DbTransaction));
            }

            SQLiteCommand cmd = _transaction.Connection.CreateCommand();
            // Commands made here are bound to the transaction and share its connection.
            cmd.Transaction = _transaction;
            return cmd;
        }

        public void Dispose() {
            // Idempotent: the pool's callback runs only once.
            if (!_disposed) {
                _transaction.Dispose();
                _disposed = true;
                _onDisposed(this);
            }
        }

        internal void Commit() {
            if (_disposed) {
                throw new ObjectDisposedException(nameof(DbTransaction));
            }
            _transaction.Commit();
            // Disposing right after commit releases the pool's hold on the connection.
            Dispose();
        }

        internal void Rollback() {
            if (_disposed) {
                throw new ObjectDisposedException(nameof(DbTransaction));
            }
            _transaction.Rollback();
            Dispose();
        }
    }
}
