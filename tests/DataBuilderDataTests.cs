/*
 * Drives DataBuilder's data window, SQL window and script generation through a Builder over the
 * shop database named by the inherited file field. It checks results in the window's controls and,
 * in some tests, by rereading the files through the engine's DDA or the ADO.NET provider. Every
 * test opens its Builder in a using block, so the main window is closed, with any dialog answered,
 * before the file is reread. File dialogs take the next path queued in Answer.Files, so a path
 * must be queued before each click that opens one. Private fields and handlers are reached by name
 * through Builder.Field and Builder.Call.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataBuilder;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;
using Xunit;

namespace Tests
{
	/// <summary>DataBuilder's data window, SQL window and script generation.</summary>
	[Collection("Windows")]
	public class DataBuilderDataTests : ShopDatabase
	{
		[Fact]
		public void TheDataWindowAddsEditsAndDeletesRows()
		{
			using (Builder b = new Builder(file))
			{
				b.Select("Tables", "Customers", "Data");
				DataForm data = b.Field<DataForm>("dataForm");
				DataTable rows = Builder.Field<DataTable>(data, "data");
				Assert.Equal(new[] { "Davolio", "Buchanan", "O'Neil" }, rows.Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());
				DataGridView grid = Builder.Field<DataGridView>(data, "gridData");
				// A null in column 3 of the first row is sent through the grid's formatting
				// handler directly; the window shows it as the text <NULL>.
				DataGridViewCellFormattingEventArgs cell = new DataGridViewCellFormattingEventArgs(3, 0, DBNull.Value, typeof(string), new DataGridViewCellStyle());
				Builder.Call(data, "gridData_CellFormatting", grid, cell);
				Assert.Equal("<NULL>", cell.Value);

				Builder.Type(grid, grid.NewRowIndex, 1, "Fuller", "Canada");
				// Only the name is typed here, so the USA checked below comes from the Customers
				// default for Country, 'USA', which the script test also reads back.
				Builder.Type(grid, grid.NewRowIndex, 1, "Verne");
				Builder.Type(grid, 0, 1, "Davies", "Mexico");
				// The new rows get Ids 4 and 5 after the three existing rows, and row 0 keeps its
				// place after being renamed Davies.
				Assert.Equal(new object[] { 4, "Fuller", "Canada" }, Enumerable.Range(0, 3).Select(c => grid[c, 3].Value).ToArray());
				Assert.Equal(new object[] { "Davies", "Mexico" }, new[] { grid[1, 0].Value, grid[2, 0].Value });
				Assert.Equal(new object[] { 5, "Verne", "USA" }, Enumerable.Range(0, 3).Select(c => grid[c, 4].Value).ToArray());
				// The photo is set in the bound DataTable rather than typed; moving the current
				// cell onto that row makes the picture box show a text summary of the 3 bytes at
				// its top-left corner.
				Builder.Field<DataTable>(data, "data").Rows[3]["Photo"] = new byte[] { 1, 2, 3 };
				Application.DoEvents();
				grid.CurrentCell = grid.Rows[3].Cells[1];
				TextBox binary = Builder.Field<TextBox>(Builder.Field<MyPictureBox>(data, "pictureBox"), "txtBox");
				Assert.Equal("Binary data (3 bytes)", binary.Text);
				Assert.Equal(System.Drawing.Point.Empty, binary.Location);

				// Selecting Buchanan's row and sending Delete through the grid's key handling
				// removes it, leaving four rows.
				grid.Rows[1].Selected = true;
				Builder.Call(grid, "ProcessDataGridViewKey", new KeyEventArgs(Keys.Delete));
				Application.DoEvents();
				Assert.Equal(new[] { "Davies", "O'Neil", "Fuller", "Verne" }, Builder.Field<DataTable>(data, "data").Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());
			}
			// Reopened read-only through DDA, the file holds 3 + 2 - 1 = 4 rows, Fuller is found
			// on the Name index from a quoted key, and that row's photo kept its 3 bytes, so each
			// edit above reached the file.
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			using (IVistaDBTable t = db.OpenTable("Customers", false, true))
			{
				Assert.Equal(4, t.RowCount);
				Assert.True(t.Find("'Fuller'", "Name", false, true));
				Assert.Equal(3, ((byte[])t.Get("Photo").Value).Length);
			}
		}

		[Fact]
		public void GoToFilterScopeIndexAndFindChangeTheRowsAndComeBackWithTheConfiguration()
		{
			using (Builder b = new Builder(file))
			{
				b.Select("Tables", "Customers", "Data");
				DataForm data = b.Field<DataForm>("dataForm");
				// Record numbers are 1-based: entering 3, then 2, makes the grid's current row
				// index 2, then 1.
				foreach (int number in new[] { 3, 2 })
				{
					Builder.Field<NumericUpDown>(data, "numRecNo").Text = number.ToString();
					Builder.Call(data, "btApply_Click", null, EventArgs.Empty);
					Assert.Equal(number - 1, Builder.Field<DataGridView>(data, "gridData").CurrentRow.Index);
				}
				Builder.Field<CheckBox>(data, "chFilter").Checked = true;
				Builder.Field<TextBox>(data, "txtFilter").Text = "Id > 1";
				Builder.Call(data, "btApply_Click", null, EventArgs.Empty);
				// An invalid filter makes Apply show a message box; Answer.Run presses its button
				// and returns the message text.
				Builder.Field<TextBox>(data, "txtFilter").Text = "Id >>";
				Assert.Contains("syntax error", Answer.Run(() => { Builder.Call(data, "btApply_Click", null, EventArgs.Empty); }));
				Builder.Type(Builder.Field<DataGridView>(data, "gridData"), 2, 1, "Oneil");
				Assert.Equal(new object[] { "Davolio", "Buchanan", "Oneil" }, Builder.Field<DataTable>(data, "data").Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());
				Builder.Field<TextBox>(data, "txtFilter").Text = "Id > 1";
				Builder.Field<ComboBox>(data, "cbIndex").SelectedItem = "Name";
				Builder.Field<CheckBox>(data, "chScope").Checked = true;
				Builder.Field<TextBox>(data, "txtScopeLow").Text = "A";
				Builder.Field<TextBox>(data, "txtScopeHigh").Text = "N";
				Builder.Field<TextBox>(data, "txtFind").Text = "Buchanan";
				// Filter, Name index, scope A to N and a find are applied in one step: Oneil sorts
				// above N and leaves the scope, and Davolio, inside it, is dropped by Id > 1, so
				// Buchanan is the only row.
				Builder.Call(data, "btApply_Click", null, EventArgs.Empty);
				Assert.Equal(new object[] { "Buchanan" }, Builder.Field<DataTable>(data, "data").Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());
				b.Click("saveConfigurationToolStripMenuItem");
			}
			using (Builder b = new Builder(file))
			{
				// The open-configuration file dialog is answered with Shop.vdc3 in the test
				// folder; the checks below need it to restore the row set, the index choice and
				// the current row.
				Answer.Files.Enqueue(Path.Combine(folder, "Shop.vdc3"));
				b.Click("openDatabaseConfigurationToolStripMenuItem");
				b.Select("Tables", "Customers", "Data");
				DataForm data = b.Field<DataForm>("dataForm");
				Assert.Equal(new object[] { "Buchanan" }, Builder.Field<DataTable>(data, "data").Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());
				Assert.Equal("Name", Builder.Field<ComboBox>(data, "cbIndex").SelectedItem);
				Assert.Equal(0, Builder.Field<DataGridView>(data, "gridData").CurrentRow.Index);
			}
		}

		[Fact]
		public void TheSqlWindowShowsRowsCountsAndErrorsAndSavesItsQuery()
		{
			string query = Path.Combine(folder, "query.vsql3");
			using (Builder b = new Builder(file))
			{
				b.Select("SQL Query");
				SQLForm sql = b.Field<SQLForm>("sqlForm");
				TextBox text = Builder.Field<TextBox>(sql, "txtQuery");
				TextBox messages = Builder.Field<TextBox>(sql, "txtMessages");
				text.Text = "SELECT Name FROM Customers WHERE Country = 'UK'";
				sql.RunQuery();
				Assert.Equal("Buchanan", ((DataTable)Builder.Field<DataGridView>(sql, "gridResults").DataSource).Rows[0][0]);
				text.Text = "INSERT INTO Orders (CustomerId, Amount) VALUES (3, 7)";
				sql.RunQuery();
				Assert.Equal("1 row(s) affected", messages.Text);
				text.Text = "SELEKT nothing";
				sql.RunQuery();
				Assert.Contains("syntax error", messages.Text);
				text.Text = "SELECT COUNT(*) FROM Orders";
				// Save and load each open a file dialog, so the same query path is queued once
				// before each click.
				Answer.Files.Enqueue(query);
				b.Click("saveQueryToolStripMenuItem");
				b.Click("newQueryToolStripMenuItem");
				Assert.Equal("", text.Text);
				Answer.Files.Enqueue(query);
				b.Click("loadQueryToolStripMenuItem");
				Assert.Equal("SELECT COUNT(*) FROM Orders", text.Text);
			}
			// Opening a query file in place of a database puts its text straight into the SQL
			// window.
			using (Builder b = new Builder(query))
				Assert.Equal("SELECT COUNT(*) FROM Orders", Builder.Field<TextBox>(b.Field<SQLForm>("sqlForm"), "txtQuery").Text);
		}

		[Fact]
		public void AGeneratedScriptMakesTheSameTablesViewsAndRowsInAnEmptyDatabase()
		{
			string script = Path.Combine(folder, "shop.vsql3"), copy = Path.Combine(folder, "Copy.vdb3");
			using (Builder b = new Builder(file))
			{
				// The script dialog is answered by calling its GenerateScript and writing the text
				// to shop.vsql3 before its DialogResult is set to OK.
				b.Click("generateVSQLScriptToolStripMenuItem", Answer.Dialog<SQLScriptForm>(f => File.WriteAllText(script, (string)Builder.Call(f, "GenerateScript"))));
			}
			// CREATE DATABASE on a connection with no data source makes the empty Copy.vdb3 that
			// the script is then run against.
			using (VistaDBConnection c = new VistaDBConnection())
				new VistaDBCommand("CREATE DATABASE '" + copy + "'", c).ExecuteNonQuery();
			using (Builder b = new Builder(copy))
			{
				b.Select("SQL Query");
				SQLForm sql = b.Field<SQLForm>("sqlForm");
				sql.LoadQueryFromFile(script);
				sql.RunQuery();
				b.Select();
			}
			// Each select is flattened to one string, fields joined by commas and rows by bars, so
			// both files must give the same rows in the same order.
			Func<string, string, string> dump = (db, select) =>
			{
				DataTable t = new DataTable();
				new VistaDBDataAdapter(select, "Data Source=" + db).Fill(t);
				return string.Join("|", t.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			};
			foreach (string select in new[] { "SELECT * FROM Customers", "SELECT * FROM Orders", "SELECT * FROM BigOrders" })
				Assert.Equal(dump(file, select), dump(copy, select));
			// The script must carry more than columns and rows: identity, check constraint,
			// cascading foreign key, default value and index are each read back.
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(copy, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
			{
				IVistaDBTableSchema orders = db.TableSchema("Orders");
				Assert.NotNull(orders.Identities["OrderId"]);
				Assert.NotNull(orders.Constraints["AmountPositive"]);
				Assert.Equal(VistaDBReferentialIntegrity.Cascade, orders.ForeignKeys["OrdersCustomer"].DeleteIntegrity);
				Assert.Equal("'USA'", db.TableSchema("Customers").Defaults["Country"].Expression);
				Assert.NotNull(db.TableSchema("Customers").Indexes["Name"]);
			}
			// Before OpenDatabase the reader's structure and table calls throw
			// ArgumentNullException; after it an empty table name still does.
			VistaDBReader.VistaDB30Reader reader = new VistaDBReader.VistaDB30Reader(file, null, VistaDBDatabaseOpenMode.NonexclusiveReadOnly);
			Assert.Throws<ArgumentNullException>(() => reader.GetDatabaseStructure());
			Assert.Throws<ArgumentNullException>(() => reader.OpenTable("Orders"));
			reader.OpenDatabase();
			Assert.Throws<ArgumentNullException>(() => reader.OpenTable(""));
			reader.CloseDatabase();
		}
	}
}
