/*
 * Manages the lifecycle of the one VistaDB database the main window works on: creating, opening,
 * packing, re-encrypting, reopening in another access mode, and closing it. Every path that opens
 * or packs a file goes through the single DDA connection field. Close paths go through
 * ClearDatabase, which resets the tree, the right panel, the child windows and the configuration.
 * The right-hand panel shows one embedded form at a time, and currentInfo records which one. Each
 * Show method hides the previous form through ClearRightPanel before showing its own, then updates
 * currentInfo. The SQL window and the DDA database are not kept open together: the database is
 * closed when the SQL window is shown and reopened when it is left.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VistaDB.DDA;
using System.Collections;
using VistaDB.Engine.SQL;
using VistaDB;
using VistaDB.Diagnostic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Resources;
namespace DataBuilder
{
	#region MainPanel
	public partial class MainForm : Form
	{
		#region Connection
		/// <summary>
		/// The one DDA connection is created with the form and used for every open, create and pack
		/// call; it is never replaced.
		/// </summary>
		IVistaDBDDA connection = engine.OpenDDA();
		#endregion

		#region FormHashTable

		/// <summary>
		/// Child windows keyed by their caption text; CloseChildForm removes an entry under that
		/// same text.
		/// </summary>
		Hashtable childForms = new Hashtable();

		#endregion

		#region MenuItemHashTable
		Hashtable cmItemsMap = new Hashtable();
		#endregion

		/// <summary>
		/// Position of the chosen item in the access-mode drop-down, or -1 until one is clicked;
		/// accessModeButton_Click restores the previous value if reopening fails.
		/// </summary>
		int selAccessItem = -1;

		#region Base wnd methods

		#region Constructors
		/// <summary>
		/// Builds all four right-panel forms once and docks each of them into the same panel, so
		/// later code only hides and shows them. It then restores the saved settings and records
		/// the starting window bounds.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			// The labels are taken by position, one for each open-mode value.
			// UpdateAccessModeComboBox indexes the same array by the numeric mode, so the array's
			// order must follow the enum's numbering.
			ArrayList list = new ArrayList();
			Type t = typeof(VistaDBDatabaseOpenMode);
			Array a = Enum.GetValues(t);
			for (int i = 0; i < a.Length; i++)
			{
				list.Add(AccessModeStrings[i]);
			}
			foreach (string s in list)
				toolStripDropDownButtonAccessMode.DropDownItems.Add(s, null, accessModeButton_Click);
			// Until the user picks a mode, the button shows the first label.
			toolStripDropDownButtonAccessMode.Text = toolStripDropDownButtonAccessMode.DropDownItems[0].Text;
			lastPaths = new ArrayList();
			dbConfig = new DataBaseConfiguration();
			eventHandler = new VistaDBEventHandler(this.OnChangeDBStructure);
			listViewReady = false;
			databasePropertyForm = new DBPropertyForm(this);
			databasePropertyForm.TopLevel = false;
			databasePropertyForm.Parent = mainSplitContainer.Panel2;
			databasePropertyForm.Dock = DockStyle.Fill;
			sqlForm = new SQLForm(dbConfig, this);
			sqlForm.TopLevel = false;
			sqlForm.Parent = mainSplitContainer.Panel2;
			sqlForm.Dock = DockStyle.Fill;
			dataForm = new DataForm(this);
			dataForm.TopLevel = false;
			dataForm.Parent = mainSplitContainer.Panel2;
			dataForm.Dock = DockStyle.Fill;
			tableObjectsManagerForm = new TableObjectsManagerForm(imageListDBIcons, this);
			tableObjectsManagerForm.TopLevel = false;
			tableObjectsManagerForm.Parent = mainSplitContainer.Panel2;
			tableObjectsManagerForm.Dock = DockStyle.Fill;
			LoadSettingsFromRegister();
			pointBeforeResize = this.Location;
			sizeBeforeResize = this.Size;
			culture = CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Opening by file name runs the default constructor first, so every panel form already
		/// exists before a query or database is loaded.
		/// </summary>
		public MainForm(string fileName)
			: this()
		{
			// A file with the script extension, in any case, is loaded into the SQL window instead
			// of being opened as a database.
			if (Path.GetExtension(fileName).ToLower().CompareTo(sqlScriptFileExtention) == 0)
			{
				sqlForm.LoadQueryFromFile(fileName);
				ShowSQLWnd();
			}
			else
			{
				// The path is made absolute here because OpenDatabase(false) reads this.fileName
				// directly and UpdateLastPathsArray stores that text in the recent list.
				this.fileName = Path.GetFullPath(fileName);
				Show();
				OpenDatabase(false);
			}
		}

		#endregion

		#region Additional properties

		/// <summary>
		/// True for every open mode except the two ReadWrite modes; it is passed on to the data,
		/// table and object forms to lock editing.
		/// </summary>
		internal bool ReadOnly
		{
			get
			{
				bool result = true;
				if (this.AccessMode == VistaDBDatabaseOpenMode.ExclusiveReadWrite ||
					this.AccessMode == VistaDBDatabaseOpenMode.NonexclusiveReadWrite)
				{
					result = false;
				}
				return result;
			}
		}

		#endregion

		#region IconsList
		internal ImageList IconsList
		{
			get
				{
					return this.imageListDBIcons;
				}
		}
		#endregion

		#region ClearDatabase

		/// <summary>
		/// Clears all information about database.
		/// </summary>
		private void ClearDatabase()
		{
			try
			{
				mainTreeView.Nodes.Clear();
				ClearRightPanel();
				// When no database is open, only the tree and the panel are cleared. The finally
				// block still runs, so database stays null and the UI is still switched to the
				// no-database state.
				if (database == null)
					return;
				this.Text = "VistaDB DataBuilder 3.0";
				CloseAllWindows();
				// The data grid binding is dropped before the database is disposed, so the grid
				// does not keep reading from a closed source.
				dataForm.ClearDataBinding();
				database.Dispose();
				sqlForm.CleatQueryWnd();
				sqlForm.CleatResults();
				password = null;
				// With auto-save on, the short-circuit skips the prompt and the configuration is
				// always saved before it is reset below.
				if (autoSaveConfigFile || MessageBox.Show("Save Database Configuration?", "DataBuilder",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					SaveDBConfiguration(false);
				// The configuration belongs to the closed database; the next one starts without it.
				dbConfig.SqlQuery = null;
				dbConfig.Tables = new List<DataBaseConfiguration.TableEntry>();
			}
			finally
			{
				database = null;
				OnDatabaseManipulation(false, false);
			}
		}

		/// <summary>
		/// Keeps the current password and configuration across the reset so the file can be reopened
		/// in another mode without prompting again.
		/// </summary>
		private void ClearDatabase(bool savePassword)
		{
			// Copies are taken before the reset because ClearDatabase() nulls the password and
			// replaces the configuration's query and table list.
			string pwd = password;
			string query = dbConfig.SqlQuery;
			List<DataBaseConfiguration.TableEntry> tables = dbConfig.Tables;
			this.ClearDatabase();
			if (savePassword)
			{
				password = pwd;
				dbConfig.SqlQuery = query;
				dbConfig.Tables = tables;
			}
		}

		#endregion

		#region PackDatabase

		/// <summary>
		/// Closes the open database, packs the file through the connection, and reopens
		/// this.fileName with newPwd. Callers pass the current file name, page size, culture and
		/// case setting, so only the values they change differ after the pack. Any failure is shown
		/// and the database is fully closed. The packing status on the properties form is hidden in
		/// every case.
		/// </summary>
		public void PackDatabase(string fileName, string pwd, string newPwd, int pageSize, int LCID, bool caseSensitive,
			string description, bool showMessage)
		{
			try
			{
				if (database == null)
					return;
				if (showMessage && MessageBox.Show("This will pack the database.Continue?", "Pack database",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						return;
				// Selecting the root node first puts the properties form on screen, so the packing
				// progress drawn through OnPack is visible.
				mainTreeView.SelectedNode = mainTreeView.Nodes[0];
				databasePropertyForm.ShowPackingStatus();
				database.Close();
				connection.PackDatabase(fileName, pwd,
					 newPwd, pageSize, LCID, caseSensitive, false, new GaugeHook(databasePropertyForm.OnPack));
				if (showMessage)
					MessageBox.Show("Database packed", "Data Builder", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// The reopen uses the new password, and the field is updated only after the reopen
				// succeeds.
				database = connection.OpenDatabase(this.fileName, this.AccessMode, newPwd);
				password = newPwd;
				databasePropertyForm.UpdateInfo();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Pack Database error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ClearDatabase();
				return;
			}
			finally
			{
				databasePropertyForm.HidePackingStatus();
			}
		}

		/// <summary>
		/// Repacks the database with every property unchanged except the password, which comes from
		/// the encryption dialog.
		/// </summary>
		public void ChangeDatabasePassword()
		{
			try
			{
				if (database == null)
					return;
				mainTreeView.SelectedNode = mainTreeView.Nodes[0];
				using (EncryptionForm frm = new EncryptionForm(password))
				{
					if (frm.ShowDialog() == DialogResult.Cancel)
						return;
					if (MessageBox.Show("This will pack and encrypt database. Continue?", "DataBuilder",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No || database == null)
						return;
					this.PackDatabase(fileName, password, frm.NewPwd, database.PageSize, database.Culture.LCID,
						database.CaseSensitive, database.Description, false);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Database packing error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ClearDatabase();
			}
		}

		/// <summary>
		/// Used only while opening a file whose specification needs a pack. It packs with the
		/// current password and a stand-alone progress window. It returns true on success; on a
		/// VistaDB error it shows the message, and any other exception just gives false.
		/// </summary>
		private bool PackDatabase(string fileName, string password)
		{
			try
			{
				using (PackingProcessForm frm = new PackingProcessForm())
				{
					frm.Show(this);
					connection.PackDatabase(fileName, password, false, new GaugeHook(frm.SetStatusValue));
					frm.Close();
					return true;
				}
			}
			catch (VistaDBException ex)
			{
				MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (System.Exception ex)
			{
			}
			return false;
		}

		/// <summary>
		/// Packs the open file keeping the same password and properties, asking the user first.
		/// </summary>
		public void PackDatabase()
		{
			CloseAllWindows();
			if (this.mainTreeView.Nodes.Count > 0)
			{
				this.mainTreeView.SelectedNode = this.mainTreeView.Nodes[0];
			}
			this.PackDatabase(this.fileName, this.password, this.password,
			database.PageSize, database.Culture.LCID, database.CaseSensitive, database.Description, true);
		}

		/// <summary>
		/// Pre-fills the properties dialog with the open database's values. It then applies the
		/// edited page size, culture and case setting by a pack under the same password.
		/// </summary>
		public void ChangeDBProperties()
		{
			try
			{
				if (connection == null || database == null)
					return;
				mainTreeView.SelectedNode = mainTreeView.Nodes[0];
				using (CreateDBForm frm = new CreateDBForm())
				{
					frm.SetEditMode();
					frm.FileName = fileName;
					frm.PageSize = database.PageSize;
					frm.Description = database.Description;
					frm.CaseSensitive = database.CaseSensitive;
					frm.Password = password;
					frm.LCID = database.Culture.LCID;
					if (frm.ShowDialog() == DialogResult.Cancel)
						return;
					// The description is set on the open database before the pack, not passed
					// through it.
					database.Description = frm.Description;
					this.PackDatabase(fileName, password, password, frm.PageSize, frm.LCID, frm.CaseSensitive,
						frm.Description, false);
					// A failed pack has reported itself and closed the database.
					if (database != null)
						MessageBox.Show("Database properties was successfully changed", "DataBuilder",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ClearDatabase();
			}
		}

		#endregion

		#region OpenDatabase

		/// <summary>
		/// Stores what a later OpenDatabase(false) uses: the absolute path, the password and the
		/// access mode.
		/// </summary>
		public void SetDDAConnectionParamethres(string dbName, string pwd, VistaDBDatabaseOpenMode mode)
		{
			fileName = System.IO.Path.GetFullPath(dbName);
			password = pwd;
			this.AccessMode = mode;
		}

		/// <summary>
		/// With showDialog false, the file already in this.fileName is opened. The loop retries the
		/// open until it succeeds or the user gives up. A password error asks for a password and
		/// retries; a specification error packs and retries; any other error ends the attempt. It
		/// returns true only when the database is open and the tree is filled.
		/// </summary>
		public bool OpenDatabase(bool showDialog)
		{
			using (OpenFileDialog fd = new OpenFileDialog())
			{
				fd.FileName = string.Empty;
				fd.Filter = "VistaDB database files |*.vdb3|All files|*.*";
				fd.InitialDirectory = Directory.GetCurrentDirectory();
				if (showDialog && fd.ShowDialog() != DialogResult.OK)
					return false;
				// The open database is closed, and its configuration saved, under its own name
				// before the chosen file's name replaces it.
				ClearDatabase();
				if (showDialog)
					fileName = fd.FileName;
				bool first = true;
				while (true)
				{
					try
					{
						// The first attempt uses whatever password is already stored, which may be
						// null.
						database = connection.OpenDatabase(fileName, AccessMode, password);
						this.UpdateAccessModeComboBox();
						this.Text = Path.GetFileName(fileName) + " - VistaDB DataBuilder 3.0";
						this.database.SetEventHandler(eventHandler);
						OnDatabaseManipulation(true, ReadOnly);
						// The saved configuration is loaded before the tree is filled, so its
						// table settings exist when nodes are selected.
						if (autoOpenConfigFile)
							LoadDBConfiguration(false);
						FillTreeView();
						UpdateLastPathsArray(fileName, true);
						try
						{
							// The working directory follows the opened file, so relative paths
							// resolve against the database folder.
							Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
						}
						catch (ArgumentException)
						{
							Directory.SetCurrentDirectory(System.Environment.CurrentDirectory);
						}
						return true;
					}
					catch (VistaDBException ex)
					{
						if (ex.Contains(Errors.dda_DatabasePassword))
						{
							// The error is shown only from the second attempt on, because the
							// first failure just means a password is needed.
							if (!first)
								MessageBox.Show("Wrong password entered", "Logon error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							using (PasswordInputForm frm = new PasswordInputForm())
							{
								if (frm.ShowDialog() != DialogResult.OK)
									return false;
								// An empty entry is stored as null, which the next open attempt
								// uses as "no password".
								password = (frm.Password.Equals(string.Empty) ? null : frm.Password);
								first = false;
							}
							continue;
						}
						else if (ex.Contains(Errors.dda_UpdateSpecification))
						{
							if (MessageBox.Show("Database specification was changed. You should pack database. Continue?",
								System.Windows.Forms.Application.ProductName,
							   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
								return false;
							// After a successful pack the loop opens the same file again; a failed
							// pack ends the open with false.
							if (this.PackDatabase(fileName, password))
								continue;
							else
								return false;
						}
						else
						{
							MessageBox.Show(ex.Message, "Database open error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							// The file is removed from the recent list only on a VistaDB error;
							// other exceptions below leave the list unchanged.
							UpdateLastPathsArray(fileName, false);
							return false;
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, "Database open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}
		}

		#endregion

		#region CreateDatabase

		/// <summary>
		/// Creates new database connection.
		/// </summary>
		private void CreateDatabase()
		{
			try
			{
				// The dialog is shown before anything is cleared, so cancelling leaves the open
				// database untouched.
				using (CreateDBForm f = new CreateDBForm())
				{
					if (f.ShowDialog() != DialogResult.OK)
						return;
					ClearDatabase();
					// An existing file with the chosen name is deleted before creation.
					if (File.Exists(f.FileName))
						File.Delete(f.FileName);
					string fullPath = Path.GetFullPath(f.FileName);
					string password = f.Password;
					// The new file is created exclusive only when the current mode is
					// ExclusiveReadWrite.
					bool exclusive = AccessMode == VistaDBDatabaseOpenMode.ExclusiveReadWrite;
					database = connection.CreateDatabase(fullPath, exclusive, password,
						f.PageSize, f.LCID, f.CaseSensitive);
					database.Description = f.Description;
					// The name reported by the database is stored, rather than the dialog text, so
					// the title, the recent list and later reopens all use it.
					this.fileName = database.Name;
					this.password = password;
					OnDatabaseManipulation(true, ReadOnly);
					FillTreeView();
					Directory.SetCurrentDirectory(Path.GetDirectoryName(fileName));
					UpdateLastPathsArray(fileName, true);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Database creation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region DeleteRecords

		/// <summary>
		/// Deletes every row of the table in currentTableSchema. The question is asked before the
		/// null check, so it appears even with no database open.
		/// </summary>
		public void DeleteAllRecords()
		{
			if (MessageBox.Show("Do you want to delete all record",
				System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			IVistaDBTable t = null;
			try
			{
				if (database == null)
					return;
				t = database.OpenTable(currentTableSchema.Name, true, ReadOnly);
				t.First();
				// Delete is repeated at the cursor until the table reports its end, so no explicit
				// Next call is made.
				while (!t.EndOfTable)
				{
					t.Delete();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Delete records error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// The table is closed in every case, including after a failed delete.
				if (t != null)
					t.Close();
			}
		}

		#endregion

		#region LastOpenedPaths

		/// <summary>
		/// Show paths of last open databases
		/// </summary>
		private void ShowDBPaths()
		{
			// Both menus are rebuilt from lastPaths. Each item's text is a path, which
			// OpenDB_Click reads back through sender.ToString().
			toolStripSplitButtonOpen.DropDownItems.Clear();
			ReopenDBMenuItem.DropDownItems.Clear();
			foreach (string st in lastPaths)
			{
				EventHandler openDbClick = new EventHandler(OpenDB_Click);
				toolStripSplitButtonOpen.DropDownItems.Add(st, null, openDbClick);
				ReopenDBMenuItem.DropDownItems.Add(st, null, openDbClick);
			}
		}

		/// <summary>
		/// Update paths array for last open databases
		/// </summary>
		/// <param name="dbFileName">database file name</param>
		private void UpdateLastPathsArray(string dbFileName, bool successed)
		{
			// Keeps lastPaths most-recent-first. A successful path moves or is added to the front,
			// and a failed one is removed. With [A,B,C] and a limit of 3, opening D drops C and
			// gives [D,A,B]. Opening B instead gives [B,A,C]. The trailing entry is removed only
			// when more than one is stored, so with a limit of 1 the list can reach two.
			try
			{
				bool findItem = false;
				int index;
				int count = lastPaths.Count;
				for (index = 0; index < count; index++)
					if (dbFileName == lastPaths[index].ToString())
					{
						findItem = true;
						break;
					}
				if (successed)
				{
					if (findItem)
					{
						if (index > 0)
						{
							lastPaths.RemoveAt(index);
							lastPaths.Insert(0, dbFileName);
						}
					}
					else
					{
						if (lastPaths.Count >= maxPathsCount && lastPaths.Count > 1)
							lastPaths.RemoveAt(lastPaths.Count - 1);
						lastPaths.Insert(0, dbFileName);
					}
				}
				else
					if (findItem)
						lastPaths.RemoveAt(index);

				ShowDBPaths();
			}
			catch (Exception ex)
			{
			}
		}
		#endregion


		#region CloseAllWindows
		/// <summary>
		/// Closes all child windows which is created during database connection
		/// </summary>
		private void CloseAllWindows()
		{
			// closingFromMain makes CloseChildForm skip removing from childForms during the loop.
			// Changing a Hashtable while enumerating it would break the foreach, so the table is
			// cleared once afterwards.
			try
			{
				closingFromMain = true;
				foreach (Form form in childForms.Values)
				{
					form.Close();
				}
				childForms.Clear();
			}
			finally
			{
				// The flag is reset in finally, so a form throwing on close does not leave later
				// single closes skipping removal.
				closingFromMain = false;
			}
		}


		#endregion

		#region HideSqlTextBox

		/// <summary>
		/// Hides textbox which is created form inplace editing of the queries in the table
		/// </summary>
		private void HideSqlTextBox()
		{
			// Disposing and nulling the box lets a later in-place edit create a new one.
			if (sqlTextBox == null)
				return;
			sqlTextBox.Dispose();
			sqlTextBox = null;
		}
		#endregion

		#endregion

		#region Show and modify GUI of wnd

		#region ClearRightPanel
		/// <summary>
		/// Clears forms and hide.
		/// </summary>
		private void ClearRightPanel()
		{
			// Hides whichever form currentInfo says is shown. All list-based kinds share
			// listViewMain, and the three table-object kinds share tableObjectsManagerForm.
			switch (currentInfo)
			{
				case TypeOfInfo.Database:
					databasePropertyForm.Hide();
					break;
				case TypeOfInfo.SQL:
					// Leaving the SQL window closes its connection. The DDA database, closed by
					// ShowSQLWnd, is reopened with the same file, mode and password unless the SQL
					// form reports its connection closed.
					sqlForm.CloseSQLConnection();
					sqlForm.Hide();
					if (!sqlForm.ConnectionClosed)
						database = connection.OpenDatabase(fileName, AccessMode, password);
					break;
				case TypeOfInfo.Data:
					dataForm.Hide();
					break;
				case TypeOfInfo.ViewData:
					if (dataGridView != null)
						dataGridView.Hide();
					break;
				case TypeOfInfo.Indexes:
				case TypeOfInfo.Constraints:
				case TypeOfInfo.ForeighKeys:
					tableObjectsManagerForm.Hide();
					break;
				case TypeOfInfo.Tables:
				case TypeOfInfo.Table:
				case TypeOfInfo.Columns:
				case TypeOfInfo.Column:
				case TypeOfInfo.Index:
				case TypeOfInfo.Constraint:
				case TypeOfInfo.Views:
				case TypeOfInfo.View:
				case TypeOfInfo.ViewColumns:
				case TypeOfInfo.ViewColumn:
				case TypeOfInfo.Relationships:
				case TypeOfInfo.Relationship:
				case TypeOfInfo.Assemblies:
				case TypeOfInfo.Assembly:
				case TypeOfInfo.ClrProc:
					listViewMain.Hide();
					break;
			}
			// After this call no panel is recorded as shown, so the next Show method sets
			// currentInfo itself.
			this.currentInfo = TypeOfInfo.None;
		}

		#endregion

		#region UpdateDatabaseFromComboBoxes

		private void UpdateAccessModeComboBox()
		{
			// The numeric mode of the open database is used directly as an index into the label
			// array.
			toolStripDropDownButtonAccessMode.Text = AccessModeStrings[(int)database.Mode];
		}

		#endregion

		#region ShowDatabaseInfo
		/// <summary>
		/// Shows database properties form.
		/// </summary>
		private void ShowDatabaseInfo()
		{
			// The panel is cleared only when another form is shown; re-selecting the database node
			// just refreshes the properties.
			if (currentInfo != TypeOfInfo.Database)
				ClearRightPanel();
			databasePropertyForm.UpdateInfo();
			databasePropertyForm.Show();
			currentInfo = TypeOfInfo.Database;
		}

		#endregion

		#region ShowDataWnd

		/// <summary>
		/// Shows data wnd
		/// </summary>
		private void ShowDataWnd()
		{
			// When the data form is already shown, only its binding is dropped before it is
			// rebound, so switching tables does not hide and re-show it.
			if (currentInfo != TypeOfInfo.Data)
				ClearRightPanel();
			else
				dataForm.ClearDataBinding();
			// The table name comes from the parent of the selected node, so a data node must sit
			// directly under its table node.
			dataForm.SetDataSource(database, mainTreeView.SelectedNode.Parent.Text, false, ReadOnly, optimisticLock,
				nullText, nullFont, nullColor, cacheSize, dbConfig);
			dataForm.Show();
			currentInfo = TypeOfInfo.Data;
		}

		#endregion

		#region ShowViewDataGrid

		/// <summary>
		/// Show grid for view.
		/// </summary>
		private void ShowViewDataGrid()
		{
			if (currentInfo != TypeOfInfo.ViewData)
				ClearRightPanel();
			// currentInfo is set before the selection check, so ClearRightPanel still handles the
			// grid even when this returns early.
			currentInfo = TypeOfInfo.ViewData;
			if (this.mainTreeView.SelectedNode == null || this.mainTreeView.SelectedNode.Parent == null)
				return;
			string viewName = this.mainTreeView.SelectedNode.Parent.Text;
			DataTable info = LoadViewsInformation(viewName, true);
			// The grid is created and configured once and then reused; only its DataSource changes
			// between views.
			if (dataGridView == null)
			{
				dataGridView = new DataGridView();
				dataGridView.Parent = mainSplitContainer.Panel2;
			dataGridView.ShowCellErrors = false;
			dataGridView.ShowRowErrors = false;
			dataGridView.ReadOnly = true;
			dataGridView.DataError += new DataGridViewDataErrorEventHandler(GridDataError);
			dataGridView.Dock = DockStyle.Fill;
			}
			dataGridView.DataSource = info;
			dataGridView.Show();
		}


		#endregion

		#region CloseChildForm

		/// <summary>
		/// The menu entry is always removed. The table entry and disposal are left to
		/// CloseAllWindows while it is closing every form.
		/// </summary>
		public void CloseChildForm(Form childForm)
		{
			DeleteChildWndFromMainMenu(childForm.Text);
			if (closingFromMain)
				return;
			childForms.Remove(childForm.Text);
			childForm.Dispose();
		}


		#endregion

		#region ShowSQLWnd

		/// <summary>
		/// The DDA database is closed here and only its file, password and mode are handed to the
		/// SQL form; ClearRightPanel reopens the database when another view is chosen.
		/// </summary>
		public void ShowSQLWnd()
		{
			ClearRightPanel();
			saveQueryToolStripMenuItem.Enabled = true;
			if (database != null)
			{
				database.Close();
				sqlForm.SetConnectionAttributes(fileName, password, AccessMode);
			}
			this.sqlForm.Show();
			currentInfo = TypeOfInfo.SQL;
		}

		#endregion

		#region ShowTableObjectsManager

		/// <summary>
		/// Shows manager of table indexes.
		/// </summary>
		private void ShowTableObjectsManager(TypeOfInfo newType)
		{
			// Moving between indexes, constraints and foreign keys keeps the same form on screen
			// and only reinitialises it; any other previous view is cleared first.
			if (currentInfo != TypeOfInfo.Indexes && currentInfo != TypeOfInfo.Constraints
				&& currentInfo != TypeOfInfo.ForeighKeys)
			{
				ClearRightPanel();
				currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Text);
				tableObjectsManagerForm.InitializeForm(newType, database,
					(newType != TypeOfInfo.Relationships ? currentTableSchema.Name : null), true, ReadOnly);
				tableObjectsManagerForm.Show();
			}
			else
			{
				currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Text);
				tableObjectsManagerForm.InitializeForm(newType, database,
					(newType != TypeOfInfo.Relationships ? currentTableSchema.Name : null), true, ReadOnly);
			}
			currentInfo = newType;
		}

		#endregion

		#region ShowInfoGrid

		/// <summary>
		/// Shows schema information about database object.
		/// </summary>
		private void ShowInfoGrid(TypeOfInfo infoType)
		{
			try
			{
				// The list view is shown again only when leaving a view that used another form;
				// between list-based kinds it stays visible and is only refilled.
				bool canShowListView = currentInfo == TypeOfInfo.Constraints ||
						currentInfo == TypeOfInfo.Data || currentInfo == TypeOfInfo.Database ||
						currentInfo == TypeOfInfo.Indexes || currentInfo == TypeOfInfo.ForeighKeys ||
						currentInfo == TypeOfInfo.SQL || currentInfo == TypeOfInfo.ViewData;
				if (canShowListView)
				{
					ClearRightPanel();
					listViewMain.Show();
				}
				TypeOfInfo type = infoType;
				switch (type)
				{
					case TypeOfInfo.Table:
						currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Text);
						GetTableProperty();
						break;
					case TypeOfInfo.Tables:
						GetTablesProperty();
						break;
					case TypeOfInfo.Index:
						currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Parent.Text);
						// Each Get call receives whether the kind of view changed. The value is
						// computed from currentInfo before it is updated below.
						GetIndexProperty(!(currentInfo == TypeOfInfo.Index));
						break;
					case TypeOfInfo.Column:
						currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Parent.Text);
						GetColumnProperty(currentInfo != TypeOfInfo.Column);
						break;
					case TypeOfInfo.Columns:
						currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Text);
						GetColumnsProperty();
						break;
					case TypeOfInfo.Constraint:
						currentTableSchema = database.TableSchema(mainTreeView.SelectedNode.Parent.Parent.Text);
						GetConstraintProperty(!(currentInfo == TypeOfInfo.Constraint));
						break;
					case TypeOfInfo.Views:
						GetViewsInformation();
						break;
					case TypeOfInfo.View:
						GetViewInformation();
						break;
					case TypeOfInfo.ViewColumns:
						GetViewColumnsInformation(!(currentInfo == TypeOfInfo.ViewColumns));
						break;
					case TypeOfInfo.ViewColumn:
						GetViewColumnInformation(!(currentInfo == TypeOfInfo.ViewColumn));
						break;
					case TypeOfInfo.Relationships:
						GetRelationshipsInformation(!(currentInfo == TypeOfInfo.Relationships));
						break;
					case TypeOfInfo.Relationship:
						GetRelationshipInformation(!(currentInfo == TypeOfInfo.Relationship));
						break;
					case TypeOfInfo.Assemblies:
						GetAssembliesInformation(!(currentInfo == TypeOfInfo.Assemblies));
						break;
					case TypeOfInfo.Assembly:
						GetAssemblyInformation(!(currentInfo == TypeOfInfo.Assembly));
						break;
					case TypeOfInfo.ClrProc:
						GetCLRProcInformation(!(currentInfo == TypeOfInfo.ClrProc));
						break;
				}
				currentInfo = infoType;
			}
			catch (VistaDBException ex)
			{
				// On a VistaDB error while reading schema, the tree is rebuilt from the database
				// instead of showing a message.
				FillTreeView();
			}
		}

		#endregion

		#endregion

		#region Events

		/// <summary>
		/// The path is taken from the clicked recent-list item's text; the current database is
		/// closed first and the chosen file is opened without a dialog.
		/// </summary>
		private void OpenDB_Click(object sender, EventArgs e)
		{
			ClearDatabase();
			fileName = sender.ToString();
			OpenDatabase(false);
		}

		#region File dropdown menu events

		private void openVistaDB3DatabaseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenDatabase(true);
		}

		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CreateDatabase();
		}

		#endregion

		#region Database chg property

		/// <summary>
		/// Handler for database structure changed events.
		/// </summary>
		private Exception OnChangeDBStructure(IVistaDBHandler handler, IVistaDBRow row)
		{
			// Registered with each database opened in this file; it returns null for every event.
			return null;
		}

		#endregion

		#region Main menu events

		private void dropTableToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (DropTable())
				currentNode.Remove();
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Exit runs before the settings are saved.
			Exit();
			SaveSettinsToRegister();
		}

		#endregion

		#region ToolStip events

		private void toolStripNewDatabase_Click(object sender, System.EventArgs e)
		{
			CreateDatabase();
		}

		private void toolStripButton2_Click(object sender, System.EventArgs e)
		{
			OpenDatabase(true);
		}

		private void toolStripClose_Click(object sender, System.EventArgs e)
		{
			ClearDatabase();
		}

		/// <summary>
		/// Reopens the database in the mode just chosen, keeping its password and configuration. If
		/// that fails, the file is reopened in the mode it had before and selAccessItem and
		/// AccessMode are restored. If the database was already closed, the fallback mode stays
		/// ExclusiveReadWrite. The tree is refilled in every case, including when no database is
		/// open.
		/// </summary>
		private void accessModeButton_Click(object sender, System.EventArgs e)
		{
			VistaDBDatabaseOpenMode oldMode = VistaDBDatabaseOpenMode.ExclusiveReadWrite;
			int prevSel = selAccessItem;
			try
			{
				toolStripDropDownButtonAccessMode.Text = sender.ToString();
				for (int i = 0; i < toolStripDropDownButtonAccessMode.DropDownItems.Count; i++)
				{
					// The clicked item's position is found by comparing its text with every item
					// in the drop-down.
					if (toolStripDropDownButtonAccessMode.DropDownItems[i].Text.CompareTo(sender.ToString()) == 0)
					{
						selAccessItem = i;
						break;
					}
				}
				if (this.database == null)
					return;
				if (!database.IsClosed)
					oldMode = database.Mode;
				ClearDatabase(true);
				database = connection.OpenDatabase(fileName, AccessMode, password);
				this.UpdateAccessModeComboBox();
				this.Text = Path.GetFileName(fileName) + " - VistaDB DataBuilder 3.0";
				this.database.SetEventHandler(eventHandler);
				OnDatabaseManipulation(true, ReadOnly);
			}
			catch (VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "Database reopening error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				try
				{
					database = connection.OpenDatabase(fileName, oldMode, password);
					this.Text = Path.GetFileName(fileName) + " - VistaDB DataBuilder 3.0";
					this.database.SetEventHandler(eventHandler);
					OnDatabaseManipulation(true, ReadOnly);
					selAccessItem = prevSel;
					this.AccessMode = oldMode;
				}
				catch (VistaDBException vdbex)
				{
					MessageBox.Show(vdbex.Message, "Database open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// If both the new mode and the old mode fail, the database is closed
					// completely.
					ClearDatabase();
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				FillTreeView();
			}
		}
		#endregion

		private void cmDropTbl_Click(object sender, EventArgs e)
		{
			if (DropTable())
				currentNode.Remove();
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void closeDBtoolStripMenuItem_Click(object sender, EventArgs e)
		{
			ClearDatabase();
		}

		private void toolStripSplitButtonOpen_ButtonClick(object sender, EventArgs e)
		{
			OpenDatabase(true);
		}

		private void packDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PackDatabase();
		}

		#region OptionsForm

		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OptionsForm f = new OptionsForm())
			{
				// The dialog starts from the current values; they are copied back only when it is
				// not cancelled.
				f.OptimistickLock = optimisticLock;
				f.NullCellsText = nullText;
				f.AutoOpenConfig = this.autoOpenConfigFile;
				f.AutoSaveConfig = this.autoSaveConfigFile;
				f.CacheSize = this.cacheSize;
				f.NullTextFont = this.nullFont;
				f.NullTextColor = this.nullColor;
				if (f.ShowDialog() == DialogResult.Cancel)
					return;
				optimisticLock = f.OptimistickLock;
				nullText = f.NullCellsText;
				autoOpenConfigFile = f.AutoOpenConfig;
				autoSaveConfigFile = f.AutoSaveConfig;
				cacheSize = f.CacheSize;
				nullColor = f.NullTextColor;
				nullFont = f.NullTextFont;
			}
		}
		#endregion

		#region Save and open database configuration

		private void toolStripSave_Click(object sender, EventArgs e)
		{
			SaveDBConfiguration(false);
		}

		private void saveConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveDBConfiguration(false);
		}

		private void saveConfigurationAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveDBConfiguration(true);
		}

		private void openDatabaseConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The shown window and the last data window give their settings to the configuration
			// before it is replaced, and the selected node's window is shown again with its settings.
			ClearRightPanel();
			dataForm.ClearDataBinding();
			LoadDBConfiguration(true);
			sqlForm.CleatQueryWnd();
			if (mainTreeView.SelectedNode != null)
				mainTreeView_AfterSelect(mainTreeView, null);
		}

		#endregion

		#region MainForm

		private void MainForm_Resize(object sender, EventArgs e)
		{
			// Size and position are recorded only in the Normal state, so maximising or minimising
			// does not replace the restorable bounds.
			if (WindowState == FormWindowState.Normal)
				sizeBeforeResize = this.Size;
		}

		private void MainForm_Move(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Normal)
				pointBeforeResize = this.Location;
		}

		#endregion

		#region XmlToolStripMenuItem

		/// <summary>
		/// Ralizes xml import and export 
		/// </summary>
		private void xMLImportAndExportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (database == null)
				return;
			try
			{
				// Selecting the root node first moves the right panel off any table view. The
				// finally block refills the tree, so tables added by an import appear.
				mainTreeView.SelectedNode = mainTreeView.Nodes[0];
				using (XMLForm f = new XMLForm(database))
				{
					f.AvailableTables = database.EnumTables();
					f.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				FillTreeView();
			}

		}

		#endregion

		private void mainTreeView_MouseClick(object sender, MouseEventArgs e)
		{
			// Only a right click changes the selection, so a context menu acts on the node under
			// the cursor; clicking empty space sets the selection to null.
			if (e.Button != MouseButtons.Right)
				return;

			TreeView tv = (TreeView)sender;
			System.Drawing.Point point = tv.PointToClient(Cursor.Position);
			TreeNode node = tv.GetNodeAt(point);
			tv.SelectedImageIndex = tv.ImageIndex;
			tv.SelectedNode = node;
		}

		private void encryptionSettingsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeDatabasePassword();
		}

		private void databasePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ChangeDBProperties();
		}

		private void toolStripAccessMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (database != null)
				ReOpenDatabase();
		}
		#endregion
	}
	#endregion
}
