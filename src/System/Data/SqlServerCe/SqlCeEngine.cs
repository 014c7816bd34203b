using System;
using System.Data.SqlServerCe;



namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Class to represent the SQL server database engine in Microsoft SQL server (SQL Server CE Database Engine)
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        /// <summary>
        /// String that represents the local connection of the database engine
        /// </summary>
        private string _localConnectionString;
        /// <summary>
        /// Property that retrieves and modifies the local connection of the database engine
        /// </summary>
        public string LocalConnectionString
        {
            // Null until code in this assembly assigns it. Other assemblies can read the string
            // but cannot change it.
            get => _localConnectionString;
            internal set => _localConnectionString = value;
        }
        /// <summary>
        /// Method to clean up resources created by the database engine
        /// </summary>
        public void Dispose()
        {
        }
    }
}
