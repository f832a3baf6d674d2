// Stand-in for the database engine's table schemas: what a table holds (columns, identities,
// defaults, indexes, constraints, foreign keys), kept as XML in the file's __vdb_schema table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using VistaDB.DDA;

namespace VistaDB.Stub
{
	public class ColumnInfo : IVistaDBColumnAttributes
	{
		public string Name, Caption, Description;
		public VistaDBType Type;
		public int MaxLength, CodePage;
		public bool AllowNull = true, ReadOnly, Encrypted, Packed;
		[XmlIgnore] internal TableSchema Owner;
		string IVistaDBDatabaseObject.Name { get { return Name; } }
		string IVistaDBDatabaseObject.Description { get { return Description; } }
		VistaDBType IVistaDBValue.Type { get { return Type; } }
		Type IVistaDBColumnAttributes.SystemType { get { return Types.ClrType(Type); } }
		bool IVistaDBValue.IsNull { get { return ((IVistaDBValue)this).Value == null; } }
		int IVistaDBColumnAttributes.MaxLength { get { return MaxLength; } }
		int IVistaDBColumnAttributes.CodePage { get { return CodePage; } }
		bool IVistaDBColumnAttributes.AllowNull { get { return AllowNull; } }
		bool IVistaDBColumnAttributes.ReadOnly { get { return ReadOnly; } }
		bool IVistaDBColumnAttributes.Encrypted { get { return Encrypted; } }
		bool IVistaDBColumnAttributes.Packed { get { return Packed; } }
		bool IVistaDBColumnAttributes.ExtendedType { get { return Types.IsExtended(Type); } }
		string IVistaDBColumnAttributes.Caption { get { return Caption; } }
		object IVistaDBValue.Value
		{
			set { throw new NotSupportedException("A column's default value is set by DefineDefaultValue"); }
			get { DefaultInfo d = Owner == null ? null : Owner.DefaultList.Find(x => Same(x.Column, Name)); return d == null ? null : d.Expression; }
		}
		internal static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
	}

	public class IdentityInfo : IVistaDBIdentityInformation
	{
		public string Column, Seed, Step;
		string IVistaDBIdentityInformation.ColumnName { get { return Column; } }
		string IVistaDBIdentityInformation.SeedValue { get { return Seed; } }
		string IVistaDBIdentityInformation.StepExpression { get { return Step; } }
	}

	public class DefaultInfo : IVistaDBDefaultValueInformation
	{
		public string Column, Expression, Description;
		public bool UseInUpdate;
		string IVistaDBDefaultValueInformation.ColumnName { get { return Column; } }
		string IVistaDBDefaultValueInformation.Expression { get { return Expression; } }
		string IVistaDBDefaultValueInformation.Description { get { return Description; } }
		bool IVistaDBDefaultValueInformation.UseInUpdate { get { return UseInUpdate; } }
	}

	public class KeyColumn : IVistaDBKeyColumn
	{
		public int RowIndex { get; set; }
		public bool Descending { get; set; }
	}

	public class IndexInfo : IVistaDBIndexInformation
	{
		public string Name, KeyExpression, ForExpression, Description;
		public bool Primary, Unique, FKConstraint, VIndex, FTS;
		[XmlIgnore] internal TableSchema Owner;
		string IVistaDBDatabaseObject.Name { get { return Name; } }
		string IVistaDBDatabaseObject.Description { get { return Description; } }
		string IVistaDBIndexInformation.KeyExpression { get { return KeyExpression; } }
		string IVistaDBIndexInformation.ForExpression { get { return ForExpression; } }
		bool IVistaDBIndexInformation.Primary { get { return Primary; } }
		bool IVistaDBIndexInformation.Unique { get { return Unique; } }
		bool IVistaDBIndexInformation.FKConstraint { get { return FKConstraint; } }
		bool IVistaDBIndexInformation.VIndex { get { return VIndex; } }
		bool IVistaDBIndexInformation.FTS { get { return FTS; } }
		IVistaDBKeyColumn[] IVistaDBIndexInformation.KeyStructure { get { return Owner.ParseKey(KeyExpression).ToArray(); } }
	}

	public class ConstraintInfo : IVistaDBConstraintInformation
	{
		public string Name, Expression, Description;
		public bool Insertion, Update, Delete;
		string IVistaDBDatabaseObject.Name { get { return Name; } }
		string IVistaDBDatabaseObject.Description { get { return Description; } }
		string IVistaDBConstraintInformation.Expression { get { return Expression; } }
		bool IVistaDBConstraintInformation.AffectsInsertion { get { return Insertion; } }
		bool IVistaDBConstraintInformation.AffectsUpdate { get { return Update; } }
		bool IVistaDBConstraintInformation.AffectsDelete { get { return Delete; } }
	}

	public class RelationInfo : IVistaDBRelationshipInformation
	{
		public string Name, Description, PrimaryTable, ForeignTable, ForeignKey;
		public VistaDBReferentialIntegrity UpdateIntegrity, DeleteIntegrity;
		string IVistaDBDatabaseObject.Name { get { return Name; } }
		string IVistaDBDatabaseObject.Description { get { return Description; } }
		string IVistaDBRelationshipInformation.PrimaryTable { get { return PrimaryTable; } }
		string IVistaDBRelationshipInformation.ForeignTable { get { return ForeignTable; } }
		string IVistaDBRelationshipInformation.ForeignKey { get { return ForeignKey; } }
		VistaDBReferentialIntegrity IVistaDBRelationshipInformation.UpdateIntegrity { get { return UpdateIntegrity; } }
		VistaDBReferentialIntegrity IVistaDBRelationshipInformation.DeleteIntegrity { get { return DeleteIntegrity; } }
	}

	/// <summary>What a table schema stores; kept apart from it, since a schema is also a list of columns.</summary>
	[XmlRoot("Table")]
	public class TableData
	{
		public string Name, Description;
		public List<ColumnInfo> Columns = new List<ColumnInfo>();
		public List<IdentityInfo> IdentityList = new List<IdentityInfo>();
		public List<DefaultInfo> DefaultList = new List<DefaultInfo>();
		public List<IndexInfo> IndexList = new List<IndexInfo>();
		public List<ConstraintInfo> ConstraintList = new List<ConstraintInfo>();
		public List<RelationInfo> ForeignKeyList = new List<RelationInfo>();

		internal static void Copy(TableData from, TableData to)
		{
			foreach (FieldInfo f in typeof(TableData).GetFields()) f.SetValue(to, f.GetValue(from));
		}
	}

	public class TableSchema : TableData, IVistaDBTableSchema
	{

		static readonly XmlSerializer serializer = new XmlSerializer(typeof(TableData));

		internal string ToXml()
		{
			TableData data = new TableData();
			Copy(this, data);
			StringWriter w = new StringWriter();
			serializer.Serialize(w, data);
			return w.ToString();
		}

		internal static TableSchema FromXml(string xml)
		{
			TableSchema s = new TableSchema();
			Copy((TableData)serializer.Deserialize(new StringReader(xml)), s);
			return s;
		}

		string IVistaDBTableSchema.Name { get { return Name; } set { Name = value; } }
		string IVistaDBTableSchema.Description { get { return Description; } set { Description = value; } }
		public int ColumnCount { get { return Columns.Count; } }

		internal ColumnInfo Column(string name)
		{
			ColumnInfo c = Columns.Find(x => ColumnInfo.Same(x.Name, name));
			if (c != null) c.Owner = this;
			return c;
		}

		internal ColumnInfo Required(string name)
		{
			ColumnInfo c = Column(name);
			if (c == null) throw Store.Error("Column not found: " + name);
			return c;
		}

		public IVistaDBColumnAttributes this[int index] { get { Columns[index].Owner = this; return Columns[index]; } }
		public IVistaDBColumnAttributes this[string name] { get { return Column(name); } }

		public IEnumerator GetEnumerator()
		{
			foreach (ColumnInfo c in Columns) c.Owner = this;
			return Columns.GetEnumerator();
		}

		public void AddColumn(string name, VistaDBType type)
		{
			AddColumn(name, type, Types.DefaultLength(type), 0);
		}

		public void AddColumn(string name, VistaDBType type, int maxLength, int codePage)
		{
			if (Column(name) != null) throw Store.Error("Column already exists: " + name);
			Columns.Add(new ColumnInfo { Name = name, Type = type, MaxLength = maxLength, CodePage = codePage });
		}

		public void DefineColumnAttributes(string name, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description)
		{
			ColumnInfo c = Required(name);
			c.AllowNull = allowNull; c.ReadOnly = readOnly; c.Encrypted = encrypted; c.Packed = packed;
			c.Caption = caption; c.Description = description;
		}

		public void DefineIdentity(string name, string seed, string step)
		{
			Required(name);
			IdentityList.RemoveAll(x => ColumnInfo.Same(x.Column, name));
			IdentityList.Add(new IdentityInfo { Column = name, Seed = seed, Step = step });
		}

		public void DefineDefaultValue(string name, string expression, bool useInUpdate, string description)
		{
			Required(name);
			DefaultList.RemoveAll(x => ColumnInfo.Same(x.Column, name));
			DefaultList.Add(new DefaultInfo { Column = name, Expression = expression, UseInUpdate = useInUpdate, Description = description });
		}

		public void DefineIndex(string name, string keyExpression, bool primary, bool unique)
		{
			AddIndex(new IndexInfo { Name = name, KeyExpression = keyExpression, Primary = primary, Unique = unique || primary });
		}

		internal void AddIndex(IndexInfo index)
		{
			if (Index(index.Name) != null) throw Store.Error("Index already exists: " + index.Name);
			if (index.Primary && IndexList.Exists(x => x.Primary)) throw Store.Error("Table already has a primary key");
			IndexList.Add(index);
			index.Owner = this;
			ParseKey(index.KeyExpression);
		}

		internal IndexInfo Index(string name)
		{
			IndexInfo i = IndexList.Find(x => ColumnInfo.Same(x.Name, name));
			if (i != null) i.Owner = this;
			return i;
		}

		public void DropColumn(string name)
		{
			ColumnInfo c = Required(name);
			Columns.Remove(c);
			IdentityList.RemoveAll(x => ColumnInfo.Same(x.Column, name));
			DefaultList.RemoveAll(x => ColumnInfo.Same(x.Column, name));
			IndexList.RemoveAll(x => ParseKeyNames(x.KeyExpression).Any(k => ColumnInfo.Same(k.Key, name)));
			ForeignKeyList.RemoveAll(x => ParseKeyNames(x.ForeignKey).Any(k => ColumnInfo.Same(k.Key, name)));
		}

		public IVistaDBCollection<IVistaDBIdentityInformation> Identities
		{
			get { return new Named<IVistaDBIdentityInformation>(IdentityList, x => ((IdentityInfo)x).Column); }
		}

		public IVistaDBCollection<IVistaDBDefaultValueInformation> Defaults
		{
			get { return new Named<IVistaDBDefaultValueInformation>(DefaultList, x => ((DefaultInfo)x).Column); }
		}

		public IVistaDBCollection<IVistaDBIndexInformation> Indexes
		{
			get { foreach (IndexInfo i in IndexList) i.Owner = this; return new Named<IVistaDBIndexInformation>(IndexList, x => ((IndexInfo)x).Name); }
		}

		public IVistaDBCollection<IVistaDBConstraintInformation> Constraints
		{
			get { return new Named<IVistaDBConstraintInformation>(ConstraintList, x => ((ConstraintInfo)x).Name); }
		}

		public IVistaDBCollection<IVistaDBRelationshipInformation> ForeignKeys
		{
			get { return new Named<IVistaDBRelationshipInformation>(ForeignKeyList, x => ((RelationInfo)x).Name); }
		}

		/// <summary>Splits a key expression ("A;DESC(B)", "[A] DESC,[B]") into column names and directions.</summary>
		internal static List<KeyValuePair<string, bool>> ParseKeyNames(string expression)
		{
			List<KeyValuePair<string, bool>> keys = new List<KeyValuePair<string, bool>>();
			foreach (string part in (expression ?? "").Split(';', ','))
			{
				string p = part.Trim();
				if (p.Length == 0) continue;
				bool desc = false;
				if (p.StartsWith("DESC(", StringComparison.OrdinalIgnoreCase) && p.EndsWith(")")) { desc = true; p = p.Substring(5, p.Length - 6).Trim(); }
				else if (p.StartsWith("ASC(", StringComparison.OrdinalIgnoreCase) && p.EndsWith(")")) p = p.Substring(4, p.Length - 5).Trim();
				else if (p.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase)) { desc = true; p = p.Substring(0, p.Length - 5).Trim(); }
				else if (p.EndsWith(" ASC", StringComparison.OrdinalIgnoreCase)) p = p.Substring(0, p.Length - 4).Trim();
				keys.Add(new KeyValuePair<string, bool>(p.Trim('[', ']', '"'), desc));
			}
			return keys;
		}

		internal List<KeyColumn> ParseKey(string expression)
		{
			List<KeyColumn> keys = new List<KeyColumn>();
			foreach (KeyValuePair<string, bool> k in ParseKeyNames(expression))
			{
				int i = Columns.FindIndex(x => ColumnInfo.Same(x.Name, k.Key));
				if (i < 0) throw Store.Error("Key column not found: " + k.Key);
				keys.Add(new KeyColumn { RowIndex = i, Descending = k.Value });
			}
			if (keys.Count == 0) throw Store.Error("Empty key expression");
			return keys;
		}
	}

	/// <summary>Objects by name, case-insensitive; enumerating gives the objects, not entries.</summary>
	class Named<T> : IVistaDBCollection<T> where T : class
	{
		readonly List<string> keys = new List<string>();
		readonly List<T> values = new List<T>();

		public Named(IEnumerable items, Func<T, string> key)
		{
			foreach (T item in items) { keys.Add(key(item)); values.Add(item); }
		}

		int Find(object name) { return keys.FindIndex(k => ColumnInfo.Same(k, name as string)); }
		public T this[string name] { get { int i = Find(name); return i < 0 ? null : values[i]; } }
		object IDictionary.this[object key] { get { return this[(string)key]; } set { throw new NotSupportedException(); } }
		ICollection IDictionary.Keys { get { return keys; } }
		ICollection IDictionary.Values { get { return values; } }
		bool IDictionary.IsReadOnly { get { return true; } }
		bool IDictionary.IsFixedSize { get { return true; } }
		void IDictionary.Add(object key, object value) { throw new NotSupportedException(); }
		void IDictionary.Clear() { throw new NotSupportedException(); }
		bool IDictionary.Contains(object key) { return Find(key) >= 0; }
		void IDictionary.Remove(object key) { throw new NotSupportedException(); }
		public int Count { get { return keys.Count; } }
		object ICollection.SyncRoot { get { return this; } }
		bool ICollection.IsSynchronized { get { return false; } }
		void ICollection.CopyTo(Array array, int index) { ((ICollection)values).CopyTo(array, index); }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return new Enumerator(this); }
		IEnumerator IEnumerable.GetEnumerator() { return new Enumerator(this); }

		class Enumerator : IDictionaryEnumerator
		{
			readonly Named<T> owner;
			int i = -1;
			public Enumerator(Named<T> owner) { this.owner = owner; }
			public object Current { get { return owner.values[i]; } }
			public DictionaryEntry Entry { get { return new DictionaryEntry(Key, Value); } }
			public object Key { get { return owner.keys[i]; } }
			public object Value { get { return owner.values[i]; } }
			public bool MoveNext() { return ++i < owner.keys.Count; }
			public void Reset() { i = -1; }
		}
	}

	class RelationshipList : Named<IVistaDBRelationshipInformation>, IVistaDBRelationshipList
	{
		public RelationshipList(IEnumerable items) : base(items, x => x.Name) { }
	}
}
