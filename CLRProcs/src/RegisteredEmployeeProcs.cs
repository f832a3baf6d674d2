using System;
using System.Data;
using VistaDB.Provider;
using VistaDB;

namespace CLRProcs
{
	public class RegisteredEmployeeProcs
	{
		/// <summary>
		/// The sample database that CreateNewDatabase makes and GetRegisteredEmployees reads.
		/// </summary>
		private const string DatabaseName = "CLRProcsSample.vdb3";

		#region "CLR Procedure -- Test CLR Access"

		/// <summary>
		/// Yields the registered employee records.
		/// </summary>
		[VistaDB.VistaDBCLRProcAttribute(FillRow = "CLRProcs.RegisteredEmployeeProcs.RegEmpFillRow")]
		public static System.Collections.IEnumerator GetRegisteredEmployees()
		{   
			// Access using the local connection string
			VistaDBConnection conn = new VistaDBConnection("Data Source=" + DatabaseName);
			VistaDBCommand cmd = new VistaDBCommand("SELECT * FROM RegisteredEmployees",conn);

			conn.Open();

			// The reader is handed to the engine as the row enumerator, and CloseConnection makes
			// closing it also close the connection opened above, since no other reference to that
			// connection is kept.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// Copies the employeeID from the current record into the output column.
		/// </summary>
		/// <param name="o">The datareader object that will be converted.</param>
		/// <param name="EmployeeID">The output parameter that will be stored in the table.</param>
		public static void RegEmpFillRow(Object o, VistaDBInt EmployeeID)
		{
			VistaDBDataReader dr = (VistaDBDataReader)o;
			// Reads column 0, which is EmployeeID because the created table has that single
			// column; adding columns ahead of it would shift this ordinal.
			EmployeeID.Value = dr.GetValue(0);
		}
		#endregion

		/// <summary>
		/// Creates a new sample database
		/// </summary>
		public static void CreateNewDatabase()
		{
			VistaDBConnection conn = new VistaDBConnection();
 
			VistaDBCommand createCmd = new VistaDBCommand(
				"CREATE DATABASE " + DatabaseName + 
				";CREATE TABLE RegisteredEmployees(EmployeeID Int)" +
				";INSERT RegisteredEmployees VALUES (2)" +
				";INSERT RegisteredEmployees VALUES (3)" +
				";INSERT RegisteredEmployees VALUES (4);"
				,conn);

			// The connection is never opened here, so the script relies on CREATE DATABASE making
			// the new file the target of the following table and inserts.
			createCmd.ExecuteNonQuery();

			conn.Close();
		}
	}
}
