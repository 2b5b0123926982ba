using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Evraro.EvraroReport.TCPBridge
{
	/// <summary>The serving end: each accepted connection is a TCPClient that runs its commands on the store.</summary>
	public class TCPServer
	{
		private TcpListener m_Listener;
		private StorageDatabase.StorageDatabase m_Database;

		public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

		public TCPServer(int port, StorageDatabase.StorageDatabase database)
		{
			m_Listener = TcpListener.Create(port);
			m_Database = database;
		}

		public void Start()
		{
			m_Listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		private void Accept()
		{
			while (true)
			{
				new TCPClient(m_Listener.AcceptSocket(), m_Database);
			}
		}
	}
}
