/*
 * Runs SQL on a connection and adapter that a subclass must assign, holding one lock for every
 * call so only one thread uses the shared connection and adapter at a time. Each call creates a
 * command, runs it and disposes it while still inside the lock.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Evraro.EvraroReport.StorageDatabase
{
	public abstract class LocalDatabase : StorageDatabase
	{
		protected object m_DBLock = new object();
		protected DbConnection m_Connection;
		protected DbDataAdapter m_Adapter;

		public override DataSet ExecuteQuery(string sql, int indexOffset, int maxResults)
		{
			DataSet localDataSet = new DataSet();
			DbCommand selectCommand;

			lock (m_DBLock)
			using (selectCommand = m_Connection.CreateCommand())
			{
				selectCommand.CommandText = sql;
				m_Adapter.SelectCommand = selectCommand;
				// Fill skips indexOffset rows and keeps at most maxResults in a table named Table,
				// so offset 20 with max 10 gives rows 21 to 30.
				m_Adapter.Fill(localDataSet, indexOffset, maxResults, "Table");
			}

			return localDataSet;
		}

		public override int ExecuteNonQuery(string sql)
		{
			DbCommand sqlCommand;
			int rowsAffected;

			lock (m_DBLock)
			using (sqlCommand = m_Connection.CreateCommand())
			{
				sqlCommand.CommandText = sql;
				rowsAffected = sqlCommand.ExecuteNonQuery();
			}
			return rowsAffected;
		}

		public override object ExecuteScalar(string sql)
		{
			DbCommand sqlCommand;
			object reply;

			lock (m_DBLock)
			using (sqlCommand = m_Connection.CreateCommand())
			{
				sqlCommand.CommandText = sql;
				reply = sqlCommand.ExecuteScalar();
			}

			return reply;
		}

		public override DataTable GetTableSchema(string tableName)
		{
			string[] restrictions = new string[4];
			// The Columns restrictions run catalog, schema, table, column; only the table slot is
			// set, and the null slots match anything.
			restrictions[2] = tableName;
			DataTable tableData;

			lock (m_DBLock)
			{
				tableData = m_Connection.GetSchema("Columns", restrictions);
			}

			return tableData;
		}

		public override void Open()
		{
			lock (m_DBLock)
			{
				m_Connection.Open();
			}
		}
		
		public override void Close()
		{
			lock (m_DBLock)
			{
				m_Connection.Close();
			}
		}
	}
}
