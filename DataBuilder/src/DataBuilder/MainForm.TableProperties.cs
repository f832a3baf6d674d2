/*
 * Fills the main window's property list view and tree-driven actions for a database file opened
 * through the DDA API: database, table, column and view details, plus dropping tables and starting
 * index, constraint and foreign-key creation or deletion. Most display methods first call
 * PrepareListView to reset items and, where needed, columns, then add items into predefined list
 * view groups picked by index. The form fields database, currentTableSchema, currentNode and the
 * tree's selected node are shared state that these methods read and update. View data is read
 * through a separate ADO.NET connection, so LoadViewsInformation closes the DDA database first and
 * reopens it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using VistaDB.Provider;

namespace DataBuilder
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region public methods

        /// <summary>
        /// Delete selected table
        /// </summary>
        /// <returns>if returns true then table is deleted</returns>
        public bool DropTable()
        {
            // The table name is taken from the selected tree node, so a table node must be
            // selected before this is called.
            string tableName = mainTreeView.SelectedNode.Text;
            // An open alter-table child form is keyed by the menu caption, a space and the table
            // name; if one exists the drop is refused so that form is not left editing a table
            // that no longer exists.
            if (childForms[cmAlterTbl.Text + " " + tableName] != null)
            {
                MessageBox.Show(
                                "Table " + mainTreeView.SelectedNode.Text +
                                " cannot be deleted because it is currently being edited",
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                               );

                return false;
            }

            // The confirmation dialog is evaluated first, so it appears even when no database is
            // open; answering No or having a null database both return false without dropping
            // anything.
            if (MessageBox.Show("Drop table " + tableName + "?",
                                "Deleting table",
                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Question)
                == DialogResult.No ||
                database == null)
            {
                return false;
            }

            try
            {
                // Only VistaDBException is caught here; any other exception type from the drop
                // propagates to the caller.
                database.DropTable(mainTreeView.SelectedNode.Text);
                return true;
            }
            catch (VistaDBException exc)
            {
                MessageBox.Show(exc.Message,
                                "Drop table error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                               );
                return false;
            }
        }

        /// <summary>
        /// This function create table with two columns: Parameter and Value
        /// </summary>
        public DataTable CreateStandartPropertyTable()
        {
            // The empty name means the table is unnamed; callers get two string columns for
            // parameter and value pairs.
            DataTable dt = new DataTable("");
            dt.Columns.Add("Parameter", typeof(String));
            dt.Columns.Add("Value",     typeof(String));
            return dt;
        }

        /// <summary>
        /// Moves the tree focus from wherever the current node is to the owning table's indexes
        /// node, then opens the add dialog for it.
        /// </summary>
        private void CreateIndex()
        {
            // If the walk reaches a node with no parent or the key lookup fails, the resulting
            // exception is swallowed by the empty catch and no dialog is shown.
            try
            {
                // jump to the tables node 
                while (currentNode.Name != MainForm.KeyTbl)
                {
                    // Earlier siblings are tried before climbing, so from an index node the walk
                    // steps left through siblings, then up through parents, until it reaches the
                    // node whose Name equals KeyTbl.
                    if (currentNode.PrevNode != null)
                    {
                        currentNode = currentNode.PrevNode;
                    }
                    else
                    {
                        currentNode = currentNode.Parent;
                    }
                }

                // get indexes node
                TreeNode nodeIdxs = currentNode.Nodes[MainForm.KeyIdxs];
                // Selecting the node and copying it into currentNode keeps both pointing at the
                // indexes node when Add runs.
                this.mainTreeView.SelectedNode = nodeIdxs;  
                currentNode = this.mainTreeView.SelectedNode;
                
                tableObjectsManagerForm.Add();
            }
            catch { }
        }

        /// <summary>
        /// Deletes the index named by the selected tree node from the current table schema's table,
        /// using the shared database handle.
        /// </summary>
        private void DropIndex()
        {
            tableObjectsManagerForm.Delete(database, currentTableSchema.Name, this.mainTreeView.SelectedNode.Text, TypeOfInfo.Indexes);
        }

        /// <summary>
        /// Same walk as CreateIndex but targets the constraints node; unlike CreateIndex there is
        /// no try/catch, so exceptions from the walk or Add reach the caller.
        /// </summary>
        private void CreateConstraint()
        {
            // Returning early on a null current node keeps the loop below from dereferencing null
            // on its first test.
            if (currentNode == null) return;
                      
                // jump to the tables node 
            while (currentNode.Name != MainForm.KeyTbl)
            {
                if (currentNode.PrevNode != null)
                {
                    currentNode = currentNode.PrevNode;
                }
                else
                {
                    currentNode = currentNode.Parent;
                }
            }

                // get constraints node
            TreeNode nodeConstrs = currentNode.Nodes[MainForm.KeyConstrs];
            this.mainTreeView.SelectedNode = nodeConstrs;
            currentNode = this.mainTreeView.SelectedNode;
            
            tableObjectsManagerForm.Add();
        }

        /// <summary>
        /// Deletes the constraint named by the selected tree node on the current table.
        /// </summary>
        private void DropConstraint()
        {
            tableObjectsManagerForm.Delete(database, currentTableSchema.Name, this.mainTreeView.SelectedNode.Text, TypeOfInfo.Constraints);
        }

        /// <summary>
        /// Same walk as CreateIndex, targeting the foreign keys node; failures are swallowed by the
        /// empty catch.
        /// </summary>
        private void CreateFK()
        {
            try
            {
                // jump to the tables node 
                while (currentNode.Name != MainForm.KeyTbl)
                {
                    if (currentNode.PrevNode != null)
                    {
                        currentNode = currentNode.PrevNode;
                    }
                    else
                    {
                        currentNode = currentNode.Parent;
                    }
                }

                // get foreign keys node
                TreeNode nodeFKeys = currentNode.Nodes[MainForm.KeyFKeys];
                this.mainTreeView.SelectedNode = nodeFKeys;
                currentNode = this.mainTreeView.SelectedNode;

                tableObjectsManagerForm.Add();
            }
            catch { }
        }

        /// <summary>
        /// Chooses which table owns the foreign key before deleting it.
        /// </summary>
        private void DropFK()
        {
            string tableName = currentTableSchema.Name;
            // In the relationship view the table is read from the list view instead of the schema:
            // the second item's value column, so that view must have at least two items with a
            // sub-item each.
            if (currentInfo == TypeOfInfo.Relationship)
            {
                tableName = this.listViewMain.Items[1].SubItems[1].Text;
            }
            tableObjectsManagerForm.Delete(database, tableName, this.mainTreeView.SelectedNode.Text, TypeOfInfo.ForeighKeys);
        }

        private void FillPropertyTable(DataTable table, TypeOfInfo typeOfInfo)
        {
            // Existing rows are cleared first, so the table only ever holds rows for the requested
            // info type.
            table.Rows.Clear();
            switch (typeOfInfo)
            {
                // Table case: name and description come from the cached schema; the row count
                // needs an opened table.
                case TypeOfInfo.Table:
                    table.Rows.Add(new object[]{"Table Name", currentTableSchema.Name});
                    table.Rows.Add(new object[]{"Table Description", currentTableSchema.Description});

                    try
                    {
                        // open table for geting row's number
                        using (IVistaDBTable t = database.OpenTable(currentTableSchema.Name, true, ReadOnly))
                        {
                            table.Rows.Add(new object[]{"Row Count", t.RowCount.ToString()});
                        }
                    }
                    catch (VistaDBException exc)
                    {
                        // On failure the name and description rows are already added; only the row
                        // count row is missing.
                        MessageBox.Show(exc.Message);
                    }
                    break;

                case TypeOfInfo.Tables:
                    // One row per table with its name and row count; a table that fails to open
                    // shows an error and is skipped while the rest are still listed.
                    ArrayList tableArr = database.EnumTables();
                    // get info about tables form each table
                    foreach (string item in tableArr)
                    {
                        try
                        {
                            using (IVistaDBTable t = database.OpenTable(item, true, ReadOnly))
                            {
                                table.Rows.Add(new Object[] {t.Name, t.RowCount.ToString()});
                            }
                        }
                        catch (VistaDBException exc)
                        {
                            MessageBox.Show(exc.Message,
                                            "Table Open Error",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error
                                           );
                        }
                    }
                    break;

                case TypeOfInfo.Columns:
                    // Each column produces seven values, so the DataTable passed in must have at
                    // least seven columns for this case; the fifth value is always false.
                    foreach (IVistaDBColumnAttributes colAttr in currentTableSchema)
                    {
                        table.Rows.Add(new Object[] {
                                           colAttr.Name,
                                           colAttr.Type.ToString(),
                                           colAttr.MaxLength,
                                           colAttr.IsNull,
                                           false,
                                           colAttr.Caption,
                                           colAttr.Description
                                       }
                        );
                    }
                    break;

                case TypeOfInfo.Column:
                    try
                    {
                        // The column is found by the selected tree node's text, so a column node
                        // must be selected.
                        IVistaDBColumnAttributes colAttr = currentTableSchema[this.mainTreeView.SelectedNode.Text];
                        table.Rows.Add(new Object[] {"Caption", colAttr.Caption});
                        table.Rows.Add(new Object[] {"Type", colAttr.Type.ToString()});
                        table.Rows.Add(new Object[] {"Width", colAttr.MaxLength});
                        table.Rows.Add(new Object[] {"Code Page", colAttr.CodePage.ToString()});
                        table.Rows.Add(new Object[] {"Default Value", colAttr.Value});
                        // Only the parameter name is supplied, so the Value cell for this row
                        // stays empty.
                        table.Rows.Add(new Object[] {"Use Default Value In Update"});
                        table.Rows.Add(new Object[] {"Allow Null", colAttr.AllowNull});
                        table.Rows.Add(new Object[] {"Description", colAttr.Description});
                        table.Rows.Add(new Object[] {"Extended type", colAttr.ExtendedType});
                        table.Rows.Add(new Object[] {"Packed", colAttr.Packed});
                        table.Rows.Add(new Object[] {"Read Only", colAttr.ReadOnly});
                        table.Rows.Add(new Object[] {"Encrypted", colAttr.Encrypted});
                        table.Rows.Add(new Object[] {"Hidden", null});
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                    break;

                // Unlisted info types leave the table empty after the clear above; the index cases
                // below have the same effect by returning.
                default:
                    break;

                case TypeOfInfo.Indexes:
                case TypeOfInfo.Index:
                    return;
            }
        }

        /// <summary>
        /// Writes file-level database details into the given list view as parameter and value rows
        /// under a single group.
        /// </summary>
        public void GetDatabaseInfo(System.Windows.Forms.ListView listView)
        {
            try
            {
                // With no database open the list view is left untouched, including its previous
                // items.
                if (database == null) return;

                listView.Items.Clear();
                // A new group is added on every call; only items are cleared, not groups.
                ListViewGroup lvGroup = listView.Groups.Add("file", "Data File Information");
                ListViewItem lvItem;

                // Name
                lvItem = listView.Items.Add("Database path");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add(fileName);

                // Size
                FileInfo fi = new FileInfo(fileName);
                lvItem = listView.Items.Add("Database size");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add(fi.Length.ToString("N0") + " bytes");

                // Locale 
                lvItem = listView.Items.Add("Locale");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add(database.Culture.DisplayName);
                // Sorting
                lvItem = listView.Items.Add("Sorting");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add("Default");
                // Case sensitive
                lvItem = listView.Items.Add("Case Sensitive");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add(database.CaseSensitive.ToString());

                // Description
                lvItem = listView.Items.Add("Description");
                lvItem.Group = lvGroup;
                lvItem.SubItems.Add(database.Description);

                // Page size
                lvItem = listView.Items.Add("Page size");
                lvItem.Group = lvGroup;
                // The page size value is printed as stored with a " Kb" suffix appended.
                lvItem.SubItems.Add(database.PageSize.ToString() + " Kb");

                // Resize both columns to their content
                listView.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                listView.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            catch(Exception ex)
            {
                // The OK and Cancel buttons both just close the message; the result is not used.
                MessageBox.Show(ex.Message,
                                Application.ProductName, 
                                MessageBoxButtons.OKCancel, 
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Show information about current table
        /// </summary>
        public void GetTableProperty()
        {
            // Only VistaDBException is handled; other exceptions from the list view or schema
            // propagate.
            try
            {
                // PrepareListView with updateColumns false still rebuilds Parameter and Value
                // columns for the Table type, since that case ignores the flag.
                this.PrepareListView(TypeOfInfo.Table, false);

                ListViewItem lvItem;

                // table Name
                lvItem = listViewMain.Items.Add("Table Name");
                // Group index 1 is assumed to exist in listViewMain and to be the table group.
                lvItem.Group = listViewMain.Groups[1];
                lvItem.SubItems.Add(currentTableSchema.Name);

                // table description
                lvItem = listViewMain.Items.Add("Table Description");
                lvItem.Group = listViewMain.Groups[1];
                lvItem.SubItems.Add(currentTableSchema.Description);

                // Row Count
                lvItem = listViewMain.Items.Add("Row Count");
                lvItem.Group = listViewMain.Groups[1];
                // The table is opened read-only just to read RowCount, formatted with thousands
                // separators, and disposed straight after.
                using (IVistaDBTable t = database.OpenTable(currentTableSchema.Name, true, true))
                {
                    lvItem.SubItems.Add(t.RowCount.ToString("N0"));
                }
            }
            catch (VistaDBException exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Shows one view's details plus its SELECT text in a read-only text box overlaid on the
        /// list view.
        /// </summary>
        public void GetViewInformation()
        {
            // The list view is reset before the selection check, so a missing selection leaves an
            // empty Parameter and Value list.
            this.PrepareListView(TypeOfInfo.View, false);
            // get view name
            if (this.mainTreeView.SelectedNode == null) return;
            string viewName = this.mainTreeView.SelectedNode.Text;
            // get information and sql definition for selected view
            DataTable infoTable = LoadViewsInformation(null, false);
            if (infoTable == null) return;
            // Single quotes are doubled for the DataTable filter expression, so a view named
            // O'Brien becomes VIEW_NAME = 'O''Brien'.
            DataRow[] rows = infoTable.Select("VIEW_NAME = '" + viewName.Replace("'", "''") + "'");
            if (rows == null || rows.Length == 0) return;

            // Only the first matching row is used if several share the name.
            DataRow viewRow = rows[0];
            string viewDefinition = viewRow["VIEW_DEFINITION"].ToString();
            string selectCommand = viewRow["SELECT_COMMAND"].ToString();
            string description = viewRow["DESCRIPTION"].ToString();
            string aliases = viewRow["COLUMN_NAMES"].ToString();
            // Convert.ToBoolean throws on values it cannot convert; this method has no try/catch,
            // so such an error reaches the caller.
            bool updatable = Convert.ToBoolean(viewRow["IS_UPDATABLE"]);
            bool syntaxValid = Convert.ToBoolean(viewRow["IS_CORRECT"]);
            // fill difference fields
            ListViewItem lvItem;
            // Name
            lvItem = listViewMain.Items.Add("Name");
            // Group index 10 is assumed to be the view group defined on listViewMain.
            lvItem.Group = listViewMain.Groups[10];
            lvItem.SubItems.Add(viewName);
            // Updateble
            lvItem = listViewMain.Items.Add("Updateable?");
            lvItem.Group = listViewMain.Groups[10];
            lvItem.SubItems.Add(updatable ? "Yes" : "No");
            // Syntax Valid
            lvItem = listViewMain.Items.Add("Syntax valid?");
            lvItem.Group = listViewMain.Groups[10];
            lvItem.SubItems.Add(syntaxValid ? "Yes" : "No");
            // Column alias count
            lvItem = listViewMain.Items.Add("Column Alias Count");
            lvItem.Group = listViewMain.Groups[10];
            // The count is the number of comma-separated parts, so "a,b,c" shows 3 and an empty or
            // null list shows 0.
            lvItem.SubItems.Add(string.IsNullOrEmpty(aliases) ? "0" : aliases.Split(new char[]{','}).Length.ToString());
            // Column aliases
            lvItem = listViewMain.Items.Add("Column Aliases");
            lvItem.Group = listViewMain.Groups[10];
            lvItem.SubItems.Add(aliases);
            // Description
            lvItem = listViewMain.Items.Add("Description");
            lvItem.Group = listViewMain.Groups[10];
            lvItem.SubItems.Add(description);
            // sql statement
            Rectangle r = lvItem.SubItems[0].Bounds;
            // The text box is created once and reused, parented to the list view so it moves with
            // it.
            if (sqlTextBox == null)
            {
                sqlTextBox = new TextBox();
                sqlTextBox.BorderStyle = BorderStyle.FixedSingle;
                sqlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                sqlTextBox.ReadOnly = true;
                sqlTextBox.BackColor = Color.White;
                sqlTextBox.Multiline = true;
                sqlTextBox.Parent = listViewMain;
            }
            // The offsets place the box a little right of and below the Description row and shrink
            // it to fit inside the list view's client area.
            sqlTextBox.Left = r.Left + 13;
            sqlTextBox.Top = r.Bottom + 11;
            sqlTextBox.Width = listViewMain.ClientRectangle.Width - 22;
            sqlTextBox.Height = listViewMain.ClientRectangle.Height - r.Bottom - 22;
            // SELECT_COMMAND is shown, not VIEW_DEFINITION, which the Views listing displays
            // instead.
            sqlTextBox.Text = selectCommand;
            sqlTextBox.BringToFront();
            sqlTextBox.Show();
        }

        /// <summary>
        /// Turns a UTF-16 byte array of null-terminated names into one comma-separated string.
        /// </summary>
        private string ParseToAliases(byte[] encodedAliases)
        {
            // A null array gives an empty string rather than an exception.
            if (encodedAliases == null) return string.Empty;
            string aliases = Encoding.Unicode.GetString(encodedAliases, 0, encodedAliases.Length);
            StringBuilder sb = new StringBuilder();
            int top = 0, prev = 0;
            // IndexOf returns -1 when no further null is found, which fails the top > 0 test and
            // ends the loop; a leading null (index 0) also ends it at once.
            while ((top = aliases.IndexOf('\0', top)) < aliases.Length && top > 0)
            {
                // Tracing "a\0bc\0": first null at 1 appends "a, " and moves to 2; next at 4
                // appends "bc, " and moves to 5; no more nulls, so the loop ends and trimming
                // gives "a, bc".
                sb.Append(aliases.Substring(prev, top - prev) + ", ");
                top++;
                prev = top;
            }
            // The trailing separator is removed only when at least one name was appended.
            if (sb.Length >= 2) sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

        /// <summary>
        /// Prepare list view for new information
        /// </summary>
        /// <param name="infoType">current info type</param>
        /// <param name="updateColumns">whether update columns collection</param>
        public void PrepareListView( TypeOfInfo infoType, bool updateColumns )
        {
            // Items, check boxes and context menu are reset for every info type; columns change
            // only in the cases below.
            this.listViewMain.Items.Clear();
            this.listViewMain.CheckBoxes = false;   // hide check boxes
            this.listViewMain.ContextMenuStrip = null;  // hide context menu
            switch (infoType)
            {
                case TypeOfInfo.Tables:
                    this.listViewMain.Columns.Clear();
                    // A width of -2 asks WinForms to size the column to its header, and for the
                    // last column to fill the remaining width.
                    this.listViewMain.Columns.Add("Table", 200);
                    this.listViewMain.Columns.Add("Row Count", -2);
                    break;

                // Tables, Table, Columns, ViewColumns, View and Views always rebuild their columns
                // regardless of updateColumns.
                case TypeOfInfo.Table:
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;

                case TypeOfInfo.Columns:
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Name", 100);
                    this.listViewMain.Columns.Add("Type", 80);
                    this.listViewMain.Columns.Add("Max Length", 80);
                    this.listViewMain.Columns.Add("System Type", 100);
                    this.listViewMain.Columns.Add("Encoding", 175);
                    this.listViewMain.Columns.Add("Null", 40);
                    this.listViewMain.Columns.Add("Identity", 50);
                    this.listViewMain.Columns.Add("Encrypted", 70);
                    this.listViewMain.Columns.Add("Caption");
                    this.listViewMain.Columns.Add("Description", -2);
                    break;

                case TypeOfInfo.Column:
                    // The column property menu is attached even when the columns are kept, since
                    // the reset above removed it.
                    this.listViewMain.ContextMenuStrip = this.contextMenuColProp;
                    // When updateColumns is false the existing columns are kept, so the caller
                    // must know they already match this info type.
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;

                case TypeOfInfo.Constraint:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;
                
                case TypeOfInfo.Index:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;
                
                case TypeOfInfo.Relationship:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;
                
                case TypeOfInfo.Relationships:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Name", 100);
                    this.listViewMain.Columns.Add("Primary Table", 80);
                    this.listViewMain.Columns.Add("Foreign Table", 80);
                    this.listViewMain.Columns.Add("Foreign Key", 80);
                    this.listViewMain.Columns.Add("Update Integrity", 100);
                    this.listViewMain.Columns.Add("Delete Integrity", 100);
                    this.listViewMain.Columns.Add("Description", -2);
                    break;

                case TypeOfInfo.ViewColumn:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;

                case TypeOfInfo.ViewColumns:
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Name", 100);
                    this.listViewMain.Columns.Add("Type", 80);
                    this.listViewMain.Columns.Add("Width", 50);
                    this.listViewMain.Columns.Add("System Type", 100);
                    this.listViewMain.Columns.Add("Code Page", 75);
                    this.listViewMain.Columns.Add("Null", 40);
                    this.listViewMain.Columns.Add("Identity", 50);
                    this.listViewMain.Columns.Add("Encrypted", 70);
                    this.listViewMain.Columns.Add("Caption");
                    this.listViewMain.Columns.Add("Description", -2);
                    break;

                case TypeOfInfo.View:
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;

                case TypeOfInfo.Views:
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Name", 200);
                    this.listViewMain.Columns.Add("Script", 200);
                    this.listViewMain.Columns.Add("Description", -2);
                    break;

                case TypeOfInfo.Assemblies:
                  if (updateColumns == false)
                  {
                      break;
                  }
        
                  this.listViewMain.Columns.Clear();
                  this.listViewMain.Columns.Add("Name", 150);
                  this.listViewMain.Columns.Add("Runtime version", 100);
                  this.listViewMain.Columns.Add("Full Name", -2);
                  break;

                case TypeOfInfo.Assembly:
                  // Check boxes are turned on only when the database is not opened read-only.
                  if (ReadOnly == false)
                  {
                      this.listViewMain.CheckBoxes = true;   // show check boxes
                  }

                  if (updateColumns == false)
                  {
                      break;
                  }
                  this.listViewMain.Columns.Clear();
                  this.listViewMain.Columns.Add("CLR Name", 180);
                  this.listViewMain.Columns.Add("Full Hosted Name", 200);
                  this.listViewMain.Columns.Add("CLR Signature", 400);
                  this.listViewMain.Columns.Add("Description", -2);
                  break;
        
               case TypeOfInfo.ClrProc:
                    if (updateColumns == false)
                    {
                        break;
                    }
                    this.listViewMain.Columns.Clear();
                    this.listViewMain.Columns.Add("Parameter", 150);
                    this.listViewMain.Columns.Add("Value", -2);
                    break;
            }
        }

        /// <summary>
        /// Lists every table with its row count under group 0, using image index 5 for each item.
        /// </summary>
        public void GetTablesProperty()
        {
            try
            {
                this.PrepareListView(TypeOfInfo.Tables, false);
                // Clears items again; PrepareListView has already done this, so it has no extra
                // effect.
                listViewMain.Items.Clear();
                ArrayList arrTbl = database.EnumTables();
                ListViewItem lvItem;
                IVistaDBTable table;
                foreach (object item in arrTbl)
                {
                    lvItem = listViewMain.Items.Add(item.ToString(), 5);
                    lvItem.Group = listViewMain.Groups[0];
                    // Opened read-only; the finally block disposes each table even if reading
                    // RowCount throws.
                    table = database.OpenTable(item.ToString(), true, true);
                    try
                    {
                        lvItem.SubItems.Add(table.RowCount.ToString("N0"));
                    }
                    finally
                    {
                        table.Dispose();
                    }
                }
            }
            catch (VistaDBException exc)
            {
                MessageBox.Show(exc.Message, 
                                "DataBuilder",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs a query through a temporary ADO.NET connection and returns the result; null
        /// viewName lists all views, otherwise loadData picks the view's rows or its column
        /// metadata.
        /// </summary>
        private DataTable LoadViewsInformation(string viewName, bool loadData)
        {
            // Set only when a DDA database was open, so the finally block reopens it only in that
            // case.
            bool reopenDbLater = false;
            DataTable dt = new DataTable();
            try
            {
                if (database != null)
                {
                    // The DDA handle is disposed before the ADO connection opens the same file.
                    reopenDbLater = true;
                    database.Dispose();
                    database = null;
                }
                using (VistaDBConnection connection = new VistaDBConnection())
                {
                    VistaDBConnectionStringBuilder builder = new VistaDBConnectionStringBuilder();
                    // The connection reuses the form's file name, access mode and password, so it
                    // opens the same file the DDA handle had.
                    builder.DataSource = fileName;
                    builder.OpenMode = AccessMode;
                    builder.Password = password;
                    connection.ConnectionString = builder.ConnectionString;
                    connection.Open();
                    string sql = string.Empty;
                    if (viewName == null) sql = "SELECT * FROM GetViews()";
                    else
                    {
                        // Closing brackets are doubled inside the bracketed name, so a view called
                        // a]b becomes [a]]b].
                        if (loadData) sql = "SELECT * FROM [" + viewName.Replace("]", "]]") + "]";
                        else sql = "SELECT * FROM GetViewColumns('" + viewName.Replace("'", "''") + "')";
                    }
                    using (VistaDBCommand command = new VistaDBCommand(sql, connection))
                    using (VistaDBDataAdapter adapter = new VistaDBDataAdapter(command))
                    {
                        // The adapter fills dt in place, so on any failure dt is still returned,
                        // possibly empty.
                        adapter.Fill(dt);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Reopening happens in finally so the database field is restored even when the
                // query failed.
                if (reopenDbLater)
                {
                    database = connection.OpenDatabase(fileName, AccessMode, password);
                }
            }
            // A new DataTable is created at the start, so the returned value is never null.
            return dt;
        }

        /// <summary>
        /// Lists every view with its definition and description under group 9, using image index 9.
        /// </summary>
        public void GetViewsInformation()
        {
            try
            {
                this.PrepareListView(TypeOfInfo.Views, false);
                DataTable views = LoadViewsInformation(null, false);
                if (views == null)
                {
                    MessageBox.Show("Can't load views information", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // One list item per row returned by GetViews(); an empty result leaves the list
                // empty.
                foreach (DataRow row in views.Rows)
                {
                    string viewName = row["VIEW_NAME"].ToString();
                    string viewScript = row["VIEW_DEFINITION"].ToString();
                    string viewDescript = row["DESCRIPTION"].ToString();
                    // add row to the list view
                    ListViewItem lvItem = listViewMain.Items.Add(viewName, 9);
                    lvItem.Group = listViewMain.Groups[9];
                    lvItem.SubItems.Add(viewScript);
                    lvItem.SubItems.Add(viewDescript);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows one column's properties and enables or disables the column context menu items to
        /// match its identity, default value and type.
        /// </summary>
        public void GetColumnProperty(bool updateColumns)
        {
            try
            {
                // updateColumns controls whether the Parameter and Value columns are rebuilt; the
                // context menu is attached either way.
                this.PrepareListView( TypeOfInfo.Column, updateColumns );

                // get column schema for current table
                IVistaDBColumnAttributes colAttr = currentTableSchema[this.mainTreeView.SelectedNode.Text];;

                // get identity information for current table
                IVistaDBIdentityInformation identity = currentTableSchema.Identities[this.mainTreeView.SelectedNode.Text];

                // get default value for current table
                IVistaDBDefaultValueInformation defVal = currentTableSchema.Defaults[this.mainTreeView.SelectedNode.Text];

                // add Data Type info       
                ListViewItem lvItem = listViewMain.Items.Add("Type");
                // Group index 3 is assumed to be the column group on listViewMain.
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.Type.ToString());

                // add Data Width if needed
                int widthVal = colAttr.ExtendedType ? (colAttr.MaxLength * database.PageSize) : colAttr.MaxLength;
                if (widthVal > 0)
                {
                    lvItem = listViewMain.Items.Add("Max Length");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(widthVal.ToString());
                }

                // add System Type
                lvItem = listViewMain.Items.Add("System Type");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.SystemType.ToString());

                // add Code Page if available
                var codePage = colAttr.CodePage;
                // Only positive code pages get an Encoding row, for example 1252 shows the
                // encoding's name followed by " (1252)".
                if (codePage > 0)
                {
                    lvItem = listViewMain.Items.Add("Encoding");
                    lvItem.Group = this.listViewMain.Groups[3];
                    // Encoding.GetEncoding throws for a code page the runtime does not support;
                    // the outer catch then shows the message and later rows are not added.
                    lvItem.SubItems.Add(Encoding.GetEncoding(codePage).EncodingName + 
                    " (" + codePage + ')');
                }

                // add Allow Null parameter
                lvItem = listViewMain.Items.Add("Allow Null");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.AllowNull ? "Yes" : "No");

                // Identity and default menu items are exclusive here: an identity column enables
                // drop identity and disables set default, a non-identity column the reverse.
                if (identity != null)
                {
                    // if column is identity then enable data droping from the column
                    this.dropIdentityToolStripMenuItem.Enabled = true;
                    this.setDefaultValueToolStripMenuItem.Enabled = false;

                    // add identity seed value
                    lvItem = listViewMain.Items.Add("Identity Seed Value");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(identity.SeedValue);

                    // add identity step expression
                    lvItem = listViewMain.Items.Add("Identity Step Expression");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(identity.StepExpression);
                }
                else
                {
                    this.dropIdentityToolStripMenuItem.Enabled = false;
                    this.setDefaultValueToolStripMenuItem.Enabled = true;
                }

                // Drop default is enabled only when a default exists; set default was already
                // decided by the identity test above.
                if (defVal != null)
                {
                    // if column has default value then enable data droping from the column
                    this.dropDefaultValueToolStripMenuItem.Enabled = true;

                    // add default value expression
                    lvItem = listViewMain.Items.Add("Default Value Expression");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(defVal.Expression.ToString());

                    // add default value use to excploitation
                    lvItem = listViewMain.Items.Add("Use Default Value In Update");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(defVal.UseInUpdate.ToString());
                }
                else
                {
                    this.dropDefaultValueToolStripMenuItem.Enabled = false;
                }

                // add encrypted embed info
                lvItem = listViewMain.Items.Add("Encrypted");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.Encrypted ? "Yes" : "No");

                // add column caption
                lvItem = listViewMain.Items.Add("Caption");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.Caption);
                
                // add column description
                lvItem = listViewMain.Items.Add("Description");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.Description);

                // add readonly
                lvItem = listViewMain.Items.Add("Read Only");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.ReadOnly ? "Yes" : "No");

                // add packed flag if column type is : Text, NText or Image
                if (colAttr.Type == VistaDBType.Text || colAttr.Type == VistaDBType.NText ||
                    colAttr.Type == VistaDBType.Image)
                {
                    lvItem = listViewMain.Items.Add("Packed");
                    lvItem.Group = this.listViewMain.Groups[3];
                    lvItem.SubItems.Add(colAttr.Packed ? "Yes" : "No");
                }

                // Set identity is offered only for SmallInt, Int and BigInt columns, independent
                // of whether an identity already exists.
                if (colAttr.Type == VistaDBType.SmallInt || colAttr.Type == VistaDBType.Int || colAttr.Type == VistaDBType.BigInt)
                {
                    this.setIdentityToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.setIdentityToolStripMenuItem.Enabled = false;
                }

                // add extended type info
                lvItem = listViewMain.Items.Add("Extended Type");
                lvItem.Group = this.listViewMain.Groups[3];
                lvItem.SubItems.Add(colAttr.ExtendedType ? "Yes" : "No");
            }
            catch (Exception e)
            {
                // Any exception is shown and the rows added before it stay in the list view.
                MessageBox.Show(e.Message);
            }
        }
        #endregion
    }
}
