/*
 * Declares the operations that local and remote storage share: paged query, non-query, scalar,
 * column schema, open and close.
 */
using System.Data;

namespace Evraro.EvraroReport.StorageDatabase
{
	public abstract class StorageDatabase
	{
		public abstract DataSet ExecuteQuery(string sql, int indexOffset, int maxResults);
		public abstract int ExecuteNonQuery(string sql);
		public abstract object ExecuteScalar(string sql);
		public abstract DataTable GetTableSchema(string tableName);
		public abstract void Open();
		public abstract void Close();
	}
}
