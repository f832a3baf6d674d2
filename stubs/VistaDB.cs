// Stand-in for the database engine's root, Diagnostic and Extras namespaces: the entry point,
// column types, value objects, open modes and the engine's exception. The files are SQLite.
using System;
using System.Collections.Generic;
using VistaDB.DDA;
using VistaDB.Extras;

namespace VistaDB
{
	public enum VistaDBType
	{
		Unknown, Char, NChar, VarChar, NVarChar, Text, NText, TinyInt, SmallInt, Int, BigInt,
		Real, Float, Decimal, Money, SmallMoney, Bit, DateTime, SmallDateTime, Image, VarBinary,
		UniqueIdentifier, Timestamp
	}

	public enum VistaDBDatabaseOpenMode
	{
		ExclusiveReadWrite, ExclusiveReadOnly, NonexclusiveReadWrite, NonexclusiveReadOnly, SharedReadOnly
	}

	/// <summary>The engine's entry: Connections hands out the direct data access objects.</summary>
	public static class VistaDBEngine
	{
		public static readonly IVistaDBEngineConnection Connections = new EngineConnection();

		class EngineConnection : IVistaDBEngineConnection
		{
			public IVistaDBDDA OpenDDA() { return new Stub.DDA(); }
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class VistaDBCLRProcAttribute : Attribute
	{
		/// <summary>Full name (Namespace.Class.Method) of the method that turns an item into a row.</summary>
		public string FillRow;
	}

	/// <summary>A value of a row's column, or of a procedure's argument or output column.</summary>
	public class VistaDBValue : IVistaDBValue
	{
		object value;
		public VistaDBValue(VistaDBType type, object value) { Type = type; Value = value; }
		public VistaDBType Type { get; private set; }
		public virtual object Value
		{
			get { return value; }
			set { this.value = value is DBNull ? null : Stub.Types.Convert(value, Type); }
		}
		public bool IsNull { get { return value == null; } }
		public override string ToString() { return value == null ? string.Empty : value is byte[] ? BitConverter.ToString((byte[])value) : value.ToString(); }
	}

	public class VistaDBInt : VistaDBValue
	{
		public VistaDBInt() : base(VistaDBType.Int, null) { }
	}

	public class VistaDBChar : VistaDBValue
	{
		public VistaDBChar() : base(VistaDBType.NChar, null) { }
		public VistaDBChar(string value) : base(VistaDBType.NChar, value) { }
	}

	public class VistaDBVarBinary : VistaDBValue
	{
		public VistaDBVarBinary() : base(VistaDBType.VarBinary, null) { }
	}
}

namespace VistaDB.Diagnostic
{
	/// <summary>Error codes that callers test for with VistaDBException.Contains.</summary>
	public static class Errors
	{
		public const int dda_DatabasePassword = 1;
		public const int dda_UpdateSpecification = 2;
		public const int dda_Failed = 3;
	}

	public class VistaDBException : Exception
	{
		readonly List<int> errors = new List<int>();
		public VistaDBException(int error, string message) : this(error, message, null) { }
		public VistaDBException(int error, string message, Exception inner) : base(message, inner)
		{
			errors.Add(error);
			VistaDBException v = inner as VistaDBException;
			if (v != null) errors.AddRange(v.errors);
		}
		public bool Contains(int error) { return errors.Contains(error); }
	}
}

namespace VistaDB.Extras
{
	/// <summary>The engine's connection factory, as VistaDBEngine.Connections gives it.</summary>
	public interface IVistaDBEngineConnection
	{
		IVistaDBDDA OpenDDA();
	}
}
