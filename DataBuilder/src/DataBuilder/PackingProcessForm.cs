/*
 * A fixed progress window with no control box, so the user cannot close it while it is shown. The
 * packing code reports progress through SetStatusValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Shown while a database is packed; SetStatusValue is the pack's GaugeHook.
	/// </summary>
	public class PackingProcessForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar;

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
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(110, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Packing database...";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 30);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(280, 20);
			this.progressBar.TabIndex = 1;
			// 
			// PackingProcessForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(296, 60);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PackingProcessForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pack Database";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public PackingProcessForm()
		{
			InitializeComponent();
		}

		public void SetStatusValue(int percent)
		{
			// ProgressBar throws on values outside Minimum..Maximum, which are the defaults of
			// 0..100 here. So 120 is shown as 100 and -3 as 0.
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, percent));
			// Paints the bar at once rather than waiting for the message loop.
			progressBar.Update();
		}
	}
}
