using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	static class Dialogs
	{
		static T Field<T>(object o, string name) { return (T)o.GetType().BaseType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

		/// <summary>
		/// Runs an action, closing each message box it shows, and answering a file dialog with a
		/// file as a user types it; returns the last box's text, or null.
		/// </summary>
		public static string Closing(Action action, FileDialog dialog = null, string file = null)
		{
			string text = null;
			if (dialog != null) dialog.InitialDirectory = System.IO.Path.GetDirectoryName(file);
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				if (dialog != null && Field<Form>(dialog, "form").Visible)
				{
					Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
					Button ok = Field<Button>(dialog, "openSaveButton");
					ok.BeginInvoke((Action)ok.PerformClick);
				}
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					text = field == null ? f.Text : (string)field.GetValue(f);
					f.Close();
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return text;
		}
	}
}
