/*
 * Provides an IDbConnection type under the SQL Server Compact namespace whose every member, the
 * constructor included, throws NotSupportedException. Code can compile against the type, but
 * creating or using a connection fails at run time.
 */
using System;

namespace System.Data.SqlServerCe
{
	public class SqlCeConnection : IDbConnection, IDisposable
	{
		/// <summary>
		/// Throws before any state exists, so no instance can be obtained and the other members are
		/// never reached on a live object.
		/// </summary>
		public SqlCeConnection(string connectionString)
		{
			throw new NotSupportedException();
		}
		
		public string ConnectionString
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		
		public int ConnectionTimeout
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		
		public string Database
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		
		public ConnectionState State
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		
		public IDbTransaction BeginTransaction()
		{
			throw new NotSupportedException();
		}
			
		
		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			throw new NotSupportedException();
		}
		
		public void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}
			
		public void Close()
		{
			throw new NotSupportedException();
		}
			
		public IDbCommand CreateCommand()
		{
			throw new NotSupportedException();
		}
			
		public void Dispose()
		{
			throw new NotSupportedException();
		}
			
		public void Open()
		{
			throw new NotSupportedException();
		}
	}
}
