/*
 * A modal dialog that collects settings for one column, either identity settings (seed and step
 * expressions, both prefilled with "1") or, after DefValueEdit, default-value settings
 * (expression, description and a use-in-UPDATE flag). The caller shows the column name through
 * ColumnName and reads the results from read-only properties once ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataBuilder
{
	public class IdentDefaultEditForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtSeedExpr;
		private System.Windows.Forms.TextBox txtStepExpr;
		private System.Windows.Forms.Panel panelIdent;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Label lbColName;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtDefDescript;
		private System.Windows.Forms.TextBox txtDefExpress;
		private System.Windows.Forms.CheckBox cbDefInUpdate;
		private Panel panelDef;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lbColName = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtSeedExpr = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtStepExpr = new System.Windows.Forms.TextBox();
			this.panelIdent = new System.Windows.Forms.Panel();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.txtDefExpress = new System.Windows.Forms.TextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.txtDefDescript = new System.Windows.Forms.TextBox();
			this.cbDefInUpdate = new System.Windows.Forms.CheckBox();
			this.panelDef = new System.Windows.Forms.Panel();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panelIdent.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.panelDef.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lbColName);
			this.groupBox1.Location = new System.Drawing.Point(8, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(325, 42);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Column";
			// 
			// lbColName
			// 
			this.lbColName.AutoSize = true;
			this.lbColName.Location = new System.Drawing.Point(6, 16);
			this.lbColName.Name = "lbColName";
			this.lbColName.Size = new System.Drawing.Size(35, 13);
			this.lbColName.TabIndex = 0;
			this.lbColName.Text = "label1";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtSeedExpr);
			this.groupBox2.Location = new System.Drawing.Point(8, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(317, 44);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Identity starting from";
			// 
			// txtSeedExpr
			// 
			this.txtSeedExpr.Location = new System.Drawing.Point(6, 18);
			this.txtSeedExpr.Name = "txtSeedExpr";
			this.txtSeedExpr.Size = new System.Drawing.Size(305, 20);
			this.txtSeedExpr.TabIndex = 0;
			this.txtSeedExpr.Text = "1";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtStepExpr);
			this.groupBox3.Location = new System.Drawing.Point(8, 53);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(317, 45);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Identity Increment";
			// 
			// txtStepExpr
			// 
			this.txtStepExpr.Location = new System.Drawing.Point(6, 19);
			this.txtStepExpr.Name = "txtStepExpr";
			this.txtStepExpr.Size = new System.Drawing.Size(305, 20);
			this.txtStepExpr.TabIndex = 0;
			this.txtStepExpr.Text = "1";
			// 
			// panelIdent
			// 
			this.panelIdent.Controls.Add(this.groupBox3);
			this.panelIdent.Controls.Add(this.groupBox2);
			this.panelIdent.Location = new System.Drawing.Point(8, 60);
			this.panelIdent.Name = "panelIdent";
			this.panelIdent.Size = new System.Drawing.Size(337, 106);
			this.panelIdent.TabIndex = 3;
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(261, 172);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.Location = new System.Drawing.Point(180, 172);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.txtDefExpress);
			this.groupBox4.Location = new System.Drawing.Point(9, 3);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(316, 48);
			this.groupBox4.TabIndex = 6;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Default value expression";
			// 
			// txtDefExpress
			// 
			this.txtDefExpress.Location = new System.Drawing.Point(6, 19);
			this.txtDefExpress.Name = "txtDefExpress";
			this.txtDefExpress.Size = new System.Drawing.Size(304, 20);
			this.txtDefExpress.TabIndex = 0;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.txtDefDescript);
			this.groupBox5.Location = new System.Drawing.Point(9, 57);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(316, 97);
			this.groupBox5.TabIndex = 7;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Default value description";
			// 
			// txtDefDescript
			// 
			this.txtDefDescript.Location = new System.Drawing.Point(6, 19);
			this.txtDefDescript.Multiline = true;
			this.txtDefDescript.Name = "txtDefDescript";
			this.txtDefDescript.Size = new System.Drawing.Size(304, 72);
			this.txtDefDescript.TabIndex = 0;
			// 
			// cbDefInUpdate
			// 
			this.cbDefInUpdate.AutoSize = true;
			this.cbDefInUpdate.Location = new System.Drawing.Point(15, 160);
			this.cbDefInUpdate.Name = "cbDefInUpdate";
			this.cbDefInUpdate.Size = new System.Drawing.Size(169, 17);
			this.cbDefInUpdate.TabIndex = 8;
			this.cbDefInUpdate.Text = "Use Default value in UPDATE";
			this.cbDefInUpdate.UseVisualStyleBackColor = true;
			// 
			// panelDef
			// 
			this.panelDef.Controls.Add(this.cbDefInUpdate);
			this.panelDef.Controls.Add(this.groupBox4);
			this.panelDef.Controls.Add(this.groupBox5);
			this.panelDef.Location = new System.Drawing.Point(8, 172);
			this.panelDef.Name = "panelDef";
			this.panelDef.Size = new System.Drawing.Size(337, 182);
			this.panelDef.TabIndex = 4;
			this.panelDef.Visible = false;
			// 
			// IdentDefaultEditForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(344, 206);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.panelDef);
			this.Controls.Add(this.panelIdent);
			this.Controls.Add(this.btOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IdentDefaultEditForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Identity";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.panelIdent.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.panelDef.ResumeLayout(false);
			this.panelDef.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public IdentDefaultEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		public string SeedExpression
		{
			// The text is returned as typed, with no parsing or validation.
			get { return txtSeedExpr.Text; }
		}
		public string StepExpression
		{
			get { return txtStepExpr.Text; }
		}
		public string ColumnName
		{
			// Write-only, and it changes only the label text.
			set { lbColName.Text = value; }
		}

		public string Vexpression
		{
			get { return txtDefExpress.Text; }
		}
		public bool UseInUpdate
		{
			get { return cbDefInUpdate.Checked; }
		}
		public string DefaultDescription
		{
			get { return txtDefDescript.Text; }
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog with OK; Cancel is handled through
			// CancelButton instead.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Call this before showing the form: it hides the identity panel, moves the default panel
		/// into the same spot and enlarges the form to fit.
		/// </summary>
		public void DefValueEdit()
		{
			this.Text = "Create default value";
			this.Height = 305;
			panelIdent.Visible = false;
			panelDef.Location = panelIdent.Location;
			panelDef.Visible = true;
		}
	}
}
