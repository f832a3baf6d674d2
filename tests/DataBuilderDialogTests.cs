/*
 * Drives DataBuilder's database-level dialogs from its main window and checks the results in the
 * tree, the panels and the file itself. Each test starts a Builder, either empty or on the
 * fixture's Shop.vdb3, and clicks a menu item by its field name. Lambdas passed with the click set
 * the fields of the dialog it opens. The string Click returns is compared with the message the
 * program should show. Changes to the file are checked by reopening it through Open once the
 * Builder is disposed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataBuilder;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using Xunit;

namespace Tests
{
	/// <summary>DataBuilder's database dialogs, options and configuration, run from the main window.</summary>
	[Collection("Windows")]
	public class DataBuilderDialogTests : ShopDatabase
	{
		/// <summary>
		/// Opens the file read-only and without exclusive access, so a check can read it next to a
		/// running Builder; the caller disposes the result.
		/// </summary>
		IVistaDBDatabase Open(string path, string password)
		{
			return VistaDBEngine.Connections.OpenDDA().OpenDatabase(path, VistaDBDatabaseOpenMode.NonexclusiveReadOnly, password);
		}

		[Fact]
		public void NewDatabaseMakesTheFileWithTheChosenPropertiesAndOpensIt()
		{
			string created = Path.Combine(folder, "New.vdb3");
			using (Builder b = new Builder())
			{
				// One click both creates the file with these settings and opens it, which is why
				// the tree's root node already shows the new file's name.
				b.Click("newToolStripMenuItem", Answer.Dialog<CreateDBForm>(f =>
				{
					f.FileName = created; f.PageSize = 4; f.LCID = 1033; f.CaseSensitive = true; f.Description = "Fresh"; f.Password = "secret";
				}));
				Assert.Equal("New.vdb3", b.Tree.Nodes[0].Text);
			}
			// The password set in the dialog is needed here; the page size, locale number and case
			// setting read back are the ones typed in.
			using (IVistaDBDatabase db = Open(created, "secret"))
			{
				Assert.Equal(4, db.PageSize);
				Assert.Equal(1033, db.Culture.LCID);
				Assert.True(db.CaseSensitive);
				Assert.Equal("Fresh", db.Description);
			}
		}

		[Fact]
		public void APasswordIsAskedForAndAWrongOneIsRefused()
		{
			// Opening without a password succeeds before encryption, so the refusal checked
			// further down comes from the password set through EncryptionForm.
			Open(file, null).Dispose();
			using (Builder b = new Builder(file))
			{
				b.Click("encryptionSettingsToolStripMenuItem", Answer.Dialog<EncryptionForm>(f =>
				{
					Builder.Field<TextBox>(f, "txtNewPwd").Text = "pwd"; Builder.Field<TextBox>(f, "txtConfirmPwd").Text = "pwd";
				}));
			}
			// Assert.Throws returns the exception, and Contains checks that it carries the
			// password error code and not some other failure.
			Assert.True(Assert.Throws<VistaDBException>(() => Open(file, null)).Contains(Errors.dda_DatabasePassword));
			using (Builder b = new Builder())
			{
				Answer.Files.Enqueue(file);
				// Two answers are queued for two prompts: the wrong password is refused with the
				// returned message, and the second prompt takes the right one, so both tables
				// load.
				string message = b.Click("openVistaDB3DatabaseToolStripMenuItem",
					Answer.Dialog<PasswordInputForm>(f => Builder.Field<TextBox>(f, "txtPassword").Text = "wrong"),
					Answer.Dialog<PasswordInputForm>(f => Builder.Field<TextBox>(f, "txtPassword").Text = "pwd"));
				Assert.Equal("Wrong password entered", message);
				Assert.Equal(new[] { "Customers", "Orders" }, b.Children("Tables"));
			}
		}

		[Fact]
		public void PackDatabaseShowsItsProgressAndKeepsTheRows()
		{
			using (Builder b = new Builder(file))
			{
				int shown = 0;
				// The progress bar sits on the database property panel; VisibleChanged is counted
				// because the bar is shown for the pack and can be hidden again before the click
				// returns.
				ProgressBar bar = Builder.Field<ProgressBar>(b.Field<DBPropertyForm>("databasePropertyForm"), "progressBarPack");
				bar.VisibleChanged += (s, e) => shown++;
				Assert.Equal("Database packed", b.Click("packDatabaseToolStripMenuItem"));
				Assert.True(shown > 0);
				Assert.Equal(100, bar.Value);
				b.Select("Tables", "Customers");
				// Packing keeps data: the fixture inserts three customers, and all three are still
				// there.
				Assert.Equal("3", b.Value("Row Count"));
			}
		}

		[Fact]
		public void DatabasePropertiesChangeTheDescriptionPageSizeAndLocale()
		{
			using (Builder b = new Builder(file))
				b.Click("databasePropertiesToolStripMenuItem", Answer.Dialog<CreateDBForm>(f => { f.Description = "Changed"; f.PageSize = 8; f.LCID = 1031; }));
			using (IVistaDBDatabase db = Open(file, null))
			{
				Assert.Equal("Changed", db.Description);
				Assert.Equal(8, db.PageSize);
				Assert.Equal(1031, db.Culture.LCID);
			}
		}

		[Fact]
		public void XmlExportWritesTheChosenTablesAndImportReadsThemBack()
		{
			string xml = Path.Combine(folder, "orders.xml");
			using (Builder b = new Builder(file))
			{
				// Builds the answer for both directions. Customers is unchecked, so only Orders
				// goes through the file. The OK click goes through BeginInvoke, so it is queued on
				// the dialog's message loop and does not run inside the answer itself.
				Func<Form, bool> pick(bool export) => f =>
				{
					CheckedListBox tables = Builder.Field<CheckedListBox>(f, "checkedListTables");
					tables.SetItemChecked(tables.Items.IndexOf("Customers"), false);
					Builder.Field<TextBox>(f, "txtFileName").Text = xml;
					Builder.Field<RadioButton>(f, export ? "rbExport" : "rbImport").Checked = true;
					Button ok = Builder.Field<Button>(f, "btOK");
					ok.BeginInvoke((Action)ok.PerformClick);
					return true;
				};
				Assert.Equal("Export completed", b.Click("xMLImportAndExportToolStripMenuItem", pick(true)));
				// Orders has Amount 50 from the fixture, and Davolio is a customer name, so its
				// absence shows the unchecked table was left out.
				Assert.Contains("<Amount>50</Amount>", File.ReadAllText(xml));
				Assert.DoesNotContain("Davolio", File.ReadAllText(xml));
				// Orders is emptied first, so the two rows counted afterwards can only come from
				// the import.
				b.Call("RunDDLSQL", "DELETE FROM Orders");
				Assert.Equal("Import completed", b.Click("xMLImportAndExportToolStripMenuItem", pick(false)));
				b.Select("Tables", "Orders");
				Assert.Equal("2", b.Value("Row Count"));
			}
		}

		[Fact]
		public void SavedConfigurationIsBesideItsDatabaseAndOpenedReachesTheWindows()
		{
			string copy = Path.Combine(folder, "Copy.vdb3");
			// A second database file is used later to check what happens to the configuration when
			// another file is opened.
			File.Copy(file, copy);
			using (Builder b = new Builder(file))
			{
				string other = Path.Combine(folder, "other.vdc3");
				b.Select("Tables", "Orders", "Data");
				DataForm data = b.Field<DataForm>("dataForm");
				Builder.Field<CheckBox>(data, "chFilter").Checked = true;
				Builder.Field<TextBox>(data, "txtFilter").Text = "Amount > 10";
				// Sets a filter on the Orders data panel; it is saved with the configuration and
				// should come back on reopening.
				Builder.Call(data, "btApply_Click", null, EventArgs.Empty);
				b.Select("SQL Query");
				TextBox query = Builder.Field<TextBox>(b.Field<SQLForm>("sqlForm"), "txtQuery");
				query.Text = "SELECT * FROM Orders";
				// Save Configuration writes beside the database, under its name with the .vdc3
				// extension.
				b.Click("saveConfigurationToolStripMenuItem");
				Assert.True(File.Exists(Path.Combine(folder, "Shop.vdc3")));
				// Answer.Files supplies the name the Save As file dialog asks for.
				Answer.Files.Enqueue(other);
				b.Click("saveConfigurationAsToolStripMenuItem");
				Assert.True(File.Exists(other));

				// Clears the filter and the query, so reopening the saved configuration has
				// something to restore.
				b.Select("Tables", "Orders", "Data");
				Builder.Field<CheckBox>(data, "chFilter").Checked = false;
				Builder.Call(data, "btApply_Click", null, EventArgs.Empty);
				b.Select("SQL Query");
				query.Text = "SELECT 1";
				Answer.Files.Enqueue(other);
				b.Click("openDatabaseConfigurationToolStripMenuItem");
				Assert.Equal("SELECT * FROM Orders", query.Text);
				b.Select("Tables", "Orders", "Data");
				// Only one row comes back: with the filter Amount > 10, the order for 5 drops out
				// and the order for 50 stays.
				Assert.Equal(new object[] { 50 }, Builder.Field<DataTable>(data, "data").Rows.Cast<DataRow>().Select(r => r["Amount"]).ToArray());

				b.Select("SQL Query");
				query.Text = "SELECT 2";
				// Opening another database writes the current configuration to Shop.vdc3 first, so
				// SELECT 2 ends up there. No file is created for the copy at that point, and the
				// query and filter start empty.
				Answer.Files.Enqueue(copy);
				b.Click("openVistaDB3DatabaseToolStripMenuItem");
				Assert.Contains("SELECT 2", File.ReadAllText(Path.Combine(folder, "Shop.vdc3")));
				Assert.False(File.Exists(Path.ChangeExtension(copy, ".vdc3")));
				b.Select("SQL Query");
				Assert.Equal("", query.Text);
				b.Select("Tables", "Orders", "Data");
				// With no filter restored, both fixture orders are shown.
				Assert.Equal(2, Builder.Field<DataTable>(data, "data").Rows.Count);
				b.Click("closeDBtoolStripMenuItem");
				// Closing writes Copy.vdc3, but the query and filter from the previous database
				// are not in it.
				Assert.DoesNotMatch("SELECT|Amount", File.ReadAllText(Path.ChangeExtension(copy, ".vdc3")));
			}
		}

		[Fact]
		public void AboutShowsTheProgramAndEngineVersions()
		{
			using (Builder b = new Builder())
			{
				string text = null;
				b.Click("aboutToolStripMenuItem", Answer.Dialog<AboutForm>(f => text = Builder.Field<Label>(f, "lbVersion").Text + " " + Builder.Field<Label>(f, "lbEngine").Text));
				// The engine part is built from the loaded VistaDB assembly's version, so the
				// expected text follows whatever engine is referenced.
				Assert.Equal("Version 3.20.1.14 Engine VistaDB.NET20 " + typeof(VistaDBEngine).Assembly.GetName().Version, text);
			}
		}
	}
}
