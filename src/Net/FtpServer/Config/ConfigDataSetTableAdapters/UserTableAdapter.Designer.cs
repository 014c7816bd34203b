#pragma warning disable 1591

namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class UserTableAdapter : global::System.ComponentModel.Component
    {
        /// <summary>
        ///Update all changes to the dataset.
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(System.Guid UserID, string UserName, string PasswordHash, string AuthenticationTypeID, string AuthorizationTypeID, string FullName, string Description, short Enabled, string LanguageID, System.DateTime CreatedTime, System.DateTime ModifiedTime, short System, byte[] SSHPublicKeyRSA, byte[] SSHPublicKeyDSA, byte[] SSLCertificate, byte[] PasswordEncrypted, string Email, short FTPEnabled, short FTPSEnabled, short SFTPEnabled, short SCPEnabled, global::System.Nullable<long> QuotaStorage, global::System.Nullable<long> QuotaSpeedDownload, global::System.Nullable<long> QuotaSpeedUpload, short SSHTerminalEnabled, short HTTPEnabled, short HTTPSEnabled, string Permissions, global::System.Nullable<global::System.DateTime> ExpiryDate, global::System.Nullable<global::System.Guid> ChangeSetID, short SSHForwardingEnabled, short JSSEnabled, short SharingEnabled, global::System.Nullable<int> SSHAuthTypes, string SSHTerminalShell, int FileEncryptionMode, short HomeDirIsRoot, byte[] SSHPublicKeyECDSA, short ReportDecryptedSize, short TwoFactorAuthEnabled, global::System.Nullable<global::System.DateTime> PasswordChangeTime, byte[] SSHPublicKeyEd25519, System.Guid Original_UserID, string Original_UserName, string Original_PasswordHash, string Original_AuthenticationTypeID, string Original_AuthorizationTypeID, string Original_FullName, string Original_Description, short Original_Enabled, string Original_LanguageID, System.DateTime Original_CreatedTime, System.DateTime Original_ModifiedTime, short Original_System, string Original_Email, short Original_FTPEnabled, short Original_FTPSEnabled, short Original_SFTPEnabled, short Original_SCPEnabled, global::System.Nullable<long> Original_QuotaStorage, global::System.Nullable<long> Original_QuotaSpeedDownload, global::System.Nullable<long> Original_QuotaSpeedUpload, short Original_SSHTerminalEnabled, short Original_HTTPEnabled, short Original_HTTPSEnabled, string Original_Permissions, global::System.Nullable<global::System.DateTime> Original_ExpiryDate, global::System.Nullable<global::System.Guid> Original_ChangeSetID, short Original_SSHForwardingEnabled, short Original_JSSEnabled, short Original_SharingEnabled, global::System.Nullable<int> Original_SSHAuthTypes, string Original_SSHTerminalShell, int Original_FileEncryptionMode, short Original_HomeDirIsRoot, short Original_ReportDecryptedSize, short Original_TwoFactorAuthEnabled, global::System.Nullable<global::System.DateTime> Original_PasswordChangeTime) {
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[0])).Value = ((global::System.Guid)(UserID));
            if ((UserName == null)) {
                throw new global::System.ArgumentNullException("UserName");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[1])).Value = ((string)(UserName));
            }
            if ((PasswordHash == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = ((string)(PasswordHash));
            }
            if ((AuthenticationTypeID == null)) {
                throw new global::System.ArgumentNullException("AuthenticationTypeID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[3])).Value = ((string)(AuthenticationTypeID));
            }
            if ((AuthorizationTypeID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = ((string)(AuthorizationTypeID));
            }
            if ((FullName == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = ((string)(FullName));
            }
            if ((Description == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[6])).Value = ((string)(Description));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[7])).Value = ((short)(Enabled));
            if ((LanguageID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = ((string)(LanguageID));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[9])).Value = ((global::System.DateTime)(CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((global::System.DateTime)(ModifiedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = ((short)(System));
            if ((SSHPublicKeyRSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((byte[])(SSHPublicKeyRSA));
            }
            if ((SSHPublicKeyDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = ((byte[])(SSHPublicKeyDSA));
            }
            if ((SSLCertificate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[14])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[14])).Value = ((byte[])(SSLCertificate));
            }
            if ((PasswordEncrypted == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[15])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[15])).Value = ((byte[])(PasswordEncrypted));
            }
            if ((Email == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[16])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[16])).Value = ((string)(Email));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[17])).Value = ((short)(FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[18])).Value = ((short)(FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[19])).Value = ((short)(SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[20])).Value = ((short)(SCPEnabled));
            if ((QuotaStorage.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[21])).Value = ((long)(QuotaStorage.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[21])).Value = global::System.DBNull.Value;
            }
            if ((QuotaSpeedDownload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[22])).Value = ((long)(QuotaSpeedDownload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[22])).Value = global::System.DBNull.Value;
            }
            if ((QuotaSpeedUpload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[23])).Value = ((long)(QuotaSpeedUpload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[23])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[24])).Value = ((short)(SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[25])).Value = ((short)(HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[26])).Value = ((short)(HTTPSEnabled));
            if ((Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[27])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[27])).Value = ((string)(Permissions));
            }
            if ((ExpiryDate.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[28])).Value = ((global::System.DateTime)(ExpiryDate.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[28])).Value = global::System.DBNull.Value;
            }
            if ((ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[29])).Value = ((global::System.Guid)(ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[29])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[30])).Value = ((short)(SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[31])).Value = ((short)(JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[32])).Value = ((short)(SharingEnabled));
            if ((SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[33])).Value = ((int)(SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[33])).Value = global::System.DBNull.Value;
            }
            if ((SSHTerminalShell == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[34])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[34])).Value = ((string)(SSHTerminalShell));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[35])).Value = ((int)(FileEncryptionMode));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[36])).Value = ((short)(HomeDirIsRoot));
            if ((SSHPublicKeyECDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[37])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[37])).Value = ((byte[])(SSHPublicKeyECDSA));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[38])).Value = ((short)(ReportDecryptedSize));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[39])).Value = ((short)(TwoFactorAuthEnabled));
            if ((PasswordChangeTime.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[40])).Value = ((global::System.DateTime)(PasswordChangeTime.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[40])).Value = global::System.DBNull.Value;
            }
            if ((SSHPublicKeyEd25519 == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[41])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[41])).Value = ((byte[])(SSHPublicKeyEd25519));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[42])).Value = ((global::System.Guid)(Original_UserID));
            if ((Original_UserName == null)) {
                throw new global::System.ArgumentNullException("Original_UserName");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[43])).Value = ((string)(Original_UserName));
            }
            if ((Original_PasswordHash == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[44])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[45])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[44])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[45])).Value = ((string)(Original_PasswordHash));
            }
            if ((Original_AuthenticationTypeID == null)) {
                throw new global::System.ArgumentNullException("Original_AuthenticationTypeID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[46])).Value = ((string)(Original_AuthenticationTypeID));
            }
            if ((Original_AuthorizationTypeID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[47])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[48])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[47])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[48])).Value = ((string)(Original_AuthorizationTypeID));
            }
            if ((Original_FullName == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[49])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[50])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[49])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[50])).Value = ((string)(Original_FullName));
            }
            if ((Original_Description == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[51])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[52])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[51])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[52])).Value = ((string)(Original_Description));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[53])).Value = ((short)(Original_Enabled));
            if ((Original_LanguageID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[54])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[55])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[54])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[55])).Value = ((string)(Original_LanguageID));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[56])).Value = ((global::System.DateTime)(Original_CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[57])).Value = ((global::System.DateTime)(Original_ModifiedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[58])).Value = ((short)(Original_System));
            if ((Original_Email == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[59])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[60])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[59])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[60])).Value = ((string)(Original_Email));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[61])).Value = ((short)(Original_FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[62])).Value = ((short)(Original_FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[63])).Value = ((short)(Original_SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[64])).Value = ((short)(Original_SCPEnabled));
            if ((Original_QuotaStorage.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[65])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[66])).Value = ((long)(Original_QuotaStorage.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[65])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[66])).Value = global::System.DBNull.Value;
            }
            if ((Original_QuotaSpeedDownload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[67])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[68])).Value = ((long)(Original_QuotaSpeedDownload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[67])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[68])).Value = global::System.DBNull.Value;
            }
            if ((Original_QuotaSpeedUpload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[69])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[70])).Value = ((long)(Original_QuotaSpeedUpload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[69])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[70])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[71])).Value = ((short)(Original_SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[72])).Value = ((short)(Original_HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[73])).Value = ((short)(Original_HTTPSEnabled));
            if ((Original_Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[74])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[75])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[74])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[75])).Value = ((string)(Original_Permissions));
            }
            if ((Original_ExpiryDate.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[76])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[77])).Value = ((global::System.DateTime)(Original_ExpiryDate.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[76])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[77])).Value = global::System.DBNull.Value;
            }
            if ((Original_ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[78])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[79])).Value = ((global::System.Guid)(Original_ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[78])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[79])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[80])).Value = ((short)(Original_SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[81])).Value = ((short)(Original_JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[82])).Value = ((short)(Original_SharingEnabled));
            if ((Original_SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[83])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[84])).Value = ((int)(Original_SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[83])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[84])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHTerminalShell == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[85])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[86])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[85])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[86])).Value = ((string)(Original_SSHTerminalShell));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[87])).Value = ((int)(Original_FileEncryptionMode));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[88])).Value = ((short)(Original_HomeDirIsRoot));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[89])).Value = ((short)(Original_ReportDecryptedSize));
            ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[90])).Value = ((short)(Original_TwoFactorAuthEnabled));
            if ((Original_PasswordChangeTime.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[91])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[92])).Value = ((global::System.DateTime)(Original_PasswordChangeTime.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[91])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.UpdateCommand.Parameters[92])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            try {
                int returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
        }
        
        /// <summary>
        ///Update all changes to the dataset.
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(string UserName, string PasswordHash, string AuthenticationTypeID, string AuthorizationTypeID, string FullName, string Description, short Enabled, string LanguageID, System.DateTime CreatedTime, System.DateTime ModifiedTime, short System, byte[] SSHPublicKeyRSA, byte[] SSHPublicKeyDSA, byte[] SSLCertificate, byte[] PasswordEncrypted, string Email, short FTPEnabled, short FTPSEnabled, short SFTPEnabled, short SCPEnabled, global::System.Nullable<long> QuotaStorage, global::System.Nullable<long> QuotaSpeedDownload, global::System.Nullable<long> QuotaSpeedUpload, short SSHTerminalEnabled, short HTTPEnabled, short HTTPSEnabled, string Permissions, global::System.Nullable<global::System.DateTime> ExpiryDate, global::System.Nullable<global::System.Guid> ChangeSetID, short SSHForwardingEnabled, short JSSEnabled, short SharingEnabled, global::System.Nullable<int> SSHAuthTypes, string SSHTerminalShell, int FileEncryptionMode, short HomeDirIsRoot, byte[] SSHPublicKeyECDSA, short ReportDecryptedSize, short TwoFactorAuthEnabled, global::System.Nullable<global::System.DateTime> PasswordChangeTime, byte[] SSHPublicKeyEd25519, System.Guid Original_UserID, string Original_UserName, string Original_PasswordHash, string Original_AuthenticationTypeID, string Original_AuthorizationTypeID, string Original_FullName, string Original_Description, short Original_Enabled, string Original_LanguageID, System.DateTime Original_CreatedTime, System.DateTime Original_ModifiedTime, short Original_System, string Original_Email, short Original_FTPEnabled, short Original_FTPSEnabled, short Original_SFTPEnabled, short Original_SCPEnabled, global::System.Nullable<long> Original_QuotaStorage, global::System.Nullable<long> Original_QuotaSpeedDownload, global::System.Nullable<long> Original_QuotaSpeedUpload, short Original_SSHTerminalEnabled, short Original_HTTPEnabled, short Original_HTTPSEnabled, string Original_Permissions, global::System.Nullable<global::System.DateTime> Original_ExpiryDate, global::System.Nullable<global::System.Guid> Original_ChangeSetID, short Original_SSHForwardingEnabled, short Original_JSSEnabled, short Original_SharingEnabled, global::System.Nullable<int> Original_SSHAuthTypes, string Original_SSHTerminalShell, int Original_FileEncryptionMode, short Original_HomeDirIsRoot, short Original_ReportDecryptedSize, short Original_TwoFactorAuthEnabled, global::System.Nullable<global::System.DateTime> Original_PasswordChangeTime) {
            return this.Update(Original_UserID, UserName, PasswordHash, AuthenticationTypeID, AuthorizationTypeID, FullName, Description, Enabled, LanguageID, CreatedTime, ModifiedTime, System, SSHPublicKeyRSA, SSHPublicKeyDSA, SSLCertificate, PasswordEncrypted, Email, FTPEnabled, FTPSEnabled, SFTPEnabled, SCPEnabled, QuotaStorage, QuotaSpeedDownload, QuotaSpeedUpload, SSHTerminalEnabled, HTTPEnabled, HTTPSEnabled, Permissions, ExpiryDate, ChangeSetID, SSHForwardingEnabled, JSSEnabled, SharingEnabled, SSHAuthTypes, SSHTerminalShell, FileEncryptionMode, HomeDirIsRoot, SSHPublicKeyECDSA, ReportDecryptedSize, TwoFactorAuthEnabled, PasswordChangeTime, SSHPublicKeyEd25519, Original_UserID, Original_UserName, Original_PasswordHash, Original_AuthenticationTypeID, Original_AuthorizationTypeID, Original_FullName, Original_Description, Original_Enabled, Original_LanguageID, Original_CreatedTime, Original_ModifiedTime, Original_System, Original_Email, Original_FTPEnabled, Original_FTPSEnabled, Original_SFTPEnabled, Original_SCPEnabled, Original_QuotaStorage, Original_QuotaSpeedDownload, Original_QuotaSpeedUpload, Original_SSHTerminalEnabled, Original_HTTPEnabled, Original_HTTPSEnabled, Original_Permissions, Original_ExpiryDate, Original_ChangeSetID, Original_SSHForwardingEnabled, Original_JSSEnabled, Original_SharingEnabled, Original_SSHAuthTypes, Original_SSHTerminalShell, Original_FileEncryptionMode, Original_HomeDirIsRoot, Original_ReportDecryptedSize, Original_TwoFactorAuthEnabled, Original_PasswordChangeTime);
        }
    }
}

#pragma warning restore 1591
