using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Evraro.EvraroReport.TCPBridge
{
	/// <summary>A message on the bridge: its class name, then its payload as a count and strings.</summary>
	public abstract class BridgeMessage
	{
		public readonly AutoResetEvent Arrived = new AutoResetEvent(false);
		protected string[] m_Payload;

		public string[] Prepare(string text)
		{
			return new string[] { text };
		}

		public void SendCommand(Socket socket, string[] payload)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);

			writer.Write(GetType().Name);
			writer.Write(payload.Length);
			foreach (string text in payload)
			{
				writer.Write(text);
			}
			socket.Send(stream.ToArray());
		}

		// A command runs on the store and gives its response's payload; a response keeps its own.
		public virtual string[] Receive(StorageDatabase.StorageDatabase database, string[] payload)
		{
			m_Payload = payload;
			Arrived.Set();
			return null;
		}

		protected string[] ToXml(DataSet data)
		{
			StringWriter text = new StringWriter();

			data.WriteXml(text, XmlWriteMode.WriteSchema);
			return Prepare(text.ToString());
		}

		protected DataSet FromXml()
		{
			DataSet data = new DataSet();

			data.ReadXml(new StringReader(m_Payload[0]));
			return data;
		}
	}
}
