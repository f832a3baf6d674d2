/*
 * Creates a fresh database file for each test with a Parent table and a Child table, then checks
 * how the engine applies identities, defaults, indexes, scopes, filters, constraints, foreign
 * keys, read-only opens, table changes, packing, and SQL views. Most tests work through the shared
 * direct-data-access object and the open database field; Sql closes that database and runs a
 * statement over a separate SQL connection, so tests reopen the file when they need it again.
 * Dispose closes the database and deletes the file.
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
	/// <summary>The rules of the engine stand-in that the parts' jobs rest on.</summary>
	public class StandInRuleTests : IDisposable
	{
		/// <summary>
		/// Static, so every test shares one direct-data-access object; isolation between tests
		/// comes from the unique file name each instance gets.
		/// </summary>
		static readonly IVistaDBDDA DDA = VistaDBEngine.Connections.OpenDDA();
		readonly string file = Path.Combine(Path.GetTempPath(), "rules" + Guid.NewGuid().ToString("N") + ".vdb3");
		readonly IVistaDBDatabase db;

		public StandInRuleTests()
		{
			db = DDA.CreateDatabase(file, false, null, 1, 1033, false);
			IVistaDBTableSchema parent = db.NewTable("Parent");
			parent.AddColumn("ID", VistaDBType.Int);
			parent.AddColumn("Name", VistaDBType.NChar, 20, 0);
			parent.AddColumn("Age", VistaDBType.Int);
			// Seed 10 and step 5 give inserted rows the IDs 10, 15, 20 and 25 in insert order.
			parent.DefineIdentity("ID", "10", "5");
			parent.DefineDefaultValue("Name", "'none'", true, null);
			parent.DefineIndex("PK", "ID", true, true);
			// Sorts by Name descending, then by ID ascending within equal names.
			parent.DefineIndex("ByName", "DESC(Name);ID", false, false);
			db.CreateTable(parent, false, false).Close();
			IVistaDBTableSchema child = db.NewTable("Child");
			child.AddColumn("ParentID", VistaDBType.Int);
			db.CreateTable(child, false, false).Close();
		}

		public void Dispose() { db.Close(); File.Delete(file); }

		/// <summary>
		/// Reads one column from the first row to the end in the active index's order, which leaves
		/// the cursor past the last row.
		/// </summary>
		static List<string> Walk(IVistaDBTable t, string column)
		{
			List<string> values = new List<string>();
			for (t.First(); !t.EndOfTable; t.Next()) values.Add(t.Get(column).ToString());
			return values;
		}

		/// <summary>
		/// Opens Parent for writing and inserts one row for each name; a null leaves Name unset so
		/// its default applies. The table stays open for the caller.
		/// </summary>
		IVistaDBTable Parents(params string[] names)
		{
			IVistaDBTable t = db.OpenTable("Parent", false, false);
			foreach (string n in names) { t.Insert(); if (n != null) t.PutString("Name", n); t.Post(); }
			return t;
		}

		/// <summary>
		/// Closes the database field first so the SQL connection opens the file alone; the result
		/// is the number of rows affected.
		/// </summary>
		int Sql(string sql)
		{
			db.Close();
			using (VistaDBConnection c = new VistaDBConnection("Data Source=" + file))
			{
				c.Open();
				return new VistaDBCommand(sql, c).ExecuteNonQuery();
			}
		}

		[Fact]
		public void IdentityAndDefaultFillUnsetColumnsThroughBothInterfaces()
		{
			IVistaDBTable t = Parents("a", null);
			// The first two rows get identities 10 and 15, and the unnamed row gets the default
			// 'none'.
			Assert.Equal(new[] { "10", "15" }, Walk(t, "ID"));
			Assert.Equal(new[] { "a", "none" }, Walk(t, "Name"));
			t.First(); t.PutInt32("Age", 3); t.Post();
			// The first row was inserted as "a", yet it must read "none" after an update that set
			// only Age.
			Assert.Equal("none", t.Get("Name").Value);
			t.Insert(); t.PutInt32("ID", 100); t.Post();
			// An explicit ID of 100 moves the identity on, so the SQL insert gets 105, not 20.
			Assert.Equal(1, Sql("INSERT Parent (Name) VALUES ('b')"));
			using (IVistaDBDatabase again = DDA.OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
				Assert.Equal(new[] { "10", "15", "100", "105" }, Walk(again.OpenTable("Parent", false, true), "ID"));
		}

		[Fact]
		public void IndexOrderScopeFilterAndFindChooseTheRows()
		{
			// The rows come out as ID 10 "b", 15 "a", 20 "c" and 25 "a".
			IVistaDBTable t = Parents("b", "a", "c", "a");
			t.ActiveIndex = "ByName";
			Assert.Equal(new[] { "c", "b", "a", "a" }, Walk(t, "Name"));
			t.SetScope("Name: 'a'", "Name: 'a'");
			// The scope keeps only the rows named "a", so the IDs are 15 and 25.
			Assert.Equal(new[] { "15", "25" }, Walk(t, "ID"));
			t.ResetFilter();
			t.SetFilter("ID > 10 AND Name <> 'c'", true);
			// ID 10 ("b") fails ID > 10, and 20 ("c") fails the name test, so the rows with IDs 15
			// and 25 remain.
			Assert.Equal(new[] { "a", "a" }, Walk(t, "Name"));
			t.ResetFilter();
			Assert.True(t.Find("ID: 20", "PK", false, false));
			Assert.Equal("c", t.Get("Name").Value);
			Assert.False(t.Find("ID: 21", "PK", false, false));
			// After the failed search for 21, Delete removes the current row, and the test expects
			// the cursor to land on ID 25.
			t.Delete();
			Assert.Equal("25", t.Get("ID").ToString());
			Assert.Throws<VistaDBException>(() => t.SetFilter("NoSuchColumn = 1", true));
		}

		[Fact]
		public void ConstraintRefusesOnlyTheChangesItsFlagsName()
		{
			IVistaDBTable t = Parents("a");
			t.First(); t.PutInt32("Age", -1); t.Post();
			// The existing row has Age -1, so creating the check against current data fails until
			// Age is set to 5.
			Assert.Throws<VistaDBException>(() => t.CreateConstraint("adult", "Age >= 0", null, true, false, true));
			t.PutInt32("Age", 5); t.Post();
			t.CreateConstraint("adult", "Age >= 0", null, true, false, true);
			// With the flags true, false and true, an insert with Age -2 is refused, an update to
			// -3 is allowed, and deleting that row is refused until the constraint is dropped.
			t.Insert(); t.PutInt32("Age", -2);
			Assert.Throws<VistaDBException>(() => t.Post());
			t.First(); t.PutInt32("Age", -3); t.Post();
			Assert.Throws<VistaDBException>(() => t.Delete());
			t.DropConstraint("adult");
			t.Delete();
			Assert.Equal(0L, t.RowCount);
		}

		[Fact]
		public void ForeignKeyRefusesOrphansAndFollowsItsDeleteRule()
		{
			Parents("a", "b").Close();
			IVistaDBTable child = db.OpenTable("Child", false, false);
			// This child row is added before the key exists, and it references ID 10; the parents
			// have IDs 10 and 15.
			child.Insert(); child.PutInt32("ParentID", 10); child.Post();
			child.CreateForeignKey("ToParent", "ParentID", "Parent", VistaDBReferentialIntegrity.None, VistaDBReferentialIntegrity.None, null);
			Assert.True(db.TableSchema("Child").Indexes["ToParent"].FKConstraint);
			// No parent has ID 11, so posting this row is refused.
			child.Insert(); child.PutInt32("ParentID", 11);
			Assert.Throws<VistaDBException>(() => child.Post());
			IVistaDBTable parent = db.OpenTable("Parent", false, false);
			// A freshly opened cursor sits on ID 10, which still has a child, so the None delete
			// rule refuses the delete.
			Assert.Throws<VistaDBException>(() => parent.Delete());
			child.DropForeignKey("ToParent");
			// With the Cascade delete rule, deleting ID 10 also removes its child, which leaves
			// Child empty.
			child.CreateForeignKey("ToParent", "ParentID", "Parent", VistaDBReferentialIntegrity.None, VistaDBReferentialIntegrity.Cascade, null);
			parent = db.OpenTable("Parent", false, false);
			parent.Delete();
			Assert.Equal(0L, child.RowCount);
			Assert.Throws<VistaDBException>(() => db.DropTable("Parent"));
		}

		[Fact]
		public void ReadOnlyOpensRefuseWrites()
		{
			Parents("a").Close();
			// A table opened with the last flag true refuses writes; a database opened read-only
			// refuses them too, even for a table opened without that flag.
			Assert.Throws<VistaDBException>(() => db.OpenTable("Parent", false, true).Insert());
			db.Close();
			using (IVistaDBDatabase ro = DDA.OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			{
				Assert.Throws<VistaDBException>(() => ro.OpenTable("Parent", false, false).Delete());
				Assert.Throws<VistaDBException>(() => ro.Description = "x");
			}
		}

		[Fact]
		public void AlterTableKeepsRowsAndSharedColumns()
		{
			Parents("a", "b").Close();
			IVistaDBTableSchema s = db.TableSchema("Parent");
			s.DropColumn("Age");
			s.AddColumn("Born", VistaDBType.DateTime);
			db.AlterTable("Parent", s);
			IVistaDBTable t = db.OpenTable("Parent", false, false);
			Assert.Equal(new[] { "a", "b" }, Walk(t, "Name"));
			Assert.Null(db.TableSchema("Parent")["Age"]);
			t.Insert(); t.Post();
			// The identity survives the change to the table, so the row after 10 and 15 gets 20.
			Assert.Equal("20", t.Get("ID").ToString());
		}

		[Fact]
		public void PackAppliesPasswordAndPropertiesThatBothInterfacesCheck()
		{
			db.Close();
			// Packing sets password "secret", page size 4, culture 1031 and case sensitivity,
			// which the reopened file must report.
			DDA.PackDatabase(file, null, "secret", 4, 1031, true, false, null);
			// A wrong password, or none at all over SQL, both fail with the password error.
			Assert.True(Assert.Throws<VistaDBException>(() => DDA.OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, "wrong")).Contains(Errors.dda_DatabasePassword));
			Assert.True(Assert.Throws<VistaDBException>(() => new VistaDBConnection("Data Source=" + file).Open()).Contains(Errors.dda_DatabasePassword));
			using (IVistaDBDatabase packed = DDA.OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, "secret"))
			{
				Assert.Equal(4, packed.PageSize);
				Assert.Equal(1031, packed.Culture.LCID);
				Assert.True(packed.CaseSensitive);
			}
		}

		[Fact]
		public void SqlTablesAndViewsAreWhatTheSchemaAndViewFunctionsReport()
		{
			// The view renames its two columns to Id and Label, so the insert below writes 'pen'
			// into Items.Name.
			Sql("CREATE TABLE Items (ID BigInt NOT NULL IDENTITY(1, 2) PRIMARY KEY, Name Char(5) CODE PAGE 1250, Price Money);"
				+ "CREATE VIEW [Cheap] DESCRIPTION [under ten](Id, Label) AS SELECT ID, Name FROM Items WHERE Price < 10");
			using (IVistaDBDatabase again = DDA.OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null))
			{
				IVistaDBTableSchema s = again.TableSchema("Items");
				Assert.Equal(VistaDBType.Char, s["Name"].Type);
				Assert.Equal(1250, s["Name"].CodePage);
				// The inline PRIMARY KEY makes an index named PrimaryKey, and the identity step is
				// kept as the text "2".
				Assert.Equal("2", s.Identities["ID"].StepExpression);
				Assert.True(s.Indexes["PrimaryKey"].Primary);
			}
			Assert.Equal(1, Sql("INSERT INTO Cheap (Label) VALUES ('pen')"));
			DataTable views = new DataTable(), columns = new DataTable();
			new VistaDBDataAdapter("SELECT * FROM GetViews()", "Data Source=" + file).Fill(views);
			Assert.Equal(new object[] { "Cheap", "SELECT ID, Name FROM Items WHERE Price < 10" }, new[] { views.Rows[0][0], views.Rows[0][1] });
			Assert.Equal("under ten", views.Rows[0]["DESCRIPTION"]);
			Assert.True((bool)views.Rows[0]["IS_UPDATABLE"]);
			new VistaDBDataAdapter("SELECT * FROM GetViewColumns('Cheap')", "Data Source=" + file).Fill(columns);
			// Row 1 is Label, whose base column is Name at ordinal 1; row 0 is Id, with identity
			// value "1", the seed given to the single inserted row.
			Assert.Equal("Name", columns.Rows[1]["BASE_COLUMN_NAME"]);
			Assert.Equal(1, Convert.ToInt32(columns.Rows[1]["COLUMN_ODRINAL"]));
			Assert.Equal("1", columns.Rows[0]["IDENTITY_VALUE"]);
			// After the change the view selects every column of Items, so the row inserted earlier
			// is deleted through it.
			Sql("ALTER VIEW [Cheap] AS SELECT * FROM Items");
			Assert.Equal(1, Sql("DELETE FROM Cheap"));
			Sql("DROP VIEW [Cheap]");
			views.Clear();
			new VistaDBDataAdapter("SELECT * FROM GetViews()", "Data Source=" + file).Fill(views);
			Assert.Equal(0, views.Rows.Count);
		}
	}
}
