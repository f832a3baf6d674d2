/*
 * Holds per-table settings as plain public fields with no logic: filter, scope bounds, index and
 * field order, full-text search, record position, find and evaluation text and the selected tab.
 * TypeOfInfo lists 25 numbered kinds of database item, from None at 0 to ClrProc at 24.
 */
using System;

namespace DataBuilder
{
	public struct TableConfigInfo
	{
		public bool IsFilter;
		public string Filter;

		public bool IsScope;
		public string ScopeLow;
		public string ScopeHigh;

		public string IndexName;
		public int FieldsOrder;

		public bool IsFts;
		public string FtsField;
		public string FtsPattern;

		public int RecNo;
		public string FindExpression;

		public string EvalTest;

		public int DefaultSettings;

		public int SelectedTab;
	}
	public enum TypeOfInfo
	{
		None = 0,
		Database = 1,
		SQL = 2,
		Data = 3,
		Tables = 4,
		Table = 5,
		Columns = 6,
		Column = 7,
		Indexes = 8,
		Index = 9,
		Triggers = 10,
		Trigger = 11,
		Constraints = 12,
		Constraint = 13,
		ForeighKeys = 14,
		Views = 15,
		View = 16,
		ViewData = 17,
		ViewColumns = 18,
		ViewColumn = 19,
		Relationships = 20,
		Relationship = 21,
		Assemblies = 22,
		Assembly = 23,
		ClrProc = 24
	}
}
