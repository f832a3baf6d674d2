/*
 * Builds a small employee database in a per-test temp folder, registers the CLRProcs assembly and
 * four of its methods as procedures, and then calls them from SQL. The constructor works in three
 * steps: it creates and fills the table over a SQL connection, closes that connection, then opens
 * the file through the direct data access interface to register the code. Query opens its own
 * connection from a connection string for each call. The current directory is process-wide, so the
 * constructor moves it into the temp folder and Dispose restores it before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using VistaDB.Provider;
using Xunit;

namespace Tests
{
	/// <summary>The procedures of CLRProcs, hosted as the engine hosts them: registered in a database and called from its SQL.</summary>
	[Collection("Windows")]
	public class ProcedureTests : IDisposable
	{
		readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "procs" + Guid.NewGuid().ToString("N"))).FullName;
		readonly string saved = Directory.GetCurrentDirectory();
		readonly string file;

		public ProcedureTests()
		{
			// Relative paths used during a test resolve inside the temp folder, which Dispose
			// deletes.
			Directory.SetCurrentDirectory(folder);
			file = Path.Combine(folder, "Employees.vdb3");
			using (VistaDBConnection c = new VistaDBConnection())
			{
				// One batch creates the file and the table; IDENTITY(1, 1) numbers the rows 1, 2
				// and 3 in insert order, and the first and third rows have Country 'USA'.
				new VistaDBCommand("CREATE DATABASE '" + file + "';CREATE TABLE Employees (EmployeeID Int NOT NULL IDENTITY(1, 1) PRIMARY KEY, "
					+ "LastName NVarChar(20), FirstName NVarChar(10), Country NVarChar(15), Photo Image);"
					+ "INSERT INTO Employees (LastName, FirstName, Country) VALUES ('Davolio', 'Nancy', 'USA');"
					+ "INSERT INTO Employees (LastName, FirstName, Country) VALUES ('Buchanan', 'Steven', 'UK');"
					+ "INSERT INTO Employees (LastName, FirstName, Country) VALUES ('Fuller', 'Andrew', 'USA')", c).ExecuteNonQuery();
				c.Close();
			}
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null))
			{
				// The assembly is registered under the name CLRProcs from its loaded file, and
				// each procedure below names its method in full within that assembly.
				db.AddAssembly("CLRProcs", typeof(CLRProcs.EmployeeProcs).Assembly.Location, "Sample procedures");
				db.RegisterCLRProc("GetEmployees", "CLRProcs.EmployeeProcs.GetEmployees", "CLRProcs", null);
				db.RegisterCLRProc("GetEmployeesDDA", "CLRProcs.Employees.GetEmployees", "CLRProcs", null);
				db.RegisterCLRProc("GetFirstChar", "CLRProcs.EmployeeProcs.GetFirstChar", "CLRProcs", null);
				db.RegisterCLRProc("GetRegisteredEmployees", "CLRProcs.RegisteredEmployeeProcs.GetRegisteredEmployees", "CLRProcs", null);
			}
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(saved);
			Directory.Delete(folder, true);
		}

		DataTable Query(string sql)
		{
			DataTable t = new DataTable();
			new VistaDBDataAdapter(sql, "Data Source=" + file).Fill(t);
			return t;
		}

		/// <summary>
		/// The two procedures are backed by methods of different classes and must return the same
		/// columns and the same rows.
		/// </summary>
		[Fact]
		public void TableValuedProceduresReturnTheCountrysEmployees()
		{
			foreach (string proc in new[] { "GetEmployees", "GetEmployeesDDA" })
			{
				// Only rows 1 and 3 match 'USA', so two rows come back, in ID order.
				DataTable t = Query("SELECT * FROM " + proc + "('USA')");
				Assert.Equal(new[] { "EmployeeID", "LastName", "FirstName", "Country", "Photo" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				Assert.Equal(new[] { "Davolio", "Fuller" }, t.Rows.Cast<DataRow>().Select(r => (string)r["LastName"]));
			}
		}

		[Fact]
		public void ScalarProcedureRunsInsideAnExpression()
		{
			// The scalar procedure runs once per row, in table order, on each last name.
			Assert.Equal(new[] { "D", "B", "F" }, Query("SELECT GetFirstChar(LastName) FROM Employees").Rows.Cast<DataRow>().Select(r => (string)r[0]));
		}

		[Fact]
		public void ProcedureReadsTheDatabaseThatItsCodeNames()
		{
			CLRProcs.RegisteredEmployeeProcs.CreateNewDatabase();
			// The constructor's file only has IDs 1 to 3, so the expected 4 shows the rows come
			// from another database, one that exists only after the static CreateNewDatabase call.
			Assert.Equal(new[] { 2, 3, 4 }, Query("SELECT * FROM GetRegisteredEmployees()").Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["EmployeeID"])));
		}

		[Fact]
		public void AssemblyListsItsRunnableMethodsAndDropsWithItsProcedures()
		{
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null))
			{
				// The assembly's Procedures list includes GetFirstChar but not EmpFillRow.
				IVistaDBAssembly asm = db.EnumAssemblies()["CLRProcs"];
				Assert.NotNull(asm.Procedures["CLRProcs.EmployeeProcs.GetFirstChar"]);
				Assert.Null(asm.Procedures["CLRProcs.EmployeeProcs.EmpFillRow"]);
				Assert.Equal("CLRProcs", db.EnumCLRProcs()["GetFirstChar"].AssemblyName);
				// Dropping without the second flag is refused while procedures still point at the
				// assembly; removing one still leaves three, so only the call with true removes
				// the assembly and the remaining procedures together.
				Assert.Throws<VistaDBException>(() => db.DropAssembly("CLRProcs", false));
				db.UnregisterCLRProc("GetFirstChar");
				Assert.Null(db.EnumCLRProcs()["GetFirstChar"]);
				db.DropAssembly("CLRProcs", true);
				Assert.Empty(db.EnumAssemblies());
				Assert.Empty(db.EnumCLRProcs());
			}
		}
	}
}
