namespace DBStructure
{
	//interfaces for reading databases structure
	public interface IMigrationDatabaseReader
	{
		/// <summary>
		/// OpenDatabase must come before the other calls, and CloseDatabase releases the
		/// connection.
		/// </summary>
		void OpenDatabase();
		void CloseDatabase();
		IMigrationTableReader OpenTable(string tableName);
		DatabaseStructure GetDatabaseStructure();
		long GetTableRowCount(string tableName);
	}
	//if db structure changes this 
	//interface should be implemented
	public interface IMigrationTableReader
	{
		/// <summary>
		/// Returns the next row's checked column values and advances. It returns null when no rows
		/// remain.
		/// </summary>
		object[] GetRecord(TableStructure str);
		void Close();
	}
}
