#:project ../src/StorageDatabase.csproj
using System.Data;
using Evraro.EvraroReport.StorageDatabase;
using Evraro.EvraroReport.TCPBridge;

// Serves FILE on PORT; prints the first ten rows of SQL as they come through the bridge.
JetLocalDatabase local = new JetLocalDatabase(args[0]);
TCPServer server = new TCPServer(int.Parse(args[1]), local);
RemoteDatabase remote;

local.Open();
server.Start();
remote = new RemoteDatabase(new TCPClient("localhost", server.Port));
foreach (DataRow row in remote.ExecuteQuery(args[2], 0, 10).Tables[0].Rows)
{
	Console.WriteLine(string.Join("\t", row.ItemArray));
}
local.Close();
