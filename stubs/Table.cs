// Stand-in for the database engine's open table: a cursor over the table's rows in the order of
// the active index, limited by a scope and a filter, with row editing and schema changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;
using VistaDB.DDA;

namespace VistaDB.Stub
{
	/// <summary>
	/// Rows are kept in an SQLite table and walked by rowid, with the active index, scope and
	/// filter turned into ORDER BY and WHERE clauses, unlike VistaDB, which keeps its tables and
	/// indexes in its own database file format.
	/// </summary>
	class Table : IVistaDBTable
	{
		readonly Database db;
		TableSchema schema;
		readonly bool readOnly;
		bool closed;
		List<long> rows = new List<long>();
		int pos;
		bool dirty = true;
		long current = -1;
		string index, filter;
		List<KeyValuePair<string, object>> scopeLow, scopeHigh;
		Dictionary<string, object> edits;
		bool inserting;
		object[] cache;
		long cacheRow = -1;

		public Table(Database db, string name, bool readOnly)
		{
			this.db = db; this.readOnly = readOnly;
			schema = db.Schema(name);
			First();
		}

		string Q { get { return Store.Quote(schema.Name); } }
		public string Name { get { return schema.Name; } }
		public bool IsClosed { get { return closed || db.IsClosed; } }
		public void Close() { closed = true; }
		public void Dispose() { Close(); }

		void Open() { if (IsClosed) throw Store.Error("Table " + Name + " is closed"); }

		void Writable()
		{
			Open();
			if (readOnly) throw Store.Error("Table " + Name + " is open read-only");
			db.Writable();
		}

		public long RowCount { get { Open(); return Convert.ToInt64(Store.Scalar(db.Conn, "SELECT COUNT(*) FROM " + Q)); } }

		#region Order, scope and filter

		List<KeyColumn> Key() { return index == null ? null : schema.ParseKey(schema.Index(index).KeyExpression); }

		string Condition(List<object> args)
		{
			List<string> parts = new List<string>();
			if (filter != null) parts.Add("(" + filter + ")");
			if (scopeLow != null && scopeHigh != null && scopeLow.SequenceEqual(scopeHigh)) parts.Add(Compare(scopeLow, " IS ", args));
			else
			{
				if (scopeLow != null) parts.Add(Compare(scopeLow, " >= ", args));
				if (scopeHigh != null) parts.Add(Compare(scopeHigh, " <= ", args));
			}
			return parts.Count == 0 ? "1" : string.Join(" AND ", parts);
		}

		static string Compare(List<KeyValuePair<string, object>> key, string op, List<object> args)
		{
			List<string> names = new List<string>(), values = new List<string>();
			foreach (KeyValuePair<string, object> k in key)
			{
				names.Add(Store.Quote(k.Key));
				values.Add("@p" + args.Count);
				args.Add(k.Value);
			}
			if (op == " IS ") return string.Join(" AND ", names.Select((n, i) => n + " IS " + values[i]));
			return "(" + string.Join(", ", names) + ")" + op + "(" + string.Join(", ", values) + ")";
		}

		string Order()
		{
			List<KeyColumn> key = Key();
			return " ORDER BY " + (key == null ? "" : string.Join("", key.Select(k => Store.Quote(schema.Columns[k.RowIndex].Name) + (k.Descending ? " DESC, " : ", ")))) + "rowid";
		}

		/// <summary>Key values such as "ID_Customer: 42", "State:'CA'" or "A: 1; B: 'x'", by the active index's columns.</summary>
		List<KeyValuePair<string, object>> ParseKeyValues(string text)
		{
			List<KeyColumn> key = Key();
			if (key == null) throw Store.Error("Table " + Name + " has no active index");
			List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
			foreach (string part in Split(text ?? ""))
			{
				int colon = part.IndexOf(':'), quote = part.IndexOf('\'');
				string name = null, literal = part.Trim();
				if (colon >= 0 && (quote < 0 || colon < quote)) { name = part.Substring(0, colon).Trim().Trim('[', ']'); literal = part.Substring(colon + 1).Trim(); }
				if (name == null)
				{
					if (values.Count >= key.Count) throw Store.Error("Too many key values: " + text);
					name = schema.Columns[key[values.Count].RowIndex].Name;
				}
				ColumnInfo c = schema.Required(name);
				object value;
				if (literal.StartsWith("'") && literal.EndsWith("'") && literal.Length > 1) value = literal.Substring(1, literal.Length - 2).Replace("''", "'");
				else if (literal.Equals("null", StringComparison.OrdinalIgnoreCase)) value = null;
				else value = literal;
				values.Add(new KeyValuePair<string, object>(c.Name, Types.Convert(value, c.Type)));
			}
			if (values.Count == 0) throw Store.Error("Empty key value");
			return values;
		}

		static IEnumerable<string> Split(string text)
		{
			int start = 0;
			bool quoted = false;
			for (int i = 0; i <= text.Length; i++)
			{
				if (i < text.Length && text[i] == '\'') quoted = !quoted;
				if (i == text.Length || (text[i] == ';' && !quoted))
				{
					if (text.Substring(start, i - start).Trim().Length > 0) yield return text.Substring(start, i - start);
					start = i + 1;
				}
			}
		}

		void Reload()
		{
			List<object> args = new List<object>();
			try { rows = Store.Rows(db.Conn, "SELECT rowid FROM " + Q + " WHERE " + Condition(args) + Order(), args.ToArray()).Select(r => Convert.ToInt64(r[0])).ToList(); }
			catch (Exception e) { throw Store.Wrap(e); }
			dirty = false;
		}

		void Sync()
		{
			Open();
			if (!dirty) return;
			Reload();
			int i = rows.IndexOf(current);
			if (i >= 0) pos = i;
		}

		void SetCurrent()
		{
			current = pos < rows.Count ? rows[pos] : -1;
			edits = null; inserting = false; cacheRow = -1;
		}

		public string ActiveIndex
		{
			get { return index; }
			set
			{
				Open();
				string name = null;
				if (!string.IsNullOrEmpty(value))
				{
					IndexInfo i = schema.Index(value);
					if (i == null) throw Store.Error("Index not found: " + value);
					name = i.Name;
				}
				if (name != index) { index = name; scopeLow = scopeHigh = null; dirty = true; }
			}
		}

		public void SetScope(string lowKey, string highKey)
		{
			Open();
			scopeLow = ParseKeyValues(lowKey);
			scopeHigh = ParseKeyValues(highKey);
			dirty = true;
		}

		public void SetFilter(string expression, bool optimize)
		{
			Open();
			if (!string.IsNullOrEmpty(expression))
				try { Store.Scalar(db.Conn, "SELECT 1 FROM " + Q + " WHERE (" + expression + ") LIMIT 0"); }
				catch (Exception e) { throw Store.Wrap(e); }
			filter = string.IsNullOrEmpty(expression) ? null : expression;
			dirty = true;
		}

		public void ResetFilter()
		{
			filter = null; scopeLow = scopeHigh = null; dirty = true;
		}

		public bool Find(string keyValue, string indexName, bool partialMatching, bool softPosition)
		{
			if (!string.IsNullOrEmpty(indexName)) ActiveIndex = indexName;
			List<KeyValuePair<string, object>> key = ParseKeyValues(keyValue);
			List<object> args = new List<object>();
			string where = Condition(args);
			string match = string.Join(" AND ", key.Select(k =>
			{
				args.Add(k.Value);
				return Store.Quote(k.Key) + (partialMatching && k.Value is string ? " LIKE @p" + (args.Count - 1) + " || '%'" : " IS @p" + (args.Count - 1));
			}));
			object found = Store.Scalar(db.Conn, "SELECT rowid FROM " + Q + " WHERE " + where + " AND " + match + Order() + " LIMIT 1", args.ToArray());
			if (found == null && softPosition)
			{
				args = new List<object>();
				found = Store.Scalar(db.Conn, "SELECT rowid FROM " + Q + " WHERE " + Condition(args) + " AND " + Compare(key, " >= ", args) + Order() + " LIMIT 1", args.ToArray());
				if (found != null) Position(Convert.ToInt64(found));
				return false;
			}
			if (found == null) return false;
			Position(Convert.ToInt64(found));
			return true;
		}

		void Position(long rowid)
		{
			Reload();
			pos = rows.IndexOf(rowid);
			SetCurrent();
		}

		#endregion

		#region Moving

		public void First()
		{
			Open();
			Reload();
			pos = 0;
			SetCurrent();
		}

		public void Next()
		{
			Sync();
			if (pos < rows.Count) pos++;
			SetCurrent();
		}

		public bool EndOfTable { get { Sync(); return current < 0 || pos >= rows.Count; } }

		object[] Values()
		{
			Open();
			if (current < 0) return new object[schema.Columns.Count];
			if (cacheRow != current)
			{
				List<object[]> found = Store.Rows(db.Conn, "SELECT * FROM " + Q + " WHERE rowid = @p0", current);
				cache = found.Count > 0 ? found[0] : new object[schema.Columns.Count];
				cacheRow = current;
			}
			return cache;
		}

		public IVistaDBValue Get(string column) { return Get(schema.Columns.IndexOf(schema.Required(column))); }

		public IVistaDBValue Get(int index)
		{
			ColumnInfo c = schema.Columns[index];
			object value = edits != null && edits.ContainsKey(c.Name) ? edits[c.Name] : Values()[index];
			return new VistaDBValue(c.Type, value);
		}

		public IVistaDBRow CurrentRow
		{
			get { return new Row(schema.Columns.Select((c, i) => Get(i)).ToArray()); }
		}

		public IVistaDBValue Evaluate(string expression)
		{
			Open();
			try { return new VistaDBValue(VistaDBType.Unknown, Store.Scalar(db.Conn, "SELECT (" + expression + ") FROM (SELECT 1) LEFT JOIN " + Q + " ON " + Q + ".rowid = @p0", current)); }
			catch (Exception e) { throw Store.Wrap(e); }
		}

		#endregion

		#region Editing

		public void Insert()
		{
			Writable();
			inserting = true;
			edits = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		}

		void Put(string column, object value)
		{
			Writable();
			if (!inserting && current < 0) throw Store.Error("Table " + Name + " has no current row");
			ColumnInfo c = schema.Required(column);
			if (edits == null) edits = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			edits[c.Name] = Types.Convert(value, c.Type);
		}

		public void PutString(string column, string value) { Put(column, value); }
		public void PutInt32(string column, int value) { Put(column, value); }
		public void PutInt64(string column, long value) { Put(column, value); }
		public void PutDateTime(string column, DateTime value) { Put(column, value); }
		public void PutBinary(string column, byte[] value) { Put(column, value); }

		public void Post()
		{
			if (edits == null) return;
			Writable();
			try
			{
				if (inserting)
				{
					List<string> names = edits.Keys.ToList();
					Store.Exec(db.Conn, names.Count == 0 ? "INSERT INTO " + Q + " DEFAULT VALUES"
						: "INSERT INTO " + Q + " (" + string.Join(", ", names.Select(Store.Quote)) + ") VALUES (" + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")",
						names.Select(n => edits[n]).ToArray());
					current = Convert.ToInt64(Store.Scalar(db.Conn, "SELECT last_insert_rowid()"));
					dirty = true;
				}
				else
				{
					foreach (DefaultInfo d in schema.DefaultList.Where(d => d.UseInUpdate && !edits.ContainsKey(d.Column)))
						edits[d.Column] = Types.Convert(Store.Scalar(db.Conn, "SELECT (" + d.Expression + ")"), schema.Required(d.Column).Type);
					List<string> names = edits.Keys.ToList();
					Store.Exec(db.Conn, "UPDATE " + Q + " SET " + string.Join(", ", names.Select((n, i) => Store.Quote(n) + " = @p" + i)) + " WHERE rowid = @p" + names.Count,
						names.Select(n => edits[n]).Concat(new object[] { current }).ToArray());
				}
			}
			catch (Exception e) { throw Store.Wrap(e); }
			finally { edits = null; inserting = false; cacheRow = -1; }
		}

		public void Delete()
		{
			Writable();
			Sync();
			if (current < 0) throw Store.Error("Table " + Name + " has no current row");
			try { Store.Exec(db.Conn, "DELETE FROM " + Q + " WHERE rowid = @p0", current); }
			catch (Exception e) { throw Store.Wrap(e); }
			rows.RemoveAt(pos);
			SetCurrent();
		}

		#endregion

		#region Schema changes

		void Alter(Action<TableSchema> change)
		{
			Writable();
			TableSchema s = db.Schema(Name);
			change(s);
			db.Rebuild(s, Name);
			schema = db.Schema(s.Name);
			if (index != null && schema.Index(index) == null) { index = null; scopeLow = scopeHigh = null; }
			dirty = true; cacheRow = -1;
		}

		static T Existing<T>(T item, string what, string name) where T : class
		{
			if (item == null) throw Store.Error(what + " not found: " + name);
			return item;
		}

		public void CreateIndex(string name, string keyExpression, bool primary, bool unique)
		{
			Alter(s => s.DefineIndex(name, keyExpression, primary, unique));
		}

		public void CreateVIndex(string name, string keyExpression, string forExpression, bool unique)
		{
			Alter(s => s.AddIndex(new IndexInfo { Name = name, KeyExpression = keyExpression, ForExpression = forExpression, Unique = unique, VIndex = true }));
		}

		public void DropIndex(string name)
		{
			Alter(s => s.IndexList.Remove(Existing(s.Index(name), "Index", name)));
		}

		public void CreateConstraint(string name, string expression, string description, bool insertion, bool update, bool delete)
		{
			Alter(s =>
			{
				if (s.ConstraintList.Exists(x => ColumnInfo.Same(x.Name, name))) throw Store.Error("Constraint already exists: " + name);
				s.ConstraintList.Add(new ConstraintInfo { Name = name, Expression = expression, Description = description, Insertion = insertion, Update = update, Delete = delete });
			});
		}

		public void DropConstraint(string name)
		{
			Alter(s => s.ConstraintList.Remove(Existing(s.ConstraintList.Find(x => ColumnInfo.Same(x.Name, name)), "Constraint", name)));
		}

		public void CreateForeignKey(string name, string foreignKey, string primaryTable, VistaDBReferentialIntegrity updateIntegrity, VistaDBReferentialIntegrity deleteIntegrity, string description)
		{
			Alter(s =>
			{
				if (s.ForeignKeyList.Exists(x => ColumnInfo.Same(x.Name, name))) throw Store.Error("Foreign key already exists: " + name);
				s.ForeignKeyList.Add(new RelationInfo { Name = name, ForeignKey = foreignKey, ForeignTable = s.Name, PrimaryTable = db.Schema(primaryTable).Name,
					UpdateIntegrity = updateIntegrity, DeleteIntegrity = deleteIntegrity, Description = description });
				s.AddIndex(new IndexInfo { Name = name, KeyExpression = foreignKey, FKConstraint = true });
			});
		}

		public void DropForeignKey(string name)
		{
			Alter(s =>
			{
				s.ForeignKeyList.Remove(Existing(s.ForeignKeyList.Find(x => ColumnInfo.Same(x.Name, name)), "Foreign key", name));
				s.IndexList.RemoveAll(x => x.FKConstraint && ColumnInfo.Same(x.Name, name));
			});
		}

		public void CreateIdentity(string column, string seed, string step) { Alter(s => s.DefineIdentity(column, seed, step)); }

		public void DropIdentity(string column)
		{
			Alter(s => s.IdentityList.Remove(Existing(s.IdentityList.Find(x => ColumnInfo.Same(x.Column, column)), "Identity", column)));
		}

		public void CreateDefaultValue(string column, string expression, bool useInUpdate, string description)
		{
			Alter(s => s.DefineDefaultValue(column, expression, useInUpdate, description));
		}

		public void DropDefaultValue(string column)
		{
			Alter(s => s.DefaultList.Remove(Existing(s.DefaultList.Find(x => ColumnInfo.Same(x.Column, column)), "Default value", column)));
		}

		#endregion
	}
}
