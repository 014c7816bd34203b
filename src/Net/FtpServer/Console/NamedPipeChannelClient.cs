using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Console
{
    /// <summary>
    /// Admin channel client using Named Pipes for Windows IPC
    /// </summary>
    public class NamedPipeChannelClient : IAdminChannelClient
    {
        /// <summary>
        /// Returns the path as given to the constructor, not the derived pipe name.
        /// </summary>
        public string ChannelPath => originalPath;
        
        public NamedPipeChannelClient(string path)
        {
            // Store original path for compatibility
            this.originalPath = path;
            // The pipe name is fixed here; an empty or null path maps to a default name rather
            // than failing.
            this.pipeName = ConvertPathToPipeName(path);
        }

        public string Execute(string command)
        {
            try
            {
                using (var client = new NamedPipeClientStream(
                    ".",                    // local machine
                    pipeName,              // pipe name
                    PipeDirection.InOut,   // bidirectional
                    PipeOptions.None))     // no special options
                {
                    // Connect with timeout
                    client.Connect(5000); // 5 second timeout
                    
                    // Send command
                    var writer = new StreamWriter(client, Encoding.UTF8, 1024, leaveOpen: true);
                    writer.AutoFlush = true;
                    
                    using (writer)
                    using (var reader = new StreamReader(client, Encoding.UTF8, detectEncodingFromByteOrderMarks: false, bufferSize: 1024, leaveOpen: true))
                    {
                        // Blank lines are dropped so the server only sees real commands; each is
                        // sent as its own line.
                        foreach (var cmd in command.Split('\n').Where(c => !string.IsNullOrWhiteSpace(c)))
                        {
                            log.Debug("COMMAND: {0}", cmd);
                            writer.WriteLine(cmd);
                        }

                        // The EOT character marks the end of the command batch, so the server
                        // knows to reply without the client closing the pipe.
                        writer.Write((char)4); // EOT
                        writer.Flush();
                        
                        // Read response
                        var response = reader.ReadLine();
                        string line;
                        while (response != null && (line = reader.ReadLine()) != null)
                        {
                            response += "\n" + line;
                        }
                        
                        // All reply lines are read until the server closes the pipe; the loop
                        // splits them again for logging.
                        if (log.DebugEnabled && !string.IsNullOrEmpty(response))
                        {
                            foreach (var responseLine in response.Trim().Replace("\r", "").Split('\n'))
                            {
                                log.Debug("RESPONSE: {0}", responseLine);
                            }
                        }

                        // Null if the server closes the pipe before sending a line.
                        return response;
                    }
                }
            }
            catch (TimeoutException ex)
            {
                throw new IOException($"Cannot connect to admin channel '{pipeName}'. Ensure CompleteFTP service is running with admin channel enabled.", ex);
            }
            catch (IOException ex)
            {
                // IOException covers both connect and read/write failures, so mid-exchange errors
                // are also reported as a connection failure.
                throw new IOException($"Cannot connect to admin channel '{pipeName}'. Ensure CompleteFTP service is running with admin channel enabled.", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denied on the pipe is raised as InvalidOperationException so callers can
                // tell it apart from an unreachable service.
                throw new InvalidOperationException($"Permission denied accessing admin channel '{pipeName}'. Ensure you are running as Administrator or have appropriate permissions.", ex);
            }
        }
        
        /// <summary>
        /// Each Execute opens and disposes its own pipe, so no state is held between calls.
        /// </summary>
        public void Dispose()
        {
            // Nothing to dispose for named pipe client
            // Named pipe connection is per-request
        }
        
        /// <summary>
        /// Convert a file path to a valid named pipe name
        /// </summary>
        internal static string ConvertPathToPipeName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "CompleteFTP_Admin";
            }
            
            // Extract filename without extension and directory
            var filename = Path.GetFileNameWithoutExtension(path);
            
            // If no filename (e.g., just ".pipe"), use a default
            if (string.IsNullOrEmpty(filename))
            {
                filename = "Admin";
            }
                        
            // Replace any invalid characters with underscores
            var invalidChars = Path.GetInvalidFileNameChars();
            foreach (var c in invalidChars)
            {
                // Invalid file name characters become underscores, e.g. "a|b.pipe" yields
                // "CompleteFTP_a_b".
                filename = filename.Replace(c, '_');
            }
            return $"CompleteFTP_{filename}";
        }
        

        private string pipeName;
        private readonly string originalPath;
        private static readonly Logger log = Logger.GetLogger("NamedPipeChannelClient");
    }
}
