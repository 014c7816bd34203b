using System;
using System.Collections.Generic;
using System.CommandLine;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Console
{
    /// <summary>
    /// Misc extensions for the command class
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>
        /// Formats command path as "Command.SubCommand.Method". THis is not the same as a FQN. "CompleteFTP" is the root command which us ignored here.
        /// </summary>
        /// <param name="command">Command object</param>
        /// <param name="separator">Path element separator</param>
        /// <param name="includeThis">Always include this command</param>
        /// <returns></returns>
        public static string GetPathString(this Symbol command, string separator = ".", bool includeThis = true, bool includeRoot = false)
        {
            // Each name gets its first letter upper-cased, e.g. "user" and "add" give "User.Add";
            // an empty name would throw here.
            var path = command.GetPath(includeThis, includeRoot).Select(c => $"{char.ToUpper(c.Name[0])}{c.Name.Substring(1)}");
            return string.Join(separator, path);
        }

        /// <summary>
        /// Gets command path from the root command to this command (depth-first)
        /// </summary>
        /// <param name="command">Command object</param>
        /// <param name="includeThis">Include this command in result</param>
        /// <returns>List of commands</returns>
        public static IEnumerable<Symbol> GetPath(this Symbol command, bool includeThis = true, bool includeRoot = false)
        {
            var result = new List<Symbol>();
            var c = command;
            // The walk stops at the root command unless includeRoot is set, and also stops at a
            // symbol with no parent.
            while (c != null && (includeRoot || !(c is RootCommand)))
            {
                // Excluding this command still walks through it, so only its parents are returned.
                if (includeThis || c != command)
                    result.Insert(0, c);

                // Only the first parent is followed, so a symbol reachable by several parents
                // yields one path.
                c = c.Parents.FirstOrDefault();
            }

            return result;
        }


    }
}
