using System;
using System.Windows.Forms;

namespace Tests
{
	static class Dialogs
	{
		/// <summary>
		/// Runs an action, answering each message box it shows, and a file dialog with a file as a
		/// user types it; returns the last box's text, or null.
		/// </summary>
		public static string Closing(Action action, FileDialog dialog = null, string file = null)
		{
			if (dialog != null)
			{
				dialog.InitialDirectory = System.IO.Path.GetDirectoryName(file);
				Answer.Files.Enqueue(file);
			}
			return Answer.Run(action);
		}
	}
}
