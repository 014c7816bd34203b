using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Screens filenames for access using the rules defined
    /// by the filename filter settings.
    /// </summary>
    public class FilenameFilterer
    {
        #region Private Members

        FilenameFilterSettings filenameFilterSettings;
        List<string> RegularExpressions;
        #endregion

        #region Construction

        /// <summary>
        /// Creates a filename filterer with default settings.
        /// </summary>
        internal FilenameFilterer() { RegularExpressions = new List<string>(); filenameFilterSettings = new FilenameFilterSettings(); }

        /// <summary>
        /// Creates a filename filterer with the specified filter.
        /// </summary>
        /// <param name="filterXML">Expresses the filter rules</param>
        internal FilenameFilterer(string filterXML)
        {
            RegularExpressions = new List<string>();
            filenameFilterSettings = new FilenameFilterSettings();

            if (!string.IsNullOrEmpty(filterXML)) { filenameFilterSettings.UnMarshallXML(filterXML); }

            foreach (string filter in filenameFilterSettings.Filters)
            {
                bool isRegEx = filter.StartsWith("regex:", true, null);
                RegularExpressions.Add(isRegEx ? filter.Substring(6) : wildcardToRegexp(filter));
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Determines whether the specified file system object can be seen
        /// by the user.
        /// </summary>
        /// <param name="fileSystemObject">The fileSystemObject to test for visibility</param>
        /// <returns>True iff the fileSystemObject is visible</returns>
        internal bool Accept(string fileSystemObject)
        {
            bool fileIsMatched = false;

            foreach (string regEx in RegularExpressions)
            {
                if (match(fileSystemObject, regEx)) { fileIsMatched = true; break; }
            }

            return (filenameFilterSettings.MatchingFilesBlocked && fileIsMatched)
                || (!filenameFilterSettings.MatchingFilesBlocked && !fileIsMatched) ? false : true;
        }
        #endregion

        #region Private Methods
        private bool match(string value, string regularExpression)
        {
            return Regex.Match(value, regularExpression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Value == value;
        }
        private string wildcardToRegexp(string filter)
        {
            if (filter == null)
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder();
            char[] chars = filter.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '*')
                {
                    buffer.Append(".*");
                }
                else if (chars[i] == '?')
                {
                    buffer.Append(".?");
                }
                else if ("+()^$.{}[]|\\".IndexOf(chars[i]) != -1)
                {
                    buffer.Append('\\').Append(chars[i]);
                }
                else
                {
                    buffer.Append(chars[i]);
                }
            }

            return buffer.ToString().ToLower();
        }
        #endregion
    }
}
