namespace completeftp {
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Util.Debug;

using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ssh.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;


///<summary>
/// I/O of remote command
///
/// When the counterpart write to its stdout/stderr, onData() is called.
/// 
///</summary>
internal class ExecChannelReceiver : EnterpriseDT.Net.Ssh.Tallelio.SSHC.DebugChannelReceiver {
    private static Logger log = Logger.GetLogger("ExecChannelReceiver");

    /// <summary>
    /// Stdout, stderr (extended data) and channel error text all go into this one buffer in arrival
    /// order, so Result cannot tell them apart; use HasStdOutOutput for that.
    /// </summary>
    MemoryStream b;
    bool cc = false;	// channel closed?
    bool eof = false;	// eof has came?
    bool connected = false;
    /// <summary>
    /// Starts true and becomes false for good once any extended data or channel error arrives.
    /// </summary>
    bool stdout = true;
    Encoding enc;
	
    /// <summary>
    /// </summary>
    /// <param name="enc"></param>
    public ExecChannelReceiver(Encoding enc): base() {
        b = new MemoryStream();
        this.enc = enc;
    }
    
    /// <summary>
    /// </summary>
    public ExecChannelReceiver(): base() {
        b = new MemoryStream();
        this.enc = Encoding.UTF8;
    }

    /// <summary>
    /// Type of this channel.
    /// </summary>
    public String Type {
        get {
            return "SSH";
        }
    }

    /// <summary>
    /// Receive data.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="offset"></param>
    /// <param name="length"></param>
    public void onData(byte[] data, int offset, int length)  {
        b.Write(data, offset, length);
    }

    /// <summary>
    /// True once the channel is open. If the channel or connection closed before it opened, this
    /// throws instead of returning false, so a caller polling this property does not wait forever.
    /// </summary>
    internal bool WaitChannelData {
        get {
            lock(this) {
                if (connected) 
                    return true;
                else if (cc)  
                    throw new SFTPException("Channel closed unexpectedly");
                else 
                    return false;
            }
        }
    }

    /// <summary>
    /// Returns true once EOF has arrived or the channel or connection has closed, meaning the
    /// output is complete.
    /// </summary>
    internal bool WaitForMoreData {
        get {
            lock(this) {
                return eof || cc;
            }
        }
    }

    internal bool HasStdOutOutput {
        get {
            lock(this) {
                return stdout;
            }
        }
    }

    /// <summary>
    /// MemoryStream.ToArray still works after the stream is closed, so the output can be read after
    /// onChannelClosed or onConnectionClosed.
    /// </summary>
    internal string Result {
        get {
            byte[] b = this.b.ToArray();
            return enc.GetString(b);
        }
    }

    /// <summary>
    /// Receive debug messages
    /// </summary>
    /// <param name="displayFlag"></param>
    /// <param name="message"></param>
    public void onDebugMessage(bool displayFlag,  byte[] message) {
        log.Debug("SSH_MSG_DEBUG message received ["+Encoding.ASCII.GetString(message)+"]");
    }

    /// <summary>
    /// Receive ignore message
    /// </summary>
    /// <param name="message"></param>
    public void onIgnoreMessage(byte[] message) {
        log.Debug("SSH_MSG_IGNORE message received");
    }
	
    /// <summary>
    /// Fatal error of the channel handling (not by exception)
    /// The channel will be closed after this
    /// The hidden reason could be found as "error"
    /// </summary>
    /// <param name="error"></param>
    /// <param name="msg"></param>
    public void OnError(Exception error, String msg) {
        log.Error(msg, error);
    }

    /// <summary>
    /// The channel is going to be closed.
    /// </summary>
    public void onChannelClosed()  {
        // The flag and the buffer close are set under the same lock that the Wait properties use.
        lock(this) {
            cc = true;
            b.Close();
        }
        log.Debug("Channel closed");
    }	

    /// <summary>
    /// Receive EOF.
    /// onData should not be called after this
    /// </summary>
    public void onChannelEOF() {
        this.eof = true;
        log.Debug("Channel EOF");
    }

    /// <summary>
    /// Extended data received. This extension is specific to SSH(no equivalent in telnet etc)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="tdata"></param>
    public void onExtendedData(int type, byte[] tdata)  {
        log.Debug("Extended data received");
        b.Write(tdata, 0, tdata.Length);
        stdout = false;
    }

    /// <summary>
    /// The connection was closed.
    /// </summary>
    /// <param name="reason"></param>
    /// <param name="description"></param>
    public void onConnectionClosed(int reason, String description) {
        lock(this) { 
            cc = true;
            b.Close();
        }
        log.Debug("Connection closed: "+description+" (code="+reason+")");
    }

    /// <summary>
    /// Unknown message received.
    /// </summary>
    public void onUnknownMessage(byte type, byte[] message) {
        log.Debug("Unknown Message "+type);
    }

    /// <summary>
    /// The channel was opened successfully
    /// </summary>
    public void onChannelOpen() {
        lock(this) {
            this.connected = true;
        }
    }

    ///<summary>
    ///</summary>
    public void onChannelError(Exception reason, String description) {
        log.Error("Received channel error: "+description);
        // The error description is encoded with the receiver's encoding, so Result decodes it the
        // same way as the command output.
        byte[] a = enc.GetBytes(description);
        b.Write(a, 0, a.Length);
        stdout = false;
    }

    public void onMiscData(byte type, byte[] data, int start, int len) { }

    /// <summary>
    /// Remote port forwarding is always refused: accept is false and no host, port or receiver is
    /// given.
    /// </summary>
    public RemoteForwardingData setupForwardedTCPIPChannel(String remoteHost, 
                                                           int remotePort,
                                                           String originatorHost,
                                                           int originatorPort) {
        return new RemoteForwardingData() {
            accept=false,
                host=null,
                port=0,
                receiver=null
                };
    }

    public void onRemoteForwardingSuccess(EnterpriseDT.Net.Ssh.Tallelio.SSHC.DebugChannelReceiver d,
                                          PortForwardingRequestResult result) {}
}
}
