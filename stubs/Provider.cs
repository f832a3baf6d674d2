// Stand-in for the database engine's ADO.NET provider: connections, commands, parameters,
// readers and adapters over the same SQLite files as the direct data access objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;
using VistaDB.Engine.SQL;
using VistaDB.Stub;

namespace VistaDB.Provider
{
	public class VistaDBConnectionStringBuilder : DbConnectionStringBuilder
	{
		public VistaDBConnectionStringBuilder() { }
		public VistaDBConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

		string Get(string key) { object o; return TryGetValue(key, out o) ? Convert.ToString(o) : null; }

		public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }
		public string Password { get { return Get("Password"); } set { if (value == null) Remove("Password"); else this["Password"] = value; } }
		public bool ContextConnection { get { return string.Equals(Get("Context Connection"), "true", StringComparison.OrdinalIgnoreCase); } }

		public VistaDBDatabaseOpenMode OpenMode
		{
			get { string m = Get("Open Mode"); return m == null ? VistaDBDatabaseOpenMode.NonexclusiveReadWrite : (VistaDBDatabaseOpenMode)Enum.Parse(typeof(VistaDBDatabaseOpenMode), m, true); }
			set { this["Open Mode"] = value.ToString(); }
		}
	}

	public class VistaDBConnection : DbConnection
	{
		string connectionString = "";
		internal SqliteConnection Inner;
		internal VistaDBContext Context;

		public VistaDBConnection() { }
		public VistaDBConnection(string connectionString) { ConnectionString = connectionString; }

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value ?? ""; }
		}

		public override string Database { get { return DataSource; } }
		public override string DataSource { get { return Context != null ? Context.File : new VistaDBConnectionStringBuilder(connectionString).DataSource; } }
		public override string ServerVersion { get { return "3.0"; } }
		public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

		/// <summary>Opens the file that Data Source names or, for a context connection, the running procedure's.</summary>
		public override void Open()
		{
			if (Inner != null) throw new InvalidOperationException("The connection is already open");
			VistaDBConnectionStringBuilder b = new VistaDBConnectionStringBuilder(connectionString);
			if (b.ContextConnection)
			{
				VistaDBContext running = VistaDBContext.Current;
				if (running == null) throw Store.Error("A context connection needs a running procedure");
				Context = new VistaDBContext(running.File, running.Password, running.Mode);
			}
			else Context = new VistaDBContext(b.DataSource, b.Password, b.OpenMode);
			Inner = Store.Open(Context.File, Context.Password, Stub.Database.IsReadOnly(Context.Mode));
		}

		internal void Open(VistaDBContext context)
		{
			Context = context;
			Inner = Store.Open(context.File, context.Password, Stub.Database.IsReadOnly(context.Mode));
		}

		public override void Close()
		{
			if (Inner != null) { Inner.Dispose(); Inner = null; }
		}

		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		/// <summary>
		/// This stub refuses transactions with NotSupportedException, whereas the engine's provider
		/// connection can begin one.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new VistaDBCommand(null, this); }
	}

	public class VistaDBParameter : DbParameter
	{
		public VistaDBParameter() { }
		public VistaDBParameter(string name, object value) { ParameterName = name; Value = value; }
		public VistaDBType VistaDBType { get; set; }
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get; set; }
		public override void ResetDbType() { }
	}

	public class VistaDBParameterCollection : DbParameterCollection
	{
		readonly List<VistaDBParameter> items = new List<VistaDBParameter>();

		public VistaDBParameter Add(string name, object value) { VistaDBParameter p = new VistaDBParameter(name, value); items.Add(p); return p; }
		public VistaDBParameter Add(string name, VistaDBType type) { VistaDBParameter p = new VistaDBParameter(name, null) { VistaDBType = type }; items.Add(p); return p; }
		public new VistaDBParameter this[string name] { get { return items[Find(name)]; } }

		int Find(string name)
		{
			int i = IndexOf(name);
			if (i < 0) throw new IndexOutOfRangeException("No parameter " + name);
			return i;
		}

		public override int Add(object value) { items.Add((VistaDBParameter)value); return items.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() { items.Clear(); }
		public override bool Contains(object value) { return items.Contains(value as VistaDBParameter); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
		public override int Count { get { return items.Count; } }
		public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		protected override DbParameter GetParameter(int index) { return items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return items[Find(parameterName)]; }
		public override int IndexOf(object value) { return items.IndexOf(value as VistaDBParameter); }
		public override int IndexOf(string parameterName) { return items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), (parameterName ?? "").TrimStart('@'), StringComparison.OrdinalIgnoreCase)); }
		public override void Insert(int index, object value) { items.Insert(index, (VistaDBParameter)value); }
		public override bool IsFixedSize { get { return false; } }
		public override bool IsReadOnly { get { return false; } }
		public override bool IsSynchronized { get { return false; } }
		public override void Remove(object value) { items.Remove(value as VistaDBParameter); }
		public override void RemoveAt(int index) { items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { items.RemoveAt(Find(parameterName)); }
		protected override void SetParameter(int index, DbParameter value) { items[index] = (VistaDBParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { items[Find(parameterName)] = (VistaDBParameter)value; }
		public override object SyncRoot { get { return items; } }
	}

	public class VistaDBCommand : DbCommand
	{
		readonly VistaDBParameterCollection parameters = new VistaDBParameterCollection();

		public VistaDBCommand() { }
		public VistaDBCommand(string commandText, VistaDBConnection connection) { CommandText = commandText; Connection = connection; }

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new VistaDBConnection Connection { get; set; }
		protected override DbConnection DbConnection { get { return Connection; } set { Connection = (VistaDBConnection)value; } }
		protected override DbTransaction DbTransaction { get; set; }
		public new VistaDBParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbParameter CreateDbParameter() { return new VistaDBParameter(); }
		public override void Cancel() { }
		public override void Prepare() { }

		VistaDBConnection Required()
		{
			if (Connection == null) throw new InvalidOperationException("The command has no connection");
			return Connection;
		}

		public override int ExecuteNonQuery()
		{
			int affected;
			using (SqliteDataReader r = Batch.Run(Required(), CommandText, parameters, false, out affected)) { }
			return affected;
		}

		public override object ExecuteScalar()
		{
			using (VistaDBDataReader r = ExecuteReader())
				return r.Read() ? r.GetValue(0) : null;
		}

		public new VistaDBDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

		public new VistaDBDataReader ExecuteReader(CommandBehavior behavior)
		{
			int affected;
			return new VistaDBDataReader(Batch.Run(Required(), CommandText, parameters, true, out affected), behavior.HasFlag(CommandBehavior.CloseConnection) ? Connection : null);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }
	}

	/// <summary>The rows of a query; it is also its own enumerator, each item being the reader on its row.</summary>
	public class VistaDBDataReader : DbDataReader, IEnumerator
	{
		readonly SqliteDataReader inner;
		readonly VistaDBConnection closeWith;

		internal VistaDBDataReader(SqliteDataReader inner, VistaDBConnection closeWith) { this.inner = inner; this.closeWith = closeWith; }

		public override void Close()
		{
			inner.Close();
			if (closeWith != null) closeWith.Close();
		}

		public override int Depth { get { return inner.Depth; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
		public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }
		public override int GetValues(object[] values) { return inner.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
		public override bool NextResult() { return inner.NextResult(); }
		public override bool Read() { return inner.Read(); }
		public override IEnumerator GetEnumerator() { return this; }
		object IEnumerator.Current { get { return this; } }
		bool IEnumerator.MoveNext() { return Read(); }
		void IEnumerator.Reset() { throw new NotSupportedException(); }
	}

	public class VistaDBDataAdapter : DbDataAdapter
	{
		public VistaDBDataAdapter() { }
		public VistaDBDataAdapter(VistaDBCommand command) { SelectCommand = command; }
		public VistaDBDataAdapter(string sql, VistaDBConnection connection) { SelectCommand = new VistaDBCommand(sql, connection); }
		public VistaDBDataAdapter(string sql, string connectionString) { SelectCommand = new VistaDBCommand(sql, new VistaDBConnection(connectionString)); }
	}

	/// <summary>The factory that the provider's machine.config entry names.</summary>
	public sealed class VistaDBProviderFactory : DbProviderFactory
	{
		public static readonly VistaDBProviderFactory Instance = new VistaDBProviderFactory();
		public override DbConnection CreateConnection() { return new VistaDBConnection(); }
		public override DbCommand CreateCommand() { return new VistaDBCommand(); }
		public override DbParameter CreateParameter() { return new VistaDBParameter(); }
		public override DbDataAdapter CreateDataAdapter() { return new VistaDBDataAdapter(); }
		public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new VistaDBConnectionStringBuilder(); }
	}
}
