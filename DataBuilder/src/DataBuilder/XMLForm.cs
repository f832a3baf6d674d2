/*
 * Moves whole tables between the database it is given and an XML file. The caller sets
 * AvailableTables to fill the checked list, and the user picks a file with Browse and a direction
 * with the radio buttons. OK puts each checked table on the database's XML transfer list and then
 * makes one ExportXml or ImportXml call over that list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// Exports the checked tables of a database to an XML file, or imports them from one, through
	/// the database's XML transfer list.
	/// </summary>
	public class XMLForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox checkedListTables;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.RadioButton rbExport;
		private System.Windows.Forms.RadioButton rbImport;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Given by the caller. The form only adds names to its transfer list and runs the
		/// transfer, and it never opens or closes the database.
		/// </summary>
		private IVistaDBDatabase database;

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
			this.checkedListTables = new System.Windows.Forms.CheckedListBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.rbExport = new System.Windows.Forms.RadioButton();
			this.rbImport = new System.Windows.Forms.RadioButton();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkedListTables);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 160);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Tables";
			// 
			// checkedListTables
			// 
			this.checkedListTables.CheckOnClick = true;
			this.checkedListTables.Location = new System.Drawing.Point(6, 19);
			this.checkedListTables.Name = "checkedListTables";
			this.checkedListTables.Size = new System.Drawing.Size(308, 132);
			this.checkedListTables.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtFileName);
			this.groupBox2.Controls.Add(this.btBrowse);
			this.groupBox2.Controls.Add(this.rbExport);
			this.groupBox2.Controls.Add(this.rbImport);
			this.groupBox2.Location = new System.Drawing.Point(8, 172);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 72);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "XML file";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(6, 19);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(272, 20);
			this.txtFileName.TabIndex = 0;
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(284, 17);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(30, 23);
			this.btBrowse.TabIndex = 1;
			this.btBrowse.Text = "...";
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// rbExport
			// 
			this.rbExport.AutoSize = true;
			this.rbExport.Checked = true;
			this.rbExport.Location = new System.Drawing.Point(6, 46);
			this.rbExport.Name = "rbExport";
			this.rbExport.Size = new System.Drawing.Size(55, 17);
			this.rbExport.TabIndex = 2;
			this.rbExport.TabStop = true;
			this.rbExport.Text = "Export";
			this.rbExport.UseVisualStyleBackColor = true;
			// 
			// rbImport
			// 
			this.rbImport.AutoSize = true;
			this.rbImport.Location = new System.Drawing.Point(80, 46);
			this.rbImport.Name = "rbImport";
			this.rbImport.Size = new System.Drawing.Size(54, 17);
			this.rbImport.TabIndex = 3;
			this.rbImport.Text = "Import";
			this.rbImport.UseVisualStyleBackColor = true;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(172, 252);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(253, 252);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// XMLForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(336, 283);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "XMLForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "XML Import and Export";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public XMLForm(IVistaDBDatabase database)
		{
			InitializeComponent();
			this.database = database;
		}

		/// <summary>
		/// The names of the tables that can be transferred; all start checked.
		/// </summary>
		public ArrayList AvailableTables
		{
			set
			{
				// The list is cleared first, so setting the property again replaces the items
				// instead of adding to them. Each item is stored as its ToString text, which
				// btOK_Click passes back as the table name.
				checkedListTables.Items.Clear();
				foreach (object table in value)
					checkedListTables.Items.Add(table.ToString(), true);
			}
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			// The dialog kind follows whichever radio button is checked when Browse is clicked.
			// Changing the direction afterwards keeps the name already chosen.
			FileDialog dlg = rbExport.Checked ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
			using (dlg)
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dlg.ShowDialog() == DialogResult.OK)
					txtFileName.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// Puts the checked tables on the transfer list and exports them to the file, or imports
		/// their rows from it.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// A name made only of spaces counts as empty, but the untrimmed Text is what goes to
			// the transfer.
			if (txtFileName.Text.Trim().Length == 0 || checkedListTables.CheckedItems.Count == 0)
			{
				MessageBox.Show("Choose the tables and the XML file", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				// Every checked table is added again on each OK click, before the single transfer
				// call.
				foreach (object table in checkedListTables.CheckedItems)
					database.AddToXmlTransferList(table.ToString());
				if (rbExport.Checked)
					database.ExportXml(txtFileName.Text, VistaDBXmlWriteMode.WriteSchema);
				else
					database.ImportXml(txtFileName.Text, VistaDBXmlReadMode.ReadSchema, true);
				MessageBox.Show((rbExport.Checked ? "Export" : "Import") + " completed", "DataBuilder",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Setting DialogResult closes a form shown with ShowDialog. On a VistaDBException
				// the form stays open so the user can change the choice and try again.
				DialogResult = DialogResult.OK;
			}
			catch (VistaDB.Diagnostic.VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "XML transfer error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
