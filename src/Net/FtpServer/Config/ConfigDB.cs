/*
 * Binds GUID, string and byte-array values to any IDbCommand as Devart SQLite parameters, and
 * builds a configuration store at a given path. Each AddParameter overload creates a parameter,
 * adds it to the command and returns the index that Parameters.Add reports. Create creates and
 * seeds a SqliteConfigStore, then shuts it down.
 */
using System;
using System.Data;
using System.Xml.XPath;

namespace EnterpriseDT.Net.FtpServer.Config
{
    /// <summary>
    /// Extension method for IDbCommand object
    /// </summary>
    public static class IDbCommandEx
    {
        /// <summary>
        /// Add GUID parameter
        /// </summary>
        public static int AddParameter(this IDbCommand command, string name, Guid value)
        {
            IDbDataParameter parameter = new Devart.Data.SQLite.SQLiteParameter(name, Devart.Data.SQLite.SQLiteType.Guid);
            parameter.Value = value;
            return command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Add string parameter
        /// </summary>
        public static int AddParameter(this IDbCommand command, string name, string value, bool isLongString = false)
        {
            IDbDataParameter parameter = new Devart.Data.SQLite.SQLiteParameter(name, value);
            return command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Add byte array parameter
        /// </summary>
        public static int AddParameter(this IDbCommand command, string name, byte[] value)
        {
            IDbDataParameter parameter = new Devart.Data.SQLite.SQLiteParameter(name, Devart.Data.SQLite.SQLiteType.Blob);
            // A null array gets a size of zero; otherwise the size is the array length, so a
            // 3-byte array gives Size 3.
            parameter.Size = (value != null) ? value.Length : 0;
            parameter.Value = value;
            return command.Parameters.Add(parameter);
        }
    }

    public class ConfigCreator
    {
        public static void Create(string path)
        {
            SqliteConfigStore cs = new SqliteConfigStore(path);
            cs.CreateStore(path);
            // Settings are written only after CreateStore has run, and ShutdownStore is called
            // last.
            cs.InitializeServerSettings(path);
            cs.ShutdownStore();
        }
    }
}
