/*
 * Runs the VistaDB demo window's actions through its Execute button, in list order, because each
 * action builds on the file the earlier ones leave. The constructor makes a fresh folder the
 * current directory, so the demo's relative database and XML files land there, then shows the
 * form. Field reads the form's private controls by reflection. Execute selects a tab and an
 * action, then clicks the button through Dialogs.Closing, which can answer a file dialog with a
 * path. The checks read the grid's DataTable, the DDA list box, or the database reopened through
 * direct data access.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using Xunit;

namespace Tests
{
	/// <summary>The demo window's actions, run from the window in list order, as a user runs them.</summary>
	[Collection("Windows")]
	public class DemoTests : IDisposable
	{
		readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "demo" + Guid.NewGuid().ToString("N"))).FullName;
		readonly string saved = Directory.GetCurrentDirectory();
		readonly Form form;

		public DemoTests()
		{
			// The current directory must change before the form is created, so its files land in
			// the test folder.
			Directory.SetCurrentDirectory(folder);
			form = (Form)Activator.CreateInstance(typeof(VistaDBDemo.Form1));
			form.Show();
		}

		public void Dispose()
		{
			form.Close();
			Directory.SetCurrentDirectory(saved);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Reads a private instance field of Form1 by name; a wrong name gives a null FieldInfo and
		/// fails at GetValue.
		/// </summary>
		T Field<T>(string name) { return (T)typeof(VistaDBDemo.Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form); }

		/// <summary>Runs an action as the Execute button does; an error message box it shows fails the test.</summary>
		void Execute(int tab, int action, string dialog = null, string file = null)
		{
			Field<TabControl>("actions").SelectedIndex = tab;
			// Tab 0 holds the provider actions, and any other tab uses the DDA list.
			Field<ListBox>(tab == 0 ? "actionsProvider" : "actionsDDA").SelectedIndex = action;
			// The file dialog is passed only when the action opens one, so it can be answered with
			// the given path.
			Assert.Null(Dialogs.Closing(() => Field<Button>("btnExecute").PerformClick(), dialog == null ? null : Field<FileDialog>(dialog), file));
		}

		DataTable Grid { get { return Field<DataSet>("dataSet1").Tables["Table1"]; } }

		[Fact]
		public void ProviderActionsShowTheirRowsInTheGrid()
		{
			// Running the query action before the database exists shows a VistaDB exception
			// message instead of failing silently.
			Field<ListBox>("actionsProvider").SelectedIndex = 2;
			Assert.StartsWith("Vista Exception", Dialogs.Closing(() => Field<Button>("btnExecute").PerformClick()));
			Execute(0, 0);
			Assert.True(File.Exists("VistaDBQueryDemo.vdb3"));
			Execute(0, 1);
			Assert.Equal(1000, Grid.Rows.Count);
			Assert.NotEqual(0, Field<DataGrid>("dataGrid1").VisibleRowCount);
			Assert.Equal(typeof(long), Grid.Columns["ID_Computer"].DataType);
			// The first load fills IDs 1 to 1000; the later insert action takes the highest ID to
			// 2000 while the grid still shows 1000 rows.
			Assert.Equal(1000L, Convert.ToInt64(Grid.Compute("MAX(ID_Computer)", "")));
			Execute(0, 2);
			Assert.NotEmpty(Grid.Select());
			// Every row returned by this query is priced under 200, and at least one row comes
			// back.
			Assert.All(Grid.Select(), r => Assert.True(Convert.ToDecimal(r["Price"]) < 200));
			Execute(0, 3);
			Assert.Empty(Grid.Select());
			Execute(0, 4);
			Assert.Empty(Grid.Select());
			Execute(0, 5);
			Assert.Empty(Grid.Select());
			// This action returns no rows but keeps six columns.
			Assert.Equal(6, Grid.Columns.Count);
			Execute(0, 6);
			Assert.Equal(1000, Grid.Rows.Count);
			Assert.Equal(2000L, Convert.ToInt64(Grid.Compute("MAX(ID_Computer)", "")));
			Execute(0, 7);
			Assert.Empty(Grid.Select());
		}

		[Fact]
		public void DirectAccessActionsWorkInListOrder()
		{
			ListBox list = Field<ListBox>("listDDA");
			Execute(1, 0);
			Execute(1, 1);
			Execute(1, 2);
			// After three actions the list holds 6000 lines, and its first two lines are checked
			// exactly.
			Assert.Equal(6000, list.Items.Count);
			Assert.StartsWith("------->1 0 as string 0 as char", (string)list.Items[0]);
			Assert.Equal("1 1 0", list.Items[1]);
			Execute(1, 3);
			Execute(1, 4);
			Assert.Equal("Row found", list.Items[0]);
			string file = Path.Combine(folder, "VistaDBDemo.vdb3");
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			{
				IVistaDBTable customers = db.OpenTable("Customer", false, true);
				// Counts rows through filters on the file, after the update and search actions
				// have run.
				Assert.Equal(250, Count(customers, "State = 'S'"));
				Assert.Equal(1666, Count(db.OpenTable("Orders", false, true), "Name LIKE 'Updated %'"));
			}
			Execute(1, 5);
			Execute(1, 6);
			Execute(1, 7);
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null))
			{
				// After the delete actions, Orders holds 4500 rows, and the constraint and
				// relationship added by the demo are in the schema.
				Assert.Equal(4500L, db.OpenTable("Orders", false, true).RowCount);
				Assert.Equal("Age >= 0", db.TableSchema("Customer").Constraints["constraint_age"].Expression);
				Assert.Equal("Customer", db.Relationships["Relationship_To_Customer"].PrimaryTable);
			}
			string xml = Path.Combine(folder, "export.xml");
			// Export is answered through the save dialog with a path in the test folder.
			Execute(1, 8, "saveFileDialog1", xml);
			Assert.Contains("<Orders>", File.ReadAllText(xml));
			Execute(1, 9, "openFileDialog1", xml);
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			{
				// Importing the exported XML leaves the row counts unchanged.
				Assert.Equal(1000L, db.OpenTable("Customer", false, true).RowCount);
				Assert.Equal(4500L, db.OpenTable("Orders", false, true).RowCount);
			}
			Execute(1, 10);
			Execute(1, 11);
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			{
				IVistaDBTable customers = db.OpenTable("Customer", false, true);
				// One row with a name and a 100-byte blob is added to the 1000 customers.
				Assert.Equal(1001L, customers.RowCount);
				Assert.Equal("Row with blob data", customers.Get("First_Name").Value);
				Assert.Equal(100, ((byte[])customers.Get("Data").Value).Length);
			}
			Execute(1, 12);
			// The last action sets a password, so opening without one fails with the password
			// error and opening with it succeeds.
			VistaDBException e = Assert.Throws<VistaDBException>(() => VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null));
			Assert.True(e.Contains(Errors.dda_DatabasePassword));
			VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, "password").Close();
		}

		static int Count(IVistaDBTable table, string filter)
		{
			// Counts rows by walking the filtered table from First to EndOfTable, then drops the
			// filter so the table can be used again; no match gives 0.
			table.SetFilter(filter, true);
			int n = 0;
			for (table.First(); !table.EndOfTable; table.Next()) n++;
			table.ResetFilter();
			return n;
		}
	}
}
