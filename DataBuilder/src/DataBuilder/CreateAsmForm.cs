/*
 * A non-modal child window that collects an assembly file path, a name and a description and
 * passes them to MainForm.CreateAssembly. Choosing a file, by browsing or by typing, fills in the
 * name from the file name. Add closes the window only when CreateAssembly reports success. Closing
 * the window in any way informs MainForm through CloseChildForm.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Child window that adds a .NET assembly file to the database under a name, with a
	/// description.
	/// </summary>
	public class CreateAsmForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private MainForm mainForm;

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
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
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
			this.label1.Size = new System.Drawing.Size(70, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Assembly file";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(90, 8);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(230, 20);
			this.txtFileName.TabIndex = 1;
			this.txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(326, 6);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(30, 23);
			this.btBrowse.TabIndex = 2;
			this.btBrowse.Text = "...";
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(90, 34);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(266, 20);
			this.txtName.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(90, 60);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(266, 20);
			this.txtDescription.TabIndex = 6;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(200, 90);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 7;
			this.btOK.Text = "Add";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(281, 90);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// CreateAsmForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 121);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CreateAsmForm";
			this.ShowIcon = false;
			this.Text = "Add Assembly";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CreateAsmForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public CreateAsmForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				// The second filter allows files without a .dll extension to be picked.
				dlg.Filter = "Assemblies (*.dll)|*.dll|All files (*.*)|*.*";
				// Setting txtFileName.Text raises TextChanged, which refills the name box from the
				// chosen path.
				if (dlg.ShowDialog() == DialogResult.OK)
					txtFileName.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// The assembly is named after its file unless a name was typed.
		/// </summary>
		private void txtFileName_TextChanged(object sender, System.EventArgs e)
		{
			// For example, a path ending in Tools.dll gives Tools, and an empty path gives an
			// empty name.
			txtName.Text = Path.GetFileNameWithoutExtension(txtFileName.Text);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Only the name is trimmed; the path and description are passed as typed, and the
			// window stays open when CreateAssembly returns false.
			if (mainForm.CreateAssembly(txtName.Text.Trim(), txtFileName.Text, txtDescription.Text))
				Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void CreateAsmForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Runs for Add, Close and the title bar alike.
			mainForm.CloseChildForm(this);
		}
	}
}
