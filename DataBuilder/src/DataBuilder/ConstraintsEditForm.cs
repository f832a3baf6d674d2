/*
 * A modal dialog that keeps no state of its own. Each property reads or writes one control
 * directly, so values set before the dialog is shown become its starting contents. Values read
 * after it closes with OK or Cancel are whatever the boxes then hold.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Dialog for a table constraint: its name, expression, description and the operations it
	/// checks.
	/// </summary>
	public class ConstraintsEditForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtExpression;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.CheckBox chInsert;
		private System.Windows.Forms.CheckBox chUpdate;
		private System.Windows.Forms.CheckBox chDelete;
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
			this.txtExpression = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.chInsert = new System.Windows.Forms.CheckBox();
			this.chUpdate = new System.Windows.Forms.CheckBox();
			this.chDelete = new System.Windows.Forms.CheckBox();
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
			this.txtName.Location = new System.Drawing.Point(80, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(240, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Expression";
			// 
			// txtExpression
			// 
			this.txtExpression.Location = new System.Drawing.Point(80, 34);
			this.txtExpression.Name = "txtExpression";
			this.txtExpression.Size = new System.Drawing.Size(240, 20);
			this.txtExpression.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(80, 60);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(240, 20);
			this.txtDescription.TabIndex = 5;
			// 
			// chInsert
			// 
			this.chInsert.AutoSize = true;
			this.chInsert.Checked = true;
			this.chInsert.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chInsert.Location = new System.Drawing.Point(8, 88);
			this.chInsert.Name = "chInsert";
			this.chInsert.Size = new System.Drawing.Size(100, 17);
			this.chInsert.TabIndex = 6;
			this.chInsert.Text = "Affects insertion";
			this.chInsert.UseVisualStyleBackColor = true;
			// 
			// chUpdate
			// 
			this.chUpdate.AutoSize = true;
			this.chUpdate.Checked = true;
			this.chUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chUpdate.Location = new System.Drawing.Point(116, 88);
			this.chUpdate.Name = "chUpdate";
			this.chUpdate.Size = new System.Drawing.Size(96, 17);
			this.chUpdate.TabIndex = 7;
			this.chUpdate.Text = "Affects update";
			this.chUpdate.UseVisualStyleBackColor = true;
			// 
			// chDelete
			// 
			this.chDelete.AutoSize = true;
			this.chDelete.Location = new System.Drawing.Point(220, 88);
			this.chDelete.Name = "chDelete";
			this.chDelete.Size = new System.Drawing.Size(94, 17);
			this.chDelete.TabIndex = 8;
			this.chDelete.Text = "Affects delete";
			this.chDelete.UseVisualStyleBackColor = true;
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(164, 114);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 9;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(245, 114);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 10;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// ConstraintsEditForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(328, 145);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtExpression);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.chInsert);
			this.Controls.Add(this.chUpdate);
			this.Controls.Add(this.chDelete);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConstraintsEditForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Constraint";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public ConstraintsEditForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The text comes back exactly as typed, untrimmed; an empty box gives an empty string, not
		/// null.
		/// </summary>
		public string ConstrName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		public string ConstrExpression
		{
			get { return txtExpression.Text; }
			set { txtExpression.Text = value; }
		}

		public string ConstrDescription
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		/// <summary>
		/// AddIns, AffUpd and AffDef map to the insertion, update and delete boxes; insertion and
		/// update start checked and delete starts unchecked.
		/// </summary>
		public bool AddIns
		{
			get { return chInsert.Checked; }
			set { chInsert.Checked = value; }
		}

		public bool AffUpd
		{
			get { return chUpdate.Checked; }
			set { chUpdate.Checked = value; }
		}

		public bool AffDef
		{
			get { return chDelete.Checked; }
			set { chDelete.Checked = value; }
		}
	}
}
