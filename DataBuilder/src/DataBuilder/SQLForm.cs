using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VistaDB;
using VistaDB.Provider;

namespace DataBuilder
{
	/// <summary>
	/// The right-hand panel of the SQL node: a query, run over the main window's SQL connection,
	/// with the rows it returns in a grid, or the rows it changed or its error below. Without an open
	/// database a script runs on a connection of its own, so that one that creates a database can.
	/// </summary>
	public class SQLForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TextBox txtQuery;
		private System.Windows.Forms.Button btRun;
		private System.Windows.Forms.DataGridView gridResults;
		private System.Windows.Forms.TextBox txtMessages;
		private DataBaseConfiguration config;
		private MainForm mainForm;
		private VistaDBConnection scriptConnection;
		private bool connectionClosed = true;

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
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.txtQuery = new System.Windows.Forms.TextBox();
			this.btRun = new System.Windows.Forms.Button();
			this.gridResults = new System.Windows.Forms.DataGridView();
			this.txtMessages = new System.Windows.Forms.TextBox();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer.Panel1.Controls.Add(this.txtQuery);
			this.splitContainer.Panel1.Controls.Add(this.btRun);
			this.splitContainer.Panel2.Controls.Add(this.gridResults);
			this.splitContainer.Panel2.Controls.Add(this.txtMessages);
			this.splitContainer.Size = new System.Drawing.Size(460, 400);
			this.splitContainer.SplitterDistance = 160;
			this.splitContainer.TabIndex = 0;
			// 
			// txtQuery
			// 
			this.txtQuery.AcceptsReturn = true;
			this.txtQuery.AcceptsTab = true;
			this.txtQuery.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtQuery.Font = new System.Drawing.Font("Courier New", 9F);
			this.txtQuery.Multiline = true;
			this.txtQuery.Name = "txtQuery";
			this.txtQuery.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtQuery.TabIndex = 0;
			this.txtQuery.WordWrap = false;
			this.txtQuery.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtQuery_KeyDown);
			this.txtQuery.TextChanged += new System.EventHandler(this.txtQuery_TextChanged);
			// 
			// btRun
			// 
			this.btRun.Dock = System.Windows.Forms.DockStyle.Right;
			this.btRun.Name = "btRun";
			this.btRun.Size = new System.Drawing.Size(72, 160);
			this.btRun.TabIndex = 1;
			this.btRun.Text = "Run (F5)";
			this.btRun.UseVisualStyleBackColor = true;
			this.btRun.Click += new System.EventHandler(this.btRun_Click);
			// 
			// gridResults
			// 
			this.gridResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridResults.Name = "gridResults";
			this.gridResults.ReadOnly = true;
			this.gridResults.TabIndex = 0;
			this.gridResults.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridResults_DataError);
			// 
			// txtMessages
			// 
			this.txtMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtMessages.Multiline = true;
			this.txtMessages.Name = "txtMessages";
			this.txtMessages.ReadOnly = true;
			this.txtMessages.Size = new System.Drawing.Size(460, 48);
			this.txtMessages.TabIndex = 1;
			// 
			// SQLForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(460, 400);
			this.Controls.Add(this.splitContainer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SQLForm";
			this.Text = "SQL Query";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public SQLForm(DataBaseConfiguration config, MainForm mainForm)
		{
			InitializeComponent();
			this.config = config;
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Opens the main window's SQL connection on the database file; an empty query window gets
		/// the query that the configuration kept.
		/// </summary>
		public void SetConnectionAttributes(string fileName, string password, VistaDBDatabaseOpenMode mode)
		{
			VistaDBConnectionStringBuilder builder = new VistaDBConnectionStringBuilder();
			builder.DataSource = fileName;
			builder.Password = password;
			builder.OpenMode = mode;
			if (mainForm.sqlConnection != null)
				mainForm.sqlConnection.Dispose();
			mainForm.sqlConnection = new VistaDBConnection(builder.ConnectionString);
			mainForm.sqlConnection.Open();
			if (txtQuery.Text.Length == 0 && !string.IsNullOrEmpty(config.SqlQuery))
				txtQuery.Text = config.SqlQuery;
		}

		/// <summary>
		/// Closes the SQL connection and keeps the query in the configuration.
		/// </summary>
		public void CloseSQLConnection()
		{
			connectionClosed = mainForm.sqlConnection == null || mainForm.sqlConnection.State != ConnectionState.Open;
			if (!connectionClosed)
				mainForm.sqlConnection.Close();
			config.SqlQuery = txtQuery.Text;
		}

		/// <summary>
		/// True when the last CloseSQLConnection found no open connection, so there is no database
		/// to give back to the main window.
		/// </summary>
		public bool ConnectionClosed
		{
			get { return connectionClosed; }
		}

		public void LoadQueryFromFile(string path)
		{
			txtQuery.Text = File.ReadAllText(path);
		}

		public void SaveQueryToFile(string path)
		{
			File.WriteAllText(path, txtQuery.Text);
		}

		public void CleatQueryWnd()
		{
			txtQuery.Text = string.Empty;
		}

		public void CleatResults()
		{
			gridResults.DataSource = null;
			txtMessages.Text = string.Empty;
		}

		/// <summary>
		/// Runs the query: a SELECT shows its rows, any other statement the number of rows it
		/// changed; an error is shown in their place.
		/// </summary>
		public void RunQuery()
		{
			CleatResults();
			string sql = txtQuery.SelectionLength > 0 ? txtQuery.SelectedText : txtQuery.Text;
			if (sql.Trim().Length == 0)
				return;
			VistaDBConnection connection = mainForm.sqlConnection;
			if (connection == null || connection.State != ConnectionState.Open)
			{
				if (scriptConnection == null)
					scriptConnection = new VistaDBConnection();
				connection = scriptConnection;
			}
			try
			{
				using (VistaDBCommand command = new VistaDBCommand(sql, connection))
				{
					if (sql.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
					{
						DataTable rows = new DataTable();
						using (VistaDBDataAdapter adapter = new VistaDBDataAdapter(command))
							adapter.Fill(rows);
						gridResults.DataSource = rows;
						txtMessages.Text = rows.Rows.Count.ToString() + " row(s) returned";
					}
					else
						txtMessages.Text = command.ExecuteNonQuery().ToString() + " row(s) affected";
				}
			}
			catch (Exception ex)
			{
				txtMessages.Text = ex.Message;
			}
		}

		private void btRun_Click(object sender, System.EventArgs e)
		{
			RunQuery();
		}

		private void txtQuery_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
				RunQuery();
		}

		/// <summary>
		/// The shown query is the configuration's, so that a configuration saved meanwhile keeps it.
		/// </summary>
		private void txtQuery_TextChanged(object sender, EventArgs e)
		{
			if (Visible)
				config.SqlQuery = txtQuery.Text;
		}

		private void gridResults_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
	}
}
