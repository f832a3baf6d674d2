/*
 * Builds an SQL script that makes a chosen part of a database again. The constructor opens the
 * database through the reader only long enough to take its structure. It then fills a tree with
 * one checked node per table and one checked child per column. Tree checks are copied into each
 * column's Checked flag, and CreateTable, Insert and Included all read that shared state. On
 * Generate, GenerateScript opens the database again only to read rows, and it writes indexes,
 * constraints, foreign keys and views from the cached structure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VistaDB;
using VistaDB.DDA;
using DBStructure;
using VistaDBReader;

namespace DataBuilder
{
	/// <summary>
	/// Generate Script: reads a database through VistaDB30Reader, lets the user check the tables and
	/// columns to include, and writes a .vsql3 script that makes them again in an empty database:
	/// the tables, their rows, indexes, constraints and foreign keys, and the views.
	/// </summary>
	public class SQLScriptForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView treeTables;
		private System.Windows.Forms.Button btGenerate;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Kept for the form's life. It is opened in the constructor for the structure and again in
		/// GenerateScript for the rows, and it is closed between these uses.
		/// </summary>
		private VistaDB30Reader reader;
		/// <summary>
		/// Read once in the constructor. The tree nodes' Tags point into this object, so checking a
		/// column changes the same ColumnStructure that the script methods read.
		/// </summary>
		private DatabaseStructure structure;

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
			this.treeTables = new System.Windows.Forms.TreeView();
			this.btGenerate = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Tables and columns to include:";
			// 
			// treeTables
			// 
			this.treeTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.treeTables.CheckBoxes = true;
			this.treeTables.Location = new System.Drawing.Point(8, 26);
			this.treeTables.Name = "treeTables";
			this.treeTables.Size = new System.Drawing.Size(320, 260);
			this.treeTables.TabIndex = 1;
			this.treeTables.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeTables_AfterCheck);
			// 
			// btGenerate
			// 
			this.btGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btGenerate.Location = new System.Drawing.Point(172, 294);
			this.btGenerate.Name = "btGenerate";
			this.btGenerate.Size = new System.Drawing.Size(75, 23);
			this.btGenerate.TabIndex = 2;
			this.btGenerate.Text = "Generate";
			this.btGenerate.UseVisualStyleBackColor = true;
			this.btGenerate.Click += new System.EventHandler(this.btGenerate_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(253, 294);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Close";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// SQLScriptForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(336, 325);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.treeTables);
			this.Controls.Add(this.btGenerate);
			this.Controls.Add(this.btCancel);
			this.Name = "SQLScriptForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generate Script";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Nothing here catches exceptions, so a failure to open or read the database goes to the
		/// code that creates the form.
		/// </summary>
		public SQLScriptForm(string fileName, string password, VistaDBDatabaseOpenMode mode)
		{
			InitializeComponent();
			reader = new VistaDB30Reader(fileName, password, mode);
			reader.OpenDatabase();
			structure = reader.GetDatabaseStructure();
			reader.CloseDatabase();
			// With no structure, the tree stays empty.
			if (structure == null)
				return;
			foreach (TableStructure table in structure.Tables)
			{
				TreeNode node = treeTables.Nodes.Add(table.Name);
				node.Tag = table;
				// Setting Checked in code raises AfterCheck with TreeViewAction.Unknown, so this
				// check does not cascade to the children, which are added below.
				node.Checked = true;
				foreach (ColumnStructure column in table.Columns)
				{
					TreeNode columnNode = node.Nodes.Add(column.Name);
					columnNode.Tag = column;
					// Tag is set before Checked so that the AfterCheck raised by this line already
					// finds the ColumnStructure and sets its flag to true.
					columnNode.Checked = true;
				}
			}
		}

		/// <summary>
		/// Checking a table checks its columns; a column's check is its Checked flag.
		/// </summary>
		private void treeTables_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Column nodes always mirror their state into the flag. A table node passes its state
			// down only on a user action. The child checks it sets arrive here with Action Unknown
			// and only update their flags.
			ColumnStructure column = e.Node.Tag as ColumnStructure;
			if (column != null)
				column.Checked = e.Node.Checked;
			else if (e.Action != TreeViewAction.Unknown)
				foreach (TreeNode child in e.Node.Nodes)
					child.Checked = e.Node.Checked;
		}

		private void btGenerate_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = MainForm.sqlScriptFileExtention;
				dlg.Filter = "VistaDB SQL files (*.vsql3)|*.vsql3|All files (*.*)|*.*";
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				try
				{
					// The whole script is built in memory before the file is written, so a failure
					// while reading rows leaves no file behind.
					File.WriteAllText(dlg.FileName, GenerateScript());
					MessageBox.Show("Script generated", "DataBuilder", MessageBoxButtons.OK, MessageBoxIcon.Information);
					DialogResult = DialogResult.OK;
				}
				catch (VistaDB.Diagnostic.VistaDBException ex)
				{
					// Only VistaDBException is caught here; other exceptions leave this handler.
					// The form stays open after the error.
					MessageBox.Show(ex.Message, "Script generation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The checked tables, then their rows, indexes, constraints and foreign keys (after the rows,
		/// so that the rows go in in any order), then the views.
		/// </summary>
		private string GenerateScript()
		{
			StringBuilder script = new StringBuilder();
			List<TableStructure> tables = new List<TableStructure>();
			// A table is taken when its own node is checked, whatever the state of its column
			// nodes.
			foreach (TreeNode node in treeTables.Nodes)
				if (node.Checked)
					tables.Add((TableStructure)node.Tag);
			foreach (TableStructure table in tables)
				script.Append(CreateTable(table));
			// The CREATE TABLE text above comes from the cached structure. The database is needed
			// again only for the rows.
			reader.OpenDatabase();
			try
			{
				foreach (TableStructure table in tables)
				{
					IMigrationTableReader rows = reader.OpenTable(table.Name);
					object[] record;
					// GetRecord returns null after the last row, which ends the loop for that
					// table.
					while ((record = rows.GetRecord(table)) != null)
						script.Append(Insert(table, record));
				}
			}
			finally
			{
				// Closed even when reading a table throws, so the reader is left closed for the
				// next Generate.
				reader.CloseDatabase();
			}
			foreach (TableStructure table in tables)
			{
				// Primary indexes are skipped because CreateTable already wrote them. Other
				// indexes are skipped when any of their key columns is unchecked.
				foreach (IndexStructure index in table.Indexes)
					if (!index.Primary && Included(table, index.KeyColumns))
						script.Append("CREATE ").Append(index.Unique ? "UNIQUE " : "").Append("INDEX ").Append(Quote(index.Name))
							.Append(" ON ").Append(Quote(table.Name)).Append(" (").Append(index.KeyColumns).Append(");\r\n");
				// Check constraints are written for every table that is taken, without looking at
				// which columns are checked.
				foreach (ConstraintStructure constraint in table.Constraints)
					script.Append("ALTER TABLE ").Append(Quote(table.Name)).Append(" ADD CONSTRAINT ").Append(Quote(constraint.Name))
						.Append(" CHECK (").Append(constraint.Expression).Append(");\r\n");
				foreach (ForeignKeyStructure key in table.ForeignKeys)
					if (Included(table, key.ForeignKey))
						script.Append("ALTER TABLE ").Append(Quote(table.Name)).Append(" ADD CONSTRAINT ").Append(Quote(key.Name))
							.Append(" FOREIGN KEY (").Append(key.ForeignKey).Append(") REFERENCES ").Append(Quote(key.PrimaryTable))
							.Append(Rule("UPDATE", key.UpdateIntegrity)).Append(Rule("DELETE", key.DeleteIntegrity)).Append(";\r\n");
			}
			// All views are written, whichever tables were checked.
			foreach (ViewStructure view in structure.Views)
				script.Append("CREATE VIEW ").Append(Quote(view.Name)).Append(" AS ").Append(view.Expression).Append(";\r\n");
			return script.ToString();
		}

		private static string CreateTable(TableStructure table)
		{
			StringBuilder sql = new StringBuilder("CREATE TABLE " + Quote(table.Name) + " (");
			List<string> primary = new List<string>();
			foreach (IndexStructure index in table.Indexes)
				if (index.Primary)
					primary.Add(index.KeyColumns);
			bool first = true;
			foreach (ColumnStructure column in table.Columns)
			{
				if (!column.Checked)
					continue;
				// The column's stored type number is read as a VistaDBType, and its enum name
				// becomes the SQL type word.
				VistaDBType type = (VistaDBType)column.Type;
				sql.Append(first ? "" : ", ").Append(Quote(column.Name)).Append(' ').Append(type.ToString());
				first = false;
				// Only these five types get a length. For example, an NVarChar column of 50 that
				// does not allow null gives "[Name] NVarChar(50) NOT NULL".
				if (type == VistaDBType.Char || type == VistaDBType.NChar || type == VistaDBType.VarChar ||
					type == VistaDBType.NVarChar || type == VistaDBType.VarBinary)
					sql.Append('(').Append(column.MaxLength).Append(')');
				if (!column.AllowNull)
					sql.Append(" NOT NULL");
				if (column.IsIdentity)
					sql.Append(" IDENTITY(").Append(column.IdentitySeed).Append(", ").Append(column.IdentityStep).Append(')');
				if (column.CodePage > 0)
					sql.Append(" CODE PAGE ").Append(column.CodePage);
				if (!string.IsNullOrEmpty(column.Caption))
					sql.Append(" CAPTION ").Append(Literal(column.Caption));
				if (!string.IsNullOrEmpty(column.Description))
					sql.Append(" DESCRIPTION ").Append(Literal(column.Description));
				// Written as it is, not through Literal, because the default is an expression.
				if (!string.IsNullOrEmpty(column.DefaultValue))
					sql.Append(" DEFAULT ").Append(column.DefaultValue);
			}
			// Only the first primary index is used, and it is used only when all of its columns
			// are checked. Otherwise the table gets no PRIMARY KEY.
			if (primary.Count > 0 && Included(table, primary[0]))
				sql.Append(", PRIMARY KEY (").Append(primary[0]).Append(')');
			return sql.Append(");\r\n").ToString();
		}

		private static string Insert(TableStructure table, object[] record)
		{
			StringBuilder names = new StringBuilder();
			StringBuilder values = new StringBuilder();
			// i counts only checked columns. It places the commas and is also the position read
			// from record, so record[i] is taken by place among the checked columns, not among all
			// columns.
			int i = 0;
			foreach (ColumnStructure column in table.Columns)
			{
				if (!column.Checked)
					continue;
				names.Append(i > 0 ? ", " : "").Append(Quote(column.Name));
				values.Append(i > 0 ? ", " : "").Append(Literal(record[i]));
				i++;
			}
			return "INSERT INTO " + Quote(table.Name) + " (" + names + ") VALUES (" + values + ");\r\n";
		}

		/// <summary>
		/// Whether every column that a key names ("[A] DESC,[B]" or "A;B") is checked.
		/// </summary>
		private static bool Included(TableStructure table, string key)
		{
			// For "[A] DESC,[B]": the first part trims to "[A] DESC", loses " DESC" to give "[A]",
			// and loses its brackets to give A. The second part gives B.
			foreach (string part in key.Split(',', ';'))
			{
				string name = part.Trim();
				if (name.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase))
					name = name.Substring(0, name.Length - 5);
				name = name.Trim().Trim('[', ']');
				foreach (ColumnStructure column in table.Columns)
					if (string.Compare(column.Name, name, StringComparison.OrdinalIgnoreCase) == 0 && !column.Checked)
						return false;
			}
			return true;
		}

		private static string Rule(string action, int integrity)
		{
			switch ((VistaDBReferentialIntegrity)integrity)
			{
				case VistaDBReferentialIntegrity.Cascade: return " ON " + action + " CASCADE";
				case VistaDBReferentialIntegrity.SetNull: return " ON " + action + " SET NULL";
				case VistaDBReferentialIntegrity.SetDefault: return " ON " + action + " SET DEFAULT";
				// None, and any value not listed, adds no ON clause.
				default: return string.Empty;
			}
		}

		private static string Quote(string name)
		{
			// A closing bracket inside the name is doubled, so a]b becomes [a]]b].
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// A value as an SQL literal: text quoted with its quotes doubled, binary as X'…', dates in
		/// ISO form, numbers in invariant form.
		/// </summary>
		internal static string Literal(object value)
		{
			// Guid and char values are quoted like text. Bool becomes 1 or 0. A byte array of 0x0A
			// and 0xFF gives X'0AFF', because BitConverter yields "0A-FF" and the dashes are
			// removed. Other values, such as the decimal 1.5, use the invariant culture and so
			// keep "." as the separator.
			if (value == null || value is DBNull)
				return "NULL";
			if (value is string || value is Guid || value is char)
				return "'" + value.ToString().Replace("'", "''") + "'";
			if (value is bool)
				return (bool)value ? "1" : "0";
			if (value is DateTime)
				return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
			if (value is byte[])
				return "X'" + BitConverter.ToString((byte[])value).Replace("-", "") + "'";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
