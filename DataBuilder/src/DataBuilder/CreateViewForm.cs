/*
 * Collects a view's name, SELECT text, description and column aliases, and hands them to the main
 * window, which creates the view or, in alter mode, alters an existing one. The name box is
 * read-only in alter mode, so only the other three values can change. The window closes only when
 * the main window's call reports success, so a refused statement stays open for editing. The name,
 * expression and aliases are trimmed when read; the description is passed as typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Child window that creates or alters a view: its name, SELECT expression, description and
	/// column aliases.
	/// </summary>
	public class CreateViewForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAliases;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.TextBox txtExpression;
		private System.Windows.Forms.Button btSave;
		private System.Windows.Forms.Button btCancel;
		private MainForm mainForm;
		/// <summary>
		/// Chosen once by the constructor: picks AlterView over CreateView on Save and locks the
		/// name box.
		/// </summary>
		private bool alter;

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
			this.txtAliases = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.txtExpression = new System.Windows.Forms.TextBox();
			this.btSave = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "View name";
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
			this.label2.Size = new System.Drawing.Size(75, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Column aliases";
			// 
			// txtAliases
			// 
			this.txtAliases.Location = new System.Drawing.Point(90, 34);
			this.txtAliases.Name = "txtAliases";
			this.txtAliases.Size = new System.Drawing.Size(390, 20);
			this.txtAliases.TabIndex = 3;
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
			this.txtDescription.Location = new System.Drawing.Point(90, 60);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(390, 20);
			this.txtDescription.TabIndex = 5;
			// 
			// txtExpression
			// 
			this.txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtExpression.Location = new System.Drawing.Point(8, 88);
			this.txtExpression.Multiline = true;
			this.txtExpression.Name = "txtExpression";
			this.txtExpression.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtExpression.Size = new System.Drawing.Size(472, 180);
			this.txtExpression.TabIndex = 6;
			// 
			// btSave
			// 
			this.btSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btSave.Location = new System.Drawing.Point(324, 276);
			this.btSave.Name = "btSave";
			this.btSave.Size = new System.Drawing.Size(75, 23);
			this.btSave.TabIndex = 7;
			this.btSave.Text = "Save";
			this.btSave.UseVisualStyleBackColor = true;
			this.btSave.Click += new System.EventHandler(this.btSave_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.Location = new System.Drawing.Point(405, 276);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// CreateViewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(488, 307);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtAliases);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.txtExpression);
			this.Controls.Add(this.btSave);
			this.Controls.Add(this.btCancel);
			this.Name = "CreateViewForm";
			this.ShowIcon = false;
			this.Text = "Create New View";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CreateViewForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public CreateViewForm(MainForm mainForm, bool alter)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			this.alter = alter;
			txtName.ReadOnly = alter;
		}

		public string ViewName
		{
			get { return txtName.Text.Trim(); }
			set { txtName.Text = value; }
		}

		public string SqlExpression
		{
			get { return txtExpression.Text.Trim(); }
			set { txtExpression.Text = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		public string Aliases
		{
			get { return txtAliases.Text.Trim(); }
			set { txtAliases.Text = value; }
		}

		private void btSave_Click(object sender, System.EventArgs e)
		{
			// A false result leaves the form open with the entered text intact, e.g. when the
			// expression is refused.
			bool done = alter ? mainForm.AlterView(ViewName, Aliases, Description, SqlExpression)
				: mainForm.CreateView(ViewName, Aliases, Description, SqlExpression);
			if (done)
				Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Runs on every close, from Save and from Close alike, so the main window drops this child
		/// exactly once per window.
		/// </summary>
		private void CreateViewForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			mainForm.CloseChildForm(this);
		}
	}
}
