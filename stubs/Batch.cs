// Stand-in for the database engine's SQL: a batch is split into statements, the engine's own
// statements (CREATE DATABASE, CREATE TABLE with its types and identities, views with
// descriptions, CREATE INDEX, ALTER TABLE … ADD CONSTRAINT with CHECK or FOREIGN KEY, GetViews(),
// GetViewColumns(), procedure calls) are carried out here, and the
// rest goes to SQLite as it is.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using VistaDB.Provider;
using VistaDB.DDA;
using VistaDB.Stub;

namespace VistaDB.Engine.SQL
{
	static class Batch
	{
		const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		const string Name = @"(\[(?:[^\]]|\]\])*\]|""[^""]*""|\w+)";
		static int tempCount;

		static string Unquote(string name)
		{
			name = name.Trim();
			if (name.StartsWith("[")) return name.Substring(1, name.Length - 2).Replace("]]", "]");
			if (name.StartsWith("\"") || name.StartsWith("'")) return name.Substring(1, name.Length - 2).Replace(name.Substring(0, 1) + name.Substring(0, 1), name.Substring(0, 1));
			return name;
		}

		/// <summary>Splits text at a separator outside quotes, brackets and parentheses.</summary>
		static List<string> Split(string text, char separator)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			char quote = '\0';
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (quote != '\0') { if (ch == quote) quote = '\0'; continue; }
				if (ch == '\'' || ch == '"') quote = ch;
				else if (ch == '[') quote = ']';
				else if (ch == separator && depth == 0) { parts.Add(text.Substring(start, i - start)); start = i + 1; }
				else if (ch == '(') depth++;
				else if (ch == ')') depth--;
			}
			parts.Add(text.Substring(start));
			return parts;
		}

		/// <summary>
		/// Runs every statement of a batch on the connection; returns a reader over the last one
		/// when asked, and the rows the statements changed.
		/// </summary>
		public static SqliteDataReader Run(VistaDBConnection connection, string sql, VistaDBParameterCollection parameters, bool reader, out int affected)
		{
			affected = 0;
			List<string> statements = Split(sql ?? "", ';').Where(s => s.Trim().Length > 0).ToList();
			for (int i = 0; i < statements.Count; i++)
			{
				bool last = i == statements.Count - 1;
				try
				{
					SqliteDataReader r = Statement(connection, statements[i].Trim(), parameters, reader && last, ref affected);
					if (r != null) return r;
				}
				catch (SqliteException e) { throw Store.Wrap(e); }
			}
			return reader ? Query(connection, "SELECT NULL WHERE 0", parameters).ExecuteReader() : null;
		}

		static SqliteDataReader Statement(VistaDBConnection connection, string sql, VistaDBParameterCollection parameters, bool reader, ref int affected)
		{
			Match m = Regex.Match(sql, @"^CREATE\s+DATABASE\s+('(?:[^']|'')*'|""[^""]*""|[^\s;]+)", Options);
			if (m.Success)
			{
				string file = Unquote(m.Groups[1].Value);
				Store.Create(file, null, 1, 0, false);
				connection.Close();
				connection.Open(new VistaDBContext(file, null, VistaDBDatabaseOpenMode.NonexclusiveReadWrite));
				return null;
			}
			if (connection.Inner == null) throw Store.Error("The connection is not open");
			Stub.Database db = new Stub.Database(connection.Inner, connection.Context.File, connection.Context.Mode, false);
			if (Regex.IsMatch(sql, @"^CREATE\s+TABLE\b", Options)) { db.Rebuild(CreateTable(sql), null); return null; }
			m = Regex.Match(sql, @"^(CREATE|ALTER)\s+VIEW\s+" + Name + @"\s*(?:DESCRIPTION\s+(\[(?:[^\]]|\]\])*\]|'(?:[^']|'')*'))?\s*(?:\(([^)]*)\))?\s*AS\s+(.*)$", Options);
			if (m.Success)
			{
				db.Writable();
				using (SqliteTransaction tx = connection.Inner.BeginTransaction())
				{
					string view = Unquote(m.Groups[2].Value);
					if (m.Groups[1].Value.Equals("ALTER", StringComparison.OrdinalIgnoreCase)) DropView(connection.Inner, view);
					CreateView(db, view, m.Groups[3].Success ? Unquote(m.Groups[3].Value) : null, m.Groups[4].Success ? m.Groups[4].Value.Trim() : null, m.Groups[5].Value.Trim());
					tx.Commit();
				}
				return null;
			}
			m = Regex.Match(sql, @"^DROP\s+VIEW\s+" + Name + @"\s*$", Options);
			if (m.Success) { db.Writable(); DropView(connection.Inner, Unquote(m.Groups[1].Value)); return null; }
			m = Regex.Match(sql, @"^DROP\s+TABLE\s+" + Name + @"\s*$", Options);
			if (m.Success) { db.DropTable(Unquote(m.Groups[1].Value)); return null; }
			m = Regex.Match(sql, @"^CREATE\s+(UNIQUE\s+)?INDEX\s+" + Name + @"\s+ON\s+" + Name + @"\s*\((.*)\)\s*$", Options);
			if (m.Success)
			{
				using (IVistaDBTable t = db.OpenTable(Unquote(m.Groups[3].Value), false, false))
					t.CreateIndex(Unquote(m.Groups[2].Value), m.Groups[4].Value, false, m.Groups[1].Success);
				return null;
			}
			m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+ADD\s+CONSTRAINT\s+" + Name + @"\s+(?:CHECK\s*\((.*)\)|FOREIGN\s+KEY\s*\(([^)]*)\)\s*REFERENCES\s+" + Name
				+ @"(?:\s*\([^)]*\))?((?:\s+ON\s+(?:UPDATE|DELETE)\s+(?:CASCADE|SET\s+NULL|SET\s+DEFAULT|NO\s+ACTION))*))\s*$", Options);
			if (m.Success)
			{
				using (IVistaDBTable t = db.OpenTable(Unquote(m.Groups[1].Value), false, false))
					if (m.Groups[3].Success)
						t.CreateConstraint(Unquote(m.Groups[2].Value), m.Groups[3].Value, null, true, true, false);
					else
						t.CreateForeignKey(Unquote(m.Groups[2].Value), m.Groups[4].Value, Unquote(m.Groups[5].Value),
							Integrity(m.Groups[6].Value, "UPDATE"), Integrity(m.Groups[6].Value, "DELETE"), null);
				return null;
			}
			sql = Regex.Replace(sql, @"^INSERT\s+(?!INTO\b)", "INSERT INTO ", Options);
			List<object> extra = new List<object>();
			sql = Procedures(connection, db, sql, parameters, extra);
			using (SqliteCommand cmd = Query(connection, sql, parameters))
			{
				for (int i = 0; i < extra.Count; i++) cmd.Parameters.AddWithValue("@__vdb_k" + i, extra[i]);
				if (reader) return cmd.ExecuteReader();
				Match target = Regex.Match(sql, @"^(?:INSERT\s+INTO|UPDATE|DELETE\s+FROM)\s+" + Name, Options);
				bool view = target.Success && Store.Scalar(db.Conn, "SELECT 1 FROM " + Store.Views + " WHERE name = @p0", Unquote(target.Groups[1].Value)) != null;
				long before = view ? ViewRows(db) : 0;
				int n = cmd.ExecuteNonQuery();
				if (view) n = (int)(ViewRows(db) - before);
				if (n > 0) affected += n;
				return null;
			}
		}

		/// <summary>The rule that "ON UPDATE …" or "ON DELETE …" names in a foreign key's clause; none without one.</summary>
		static VistaDBReferentialIntegrity Integrity(string clause, string action)
		{
			Match m = Regex.Match(clause, @"ON\s+" + action + @"\s+(CASCADE|SET\s+NULL|SET\s+DEFAULT)", Options);
			if (!m.Success) return VistaDBReferentialIntegrity.None;
			return (VistaDBReferentialIntegrity)Enum.Parse(typeof(VistaDBReferentialIntegrity), Regex.Replace(m.Groups[1].Value, @"\s+", ""), true);
		}

		/// <summary>The rows changed through views so far: the views' triggers count them, since SQLite does not.</summary>
		static long ViewRows(Stub.Database db)
		{
			return Convert.ToInt64(Store.Scalar(db.Conn, "SELECT value FROM " + Store.Meta + " WHERE name = 'ViewRows'") ?? 0L);
		}

		/// <summary>An SQLite command with the parameters that the statement names.</summary>
		static SqliteCommand Query(VistaDBConnection connection, string sql, VistaDBParameterCollection parameters)
		{
			SqliteCommand cmd = new SqliteCommand(sql, connection.Inner);
			foreach (VistaDBParameter p in parameters)
			{
				string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
				if (Regex.IsMatch(sql, Regex.Escape(name) + @"\b", RegexOptions.IgnoreCase))
					cmd.Parameters.AddWithValue(name, (p.VistaDBType == VistaDBType.Unknown ? p.Value : Types.Convert(p.Value, p.VistaDBType)) ?? DBNull.Value);
			}
			return cmd;
		}

		#region CREATE TABLE

		static readonly string[] Keywords = { "NOT", "NULL", "PRIMARY", "IDENTITY", "CODE", "UNIQUE", "DEFAULT", "DESCRIPTION", "CAPTION" };

		/// <summary>A schema from CREATE TABLE name (column type[(n)] [NOT NULL] [IDENTITY(seed, step)] [PRIMARY KEY] [CODE PAGE n] [DEFAULT expr], …).</summary>
		static TableSchema CreateTable(string sql)
		{
			List<string> t = Regex.Matches(sql, @"\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|'(?:[^']|'')*'|\d+(?:\.\d+)?|\w+|\S").Cast<Match>().Select(x => x.Value).ToList();
			int i = 2;
			Func<string, bool> Is = w => i < t.Count && t[i].Equals(w, StringComparison.OrdinalIgnoreCase);
			Action<string> Expect = w => { if (!Is(w)) throw Store.Error("Expected " + w + " in: " + sql); i++; };
			TableSchema s = new TableSchema { Name = Unquote(t[i++]) };
			Expect("(");
			List<string> primary = new List<string>();
			while (i < t.Count && !Is(")"))
			{
				if (Is("CONSTRAINT")) i += 2;
				if (Is("PRIMARY"))
				{
					i += 2; Expect("(");
					while (!Is(")")) { if (!Is(",")) primary.Add(Unquote(t[i])); i++; }
					i++;
				}
				else
				{
					string column = Unquote(t[i++]), typeName = t[i++];
					VistaDBType type;
					if (!Enum.TryParse(typeName, true, out type) || !Enum.IsDefined(typeof(VistaDBType), type))
						type = typeName.Equals("Integer", StringComparison.OrdinalIgnoreCase) ? VistaDBType.Int : typeName.Equals("Numeric", StringComparison.OrdinalIgnoreCase) ? VistaDBType.Decimal : VistaDBType.Unknown;
					if (type == VistaDBType.Unknown) throw Store.Error("Unknown type " + typeName + " of column " + column);
					int length = Types.DefaultLength(type), codePage = 0;
					if (Is("(")) { i++; length = int.Parse(t[i++]); while (!Is(")")) i++; i++; }
					bool allowNull = true;
					string seed = null, step = null, description = null, caption = null, defaultValue = null;
					while (i < t.Count && !Is(",") && !Is(")"))
					{
						if (Is("NOT")) { i++; Expect("NULL"); allowNull = false; }
						else if (Is("NULL")) i++;
						else if (Is("PRIMARY")) { i++; Expect("KEY"); primary.Add(column); }
						else if (Is("UNIQUE")) { i++; s.IndexList.Add(new IndexInfo { Name = column, KeyExpression = column, Unique = true }); }
						else if (Is("CODE")) { i++; Expect("PAGE"); codePage = int.Parse(t[i++]); }
						else if (Is("DESCRIPTION")) { i++; description = Unquote(t[i++]); }
						else if (Is("CAPTION")) { i++; caption = Unquote(t[i++]); }
						else if (Is("IDENTITY"))
						{
							i++; Expect("(");
							seed = ""; while (!Is(",")) seed += t[i++];
							i++; step = ""; while (!Is(")")) step += t[i++];
							i++;
						}
						else if (Is("DEFAULT"))
						{
							i++;
							int depth = 0;
							List<string> expression = new List<string>();
							while (i < t.Count && (depth > 0 || (!Is(",") && !Is(")") && !Keywords.Any(Is))))
							{
								if (Is("(")) depth++;
								if (Is(")")) depth--;
								expression.Add(t[i++]);
							}
							defaultValue = string.Join(" ", expression);
						}
						else throw Store.Error("Unexpected " + t[i] + " in column " + column);
					}
					s.AddColumn(column, type, length, codePage);
					s.DefineColumnAttributes(column, allowNull, false, false, false, caption, description);
					if (seed != null) s.DefineIdentity(column, seed, step);
					if (defaultValue != null) s.DefineDefaultValue(column, defaultValue, false, null);
				}
				if (Is(",")) i++;
			}
			if (primary.Count > 0) s.DefineIndex("PrimaryKey", string.Join(";", primary), true, true);
			return s;
		}

		#endregion

		#region Views

		/// <summary>The view's columns and, for a view over one table, the table's column behind each.</summary>
		class ViewMap
		{
			public TableSchema Base;
			public List<string> Columns = new List<string>(), BaseColumns = new List<string>();
		}

		static ViewMap Map(Stub.Database db, string view, string definition)
		{
			ViewMap map = new ViewMap();
			map.Columns = Store.Rows(db.Conn, "PRAGMA table_info(" + Store.Quote(view) + ")").Select(r => (string)r[1]).ToList();
			map.BaseColumns = map.Columns.Select(c => (string)null).ToList();
			Match m = Regex.Match(definition, @"^\s*SELECT\s+(?<list>.*?)\s+FROM\s+" + Name + @"\s*(?<rest>.*)$", Options);
			if (!m.Success || Regex.IsMatch(m.Groups["rest"].Value, @"\b(JOIN|GROUP|UNION|HAVING)\b|,", Options) || Regex.IsMatch(m.Groups["list"].Value, @"^\s*DISTINCT\b", Options))
				return map;
			try { map.Base = db.Schema(Unquote(m.Groups[1].Value)); }
			catch (VistaDB.Diagnostic.VistaDBException) { return map; }
			List<string> columns = new List<string>();
			foreach (string item in Split(m.Groups["list"].Value, ','))
			{
				if (item.Trim() == "*") { columns.AddRange(map.Base.Columns.Select(c => c.Name)); continue; }
				Match c = Regex.Match(item.Trim(), @"^(?:\w+\.)?" + Name + @"(?:\s+(?:AS\s+)?\S+)?$", Options);
				ColumnInfo column = c.Success ? map.Base.Column(Unquote(c.Groups[1].Value)) : null;
				columns.Add(column == null ? null : column.Name);
			}
			if (columns.Count == map.Columns.Count) map.BaseColumns = columns;
			else map.Base = null;
			return map;
		}

		static void CreateView(Stub.Database db, string view, string description, string aliases, string definition)
		{
			string q = Store.Quote(view);
			Store.Exec(db.Conn, "CREATE VIEW " + q + (string.IsNullOrEmpty(aliases) ? "" : " (" + aliases + ")") + " AS " + definition);
			Store.Exec(db.Conn, "INSERT INTO " + Store.Views + " (name, description, aliases, definition) VALUES (@p0, @p1, @p2, @p3)", view, description, aliases, definition);
			ViewMap map = Map(db, view, definition);
			List<int> mapped = Enumerable.Range(0, map.Columns.Count).Where(i => map.BaseColumns[i] != null).ToList();
			if (map.Base == null || mapped.Count == 0) return;
			string b = Store.Quote(map.Base.Name);
			Store.Exec(db.Conn, "INSERT OR IGNORE INTO " + Store.Meta + " (name, value) VALUES ('ViewRows', 0)");
			string count = " UPDATE " + Store.Meta + " SET value = value + 1 WHERE name = 'ViewRows';";
			Func<int, string> bc = i => Store.Quote(map.BaseColumns[i]), vc = i => Store.Quote(map.Columns[i]);
			string row = "rowid = (SELECT rowid FROM " + b + " WHERE " + string.Join(" AND ", mapped.Select(i => bc(i) + " IS OLD." + vc(i))) + " LIMIT 1)";
			Store.Exec(db.Conn, "CREATE TRIGGER " + Store.Quote(view + "$insert") + " INSTEAD OF INSERT ON " + q + " BEGIN INSERT INTO " + b
				+ " (" + string.Join(", ", mapped.Select(bc)) + ") VALUES (" + string.Join(", ", mapped.Select(i => "NEW." + vc(i))) + ");" + count + " END");
			Store.Exec(db.Conn, "CREATE TRIGGER " + Store.Quote(view + "$update") + " INSTEAD OF UPDATE ON " + q + " BEGIN UPDATE " + b
				+ " SET " + string.Join(", ", mapped.Select(i => bc(i) + " = NEW." + vc(i))) + " WHERE " + row + ";" + count + " END");
			Store.Exec(db.Conn, "CREATE TRIGGER " + Store.Quote(view + "$delete") + " INSTEAD OF DELETE ON " + q + " BEGIN DELETE FROM " + b + " WHERE " + row + ";" + count + " END");
		}

		static void DropView(SqliteConnection c, string view)
		{
			Store.Exec(c, "DROP VIEW " + Store.Quote(view));
			Store.Exec(c, "DELETE FROM " + Store.Views + " WHERE name = @p0", view);
		}

		static void GetViews(Stub.Database db, out List<KeyValuePair<string, VistaDBType>> columns, out List<object[]> rows)
		{
			columns = new[] { "VIEW_NAME", "VIEW_DEFINITION", "SELECT_COMMAND", "DESCRIPTION", "COLUMN_NAMES" }.Select(n => new KeyValuePair<string, VistaDBType>(n, VistaDBType.NVarChar))
				.Concat(new[] { "IS_UPDATABLE", "IS_CORRECT" }.Select(n => new KeyValuePair<string, VistaDBType>(n, VistaDBType.Bit))).ToList();
			rows = new List<object[]>();
			foreach (object[] v in Store.Rows(db.Conn, "SELECT name, definition, description, aliases FROM " + Store.Views + " ORDER BY rowid"))
			{
				bool correct = true;
				try { Store.Rows(db.Conn, "SELECT * FROM " + Store.Quote((string)v[0]) + " LIMIT 0"); }
				catch (SqliteException) { correct = false; }
				bool updatable = Store.Scalar(db.Conn, "SELECT 1 FROM sqlite_master WHERE type = 'trigger' AND name = @p0", v[0] + "$insert") != null;
				rows.Add(new object[] { v[0], v[1], v[1], v[2], v[3], updatable, correct });
			}
		}

		static void GetViewColumns(Stub.Database db, string view, out List<KeyValuePair<string, VistaDBType>> columns, out List<object[]> rows)
		{
			string[] text = { "COLUMN_NAME", "BASE_COLUMN_NAME", "DATA_TYPE_NAME", "COLUMN_CAPTION", "COLUMN_DESCRIPTION", "IDENTITY_VALUE", "IDENTITY_STEP", "IDENTITY_SEED", "DEFAULT_VALUE" };
			string[] numbers = { "COLUMN_ODRINAL", "COLUMN_SIZE", "CODE_PAGE" };
			string[] flags = { "IS_EXTENDED_TYPE", "ENCRYPTED", "IS_UNIQUE", "IS_KEY", "ALLOW_NULL", "USE_DEFVAL_IN_UPDATE" };
			columns = text.Select(n => new KeyValuePair<string, VistaDBType>(n, VistaDBType.NVarChar)).Concat(numbers.Select(n => new KeyValuePair<string, VistaDBType>(n, VistaDBType.Int)))
				.Concat(flags.Select(n => new KeyValuePair<string, VistaDBType>(n, VistaDBType.Bit))).ToList();
			rows = new List<object[]>();
			object definition = Store.Scalar(db.Conn, "SELECT definition FROM " + Store.Views + " WHERE name = @p0", view);
			if (definition == null) throw Store.Error("View not found: " + view);
			ViewMap map = Map(db, view, (string)definition);
			List<object[]> info = Store.Rows(db.Conn, "PRAGMA table_info(" + Store.Quote(view) + ")");
			for (int i = 0; i < map.Columns.Count; i++)
			{
				ColumnInfo c = map.BaseColumns[i] == null ? null : map.Base.Column(map.BaseColumns[i]);
				if (c == null)
				{
					rows.Add(new object[] { map.Columns[i], null, info[i][2], null, null, null, null, null, null, i, 0, 0, false, false, false, false, true, false });
					continue;
				}
				IdentityInfo id = map.Base.IdentityList.Find(x => ColumnInfo.Same(x.Column, c.Name));
				DefaultInfo d = map.Base.DefaultList.Find(x => ColumnInfo.Same(x.Column, c.Name));
				IndexInfo primary = map.Base.IndexList.Find(x => x.Primary);
				bool key = primary != null && TableSchema.ParseKeyNames(primary.KeyExpression).Any(k => ColumnInfo.Same(k.Key, c.Name));
				bool unique = map.Base.IndexList.Any(x => x.Unique && TableSchema.ParseKeyNames(x.KeyExpression).Count == 1 && ColumnInfo.Same(TableSchema.ParseKeyNames(x.KeyExpression)[0].Key, c.Name));
				object identity = id == null ? null : Store.Scalar(db.Conn, "SELECT cur FROM " + Store.Identity + " WHERE tbl = @p0 AND col = @p1", map.Base.Name, c.Name);
				rows.Add(new object[] { map.Columns[i], c.Name, c.Type.ToString(), c.Caption, c.Description, identity == null ? null : identity.ToString(),
					id == null ? null : id.Step, id == null ? null : id.Seed, d == null ? null : d.Expression, i, c.MaxLength, c.CodePage,
					Types.IsExtended(c.Type), c.Encrypted, unique, key, c.AllowNull, d != null && d.UseInUpdate });
			}
		}

		#endregion

		#region Procedures

		/// <summary>
		/// Runs the table-valued calls in FROM (GetViews(), GetViewColumns('v'), registered
		/// procedures) into temporary tables that the statement then reads, and turns scalar
		/// procedure calls into calls of __vdb_call.
		/// </summary>
		static string Procedures(VistaDBConnection connection, Stub.Database db, string sql, VistaDBParameterCollection parameters, List<object> extra)
		{
			if (sql.IndexOf('(') < 0) return sql;
			List<string> names = Store.Rows(db.Conn, "SELECT name FROM " + Store.Procs).Select(r => (string)r[0]).ToList();
			List<ProcInfo> procs = names.Any(n => Regex.IsMatch(sql, @"\b" + Regex.Escape(n) + @"\s*\(", RegexOptions.IgnoreCase)) ? Clr.Registered(db.Conn) : new List<ProcInfo>();
			int start = 0;
			Match m;
			while ((m = Regex.Match(sql.Substring(start), @"\b(?:FROM|JOIN)\s+" + Name + @"\s*\(", Options)).Success)
			{
				string name = Unquote(m.Groups[1].Value);
				int open = start + m.Index + m.Length - 1, close = open + Split(sql.Substring(open + 1), ')')[0].Length + 1;
				ProcInfo proc = procs.Find(p => ColumnInfo.Same(p.Name, name));
				bool views = ColumnInfo.Same(name, "GetViews"), viewColumns = ColumnInfo.Same(name, "GetViewColumns");
				if (proc == null && !views && !viewColumns) { start = open; continue; }
				string argText = sql.Substring(open + 1, close - open - 1);
				object[] args = argText.Trim().Length == 0 ? new object[0] : Store.Rows(db.Conn, "SELECT " + argText).DefaultIfEmpty(new object[0]).First();
				List<KeyValuePair<string, VistaDBType>> columns;
				List<object[]> rows;
				if (views) GetViews(db, out columns, out rows);
				else if (viewColumns) GetViewColumns(db, (string)args[0], out columns, out rows);
				else
				{
					if (proc.Method == null) throw Store.Error("Procedure " + proc.Name + " cannot be loaded");
					rows = Clr.CallTable(proc, args, new VistaDBContext(connection.Context.File, connection.Context.Password, connection.Context.Mode), out columns);
				}
				string table = Temporary(db.Conn, columns, rows);
				int from = start + m.Groups[1].Index;
				sql = sql.Substring(0, from) + table + sql.Substring(close + 1);
				start = from + table.Length;
			}
			foreach (ProcInfo p in procs.Where(p => p.Method != null))
				sql = Regex.Replace(sql, @"(?<![\w.\[])" + Regex.Escape(p.Name) + @"\s*\(\s*(\))?", x =>
				{
					extra.Add(Clr.Bind(p, new VistaDBContext(connection.Context.File, connection.Context.Password, connection.Context.Mode)));
					return "__vdb_call(@__vdb_k" + (extra.Count - 1) + (x.Groups[1].Success ? ")" : ", ");
				}, RegexOptions.IgnoreCase);
			return sql;
		}

		static string Temporary(SqliteConnection c, List<KeyValuePair<string, VistaDBType>> columns, List<object[]> rows)
		{
			string name = "__vdb_result" + System.Threading.Interlocked.Increment(ref tempCount);
			Store.Exec(c, "CREATE TEMP TABLE " + Store.Quote(name) + " (" + string.Join(", ", columns.Select(k => Store.Quote(k.Key) + " " + Types.Declared(k.Value))) + ")");
			string insert = "INSERT INTO temp." + Store.Quote(name) + " VALUES (" + string.Join(", ", columns.Select((k, i) => "@p" + i)) + ")";
			using (SqliteTransaction tx = c.BeginTransaction())
			{
				foreach (object[] row in rows) Store.Exec(c, insert, row);
				tx.Commit();
			}
			return "temp." + Store.Quote(name);
		}

		#endregion
	}
}
