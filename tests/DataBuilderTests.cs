/*
 * Provides ShopDatabase, the fixture the DataBuilder tests inherit, and the tests of the main
 * window itself. For each test, the fixture builds a fresh folder and a Shop.vdb3 through SQL,
 * then adds a CLR assembly and procedure through direct data access. It saves the user's
 * DataBuilder registry settings and clears them, so every test starts from defaults, and puts them
 * back on Dispose. It also makes the folder the current directory, so relative names and
 * configuration files resolve there. DataBuilderTests then checks the help output, the tree, the
 * panel for each kind of node, the access modes and the settings kept between runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataBuilder;
using Microsoft.Win32;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;
using Xunit;

namespace Tests
{
	/// <summary>A database with tables, an index, a constraint, a foreign key, a view and an assembly, for DataBuilder's tests.</summary>
	public abstract class ShopDatabase : IDisposable
	{
		/// <summary>
		/// A unique folder per test instance, so tests never share files.
		/// </summary>
		protected readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "builder" + Guid.NewGuid().ToString("N"))).FullName;
		readonly string saved = Directory.GetCurrentDirectory();
		protected readonly string file;
		/// <summary>
		/// The DataBuilder settings key under HKEY_CURRENT_USER, which the main window reads and
		/// writes.
		/// </summary>
		const string Settings = @"Software\DataBuilder";
		/// <summary>The user's own settings, given back when the test is over; null when there were none.</summary>
		readonly Dictionary<string, Tuple<object, RegistryValueKind>> found;

		protected ShopDatabase()
		{
			// Each value is kept with its registry kind, so it can be written back as the same
			// type.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Settings))
				found = key == null ? null : key.GetValueNames().ToDictionary(n => n, n => Tuple.Create(key.GetValue(n), key.GetValueKind(n)));
			// The false argument means no error when the key is missing; tests start with no
			// settings at all.
			Registry.CurrentUser.DeleteSubKeyTree(Settings, false);
			file = Path.Combine(folder, "Shop.vdb3");
			// Three customers, one of them without a country, so it gets the 'USA' default, and
			// two orders for 5 and 50. The doubled quote in O''Neil is an SQL escape. The foreign
			// key cascades on delete, and the view keeps only the order for 50.
			using (VistaDBConnection c = new VistaDBConnection())
				new VistaDBCommand("CREATE DATABASE '" + file + "';" +
					"CREATE TABLE Customers (Id Int NOT NULL IDENTITY(1, 1) PRIMARY KEY, Name NVarChar(30) NOT NULL, Country NVarChar(20) DEFAULT 'USA', Photo Image);" +
					"CREATE TABLE Orders (OrderId Int NOT NULL IDENTITY(1, 1) PRIMARY KEY, CustomerId Int, Amount Int);" +
					"INSERT INTO Customers (Name, Country) VALUES ('Davolio', 'USA');" +
					"INSERT INTO Customers (Name, Country) VALUES ('Buchanan', 'UK');" +
					"INSERT INTO Customers (Name) VALUES ('O''Neil');" +
					"INSERT INTO Orders (CustomerId, Amount) VALUES (1, 5);" +
					"INSERT INTO Orders (CustomerId, Amount) VALUES (2, 50);" +
					"CREATE INDEX Name ON Customers (Name);" +
					"ALTER TABLE Orders ADD CONSTRAINT AmountPositive CHECK (Amount > 0);" +
					"ALTER TABLE Orders ADD CONSTRAINT OrdersCustomer FOREIGN KEY (CustomerId) REFERENCES Customers ON DELETE CASCADE;" +
					"CREATE VIEW BigOrders AS SELECT OrderId, Amount FROM Orders WHERE Amount > 10", c).ExecuteNonQuery();
			// The assembly and procedure are added through direct data access opened read-write;
			// the connection closes before any Builder opens the file.
			using (IVistaDBDatabase db = VistaDBEngine.Connections.OpenDDA().OpenDatabase(file, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null))
			{
				db.AddAssembly("CLRProcs", typeof(CLRProcs.EmployeeProcs).Assembly.Location, "Sample procedures");
				db.RegisterCLRProc("GetFirstChar", "CLRProcs.EmployeeProcs.GetFirstChar", "CLRProcs", "First letter");
			}
			Directory.SetCurrentDirectory(folder);
		}

		public void Dispose()
		{
			// The test's settings are removed first, so values written by the program do not mix
			// with the restored ones.
			Registry.CurrentUser.DeleteSubKeyTree(Settings, false);
			if (found != null)
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Settings))
					foreach (KeyValuePair<string, Tuple<object, RegistryValueKind>> value in found)
						key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
			Directory.SetCurrentDirectory(saved);
			// Objects still awaiting finalization may hold the database files, so they are
			// collected before the folder is deleted.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Directory.Delete(folder, true);
		}
	}

	/// <summary>DataBuilder's main window: its start, tree, panels, access modes and settings.</summary>
	[Collection("Windows")]
	public class DataBuilderTests : ShopDatabase
	{
		[Fact]
		public void HelpPrintsItsLinesAndOpensNoWindow()
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			// Runs the program's entry point with /help while the console output is captured; the
			// old writer is put back even if the call throws.
			try { typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/help" } }); }
			finally { Console.SetOut(console); }
			// Carriage returns are removed, so the check does not depend on the line-ending style.
			Assert.Equal("Hi Amigo\nTest Message\n\n", output.ToString().Replace("\r", ""));
			Assert.Empty(Application.OpenForms.Cast<Form>().Where(f => f is MainForm));
		}

		[Fact]
		public void StartedEmptyTheWindowHasNoTreeAndNoEditingCommands()
		{
			using (Builder b = new Builder())
			{
				// With no database there is no tree, and commands that need one are disabled.
				Assert.Empty(b.Tree.Nodes);
				Assert.False(b.Field<ToolStripItem>("closeDBtoolStripMenuItem").Enabled);
				Assert.False(b.Field<ToolStripItem>("toolStripCreateTable").Enabled);
			}
		}

		[Fact]
		public void StartedWithADatabaseTheTreeShowsAllItsObjects()
		{
			using (Builder b = new Builder(file))
			{
				Assert.Equal("Shop.vdb3", b.Tree.Nodes[0].Text);
				// The root's folders come in this order, with Relationships listing foreign keys
				// across all tables.
				Assert.Equal(new[] { "Tables", "Relationships", "Views", "SQL Query", "Assemblies" }, b.Children());
				Assert.Equal(new[] { "Customers", "Orders" }, b.Children("Tables"));
				Assert.Equal(new[] { "Data", "Columns", "Indexes", "Constraints", "Foreign Keys" }, b.Children("Tables", "Orders"));
				Assert.Equal(new[] { "Id", "Name", "Country", "Photo" }, b.Children("Tables", "Customers", "Columns"));
				Assert.Contains("Name", b.Children("Tables", "Customers", "Indexes"));
				Assert.Equal(new[] { "AmountPositive" }, b.Children("Tables", "Orders", "Constraints"));
				Assert.Equal(new[] { "OrdersCustomer" }, b.Children("Tables", "Orders", "Foreign Keys"));
				Assert.Equal(new[] { "OrdersCustomer" }, b.Children("Relationships"));
				Assert.Equal(new[] { "BigOrders" }, b.Children("Views"));
				Assert.Equal(new[] { "OrderId", "Amount" }, b.Children("Views", "BigOrders", "Columns"));
				Assert.Equal(new[] { "GetFirstChar" }, b.Children("Assemblies", "CLRProcs"));
			}
		}

		[Fact]
		public void EachKindOfNodeShowsItsPanelWithTheFilesValues()
		{
			using (Builder b = new Builder(file))
			{
				b.Select();
				Assert.True(b.Field<DBPropertyForm>("databasePropertyForm").Visible);
				b.Select("Tables", "Customers");
				Assert.Equal("3", b.Value("Row Count"));
				b.Select("Tables", "Customers", "Columns", "Id");
				// The seed is 1 from IDENTITY(1, 1), and the default keeps its SQL quotes.
				Assert.Equal("1", b.Value("Identity Seed Value"));
				b.Select("Tables", "Customers", "Columns", "Country");
				Assert.Equal("'USA'", b.Value("Default Value Expression"));
				b.Select("Tables", "Orders", "Constraints", "AmountPositive");
				Assert.Equal("Amount > 0", b.Value("Expression"));
				b.Select("Relationships", "OrdersCustomer");
				Assert.Equal("Customers", b.Value("Primary Table"));
				// Cascade comes from the ON DELETE CASCADE in the fixture's foreign key.
				Assert.Equal("Cascade", b.Value("Delete Integrity"));
				b.Select("Tables", "Customers", "Indexes", "Name");
				Assert.Equal("Name", b.Value("Key Expression"));
				b.Select("Views", "BigOrders");
				Assert.Equal("Yes", b.Value("Syntax valid?"));
				b.Select("Views", "BigOrders", "Columns", "Amount");
				Assert.Equal("Amount", b.Value("Base Column Name"));
				b.Select("Assemblies", "CLRProcs", "GetFirstChar");
				Assert.Equal("CLRProcs.EmployeeProcs.GetFirstChar", b.Value("Full CLR Hosted Name"));
				b.Select("Tables", "Orders", "Indexes");
				Assert.True(b.Field<TableObjectsManagerForm>("tableObjectsManagerForm").Visible);
				b.Select("Tables", "Orders", "Data");
				Assert.True(b.Field<DataForm>("dataForm").Visible);
				b.Select("SQL Query");
				Assert.True(b.Field<SQLForm>("sqlForm").Visible);
			}
		}

		[Fact]
		public void AReadOnlyAccessModeReopensTheFileAndDisablesEditing()
		{
			using (Builder b = new Builder(file))
			{
				ToolStripDropDownButton modes = b.Field<ToolStripDropDownButton>("toolStripDropDownButtonAccessMode");
				Assert.True(b.Field<ToolStripItem>("toolStripCreateTable").Enabled);
				// The fourth entry of the access-mode menu is the read-only, non-exclusive mode
				// the check expects; choosing it reopens the file.
				Answer.Run(() => modes.DropDownItems[3].PerformClick());
				Assert.Equal(VistaDBDatabaseOpenMode.NonexclusiveReadOnly, b.Field<IVistaDBDatabase>("database").Mode);
				// The drop-down button takes the chosen entry's text as its caption.
				Assert.Equal(modes.DropDownItems[3].Text, modes.Text);
				Assert.False(b.Field<ToolStripItem>("toolStripCreateTable").Enabled);
				Assert.False(b.Field<ToolStripItem>("packDatabaseToolStripMenuItem").Enabled);
				// The tree stays loaded, so the file is still browsable while editing is disabled.
				Assert.NotNull(b.Node("Tables", "Customers"));
			}
		}

		[Fact]
		public void ClosingKeepsTheWindowsPlaceTheOptionsAndTheRecentFiles()
		{
			// Only the file name is given; it resolves against the test folder, and the
			// recent-files list keeps the full path.
			using (Builder b = new Builder(Path.GetFileName(file)))
			{
				b.Main.Location = new System.Drawing.Point(40, 30);
				b.Main.Size = new System.Drawing.Size(700, 500);
				// Lets the move and resize be processed before the options dialog and the close.
				Application.DoEvents();
				b.Click("optionsToolStripMenuItem", Answer.Dialog<OptionsForm>(f => { f.NullCellsText = "(none)"; f.CacheSize = 64; f.AutoSaveConfig = true; }));
			}
			// A new window with no file reads back everything written when the last one closed.
			using (Builder b = new Builder())
			{
				Assert.Equal(new System.Drawing.Point(40, 30), b.Main.Location);
				Assert.Equal(new System.Drawing.Size(700, 500), b.Main.Size);
				Assert.Equal("(none)", b.Field<string>("nullText"));
				Assert.Equal(64, b.Field<int>("cacheSize"));
				Assert.True(b.Field<bool>("autoSaveConfigFile"));
				Assert.Equal(file, b.Field<ToolStripSplitButton>("toolStripSplitButtonOpen").DropDownItems[0].Text);
			}
		}
	}
}
