/*
 * Part of the main window that keeps settings in the current user's registry, enables commands as
 * a database opens or a tree node is selected, and builds the tree of database objects.
 * FillTreeView clears the tree and adds the root and its folders, and FillTreeViewNode fills each
 * one, recursing through tables, views and assemblies. The two share currentNode as the node being
 * filled, so each caller sets it before a call and the callee restores it on exit. Node names
 * drive which commands OnSelectedNode offers and which part UpdateCurrentNode rebuilds. The query
 * menu items reach the SQL window through ShowSQLNode.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Extras;

namespace DataBuilder
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Engine and settings

		/// <summary>
		/// The engine's connection factory; every DDA connection of the window comes from it.
		/// </summary>
		private static IVistaDBEngineConnection engine = VistaDBEngine.Connections;

		/// <summary>
		/// One caption per VistaDBDatabaseOpenMode value, in the enum's order.
		/// </summary>
		private static readonly string[] AccessModeStrings = new string[] {
			"Exclusive Read/Write",
			"Exclusive Read Only",
			"Nonexclusive Read/Write",
			"Nonexclusive Read Only",
			"Shared Read Only" };

		/// <summary>
		/// The registry key that holds the program's settings.
		/// </summary>
		private static readonly string regPath = Registry.CurrentUser.Name + @"\Software\DataBuilder";

		/// <summary>
		/// Default for maxPathsCount, which SetDefaulttSettins restores.
		/// </summary>
		private const int maxPathsDefault = 10;

		/// <summary>
		/// Writes every setting that LoadSettingsFromRegister reads, under the same keys and in the
		/// same forms.
		/// </summary>
		private void SaveSettinsToRegister()
		{
			// Any exception from a write is caught and dropped, so values after the failing one
			// are not written and the caller carries on.
			try
			{
				// A negative selAccessItem is stored as 0, so the saved index is never below the
				// first access mode.
				Registry.SetValue(regPath, accessModeKey, selAccessItem < 0 ? 0 : selAccessItem);
				Registry.SetValue(regPath, cacheSizeKey, cacheSize);
				// A null nullText is written as an empty string, because Registry.SetValue does
				// not accept a null value.
				Registry.SetValue(regPath, nullTextKey, nullText == null ? string.Empty : nullText);
				// Booleans and the maximized state are stored as the strings "1" and "0".
				Registry.SetValue(regPath, winMaximizedKey, WindowState == FormWindowState.Maximized ? "1" : "0");
				// Position and size come from pointBeforeResize and sizeBeforeResize, not from the
				// form's current bounds.
				Registry.SetValue(regPath, winLeftPosKey, pointBeforeResize.X);
				Registry.SetValue(regPath, winTopPosKey, pointBeforeResize.Y);
				Registry.SetValue(regPath, winHeightKey, sizeBeforeResize.Height);
				Registry.SetValue(regPath, winWidthKey, sizeBeforeResize.Width);
				Registry.SetValue(regPath, nullTextFontFamilyKey, nullFont.FontFamily.Name);
				// The size is text in the current culture, so its decimal separator follows the
				// user's locale and must be parsed back with that culture.
				Registry.SetValue(regPath, nullTextFontSize, nullFont.Size.ToString(System.Globalization.CultureInfo.CurrentCulture));
				// The colour is stored as a 32-bit ARGB integer, which Color.FromArgb turns back
				// into the same colour.
				Registry.SetValue(regPath, nullTextColor, nullColor.ToArgb());
				Registry.SetValue(regPath, autoSaveConfigKey, autoSaveConfigFile ? "1" : "0");
				Registry.SetValue(regPath, autoOpenCofigKey, autoOpenConfigFile ? "1" : "0");
				Registry.SetValue(regPath, MaxPathesCountKey, maxPathsCount);
				// ToArray(typeof(string)) gives the string[] that a MultiString value needs; a
				// non-string element makes it throw, and the catch above swallows that.
				Registry.SetValue(regPath, LastPathesKey, (string[])lastPaths.ToArray(typeof(string)), RegistryValueKind.MultiString);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sets every setting that LoadSettingsFromRegister would have set.
		/// </summary>
		private void SetDefaulttSettins()
		{
			selAccessItem = 0;
			// The caption is copied from the drop-down item at selAccessItem, so index 0 needs at
			// least one item in the list.
			toolStripDropDownButtonAccessMode.Text = toolStripDropDownButtonAccessMode.DropDownItems[selAccessItem].Text;
			cacheSize = 0;
			nullText = "<NULL>";
			// Only the window state is reset here; position and size are left as they are.
			WindowState = FormWindowState.Normal;
			nullFont = new Font(FontFamily.GenericSansSerif, 8.25F);
			nullColor = Color.Gray;
			autoSaveConfigFile = false;
			autoOpenConfigFile = false;
			maxPathsCount = maxPathsDefault;
			// ShowDBPaths runs after the clear, so it works on the empty list.
			lastPaths.Clear();
			ShowDBPaths();
		}

		#endregion

		#region Database

		/// <summary>
		/// Closes the open database when the program ends.
		/// </summary>
		private void Exit()
		{
			ClearDatabase();
		}

		/// <summary>
		/// Reopens the current file in the selected access mode, with the password it was opened with.
		/// </summary>
		private void ReOpenDatabase()
		{
			// The current database is cleared before OpenDatabase is asked to open the same file
			// again.
			ClearDatabase(true);
			OpenDatabase(false);
		}

		/// <summary>
		/// Enables the commands that need an open database, or a writable one, and disables them
		/// otherwise.
		/// </summary>
		private void OnDatabaseManipulation(bool opened, bool readOnly)
		{
			// Example: opened true and readOnly true give writable false, so save and close stay
			// enabled while creating tables, packing and encryption settings are disabled.
			bool writable = opened && !readOnly;
			// These items need only an open database, read-only included.
			foreach (ToolStripItem item in new ToolStripItem[] { closeDBtoolStripMenuItem, toolStripClose,
				saveConfigurationToolStripMenuItem, saveConfigurationAsToolStripMenuItem, toolStripSave,
				openDatabaseConfigurationToolStripMenuItem, generateVSQLScriptToolStripMenuItem })
				item.Enabled = opened;
			// These items change the database, so they need it open and not read-only.
			foreach (ToolStripItem item in new ToolStripItem[] { xMLImportAndExportToolStripMenuItem,
				packDatabaseToolStripMenuItem, encryptionSettingsToolStripMenuItem, databasePropertiesToolStripMenuItem,
				createToolStripMenuItem, toolStripCreateTable, createNewVIewToolStripMenuItem, toolStripButtonNewView,
				createNewAssemblyToolStripMenuItem, toolStripButtonCreateAss })
				item.Enabled = writable;
			// On close, the node-dependent items are hidden and disabled too; on open they wait
			// for the next node selection.
			if (!opened)
				OnSelectedNode(false);
		}

		/// <summary>
		/// Shows the context-menu items and enables the commands that fit the selected node; with
		/// false, hides and disables them all.
		/// </summary>
		private void OnSelectedNode(bool selected)
		{
			// Toolbar and main-menu items that depend on the node kind; all are disabled first,
			// and only those listed for the selected node are turned back on.
			ToolStripItem[] nodeItems = new ToolStripItem[] { copyStructToolStripMenuItem, toolStripMenuItemAlterTbl,
				DelAlltoolStripMenuItem, dropTableToolStripMenuItem, toolStripDropTableButton,
				createNewIndexToolStripMenuItem, DelIndexToolStripMenuItem, toolStripMngIndexButton, toolStripDelIndex,
				CreateConstraintsToolStripMenuItem, deleteConstraintToolStripMenuItem, toolStripMngConstraintsButton,
				toolStripDelConstraint, createFKMenuItem, deleteFKToolStripMenuItem, toolStripMngFKButton, toolStripDelFK,
				dropViewToolStripMenuItem, alterViewToolStripMenuItem, toolStripButtonDropView,
				dropAssemblyToolStripMenuItem, toolStripButtonDropAss, registerNewProcedureToolStripMenuItem,
				toolStripButtonCreateCLR, dropProcedureToolStripMenuItem, toolStripButtonDropCLR };
			// Every context-menu item is hidden first, so nothing offered for the previous node
			// lingers.
			foreach (ToolStripItem item in contextMenuStripMain.Items)
				item.Visible = false;
			foreach (ToolStripItem item in nodeItems)
				item.Enabled = false;
			TreeNode node = mainTreeView.SelectedNode;
			// With no selection, no database or a read-only database, the method stops here with
			// everything hidden and disabled.
			if (!selected || node == null || database == null || ReadOnly)
				return;
			ToolStripItem[] show = null;
			// node.Name holds the key given to AddNode, so commands are chosen by node kind and
			// not by the node's text.
			switch (node.Name)
			{
				case KeyTbls:
					show = new ToolStripItem[] { cmCreateTbl };
					break;
				case KeyTbl:
					show = new ToolStripItem[] { cmCreateTbl, cmSep1, cmCopyTblStruct, cmAlterTbl, cmDelRecords, cmDropTbl,
						copyStructToolStripMenuItem, toolStripMenuItemAlterTbl, DelAlltoolStripMenuItem,
						dropTableToolStripMenuItem, toolStripDropTableButton,
						createNewIndexToolStripMenuItem, toolStripMngIndexButton, CreateConstraintsToolStripMenuItem,
						toolStripMngConstraintsButton, createFKMenuItem, toolStripMngFKButton };
					break;
				case KeyData:
					show = new ToolStripItem[] { cmDelRecords, DelAlltoolStripMenuItem };
					break;
				case KeyColumns:
					show = new ToolStripItem[] { cmAddColumn };
					break;
				case KeyColumn:
					show = new ToolStripItem[] { cmAddColumn, cmAlterColumn, cmDropColumn };
					break;
				case KeyIdxs:
					show = new ToolStripItem[] { cmCreateIdx, createNewIndexToolStripMenuItem, toolStripMngIndexButton };
					break;
				case KeyIdx:
					show = new ToolStripItem[] { cmCreateIdx, cmDropIdx, createNewIndexToolStripMenuItem, DelIndexToolStripMenuItem,
						toolStripMngIndexButton, toolStripDelIndex };
					break;
				case KeyConstrs:
					show = new ToolStripItem[] { cmCreateConstr, CreateConstraintsToolStripMenuItem, toolStripMngConstraintsButton };
					break;
				case KeyConstr:
					show = new ToolStripItem[] { cmCreateConstr, cmDropConstr, CreateConstraintsToolStripMenuItem,
						deleteConstraintToolStripMenuItem, toolStripMngConstraintsButton, toolStripDelConstraint };
					break;
				case KeyFKeys:
					show = new ToolStripItem[] { cmCreateFK, createFKMenuItem, toolStripMngFKButton };
					break;
				// Relationship nodes sit both under a table's foreign-key folder and under the
				// relationships folder, and both get the same drop commands.
				case KeyRel:
					show = new ToolStripItem[] { cmDropFK, deleteFKToolStripMenuItem, toolStripDelFK };
					break;
				case KeyViews:
					show = new ToolStripItem[] { cmCreateView };
					break;
				case KeyView:
					show = new ToolStripItem[] { cmCreateView, cmAlterView, cmDropView, dropViewToolStripMenuItem,
						alterViewToolStripMenuItem, toolStripButtonDropView };
					break;
				case KeyAssms:
					show = new ToolStripItem[] { cmCreateAssem };
					break;
				case KeyAss:
					show = new ToolStripItem[] { cmCreateAssem, cmDropAssem, cmSep7, cmRegProc, dropAssemblyToolStripMenuItem,
						toolStripButtonDropAss, registerNewProcedureToolStripMenuItem, toolStripButtonCreateCLR };
					break;
				case KeyProc:
					show = new ToolStripItem[] { cmRegProc, cmUnregProc, registerNewProcedureToolStripMenuItem,
						toolStripButtonCreateCLR, dropProcedureToolStripMenuItem, toolStripButtonDropCLR };
					break;
			}
			// Nodes with no case above, such as the database root, the relationships and SQL
			// folders and view children, leave every item hidden and disabled.
			if (show == null)
				return;
			foreach (ToolStripItem item in show)
			{
				// The arrays mix context-menu items with toolbar and main-menu items; one owned by
				// contextMenuStripMain is made visible, any other is enabled.
				if (item.Owner == contextMenuStripMain)
					item.Visible = true;
				else
					item.Enabled = true;
			}
		}

		#endregion

		#region Tree

		/// <summary>
		/// Builds the tree of the open database: the root holds the tables, relationships, views,
		/// SQL and assemblies nodes, in that order.
		/// </summary>
		private void FillTreeView()
		{
			// BeginUpdate pairs with EndUpdate in finally, so the tree redraws once even when a
			// fill throws or returns early.
			mainTreeView.BeginUpdate();
			try
			{
				mainTreeView.Nodes.Clear();
				// With no database or no file name the tree is left empty.
				if (database == null || fileName == null)
					return;
				TreeNode root = AddNode(mainTreeView.Nodes, KeyDb, Path.GetFileName(fileName), 1);
				// Rows are key, caption and fill kind; None matches no case in FillTreeViewNode,
				// so the SQL folder has no children. UpdateCurrentNode reaches folders by index (0
				// tables, 1 relationships), so this order must stay.
				foreach (object[] folder in new object[][] {
					new object[] { KeyTbls, "Tables", TypeOfInfo.Tables },
					new object[] { KeyRels, "Relationships", TypeOfInfo.Relationships },
					new object[] { KeyViews, "Views", TypeOfInfo.Views },
					new object[] { KeySQL, "SQL Query", TypeOfInfo.None },
					new object[] { KeyAssms, "Assemblies", TypeOfInfo.Assemblies } })
				{
					// FillTreeViewNode fills the children of currentNode, so it must point at the
					// new folder before the call.
					currentNode = AddNode(root.Nodes, (string)folder[0], (string)folder[1], 2);
					FillTreeViewNode((TypeOfInfo)folder[2]);
				}
				root.Expand();
				currentNode = root;
			}
			finally
			{
				mainTreeView.EndUpdate();
			}
		}

		/// <summary>
		/// The key becomes the node's Name, which the switches and Nodes[key] lookups use; the same
		/// image index serves for the selected state.
		/// </summary>
		private static TreeNode AddNode(TreeNodeCollection nodes, string key, string text, int image)
		{
			return nodes.Add(key, text, image, image);
		}

		/// <summary>
		/// Rebuilds the children of currentNode for the given kind of node.
		/// </summary>
		private void FillTreeViewNode(TypeOfInfo kind)
		{
			if (database == null || currentNode == null)
				return;
			// Kept in a local because recursive calls move currentNode; finally puts it back, so
			// the caller sees its own node again.
			TreeNode node = currentNode;
			// A closed database is reopened for the fill with fileName, AccessMode and password,
			// replacing the field, and closed again in finally; an open one stays open.
			bool reopen = database.IsClosed;
			if (reopen)
				database = connection.OpenDatabase(fileName, AccessMode, password);
			try
			{
				// Clearing first makes this a rebuild, so calling it again on the same node does
				// not duplicate children.
				node.Nodes.Clear();
				switch (kind)
				{
					case TypeOfInfo.Tables:
						foreach (object table in database.EnumTables())
						{
							currentNode = AddNode(node.Nodes, KeyTbl, table.ToString(), 5);
							FillTreeViewNode(TypeOfInfo.Table);
						}
						break;
					case TypeOfInfo.Table:
						// The Data node has no children; the four folders after it are each filled
						// by recursion with their kind.
						AddNode(node.Nodes, KeyData, "Data", 5);
						foreach (object[] folder in new object[][] {
							new object[] { KeyColumns, "Columns", TypeOfInfo.Columns },
							new object[] { KeyIdxs, "Indexes", TypeOfInfo.Indexes },
							new object[] { KeyConstrs, "Constraints", TypeOfInfo.Constraints },
							new object[] { KeyFKeys, "Foreign Keys", TypeOfInfo.ForeighKeys } })
						{
							currentNode = AddNode(node.Nodes, (string)folder[0], (string)folder[1], 2);
							FillTreeViewNode((TypeOfInfo)folder[2]);
						}
						break;
					case TypeOfInfo.Columns:
						// node is a folder under a table node, so node.Parent.Text is the table
						// name for TableSchema.
						foreach (IVistaDBColumnAttributes column in database.TableSchema(node.Parent.Text))
							AddNode(node.Nodes, KeyColumn, column.Name, 0);
						break;
					case TypeOfInfo.Indexes:
						foreach (IVistaDBIndexInformation index in database.TableSchema(node.Parent.Text).Indexes.Values)
							AddNode(node.Nodes, KeyIdx, index.Name, index.Primary ? 4 : (index.Unique ? 6 : 3));
						break;
					case TypeOfInfo.Constraints:
						foreach (IVistaDBConstraintInformation constraint in database.TableSchema(node.Parent.Text).Constraints.Values)
							AddNode(node.Nodes, KeyConstr, constraint.Name, 7);
						break;
					case TypeOfInfo.ForeighKeys:
						foreach (IVistaDBRelationshipInformation key in database.TableSchema(node.Parent.Text).ForeignKeys.Values)
							AddNode(node.Nodes, KeyRel, key.Name, 8);
						break;
					case TypeOfInfo.Relationships:
						foreach (IVistaDBRelationshipInformation key in ((IDictionary)database.Relationships).Values)
							AddNode(node.Nodes, KeyRel, key.Name, 8);
						break;
					case TypeOfInfo.Views:
						// The rows are read by VIEW_NAME when no view name is given, and by
						// COLUMN_NAME when a view name is passed below.
						foreach (DataRow row in LoadViewsInformation(null, false).Rows)
						{
							currentNode = AddNode(node.Nodes, KeyView, row["VIEW_NAME"].ToString(), 9);
							FillTreeViewNode(TypeOfInfo.View);
						}
						break;
					case TypeOfInfo.View:
						AddNode(node.Nodes, KeyViewData, "Data", 9);
						// View columns go under this Columns subfolder, not under the view itself,
						// so they are added to columns and not to node.
						TreeNode columns = AddNode(node.Nodes, KeyViewColumns, "Columns", 2);
						foreach (DataRow row in LoadViewsInformation(node.Text, false).Rows)
							AddNode(columns.Nodes, KeyViewCol, row["COLUMN_NAME"].ToString(), 0);
						break;
					case TypeOfInfo.Assemblies:
						foreach (IVistaDBAssembly assembly in ((IDictionary)database.EnumAssemblies()).Values)
						{
							currentNode = AddNode(node.Nodes, KeyAss, assembly.Name, 10);
							FillTreeViewNode(TypeOfInfo.Assembly);
						}
						break;
					case TypeOfInfo.Assembly:
						// Every CLR procedure is checked, and only those whose AssemblyName
						// matches the assembly node's text, ignoring case, are added.
						foreach (IVistaDBCLRProc proc in ((IDictionary)database.EnumCLRProcs()).Values)
							if (string.Compare(proc.AssemblyName, node.Text, StringComparison.OrdinalIgnoreCase) == 0)
								AddNode(node.Nodes, KeyProc, proc.Name, 11);
						break;
				}
			}
			finally
			{
				// Runs even when a schema call throws, so currentNode is restored and a
				// temporarily reopened database is closed.
				currentNode = node;
				if (reopen)
					database.Close();
			}
		}

		/// <summary>
		/// Rebuilds the children of the selected node after an object was added, dropped or
		/// changed under it; a foreign key also changes the relationships folder.
		/// </summary>
		public void UpdateCurrentNode()
		{
			// The rebuild starts from the selection, not from whatever currentNode held before.
			currentNode = mainTreeView.SelectedNode;
			if (currentNode == null)
				return;
			// Only these folder and item kinds are handled; any other selected node is left
			// unchanged.
			switch (currentNode.Name)
			{
				case KeyIdxs:
					FillTreeViewNode(TypeOfInfo.Indexes);
					break;
				case KeyConstrs:
					FillTreeViewNode(TypeOfInfo.Constraints);
					break;
				case KeyFKeys:
					FillTreeViewNode(TypeOfInfo.ForeighKeys);
					// By FillTreeView's order this is the relationships folder, refilled because a
					// foreign key change alters that list as well; currentNode then returns to the
					// selection.
					currentNode = mainTreeView.Nodes[0].Nodes[1];
					FillTreeViewNode(TypeOfInfo.Relationships);
					currentNode = mainTreeView.SelectedNode;
					break;
				case KeyIdx:
				case KeyConstr:
				case KeyRel:
					// For an item under a table, Parent is its folder and Parent.Parent the table
					// node; one under the relationships folder has no table to go back to.
					TreeNode table = currentNode.Parent.Name == KeyRels ? null : currentNode.Parent.Parent;
					// The whole tree is rebuilt, so the old node objects are gone and the
					// selection is looked up again below.
					FillTreeView();
					if (table != null)
						mainTreeView.SelectedNode = mainTreeView.Nodes[0].Nodes[0].Nodes[table.Text];
					break;
			}
		}

		#endregion

		#region Queries

		private void newQueryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// ShowSQLNode runs first, so the SQL window is up before its query and results are
			// cleared.
			ShowSQLNode();
			sqlForm.CleatQueryWnd();
			sqlForm.CleatResults();
		}

		private void loadQueryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "VistaDB SQL files (*.vsql3)|*.vsql3|All files (*.*)|*.*";
				dlg.InitialDirectory = Directory.GetCurrentDirectory();
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				// The SQL window is shown and the file loaded only after a file is chosen;
				// cancelling changes nothing.
				ShowSQLNode();
				sqlForm.LoadQueryFromFile(dlg.FileName);
			}
		}

		private void saveQueryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				// The extension is added to a typed name that lacks one.
				dlg.DefaultExt = sqlScriptFileExtention;
				dlg.Filter = "VistaDB SQL files (*.vsql3)|*.vsql3|All files (*.*)|*.*";
				dlg.InitialDirectory = Directory.GetCurrentDirectory();
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				// No ShowSQLNode here: the save writes whatever sqlForm currently holds.
				sqlForm.SaveQueryToFile(dlg.FileName);
			}
		}

		/// <summary>
		/// Brings up the SQL window: through the tree's SQL node when a database is open.
		/// </summary>
		private void ShowSQLNode()
		{
			// Already on SQL, so the selection is not touched again.
			if (currentInfo == TypeOfInfo.SQL)
				return;
			// With a tree built, the window is reached by selecting the SQL folder by its key;
			// with no tree it is shown directly.
			if (mainTreeView.Nodes.Count > 0)
				mainTreeView.SelectedNode = mainTreeView.Nodes[0].Nodes[KeySQL];
			else
				ShowSQLWnd();
		}

		#endregion
	}
}

namespace DataBuilder
{
	public partial class MainForm
	{
		/// <summary>
		/// The assembly of the selected assembly or procedure node.
		/// </summary>
		internal IVistaDBAssembly SelectedAssembly
		{
			get
			{
				TreeNode node = mainTreeView.SelectedNode;
				// A procedure node stands for its parent assembly, so the lookup moves up one
				// level.
				if (node != null && node.Name == KeyProc)
					node = node.Parent;
				// Any other node kind, no selection or no database gives null.
				if (node == null || node.Name != KeyAss || database == null)
					return null;
				// Looked up by the node's text, which FillTreeViewNode set to the assembly's Name.
				return database.EnumAssemblies()[node.Text];
			}
		}
	}
}
