/*
 * Runs each StorageDatabase job against the same four-row table, on a JetLocalDatabase directly
 * and through a RemoteDatabase over a local TCPServer. It also checks that a refused statement
 * throws locally but leaves the bridge usable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Evraro.EvraroReport.StorageDatabase;
using Evraro.EvraroReport.TCPBridge;
using Xunit;

/// <summary>Each job on a JetLocalDatabase, and through the bridge to one.</summary>
public class StorageDatabaseTests
{
	private static StorageDatabase Open(bool remote)
	{
		// GetTempFileName creates an empty file, which opens as an empty database, and each call
		// gets its own file.
		JetLocalDatabase local = new JetLocalDatabase(Path.GetTempFileName());
		// Port 0 lets the system choose a free port, which is read back through server.Port.
		TCPServer server = new TCPServer(0, local);

		local.Open();
		local.ExecuteNonQuery("CREATE TABLE t (id INTEGER, name TEXT); INSERT INTO t VALUES (1, 'a'), (2, 'b'), (3, 'c'), (4, NULL)");
		server.Start();
		return remote ? new RemoteDatabase(new TCPClient("localhost", server.Port) { Timeout = 500 }) : local;
	}

	[Theory, InlineData(false), InlineData(true)]
	public void PagedQuery(bool remote)
	{
		// Offset 1 with at most 2 rows skips id 1 and gives ids 2 and 3, as long values.
		Assert.Equal(new object[] { 2L, 3L }, Open(remote).ExecuteQuery("SELECT id FROM t", 1, 2).Tables["Table"].Rows.Cast<DataRow>().Select(row => row[0]));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void Statement(bool remote)
	{
		Assert.Equal(2, Open(remote).ExecuteNonQuery("UPDATE t SET name = 'x' WHERE id < 3"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void Scalar(bool remote)
	{
		StorageDatabase database = Open(remote);

		Assert.Equal(4L, database.ExecuteScalar("SELECT COUNT(*) FROM t"));
		Assert.Equal(DBNull.Value, database.ExecuteScalar("SELECT name FROM t WHERE id = 4"));
		Assert.Null(database.ExecuteScalar("SELECT id FROM t WHERE id = 5"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TableSchema(bool remote)
	{
		Assert.Equal(new object[] { "id", "name" }, Open(remote).GetTableSchema("t").Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"]));
	}

	[Fact]
	public void WrongStatement()
	{
		StorageDatabase remote = Open(true);

		Assert.ThrowsAny<DbException>(() => Open(false).ExecuteNonQuery("UPDATE nowhere SET id = 1"));
		// The server sends no response for the refused statement, and the next statement on the
		// same connection still gets its count of 1.
		Assert.Equal(-1, remote.ExecuteNonQuery("UPDATE nowhere SET id = 1"));
		Assert.Equal(1, remote.ExecuteNonQuery("DELETE FROM t WHERE id = 1"));
	}
}
