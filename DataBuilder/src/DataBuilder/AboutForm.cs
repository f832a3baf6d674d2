/*
 * Fills a fixed-size About dialog with the product name, the version of the assembly that holds
 * AboutForm, and the name and version of the assembly that defines the type passed in.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DataBuilder
{
	/// <summary>
	/// Shows the program's name and version, and the version of the engine assembly that holds the
	/// given type.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lbProduct;
		private System.Windows.Forms.Label lbVersion;
		private System.Windows.Forms.Label lbEngine;
		private System.Windows.Forms.Button btOK;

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
			this.lbProduct = new System.Windows.Forms.Label();
			this.lbVersion = new System.Windows.Forms.Label();
			this.lbEngine = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbProduct
			// 
			this.lbProduct.AutoSize = true;
			this.lbProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lbProduct.Location = new System.Drawing.Point(12, 12);
			this.lbProduct.Name = "lbProduct";
			this.lbProduct.Size = new System.Drawing.Size(35, 13);
			this.lbProduct.TabIndex = 0;
			// 
			// lbVersion
			// 
			this.lbVersion.AutoSize = true;
			this.lbVersion.Location = new System.Drawing.Point(12, 38);
			this.lbVersion.Name = "lbVersion";
			this.lbVersion.Size = new System.Drawing.Size(35, 13);
			this.lbVersion.TabIndex = 1;
			// 
			// lbEngine
			// 
			this.lbEngine.AutoSize = true;
			this.lbEngine.Location = new System.Drawing.Point(12, 60);
			this.lbEngine.Name = "lbEngine";
			this.lbEngine.Size = new System.Drawing.Size(35, 13);
			this.lbEngine.TabIndex = 2;
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(205, 88);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			// 
			// AboutForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btOK;
			this.ClientSize = new System.Drawing.Size(292, 120);
			this.Controls.Add(this.lbProduct);
			this.Controls.Add(this.lbVersion);
			this.Controls.Add(this.lbEngine);
			this.Controls.Add(this.btOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// btOK is both AcceptButton and CancelButton, so Enter and Esc both close the dialog with
		/// DialogResult.OK.
		/// </summary>
		public AboutForm(Type engineType)
		{
			InitializeComponent();
			lbProduct.Text = "VistaDB DataBuilder 3.0";
			lbVersion.Text = "Version " + typeof(AboutForm).Assembly.GetName().Version;
			// engineType must not be null, because its Assembly is read at once.
			AssemblyName engine = engineType.Assembly.GetName();
			lbEngine.Text = "Engine " + engine.Name + " " + engine.Version;
		}
	}
}
