using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DataBuilder
{
	/// <summary>
	/// The settings that the SQL window and the data window keep for one database: the query text,
	/// and one TableConfigInfo per table. They are kept in the .vdc3 file beside the database, as XML.
	/// </summary>
	public class DataBaseConfiguration
	{
		/// <summary>
		/// One table's settings under its name, as the file holds them.
		/// </summary>
		public class TableEntry
		{
			public string Name;
			public TableConfigInfo Info;
		}

		public string SqlQuery;
		public List<TableEntry> Tables = new List<TableEntry>();

		/// <summary>
		/// The table's settings; a table with none gets the unset TableConfigInfo.
		/// </summary>
		public TableConfigInfo GetTableConfig(string tableName)
		{
			TableEntry entry = Find(tableName);
			return entry == null ? new TableConfigInfo() : entry.Info;
		}

		public void SetTableConfig(string tableName, TableConfigInfo info)
		{
			TableEntry entry = Find(tableName);
			if (entry == null)
			{
				entry = new TableEntry();
				entry.Name = tableName;
				Tables.Add(entry);
			}
			entry.Info = info;
		}

		private TableEntry Find(string tableName)
		{
			return Tables.Find(delegate(TableEntry e) { return string.Compare(e.Name, tableName, StringComparison.OrdinalIgnoreCase) == 0; });
		}

		/// <summary>
		/// Replaces these settings with the file's.
		/// </summary>
		public void LoadConfigurationFromFile(string path)
		{
			using (StreamReader reader = new StreamReader(path))
			{
				DataBaseConfiguration loaded = (DataBaseConfiguration)new XmlSerializer(typeof(DataBaseConfiguration)).Deserialize(reader);
				SqlQuery = loaded.SqlQuery;
				Tables = loaded.Tables;
			}
		}

		public void SaveConfigurationToFile(string path)
		{
			using (StreamWriter writer = new StreamWriter(path))
			{
				new XmlSerializer(typeof(DataBaseConfiguration)).Serialize(writer, this);
			}
		}
	}
}
