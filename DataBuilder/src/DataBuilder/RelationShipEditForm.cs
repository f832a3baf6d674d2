/*
 * An editor for one foreign key. The constructor fills the primary-table list from the database's
 * tables and both integrity lists from the VistaDBReferentialIntegrity values, then selects the
 * first entry of each. Every property maps straight to one control, so a caller can load an
 * existing relationship by setting them and read the edited values after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// Dialog for a foreign key of a table: its name and description, its key columns, the
	/// primary table it refers to (picked from the database's tables) and its integrity rules.
	/// </summary>
	public class RelationShipEditForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lbForeignTable;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtForeignKey;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbPrimaryTable;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cbUpdate;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbDelete;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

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
			this.lbForeignTable = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtForeignKey = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbPrimaryTable = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cbUpdate = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cbDelete = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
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
			this.txtName.Location = new System.Drawing.Point(100, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(220, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Foreign table";
			// 
			// lbForeignTable
			// 
			this.lbForeignTable.AutoSize = true;
			this.lbForeignTable.Location = new System.Drawing.Point(100, 37);
			this.lbForeignTable.Name = "lbForeignTable";
			this.lbForeignTable.Size = new System.Drawing.Size(0, 13);
			this.lbForeignTable.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Foreign key";
			// 
			// txtForeignKey
			// 
			this.txtForeignKey.Location = new System.Drawing.Point(100, 60);
			this.txtForeignKey.Name = "txtForeignKey";
			this.txtForeignKey.Size = new System.Drawing.Size(220, 20);
			this.txtForeignKey.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 89);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(70, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Primary table";
			// 
			// cbPrimaryTable
			// 
			this.cbPrimaryTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPrimaryTable.Location = new System.Drawing.Point(100, 86);
			this.cbPrimaryTable.Name = "cbPrimaryTable";
			this.cbPrimaryTable.Size = new System.Drawing.Size(220, 21);
			this.cbPrimaryTable.TabIndex = 7;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 116);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(84, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Update integrity";
			// 
			// cbUpdate
			// 
			this.cbUpdate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUpdate.Location = new System.Drawing.Point(100, 113);
			this.cbUpdate.Name = "cbUpdate";
			this.cbUpdate.Size = new System.Drawing.Size(220, 21);
			this.cbUpdate.TabIndex = 9;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 143);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "Delete integrity";
			// 
			// cbDelete
			// 
			this.cbDelete.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDelete.Location = new System.Drawing.Point(100, 140);
			this.cbDelete.Name = "cbDelete";
			this.cbDelete.Size = new System.Drawing.Size(220, 21);
			this.cbDelete.TabIndex = 11;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 170);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(60, 13);
			this.label7.TabIndex = 12;
			this.label7.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(100, 167);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(220, 20);
			this.txtDescription.TabIndex = 13;
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(164, 196);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 14;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(245, 196);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 15;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// RelationShipEditForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(328, 227);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lbForeignTable);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtForeignKey);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbPrimaryTable);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cbUpdate);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cbDelete);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RelationShipEditForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Relationship";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public RelationShipEditForm(IVistaDBDatabase db, string tableName)
		{
			InitializeComponent();
			// Items are the tables' ToString text, which is why PrimaryTableName casts the
			// selection to string.
			foreach (object table in db.EnumTables())
				cbPrimaryTable.Items.Add(table.ToString());
			// The enum values go in as boxed values, so the integrity getters unbox them and the
			// setters find them by equality.
			foreach (object rule in Enum.GetValues(typeof(VistaDBReferentialIntegrity)))
			{
				cbUpdate.Items.Add(rule);
				cbDelete.Items.Add(rule);
			}
			// A selection must exist before the integrity getters are read, because unboxing a
			// null SelectedItem throws.
			cbUpdate.SelectedIndex = cbDelete.SelectedIndex = 0;
			// With no tables, setting index 0 would throw ArgumentOutOfRangeException.
			if (cbPrimaryTable.Items.Count > 0)
				cbPrimaryTable.SelectedIndex = 0;
			ForeinTableName = tableName;
		}

		public string RelName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		public string RelDesc
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		public string ForeinTableName
		{
			get { return lbForeignTable.Text; }
			set { lbForeignTable.Text = value; }
		}

		public string PrimaryTableName
		{
			get { return (string)cbPrimaryTable.SelectedItem; }
			// FindStringExact ignores case and returns -1 for an unknown name. That clears the
			// selection, so the getter then yields null.
			set { cbPrimaryTable.SelectedIndex = cbPrimaryTable.FindStringExact(value); }
		}

		public string ForeignKey
		{
			get { return txtForeignKey.Text; }
			set { txtForeignKey.Text = value; }
		}

		public VistaDBReferentialIntegrity UpdateIntegrity
		{
			get { return (VistaDBReferentialIntegrity)cbUpdate.SelectedItem; }
			set { cbUpdate.SelectedItem = value; }
		}

		public VistaDBReferentialIntegrity DeleteIntegrity
		{
			get { return (VistaDBReferentialIntegrity)cbDelete.SelectedItem; }
			set { cbDelete.SelectedItem = value; }
		}
	}
}
