/*
 * Describes one JSON database index and converts values for it. The query text is split at its
 * first dot. The part before the dot is a path pattern in which each asterisk matches one path
 * segment, and the part after it is a property path. The data type picks the CLR type and the
 * storage table name, and ConvertValue turns raw values into the stored form, mapping null to
 * DBNull.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript.Indexing
{
    internal class JsonDBIndex
    {
        /// <summary>
        /// Built by MatchesPath on its first call and reused after that, so later changes to Query
        /// do not change which paths match.
        /// </summary>
        private Regex pathRegex;

        private long indexId;

        private string queryText;

        private JsonDBIndexDataType dataType;

        private string evaluatorText;

        public long IndexID
        {
            get
            {
                return indexId;
            }
            set
            {
                indexId = value;
            }
        }

        public string Query
        {
            get
            {
                return queryText;
            }
            set
            {
                queryText = value;
            }
        }

        public JsonDBIndexDataType Type
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        public string Evaluator
        {
            get
            {
                return evaluatorText;
            }
            set
            {
                evaluatorText = value;
            }
        }

        public JsonDBIndex(long id, string query, JsonDBIndexDataType type, string eval)
        {
            Type = type;
            Query = query;
            IndexID = id;
            Evaluator = eval;
        }

        public Type GetClrType()
        {
            return Type switch
            {
                JsonDBIndexDataType.Date => typeof(DateTime),
                JsonDBIndexDataType.Number => typeof(double),
                JsonDBIndexDataType.String => typeof(string),
                JsonDBIndexDataType.Boolean => typeof(bool),
                _ => throw new InvalidCastException(),
            };
        }

        public string GetTableName()
        {
            return Type switch
            {
                JsonDBIndexDataType.Date => "Dates",
                JsonDBIndexDataType.Number => "Numbers",
                JsonDBIndexDataType.String => "Strings",
                JsonDBIndexDataType.Boolean => "Booleans",
                _ => throw new InvalidCastException(),
            };
        }

        public string GetPathPattern()
        {
            int num = Query.IndexOf(".");
            if (num < 0)
            {
                return Query;
            }
            return Query.Substring(0, num);
        }

        public string GetPropertyPath()
        {
            int num = Query.IndexOf(".");
            if (num < 0)
            {
                return null;
            }
            return Query.Substring(num + 1);
        }

        public bool MatchesPath(string path)
        {
            if (pathRegex == null)
            {
                pathRegex = new Regex("^" + GetPathPattern().Replace("*", "[^/\\.]*") + "$");
            }
            return pathRegex.IsMatch(path);
        }

        internal object ConvertValue(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            // Booleans are stored as 1 or 0, and the value must already be a bool for the cast to
            // succeed.
            if (Type == JsonDBIndexDataType.Boolean)
            {
                if (!(bool)value)
                {
                    return 0;
                }
                return 1;
            }
            // Only strings that contain "UTC" are parsed with this fixed weekday, day, month, year
            // and time format ending in UTC, and are read as universal time. Any other date value
            // falls through to Convert.ChangeType.
            if (Type == JsonDBIndexDataType.Date && value is string text && text.Contains("UTC"))
            {
                return DateTime.ParseExact(value.ToString(), "ddd, dd MMM yyyy HH':'mm':'ss 'UTC'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
            }
            if (Type == JsonDBIndexDataType.String)
            {
                return value.ToString();
            }
            // Number and remaining Date values become double or DateTime. An undefined type throws
            // InvalidCastException from GetClrType.
            return Convert.ChangeType(value, GetClrType());
        }
    }
}
