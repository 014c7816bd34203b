/*
 * Runs an interactive JavaScript shell over an SSH channel. Incoming bytes reach OnChannelData,
 * where ChannelTerminal turns them into key codes. Those codes edit a single-line buffer with
 * cursor, insert mode and command history, and are echoed back by redrawing the line. When a code
 * 13 arrives, the line goes to ExecuteCommand, which evaluates it in a per-session
 * JavaScriptEngine, prints the result as pretty JSON and writes a new prompt. In exec mode,
 * ExecuteScript runs each line of a script and then closes the channel with an exit status. A
 * tracked external process is shared under lock(this) and is killed by Cleanup, which also
 * disposes the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using EnterpriseDT.Net.FtpServer.SFtp;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using Esprima;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using Jint.Runtime;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript.Shells
{
    internal class JavascriptShell : IChannelReceiver
    {
        protected static Logger log = Logger.GetLogger("JavascriptShell");

        private SSHServerChannel channel;

        protected FtpSession session;

        /// <summary>
        /// Commands already entered, oldest first. Only non-empty lines are added.
        /// </summary>
        private List<string> history = new List<string>();

        /// <summary>
        /// Position in history for the up and down codes. It is set to the newest entry after each
        /// command and can drift below zero or up to history.Count while browsing.
        /// </summary>
        private int historyIndex = -1;

        /// <summary>
        /// Copy of the line being typed, refreshed after each ordinary key. Moving down past the
        /// newest history entry restores it, so browsing history does not lose unsent input.
        /// </summary>
        private string pendingLine = "";

        private StringBuilder outputBuffer = new StringBuilder();

        protected ChannelTerminal terminal;

        private int cursorPos;

        private bool insertMode = true;

        private int previousLength;

        private char lastChar;

        /// <summary>
        /// Value of cursorPos when the current key code began. RedrawLine moves left by this amount
        /// to reach the start of the line before repainting.
        /// </summary>
        private int startCursorPos;

        private StringBuilder lineBuffer = new StringBuilder();

        private int exitStatus;

        /// <summary>
        /// Null means the Prompt getter builds the default prompt.
        /// </summary>
        private string customPrompt;

        private bool execOnly;

        private bool isWindowsUser;

        private JavaScriptEngine engine;

        private JavaScriptAdapterHost fileSystemContext;

        /// <summary>
        /// External process tied to this shell. It is always accessed under lock(this) because kill
        /// requests and exec completion can touch it.
        /// </summary>
        private Process currentProcess;

        internal JavascriptShell(SSHServerChannel sshChannel, FtpSession userSession) : this(sshChannel, userSession, true, false)
        {
        }

        /// <summary>
        /// writePrompt controls whether the first prompt is shown. isExec marks a non-interactive
        /// session whose script is run through ExecuteScript.
        /// </summary>
        internal JavascriptShell(SSHServerChannel sshChannel, FtpSession userSession, bool writePrompt, bool isExec)
        {
            channel = sshChannel;
            session = userSession;
            isWindowsUser = userSession.IsWindowsUser;
            terminal = new ChannelTerminal(sshChannel, "", 0, 0);

            terminal.SetEscapeSequenceLength(2);
            lineBuffer = new StringBuilder();
            cursorPos = 0;
            insertMode = true;
            execOnly = isExec;
            engine = new JavaScriptEngine(false);
            // Sets up the engine with the session's working directory, a JavaScriptAdapterHost
            // over the site's virtual file system, and a message callback that writes to the
            // terminal with CRLF. This happens before the startup script runs, so .jssrc already
            // sees that host.
            ScriptEngineExtension.ExecuteScript(engine, () => userSession.GetWorkingDirectory(), null, new JavaScriptAdapterHost(userSession, userSession.Site, userSession.Site.VirtualFileSystem), delegate(string message)
            {
                terminal.Write(message + "\r\n");
            }, "JSS Shell", userSession.User.UserID, null);

            // Runs before the first prompt is written, so output from .jssrc appears above it.
            RunStartupScript(userSession);

            if (writePrompt)
            {
                terminal.Write(Prompt);
            }
        }

        /// <summary>
        /// Runs .jssrc from the user's home directory in the shared engine, so anything it defines
        /// is available to later commands. A missing file is skipped silently. A script error is
        /// shown on the terminal and logged. A failure while locating or opening the file is only
        /// logged.
        /// </summary>
        private void RunStartupScript(FtpSession userSession)
        {
            try
            {
                string path = VirtualFile.Combine(userSession.HomeDirectory.AbsolutePath, ".jssrc");
                VirtualFile file = userSession.Site.VirtualFileSystem.GetFile(userSession, path);

                if (file.FileExists(userSession))
                {
                    log.Debug("Executing .jssrc");
                    using (StreamReader streamReader = new StreamReader(file.GetInputStream(userSession)))
                    {
                        try
                        {
                            string script = streamReader.ReadToEnd();

                            engine.Execute(script, userSession.UserName);

                            log.Debug(".jssrc executed");
                        }
                        catch (Exception ex)
                        {
                            terminal.Write("Error in .jssrc script: " + ex.Message + "\r\n");
                            log.Error("Error in .jssrc script", ex);
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                log.Error("Error while reading .jssrc", ex2);
            }
        }

        public string GetChannelType()
        {
            return "SSH";
        }

        /// <summary>
        /// Registers the process that the code 1307 and Cleanup will kill. Passing null clears it.
        /// </summary>
        internal void SetCurrentProcess(Process process)
        {
            lock (this)
            {
                currentProcess = process;
            }
        }

        internal Process GetCurrentProcess()
        {
            lock (this)
            {
                return currentProcess;
            }
        }

        internal bool IsExecOnly()
        {
            return execOnly;
        }

        internal virtual string fewfGWOE9tb()
        {
            return "";
        }

        internal void WriteLine(string text)
        {
            terminal.Write(text);
            terminal.Write(terminal.GetNewLine());
        }

        /// <summary>
        /// The default prompt is rebuilt on every read, so it tracks the current working directory.
        /// For user U on host H in /docs it reads "U@H:/docs&gt; ". Assigning a value fixes it
        /// until it is set back to null.
        /// </summary>
        internal string Prompt
        {
            get
            {
                if (customPrompt == null)
                {
                    return new StringBuilder(session.UserName).Append("@").Append(System.Net.Dns.GetHostName()).Append(":")
                        .Append(session.GetWorkingDirectory())
                        .Append("> ")
                        .ToString();
                }
                return customPrompt;
            }
            set
            {
                customPrompt = value;
            }
        }

        internal string GetNewLine()
        {
            return terminal.GetNewLine();
        }

        internal void Write(string text)
        {
            terminal.Write(text);
        }

        /// <summary>
        /// Handles every key code that the terminal can decode from the new bytes. The loop stops
        /// at a negative read or once the channel is closed, for example after "exit".
        /// startCursorPos is captured before each code so that any redraw it triggers starts from
        /// the right column.
        /// </summary>
        public void OnChannelData(byte[] a, int b, int c)
        {
            // A false result means there is nothing to read yet, so no key codes are handled for
            // this chunk.
            if (!terminal.AddInput(a, b, c))
            {
                return;
            }

            int d;
            while ((d = terminal.Read()) >= 0 && !channel.IsClosed)
            {
                startCursorPos = cursorPos;

                switch (d)
                {
                    case 1307:
                        KillCurrentProcess();
                        break;
                    case 1004:
                        if (!MoveCursorLeft())
                        {
                            terminal.Bell();
                        }
                        break;
                    case 1003:
                        if (!MoveCursorRight())
                        {
                            terminal.Bell();
                        }
                        break;
                    // Codes 1303 and 1302 both remove the character before the cursor and ring the
                    // bell at column 0.
                    case 1303:
                        if (cursorPos != 0)
                        {
                            DeleteCharAt(cursorPos - 1);
                            break;
                        }

                        terminal.Bell();
                        break;
                    case 1302:
                        if (cursorPos != 0)
                        {
                            DeleteCharAt(cursorPos - 1);
                            break;
                        }

                        terminal.Bell();
                        break;
                    // The line is executed first and only then stored in history, so history holds
                    // the raw text even if it failed. An empty line just shows a new prompt and is
                    // not stored. In both cases the buffer, cursor and pendingLine are reset for
                    // the next line.
                    case 13:
                        terminal.Write("\r\n");
                        if (lineBuffer.Length > 0)
                        {
                            string text = lineBuffer.ToString();
                            ExecuteCommand(text);
                            history.Add(text);
                            historyIndex = history.Count - 1;
                        }
                        else
                        {
                            terminal.Write(Prompt);
                        }
                        lineBuffer = new StringBuilder();
                        cursorPos = 0;
                        pendingLine = "";
                        break;
                    // Steps back through history. With history [a, b] after a command,
                    // historyIndex is 1: the first press shows b and leaves 0, the second shows a
                    // and leaves -1, and a third rings the bell. If historyIndex equals Count
                    // after moving down, it is pulled back by 2 so the entry just shown is not
                    // repeated.
                    case 1001:
                        if (historyIndex == history.Count)
                        {
                            historyIndex -= 2;
                        }
                        if (history.Count > 0 && historyIndex >= 0)
                        {
                            string text2 = history[historyIndex--];
                            lineBuffer = new StringBuilder();
                            lineBuffer.Append(text2);
                            cursorPos = text2.Length;
                            RedrawLine();
                        }
                        else
                        {
                            terminal.Bell();
                        }
                        break;
                    // Steps forward through history. From -1 the index jumps to 1, so with [a, b]
                    // it shows b and leaves the index at 2. Then, at 2, which equals Count, it
                    // restores pendingLine, or rings the bell if that is empty.
                    case 1002:
                        if (history.Count > 0)
                        {
                            if (historyIndex < 0)
                            {
                                historyIndex = 1;
                            }

                            if (historyIndex == history.Count)
                            {
                                if (pendingLine.Length > 0)
                                {
                                    lineBuffer = new StringBuilder();
                                    lineBuffer.Append(pendingLine);
                                    cursorPos = pendingLine.Length;
                                    RedrawLine();
                                    pendingLine = "";
                                }
                                else
                                {
                                    terminal.Bell();
                                }
                            }
                            else
                            {
                                string text3 = history[historyIndex++];
                                lineBuffer = new StringBuilder();
                                lineBuffer.Append(text3);
                                cursorPos = text3.Length;
                                RedrawLine();
                            }
                        }
                        else
                        {
                            terminal.Bell();
                        }
                        break;
                    case 1301:
                        terminal.Bell();
                        break;
                    // Any other code is treated as a character to place at the cursor.
                    default:
                        HandleChar(d);
                        pendingLine = lineBuffer.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Kills and clears the registered process. A kill failure is logged, and the process is
        /// still cleared by the finally block. Calling it with no process registered does nothing.
        /// </summary>
        private void KillCurrentProcess()
        {
            lock (this)
            {
                if (GetCurrentProcess() != null)
                {
                    try
                    {
                        GetCurrentProcess().Kill();
                        log.Warn("Killed current process");
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to kill process: {0}", ex, ex.Message);
                    }
                    finally
                    {
                        SetCurrentProcess(null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs a script line by line for exec sessions, skipping empty lines. Every line runs even
        /// after an earlier failure. The channel is closed with success or error afterwards, unless
        /// a process is still registered; in that case it is left open.
        /// </summary>
        internal void ExecuteScript(string script)
        {
            string[] array = script.Split(new char[1]
            {
                '\n'
            }, StringSplitOptions.RemoveEmptyEntries);
            int num = 0;
            string[] array2 = array;
            foreach (string line in array2)
            {
                int num2 = ExecuteCommand(line);
                log.Debug("Exit status: " + num2);
                if (num2 != 0)
                {
                    num = exitStatus;
                }
            }
            bool flag = true;
            lock (this)
            {
                if (GetCurrentProcess() != null)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                if (num == 0)
                {
                    CloseSuccess();
                }
                else
                {
                    CloseError();
                }
            }
        }

        /// <summary>
        /// Evaluates one line and returns 0 on success or 1 on any exception. The result is also
        /// kept in exitStatus. Only the exact words exit or quit, in any letter case, close the
        /// channel instead. In every other case a prompt is written afterwards, including after
        /// errors.
        /// </summary>
        internal int ExecuteCommand(string command)
        {
            log.Debug("Executing command: '" + command + "'");
            try
            {
                if (command.ToLower() == "exit" || command.ToLower() == "quit")
                {
                    CloseSuccess();
                    return 0;
                }

                // The engine result is turned into plain objects first so that JsonSerializer can
                // print it.
                object obj = JavaScriptEngine.DecomposeObject(engine.Execute(command));

                // Declarations starting with "var " after trimming are run without echoing their
                // result.
                if (!command.Trim().StartsWith("var "))
                {
                    terminal.Write(JsonSerializer.SerializeObject(obj, JsonFormat.Pretty));
                    terminal.Write("\r\n");
                }

                exitStatus = 0;
            }
            catch (Exception ex)
            {
                exitStatus = 1;
                // Script runtime and parse errors go through ReportScriptError. Any other
                // exception is logged with its stack and shown briefly.
                if (ex is JavaScriptException)
                {
                    ReportScriptError(ex as JavaScriptException);
                }
                else if (ex is ParserException)
                {
                    ReportScriptError(ex as ParserException);
                }
                else
                {
                    log.Error(ex.ToString(), ex);
                    terminal.Write("ERROR: " + ex.Message + "\r\n\r\n");
                }
            }

            terminal.Write(Prompt);

            return exitStatus;
        }

        /// <summary>
        /// Inserts at index without moving cursorPos, then repaints the line.
        /// </summary>
        private void PutCharAt(int index, char ch)
        {
            lineBuffer.Insert(index, ch);
            RedrawLine();
        }

        /// <summary>
        /// The cursor advances only when the insert lands at or before it. For "abc" with the
        /// cursor at 1, inserting x gives "axbc" and puts the cursor at 2.
        /// </summary>
        private void InsertCharAt(int index, char ch)
        {
            SaveLineLength();
            lineBuffer.Insert(index, ch);

            if (cursorPos >= index)
            {
                cursorPos++;
            }

            RedrawLine();
        }

        /// <summary>
        /// The cursor moves back only when the removed character was before it, so deleting at
        /// index 2 with the cursor at 3 leaves it at 2.
        /// </summary>
        private void DeleteCharAt(int index)
        {
            SaveLineLength();
            lineBuffer.Remove(index, 1);

            if (cursorPos > index)
            {
                cursorPos--;
            }

            RedrawLine();
        }

        /// <summary>
        /// Advances cursorPos by the full text length whatever the index, so it matches the cursor
        /// only when index equals cursorPos.
        /// </summary>
        private void InsertStringAt(int index, string text)
        {
            SaveLineLength();

            lineBuffer.Insert(index, text);
            cursorPos += text.Length;

            RedrawLine();
        }

        /// <summary>
        /// Echoes only the new character instead of redrawing, which keeps the screen in sync only
        /// while the cursor is at the end of the buffer.
        /// </summary>
        public void AppendChar(char ch)
        {
            SaveLineLength();

            lineBuffer.Append(ch);
            cursorPos++;

            terminal.Write(ch);
        }

        public void AppendString(string text)
        {
            SaveLineLength();

            lineBuffer.Append(text);
            cursorPos += text.Length;

            terminal.Write(text);
        }

        public int GetCursorPosition()
        {
            return cursorPos;
        }

        /// <summary>
        /// Clamps positions past the end to the buffer length. The terminal cursor is not moved
        /// here.
        /// </summary>
        public void SetCursorPosition(int position)
        {
            if (lineBuffer.Length < position)
            {
                cursorPos = lineBuffer.Length;
            }
            else
            {
                cursorPos = position;
            }
        }

        private char GetLastChar()
        {
            return lastChar;
        }

        private void SetLastChar(char ch)
        {
            lastChar = ch;
        }

        public bool IsInsertMode()
        {
            return insertMode;
        }

        public void SetInsertMode(bool value)
        {
            insertMode = value;
        }

        /// <summary>
        /// Repaints the whole line from its start. For "axbc" after an insert at startCursorPos 1,
        /// it moves left 1, erases, writes four characters, then moves left 4 - 2 = 2 so the
        /// terminal cursor sits at cursorPos.
        /// </summary>
        public void RedrawLine()
        {
            terminal.CursorLeft(startCursorPos);
            terminal.EraseToEndOfLine();
            terminal.Write(lineBuffer.ToString());

            if (cursorPos < lineBuffer.Length)
            {
                terminal.CursorLeft(lineBuffer.Length - cursorPos);
            }
        }

        /// <summary>
        /// Returns false at the end of the buffer so the caller can ring the bell. The same happens
        /// at column 0 in MoveCursorLeft.
        /// </summary>
        private bool MoveCursorRight()
        {
            if (cursorPos < lineBuffer.Length)
            {
                cursorPos++;
                terminal.CursorRight(1);
                return true;
            }

            return false;
        }

        private bool MoveCursorLeft()
        {
            if (cursorPos <= 0)
            {
                return false;
            }

            cursorPos--;
            terminal.CursorLeft(1);
            return true;
        }

        private bool IsCursorAtEnd()
        {
            return cursorPos == lineBuffer.Length;
        }

        /// <summary>
        /// At the end of the line the character is appended and echoed directly. Otherwise insert
        /// mode goes through InsertCharAt, and the other mode goes through PutCharAt; both repaint
        /// the line.
        /// </summary>
        private void HandleChar(int ch)
        {
            if (IsCursorAtEnd())
            {
                AppendChar((char)ch);
            }
            else if (IsInsertMode())
            {
                InsertCharAt(cursorPos, (char)ch);
            }
            else
            {
                PutCharAt(cursorPos, (char)ch);
            }
        }

        private void SaveLineLength()
        {
            previousLength = lineBuffer.Length;
        }

        /// <summary>
        /// Shared by the close, EOF and channel-closed paths. It stops any tracked process before
        /// the engine is disposed.
        /// </summary>
        private void Cleanup()
        {
            KillCurrentProcess();
            engine.Dispose();
        }

        public void OnExtendedData(int a, byte[] b)
        {
            log.Debug("OnExtendedData(type=" + a + ")");
        }

        /// <summary>
        /// Sends the last command's exitStatus as the channel's exit status before closing.
        /// </summary>
        internal void CloseError()
        {
            log.Info("CloseError(status=" + exitStatus + ")");
            Cleanup();
            channel.SetExitStatus(exitStatus);
            channel.Close();
        }

        internal void CloseSuccess()
        {
            log.Info("CloseSuccess()");
            Cleanup();
            channel.SetExitStatus(0);
            channel.Close();
        }

        public void OnChannelClosed()
        {
            log.Debug("Closed admin shell");
            Cleanup();
        }

        /// <summary>
        /// Ends the shell's resources and reports status 0, but does not close the channel itself.
        /// </summary>
        public void OnChannelEOF()
        {
            log.Debug("OnChannelEOF()");
            Cleanup();
            channel.SetExitStatus(0);
        }

        public void OnChannelError(Exception a, string b)
        {
            log.Debug(b, a);
        }

        public void OnChannelOpen()
        {
            log.Debug("Shell ready");
        }

        public void OnMiscPacket(byte a, byte[] b, int c, int d)
        {
            log.Debug("OnMiscPacket(" + a + ")");
        }

        /// <summary>
        /// Logs the error through the engine, then lets the engine extension format it and write it
        /// through WriteScriptError.
        /// </summary>
        private void ReportScriptError(Exception error)
        {
            engine.LogScriptEngineException(error);
            ScriptEngineExtension.WriteScriptError(engine, error, new Action<string>(WriteScriptError));
        }

        private void WriteScriptError(string message)
        {
            // Terminals need CRLF, so "a\nb" becomes "a\r\nb" and each line of a multi-line error
            // starts at column 0.
            message = message.Replace("\n", "\r\n");
            terminal.Write("ERROR: " + message + "\r\n\r\n");
        }
    }
}
