/*
 * Edits one index definition in a modal dialog: its name, whether it is a standard index or a
 * V-index, the primary-key and unique flags, and its key. For a standard index the key is a grid
 * of columns picked from the available-columns list, which can be reordered, removed and marked
 * descending, and KeyExpression turns the grid into a ";"-separated string. For a V-index the key
 * is free text built by joining picked columns with "+", and a filter can also be entered; both
 * can be checked through the owning form's TestExpression. Changing the type in the combo box
 * clears the grid and both text boxes, so the caller sets TableColumns, then VIndex, then the key
 * and filter, before showing the dialog, and reads the properties back afterwards.
 */
namespace DataBuilder
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;
  using VistaDB.DDA;
  using DataBuilder.Properties;

	public class IndexEditForm : System.Windows.Forms.Form
	{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox textBoxName;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox checkBoxPK;
    private System.Windows.Forms.ListBox listBoxTableCols;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox checkBoxUnique;
    private DataGridView dataGridViewIndexCols;
    private Button buttonRight;
    private DataGridViewTextBoxColumn ColumnName;
    private DataGridViewCheckBoxColumn ColumnDesc;
    private ComboBox comboBoxTypeIndex;
    private Button buttonTestFor;
    private Button buttonTestKey;
    private TextBox textBoxForExpress;
    private TextBox textBoxKeyExpression;
    private GroupBox groupBoxForExpr;
    private GroupBox groupBoxKeyExpr;
    private Button buttonDel;
    private Button buttonDown;
    private Button buttonUp;

    /// <summary>
    /// The owning form, used only by the two Test buttons to validate expression text.
    /// </summary>
    TableObjectsManagerForm parent;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never creates a components container here, so the null check is
			// what keeps this from throwing.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexEditForm));
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.textBoxName = new System.Windows.Forms.TextBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.comboBoxTypeIndex = new System.Windows.Forms.ComboBox();
      this.checkBoxUnique = new System.Windows.Forms.CheckBox();
      this.checkBoxPK = new System.Windows.Forms.CheckBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.buttonDel = new System.Windows.Forms.Button();
      this.buttonDown = new System.Windows.Forms.Button();
      this.buttonUp = new System.Windows.Forms.Button();
      this.buttonRight = new System.Windows.Forms.Button();
      this.groupBoxForExpr = new System.Windows.Forms.GroupBox();
      this.textBoxForExpress = new System.Windows.Forms.TextBox();
      this.buttonTestFor = new System.Windows.Forms.Button();
      this.groupBoxKeyExpr = new System.Windows.Forms.GroupBox();
      this.textBoxKeyExpression = new System.Windows.Forms.TextBox();
      this.buttonTestKey = new System.Windows.Forms.Button();
      this.dataGridViewIndexCols = new System.Windows.Forms.DataGridView();
      this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnDesc = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.listBoxTableCols = new System.Windows.Forms.ListBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBoxForExpr.SuspendLayout();
      this.groupBoxKeyExpr.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewIndexCols)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonOK.Location = new System.Drawing.Point(342, 383);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 0;
      this.buttonOK.TabStop = false;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonCancel.Location = new System.Drawing.Point(423, 383);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 1;
      this.buttonCancel.TabStop = false;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.textBoxName);
      this.groupBox1.Location = new System.Drawing.Point(3, 3);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(495, 37);
      this.groupBox1.TabIndex = 3;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Index Name";
      // 
      // textBoxName
      // 
      this.textBoxName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxName.Location = new System.Drawing.Point(3, 16);
      this.textBoxName.Name = "textBoxName";
      this.textBoxName.Size = new System.Drawing.Size(489, 20);
      this.textBoxName.TabIndex = 0;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.comboBoxTypeIndex);
      this.groupBox2.Controls.Add(this.checkBoxUnique);
      this.groupBox2.Controls.Add(this.checkBoxPK);
      this.groupBox2.Location = new System.Drawing.Point(3, 45);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(495, 44);
      this.groupBox2.TabIndex = 4;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Index Type";
      // 
      // comboBoxTypeIndex
      // 
      this.comboBoxTypeIndex.BackColor = System.Drawing.SystemColors.Window;
      this.comboBoxTypeIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxTypeIndex.FormattingEnabled = true;
      this.comboBoxTypeIndex.Items.AddRange(new object[] {
            "Standard Index",
            "V-Index"});
      this.comboBoxTypeIndex.Location = new System.Drawing.Point(6, 15);
      this.comboBoxTypeIndex.Name = "comboBoxTypeIndex";
      this.comboBoxTypeIndex.Size = new System.Drawing.Size(156, 21);
      this.comboBoxTypeIndex.TabIndex = 8;
      this.comboBoxTypeIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxTypeIndex_SelectedIndexChanged);
      // 
      // checkBoxUnique
      // 
      this.checkBoxUnique.AutoSize = true;
      this.checkBoxUnique.Location = new System.Drawing.Point(332, 19);
      this.checkBoxUnique.Name = "checkBoxUnique";
      this.checkBoxUnique.Size = new System.Drawing.Size(60, 17);
      this.checkBoxUnique.TabIndex = 7;
      this.checkBoxUnique.Text = "Unique";
      this.checkBoxUnique.UseVisualStyleBackColor = true;
      // 
      // checkBoxPK
      // 
      this.checkBoxPK.AutoSize = true;
      this.checkBoxPK.Location = new System.Drawing.Point(183, 19);
      this.checkBoxPK.Name = "checkBoxPK";
      this.checkBoxPK.Size = new System.Drawing.Size(110, 17);
      this.checkBoxPK.TabIndex = 6;
      this.checkBoxPK.Text = "Primary Key Index";
      this.checkBoxPK.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.buttonDel);
      this.groupBox3.Controls.Add(this.buttonDown);
      this.groupBox3.Controls.Add(this.buttonUp);
      this.groupBox3.Controls.Add(this.buttonRight);
      this.groupBox3.Controls.Add(this.groupBoxForExpr);
      this.groupBox3.Controls.Add(this.groupBoxKeyExpr);
      this.groupBox3.Controls.Add(this.dataGridViewIndexCols);
      this.groupBox3.Controls.Add(this.listBoxTableCols);
      this.groupBox3.Controls.Add(this.label2);
      this.groupBox3.Controls.Add(this.label1);
      this.groupBox3.Location = new System.Drawing.Point(3, 95);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(495, 282);
      this.groupBox3.TabIndex = 5;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Columns";
      // 
      // buttonDel
      // 
      this.buttonDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonDel.Image = global::DataBuilder.Properties.Resources.left1;
      this.buttonDel.Location = new System.Drawing.Point(182, 66);
      this.buttonDel.Name = "buttonDel";
      this.buttonDel.Size = new System.Drawing.Size(31, 28);
      this.buttonDel.TabIndex = 17;
      this.buttonDel.UseVisualStyleBackColor = true;
      this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
      // 
      // buttonDown
      // 
      this.buttonDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonDown.Image = global::DataBuilder.Properties.Resources.down1;
      this.buttonDown.Location = new System.Drawing.Point(181, 134);
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.Size = new System.Drawing.Size(31, 28);
      this.buttonDown.TabIndex = 16;
      this.buttonDown.UseVisualStyleBackColor = true;
      this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
      // 
      // buttonUp
      // 
      this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonUp.Image = global::DataBuilder.Properties.Resources.up2;
      this.buttonUp.Location = new System.Drawing.Point(181, 100);
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.Size = new System.Drawing.Size(31, 28);
      this.buttonUp.TabIndex = 15;
      this.buttonUp.UseVisualStyleBackColor = true;
      this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
      // 
      // buttonRight
      // 
      this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonRight.Image = global::DataBuilder.Properties.Resources.right2;
      this.buttonRight.Location = new System.Drawing.Point(182, 32);
      this.buttonRight.Name = "buttonRight";
      this.buttonRight.Size = new System.Drawing.Size(31, 28);
      this.buttonRight.TabIndex = 4;
      this.buttonRight.TabStop = false;
      this.buttonRight.UseVisualStyleBackColor = true;
      this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
      // 
      // groupBoxForExpr
      // 
      this.groupBoxForExpr.Controls.Add(this.textBoxForExpress);
      this.groupBoxForExpr.Controls.Add(this.buttonTestFor);
      this.groupBoxForExpr.Location = new System.Drawing.Point(222, 100);
      this.groupBoxForExpr.Name = "groupBoxForExpr";
      this.groupBoxForExpr.Size = new System.Drawing.Size(258, 60);
      this.groupBoxForExpr.TabIndex = 14;
      this.groupBoxForExpr.TabStop = false;
      this.groupBoxForExpr.Text = "For Filter (e.g. State = \'CA\')";
      this.groupBoxForExpr.Visible = false;
      // 
      // textBoxForExpress
      // 
      this.textBoxForExpress.Location = new System.Drawing.Point(6, 19);
      this.textBoxForExpress.Name = "textBoxForExpress";
      this.textBoxForExpress.Size = new System.Drawing.Size(157, 20);
      this.textBoxForExpress.TabIndex = 8;
      // 
      // buttonTestFor
      // 
      this.buttonTestFor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonTestFor.Location = new System.Drawing.Point(185, 19);
      this.buttonTestFor.Name = "buttonTestFor";
      this.buttonTestFor.Size = new System.Drawing.Size(67, 30);
      this.buttonTestFor.TabIndex = 12;
      this.buttonTestFor.TabStop = false;
      this.buttonTestFor.Text = "Test";
      this.buttonTestFor.UseVisualStyleBackColor = true;
      this.buttonTestFor.Click += new System.EventHandler(this.buttonTestFor_Click);
      // 
      // groupBoxKeyExpr
      // 
      this.groupBoxKeyExpr.Controls.Add(this.textBoxKeyExpression);
      this.groupBoxKeyExpr.Controls.Add(this.buttonTestKey);
      this.groupBoxKeyExpr.Location = new System.Drawing.Point(223, 39);
      this.groupBoxKeyExpr.Name = "groupBoxKeyExpr";
      this.groupBoxKeyExpr.Size = new System.Drawing.Size(257, 55);
      this.groupBoxKeyExpr.TabIndex = 13;
      this.groupBoxKeyExpr.TabStop = false;
      this.groupBoxKeyExpr.Text = "Key- Expression (e.g. Upper(Column1))";
      this.groupBoxKeyExpr.Visible = false;
      // 
      // textBoxKeyExpression
      // 
      this.textBoxKeyExpression.Location = new System.Drawing.Point(5, 19);
      this.textBoxKeyExpression.Name = "textBoxKeyExpression";
      this.textBoxKeyExpression.Size = new System.Drawing.Size(158, 20);
      this.textBoxKeyExpression.TabIndex = 7;
      // 
      // buttonTestKey
      // 
      this.buttonTestKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonTestKey.Location = new System.Drawing.Point(184, 19);
      this.buttonTestKey.Name = "buttonTestKey";
      this.buttonTestKey.Size = new System.Drawing.Size(67, 30);
      this.buttonTestKey.TabIndex = 11;
      this.buttonTestKey.TabStop = false;
      this.buttonTestKey.Text = "Test";
      this.buttonTestKey.UseVisualStyleBackColor = true;
      this.buttonTestKey.Click += new System.EventHandler(this.buttonTestKey_Click);
      // 
      // dataGridViewIndexCols
      // 
      this.dataGridViewIndexCols.AllowUserToAddRows = false;
      this.dataGridViewIndexCols.AllowUserToDeleteRows = false;
      this.dataGridViewIndexCols.AllowUserToResizeColumns = false;
      this.dataGridViewIndexCols.AllowUserToResizeRows = false;
      this.dataGridViewIndexCols.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dataGridViewIndexCols.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewIndexCols.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnDesc});
      this.dataGridViewIndexCols.Location = new System.Drawing.Point(223, 39);
      this.dataGridViewIndexCols.Name = "dataGridViewIndexCols";
      this.dataGridViewIndexCols.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridViewIndexCols.Size = new System.Drawing.Size(257, 173);
      this.dataGridViewIndexCols.TabIndex = 6;
      // 
      // ColumnName
      // 
      this.ColumnName.HeaderText = "Column Name";
      this.ColumnName.Name = "ColumnName";
      this.ColumnName.ReadOnly = true;
      // 
      // ColumnDesc
      // 
      this.ColumnDesc.HeaderText = "Descending";
      this.ColumnDesc.Name = "ColumnDesc";
      // 
      // listBoxTableCols
      // 
      this.listBoxTableCols.FormattingEnabled = true;
      this.listBoxTableCols.Location = new System.Drawing.Point(9, 32);
      this.listBoxTableCols.Name = "listBoxTableCols";
      this.listBoxTableCols.Size = new System.Drawing.Size(166, 238);
      this.listBoxTableCols.TabIndex = 2;
      this.listBoxTableCols.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxTableCols_MouseDoubleClick);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(219, 23);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(76, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Index Columns";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(9, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(93, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Available Columns";
      // 
      // IndexEditForm
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(509, 424);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "IndexEditForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Load += new System.EventHandler(this.IndexEditForm_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBoxForExpr.ResumeLayout(false);
      this.groupBoxForExpr.PerformLayout();
      this.groupBoxKeyExpr.ResumeLayout(false);
      this.groupBoxKeyExpr.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewIndexCols)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion



    /// <summary>
    /// The name exactly as typed, with no trimming or validation.
    /// </summary>
    public string IndexName
    {
      get
      {
        return this.textBoxName.Text;
      }
      set
      {
        this.textBoxName.Text = value;
      }
    }

    public bool VIndex
    {
      get
      {
        // Index 1 is the "V-Index" entry, so the order of the combo box items matters here.
        return this.comboBoxTypeIndex.SelectedIndex == 1;
      }
      // When the value changes the type, the type-change handler clears the grid, the key
      // expression and the filter. Set this before SetKeyExpression and ForExpression.
      set
      {
        this.comboBoxTypeIndex.SelectedIndex = value ? 1 : 0;
      }
    }

    /// <summary>
    /// Switching to a V-index disables the check box but does not uncheck it, so this can still
    /// return true for a V-index.
    /// </summary>
    public bool PK
    {
      get
      {
        return this.checkBoxPK.Checked;
      }
      set
      {
        this.checkBoxPK.Checked = value;
      }
    }

    public bool Unique
    {
      get
      {
        return this.checkBoxUnique.Checked;
      }
      set
      {
        this.checkBoxUnique.Checked = value;
      }
    }

    /// <summary>
    /// Write-only. It replaces the whole list, and the array order fixes the positions that
    /// SetKeyExpression looks up by RowIndex. Columns already in the grid are not removed.
    /// </summary>
    public string[] TableColumns
    {
      set
      {
        this.listBoxTableCols.Items.Clear();
        this.listBoxTableCols.Items.AddRange(value);
      }
    }


    /// <summary>
    /// The result follows the type selected at the moment of reading. Before the form loads, the
    /// combo box can still be at -1, and then the text box is returned, not the grid.
    /// </summary>
    public string KeyExpression
    {
      get
      {
        if (this.comboBoxTypeIndex.SelectedIndex == 0)
        {
          string expr = "";
          foreach (DataGridViewRow row in this.dataGridViewIndexCols.Rows)
          {
            // Rows are only ever added with an explicit bool in the second cell, which is what
            // this cast relies on. Example: rows Name (ascending) and Age (descending) give
            // "Name;DESC(Age);". Every column, including the last, ends with ";", and an empty
            // grid gives "".
            if (!(bool)row.Cells[1].Value)
              expr = expr + row.Cells[0].Value + ";";
            else
              expr = expr + "DESC(" + row.Cells[0].Value + ");";
          }
          return expr;
        }
        else
          return this.textBoxKeyExpression.Text;
      }
      // A V-index's key expression; a standard index takes its columns from SetKeyExpression.
      set
      {
        this.textBoxKeyExpression.Text = value;
      }
    }

    /// <summary>
    /// Replaces every grid row and empties the V-index key text. The filter text is not touched. A
    /// RowIndex outside the available-columns list makes the list lookup throw, and rows added
    /// before that point stay in the grid.
    /// </summary>
    public void SetKeyExpression(IVistaDBKeyColumn[] keyCols)
    {
      this.dataGridViewIndexCols.Rows.Clear();
      this.textBoxKeyExpression.Text = string.Empty;
      // RowIndex is used as a position in the available-columns list, so TableColumns must be set
      // first, in the table's own column order.
      foreach (IVistaDBKeyColumn desc in keyCols)
        this.dataGridViewIndexCols.Rows.Add(this.listBoxTableCols.Items[desc.RowIndex].ToString(), desc.Descending);
    }

    /// <summary>
    /// The filter text is returned whatever the index type is. Any change of type empties it,
    /// though, so a standard index normally gives "".
    /// </summary>
    public string ForExpression
    {
      get
      {
        return this.textBoxForExpress.Text;
      }
      set
      {
        this.textBoxForExpress.Text = value;
      }
    }


		/// <summary>
		/// Builds the controls only. No parent is set, and no columns or index type are chosen
		/// until the properties are set or the form loads.
		/// </summary>
		public IndexEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist before parent is stored.
    /// </summary>
    public IndexEditForm(TableObjectsManagerForm parent)
     : this()
    {
      this.parent = parent;
    }

		private void buttonRight_Click(object sender, System.EventArgs e)
		{
      // With nothing selected in the available-columns list, the click does nothing.
      if (this.listBoxTableCols.SelectedIndex < 0)
        return;
      if (this.comboBoxTypeIndex.SelectedIndex == 0)
      {
        // A new standard-index column always starts ascending; a column already in the key is not
        // added again.
        if (!this.FindColumnInGrid(this.listBoxTableCols.SelectedItem.ToString()))
          this.dataGridViewIndexCols.Rows.Add(this.listBoxTableCols.SelectedItem.ToString(), false);
      }
      else
      {
        // For an expression index, picked columns are joined with "+". For example, Name then City
        // gives "Name+City".
        if (this.textBoxKeyExpression.Text.Trim() == "")
        {
          this.textBoxKeyExpression.Text += this.listBoxTableCols.SelectedItem.ToString();
        }
        else
        {
          TextBox textBox = this.textBoxKeyExpression;
          textBox.Text = textBox.Text + "+" + this.listBoxTableCols.SelectedItem.ToString();
        }
      }
    }

    /// <summary>
    /// A linear scan of the grid's name cells. string.CompareTo compares using the current culture
    /// and is case-sensitive, so "name" and "Name" count as different columns.
    /// </summary>
    private bool FindColumnInGrid(string columnName)
    {
      foreach (DataGridViewRow row in this.dataGridViewIndexCols.Rows)
      {
        if (row.Cells[0].Value.ToString().CompareTo(columnName) == 0)
          return true;
      }
      return false;
    }


		/// <summary>
		/// The dialog closes with OK because of the button's DialogResult, not because of anything
		/// in this handler.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
		}


    /// <summary>
    /// The combo box is a drop-down list, so only 0 (standard) and 1 (V-index) reach this handler.
    /// Each branch shows one editor, grid or expression boxes, and hides the other.
    /// </summary>
    private void comboBoxTypeIndex_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.comboBoxTypeIndex.SelectedIndex == 0)
      {
        // A standard index has no filter, so the filter group is disabled as well as hidden.
        this.groupBoxForExpr.Enabled = false;
        this.checkBoxPK.Enabled = true;
        this.dataGridViewIndexCols.Visible = true;
        this.groupBoxKeyExpr.Visible = false;
        this.groupBoxForExpr.Visible = false;
        // Switching the index type discards the columns and expressions entered for the other
        // type.
        this.ClearExpressions();
      }
      else
      {
        this.groupBoxForExpr.Enabled = true;
        this.dataGridViewIndexCols.Visible = false;
        // The primary-key option is only offered for standard indexes.
        this.checkBoxPK.Enabled = false;
        this.groupBoxKeyExpr.Visible = true;
        this.groupBoxForExpr.Visible = true;
        this.ClearExpressions();
      }
    }

    /// <summary>
    /// Resets only the key and filter inputs. The name, the PK and Unique flags and the available
    /// columns keep their values.
    /// </summary>
    private void ClearExpressions()
    {
      this.textBoxForExpress.Text = string.Empty;
      this.textBoxKeyExpression.Text = string.Empty;
      this.dataGridViewIndexCols.Rows.Clear();
    }

    private void IndexEditForm_Load(object sender, EventArgs e)
    {
      // A new index starts at -1, so this fires the type-change handler, which empties the grid and
      // both expression boxes. A type set by the caller stays, with its columns and expressions.
      if (this.comboBoxTypeIndex.SelectedIndex < 0)
        this.comboBoxTypeIndex.SelectedIndex = 0;
      // Selecting the whole name lets the first keystroke replace an existing name.
      this.textBoxName.Focus();
      this.textBoxName.SelectAll();
    }

    private void buttonTestKey_Click(object sender, EventArgs e)
    {
      // This goes through parent, which the parameterless constructor leaves null. Use the
      // constructor that takes a parent whenever the Test buttons can be clicked.
      if (!this.parent.TestExpression(this.textBoxKeyExpression.Text))
        return;
      MessageBox.Show("Key Expression is valid", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    /// <summary>
    /// Validates the filter text through the same parent check that the key expression uses. When
    /// that check fails, no message is shown here.
    /// </summary>
    private void buttonTestFor_Click(object sender, EventArgs e)
    {
      if (!this.parent.TestExpression(this.textBoxForExpress.Text))
        return;
      MessageBox.Show("Key Expression is valid", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    private void listBoxTableCols_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // A double-click adds the column the same way the arrow button does.
      this.buttonRight_Click(this, new EventArgs());
    }

    /// <summary>
    /// Moves the first selected row one place up. For example, with rows A, B, C and C selected
    /// (index 2), the values become A, C, B and row 1 is selected. Index 0, or no selection, does
    /// nothing.
    /// </summary>
    private void buttonUp_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewIndexCols.SelectedRows.Count == 0)
        return;
      DataGridViewRow selectedRow = this.dataGridViewIndexCols.SelectedRows[0];
      int index = selectedRow.Index;
      if (index < 1)
        return;
      // This swaps cell values with the row above instead of moving the row, then moves the
      // selection so it follows the values. Convert.ToBoolean turns a null cell into false.
      string str = selectedRow.Cells[0].Value.ToString();
      bool flag = Convert.ToBoolean(selectedRow.Cells[1].Value);
      selectedRow.Cells[0].Value = this.dataGridViewIndexCols.Rows[index - 1].Cells[0].Value;
      selectedRow.Cells[1].Value = this.dataGridViewIndexCols.Rows[index - 1].Cells[1].Value;
      this.dataGridViewIndexCols.Rows[index - 1].Cells[0].Value = str;
      this.dataGridViewIndexCols.Rows[index - 1].Cells[1].Value = flag;
      selectedRow.Selected = false;
      this.dataGridViewIndexCols.Rows[index - 1].Selected = true;
    }

    /// <summary>
    /// Mirrors buttonUp_Click toward the end of the grid. With A, B, C and A selected, the values
    /// become B, A, C and row 1 is selected.
    /// </summary>
    private void buttonDown_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewIndexCols.SelectedRows.Count == 0)
        return;
      DataGridViewRow selectedRow = this.dataGridViewIndexCols.SelectedRows[0];
      int index = selectedRow.Index;
      // The last row cannot move down.
      if (index == this.dataGridViewIndexCols.Rows.Count - 1)
        return;
      string str = selectedRow.Cells[0].Value.ToString();
      bool flag = Convert.ToBoolean(selectedRow.Cells[1].Value);
      selectedRow.Cells[0].Value = this.dataGridViewIndexCols.Rows[index + 1].Cells[0].Value;
      selectedRow.Cells[1].Value = this.dataGridViewIndexCols.Rows[index + 1].Cells[1].Value;
      this.dataGridViewIndexCols.Rows[index + 1].Cells[0].Value = str;
      this.dataGridViewIndexCols.Rows[index + 1].Cells[1].Value = flag;
      selectedRow.Selected = false;
      this.dataGridViewIndexCols.Rows[index + 1].Selected = true;
    }

    /// <summary>
    /// Removes the row from the key, so its column can be added again with the arrow button. With
    /// no selection the click does nothing.
    /// </summary>
    private void buttonDel_Click(object sender, EventArgs e)
    {
      if (this.dataGridViewIndexCols.SelectedRows.Count == 0)
        return;
      // Only the first selected row is removed.
      this.dataGridViewIndexCols.Rows.RemoveAt(this.dataGridViewIndexCols.SelectedRows[0].Index);
    }

    private void buttonKeyExpBuilder_Click(object sender, EventArgs e)
    {
    }
  }
}
