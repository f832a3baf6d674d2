// Stand-in for the installed state that InstallDesigner expects a Windows machine to hold:
// the engine installer's folder values in the current user's registry, the design tool's
// DataProviders and DataSources keys, and a machine.config for each framework under %WinDir%.
using System;
using System.IO;
using Microsoft.Win32;

namespace InstalledState
{
	public static class Program
	{
		/// <summary>Usage: InstalledState [engine folder]; WinDir names the folder that stands for Windows.</summary>
		public static int Main(string[] args)
		{
			string engine = Path.GetFullPath(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
			string windows = Environment.GetEnvironmentVariable("WinDir");
			if (string.IsNullOrEmpty(windows))
			{
				Console.Error.WriteLine("Set WinDir to the folder that stands for Windows.");
				return 1;
			}
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Vista Software\VistaDB3\Assemblies"))
			{
				key.SetValue("NET20EnginePath", engine);
				key.SetValue("CF20EnginePath", engine);
				key.SetValue("NET20VS2005DesignerPath", engine);
			}
			Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\VisualStudio\8.0\DataProviders").Close();
			Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\VisualStudio\8.0\DataSources").Close();
			foreach (string framework in new[] { "Framework", "Framework64" })
			{
				string folder = Path.Combine(windows, "Microsoft.NET", framework, "v2.0.50727", "CONFIG");
				Directory.CreateDirectory(folder);
				string config = Path.Combine(folder, "machine.config");
				if (!File.Exists(config))
					File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <system.data>\n    <DbProviderFactories>\n    </DbProviderFactories>\n  </system.data>\n</configuration>\n");
			}
			Console.WriteLine("Installed state made: engine in " + engine + ", machine.config under " + windows);
			return 0;
		}
	}
}
