/*
 * Connects tree-view selection and menu, toolbar and context-menu clicks in the main window to
 * schema work on an open VistaDB database: tables, columns, views, indexes, constraints, foreign
 * keys, assemblies and CLR procedures. The handlers share form fields such as database,
 * currentNode, currentTableSchema, fileName, password and AccessMode, and after a change they
 * clear and refill the affected tree branch so it shows the database again. Editors open as
 * modeless child forms stored in childForms under their caption, with a Window-menu item of the
 * same name, so each caption has at most one open editor. Work that goes through SQL or needs the
 * file to itself first closes whichever handle is open, either the DDA database object or
 * sqlConnection, and reopens it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using VistaDB.Provider;
using System.Resources;
using System.Reflection;

namespace DataBuilder
{
    public partial class MainForm : Form
    {
        #region "Events"

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is given the runtime type of the engine object and is disposed as soon as
            // the modal dialog returns.
            using (AboutForm f = new AboutForm(engine.GetType()))
            {
                f.ShowDialog();
            }
        }
        
        private void mainTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Runs while the outgoing node is still selected; AfterSelect later calls
            // OnSelectedNode(true) for the incoming node, so the false/true calls always come in
            // pairs around a selection change.
            OnSelectedNode(false);
            // The SQL text box is left visible only for a view node, because the view editor reads
            // sqlTextBox.Text as the view's current SQL when altering it.
            if (e.Node.Name != MainForm.KeyView)
            {
                HideSqlTextBox();
            }
        }

        private void toolStripDropTableButton_Click(object sender, EventArgs e)
        {
            // currentNode was stored by AfterSelect, and it is removed from the tree only when
            // DropTable reports success, so a cancelled or failed drop leaves the tree as it was.
            if (DropTable())
            {
                currentNode.Remove();
            }
        }

        private void toolStripMngIndexButton_Click(object sender, EventArgs e)
        {
            // This handler and the ones below are thin forwarders: the toolbar, main menu and
            // context menu each have their own item, but all of them call the same index,
            // constraint and foreign-key routines, so behaviour changes belong in those routines.
            CreateIndex();
        }

        private void toolStripDelIndex_Click(object sender, EventArgs e)
        {
            DropIndex();
        }

        private void toolStripMngConstraintsButton_Click(object sender, EventArgs e)
        {
            CreateConstraint();
        }

        private void toolStripDelConstraint_Click(object sender, EventArgs e)
        {
            DropConstraint();
        }

        private void toolStripMngFKButton_Click(object sender, EventArgs e)
        {
            CreateFK();
        }

        private void toolStripDelFK_Click(object sender, EventArgs e)
        {
            DropFK();
        }

        private void createNewIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateIndex();
        }

        private void DelIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DropIndex();
        }

        private void manageConstraintsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateConstraint();
        }

        private void deleteConstraintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DropConstraint();
        }

        private void CreateFKMenuItem_Click(object sender, EventArgs e)
        {
            CreateFK();
        }

        private void deleteFKToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DropFK();
        }

        private void cmCreateIdx_Click(object sender, EventArgs e)
        {
            CreateIndex();
        }

        private void toolStripMenuItemdelIndex_Click(object sender, EventArgs e)
        {
            DropIndex();
        }

        private void cmCreateConstr_Click(object sender, EventArgs e)
        {
            CreateConstraint();
        }

        private void toolStripMenuItemDelConstr_Click(object sender, EventArgs e)
        {
            DropConstraint();
        }

        private void manageForeignKeysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateFK();
        }

        private void deleteForeignKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DropFK();
        }

        private void DelAlltoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Two separate menu items raise this same operation.
            DeleteAllRecords();
        }

        private void toolStripMenuItemDelAll_Click(object sender, EventArgs e)
        {
            DeleteAllRecords();
        }

        private void setIdentityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both a loaded table schema and a selected node are required; the selected node's
            // text is passed as the column name, together with the current table's name.
            if (currentTableSchema != null && mainTreeView.SelectedNode != null)
            {
                SetIdentity(currentTableSchema.Name, mainTreeView.SelectedNode.Text);
            }
        }

        private void dropIdentityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentTableSchema != null && mainTreeView.SelectedNode != null)
            {
                DropIdentity(currentTableSchema.Name, mainTreeView.SelectedNode.Text);
            }
        }

        private void setDefaultValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentTableSchema != null && mainTreeView.SelectedNode != null)
            {
                SetDefaultValue(currentTableSchema.Name, mainTreeView.SelectedNode.Text);
            }
        }

        private void dropDefaultValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentTableSchema != null && mainTreeView.SelectedNode != null)
            {
                DropDefaultValue(currentTableSchema.Name, mainTreeView.SelectedNode.Text);
            }
        }
        
        private void listViewMain_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // listViewReady doubles as a re-entry guard: setting item.Checked inside this handler
            // raises ItemChecked again, and the nested call returns here at once because the flag
            // is false at that moment. Events are also ignored unless an assembly node is
            // selected, since only then do list items stand for methods of that assembly.
            if (!this.listViewReady || this.mainTreeView.SelectedNode.Name != MainForm.KeyAss)
            {
                return;
            }
            try
            {
                this.listViewReady = false;
                ListViewItem item = e.Item;
                string assembly = mainTreeView.SelectedNode.Text;
                if (item.Checked)
                {
                    // Checking an item registers a CLR procedure named after the item text, with
                    // sub-item 1 used both as the method name and as the description, against the
                    // assembly named by the selected node.
                    if (!CreateCLRProcedure(e.Item.Text, e.Item.SubItems[1].Text, assembly, e.Item.SubItems[1].Text))
                    {
                        listViewReady = false;
                        // Registration failed, so the check mark is turned back to match the
                        // database; the guard flag keeps this toggle from calling
                        // CreateCLRProcedure again.
                        item.Checked = !item.Checked;
                    }
                }
                else
                {
                    // A string sender with EventArgs.Empty selects DropCLRProc's name-based path,
                    // so the procedure is dropped by the item's text and not by the tree
                    // selection.
                    DropCLRProc(e.Item.Text, EventArgs.Empty);
                }
                item = null;
            }
            catch
            {
            }
            finally
            {
                // Restored in finally so later user clicks are handled again even when
                // registration or unregistration throws.
                this.listViewReady = true;
            }
        }

        private void cmAlterIdx_Click(object sender, EventArgs e)
        {
            // Hands the selected node's text to the objects-manager form as the index name, with
            // the current table's name.
            this.tableObjectsManagerForm.Delete(this.database, currentTableSchema.Name, this.mainTreeView.SelectedNode.Text, TypeOfInfo.Indexes);
        }

        private void GenerateVSQLScript(object sender, EventArgs e)
        {
            // The DDA database is closed so that SQLScriptForm can open the same file itself with
            // the same password and access mode, and is reopened in finally once the modal dialog
            // returns.
            if (database == null) return;
            // Selection moves to the first root node while the database is still open, so the
            // selection handlers run before the file is closed.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            // Checked again after the selection change, and also leaves when the database object
            // exists but is already closed.
            if (database == null || database.IsClosed)
                return;

            try
            {
                database.Close();
                
                using (SQLScriptForm f = new SQLScriptForm(this.fileName,this.password,AccessMode))
                  f.ShowDialog();                
            }
            finally
            {
                try
                {
                    // If reopening throws, ClearDatabase is called so the form does not keep a
                    // closed database object.
                    database = connection.OpenDatabase(fileName, AccessMode, password);
                }
                catch
                {
                    ClearDatabase();
                }
            }
        }

        private void DropColumn(object sender, EventArgs e)
        {
            // The column is removed from the in-memory currentTableSchema first and AlterTable
            // then rewrites the table from that schema; the tree node is removed only after both
            // steps succeed.
            string columnName = "";
            try
            {
                columnName = mainTreeView.SelectedNode.Text;
                if (MessageBox.Show("Drop column " + columnName + '?', Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                currentTableSchema.DropColumn(columnName);
                database.AlterTable(currentTableSchema.Name, currentTableSchema);
                this.mainTreeView.SelectedNode.Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void mainTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // currentNode keeps the node for later handlers such as table drop, DropView and the
            // CLR procedure refreshes, which use it and not the live selection.
            currentNode = mainTreeView.SelectedNode;
            // Node Name holds a kind key, not the object's name; each kind picks a view such as an
            // info grid, the SQL window, a data window or the objects manager, and an unknown key
            // leaves the current view as it is.
            switch (currentNode.Name)
            {
                case MainForm.KeyDb:
                    ShowDatabaseInfo();
                    break;
                case MainForm.KeySQL:
                    ShowSQLWnd();
                    break;
                case MainForm.KeyTbls:
                    ShowInfoGrid(TypeOfInfo.Tables);
                    break;
                case MainForm.KeyTbl:
                    ShowInfoGrid(TypeOfInfo.Table);
                    break;
                case MainForm.KeyData:
                    ShowDataWnd();
                    break;
                case MainForm.KeyColumns:
                    ShowInfoGrid(TypeOfInfo.Columns);
                    break;
                case MainForm.KeyColumn:
                    ShowInfoGrid(TypeOfInfo.Column);
                    break;
                case MainForm.KeyConstrs:
                    ShowTableObjectsManager(TypeOfInfo.Constraints);
                    break;
                case MainForm.KeyConstr:
                    ShowInfoGrid(TypeOfInfo.Constraint);
                    break;
                case MainForm.KeyIdxs:
                    ShowTableObjectsManager(TypeOfInfo.Indexes);
                    break;
                case MainForm.KeyIdx:
                    ShowInfoGrid(TypeOfInfo.Index);
                    break;
                case MainForm.KeyFKeys:
                    ShowTableObjectsManager(TypeOfInfo.ForeighKeys);
                    break;
                case MainForm.KeyViews:
                    ShowInfoGrid(TypeOfInfo.Views);
                    break;
                case MainForm.KeyView:
                    ShowInfoGrid(TypeOfInfo.View);
                    break;
                case MainForm.KeyViewColumns:
                    ShowInfoGrid(TypeOfInfo.ViewColumns);
                    break;
                case MainForm.KeyViewCol:
                    ShowInfoGrid(TypeOfInfo.ViewColumn);
                    break;
                case MainForm.KeyViewData:
                    ShowViewDataGrid();
                    break;
                case MainForm.KeyRel:
                    ShowInfoGrid(TypeOfInfo.Relationship);
                    break;
                case MainForm.KeyRels:
                    ShowInfoGrid(TypeOfInfo.Relationships);
                    break;
                case MainForm.KeyAssms:
                    ShowInfoGrid(TypeOfInfo.Assemblies);
                    break;
                case MainForm.KeyAss:
                    ShowInfoGrid(TypeOfInfo.Assembly);
                    break;
                case MainForm.KeyProc:
                    ShowInfoGrid(TypeOfInfo.ClrProc);
                    break;
                default:
                    break;
            }
            // Focus is returned to the tree so keyboard navigation keeps working after a view
            // switch, and OnSelectedNode(true) runs last, once the new view is in place.
            if (!mainTreeView.Focused) mainTreeView.Focus();
            OnSelectedNode(true);
        }

        /// <summary>
        /// An attached DataError handler with an empty body stops DataGridView from showing its
        /// default error dialog for bad cell values.
        /// </summary>
        private void GridDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        #endregion 

        #region "Public Methods"
        
        public bool CreateTable(IVistaDBTableSchema tblSchema, string name)
        {
            // The schema is renamed before CreateTable, so the name typed in the editor wins over
            // the one given when the schema was made. A VistaDBException shows its message and
            // returns false; any other exception returns false without a message. The finally
            // block refills the whole tree on success and on failure.
            try
            {
                tblSchema.Name = name;
                database.CreateTable(tblSchema, false, false);
                return true;
            }
            catch (VistaDBException e)
            {
                MessageBox.Show(e.Message, "Create Table Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                this.FillTreeView();
            }
        }
        
        /// <summary>
        /// When copySchemaFlag is set, this creates a new table from the schema under the new name
        /// instead of altering the old one. The flag is reset on that path's success, and by the
        /// next Alter Table click. A null newTblName keeps the current name.
        /// </summary>
        public bool AlterTable(IVistaDBTableSchema tblSchema, string newTblName)
        {
            try
            {
                // The old name is captured before renaming because AlterTable finds the table by
                // its existing name; for example renaming Orders to Orders2 calls
                // AlterTable("Orders", schema named Orders2).
                string oldTable = tblSchema.Name;
                if (newTblName != null) tblSchema.Name = newTblName;

                if (copySchemaFlag)
                {
                    // The copy path leaves the source table untouched and creates a new table from
                    // the edited schema, then clears the flag so a later save from the same editor
                    // alters instead of creating again.
                    database.CreateTable(tblSchema, true, false);
                    copySchemaFlag = false;
                }
                else
                {
                    database.AlterTable(oldTable, tblSchema);
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Alter table Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                FillTreeView();
                // The tree is refilled on success and on failure; when the data grid is the
                // current view, dataForm is hidden and shown again after that refill.
                if (currentInfo == TypeOfInfo.Data)
                {
                    dataForm.Hide();
                    dataForm.Show();
                }
            }
            // Reached only after an exception, once its message has been shown.
            return false;
        }

        /// <summary>
        /// The clicked item's caption decides the mode; the Table menu's copy item has a caption of
        /// its own. "Copy structure" is handled as an alter that sets copySchemaFlag, which
        /// AlterTable later reads; Alter Table clears it, so a copy that was not saved leaves no
        /// trace.
        /// </summary>
        private void CreateTableForm(object sender, EventArgs e)
        {
            ToolStripItem toolItem = sender as ToolStripItem;
            string mText = toolItem.Text;
            bool alter = false;
            // Modes are told apart by comparing the clicked item's caption with known menu
            // captions; an alter clears any copy left pending from an earlier click.
            if (mText.CompareTo(toolStripMenuItemAlterTbl.Text) == 0)
            {
                alter = true;
                copySchemaFlag = false;
            }
            // The Table menu's copy item is matched by reference because its caption differs from
            // the context menu's copy caption.
            if (mText.CompareTo(cmCopyTblStruct.Text) == 0 || toolItem == copyStructToolStripMenuItem)
            {
                alter = true;
                copySchemaFlag = true;
            }
            if (database == null)
            {
                copySchemaFlag = false;
                return;
            }
            
            if (alter)
            {
                // With no table to copy or alter, no copy is left pending for a later alter.
                if (mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Name.CompareTo(KeyTbl) != 0)
                {
                    copySchemaFlag = false;
                    return;
                }
            }
            
            try
            {
                // CreateChildForm reads copySchemaFlag to choose between the copy and alter
                // captions, so the flag must be set before this call.
                CreateChildForm(TypeOfInfo.Table, alter);
            }
            catch (VistaDBException ex)
            {
                MessageBox.Show(ex.Message, "Table Creating Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch
            {
            }
        }

        private void CreateAssemblyForm(object sender, EventArgs e)
        {
            if (database == null) return;
            try
            {
                CreateChildForm(TypeOfInfo.Assembly, false);
            }
            catch
            {
            }
        }
        
        public bool CreateAssembly(string assemblyName, string asFileName, string description)
        {
            // reopen records that sqlConnection was open on entry, so the finally block can
            // restore that state after the DDA database has been used.
            bool reopen = false;
            try
            {
                if (this.sqlConnection != null)
                {
                    // While the SQL connection is open, AddAssembly cannot go through the DDA
                    // database, so the connection is closed and the database reopened with the
                    // same file name, password and access mode.
                    if (sqlConnection.State == ConnectionState.Open)
                    {
                        sqlConnection.Close();
                        reopen = true;
                        database = connection.OpenDatabase(fileName, AccessMode, password);
                    }
                }
                database.AddAssembly(assemblyName, asFileName, description);
                return true;
            }
            catch (VistaDBException e)
            {
                MessageBox.Show(e.Message, "Create Assembly Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The assemblies folder is taken as the fifth child of the first root node; it is
                // cleared and refilled and its grid shown whether or not the add succeeded.
                currentNode = mainTreeView.Nodes[0].Nodes[4];
                currentNode.Nodes.Clear();
                FillTreeViewNode(TypeOfInfo.Assemblies);
                ShowInfoGrid(TypeOfInfo.Assemblies);
                if (reopen)
                {
                    // Undoes the switch made above: the DDA database is closed again and the SQL
                    // connection reopened.
                    database.Close();
                    sqlConnection.Open();
                }
            }
        }

        public void DropAssembly(object sender, EventArgs args)
        {
            // Works only when an assembly node is selected, and its text is the assembly name.
            if (mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Name.CompareTo(KeyAss) != 0) return;

            string assembly = mainTreeView.SelectedNode.Text;
            if (MessageBox.Show("Do you want to drop assembly " + assembly + " ?", "DataBuilder", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            try
            {
                // Every CLR procedure whose AssemblyName matches is unregistered before
                // DropAssembly is called.
                IVistaDBCLRProcList procList = database.EnumCLRProcs();
                foreach (IVistaDBCLRProc proc in procList)
                {
                    if (proc.AssemblyName.CompareTo(assembly) == 0)
                    {
                        database.UnregisterCLRProc(proc.Name);
                    }
                }
                database.DropAssembly(assembly, false);
            }
            catch (VistaDBException e)
            {
                MessageBox.Show(e.Message, "Delete assembly error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The selected assembly node's parent folder becomes currentNode and is rebuilt;
                // the finally block runs even if unregistration stops partway, so the tree shows
                // whatever remains in the database.
                this.currentNode = mainTreeView.SelectedNode.Parent;
                currentNode.Nodes.Clear();
                FillTreeViewNode(TypeOfInfo.Assemblies);
                ShowInfoGrid(TypeOfInfo.Assemblies);
            }
        }

        private void CreateCLRProcForm(object sender, EventArgs e)
        {
            if (mainTreeView.SelectedNode == null)
                return;
            
            string assembly = string.Empty;
            // The editor can be opened from an assembly node or from one of its procedure nodes;
            // any other selection does nothing.
            if (mainTreeView.SelectedNode.Name.CompareTo(KeyAss) == 0)
            {
                assembly = mainTreeView.SelectedNode.Text;
                int count = mainTreeView.SelectedNode.Nodes.Count;
            }
            else if (mainTreeView.SelectedNode.Name.CompareTo(KeyProc) == 0)
            {
                assembly = mainTreeView.SelectedNode.Parent.Text;
                int count = mainTreeView.SelectedNode.Parent.Nodes.Count;
            }
            else
            {
                return;
            }
            CreateChildForm(TypeOfInfo.ClrProc, false);
        }
    
        public bool CreateCLRProcedure(string procName, string methodName, string assemblyName, string description)
        {
            // Same reopen pattern as CreateAssembly: an open SQL connection is closed, the DDA
            // database used for the registration, and the connection reopened in finally.
            bool reopen = false;
            try
            {
                if (this.sqlConnection != null)
                {
                    if (sqlConnection.State == ConnectionState.Open)
                    {
                        sqlConnection.Close();
                        reopen = true;
                        database = connection.OpenDatabase(fileName, AccessMode, password);
                    }
                }
                database.RegisterCLRProc(
                    procName,
                    methodName,
                    assemblyName,
                    description);
                return true;
            }
            catch (VistaDBException e)
            {
                MessageBox.Show(e.Message, "Create CLR Stored Procedure Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // When currentNode is a procedure node the refresh moves up to its assembly; when
                // an assembly node is selected, as in the list-view check handler, it is refilled
                // directly. Any other currentNode is not refreshed.
                if (currentNode.Name == KeyProc)
                {                    
                    currentNode = currentNode.Parent;
                }
                if (currentNode.Name == KeyAss)
                {
                    currentNode.Nodes.Clear();
                    FillTreeViewNode(TypeOfInfo.Assembly);
                }
                if (reopen)
                {
                    database.Close();
                    sqlConnection.Open();
                }
            }
        }

        /// <summary>
        /// Two calling conventions are used. With EventArgs.Empty and a string sender, the sender is
        /// the procedure name. From a menu item or tool button, the selected node must be a
        /// procedure node.
        /// </summary>
        private void DropCLRProc(object sender, EventArgs e)
        {
            // Which of the two calling conventions from the summary applies is decided by this
            // comparison with EventArgs.Empty.
            string procName = string.Empty;
            if (e == EventArgs.Empty && sender is string)
                procName = sender.ToString();
            else
            {
                if (mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Name.CompareTo(KeyProc) != 0)
                    return;
                procName = this.mainTreeView.SelectedNode.Text;
            }
            try
            {
                database.UnregisterCLRProc(procName);
            }
            catch (VistaDBException ex)
            {
                MessageBox.Show(ex.Message, "Delete CLR procedure error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Same refresh as in CreateCLRProcedure: from a procedure node it moves up to the
                // parent assembly, which is cleared and refilled.
                if (currentNode.Name == KeyProc)
                {
                    currentNode = currentNode.Parent;
                }
                if (currentNode.Name == KeyAss)
                {
                    currentNode.Nodes.Clear();
                    FillTreeViewNode(TypeOfInfo.Assembly);
                }
            }
        }

        private void CreateColumnForm(object sender, EventArgs e)
        {
            ToolStripItem toolItem = sender as ToolStripItem;
            if (toolItem == null || database == null) return;
            bool alter = false;

            // Alter mode is chosen only by matching the alter-column caption, and it also needs a
            // column node selected; any other item opens the add-column editor.
            if (toolItem.Text.CompareTo(cmAlterColumn.Text) == 0)
                alter = true;
            if (alter)
            {
                if  (mainTreeView.SelectedNode == null || 
                    mainTreeView.SelectedNode.Name.CompareTo(KeyColumn) != 0)
                {
                    return;
                }
            }
            try
            {
                CreateChildForm(TypeOfInfo.Column, alter);
            }
            catch
            {
            }
        }

        private void CreateChildForm(TypeOfInfo formType, bool alter)
        {
            // The caption built in the first switch is also the key in childForms and the name of
            // the Window-menu item, so altering two different tables gives two editors while
            // reopening the same one brings the existing editor forward. An unsupported type
            // throws NotSupportedException before any form is created.
            string newChild = String.Empty;
            switch (formType)
            {
                case TypeOfInfo.Table:
                    if (alter)
                        newChild = (copySchemaFlag ? cmCopyTblStruct.Text : cmAlterTbl.Text) + ' ' + mainTreeView.SelectedNode.Text;
                    else
                        newChild = cmCreateTbl.Text;
                    break;
                case TypeOfInfo.View:
                    if (alter)
                        newChild = alterViewToolStripMenuItem.Text + ' ' + mainTreeView.SelectedNode.Text;
                    else
                        newChild = createNewVIewToolStripMenuItem.Text;
                    break;
                case TypeOfInfo.Assembly:
                    newChild = toolStripButtonCreateAss.Text;
                    break;
                case TypeOfInfo.ClrProc:
                    newChild = toolStripButtonCreateCLR.Text;
                    break;
                case TypeOfInfo.Column:
                    if (alter)
                        newChild = cmAlterColumn.Text + ' ' + mainTreeView.SelectedNode.Text;
                    else
                        newChild = cmAddColumn.Text;
                    break;
                default:
                    throw new NotSupportedException("This method doesn't support creating forms for this formType");
            }
            // A null lookup means no editor with this caption is open; otherwise the existing one
            // is activated instead of creating another.
            if (childForms[newChild] == null)
            {
                Form fm = null;
                Image mIx = null;
                switch (formType)
                {
                    case TypeOfInfo.Table:
                        mIx = imageListDBIcons.Images[5];
                        
                        IVistaDBTableSchema tblSchema;
                        if (alter)
                            tblSchema = database.TableSchema(mainTreeView.SelectedNode.Text);
                        else
                            tblSchema = database.NewTable("NewTable" + (database.EnumTables().Count + 1).ToString());
                        
                        CreateTableForm tblF = new CreateTableForm(this, database, tblSchema, alter);

                        fm = tblF;
                        break;
                    case TypeOfInfo.View:
                        mIx = imageListDBIcons.Images[9];
                        CreateViewForm viewF = new CreateViewForm(this, alter);
                        if (alter)
                        {
                            viewF.ViewName = mainTreeView.SelectedNode.Text;
                            viewF.SqlExpression = this.sqlTextBox.Text;
                            // Altering a view takes its description and aliases from rows 5 and 4
                            // of listViewMain and its SQL from sqlTextBox, so the view's info grid
                            // must be the one on display.
                            viewF.Description = this.listViewMain.Items[5].SubItems[1].Text;
                            viewF.Aliases = this.listViewMain.Items[4].SubItems[1].Text;
                        }
                        else
                        {
                            // The children of the third child of the first root node are counted
                            // as existing views: with 2 views the default name is NewView3.
                            viewF.ViewName = "NewView" + (mainTreeView.Nodes[0].Nodes[2].Nodes.Count + 1).ToString();
                        }
                        fm = viewF;
                        break;
                    case TypeOfInfo.Assembly:
                        mIx = imageListDBIcons.Images[10];
                        fm = new CreateAsmForm(this);
                        break;
                    case TypeOfInfo.ClrProc:
                        mIx = imageListDBIcons.Images[11];
                        fm = new CreateCLRProcForm(this);
                        break;
                    case TypeOfInfo.Column:
                        mIx = imageListDBIcons.Images[0];
                        // The column editor gets the shared currentTableSchema, plus the selected
                        // column's name when altering or null when adding.
                        fm = new ColumnEditForm(this, 
                            currentTableSchema, alter ? mainTreeView.SelectedNode.Text : null);
                        break;
                }
            
                // The caption is set before the form is stored, because that caption is its key in
                // childForms and the Window menu.
                fm.Text = newChild;
                childForms.Add(newChild, fm);

                // The Window-menu item is named after the caption, which lets
                // DeleteChildWndFromMainMenu find it by key and ShowChildForm find the form by its
                // text.
                ToolStripItem newWindowTSItem = WndtoolStripMenuItem.DropDownItems.Add(fm.Text, mIx, new EventHandler(ShowChildForm));
                newWindowTSItem.Name = fm.Text;
                fm.Show();
            }
            else
                ((Form)childForms[newChild]).Activate();
        }

        private void CreateViewForm(object sender, EventArgs e)
        {
            // Builds the same view editor as the view branch of CreateChildForm, but directly,
            // with the caption, childForms entry and Window-menu item set up here.
            ToolStripItem toolItem = sender as ToolStripItem;
            if (toolItem == null)
                return;
            bool alter = false;
            if (toolItem.Text.CompareTo(alterViewToolStripMenuItem.Text) == 0)
                alter = true;
            if (this.database == null)
                return;
            if (alter)
            {
                if (this.mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Name.CompareTo(KeyView) != 0)
                {
                    return;
                }
            }
            try
            {
                // The key is the alter caption plus the view name, or the create caption, so each
                // view has at most one alter editor.
                string child = alter ?
                alterViewToolStripMenuItem.Text + ' ' + mainTreeView.SelectedNode.Text : createNewVIewToolStripMenuItem.Text;
                if (childForms[child] == null)
                {
                    CreateViewForm viewF = new CreateViewForm(this, alter);
                    viewF.Text = child;
                    if (alter)
                    {
                        viewF.ViewName = this.mainTreeView.SelectedNode.Text;
                        viewF.SqlExpression = this.sqlTextBox.Text;
                        viewF.Description = this.listViewMain.Items[5].SubItems[1].Text;
                        viewF.Aliases = this.listViewMain.Items[4].SubItems[1].Text;
                    }
                    else
                    {
                        viewF.ViewName = "NewView" + (mainTreeView.Nodes[0].Nodes[2].Nodes.Count + 1).ToString();
                    }
                    childForms.Add(child, viewF);
                    ToolStripItem M = WndtoolStripMenuItem.DropDownItems.Add(viewF.Text, imageListDBIcons.Images[9], new EventHandler(ShowChildForm));
                    M.Name = viewF.Text;
                    viewF.Show();
                }
                else
                {
                    ((CreateViewForm)childForms[child]).Activate();
                }
            }
            catch
            {
            }
        }

        private void ShowChildForm(object sender, EventArgs e)
        {
            // The menu item's text is the childForms key; setting Visible brings back an editor
            // that was hidden rather than closed.
            ToolStripMenuItem toolItem = (ToolStripMenuItem)sender;
            Form fm = childForms[toolItem.Text] as Form;
            if (fm == null)
            {
                return;
            }
            fm.Visible = true;
            fm.Activate();
        }

        public bool CreateView(string viewName, string aliases, string description, string sqlExpression)
        {
            try
            {
                // Builds CREATE VIEW [name], then DESCRIPTION [text] when given, then (aliases)
                // when given, then AS and the query. For example, name V1, aliases A,B, no
                // description and query SELECT x,y FROM T give CREATE VIEW [V1](A,B) AS SELECT x,y
                // FROM T.
                StringBuilder sqlCommand = new StringBuilder();
                sqlCommand.Append("CREATE VIEW ");
                sqlCommand.Append('[' + viewName + ']');
                if (!string.IsNullOrEmpty(description))
                {
                    sqlCommand.Append(" DESCRIPTION ");
                    sqlCommand.Append('[' + description + ']');
                }
                if (!string.IsNullOrEmpty(aliases))
                {
                    sqlCommand.Append('(');
                    sqlCommand.Append(aliases);
                    sqlCommand.Append(')');
                }
                sqlCommand.Append(" AS ");
                sqlCommand.Append(sqlExpression);
                // RunDDLSQL returns -1 after it has already shown the error, so failure here just
                // returns false. On success only the views folder, the third child of the first
                // root node, is cleared and refilled.
                if (RunDDLSQL(sqlCommand.ToString()) != -1)
                {
                    this.currentNode = mainTreeView.Nodes[0].Nodes[2];
                    currentNode.Nodes.Clear();
                    FillTreeViewNode(TypeOfInfo.Views);
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        
        public bool AlterView(string viewName, string aliases, string description, string sqlExpression)
        {
            try
            {
                // Builds the same text as CreateView with ALTER VIEW, and on success refills the
                // whole tree instead of only the views folder.
                StringBuilder sqlCommand = new StringBuilder();
                sqlCommand.Append("ALTER VIEW ");
                sqlCommand.Append('[' + viewName + ']');
                if (!string.IsNullOrEmpty(description))
                {
                    sqlCommand.Append(" DESCRIPTION ");
                    sqlCommand.Append('[' + description + ']');
                }
                if (!string.IsNullOrEmpty(aliases))
                {
                    sqlCommand.Append('(');
                    sqlCommand.Append(aliases);
                    sqlCommand.Append(')');
                }
                sqlCommand.Append(" AS ");
                sqlCommand.Append(sqlExpression);
                if (RunDDLSQL(sqlCommand.ToString()) != -1)
                {
                    FillTreeView();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private void DropView(object sender, EventArgs e)
        {
            try
            {
                if (this.mainTreeView.SelectedNode == null)
                    return;
                string viewName = this.mainTreeView.SelectedNode.Text;
                // An open alter editor is looked up under cmAlterView's caption plus the view
                // name, and while it exists the drop is refused.
                if (childForms[cmAlterView.Text + ' ' + viewName] != null)
                {
                    MessageBox.Show("View " + this.mainTreeView.SelectedNode.Text + " cannot be deleted because it is currently being edited", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (MessageBox.Show("Do you want to drop view " + viewName, "DataBuilder", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                string sqlCommand = "DROP VIEW [" + this.mainTreeView.SelectedNode.Text + ']';
                if (RunDDLSQL(sqlCommand.ToString()) != -1)
                {
                    // currentNode, set by AfterSelect, is the view's node; after removing it,
                    // selection moves to the views folder and its information is reloaded.
                    this.currentNode.Remove();
                    this.currentNode = mainTreeView.Nodes[0].Nodes[2];
                    mainTreeView.SelectedNode = currentNode;
                    GetViewsInformation();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void DeleteChildWndFromMainMenu(string key)
        {
            // Looks the item up by the key that CreateChildForm and CreateViewForm gave as its
            // Name; a missing key yields null and nothing is removed.
            ToolStripItem item = WndtoolStripMenuItem.DropDownItems[key];
            if (item != null)
                WndtoolStripMenuItem.DropDownItems.Remove(item);
        }

        public int RunDDLSQL(string sqlText)
        {
            // Whichever handle is open is released so a fresh VistaDBConnection can run the
            // statement: the DDA database is disposed and reopened in finally, otherwise
            // sqlConnection is closed and reopened there.
            bool reopen = false;
            try
            {
                if (database != null)
                {
                    reopen = true;
                    this.database.Dispose();
                    database = null;
                }
                else
                    if (sqlConnection != null)
                        sqlConnection.Close();
                // The temporary connection uses the same file, password and open mode as the form,
                // so the statement acts on the same file the form has open.
                VistaDBConnectionStringBuilder connBuilder = new VistaDBConnectionStringBuilder();
                connBuilder.DataSource = fileName;
                connBuilder.Password = password;
                connBuilder.OpenMode = AccessMode;

                using (VistaDBConnection SQLConnection = new VistaDBConnection(connBuilder.ConnectionString))
                {
                    using (VistaDBCommand SQLCommand = new VistaDBCommand(sqlText, SQLConnection))
                    {
                        SQLConnection.Open();
                        int retCode = SQLCommand.ExecuteNonQuery();
                        // Returns ExecuteNonQuery's count; callers treat -1 as failure, and both
                        // catch blocks show the message before returning -1.
                        return retCode;
                    }
                }
            }
            catch (VistaDBException e)
            {
                MessageBox.Show(e.Message, "SQL Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return -1;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "SQL Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return -1;
            }
            finally
            {
                if (reopen)
                    database = connection.OpenDatabase(fileName, AccessMode, password);
                else
                    this.sqlConnection.Open();
            }
        }

        internal IVistaDBTableSchema ConvertToTblStructure(DataTable tbl, string tblName, string pkExpression)
        {
            try
            {
                // Each row of the column grid becomes one column, with its fields cast by column
                // name; a missing column or a wrong type lands in the catch, which shows the
                // message and returns null.
                if (database == null) return null;
                IVistaDBTableSchema structure = database.NewTable(tblName);
                bool primaryKeyExists = false;
                foreach (DataRow row in tbl.Rows)
                {
                    string colName = (string) row["Column Name"];
                    VistaDBType colType = (VistaDBType)row["Column Type"];
                    bool pk = (bool)row["Primary"];
                    int cmLen = (int)row["Width"];
                    bool cmNull = (bool)row["AllowNull"];
                    bool cmReadOnly = (bool)row["ReadOnly"];
                    bool cmEncrypted = (bool)row["Encrypted"];
                    bool cmPacked = (bool)row["Packed"];
                    // A DBNull encoding becomes code page 0; empty caption and description are
                    // passed on as null.
                    int cmEncoding = ((row["Encoding"] is DBNull) == false) ? ((Encoding) row["Encoding"]).CodePage : 0;
                    string cmCaption = ((row["Caption"] is DBNull) == false) ? ((string)row["Caption"]) : string.Empty;
                    string cmDescription = ((row["Description"] is DBNull) == false) ? ((string)row["Description"]) : string.Empty;
                    string defValue = ((row["Default Value"] is DBNull) == false) ? ((string)row["Default Value"]) : string.Empty;
                    bool useForUpdate = (bool)row["UseDefaultInUpdates"];
                    bool ident = (bool)row["Identity"];
                    string idStartFrom = (string)row["IdentStartFrom"];
                    string idIncrement = (string)row["IdentIncrement"];
                    bool indexed = (bool)row["Indexed"];
                    bool idxDesc = (bool)row["IndexDescending"];
                    bool idxUnique = (bool)row["IndexUnique"];
                    if (pk)
                    {
                        primaryKeyExists = true;
                    }
                    structure.AddColumn(colName, colType, cmLen, cmEncoding);
                    structure.DefineColumnAttributes(colName, cmNull, cmReadOnly, cmEncrypted, cmPacked,
                                           cmCaption == string.Empty ? null : cmCaption,
                                            cmDescription == string.Empty ? null : cmDescription);
                    // A default value is defined only when it is not blank, and identity seed and
                    // step are passed as strings; for example a row Id with Identity, start 1 and
                    // step 1 gives DefineIdentity("Id", "1", "1").
                    if (defValue.Trim() != string.Empty)
                    {
                        structure.DefineDefaultValue(colName, defValue, useForUpdate, "");
                    }
                    if (ident)
                    {
                        structure.DefineIdentity(colName, idStartFrom, idIncrement);
                    }
                    if (indexed)
                    {
                        // A column marked Indexed gets its own index named after the column, with
                        // the column itself as the expression.
                        structure.DefineIndex(colName, colName, false, idxUnique);
                    }
                }
                if (primaryKeyExists)
                {
                    // Rows marked Primary only decide whether PRIMARY_KEY is created; its
                    // expression is pkExpression from the caller, not built from those rows.
                    structure.DefineIndex("PRIMARY_KEY", pkExpression, true, true);
                }
                return structure;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        #endregion
    }
}
