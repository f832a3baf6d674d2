/*
 * Plain data holders that describe a database schema: a database holds its tables and views, and a
 * table holds its columns, indexes, foreign keys and constraints. Each constructor stores its
 * arguments as given, with no checks, so null arrays or strings stay null. The one field that can
 * change is ColumnStructure.Checked. ColumnCollection wraps a table's column array and recounts
 * the checked columns on each read, so changes to Checked show up there at once.
 */
using System;
using System.Collections;

namespace DBStructure
{
	/// <summary>
	/// Schema of a whole database, as a reader gives it: its tables and views, and its locale, case
	/// sensitivity, description and page size.
	/// </summary>
	public class DatabaseStructure
	{
		/// <summary>
		/// Readonly fixes only the array references; holders of this object can still replace the
		/// elements of Tables and Views.
		/// </summary>
		public readonly TableStructure[] Tables;
		public readonly ViewStructure[] Views;
		public readonly int LCID;
		public readonly bool CaseSensitive;
		public readonly string Description;
		public readonly int PageSize;

		public DatabaseStructure(TableStructure[] tables, ViewStructure[] views, int LCID, bool caseSensitive, string description, int pageSize)
		{
			this.Tables = tables;
			this.Views = views;
			this.LCID = LCID;
			this.CaseSensitive = caseSensitive;
			this.Description = description;
			this.PageSize = pageSize;
		}
	}

	/// <summary>
	/// One table: its columns (each of which may be checked for a transfer), indexes, foreign keys
	/// and constraints.
	/// </summary>
	public class TableStructure
	{
		/// <summary>
		/// Wraps the very array passed to the constructor, so the collection sees the same
		/// ColumnStructure objects as the caller.
		/// </summary>
		public readonly ColumnCollection Columns;
		public readonly IndexStructure[] Indexes;
		public readonly ForeignKeyStructure[] ForeignKeys;
		public readonly ConstraintStructure[] Constraints;
		public readonly string Name;
		public readonly string Description;

		public TableStructure(ColumnStructure[] columns, IndexStructure[] indexes, ForeignKeyStructure[] foreignKeys,
			ConstraintStructure[] constraints, string name, string description)
		{
			// Only the columns are wrapped; indexes, foreign keys and constraints are kept as bare
			// arrays.
			this.Columns = new ColumnCollection(columns);
			this.Indexes = indexes;
			this.ForeignKeys = foreignKeys;
			this.Constraints = constraints;
			this.Name = name;
			this.Description = description;
		}
	}

	/// <summary>
	/// The columns of a table in their order; CheckedCount is the number of them that are checked.
	/// </summary>
	public class ColumnCollection : IEnumerable
	{
		/// <summary>
		/// This is the caller's array, neither copied nor checked; a null array makes Count,
		/// CheckedCount and enumeration throw NullReferenceException.
		/// </summary>
		private readonly ColumnStructure[] columns;

		public ColumnCollection(ColumnStructure[] columns)
		{
			this.columns = columns;
		}

		public ColumnStructure this[int index]
		{
			// Indexes straight into the array, so an index outside 0 to Count-1 throws
			// IndexOutOfRangeException.
			get { return columns[index]; }
		}

		public int Count
		{
			get { return columns.Length; }
		}

		public int CheckedCount
		{
			// This is counted afresh on every read because Checked is a public mutable field. For
			// example, five columns with two unchecked give 3, and an empty array gives 0.
			get
			{
				int count = 0;
				foreach (ColumnStructure column in columns)
					if (column.Checked)
						count++;
				return count;
			}
		}

		/// <summary>
		/// Yields the ColumnStructure objects in array order, typed as object, through the array's
		/// own non-generic enumerator.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}

	/// <summary>
	/// A view's name, its defining expression and its description, stored as given.
	/// </summary>
	public class ViewStructure
	{
		public readonly string Name;
		public readonly string Expression;
		public readonly string Description;

		public ViewStructure(string name, string expression, string description)
		{
			this.Name = name;
			this.Expression = expression;
			this.Description = description;
		}
	}

	/// <summary>
	/// A column; Type is the engine's VistaDBType as a number. A column starts checked.
	/// </summary>
	public class ColumnStructure
	{
		public readonly string Name;
		public readonly string Caption;
		public readonly int Type;
		public readonly int MaxLength;
		public readonly int CodePage;
		public readonly bool IsIdentity;
		public readonly string IdentitySeed;
		public readonly string IdentityStep;
		public readonly string DefaultValue;
		public readonly string DefaultDescription;
		public readonly bool DefaultInUpdate;
		public readonly bool AllowNull;
		public readonly string Description;
		public readonly bool ReadOnly;
		public readonly bool Packed;
		public readonly bool Encrypted;
		public readonly bool Hidden;
		/// <summary>
		/// This is the only field of these schema types that can change after construction. The
		/// initializer runs before the constructor body, so every new column counts as checked
		/// until something clears it.
		/// </summary>
		public bool Checked = true;

		public ColumnStructure(string name, string caption, int type, int maxLength, int codePage, bool isIdentity,
			string identitySeed, string identityStep, string defaultValue, string defaultDescription, bool defaultInUpdate,
			bool allowNull, string description, bool readOnly, bool packed, bool encrypted, bool hidden)
		{
			this.Name = name;
			this.Caption = caption;
			this.Type = type;
			this.MaxLength = maxLength;
			this.CodePage = codePage;
			this.IsIdentity = isIdentity;
			this.IdentitySeed = identitySeed;
			this.IdentityStep = identityStep;
			this.DefaultValue = defaultValue;
			this.DefaultDescription = defaultDescription;
			this.DefaultInUpdate = defaultInUpdate;
			this.AllowNull = allowNull;
			this.Description = description;
			this.ReadOnly = readOnly;
			this.Packed = packed;
			this.Encrypted = encrypted;
			this.Hidden = hidden;
		}
	}

	/// <summary>
	/// An index; KeyColumns is the key as "[A] DESC,[B]". IsNew and IsDropped are its status in an
	/// editing session, both false for an index read from a file.
	/// </summary>
	public class IndexStructure
	{
		public readonly string Name;
		public readonly bool IsIndex;
		public readonly string KeyExpression;
		public readonly string KeyColumns;
		public readonly string ForExpression;
		public readonly bool Unique;
		public readonly bool Primary;
		public readonly bool IsNew;
		public readonly bool IsDropped;
		public readonly bool FKConstraint;

		public IndexStructure(string name, bool isIndex, string keyExpression, string keyColumns, string forExpression,
			bool unique, bool primary, bool isNew, bool isDropped, bool fkConstraint)
		{
			this.Name = name;
			this.IsIndex = isIndex;
			this.KeyExpression = keyExpression;
			this.KeyColumns = keyColumns;
			this.ForExpression = forExpression;
			this.Unique = unique;
			this.Primary = primary;
			this.IsNew = isNew;
			this.IsDropped = isDropped;
			this.FKConstraint = fkConstraint;
		}
	}

	/// <summary>
	/// A foreign key; the integrities are the engine's VistaDBReferentialIntegrity as numbers.
	/// </summary>
	public class ForeignKeyStructure
	{
		public readonly string Name;
		public readonly string PrimaryTable;
		public readonly string ForeignTable;
		public readonly string PrimaryKeyColumns;
		public readonly string ForeignKey;
		public readonly string Description;
		public readonly int UpdateIntegrity;
		public readonly int DeleteIntegrity;

		public ForeignKeyStructure(string name, string primaryTable, string foreignTable, string primaryKeyColumns,
			string foreignKey, string description, int updateIntegrity, int deleteIntegrity)
		{
			this.Name = name;
			this.PrimaryTable = primaryTable;
			this.ForeignTable = foreignTable;
			this.PrimaryKeyColumns = primaryKeyColumns;
			this.ForeignKey = foreignKey;
			this.Description = description;
			this.UpdateIntegrity = updateIntegrity;
			this.DeleteIntegrity = deleteIntegrity;
		}
	}

	/// <summary>
	/// The three Affects flags are stored independently, so any combination, including none, is
	/// kept exactly as given.
	/// </summary>
	public class ConstraintStructure
	{
		public readonly string Name;
		public readonly string Expression;
		public readonly string Description;
		public readonly bool AffectsUpdate;
		public readonly bool AffectsDelete;
		public readonly bool AffectsInsertion;

		public ConstraintStructure(string name, string expression, string description, bool affectsUpdate,
			bool affectsDelete, bool affectsInsertion)
		{
			this.Name = name;
			this.Expression = expression;
			this.Description = description;
			this.AffectsUpdate = affectsUpdate;
			this.AffectsDelete = affectsDelete;
			this.AffectsInsertion = affectsInsertion;
		}
	}
}
