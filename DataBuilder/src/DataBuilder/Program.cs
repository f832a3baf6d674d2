/*
 * Starts the Windows Forms application and decides how MainForm is built from the first
 * command-line argument. If that argument's extension matches the script extension, a MainForm
 * built from it runs at once. If it matches the database extension, the form is built the same way
 * and run at the end of Main. With no arguments an empty MainForm opens. Any other first argument
 * ends the program, and it prints help text to the console first only when it equals the help
 * flag.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace DataBuilder
{
    static class Program
    {
        private const string LoadFlag = "/load";            // Load or build queries
        private const string RunFlag = "/run";              // Run a query
        private const string SilentFlag = "/silent";        // Run without any user interface
        private const string HelpFlag = "/help";            // Shows help information
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Both settings must be made before any window is created, which is why they come
            // before every MainForm construction.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainForm = null;
            if (args.Length > 0)
            {
                #region Auto Open File handling
                string fileName = args[0];
                string fileType = Path.GetExtension(fileName);
                
                // The extension is compared without case, so ".VSQL3" opens as a query file too.
                if (fileType.ToLower().CompareTo(MainForm.sqlScriptFileExtention) == 0)
                {
                    Application.Run(new MainForm(fileName));
                    return;
                }
                else if (fileType.ToLower().CompareTo(MainForm.databaseFileExtention) == 0)
                {
                    mainForm = new MainForm(args[0]);
                }
                else
                {
                    // The extension checks run first, so the help flag is reached only as an
                    // argument whose extension matches neither file type; like them, it is
                    // compared without case.
                    if (args[0].ToLower().CompareTo(HelpFlag) == 0)
                        ShowHelpInfo();
                    return;
                }
                #endregion
            }
            else mainForm = new MainForm();

            // mainForm is null only on paths that have already returned, so this check passes
            // whenever it is reached.
            if (mainForm != null)
            {
                #region Open the program
                Application.Run(mainForm);
                #endregion
            }
        }

        private static void ShowHelpInfo()
        {
            Console.WriteLine("Hi Amigo");
            Console.WriteLine("Test Message");
            Console.WriteLine("");
        }
    }
}
