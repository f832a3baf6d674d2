using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataBuilder;

namespace Tests
{
	/// <summary>
	/// DataBuilder's main window, driven as a user drives it: menu items clicked, tree nodes selected, and
	/// the dialogs that come up answered.
	/// </summary>
	class Builder : IDisposable
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		public readonly MainForm Main;

		public Builder(string file = null)
		{
			Main = file == null ? new MainForm() : (MainForm)Answer.Run(() => new MainForm(file));
			Main.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			Answer.Run(Main.Close);
		}

		public T Field<T>(string name) { return (T)Field(Main, name); }

		public static T Field<T>(object o, string name) { return (T)Field(o, name); }

		public static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public object Call(string method, params object[] args) { return Call(Main, method, args); }

		public static object Call(object o, string method, params object[] args)
		{
			MethodInfo m = o.GetType().GetMethods(Any).First(x => x.Name == method && x.GetParameters().Length == args.Length);
			try { return m.Invoke(o, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>Types values into a row of a grid from a cell on, with Tab between them and Enter after the last, as a user does.</summary>
		public static void Type(DataGridView grid, int row, int column, params string[] texts)
		{
			grid.CurrentCell = grid.Rows[row].Cells[column];
			for (int i = 0; i < texts.Length; i++)
			{
				grid.BeginEdit(true);
				grid.EditingControl.Text = texts[i];
				Call(grid, "ProcessDialogKey", i < texts.Length - 1 ? Keys.Tab : Keys.Enter);
				Application.DoEvents();
			}
		}

		public TreeView Tree { get { return Field<TreeView>("mainTreeView"); } }

		/// <summary>The node at the path of texts below the root, or null.</summary>
		public TreeNode Node(params string[] path)
		{
			TreeNode node = Tree.Nodes[0];
			foreach (string text in path)
			{
				node = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
				if (node == null) return null;
			}
			return node;
		}

		public void Select(params string[] path) { Tree.SelectedNode = Node(path); Application.DoEvents(); }

		/// <summary>Clicks a menu item or tool button of the window, answering what it brings up.</summary>
		public string Click(string item, params Func<Form, bool>[] answers)
		{
			return Answer.Run(() => Field<ToolStripItem>(item).PerformClick(), answers);
		}

		public ListView List { get { return Field<ListView>("listViewMain"); } }

		/// <summary>The list view's value for a parameter row.</summary>
		public string Value(string parameter)
		{
			ListViewItem i = List.Items.Cast<ListViewItem>().FirstOrDefault(x => x.Text == parameter);
			return i == null ? null : i.SubItems[1].Text;
		}

		public List<string> Children(params string[] path) { return Node(path).Nodes.Cast<TreeNode>().Select(n => n.Text).ToList(); }
	}

	/// <summary>Runs an action and answers the modal windows that it opens.</summary>
	static class Answer
	{
		/// <summary>
		/// Each answer is tried on each new dialog until one takes it (returns true). Message boxes
		/// are answered Yes, or OK; the last one's text is kept in LastMessage. A file dialog is
		/// answered with the next of Files.
		/// </summary>
		public static string LastMessage;
		public static Queue<string> Files = new Queue<string>();

		public static object Run(Func<object> action, params Func<Form, bool>[] answers)
		{
			object result = null;
			Run(() => { result = action(); }, answers);
			return result;
		}

		public static string Run(Action action, params Func<Form, bool>[] answers)
		{
			LastMessage = null;
			HashSet<Form> done = new HashSet<Form>();
			Queue<Func<Form, bool>> pending = new Queue<Func<Form, bool>>(answers);
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !done.Contains(f)).ToList())
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						done.Add(f);
						FieldInfo text = f.GetType().GetField("msgbox_text", Any);
						LastMessage = text == null ? f.Text : (string)text.GetValue(f);
						Button b = Buttons(f).FirstOrDefault(x => x.Text.Replace("&", "") == "Yes") ?? Buttons(f).FirstOrDefault(x => x.Text.Replace("&", "") == "OK");
						if (b != null) b.BeginInvoke((Action)b.PerformClick); else f.Close();
					}
					else if (f.GetType().FullName.Contains("DialogForm") && f.Modal)
					{
						done.Add(f);
						FileDialog dialog = f.GetType().GetFields(Any).Select(x => x.GetValue(f)).OfType<FileDialog>().First();
						((ComboBox)Builder.Field(dialog, "fileNameComboBox")).Text = Files.Dequeue();
						Button ok = (Button)Builder.Field(dialog, "openSaveButton");
						ok.BeginInvoke((Action)ok.PerformClick);
					}
					else if (f.Modal && pending.Count > 0 && pending.Peek()(f))
					{
						done.Add(f);
						pending.Dequeue();
					}
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return LastMessage;
		}

		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		static IEnumerable<Button> Buttons(Control c)
		{
			foreach (Control x in c.Controls)
			{
				if (x is Button) yield return (Button)x;
				foreach (Button b in Buttons(x)) yield return b;
			}
		}

		/// <summary>An answer for a dialog of type T: fills it, then presses OK.</summary>
		public static Func<Form, bool> Dialog<T>(Action<T> fill, DialogResult result = DialogResult.OK) where T : Form
		{
			return f =>
			{
				if (!(f is T)) return false;
				fill((T)f);
				f.BeginInvoke((Action)(() => f.DialogResult = result));
				return true;
			};
		}
	}
}
