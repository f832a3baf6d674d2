/*
 * A modal dialog whose public properties read and write its controls directly, so each value lives
 * only in a control. A caller can set the values before showing the form and read them back after
 * it closes with OK. The Font and Color buttons open the common dialogs and apply the choice to
 * the null-text box, so that box previews how null cells will look.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// The program's options: locking, how nulls are shown in the data grid, the table cache and the
	/// configuration file's automatic opening and saving.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chOptimisticLock;
		private System.Windows.Forms.CheckBox chAutoOpen;
		private System.Windows.Forms.CheckBox chAutoSave;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numCacheSize;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtNullText;
		private System.Windows.Forms.Button btFont;
		private System.Windows.Forms.Button btColor;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Holds the chosen font for null cells, with null meaning none was chosen, because the
		/// text box itself always has some font.
		/// </summary>
		private Font nullFont;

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
			this.chOptimisticLock = new System.Windows.Forms.CheckBox();
			this.chAutoOpen = new System.Windows.Forms.CheckBox();
			this.chAutoSave = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numCacheSize = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtNullText = new System.Windows.Forms.TextBox();
			this.btFont = new System.Windows.Forms.Button();
			this.btColor = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numCacheSize)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chOptimisticLock
			// 
			this.chOptimisticLock.AutoSize = true;
			this.chOptimisticLock.Location = new System.Drawing.Point(12, 12);
			this.chOptimisticLock.Name = "chOptimisticLock";
			this.chOptimisticLock.Size = new System.Drawing.Size(120, 17);
			this.chOptimisticLock.TabIndex = 0;
			this.chOptimisticLock.Text = "Optimistic locking";
			this.chOptimisticLock.UseVisualStyleBackColor = true;
			// 
			// chAutoOpen
			// 
			this.chAutoOpen.AutoSize = true;
			this.chAutoOpen.Location = new System.Drawing.Point(12, 35);
			this.chAutoOpen.Name = "chAutoOpen";
			this.chAutoOpen.Size = new System.Drawing.Size(240, 17);
			this.chAutoOpen.TabIndex = 1;
			this.chAutoOpen.Text = "Open the database with its configuration";
			this.chAutoOpen.UseVisualStyleBackColor = true;
			// 
			// chAutoSave
			// 
			this.chAutoSave.AutoSize = true;
			this.chAutoSave.Location = new System.Drawing.Point(12, 58);
			this.chAutoSave.Name = "chAutoSave";
			this.chAutoSave.Size = new System.Drawing.Size(260, 17);
			this.chAutoSave.TabIndex = 2;
			this.chAutoSave.Text = "Save the configuration when the database closes";
			this.chAutoSave.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 85);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Cache size (rows)";
			// 
			// numCacheSize
			// 
			this.numCacheSize.Location = new System.Drawing.Point(140, 83);
			this.numCacheSize.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numCacheSize.Name = "numCacheSize";
			this.numCacheSize.Size = new System.Drawing.Size(100, 20);
			this.numCacheSize.TabIndex = 4;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtNullText);
			this.groupBox1.Controls.Add(this.btFont);
			this.groupBox1.Controls.Add(this.btColor);
			this.groupBox1.Location = new System.Drawing.Point(12, 112);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(290, 50);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Null cells text";
			// 
			// txtNullText
			// 
			this.txtNullText.Location = new System.Drawing.Point(6, 19);
			this.txtNullText.Name = "txtNullText";
			this.txtNullText.Size = new System.Drawing.Size(130, 20);
			this.txtNullText.TabIndex = 0;
			// 
			// btFont
			// 
			this.btFont.Location = new System.Drawing.Point(142, 17);
			this.btFont.Name = "btFont";
			this.btFont.Size = new System.Drawing.Size(68, 23);
			this.btFont.TabIndex = 1;
			this.btFont.Text = "Font...";
			this.btFont.UseVisualStyleBackColor = true;
			this.btFont.Click += new System.EventHandler(this.btFont_Click);
			// 
			// btColor
			// 
			this.btColor.Location = new System.Drawing.Point(216, 17);
			this.btColor.Name = "btColor";
			this.btColor.Size = new System.Drawing.Size(68, 23);
			this.btColor.TabIndex = 2;
			this.btColor.Text = "Color...";
			this.btColor.UseVisualStyleBackColor = true;
			this.btColor.Click += new System.EventHandler(this.btColor_Click);
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(146, 172);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(227, 172);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(314, 204);
			this.Controls.Add(this.chOptimisticLock);
			this.Controls.Add(this.chAutoOpen);
			this.Controls.Add(this.chAutoSave);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numCacheSize);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			((System.ComponentModel.ISupportInitialize)(this.numCacheSize)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public OptionsForm()
		{
			InitializeComponent();
		}

		public bool OptimistickLock
		{
			get { return chOptimisticLock.Checked; }
			set { chOptimisticLock.Checked = value; }
		}

		public string NullCellsText
		{
			get { return txtNullText.Text; }
			set { txtNullText.Text = value; }
		}

		public bool AutoOpenConfig
		{
			get { return chAutoOpen.Checked; }
			set { chAutoOpen.Checked = value; }
		}

		public bool AutoSaveConfig
		{
			get { return chAutoSave.Checked; }
			set { chAutoSave.Checked = value; }
		}

		public int CacheSize
		{
			get { return (int)numCacheSize.Value; }
			// NumericUpDown throws on values outside its range, so the value is clamped first.
			// With the designer's Maximum of 1000000 and the default Minimum of 0, 2500000 is
			// stored as 1000000 and -5 as 0. This also keeps the getter's int cast in range.
			set { numCacheSize.Value = Math.Max(numCacheSize.Minimum, Math.Min(numCacheSize.Maximum, value)); }
		}

		/// <summary>
		/// The null text box shows the text in the chosen font and colour.
		/// </summary>
		public Font NullTextFont
		{
			get { return nullFont; }
			set
			{
				nullFont = value;
				// A null font is stored, but the text box keeps its current font.
				if (value != null)
					txtNullText.Font = value;
			}
		}

		public Color NullTextColor
		{
			get { return txtNullText.ForeColor; }
			set { txtNullText.ForeColor = value; }
		}

		private void btFont_Click(object sender, System.EventArgs e)
		{
			using (FontDialog dlg = new FontDialog())
			{
				dlg.Font = nullFont;
				if (dlg.ShowDialog() == DialogResult.OK)
					NullTextFont = dlg.Font;
			}
		}

		private void btColor_Click(object sender, System.EventArgs e)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				// The dialog opens on the current colour, and Cancel leaves that colour unchanged.
				dlg.Color = NullTextColor;
				if (dlg.ShowDialog() == DialogResult.OK)
					NullTextColor = dlg.Color;
			}
		}
	}
}
