// Stand-in for the database engine's file handling: every database file is an SQLite database
// (through Mono.Data.Sqlite); the engine's own information lives in its __vdb_ tables, and
// identities, constraints and foreign keys are SQLite triggers, so SQL sees the same rules.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;
using VistaDB.DDA;
using VistaDB.Diagnostic;

namespace VistaDB.Stub
{
	static class Types
	{
		public static bool IsText(VistaDBType t) { return t >= VistaDBType.Char && t <= VistaDBType.NText; }
		public static bool IsExtended(VistaDBType t) { return t == VistaDBType.Text || t == VistaDBType.NText || t == VistaDBType.Image; }

		public static int DefaultLength(VistaDBType t)
		{
			switch (t)
			{
				case VistaDBType.Char: case VistaDBType.NChar: case VistaDBType.VarChar: case VistaDBType.NVarChar: return 1;
				case VistaDBType.TinyInt: case VistaDBType.Bit: return 1;
				case VistaDBType.SmallInt: return 2;
				case VistaDBType.Int: case VistaDBType.Real: case VistaDBType.SmallMoney: case VistaDBType.SmallDateTime: return 4;
				case VistaDBType.UniqueIdentifier: return 16;
				case VistaDBType.Decimal: return 17;
				case VistaDBType.Text: case VistaDBType.NText: case VistaDBType.Image: case VistaDBType.VarBinary: return 0;
				default: return 8;
			}
		}

		public static Type ClrType(VistaDBType t)
		{
			switch (t)
			{
				case VistaDBType.TinyInt: return typeof(byte);
				case VistaDBType.SmallInt: return typeof(short);
				case VistaDBType.Int: return typeof(int);
				case VistaDBType.BigInt: case VistaDBType.Timestamp: return typeof(long);
				case VistaDBType.Real: return typeof(float);
				case VistaDBType.Float: return typeof(double);
				case VistaDBType.Decimal: case VistaDBType.Money: case VistaDBType.SmallMoney: return typeof(decimal);
				case VistaDBType.Bit: return typeof(bool);
				case VistaDBType.DateTime: case VistaDBType.SmallDateTime: return typeof(DateTime);
				case VistaDBType.Image: case VistaDBType.VarBinary: return typeof(byte[]);
				case VistaDBType.UniqueIdentifier: return typeof(Guid);
				case VistaDBType.Unknown: return typeof(object);
				default: return typeof(string);
			}
		}

		/// <summary>The value as the .NET type of the column type; null for none.</summary>
		public static object Convert(object value, VistaDBType t)
		{
			if (value == null || value is DBNull) return null;
			Type target = ClrType(t);
			if (target == typeof(object) || target.IsInstanceOfType(value)) return value;
			try
			{
				if (target == typeof(byte[])) return value is string ? Encoding.UTF8.GetBytes((string)value) : value;
				if (target == typeof(Guid)) return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
				if (target == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
				if (target == typeof(string) && value is byte[]) return Encoding.UTF8.GetString((byte[])value);
				return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				throw new VistaDBException(Errors.dda_Failed, "Cannot convert '" + value + "' to " + t, e);
			}
		}

		/// <summary>The column type as declared to SQLite, which gives it the matching affinity.</summary>
		public static string Declared(VistaDBType t)
		{
			return t == VistaDBType.Bit ? "Boolean" : t == VistaDBType.Real ? "Single" : t == VistaDBType.Unknown ? "" : t.ToString();
		}
	}

	static class Store
	{
		public const string Meta = "__vdb_meta", Schemas = "__vdb_schema", Identity = "__vdb_identity",
			Views = "__vdb_views", Assemblies = "__vdb_assemblies", Procs = "__vdb_procs";

		static Store() { SqliteFunction.RegisterFunction(typeof(Engine.SQL.ProcedureCall)); }

		public static VistaDBException Error(string message) { return new VistaDBException(Errors.dda_Failed, message); }

		public static VistaDBException Wrap(Exception e)
		{
			return e as VistaDBException ?? new VistaDBException(Errors.dda_Failed, e.Message, e);
		}

		public static string Quote(string name) { return "[" + name.Replace("]", "]]") + "]"; }
		public static string Literal(string text) { return "'" + text.Replace("'", "''") + "'"; }

		static string Hash(string password)
		{
			if (string.IsNullOrEmpty(password)) return null;
			using (SHA256 sha = SHA256.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
		}

		/// <summary>The file's path for this system: the callers write Windows paths with backslashes.</summary>
		public static string Local(string file)
		{
			return file == null || Path.DirectorySeparatorChar == '\\' ? file : file.Replace('\\', '/');
		}

		static SqliteConnection Connect(string file, bool readOnly)
		{
			file = Local(file);
			SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30" + (readOnly ? ";Read Only=True" : ""));
			c.Open();
			Exec(c, "PRAGMA synchronous=OFF; PRAGMA legacy_alter_table=ON; PRAGMA recursive_triggers=OFF");
			return c;
		}

		/// <summary>Opens a database file, refusing a protected one without its password.</summary>
		public static SqliteConnection Open(string file, string password, bool readOnly)
		{
			if (string.IsNullOrEmpty(file) || !File.Exists(Local(file))) throw Error("Database file not found: " + file);
			SqliteConnection c = Connect(file, readOnly);
			try
			{
				string stored;
				try { stored = GetMeta(c, "Password"); }
				catch (SqliteException) { throw Error("Not a database file: " + file); }
				if (stored != null && stored != Hash(password))
					throw new VistaDBException(Errors.dda_DatabasePassword, "Invalid database password");
				return c;
			}
			catch { c.Dispose(); throw; }
		}

		public static void Create(string file, string password, int pageSize, int lcid, bool caseSensitive)
		{
			if (File.Exists(Local(file))) throw Error("Database file already exists: " + file);
			using (SqliteConnection c = Connect(file, false))
			{
				if (pageSize >= 1 && pageSize <= 64 && (pageSize & (pageSize - 1)) == 0) Exec(c, "PRAGMA page_size=" + pageSize * 1024);
				Exec(c, "CREATE TABLE " + Meta + "(name TEXT PRIMARY KEY, value TEXT);" +
					"CREATE TABLE " + Schemas + "(name TEXT PRIMARY KEY COLLATE NOCASE, xml TEXT);" +
					"CREATE TABLE " + Identity + "(tbl TEXT COLLATE NOCASE, col TEXT COLLATE NOCASE, step INTEGER, cur INTEGER, PRIMARY KEY(tbl, col));" +
					"CREATE TABLE " + Views + "(name TEXT PRIMARY KEY COLLATE NOCASE, description TEXT, aliases TEXT, definition TEXT);" +
					"CREATE TABLE " + Assemblies + "(name TEXT PRIMARY KEY COLLATE NOCASE, fullname TEXT, runtime TEXT, description TEXT, image BLOB);" +
					"CREATE TABLE " + Procs + "(name TEXT PRIMARY KEY COLLATE NOCASE, hosted TEXT, asm TEXT, description TEXT)");
				SetMeta(c, "PageSize", (pageSize > 0 ? pageSize : 1).ToString());
				SetMeta(c, "LCID", (lcid > 0 ? lcid : CultureInfo.CurrentCulture.LCID).ToString());
				SetMeta(c, "CaseSensitive", caseSensitive.ToString());
				SetMeta(c, "Description", null);
				SetMeta(c, "Password", Hash(password));
			}
		}

		/// <summary>Compacts the file and applies the new password and properties (0 keeps the file's own).</summary>
		public static void Pack(string file, string oldPassword, string newPassword, int pageSize, int lcid, bool? caseSensitive, GaugeHook hook)
		{
			if (hook != null) hook(0);
			using (SqliteConnection c = Open(file, oldPassword, false))
			{
				bool changed = caseSensitive.HasValue && caseSensitive.Value != bool.Parse(GetMeta(c, "CaseSensitive"));
				if (pageSize > 0) SetMeta(c, "PageSize", pageSize.ToString());
				if (lcid > 0) SetMeta(c, "LCID", lcid.ToString());
				if (caseSensitive.HasValue) SetMeta(c, "CaseSensitive", caseSensitive.Value.ToString());
				SetMeta(c, "Password", Hash(newPassword));
				if (changed)
					using (Database db = new Database(c, file, VistaDBDatabaseOpenMode.ExclusiveReadWrite, false))
					{
						List<string> names = db.EnumTables().Cast<string>().ToList();
						for (int i = 0; i < names.Count; i++)
						{
							db.Rebuild(db.Schema(names[i]), names[i]);
							if (hook != null) hook(10 + 80 * (i + 1) / names.Count);
						}
					}
				if (pageSize >= 1 && pageSize <= 64 && (pageSize & (pageSize - 1)) == 0) Exec(c, "PRAGMA page_size=" + pageSize * 1024);
				Exec(c, "VACUUM");
			}
			if (hook != null) hook(100);
		}

		public static int Exec(SqliteConnection c, string sql, params object[] args)
		{
			using (SqliteCommand cmd = Command(c, sql, args)) return cmd.ExecuteNonQuery();
		}

		public static object Scalar(SqliteConnection c, string sql, params object[] args)
		{
			using (SqliteCommand cmd = Command(c, sql, args)) { object o = cmd.ExecuteScalar(); return o is DBNull ? null : o; }
		}

		public static List<object[]> Rows(SqliteConnection c, string sql, params object[] args)
		{
			List<object[]> rows = new List<object[]>();
			using (SqliteCommand cmd = Command(c, sql, args))
			using (SqliteDataReader r = cmd.ExecuteReader())
				while (r.Read())
				{
					object[] row = new object[r.FieldCount];
					r.GetValues(row);
					for (int i = 0; i < row.Length; i++) if (row[i] is DBNull) row[i] = null;
					rows.Add(row);
				}
			return rows;
		}

		/// <summary>A command whose values are bound as @p0, @p1 … in order.</summary>
		public static SqliteCommand Command(SqliteConnection c, string sql, params object[] args)
		{
			SqliteCommand cmd = new SqliteCommand(sql, c);
			for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
			return cmd;
		}

		public static string GetMeta(SqliteConnection c, string name)
		{
			object o = Scalar(c, "SELECT value FROM " + Meta + " WHERE name = @p0", name);
			return o == null ? null : o.ToString();
		}

		public static void SetMeta(SqliteConnection c, string name, string value)
		{
			Exec(c, "INSERT OR REPLACE INTO " + Meta + "(name, value) VALUES (@p0, @p1)", name, value);
		}
	}

	/// <summary>The direct data access entry that VistaDBEngine.Connections.OpenDDA() gives.</summary>
	class DDA : IVistaDBDDA
	{
		public IVistaDBDatabase CreateDatabase(string fileName, bool exclusive, string password, int pageSize, int LCID, bool caseSensitive)
		{
			Store.Create(fileName, password, pageSize, LCID, caseSensitive);
			return OpenDatabase(fileName, exclusive ? VistaDBDatabaseOpenMode.ExclusiveReadWrite : VistaDBDatabaseOpenMode.NonexclusiveReadWrite, password);
		}

		public IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string password)
		{
			return new Database(Store.Open(fileName, password, Database.IsReadOnly(mode)), fileName, mode, true);
		}

		/// <summary>
		/// The backup argument is never read here, so packing leaves no backup copy of the file.
		/// VistaDB's PackDatabase, by contrast, keeps a copy of the original file when backup is
		/// true.
		/// </summary>
		public void PackDatabase(string fileName, string oldPassword, string newPassword, int pageSize, int LCID, bool caseSensitive, bool backup, GaugeHook hook)
		{
			Store.Pack(fileName, oldPassword, newPassword, pageSize, LCID, caseSensitive, hook);
		}

		/// <summary>
		/// Here too backup is ignored and no copy of the original file is kept, unlike VistaDB,
		/// which makes one when backup is true.
		/// </summary>
		public void PackDatabase(string fileName, string password, bool backup, GaugeHook hook)
		{
			Store.Pack(fileName, password, password, 0, 0, null, hook);
		}
	}
}
