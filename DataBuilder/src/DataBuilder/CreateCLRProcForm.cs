/*
 * Lists the hosted methods of the assembly that MainForm has selected and names a procedure after
 * the chosen method. Register passes the name, method, assembly name and description to
 * MainForm.CreateCLRProcedure, and the window closes only when that call returns true. Closing by
 * any route tells MainForm to drop the window as a child form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// Child window that registers a procedure: its name, one of the methods of the assembly
	/// selected in the tree (by its full hosted name), and a description.
	/// </summary>
	public class CreateCLRProcForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbMethod;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private MainForm mainForm;
		private string assemblyName;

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
			this.cbMethod = new System.Windows.Forms.ComboBox();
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
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(90, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(300, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Method";
			// 
			// cbMethod
			// 
			this.cbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMethod.Location = new System.Drawing.Point(90, 34);
			this.cbMethod.Name = "cbMethod";
			this.cbMethod.Size = new System.Drawing.Size(300, 21);
			this.cbMethod.TabIndex = 3;
			this.cbMethod.SelectedIndexChanged += new System.EventHandler(this.cbMethod_SelectedIndexChanged);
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
			this.txtDescription.Size = new System.Drawing.Size(300, 20);
			this.txtDescription.TabIndex = 5;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(234, 90);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 6;
			this.btOK.Text = "Register";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(315, 90);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// CreateCLRProcForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(398, 121);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbMethod);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CreateCLRProcForm";
			this.ShowIcon = false;
			this.Text = "Register CLR Proc";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CreateCLRProcForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public CreateCLRProcForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			// With no assembly selected, the title, assemblyName and method list stay unset. No
			// method can then be selected, so Register does nothing.
			IVistaDBAssembly assembly = mainForm.SelectedAssembly;
			if (assembly == null)
				return;
			assemblyName = assembly.Name;
			this.Text += " - " + assemblyName;
			foreach (IVistaDBCLRProc proc in ((IDictionary)assembly.Procedures).Values)
				cbMethod.Items.Add(proc.FullHostedName);
			// Selecting the first method raises SelectedIndexChanged, which fills in the name
			// before the window is shown.
			if (cbMethod.Items.Count > 0)
				cbMethod.SelectedIndex = 0;
		}

		/// <summary>
		/// A procedure is named after its method unless a name was typed.
		/// </summary>
		private void cbMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string method = (string)cbMethod.SelectedItem;
			// For "Ns.Cls.Method", LastIndexOf('.') finds the last dot and the name becomes
			// "Method". With no dot, -1 + 1 = 0 keeps the whole string.
			txtName.Text = method.Substring(method.LastIndexOf('.') + 1);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (cbMethod.SelectedItem == null)
				return;
			// The name is trimmed but the description is not. On a false result the window stays
			// open so the input can be corrected.
			if (mainForm.CreateCLRProcedure(txtName.Text.Trim(), (string)cbMethod.SelectedItem, assemblyName, txtDescription.Text))
				Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void CreateCLRProcForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// FormClosed is raised for either button's Close and for the title bar's close box
			// alike.
			mainForm.CloseChildForm(this);
		}
	}
}
