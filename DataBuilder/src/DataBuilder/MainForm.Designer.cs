namespace DataBuilder {
    using System;
    using System.Windows.Forms;
    
    
    public partial class MainForm : System.Windows.Forms.Form {
        
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Tables", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Table", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Columns", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Column", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup5 = new System.Windows.Forms.ListViewGroup("Indexes", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup6 = new System.Windows.Forms.ListViewGroup("Index", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup7 = new System.Windows.Forms.ListViewGroup("Constraint", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup8 = new System.Windows.Forms.ListViewGroup("Relationship", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup9 = new System.Windows.Forms.ListViewGroup("Relationships", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup10 = new System.Windows.Forms.ListViewGroup("Views", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup11 = new System.Windows.Forms.ListViewGroup("View", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup12 = new System.Windows.Forms.ListViewGroup("CLR Procs", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup13 = new System.Windows.Forms.ListViewGroup("CLR Procs", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup14 = new System.Windows.Forms.ListViewGroup("CLR Proc", System.Windows.Forms.HorizontalAlignment.Left);
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mainTreeView = new System.Windows.Forms.TreeView();
            this.contextMenuStripMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmCreateTbl = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCopyTblStruct = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterTbl = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDelRecords = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropTbl = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCreateView = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterView = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropView = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCreateIdx = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterIdx = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropIdx = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCreateConstr = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterConstr = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropConstr = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCreateFK = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterFK = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropFK = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep6 = new System.Windows.Forms.ToolStripSeparator();
            this.cmCreateAssem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropAssem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep7 = new System.Windows.Forms.ToolStripSeparator();
            this.cmRegProc = new System.Windows.Forms.ToolStripMenuItem();
            this.cmUnregProc = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSep8 = new System.Windows.Forms.ToolStripSeparator();
            this.cmAddColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAlterColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDropColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListDBIcons = new System.Windows.Forms.ImageList(this.components);
            this.listViewMain = new System.Windows.Forms.ListView();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.openVistaDB3DatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReopenDBMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.openDatabaseConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.xMLImportAndExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.closeDBtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataBAseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.packDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encryptionSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databasePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateVSQLScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.copyStructToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAlterTbl = new System.Windows.Forms.ToolStripMenuItem();
            this.DelAlltoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.createNewIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DelIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.CreateConstraintsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteConstraintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.createFKMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFKToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewVIewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.dropViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.alterViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cLRProceduresToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewAssemblyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropAssemblyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
            this.registerNewProcedureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropProcedureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WndtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripNewDatabase = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButtonOpen = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonAccessMode = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCreateTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropTableButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNewView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDropView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMngIndexButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDelIndex = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMngConstraintsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDelConstraint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMngFKButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDelFK = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCreateAss = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDropAss = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCreateCLR = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDropCLR = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuColProp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setIdentityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setDefaultValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropIdentityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropDefaultValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.contextMenuStripMain.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.contextMenuColProp.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 52);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.mainTreeView);
            this.mainSplitContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.mainSplitContainer.Panel2.Controls.Add(this.listViewMain);
            this.mainSplitContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.mainSplitContainer.Size = new System.Drawing.Size(682, 403);
            this.mainSplitContainer.SplitterDistance = 223;
            this.mainSplitContainer.SplitterWidth = 3;
            this.mainSplitContainer.TabIndex = 0;
            // 
            // mainTreeView
            // 
            this.mainTreeView.BackColor = System.Drawing.SystemColors.Window;
            this.mainTreeView.ContextMenuStrip = this.contextMenuStripMain;
            this.mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTreeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mainTreeView.HideSelection = false;
            this.mainTreeView.ImageIndex = 0;
            this.mainTreeView.ImageList = this.imageListDBIcons;
            this.mainTreeView.Location = new System.Drawing.Point(0, 0);
            this.mainTreeView.Name = "mainTreeView";
            this.mainTreeView.SelectedImageIndex = 0;
            this.mainTreeView.Size = new System.Drawing.Size(219, 399);
            this.mainTreeView.TabIndex = 0;
            this.mainTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mainTreeView_MouseClick);
            this.mainTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mainTreeView_AfterSelect);
            this.mainTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.mainTreeView_BeforeSelect);
            // 
            // contextMenuStripMain
            // 
            this.contextMenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.cmCreateTbl,
                        this.cmSep1,
                        this.cmCopyTblStruct,
                        this.cmAlterTbl,
                        this.cmDelRecords,
                        this.cmDropTbl,
                        this.cmSep2,
                        this.cmCreateView,
                        this.cmAlterView,
                        this.cmDropView,
                        this.cmSep3,
                        this.cmCreateIdx,
                        this.cmAlterIdx,
                        this.cmDropIdx,
                        this.cmSep4,
                        this.cmCreateConstr,
                        this.cmAlterConstr,
                        this.cmDropConstr,
                        this.cmSep5,
                        this.cmCreateFK,
                        this.cmAlterFK,
                        this.cmDropFK,
                        this.cmSep6,
                        this.cmCreateAssem,
                        this.cmDropAssem,
                        this.cmSep7,
                        this.cmRegProc,
                        this.cmUnregProc,
                        this.cmSep8,
                        this.cmAddColumn,
                        this.cmAlterColumn,
                        this.cmDropColumn});
            this.contextMenuStripMain.Name = "contextMenuStripMain";
            this.contextMenuStripMain.Size = new System.Drawing.Size(182, 580);
            // 
            // cmCreateTbl
            // 
            this.cmCreateTbl.Image = global::DataBuilder.Properties.Resources.table_icon;
            this.cmCreateTbl.ImageTransparentColor = System.Drawing.Color.White;
            this.cmCreateTbl.Name = "cmCreateTbl";
            this.cmCreateTbl.Size = new System.Drawing.Size(181, 22);
            this.cmCreateTbl.Text = "Create New Table";
            this.cmCreateTbl.Visible = false;
            this.cmCreateTbl.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // cmSep1
            // 
            this.cmSep1.Name = "cmSep1";
            this.cmSep1.Size = new System.Drawing.Size(178, 6);
            this.cmSep1.Visible = false;
            // 
            // cmCopyTblStruct
            // 
            this.cmCopyTblStruct.Name = "cmCopyTblStruct";
            this.cmCopyTblStruct.Size = new System.Drawing.Size(181, 22);
            this.cmCopyTblStruct.Text = "Copy Table Schema";
            this.cmCopyTblStruct.Visible = false;
            this.cmCopyTblStruct.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // cmAlterTbl
            // 
            this.cmAlterTbl.Name = "cmAlterTbl";
            this.cmAlterTbl.Size = new System.Drawing.Size(181, 22);
            this.cmAlterTbl.Text = "Alter Table";
            this.cmAlterTbl.Visible = false;
            this.cmAlterTbl.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // cmDelRecords
            // 
            this.cmDelRecords.Name = "cmDelRecords";
            this.cmDelRecords.Size = new System.Drawing.Size(181, 22);
            this.cmDelRecords.Text = "Delete all records";
            this.cmDelRecords.Visible = false;
            this.cmDelRecords.Click += new System.EventHandler(toolStripMenuItemDelAll_Click);
            // 
            // cmDropTbl
            // 
            this.cmDropTbl.Image = ((System.Drawing.Image)(resources.GetObject("cmDropTbl.Image")));
            this.cmDropTbl.ImageTransparentColor = System.Drawing.Color.White;
            this.cmDropTbl.Name = "cmDropTbl";
            this.cmDropTbl.Size = new System.Drawing.Size(181, 22);
            this.cmDropTbl.Text = "Drop Table";
            this.cmDropTbl.Visible = false;
            this.cmDropTbl.Click += new System.EventHandler(cmDropTbl_Click);
            // 
            // cmSep2
            // 
            this.cmSep2.Name = "cmSep2";
            this.cmSep2.Size = new System.Drawing.Size(178, 6);
            this.cmSep2.Visible = false;
            // 
            // cmCreateView
            // 
            this.cmCreateView.Image = global::DataBuilder.Properties.Resources.view_bmp;
            this.cmCreateView.Name = "cmCreateView";
            this.cmCreateView.Size = new System.Drawing.Size(181, 22);
            this.cmCreateView.Text = "Create New View";
            this.cmCreateView.Visible = false;
            this.cmCreateView.Click += new System.EventHandler(this.CreateViewForm);
            // 
            // cmAlterView
            // 
            this.cmAlterView.Name = "cmAlterView";
            this.cmAlterView.Size = new System.Drawing.Size(181, 22);
            this.cmAlterView.Text = "Alter View";
            this.cmAlterView.Visible = false;
            this.cmAlterView.Click += new System.EventHandler(this.CreateViewForm);
            // 
            // cmDropView
            // 
            this.cmDropView.Image = global::DataBuilder.Properties.Resources.drop_view_bmp;
            this.cmDropView.Name = "cmDropView";
            this.cmDropView.Size = new System.Drawing.Size(181, 22);
            this.cmDropView.Text = "Drop View";
            this.cmDropView.Visible = false;
            this.cmDropView.Click += new System.EventHandler(this.DropView);
            // 
            // cmSep3
            // 
            this.cmSep3.Name = "cmSep3";
            this.cmSep3.Size = new System.Drawing.Size(178, 6);
            this.cmSep3.Visible = false;
            // 
            // cmCreateIdx
            // 
            this.cmCreateIdx.Image = ((System.Drawing.Image)(resources.GetObject("cmCreateIdx.Image")));
            this.cmCreateIdx.ImageTransparentColor = System.Drawing.Color.White;
            this.cmCreateIdx.Name = "cmCreateIdx";
            this.cmCreateIdx.Size = new System.Drawing.Size(181, 22);
            this.cmCreateIdx.Text = "Create Index";
            this.cmCreateIdx.Visible = false;
            this.cmCreateIdx.Click += new System.EventHandler(cmCreateIdx_Click);
            // 
            // cmAlterIdx
            // 
            this.cmAlterIdx.Name = "cmAlterIdx";
            this.cmAlterIdx.Size = new System.Drawing.Size(181, 22);
            this.cmAlterIdx.Text = "Modify Index";
            this.cmAlterIdx.Visible = false;
            this.cmAlterIdx.Click += new System.EventHandler(this.cmAlterIdx_Click);
            // 
            // cmDropIdx
            // 
            this.cmDropIdx.Image = ((System.Drawing.Image)(resources.GetObject("cmDropIdx.Image")));
            this.cmDropIdx.ImageTransparentColor = System.Drawing.Color.White;
            this.cmDropIdx.Name = "cmDropIdx";
            this.cmDropIdx.Size = new System.Drawing.Size(181, 22);
            this.cmDropIdx.Text = "Drop Index";
            this.cmDropIdx.Visible = false;
            this.cmDropIdx.Click += new System.EventHandler(toolStripMenuItemdelIndex_Click);
            // 
            // cmSep4
            // 
            this.cmSep4.Name = "cmSep4";
            this.cmSep4.Size = new System.Drawing.Size(178, 6);
            this.cmSep4.Visible = false;
            // 
            // cmCreateConstr
            // 
            this.cmCreateConstr.Image = ((System.Drawing.Image)(resources.GetObject("cmCreateConstr.Image")));
            this.cmCreateConstr.ImageTransparentColor = System.Drawing.Color.White;
            this.cmCreateConstr.Name = "cmCreateConstr";
            this.cmCreateConstr.Size = new System.Drawing.Size(181, 22);
            this.cmCreateConstr.Text = "Create Constraint";
            this.cmCreateConstr.Visible = false;
            this.cmCreateConstr.Click += new System.EventHandler(cmCreateConstr_Click);
            // 
            // cmAlterConstr
            // 
            this.cmAlterConstr.Name = "cmAlterConstr";
            this.cmAlterConstr.Size = new System.Drawing.Size(181, 22);
            this.cmAlterConstr.Text = "Modify Constraint";
            this.cmAlterConstr.Visible = false;
            // 
            // cmDropConstr
            // 
            this.cmDropConstr.Image = ((System.Drawing.Image)(resources.GetObject("cmDropConstr.Image")));
            this.cmDropConstr.ImageTransparentColor = System.Drawing.Color.White;
            this.cmDropConstr.Name = "cmDropConstr";
            this.cmDropConstr.Size = new System.Drawing.Size(181, 22);
            this.cmDropConstr.Text = "Drop Constraint";
            this.cmDropConstr.Visible = false;
            this.cmDropConstr.Click += new System.EventHandler(this.toolStripMenuItemDelConstr_Click);
            // 
            // cmSep5
            // 
            this.cmSep5.Name = "cmSep5";
            this.cmSep5.Size = new System.Drawing.Size(178, 6);
            this.cmSep5.Visible = false;
            // 
            // cmCreateFK
            // 
            this.cmCreateFK.Image = ((System.Drawing.Image)(resources.GetObject("cmCreateFK.Image")));
            this.cmCreateFK.ImageTransparentColor = System.Drawing.Color.White;
            this.cmCreateFK.Name = "cmCreateFK";
            this.cmCreateFK.Size = new System.Drawing.Size(181, 22);
            this.cmCreateFK.Text = "Create Foreign Key";
            this.cmCreateFK.Visible = false;
            this.cmCreateFK.Click += new System.EventHandler(this.manageForeignKeysToolStripMenuItem_Click);
            // 
            // cmAlterFK
            // 
            this.cmAlterFK.Name = "cmAlterFK";
            this.cmAlterFK.Size = new System.Drawing.Size(181, 22);
            this.cmAlterFK.Text = "Modify Foreign Key";
            this.cmAlterFK.Visible = false;
            // 
            // cmDropFK
            // 
            this.cmDropFK.Image = ((System.Drawing.Image)(resources.GetObject("cmDropFK.Image")));
            this.cmDropFK.ImageTransparentColor = System.Drawing.Color.White;
            this.cmDropFK.Name = "cmDropFK";
            this.cmDropFK.Size = new System.Drawing.Size(181, 22);
            this.cmDropFK.Text = "Drop Foreign Key";
            this.cmDropFK.Visible = false;
            this.cmDropFK.Click += new System.EventHandler(this.deleteForeignKeyToolStripMenuItem_Click);
            // 
            // cmSep6
            // 
            this.cmSep6.Name = "cmSep6";
            this.cmSep6.Size = new System.Drawing.Size(178, 6);
            this.cmSep6.Visible = false;
            // 
            // cmCreateAssem
            // 
            this.cmCreateAssem.Image = global::DataBuilder.Properties.Resources.assebmly_icon;
            this.cmCreateAssem.ImageTransparentColor = System.Drawing.Color.White;
            this.cmCreateAssem.Name = "cmCreateAssem";
            this.cmCreateAssem.Size = new System.Drawing.Size(181, 22);
            this.cmCreateAssem.Text = "Add Assembly";
            this.cmCreateAssem.Visible = false;
            this.cmCreateAssem.Click += new System.EventHandler(this.CreateAssemblyForm);
            // 
            // cmDropAssem
            // 
            this.cmDropAssem.Image = ((System.Drawing.Image)(resources.GetObject("cmDropAssem.Image")));
            this.cmDropAssem.ImageTransparentColor = System.Drawing.Color.White;
            this.cmDropAssem.Name = "cmDropAssem";
            this.cmDropAssem.Size = new System.Drawing.Size(181, 22);
            this.cmDropAssem.Text = "Drop Assembly";
            this.cmDropAssem.Visible = false;
            this.cmDropAssem.Click += new System.EventHandler(this.DropAssembly);
            // 
            // cmSep7
            // 
            this.cmSep7.Name = "cmSep7";
            this.cmSep7.Size = new System.Drawing.Size(178, 6);
            this.cmSep7.Visible = false;
            // 
            // cmRegProc
            // 
            this.cmRegProc.Image = ((System.Drawing.Image)(resources.GetObject("cmRegProc.Image")));
            this.cmRegProc.ImageTransparentColor = System.Drawing.Color.White;
            this.cmRegProc.Name = "cmRegProc";
            this.cmRegProc.Size = new System.Drawing.Size(181, 22);
            this.cmRegProc.Text = "Register CLR Proc";
            this.cmRegProc.Visible = false;
            this.cmRegProc.Click += new System.EventHandler(this.CreateCLRProcForm);
            // 
            // cmUnregProc
            // 
            this.cmUnregProc.Image = global::DataBuilder.Properties.Resources.drop_clrProc_icon;
            this.cmUnregProc.ImageTransparentColor = System.Drawing.Color.White;
            this.cmUnregProc.Name = "cmUnregProc";
            this.cmUnregProc.Size = new System.Drawing.Size(181, 22);
            this.cmUnregProc.Text = "Unregister CLR Proc";
            this.cmUnregProc.Visible = false;
            this.cmUnregProc.Click += new System.EventHandler(this.DropCLRProc);
            // 
            // cmSep8
            // 
            this.cmSep8.Name = "cmSep8";
            this.cmSep8.Size = new System.Drawing.Size(178, 6);
            this.cmSep8.Visible = false;
            // 
            // cmAddColumn
            // 
            this.cmAddColumn.Name = "cmAddColumn";
            this.cmAddColumn.Size = new System.Drawing.Size(181, 22);
            this.cmAddColumn.Text = "Add New Column";
            this.cmAddColumn.Visible = false;
            this.cmAddColumn.Click += new System.EventHandler(this.CreateColumnForm);
            // 
            // cmAlterColumn
            // 
            this.cmAlterColumn.Name = "cmAlterColumn";
            this.cmAlterColumn.Size = new System.Drawing.Size(181, 22);
            this.cmAlterColumn.Text = "Alter Column";
            this.cmAlterColumn.Visible = false;
            this.cmAlterColumn.Click += new System.EventHandler(this.CreateColumnForm);
            // 
            // cmDropColumn
            // 
            this.cmDropColumn.Name = "cmDropColumn";
            this.cmDropColumn.Size = new System.Drawing.Size(181, 22);
            this.cmDropColumn.Text = "Drop Column";
            this.cmDropColumn.Visible = false;
            this.cmDropColumn.Click += new System.EventHandler(this.DropColumn);
            // 
            // imageListDBIcons
            // 
            this.imageListDBIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDBIcons.ImageStream")));
            this.imageListDBIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDBIcons.Images.SetKeyName(0, "column_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(1, "db_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(2, "folder_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(3, "index_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(4, "PK_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(5, "table_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(6, "unique_index.bmp");
            this.imageListDBIcons.Images.SetKeyName(7, "constraint.bmp");
            this.imageListDBIcons.Images.SetKeyName(8, "foreign_key.bmp");
            this.imageListDBIcons.Images.SetKeyName(9, "view_bmp.bmp");
            this.imageListDBIcons.Images.SetKeyName(10, "assebmly_icon.bmp");
            this.imageListDBIcons.Images.SetKeyName(11, "clrProc_icon.bmp");
            // 
            // listViewMain
            // 
            this.listViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMain.FullRowSelect = true;
            listViewGroup1.Header = "Tables";
            listViewGroup1.Name = "listViewGroupTables";
            listViewGroup2.Header = "Table";
            listViewGroup2.Name = "listViewGroupTable";
            listViewGroup3.Header = "Columns";
            listViewGroup3.Name = "listViewGroupColumns";
            listViewGroup4.Header = "Column";
            listViewGroup4.Name = "listViewGroupColumn";
            listViewGroup5.Header = "Indexes";
            listViewGroup5.Name = "listViewIndexesInfo";
            listViewGroup6.Header = "Index";
            listViewGroup6.Name = "listViewGroupIndexInfo";
            listViewGroup7.Header = "Constraint";
            listViewGroup7.Name = "listViewConstraintGroup";
            listViewGroup8.Header = "Relationship";
            listViewGroup8.Name = "listViewRelationshipGroup";
            listViewGroup9.Header = "Relationships";
            listViewGroup9.Name = "listViewRelationshipsGroup";
            listViewGroup10.Header = "Views";
            listViewGroup10.Name = "listViewGroup1";
            listViewGroup11.Header = "View";
            listViewGroup11.Name = "listViewGroup2";
            listViewGroup12.Header = "CLR Procs";
            listViewGroup12.Name = "listViewGroup3";
            listViewGroup13.Header = "CLR Procs";
            listViewGroup13.Name = "listViewGroup4";
            listViewGroup14.Header = "CLR Proc";
            listViewGroup14.Name = "listViewGroup5";
            this.listViewMain.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
                        listViewGroup1,
                        listViewGroup2,
                        listViewGroup3,
                        listViewGroup4,
                        listViewGroup5,
                        listViewGroup6,
                        listViewGroup7,
                        listViewGroup8,
                        listViewGroup9,
                        listViewGroup10,
                        listViewGroup11,
                        listViewGroup12,
                        listViewGroup13,
                        listViewGroup14});
            this.listViewMain.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewMain.Location = new System.Drawing.Point(0, 0);
            this.listViewMain.MultiSelect = false;
            this.listViewMain.Name = "listViewMain";
            this.listViewMain.Size = new System.Drawing.Size(452, 399);
            this.listViewMain.SmallImageList = this.imageListDBIcons;
            this.listViewMain.TabIndex = 0;
            this.listViewMain.UseCompatibleStateImageBehavior = false;
            this.listViewMain.View = System.Windows.Forms.View.Details;
            this.listViewMain.Visible = false;
            this.listViewMain.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewMain_ItemChecked);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.fileToolStripMenuItem,
                        this.dataBAseToolStripMenuItem,
                        this.tableToolStripMenuItem,
                        this.viewToolStripMenuItem,
                        this.cLRProceduresToolStripMenuItem,
                        this.toolsToolStripMenuItem,
                        this.WndtoolStripMenuItem,
                        this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(682, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.newToolStripMenuItem,
                        this.newQueryToolStripMenuItem,
                        this.toolStripSeparator3,
                        this.openVistaDB3DatabaseToolStripMenuItem,
                        this.loadQueryToolStripMenuItem,
                        this.ReopenDBMenuItem,
                        this.toolStripSeparator8,
                        this.openDatabaseConfigurationToolStripMenuItem,
                        this.toolStripSeparator10,
                        this.xMLImportAndExportToolStripMenuItem,
                        this.toolStripSeparator11,
                        this.saveConfigurationToolStripMenuItem,
                        this.saveQueryToolStripMenuItem,
                        this.saveConfigurationAsToolStripMenuItem,
                        this.toolStripSeparator12,
                        this.closeDBtoolStripMenuItem,
                        this.toolStripSeparator13,
                        this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.newToolStripMenuItem.Text = "&New Database";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // newQueryToolStripMenuItem
            // 
            this.newQueryToolStripMenuItem.Name = "newQueryToolStripMenuItem";
            this.newQueryToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.newQueryToolStripMenuItem.Text = "New &Query";
            this.newQueryToolStripMenuItem.Click += new System.EventHandler(this.newQueryToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(225, 6);
            // 
            // openVistaDB3DatabaseToolStripMenuItem
            // 
            this.openVistaDB3DatabaseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openVistaDB3DatabaseToolStripMenuItem.Image")));
            this.openVistaDB3DatabaseToolStripMenuItem.Name = "openVistaDB3DatabaseToolStripMenuItem";
            this.openVistaDB3DatabaseToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.openVistaDB3DatabaseToolStripMenuItem.Text = "&Open Database";
            this.openVistaDB3DatabaseToolStripMenuItem.Click += new System.EventHandler(this.openVistaDB3DatabaseToolStripMenuItem_Click);
            // 
            // loadQueryToolStripMenuItem
            // 
            this.loadQueryToolStripMenuItem.Name = "loadQueryToolStripMenuItem";
            this.loadQueryToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.loadQueryToolStripMenuItem.Text = "Open Query";
            this.loadQueryToolStripMenuItem.Click += new System.EventHandler(this.loadQueryToolStripMenuItem_Click);
            // 
            // ReopenDBMenuItem
            // 
            this.ReopenDBMenuItem.Name = "ReopenDBMenuItem";
            this.ReopenDBMenuItem.Size = new System.Drawing.Size(228, 22);
            this.ReopenDBMenuItem.Text = "Reopen Database";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(225, 6);
            // 
            // openDatabaseConfigurationToolStripMenuItem
            // 
            this.openDatabaseConfigurationToolStripMenuItem.Enabled = false;
            this.openDatabaseConfigurationToolStripMenuItem.Name = "openDatabaseConfigurationToolStripMenuItem";
            this.openDatabaseConfigurationToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.openDatabaseConfigurationToolStripMenuItem.Text = "Open Database Configuration";
            this.openDatabaseConfigurationToolStripMenuItem.Click += new System.EventHandler(this.openDatabaseConfigurationToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(225, 6);
            // 
            // xMLImportAndExportToolStripMenuItem
            // 
            this.xMLImportAndExportToolStripMenuItem.Enabled = false;
            this.xMLImportAndExportToolStripMenuItem.Name = "xMLImportAndExportToolStripMenuItem";
            this.xMLImportAndExportToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.xMLImportAndExportToolStripMenuItem.Text = "XML Import and Export";
            this.xMLImportAndExportToolStripMenuItem.Click += new System.EventHandler(this.xMLImportAndExportToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(225, 6);
            // 
            // saveConfigurationToolStripMenuItem
            // 
            this.saveConfigurationToolStripMenuItem.Enabled = false;
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.saveConfigurationToolStripMenuItem.Text = "&Save Configuration";
            this.saveConfigurationToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationToolStripMenuItem_Click);
            // 
            // saveQueryToolStripMenuItem
            // 
            this.saveQueryToolStripMenuItem.Enabled = false;
            this.saveQueryToolStripMenuItem.Name = "saveQueryToolStripMenuItem";
            this.saveQueryToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.saveQueryToolStripMenuItem.Text = "Save Query";
            this.saveQueryToolStripMenuItem.Click += new System.EventHandler(this.saveQueryToolStripMenuItem_Click);
            // 
            // saveConfigurationAsToolStripMenuItem
            // 
            this.saveConfigurationAsToolStripMenuItem.Enabled = false;
            this.saveConfigurationAsToolStripMenuItem.Name = "saveConfigurationAsToolStripMenuItem";
            this.saveConfigurationAsToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.saveConfigurationAsToolStripMenuItem.Text = "S&ave Configuration as...";
            this.saveConfigurationAsToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(225, 6);
            // 
            // closeDBtoolStripMenuItem
            // 
            this.closeDBtoolStripMenuItem.Enabled = false;
            this.closeDBtoolStripMenuItem.Name = "closeDBtoolStripMenuItem";
            this.closeDBtoolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.closeDBtoolStripMenuItem.Text = "Close Database";
            this.closeDBtoolStripMenuItem.Click += new System.EventHandler(this.closeDBtoolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(225, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // dataBAseToolStripMenuItem
            // 
            this.dataBAseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.generateVSQLScriptToolStripMenuItem,
                        this.toolStripSeparator5,
                        this.encryptionSettingsToolStripMenuItem,
                        this.databasePropertiesToolStripMenuItem,
                        this.toolStripSeparator4,
                        this.packDatabaseToolStripMenuItem});
            this.dataBAseToolStripMenuItem.Name = "dataBAseToolStripMenuItem";
            this.dataBAseToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.dataBAseToolStripMenuItem.Text = "&Database";
            // 
            // packDatabaseToolStripMenuItem
            // 
            this.packDatabaseToolStripMenuItem.Enabled = false;
            this.packDatabaseToolStripMenuItem.Name = "packDatabaseToolStripMenuItem";
            this.packDatabaseToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.packDatabaseToolStripMenuItem.Text = "Pack Database";
            this.packDatabaseToolStripMenuItem.Click += new System.EventHandler(this.packDatabaseToolStripMenuItem_Click);
            // 
            // encryptionSettingsToolStripMenuItem
            // 
            this.encryptionSettingsToolStripMenuItem.Enabled = false;
            this.encryptionSettingsToolStripMenuItem.Name = "encryptionSettingsToolStripMenuItem";
            this.encryptionSettingsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.encryptionSettingsToolStripMenuItem.Text = "Encryption Settings";
            this.encryptionSettingsToolStripMenuItem.Click += new System.EventHandler(this.encryptionSettingsToolStripMenuItem_Click);
            // 
            // databasePropertiesToolStripMenuItem
            // 
            this.databasePropertiesToolStripMenuItem.Enabled = false;
            this.databasePropertiesToolStripMenuItem.Name = "databasePropertiesToolStripMenuItem";
            this.databasePropertiesToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.databasePropertiesToolStripMenuItem.Text = "Database Properties";
            this.databasePropertiesToolStripMenuItem.Click += new System.EventHandler(this.databasePropertiesToolStripMenuItem_Click);
            // 
            // generateVSQLScriptToolStripMenuItem
            // 
            this.generateVSQLScriptToolStripMenuItem.Enabled = false;
            this.generateVSQLScriptToolStripMenuItem.Name = "generateVSQLScriptToolStripMenuItem";
            this.generateVSQLScriptToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.generateVSQLScriptToolStripMenuItem.Text = "&Generate Script";
            this.generateVSQLScriptToolStripMenuItem.Click += new System.EventHandler(this.GenerateVSQLScript);
            // 
            // tableToolStripMenuItem
            // 
            this.tableToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.createToolStripMenuItem,
                        this.toolStripSeparator18,
                        this.copyStructToolStripMenuItem,
                        this.toolStripMenuItemAlterTbl,
                        this.DelAlltoolStripMenuItem,
                        this.dropTableToolStripMenuItem,
                        this.toolStripSeparator19,
                        this.createNewIndexToolStripMenuItem,
                        this.DelIndexToolStripMenuItem,
                        this.toolStripSeparator20,
                        this.CreateConstraintsToolStripMenuItem,
                        this.deleteConstraintToolStripMenuItem,
                        this.toolStripSeparator21,
                        this.createFKMenuItem,
                        this.deleteFKToolStripMenuItem});
            this.tableToolStripMenuItem.Name = "tableToolStripMenuItem";
            this.tableToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.tableToolStripMenuItem.Text = "&Table";
            // 
            // createToolStripMenuItem
            // 
            this.createToolStripMenuItem.Enabled = false;
            this.createToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.table_icon;
            this.createToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.createToolStripMenuItem.Name = "createToolStripMenuItem";
            this.createToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.createToolStripMenuItem.Text = "Create New Table";
            this.createToolStripMenuItem.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(184, 6);
            // 
            // copyStructToolStripMenuItem
            // 
            this.copyStructToolStripMenuItem.Enabled = false;
            this.copyStructToolStripMenuItem.Name = "copyStructToolStripMenuItem";
            this.copyStructToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.copyStructToolStripMenuItem.Text = "Copy Table Structure";
            this.copyStructToolStripMenuItem.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // toolStripMenuItemAlterTbl
            // 
            this.toolStripMenuItemAlterTbl.Enabled = false;
            this.toolStripMenuItemAlterTbl.Name = "toolStripMenuItemAlterTbl";
            this.toolStripMenuItemAlterTbl.Size = new System.Drawing.Size(187, 22);
            this.toolStripMenuItemAlterTbl.Text = "Alter Table";
            this.toolStripMenuItemAlterTbl.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // DelAlltoolStripMenuItem
            // 
            this.DelAlltoolStripMenuItem.Enabled = false;
            this.DelAlltoolStripMenuItem.Name = "DelAlltoolStripMenuItem";
            this.DelAlltoolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.DelAlltoolStripMenuItem.Text = "Delete All Records";
            this.DelAlltoolStripMenuItem.Click += new System.EventHandler(this.DelAlltoolStripMenuItem_Click);
            // 
            // dropTableToolStripMenuItem
            // 
            this.dropTableToolStripMenuItem.Enabled = false;
            this.dropTableToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dropTableToolStripMenuItem.Image")));
            this.dropTableToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.dropTableToolStripMenuItem.Name = "dropTableToolStripMenuItem";
            this.dropTableToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.dropTableToolStripMenuItem.Text = "Drop Table";
            this.dropTableToolStripMenuItem.Click += new System.EventHandler(this.dropTableToolStripMenuItem_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(184, 6);
            // 
            // createNewIndexToolStripMenuItem
            // 
            this.createNewIndexToolStripMenuItem.Enabled = false;
            this.createNewIndexToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.index_icon;
            this.createNewIndexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.createNewIndexToolStripMenuItem.Name = "createNewIndexToolStripMenuItem";
            this.createNewIndexToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.createNewIndexToolStripMenuItem.Text = "Create Index";
            this.createNewIndexToolStripMenuItem.Click += new System.EventHandler(this.createNewIndexToolStripMenuItem_Click);
            // 
            // DelIndexToolStripMenuItem
            // 
            this.DelIndexToolStripMenuItem.Enabled = false;
            this.DelIndexToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("DelIndexToolStripMenuItem.Image")));
            this.DelIndexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.DelIndexToolStripMenuItem.Name = "DelIndexToolStripMenuItem";
            this.DelIndexToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.DelIndexToolStripMenuItem.Text = "Drop Index";
            this.DelIndexToolStripMenuItem.Click += new System.EventHandler(this.DelIndexToolStripMenuItem_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(184, 6);
            // 
            // CreateConstraintsToolStripMenuItem
            // 
            this.CreateConstraintsToolStripMenuItem.Enabled = false;
            this.CreateConstraintsToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.constraint;
            this.CreateConstraintsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.CreateConstraintsToolStripMenuItem.Name = "CreateConstraintsToolStripMenuItem";
            this.CreateConstraintsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.CreateConstraintsToolStripMenuItem.Text = "Create Constraint";
            this.CreateConstraintsToolStripMenuItem.Click += new System.EventHandler(this.manageConstraintsToolStripMenuItem_Click);
            // 
            // deleteConstraintToolStripMenuItem
            // 
            this.deleteConstraintToolStripMenuItem.Enabled = false;
            this.deleteConstraintToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteConstraintToolStripMenuItem.Image")));
            this.deleteConstraintToolStripMenuItem.Name = "deleteConstraintToolStripMenuItem";
            this.deleteConstraintToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.deleteConstraintToolStripMenuItem.Text = "Drop Constraint";
            this.deleteConstraintToolStripMenuItem.Click += new System.EventHandler(this.deleteConstraintToolStripMenuItem_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(184, 6);
            // 
            // createFKMenuItem
            // 
            this.createFKMenuItem.Enabled = false;
            this.createFKMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("createFKMenuItem.Image")));
            this.createFKMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.createFKMenuItem.Name = "createFKMenuItem";
            this.createFKMenuItem.Size = new System.Drawing.Size(187, 22);
            this.createFKMenuItem.Text = "Create Foreign Key";
            this.createFKMenuItem.Click += new System.EventHandler(this.CreateFKMenuItem_Click);
            // 
            // deleteFKToolStripMenuItem
            // 
            this.deleteFKToolStripMenuItem.Enabled = false;
            this.deleteFKToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteFKToolStripMenuItem.Image")));
            this.deleteFKToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.deleteFKToolStripMenuItem.Name = "deleteFKToolStripMenuItem";
            this.deleteFKToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.deleteFKToolStripMenuItem.Text = "DeleteForeign Key";
            this.deleteFKToolStripMenuItem.Click += new System.EventHandler(this.deleteFKToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.createNewVIewToolStripMenuItem,
                        this.toolStripSeparator6,
                        this.dropViewToolStripMenuItem,
                        this.toolStripSeparator7,
                        this.alterViewToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // createNewVIewToolStripMenuItem
            // 
            this.createNewVIewToolStripMenuItem.Enabled = false;
            this.createNewVIewToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.view_bmp;
            this.createNewVIewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.createNewVIewToolStripMenuItem.Name = "createNewVIewToolStripMenuItem";
            this.createNewVIewToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.createNewVIewToolStripMenuItem.Text = "Create New View";
            this.createNewVIewToolStripMenuItem.Click += new System.EventHandler(this.CreateViewForm);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(164, 6);
            // 
            // dropViewToolStripMenuItem
            // 
            this.dropViewToolStripMenuItem.Enabled = false;
            this.dropViewToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.drop_view_bmp;
            this.dropViewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.dropViewToolStripMenuItem.Name = "dropViewToolStripMenuItem";
            this.dropViewToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.dropViewToolStripMenuItem.Text = "Drop View";
            this.dropViewToolStripMenuItem.Click += new System.EventHandler(this.DropView);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(164, 6);
            // 
            // alterViewToolStripMenuItem
            // 
            this.alterViewToolStripMenuItem.Enabled = false;
            this.alterViewToolStripMenuItem.Name = "alterViewToolStripMenuItem";
            this.alterViewToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.alterViewToolStripMenuItem.Text = "Alter View";
            this.alterViewToolStripMenuItem.Click += new System.EventHandler(this.CreateViewForm);
            // 
            // cLRProceduresToolStripMenuItem
            // 
            this.cLRProceduresToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.createNewAssemblyToolStripMenuItem,
                        this.dropAssemblyToolStripMenuItem,
                        this.toolStripSeparator29,
                        this.registerNewProcedureToolStripMenuItem,
                        this.dropProcedureToolStripMenuItem});
            this.cLRProceduresToolStripMenuItem.Name = "cLRProceduresToolStripMenuItem";
            this.cLRProceduresToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.cLRProceduresToolStripMenuItem.Text = "&CLR Procs";
            // 
            // createNewAssemblyToolStripMenuItem
            // 
            this.createNewAssemblyToolStripMenuItem.Enabled = false;
            this.createNewAssemblyToolStripMenuItem.Image = global::DataBuilder.Properties.Resources.assebmly_icon;
            this.createNewAssemblyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.createNewAssemblyToolStripMenuItem.Name = "createNewAssemblyToolStripMenuItem";
            this.createNewAssemblyToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.createNewAssemblyToolStripMenuItem.Text = "Add Assembly";
            this.createNewAssemblyToolStripMenuItem.Click += new System.EventHandler(this.CreateAssemblyForm);
            // 
            // dropAssemblyToolStripMenuItem
            // 
            this.dropAssemblyToolStripMenuItem.Enabled = false;
            this.dropAssemblyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dropAssemblyToolStripMenuItem.Image")));
            this.dropAssemblyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.dropAssemblyToolStripMenuItem.Name = "dropAssemblyToolStripMenuItem";
            this.dropAssemblyToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.dropAssemblyToolStripMenuItem.Text = "Drop Assembly";
            this.dropAssemblyToolStripMenuItem.Click += new System.EventHandler(this.DropAssembly);
            // 
            // toolStripSeparator29
            // 
            this.toolStripSeparator29.Name = "toolStripSeparator29";
            this.toolStripSeparator29.Size = new System.Drawing.Size(178, 6);
            // 
            // registerNewProcedureToolStripMenuItem
            // 
            this.registerNewProcedureToolStripMenuItem.Enabled = false;
            this.registerNewProcedureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("registerNewProcedureToolStripMenuItem.Image")));
            this.registerNewProcedureToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.registerNewProcedureToolStripMenuItem.Name = "registerNewProcedureToolStripMenuItem";
            this.registerNewProcedureToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.registerNewProcedureToolStripMenuItem.Text = "Register CLR Proc";
            this.registerNewProcedureToolStripMenuItem.Click += new System.EventHandler(this.CreateCLRProcForm);
            // 
            // dropProcedureToolStripMenuItem
            // 
            this.dropProcedureToolStripMenuItem.Enabled = false;
            this.dropProcedureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dropProcedureToolStripMenuItem.Image")));
            this.dropProcedureToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.dropProcedureToolStripMenuItem.Name = "dropProcedureToolStripMenuItem";
            this.dropProcedureToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.dropProcedureToolStripMenuItem.Text = "Unregister CLR Proc";
            this.dropProcedureToolStripMenuItem.Click += new System.EventHandler(this.DropCLRProc);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // WndtoolStripMenuItem
            // 
            this.WndtoolStripMenuItem.Name = "WndtoolStripMenuItem";
            this.WndtoolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.WndtoolStripMenuItem.Text = "&Window";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(180, 6);
            // 
            // toolStripMain
            // 
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.toolStripSeparator15,
                        this.toolStripNewDatabase,
                        this.toolStripSeparator1,
                        this.toolStripSplitButtonOpen,
                        this.toolStripSeparator2,
                        this.toolStripClose,
                        this.toolStripSeparator14,
                        this.toolStripSave,
                        this.toolStripSeparator16,
                        this.toolStripDropDownButtonAccessMode,
                        this.toolStripSeparator22,
                        this.toolStripCreateTable,
                        this.toolStripDropTableButton,
                        this.toolStripSeparator23,
                        this.toolStripButtonNewView,
                        this.toolStripButtonDropView,
                        this.toolStripSeparator27,
                        this.toolStripMngIndexButton,
                        this.toolStripDelIndex,
                        this.toolStripSeparator24,
                        this.toolStripMngConstraintsButton,
                        this.toolStripDelConstraint,
                        this.toolStripSeparator25,
                        this.toolStripMngFKButton,
                        this.toolStripDelFK,
                        this.toolStripSeparator26,
                        this.toolStripButtonCreateAss,
                        this.toolStripButtonDropAss,
                        this.toolStripButtonCreateCLR,
                        this.toolStripButtonDropCLR});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(682, 25);
            this.toolStripMain.TabIndex = 2;
            this.toolStripMain.Text = "Drop Index";
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripNewDatabase
            // 
            this.toolStripNewDatabase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNewDatabase.Image = ((System.Drawing.Image)(resources.GetObject("toolStripNewDatabase.Image")));
            this.toolStripNewDatabase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNewDatabase.Name = "toolStripNewDatabase";
            this.toolStripNewDatabase.Size = new System.Drawing.Size(23, 22);
            this.toolStripNewDatabase.Text = "toolStripButton1";
            this.toolStripNewDatabase.ToolTipText = "New Database";
            this.toolStripNewDatabase.Click += new System.EventHandler(this.toolStripNewDatabase_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSplitButtonOpen
            // 
            this.toolStripSplitButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonOpen.Image")));
            this.toolStripSplitButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonOpen.Name = "toolStripSplitButtonOpen";
            this.toolStripSplitButtonOpen.Size = new System.Drawing.Size(32, 22);
            this.toolStripSplitButtonOpen.Text = "Open Database";
            this.toolStripSplitButtonOpen.ButtonClick += new System.EventHandler(this.toolStripSplitButtonOpen_ButtonClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Enabled = false;
            this.toolStripClose.Image = ((System.Drawing.Image)(resources.GetObject("toolStripClose.Image")));
            this.toolStripClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new System.Drawing.Size(23, 22);
            this.toolStripClose.Text = "toolStripButton3";
            this.toolStripClose.ToolTipText = "Close Database";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSave
            // 
            this.toolStripSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSave.Enabled = false;
            this.toolStripSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSave.Image")));
            this.toolStripSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSave.Name = "toolStripSave";
            this.toolStripSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripSave.Text = "Save Configuration";
            this.toolStripSave.Click += new System.EventHandler(this.toolStripSave_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButtonAccessMode
            // 
            this.toolStripDropDownButtonAccessMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonAccessMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonAccessMode.Name = "toolStripDropDownButtonAccessMode";
            this.toolStripDropDownButtonAccessMode.Size = new System.Drawing.Size(82, 22);
            this.toolStripDropDownButtonAccessMode.Text = "Access Mode";
            this.toolStripDropDownButtonAccessMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            this.toolStripSeparator22.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripCreateTable
            // 
            this.toolStripCreateTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCreateTable.Enabled = false;
            this.toolStripCreateTable.Image = global::DataBuilder.Properties.Resources.table_icon;
            this.toolStripCreateTable.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripCreateTable.Name = "toolStripCreateTable";
            this.toolStripCreateTable.Size = new System.Drawing.Size(23, 22);
            this.toolStripCreateTable.Text = "Create New Table";
            this.toolStripCreateTable.Click += new System.EventHandler(this.CreateTableForm);
            // 
            // toolStripDropTableButton
            // 
            this.toolStripDropTableButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropTableButton.Enabled = false;
            this.toolStripDropTableButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropTableButton.Image")));
            this.toolStripDropTableButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropTableButton.Name = "toolStripDropTableButton";
            this.toolStripDropTableButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripDropTableButton.Text = "Drop Table";
            this.toolStripDropTableButton.Click += new System.EventHandler(this.toolStripDropTableButton_Click);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            this.toolStripSeparator23.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonNewView
            // 
            this.toolStripButtonNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewView.Enabled = false;
            this.toolStripButtonNewView.Image = global::DataBuilder.Properties.Resources.view_bmp;
            this.toolStripButtonNewView.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonNewView.Name = "toolStripButtonNewView";
            this.toolStripButtonNewView.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNewView.Text = "Create New View";
            this.toolStripButtonNewView.Click += new System.EventHandler(this.CreateViewForm);
            // 
            // toolStripButtonDropView
            // 
            this.toolStripButtonDropView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDropView.Enabled = false;
            this.toolStripButtonDropView.Image = global::DataBuilder.Properties.Resources.drop_view_bmp;
            this.toolStripButtonDropView.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonDropView.Name = "toolStripButtonDropView";
            this.toolStripButtonDropView.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDropView.Text = "Drop View";
            this.toolStripButtonDropView.Click += new System.EventHandler(this.DropView);
            // 
            // toolStripSeparator27
            // 
            this.toolStripSeparator27.Name = "toolStripSeparator27";
            this.toolStripSeparator27.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripMngIndexButton
            // 
            this.toolStripMngIndexButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMngIndexButton.Enabled = false;
            this.toolStripMngIndexButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMngIndexButton.Image")));
            this.toolStripMngIndexButton.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMngIndexButton.Name = "toolStripMngIndexButton";
            this.toolStripMngIndexButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripMngIndexButton.Text = "Create Index";
            this.toolStripMngIndexButton.Click += new System.EventHandler(this.toolStripMngIndexButton_Click);
            // 
            // toolStripDelIndex
            // 
            this.toolStripDelIndex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDelIndex.Enabled = false;
            this.toolStripDelIndex.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDelIndex.Image")));
            this.toolStripDelIndex.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripDelIndex.Name = "toolStripDelIndex";
            this.toolStripDelIndex.Size = new System.Drawing.Size(23, 22);
            this.toolStripDelIndex.Text = "Drop Index";
            this.toolStripDelIndex.Click += new System.EventHandler(this.toolStripDelIndex_Click);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            this.toolStripSeparator24.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripMngConstraintsButton
            // 
            this.toolStripMngConstraintsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMngConstraintsButton.Enabled = false;
            this.toolStripMngConstraintsButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMngConstraintsButton.Image")));
            this.toolStripMngConstraintsButton.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMngConstraintsButton.Name = "toolStripMngConstraintsButton";
            this.toolStripMngConstraintsButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripMngConstraintsButton.Text = "Create Constraint";
            this.toolStripMngConstraintsButton.Click += new System.EventHandler(this.toolStripMngConstraintsButton_Click);
            // 
            // toolStripDelConstraint
            // 
            this.toolStripDelConstraint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDelConstraint.Enabled = false;
            this.toolStripDelConstraint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDelConstraint.Image")));
            this.toolStripDelConstraint.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripDelConstraint.Name = "toolStripDelConstraint";
            this.toolStripDelConstraint.Size = new System.Drawing.Size(23, 22);
            this.toolStripDelConstraint.Text = "Drop Constraint";
            this.toolStripDelConstraint.Click += new System.EventHandler(this.toolStripDelConstraint_Click);
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            this.toolStripSeparator25.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripMngFKButton
            // 
            this.toolStripMngFKButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMngFKButton.Enabled = false;
            this.toolStripMngFKButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMngFKButton.Image")));
            this.toolStripMngFKButton.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMngFKButton.Name = "toolStripMngFKButton";
            this.toolStripMngFKButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripMngFKButton.Text = "Create Foreign Key";
            this.toolStripMngFKButton.Click += new System.EventHandler(this.toolStripMngFKButton_Click);
            // 
            // toolStripDelFK
            // 
            this.toolStripDelFK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDelFK.Enabled = false;
            this.toolStripDelFK.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDelFK.Image")));
            this.toolStripDelFK.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripDelFK.Name = "toolStripDelFK";
            this.toolStripDelFK.Size = new System.Drawing.Size(23, 22);
            this.toolStripDelFK.Text = "Drop Foreign Key";
            this.toolStripDelFK.Click += new System.EventHandler(this.toolStripDelFK_Click);
            // 
            // toolStripSeparator26
            // 
            this.toolStripSeparator26.Name = "toolStripSeparator26";
            this.toolStripSeparator26.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonCreateAss
            // 
            this.toolStripButtonCreateAss.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreateAss.Enabled = false;
            this.toolStripButtonCreateAss.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCreateAss.Image")));
            this.toolStripButtonCreateAss.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonCreateAss.Name = "toolStripButtonCreateAss";
            this.toolStripButtonCreateAss.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCreateAss.Text = "Add Assembly";
            this.toolStripButtonCreateAss.Click += new System.EventHandler(this.CreateAssemblyForm);
            // 
            // toolStripButtonDropAss
            // 
            this.toolStripButtonDropAss.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDropAss.Enabled = false;
            this.toolStripButtonDropAss.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDropAss.Image")));
            this.toolStripButtonDropAss.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonDropAss.Name = "toolStripButtonDropAss";
            this.toolStripButtonDropAss.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDropAss.Text = "Drop Assembly";
            this.toolStripButtonDropAss.Click += new System.EventHandler(this.DropAssembly);
            // 
            // toolStripButtonCreateCLR
            // 
            this.toolStripButtonCreateCLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreateCLR.Enabled = false;
            this.toolStripButtonCreateCLR.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCreateCLR.Image")));
            this.toolStripButtonCreateCLR.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonCreateCLR.Name = "toolStripButtonCreateCLR";
            this.toolStripButtonCreateCLR.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCreateCLR.Text = "Register CLR Proc";
            this.toolStripButtonCreateCLR.Click += new System.EventHandler(this.CreateCLRProcForm);
            // 
            // toolStripButtonDropCLR
            // 
            this.toolStripButtonDropCLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDropCLR.Enabled = false;
            this.toolStripButtonDropCLR.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDropCLR.Image")));
            this.toolStripButtonDropCLR.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripButtonDropCLR.Name = "toolStripButtonDropCLR";
            this.toolStripButtonDropCLR.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDropCLR.Text = "Drop CLR Proc";
            this.toolStripButtonDropCLR.Click += new System.EventHandler(this.DropCLRProc);
            // 
            // contextMenuColProp
            // 
            this.contextMenuColProp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.setIdentityToolStripMenuItem,
                        this.setDefaultValueToolStripMenuItem,
                        this.dropIdentityToolStripMenuItem,
                        this.dropDefaultValueToolStripMenuItem});
            this.contextMenuColProp.Name = "contextMenuColProp";
            this.contextMenuColProp.Size = new System.Drawing.Size(176, 92);
            // 
            // setIdentityToolStripMenuItem
            // 
            this.setIdentityToolStripMenuItem.Name = "setIdentityToolStripMenuItem";
            this.setIdentityToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.setIdentityToolStripMenuItem.Text = "Set Identity";
            this.setIdentityToolStripMenuItem.Click += new System.EventHandler(this.setIdentityToolStripMenuItem_Click);
            // 
            // setDefaultValueToolStripMenuItem
            // 
            this.setDefaultValueToolStripMenuItem.Name = "setDefaultValueToolStripMenuItem";
            this.setDefaultValueToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.setDefaultValueToolStripMenuItem.Text = "Set Default Value";
            this.setDefaultValueToolStripMenuItem.Click += new System.EventHandler(this.setDefaultValueToolStripMenuItem_Click);
            // 
            // dropIdentityToolStripMenuItem
            // 
            this.dropIdentityToolStripMenuItem.Name = "dropIdentityToolStripMenuItem";
            this.dropIdentityToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.dropIdentityToolStripMenuItem.Text = "Drop Identity";
            this.dropIdentityToolStripMenuItem.Click += new System.EventHandler(this.dropIdentityToolStripMenuItem_Click);
            // 
            // dropDefaultValueToolStripMenuItem
            // 
            this.dropDefaultValueToolStripMenuItem.Name = "dropDefaultValueToolStripMenuItem";
            this.dropDefaultValueToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.dropDefaultValueToolStripMenuItem.Text = "Drop Default Value";
            this.dropDefaultValueToolStripMenuItem.Click += new System.EventHandler(this.dropDefaultValueToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(180, 6);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(180, 6);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(682, 451);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "VistaDB Data Builder 3.0";
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.contextMenuStripMain.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.contextMenuColProp.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
