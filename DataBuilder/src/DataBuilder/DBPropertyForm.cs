/*
 * Shows the open database's properties in a list, which the main window fills, and a progress
 * panel for a pack. The caller shows the panel, feeds percentages to OnPack while the pack runs,
 * then hides it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// The right-hand panel of the database node: the open database's properties, and the progress
	/// of a pack while one runs.
	/// </summary>
	public class DBPropertyForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView listViewInfo;
		private System.Windows.Forms.ColumnHeader columnParameter;
		private System.Windows.Forms.ColumnHeader columnValue;
		private System.Windows.Forms.Panel panelPacking;
		private System.Windows.Forms.Label labelPacking;
		private System.Windows.Forms.ProgressBar progressBarPack;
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
			this.listViewInfo = new System.Windows.Forms.ListView();
			this.columnParameter = new System.Windows.Forms.ColumnHeader();
			this.columnValue = new System.Windows.Forms.ColumnHeader();
			this.panelPacking = new System.Windows.Forms.Panel();
			this.labelPacking = new System.Windows.Forms.Label();
			this.progressBarPack = new System.Windows.Forms.ProgressBar();
			this.panelPacking.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewInfo
			// 
			this.listViewInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnParameter,
			this.columnValue});
			this.listViewInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewInfo.FullRowSelect = true;
			this.listViewInfo.Location = new System.Drawing.Point(0, 0);
			this.listViewInfo.Name = "listViewInfo";
			this.listViewInfo.Size = new System.Drawing.Size(440, 300);
			this.listViewInfo.TabIndex = 0;
			this.listViewInfo.UseCompatibleStateImageBehavior = false;
			this.listViewInfo.View = System.Windows.Forms.View.Details;
			// 
			// columnParameter
			// 
			this.columnParameter.Text = "Parameter";
			this.columnParameter.Width = 150;
			// 
			// columnValue
			// 
			this.columnValue.Text = "Value";
			this.columnValue.Width = 250;
			// 
			// panelPacking
			// 
			this.panelPacking.Controls.Add(this.labelPacking);
			this.panelPacking.Controls.Add(this.progressBarPack);
			this.panelPacking.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelPacking.Location = new System.Drawing.Point(0, 300);
			this.panelPacking.Name = "panelPacking";
			this.panelPacking.Size = new System.Drawing.Size(440, 44);
			this.panelPacking.TabIndex = 1;
			this.panelPacking.Visible = false;
			// 
			// labelPacking
			// 
			this.labelPacking.AutoSize = true;
			this.labelPacking.Location = new System.Drawing.Point(6, 4);
			this.labelPacking.Name = "labelPacking";
			this.labelPacking.Size = new System.Drawing.Size(100, 13);
			this.labelPacking.TabIndex = 0;
			this.labelPacking.Text = "Packing database...";
			// 
			// progressBarPack
			// 
			this.progressBarPack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBarPack.Location = new System.Drawing.Point(6, 20);
			this.progressBarPack.Name = "progressBarPack";
			this.progressBarPack.Size = new System.Drawing.Size(428, 18);
			this.progressBarPack.TabIndex = 1;
			// 
			// DBPropertyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(440, 344);
			this.Controls.Add(this.listViewInfo);
			this.Controls.Add(this.panelPacking);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DBPropertyForm";
			this.Text = "Database Properties";
			this.panelPacking.ResumeLayout(false);
			this.panelPacking.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public DBPropertyForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Shows the properties of the database that is open in the main window.
		/// </summary>
		public void UpdateInfo()
		{
			mainForm.GetDatabaseInfo(listViewInfo);
		}

		public void ShowPackingStatus()
		{
			// Reset first so a second pack starts from an empty bar, not from the last pack's 100.
			progressBarPack.Value = 0;
			panelPacking.Show();
			// Update paints the panel at once instead of at the next turn of the message loop.
			panelPacking.Update();
		}

		public void HidePackingStatus()
		{
			panelPacking.Hide();
		}

		/// <summary>
		/// The pack's GaugeHook: its progress in percent.
		/// </summary>
		public void OnPack(int percent)
		{
			// Setting Value outside Minimum..Maximum throws, so the percent is clamped to the
			// bar's default 0..100: 130 shows as 100, -5 as 0.
			progressBarPack.Value = Math.Max(progressBarPack.Minimum, Math.Min(progressBarPack.Maximum, percent));
			progressBarPack.Update();
		}
	}
}
