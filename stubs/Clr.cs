// Stand-in for the database engine's hosting of .NET procedures: assemblies kept in the file,
// their runnable methods, and calls from SQL (table-valued in FROM, scalar in expressions) with
// the context connection and context database that a running procedure reaches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Mono.Data.Sqlite;
using VistaDB.DDA;
using VistaDB.Stub;

namespace VistaDB
{
	/// <summary>What a running procedure reaches: the database of the SQL that called it.</summary>
	public sealed class VistaDBContext
	{
		[ThreadStatic] static VistaDBContext current;
		internal readonly string File, Password;
		internal readonly VistaDBDatabaseOpenMode Mode;
		IVistaDBDatabase database;

		internal VistaDBContext(string file, string password, VistaDBDatabaseOpenMode mode) { File = file; Password = password; Mode = mode; }

		/// <summary>The context of the procedure running on this thread.</summary>
		public static VistaDBContext DDAChannel
		{
			get { if (current == null) throw Store.Error("No procedure is running"); return current; }
		}

		public IVistaDBDatabase CurrentDatabase
		{
			get { return database ?? (database = VistaDBEngine.Connections.OpenDDA().OpenDatabase(File, Mode, Password)); }
		}

		internal T Run<T>(Func<T> call)
		{
			VistaDBContext saved = current;
			current = this;
			try { return call(); }
			catch (TargetInvocationException e) { throw Store.Wrap(e.InnerException); }
			finally
			{
				current = saved;
				if (database != null) { database.Close(); database = null; }
			}
		}

		internal static VistaDBContext Current { get { return current; } }
	}
}

namespace VistaDB.Engine.SQL
{
	class ProcInfo : IVistaDBCLRProc
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string FullHostedName { get; set; }
		public string AssemblyName { get; set; }
		public string Signature { get; set; }
		internal MethodInfo Method;
		internal VistaDBContext Context;
	}

	class ProcList : Named<IVistaDBCLRProc>, IVistaDBCLRProcList
	{
		public ProcList(IEnumerable items) : base(items, x => x.Name) { }
	}

	class AssemblyInfo : IVistaDBAssembly
	{
		readonly byte[] image;
		public AssemblyInfo(string name, string fullName, string runtime, string description, byte[] image)
		{
			Name = name; FullName = fullName; ImageRuntimeVersion = runtime; Description = description; this.image = image;
		}
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string FullName { get; private set; }
		public string ImageRuntimeVersion { get; private set; }

		/// <summary>The public static methods that the engine can run, by full hosted name.</summary>
		public IVistaDBCLRProcList Procedures
		{
			get
			{
				List<ProcInfo> procs = new List<ProcInfo>();
				foreach (Type t in Clr.Load(image).GetExportedTypes())
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
						if (Clr.Runnable(m))
							procs.Add(new ProcInfo { Name = t.FullName + "." + m.Name, FullHostedName = t.FullName + "." + m.Name, AssemblyName = Name,
								Signature = Clr.Signature(m), Description = m.GetCustomAttributes(typeof(VistaDBCLRProcAttribute), false).Length > 0 ? "Table-valued procedure" : "Procedure", Method = m });
				return new ProcList(procs.GroupBy(p => p.FullHostedName).Select(g => g.First()).ToList());
			}
		}
	}

	class AssemblyList : Named<IVistaDBAssembly>, IVistaDBAssemblies
	{
		public AssemblyList(IEnumerable items) : base(items, x => x.Name) { }
	}

	static class Clr
	{
		static readonly Dictionary<string, Assembly> loaded = new Dictionary<string, Assembly>();
		static readonly Dictionary<string, ProcInfo> calls = new Dictionary<string, ProcInfo>();

		static Clr()
		{
			// An assembly loaded from bytes finds this engine through the ones already loaded.
			AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
				AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == e.Name || a.GetName().Name == new AssemblyName(e.Name).Name);
		}

		public static Assembly Load(byte[] image)
		{
			string key;
			using (SHA1 sha = SHA1.Create()) key = Convert.ToBase64String(sha.ComputeHash(image));
			lock (loaded)
			{
				Assembly a;
				if (!loaded.TryGetValue(key, out a))
				{
					try { a = Assembly.Load(image); }
					catch (BadImageFormatException e) { throw Store.Wrap(e); }
					loaded[key] = a;
				}
				return a;
			}
		}

		public static bool Runnable(MethodInfo m)
		{
			Type r = m.ReturnType;
			return !m.IsGenericMethod && m.GetParameters().All(p => typeof(IVistaDBValue).IsAssignableFrom(p.ParameterType) && !p.IsOut)
				&& (r == typeof(void) || typeof(IVistaDBValue).IsAssignableFrom(r) || r == typeof(IEnumerable) || r == typeof(IEnumerator));
		}

		public static string Signature(MethodInfo m)
		{
			return m.ReturnType.Name + " " + m.Name + "(" + string.Join(", ", m.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")";
		}

		/// <summary>The procedures registered in a database, with the methods they run.</summary>
		public static List<ProcInfo> Registered(SqliteConnection c)
		{
			Dictionary<string, byte[]> images = Store.Rows(c, "SELECT name, image FROM " + Store.Assemblies)
				.ToDictionary(r => (string)r[0], r => (byte[])r[1], StringComparer.OrdinalIgnoreCase);
			List<ProcInfo> procs = new List<ProcInfo>();
			foreach (object[] r in Store.Rows(c, "SELECT name, hosted, asm, description FROM " + Store.Procs + " ORDER BY rowid"))
			{
				ProcInfo p = new ProcInfo { Name = (string)r[0], FullHostedName = (string)r[1], AssemblyName = (string)r[2], Description = (string)r[3] };
				byte[] image;
				if (images.TryGetValue(p.AssemblyName, out image)) p.Method = Method(Load(image), p.FullHostedName);
				if (p.Method != null) p.Signature = Signature(p.Method);
				procs.Add(p);
			}
			return procs;
		}

		static MethodInfo Method(Assembly a, string hostedName)
		{
			int dot = hostedName.LastIndexOf('.');
			Type t = dot < 0 ? null : a.GetType(hostedName.Substring(0, dot));
			return t == null ? null : t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == hostedName.Substring(dot + 1));
		}

		static object[] Arguments(MethodInfo m, object[] values)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length != values.Length) throw Store.Error(m.Name + " takes " + ps.Length + " arguments");
			return ps.Select((p, i) => { IVistaDBValue v = (IVistaDBValue)Activator.CreateInstance(p.ParameterType); v.Value = values[i]; return (object)v; }).ToArray();
		}

		/// <summary>A key that a scalar call in SQL passes to __vdb_call to reach its procedure.</summary>
		public static string Bind(ProcInfo p, VistaDBContext context)
		{
			p.Context = context;
			string key = Guid.NewGuid().ToString("N");
			lock (calls) calls[key] = p;
			return key;
		}

		public static object CallScalar(string key, object[] values)
		{
			ProcInfo p;
			lock (calls) p = calls[key];
			object result = p.Context.Run(() => p.Method.Invoke(null, Arguments(p.Method, values)));
			IVistaDBValue v = result as IVistaDBValue;
			return v == null || v.IsNull ? null : v.Value;
		}

		/// <summary>Runs a table-valued procedure: each item becomes a row through its FillRow method.</summary>
		public static List<object[]> CallTable(ProcInfo p, object[] values, VistaDBContext context, out List<KeyValuePair<string, VistaDBType>> columns)
		{
			object[] attrs = p.Method.GetCustomAttributes(typeof(VistaDBCLRProcAttribute), false);
			if (attrs.Length == 0) throw Store.Error(p.Name + " is not a table-valued procedure");
			MethodInfo fill = Method(p.Method.DeclaringType.Assembly, ((VistaDBCLRProcAttribute)attrs[0]).FillRow);
			if (fill == null) throw Store.Error("FillRow method not found: " + ((VistaDBCLRProcAttribute)attrs[0]).FillRow);
			ParameterInfo[] outs = fill.GetParameters().Skip(1).ToArray();
			columns = outs.Select(o => new KeyValuePair<string, VistaDBType>(o.Name, ((IVistaDBValue)Activator.CreateInstance(o.ParameterType)).Type)).ToList();
			return context.Run(() =>
			{
				object result = p.Method.Invoke(null, Arguments(p.Method, values));
				IEnumerator items = result as IEnumerator ?? ((IEnumerable)result).GetEnumerator();
				List<object[]> rows = new List<object[]>();
				try
				{
					while (items.MoveNext())
					{
						object[] args = new object[outs.Length + 1];
						args[0] = items.Current;
						for (int i = 0; i < outs.Length; i++) args[i + 1] = Activator.CreateInstance(outs[i].ParameterType);
						fill.Invoke(null, args);
						rows.Add(args.Skip(1).Select(a => ((IVistaDBValue)a).Value).ToArray());
					}
				}
				finally
				{
					IDisposable d = items as IDisposable;
					if (d != null) d.Dispose();
				}
				return rows;
			});
		}
	}

	/// <summary>The SQLite function that calls a scalar procedure: __vdb_call(key, arguments…).</summary>
	[SqliteFunction(Name = "__vdb_call", Arguments = -1, FuncType = FunctionType.Scalar)]
	public class ProcedureCall : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return Clr.CallScalar((string)args[0], args.Skip(1).Select(a => a is DBNull ? null : a).ToArray());
		}
	}
}
