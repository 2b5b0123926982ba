// A stand-in for the Windows-only Jet OLE DB provider: Data Source is an existing SQLite file.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>Opens Data Source read-write, so a missing file fails at Open; answers the Columns schema.</summary>
	public class OleDbConnection : SqliteConnection
	{
		public OleDbConnection(string connectionString)
			: base("Mode=ReadWrite;Data Source=" + new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"])
		{
		}

		public override DataTable GetSchema(string collectionName, string[] restrictions)
		{
			DataTable columns = new DataTable("Columns");
			SqliteCommand command = CreateCommand();

			command.CommandText = "SELECT $t AS TABLE_NAME, name AS COLUMN_NAME, cid + 1 AS ORDINAL_POSITION, type AS DATA_TYPE, \"notnull\" = 0 AS IS_NULLABLE FROM pragma_table_info($t)";
			command.Parameters.AddWithValue("$t", restrictions[2]);
			columns.Load(command.ExecuteReader());
			return columns;
		}
	}

	/// <summary>Fill works through any DbCommand, so the adapter needs nothing of its own.</summary>
	public class OleDbDataAdapter : DbDataAdapter
	{
	}
}
