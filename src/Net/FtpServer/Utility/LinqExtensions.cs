using System;
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Collection of useful extension methods.
    /// </summary>
    static class LinqExtensions
    {
        /// <summary>
        /// Concatenates the specified string array into another string.
        /// </summary>
        /// <param name="source">A list of values.</param>
        /// <param name="separator">An optional separator between the list entries, defaults to ", ".</param>
        public static string Join<T>(this IEnumerable<T> source, string separator = ", ")
        {
            // Each element is converted with ToString, and null elements become empty strings; an
            // empty source yields an empty string.
            return String.Join(separator, source);
        }
    }
}
