/*
 * Holds the declared state of a Windows Forms form, written as one part of a partial class. It
 * gathers the file extensions, the setting-key strings, the tree-node key strings, the menu,
 * toolbar and context-menu controls, and the connection, schema, dialog and display fields the
 * form works with. The only behavior here is the Dispose override, which releases the component
 * container and then hands off to the base Form. Every non-constant field starts at its language
 * default except listViewReady, which is explicitly false. So every reference-typed field is null
 * until other code assigns it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;

using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;
using VistaDB.Extras;


namespace DataBuilder
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Unlike the database and script extensions below, this value has no leading dot, so code
		/// that joins it to a file name must add the dot itself.
		/// </summary>
		internal const string configFileExtention = "vdc3";
		/// <summary>
		/// With the leading dot, the value can be appended to a bare name directly: "orders" +
		/// ".vdb3" gives "orders.vdb3".
		/// </summary>
		internal const string databaseFileExtention = ".vdb3";
		/// <summary>
		/// This value also carries the leading dot, so a script name is built the same way: "setup"
		/// + ".vsql3" gives "setup.vsql3".
		/// </summary>
		internal const string sqlScriptFileExtention = ".vsql3";

		/// <summary>
		/// The quoted strings are the key text, not the constant names. Several are spelled
		/// differently from their constants ("WindowsTop", "WindowsHeight", "MaxPathsCount",
		/// "LastPathes"), so when adding or matching a key, go by the string value.
		/// </summary>
		private const string accessModeKey = "AccessMode";
		/// <summary>
		/// These are private const strings, so the compiler substitutes each string wherever the
		/// constant is used. Any setting recorded under an older key text would no longer match if
		/// a value here were changed.
		/// </summary>
		private const string nullTextKey = "NullText";
		private const string nullTextFontFamilyKey = "NullTextFontFamily";
		/// <summary>
		/// This constant and the one after it lack the "Key" suffix the others carry, but they are
		/// key strings all the same; treat them like the rest.
		/// </summary>
		private const string nullTextFontSize = "NullTextFontSize";
		private const string nullTextColor = "NullTextColor";
		private const string winLeftPosKey = "WindowLeft";
		private const string winTopPosKey = "WindowsTop";
		private const string winHeightKey = "WindowsHeight";
		private const string cacheSizeKey = "CacheSize";
		private const string winWidthKey = "WindowWidth";
		private const string winMaximizedKey = "IsWindowMaximized";
		/// <summary>
		/// The key text speaks of saving the database after close, while the constant name speaks
		/// of config; any stored entry matches on the text.
		/// </summary>
		private const string autoSaveConfigKey = "AutoSaveDatabaseAfterClose";
		private const string autoOpenCofigKey = "OpenDatabaseWithConfiguration";
		private const string MaxPathesCountKey = "MaxPathsCount";
		private const string LastPathesKey = "LastPathes";
	
		//KeyNames for tree nodes
		internal const string KeyDb = "keyDb";
		/// <summary>
		/// Along with KeyDb above, these values are visible to other types in the assembly. Each
		/// value must stay distinct from the rest, or two kinds of tree node would share one key
		/// and could not be told apart.
		/// </summary>
		internal const string KeySQL = "keySql";
		/// <summary>
		/// Several key values are exact prefixes of others: "keyTbl" begins "keyTbls", "keyIdx"
		/// begins "keyIdxs", and "keyCol" begins "keyCols". A StartsWith test would therefore match
		/// both kinds, so nodes have to be compared for exact equality.
		/// </summary>
		internal const string KeyTbls = "keyTbls";
		internal const string KeyTbl = "keyTbl";
		internal const string KeyData = "keyData";
		internal const string KeyColumns = "keyCols";
		internal const string KeyColumn = "keyCol";
		internal const string KeyIdxs = "keyIdxs";
		internal const string KeyIdx = "keyIdx";
		internal const string KeyConstrs = "keyConstrs";
		internal const string KeyConstr = "keyConstr";
		internal const string KeyFKeys = "keyFKeys";
		internal const string KeyRel = "keyRel";
		internal const string KeyViews = "keyViews";
		/// <summary>
		/// "keyView" is a prefix of "keyViews", "keyViewData", "keyViewCols" and "keyViewCol", so a
		/// prefix match on it would catch five node kinds at once.
		/// </summary>
		internal const string KeyView = "keyView";
		internal const string KeyViewData = "keyViewData";
		internal const string KeyViewColumns = "keyViewCols";
		internal const string KeyViewCol = "keyViewCol";
		/// <summary>
		/// "keyRel", declared above, is a prefix of this value, the same pattern as the table,
		/// index, column and constraint keys.
		/// </summary>
		internal const string KeyRels = "keyRels";
		internal const string KeyAssms = "keyAssms";
		/// <summary>
		/// "keyAsm" is not a prefix of "keyAssms", because they part at the sixth character ('m'
		/// against 's').
		/// </summary>
		internal const string KeyAss = "keyAsm";
		internal const string KeyProc = "keyProc";

		/// <summary>
		/// The designer's component container is the one member the Dispose override below
		/// releases. It may be null, which is why Dispose tests it first.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// From here down to the last separator, each control field is null until something assigns
		/// it. Code that runs before the form's controls are built must not dereference them.
		/// </summary>
		private System.Windows.Forms.SplitContainer mainSplitContainer;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dataBAseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openVistaDB3DatabaseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tableToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openDatabaseConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem xMLImportAndExportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveConfigurationAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolStripMain;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolStripButton toolStripNewDatabase;
		private System.Windows.Forms.ToolStripButton toolStripClose;
		private System.Windows.Forms.ToolStripButton toolStripSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ImageList imageListDBIcons;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripMain;
		private System.Windows.Forms.ToolStripMenuItem cmCreateTbl;
		private System.Windows.Forms.ToolStripSeparator cmSep1;
		private System.Windows.Forms.ToolStripMenuItem cmCopyTblStruct;
		private System.Windows.Forms.ToolStripMenuItem cmDelRecords;
		private System.Windows.Forms.ToolStripMenuItem cmDropTbl;
		private System.Windows.Forms.ToolStripSeparator cmSep2;
		private System.Windows.Forms.ToolStripMenuItem cmCreateIdx;
		private System.Windows.Forms.ToolStripMenuItem cmDropIdx;
		private System.Windows.Forms.ToolStripSeparator cmSep4;
		private System.Windows.Forms.ToolStripMenuItem cmCreateConstr;
		private System.Windows.Forms.ToolStripMenuItem cmDropConstr;
		private System.Windows.Forms.ToolStripSeparator cmSep5;
		private System.Windows.Forms.ToolStripMenuItem dropTableToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem DelIndexToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CreateConstraintsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem closeDBtoolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonOpen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
		private System.Windows.Forms.ToolStripMenuItem packDatabaseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem encryptionSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem databasePropertiesToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAccessMode;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
		private System.Windows.Forms.ToolStripMenuItem copyStructToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
		private System.Windows.Forms.ToolStripMenuItem DelAlltoolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
		private System.Windows.Forms.ToolStripMenuItem createNewIndexToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
		private System.Windows.Forms.ToolStripMenuItem deleteConstraintToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
		private System.Windows.Forms.ToolStripMenuItem createFKMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteFKToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ReopenDBMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
		private System.Windows.Forms.ToolStripButton toolStripCreateTable;
		private System.Windows.Forms.ToolStripButton toolStripDropTableButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
		private System.Windows.Forms.ToolStripButton toolStripMngIndexButton;
		private System.Windows.Forms.ToolStripButton toolStripDelIndex;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
		private System.Windows.Forms.ToolStripButton toolStripMngFKButton;
		private System.Windows.Forms.ToolStripButton toolStripDelFK;
		private System.Windows.Forms.ToolStripButton toolStripMngConstraintsButton;
		private System.Windows.Forms.ToolStripButton toolStripDelConstraint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
		private System.Windows.Forms.ToolStripMenuItem cmCreateFK;
		private System.Windows.Forms.ToolStripMenuItem cmDropFK;
		private System.Windows.Forms.ToolStripMenuItem cmAlterTbl;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAlterTbl;
		private System.Windows.Forms.ContextMenuStrip contextMenuColProp;
		private System.Windows.Forms.ToolStripMenuItem setIdentityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setDefaultValueToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dropIdentityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dropDefaultValueToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createNewVIewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dropViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem alterViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem WndtoolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripButtonNewView;
		private System.Windows.Forms.ToolStripButton toolStripButtonDropView;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
		private System.Windows.Forms.ToolStripMenuItem cmCreateView;
		private System.Windows.Forms.ToolStripMenuItem cmDropView;
		private System.Windows.Forms.ToolStripSeparator cmSep3;
		private System.Windows.Forms.ToolStripButton toolStripButtonCreateAss;
		private System.Windows.Forms.ToolStripButton toolStripButtonDropAss;
		private System.Windows.Forms.ToolStripButton toolStripButtonCreateCLR;
		private System.Windows.Forms.ToolStripButton toolStripButtonDropCLR;
		private System.Windows.Forms.ToolStripMenuItem cLRProceduresToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createNewAssemblyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dropAssemblyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator29;
		private System.Windows.Forms.ToolStripMenuItem registerNewProcedureToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dropProcedureToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator cmSep6;
		private System.Windows.Forms.ToolStripMenuItem cmCreateAssem;
		private System.Windows.Forms.ToolStripMenuItem cmDropAssem;
		private System.Windows.Forms.ToolStripSeparator cmSep7;
		private System.Windows.Forms.ToolStripMenuItem cmRegProc;
		private System.Windows.Forms.ToolStripMenuItem cmUnregProc;
		private System.Windows.Forms.ToolStripMenuItem cmAlterView;
		private System.Windows.Forms.ToolStripMenuItem cmAlterIdx;
		private System.Windows.Forms.ToolStripMenuItem cmAlterConstr;
		private System.Windows.Forms.ToolStripMenuItem cmAlterFK;
		private System.Windows.Forms.TreeView mainTreeView;
		private System.Windows.Forms.ToolStripMenuItem generateVSQLScriptToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator cmSep8;
		private System.Windows.Forms.ToolStripMenuItem cmAddColumn;
		private System.Windows.Forms.ToolStripMenuItem cmAlterColumn;
		private System.Windows.Forms.ToolStripMenuItem cmDropColumn;
		private System.Windows.Forms.ToolStripMenuItem newQueryToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem loadQueryToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveQueryToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

		/// <summary>
		/// Both strings share one declaration and both start as null, so any read before assignment
		/// has to allow for null.
		/// </summary>
		private string fileName, password;

		/// <summary>
		/// Point is a value type, so before any assignment this reads as X=0, Y=0 and not null. A
		/// saved position at the screen origin looks the same as one never saved.
		/// </summary>
		private System.Drawing.Point pointBeforeResize;
		/// <summary>
		/// Size is also a value type, with a default Width=0, Height=0 that reads as a real but
		/// empty size and not as "unset".
		/// </summary>
		private System.Drawing.Size sizeBeforeResize;
		
		//ContainerControls
		private System.Windows.Forms.ListView listViewMain;
		/// <summary>
		/// Like listViewMain, this grid and the text box below are null until assigned.
		/// </summary>
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.TextBox sqlTextBox;
		
		/// <summary>
		/// Internal rather than private, so other types in this assembly can reach the same
		/// connection object. Any change to when it is opened, closed or replaced affects them as
		/// well.
		/// </summary>
		internal VistaDB.Provider.VistaDBConnection sqlConnection;
		/// <summary>
		/// This field comes from the DDA namespace, while sqlConnection above comes from the
		/// Provider namespace. The form therefore holds two separate objects for reaching VistaDB,
		/// and opening or closing one does nothing to the other by itself.
		/// </summary>
		private VistaDB.DDA.IVistaDBDatabase database;
		/// <summary>
		/// Starts as null, so code that reads the current table schema has to handle the case where
		/// none has been set.
		/// </summary>
		private VistaDB.DDA.IVistaDBTableSchema currentTableSchema;
		private VistaDBEventHandler eventHandler;
		private TypeOfInfo currentInfo;
		/// <summary>
		/// Each dialog reference here starts as null, so code that shows or reuses one of these
		/// forms must create it first or test it for null.
		/// </summary>
		private	DBPropertyForm databasePropertyForm;
		private	SQLForm sqlForm;
		private	DataForm dataForm;
		private	TableObjectsManagerForm tableObjectsManagerForm;
		
		/// <summary>
		/// Holds a DataBaseConfiguration instance once assigned; until then it is null.
		/// </summary>
		private DataBaseConfiguration dbConfig;

		/// <summary>
		/// Starts as null, so code acting on the current tree node must cope with no node being
		/// set.
		/// </summary>
		private System.Windows.Forms.TreeNode currentNode;
		/// <summary>
		/// The type name is fully qualified even though System.Globalization is imported at the
		/// top; both forms name the same CultureInfo type.
		/// </summary>
		private System.Globalization.CultureInfo culture;


		/// <summary>
		/// These bool flags all start false by default, so each one is off until code sets it.
		/// </summary>
		private bool closingFromMain;
		private bool copySchemaFlag;
		private	bool optimisticLock;
		private bool autoSaveConfigFile;
		private bool autoOpenConfigFile;
		/// <summary>
		/// The explicit initializer gives the same false that the other flags get by default.
		/// </summary>
		private bool listViewReady = false;

		//For UI
		private string nullText;
		/// <summary>
		/// Font is a reference type and starts as null, while the Color below is a value type and
		/// never does.
		/// </summary>
		private Font nullFont;
		/// <summary>
		/// The default of Color is Color.Empty, with A, R, G and B all 0 and IsEmpty true. It is
		/// not Color.Black, which has A=255, even though both have zero red, green and blue.
		/// </summary>
		private Color nullColor;
		
		/// <summary>
		/// Both counts default to 0 until assigned, so any code that divides by or allocates with
		/// them sees 0 first.
		/// </summary>
		private int maxPathsCount;
		/// <summary>
		/// An int field with no initializer, so it reads 0 until some code stores a value.
		/// </summary>
		private int cacheSize;
		/// <summary>
		/// Untyped list, so every element comes back as object and must be cast when read.
		/// maxPathsCount sits beside it, but nothing in this file limits the list's length.
		/// </summary>
		private ArrayList lastPaths;

		#endregion 

		#region IDisposable implementation

		/// <summary>
		/// Standard Windows Forms dispose pattern. Managed members are released only when disposing
		/// is true, because on the finalizer path they may already have been finalized.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true when the form is disposed explicitly, for example through a using
			// block or by Close on a modeless form. When the runtime finalizer makes the call, it
			// passes false.
			if( disposing )
			{
				// components stays null when the designer added no component that needs disposal,
				// so calling Dispose on it without this check would throw NullReferenceException.
				if (components != null) 
					components.Dispose();
			}
			// Runs on both the disposing and the finalizer path, and only after this form's own
			// components, so the base Form still tears down its handle and child controls either
			// way.
			base.Dispose( disposing );
		}
		#endregion	

	}
}
