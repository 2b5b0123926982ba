using System;
using System.Data;
using System.Globalization;

namespace Evraro.EvraroReport.TCPBridge
{
	/// <summary>Asks for a page of a query's rows.</summary>
	public class ExecuteQueryCommand : BridgeMessage
	{
		public string[] Prepare(string sql, int indexOffset, int maxResults)
		{
			return new string[] { sql, indexOffset.ToString(), maxResults.ToString() };
		}

		public override string[] Receive(StorageDatabase.StorageDatabase database, string[] payload)
		{
			return ToXml(database.ExecuteQuery(payload[0], int.Parse(payload[1]), int.Parse(payload[2])));
		}
	}

	/// <summary>The page of rows, with its schema.</summary>
	public class ExecuteQueryResponse : BridgeMessage
	{
		public DataSet ReturnedDataSet
		{
			get { return FromXml(); }
		}
	}

	/// <summary>Asks to run a statement.</summary>
	public class ExecuteNonQueryCommand : BridgeMessage
	{
		public override string[] Receive(StorageDatabase.StorageDatabase database, string[] payload)
		{
			return Prepare(database.ExecuteNonQuery(payload[0]).ToString());
		}
	}

	/// <summary>The rows that the statement affected.</summary>
	public class ExecuteNonQueryResponse : BridgeMessage
	{
		public int ReturnedRowCount
		{
			get { return int.Parse(m_Payload[0]); }
		}
	}

	/// <summary>Asks for a query's first value.</summary>
	public class ExecuteScalarCommand : BridgeMessage
	{
		public override string[] Receive(StorageDatabase.StorageDatabase database, string[] payload)
		{
			object scalar = database.ExecuteScalar(payload[0]);

			return new string[] { Convert.GetTypeCode(scalar).ToString(), Convert.ToString(scalar, CultureInfo.InvariantCulture) };
		}
	}

	/// <summary>The value with its type code, where Empty stands for null.</summary>
	public class ExecuteScalarResponse : BridgeMessage
	{
		public object ReturnedScalar
		{
			get
			{
				TypeCode code = Enum.Parse<TypeCode>(m_Payload[0]);

				return (code == TypeCode.Empty) ? null : (code == TypeCode.DBNull) ? DBNull.Value : Convert.ChangeType(m_Payload[1], code, CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>Asks for a table's columns.</summary>
	public class GetTableSchemaCommand : BridgeMessage
	{
		public override string[] Receive(StorageDatabase.StorageDatabase database, string[] payload)
		{
			DataSet data = new DataSet();

			data.Tables.Add(database.GetTableSchema(payload[0]));
			return ToXml(data);
		}
	}

	/// <summary>The table's columns.</summary>
	public class GetTableSchemaResponse : BridgeMessage
	{
		public DataTable ReturnedSchema
		{
			get { return FromXml().Tables[0]; }
		}
	}
}
