/*
 * Dialog that collects a new database password typed twice into masked boxes and shows, from the
 * password given to its constructor, whether the database has one now. OK closes the dialog only
 * when both boxes match; the caller then reads NewPwd, where an empty entry comes back as null.
 * Enter triggers OK and Escape triggers Cancel, which closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Asks for the database's new password, twice; it shows whether the database has one now. An
	/// empty new password removes it.
	/// </summary>
	public class EncryptionForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lbCurrent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNewPwd;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtConfirmPwd;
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
			this.lbCurrent = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtNewPwd = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtConfirmPwd = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbCurrent
			// 
			this.lbCurrent.AutoSize = true;
			this.lbCurrent.Location = new System.Drawing.Point(8, 10);
			this.lbCurrent.Name = "lbCurrent";
			this.lbCurrent.Size = new System.Drawing.Size(35, 13);
			this.lbCurrent.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "New password";
			// 
			// txtNewPwd
			// 
			this.txtNewPwd.Location = new System.Drawing.Point(112, 31);
			this.txtNewPwd.Name = "txtNewPwd";
			this.txtNewPwd.PasswordChar = '*';
			this.txtNewPwd.Size = new System.Drawing.Size(160, 20);
			this.txtNewPwd.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Confirm password";
			// 
			// txtConfirmPwd
			// 
			this.txtConfirmPwd.Location = new System.Drawing.Point(112, 57);
			this.txtConfirmPwd.Name = "txtConfirmPwd";
			this.txtConfirmPwd.PasswordChar = '*';
			this.txtConfirmPwd.Size = new System.Drawing.Size(160, 20);
			this.txtConfirmPwd.TabIndex = 4;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(116, 88);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(197, 88);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// EncryptionForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(280, 119);
			this.Controls.Add(this.lbCurrent);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtNewPwd);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtConfirmPwd);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EncryptionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Encryption Settings";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public EncryptionForm(string currentPassword)
		{
			InitializeComponent();
			// Only whether the password is null or empty reaches the label, never the password
			// text itself.
			lbCurrent.Text = string.IsNullOrEmpty(currentPassword) ? "The database has no password" : "The database has a password";
		}

		/// <summary>
		/// The new password; null for none.
		/// </summary>
		public string NewPwd
		{
			get { return txtNewPwd.Text.Length == 0 ? null : txtNewPwd.Text; }
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Ordinal string comparison of the two boxes; on a mismatch DialogResult stays unset,
			// so the modal dialog stays open for another try.
			if (txtNewPwd.Text != txtConfirmPwd.Text)
			{
				MessageBox.Show("The passwords do not match", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Setting DialogResult on a modal form closes it, which is why the mismatch branch
			// must return before this line.
			DialogResult = DialogResult.OK;
		}
	}
}
