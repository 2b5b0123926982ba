/*
 * Builds an OLE DB connection to the given file and the adapter that inherited query methods use.
 */
using System.Data.OleDb;

namespace Evraro.EvraroReport.StorageDatabase
{
	public class JetLocalDatabase : LocalDatabase
	{
		public JetLocalDatabase(string filename)
		{
			lock (m_DBLock)
			{
				m_Connection = new OleDbConnection("Provider = Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";");
				m_Adapter = new OleDbDataAdapter();
			}
		}
	}
}
