using System;
using System.Collections.Generic;

namespace Evraro.EvraroReport.TCPBridge
{
	/// <summary>The one instance of each message class that a client holds, by class name.</summary>
	public class MessageCollection : Dictionary<string, BridgeMessage>
	{
		public void Add(BridgeMessage message)
		{
			Add(message.GetType().Name, message);
		}

		public BridgeMessage GetCommandInstance(Type type)
		{
			return this[type.Name];
		}
	}
}
