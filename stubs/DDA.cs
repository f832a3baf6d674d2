// Stand-in for the database engine's direct data access (DDA) interfaces: databases, table
// schemas, open tables, and the schema information that callers read. Stub/ implements them.
using System;
using System.Collections;
using System.Globalization;

namespace VistaDB
{
	public interface IVistaDBValue
	{
		object Value { get; set; }
		bool IsNull { get; }
		VistaDBType Type { get; }
	}
}

namespace VistaDB.DDA
{
	public enum VistaDBReferentialIntegrity { None, Cascade, SetNull, SetDefault }
	public enum VistaDBXmlWriteMode { WriteSchema, DataOnly }
	public enum VistaDBXmlReadMode { ReadSchema, IgnoreSchema }
	public enum EventType { CreateBasicEvent }

	/// <summary>Called back with the progress of a pack, 0 to 100.</summary>
	public delegate void GaugeHook(int percent);
	/// <summary>Called back on an event; a returned exception refuses what caused it.</summary>
	public delegate Exception EventHook(IVistaDBHandler handler, IVistaDBRow row);

	public interface IVistaDBHandler
	{
		EventHook Handler { get; }
		EventType Type { get; }
		object UsersData { get; }
	}

	public interface IVistaDBRow : IEnumerable
	{
		int Count { get; }
		IVistaDBValue this[int index] { get; }
	}

	public interface IVistaDBDDA
	{
		IVistaDBDatabase CreateDatabase(string fileName, bool exclusive, string password, int pageSize, int LCID, bool caseSensitive);
		IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string password);
		void PackDatabase(string fileName, string oldPassword, string newPassword, int pageSize, int LCID, bool caseSensitive, bool backup, GaugeHook hook);
		void PackDatabase(string fileName, string password, bool backup, GaugeHook hook);
	}

	public interface IVistaDBDatabase : IDisposable
	{
		string Name { get; }
		VistaDBDatabaseOpenMode Mode { get; }
		bool IsClosed { get; }
		void Close();
		CultureInfo Culture { get; }
		bool CaseSensitive { get; }
		string Description { get; set; }
		int PageSize { get; }
		ArrayList EnumTables();
		IVistaDBTableSchema NewTable(string name);
		IVistaDBTableSchema TableSchema(string name);
		IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly);
		void AlterTable(string oldName, IVistaDBTableSchema schema);
		void DropTable(string name);
		IVistaDBTable OpenTable(string name, bool exclusive, bool readOnly);
		IVistaDBRelationshipList Relationships { get; }
		void SetEventHandler(IVistaDBHandler handler);
		void AddToXmlTransferList(string tableName);
		void ExportXml(string fileName, VistaDBXmlWriteMode mode);
		void ImportXml(string fileName, VistaDBXmlReadMode mode, bool append);
		void AddAssembly(string name, string fileName, string description);
		void DropAssembly(string name, bool force);
		IVistaDBAssemblies EnumAssemblies();
		void RegisterCLRProc(string name, string fullHostedName, string assemblyName, string description);
		void UnregisterCLRProc(string name);
		IVistaDBCLRProcList EnumCLRProcs();
	}

	/// <summary>Objects of a database by name; enumerating gives the objects themselves.</summary>
	public interface IVistaDBCollection<T> : IDictionary
	{
		T this[string name] { get; }
	}

	public interface IVistaDBRelationshipList : IVistaDBCollection<IVistaDBRelationshipInformation> { }
	public interface IVistaDBAssemblies : IVistaDBCollection<IVistaDBAssembly> { }
	public interface IVistaDBCLRProcList : IVistaDBCollection<IVistaDBCLRProc> { }

	public interface IVistaDBDatabaseObject
	{
		string Name { get; }
		string Description { get; }
	}

	/// <summary>A column; as a value it holds the column's default value expression, or null.</summary>
	public interface IVistaDBColumnAttributes : IVistaDBDatabaseObject, IVistaDBValue
	{
		Type SystemType { get; }
		int MaxLength { get; }
		int CodePage { get; }
		bool AllowNull { get; }
		bool ReadOnly { get; }
		bool Encrypted { get; }
		bool Packed { get; }
		bool ExtendedType { get; }
		string Caption { get; }
	}

	public interface IVistaDBKeyColumn
	{
		int RowIndex { get; }
		bool Descending { get; }
	}

	public interface IVistaDBIndexInformation : IVistaDBDatabaseObject
	{
		string KeyExpression { get; }
		IVistaDBKeyColumn[] KeyStructure { get; }
		bool Primary { get; }
		bool Unique { get; }
		bool FKConstraint { get; }
		bool VIndex { get; }
		bool FTS { get; }
		string ForExpression { get; }
	}

	public interface IVistaDBConstraintInformation : IVistaDBDatabaseObject
	{
		string Expression { get; }
		bool AffectsInsertion { get; }
		bool AffectsUpdate { get; }
		bool AffectsDelete { get; }
	}

	public interface IVistaDBRelationshipInformation : IVistaDBDatabaseObject
	{
		string PrimaryTable { get; }
		string ForeignTable { get; }
		string ForeignKey { get; }
		VistaDBReferentialIntegrity UpdateIntegrity { get; }
		VistaDBReferentialIntegrity DeleteIntegrity { get; }
	}

	public interface IVistaDBIdentityInformation
	{
		string ColumnName { get; }
		string SeedValue { get; }
		string StepExpression { get; }
	}

	public interface IVistaDBDefaultValueInformation
	{
		string ColumnName { get; }
		string Expression { get; }
		string Description { get; }
		bool UseInUpdate { get; }
	}

	public interface IVistaDBAssembly : IVistaDBDatabaseObject
	{
		string FullName { get; }
		string ImageRuntimeVersion { get; }
		IVistaDBCLRProcList Procedures { get; }
	}

	public interface IVistaDBCLRProc : IVistaDBDatabaseObject
	{
		string FullHostedName { get; }
		string Signature { get; }
		string AssemblyName { get; }
	}

	public interface IVistaDBTableSchema : IEnumerable
	{
		string Name { get; set; }
		string Description { get; set; }
		int ColumnCount { get; }
		IVistaDBColumnAttributes this[int index] { get; }
		IVistaDBColumnAttributes this[string name] { get; }
		void AddColumn(string name, VistaDBType type);
		void AddColumn(string name, VistaDBType type, int maxLength, int codePage);
		void DefineColumnAttributes(string name, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description);
		void DefineIdentity(string name, string seed, string step);
		void DefineDefaultValue(string name, string expression, bool useInUpdate, string description);
		void DefineIndex(string name, string keyExpression, bool primary, bool unique);
		void DropColumn(string name);
		IVistaDBCollection<IVistaDBIdentityInformation> Identities { get; }
		IVistaDBCollection<IVistaDBDefaultValueInformation> Defaults { get; }
		IVistaDBCollection<IVistaDBIndexInformation> Indexes { get; }
		IVistaDBCollection<IVistaDBConstraintInformation> Constraints { get; }
		IVistaDBCollection<IVistaDBRelationshipInformation> ForeignKeys { get; }
	}

	public interface IVistaDBTable : IDisposable
	{
		string Name { get; }
		bool IsClosed { get; }
		void Close();
		long RowCount { get; }
		IVistaDBRow CurrentRow { get; }
		string ActiveIndex { get; set; }
		void First();
		void Next();
		bool EndOfTable { get; }
		void Insert();
		void PutString(string column, string value);
		void PutInt32(string column, int value);
		void PutInt64(string column, long value);
		void PutDateTime(string column, DateTime value);
		void PutBinary(string column, byte[] value);
		void Post();
		void Delete();
		IVistaDBValue Get(string column);
		IVistaDBValue Get(int index);
		void SetScope(string lowKey, string highKey);
		void SetFilter(string expression, bool optimize);
		void ResetFilter();
		bool Find(string keyValue, string indexName, bool partialMatching, bool softPosition);
		IVistaDBValue Evaluate(string expression);
		void CreateIndex(string name, string keyExpression, bool primary, bool unique);
		void CreateVIndex(string name, string keyExpression, string forExpression, bool unique);
		void DropIndex(string name);
		void CreateConstraint(string name, string expression, string description, bool insertion, bool update, bool delete);
		void DropConstraint(string name);
		void CreateForeignKey(string name, string foreignKey, string primaryTable, VistaDBReferentialIntegrity updateIntegrity, VistaDBReferentialIntegrity deleteIntegrity, string description);
		void DropForeignKey(string name);
		void CreateIdentity(string column, string seed, string step);
		void DropIdentity(string column);
		void CreateDefaultValue(string column, string expression, bool useInUpdate, string description);
		void DropDefaultValue(string column);
	}
}
