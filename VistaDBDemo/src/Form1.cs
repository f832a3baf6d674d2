/*
 * Runs a Windows Forms demo whose buttons drive two VistaDB database files through two APIs. The
 * left tab control selects the API; Execute, or a double-click on a list item, passes the selected
 * index to a dispatcher that calls one action method. The ADO.NET actions use SQL against a
 * relative file name and show their results in a grid through DisplayProvider. The DDA actions use
 * the shared static DDA handle against an absolute file name and write their output to a list box.
 * Most actions expect an earlier one to have run first, such as creating the database before
 * adding rows, and each action reports its elapsed time through StartTimer and EndTimer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

// VistaDB namespace

using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using VistaDB.Provider;

namespace VistaDBDemo
{
	/// <summary>
	/// Main window that holds the demo controls, the two database file names and the timing state
	/// shared by every action.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Label lbActionsCaption;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TabPage tabProvider;
		private System.Windows.Forms.TabPage tabDDA;
		private System.Windows.Forms.TabControl actions;
		private System.Windows.Forms.ListBox actionsProvider;
		private System.Windows.Forms.ListBox actionsDDA;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbOutput;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataTable1;
		private System.Windows.Forms.TabControl output;
		private System.Windows.Forms.TabPage outputProvider;
		private System.Windows.Forms.TabPage outputDDA;
		private System.Windows.Forms.ListBox listDDA;
		private System.Windows.Forms.DataGrid dataGrid1;
		/// <summary>
		/// Container that owns the designer components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by StartTimer and read by EndTimer, which measures from it to the current time.
		/// </summary>
		private DateTime startTimer = DateTime.Now;
		private DateTime endTimer = DateTime.Now;
		/// <summary>
		/// Absolute path of the DDA demo file, fixed in Form1_Load from the working directory at
		/// that moment.
		/// </summary>
		private string databaseName;
		/// <summary>
		/// Relative name used by the SQL actions, so it resolves against the working directory each
		/// time it is used.
		/// </summary>
		private string queryDatabaseName;
		/// <summary>
		/// Connection string built from the relative name, used by every ADO.NET action except the
		/// one that creates the file.
		/// </summary>
		private string databaseConnString;
		private double elapsedTime;

		/// <summary>
		/// Table names used by every DDA action; the XML export and import list these same tables.
		/// </summary>
		private string customerTableName = "Customer";
		private string ordersTableName = "Orders";
		
		/// <summary>
		/// Prefixes that tell the user whether a message came from VistaDB or from another .NET
		/// exception.
		/// </summary>
		private string VdbException = "Vista Exception:\n";
		private string NetException = ".NET Exception:\n";
		
		public Form1()
		{
			InitializeComponent();
		}

		// Get reference to VistaDBDDA interface
		static readonly IVistaDBDDA DDA = VistaDBEngine.Connections.OpenDDA();

		/// <summary>
		/// Releases the designer components only on an explicit dispose, then lets the base form
		/// release its window.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls; both action lists send DoubleClick to btnExecute_Click, and the
		/// grid is bound to the "Table1" table of dataSet1, which DisplayProvider refills.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(components);
			this.btnExecute = new System.Windows.Forms.Button();
			this.lbActionsCaption = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.actions = new System.Windows.Forms.TabControl();
			this.tabProvider = new System.Windows.Forms.TabPage();
			this.actionsProvider = new System.Windows.Forms.ListBox();
			this.tabDDA = new System.Windows.Forms.TabPage();
			this.actionsDDA = new System.Windows.Forms.ListBox();
			this.lbOutput = new System.Windows.Forms.Label();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.dataTable1 = new System.Data.DataTable();
			this.dataSet1 = new System.Data.DataSet();
			this.output = new System.Windows.Forms.TabControl();
			this.outputProvider = new System.Windows.Forms.TabPage();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.outputDDA = new System.Windows.Forms.TabPage();
			this.listDDA = new System.Windows.Forms.ListBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.actions.SuspendLayout();
			this.tabProvider.SuspendLayout();
			this.tabDDA.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			this.output.SuspendLayout();
			this.outputProvider.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.outputDDA.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnExecute
			// 
			this.btnExecute.Location = new System.Drawing.Point(249, 112);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.Size = new System.Drawing.Size(75, 23);
			this.btnExecute.TabIndex = 1;
			this.btnExecute.Text = "Execute";
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// lbActionsCaption
			// 
			this.lbActionsCaption.AutoSize = true;
			this.lbActionsCaption.Location = new System.Drawing.Point(9, 117);
			this.lbActionsCaption.Name = "lbActionsCaption";
			this.lbActionsCaption.Size = new System.Drawing.Size(216, 13);
			this.lbActionsCaption.TabIndex = 2;
			this.lbActionsCaption.Text = "Select action to perform, then press Execute";
			// 
			// statusBar
			// 
			this.statusBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.statusBar.Location = new System.Drawing.Point(0, 480);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(765, 22);
			this.statusBar.TabIndex = 3;
			this.statusBar.Text = "VistaDB 3.0 demo application";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(765, 95);
			this.panel1.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(118, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(633, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "VistaDB 3.0 is the world\'s first fully managed and type safe SQL database engine " +
				"for .NET. ";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(5, -3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(100, 97);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// actions
			// 
			this.actions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.actions.Controls.Add(this.tabProvider);
			this.actions.Controls.Add(this.tabDDA);
			this.actions.Location = new System.Drawing.Point(8, 144);
			this.actions.Name = "actions";
			this.actions.SelectedIndex = 0;
			this.actions.Size = new System.Drawing.Size(320, 317);
			this.actions.TabIndex = 6;
			this.actions.SelectedIndexChanged += new System.EventHandler(this.actions_SelectedIndexChanged);
			// 
			// tabProvider
			// 
			this.tabProvider.Controls.Add(this.actionsProvider);
			this.tabProvider.Location = new System.Drawing.Point(4, 22);
			this.tabProvider.Name = "tabProvider";
			this.tabProvider.Size = new System.Drawing.Size(312, 291);
			this.tabProvider.TabIndex = 0;
			this.tabProvider.Text = "ADO.NET Provider";
			// 
			// actionsProvider
			// 
			this.actionsProvider.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.actionsProvider.Items.AddRange(new object[] {
                                                                  "Create database with table",
                                                                  "Add 1,000 rows to table and fill DataSet",
                                                                  "Select all rows from table where price < 200 and fill DataSet",
                                                                  "Delete all rows from table where price < 200 and fill DataSet",
                                                                  "Delete all rows fromtable and fill DataSet",
                                                                  "Create view",
                                                                  "Add 1,000 rows to view and fill DataSet",
                                                                  "Delete all rows from view and fill DataSet"});
			this.actionsProvider.Location = new System.Drawing.Point(8, 8);
			this.actionsProvider.Name = "actionsProvider";
			this.actionsProvider.Size = new System.Drawing.Size(296, 225);
			this.actionsProvider.TabIndex = 1;
			this.actionsProvider.DoubleClick += new System.EventHandler(this.btnExecute_Click);
			// 
			// tabDDA
			// 
			this.tabDDA.Controls.Add(this.actionsDDA);
			this.tabDDA.Location = new System.Drawing.Point(4, 22);
			this.tabDDA.Name = "tabDDA";
			this.tabDDA.Size = new System.Drawing.Size(312, 291);
			this.tabDDA.TabIndex = 1;
			this.tabDDA.Text = "DDA Objects";
			// 
			// actionsDDA
			// 
			this.actionsDDA.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.actionsDDA.Items.AddRange(new object[] {
                                                            "Create database with 2 tables: Customer and Orders",
                                                            "Add 5,000 records to each table",
                                                            "Display Master/Detail records using SetScope()",
                                                            "Update all records in each table",
                                                            "Find row",
                                                            "Delete random rows from Orders table",
                                                            "Create constraint",
                                                            "Create relationship",
                                                            "Export table schema and data to XML file",
                                                            "Import data from XML file to table",
                                                            "Add BLOB data to row",
                                                            "Update BLOB data",
                                                            "Encrypt database"
                                                        });
			this.actionsDDA.Location = new System.Drawing.Point(8, 8);
			this.actionsDDA.Name = "actionsDDA";
			this.actionsDDA.Size = new System.Drawing.Size(296, 225);
			this.actionsDDA.TabIndex = 2;
			this.actionsDDA.DoubleClick += new System.EventHandler(this.btnExecute_Click);
			// 
			// lbOutput
			// 
			this.lbOutput.AutoSize = true;
			this.lbOutput.Location = new System.Drawing.Point(345, 120);
			this.lbOutput.Name = "lbOutput";
			this.lbOutput.Size = new System.Drawing.Size(39, 13);
			this.lbOutput.TabIndex = 8;
			this.lbOutput.Text = "Output";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "xml";
			this.saveFileDialog1.Filter = "XML files (*.xml)|*.xml";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "xml";
			this.openFileDialog1.Filter = "XML files (*.xml)|*.xml";
			// 
			// dataTable1
			// 
			this.dataTable1.TableName = "Table1";
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("en-US");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
                                                                          this.dataTable1});
			// 
			// output
			// 
			this.output.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.output.Controls.Add(this.outputProvider);
			this.output.Controls.Add(this.outputDDA);
			this.output.Location = new System.Drawing.Point(344, 144);
			this.output.Name = "output";
			this.output.SelectedIndex = 0;
			this.output.Size = new System.Drawing.Size(414, 317);
			this.output.TabIndex = 10;
			// 
			// outputProvider
			// 
			this.outputProvider.Controls.Add(this.dataGrid1);
			this.outputProvider.Location = new System.Drawing.Point(4, 22);
			this.outputProvider.Name = "outputProvider";
			this.outputProvider.Size = new System.Drawing.Size(406, 291);
			this.outputProvider.TabIndex = 0;
			this.outputProvider.Text = "ADO.NET Provider";
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.dataGrid1.DataMember = "Table1";
			this.dataGrid1.DataSource = this.dataSet1;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(8, 8);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.Size = new System.Drawing.Size(390, 277);
			this.dataGrid1.TabIndex = 10;
			// 
			// outputDDA
			// 
			this.outputDDA.Controls.Add(this.listDDA);
			this.outputDDA.Location = new System.Drawing.Point(4, 22);
			this.outputDDA.Name = "outputDDA";
			this.outputDDA.Size = new System.Drawing.Size(406, 291);
			this.outputDDA.TabIndex = 1;
			this.outputDDA.Text = "DDA Objects";
			// 
			// listDDA
			// 
			this.listDDA.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listDDA.Location = new System.Drawing.Point(8, 8);
			this.listDDA.Name = "listDDA";
			this.listDDA.Size = new System.Drawing.Size(383, 225);
			this.listDDA.TabIndex = 8;
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(765, 502);
			this.Controls.Add(this.output);
			this.Controls.Add(this.lbOutput);
			this.Controls.Add(this.lbActionsCaption);
			this.Controls.Add(this.actions);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.btnExecute);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VistaDB 3.0 C# Demo";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.actions.ResumeLayout(false);
			this.tabProvider.ResumeLayout(false);
			this.tabDDA.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			this.output.ResumeLayout(false);
			this.outputProvider.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.outputDDA.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Main
		/// <summary>
		/// Windows Forms and its file dialogs need a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}
		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// initialize
			actions.SelectedIndex = 0;
			// Selecting the first item of both lists means Execute always has a valid index to
			// dispatch.
			actionsProvider.SelectedIndex = 0;
			actionsDDA.SelectedIndex = 0;

			// current directory
			databaseName = Directory.GetCurrentDirectory() + "\\" + "VistaDBDemo.vdb3";
			// Only this name is relative; the SQL actions create and open the file in whatever
			// directory is current when they run.
			queryDatabaseName = "VistaDBQueryDemo.vdb3";
			databaseConnString = "Data Source=" + queryDatabaseName;
		}

		/// <summary>
		/// Resets the timing state and replaces the status text, so it must run before EndTimer for
		/// the time to be appended to this action's message.
		/// </summary>
		private void StartTimer(string status)
		{
			elapsedTime = 0;
			endTimer = DateTime.Now;
			startTimer = DateTime.Now;
			statusBar.Text = status;
		}

		/// <summary>
		/// Ticks are 100 ns units; for example 12,345,678 ticks gives 1.2345678 s, shown as "
		/// completed in 1.235 seconds" after the status text.
		/// </summary>
		private void EndTimer()
		{
			// elapsed time message
			elapsedTime = TimeSpan.FromTicks(DateTime.Now.Ticks - startTimer.Ticks).TotalSeconds;
			statusBar.Text += string.Format(" completed in {0:0.000} seconds", elapsedTime);
		}

		#region EventHandlers
		/// <summary>
		/// Index 0 is the ADO.NET tab and index 1 the DDA tab.
		/// </summary>
		private void btnExecute_Click(object sender, System.EventArgs e)
		{
			// call appropriate methods
			switch (actions.SelectedIndex)
			{
				case 0:
					// A failed provider action is reported as the DDA actions report theirs.
					try
					{
						ExecuteActionsProvider();
					}
					catch(VistaDBException ex)
					{
						MessageBox.Show(VdbException + ex.Message);
					}
					catch(Exception ex)
					{
						MessageBox.Show(NetException + ex.Message);
					}
					break;
				// The DDA methods catch and report their own exceptions, so no handler is needed
				// here.
				case 1:
					ExecuteActionsDDA();
					break;
			}
		}
		
		/// <summary>
		/// Keeps the output tab and its caption matched to the selected action tab.
		/// </summary>
		private void actions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (actions.SelectedIndex)
			{
				case 0:
					lbOutput.Text = "ADO.NET Provider Output";
					output.SelectedIndex = 0;
					break;
				case 1:	
					lbOutput.Text = "DDA Objects Output";
					output.SelectedIndex = 1;
					break;
			}
		}
		#endregion

		#region Methods for ADO.NET Provider
		/// <summary>
		/// Each case matches the list item at the same position; the actions after the first need
		/// the database it creates, and the view actions need CreateView to have run.
		/// </summary>
		private void ExecuteActionsProvider()
		{
			// call appropriate methods
			switch (actionsProvider.SelectedIndex)
			{
				case 0:
					CreateNewDatabase();
					break;
				case 1:
					AddRows();
					break;
				case 2:
					SelectRows();
					break;
				case 3:
					DeleteRows();
					break;
				case 4:
					DeleteAllRows();
					break;
				case 5:
					CreateView();
					break;
				case 6:
					AddRowsToView();
					break;
				case 7:
					DeleteAllRowsFromView();
					break;
			}
		}

		/// <summary>
		/// Reruns the query into the same table the grid shows, so the grid reflects the file's
		/// current contents.
		/// </summary>
		private void DisplayProvider(string sql)
		{
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBDataAdapter da = new VistaDBDataAdapter(sql, connection);

			// Clearing first stops the new result from being appended to rows left from the
			// previous query.
			dataSet1.Clear();
			// The connection is opened here and closed in the finally block, so it is released
			// even if the fill throws.
			connection.Open();
			try
			{
				da.Fill(dataSet1, "Table1");
				// Unbound and bound again: Mono's grid makes its rows only on binding or on a row
				// change, and the first fill, which also adds the columns, raises neither.
				dataGrid1.SetDataBinding(null, "");
				dataGrid1.SetDataBinding(dataSet1, "Table1");
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// Uses a connection with no data source because the SQL itself creates the file.
		/// </summary>
		private void CreateNewDatabase()
		{
			VistaDBConnection connection = new VistaDBConnection();
			VistaDBCommand command = new VistaDBCommand("", connection);

			// The old file is removed so CREATE DATABASE starts from an empty file.
			if (File.Exists(queryDatabaseName))
				File.Delete(queryDatabaseName);

			// create a new database and table via SQL dialog
			command.CommandText = "CREATE DATABASE '" + queryDatabaseName + "';" + 
				"CREATE TABLE Computers ("  + 
				"ID_Computer BigInt NOT NULL IDENTITY(1, 1) PRIMARY KEY," +
				"Name Char(50) CODE PAGE 1250,"  + 
				"Manufactured DateTime," + 
				"Price Money," + 
				"Count BigInt," + 
				"Present Bit)";
			// The timer starts after the SQL text is built, so only the execution is measured.
			StartTimer("Creating database...");
			try
			{
				command.ExecuteNonQuery();
			}
			finally
			{
				// close sessions
				connection.Close();
			}
			
			// Not reached when creation throws; the exception then goes up to btnExecute_Click.
			EndTimer();
		}

		/// <summary>
		/// Inserts 1,000 random rows with one prepared parameter set and then shows the whole
		/// table.
		/// </summary>
		private void AddRows()
		{
			Random generator = new Random();
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			// Count is written in brackets so it is read as a column name.
			VistaDBCommand command = new VistaDBCommand("insert into computers(Name, Manufactured, Price, [Count], Present) " +
				"values (@Name, @Manufactured, @Price, @Count, @Present)", connection);

			// start timer
			StartTimer("Adding 1000 rows...");

			// delcare parameters
			command.Parameters.Add("@Name", VistaDBType.NChar);
			// Parameters are declared once and only their values change on each pass of the loop.
			command.Parameters.Add("@Manufactured", VistaDBType.DateTime);
			command.Parameters.Add("@Price", VistaDBType.Money);
			command.Parameters.Add("@Count", VistaDBType.BigInt);
			command.Parameters.Add("@Present", VistaDBType.Bit);

			// open session
			connection.Open();
			try
			{
				// execute statement with parameters
				for (int i = 0; i < 1000; i++)
				{
					// assign parameters
					command.Parameters["@Name"].Value = "SuperComp" + generator.Next(100).ToString();
					// Name ends in 0 to 99; price is a random double times 1000, so 0.1234 gives
					// 123.4, which falls under the 200 limit used by the select and delete
					// actions.
					command.Parameters["@Manufactured"].Value = DateTime.Now;
					command.Parameters["@Price"].Value = (decimal)(1000 * generator.NextDouble());
					command.Parameters["@Count"].Value = (long)generator.Next(100);
					command.Parameters["@Present"].Value = true;
					command.ExecuteNonQuery();
				}
			}
			finally
			{
				// close session
				connection.Close();
			}
			
			// fill dataset to display it
			DisplayProvider("select * from computers");
			
			EndTimer();
		}

		/// <summary>
		/// Shows only the cheap rows without changing the table.
		/// </summary>
		private void SelectRows()
		{
			// start timer
			StartTimer("Select all rows where price < 200...");

			// fill dataset to display it
			DisplayProvider("select * from computers where price < 200");

			EndTimer();
		}

		/// <summary>
		/// After the delete the same filter is displayed, so a successful run shows an empty grid.
		/// </summary>
		private void DeleteRows()
		{
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBCommand command = new VistaDBCommand("delete from computers where price < 200", connection);

			// start timer
			StartTimer("Delete all rows where price < 200...");

			// open session
			connection.Open();
			try
			{
				// execute statement
				command.ExecuteNonQuery();
			}
			finally
			{
				// close session
				connection.Close();
			}

			// fill dataset to display it
			DisplayProvider("select * from computers where price < 200");

			EndTimer();
		}

		/// <summary>
		/// Removes every row but keeps the table, so AddRows can be run again without recreating
		/// the database.
		/// </summary>
		private void DeleteAllRows()
		{
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBCommand command = new VistaDBCommand("delete from computers", connection);

			// start timer
			StartTimer("Delete all rows...");

			// open session
			connection.Open();
			try
			{
				// execute statement
				command.ExecuteNonQuery();
			}
			finally
			{
				// close session
				connection.Close();
			}

			// fill dataset to display it
			DisplayProvider("select * from computers");

			EndTimer();
		}

		/// <summary>
		/// Creates VIEW1 over all columns of Computers; the two view actions after it need it to
		/// exist.
		/// </summary>
		private void CreateView()
		{
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBCommand command = new VistaDBCommand("CREATE VIEW VIEW1 AS SELECT * FROM Computers", connection);

			// start timer
			StartTimer("Create view \"View1\"...");

			// open session
			connection.Open();
			try
			{
				// execute statement
				command.ExecuteNonQuery();
			}
			finally
			{
				// close session
				connection.Close();
			}

			// fill dataset to display it
			DisplayProvider("select * from view1");

			EndTimer();
		}

		/// <summary>
		/// Same insert loop as AddRows, but aimed at the view, so the rows show both through the
		/// view and in Computers.
		/// </summary>
		private void AddRowsToView()
		{
			Random generator = new Random();
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBCommand command = new VistaDBCommand("insert into view1(Name, Manufactured, Price, [Count], Present) " +
				"values (@Name, @Manufactured, @Price, @Count, @Present)", connection);

			// start timer
			StartTimer("Adding 1000 rows to view \"View1\"...");

			// delcare parameters
			command.Parameters.Add("@Name", VistaDBType.NChar);
			command.Parameters.Add("@Manufactured", VistaDBType.DateTime);
			command.Parameters.Add("@Price", VistaDBType.Money);
			command.Parameters.Add("@Count", VistaDBType.BigInt);
			command.Parameters.Add("@Present", VistaDBType.Bit);

			// open session
			connection.Open();
			try
			{
				// execute statement with parameters
				for (int i = 0; i < 1000; i++)
				{
					// assign parameters
					command.Parameters["@Name"].Value = "SuperComp" + generator.Next(100).ToString();
					command.Parameters["@Manufactured"].Value = DateTime.Now;
					command.Parameters["@Price"].Value = (decimal)(1000 * generator.NextDouble());
					command.Parameters["@Count"].Value = (long)generator.Next(100);
					command.Parameters["@Present"].Value = true;
					command.ExecuteNonQuery();
				}
			}
			finally
			{
				// close session
				connection.Close();
			}
			
			// fill dataset to display it
			DisplayProvider("select * from view1");
			
			EndTimer();
		}

		/// <summary>
		/// Deletes through the view, which covers every row of Computers because the view selects
		/// them all.
		/// </summary>
		private void DeleteAllRowsFromView()
		{
			VistaDBConnection connection = new VistaDBConnection(databaseConnString);
			VistaDBCommand command = new VistaDBCommand("delete from view1", connection);

			// start timer
			StartTimer("Delete all rows from view \"View1\"...");

			// open session
			connection.Open();
			try
			{
				// execute statement
				command.ExecuteNonQuery();
			}
			finally
			{
				// close session
				connection.Close();
			}

			// fill dataset to display it
			DisplayProvider("select * from view1");

			EndTimer();
		}
		#endregion

		#region Methods for DDA Objects
		/// <summary>
		/// Each case matches the DDA list item at the same position; most need the database from
		/// case 0 and the rows from case 1.
		/// </summary>
		private void ExecuteActionsDDA()
		{
			// call appropriate methods
			switch (actionsDDA.SelectedIndex)
			{
				case 0:
					CreateNewDatabaseDDA();
					break;
				case 1:
					AddRecordsDDA();
					break;
				case 2:
					DisplayDataDDA(1);
					break;
				case 3:
					UpdateRecordsDDA();
					break;
				case 4:
					FindRow();
					break;
				case 5:
					DeleteRecordsDDA();
					break;
				case 6:
					CreateConstraint();
					break;
				case 7:
					CreateForeignKey();
					break;
				case 8:
					Export();
					break;
				case 9:
					Import();
					break;
				case 10:
					AddBLOBData();
					break;
				case 11:
					UpdateBLOBData();
					break;
				case 12:
					EncryptDatabase();
					break;
			}
		}

		/// <summary>
		/// Replaces the DDA file with a new one holding empty Customer and Orders tables; Import
		/// also calls it before loading XML.
		/// </summary>
		private void CreateNewDatabaseDDA()
		{
			// start timer
			StartTimer("Creating database and tables...");

			if (File.Exists(databaseName) )
				File.Delete(databaseName);

			try
			{
				// Code page passed to every character and text column of both tables.
				const int codePage = 1250;	
				// The using block disposes the database handle even if defining a table throws.
				using ( IVistaDBDatabase database = DDA.CreateDatabase(databaseName, true,
					   null, 1, System.Globalization.CultureInfo.CurrentCulture.LCID, false))
				{
					// describe the customer table schema
					IVistaDBTableSchema tableSchema = database.NewTable(customerTableName);
					tableSchema.AddColumn("ID_Customer", VistaDBType.BigInt);
					tableSchema.AddColumn("First_Name", VistaDBType.NChar, 20, codePage);
					tableSchema.AddColumn("Last_Name", VistaDBType.NChar, 20, codePage);
					tableSchema.AddColumn("Age", VistaDBType.BigInt);
					tableSchema.AddColumn("State", VistaDBType.NChar, 2, codePage);
					tableSchema.AddColumn("Zip", VistaDBType.NChar, 10, codePage);
					tableSchema.AddColumn("Description", VistaDBType.NText, 300, codePage);
					tableSchema.AddColumn("Input_Date", VistaDBType.DateTime);
					tableSchema.AddColumn("Data", VistaDBType.Image);
					// Identity on ID_Customer with seed and step given as strings; AddRecordsDDA
					// reads the value it assigns after each Post.
					tableSchema.DefineIdentity("ID_Customer", "1", "1");
					tableSchema.DefineIndex("PrimaryKey", "ID_Customer", true, true);
					tableSchema.DefineIndex("State", "State", false, false);
					// Customer must be created before Orders so that later relationship actions
					// can refer to it.
					database.CreateTable(tableSchema, true, false);

					// describe orders table schema
					IVistaDBTableSchema tableSchema2 = database.NewTable(ordersTableName);
					tableSchema2.AddColumn("ID_Orders", VistaDBType.BigInt);
					tableSchema2.AddColumn("ID_Customer", VistaDBType.BigInt);
					tableSchema2.AddColumn("Name", VistaDBType.NChar, 20, codePage);
					tableSchema2.AddColumn("Quantity", VistaDBType.BigInt);
					tableSchema2.DefineIdentity("ID_Orders", "1", "1");
					// DisplayDataDDA selects this index before scoping Orders to one customer.
					tableSchema2.DefineIndex("idx_customer", "ID_Customer", false, false);
					database.CreateTable(tableSchema2, true, false);
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				// Run after every DDA action, whether it succeeded or failed.
				GC.Collect(); 
			}

			EndTimer();
		}

		/// <summary>
		/// Adds 1,000 customers, each followed by five orders that carry its generated ID, giving
		/// 5,000 orders in all.
		/// </summary>
		private void AddRecordsDDA()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);

				try
				{
					// start timer
					StartTimer("Adding 5,000 records to tables...");
					// 10 * 100 is 1,000 passes, each adding one customer and five orders.
					for (int i = 0; i < (10 * 100); i++)
					{
						// add row to main table and get ID
						customerTable.Insert();
						// For i = 7 this writes First_Name "7 as string", Zip "zip7" and Age 7.
						customerTable.PutString("First_Name", i + " as string");
						customerTable.PutString("Last_Name", i + " as char");
						customerTable.PutInt32("Age", i);
						customerTable.PutString("State", "CA");
						customerTable.PutString("Zip", "zip" + i);
						customerTable.PutString("Description", i + " This is text");
						customerTable.PutDateTime("Input_Date", DateTime.Today);
						customerTable.Post();
						// The ID can be read only after Post, which is when the identity value is
						// assigned.
						long id = (long)customerTable.Get("ID_Customer").Value;

						// add rows to details table
						for (int j = 0; j < 5; j++)
						{
							// Each order gets the customer ID, the customer's loop index as Name
							// and a Quantity from 0 to 4.
							ordersTable.Insert();
							ordersTable.PutInt64("ID_Customer", id);
							ordersTable.PutString("Name", i.ToString());
							ordersTable.PutInt32("Quantity", j);
							ordersTable.Post();
						}
					}
				}
				finally
				{
					// The timer stops and the database closes whether or not the inserts failed.
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
			return;
		}

		/// <summary>
		/// Walks both tables in order and rewrites every fourth customer and every third order.
		/// </summary>
		private void UpdateRecordsDDA()
		{
			string text = "Updated";
			int counter = 0;
			
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);

				try
				{
					// start timer
					StartTimer("Updating " + String.Format("{0:0,0}", (customerTable.RowCount + ordersTable.RowCount)) + " records...");
			
					// update main table
					customerTable.First();
					while(customerTable.EndOfTable == false)
					{
						counter ++;
						// Counter values 4, 8, 12 and so on are updated, so 1,000 customers give
						// 250 rewritten rows.
						if ((counter % 4) == 0)
						{
							customerTable.PutString("First_Name", text + " as char");
							customerTable.PutString("Last_Name", text + " as char");
							customerTable.PutInt32("Age", counter);
							// Rewritten rows get State "S", so they no longer match the 'CA' key
							// that FindRow searches for.
							customerTable.PutString("State", "S");
							customerTable.PutString("Zip", "zip" + text);
							customerTable.PutString("Description", "This is " + text + " text");
							customerTable.PutDateTime("Input_Date", DateTime.Today);
							customerTable.Post();
						}
						customerTable.Next();
					}

					// update details table
					text = "Updated ";
					counter = 0;
					ordersTable.First();
					while(ordersTable.EndOfTable == false)
					{
						counter ++;
						if ((counter % 3) == 0)
						{
							ordersTable.PutString("Name", text + counter);
							ordersTable.PutInt32("Quantity", counter);
							ordersTable.Post();
						}
						ordersTable.Next();
					}
				}
				finally 
				{
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Walks Orders from the current cursor and removes every tenth row it visits.
		/// </summary>
		private void DeleteRecordsDDA()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);

				try
				{
					// start timer
					StartTimer("Deleting " + String.Format("{0:0,0}", (ordersTable.RowCount/10))+ " records...");
			
					// The counter rises on every visit; on the tenth, twentieth and so on visit
					// Delete is called in place of Next.
					int counter = 0;
					// delete only 10% of rows
					while(ordersTable.EndOfTable == false)
					{
						if((++counter % 10) == 0)
							ordersTable.Delete();
						else
							ordersTable.Next();
					}
				}
				finally 
				{
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Lists each customer followed by its orders; a value of 1 scopes the orders through the
		/// index, and any other value uses a filter.
		/// </summary>
		private void DisplayDataDDA(int detailMethod)
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);

				try
				{
					// SetScope works on the active index, so this index on ID_Customer must be
					// chosen before scoping.
					ordersTable.ActiveIndex = "idx_customer";

					// disable list and empty items
					listDDA.Enabled = false;							
					listDDA.Items.Clear();

					// start timer
					StartTimer("Displaying " + String.Format("{0:0,0}", (customerTable.RowCount + ordersTable.RowCount)) + " records...");

					// Updates are batched so the list is not redrawn for each of the thousands of
					// added lines.
					listDDA.BeginUpdate();
					customerTable.First();
					while(customerTable.EndOfTable == false)
					{
						IVistaDBValue id = customerTable.Get("ID_Customer");
						// display main table data
						listDDA.Items.Add("------->" + id + " " + customerTable.Get("First_Name") + " " + customerTable.Get("Last_Name"));
							
						// display details data
						if (detailMethod == 1)
						{
							// set scope
							string sScope = id.IsNull ? "ID_Customer: null" : "ID_Customer: " + id;
							// Using the same key for the low and high bounds, for example
							// "ID_Customer: 3", limits Orders to that customer's rows.
							ordersTable.SetScope(sScope, sScope);
						}
						else
						{
							// set filter
							string sFilter = id.IsNull ? "ID_Customer Is Null" : "ID_Customer = " + id;
							ordersTable.SetFilter(sFilter, true);
						}
						ordersTable.First();
						while(ordersTable.EndOfTable == false)
						{
							listDDA.Items.Add(ordersTable.Get("ID_Orders") + " " + ordersTable.Get("ID_Customer") + " " + ordersTable.Get("Name"));
							ordersTable.Next();
						}
							
						// Clears the scope or filter so that the next customer starts from the
						// whole Orders table.
						ordersTable.ResetFilter();
						customerTable.Next();
					}
				}
				finally
				{
					// stop timer
					EndTimer();
					// Runs in the finally block so the list is drawn again and re-enabled even
					// after an error.
					listDDA.EndUpdate();
					// enable list and close tables
					listDDA.Enabled = true;
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Searches the State index for the key 'CA' and writes whether a row was found.
		/// </summary>
		private void FindRow()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);
					
				// empty list of customers
				listDDA.Items.Clear();

				try
				{
					// start timer
					StartTimer("Finding row...");
				
					// Every customer added by AddRecordsDDA has State "CA", so a row is found
					// unless all those rows have changed.
					listDDA.Items.Add(customerTable.Find("State:'CA'", "State", false, false) ? "Row found" : "Row not found");
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}
		
		/// <summary>
		/// Opens the file exclusively because adding a check constraint changes the table's schema.
		/// </summary>
		private void CreateConstraint()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);
					
				// empty list of customers and details
				listDDA.Items.Clear();

				try
				{
					// start timer
					StartTimer("Creating constraint...");
				
					// The rule Age >= 0 applies to the Age column, which AddRecordsDDA fills with
					// its loop index starting at 0.
					customerTable.CreateConstraint("constraint_age", "Age >= 0", "Constraint for column Age", true, true, false);
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}
		
		/// <summary>
		/// Links Orders.ID_Customer to the Customer table, again opening the file exclusively for
		/// the schema change.
		/// </summary>
		private void CreateForeignKey()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable ordersTable = database.OpenTable(ordersTableName, true, false);
					
				// empty list of customers and details
				listDDA.Items.Clear();

				try
				{
					// start timer
					StartTimer("Creating foreign key constraint...");
				
					// None is given for both referential actions, so changes to customers are not
					// passed on to their orders.
					ordersTable.CreateForeignKey("Relationship_To_Customer", "ID_Customer", customerTableName, VistaDBReferentialIntegrity.None, VistaDBReferentialIntegrity.None, "Relationship to table Customer");
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Writes both tables, schema included, to the XML file the user picks; cancelling the
		/// dialog returns before the file is opened.
		/// </summary>
		private void Export()
		{
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			
			// xml file
			string xmlFile = saveFileDialog1.FileName;
			
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
				try
				{
					// start timer
					StartTimer("XML data/schema export...");
			
					// Import lists the same two tables.
					database.AddToXmlTransferList(customerTableName);
					database.AddToXmlTransferList(ordersTableName);
					database.ExportXml(xmlFile, VistaDBXmlWriteMode.WriteSchema);
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Recreates the database and then loads rows from an XML file into the fresh tables.
		/// </summary>
		private void Import()
		{
			// create database and tables
			CreateNewDatabaseDDA();

			// choose xml file
			if (openFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			
			// selected xml file
			string xmlFile = openFileDialog1.FileName;
			
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
				try
				{
					// start timer
					StartTimer("Importing XML data...");
			
					database.AddToXmlTransferList(customerTableName);
					database.AddToXmlTransferList(ordersTableName);
					// The schema in the XML is ignored and the data goes into the tables
					// CreateNewDatabaseDDA has just defined.
					database.ImportXml(xmlFile, VistaDBXmlReadMode.IgnoreSchema, false);
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Inserts one customer whose Data column holds 100 bytes, leaving the other text columns
		/// empty.
		/// </summary>
		private void AddBLOBData()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);

				try
				{
					// start timer
					StartTimer("Add row with BLOB data...");

					// create BLOB data
					byte[] blob = new byte[100];
					// Each byte holds its own position, 0 to 99, so the cast never wraps.
					for (int i = 0; i < 100; i++)
						blob[i] = (byte) i;

					// add data
					customerTable.Insert();
					customerTable.PutString("First_Name", "Row with blob data");
					customerTable.PutInt32("Age", 25);
					customerTable.PutBinary("Data", blob);
					customerTable.Post();
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Writes the same 100-byte pattern into whichever row the cursor reaches after First.
		/// </summary>
		private void UpdateBLOBData()
		{
			try
			{
				IVistaDBDatabase database = DDA.OpenDatabase(databaseName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);

				// get handles to the tables
				IVistaDBTable customerTable = database.OpenTable(customerTableName, true, false);

				try
				{
					// start timer
					StartTimer("Update BLOB data in first row...");

					// create BLOB data
					byte[] blob = new byte[100];
					for (int i = 0; i < 100; i++)
						blob[i] = (byte) i;

					// update data
					customerTable.First();
					customerTable.PutString("First_Name", "Row with blob data");
					customerTable.PutBinary("Data", blob);
					customerTable.Post();
				}
				finally
				{
					// stop timer
					EndTimer();
					// close tables
					database.Close();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Packs the file at databaseName by path, with no handle opened here, and gives it a new
		/// encryption key; the other DDA actions open this file with null as their last argument.
		/// </summary>
		private void EncryptDatabase()
		{
			try
			{
				try
				{
					// start timer
					StartTimer("Encrypt database...");

					// pack the database file with a new encryption key
					DDA.PackDatabase(	databaseName, 
						null, 
						"password", 
						0, 
						0, false, true, null);
				}
				finally
				{
					// stop timer
					EndTimer();
				}
			}
			catch(VistaDBException ex)
			{
				MessageBox.Show(VdbException + ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(NetException + ex.Message);
			}
			finally
			{
				GC.Collect();
			}
		}

		#endregion
	}

}
