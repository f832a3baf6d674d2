/*
 * A non-modal child window that works on a table schema owned by MainForm. It either adds a new
 * column or edits the attributes of an existing one. The constructor fills the controls and, in
 * edit mode, locks the fields that cannot change. On OK, the schema object is changed in place and
 * passed to MainForm.AlterTable, and the window closes only when that succeeds. Closing the window
 * in any way reports back through MainForm.CloseChildForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// Child window that adds a column to a table (its name, type, width and code page), or changes
	/// a column's attributes: allow null, read only, encrypted, packed, caption and description.
	/// </summary>
	public class ColumnEditForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numWidth;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numCodePage;
		private System.Windows.Forms.CheckBox chAllowNull;
		private System.Windows.Forms.CheckBox chReadOnly;
		private System.Windows.Forms.CheckBox chEncrypted;
		private System.Windows.Forms.CheckBox chPacked;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtCaption;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private MainForm mainForm;
		/// <summary>
		/// The caller's schema object itself, which btOK_Click changes in place before handing it
		/// to MainForm.AlterTable.
		/// </summary>
		private IVistaDBTableSchema schema;
		/// <summary>
		/// Stays null for the whole life of a form that adds a column; btOK_Click reads it to
		/// choose between adding and editing.
		/// </summary>
		private string columnName;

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
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.numCodePage = new System.Windows.Forms.NumericUpDown();
			this.chAllowNull = new System.Windows.Forms.CheckBox();
			this.chReadOnly = new System.Windows.Forms.CheckBox();
			this.chEncrypted = new System.Windows.Forms.CheckBox();
			this.chPacked = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCodePage)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(90, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(31, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(90, 34);
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(200, 21);
			this.cbType.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(35, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Width";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(90, 61);
			this.numWidth.Maximum = new decimal(new int[] {
			1073741823,
			0,
			0,
			0});
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(80, 20);
			this.numWidth.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(180, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(58, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Code page";
			// 
			// numCodePage
			// 
			this.numCodePage.Location = new System.Drawing.Point(240, 61);
			this.numCodePage.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numCodePage.Name = "numCodePage";
			this.numCodePage.Size = new System.Drawing.Size(50, 20);
			this.numCodePage.TabIndex = 7;
			// 
			// chAllowNull
			// 
			this.chAllowNull.AutoSize = true;
			this.chAllowNull.Checked = true;
			this.chAllowNull.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chAllowNull.Location = new System.Drawing.Point(8, 90);
			this.chAllowNull.Name = "chAllowNull";
			this.chAllowNull.Size = new System.Drawing.Size(72, 17);
			this.chAllowNull.TabIndex = 8;
			this.chAllowNull.Text = "Allow null";
			this.chAllowNull.UseVisualStyleBackColor = true;
			// 
			// chReadOnly
			// 
			this.chReadOnly.AutoSize = true;
			this.chReadOnly.Location = new System.Drawing.Point(90, 90);
			this.chReadOnly.Name = "chReadOnly";
			this.chReadOnly.Size = new System.Drawing.Size(72, 17);
			this.chReadOnly.TabIndex = 9;
			this.chReadOnly.Text = "Read only";
			this.chReadOnly.UseVisualStyleBackColor = true;
			// 
			// chEncrypted
			// 
			this.chEncrypted.AutoSize = true;
			this.chEncrypted.Location = new System.Drawing.Point(168, 90);
			this.chEncrypted.Name = "chEncrypted";
			this.chEncrypted.Size = new System.Drawing.Size(74, 17);
			this.chEncrypted.TabIndex = 10;
			this.chEncrypted.Text = "Encrypted";
			this.chEncrypted.UseVisualStyleBackColor = true;
			// 
			// chPacked
			// 
			this.chPacked.AutoSize = true;
			this.chPacked.Location = new System.Drawing.Point(240, 90);
			this.chPacked.Name = "chPacked";
			this.chPacked.Size = new System.Drawing.Size(63, 17);
			this.chPacked.TabIndex = 11;
			this.chPacked.Text = "Packed";
			this.chPacked.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 119);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(43, 13);
			this.label5.TabIndex = 12;
			this.label5.Text = "Caption";
			// 
			// txtCaption
			// 
			this.txtCaption.Location = new System.Drawing.Point(90, 116);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size(200, 20);
			this.txtCaption.TabIndex = 13;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 145);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 13);
			this.label6.TabIndex = 14;
			this.label6.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(90, 142);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(200, 48);
			this.txtDescription.TabIndex = 15;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(134, 198);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 16;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(215, 198);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 17;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// ColumnEditForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(300, 229);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.numWidth);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.numCodePage);
			this.Controls.Add(this.chAllowNull);
			this.Controls.Add(this.chReadOnly);
			this.Controls.Add(this.chEncrypted);
			this.Controls.Add(this.chPacked);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.txtCaption);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ColumnEditForm";
			this.ShowIcon = false;
			this.Text = "Add New Column";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ColumnEditForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCodePage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// A null columnName adds a column; otherwise the named column's attributes are edited, and
		/// its name, type, width and code page are only shown.
		/// </summary>
		public ColumnEditForm(MainForm mainForm, IVistaDBTableSchema schema, string columnName)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			this.schema = schema;
			this.columnName = columnName;
			// The type list holds every VistaDBType value in Enum.GetValues order, and new columns
			// default to NVarChar with width 50.
			foreach (object type in Enum.GetValues(typeof(VistaDBType)))
				cbType.Items.Add(type);
			cbType.SelectedItem = VistaDBType.NVarChar;
			numWidth.Value = 50;
			if (columnName == null)
			{
				// Suggests a name one past the current column count; for example, a table with 3
				// columns gives "NewColumn4".
				txtName.Text = "NewColumn" + (schema.ColumnCount + 1).ToString();
				return;
			}
			// Edit mode: every control is filled from the existing column, overriding the defaults
			// set above.
			IVistaDBColumnAttributes column = schema[columnName];
			txtName.Text = column.Name;
			cbType.SelectedItem = column.Type;
			numWidth.Value = column.MaxLength;
			numCodePage.Value = column.CodePage;
			chAllowNull.Checked = column.AllowNull;
			chReadOnly.Checked = column.ReadOnly;
			chEncrypted.Checked = column.Encrypted;
			chPacked.Checked = column.Packed;
			txtCaption.Text = column.Caption;
			txtDescription.Text = column.Description;
			txtName.ReadOnly = true;
			// These fields are locked because, for an existing column, btOK_Click only calls
			// DefineColumnAttributes and never AddColumn.
			cbType.Enabled = numWidth.Enabled = numCodePage.Enabled = false;
		}

		/// <summary>
		/// Applies the column to the schema and alters the table with it; the window closes when the
		/// table was altered.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// The trimmed name is used for both calls, so any leading or trailing spaces the user
			// typed are dropped.
			string name = txtName.Text.Trim();
			try
			{
				if (columnName == null)
					schema.AddColumn(name, (VistaDBType)cbType.SelectedItem, (int)numWidth.Value, (int)numCodePage.Value);
				// Runs in both modes, and an empty caption or description is passed as null rather
				// than as an empty string.
				schema.DefineColumnAttributes(name, chAllowNull.Checked, chReadOnly.Checked, chEncrypted.Checked, chPacked.Checked,
					txtCaption.Text.Length == 0 ? null : txtCaption.Text, txtDescription.Text.Length == 0 ? null : txtDescription.Text);
			}
			catch (VistaDB.Diagnostic.VistaDBException ex)
			{
				// After an engine error the window stays open with the user's input, so it can be
				// corrected.
				MessageBox.Show(ex.Message, "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// When AlterTable returns false the window stays open, so the user can retry or
			// cancel.
			if (mainForm.AlterTable(schema, null))
				Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void ColumnEditForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Runs however the window closes (OK, Cancel or the title bar), so MainForm is told in
			// every case.
			mainForm.CloseChildForm(this);
		}
	}
}
