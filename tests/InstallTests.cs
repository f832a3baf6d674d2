/*
 * Runs the installer assembly's entry point in this process, first with no arguments and then with
 * /u, and checks what it leaves in the local-machine registry and in the machine.config files.
 * Each instance points WinDir at a fresh temp folder and records the current user's engine-path
 * values before any test runs; Dispose deletes the folder, removes the registry key tree it may
 * have created, and writes the recorded values back. The test expects InstalledState.Program.Main
 * to return 0 on the base directory before the installer is loaded from that same directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
	/// <summary>InstallDesigner run as its users run it, on the installed state that the stand-in makes: plain, then with /u.</summary>
	public class InstallTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this folder exists by the time
		/// WinDir is pointed at it.
		/// </summary>
		readonly string windows = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "windir" + Guid.NewGuid().ToString("N"))).FullName;
		const string Provider = @"Software\Microsoft\VisualStudio\8.0\DataProviders\{3595fb66-6b40-4b88-9f97-71a252ddf2da}";
		const string Source = @"Software\Microsoft\VisualStudio\8.0\DataSources\{2c90f4e1-dc58-479d-9ae6-2ccf76ffab83}";
		const string Folders = @"Software\Microsoft\.NETFramework\v2.0.50727\AssemblyFoldersEx\VistaDB 3.0 Provider";

		/// <summary>
		/// Paths lies under Vendor, so Dispose can remove just Paths, or the whole Vendor tree when
		/// the test created it.
		/// </summary>
		const string Vendor = @"Software\Vista Software", Paths = Vendor + @"\VistaDB3\Assemblies";
		/// <summary>The user's own engine folders, given back when the test is over; null when there were none.</summary>
		readonly Dictionary<string, object> found;
		/// <summary>
		/// Read once at construction, before any test writes, so Dispose knows whether Vendor
		/// existed already.
		/// </summary>
		readonly bool vendorFound = Registry.CurrentUser.OpenSubKey(Vendor) != null;

		public InstallTests()
		{
			// Set for the whole process and not reset by Dispose; Factory reads machine.config
			// only from under this folder.
			Environment.SetEnvironmentVariable("WinDir", windows);
			// Copies every value under Paths, so the values can be written back after the test
			// overwrites or deletes them.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Paths))
				found = key == null ? null : key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
		}

		public void Dispose()
		{
			Directory.Delete(windows, true);
			// With throwOnMissingSubKey false, nothing fails when the key is already gone.
			Registry.CurrentUser.DeleteSubKeyTree(vendorFound ? Paths : Vendor, false);
			if (found != null)
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Paths))
					foreach (KeyValuePair<string, object> value in found)
						key.SetValue(value.Key, value.Value);
		}

		/// <summary>
		/// EntryPoint.Invoke gets a one-element array whose only item is the whole args array, so
		/// Main(string[]) receives args as passed; no arguments gives an empty array.
		/// </summary>
		static void Run(Assembly program, params string[] args) { program.EntryPoint.Invoke(null, new object[] { args }); }

		/// <summary>
		/// Loads the framework folder's machine.config and returns the factory entry with invariant
		/// VistaDB.NET20, or null when no such element exists; a missing file throws instead.
		/// </summary>
		XmlNode Factory(string framework)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(windows, "Microsoft.NET", framework, "v2.0.50727", "CONFIG", "machine.config"));
			return doc.SelectSingleNode("configuration/system.data/DbProviderFactories/add[@invariant=\"VistaDB.NET20\"]");
		}

		[Fact]
		public void InstallsThenUninstallsTheProviderRegistration()
		{
			// BaseDirectory normally ends in a separator; trimming it lets the expected CodeBase
			// be built as engine + "\VistaDB.Designer.VS2005.dll" with one separator.
			string engine = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			Assert.Equal(0, InstalledState.Program.Main(new[] { engine }));
			Assembly installer = Assembly.LoadFrom(Path.Combine(engine, "InstallDesigner.exe"));
			// DeleteValue throws when the value is absent, and a missing key gives a null here, so
			// this step also checks that Main created both; the installer then runs without that
			// one value.
			using (RegistryKey paths = Registry.CurrentUser.OpenSubKey(Paths, true))
				paths.DeleteValue("CF20EnginePath");
			Run(installer);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Provider))
			{
				Assert.Equal("VistaDB.NET20", key.GetValue("InvariantName"));
				Assert.Equal(engine + @"\VistaDB.Designer.VS2005.dll", key.GetValue("CodeBase"));
				Assert.Equal("VistaDB.VistaDBDataConnectionSupport", key.OpenSubKey(@"SupportedObjects\DataConnectionSupport").GetValue(null));
			}
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(Source + @"\SupportingProviders\{3595fb66-6b40-4b88-9f97-71a252ddf2da}"));
			Assert.StartsWith(engine, (string)Registry.LocalMachine.OpenSubKey(Folders).GetValue(null));
			// Both the 32-bit and 64-bit machine.config files must name the factory with the full
			// name of the engine assembly these tests load.
			foreach (string framework in new[] { "Framework", "Framework64" })
				Assert.Equal("VistaDB.Provider.VistaDBProviderFactory, " + typeof(VistaDB.VistaDBEngine).Assembly.FullName, Factory(framework).Attributes["type"].Value);

			// After /u, every key and factory entry asserted above must be gone, while both
			// machine.config files must still load.
			Run(installer, "/u");
			Assert.Null(Registry.LocalMachine.OpenSubKey(Provider));
			Assert.Null(Registry.LocalMachine.OpenSubKey(Source));
			Assert.Null(Registry.LocalMachine.OpenSubKey(Folders));
			Assert.Null(Factory("Framework"));
			Assert.Null(Factory("Framework64"));
		}
	}
}
