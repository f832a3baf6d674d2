/*
 * Reads a VistaDB database file into the DBStructure model and hands out row readers for its
 * tables. The caller opens the DDA handle with OpenDatabase, and GetDatabaseStructure then reads
 * every table through GetTableSchema, which builds column, index, constraint and foreign-key
 * entries. GetDatabaseStructure then closes that handle and reads views over a separate ADO.NET
 * connection built from the same file name, mode and password. The caller must therefore call
 * OpenDatabase again before OpenTable or GetTableRowCount. The db field is the one shared handle.
 */
using System;
using System.Data;
using System.Collections;
using VistaDB.DDA;
using VistaDB;
using VistaDB.Provider;
using DBStructure;

namespace VistaDBReader
{
	public class VistaDB30Reader : IMigrationDatabaseReader
	{
		private IVistaDBDatabase db;
		private string fileName;
		private string pwd;
		VistaDBDatabaseOpenMode mode;
		/// <summary>
		/// fileName must be non-empty. pwd and mode are stored without checks because both the DDA
		/// open and the views connection string reuse them.
		/// </summary>
		public VistaDB30Reader(string fileName, string pwd, VistaDBDatabaseOpenMode mode)
		{
			if (!(String.IsNullOrEmpty(fileName)))
				this.fileName = fileName;
			else
				throw new ArgumentNullException("Database file name can't be null or empty");
			this.mode = mode;
			this.pwd = pwd;
		}
		//Returned DatabaseStructure should be invalidate after call CloseDatabase
		public DatabaseStructure GetDatabaseStructure()
		{
			try
			{
				if (db == null || db.IsClosed)
					throw new ArgumentNullException("Database can't be null reference and should be opened");
				ArrayList arr = new ArrayList();
				TableStructure[] tblStructures = null;
				ViewStructure[] viewStructures = null;
				//db properties
				int LCID = db.Culture.LCID;
				bool caseSens = db.CaseSensitive;
				string descrip = db.Description;
				int pageSize = db.PageSize;
				//get tables
				arr = db.EnumTables();
				tblStructures = new TableStructure[arr.Count];
				for (int tblCnt = 0, totCnt = arr.Count; tblCnt < totCnt; tblCnt++)
				{
					tblStructures[tblCnt] = GetTableSchema(arr[tblCnt].ToString());
				}
				//to avoid exception 39 - table in use when open Views table
				CloseDatabase();

				// This runs on its own connection after the DDA handle is closed. On return db is
				// null, so callers must reopen it before reading rows.
				viewStructures = GetViewStructure();
				
				return new DatabaseStructure(tblStructures, viewStructures, LCID, caseSens, descrip, pageSize);
			}
			catch(VistaDB.Diagnostic.VistaDBException err)
			{
				throw err;
			}
			catch(Exception )
			{
				throw;
			}
			return null;
		}
		public void OpenDatabase()
		{
			// Opens only when no handle is held, so repeated calls reuse one connection; after
			// CloseDatabase the field is null and the next call opens again.
			if(db == null)
				db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(this.fileName, this.mode, this.pwd);
		}
		//close database connection
		public void CloseDatabase()
		{
			if(db != null)
			{
				db.Close();
				// Nulling the field lets OpenDatabase open again and makes the open-state checks
				// elsewhere throw.
				db = null;
			}
		}
		public IMigrationTableReader OpenTable(string tblName)
		{
			try
			{
				if (db == null || db.IsClosed)
					throw new ArgumentNullException("Database can't be null reference and should be opened");
				// The table reader gets this same handle, and its Close closes the whole database.
				return new VistaDB30TableReader(db, tblName);
			}
			catch(VistaDB.Diagnostic.VistaDBException err)
			{
				throw err;
			}
			catch(Exception )
			{
				throw;
			}
			return null;
		}
		
		private ViewStructure[] GetViewStructure()
		{
			ViewStructure[] viewStructures = null;
			string connStr = null;                        
			VistaDBConnectionStringBuilder builder = new VistaDBConnectionStringBuilder();                        
			builder.DataSource = fileName;                        
			builder.OpenMode = mode;                        
			builder.Password = pwd;                        
			connStr = builder.ConnectionString;

			// Views come from a query over GetViews(). The first two columns of each row become
			// the first two ViewStructure arguments, and the third is empty.
			using (VistaDBDataAdapter cmd = new VistaDBDataAdapter("SELECT * FROM GetViews()", connStr))
			{
				using (DataTable data = new DataTable())
				{
					cmd.Fill(data);
					viewStructures = new ViewStructure[data.Rows.Count];
					int cnt = 0;
					foreach (DataRow row in data.Rows)
					{
						viewStructures[cnt] = new ViewStructure(row[0].ToString(), row[1].ToString(), string.Empty); 
						cnt++;
					}
				}
			}
			return viewStructures;           
		}

		public long GetTableRowCount(string tblName)
		{
			// Needs an open handle. The table is opened with the same two true flags as the table
			// reader and is disposed after RowCount is read.
			using (var tbl = db.OpenTable(tblName, true, true))
			{
				return tbl.RowCount;
			}
		}

		private TableStructure GetTableSchema(string tblName)
		{
			IVistaDBTableSchema tblInfo = null;
			tblInfo = db.TableSchema(tblName);
			ColumnStructure[] colStructures;
			IndexStructure[] idxStructures;
			ForeignKeyStructure[] fkStructures;
			ConstraintStructure[] cnstrStructures;
			int i;

			int columCount = tblInfo.ColumnCount;
			colStructures = new ColumnStructure[columCount];
			// Column names in schema order; index key columns are looked up here by their
			// RowIndex.
			ArrayList columns = new ArrayList();
			for(i = 0; i < columCount; i++)
			{
				string colName = tblInfo[i].Name;
				columns.Add(colName);
				// Either lookup may come back null; GetColumnStructure treats null as absent.
				IVistaDBIdentityInformation identInf = tblInfo.Identities[colName];
				IVistaDBDefaultValueInformation defInfo = tblInfo.Defaults[colName];
				colStructures[i] = GetColumnStructure(tblInfo[i], identInf, defInfo);
			}
			int fkIndexCount = 0;//count fk indexes
			foreach(IVistaDBIndexInformation idxInf in tblInfo.Indexes)
			{
				if(idxInf.FKConstraint)
					fkIndexCount++;
			}
			// Foreign-key indexes are left out, so the array has room only for the other indexes,
			// and the next loop skips the same ones and fills it exactly. For example, 5 indexes
			// with 2 FK ones give 3 slots.
			idxStructures = new IndexStructure[tblInfo.Indexes.Count - fkIndexCount];
			i = 0;
			foreach(IVistaDBIndexInformation idxInf in tblInfo.Indexes.Values)
			{
				if(idxInf.FKConstraint)
					continue;
				idxStructures[i] = GetIndexStructure(idxInf, columns);
				i++;
			}
			cnstrStructures = new ConstraintStructure[tblInfo.Constraints.Count];
			i = 0;
			foreach(IVistaDBConstraintInformation cnstrInf in tblInfo.Constraints.Values)
			{
				cnstrStructures[i] = GetConstrintStructure(cnstrInf);
				i++;
			}
			fkStructures = new ForeignKeyStructure[tblInfo.ForeignKeys.Count];
			i = 0;
			foreach(IVistaDBRelationshipInformation fkInf in tblInfo.ForeignKeys.Values)
			{
				IVistaDBIndexInformation parentIndexInf = null;
				// The referenced columns are taken from the parent table's primary index, not from
				// the relationship itself.
				IVistaDBTableSchema parentTableInfo = db.TableSchema(fkInf.PrimaryTable);
				System.Text.StringBuilder sbPK = new System.Text.StringBuilder();
				foreach(IVistaDBIndexInformation idxInf in parentTableInfo.Indexes)
				{
					if(idxInf.Primary == true)
					{
						parentIndexInf = idxInf;
						break;
					}
				}
				foreach(IVistaDBKeyColumn keyCol in parentIndexInf.KeyStructure)
				{
					sbPK.Append(parentTableInfo[keyCol.RowIndex].Name);
					sbPK.Append(',');
				}
				// Drops the trailing comma: parent key columns Id and Code give "Id,Code".
				sbPK.Remove(sbPK.Length - 1, 1);
				fkStructures[i] = GetFKStructure(fkInf, sbPK.ToString());
				i++;
			}
			return new TableStructure(colStructures, idxStructures, fkStructures, cnstrStructures, tblName, tblInfo.Description);
		}
		private ForeignKeyStructure GetFKStructure(IVistaDBRelationshipInformation fkInfo, string pTblColumns)
		{
			// Integrity rules are passed as integer enum values; pTblColumns is the parent
			// primary-key list built in GetTableSchema.
			return new ForeignKeyStructure(fkInfo.Name, fkInfo.PrimaryTable, fkInfo.ForeignTable, 
				pTblColumns, fkInfo.ForeignKey, fkInfo.Description,
				(int)fkInfo.UpdateIntegrity, (int)fkInfo.DeleteIntegrity);
		}
		private ConstraintStructure GetConstrintStructure(IVistaDBConstraintInformation constrInfo)
		{
			return new ConstraintStructure(constrInfo.Name, constrInfo.Expression, constrInfo.Description, constrInfo.AffectsUpdate, constrInfo.AffectsDelete, constrInfo.AffectsInsertion);
		}
		private IndexStructure GetIndexStructure(
			IVistaDBIndexInformation idxInfo, ArrayList columns)
		{
			System.Text.StringBuilder keyCols = new System.Text.StringBuilder();
			IVistaDBKeyColumn[] keyStruct = idxInfo.KeyStructure;
			foreach (IVistaDBKeyColumn keyCol in keyStruct)
			{
				keyCols.Append('[');
				keyCols.Append(columns[keyCol.RowIndex].ToString());
				keyCols.Append(']');
				keyCols.Append(' ');
				if (keyCol.Descending)
					keyCols.Append("DESC");
				keyCols.Append(',');
			}
			// Traced: an ascending last column leaves "[Id] ," with a space before the comma, so 2
			// characters are removed, giving "[Id]". "[Id] DESC," has 'C' before the comma, so 1
			// character is removed, giving "[Id] DESC". Earlier ascending entries keep their
			// space, as in "[A] ,[B] DESC".
			int trim = keyCols.Length > 1 && keyCols[keyCols.Length - 2] == ' ' ? 2 : 1;
			keyCols.Remove(keyCols.Length - trim, trim);
			// The second argument is the negation of VIndex.
			return new IndexStructure(idxInfo.Name, !idxInfo.VIndex, 
				idxInfo.KeyExpression, keyCols.ToString(), idxInfo.ForExpression, 
				idxInfo.Unique, idxInfo.Primary, false, false, idxInfo.FKConstraint);	//status always Normal for imported indexes...
		}
		private ColumnStructure GetColumnStructure(IVistaDBColumnAttributes colInfo, IVistaDBIdentityInformation identInfo, IVistaDBDefaultValueInformation defaultInfo)
		{
			bool isIdent = false;
			string defaultVal = null;
			string defaultDesc = null;
			bool defaultInUpd = false;
			string identSeed = null;
			string identStep = null;

			// Identity wins: when a column has identity info, its default info is ignored and the
			// default fields stay null or false.
			if(identInfo != null)
			{
				isIdent = true;
				identStep = identInfo.StepExpression;
				identSeed = identInfo.SeedValue;
			}
			else if(defaultInfo != null)
			{
				defaultVal = defaultInfo.Expression;
				defaultDesc = defaultInfo.Description;
				defaultInUpd = defaultInfo.UseInUpdate;
			}
			
			return new ColumnStructure(colInfo.Name, colInfo.Caption, 
				(int)colInfo.Type, colInfo.MaxLength, colInfo.CodePage, isIdent,
				identSeed, identStep, defaultVal,
				defaultDesc, defaultInUpd, colInfo.AllowNull, colInfo.Description, 
				colInfo.ReadOnly, false, colInfo.Encrypted, false);
		}
	}
}
