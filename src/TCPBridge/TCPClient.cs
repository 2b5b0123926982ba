/*
 * Reads bridge messages off one socket on a background thread. A response's payload goes to its
 * one shared instance in Responses, which then signals Arrived for the caller blocked in
 * WaitResponseMutex. A command runs on the store, and its paired response is written back on the
 * same socket.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Evraro.EvraroReport.TCPBridge
{
	/// <summary>One end of a bridge connection; its thread reads each message as it arrives.</summary>
	public class TCPClient
	{
		private StorageDatabase.StorageDatabase m_Database;

		public Socket ClientSocket { get; private set; }
		public MessageCollection Commands { get; } = new MessageCollection { new ExecuteQueryCommand(), new ExecuteNonQueryCommand(), new ExecuteScalarCommand(), new GetTableSchemaCommand() };
		public MessageCollection Responses { get; } = new MessageCollection { new ExecuteQueryResponse(), new ExecuteNonQueryResponse(), new ExecuteScalarResponse(), new GetTableSchemaResponse() };
		// Milliseconds that WaitResponseMutex waits.
		public int Timeout { get; set; } = 5000;

		public TCPClient(string host, int port) : this(new TcpClient(host, port).Client, null)
		{
		}

		public TCPClient(Socket socket, StorageDatabase.StorageDatabase database)
		{
			ClientSocket = socket;
			m_Database = database;
			// The reader starts at once, so a response that arrives before the wait is still
			// caught, since the AutoResetEvent stays set until one WaitOne consumes it.
			new Thread(Read) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Gives false after Timeout milliseconds with no response, as when the store refused the
		/// command and nothing was sent back.
		/// </summary>
		public bool WaitResponseMutex(Type responseType)
		{
			return Responses.GetCommandInstance(responseType).Arrived.WaitOne(Timeout);
		}

		private void Read()
		{
			BinaryReader reader = new BinaryReader(new NetworkStream(ClientSocket));
			string name;
			string[] payload;

			try
			{
				while (true)
				{
					name = reader.ReadString();
					payload = new string[reader.ReadInt32()];
					for (int i = 0; i < payload.Length; i++)
					{
						payload[i] = reader.ReadString();
					}
					try
					{
						if (Responses.ContainsKey(name))
						{
							Responses[name].Receive(null, payload);
						}
						else
						{
							// The reply class swaps Command for Response in the name, so
							// ExecuteScalarCommand is answered by ExecuteScalarResponse.
							Responses[name.Replace("Command", "Response")].SendCommand(ClientSocket, Commands[name].Receive(m_Database, payload));
						}
					}
					catch (DbException)
					{
						// The store refused it: no response, and the connection goes on.
					}
				}
			}
			catch (IOException)
			{
				// The other end closed the connection.
			}
		}
	}
}
