/*
 * Shows one table's rows in an unbound grid, backed by a DataTable copy that holds the cursor's
 * rows in the cursor's order. Grid row, DataTable row and cursor position share one index, and
 * every write or delete reloads all rows to keep them in step. An edit goes grid cell, then
 * (deferred) DataTable row, then RowChanged, which puts the changed columns on the table and
 * posts. Settings go from the configuration to the tab controls, and from Apply back through the
 * TableConfigInfo to the cursor and the configuration. The loading flag mutes the change handlers
 * while the rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;

namespace DataBuilder
{
	/// <summary>
	/// The right-hand panel of a table's data node: the table's rows in a grid, read and written
	/// through the table API, and the table's settings (filter, scope, active index, full-text
	/// search, go to record, find, evaluate) on tabs below it. The settings are kept in the
	/// database configuration under the table's name.
	/// </summary>
	public class DataForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.DataGridView gridData;
		private System.Windows.Forms.Panel panelPicture;
		private MyPictureBox pictureBox;
		private System.Windows.Forms.Button btLoadImage;
		private System.Windows.Forms.TabControl tabSettings;
		private System.Windows.Forms.TabPage tabFilter;
		private System.Windows.Forms.CheckBox chFilter;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.TabPage tabScope;
		private System.Windows.Forms.CheckBox chScope;
		private System.Windows.Forms.TextBox txtScopeLow;
		private System.Windows.Forms.TextBox txtScopeHigh;
		private System.Windows.Forms.TabPage tabIndex;
		private System.Windows.Forms.ComboBox cbIndex;
		private System.Windows.Forms.TabPage tabFts;
		private System.Windows.Forms.CheckBox chFts;
		private System.Windows.Forms.ComboBox cbFtsField;
		private System.Windows.Forms.TextBox txtFtsPattern;
		private System.Windows.Forms.TabPage tabGoTo;
		private System.Windows.Forms.NumericUpDown numRecNo;
		private System.Windows.Forms.TabPage tabFind;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.TabPage tabEval;
		private System.Windows.Forms.TextBox txtEval;
		private System.Windows.Forms.Label lbEvalResult;
		private System.Windows.Forms.Button btApply;

		private MainForm mainForm;
		private IVistaDBDatabase database;
		private IVistaDBTable table;
		private string tableName;
		private bool exclusive;
		private bool readOnly;
		private bool optimisticLock;
		private int cacheSize;
		private string nullText;
		private Font nullFont;
		private Color nullColor;
		/// <summary>
		/// Shared with the main window; each table's settings are stored here when applied and when
		/// the table is let go.
		/// </summary>
		private DataBaseConfiguration config;
		private TableConfigInfo info;
		/// <summary>
		/// The grid's rows in the cursor's order; null when no table is shown.
		/// </summary>
		private DataTable data;
		/// <summary>
		/// True while LoadRows rebuilds the rows; the handlers ignore the events that clearing and
		/// adding grid rows raise.
		/// </summary>
		private bool loading;

		protected override void Dispose( bool disposing )
		{
			// The grid's rows leave with it, not by the user.
			gridData.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(gridData_RowsRemoved);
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
			this.gridData = new System.Windows.Forms.DataGridView();
			this.panelPicture = new System.Windows.Forms.Panel();
			this.pictureBox = new DataBuilder.MyPictureBox();
			this.btLoadImage = new System.Windows.Forms.Button();
			this.tabSettings = new System.Windows.Forms.TabControl();
			this.tabFilter = new System.Windows.Forms.TabPage();
			this.chFilter = new System.Windows.Forms.CheckBox();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.tabScope = new System.Windows.Forms.TabPage();
			this.chScope = new System.Windows.Forms.CheckBox();
			this.txtScopeLow = new System.Windows.Forms.TextBox();
			this.txtScopeHigh = new System.Windows.Forms.TextBox();
			this.tabIndex = new System.Windows.Forms.TabPage();
			this.cbIndex = new System.Windows.Forms.ComboBox();
			this.tabFts = new System.Windows.Forms.TabPage();
			this.chFts = new System.Windows.Forms.CheckBox();
			this.cbFtsField = new System.Windows.Forms.ComboBox();
			this.txtFtsPattern = new System.Windows.Forms.TextBox();
			this.tabGoTo = new System.Windows.Forms.TabPage();
			this.numRecNo = new System.Windows.Forms.NumericUpDown();
			this.tabFind = new System.Windows.Forms.TabPage();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.tabEval = new System.Windows.Forms.TabPage();
			this.txtEval = new System.Windows.Forms.TextBox();
			this.lbEvalResult = new System.Windows.Forms.Label();
			this.btApply = new System.Windows.Forms.Button();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
			this.panelPicture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.tabSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numRecNo)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer.Panel1.Controls.Add(this.gridData);
			this.splitContainer.Panel1.Controls.Add(this.panelPicture);
			this.splitContainer.Panel2.Controls.Add(this.tabSettings);
			this.splitContainer.Panel2.Controls.Add(this.btApply);
			this.splitContainer.Size = new System.Drawing.Size(460, 400);
			this.splitContainer.SplitterDistance = 300;
			this.splitContainer.TabIndex = 0;
			// 
			// gridData
			// 
			this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridData.Name = "gridData";
			this.gridData.TabIndex = 0;
			this.gridData.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridData_CellFormatting);
			this.gridData.CurrentCellChanged += new System.EventHandler(this.gridData_CurrentCellChanged);
			this.gridData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridData_DataError);
			this.gridData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridData_CellValueChanged);
			this.gridData.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.gridData_RowsRemoved);
			// 
			// panelPicture
			// 
			this.panelPicture.AutoScroll = true;
			this.panelPicture.Controls.Add(this.pictureBox);
			this.panelPicture.Controls.Add(this.btLoadImage);
			this.panelPicture.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelPicture.Name = "panelPicture";
			this.panelPicture.Size = new System.Drawing.Size(140, 300);
			this.panelPicture.TabIndex = 1;
			this.panelPicture.Visible = false;
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(4, 30);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(130, 130);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// btLoadImage
			// 
			this.btLoadImage.Location = new System.Drawing.Point(4, 4);
			this.btLoadImage.Name = "btLoadImage";
			this.btLoadImage.Size = new System.Drawing.Size(90, 23);
			this.btLoadImage.TabIndex = 1;
			this.btLoadImage.Text = "Load from file";
			this.btLoadImage.UseVisualStyleBackColor = true;
			this.btLoadImage.Click += new System.EventHandler(this.btLoadImage_Click);
			// 
			// tabSettings
			// 
			this.tabSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabSettings.Controls.Add(this.tabFilter);
			this.tabSettings.Controls.Add(this.tabScope);
			this.tabSettings.Controls.Add(this.tabIndex);
			this.tabSettings.Controls.Add(this.tabFts);
			this.tabSettings.Controls.Add(this.tabGoTo);
			this.tabSettings.Controls.Add(this.tabFind);
			this.tabSettings.Controls.Add(this.tabEval);
			this.tabSettings.Location = new System.Drawing.Point(0, 0);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new System.Drawing.Size(380, 96);
			this.tabSettings.TabIndex = 0;
			// 
			// tabFilter
			// 
			this.tabFilter.Controls.Add(this.chFilter);
			this.tabFilter.Controls.Add(this.txtFilter);
			this.tabFilter.Name = "tabFilter";
			this.tabFilter.TabIndex = 0;
			this.tabFilter.Text = "Filter";
			// 
			// chFilter
			// 
			this.chFilter.AutoSize = true;
			this.chFilter.Location = new System.Drawing.Point(6, 8);
			this.chFilter.Name = "chFilter";
			this.chFilter.TabIndex = 0;
			this.chFilter.Text = "Filter";
			// 
			// txtFilter
			// 
			this.txtFilter.Location = new System.Drawing.Point(70, 6);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(290, 20);
			this.txtFilter.TabIndex = 1;
			// 
			// tabScope
			// 
			this.tabScope.Controls.Add(this.chScope);
			this.tabScope.Controls.Add(this.txtScopeLow);
			this.tabScope.Controls.Add(this.txtScopeHigh);
			this.tabScope.Name = "tabScope";
			this.tabScope.TabIndex = 1;
			this.tabScope.Text = "Scope";
			// 
			// chScope
			// 
			this.chScope.AutoSize = true;
			this.chScope.Location = new System.Drawing.Point(6, 8);
			this.chScope.Name = "chScope";
			this.chScope.TabIndex = 0;
			this.chScope.Text = "Scope";
			// 
			// txtScopeLow
			// 
			this.txtScopeLow.Location = new System.Drawing.Point(70, 6);
			this.txtScopeLow.Name = "txtScopeLow";
			this.txtScopeLow.Size = new System.Drawing.Size(140, 20);
			this.txtScopeLow.TabIndex = 1;
			// 
			// txtScopeHigh
			// 
			this.txtScopeHigh.Location = new System.Drawing.Point(220, 6);
			this.txtScopeHigh.Name = "txtScopeHigh";
			this.txtScopeHigh.Size = new System.Drawing.Size(140, 20);
			this.txtScopeHigh.TabIndex = 2;
			// 
			// tabIndex
			// 
			this.tabIndex.Controls.Add(this.cbIndex);
			this.tabIndex.Name = "tabIndex";
			this.tabIndex.TabIndex = 2;
			this.tabIndex.Text = "Index";
			// 
			// cbIndex
			// 
			this.cbIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIndex.Location = new System.Drawing.Point(6, 6);
			this.cbIndex.Name = "cbIndex";
			this.cbIndex.Size = new System.Drawing.Size(200, 21);
			this.cbIndex.TabIndex = 0;
			// 
			// tabFts
			// 
			this.tabFts.Controls.Add(this.chFts);
			this.tabFts.Controls.Add(this.cbFtsField);
			this.tabFts.Controls.Add(this.txtFtsPattern);
			this.tabFts.Name = "tabFts";
			this.tabFts.TabIndex = 3;
			this.tabFts.Text = "Full text";
			// 
			// chFts
			// 
			this.chFts.AutoSize = true;
			this.chFts.Location = new System.Drawing.Point(6, 8);
			this.chFts.Name = "chFts";
			this.chFts.TabIndex = 0;
			this.chFts.Text = "Search";
			// 
			// cbFtsField
			// 
			this.cbFtsField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFtsField.Location = new System.Drawing.Point(70, 6);
			this.cbFtsField.Name = "cbFtsField";
			this.cbFtsField.Size = new System.Drawing.Size(140, 21);
			this.cbFtsField.TabIndex = 1;
			// 
			// txtFtsPattern
			// 
			this.txtFtsPattern.Location = new System.Drawing.Point(220, 6);
			this.txtFtsPattern.Name = "txtFtsPattern";
			this.txtFtsPattern.Size = new System.Drawing.Size(140, 20);
			this.txtFtsPattern.TabIndex = 2;
			// 
			// tabGoTo
			// 
			this.tabGoTo.Controls.Add(this.numRecNo);
			this.tabGoTo.Name = "tabGoTo";
			this.tabGoTo.TabIndex = 4;
			this.tabGoTo.Text = "Go to";
			// 
			// numRecNo
			// 
			this.numRecNo.Location = new System.Drawing.Point(6, 6);
			this.numRecNo.Maximum = new decimal(new int[] {
			2147483647,
			0,
			0,
			0});
			this.numRecNo.Name = "numRecNo";
			this.numRecNo.Size = new System.Drawing.Size(100, 20);
			this.numRecNo.TabIndex = 0;
			// 
			// tabFind
			// 
			this.tabFind.Controls.Add(this.txtFind);
			this.tabFind.Name = "tabFind";
			this.tabFind.TabIndex = 5;
			this.tabFind.Text = "Find";
			// 
			// txtFind
			// 
			this.txtFind.Location = new System.Drawing.Point(6, 6);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(354, 20);
			this.txtFind.TabIndex = 0;
			// 
			// tabEval
			// 
			this.tabEval.Controls.Add(this.txtEval);
			this.tabEval.Controls.Add(this.lbEvalResult);
			this.tabEval.Name = "tabEval";
			this.tabEval.TabIndex = 6;
			this.tabEval.Text = "Evaluate";
			// 
			// txtEval
			// 
			this.txtEval.Location = new System.Drawing.Point(6, 6);
			this.txtEval.Name = "txtEval";
			this.txtEval.Size = new System.Drawing.Size(354, 20);
			this.txtEval.TabIndex = 0;
			// 
			// lbEvalResult
			// 
			this.lbEvalResult.AutoSize = true;
			this.lbEvalResult.Location = new System.Drawing.Point(6, 34);
			this.lbEvalResult.Name = "lbEvalResult";
			this.lbEvalResult.TabIndex = 1;
			// 
			// btApply
			// 
			this.btApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btApply.Location = new System.Drawing.Point(384, 22);
			this.btApply.Name = "btApply";
			this.btApply.Size = new System.Drawing.Size(72, 23);
			this.btApply.TabIndex = 1;
			this.btApply.Text = "Apply";
			this.btApply.UseVisualStyleBackColor = true;
			this.btApply.Click += new System.EventHandler(this.btApply_Click);
			// 
			// DataForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(460, 400);
			this.Controls.Add(this.splitContainer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DataForm";
			this.Text = "Data";
			this.VisibleChanged += new System.EventHandler(this.DataForm_VisibleChanged);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
			this.panelPicture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.tabSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numRecNo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public DataForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Opens the table and shows its rows with the settings that the configuration keeps for it.
		/// </summary>
		public void SetDataSource(IVistaDBDatabase database, string tableName, bool exclusive, bool readOnly, bool optimisticLock,
			string nullText, Font nullFont, Color nullColor, int cacheSize, DataBaseConfiguration config)
		{
			// Runs before the fields change, so the previous table's settings are saved under its
			// own name, not under the new one.
			ClearDataBinding();
			this.database = database;
			this.tableName = tableName;
			this.exclusive = exclusive;
			this.readOnly = readOnly;
			this.optimisticLock = optimisticLock;
			this.nullText = nullText;
			this.nullFont = nullFont;
			this.nullColor = nullColor;
			this.cacheSize = cacheSize;
			this.config = config;
			table = database.OpenTable(tableName, exclusive, readOnly);
			info = config.GetTableConfig(tableName);
			IVistaDBTableSchema schema = database.TableSchema(tableName);
			cbIndex.Items.Clear();
			// The empty entry stands for no active index; ReadSettings turns it back into null.
			cbIndex.Items.Add(string.Empty);
			foreach (IVistaDBIndexInformation index in schema.Indexes.Values)
				cbIndex.Items.Add(index.Name);
			cbFtsField.Items.Clear();
			foreach (IVistaDBColumnAttributes column in schema)
				cbFtsField.Items.Add(column.Name);
			// The controls show the stored settings first, but ApplySettings works from info, not
			// from the controls.
			ShowSettings();
			ApplySettings();
		}

		/// <summary>
		/// Lets go of the table; its settings stay in the configuration.
		/// </summary>
		public void ClearDataBinding()
		{
			// Table is null on the first call and after a release, so nothing is saved twice.
			if (table != null)
			{
				info.SelectedTab = tabSettings.SelectedIndex;
				config.SetTableConfig(tableName, info);
				table.Close();
				table = null;
			}
			gridData.DataSource = null;
			data = null;
			panelPicture.Hide();
		}

		#region Settings

		private void ShowSettings()
		{
			chFilter.Checked = info.IsFilter;
			txtFilter.Text = info.Filter;
			chScope.Checked = info.IsScope;
			txtScopeLow.Text = info.ScopeLow;
			txtScopeHigh.Text = info.ScopeHigh;
			cbIndex.SelectedItem = info.IndexName == null ? string.Empty : info.IndexName;
			chFts.Checked = info.IsFts;
			cbFtsField.SelectedItem = info.FtsField;
			txtFtsPattern.Text = info.FtsPattern;
			// Value throws below the box's Minimum of 0, so a stored negative record number, e.g.
			// -3, shows as 0.
			numRecNo.Value = Math.Max(0, info.RecNo);
			txtFind.Text = info.FindExpression;
			txtEval.Text = info.EvalTest;
			// A stored tab past the last one is clamped: 9 with seven tabs selects tab 6.
			tabSettings.SelectedIndex = Math.Min(Math.Max(0, info.SelectedTab), tabSettings.TabCount - 1);
		}

		private void ReadSettings()
		{
			info.IsFilter = chFilter.Checked;
			info.Filter = txtFilter.Text;
			info.IsScope = chScope.Checked;
			info.ScopeLow = txtScopeLow.Text;
			info.ScopeHigh = txtScopeHigh.Text;
			info.IndexName = string.IsNullOrEmpty((string)cbIndex.SelectedItem) ? null : (string)cbIndex.SelectedItem;
			info.IsFts = chFts.Checked;
			info.FtsField = (string)cbFtsField.SelectedItem;
			info.FtsPattern = txtFtsPattern.Text;
			// Mono's box reads a typed number only after a change of its text that it did not make
			// itself, and after it has read one it can miss the next; the typed text is set again.
			string recNo = numRecNo.Text;
			numRecNo.Text = string.Empty;
			numRecNo.Text = recNo;
			// The box's Maximum is int.MaxValue, so the cast fits.
			info.RecNo = (int)numRecNo.Value;
			info.FindExpression = txtFind.Text;
			info.EvalTest = txtEval.Text;
			info.SelectedTab = tabSettings.SelectedIndex;
		}

		/// <summary>
		/// Orders, limits and filters the table's rows by the settings, shows them, then goes to the
		/// record, finds the key and evaluates the expression that the settings name.
		/// </summary>
		private void ApplySettings()
		{
			try
			{
				// The rows are shown again even when a setting is refused: the cursor's filter is reset
				// by then, and the grid must show the rows that edits go to.
				try
				{
					// Reset before the new settings so the previous filter does not add to them.
					table.ResetFilter();
					table.ActiveIndex = info.IndexName;
					// A scope is set only when an index is named; otherwise IsScope is ignored.
					if (info.IsScope && info.IndexName != null)
						table.SetScope(info.ScopeLow, info.ScopeHigh);
					string filter = info.IsFilter && !string.IsNullOrEmpty(info.Filter) ? "(" + info.Filter + ")" : null;
					// Example: filter "Price > 5", field "Na]me", pattern "O'Neil" give "(Price >
					// 5) AND [Na]]me] LIKE '%O''Neil%'"; the doubling keeps a ] or ' from ending
					// the quoting.
					if (info.IsFts && !string.IsNullOrEmpty(info.FtsField) && !string.IsNullOrEmpty(info.FtsPattern))
						filter = (filter == null ? "" : filter + " AND ") + "[" + info.FtsField.Replace("]", "]]") + "] LIKE '%"
							+ info.FtsPattern.Replace("'", "''") + "%'";
					table.SetFilter(filter, true);
				}
				finally
				{
					LoadRows();
				}
				// RecNo counts from 1, and 0 means none: RecNo 3 selects grid row 2.
				if (info.RecNo > 0 && info.RecNo <= gridData.Rows.Count)
					SelectRow(info.RecNo - 1);
				if (!string.IsNullOrEmpty(info.FindExpression) && info.IndexName != null)
				{
					// Find needs the index; on success the cursor's row is matched to its grid row
					// by value.
					if (table.Find(info.FindExpression, info.IndexName, false, true))
						SelectRow(RowOf(table.CurrentRow));
				}
				lbEvalResult.Text = string.Empty;
				// The index check leaves out the grid's new-row line, which has no record;
				// Evaluate reads the cursor's record, so the cursor is moved to the selected row
				// first.
				if (!string.IsNullOrEmpty(info.EvalTest) && gridData.CurrentRow != null && gridData.CurrentRow.Index < data.Rows.Count)
				{
					MoveTo(gridData.CurrentRow.Index);
					object value = table.Evaluate(info.EvalTest).Value;
					lbEvalResult.Text = value == null ? nullText : Convert.ToString(value, CultureInfo.InvariantCulture);
				}
			}
			catch (VistaDB.Diagnostic.VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Stored even after an error, so refused settings stay in the tabs for correction.
				config.SetTableConfig(tableName, info);
			}
		}

		private void btApply_Click(object sender, System.EventArgs e)
		{
			if (table == null)
				return;
			ReadSettings();
			ApplySettings();
		}

		#endregion

		#region Rows

		/// <summary>
		/// Reads every row of the cursor into the table behind the grid, in the cursor's order, and
		/// fills the grid from it. The grid is not bound to the table: Mono's grid, bound, drops a
		/// typed new row and fails, and writes empty rows to the table when its new row is clicked.
		/// </summary>
		private void LoadRows()
		{
			loading = true;
			try
			{
				IVistaDBTableSchema schema = database.TableSchema(tableName);
				data = new DataTable(tableName);
				bool binary = false;
				foreach (IVistaDBColumnAttributes column in schema)
				{
					DataColumn c = data.Columns.Add(column.Name, column.SystemType);
					c.ReadOnly = readOnly || column.ReadOnly || schema.Identities[column.Name] != null;
					binary |= column.SystemType == typeof(byte[]);
				}
				// The cursor's order, after index, scope and filter, becomes the grid's order;
				// MoveTo and the row handlers rely on this.
				for (table.First(); !table.EndOfTable; table.Next())
				{
					object[] values = new object[data.Columns.Count];
					for (int i = 0; i < values.Length; i++)
					{
						IVistaDBValue value = table.Get(i);
						// Nulls become DBNull, which CellFormatting shows as the null text.
						values[i] = value.IsNull ? DBNull.Value : value.Value;
					}
					data.Rows.Add(values);
				}
				// Rows are marked Unchanged so RowChanged can tell a new row (Added) from an
				// edited one and compare it with its Original values; the handler is attached only
				// after the load.
				data.AcceptChanges();
				data.RowChanged += new DataRowChangeEventHandler(data_RowChanged);
				gridData.Rows.Clear();
				gridData.Columns.Clear();
				foreach (DataColumn c in data.Columns)
				{
					DataGridViewColumn column = GridColumn(c);
					column.ReadOnly = c.ReadOnly;
					// Binary columns are hidden from the grid; the picture panel shows the first
					// of them.
					column.Visible = c.DataType != typeof(byte[]);
					gridData.Columns.Add(column);
				}
				foreach (DataRow row in data.Rows)
					gridData.Rows.Add(row.ItemArray);
				gridData.ReadOnly = readOnly;
				gridData.AllowUserToAddRows = gridData.AllowUserToDeleteRows = !readOnly;
				panelPicture.Visible = binary;
				btLoadImage.Enabled = !readOnly;
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// An unbound grid's column for a table's column: a check box for a bool, else a text box.
		/// </summary>
		internal static DataGridViewColumn GridColumn(DataColumn c)
		{
			// Used for every column by LoadRows.
			DataGridViewColumn column = c.DataType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
			column.HeaderText = column.Name = c.ColumnName;
			column.ValueType = c.DataType;
			return column;
		}

		/// <summary>
		/// Puts the cursor on the row shown at the given position.
		/// </summary>
		private void MoveTo(int position)
		{
			// Walks from the first row: position 2 takes First and two Next calls. The cost grows
			// with the position.
			table.First();
			for (int i = 0; i < position; i++)
				table.Next();
		}

		/// <summary>
		/// Returns the index of the first DataTable row whose every value equals the cursor row's;
		/// duplicate rows map to the first, and no match gives 0.
		/// </summary>
		private int RowOf(IVistaDBRow row)
		{
			for (int r = 0; r < data.Rows.Count; r++)
			{
				bool same = true;
				for (int i = 0; i < row.Count && same; i++)
					same = Equals(row[i].IsNull ? DBNull.Value : row[i].Value, data.Rows[r][i]);
				if (same)
					return r;
			}
			return 0;
		}

		private void SelectRow(int index)
		{
			// CurrentCell must be a visible cell, so the first visible column is used; with none
			// visible nothing is selected.
			foreach (DataGridViewColumn column in gridData.Columns)
				if (column.Visible)
				{
					gridData.CurrentCell = gridData.Rows[index].Cells[column.Index];
					return;
				}
		}

		/// <summary>
		/// Writes a row that was added or changed in the grid to the table.
		/// </summary>
		private void data_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Deletes and commits raise other actions and are ignored; deletes go through
			// RowsRemoved.
			if (loading || (e.Action != DataRowAction.Add && e.Action != DataRowAction.Change))
				return;
			try
			{
				bool adding = e.Row.RowState == DataRowState.Added;
				if (adding)
					table.Insert();
				else
					MoveTo(data.Rows.IndexOf(e.Row));
				foreach (DataColumn column in data.Columns)
				{
					if (column.ReadOnly)
						continue;
					object value = e.Row[column];
					// A new row skips its nulls; an edited row skips columns still equal to their
					// Original value, so only changed columns are put.
					if (adding ? value is DBNull : Equals(value, e.Row[column, DataRowVersion.Original]))
						continue;
					if (value is DBNull)
						table.PutString(column.ColumnName, null);
					else if (value is byte[])
						table.PutBinary(column.ColumnName, (byte[])value);
					else if (value is DateTime)
						table.PutDateTime(column.ColumnName, (DateTime)value);
					else if (value is int)
						table.PutInt32(column.ColumnName, (int)value);
					else if (value is long)
						table.PutInt64(column.ColumnName, (long)value);
					else
						table.PutString(column.ColumnName, Convert.ToString(value, CultureInfo.InvariantCulture));
				}
				// Post writes the insert or the changes to the record.
				table.Post();
			}
			catch (VistaDB.Diagnostic.VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "Row update error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Deferred so the reload runs after the DataTable's event is over; it runs after an
			// error too, so the grid shows what the table holds.
			BeginInvoke(new MethodInvoker(ReloadRows));
		}

		/// <summary>
		/// Puts a value entered in the grid into its row of the table, or into a new row of the table
		/// for the grid's new row; the table's event writes it. The value is read once the event is
		/// over: Mono's grid raises it before it stores the value.
		/// </summary>
		private void gridData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (loading || e.RowIndex < 0)
				return;
			// A reload before the deferred call replaces data, and the cell's row index may then
			// mean another row, so the value is dropped.
			DataTable shown = data;
			BeginInvoke(new MethodInvoker(delegate
			{
				if (shown != data)
					return;
				object value = gridData[e.ColumnIndex, e.RowIndex].Value ?? DBNull.Value;
				// An index past the DataTable's rows is the grid's new-row line: a new DataRow is
				// added, which RowChanged inserts.
				if (e.RowIndex < data.Rows.Count)
					data.Rows[e.RowIndex][e.ColumnIndex] = value;
				else
				{
					DataRow row = data.NewRow();
					row[e.ColumnIndex] = value;
					data.Rows.Add(row);
				}
			}));
		}

		/// <summary>
		/// Deletes a row that the user deleted from the grid; Mono's grid raises no UserDeletingRow.
		/// The grid's position is the cursor's: rows deleted before it have left both.
		/// </summary>
		private void gridData_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			// Select returns the rows not marked deleted, in order.
			DataRow[] rows = data == null ? new DataRow[0] : data.Select();
			// Removing the new-row line gives an index past the real rows and is ignored.
			if (loading || e.RowIndex >= rows.Length)
				return;
			try
			{
				MoveTo(e.RowIndex);
				// The record is deleted before the DataRow, so a refused delete leaves both in
				// place and the reload shows it again.
				table.Delete();
				rows[e.RowIndex].Delete();
			}
			catch (VistaDB.Diagnostic.VistaDBException ex)
			{
				MessageBox.Show(ex.Message, "Row delete error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			BeginInvoke(new MethodInvoker(ReloadRows));
		}

		/// <summary>
		/// Reads the rows again and puts the current cell back at its place, so that typing goes on
		/// in the cell that the user moved to.
		/// </summary>
		private void ReloadRows()
		{
			if (table == null)
				return;
			// Read before LoadRows clears the grid.
			Point cell = gridData.CurrentCellAddress;
			LoadRows();
			// After a delete the grid can be shorter, so the old row may be gone.
			if (cell.X >= 0 && cell.Y >= 0 && cell.Y < gridData.Rows.Count)
				gridData.CurrentCell = gridData[cell.X, cell.Y];
		}

		/// <summary>
		/// A reshown panel reads the table again: its schema may have been altered meanwhile.
		/// </summary>
		private void DataForm_VisibleChanged(object sender, System.EventArgs e)
		{
			if (!Visible || table == null || database.IsClosed)
				return;
			table.Close();
			table = database.OpenTable(tableName, exclusive, readOnly);
			ApplySettings();
		}

		#endregion

		#region Nulls and binary values

		private void gridData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only real rows get the null text; the new-row line is left blank.
			if (!(e.Value is DBNull) || e.RowIndex >= (data == null ? 0 : data.Rows.Count))
				return;
			e.Value = nullText;
			e.CellStyle.Font = nullFont;
			e.CellStyle.ForeColor = nullColor;
			// Marks the text as final so the grid does not try to convert it to the column's type.
			e.FormattingApplied = true;
		}

		/// <summary>
		/// The picture box shows the first binary column of the current row.
		/// </summary>
		private void gridData_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataColumn column = BinaryColumn();
			if (column == null || gridData.CurrentRow == null)
				return;
			// The new-row line has no DataRow, so it gets DBNull.
			pictureBox.ImageFromByteArray = gridData.CurrentRow.Index < data.Rows.Count ? data.Rows[gridData.CurrentRow.Index][column] : DBNull.Value;
		}

		private DataColumn BinaryColumn()
		{
			if (data == null)
				return null;
			foreach (DataColumn column in data.Columns)
				if (column.DataType == typeof(byte[]))
					return column;
			return null;
		}

		private void btLoadImage_Click(object sender, System.EventArgs e)
		{
			DataColumn column = BinaryColumn();
			if (column == null || gridData.CurrentRow == null || gridData.CurrentRow.Index >= data.Rows.Count)
				return;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Images (*.bmp;*.jpg;*.gif;*.png)|*.bmp;*.jpg;*.gif;*.png|All files (*.*)|*.*";
				if (dlg.ShowDialog() == DialogResult.OK)
					data.Rows[gridData.CurrentRow.Index][column] = File.ReadAllBytes(dlg.FileName);
			}
		}

		/// <summary>
		/// Handling the event, even with an empty body, keeps the grid from showing its own error
		/// dialog for a value it cannot convert.
		/// </summary>
		private void gridData_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		#endregion
	}
}
