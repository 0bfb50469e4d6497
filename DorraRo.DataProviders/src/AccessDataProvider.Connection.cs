/*
 * Holds the connection string given to the constructor. GetOleDbConnection builds a new, unopened
 * OleDbConnection from it on each call, and RecordSet opens its own ADODB connection with the same
 * string.
 */
using System.Data.OleDb;
using ADODB;
using DorraRo.Components;

namespace DorraRo.DataProviders {
	public partial class AccessDataProvider : DataProvider {
		private string ConnectionString;
		public AccessDataProvider(string ConnectionString) {
			this.ConnectionString=ConnectionString;
		}
		private OleDbConnection GetOleDbConnection()
		{
			try	{
				// A connection string the constructor cannot parse is reported as an exception
				// with a fixed message.
				return new OleDbConnection(ConnectionString);
			}
			catch {
				throw new System.Exception("Connection String is invalid.");
			}
		}
	}
}
