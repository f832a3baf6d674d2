using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// Child window that creates a table, or alters or copies one: the table's name and a grid of
	/// its columns. The grid is filled from a table with the columns that
	/// MainForm.ConvertToTblStructure reads, and read back into it on Save. The grid is not bound
	/// to the table: Mono's grid, bound, adds rows when its new row is entered and fails on them.
	/// </summary>
	public class CreateTableForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTableName;
		private System.Windows.Forms.DataGridView gridColumns;
		private System.Windows.Forms.Button btSave;
		private System.Windows.Forms.Button btCancel;
		private MainForm mainForm;
		private IVistaDBDatabase database;
		private bool alter;
		private string originalName;
		private DataTable columns;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtTableName = new System.Windows.Forms.TextBox();
			this.gridColumns = new System.Windows.Forms.DataGridView();
			this.btSave = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Table name";
			// 
			// txtTableName
			// 
			this.txtTableName.Location = new System.Drawing.Point(80, 8);
			this.txtTableName.Name = "txtTableName";
			this.txtTableName.Size = new System.Drawing.Size(240, 20);
			this.txtTableName.TabIndex = 1;
			// 
			// gridColumns
			// 
			this.gridColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gridColumns.Location = new System.Drawing.Point(8, 36);
			this.gridColumns.Name = "gridColumns";
			this.gridColumns.Size = new System.Drawing.Size(720, 300);
			this.gridColumns.TabIndex = 2;
			this.gridColumns.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridColumns_DataError);
			// 
			// btSave
			// 
			this.btSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btSave.Location = new System.Drawing.Point(572, 344);
			this.btSave.Name = "btSave";
			this.btSave.Size = new System.Drawing.Size(75, 23);
			this.btSave.TabIndex = 3;
			this.btSave.Text = "Save";
			this.btSave.UseVisualStyleBackColor = true;
			this.btSave.Click += new System.EventHandler(this.btSave_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.Location = new System.Drawing.Point(653, 344);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// CreateTableForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(736, 375);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtTableName);
			this.Controls.Add(this.gridColumns);
			this.Controls.Add(this.btSave);
			this.Controls.Add(this.btCancel);
			this.Name = "CreateTableForm";
			this.ShowIcon = false;
			this.Text = "Create New Table";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CreateTableForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public CreateTableForm(MainForm mainForm, IVistaDBDatabase database, IVistaDBTableSchema schema, bool alter)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			this.database = database;
			this.alter = alter;
			this.originalName = schema.Name;
			txtTableName.Text = schema.Name;
			columns = CreateColumnsTable();
			if (alter)
				FillColumns(schema);
			foreach (DataColumn c in columns.Columns)
				gridColumns.Columns.Add(DataForm.GridColumn(c));
			ReplaceWithComboBox("Column Type", Enum.GetValues(typeof(VistaDBType)));
			ReplaceWithComboBox("Encoding", new object[] { Encoding.ASCII, Encoding.UTF8, Encoding.Unicode, Encoding.GetEncoding(1252) });
			// The table keeps a type as its number; the drop-down lists the types themselves.
			foreach (DataRow row in columns.Rows)
				gridColumns["Column Type", gridColumns.Rows.Add(row.ItemArray)].Value = (VistaDBType)row["Column Type"];
			// Wired once the table's rows are in: they have all their values.
			gridColumns.CellValueChanged += new DataGridViewCellEventHandler(gridColumns_CellValueChanged);
			// Mono's drop-down cells make the form's binding context on first use, and the grid,
			// told of it, moves its current cell to the first row; it is made here instead.
			BindingContext = new BindingContext();
		}

		/// <summary>
		/// The grid's table: the names and value types that MainForm.ConvertToTblStructure reads.
		/// </summary>
		internal static DataTable CreateColumnsTable()
		{
			DataTable table = new DataTable("Columns");
			table.Columns.Add("Column Name", typeof(string));
			table.Columns.Add("Column Type", typeof(VistaDBType)).DefaultValue = VistaDBType.Int;
			table.Columns.Add("Primary", typeof(bool)).DefaultValue = false;
			table.Columns.Add("Width", typeof(int)).DefaultValue = 0;
			table.Columns.Add("AllowNull", typeof(bool)).DefaultValue = true;
			table.Columns.Add("ReadOnly", typeof(bool)).DefaultValue = false;
			table.Columns.Add("Encrypted", typeof(bool)).DefaultValue = false;
			table.Columns.Add("Packed", typeof(bool)).DefaultValue = false;
			table.Columns.Add("Encoding", typeof(Encoding));
			table.Columns.Add("Caption", typeof(string));
			table.Columns.Add("Description", typeof(string));
			table.Columns.Add("Default Value", typeof(string));
			table.Columns.Add("UseDefaultInUpdates", typeof(bool)).DefaultValue = false;
			table.Columns.Add("Identity", typeof(bool)).DefaultValue = false;
			table.Columns.Add("IdentStartFrom", typeof(string)).DefaultValue = "1";
			table.Columns.Add("IdentIncrement", typeof(string)).DefaultValue = "1";
			table.Columns.Add("Indexed", typeof(bool)).DefaultValue = false;
			table.Columns.Add("IndexDescending", typeof(bool)).DefaultValue = false;
			table.Columns.Add("IndexUnique", typeof(bool)).DefaultValue = false;
			return table;
		}

		/// <summary>
		/// One row per column of the schema; a column is Indexed when an index of its own name keys
		/// on it alone.
		/// </summary>
		private void FillColumns(IVistaDBTableSchema schema)
		{
			IVistaDBIndexInformation primary = null;
			foreach (IVistaDBIndexInformation index in schema.Indexes.Values)
				if (index.Primary)
					primary = index;
			for (int i = 0; i < schema.ColumnCount; i++)
			{
				IVistaDBColumnAttributes column = schema[i];
				IVistaDBDefaultValueInformation defaultValue = schema.Defaults[column.Name];
				IVistaDBIdentityInformation identity = schema.Identities[column.Name];
				IVistaDBIndexInformation index = schema.Indexes[column.Name];
				bool indexed = index != null && !index.Primary && index.KeyStructure.Length == 1 && index.KeyStructure[0].RowIndex == i;
				bool inPrimary = false;
				if (primary != null)
					foreach (IVistaDBKeyColumn key in primary.KeyStructure)
						inPrimary |= key.RowIndex == i;
				columns.Rows.Add(column.Name, column.Type, inPrimary, column.MaxLength, column.AllowNull, column.ReadOnly,
					column.Encrypted, column.Packed, column.CodePage > 0 ? (object)Encoding.GetEncoding(column.CodePage) : DBNull.Value,
					column.Caption, column.Description, defaultValue == null ? null : defaultValue.Expression,
					defaultValue != null && defaultValue.UseInUpdate, identity != null,
					identity == null ? "1" : identity.SeedValue, identity == null ? "1" : identity.StepExpression,
					indexed, indexed && index.KeyStructure[0].Descending, indexed && index.Unique);
			}
		}

		private void ReplaceWithComboBox(string name, System.Collections.IEnumerable items)
		{
			DataGridViewColumn old = gridColumns.Columns[name];
			DataGridViewComboBoxColumn combo = new DataGridViewComboBoxColumn();
			combo.Name = name;
			combo.HeaderText = name;
			foreach (object item in items)
				combo.Items.Add(item);
			if (name == "Encoding")
				foreach (DataRow row in columns.Rows)
					if (!(row[name] is DBNull) && !combo.Items.Contains(row[name]))
						combo.Items.Add(row[name]);
			combo.DisplayMember = name == "Encoding" ? "EncodingName" : null;
			int position = old.Index;
			gridColumns.Columns.Remove(old);
			gridColumns.Columns.Insert(position, combo);
		}

		/// <summary>
		/// The primary key: the names of the rows marked Primary, in grid order.
		/// </summary>
		private string PrimaryKeyExpression()
		{
			StringBuilder key = new StringBuilder();
			foreach (DataRow row in columns.Rows)
				if (row.RowState != DataRowState.Deleted && (bool)row["Primary"])
					key.Append(key.Length > 0 ? ";" : "").Append(row["Column Name"]);
			return key.ToString();
		}

		private void btSave_Click(object sender, System.EventArgs e)
		{
			gridColumns.EndEdit();
			columns.Rows.Clear();
			foreach (DataGridViewRow gridRow in gridColumns.Rows)
				if (!gridRow.IsNewRow)
				{
					DataRow row = columns.NewRow();
					foreach (DataColumn c in columns.Columns)
						if (gridRow.Cells[c.ColumnName].Value != null)
							row[c] = gridRow.Cells[c.ColumnName].Value;
					columns.Rows.Add(row);
				}
			string name = txtTableName.Text.Trim();
			if (name.Length == 0 || columns.Rows.Count == 0)
			{
				MessageBox.Show("Enter the table name and its columns", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			IVistaDBTableSchema schema = mainForm.ConvertToTblStructure(columns, alter ? originalName : name, PrimaryKeyExpression());
			if (schema == null)
				return;
			bool done = alter ? mainForm.AlterTable(schema, name) : mainForm.CreateTable(schema, name);
			if (done)
				Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void gridColumns_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// A row that the user adds gets the table's default values once its first value is entered.
		/// They are set once the event is over: Mono's grid raises it while the row is still its new
		/// row. A cell already in edit shows its default too.
		/// </summary>
		private void gridColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				if (e.RowIndex < 0 || e.RowIndex >= gridColumns.NewRowIndex)
					return;
				bool filled = false;
				foreach (DataColumn c in columns.Columns)
					if (gridColumns[c.ColumnName, e.RowIndex].Value == null)
					{
						gridColumns[c.ColumnName, e.RowIndex].Value = c.DefaultValue;
						filled = true;
					}
				if (filled)
					gridColumns.RefreshEdit();
			}));
		}

		private void CreateTableForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			mainForm.CloseChildForm(this);
		}
	}
}
