/*
 * Forwards each database call to a remote end through a TCP client. Each call gets the command
 * instance from the client's registry, sends the prepared request on the client socket, then gets
 * the matching response instance and waits on it. When WaitResponseMutex returns false, queries
 * and schemas give null, and the row count and scalar give -1. Open and Close do nothing here.
 */
using System.Data;
using Evraro.EvraroReport.TCPBridge;

namespace Evraro.EvraroReport.StorageDatabase
{
	public class RemoteDatabase : StorageDatabase
	{
		private TCPClient m_Client;

		/// <summary>
		/// The client is kept as given and supplies the command registry, the socket and the
		/// response waits for every call.
		/// </summary>
		public RemoteDatabase(TCPClient client)
		{
			m_Client = client;
		}

		public override DataSet ExecuteQuery(string sql, int indexOffset, int maxResults)
		{
			ExecuteQueryCommand command = (ExecuteQueryCommand)m_Client.Commands.GetCommandInstance(typeof(ExecuteQueryCommand));
			command.SendCommand(m_Client.ClientSocket, command.Prepare(sql, indexOffset, maxResults));
			// The response's fields are read only after the wait returns true; otherwise they are
			// ignored.
			ExecuteQueryResponse response = (ExecuteQueryResponse)m_Client.Responses.GetCommandInstance(typeof(ExecuteQueryResponse));
			return (m_Client.WaitResponseMutex(typeof(ExecuteQueryResponse))) ? response.ReturnedDataSet : null;
		}

		public override int ExecuteNonQuery(string sql)
		{
			ExecuteNonQueryCommand command = (ExecuteNonQueryCommand)m_Client.Commands.GetCommandInstance(typeof(ExecuteNonQueryCommand));
			command.SendCommand(m_Client.ClientSocket, command.Prepare(sql));
			ExecuteNonQueryResponse response = (ExecuteNonQueryResponse)m_Client.Responses.GetCommandInstance(typeof(ExecuteNonQueryResponse));
			return (m_Client.WaitResponseMutex(typeof(ExecuteNonQueryResponse))) ? response.ReturnedRowCount : -1;
		}

		public override object ExecuteScalar(string sql)
		{
			ExecuteScalarCommand command = (ExecuteScalarCommand)m_Client.Commands.GetCommandInstance(typeof(ExecuteScalarCommand));
			command.SendCommand(m_Client.ClientSocket, command.Prepare(sql));
			ExecuteScalarResponse response = (ExecuteScalarResponse)m_Client.Responses.GetCommandInstance(typeof(ExecuteScalarResponse));
			// A failed wait yields -1 boxed as an int, the same failure value that ExecuteNonQuery
			// returns.
			return (m_Client.WaitResponseMutex(typeof(ExecuteScalarResponse))) ? response.ReturnedScalar : -1;
		}

		public override DataTable GetTableSchema(string tableName)
		{
			GetTableSchemaCommand command = (GetTableSchemaCommand)m_Client.Commands.GetCommandInstance(typeof(GetTableSchemaCommand));
			command.SendCommand(m_Client.ClientSocket, command.Prepare(tableName));
			GetTableSchemaResponse response = (GetTableSchemaResponse)m_Client.Responses.GetCommandInstance(typeof(GetTableSchemaResponse));
			return (m_Client.WaitResponseMutex(typeof(GetTableSchemaResponse))) ? response.ReturnedSchema : null;
		}

		public override void Open()
		{
			// nothing to be done here (cannot open or close a remote database)
		}

		public override void Close()
		{
			// nothing to be done here (cannot open or close a remote database)
		}
	}
}
