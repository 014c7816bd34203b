/*
 * Exposes the settings held in the first row of the data set's Version and Global tables as typed
 * properties and methods. Each accessor reads or writes that row on every call, with nothing
 * cached. Many accessors map a null column to a default value, and map some input values back to
 * null. Setters only change the row; raising events is left to OnGlobalRowChanged. A caller passes
 * each row change to that method, which checks each group of settings columns for changes and
 * raises that group's event.
 */
using System;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Config
{
    internal partial class Globals
    {
        /// <summary>
        /// Data set that backs every accessor. It is set once in the constructor and read again on
        /// each call.
        /// </summary>
        EnterpriseDT.Net.FtpServer.Config.ConfigDataSet configDataSet;

        internal Globals(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet a)
        {
            // The same data set instance is kept, so later edits to its rows show up in every
            // property without reloading.
            configDataSet = a;
        }

        #region Version

        /// <summary>
        /// Major, middle and minor version as one string
        /// </summary>
        public string GetVersionCode()
        {
            // Joins the three version numbers with dots, so major 9, middle 2 and minor 0 give
            // "9.2.0".
            return string.Format("{0}.{1}.{2}", GetMajorVersion(), GetMiddleVersion(), GetMinorVersion());
        }

        /// <summary>
        /// Only the first row of the Version table is used. Indexing an empty table throws, so the
        /// data set must hold a Version row before any version accessor is called.
        /// </summary>
        EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.VersionRow GetVersionRow()
        {
            return configDataSet.Version[0];
        }

        /// <summary>
        /// Every Global setting shares this single first row, and an empty Global table makes every
        /// such accessor throw.
        /// </summary>
        EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalRow GetGlobalRow()
        {
            return configDataSet.Global[0];
        }

        public int GetMajorVersion()
        {
            return GetVersionRow().Major;
        }

        public int GetMiddleVersion()
        {
            return GetVersionRow().Middle;
        }

        public int GetMinorVersion()
        {
            return GetVersionRow().Minor;
        }

        public EnterpriseDT.Util.License.Edition GetEdition()
        {
            // The edition is stored as an int column and cast straight to the enum. An unknown
            // number still casts without error and is compared as a plain value.
            return (EnterpriseDT.Util.License.Edition)GetVersionRow().Edition;
        }

        public void SetEdition(EnterpriseDT.Util.License.Edition a)
        {
            // Stored as the enum's int value, which is the form GetEdition reads back.
            GetVersionRow().Edition = (int)a;
        }

        #endregion

        #region Global

        #region Password Policy

        public bool StorePasswords
        {
            get { return GetGlobalRow().StorePasswords; }
            set { GetGlobalRow().StorePasswords = value; }
        }

        /// <summary>
        /// A short column; ValidatePassword compares the password length against it.
        /// </summary>
        public short PasswordMinLength
        {
            get { return GetGlobalRow().PasswordMinLength; }
            set { GetGlobalRow().PasswordMinLength = value; }
        }

        public bool PasswordMixedCase
        {
            get { return GetGlobalRow().PasswordMixedCase; }
            set { GetGlobalRow().PasswordMixedCase = value; }
        }

        public bool PasswordDigit
        {
            get { return GetGlobalRow().PasswordDigit; }
            set { GetGlobalRow().PasswordDigit = value; }
        }

        public bool PasswordSpecial
        {
            get { return GetGlobalRow().PasswordSpecial; }
            set { GetGlobalRow().PasswordSpecial = value; }
        }

        public bool AllowChangePassword
        {
            get { return GetGlobalRow().AllowChangePassword; }
            set { GetGlobalRow().AllowChangePassword = value; }
        }

        // Password expiry

        public int? PasswordExpirySoftDays
        {
            get
            {
                // Below the Pro edition the getter reports null even when a day count is stored,
                // so any stored value is hidden rather than deleted.
                if (GetEdition() < EnterpriseDT.Util.License.Edition.Pro ||
                    GetGlobalRow().IsPasswordExpirySoftDaysNull())
                    return null;
                return GetGlobalRow().PasswordExpirySoftDays;
            }
            set
            {
                // Assigning null clears the column. Any other value is stored as given, including
                // zero or negative values, and the edition is not checked on write.
                if (!value.HasValue)
                    GetGlobalRow().SetPasswordExpirySoftDaysNull();
                else GetGlobalRow().PasswordExpirySoftDays = value.Value;
            }
        }

        public int? PasswordExpiryHardDays
        {
            get
            {
                // Works like the soft expiry: editions below Pro, or a null column, read back as
                // null.
                if (GetEdition() < EnterpriseDT.Util.License.Edition.Pro ||
                    GetGlobalRow().IsPasswordExpiryHardDaysNull())
                    return null;
                return GetGlobalRow().PasswordExpiryHardDays;
            }
            set
            {
                // Null clears the column; every other value is written without range checks.
                if (!value.HasValue)
                    GetGlobalRow().SetPasswordExpiryHardDaysNull();
                else GetGlobalRow().PasswordExpiryHardDays = value.Value;
            }
        }

        #endregion

        // Password validation

        /// <summary>
        /// Validate the password is valid for this server. Returns null if password is valid or reason for failure
        /// if it isn't.
        /// </summary>
        public string ValidatePassword(string a)
        {
            // A null password is checked as an empty string, so with a minimum length of 0 and no
            // other rules turned on it passes.
            if (a == null)
                a = string.Empty;

            // Trimming
            if (a.Trim() != a)
                return "Password cannot have spaces at the end or the beginning.";

            // Length
            if (a.Trim().Length < PasswordMinLength)
                return "The password must be at least " + PasswordMinLength + " characters.";

            // Mixed case
            if (PasswordMixedCase)
            {
                // Both ASCII ranges must match somewhere. "Password1" passes, but "password1"
                // fails, and accented letters count for neither range.
                if (!System.Text.RegularExpressions.Regex.IsMatch(a, "[A-Z]") ||
                    !System.Text.RegularExpressions.Regex.IsMatch(a, "[a-z]"))
                    return "Password must contain at least one upper-case letter and at least one lower-case letter.";
            }

            // Digit
            if (PasswordDigit && !System.Text.RegularExpressions.Regex.IsMatch(a, "[0-9]"))
                return "Password must contain at least one digit.";

            // Special
            if (PasswordSpecial && a.IndexOfAny("!\"#$%&'()*+,-./:".ToCharArray()) < 0)
                return "Password must contain at least one special character (!\"#$%&'()*+,-./:).";

            // Checks run in a fixed order and only the first failure is reported. "abc " fails the
            // trimming check before its length is tested.
            return null;
        }

        public event System.EventHandler SmtpSettingsChanged
        {
            add
            {
                // Lock-free add: it reads the current delegate, builds the combined delegate and
                // swaps it in only if the field still holds what was read, retrying when another
                // thread got in first.
                System.EventHandler _prev, _handler = this.smtpSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.smtpSettingsChanged, (System.EventHandler)System.Delegate.Combine(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
            remove
            {
                System.EventHandler _prev, _handler = this.smtpSettingsChanged;
                do
                {
                    _prev = _handler;
                    // Same compare-and-swap retry loop as add, using Delegate.Remove, so removing
                    // a handler that was never added leaves the list unchanged.
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.smtpSettingsChanged, (System.EventHandler)System.Delegate.Remove(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
        }

        /// <summary>
        /// Backing delegate for SmtpSettingsChanged; it stays null while no handler is attached.
        /// </summary>
        System.EventHandler smtpSettingsChanged;

        #region SMTP Settings

        public string SmtpHost
        {
            get
            {
                // A null column reads back as null, never as an empty string.
                if (GetGlobalRow().IsSmtpAddressNull())
                    return null;
                return GetGlobalRow().SmtpAddress;
            }
            set
            {
                // Null and empty strings clear the column, and only when it is not already null. A
                // whitespace-only host is still stored.
                if (!String.IsNullOrEmpty(value))
                    GetGlobalRow().SmtpAddress = value;
                else if (!GetGlobalRow().IsSmtpAddressNull())
                    GetGlobalRow().SetSmtpAddressNull();
            }
        }


        public int SmtpPort
        {
            get
            {
                // With no stored port the standard SMTP port 25 is reported.
                if (GetGlobalRow().IsSmtpPortNull())
                    return 25;
                return GetGlobalRow().SmtpPort;
            }
            set
            {
                // Zero or negative values clear the column. Setting 0 makes the getter return 25
                // again.
                if (value > 0)
                    GetGlobalRow().SmtpPort = value;
                else
                {
                    if (!GetGlobalRow().IsSmtpPortNull())
                        GetGlobalRow().SetSmtpPortNull();
                }
            }
        }

        public string SmtpUserName
        {
            get
            {
                if (GetGlobalRow().IsSmtpUserNameNull())
                    return null;
                return GetGlobalRow().SmtpUserName;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    GetGlobalRow().SmtpUserName = value;
                else if (!GetGlobalRow().IsSmtpUserNameNull())
                    GetGlobalRow().SetSmtpUserNameNull();
            }
        }

        public string SmtpPassword
        {
            get
            {
                // Decrypt and Encrypt are instance methods of the data set that owns the row,
                // reached through the row's table.
                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet a = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet)GetGlobalRow().Table.DataSet;
                if (GetGlobalRow().IsSmtpPasswordEncryptedNull())
                    return null;
                // The stored column holds only encrypted bytes, and the plain text is rebuilt on
                // each read.
                return a.Decrypt(GetGlobalRow().SmtpPasswordEncrypted);
            }
            set
            {
                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet a = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet)GetGlobalRow().Table.DataSet;
                if (!String.IsNullOrEmpty(value))
                {
                    byte[] b = a.Encrypt(value);
                    // The encrypted bytes are written only when the column is null or the new
                    // bytes differ from the stored ones, byte by byte, so setting the same value
                    // leaves the column untouched.
                    if (GetGlobalRow().IsSmtpPasswordEncryptedNull()
                        || !Enumerable.SequenceEqual
                            (GetGlobalRow().SmtpPasswordEncrypted, b))
                        GetGlobalRow().SmtpPasswordEncrypted
                            = b;
                }
                else if (!GetGlobalRow().IsSmtpPasswordEncryptedNull())
                    GetGlobalRow().SetSmtpPasswordEncryptedNull();
            }
        }

        public bool SmtpEnableSSL
        {
            get
            {
                // A null column reads as false, so SSL stays off until it is set explicitly.
                return !GetGlobalRow().IsSmtpEnableSSLNull() && GetGlobalRow().SmtpEnableSSL;
            }
            set { GetGlobalRow().SmtpEnableSSL = value; }
        }

        public string EmailFromDefault
        {
            get
            {
                if (GetGlobalRow().IsEmailFromDefaultNull())
                    return null;
                return GetGlobalRow().EmailFromDefault;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    // Null or empty clears the column, which is cleared again even if it is
                    // already null.
                    GetGlobalRow().SetEmailFromDefaultNull();
                    return;
                }
                GetGlobalRow().EmailFromDefault = value;
            }
        }

        public bool IsEmailConfigured()
        {
            // Email counts as configured once both a host and a default sender are non-blank.
            // Port, user name and password are not needed, and whitespace-only values count as
            // missing.
            return !String.IsNullOrWhiteSpace(SmtpHost)
                   && !String.IsNullOrWhiteSpace(EmailFromDefault);
        }

        public bool HasSmtpChanges()
        {
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable b = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable)GetGlobalRow().Table;
            // Only these five SMTP columns are compared. EmailFromDefault is not among them, so
            // changing the sender alone does not raise SmtpSettingsChanged.
            return DataRowEx.HasSpecificChanges(GetGlobalRow(), new System.Data.DataColumn[]
                        {
                            b.SmtpAddressColumn,
                            b.SmtpPortColumn,
                            b.SmtpEnableSSLColumn,
                            b.SmtpUserNameColumn,
                            b.SmtpPasswordEncryptedColumn
                        });
        }

        #endregion

        public event System.EventHandler ProcessSettingsChanged
        {
            add
            {
                System.EventHandler _prev, _handler = this.processSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.processSettingsChanged, (System.EventHandler)System.Delegate.Combine(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
            remove
            {
                System.EventHandler _prev, _handler = this.processSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.processSettingsChanged, (System.EventHandler)System.Delegate.Remove(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
        }

        /// <summary>
        /// Backing delegate for ProcessSettingsChanged, updated only through the compare-and-swap
        /// accessors above.
        /// </summary>
        System.EventHandler processSettingsChanged;

        #region Process Related

        public bool ProcessKillOnExit
        {
            get { return GetGlobalRow().ProcessKillOnExit; }
            set { GetGlobalRow().ProcessKillOnExit = value; }
        }

        public int ProcessRunTimeout
        {
            get
            {
                // -1 stands for a null column, meaning no timeout is stored.
                if (GetGlobalRow().IsProcessRunTimeoutNull())
                    return -1;
                return GetGlobalRow().ProcessRunTimeout;
            }
            set
            {
                // Only -1 clears the column. Other negative numbers, such as -5, are stored and
                // returned as they are.
                if (value == -1)
                    GetGlobalRow().SetProcessRunTimeoutNull();
                else GetGlobalRow().ProcessRunTimeout = value;
            }
        }

        public int ProcessMax
        {
            get
            {
                // A null column is reported as the default of 200.
                if (GetGlobalRow().IsProcessMaxNull())
                    return 200;
                return GetGlobalRow().ProcessMax;
            }
            set
            {
                // Zero or negative values clear the column, and the getter then reports 200.
                if (value <= 0)
                    GetGlobalRow().SetProcessMaxNull();
                else GetGlobalRow().ProcessMax = value;
            }
        }

        public bool ProcessRunSequentially
        {
            get { return GetGlobalRow().ProcessRunSequentially; }
            set { GetGlobalRow().ProcessRunSequentially = value; }
        }

        public bool HasProcessChanges()
        {
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable b = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable)GetGlobalRow().Table;
            // This group checks the max, kill-on-exit and run-timeout columns and no others.
            return DataRowEx.HasSpecificChanges(GetGlobalRow(), new System.Data.DataColumn[]
                        {
                            b.ProcessMaxColumn,
                            b.ProcessKillOnExitColumn,
                            b.ProcessRunTimeoutColumn
                        });
        }

        #endregion

        public event System.EventHandler AuditSettingsChanged
        {
            add
            {
                System.EventHandler _prev, _handler = this.auditSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.auditSettingsChanged, (System.EventHandler)System.Delegate.Combine(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
            remove
            {
                System.EventHandler _prev, _handler = this.auditSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.auditSettingsChanged, (System.EventHandler)System.Delegate.Remove(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
        }

        System.EventHandler auditSettingsChanged;

        #region Auditing (v2.5.0.3)

        public bool AuditEnabled
        {
            // A null column reads as false, so auditing is off unless set.
            get { return !GetGlobalRow().IsAuditEnabledNull() && GetGlobalRow().AuditEnabled; }
            set { GetGlobalRow().AuditEnabled = value; }
        }

        public bool AuditUseRollingFiles
        {
            get { return !GetGlobalRow().IsAuditUseRollingFilesNull() && GetGlobalRow().AuditUseRollingFiles; }
            set { GetGlobalRow().AuditUseRollingFiles = value; }
        }

        public int AuditMaxRollingFiles
        {
            get
            {
                // -1 stands for a null column, meaning no maximum is stored.
                if (GetGlobalRow().IsAuditMaxRollingFilesNull())
                    return -1;
                return GetGlobalRow().AuditMaxRollingFiles;
            }
            set
            {
                // Any value of zero or below clears the column, so setting -1 reads back as -1,
                // and setting 0 also reads back as -1.
                if (value <= 0)
                    GetGlobalRow().SetAuditMaxRollingFilesNull();
                else GetGlobalRow().AuditMaxRollingFiles = value;
            }
        }

        public bool HasAuditChanges()
        {
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable b = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable)GetGlobalRow().Table;
            // Any change to auditing on or off, rolling files or the rolling file maximum counts
            // as an audit change.
            return DataRowEx.HasSpecificChanges(GetGlobalRow(), new System.Data.DataColumn[]
                        {
                            b.AuditEnabledColumn,
                            b.AuditMaxRollingFilesColumn,
                            b.AuditUseRollingFilesColumn
                        });
        }

        #endregion

        public event System.EventHandler EventRecordingSettingsChanged
        {
            add
            {
                System.EventHandler _prev, _handler = this.eventRecordingSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.eventRecordingSettingsChanged, (System.EventHandler)System.Delegate.Combine(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
            remove
            {
                System.EventHandler _prev, _handler = this.eventRecordingSettingsChanged;
                do
                {
                    _prev = _handler;
                    _handler = System.Threading.Interlocked.CompareExchange(ref this.eventRecordingSettingsChanged, (System.EventHandler)System.Delegate.Remove(_prev, value), _prev);
                }
                while (_prev != _handler);
            }
        }

        System.EventHandler eventRecordingSettingsChanged;

        #region Event history (v9.2)

        public bool EventRecordingEnabled
        {
            // As with the other nullable flags, a null column is read as false.
            get { return !GetGlobalRow().IsEventRecordingEnabledNull() && GetGlobalRow().EventRecordingEnabled; }
            set { GetGlobalRow().EventRecordingEnabled = value; }
        }

        public bool EventImportAuditing
        {
            get { return !GetGlobalRow().IsEventImportAuditingNull() && GetGlobalRow().EventImportAuditing; }
            set { GetGlobalRow().EventImportAuditing = value; }
        }

        public bool HasEventRecordingChanges()
        {
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable b = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GlobalDataTable)GetGlobalRow().Table;
            // Only the two event recording columns are compared for this group.
            return DataRowEx.HasSpecificChanges(GetGlobalRow(), new System.Data.DataColumn[]
                        {
                            b.EventRecordingEnabledColumn,
                            b.EventImportAuditingColumn
                        });
        }

        #endregion


        #endregion

        /// <summary>
        /// Must be called after a Global row change. Each of the four groups is checked on its own,
        /// so one change can raise several events, in the order SMTP, process, audit, event
        /// recording. The row change arguments are passed on to each handler unchanged.
        /// </summary>
        internal void OnGlobalRowChanged(System.Data.DataRowChangeEventArgs a)
        {
            // Cascade relevant events

            if (HasSmtpChanges() && smtpSettingsChanged != null)
                smtpSettingsChanged(this, a);
            // A group's event is raised only when its columns differ and at least one handler is
            // attached. Changes to columns outside all four groups, such as the password policy,
            // raise nothing.
            if (HasProcessChanges() && processSettingsChanged != null)
                processSettingsChanged(this, a);
            if (HasAuditChanges() && auditSettingsChanged != null)
                auditSettingsChanged(this, a);
            if (HasEventRecordingChanges() && eventRecordingSettingsChanged != null)
                eventRecordingSettingsChanged(this, a);
        }
    }
}
