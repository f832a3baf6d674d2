//---------------------------
//     NAMESPACE IMPORTS     |
//---------------------------
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

using VistaDB;
using VistaDB.Provider;
using VistaDB.DDA;

namespace CLRProcs
{
    /// <summary>
    /// Exposes VistaDB CLR procedures that return the employees of a given country as rows, in two
    /// ways. EmployeeProcs.GetEmployees runs a parameterized SQL query over the context connection
    /// and returns the open reader. Employees uses the direct table API instead and acts as its own
    /// enumerator, whose Current is the filtered table positioned on a row. In each case, the
    /// FillRow method named in the attribute copies the current row's columns into the output
    /// parameters. GetFirstChar returns a string's first character.
    /// </summary>
    public class EmployeeProcs
    {
        [VistaDBCLRProc(FillRow = "CLRProcs.EmployeeProcs.EmpFillRow")]
        public static IEnumerable GetEmployees(VistaDBChar country)
        {
            VistaDBConnection connection = new VistaDBConnection("Context Connection=true");
            VistaDBCommand cmd = new VistaDBCommand("SELECT * FROM Employees WHERE Country = @Country", connection);
            cmd.Parameters.Add("@Country", country.Value);
            connection.Open();
            // The reader is returned still open and the connection is not closed here, because the
            // rows are read after this method returns.
            return cmd.ExecuteReader();
        }

        public static void EmpFillRow(object o, VistaDBInt EmployeeID, VistaDBChar LastName, VistaDBChar FirstName, VistaDBChar Country, VistaDBVarBinary Photo)
        {
            // Here o is the reader itself, already on the row being emitted, and each column is
            // looked up by name.
            VistaDBDataReader reader = (VistaDBDataReader)o;
            EmployeeID.Value = reader.GetValue(reader.GetOrdinal("EmployeeID"));
            LastName.Value = reader.GetValue(reader.GetOrdinal("LastName"));
            FirstName.Value = reader.GetValue(reader.GetOrdinal("FirstName"));
            Country.Value = reader.GetValue(reader.GetOrdinal("Country"));
            Photo.Value = reader.GetValue(reader.GetOrdinal("Photo"));
        }

        public static VistaDBChar GetFirstChar(VistaDBChar param)
        {
            String str = (String) param.Value;
            // The parameter must hold a string of at least one character; for example, "Smith"
            // gives "S".
            return new VistaDBChar(str.Substring(0, 1));
        }
    }

    public class Employees : IEnumerator, IDisposable
    {
        bool first;
        IVistaDBTable table;

        [VistaDBCLRProc(FillRow = "CLRProcs.Employees.EmpFillRow")]
        static public IEnumerator GetEmployees(VistaDBChar country)
        {
            return new Employees(VistaDBContext.DDAChannel.CurrentDatabase, (String)country.Value);
        }

        public static void EmpFillRow(object o, VistaDBInt EmployeeID, VistaDBChar LastName, VistaDBChar FirstName, VistaDBChar Country, VistaDBVarBinary Photo)
        {
            // Here o is the table, which MoveNext has positioned on the current filtered row.
            IVistaDBTable table = (IVistaDBTable)o;
            EmployeeID.Value = table.Get("EmployeeID").Value;
            LastName.Value = table.Get("LastName").Value;
            FirstName.Value = table.Get("FirstName").Value;
            Country.Value = table.Get("Country").Value;
            Photo.Value = table.Get("Photo").Value;
        }

        Employees(VistaDB.DDA.IVistaDBDatabase db, String country)
        {
            table = db.OpenTable("Employees", false, true);
            // Single quotes are doubled so the country stays one literal, so O'Neil becomes
            // 'O''Neil'; a null country filters on the empty string.
            table.SetFilter("Country='" + (country ?? String.Empty).Replace("'", "''") + "'", false);

            Reset();
        }

        // IEnumerator required methods

        public object Current
        {
            get { return table; }
        }

        public bool MoveNext()
        {
            // The first call keeps the row that First already selected and later calls advance, so
            // the first record is not skipped.
            if (first == true)
            {
                first = false;
            }
            else
            {
                table.Next();
            }

            return !table.EndOfTable;
        }

        public void Reset()
        {
            first = true;
            table.First();
        }

        // IDisposable implementation

        public void Dispose()
        {
            // Closes the table opened in the constructor.
            table.Close();
        }
    }

}
