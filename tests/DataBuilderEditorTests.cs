/*
 * Exercises DataBuilder's editor windows and object folders: tables, columns, indexes,
 * constraints, foreign keys, views, assemblies and CLR procedures. Most editors open as child
 * windows, listed in the Window menu and held in the main form's childForms table by caption;
 * Child checks the menu and returns the form. The tests set the form's controls, then call its
 * private save or OK handler through Builder.Call, usually inside Answer.Run. Objects in a table's
 * folders go through TableObjectsManagerForm's Add and Modify, which act on the selected list
 * item, or through toolbar buttons with dialog answers. Every change is checked against a schema
 * read fresh from the file by Schema, and often against the tree as well.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DataBuilder;
using VistaDB;
using VistaDB.DDA;
using Xunit;

namespace Tests
{
	/// <summary>DataBuilder's table, column, index, constraint, foreign key, view, assembly and procedure editors.</summary>
	[Collection("Windows")]
	public class DataBuilderEditorTests : ShopDatabase
	{
		/// <summary>
		/// Reads the schema from the file on each call, so a check sees what was committed and not
		/// what the editor still holds.
		/// </summary>
		IVistaDBTableSchema Schema(string table)
		{
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
				return db.TableSchema(table);
		}

		/// <summary>The child window with the caption, which the Window menu lists.</summary>
		static T Child<T>(Builder b, string caption) where T : Form
		{
			// The caption must be in the Window menu, so a window that was never opened fails here
			// rather than at the cast.
			Assert.NotNull(b.Field<ToolStripMenuItem>("WndtoolStripMenuItem").DropDownItems[caption]);
			// childForms is a Hashtable keyed by the same caption; the cast fails if the window
			// under that caption is not a T.
			return (T)((System.Collections.Hashtable)b.Field<object>("childForms"))[caption];
		}

		[Fact]
		public void ATableIsCreatedAlteredCopiedAndDropped()
		{
			using (Builder b = new Builder(file))
			{
				b.Select("Tables");
				b.Click("toolStripCreateTable");
				CreateTableForm create = Child<CreateTableForm>(b, "Create New Table");
				Builder.Field<TextBox>(create, "txtTableName").Text = "Items";
				DataGridView grid = Builder.Field<DataGridView>(create, "gridColumns");
				// Typing into the new-row position adds a row, so the first Type fills row 0 and
				// the second fills row 1.
				Builder.Type(grid, grid.NewRowIndex, 0, "ItemId");
				grid["Primary", 0].Value = true; grid["AllowNull", 0].Value = false; grid["Identity", 0].Value = true;
				Builder.Type(grid, grid.NewRowIndex, 0, "Title");
				grid["Column Type", 1].Value = VistaDBType.NVarChar; grid["Width", 1].Value = 40; grid["Indexed", 1].Value = true; grid["Default Value", 1].Value = "'none'";
				Answer.Run(() => Builder.Call(create, "btSave_Click", null, EventArgs.Empty));
				Assert.Contains("Items", b.Children("Tables"));
				// A successful save closes the editor, which takes its entry out of the Window
				// menu.
				Assert.Null(b.Field<ToolStripMenuItem>("WndtoolStripMenuItem").DropDownItems["Create New Table"]);
				IVistaDBTableSchema items = Schema("Items");
				Assert.Equal(2, items.ColumnCount);
				// ItemId's column type was never set, so Int is the type the grid gives a new
				// column.
				Assert.Equal(VistaDBType.Int, items["ItemId"].Type);
				Assert.NotNull(items.Identities["ItemId"]);
				Assert.Equal("'none'", items.Defaults["Title"].Expression);
				Assert.NotNull(items.Indexes["Title"]);

				b.Select("Tables", "Items");
				b.Click("toolStripMenuItemAlterTbl");
				CreateTableForm alter = Child<CreateTableForm>(b, "Alter Table Items");
				grid = Builder.Field<DataGridView>(alter, "gridColumns");
				// The alter window loads the existing columns: name, type and identity flag are
				// read from the grid's first row.
				Assert.Equal(new object[] { "ItemId", VistaDBType.Int, true }, new[] { grid[0, 0].Value, grid[1, 0].Value, grid["Identity", 0].Value });
				grid["Caption", 1].Value = "Item title";
				grid["AllowNull", 1].Value = false;
				Builder.Type(grid, grid.NewRowIndex, 0, "Price");
				grid["Column Type", 2].Value = VistaDBType.Money;
				Answer.Run(() => Builder.Call(alter, "btSave_Click", null, EventArgs.Empty));
				items = Schema("Items");
				Assert.Equal("Item title", items["Title"].Caption);
				Assert.False(items["Title"].AllowNull);
				Assert.NotNull(items["Price"]);
				// The tree lists the columns in table order, with the new Price column last.
				Assert.Equal(new[] { "ItemId", "Title", "Price" }, b.Children("Tables", "Items", "Columns"));

				b.Select("Tables", "Items");
				b.Click("copyStructToolStripMenuItem");
				CreateTableForm copy = Child<CreateTableForm>(b, "Copy Table Schema Items");
				Builder.Field<TextBox>(copy, "txtTableName").Text = "ItemsCopy";
				Answer.Run(() => Builder.Call(copy, "btSave_Click", null, EventArgs.Empty));
				// Copying structure makes a second table with all three columns and leaves the
				// source unchanged.
				Assert.Equal(3, Schema("ItemsCopy").ColumnCount);
				Assert.Equal(3, Schema("Items").ColumnCount);

				// After a copy closed unsaved, Alter Table renames ItemsCopy to Bins instead of copying it.
				b.Select("Tables", "ItemsCopy");
				// The copy is started from the context menu and cancelled, so the Alter Table that
				// follows runs right after a copy window was closed without saving.
				Answer.Run(() => b.Field<ToolStripMenuItem>("cmCopyTblStruct").PerformClick());
				Builder.Call(Child<CreateTableForm>(b, "Copy Table Schema ItemsCopy"), "btCancel_Click", null, EventArgs.Empty);
				b.Click("toolStripMenuItemAlterTbl");
				alter = Child<CreateTableForm>(b, "Alter Table ItemsCopy");
				Builder.Field<TextBox>(alter, "txtTableName").Text = "Bins";
				Answer.Run(() => Builder.Call(alter, "btSave_Click", null, EventArgs.Empty));

				b.Select("Tables", "Bins");
				b.Click("toolStripDropTableButton");
				// Dropping Bins leaves only the original tables and Items, so ItemsCopy does not
				// survive anywhere under another name.
				Assert.Equal(new[] { "Customers", "Items", "Orders" }, b.Children("Tables").OrderBy(x => x));
			}
			// The file holds the same three tables as the tree.
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, null))
				Assert.Equal(new[] { "Customers", "Items", "Orders" }, db.EnumTables().Cast<string>().OrderBy(x => x).ToArray());
		}

		[Fact]
		public void AColumnIsAddedAlteredAndDroppedFromTheTree()
		{
			using (Builder b = new Builder(file))
			{
				b.Select("Tables", "Customers", "Columns");
				// Adding a column runs from the Columns folder's context menu and opens a
				// ColumnEditForm child window.
				Answer.Run(() => b.Field<ToolStripMenuItem>("cmAddColumn").PerformClick());
				ColumnEditForm add = Child<ColumnEditForm>(b, "Add New Column");
				Builder.Field<TextBox>(add, "txtName").Text = "City";
				Answer.Run(() => Builder.Call(add, "btOK_Click", null, EventArgs.Empty));
				Assert.Contains("City", b.Children("Tables", "Customers", "Columns"));

				b.Select("Tables", "Customers", "Columns", "City");
				Answer.Run(() => b.Field<ToolStripMenuItem>("cmAlterColumn").PerformClick());
				ColumnEditForm alter = Child<ColumnEditForm>(b, "Alter Column City");
				Builder.Field<TextBox>(alter, "txtCaption").Text = "Town";
				Answer.Run(() => Builder.Call(alter, "btOK_Click", null, EventArgs.Empty));
				// The caption is read back from the file, not from the tree.
				Assert.Equal("Town", Schema("Customers")["City"].Caption);

				b.Select("Tables", "Customers", "Columns", "City");
				Answer.Run(() => b.Field<ToolStripMenuItem>("cmDropColumn").PerformClick());
				// After the drop, the schema's indexer returns null for the name.
				Assert.Null(Schema("Customers")["City"]);
				Assert.DoesNotContain("City", b.Children("Tables", "Customers", "Columns"));
			}
		}

		[Fact]
		public void IndexesConstraintsAndForeignKeysAreAddedModifiedAndDroppedFromTheirFolders()
		{
			using (Builder b = new Builder(file))
			{
				// The manager form and its list are fetched once and reused; each Modify below
				// acts on whichever list item is selected, so one is selected each time.
				TableObjectsManagerForm manager = b.Field<TableObjectsManagerForm>("tableObjectsManagerForm");
				ListView objects = Builder.Field<ListView>(manager, "listViewObjects");

				b.Select("Tables", "Orders", "Constraints");
				// Add opens ConstraintsEditForm, and the answer fills in the name and the check
				// expression.
				Answer.Run(() => manager.Add(), Answer.Dialog<ConstraintsEditForm>(f => { f.ConstrName = "SmallAmount"; f.ConstrExpression = "Amount < 1000"; }));
				Assert.Contains("SmallAmount", b.Children("Tables", "Orders", "Constraints"));
				objects.Items.Cast<ListViewItem>().First(i => i.Text == "SmallAmount").Selected = true;
				Answer.Run(() => manager.Modify(), Answer.Dialog<ConstraintsEditForm>(f => f.ConstrExpression = "Amount < 500"));
				Assert.Equal("Amount < 500", Schema("Orders").Constraints["SmallAmount"].Expression);
				objects.Items.Cast<ListViewItem>().First(i => i.Text == "SmallAmount").Selected = true;
				// This change is refused: the fixture has an order with Amount 50, which breaks
				// Amount < 10, so the stored expression stays Amount < 500.
				Answer.Run(() => manager.Modify(), Answer.Dialog<ConstraintsEditForm>(f => f.ConstrExpression = "Amount < 10"));
				Assert.Equal("Amount < 500", Schema("Orders").Constraints["SmallAmount"].Expression);
				b.Select("Tables", "Orders", "Constraints", "SmallAmount");
				b.Click("toolStripDelConstraint");
				Assert.Null(Schema("Orders").Constraints["SmallAmount"]);

				b.Select("Tables", "Orders", "Foreign Keys");
				// The foreign key links Orders.CustomerId to Customers and also appears in the
				// database-wide Relationships folder.
				b.Click("toolStripMngFKButton", Answer.Dialog<RelationShipEditForm>(f => { f.RelName = "OrderOf"; f.ForeignKey = "CustomerId"; f.PrimaryTableName = "Customers"; }));
				Assert.Contains("OrderOf", b.Children("Relationships"));
				objects.Items.Cast<ListViewItem>().First(i => i.Text == "OrderOf").Selected = true;
				// Only the update rule is changed on the existing relationship; the check reads it
				// back from Orders' schema.
				Answer.Run(() => manager.Modify(), Answer.Dialog<RelationShipEditForm>(f => f.UpdateIntegrity = VistaDBReferentialIntegrity.Cascade));
				Assert.Equal(VistaDBReferentialIntegrity.Cascade, Schema("Orders").ForeignKeys["OrderOf"].UpdateIntegrity);
				b.Select("Tables", "Orders", "Foreign Keys", "OrderOf");
				b.Click("toolStripDelFK");
				Assert.Null(Schema("Orders").ForeignKeys["OrderOf"]);

				b.Select("Tables", "Orders", "Indexes");
				// The index key is built by selecting Amount in the table's column list and moving
				// it across with the right-arrow button.
				b.Click("toolStripMngIndexButton", Answer.Dialog<IndexEditForm>(f =>
				{
					f.IndexName = "ByAmount";
					Builder.Field<ListBox>(f, "listBoxTableCols").SelectedItem = "Amount";
					Builder.Field<Button>(f, "buttonRight").PerformClick();
				}));
				Assert.Contains("ByAmount", b.Children("Tables", "Orders", "Indexes"));
				objects.Items.Cast<ListViewItem>().First(i => i.Text == "ByAmount").Selected = true;
				Answer.Run(() => manager.Modify(), Answer.Dialog<IndexEditForm>(f => f.Unique = true));
				Assert.True(Schema("Orders").Indexes["ByAmount"].Unique);
				b.Select("Tables", "Orders", "Indexes", "ByAmount");
				b.Click("toolStripDelIndex");
				Assert.Null(Schema("Orders").Indexes["ByAmount"]);

				b.Select("Tables", "Orders", "Indexes");
				b.Click("toolStripMngIndexButton", Answer.Dialog<IndexEditForm>(f =>
				{
					f.IndexName = "Big";
					// A VIndex with a filter expression; the Modify below sets only Unique, and
					// the final check shows that the kind, key and filter expression survive it.
					f.VIndex = true;
					Builder.Field<ListBox>(f, "listBoxTableCols").SelectedItem = "Amount";
					Builder.Field<Button>(f, "buttonRight").PerformClick();
					f.ForExpression = "Amount > 10";
				}));
				objects.Items.Cast<ListViewItem>().First(i => i.Text == "Big").Selected = true;
				Answer.Run(() => manager.Modify(), Answer.Dialog<IndexEditForm>(f => f.Unique = true));
				IVistaDBIndexInformation big = Schema("Orders").Indexes["Big"];
				Assert.Equal(new object[] { true, true, "Amount", "Amount > 10" }, new object[] { big.Unique, big.VIndex, big.KeyExpression, big.ForExpression });
			}
		}

		[Fact]
		public void AViewIsCreatedAlteredAndDropped()
		{
			using (Builder b = new Builder(file))
			{
				b.Select("Views");
				b.Click("toolStripButtonNewView");
				CreateViewForm create = Child<CreateViewForm>(b, "Create New View");
				create.ViewName = "UkCustomers";
				create.SqlExpression = "SELECT Name FROM Customers WHERE Country = 'UK'";
				// The view is saved from the form's name and SQL properties; its name then shows
				// in the Views folder.
				Answer.Run(() => Builder.Call(create, "btSave_Click", null, EventArgs.Empty));
				Assert.Contains("UkCustomers", b.Children("Views"));

				b.Select("Views", "UkCustomers");
				b.Click("alterViewToolStripMenuItem");
				CreateViewForm alter = Child<CreateViewForm>(b, "Alter View UkCustomers");
				Assert.Equal("SELECT Name FROM Customers WHERE Country = 'UK'", alter.SqlExpression);
				alter.SqlExpression = "SELECT Name, Country FROM Customers WHERE Country = 'UK'";
				Answer.Run(() => Builder.Call(alter, "btSave_Click", null, EventArgs.Empty));
				// The view's Columns node follows the new SELECT list, in order.
				Assert.Equal(new[] { "Name", "Country" }, b.Children("Views", "UkCustomers", "Columns"));

				b.Select("Views", "UkCustomers");
				b.Click("toolStripButtonDropView");
				Assert.DoesNotContain("UkCustomers", b.Children("Views"));
			}
		}

		[Fact]
		public void AnAssemblyIsAddedItsProceduresRegisteredAndUnregisteredAndItIsDropped()
		{
			using (Builder b = new Builder(file))
			{
				// The fixture's CLRProcs assembly is dropped first, so the add below starts from
				// an empty Assemblies folder.
				b.Select("Assemblies", "CLRProcs");
				b.Click("toolStripButtonDropAss");
				Assert.Empty(b.Children("Assemblies"));

				b.Select("Assemblies");
				b.Click("toolStripButtonCreateAss");
				CreateAsmForm add = Child<CreateAsmForm>(b, "Add Assembly");
				// OK with no file name leaves the form open and adds nothing.
				Answer.Run(() => Builder.Call(add, "btOK_Click", null, EventArgs.Empty));
				Assert.False(add.IsDisposed);
				Assert.Empty(b.Children("Assemblies"));
				// The path of the built CLRProcs assembly is loaded, so the assembly takes the
				// name CLRProcs.
				Builder.Field<TextBox>(add, "txtFileName").Text = typeof(CLRProcs.EmployeeProcs).Assembly.Location;
				Answer.Run(() => Builder.Call(add, "btOK_Click", null, EventArgs.Empty));
				Assert.Equal(new[] { "CLRProcs" }, b.Children("Assemblies"));

				b.Select("Assemblies", "CLRProcs");
				b.Click("toolStripButtonCreateCLR");
				CreateCLRProcForm register = Child<CreateCLRProcForm>(b, "Register CLR Proc");
				// The method is picked by its full name, and it is registered under the short name
				// GetFirstChar.
				Builder.Field<ComboBox>(register, "cbMethod").SelectedItem = "CLRProcs.EmployeeProcs.GetFirstChar";
				Answer.Run(() => Builder.Call(register, "btOK_Click", null, EventArgs.Empty));
				Assert.Equal(new[] { "GetFirstChar" }, b.Children("Assemblies", "CLRProcs"));

				b.Select("Assemblies");
				b.Select("Assemblies", "CLRProcs");
				// In the assembly's list, a checked item is a registered method, so GetFirstChar
				// starts checked and unchecking it unregisters it.
				ListViewItem first = b.List.Items.Cast<ListViewItem>().First(i => i.Text == "GetFirstChar");
				Assert.True(first.Checked);
				Answer.Run(() => first.Checked = false);
				Assert.Empty(b.Children("Assemblies", "CLRProcs"));
				// The second column holds the full method name; checking the item registers it
				// under the class and method names joined by an underscore.
				ListViewItem employees = b.List.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "CLRProcs.EmployeeProcs.GetEmployees");
				Answer.Run(() => employees.Checked = true);
				Assert.Contains("EmployeeProcs_GetEmployees", b.Children("Assemblies", "CLRProcs"));

				b.Select("Assemblies", "CLRProcs", "EmployeeProcs_GetEmployees");
				// Dropping the procedure shows no message, so Click returns null.
				Assert.Null(b.Click("toolStripButtonDropCLR"));
				Assert.Empty(b.Children("Assemblies", "CLRProcs"));
			}
		}
	}
}
