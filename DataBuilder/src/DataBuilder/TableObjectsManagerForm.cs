/*
 * Shows and edits one VistaDB table's indexes, constraints or foreign keys in a list view with
 * add, drop and modify buttons. InitializeForm stores the database, table name, open mode and
 * object kind, and fills the list; the other methods read this state, so it must run first. Add,
 * Delete and Modify each open the table only for the DDA create or drop call. After a change they
 * refill the list and ask the parent MainForm to update its current node. tblSchema is reread on
 * every fill, and Modify uses it to restore the old definition when a new one is refused.
 */
namespace DataBuilder
{
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using DataBuilder.Properties;

#endregion

/// <summary>
/// The table objects manager form.
/// </summary>
public class TableObjectsManagerForm : Form
{
    #region Fields

    /// <summary>
    /// The DB.
    /// </summary>
    private IVistaDBDatabase db;

    /// <summary>
    /// The tbl schema.
    /// </summary>
    private IVistaDBTableSchema tblSchema;

    /// <summary>
    /// The table name.
    /// </summary>
    private string tableName;

    /// <summary>
    /// The exclusive.
    /// </summary>
    private bool exclusive;

    /// <summary>
    /// The read only.
    /// </summary>
    private bool readOnly;

    /// <summary>
    /// The type of info.
    /// </summary>
    private TypeOfInfo typeOfInfo;

    /// <summary>
    /// The parent.
    /// </summary>
    private MainForm parent;

    /// <summary>
    /// The components.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// The button add.
    /// </summary>
    private Button buttonAdd;

    /// <summary>
    /// The button del.
    /// </summary>
    private Button buttonDel;

    /// <summary>
    /// The button mod.
    /// </summary>
    private Button buttonMod;

    /// <summary>
    /// The list view objects.
    /// </summary>
    private ListView listViewObjects;
    #endregion

    #region TableObjectsManagerForm (constructor)

    /// <summary>
    /// Initializes a new instance of the TableObjectsManagerForm class. 
    /// </summary>
    public TableObjectsManagerForm()
    {
        // InitializeComponent creates the controls and adds the list groups in the order indexes,
        // constraints, relationships; FillMainListView relies on that order when it assigns
        // Groups[0], Groups[1] and Groups[2].
        this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the TableObjectsManagerForm class
    /// class. 
    /// </summary>
    public TableObjectsManagerForm(ImageList imageList, MainForm parent) : this()
    {
        // Index rows pick their icon by position in this list (3, 4 or 6), so those positions
        // refer to images in the list passed here.
        this.listViewObjects.SmallImageList = imageList;
        // The parent is used by ExecSQL and, after each change, by Add, Delete and Modify; the
        // parameterless constructor leaves it null, so those calls need this constructor.
        this.parent = parent;
    }
    #endregion

    #region Methods

    /// <summary>
    /// The initialize form.
    /// </summary>
    /// <param name="typeInfo">
    /// The type info.
    /// </param>
    /// <param name="db">
    /// The db.
    /// </param>
    /// <param name="tableName">
    /// The table name.
    /// </param>
    /// <param name="exclusive">
    /// The exclusive.
    /// </param>
    /// <param name="readOnly">
    /// The readonly.
    /// </param>
    /// <returns>True if form was initialized</returns>
    public bool InitializeForm(TypeOfInfo typeInfo, IVistaDBDatabase db, string tableName, bool exclusive, bool readOnly)
    {
        // Every later call reads these fields; exclusive and readOnly are passed to each OpenTable
        // call, so all edits use the same open mode.
        this.typeOfInfo = typeInfo;
        this.db = db;
        this.tableName = tableName;
        this.exclusive = exclusive;
        this.readOnly = readOnly;

        // Only Add is set here; drop and modify start disabled from the designer and are enabled
        // only by a selection, and only when not read-only.
        this.buttonAdd.Enabled = !readOnly;

        // Captions follow the object kind; TypeOfInfo.Constraint keeps the designer's constraint
        // captions.
        switch (this.typeOfInfo)
        {
            case TypeOfInfo.Indexes:
                this.buttonAdd.Text = "Add Index";
                this.buttonDel.Text = "Drop Index";
                this.buttonMod.Text = "Modify Index";
                break;
            case TypeOfInfo.Constraints:
                buttonAdd.Text = "Add Constraint";
                buttonDel.Text = "Drop Constraint";
                buttonMod.Text = "Modify Constraint";
                break;
            case TypeOfInfo.ForeighKeys:
                buttonAdd.Text = "Add Foreign Key";
                buttonDel.Text = "Drop Foreign Key";
                buttonMod.Text = "Modify Foreign Key";
                break;
            case TypeOfInfo.Constraint:
                break;
        }

        // init mainlistview
        this.FillMainListView(true, false);


        // Always returns true; an exception from reading the schema in FillMainListView propagates
        // to the caller instead of giving false.
        return true;
    }

    /// <summary>
    /// The test expression.
    /// </summary>
    /// <param name="expression">
    /// The expression.
    /// </param>
    /// <returns>
    /// True if expression is valid
    /// </returns>
    public bool TestExpression(string expression)
    {
        // Only a VistaDBException counts as an invalid expression; any other exception type
        // propagates to the caller.
        try
        {
            using (var table = this.db.OpenTable(this.tableName, this.exclusive, this.readOnly))
            {
                // The value Evaluate returns is discarded; only whether it throws matters. The
                // using block disposes the table on both the success and the failure path.
                table.Evaluate(expression);
                return true;
            }
        }
        catch (VistaDBException exp)
        {
            // The error is reported here, so callers only need to act on the false result.
            MessageBox.Show(exp.Message, "Key Expression is invalid", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }
    }

    /// <summary>
    /// The exec sql.
    /// </summary>
    /// <param name="sql">
    /// The sql.
    /// </param>
    /// <returns>
    /// Count of rows affected
    /// </returns>
    public int ExecSQL(string sql)
    {
        // The parent's RunDDLSQL does the work, and its return is passed on as the count of
        // affected rows.
        return this.parent.RunDDLSQL(sql);
    }

    /// <summary>
    /// The fill main list view.
    /// </summary>
    /// <param name="updateColumns">
    /// The update columns.
    /// </param>
    /// <param name="updateTreeView">
    /// The update tree view.
    /// </param>
    private void FillMainListView(bool updateColumns, bool updateTreeView)
    {
        // The schema is reread on every fill so the rows match the table after a change; Modify
        // later reads old definitions from this cached copy.
        this.tblSchema = this.db.TableSchema(this.tableName);

        // Only InitializeForm passes true; refreshes after Add, Delete and Modify keep the
        // existing columns and their widths and replace only the rows.
        if (updateColumns)
        {
            this.listViewObjects.Columns.Clear();
        }

        // Rows are always cleared. TypeOfInfo.Constraint has no case below, so for it the list
        // ends up with no rows.
        this.listViewObjects.Items.Clear();

        switch (this.typeOfInfo)
        {
            case TypeOfInfo.Constraints:
                {
                    // add columns
                    if (updateColumns)
                    {
                        // This column order sets the subitem positions Modify reads back: 0 name,
                        // 1 expression, 2 description, 3 insertion, 4 update, 5 delete.
                        this.listViewObjects.Columns.Add("Name", 150);
                        this.listViewObjects.Columns.Add("Expression", 100);
                        this.listViewObjects.Columns.Add("Description", 100);
                        this.listViewObjects.Columns.Add("Affects Insertion");
                        this.listViewObjects.Columns.Add("Affects Update");
                        this.listViewObjects.Columns.Add("Affects Delete");
                    }

                    // add rows to listview
                    foreach (IVistaDBConstraintInformation info in this.tblSchema.Constraints.Values)
                    {
                        ListViewItem item = this.listViewObjects.Items.Add(info.Name);
                        // Groups[1] is the constraints group created in InitializeComponent.
                        item.Group = this.listViewObjects.Groups[1];
                        item.SubItems.Add(info.Expression);
                        item.SubItems.Add(info.Description);
                        // Flags are written as "Yes" or "No"; Modify turns them back into bools by
                        // comparing with "Yes", so these texts and that comparison must stay in
                        // step.
                        item.SubItems.Add(info.AffectsInsertion ? "Yes" : "No");
                        item.SubItems.Add(info.AffectsUpdate ? "Yes" : "No");
                        item.SubItems.Add(info.AffectsDelete ? "Yes" : "No");
                    }

                    if (updateColumns)
                    {
                        // The three flag columns, added without a width, are sized to their header
                        // text; the first three keep the widths given above.
                        this.listViewObjects.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[4].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[5].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    }

                    break;
                }

            case TypeOfInfo.Indexes:
                {
                    // add columns
                    if (updateColumns)
                    {
                        // Index columns are 0 name, 1 Primary, 2 Unique, 3 FKConstraint, 4
                        // V-index, 5 FTS, 6 key and 7 for expression; Modify reads only the name
                        // from the row and takes everything else from tblSchema.
                        this.listViewObjects.Columns.Add("Name", 150);
                        this.listViewObjects.Columns.Add("Primary");
                        this.listViewObjects.Columns.Add("Unique");
                        this.listViewObjects.Columns.Add("FKConstraint");
                        this.listViewObjects.Columns.Add("V-index");
						this.listViewObjects.Columns.Add("FTS");
						this.listViewObjects.Columns.Add("KeyExpression", 100);
                        this.listViewObjects.Columns.Add("ForExpression", 100);
                    }

                    // add rows to listview
                    foreach (IVistaDBIndexInformation info in this.tblSchema.Indexes.Values)
                    {
                        // The image position is 4 for a primary index, 6 for a unique non-primary
                        // one and 3 otherwise; an index that is both primary and unique gets 4,
                        // because Primary is tested first.
                        var n = 3;

						if (info.Primary)
                        {
                            n = 4;
                        }
                        else if (info.Unique)
                        {
                            n = 6;
                        }

						ListViewItem item = this.listViewObjects.Items.Add(info.Name, n);
                        // Groups[0] is the indexes group.
                        item.Group = this.listViewObjects.Groups[0];
                        item.SubItems.Add(info.Primary ? "Yes" : "No");
                        item.SubItems.Add(info.Unique ? "Yes" : "No");
                        item.SubItems.Add(info.FKConstraint ? "Yes" : "No");
                        item.SubItems.Add(info.VIndex ? "Yes" : "No");
						item.SubItems.Add(info.FTS ? "Yes" : "No");
						item.SubItems.Add(info.KeyExpression);
                        item.SubItems.Add(info.ForExpression);
                    }

                    if (updateColumns)
                    {
                        // Columns 1 to 5, the Yes/No flags, are sized to their headers; the two
                        // expression columns keep width 100 and the name keeps 150.
                        this.listViewObjects.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[4].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[5].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    }

                    break;
                }

            case TypeOfInfo.ForeighKeys:
                {
                    // add columns
                    if (updateColumns)
                    {
                        // Foreign key columns are 0 name, 1 description, 2 primary table, 3
                        // foreign key, 4 foreign table, 5 update and 6 delete integrity; Modify
                        // takes only the name from the row.
                        this.listViewObjects.Columns.Add("Name", 150);
                        this.listViewObjects.Columns.Add("Description");
                        this.listViewObjects.Columns.Add("Primary Table");
                        this.listViewObjects.Columns.Add("Foreign Key");
                        this.listViewObjects.Columns.Add("Foreign Table");
                        this.listViewObjects.Columns.Add("Update Integrity");
                        this.listViewObjects.Columns.Add("Delete Integrity");
                    }

                    // add rows to listview
                    foreach (IVistaDBRelationshipInformation info in this.tblSchema.ForeignKeys.Values)
                    {
                        ListViewItem item = this.listViewObjects.Items.Add(info.Name);
                        // Groups[2] is the relationships group.
                        item.Group = this.listViewObjects.Groups[2];
                        item.SubItems.Add(info.Description);
                        item.SubItems.Add(info.PrimaryTable);
                        item.SubItems.Add(info.ForeignKey);
                        item.SubItems.Add(info.ForeignTable);
                        // The integrity values are shown through ToString and never parsed back;
                        // Modify reads the real values from tblSchema.
                        item.SubItems.Add(info.UpdateIntegrity.ToString());
                        item.SubItems.Add(info.DeleteIntegrity.ToString());
                    }

                    if (updateColumns)
                    {
                        // Every column except the name is sized to its header width.
                        this.listViewObjects.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[4].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[5].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listViewObjects.Columns[6].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// The add.
    /// </summary>
    public void Add()
    {
        // curCommand is set at the start of each branch so the catch below can title its error box
        // with the operation that failed.
        var curCommand = string.Empty;
        try
        {
            switch (this.typeOfInfo)
            {
                case TypeOfInfo.Constraints:
                    curCommand = "Constraint creation error";
                    // For constraints, any dialog result other than Cancel creates the constraint,
                    // and Cancel still falls through to the refresh below; the index and
                    // foreign-key branches return on Cancel without refreshing.
                    using (var form = new ConstraintsEditForm())
                    {
                        form.Text = "Add Constraint";
                        // The suggested name is the table name, "Constraint" and the count plus
                        // one; for a table Orders with two constraints it is "OrdersConstraint3".
                        form.ConstrName = this.tableName + "Constraint"
                                        + Convert.ToString(this.db.TableSchema(this.tableName).Constraints.Count + 1);
                        if (form.ShowDialog() != DialogResult.Cancel)
                        {
                            // The table is opened only for the create call and is disposed
                            // straight after, with the mode stored by InitializeForm.
                            using (var table = this.db.OpenTable(this.tableName, this.exclusive, this.readOnly))
                            {
                                    // The dialog flags map in order AddIns to insertion, AffUpd to
                                    // update and AffDef to delete, the same order Modify uses.
                                    table.CreateConstraint(
                                                               form.ConstrName, 
                                                               form.ConstrExpression, 
                                                               form.ConstrDescription, 
                                                               form.AddIns, 
                                                               form.AffUpd,
                                                               form.AffDef);
                            }

                        }
                    }

                    break;

                case TypeOfInfo.Indexes:
                    curCommand = "Index creation error";
                    {
                        // The dialog receives this form, whose public members include
                        // TestExpression and ExecSQL.
                        using (var dlg = new IndexEditForm(this))
                        {
                            dlg.Text = "Add Index";
                            var scheme = this.db.TableSchema(this.tableName);
                            // The array is sized by ColumnCount and filled by enumerating the
                            // schema, which yields the column attributes in schema order; their
                            // names become the dialog's column choices.
                            var columns = new string[scheme.ColumnCount];
                            var i = 0;
                            foreach (IVistaDBColumnAttributes columnAttr in scheme)
                            {
                                columns[i] = columnAttr.Name;
                                i++;
                            }

                            dlg.TableColumns = columns;
                            // The suggested name is "NewIndex" and the index count plus one; with
                            // three indexes it is "NewIndex4".
                            dlg.IndexName = "NewIndex" + Convert.ToString(scheme.Indexes.Count + 1);
                            // Cancel returns before the refresh, so nothing in the list or the
                            // parent changes.
                            if (dlg.ShowDialog() == DialogResult.Cancel)
                            {
                                return;
                            }

                            using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                            {
                                // With VIndex set, CreateVIndex takes the for-expression and the
                                // unique flag but no primary-key flag; otherwise CreateIndex takes
                                // PK and Unique, and the dialog's for-expression is not used.
                                if (dlg.VIndex)
                                {
                                    table.CreateVIndex(dlg.IndexName, dlg.KeyExpression, dlg.ForExpression, dlg.Unique);
                                }
                                else
                                {
                                    table.CreateIndex(dlg.IndexName, dlg.KeyExpression, dlg.PK, dlg.Unique);
                                }
                            }
                        }
                    }

                    break;

                case TypeOfInfo.ForeighKeys:
                    curCommand = "Foreign key creation error";

                    // The dialog is given the database and the current table, and the foreign
                    // table is preset to the current table, so the new key is defined on this
                    // table.
                    using (var dlg = new RelationShipEditForm(this.db, this.tableName))
                    {
                        dlg.Text = "Add Foreign Key";
                        // The suggested name is "ForeignKey" and the key count plus one; a table
                        // with no keys gets "ForeignKey1".
                        dlg.RelName = "ForeignKey" + Convert.ToString(this.db.TableSchema(this.tableName).ForeignKeys.Count + 1);
                        dlg.ForeinTableName = this.tableName;
                        if (dlg.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }

                        using (var table = this.db.OpenTable(this.tableName, this.exclusive, this.readOnly))
                        {
                            // The key is created on the current table and refers to the primary
                            // table picked in the dialog.
                            table.CreateForeignKey(
                                dlg.RelName,
                                dlg.ForeignKey,
                                dlg.PrimaryTableName,
                                dlg.UpdateIntegrity,
                                dlg.DeleteIntegrity,
                                dlg.RelDesc);
                        }
                    }

                    break;
            }

            // This is reached only when no branch threw or returned; the rows are refilled with
            // the column layout unchanged, and the parent refreshes its current node.
            this.FillMainListView(false, true);
            this.parent.UpdateCurrentNode();
        }
        catch (Exception exp)
        {
            // Errors are reported, titled with the operation that was running, without a refresh.
            MessageBox.Show(exp.Message, curCommand, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }

    /// <summary>
    /// The delete.
    /// </summary>
    /// <param name="db">The db.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="objectName">Name of the object.</param>
    /// <param name="info">The info.</param>
    public void Delete(IVistaDBDatabase db, string tableName, string objectName, TypeOfInfo info)
    {
        // This overload replaces the database, table and object kind, which stay set for later
        // calls. exclusive and readOnly are left unchanged, so the table opens with the stored
        // values, or false for both if InitializeForm never ran.
        this.db = db;
        this.tableName = tableName;
        typeOfInfo = info;
        // A non-null name skips the selection checks and is dropped directly, after the same
        // confirmation prompt.
        Delete(objectName);
    }

    /// <summary>
    /// The delete.
    /// </summary>
    /// <param name="objectName">Name of the object, or null to use the selected item.</param>
    private void Delete(string objectName)
    {
        var message = string.Empty;
        // With no name given, a selection is required; otherwise nothing happens and no message is
        // shown.
        if (objectName == null && this.listViewObjects.SelectedItems.Count == 0)
        {
            return;
        }

        if (objectName == null && this.listViewObjects.SelectedItems[0] == null)
        {
            return;
        }

        try
        {
            switch (this.typeOfInfo)
            {
                case TypeOfInfo.Constraints:
                    {
                        message = "Deleting constraint error";
                        // With no name given, the first selected row's text, the Name column, is
                        // the object dropped.
                        var name = objectName == null ? this.listViewObjects.SelectedItems[0].Text : objectName;
                        // Answering No returns before the refresh, so the list and the buttons
                        // stay as they were.
                        if (
                            MessageBox.Show(
                                "Do you want to drop " + name + " identity?",
                                "DataBuilder", 
                                MessageBoxButtons.YesNo, 
                                MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }

                        // The drop runs on a table opened just for this call, in the stored mode.
                        using (var table = this.db.OpenTable(this.tableName, this.exclusive, this.readOnly))
                        {
                            table.DropConstraint(name);
                        }
                    }

                    break;

                case TypeOfInfo.Indexes:
                    {
                        message = "Deleting index error";
                        var name = objectName == null ? this.listViewObjects.SelectedItems[0].Text : objectName;
                        if (
                            MessageBox.Show(
                                "Do you want to drop " + name + " index?",
                                "DataBuilder", 
                                MessageBoxButtons.YesNo, 
                                MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }

                        using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                        {
                            // The index is dropped by the name from the row or the caller.
                            table.DropIndex(name);
                        }
                    }

                    break;

                case TypeOfInfo.ForeighKeys:
                    {
                        message = "Deleting foreign key error";
                        var name = objectName == null ? this.listViewObjects.SelectedItems[0].Text : objectName;
                        if (
                            MessageBox.Show(
                                "Do you want to drop " + name + " relationship?",
                                "DataBuilder",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) ==
                            DialogResult.No)
                        {
                            return;
                        }

                        using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                        {
                            // The foreign key is dropped by the name from the row or the caller.
                            table.DropForeignKey(name);
                        }
                    }

                    break;
            }

            // The list is refilled after a successful drop; the dropped row's selection is gone,
            // so drop and modify are disabled here too.
            this.FillMainListView(false, true);
            this.buttonMod.Enabled = false;
            this.buttonDel.Enabled = false;
            this.parent.UpdateCurrentNode();
        }
        catch (Exception exp)
        {
            MessageBox.Show(exp.Message, message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }

    /// <summary>
    /// The modify.
    /// </summary>
    public void Modify()
    {
        // message titles the error box shown by the catch below.
        var message = string.Empty;
        // Modify always works on the first selected row; with no selection it returns before the
        // try, so the finally refresh does not run.
        if (this.listViewObjects.SelectedItems.Count == 0)
        {
            return;
        }

        if (this.listViewObjects.SelectedItems[0] == null)
        {
            return;
        }

        try
        {
            {
                // This row's text supplies the object's name, and for constraints all of its
                // values.
                var item = this.listViewObjects.SelectedItems[0];
                switch (this.typeOfInfo)
                {
                    case TypeOfInfo.Constraints:
                        using (var dlg = new ConstraintsEditForm())
                        {
                            dlg.Text = "Modify constraint";
                            // Constraint values come from the row, in the column order
                            // FillMainListView set: 0 name, 1 expression, 2 description.
                            var name = item.SubItems[0].Text;
                            dlg.ConstrName = name;
                            dlg.ConstrDescription = item.SubItems[2].Text;
                            dlg.ConstrExpression = item.SubItems[1].Text;
                            // AffDef comes from column 5, AddIns from 3 and AffUpd from 4; a row
                            // with "Yes", "No", "Yes" there gives AddIns true, AffUpd false and
                            // AffDef true.
                            dlg.AffDef = item.SubItems[5].Text == "Yes";
                            dlg.AddIns = item.SubItems[3].Text == "Yes";
                            dlg.AffUpd = item.SubItems[4].Text == "Yes";
                            // Any result other than Cancel applies the change.
                            if (dlg.ShowDialog() != DialogResult.Cancel)
                            {
                                using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                                {
                                    // The existing constraint is dropped under its listed name
                                    // first. It is then recreated from the dialog values, whose
                                    // name may differ; if they are refused, it is put back as it
                                    // was.
                                    table.DropConstraint(name);

                                    try
                                    {
                                        table.CreateConstraint(
                                                                   dlg.ConstrName, 
                                                                   dlg.ConstrExpression, 
                                                                   dlg.ConstrDescription, 
                                                                   dlg.AddIns, 
                                                                   dlg.AffUpd, 
                                                                   dlg.AffDef);
                                    }
                                    catch
                                    {
                                        // The old definition comes from tblSchema as last read by
                                        // FillMainListView, so from before the drop; it is
                                        // recreated under the old name, then the error is rethrown
                                        // for the outer catch.
                                        var old = this.tblSchema.Constraints[name];
                                        table.CreateConstraint(name, old.Expression, old.Description, old.AffectsInsertion, old.AffectsUpdate, old.AffectsDelete);
                                        throw;
                                    }
                                }
                            }
                        }

                        break;

                    case TypeOfInfo.Indexes:
                        using (var dlg = new IndexEditForm(this))
                        {
                            // Column names come from the cached schema, in enumeration order, as
                            // in Add.
                            var columns = new string[this.tblSchema.ColumnCount];
                            var i = 0;
                            foreach (IVistaDBColumnAttributes columnAttr in this.tblSchema)
                            {
                                columns[i] = columnAttr.Name;
                                i++;
                            }

                            dlg.TableColumns = columns;

                            string name = item.SubItems[0].Text;

                            // The index definition is looked up by its listed name in the cached
                            // schema; it fills the dialog and is kept to restore the index if the
                            // change fails.
                            var indexInfo = this.tblSchema.Indexes[name];

                            dlg.Text = "Modify Index";
                            dlg.IndexName = name;
                            dlg.PK = indexInfo.Primary;
                            dlg.Unique = indexInfo.Unique;
                            dlg.VIndex = indexInfo.VIndex;
                            dlg.SetKeyExpression(indexInfo.KeyStructure);
                            dlg.KeyExpression = indexInfo.KeyExpression;
                            dlg.ForExpression = indexInfo.ForExpression;

                            if (dlg.ShowDialog() == DialogResult.Cancel)
                            {
                                return;
                            }

                            using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                            {
                                // The index is dropped under its listed name, then recreated with
                                // the dialog's name, type, key expression and flags, as Add does;
                                // if they are refused, it is put back as it was.
                                table.DropIndex(name);
                                try
                                {
                                    if (dlg.VIndex)
                                        table.CreateVIndex(dlg.IndexName, dlg.KeyExpression, dlg.ForExpression, dlg.Unique);
                                    else
                                        table.CreateIndex(dlg.IndexName, dlg.KeyExpression, dlg.PK, dlg.Unique);
                                }
                                catch
                                {
                                    // The restore follows the same split as creation: VIndex uses
                                    // CreateVIndex with the for-expression, otherwise CreateIndex
                                    // with the primary flag.
                                    if (indexInfo.VIndex)
                                        table.CreateVIndex(name, indexInfo.KeyExpression, indexInfo.ForExpression, indexInfo.Unique);
                                    else
                                        table.CreateIndex(name, indexInfo.KeyExpression, indexInfo.Primary, indexInfo.Unique);
                                    // Rethrowing sends the error to the outer catch, and the
                                    // finally block then refreshes the list.
                                    throw;
                                }
                            }
                        }

                        break;
                    case TypeOfInfo.ForeighKeys:
                        // The dialog gets the database and the stored table name; all its values
                        // are then filled from the cached schema, not from the row.
                        using (var dlg = new RelationShipEditForm(this.db, tableName))
                        {
                            var name = item.SubItems[0].Text;
                            // The relationship is looked up by its listed name; the same object is
                            // used to restore it if the change fails.
                            var info = tblSchema.ForeignKeys[name];
                            dlg.Text = "Modify Relationship";
                            dlg.RelName = info.Name;
                            dlg.RelDesc = info.Description;
                            // Here the foreign table comes from the stored relationship, whereas
                            // Add presets it to the current table.
                            dlg.ForeinTableName = info.ForeignTable;
                            dlg.PrimaryTableName = info.PrimaryTable;
                            dlg.UpdateIntegrity = info.UpdateIntegrity;
                            dlg.DeleteIntegrity = info.DeleteIntegrity;
                            dlg.ForeignKey = info.ForeignKey;
                            if (dlg.ShowDialog() == DialogResult.Cancel)
                            {
                                return;
                            }

                            using (var table = this.db.OpenTable(this.tableName, exclusive, this.readOnly))
                            {
                                // The relationship is dropped under its listed name, then
                                // recreated from the dialog values; if they are refused, it is
                                // put back as it was.
                                table.DropForeignKey(name);
                                try
                                {
                                    table.CreateForeignKey(
                                        dlg.RelName,
                                        dlg.ForeignKey,
                                        dlg.PrimaryTableName,
                                        dlg.UpdateIntegrity,
                                        dlg.DeleteIntegrity,
                                        dlg.RelDesc);
                                }
                                catch
                                {
                                    // The old key is rebuilt from the cached definition under its
                                    // old name before the error is rethrown.
                                    table.CreateForeignKey(name, info.ForeignKey, info.PrimaryTable, info.UpdateIntegrity, info.DeleteIntegrity, info.Description);
                                    throw;
                                }
                            }
                        }

                        break;
                }
            }
        }
        catch (Exception exp)
        {
            // Errors from the dialog values and from the restore end here and are shown in a stop
            // box.
            MessageBox.Show(exp.Message, message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
        finally
        {
            // The finally block also runs after a Cancel return or an error inside the try, so the
            // list and the parent node reflect the table after any drop and restore.
            this.FillMainListView(false, true);
            this.parent.UpdateCurrentNode();
        }
    }

    /// <summary>
    /// The modify button click.
    /// </summary>
    private void buttonMod_Click(object sender, EventArgs e)
    {
        // Modify works on the current selection, so this button is enabled only while a row is
        // selected.
        this.Modify();
    }

    /// <summary>
    /// Enables the drop and modify buttons when an item is selected.
    /// </summary>
    private void listViewObjects_SelectedIndexChanged(object sender, EventArgs e)
    {
        // When read-only, drop and modify keep the disabled state set by the designer whatever is
        // selected.
        if (this.readOnly)
        {
            return;
        }

        // Any selection enables both; Modify and Delete then use the first selected row.
        if (this.listViewObjects.SelectedItems.Count != 0)
        {
            this.buttonDel.Enabled = true;
            this.buttonMod.Enabled = true;
            return;
        }

        // Clearing the selection disables both, so neither can run on an empty selection.
        this.buttonDel.Enabled = false;
        this.buttonMod.Enabled = false;
    }

    /// <summary>
    /// The add button click.
    /// </summary>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
        // Add decides from the stored object kind which dialog to show.
        this.Add();
    }

    /// <summary>
    /// The drop button click.
    /// </summary>
    private void buttonDel_Click(object sender, EventArgs e)
    {
        // Null tells Delete to use the selected row.
        this.Delete(null);
    }

    /// <summary>
    /// The list view item checked.
    /// </summary>
    private void listViewObjects_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
        // components is disposed only on an explicit dispose and only when the designer created
        // it.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        // The base Form disposal releases the form and the child controls added in
        // InitializeComponent.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
        var listViewGroupIndexes = new ListViewGroup("Indexes Information:", HorizontalAlignment.Left);
        var listViewGroupConstraints = new ListViewGroup("Constraints Information:", HorizontalAlignment.Left);
        var listViewGroupRelationships = new ListViewGroup("Relationships Information:", HorizontalAlignment.Left);
        this.listViewObjects = new ListView();
        this.buttonMod = new Button();
        this.buttonDel = new Button();
        this.buttonAdd = new Button();
        this.SuspendLayout();

        // listViewObjects
        this.listViewObjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.listViewObjects.FullRowSelect = true;
        listViewGroupIndexes.Header = "Indexes Information:";
        listViewGroupIndexes.Name = "listViewGroupIndexes";
        listViewGroupConstraints.Header = "Constraints Information:";
        listViewGroupConstraints.Name = "listViewGroupConstraints";
        listViewGroupRelationships.Header = "Relationships Information:";
        listViewGroupRelationships.Name = "listViewGroupRelationships";
        this.listViewObjects.Groups.AddRange(new[] { listViewGroupIndexes, listViewGroupConstraints, listViewGroupRelationships });
        this.listViewObjects.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.listViewObjects.HideSelection = false;
        this.listViewObjects.Location = new Point(0, 0);
        this.listViewObjects.Name = "listViewObjects";
        this.listViewObjects.Size = new Size(652, 369);
        this.listViewObjects.TabIndex = 1;
        this.listViewObjects.UseCompatibleStateImageBehavior = false;
        this.listViewObjects.View = View.Details;
        this.listViewObjects.ItemChecked += this.listViewObjects_ItemChecked;
        this.listViewObjects.SelectedIndexChanged += this.listViewObjects_SelectedIndexChanged;

        // buttonMod
        this.buttonMod.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonMod.Enabled = false;
        this.buttonMod.FlatStyle = FlatStyle.Flat;
        this.buttonMod.Image = Resources.refresh;
        this.buttonMod.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonMod.Location = new Point(356, 375);
        this.buttonMod.Name = "buttonMod";
        this.buttonMod.Size = new Size(140, 30);
        this.buttonMod.TabIndex = 3;
        this.buttonMod.Text = "Modify Constraint";
        this.buttonMod.TextAlign = ContentAlignment.MiddleLeft;
        this.buttonMod.UseVisualStyleBackColor = true;
        this.buttonMod.Click += this.buttonMod_Click;

        // buttonDel
        this.buttonDel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonDel.Enabled = false;
        this.buttonDel.FlatStyle = FlatStyle.Flat;
        this.buttonDel.Image = Resources.remove;
        this.buttonDel.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonDel.Location = new Point(502, 375);
        this.buttonDel.Name = "buttonDel";
        this.buttonDel.Size = new Size(140, 30);
        this.buttonDel.TabIndex = 2;
        this.buttonDel.Text = "Drop Constraint";
        this.buttonDel.TextAlign = ContentAlignment.MiddleLeft;
        this.buttonDel.UseVisualStyleBackColor = true;
        this.buttonDel.Click += this.buttonDel_Click;

        // buttonAdd
        this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonAdd.FlatStyle = FlatStyle.Flat;
        this.buttonAdd.Image = Resources.add3;
        this.buttonAdd.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonAdd.Location = new Point(210, 375);
        this.buttonAdd.Name = "buttonAdd";
        this.buttonAdd.Size = new Size(140, 30);
        this.buttonAdd.TabIndex = 1;
        this.buttonAdd.Text = "Add Constraint";
        this.buttonAdd.TextAlign = ContentAlignment.MiddleLeft;
        this.buttonAdd.UseVisualStyleBackColor = true;
        this.buttonAdd.Click += this.buttonAdd_Click;

        // TableObjectsManagerForm
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(653, 415);
        this.Controls.Add(this.listViewObjects);
        this.Controls.Add(this.buttonMod);
        this.Controls.Add(this.buttonDel);
        this.Controls.Add(this.buttonAdd);
        this.FormBorderStyle = FormBorderStyle.None;
        this.Name = "TableObjectsManagerForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Constraints Manager";
        this.ResumeLayout(false);
    }

    #endregion
}
}
