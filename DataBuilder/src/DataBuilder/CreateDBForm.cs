/*
 * Collects the settings for a new database, or shows those of an open one once SetEditMode is
 * called. The caller exchanges them through the properties before and after ShowDialog. The
 * constructor fills the locale list with every specific culture, sorted by display name, and
 * selects the current culture. OK closes the dialog only when a file name is present, and it adds
 * the default extension to a new file's name that has none. Cancel closes the dialog through the
 * form's CancelButton with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Dialog for a new database's file, password, page size, locale, case sensitivity and
	/// description. SetEditMode shows the file of an open database instead of letting one be chosen.
	/// </summary>
	public class CreateDBForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cbPageSize;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox cbLocale;
		private System.Windows.Forms.CheckBox chCaseSensitive;
		private System.Windows.Forms.GroupBox groupBox5;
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btBrowse = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cbPageSize = new System.Windows.Forms.ComboBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cbLocale = new System.Windows.Forms.ComboBox();
			this.chCaseSensitive = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtFileName);
			this.groupBox1.Controls.Add(this.btBrowse);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 48);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Database file";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(6, 19);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(312, 20);
			this.txtFileName.TabIndex = 0;
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(322, 17);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(30, 23);
			this.btBrowse.TabIndex = 1;
			this.btBrowse.Text = "...";
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtPassword);
			this.groupBox2.Location = new System.Drawing.Point(8, 60);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(176, 48);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(6, 19);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(164, 20);
			this.txtPassword.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cbPageSize);
			this.groupBox3.Location = new System.Drawing.Point(192, 60);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(176, 48);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Page size (Kb)";
			// 
			// cbPageSize
			// 
			this.cbPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPageSize.Items.AddRange(new object[] {
			"1",
			"2",
			"4",
			"8",
			"16",
			"32",
			"64"});
			this.cbPageSize.Location = new System.Drawing.Point(6, 19);
			this.cbPageSize.Name = "cbPageSize";
			this.cbPageSize.Size = new System.Drawing.Size(164, 21);
			this.cbPageSize.TabIndex = 0;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cbLocale);
			this.groupBox4.Controls.Add(this.chCaseSensitive);
			this.groupBox4.Location = new System.Drawing.Point(8, 112);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(360, 48);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Locale";
			// 
			// cbLocale
			// 
			this.cbLocale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLocale.Location = new System.Drawing.Point(6, 19);
			this.cbLocale.Name = "cbLocale";
			this.cbLocale.Size = new System.Drawing.Size(240, 21);
			this.cbLocale.TabIndex = 0;
			// 
			// chCaseSensitive
			// 
			this.chCaseSensitive.AutoSize = true;
			this.chCaseSensitive.Location = new System.Drawing.Point(254, 21);
			this.chCaseSensitive.Name = "chCaseSensitive";
			this.chCaseSensitive.Size = new System.Drawing.Size(96, 17);
			this.chCaseSensitive.TabIndex = 1;
			this.chCaseSensitive.Text = "Case sensitive";
			this.chCaseSensitive.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.txtDescription);
			this.groupBox5.Location = new System.Drawing.Point(8, 164);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(360, 72);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(6, 19);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(346, 45);
			this.txtDescription.TabIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(212, 244);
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
			this.btCancel.Location = new System.Drawing.Point(293, 244);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// CreateDBForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(376, 275);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateDBForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Database";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public CreateDBForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
				cbLocale.Items.Add(new LocaleItem(culture));
			// Setting Sorted after the items are in orders them by LocaleItem.ToString, so they
			// read by display name. Items added later go into their sorted place.
			cbLocale.Sorted = true;
			cbPageSize.SelectedIndex = 0;
			// This has to come after the list is filled, because the LCID setter searches its
			// items.
			LCID = CultureInfo.CurrentCulture.LCID;
		}

		/// <summary>
		/// The file of an open database is shown, and it and its password cannot be changed here.
		/// </summary>
		public void SetEditMode()
		{
			this.Text = "Database Properties";
			txtFileName.ReadOnly = true;
			btBrowse.Visible = false;
			txtPassword.Enabled = false;
		}

		public string FileName
		{
			get { return txtFileName.Text; }
			set { txtFileName.Text = value; }
		}

		/// <summary>
		/// An empty entry is null: a database without a password.
		/// </summary>
		public string Password
		{
			// The setter turns null into an empty box, so a value read back after being set to
			// null is null again.
			get { return txtPassword.Text.Length == 0 ? null : txtPassword.Text; }
			set { txtPassword.Text = value == null ? string.Empty : value; }
		}

		public int PageSize
		{
			get { return Convert.ToInt32(cbPageSize.SelectedItem); }
			set
			{
				// The items are strings, so the value is matched by its text: 8 selects "8". A
				// value that is not listed, such as 3, falls back to index 0, which is "1".
				int i = cbPageSize.Items.IndexOf(value.ToString());
				cbPageSize.SelectedIndex = i < 0 ? 0 : i;
			}
		}

		public int LCID
		{
			// With nothing selected, the invariant culture's LCID stands in.
			get { return cbLocale.SelectedItem == null ? CultureInfo.InvariantCulture.LCID : ((LocaleItem)cbLocale.SelectedItem).Culture.LCID; }
			set
			{
				foreach (LocaleItem item in cbLocale.Items)
					if (item.Culture.LCID == value)
					{
						cbLocale.SelectedItem = item;
						return;
					}
				// A culture that is not among the specific cultures, such as a neutral one, is
				// added and selected. GetCultureInfo throws for an LCID that it does not know.
				CultureInfo culture = CultureInfo.GetCultureInfo(value);
				cbLocale.SelectedIndex = cbLocale.Items.Add(new LocaleItem(culture));
			}
		}

		public bool CaseSensitive
		{
			get { return chCaseSensitive.Checked; }
			set { chCaseSensitive.Checked = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		private void btBrowse_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = MainForm.databaseFileExtention;
				dlg.Filter = "VistaDB database files (*.vdb3)|*.vdb3|All files (*.*)|*.*";
				dlg.OverwritePrompt = true;
				if (dlg.ShowDialog() == DialogResult.OK)
					txtFileName.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// A database needs a file name; without one the dialog stays open.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			if (txtFileName.Text.Trim().Length == 0)
			{
				MessageBox.Show("Enter the database file name", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// A name typed as "shop" becomes "shop" plus the database extension, while "shop.bak"
			// keeps its own extension. A read-only name from edit mode is left exactly as shown.
			if (!txtFileName.ReadOnly && System.IO.Path.GetExtension(txtFileName.Text).Length == 0)
				txtFileName.Text += MainForm.databaseFileExtention;
			// Setting DialogResult closes the modal dialog. Each earlier return leaves it open.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// A locale in the list, shown by its display name.
		/// </summary>
		private class LocaleItem
		{
			public readonly CultureInfo Culture;

			public LocaleItem(CultureInfo culture)
			{
				Culture = culture;
			}

			public override string ToString()
			{
				// The invariant culture gets a fixed label in place of its DisplayName.
				return Culture.LCID == CultureInfo.InvariantCulture.LCID ? "Invariant Language" : Culture.DisplayName;
			}
		}
	}
}
