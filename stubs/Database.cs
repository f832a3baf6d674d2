// Stand-in for the database engine's open database: tables, schemas, relationships, XML
// transfer and the assemblies and procedures kept in the file, all over one SQLite connection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using VistaDB.DDA;

namespace VistaDB.Stub
{
	class Database : IVistaDBDatabase
	{
		internal readonly SqliteConnection Conn;
		internal readonly string File;
		readonly bool ownsConnection;
		readonly VistaDBDatabaseOpenMode mode;
		IVistaDBHandler handler;
		bool closed;
		readonly List<string> transferList = new List<string>();

		public Database(SqliteConnection connection, string file, VistaDBDatabaseOpenMode mode, bool ownsConnection)
		{
			Conn = connection; File = file; this.mode = mode; this.ownsConnection = ownsConnection;
		}

		internal static bool IsReadOnly(VistaDBDatabaseOpenMode mode)
		{
			return mode != VistaDBDatabaseOpenMode.ExclusiveReadWrite && mode != VistaDBDatabaseOpenMode.NonexclusiveReadWrite;
		}

		internal void Writable()
		{
			if (IsClosed) throw Store.Error("Database is closed");
			if (IsReadOnly(mode)) throw Store.Error("Database is open read-only");
		}

		public string Name { get { return File; } }
		public VistaDBDatabaseOpenMode Mode { get { return mode; } }
		public bool IsClosed { get { return closed || Conn.State != ConnectionState.Open; } }
		public void Close() { closed = true; if (ownsConnection) Conn.Close(); }
		public void Dispose() { Close(); }
		public CultureInfo Culture { get { return new CultureInfo(int.Parse(Store.GetMeta(Conn, "LCID"))); } }
		public bool CaseSensitive { get { return bool.Parse(Store.GetMeta(Conn, "CaseSensitive")); } }
		public int PageSize { get { return int.Parse(Store.GetMeta(Conn, "PageSize")); } }

		public string Description
		{
			get { return Store.GetMeta(Conn, "Description"); }
			set { Writable(); Store.SetMeta(Conn, "Description", value); }
		}

		public ArrayList EnumTables()
		{
			return new ArrayList(Store.Rows(Conn, "SELECT name FROM " + Store.Schemas + " ORDER BY rowid").Select(r => (string)r[0]).ToList());
		}

		public IVistaDBTableSchema NewTable(string name) { return new TableSchema { Name = name }; }
		public IVistaDBTableSchema TableSchema(string name) { return Schema(name); }

		internal TableSchema Schema(string name)
		{
			object xml = Store.Scalar(Conn, "SELECT xml FROM " + Store.Schemas + " WHERE name = @p0", name);
			if (xml == null) throw Store.Error("Table not found: " + name);
			return Stub.TableSchema.FromXml((string)xml);
		}

		List<TableSchema> AllSchemas()
		{
			return Store.Rows(Conn, "SELECT xml FROM " + Store.Schemas).Select(r => Stub.TableSchema.FromXml((string)r[0])).ToList();
		}

		public IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly)
		{
			Notify(schema.Name);
			Rebuild((TableSchema)schema, null);
			return OpenTable(schema.Name, exclusive, readOnly);
		}

		public void AlterTable(string oldName, IVistaDBTableSchema schema)
		{
			Notify(oldName);
			Rebuild((TableSchema)schema, oldName);
		}

		public void DropTable(string name)
		{
			Writable();
			TableSchema s = Schema(name);
			RelationInfo referenced = AllSchemas().Where(t => !ColumnInfo.Same(t.Name, s.Name)).SelectMany(t => t.ForeignKeyList)
				.FirstOrDefault(f => ColumnInfo.Same(f.PrimaryTable, s.Name));
			if (referenced != null) throw Store.Error("Table " + s.Name + " is referenced by foreign key " + referenced.Name);
			Notify(name);
			using (SqliteTransaction tx = Conn.BeginTransaction())
			{
				DropParentTriggers(s);
				Store.Exec(Conn, "DROP TABLE " + Store.Quote(s.Name));
				Store.Exec(Conn, "DELETE FROM " + Store.Schemas + " WHERE name = @p0", s.Name);
				Store.Exec(Conn, "DELETE FROM " + Store.Identity + " WHERE tbl = @p0", s.Name);
				tx.Commit();
			}
		}

		/// <summary>
		/// The exclusive argument is ignored in this stub, so the table is not locked against other
		/// opens, as an exclusive open in the engine would lock it. Only read-only is kept, and a
		/// database opened read-only makes every table it opens read-only.
		/// </summary>
		public IVistaDBTable OpenTable(string name, bool exclusive, bool readOnly)
		{
			if (IsClosed) throw Store.Error("Database is closed");
			return new Table(this, name, readOnly || IsReadOnly(mode));
		}

		public IVistaDBRelationshipList Relationships
		{
			get { return new RelationshipList(AllSchemas().SelectMany(t => t.ForeignKeyList).ToList()); }
		}

		public void SetEventHandler(IVistaDBHandler handler) { this.handler = handler; }

		/// <summary>Tells the handler that a table's structure changes; its exception refuses the change.</summary>
		void Notify(string tableName)
		{
			if (handler == null || handler.Handler == null) return;
			Exception e = handler.Handler(handler, new Row(new IVistaDBValue[] { new VistaDBValue(VistaDBType.NVarChar, tableName) }));
			if (e != null) throw e;
		}

		#region Building a table

		/// <summary>
		/// Makes the SQLite table, its indexes and triggers from a schema; with oldName, the
		/// stored table is rebuilt under the new schema, keeping its rows and the columns both share.
		/// </summary>
		internal void Rebuild(TableSchema s, string oldName)
		{
			Writable();
			if (string.IsNullOrEmpty(s.Name) || s.Columns.Count == 0) throw Store.Error("A table needs a name and columns");
			foreach (IndexInfo i in s.IndexList) s.ParseKey(i.KeyExpression);
			bool caseSensitive = CaseSensitive;
			string q = Store.Quote(s.Name);
			try
			{
				using (SqliteTransaction tx = Conn.BeginTransaction())
				{
					TableSchema old = oldName == null ? null : Schema(oldName);
					if (old == null && Store.Scalar(Conn, "SELECT 1 FROM sqlite_master WHERE name = @p0 COLLATE NOCASE", s.Name) != null)
						throw Store.Error("Table already exists: " + s.Name);
					if (old != null)
					{
						DropParentTriggers(old);
						Store.Exec(Conn, "ALTER TABLE " + Store.Quote(old.Name) + " RENAME TO __vdb_old");
						Store.Exec(Conn, "DELETE FROM " + Store.Schemas + " WHERE name = @p0", old.Name);
					}
					List<string> columns = new List<string>();
					foreach (ColumnInfo c in s.Columns)
					{
						bool identity = s.IdentityList.Exists(x => ColumnInfo.Same(x.Column, c.Name));
						DefaultInfo d = s.DefaultList.Find(x => ColumnInfo.Same(x.Column, c.Name));
						columns.Add(Store.Quote(c.Name) + " " + Types.Declared(c.Type) + (Types.IsText(c.Type) && !caseSensitive ? " COLLATE NOCASE" : "")
							+ (!c.AllowNull && !identity ? " NOT NULL" : "") + (d != null ? " DEFAULT (" + d.Expression + ")" : ""));
					}
					Store.Exec(Conn, "CREATE TABLE " + q + " (" + string.Join(", ", columns) + ")");
					if (old != null)
					{
						string shared = string.Join(", ", s.Columns.Where(c => old.Column(c.Name) != null).Select(c => Store.Quote(c.Name)));
						Store.Exec(Conn, "INSERT INTO " + q + " (rowid" + (shared.Length > 0 ? ", " + shared : "") + ") SELECT rowid" + (shared.Length > 0 ? ", " + shared : "") + " FROM __vdb_old");
						Store.Exec(Conn, "DROP TABLE __vdb_old");
					}
					Dictionary<string, long> counters = Store.Rows(Conn, "SELECT col, cur FROM " + Store.Identity + " WHERE tbl = @p0", oldName ?? s.Name)
						.ToDictionary(r => (string)r[0], r => Convert.ToInt64(r[1]), StringComparer.OrdinalIgnoreCase);
					Store.Exec(Conn, "DELETE FROM " + Store.Identity + " WHERE tbl = @p0 OR tbl = @p1", s.Name, oldName);
					foreach (IdentityInfo id in s.IdentityList)
						BuildIdentity(s, id, counters.ContainsKey(id.Column) ? counters[id.Column] : (long?)null);
					foreach (IndexInfo i in s.IndexList)
					{
						if (i.FTS) continue;
						string keys = string.Join(", ", s.ParseKey(i.KeyExpression).Select(k => Store.Quote(s.Columns[k.RowIndex].Name) + (k.Descending ? " DESC" : "")));
						Store.Exec(Conn, "CREATE " + (i.Unique ? "UNIQUE " : "") + "INDEX " + Store.Quote(s.Name + "$" + i.Name) + " ON " + q + " (" + keys + ")"
							+ (string.IsNullOrEmpty(i.ForExpression) ? "" : " WHERE " + i.ForExpression));
					}
					foreach (ConstraintInfo c in s.ConstraintList)
					{
						if (Convert.ToInt64(Store.Scalar(Conn, "SELECT COUNT(*) FROM " + q + " WHERE NOT (" + c.Expression + ")")) > 0)
							throw Store.Error("Rows of " + s.Name + " break constraint " + c.Name);
						string raise = " BEGIN SELECT RAISE(ABORT, " + Store.Literal("Constraint " + c.Name + " violated: " + c.Expression) + "); END";
						string check = " FOR EACH ROW WHEN EXISTS (SELECT 1 FROM " + q + " WHERE rowid = {0}.rowid AND NOT (" + c.Expression + "))";
						if (c.Insertion) Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$c$" + c.Name + "$i") + " AFTER INSERT ON " + q + string.Format(check, "NEW") + raise);
						if (c.Update) Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$c$" + c.Name + "$u") + " AFTER UPDATE ON " + q + string.Format(check, "NEW") + raise);
						if (c.Delete) Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$c$" + c.Name + "$d") + " BEFORE DELETE ON " + q + string.Format(check, "OLD") + raise);
					}
					foreach (RelationInfo f in s.ForeignKeyList) BuildForeignKey(s, f);
					foreach (TableSchema t in AllSchemas())
						foreach (RelationInfo f in t.ForeignKeyList.Where(x => ColumnInfo.Same(x.PrimaryTable, s.Name)))
							BuildParentTriggers(s, t, f);
					Store.Exec(Conn, "INSERT INTO " + Store.Schemas + " (name, xml) VALUES (@p0, @p1)", s.Name, s.ToXml());
					tx.Commit();
				}
			}
			catch (Exception e)
			{
				throw Store.Wrap(e);
			}
		}

		void BuildIdentity(TableSchema s, IdentityInfo id, long? counter)
		{
			long seed, step;
			if (!long.TryParse(id.Seed, out seed) || !long.TryParse(id.Step, out step) || step == 0)
				throw Store.Error("Identity of " + id.Column + " needs a whole seed and a non-zero step");
			string q = Store.Quote(s.Name), c = Store.Quote(id.Column);
			string where = " WHERE tbl = " + Store.Literal(s.Name) + " AND col = " + Store.Literal(id.Column);
			Store.Exec(Conn, "INSERT INTO " + Store.Identity + " (tbl, col, step, cur) VALUES (@p0, @p1, @p2, @p3)", s.Name, id.Column, step, counter ?? seed - step);
			Store.Exec(Conn, "UPDATE " + Store.Identity + " SET cur = (SELECT " + (step > 0 ? "MAX" : "MIN") + "(" + c + ") FROM " + q + ")" + where
				+ " AND EXISTS (SELECT 1 FROM " + q + " WHERE " + c + (step > 0 ? " > " : " < ") + Store.Identity + ".cur)");
			Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$identity$" + id.Column) + " AFTER INSERT ON " + q + " FOR EACH ROW WHEN NEW." + c + " IS NULL BEGIN "
				+ "UPDATE " + Store.Identity + " SET cur = cur + step" + where + "; "
				+ "UPDATE " + q + " SET " + c + " = (SELECT cur FROM " + Store.Identity + where + ") WHERE rowid = NEW.rowid; END");
			Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$identity2$" + id.Column) + " AFTER INSERT ON " + q + " FOR EACH ROW WHEN NEW." + c + " IS NOT NULL BEGIN "
				+ "UPDATE " + Store.Identity + " SET cur = NEW." + c + where + " AND ((step > 0 AND cur < NEW." + c + ") OR (step < 0 AND cur > NEW." + c + ")); END");
		}

		/// <summary>The foreign key's columns in the child and the parent's primary key columns they refer to.</summary>
		List<KeyValuePair<string, string>> KeyPairs(TableSchema child, RelationInfo f, TableSchema parent)
		{
			IndexInfo primary = parent.IndexList.Find(x => x.Primary);
			if (primary == null) throw Store.Error("Table " + parent.Name + " has no primary key for foreign key " + f.Name);
			List<KeyColumn> pk = parent.ParseKey(primary.KeyExpression);
			List<KeyColumn> fk = child.ParseKey(f.ForeignKey);
			if (pk.Count != fk.Count) throw Store.Error("Foreign key " + f.Name + " does not match the primary key of " + parent.Name);
			return fk.Select((k, i) => new KeyValuePair<string, string>(Store.Quote(child.Columns[k.RowIndex].Name), Store.Quote(parent.Columns[pk[i].RowIndex].Name))).ToList();
		}

		void BuildForeignKey(TableSchema s, RelationInfo f)
		{
			TableSchema parent = ColumnInfo.Same(f.PrimaryTable, s.Name) ? s : Schema(f.PrimaryTable);
			List<KeyValuePair<string, string>> keys = KeyPairs(s, f, parent);
			string q = Store.Quote(s.Name);
			string orphan = string.Join(" AND ", keys.Select(k => "{0}." + k.Key + " IS NOT NULL")) + " AND NOT EXISTS (SELECT 1 FROM "
				+ Store.Quote(parent.Name) + " p WHERE " + string.Join(" AND ", keys.Select(k => "p." + k.Value + " = {0}." + k.Key)) + ")";
			if (Convert.ToInt64(Store.Scalar(Conn, "SELECT COUNT(*) FROM " + q + " c WHERE " + string.Format(orphan, "c"))) > 0)
				throw Store.Error("Rows of " + s.Name + " have no parent row in " + parent.Name + " for foreign key " + f.Name);
			string raise = " BEGIN SELECT RAISE(ABORT, " + Store.Literal("Foreign key " + f.Name + ": no parent row in " + parent.Name) + "); END";
			Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$fk$" + f.Name + "$i") + " AFTER INSERT ON " + q + " FOR EACH ROW WHEN " + string.Format(orphan, "NEW") + raise);
			Store.Exec(Conn, "CREATE TRIGGER " + Store.Quote(s.Name + "$fk$" + f.Name + "$u") + " AFTER UPDATE ON " + q + " FOR EACH ROW WHEN " + string.Format(orphan, "NEW") + raise);
			if (parent != s) BuildParentTriggers(parent, s, f);
		}

		/// <summary>What a delete or key update in the parent does to the child rows: refuse, cascade or set null.</summary>
		void BuildParentTriggers(TableSchema parent, TableSchema child, RelationInfo f)
		{
			List<KeyValuePair<string, string>> keys = KeyPairs(child, f, parent);
			string p = Store.Quote(parent.Name), c = Store.Quote(child.Name);
			string match = string.Join(" AND ", keys.Select(k => c + "." + k.Key + " = OLD." + k.Value));
			string changed = string.Join(" OR ", keys.Select(k => "OLD." + k.Value + " IS NOT NEW." + k.Value));
			string raise = "SELECT RAISE(ABORT, " + Store.Literal("Foreign key " + f.Name + ": " + child.Name + " has rows of this key") + ")";
			foreach (bool delete in new[] { true, false })
			{
				VistaDBReferentialIntegrity rule = delete ? f.DeleteIntegrity : f.UpdateIntegrity;
				string name = Store.Quote(parent.Name + "$ref$" + child.Name + "$" + f.Name + (delete ? "$d" : "$u"));
				string when = " FOR EACH ROW WHEN " + (delete ? "" : "(" + changed + ") AND ") + "EXISTS (SELECT 1 FROM " + c + " WHERE " + match + ") BEGIN ";
				string action = rule == VistaDBReferentialIntegrity.None ? raise
					: rule == VistaDBReferentialIntegrity.Cascade && delete ? "DELETE FROM " + c + " WHERE " + match
					: "UPDATE " + c + " SET " + string.Join(", ", keys.Select(k => k.Key + " = " + (rule == VistaDBReferentialIntegrity.Cascade ? "NEW." + k.Value : "NULL"))) + " WHERE " + match;
				Store.Exec(Conn, "DROP TRIGGER IF EXISTS " + name);
				Store.Exec(Conn, "CREATE TRIGGER " + name + (rule == VistaDBReferentialIntegrity.None ? " BEFORE " : " AFTER ") + (delete ? "DELETE" : "UPDATE") + " ON " + p + when + action + "; END");
			}
		}

		void DropParentTriggers(TableSchema child)
		{
			foreach (RelationInfo f in child.ForeignKeyList)
				foreach (string end in new[] { "$d", "$u" })
					Store.Exec(Conn, "DROP TRIGGER IF EXISTS " + Store.Quote(f.PrimaryTable + "$ref$" + child.Name + "$" + f.Name + end));
		}

		#endregion

		#region XML transfer

		public void AddToXmlTransferList(string tableName) { Schema(tableName); transferList.Add(tableName); }

		/// <summary>A data set with one typed, empty table for each table on the transfer list.</summary>
		DataSet TransferSet()
		{
			DataSet set = new DataSet("VistaDB");
			foreach (string name in transferList)
			{
				TableSchema s = Schema(name);
				DataTable t = set.Tables.Add(s.Name);
				foreach (ColumnInfo c in s.Columns) t.Columns.Add(c.Name, Types.ClrType(c.Type));
			}
			return set;
		}

		public void ExportXml(string fileName, VistaDBXmlWriteMode mode)
		{
			DataSet set = TransferSet();
			transferList.Clear();
			foreach (DataTable t in set.Tables)
			{
				TableSchema s = Schema(t.TableName);
				foreach (object[] row in Store.Rows(Conn, "SELECT * FROM " + Store.Quote(s.Name) + " ORDER BY rowid"))
					t.Rows.Add(row.Select((v, i) => Types.Convert(v, s.Columns[i].Type) ?? DBNull.Value).ToArray());
			}
			set.WriteXml(fileName, mode == VistaDBXmlWriteMode.WriteSchema ? XmlWriteMode.WriteSchema : XmlWriteMode.IgnoreSchema);
		}

		public void ImportXml(string fileName, VistaDBXmlReadMode mode, bool append)
		{
			Writable();
			DataSet set = TransferSet();
			transferList.Clear();
			set.ReadXml(fileName, XmlReadMode.IgnoreSchema);
			try
			{
				using (SqliteTransaction tx = Conn.BeginTransaction())
				{
					foreach (DataTable t in set.Tables)
					{
						string[] names = t.Columns.Cast<DataColumn>().Select(c => Store.Quote(c.ColumnName)).ToArray();
						string sql = "INSERT INTO " + Store.Quote(t.TableName) + " (" + string.Join(", ", names) + ") VALUES ("
							+ string.Join(", ", names.Select((n, i) => "@p" + i)) + ")";
						foreach (DataRow row in t.Rows) Store.Exec(Conn, sql, row.ItemArray);
					}
					tx.Commit();
				}
			}
			catch (Exception e) { throw Store.Wrap(e); }
		}

		#endregion

		#region Assemblies and procedures

		public void AddAssembly(string name, string fileName, string description)
		{
			Writable();
			byte[] image = System.IO.File.ReadAllBytes(fileName);
			System.Reflection.Assembly asm = Engine.SQL.Clr.Load(image);
			try { Store.Exec(Conn, "INSERT INTO " + Store.Assemblies + " (name, fullname, runtime, description, image) VALUES (@p0, @p1, @p2, @p3, @p4)", name, asm.FullName, asm.ImageRuntimeVersion, description, image); }
			catch (SqliteException e) { throw Store.Wrap(e); }
		}

		public void DropAssembly(string name, bool force)
		{
			Writable();
			if (Store.Scalar(Conn, "SELECT 1 FROM " + Store.Assemblies + " WHERE name = @p0", name) == null) throw Store.Error("Assembly not found: " + name);
			if (!force && Store.Scalar(Conn, "SELECT 1 FROM " + Store.Procs + " WHERE asm = @p0 COLLATE NOCASE", name) != null)
				throw Store.Error("Assembly " + name + " has registered procedures");
			Store.Exec(Conn, "DELETE FROM " + Store.Procs + " WHERE asm = @p0 COLLATE NOCASE", name);
			Store.Exec(Conn, "DELETE FROM " + Store.Assemblies + " WHERE name = @p0", name);
		}

		public IVistaDBAssemblies EnumAssemblies()
		{
			return new Engine.SQL.AssemblyList(Store.Rows(Conn, "SELECT name, fullname, runtime, description, image FROM " + Store.Assemblies + " ORDER BY rowid")
				.Select(r => new Engine.SQL.AssemblyInfo((string)r[0], (string)r[1], (string)r[2], (string)r[3], (byte[])r[4])).ToList());
		}

		public void RegisterCLRProc(string name, string fullHostedName, string assemblyName, string description)
		{
			Writable();
			Engine.SQL.AssemblyInfo asm = (Engine.SQL.AssemblyInfo)EnumAssemblies()[assemblyName];
			if (asm == null) throw Store.Error("Assembly not found: " + assemblyName);
			if (asm.Procedures[fullHostedName] == null) throw Store.Error("No procedure " + fullHostedName + " in " + assemblyName);
			try { Store.Exec(Conn, "INSERT INTO " + Store.Procs + " (name, hosted, asm, description) VALUES (@p0, @p1, @p2, @p3)", name, fullHostedName, asm.Name, description); }
			catch (SqliteException e) { throw Store.Wrap(e); }
		}

		public void UnregisterCLRProc(string name)
		{
			Writable();
			if (Store.Exec(Conn, "DELETE FROM " + Store.Procs + " WHERE name = @p0", name) == 0) throw Store.Error("Procedure not found: " + name);
		}

		public IVistaDBCLRProcList EnumCLRProcs()
		{
			return new Engine.SQL.ProcList(Engine.SQL.Clr.Registered(Conn));
		}

		#endregion
	}

	class Row : IVistaDBRow
	{
		readonly IVistaDBValue[] values;
		public Row(IVistaDBValue[] values) { this.values = values; }
		public int Count { get { return values.Length; } }
		public IVistaDBValue this[int index] { get { return values[index]; } }
		public IEnumerator GetEnumerator() { return values.GetEnumerator(); }
	}
}
