/*
 * Fills the main list view with property rows for the node selected in mainTreeView: a view
 * column, an index, a relationship, an assembly, a CLR procedure, a constraint or a table column.
 * It also reads settings from the registry into form fields and loads or saves a configuration
 * file through dbConfig. Every display method calls PrepareListView before adding items, then
 * looks up the object by the text of the selected node, its parent or its grandparent in database
 * or currentTableSchema. The identity and default-value editors change the table through a freshly
 * opened IVistaDBTable. Each editor then reloads currentTableSchema and redraws the column
 * properties in a finally block, whatever the outcome. Most methods catch their own exceptions and
 * either show a message box or drop them silently.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using VistaDB.DDA;

namespace DataBuilder
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used to fill listview with detailed information about
        /// given View object
        /// </summary>
        /// <param name="needUpdate"></param>
        private void GetViewColumnInformation(bool needUpdate)
        {
            // Only VistaDBException messages reach the user. Any other exception, such as a
            // missing schema column or a failed conversion, ends the fill silently and keeps the
            // rows already added.
            try
            {
                // PrepareListView runs before the selection checks, so the list view is prepared
                // for this type even when the method returns early with nothing to show.
                PrepareListView(TypeOfInfo.ViewColumn, needUpdate);
                // The column node must sit two levels below the view node, because its grandparent
                // supplies the view name; a node lacking a parent or grandparent gives nothing to
                // display.
                if (mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Parent == null
                    || mainTreeView.SelectedNode.Parent.Parent == null)
                    return;
                string viewName = mainTreeView.SelectedNode.Parent.Parent.Text;
                string columnName = mainTreeView.SelectedNode.Text;
                DataTable viewSchema = LoadViewsInformation(viewName, false);
                // Single quotes are doubled so that a column named O'Brien becomes the filter
                // COLUMN_NAME = 'O''Brien' and doesn't end the string literal early.
                DataRow[] rows = viewSchema.Select("COLUMN_NAME = '" + columnName.Replace("'", "''") + '\'');
                // Zero matches or several matches leave the list empty instead of picking one row.
                if (rows == null || rows.Length != 1)
                    return;

                DataRow row = rows[0];

                // Convert.ToString turns DBNull into an empty string, which the identity and
                // default-value checks below rely on. Convert.ToInt32 and Convert.ToBoolean throw
                // on DBNull and fall into the silent catch.
                string baseColumnName = Convert.ToString(row["BASE_COLUMN_NAME"]);
                int ordinal = Convert.ToInt32(row["COLUMN_ODRINAL"]);
                string typeName = Convert.ToString(row["DATA_TYPE_NAME"]);
                bool extended = Convert.ToBoolean(row["IS_EXTENDED_TYPE"]);
                int colSize = Convert.ToInt32(row["COLUMN_SIZE"]);
                int codePage = Convert.ToInt32(row["CODE_PAGE"]);
                bool encrypted = Convert.ToBoolean(row["ENCRYPTED"]);
                string caption = Convert.ToString(row["COLUMN_CAPTION"]);
                string description = Convert.ToString(row["COLUMN_DESCRIPTION"]);
                bool unique = Convert.ToBoolean(row["IS_UNIQUE"]);
                bool key = Convert.ToBoolean(row["IS_KEY"]);
                bool allowNull = Convert.ToBoolean(row["ALLOW_NULL"]);
                string identity = Convert.ToString(row["IDENTITY_VALUE"]);
                string identStep = Convert.ToString(row["IDENTITY_STEP"]);
                string identSeed = Convert.ToString(row["IDENTITY_SEED"]);
                string defVal = Convert.ToString(row["DEFAULT_VALUE"]);
                bool useDefVal = Convert.ToBoolean(row["USE_DEFVAL_IN_UPDATE"]);

                // Every property row goes into the group at index 3. The groups collection must
                // already hold that index, or adding the first row throws.
                ListViewItem item = listViewMain.Items.Add("Base Column Name");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(baseColumnName);
                item = listViewMain.Items.Add("Ordinal");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(ordinal.ToString());
                item = listViewMain.Items.Add("Data Type");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(typeName);
                item = listViewMain.Items.Add("Is Extended");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(extended ? "Yes" : "No");
                // The Width and Code Page rows appear only for nonzero values, so a column that
                // reports size 0 has no Width line at all.
                if (colSize != 0)
                {
                    item = listViewMain.Items.Add("Width");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(colSize.ToString());
                }
                if (codePage != 0)
                {
                    item = listViewMain.Items.Add("Code Page");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(codePage.ToString());
                }
                item = listViewMain.Items.Add("Encrypted");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(encrypted ? "Yes" : "No");
                item = listViewMain.Items.Add("Caption");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(caption);
                item = listViewMain.Items.Add("Description");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(description);
                item = listViewMain.Items.Add("Is Unique");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(unique ? "Yes" : "No");
                item = listViewMain.Items.Add("Is Key");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(key ? "Yes" : "No");
                item = listViewMain.Items.Add("Allow Null");
                item.Group = listViewMain.Groups[3];
                item.SubItems.Add(allowNull ? "Yes" : "No");
                // IDENTITY_VALUE is used only as a flag here; when it is non-empty, the step and
                // seed rows are shown, but the value itself is not.
                if (!String.IsNullOrEmpty(identity))
                {
                    item = listViewMain.Items.Add("Identity Step");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(identStep);
                    item = listViewMain.Items.Add("Identity Seed");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(identSeed);
                }
                // The default value and its update flag are shown together, and only when
                // DEFAULT_VALUE is non-empty.
                if (!String.IsNullOrEmpty(defVal))
                {
                    item = listViewMain.Items.Add("Default Value");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(defVal);
                    item = listViewMain.Items.Add("Use Default In Update");
                    item.Group = listViewMain.Groups[3];
                    item.SubItems.Add(useDefVal ? "Yes" : "No");
                }
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used to get information about Index.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        public void GetIndexProperty(bool updateColumns)
        {
            // Every exception, including the one raised below for a missing index, ends as a plain
            // message box, and the rows added before the failure remain.
            try
            {
                PrepareListView(TypeOfInfo.Index, updateColumns);
                // Open index information
                IVistaDBIndexInformation indexInfo =
                    currentTableSchema.Indexes[mainTreeView.SelectedNode.Text];
                // An index name that the current table schema doesn't know is turned into an
                // explicit exception, so the user gets a message instead of an empty list.
                if (indexInfo == null)
                    throw new Exception("Index information doesn't exist");
                // The type row is added first, and the matching branch fills in its value. VIndex
                // is tested before FTS, so an index reporting both flags is shown as a V-Index.
                ListViewItem item = listViewMain.Items.Add("Type of index");
                item.Group = listViewMain.Groups[5];
                // A V-Index shows its filter expression and uniqueness. An FTS index shows only
                // its type. Any other index shows its primary, unique and foreign-key flags.
                if (indexInfo.VIndex)
                {
                    item.SubItems.Add("V-Index");
                    ListViewItem exItem = listViewMain.Items.Add("Filter Expression");
                    exItem.Group = listViewMain.Groups[5];
                    exItem.SubItems.Add(indexInfo.ForExpression);
                    ListViewItem unItem = listViewMain.Items.Add("Unique");
                    unItem.Group = listViewMain.Groups[5];
                    unItem.SubItems.Add(indexInfo.Unique ? "Yes" : "No");
                }
                else if (indexInfo.FTS)
                {
                    item.SubItems.Add("FTS index");
                }
                else
                {
                    item.SubItems.Add("Standard index");
                    ListViewItem primItem = listViewMain.Items.Add("Primary Key");
                    primItem.Group = listViewMain.Groups[5];
                    primItem.SubItems.Add(indexInfo.Primary ? "Yes" : "No");
                    ListViewItem unItem = listViewMain.Items.Add("Unique");
                    unItem.Group = listViewMain.Groups[5];
                    unItem.SubItems.Add(indexInfo.Unique ? "Yes" : "No");
                    ListViewItem fkItem = listViewMain.Items.Add("Foreign Key Constraint");
                    fkItem.Group = listViewMain.Groups[5];
                    fkItem.SubItems.Add(indexInfo.FKConstraint ? "Yes" : "No");
                }
                // The key expression row is added for all three kinds of index, after the
                // type-specific rows.
                ListViewItem expItem = listViewMain.Items.Add("Key Expression");
                expItem.Group = listViewMain.Groups[5];
                expItem.SubItems.Add(indexInfo.KeyExpression);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fulfill listview by relationships information.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        public void GetRelationshipsInformation(bool updateColumns)
        {
            try
            {
                PrepareListView(TypeOfInfo.Relationships, updateColumns);
                IVistaDBRelationshipList relList = database.Relationships;
                
                // Relationships are enumerated through the Values of the list's non-generic
                // IDictionary view. Each one becomes a row with its name as text, image 8 and
                // group 8.
                foreach (IVistaDBRelationshipInformation relInfo in ((System.Collections.IDictionary)relList).Values)
                {
                    ListViewItem item = listViewMain.Items.Add(relInfo.Name, 8);
                    item.Group = listViewMain.Groups[8];
                    // Sub-items are added in a fixed order: primary table, foreign table, foreign
                    // key, update integrity, delete integrity, description. Reordering them puts
                    // values under different list columns.
                    item.SubItems.Add(relInfo.PrimaryTable);
                    item.SubItems.Add(relInfo.ForeignTable);
                    item.SubItems.Add(relInfo.ForeignKey);
                    // Integrity settings are shown through the enum's ToString, so the user sees
                    // the member name.
                    item.SubItems.Add(relInfo.UpdateIntegrity.ToString());
                    item.SubItems.Add(relInfo.DeleteIntegrity.ToString());
                    item.SubItems.Add(relInfo.Description);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fulfill listview by particular relationship information.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        public void GetRelationshipInformation(bool updateColumns)
        {
            try
            {
                PrepareListView(TypeOfInfo.Relationship, updateColumns);
                // The selected node's text is the relationship name. If the lookup yields null,
                // reading PrimaryTable throws and the catch shows that exception's message.
                IVistaDBRelationshipInformation relInfo =
                    database.Relationships[mainTreeView.SelectedNode.Text];
                ListViewItem item = listViewMain.Items.Add("Primary Table");
                item.Group = listViewMain.Groups[7];
                item.SubItems.Add(relInfo.PrimaryTable);
                ListViewItem item2 = listViewMain.Items.Add("Foreign Table");
                item2.Group = listViewMain.Groups[7];
                item2.SubItems.Add(relInfo.ForeignTable);
                ListViewItem item3 = listViewMain.Items.Add("Foreign Key");
                item3.Group = listViewMain.Groups[7];
                item3.SubItems.Add(relInfo.ForeignKey);
                // Here delete integrity is listed before update integrity, the reverse of the
                // order in GetRelationshipsInformation.
                ListViewItem item4 = listViewMain.Items.Add("Delete Integrity");
                item4.Group = listViewMain.Groups[7];
                item4.SubItems.Add(relInfo.DeleteIntegrity.ToString());
                ListViewItem item5 = listViewMain.Items.Add("Update Integrity");
                item5.Group = listViewMain.Groups[7];
                item5.SubItems.Add(relInfo.UpdateIntegrity.ToString());
                ListViewItem item6 = listViewMain.Items.Add("Description");
                item6.Group = listViewMain.Groups[7];
                item6.SubItems.Add(relInfo.Description);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Used to fill list view by information about
        /// possible database assemblies which was using
        /// for CLR procedures.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        private void GetAssembliesInformation(bool updateColumns)
        {
            // Any exception leaves the list as far as it was filled and shows no message.
            try
            {
                PrepareListView(TypeOfInfo.Assemblies, updateColumns);
                IVistaDBAssemblies asms = database.EnumAssemblies();
                foreach (IVistaDBAssembly asm in (System.Collections.IDictionary)asms)
                {
                    // Each assembly uses image 10 as both its image and its state image, sits in
                    // group 11, and has its runtime version and full name as sub-items.
                    ListViewItem item = listViewMain.Items.Add(asm.Name, 10);
                    item.Group = listViewMain.Groups[11];
                    item.StateImageIndex = 10;
                    item.SubItems.Add(asm.ImageRuntimeVersion);
                    item.SubItems.Add(asm.FullName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used to convert hostedName with server by class_dotName_methodName
        /// Ex. "s.p.RotateBitmap.NormalizeAngle.NormalizeAngle" -->
        /// RotateBitmap_NormalizeAngle_NormalizeAngle". Used in displaing available CLR procedures.
        /// </summary>
        /// <param name="hostedName">Hosted name value.</param>
        private string GetCLRFromHostedName(string hostedName)
        {
            // Keeps only the last two dot-separated segments, joined by an underscore. For
            // "Lib.Geometry.Rotate", lastDot is 12 and the prefix "Lib.Geometry" gives secLastDot
            // 3. Substring(4, 8) then yields "Geometry", so the result is "Geometry_Rotate".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int lastDot = hostedName.LastIndexOf('.');
            // A name without any dot gives an empty string.
            if (lastDot < 0)
                return String.Empty;
            // Searching only the part before the last dot finds the previous separator, so a name
            // with a single dot, such as "Cls.Method", also returns empty.
            int secLastDot = hostedName.Substring(0, lastDot).LastIndexOf('.');
            if (secLastDot < 0)
                return String.Empty;
            sb.Append(hostedName.Substring(secLastDot + 1, lastDot - secLastDot - 1));
            sb.Append('_');
            sb.Append(hostedName.Substring(lastDot + 1));
            return sb.ToString();
        }

        /// <summary>
        /// Used to show list of available CLR procedures in database.
        /// </summary>
        /// <remarks>In this method were using mark listview item cehck action.</remarks>
        /// <param name="updateColumns">Ignored.</param>
        private void GetAssemblyInformation(bool updateColumns)
        {
            try
            {
                // listViewReady is cleared while rows are added and checked from code, and the
                // finally block sets it back even when loading fails. Code that reacts to item
                // checks can use it to tell these changes from the user's.
                listViewReady = false;
                PrepareListView(TypeOfInfo.Assembly, updateColumns);
                string asmName = mainTreeView.SelectedNode.Text;
                // The selected node's text names the assembly. Its own procedure list is compared
                // against all CLR procedures registered in the database.
                IVistaDBAssembly asm = database.EnumAssemblies()[asmName];
                IVistaDBCLRProcList trueProcs = asm.Procedures;
                IVistaDBCLRProcList versionProcs = database.EnumCLRProcs();
                // Maps each registered procedure's full hosted name to its registered name. A
                // duplicate hosted name makes Add throw, and the silent catch swallows it before
                // any row is added.
                System.Collections.Hashtable markedMethods = new System.Collections.Hashtable();
                foreach (IVistaDBCLRProc markedProc in (System.Collections.IDictionary)versionProcs)
                    markedMethods.Add(markedProc.FullHostedName, markedProc.Name);
                foreach (IVistaDBCLRProc clrProc in (System.Collections.IDictionary)trueProcs)
                {
                    // The item text starts as the derived name from GetCLRFromHostedName, such as
                    // "Geometry_Rotate".
                    ListViewItem item = listViewMain.Items.Add(GetCLRFromHostedName(clrProc.FullHostedName), 11);
                    item.Group = listViewMain.Groups[12];
                    item.ImageIndex = 11;
                    // Hashtable returns null for a missing key, so only procedures already
                    // registered in the database are checked. Their text is replaced by the
                    // registered name.
                    if (markedMethods[clrProc.FullHostedName] != null)
                    {
                        item.Checked = true;
                        item.Text = markedMethods[clrProc.FullHostedName].ToString();
                    }
                    // The sub-items are the full hosted name, the CLR signature and the
                    // description, in that order.
                    item.SubItems.Add(clrProc.FullHostedName);
                    item.SubItems.Add(clrProc.Signature);
                    item.SubItems.Add(clrProc.Description);
                }
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
            }
            finally
            {
                // Runs on success, on a reported error and on a swallowed one alike, so later
                // check handling never stays blocked.
                listViewReady = true;
            }
        }

        /// <summary>
        /// Used to display detailed information about concrete CLR procedure.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        private void GetCLRProcInformation(bool updateColumns)
        {
            try
            {
                PrepareListView(TypeOfInfo.ClrProc, updateColumns);
                string procName = mainTreeView.SelectedNode.Text;
                // The selected node's text is the registered procedure name. A name that isn't
                // found gives null, which is reported in a message box before any row is added.
                IVistaDBCLRProc proc = database.EnumCLRProcs()[procName];
                if (proc == null)
                {
                    MessageBox.Show("Can't load information about " + procName + " procedure");
                    return;
                }
                // All five rows go into group 13, in the order name, hosted name, assembly,
                // signature, description.
                ListViewItem item = listViewMain.Items.Add("Name");
                item.Group = listViewMain.Groups[13];
                item.SubItems.Add(proc.Name);
                item = listViewMain.Items.Add("Full CLR Hosted Name");
                item.Group = listViewMain.Groups[13];
                item.SubItems.Add(proc.FullHostedName);
                item = listViewMain.Items.Add("Assembly Name");
                item.Group = listViewMain.Groups[13];
                item.SubItems.Add(proc.AssemblyName);
                item = listViewMain.Items.Add("CLR Signature");
                item.Group = listViewMain.Groups[13];
                item.SubItems.Add(proc.Signature);
                item = listViewMain.Items.Add("Description");
                item.Group = listViewMain.Groups[13];
                item.SubItems.Add(proc.Description);
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message, "Data Builder",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fulfill list view by constraint information.
        /// </summary>
        /// <param name="updateColumns">Ignored.</param>
        public void GetConstraintProperty(bool updateColumns)
        {
            try
            {
                PrepareListView(TypeOfInfo.Constraint, updateColumns);
                // The constraint is looked up by the selected node's text in currentTableSchema.
                // If it is missing, the first property read throws and the catch shows that
                // exception's message.
                IVistaDBConstraintInformation constrInfo =
                    currentTableSchema.Constraints[mainTreeView.SelectedNode.Text];
                ListViewItem item = listViewMain.Items.Add("Expression");
                item.Group = listViewMain.Groups[6];
                item.SubItems.Add(constrInfo.Expression);
                ListViewItem item1 = listViewMain.Items.Add("Description");
                item1.Group = listViewMain.Groups[6];
                item1.SubItems.Add(constrInfo.Description);
                ListViewItem item2 = listViewMain.Items.Add("Affects Delete");
                item2.Group = listViewMain.Groups[6];
                item2.SubItems.Add(constrInfo.AffectsDelete ? "Yes" : "No");
                ListViewItem item3 = listViewMain.Items.Add("Affects Insertion");
                item3.Group = listViewMain.Groups[6];
                item3.SubItems.Add(constrInfo.AffectsInsertion ? "Yes" : "No");
                ListViewItem item4 = listViewMain.Items.Add("Affects Update");
                item4.Group = listViewMain.Groups[6];
                item4.SubItems.Add(constrInfo.AffectsUpdate ? "Yes" : "No");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Used to fulfill listview by detailed information about
        /// database table.
        /// </summary>
        public void GetColumnsProperty()
        {
            // There is no exception handling here, so failures reach the caller.
            // currentTableSchema must already hold the table whose columns are shown.
            PrepareListView(TypeOfInfo.Columns, false);
            // Enumerating the table schema yields one IVistaDBColumnAttributes per column, and
            // each becomes a row with image 0 in group 2.
            foreach (IVistaDBColumnAttributes col in currentTableSchema)
            {
                ListViewItem item = listViewMain.Items.Add(col.Name, 0);
                item.Group = listViewMain.Groups[2];
                item.SubItems.Add(col.Type.ToString());
                // For extended-type columns the size shown is MaxLength times the database page
                // size, so MaxLength 3 with PageSize 8 shows 24. Other columns show MaxLength
                // unchanged.
                item.SubItems.Add(col.ExtendedType ? (col.MaxLength * database.PageSize).ToString() : col.MaxLength.ToString());
                item.SubItems.Add(col.SystemType.ToString());
                // A code page of 0 leaves the cell blank; otherwise it shows the encoding name
                // followed by the number, so 1252 reads "Western European (Windows) (1252)".
                // Encoding.GetEncoding throws for a code page the runtime doesn't support, and
                // nothing here catches it.
                item.SubItems.Add(col.CodePage == 0 ? String.Empty :
                    System.Text.Encoding.GetEncoding(col.CodePage).EncodingName + " (" + col.CodePage.ToString() + ')');
                item.SubItems.Add(col.AllowNull ? "Yes" : "No");
                // Identity shows Yes when the schema's Identities collection returns an entry for
                // the column name.
                item.SubItems.Add((currentTableSchema.Identities[col.Name] != null) ? "Yes" : "No");
                item.SubItems.Add(col.Encrypted ? "Yes" : "No");
                item.SubItems.Add(col.Caption);
                item.SubItems.Add(col.Description);
            }
        }

        /// <summary>
        /// Lists every column of a view, using the same sub-item layout as table columns. The view
        /// name comes from the selected node's parent, not its grandparent as in
        /// GetViewColumnInformation. There is no exception handling, so a missing schema column or
        /// a DBNull in a numeric or boolean field throws to the caller.
        /// </summary>
        private void GetViewColumnsInformation(bool needUpdate)
        {
            PrepareListView(TypeOfInfo.ViewColumns, needUpdate);
            if (mainTreeView.SelectedNode == null || mainTreeView.SelectedNode.Parent == null)
                return;
            string viewName = mainTreeView.SelectedNode.Parent.Text;
            DataTable viewSchema = LoadViewsInformation(viewName, false);
            // A null schema leaves the list prepared but empty.
            if (viewSchema == null)
                return;
            foreach (DataRow row in viewSchema.Rows)
            {
                string colName = Convert.ToString(row["COLUMN_NAME"]);
                string baseColName = Convert.ToString(row["BASE_COLUMN_NAME"]);
                int ordinal = Convert.ToInt32(row["COLUMN_ODRINAL"]);
                string typeName = Convert.ToString(row["DATA_TYPE_NAME"]);
                bool extended = Convert.ToBoolean(row["IS_EXTENDED_TYPE"]);
                int colSize = Convert.ToInt32(row["COLUMN_SIZE"]);
                int codePage = Convert.ToInt32(row["CODE_PAGE"]);
                bool encrypted = Convert.ToBoolean(row["ENCRYPTED"]);
                string caption = Convert.ToString(row["COLUMN_CAPTION"]);
                string description = Convert.ToString(row["COLUMN_DESCRIPTION"]);
                bool unique = Convert.ToBoolean(row["IS_UNIQUE"]);
                bool key = Convert.ToBoolean(row["IS_KEY"]);
                bool allowNull = Convert.ToBoolean(row["ALLOW_NULL"]);
                string identity = Convert.ToString(row["IDENTITY_VALUE"]);
                string identStep = Convert.ToString(row["IDENTITY_STEP"]);
                string identSeed = Convert.ToString(row["IDENTITY_SEED"]);
                string defVal = Convert.ToString(row["DEFAULT_VALUE"]);
                bool useDefVal = Convert.ToBoolean(row["USE_DEFVAL_IN_UPDATE"]);

                // Add info
                ListViewItem item = listViewMain.Items.Add(colName, 0);
                item.Group = listViewMain.Groups[2];
                item.SubItems.Add(typeName);
                // A zero size or zero code page shows as a blank cell rather than "0".
                item.SubItems.Add(colSize == 0 ? String.Empty : colSize.ToString());
                item.SubItems.Add(typeName);
                item.SubItems.Add(codePage == 0 ? String.Empty : codePage.ToString());
                item.SubItems.Add(allowNull ? "Yes" : "No");
                // Identity shows Yes whenever IDENTITY_VALUE is non-empty, the same test the
                // single-column view uses to show step and seed.
                item.SubItems.Add(String.IsNullOrEmpty(identity) ? "No" : "Yes");
                item.SubItems.Add(encrypted ? "Yes" : "No");
                item.SubItems.Add(caption);
                item.SubItems.Add(description);
            }
        }
        #region Identity & Default Value added methods
        /// <summary>
        /// Run when user selects to add identity.
        /// Used to open dialog and set new till for specified column with specified settings.
        /// </summary>
        /// <param name="tableName">The name of the table.</param>
        /// <param name="colName">Column name.</param>
        private bool SetIdentity(string tableName, string colName)
        {
            try
            {
                // Without DefValueEdit, the dialog supplies seed and step expressions. Cancel
                // returns false before the table is opened.
                using (IdentDefaultEditForm dlg = new IdentDefaultEditForm())
                {
                    dlg.ColumnName = colName;
                    if (dlg.ShowDialog() == DialogResult.Cancel)
                        return false;
                    // The table is opened only for this change. The inner finally disposes it even
                    // when CreateIdentity throws, before the outer handlers see the exception.
                    IVistaDBTable table = database.OpenTable(tableName, true, false);
                    try
                    {
                        table.CreateIdentity(colName, dlg.SeedExpression, dlg.StepExpression);
                    }
                    finally
                    {
                        if (table != null)
                            table.Dispose();
                    }
                }
                return true;
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                // VistaDB errors are shown with a title and return false; any other exception
                // returns false without a message.
                MessageBox.Show(ex.Message, "Identity creation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // This finally runs on every path, including Cancel and failure, so
                // currentTableSchema is reloaded and the column properties redrawn regardless of
                // the result. The return value already chosen is kept.
                currentTableSchema = database.TableSchema(tableName);
                GetColumnProperty(false);
            }
        }

        /// <summary>
        /// Run when user selects to delete identity.
        /// Used to delete identity for specified column.
        /// </summary>
        /// <param name="tableName">The name of the table.</param>
        /// <param name="colName">Column name.</param>
        private bool DropIdentity(string tableName, string colName)
        {
            try
            {
                // Answering No returns false before the table is opened, but the finally block
                // still reloads the schema and redraws.
                if (MessageBox.Show("Do you want to drop identity on the column " + colName, "Data Builder",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return false;
                // Uses the same open, change and dispose pattern as SetIdentity, so the table
                // handle is released before the schema is reloaded.
                IVistaDBTable table = database.OpenTable(tableName, true, false);
                try
                {
                    table.DropIdentity(colName);
                }
                finally
                {
                    if (table != null)
                        table.Dispose();
                }
                return true;
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message, "Identity deleting error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Reloading here keeps the displayed column properties in step with the table
                // after the drop, after a refusal and after an error.
                currentTableSchema = database.TableSchema(tableName);
                GetColumnProperty(false);
            }
        }

        private void SetOpertaionStatus(string operationName, int opertaionStatus)
        {
        }

        /// <summary>
        /// Run when user selects to add default value.
        /// Used to open dialog and set new default value for specified column with specified settings.
        /// </summary>
        /// <param name="tableName">The name of the table.</param>
        /// <param name="colName">Column name.</param>
        private bool SetDefaultValue(string tableName, string colName)
        {
            try
            {
                using (IdentDefaultEditForm dlg = new IdentDefaultEditForm())
                {
                    dlg.ColumnName = colName;
                    // DefValueEdit switches the shared dialog to default-value editing before it
                    // is shown. The dialog's value expression, use-in-update flag and description
                    // are then passed to CreateDefaultValue.
                    dlg.DefValueEdit();
                    if (dlg.ShowDialog() == DialogResult.Cancel)
                        return false;
                    IVistaDBTable table = database.OpenTable(tableName, true, false);
                    try
                    {
                        table.CreateDefaultValue(colName, dlg.Vexpression,
                            dlg.UseInUpdate, dlg.DefaultDescription);
                    }
                    finally
                    {
                        if (table != null)
                            table.Dispose();
                    }
                }
                return true;
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Same unconditional reload and redraw as in SetIdentity.
                currentTableSchema = database.TableSchema(tableName);
                GetColumnProperty(false);
            }
        }

        /// <summary>
        /// Run when user selects to delete default value.
        /// Used to delete default value for specified column.
        /// </summary>
        /// <param name="tableName">The name of the table.</param>
        /// <param name="colName">Column name.</param>
        private bool DropDefaultValue(string tableName, string colName)
        {
            try
            {
                // A No answer leaves the default value in place and returns false, but the finally
                // block still refreshes the display.
                if (MessageBox.Show("Do you want to drop default value on the column " + colName, "Data Builder",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return false;
                IVistaDBTable table = database.OpenTable(tableName, true, false);
                try
                {
                    table.DropDefaultValue(colName);
                }
                finally
                {
                    if (table != null)
                        table.Dispose();
                }
                return true;
            }
            catch (VistaDB.Diagnostic.VistaDBException ex)
            {
                MessageBox.Show(ex.Message, "Identity deleting error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The schema is re-read from the database, so currentTableSchema never keeps the
                // copy from before the drop.
                currentTableSchema = database.TableSchema(tableName);
                GetColumnProperty(false);
            }
        }
        #endregion
        #region Configuration options
        /// <summary>
        /// Exposes selAccessItem as the VistaDB open mode by casting the integer to the enum. The
        /// drop-down item at index n therefore stands for the mode whose numeric value is n.
        /// </summary>
        private VistaDB.VistaDBDatabaseOpenMode AccessMode
        {
            get
            {
                return (VistaDB.VistaDBDatabaseOpenMode)selAccessItem;
            }
            set
            {
                try
                {
                    // The value is stored before the range check. A mode outside the drop-down's
                    // range is therefore still kept, while the button text stays unchanged and
                    // only "Error" is shown.
                    selAccessItem = (int)value;
                    if (selAccessItem >= 0 &&
                        selAccessItem < toolStripDropDownButtonAccessMode.DropDownItems.Count)
                    {
                        toolStripDropDownButtonAccessMode.Text = toolStripDropDownButtonAccessMode.DropDownItems[selAccessItem].Text;
                    }
                    else
                        throw new Exception("Changing access mode error");
                }
                catch (Exception)
                {
                    MessageBox.Show("Error");
                }
            }
        }
        /// <summary>
        /// Reads each setting from the registry under regPath. Any failure at any step, including a
        /// missing value, a wrong registry type or a font that can't be built, hands over to
        /// SetDefaulttSettins.
        /// </summary>
        private void LoadSettingsFromRegister()
        {
            try
            {
                // Registry.GetValue returns the null default when the key or value is missing, and
                // Convert.ToInt32(null) gives 0. Missing numeric settings therefore become 0
                // instead of failing.
                object accessModeValue = Microsoft.Win32.Registry.GetValue(regPath, accessModeKey, null);
                selAccessItem = Convert.ToInt32(accessModeValue);
                // Cache page size
                object cachePageValue = Microsoft.Win32.Registry.GetValue(regPath, cacheSizeKey, null);
                cacheSize = Convert.ToInt32(cachePageValue);
                // selAccessItem indexes the drop-down directly, so a stored number outside the
                // item range throws and the defaults are applied.
                toolStripDropDownButtonAccessMode.Text = toolStripDropDownButtonAccessMode.DropDownItems[selAccessItem].Text;

                // load null text value
                object nullTextValue = Microsoft.Win32.Registry.GetValue(regPath, nullTextKey, null);
                // A missing string value is null here, so ToString throws and the remaining
                // settings fall back to defaults.
                nullText = nullTextValue.ToString();

                // load window state
                object winStateValue = Microsoft.Win32.Registry.GetValue(regPath, winMaximizedKey, null);
                // A flag stored as "1" means maximized; any other value restores the normal window
                // state.
                if (winStateValue.ToString() == "1")
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    this.WindowState = FormWindowState.Normal;
                }

                object winLeftPosValue = Microsoft.Win32.Registry.GetValue(regPath, winLeftPosKey, null);
                this.Left = Convert.ToInt32(winLeftPosValue);

                object winTopPosValue = Microsoft.Win32.Registry.GetValue(regPath, winTopPosKey, null);
                this.Top = Convert.ToInt32(winTopPosValue);

                object winHeightValue = Microsoft.Win32.Registry.GetValue(regPath, winHeightKey, null);
                this.Height = Convert.ToInt32(winHeightValue);

                object winWidthValue = Microsoft.Win32.Registry.GetValue(regPath, winWidthKey, null);
                this.Width = Convert.ToInt32(winWidthValue);

                // load NULL text font settings
                object fontFamilyName = Microsoft.Win32.Registry.GetValue(regPath, nullTextFontFamilyKey, null);
                object fontFamilySize = Microsoft.Win32.Registry.GetValue(regPath, nullTextFontSize, null);
                // The font is built from the stored family name and a point size converted to
                // float. A family name that the system doesn't know throws.
                nullFont = new Font(new FontFamily(fontFamilyName.ToString()), Convert.ToSingle(fontFamilySize));
                object nullColorArgb = Microsoft.Win32.Registry.GetValue(regPath, nullTextColor, null);
                // The colour is stored as a single ARGB integer and rebuilt with Color.FromArgb.
                nullColor = Color.FromArgb(Convert.ToInt32(nullColorArgb));

                // Configuration file settings
                object autoSaveConfigBool = Microsoft.Win32.Registry.GetValue(regPath, autoSaveConfigKey, null);
                // As with the window state, only "1" turns the option on.
                if (autoSaveConfigBool.ToString() == "1")
                    autoSaveConfigFile = true;
                else
                    autoSaveConfigFile = false;
                object autoOpenConfigBool = Microsoft.Win32.Registry.GetValue(regPath, autoOpenCofigKey, null);
                if (autoOpenConfigBool.ToString() == "1")
                    autoOpenConfigFile = true;
                else
                    autoOpenConfigFile = false;
                
                // Get last paths
                object maxPathsCountValue = Microsoft.Win32.Registry.GetValue(regPath, MaxPathesCountKey, null);
                // Unlike the numeric values above, the path count and path list are checked
                // explicitly, so their absence also leads to the defaults.
                if (maxPathsCountValue == null)
                    throw new Exception("Can't load pathsCount from register!");
                maxPathsCount = Convert.ToInt32(maxPathsCountValue);
                object lastPathsValue = Microsoft.Win32.Registry.GetValue(regPath, LastPathesKey, null);
                if (lastPathsValue == null)
                    throw new Exception("Can't load last paths from register!");
                // The last paths must be a multi-string value, which GetValue returns as string[];
                // any other type fails the cast. The paths are appended to lastPaths and then
                // shown by ShowDBPaths.
                foreach (object val in (string[])lastPathsValue)
                    lastPaths.Add(val.ToString());
                ShowDBPaths();
            }
            catch
            {
                SetDefaulttSettins();
            }
        }
        #endregion
        #region Configuration operations

        /// <summary>
        /// Used to load .vdc file.
        /// </summary>
        /// <param name="showOpenDialog">Used to show dialog for choosing .vdc file.</param>
        private void LoadDBConfiguration(bool showOpenDialog)
        {
            // Without an open database there is no file name to derive the configuration path
            // from, so nothing is loaded.
            if (database == null)
                return;
            try
            {
                // The default configuration file sits beside the database file, with
                // configFileExtention replacing its extension. For example, if that extension is
                // ".vdc3", "orders.vdb3" becomes "orders.vdc3".
                string configName = System.IO.Path.ChangeExtension(fileName, configFileExtention);
                if (showOpenDialog)
                {
                    using (OpenFileDialog dlg = new OpenFileDialog())
                    {
                        dlg.DefaultExt = configFileExtention;
                        dlg.Filter = "VistaDB configuration files (*.vdc3)|*.vdc3|All files (*.*)|*.*";
                        // The dialog opens in the folder that holds the database.
                        dlg.InitialDirectory = System.IO.Path.GetDirectoryName(configName);
                        if (dlg.ShowDialog() == DialogResult.Cancel)
                            return;
                        // Select config file name
                        configName = dlg.FileName;
                    }
                }
                // Load configuration
                dbConfig.LoadConfigurationFromFile(configName);
            }
            catch (Exception ex)
            {
                // A database without a configuration file beside it opens with none; a file that
                // the user picked and that cannot be read is reported.
                if (showOpenDialog)
                    MessageBox.Show(ex.Message, "Open configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Used to save configuration file (.vdc)
        /// </summary>
        /// <param name="showSaveDialog">Used to show dialog for saving.</param>
        private void SaveDBConfiguration(bool showSaveDialog)
        {
            // Saving also needs an open database, since the target name comes from its file name.
            if (database == null)
                return;
            try
            {
                // The target name is derived the same way as in LoadDBConfiguration. Without a
                // dialog, the configuration is written to the file beside the database.
                string configName = System.IO.Path.ChangeExtension(fileName, configFileExtention);
                if (showSaveDialog)
                {
                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        dlg.DefaultExt = ".vdc3";
                        dlg.Filter = "Configuration files (*.vdc3)|*.vdc3|All files (*.*)|*.*";
                        dlg.InitialDirectory = System.IO.Path.GetDirectoryName(configName);
                        // The derived name is offered as the initial file name, so accepting the
                        // dialog as shown saves beside the database.
                        dlg.FileName = configName;
                        if (dlg.ShowDialog() == DialogResult.Cancel)
                            return;
                        // Select config file name
                        configName = dlg.FileName;
                    }
                    // After the dialog closes, the process working directory is set to the
                    // database file's folder; this happens only when a dialog was shown.
                    System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(fileName));
                }
                // Save configuration
                dbConfig.SaveConfigurationToFile(configName);
            }
            catch (Exception ex)
            {
                // Unlike loading, every save failure is reported, whether or not a dialog was
                // used.
                MessageBox.Show(ex.Message, "Save configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
