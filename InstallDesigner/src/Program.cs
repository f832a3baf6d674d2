/*
 * Registers or removes a VistaDB data provider for Visual Studio 8.0, .NET 2.0 and the Compact
 * Framework by writing keys under HKLM and editing the 32- and 64-bit machine.config files. Main
 * installs unless the first argument is "/u", and the constructor runs the chosen path. Install
 * reads folders from HKCU into instance fields, loads the engine assembly to build the factory
 * type string, then runs AddConfig before Install, which both read those fields. Uninstall deletes
 * the same keys and factory entries. Exceptions are swallowed, so a step that fails stops silently
 * and leaves earlier changes in place.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using System.Reflection;

namespace InstallDesigner
{
	class Program
	{
		/// <summary>
		/// Version segment of the Software\Microsoft\VisualStudio\8.0 paths that Install and
		/// Uninstall write and delete.
		/// </summary>
		static string RegRoot = "8.0";
		static string[] CompactFrameworks = new string[] { "PocketPC", "SmartPhone", "WindowsCE" };
		/// <summary>
		/// Written in "B" form, with braces, as the subkey name under DataProviders, and also
		/// listed under the data source's SupportingProviders.
		/// </summary>
		static Guid StandardDataProviderGuid = new Guid("{3595FB66-6B40-4b88-9F97-71A252DDF2DA}");
		static Guid StandardDataSourcesGuid = new Guid("{2C90F4E1-DC58-479d-9AE6-2CCF76FFAB83}");
		static string DesignerFileName = "VistaDB.Designer.VS2005.dll";
		static string ProviderFileName = "VistaDB.NET20.dll";
		static string ProviderCFFileName = "VistaDB.CF20.dll";
        /// <summary>
        /// Folder names for the 32- and 64-bit runtimes; each machine.config is edited in its own
        /// try, so a missing one does not stop the other.
        /// </summary>
        static string[] Frameworks = new string[] { "Framework", "Framework64" };

		/// <summary>
		/// Value names read by GetPathes under the HKCU assemblies key.
		/// </summary>
		static string ProviderPathKey = "NET20EnginePath";
		static string CompactProviderPathKey = "CF20EnginePath";
		static string DesignerPathKey = "NET20VS2005DesignerPath";

		/// <summary>
		/// Set by GetPathes, each ending in a backslash when it is non-empty, so file names can be
		/// appended directly.
		/// </summary>
		string providerPath;
		string compactProviderPath;
		string designerPath;
		/// <summary>
		/// Assembly-qualified name written to the machine.config type attribute: the factory class
		/// name, a comma, then the loaded engine's full assembly name.
		/// </summary>
		string factoryType;

		static void Main(string[] args)
		{
			// Only a case-insensitive "/u" as the first argument uninstalls, so "/U" uninstalls
			// while any other argument installs, and later arguments are ignored.
			bool install = args.Length == 0 || string.Compare(args[0], "/u", true) != 0;
			new Program(install);
		}

		Program(bool install)
		{
			try
			{
				if (install)
				{
					GetPathes();

                    // The engine is loaded only to read its full name; if the load fails, the
                    // catch below ends the install before any registry or config change is made.
                    System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(providerPath + ProviderFileName);
					factoryType = "VistaDB.Provider.VistaDBProviderFactory, " + asm.GetName().FullName;

					AddConfig();
					Install("VisualStudio", StandardDataProviderGuid, StandardDataSourcesGuid);
				}
				else
					Uninstall("VisualStudio", StandardDataProviderGuid, StandardDataSourcesGuid);
			}
			catch
			{
			}
		}

		/// <summary>
		/// If the HKCU key itself is missing, rk is null and the first GetValue throws, so all
		/// three paths stay null.
		/// </summary>
		void GetPathes()
		{
			string regPath = "Software\\Vista Software\\VistaDB3\\Assemblies";
            
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(regPath))
                {
                    providerPath = (string)rk.GetValue(ProviderPathKey);
                    // An empty or missing engine path throws here; the outer catch then leaves this
                    // and later paths null, so each path must end in a backslash before file names
                    // are appended to it. A missing compact or designer path stays null on its own.
                    if (providerPath[providerPath.Length - 1] != '\\')
                        providerPath += '\\';
                    compactProviderPath = (string)rk.GetValue(CompactProviderPathKey);
                    if (!string.IsNullOrEmpty(compactProviderPath) && compactProviderPath[compactProviderPath.Length - 1] != '\\')
                        compactProviderPath += '\\';
                    designerPath = (string)rk.GetValue(DesignerPathKey);
                    if (!string.IsNullOrEmpty(designerPath) && designerPath[designerPath.Length - 1] != '\\')
                        designerPath += '\\';
                }
            }
            catch{}
		}

		/// <summary>
		/// OpenSubKey returns null when the DataProviders key is absent, and the CreateSubKey call
		/// then throws into the constructor's catch, which skips the data source and compact steps
		/// as well.
		/// </summary>
		void Install(string keyname, Guid provider, Guid source)
		{
			using (RegistryKey rk =
				Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\{0}\{1}\DataProviders", keyname, RegRoot), true))
			{
				using (RegistryKey rkProvider =
					rk.CreateSubKey(provider.ToString("B"), RegistryKeyPermissionCheck.ReadWriteSubTree))
				{
					rkProvider.SetValue(null, ".NET Framework Data Provider for VistaDB");
					rkProvider.SetValue("InvariantName", "VistaDB.NET20");
					rkProvider.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
					// A null designerPath joins as an empty string, which leaves only the bare
					// file name.
					rkProvider.SetValue("CodeBase", designerPath + DesignerFileName);

					using (RegistryKey rkSupportedObjects =
						rkProvider.CreateSubKey("SupportedObjects", RegistryKeyPermissionCheck.ReadWriteSubTree))
					{
						using (RegistryKey rk2 = rkSupportedObjects.CreateSubKey("DataConnectionUIControl", RegistryKeyPermissionCheck.ReadWriteSubTree))
						{
							rk2.SetValue(null, "VistaDB.VistaDBDataConnectionUIControl");
						}

						using (RegistryKey rk2 = rkSupportedObjects.CreateSubKey("DataConnectionProperties", RegistryKeyPermissionCheck.ReadWriteSubTree))
						{
							rk2.SetValue(null, "VistaDB.VistaDBConnectionProperties");
						}

						// These keys are created empty, with no class name as their default value.
						rkSupportedObjects.CreateSubKey("DataObjectSupport").Close();
						rkSupportedObjects.CreateSubKey("DataViewSupport").Close();

						using (RegistryKey rk2 = rkSupportedObjects.CreateSubKey("DataConnectionSupport", RegistryKeyPermissionCheck.ReadWriteSubTree))
						{
							rk2.SetValue(null, "VistaDB.VistaDBDataConnectionSupport");
						}
					}
				}
			}

			// The data source entry links to the provider by listing its GUID as an empty subkey
			// under SupportingProviders.
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\{0}\{1}\DataSources", keyname, RegRoot), true))
			{
				using (RegistryKey rkSource =
					rk.CreateSubKey(source.ToString("B"), RegistryKeyPermissionCheck.ReadWriteSubTree))
				{
					rkSource.SetValue(null, "VistaDB Database File");

					using (RegistryKey rksp =
						rkSource.CreateSubKey("SupportingProviders", RegistryKeyPermissionCheck.ReadWriteSubTree))
					{
						rksp.CreateSubKey(provider.ToString("B")).Close();
					}
				}
			}

			// Each compact registration names only the CF file name, with no folder; the folder
			// itself is registered by AddConfig.
			for (int i = 0; i < CompactFrameworks.Length; i++)
			{
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\.NETCompactFramework\v2.0.0.0\{0}\DataProviders", CompactFrameworks[i]), true))
				{
					if (rk != null)
					{
						using (RegistryKey rkProvider =
							rk.CreateSubKey(StandardDataProviderGuid.ToString("B"), RegistryKeyPermissionCheck.ReadWriteSubTree))
						{
							rkProvider.SetValue(null, ".NET Framework Data Provider for VistaDB");
							rkProvider.SetValue("InvariantName", "VistaDB.NET20");
							rkProvider.SetValue("RuntimeAssembly", ProviderCFFileName);
						}
					}
				}
			}
		}

		void AddConfig()
		{
			// CreateSubKey opens the key or makes it, so rerunning install overwrites the folder
			// value instead of failing.
			using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\.NETFramework\v2.0.50727\AssemblyFoldersEx\VistaDB 3.0 Provider", RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				rk.SetValue(null, providerPath);
			}

			for (int i = 0; i < CompactFrameworks.Length; i++)
			{
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\.NETCompactFramework\v2.0.0.0\{0}\AssemblyFoldersEx", CompactFrameworks[i]), true))
				{
					// Without a compact engine path there is no compact folder to register.
					if (rk != null && compactProviderPath != null)
					{
						using (RegistryKey rk2 = rk.CreateSubKey("VistaDB", RegistryKeyPermissionCheck.ReadWriteSubTree))
						{
							rk2.SetValue(null, compactProviderPath);
						}
					}
				}
			}

            for (int j = 0; j < Frameworks.Length; j++)
            {
                try
                {
                    // For example, with WinDir set to C:\Windows, the "Framework64" entry expands
                    // to C:\Windows\Microsoft.NET\Framework64\v2.0.50727\CONFIG\machine.config.
                    string configFile = Environment.ExpandEnvironmentVariables(string.Format(@"%WinDir%\Microsoft.NET\{0}\v2.0.50727\CONFIG\machine.config", Frameworks[j]));

                    XmlDocument doc = new XmlDocument();
                    // Keeps the file's existing whitespace when it is saved back.
                    doc.PreserveWhitespace = true;
                    doc.Load(configFile);

                    // An existing entry with this invariant is updated in place rather than added
                    // again, so rerunning install refreshes its type string.
                    XmlNode node = doc.SelectSingleNode("configuration/system.data/DbProviderFactories/add[@invariant=\"VistaDB.NET20\"]");

                    if (node == null)
                    {
                        XmlNode root = doc.SelectSingleNode("configuration");
                        // With no configuration root, node stays null, the attribute assignments
                        // below throw, and this file is left unsaved.
                        if (root != null)
                        {
                            XmlNode sysdata = root.SelectSingleNode("system.data");
                            if (sysdata == null)
                            {
                                sysdata = doc.CreateNode(XmlNodeType.Element, "system.data", "");
                                root.AppendChild(sysdata);
                            }

                            XmlNode factories = sysdata.SelectSingleNode("DbProviderFactories");
                            if (factories == null)
                            {
                                factories = doc.CreateNode(XmlNodeType.Element, "DbProviderFactories", "");
                                sysdata.AppendChild(factories);
                            }

                            // The attributes start out empty and are filled below, on the same
                            // path that updates an existing entry.
                            node = doc.CreateNode(XmlNodeType.Element, "add", "");
                            node.Attributes.SetNamedItem(doc.CreateAttribute("name"));
                            node.Attributes.SetNamedItem(doc.CreateAttribute("invariant"));
                            node.Attributes.SetNamedItem(doc.CreateAttribute("description"));
                            node.Attributes.SetNamedItem(doc.CreateAttribute("type"));

                            factories.AppendChild(node);
                            
                        }
                    }

                    // An existing add element that lacks one of these attributes makes
                    // GetNamedItem return null, which throws, so that file is not saved.
                    node.Attributes.GetNamedItem("name").Value = "VistaDB Data Provider";
                    node.Attributes.GetNamedItem("invariant").Value = "VistaDB.NET20";
                    node.Attributes.GetNamedItem("description").Value = ".Net Framework Data Provider for VistaDB";
                    node.Attributes.GetNamedItem("type").Value = factoryType;

                    doc.Save(configFile);
                }
                catch { }
            }            

		}

		/// <summary>
		/// All registry deletions share one try, so the first failure skips the rest of them, but
		/// the machine.config cleanup below still runs for each framework.
		/// </summary>
		void Uninstall(string keyname, Guid provider, Guid source)
		{
			try
			{
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\{0}\{1}\DataProviders", keyname, RegRoot), true))
				{
					// Missing parent keys and entries are skipped.
					if (rk != null)
						rk.DeleteSubKeyTree(provider.ToString("B"), false);
				}

				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\{0}\{1}\DataSources", keyname, RegRoot), true))
				{
					if (rk != null)
						rk.DeleteSubKeyTree(source.ToString("B"), false);
				}

				for (int i = 0; i < CompactFrameworks.Length; i++)
				{
					using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\.NETCompactFramework\v2.0.0.0\{0}\DataProviders", CompactFrameworks[i]), true))
					{
						if (rk != null)
							rk.DeleteSubKeyTree(StandardDataProviderGuid.ToString("B"), false);
					}
				}
				// Removes the assembly folder key that AddConfig created with CreateSubKey.
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\.NETFramework\v2.0.50727\AssemblyFoldersEx", true))
				{
					if (rk != null)
						rk.DeleteSubKeyTree("VistaDB 3.0 Provider", false);
				}

				for (int i = 0; i < CompactFrameworks.Length; i++)
				{
					using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Microsoft\.NETCompactFramework\v2.0.0.0\{0}\AssemblyFoldersEx", CompactFrameworks[i]), true))
					{
						if (rk != null)
							rk.DeleteSubKeyTree("VistaDB", false);
					}
				}
			}
            catch { }

            for (int j = 0; j < Frameworks.Length; j++)
            {
                try
                {
                    string configFile = Environment.ExpandEnvironmentVariables(string.Format(@"%WinDir%\Microsoft.NET\{0}\v2.0.50727\CONFIG\machine.config",
                        Frameworks[j]));

                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.Load(configFile);

                    // SelectSingleNode finds only the first match, so each run removes at most one
                    // add and one remove element per file.
                    XmlNode node = doc.SelectSingleNode("configuration/system.data/DbProviderFactories/add[@invariant=\"VistaDB.NET20\"]");
                    if (node != null)
                        node.ParentNode.RemoveChild(node);

                    node = doc.SelectSingleNode("configuration/system.data/DbProviderFactories/remove[@invariant=\"VistaDB.NET20\"]");
                    if (node != null)
                        node.ParentNode.RemoveChild(node);

                    // The file is saved even when neither element was found.
                    doc.Save(configFile);
                }
                catch { }
            }
		}
	}
}
