/*
 * Walks one VistaDB table row by row and returns only the columns marked Checked in the given
 * TableStructure. The table is closed as soon as its end is reached, and after that GetRecord
 * returns null, which tells callers to stop.
 */
using System;
using VistaDB;
using VistaDB.DDA;
using DBStructure;

namespace VistaDBReader
{
	public class VistaDB30TableReader : IMigrationTableReader
	{
		private IVistaDBDatabase db;
		private IVistaDBTable tbl;
		public VistaDB30TableReader(IVistaDBDatabase db, string tblName)
		{
			try
			{
				if (db == null || db.IsClosed)
					throw new ArgumentException("Database can't be null and should be opened");
				if (string.IsNullOrEmpty(tblName))
					throw new ArgumentNullException("Table name can't be null or empty");
				this.db = db;
				tbl = db.OpenTable(tblName, true, true);
				// An empty table is closed at once, so the first GetRecord returns null.
				tbl.First();
				//determine EOF issue
				if (tbl.EndOfTable)
					tbl.Close();
			}
			catch(VistaDB.Diagnostic.VistaDBException )
			{
				throw;
			}
			catch(Exception )
			{
				throw;
			}
		}
		public void Close()
		{
			// Closes the shared database handle that was passed in, not just this table.
			if(db != null && (!db.IsClosed))
				db.Close();
		}
		public object[] GetRecord(TableStructure tblStructure)
		{
			if(tbl.IsClosed)
				return null;
			// Checked values are packed in column order; columns A, B and C with B unchecked yield
			// [A, C].
			object[] res = new object[tblStructure.Columns.CheckedCount];
			int totalCnt = tbl.CurrentRow.Count;
			int cnt = 0;
			for(int i = 0; i < totalCnt; i++)
			{
				if(!tblStructure.Columns[i].Checked)
					continue;
				res[cnt++] = tbl.Get(i).Value;
			}
			tbl.Next();
			if(tbl.EndOfTable)
				tbl.Close();
			return res;
		}
	}
}
