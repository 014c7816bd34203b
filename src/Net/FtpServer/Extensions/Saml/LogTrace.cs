/*
 * Routes the SAML library's trace output into the server's "SAML" logger. Each trace event type
 * maps to a logger level, and messages are split into lines and then into chunks of at most 1000
 * characters before logging.
 */
using System;
using System.Diagnostics;
using EnterpriseDT.Util.Debug;
using dk.nita.saml20.Utils;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml {
    public class LogTrace : ITrace {
        static Logger log = EnterpriseDT.Util.Debug.Logger.GetLogger("SAML");

        public bool ShouldTrace(TraceEventType eventType) {
            return log.IsEnabledFor(LogLevel(eventType));
        }

        /// <summary>
        /// Error and Critical map to ERROR and Warning maps to WARN. Every other event type,
        /// Information and Verbose among them, maps to DEBUG.
        /// </summary>
        Level LogLevel(TraceEventType eventType) {
            switch(eventType) {
                case TraceEventType.Error:
                case TraceEventType.Critical:
                    return Level.ERROR;
                    
                case TraceEventType.Warning:
                    return Level.WARN;

                default: 
                    return Level.DEBUG;
            }
        }

        public void TraceData(TraceEventType eventType, string[] messageParts) {
            Level level = LogLevel(eventType);

            if (log.IsEnabledFor(level)) {
                // The parts are joined with no separator, split on newlines, and any carriage
                // returns are stripped. An empty line produces no log entry because the inner loop
                // does not run.
                foreach (var part in string.Join("", messageParts).Split('\n')) {
                    var line = part.Replace("\r", "");
                    // A 2500-character line is logged as three entries of 1000, 1000 and 500
                    // characters.
                    for (int i = 0; i < line.Length; i += 1000) {
                        log.Log(level, line.Substring(i, Math.Min(line.Length - i, 1000)));
                    }
                }
            }

        }
    }
}
