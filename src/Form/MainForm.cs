/*
 * Runs the main window of a visual editor for IVR call-flow diagrams. The window holds a toolbox
 * of diagram types, a project tree of voice files, a drawing canvas and a build error list. One
 * ProjectManager lives for the whole session, while each New or Open builds a fresh GraphControl
 * canvas and DiagramManager, and ClearCurrProject tears them down before the next project loads. A
 * click or a drag on the toolbox places a diagram through CreateDiagram, GenDiagramId and
 * RegisterDiagram. Saving writes the diagram XML to index.sav; building also checks voice
 * references, deletes unreferenced voice files and writes index.vxml. Menus, toolbar buttons and
 * keys share the same handlers, and SetProjectGUI switches the commands that need an open project
 * on or off.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using NetronLight;
using IVR_Editor.Manager.Project;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Comm;
using Silver.UI;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.Panel m_pnlLogoPanel;
		private System.Windows.Forms.MenuItem m_miOpen;
		private System.Windows.Forms.MenuItem m_miFile;
		private System.Windows.Forms.MenuItem m_miClose;
		private System.Windows.Forms.MenuItem Sep2;
		private System.Windows.Forms.MenuItem m_miSave;
		private System.Windows.Forms.MenuItem Sep1;
		private System.Windows.Forms.MenuItem m_miExit;
		private System.Windows.Forms.MenuItem m_miUpDown;
		private System.Windows.Forms.MenuItem m_miUpDownProject;
		private System.Windows.Forms.MenuItem m_miUpDownAudioFile;
		private System.Windows.Forms.MenuItem m_miFTPConf;
		private System.Windows.Forms.MenuItem m_miProjectBuild;
		private System.Windows.Forms.ImageList m_DiagramToolbarImageList;
		private System.Windows.Forms.OpenFileDialog m_oProjectLoadDlg;
		private System.Windows.Forms.MenuItem m_cmiOpenDoc;
		private System.Windows.Forms.MenuItem m_cmiDeleteDocDir;
		private System.Windows.Forms.MenuItem m_cmiDeleteDoc;
		private System.Windows.Forms.ContextMenu m_cmProjectVoiceElement;
		private System.Windows.Forms.MenuItem m_cmiPlayVoice;
		private System.Windows.Forms.MenuItem m_cmiDeleteVoice;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem m_cmiPropVoice;
		private System.Windows.Forms.MenuItem m_cmiAddDocDir;
		private System.Windows.Forms.MainMenu m_MainMenu;
		private System.Windows.Forms.MenuItem m_miView;
		private System.Windows.Forms.MenuItem m_miBuild;
		private System.Windows.Forms.MenuItem m_miHelp;
		private System.Windows.Forms.MenuItem m_cmiAddDoc;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ContextMenu m_cmProjectDocElement;
		private System.Windows.Forms.ImageList m_ProjectImageList;
		private System.Windows.Forms.MenuItem m_cmiDiagramLink;
		private System.Windows.Forms.ContextMenu m_cmEditView;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem m_cmiDiagramDelete;
		private System.Windows.Forms.MenuItem m_cmiDiagramProp;
		private System.Windows.Forms.ToolBar m_toolbarMain;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem m_cmiDeleteVoiceDir;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem m_cmiNewVoice;
		private System.Windows.Forms.ContextMenu m_cmProjectDocGroup;
		private System.Windows.Forms.ContextMenu m_cmProjectVoiceGroup;
		private System.Windows.Forms.MenuItem m_cmiAddVoice;
		private System.Windows.Forms.MenuItem m_cmiAddVoiceDir;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ToolBarButton m_toolbtnNewProject;
		private System.Windows.Forms.ImageList m_MainToolbarImageList;
		private System.Windows.Forms.ToolBarButton toolbarSep1;
		/// <summary>
		/// Ticks drive m_otimer_Tick, which rewrites the clock panel of the status bar.
		/// </summary>
		private System.Windows.Forms.Timer m_otimer;
		private System.Windows.Forms.ToolBarButton m_toolbtnOpenProject;
		private System.Windows.Forms.ToolBarButton m_toolbtnSave;
		private System.Windows.Forms.ToolBarButton m_toolbtnBuild;
		private System.Windows.Forms.MenuItem m_miAbout;
		private System.Windows.Forms.MenuItem m_miBuildErrorListView;
		private System.Windows.Forms.MenuItem m_miToolbarView;
		private System.Windows.Forms.Panel m_pnlToolPanel;
		/// <summary>
		/// Each row's Tag holds the BuildError it shows, which m_lvErrorList_DoubleClick reads back
		/// to find the diagram.
		/// </summary>
		private System.Windows.Forms.ListView m_lvErrorList;
		private System.Windows.Forms.Panel m_pnlToolControlPanel;
		private System.Windows.Forms.Panel m_pnlMainPanel;
		private System.Windows.Forms.Panel m_pnlEditPanel;
		private System.Windows.Forms.Panel m_pnlProjectPanel;
		/// <summary>
		/// Tab 0 lists the diagram types to place and tab 1 hosts the project tree view; code
		/// throughout indexes the tabs by these positions.
		/// </summary>
		private Silver.UI.ToolBox m_oToolBox;
		private System.Windows.Forms.StatusBar StatusBar;
		private System.Windows.Forms.StatusBarPanel m_stpnlTime;
		private System.Windows.Forms.StatusBarPanel m_stpnlVersion;
		private System.Windows.Forms.Label m_lbErrorList;
		private System.Windows.Forms.Button m_btnErrorListClose;
		private System.Windows.Forms.Splitter m_splErrorList;
		private System.Windows.Forms.Splitter m_splLeft;
		private System.Windows.Forms.ColumnHeader m_ColDiagramName;
		private System.Windows.Forms.ColumnHeader m_ColDiagramId;
		private System.Windows.Forms.ColumnHeader m_ColDescription;
		private System.Windows.Forms.Splitter m_splStatusBar;
		private System.Windows.Forms.ToolBarButton m_toolbtnProjectUpdown;
		private System.Windows.Forms.ToolBarButton m_toolbtnVoiceUpDown;
		private System.Windows.Forms.ToolBarButton toolBarSep2;
		private System.Windows.Forms.ContextMenu m_cmProjectRoot;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem m_miTools;
		private System.Windows.Forms.MenuItem m_miTransCoding;
		private System.Windows.Forms.StatusBarPanel m_stpnlAppStatus;
		private System.Windows.Forms.MenuItem m_miNewProject;
		private System.Windows.Forms.MenuItem m_miAudioPlayer;
		private System.Windows.Forms.MenuItem m_miSaveAs;
		private System.Windows.Forms.MenuItem m_cmiProjectProp;
		#endregion

		/// <summary>
		/// Created once in InitManager and reused for every project; ClearCurrProject resets it
		/// with Init rather than replacing it.
		/// </summary>
		private ProjectManager			m_oMainProjectManager		= null;
		/// <summary>
		/// Null until a project is created or opened. Build, save and canvas handlers dereference
		/// it directly, so they assume a project is open.
		/// </summary>
		private DiagramManager			m_oMainDiagramManager		= null;
		private Point					m_oScrollPoint				= new Point(0, 0);
		/// <summary>
		/// Canvas of the open project. The edit context menu's Link and Delete items are wired to
		/// its handlers in CreateEditPage and unwired in ClearCurrProject.
		/// </summary>
		private GraphControl			m_oCurrEditGraphControl		= null;
		/// <summary>
		/// Built in code by InitMainForm, not by the designer, and placed inside toolbox tab 1. Its
		/// single top-level node, Nodes[0], is the project root.
		/// </summary>
		private TreeView				m_tvProjectView				= null;

		private System.ComponentModel.IContainer components;

		#region Construction
		/// <summary>
		/// InitMainForm fills the toolbox and image-list-backed tree built by InitializeComponent,
		/// so it must run after it. InitManager must run before MainForm_Load, which writes the
		/// transfer settings into the project manager.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.InitMainForm();
			this.InitManager();
		}


		/// <summary>
		/// Only the designer container is disposed here; canvases created at run time are disposed
		/// by ClearCurrProject when they are removed from the edit panel.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Construction

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_pnlLogoPanel = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_miOpen = new System.Windows.Forms.MenuItem();
			this.m_miFile = new System.Windows.Forms.MenuItem();
			this.m_miNewProject = new System.Windows.Forms.MenuItem();
			this.m_miClose = new System.Windows.Forms.MenuItem();
			this.Sep2 = new System.Windows.Forms.MenuItem();
			this.m_miSave = new System.Windows.Forms.MenuItem();
			this.m_miSaveAs = new System.Windows.Forms.MenuItem();
			this.Sep1 = new System.Windows.Forms.MenuItem();
			this.m_miExit = new System.Windows.Forms.MenuItem();
			this.m_miUpDown = new System.Windows.Forms.MenuItem();
			this.m_miUpDownProject = new System.Windows.Forms.MenuItem();
			this.m_miUpDownAudioFile = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.m_miFTPConf = new System.Windows.Forms.MenuItem();
			this.m_miProjectBuild = new System.Windows.Forms.MenuItem();
			this.m_DiagramToolbarImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_oProjectLoadDlg = new System.Windows.Forms.OpenFileDialog();
			this.m_cmiOpenDoc = new System.Windows.Forms.MenuItem();
			this.m_cmiDeleteDocDir = new System.Windows.Forms.MenuItem();
			this.m_cmiDeleteDoc = new System.Windows.Forms.MenuItem();
			this.m_cmProjectVoiceElement = new System.Windows.Forms.ContextMenu();
			this.m_cmiPlayVoice = new System.Windows.Forms.MenuItem();
			this.m_cmiDeleteVoice = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.m_cmiPropVoice = new System.Windows.Forms.MenuItem();
			this.m_cmiAddDocDir = new System.Windows.Forms.MenuItem();
			this.m_MainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.m_miView = new System.Windows.Forms.MenuItem();
			this.m_miToolbarView = new System.Windows.Forms.MenuItem();
			this.m_miBuildErrorListView = new System.Windows.Forms.MenuItem();
			this.m_miBuild = new System.Windows.Forms.MenuItem();
			this.m_miTools = new System.Windows.Forms.MenuItem();
			this.m_miTransCoding = new System.Windows.Forms.MenuItem();
			this.m_miAudioPlayer = new System.Windows.Forms.MenuItem();
			this.m_miHelp = new System.Windows.Forms.MenuItem();
			this.m_miAbout = new System.Windows.Forms.MenuItem();
			this.m_cmiAddDoc = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.m_cmProjectDocElement = new System.Windows.Forms.ContextMenu();
			this.m_ProjectImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_cmiDiagramLink = new System.Windows.Forms.MenuItem();
			this.m_cmEditView = new System.Windows.Forms.ContextMenu();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.m_cmiDiagramDelete = new System.Windows.Forms.MenuItem();
			this.m_cmiDiagramProp = new System.Windows.Forms.MenuItem();
			this.m_toolbarMain = new System.Windows.Forms.ToolBar();
			this.m_toolbtnNewProject = new System.Windows.Forms.ToolBarButton();
			this.m_toolbtnOpenProject = new System.Windows.Forms.ToolBarButton();
			this.m_toolbtnSave = new System.Windows.Forms.ToolBarButton();
			this.toolbarSep1 = new System.Windows.Forms.ToolBarButton();
			this.m_toolbtnBuild = new System.Windows.Forms.ToolBarButton();
			this.toolBarSep2 = new System.Windows.Forms.ToolBarButton();
			this.m_toolbtnProjectUpdown = new System.Windows.Forms.ToolBarButton();
			this.m_toolbtnVoiceUpDown = new System.Windows.Forms.ToolBarButton();
			this.m_MainToolbarImageList = new System.Windows.Forms.ImageList(this.components);
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.m_cmiDeleteVoiceDir = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.m_cmiNewVoice = new System.Windows.Forms.MenuItem();
			this.m_cmProjectDocGroup = new System.Windows.Forms.ContextMenu();
			this.m_cmProjectVoiceGroup = new System.Windows.Forms.ContextMenu();
			this.m_cmiAddVoice = new System.Windows.Forms.MenuItem();
			this.m_cmiAddVoiceDir = new System.Windows.Forms.MenuItem();
			this.m_otimer = new System.Windows.Forms.Timer(this.components);
			this.m_pnlToolPanel = new System.Windows.Forms.Panel();
			this.m_lvErrorList = new System.Windows.Forms.ListView();
			this.m_ColDiagramName = new System.Windows.Forms.ColumnHeader();
			this.m_ColDiagramId = new System.Windows.Forms.ColumnHeader();
			this.m_ColDescription = new System.Windows.Forms.ColumnHeader();
			this.m_pnlToolControlPanel = new System.Windows.Forms.Panel();
			this.m_btnErrorListClose = new System.Windows.Forms.Button();
			this.m_lbErrorList = new System.Windows.Forms.Label();
			this.m_splErrorList = new System.Windows.Forms.Splitter();
			this.m_pnlMainPanel = new System.Windows.Forms.Panel();
			this.m_pnlEditPanel = new System.Windows.Forms.Panel();
			this.m_splLeft = new System.Windows.Forms.Splitter();
			this.m_pnlProjectPanel = new System.Windows.Forms.Panel();
			this.m_oToolBox = new Silver.UI.ToolBox();
			this.StatusBar = new System.Windows.Forms.StatusBar();
			this.m_stpnlAppStatus = new System.Windows.Forms.StatusBarPanel();
			this.m_stpnlVersion = new System.Windows.Forms.StatusBarPanel();
			this.m_stpnlTime = new System.Windows.Forms.StatusBarPanel();
			this.m_splStatusBar = new System.Windows.Forms.Splitter();
			this.m_cmProjectRoot = new System.Windows.Forms.ContextMenu();
			this.m_cmiProjectProp = new System.Windows.Forms.MenuItem();
			this.m_pnlLogoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.m_pnlToolPanel.SuspendLayout();
			this.m_pnlToolControlPanel.SuspendLayout();
			this.m_pnlMainPanel.SuspendLayout();
			this.m_pnlProjectPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlAppStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlTime)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlLogoPanel
			// 
			this.m_pnlLogoPanel.Controls.Add(this.pictureBox2);
			this.m_pnlLogoPanel.Controls.Add(this.pictureBox3);
			this.m_pnlLogoPanel.Controls.Add(this.pictureBox1);
			this.m_pnlLogoPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnlLogoPanel.Location = new System.Drawing.Point(0, 28);
			this.m_pnlLogoPanel.Name = "m_pnlLogoPanel";
			this.m_pnlLogoPanel.Size = new System.Drawing.Size(1016, 55);
			this.m_pnlLogoPanel.TabIndex = 0;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox2.Location = new System.Drawing.Point(760, 0);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(8, 55);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 4;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
			this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Right;
			this.pictureBox3.Location = new System.Drawing.Point(768, 0);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(248, 55);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox3.TabIndex = 2;
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(760, 55);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// m_miOpen
			// 
			this.m_miOpen.Index = 1;
			this.m_miOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.m_miOpen.Text = "&Open Project";
			this.m_miOpen.Click += new System.EventHandler(this.m_miOpen_Click);
			// 
			// m_miFile
			// 
			this.m_miFile.Index = 0;
			this.m_miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_miNewProject,
																					  this.m_miOpen,
																					  this.m_miClose,
																					  this.Sep2,
																					  this.m_miSave,
																					  this.m_miSaveAs,
																					  this.Sep1,
																					  this.m_miExit});
			this.m_miFile.Text = "&File";
			// 
			// m_miNewProject
			// 
			this.m_miNewProject.Index = 0;
			this.m_miNewProject.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.m_miNewProject.Text = "&New Project";
			this.m_miNewProject.Click += new System.EventHandler(this.m_miNewProject_Click);
			// 
			// m_miClose
			// 
			this.m_miClose.Enabled = false;
			this.m_miClose.Index = 2;
			this.m_miClose.Text = "&Close";
			this.m_miClose.Click += new System.EventHandler(this.m_miClose_Click);
			// 
			// Sep2
			// 
			this.Sep2.Index = 3;
			this.Sep2.Text = "-";
			// 
			// m_miSave
			// 
			this.m_miSave.Enabled = false;
			this.m_miSave.Index = 4;
			this.m_miSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.m_miSave.Text = "&Save";
			this.m_miSave.Click += new System.EventHandler(this.m_miSave_Click);
			// 
			// m_miSaveAs
			// 
			this.m_miSaveAs.Enabled = false;
			this.m_miSaveAs.Index = 5;
			this.m_miSaveAs.Text = "Save &As";
			this.m_miSaveAs.Click += new System.EventHandler(this.m_miSaveAs_Click);
			// 
			// Sep1
			// 
			this.Sep1.Index = 6;
			this.Sep1.Text = "-";
			// 
			// m_miExit
			// 
			this.m_miExit.Index = 7;
			this.m_miExit.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.m_miExit.Text = "&Exit";
			this.m_miExit.Click += new System.EventHandler(this.m_miExit_Click);
			// 
			// m_miUpDown
			// 
			this.m_miUpDown.Index = 3;
			this.m_miUpDown.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miUpDownProject,
																					   this.m_miUpDownAudioFile,
																					   this.menuItem1,
																					   this.m_miFTPConf});
			this.m_miUpDown.Text = "&Transfer";
			// 
			// m_miUpDownProject
			// 
			this.m_miUpDownProject.Index = 0;
			this.m_miUpDownProject.Text = "&Project";
			this.m_miUpDownProject.Click += new System.EventHandler(this.m_miUpDownProject_Click);
			// 
			// m_miUpDownAudioFile
			// 
			this.m_miUpDownAudioFile.Index = 1;
			this.m_miUpDownAudioFile.Text = "Common &Voice File";
			this.m_miUpDownAudioFile.Click += new System.EventHandler(this.m_miUpDownAudioFile_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// m_miFTPConf
			// 
			this.m_miFTPConf.Index = 3;
			this.m_miFTPConf.Text = "&Connection Configuration";
			this.m_miFTPConf.Click += new System.EventHandler(this.m_miFTPConf_Click);
			// 
			// m_miProjectBuild
			// 
			this.m_miProjectBuild.Enabled = false;
			this.m_miProjectBuild.Index = 0;
			this.m_miProjectBuild.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.m_miProjectBuild.Text = "&Build";
			this.m_miProjectBuild.Click += new System.EventHandler(this.m_miProjectBuild_Click);
			// 
			// m_DiagramToolbarImageList
			// 
			this.m_DiagramToolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_DiagramToolbarImageList.ImageStream")));
			this.m_DiagramToolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_DiagramToolbarImageList.Images.SetKeyName(0, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(1, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(2, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(3, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(4, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(5, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(6, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(7, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(8, "");
			this.m_DiagramToolbarImageList.Images.SetKeyName(9, "UserInputNotify32.gif");
			// 
			// m_oProjectLoadDlg
			// 
			this.m_oProjectLoadDlg.Filter = "IVR Editor Project File|*.prj";
			this.m_oProjectLoadDlg.RestoreDirectory = true;
			// 
			// m_cmiOpenDoc
			// 
			this.m_cmiOpenDoc.Index = 0;
			this.m_cmiOpenDoc.Text = "Open";
			// 
			// m_cmiDeleteDocDir
			// 
			this.m_cmiDeleteDocDir.Index = 3;
			this.m_cmiDeleteDocDir.Text = "Delete";
			// 
			// m_cmiDeleteDoc
			// 
			this.m_cmiDeleteDoc.Index = 1;
			this.m_cmiDeleteDoc.Text = "Delete";
			// 
			// m_cmProjectVoiceElement
			// 
			this.m_cmProjectVoiceElement.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.m_cmiPlayVoice,
																									 this.m_cmiDeleteVoice,
																									 this.menuItem6,
																									 this.m_cmiPropVoice});
			// 
			// m_cmiPlayVoice
			// 
			this.m_cmiPlayVoice.Index = 0;
			this.m_cmiPlayVoice.Text = "Play";
			this.m_cmiPlayVoice.Click += new System.EventHandler(this.m_cmiPlay_Click);
			// 
			// m_cmiDeleteVoice
			// 
			this.m_cmiDeleteVoice.Index = 1;
			this.m_cmiDeleteVoice.Text = "Delete";
			this.m_cmiDeleteVoice.Click += new System.EventHandler(this.m_cmiDeleteVoice_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// m_cmiPropVoice
			// 
			this.m_cmiPropVoice.Index = 3;
			this.m_cmiPropVoice.Text = "Property";
			this.m_cmiPropVoice.Click += new System.EventHandler(this.m_cmiPropVoice_Click);
			// 
			// m_cmiAddDocDir
			// 
			this.m_cmiAddDocDir.Index = 1;
			this.m_cmiAddDocDir.Text = "Add Directory";
			// 
			// m_MainMenu
			// 
			this.m_MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miFile,
																					   this.m_miView,
																					   this.m_miBuild,
																					   this.m_miUpDown,
																					   this.m_miTools,
																					   this.m_miHelp});
			// 
			// m_miView
			// 
			this.m_miView.Index = 1;
			this.m_miView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.m_miToolbarView,
																					 this.m_miBuildErrorListView});
			this.m_miView.Text = "&View";
			// 
			// m_miToolbarView
			// 
			this.m_miToolbarView.Checked = true;
			this.m_miToolbarView.Index = 0;
			this.m_miToolbarView.Text = "Tool Bar";
			this.m_miToolbarView.Click += new System.EventHandler(this.m_miToolbarView_Click);
			// 
			// m_miBuildErrorListView
			// 
			this.m_miBuildErrorListView.Enabled = false;
			this.m_miBuildErrorListView.Index = 1;
			this.m_miBuildErrorListView.Text = "Build Error List";
			this.m_miBuildErrorListView.Click += new System.EventHandler(this.m_miBuildErrorListView_Click);
			// 
			// m_miBuild
			// 
			this.m_miBuild.Index = 2;
			this.m_miBuild.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miProjectBuild});
			this.m_miBuild.Text = "&Project";
			// 
			// m_miTools
			// 
			this.m_miTools.Index = 4;
			this.m_miTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_miTransCoding,
																					  this.m_miAudioPlayer});
			this.m_miTools.Text = "&Tools";
			// 
			// m_miTransCoding
			// 
			this.m_miTransCoding.Index = 0;
			this.m_miTransCoding.Text = "&Voice File Transcoding";
			this.m_miTransCoding.Click += new System.EventHandler(this.m_miTransCoding_Click);
			// 
			// m_miAudioPlayer
			// 
			this.m_miAudioPlayer.Index = 1;
			this.m_miAudioPlayer.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.m_miAudioPlayer.Text = "&Audio Player";
			this.m_miAudioPlayer.Click += new System.EventHandler(this.m_miAudioPlayer_Click);
			// 
			// m_miHelp
			// 
			this.m_miHelp.Index = 5;
			this.m_miHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.m_miAbout});
			this.m_miHelp.Text = "&Help";
			// 
			// m_miAbout
			// 
			this.m_miAbout.Index = 0;
			this.m_miAbout.Text = "&About";
			this.m_miAbout.Click += new System.EventHandler(this.m_miAbout_Click);
			// 
			// m_cmiAddDoc
			// 
			this.m_cmiAddDoc.Index = 0;
			this.m_cmiAddDoc.Text = "Add Document";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// m_cmProjectDocElement
			// 
			this.m_cmProjectDocElement.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.m_cmiOpenDoc,
																								   this.m_cmiDeleteDoc});
			// 
			// m_ProjectImageList
			// 
			this.m_ProjectImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ProjectImageList.ImageStream")));
			this.m_ProjectImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ProjectImageList.Images.SetKeyName(0, "");
			this.m_ProjectImageList.Images.SetKeyName(1, "");
			this.m_ProjectImageList.Images.SetKeyName(2, "");
			this.m_ProjectImageList.Images.SetKeyName(3, "");
			this.m_ProjectImageList.Images.SetKeyName(4, "");
			// 
			// m_cmiDiagramLink
			// 
			this.m_cmiDiagramLink.Enabled = false;
			this.m_cmiDiagramLink.Index = 0;
			this.m_cmiDiagramLink.Text = "Link";
			// 
			// m_cmEditView
			// 
			this.m_cmEditView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.m_cmiDiagramLink,
																						 this.menuItem9,
																						 this.m_cmiDiagramDelete,
																						 this.m_cmiDiagramProp});
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "-";
			// 
			// m_cmiDiagramDelete
			// 
			this.m_cmiDiagramDelete.Enabled = false;
			this.m_cmiDiagramDelete.Index = 2;
			this.m_cmiDiagramDelete.Text = "Delete";
			this.m_cmiDiagramDelete.Click += new System.EventHandler(this.m_cmiDiagramDelete_Click);
			// 
			// m_cmiDiagramProp
			// 
			this.m_cmiDiagramProp.Enabled = false;
			this.m_cmiDiagramProp.Index = 3;
			this.m_cmiDiagramProp.Text = "Properties";
			this.m_cmiDiagramProp.Click += new System.EventHandler(this.m_cmiDiagramProp_Click);
			// 
			// m_toolbarMain
			// 
			this.m_toolbarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.m_toolbarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.m_toolbtnNewProject,
																							 this.m_toolbtnOpenProject,
																							 this.m_toolbtnSave,
																							 this.toolbarSep1,
																							 this.m_toolbtnBuild,
																							 this.toolBarSep2,
																							 this.m_toolbtnProjectUpdown,
																							 this.m_toolbtnVoiceUpDown});
			this.m_toolbarMain.ButtonSize = new System.Drawing.Size(23, 23);
			this.m_toolbarMain.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_toolbarMain.DropDownArrows = true;
			this.m_toolbarMain.ImageList = this.m_MainToolbarImageList;
			this.m_toolbarMain.Location = new System.Drawing.Point(0, 0);
			this.m_toolbarMain.Name = "m_toolbarMain";
			this.m_toolbarMain.ShowToolTips = true;
			this.m_toolbarMain.Size = new System.Drawing.Size(1016, 28);
			this.m_toolbarMain.TabIndex = 25;
			this.m_toolbarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolbarMain_ButtonClick);
			// 
			// m_toolbtnNewProject
			// 
			this.m_toolbtnNewProject.ImageIndex = 0;
			this.m_toolbtnNewProject.Name = "m_toolbtnNewProject";
			this.m_toolbtnNewProject.ToolTipText = "New Project";
			// 
			// m_toolbtnOpenProject
			// 
			this.m_toolbtnOpenProject.ImageIndex = 1;
			this.m_toolbtnOpenProject.Name = "m_toolbtnOpenProject";
			this.m_toolbtnOpenProject.ToolTipText = "Open Project";
			// 
			// m_toolbtnSave
			// 
			this.m_toolbtnSave.Enabled = false;
			this.m_toolbtnSave.ImageIndex = 2;
			this.m_toolbtnSave.Name = "m_toolbtnSave";
			this.m_toolbtnSave.ToolTipText = "Project Save";
			// 
			// toolbarSep1
			// 
			this.toolbarSep1.Name = "toolbarSep1";
			this.toolbarSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// m_toolbtnBuild
			// 
			this.m_toolbtnBuild.Enabled = false;
			this.m_toolbtnBuild.ImageIndex = 3;
			this.m_toolbtnBuild.Name = "m_toolbtnBuild";
			this.m_toolbtnBuild.ToolTipText = "Project Build";
			// 
			// toolBarSep2
			// 
			this.toolBarSep2.Name = "toolBarSep2";
			this.toolBarSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// m_toolbtnProjectUpdown
			// 
			this.m_toolbtnProjectUpdown.ImageIndex = 4;
			this.m_toolbtnProjectUpdown.Name = "m_toolbtnProjectUpdown";
			this.m_toolbtnProjectUpdown.ToolTipText = "Project Transfer";
			// 
			// m_toolbtnVoiceUpDown
			// 
			this.m_toolbtnVoiceUpDown.ImageIndex = 5;
			this.m_toolbtnVoiceUpDown.Name = "m_toolbtnVoiceUpDown";
			this.m_toolbtnVoiceUpDown.ToolTipText = "Common Voice File Upload";
			this.m_toolbtnVoiceUpDown.Visible = false;
			// 
			// m_MainToolbarImageList
			// 
			this.m_MainToolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_MainToolbarImageList.ImageStream")));
			this.m_MainToolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_MainToolbarImageList.Images.SetKeyName(0, "");
			this.m_MainToolbarImageList.Images.SetKeyName(1, "");
			this.m_MainToolbarImageList.Images.SetKeyName(2, "");
			this.m_MainToolbarImageList.Images.SetKeyName(3, "");
			this.m_MainToolbarImageList.Images.SetKeyName(4, "");
			this.m_MainToolbarImageList.Images.SetKeyName(5, "");
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// m_cmiDeleteVoiceDir
			// 
			this.m_cmiDeleteVoiceDir.Index = 5;
			this.m_cmiDeleteVoiceDir.Text = "Delete";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// m_cmiNewVoice
			// 
			this.m_cmiNewVoice.Index = 3;
			this.m_cmiNewVoice.Text = "New Voice(Record)";
			// 
			// m_cmProjectDocGroup
			// 
			this.m_cmProjectDocGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.m_cmiAddDoc,
																								 this.m_cmiAddDocDir,
																								 this.menuItem3,
																								 this.m_cmiDeleteDocDir});
			// 
			// m_cmProjectVoiceGroup
			// 
			this.m_cmProjectVoiceGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.m_cmiAddVoice,
																								  this.m_cmiAddVoiceDir,
																								  this.menuItem4,
																								  this.m_cmiNewVoice,
																								  this.menuItem5,
																								  this.m_cmiDeleteVoiceDir});
			// 
			// m_cmiAddVoice
			// 
			this.m_cmiAddVoice.Index = 0;
			this.m_cmiAddVoice.Text = "Add Voice";
			// 
			// m_cmiAddVoiceDir
			// 
			this.m_cmiAddVoiceDir.Index = 1;
			this.m_cmiAddVoiceDir.Text = "Add Directory";
			// 
			// m_otimer
			// 
			this.m_otimer.Enabled = true;
			this.m_otimer.Tick += new System.EventHandler(this.m_otimer_Tick);
			// 
			// m_pnlToolPanel
			// 
			this.m_pnlToolPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_pnlToolPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pnlToolPanel.Controls.Add(this.m_lvErrorList);
			this.m_pnlToolPanel.Controls.Add(this.m_pnlToolControlPanel);
			this.m_pnlToolPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pnlToolPanel.Location = new System.Drawing.Point(0, 453);
			this.m_pnlToolPanel.Name = "m_pnlToolPanel";
			this.m_pnlToolPanel.Padding = new System.Windows.Forms.Padding(2);
			this.m_pnlToolPanel.Size = new System.Drawing.Size(1016, 237);
			this.m_pnlToolPanel.TabIndex = 39;
			this.m_pnlToolPanel.Visible = false;
			this.m_pnlToolPanel.VisibleChanged += new System.EventHandler(this.m_pnlToolPanel_VisibleChanged);
			// 
			// m_lvErrorList
			// 
			this.m_lvErrorList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.m_ColDiagramName,
																							 this.m_ColDiagramId,
																							 this.m_ColDescription});
			this.m_lvErrorList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lvErrorList.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lvErrorList.FullRowSelect = true;
			this.m_lvErrorList.GridLines = true;
			this.m_lvErrorList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_lvErrorList.Location = new System.Drawing.Point(2, 22);
			this.m_lvErrorList.Name = "m_lvErrorList";
			this.m_lvErrorList.Size = new System.Drawing.Size(1010, 211);
			this.m_lvErrorList.TabIndex = 4;
			this.m_lvErrorList.UseCompatibleStateImageBehavior = false;
			this.m_lvErrorList.View = System.Windows.Forms.View.Details;
			this.m_lvErrorList.DoubleClick += new System.EventHandler(this.m_lvErrorList_DoubleClick);
			// 
			// m_ColDiagramName
			// 
			this.m_ColDiagramName.Text = "Diagram Name";
			this.m_ColDiagramName.Width = 188;
			// 
			// m_ColDiagramId
			// 
			this.m_ColDiagramId.Text = "Diagram ID";
			this.m_ColDiagramId.Width = 99;
			// 
			// m_ColDescription
			// 
			this.m_ColDescription.Text = "Description";
			this.m_ColDescription.Width = 710;
			// 
			// m_pnlToolControlPanel
			// 
			this.m_pnlToolControlPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.m_pnlToolControlPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pnlToolControlPanel.Controls.Add(this.m_btnErrorListClose);
			this.m_pnlToolControlPanel.Controls.Add(this.m_lbErrorList);
			this.m_pnlToolControlPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnlToolControlPanel.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_pnlToolControlPanel.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_pnlToolControlPanel.Location = new System.Drawing.Point(2, 2);
			this.m_pnlToolControlPanel.Name = "m_pnlToolControlPanel";
			this.m_pnlToolControlPanel.Size = new System.Drawing.Size(1010, 20);
			this.m_pnlToolControlPanel.TabIndex = 0;
			// 
			// m_btnErrorListClose
			// 
			this.m_btnErrorListClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_btnErrorListClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnErrorListClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnErrorListClose.Image")));
			this.m_btnErrorListClose.Location = new System.Drawing.Point(984, 0);
			this.m_btnErrorListClose.Name = "m_btnErrorListClose";
			this.m_btnErrorListClose.Size = new System.Drawing.Size(17, 17);
			this.m_btnErrorListClose.TabIndex = 1;
			this.m_btnErrorListClose.Click += new System.EventHandler(this.m_btnErrorListClose_Click);
			// 
			// m_lbErrorList
			// 
			this.m_lbErrorList.Location = new System.Drawing.Point(8, 1);
			this.m_lbErrorList.Name = "m_lbErrorList";
			this.m_lbErrorList.Size = new System.Drawing.Size(136, 16);
			this.m_lbErrorList.TabIndex = 0;
			this.m_lbErrorList.Text = "Build Error List";
			// 
			// m_splErrorList
			// 
			this.m_splErrorList.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_splErrorList.Enabled = false;
			this.m_splErrorList.Location = new System.Drawing.Point(0, 451);
			this.m_splErrorList.MinSize = 0;
			this.m_splErrorList.Name = "m_splErrorList";
			this.m_splErrorList.Size = new System.Drawing.Size(1016, 2);
			this.m_splErrorList.TabIndex = 40;
			this.m_splErrorList.TabStop = false;
			// 
			// m_pnlMainPanel
			// 
			this.m_pnlMainPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pnlMainPanel.Controls.Add(this.m_pnlEditPanel);
			this.m_pnlMainPanel.Controls.Add(this.m_splLeft);
			this.m_pnlMainPanel.Controls.Add(this.m_pnlProjectPanel);
			this.m_pnlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlMainPanel.Location = new System.Drawing.Point(0, 83);
			this.m_pnlMainPanel.Name = "m_pnlMainPanel";
			this.m_pnlMainPanel.Size = new System.Drawing.Size(1016, 368);
			this.m_pnlMainPanel.TabIndex = 41;
			// 
			// m_pnlEditPanel
			// 
			this.m_pnlEditPanel.AutoScroll = true;
			this.m_pnlEditPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.m_pnlEditPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlEditPanel.Location = new System.Drawing.Point(258, 0);
			this.m_pnlEditPanel.Name = "m_pnlEditPanel";
			this.m_pnlEditPanel.Size = new System.Drawing.Size(754, 364);
			this.m_pnlEditPanel.TabIndex = 13;
			this.m_pnlEditPanel.Resize += new System.EventHandler(this.m_pnlEditPanel_Resize);
			// 
			// m_splLeft
			// 
			this.m_splLeft.Location = new System.Drawing.Point(256, 0);
			this.m_splLeft.Name = "m_splLeft";
			this.m_splLeft.Size = new System.Drawing.Size(2, 364);
			this.m_splLeft.TabIndex = 1;
			this.m_splLeft.TabStop = false;
			// 
			// m_pnlProjectPanel
			// 
			this.m_pnlProjectPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.m_pnlProjectPanel.Controls.Add(this.m_oToolBox);
			this.m_pnlProjectPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pnlProjectPanel.Location = new System.Drawing.Point(0, 0);
			this.m_pnlProjectPanel.Name = "m_pnlProjectPanel";
			this.m_pnlProjectPanel.Size = new System.Drawing.Size(256, 364);
			this.m_pnlProjectPanel.TabIndex = 0;
			// 
			// m_oToolBox
			// 
			this.m_oToolBox.AllowDrop = true;
			this.m_oToolBox.AllowSwappingByDragDrop = false;
			this.m_oToolBox.BackColor = System.Drawing.Color.MintCream;
			this.m_oToolBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_oToolBox.Enabled = false;
			this.m_oToolBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oToolBox.InitialScrollDelay = 500;
			this.m_oToolBox.ItemBackgroundColor = System.Drawing.Color.Azure;
			this.m_oToolBox.ItemBorderColor = System.Drawing.Color.SkyBlue;
			this.m_oToolBox.ItemHeight = 32;
			this.m_oToolBox.ItemHoverColor = System.Drawing.SystemColors.InactiveCaption;
			this.m_oToolBox.ItemHoverTextColor = System.Drawing.SystemColors.ControlText;
			this.m_oToolBox.ItemNormalColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.m_oToolBox.ItemNormalTextColor = System.Drawing.SystemColors.ControlText;
			this.m_oToolBox.ItemSelectedColor = System.Drawing.Color.White;
			this.m_oToolBox.ItemSelectedTextColor = System.Drawing.SystemColors.Highlight;
			this.m_oToolBox.ItemSpacing = 1;
			this.m_oToolBox.LargeImageList = null;
			this.m_oToolBox.LargeItemSize = new System.Drawing.Size(64, 64);
			this.m_oToolBox.LayoutDelay = 10;
			this.m_oToolBox.Location = new System.Drawing.Point(0, 0);
			this.m_oToolBox.Name = "m_oToolBox";
			this.m_oToolBox.ScrollDelay = 60;
			this.m_oToolBox.SelectAllTextWhileRenaming = true;
			this.m_oToolBox.SelectedTabIndex = -1;
			this.m_oToolBox.ShowOnlyOneItemPerRow = true;
			this.m_oToolBox.Size = new System.Drawing.Size(256, 364);
			this.m_oToolBox.SmallImageList = this.m_DiagramToolbarImageList;
			this.m_oToolBox.SmallItemSize = new System.Drawing.Size(32, 32);
			this.m_oToolBox.TabHeight = 32;
			this.m_oToolBox.TabHoverTextColor = System.Drawing.SystemColors.ControlText;
			this.m_oToolBox.TabIndex = 1;
			this.m_oToolBox.TabNormalTextColor = System.Drawing.SystemColors.ControlText;
			this.m_oToolBox.TabSelectedTextColor = System.Drawing.SystemColors.ControlText;
			this.m_oToolBox.TabSpacing = 1;
			this.m_oToolBox.UseItemColorInRename = false;
			this.m_oToolBox.OnBeginDragDrop += new Silver.UI.PreDragDropHandler(this.m_oToolBox_OnBeginDragDrop);
			this.m_oToolBox.TabSelectionChanged += new Silver.UI.TabSelectionChangedHandler(this.m_oToolBox_TabSelectionChanged);
			// 
			// StatusBar
			// 
			this.StatusBar.Location = new System.Drawing.Point(0, 691);
			this.StatusBar.Name = "StatusBar";
			this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.m_stpnlAppStatus,
																						 this.m_stpnlVersion,
																						 this.m_stpnlTime});
			this.StatusBar.ShowPanels = true;
			this.StatusBar.Size = new System.Drawing.Size(1016, 22);
			this.StatusBar.SizingGrip = false;
			this.StatusBar.TabIndex = 32;
			// 
			// m_stpnlAppStatus
			// 
			this.m_stpnlAppStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.m_stpnlAppStatus.Name = "m_stpnlAppStatus";
			this.m_stpnlAppStatus.Width = 735;
			// 
			// m_stpnlVersion
			// 
			this.m_stpnlVersion.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.m_stpnlVersion.Icon = ((System.Drawing.Icon)(resources.GetObject("m_stpnlVersion.Icon")));
			this.m_stpnlVersion.Name = "m_stpnlVersion";
			this.m_stpnlVersion.Width = 31;
			// 
			// m_stpnlTime
			// 
			this.m_stpnlTime.Icon = ((System.Drawing.Icon)(resources.GetObject("m_stpnlTime.Icon")));
			this.m_stpnlTime.Name = "m_stpnlTime";
			this.m_stpnlTime.Width = 250;
			// 
			// m_splStatusBar
			// 
			this.m_splStatusBar.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_splStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_splStatusBar.Enabled = false;
			this.m_splStatusBar.Location = new System.Drawing.Point(0, 690);
			this.m_splStatusBar.Name = "m_splStatusBar";
			this.m_splStatusBar.Size = new System.Drawing.Size(1016, 1);
			this.m_splStatusBar.TabIndex = 37;
			this.m_splStatusBar.TabStop = false;
			// 
			// m_cmProjectRoot
			// 
			this.m_cmProjectRoot.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.m_cmiProjectProp});
			// 
			// m_cmiProjectProp
			// 
			this.m_cmiProjectProp.Index = 0;
			this.m_cmiProjectProp.Text = "Properties";
			this.m_cmiProjectProp.Click += new System.EventHandler(this.m_cmiProjectProp_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ClientSize = new System.Drawing.Size(1016, 713);
			this.Controls.Add(this.m_pnlMainPanel);
			this.Controls.Add(this.m_splErrorList);
			this.Controls.Add(this.m_pnlToolPanel);
			this.Controls.Add(this.m_splStatusBar);
			this.Controls.Add(this.StatusBar);
			this.Controls.Add(this.m_pnlLogoPanel);
			this.Controls.Add(this.m_toolbarMain);
			this.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.m_MainMenu;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.Text = "Smart IVR Editor";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
			this.m_pnlLogoPanel.ResumeLayout(false);
			this.m_pnlLogoPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.m_pnlToolPanel.ResumeLayout(false);
			this.m_pnlToolControlPanel.ResumeLayout(false);
			this.m_pnlMainPanel.ResumeLayout(false);
			this.m_pnlProjectPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlAppStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_stpnlTime)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		#region Main entry point
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for drag and drop and
		/// the common dialogs used here.
		/// </summary>
		[STAThread]
		static void Main()
		{		
			// Turns off the exception Windows Forms raises when a control is touched from a thread
			// other than the one that created it.
			Control.CheckForIllegalCrossThreadCalls = false;
			Application.Run(new MainForm());
		}

		#endregion


		/// <summary>
		/// Sets the window size and position, fills toolbox tab 0 with one item per placeable
		/// diagram type, and puts the project tree into tab 1.
		/// </summary>
		private void InitMainForm()
		{
			this.Size				= new Size(1024, 768);
			this.StartPosition		= FormStartPosition.CenterScreen;
			// Stored in a shared constant holder so code outside this form can find files next to
			// the executable.
			Constant.APPLICATION_RUN_PATH		= Application.StartupPath;

			// Called once before any diagram exists; its return value is not used here.
			DiagramImage.Instance();

			// The order of the two AddTab calls fixes their indexes: 0 for diagrams and 1 for the
			// project view.
			ToolBoxTab oControlTab	= new ToolBoxTab(" Diagrams", -1);
			ToolBoxTab oProjViewTab	= new ToolBoxTab(" Project View", -1);

			m_oToolBox.AddTab(oControlTab);
			m_oToolBox.AddTab(oProjViewTab);

			ToolBoxItem tbiDiagram = null;
			// The pointer item is index 0 and carries DiagramType.Unkown. The mouse-down handler
			// treats that type as "place nothing", and the drag handler refuses index 0. Several
			// handlers set SelectedItemIndex back to 0 to return to this item.
			tbiDiagram			= new ToolBoxItem("Pointer", 0, true);
			tbiDiagram.Movable	= false;
			tbiDiagram.Object	= DiagramType.Unkown;
			m_oToolBox[0].AddItem(tbiDiagram);

			tbiDiagram			= new ToolBoxItem("Menu", 2, true);
			tbiDiagram.Object	= DiagramType.Menu;
			m_oToolBox[0].AddItem(tbiDiagram);

			tbiDiagram			= new ToolBoxItem("Get Number", 3, true);
			tbiDiagram.Object	= DiagramType.GetNumber;
			m_oToolBox[0].AddItem(tbiDiagram);

			tbiDiagram			= new ToolBoxItem("Play", 4, true);
			tbiDiagram.Object	= DiagramType.Play;
			m_oToolBox[0].AddItem(tbiDiagram);

			tbiDiagram			= new ToolBoxItem("Transfer", 5, true);
			tbiDiagram.Object	= DiagramType.Transfer;
			m_oToolBox[0].AddItem(tbiDiagram);
            			
			tbiDiagram			= new ToolBoxItem("Processing", 6, true);
			tbiDiagram.Object	= DiagramType.Processing;
			m_oToolBox[0].AddItem(tbiDiagram);
            
			// Goto is the only diagram item marked as not renamable.
			tbiDiagram			= new ToolBoxItem("Goto", 7, true);
			tbiDiagram.Object	= DiagramType.Goto;
			tbiDiagram.Renamable = false;
			m_oToolBox[0].AddItem(tbiDiagram);

			tbiDiagram			= new ToolBoxItem("Disconnect", 8, true);
			tbiDiagram.Object	= DiagramType.Disconnect;
			m_oToolBox[0].AddItem(tbiDiagram);

			((ToolBoxItem)m_oToolBox[0]).Deletable		= false;
			((ToolBoxItem)m_oToolBox[0]).Renamable		= false;

			// Start with the pointer selected, so a first click on the canvas only selects.
			m_oToolBox[0].SelectedItemIndex = 0;
			((ToolBoxItem)m_oToolBox[0]).Selected = true;


			// Sorted keeps sibling nodes in alphabetical order, so nodes added later by
			// AddTreeNode land in sorted position rather than at the end.
			m_tvProjectView					= new TreeView();
			m_tvProjectView.Sorted			= true;
			m_tvProjectView.ImageList		= m_ProjectImageList;
			// A right mouse button press chooses the context menu before it opens; see
			// m_tvProjectView_MouseDown.
			m_tvProjectView.MouseDown		+= new MouseEventHandler(m_tvProjectView_MouseDown);
				
			m_oToolBox[1].Control			= m_tvProjectView;
				
			((ToolBoxItem)m_oToolBox[1]).Deletable	= false;
			((ToolBoxItem)m_oToolBox[1]).Renamable	= false;
            
			m_stpnlVersion.Text				= Constant.APP_VERSION;
			m_stpnlAppStatus.Text			= "Ready";
		}

		private void InitManager()
		{
			m_oMainProjectManager		= new ProjectManager();
		}

		/// <summary>
		/// Builds one canvas and binds a new DiagramManager to it. The canvas is wrapped in a
		/// bordered panel the size of the edit panel, and that panel is added to the edit panel.
		/// The page name argument is not read by this body.
		/// </summary>
		private void CreateEditPage(string sPageName)
		{
			try
			{
				GraphControl oCanvas		= new GraphControl();
				oCanvas.IgnoreSetFocus		= true;
				oCanvas.Dock				= DockStyle.Fill;
				oCanvas.BackColor			= Color.White;
				oCanvas.ShowGrid			= false;
				oCanvas.AllowDrop			= true;

				oCanvas.DragEnter			+= new DragEventHandler(EditGraphControl_DragEnter);
				oCanvas.DragDrop			+= new DragEventHandler(EditGraphControl_DragDrop);
				oCanvas.MouseDown			+= new MouseEventHandler(EditGraphControl_MouseDown);
				oCanvas.DoubleClick			+= new EventHandler(EditGraphControl_DoubleClick);
				oCanvas.KeyUp				+= new KeyEventHandler(EditGraphControl_KeyUp);

				oCanvas.GotFocus			+= new EventHandler(EditControlGotFocus);
				oCanvas.LostFocus			+= new EventHandler(EditControlLostFocus);

				// The edit-view context menu is shared, so its enable state is set per right-click
				// in EditGraphControl_MouseDown.
				oCanvas.ContextMenu			= m_cmEditView;

				// These items are hooked straight to this canvas's handlers. Every call adds
				// another subscription, so ClearCurrProject must remove them before the next page
				// is made, or one click would also reach older canvases.
				m_cmiDiagramLink.Click		+= new EventHandler(oCanvas.OnNewConnection);
				m_cmiDiagramDelete.Click	+= new EventHandler(oCanvas.OnDelete);

				m_oCurrEditGraphControl		= oCanvas;
			
				// Each page gets its own DiagramManager, so the previous one's diagrams, ids and
				// error list are dropped with it.
				m_oMainDiagramManager		= new DiagramManager(oCanvas);

				Panel panelMain				= new Panel();
				panelMain.BorderStyle		= BorderStyle.Fixed3D;
				// The panel starts at the visible edit area size; m_pnlEditPanel_Resize later
				// grows it, but never shrinks it.
				panelMain.Size				= new Size(m_pnlEditPanel.Width, m_pnlEditPanel.Height);
				panelMain.AutoScroll		= false;
				panelMain.Controls.Add(oCanvas);
				
				m_pnlEditPanel.Controls.Add(panelMain);
			}
			catch(Exception e)
			{
				Debug.WriteLine(e.StackTrace);
				// The exception goes on to the caller; the New and Open handlers catch it and show
				// a message box.
				throw e;
			}
		}

		/// <summary>
		/// Resets the project manager, clears the tree and error list, disposes the canvas pages
		/// and detaches the shared menu items from the old canvas.
		/// </summary>
		private void ClearCurrProject()
		{
			m_oMainProjectManager.Init();
			m_oMainDiagramManager			= null;
			m_tvProjectView.Nodes.Clear();
			m_lvErrorList.Items.Clear();
			// Disposing a child control also removes it from the Controls collection. Walking from
			// the last index down keeps the unvisited indexes valid; a forward loop would skip
			// every second control.
			for (int i = m_pnlEditPanel.Controls.Count - 1; i >= 0; i--)
			{
				m_pnlEditPanel.Controls[i].Dispose();
			}
			if ( m_oCurrEditGraphControl != null )
			{
				// Removal works with a new delegate because delegate equality compares target
				// object and method, so it matches the one added in CreateEditPage.
				m_cmiDiagramLink.Click		-= new EventHandler(m_oCurrEditGraphControl.OnNewConnection);
				m_cmiDiagramDelete.Click	-= new EventHandler(m_oCurrEditGraphControl.OnDelete);
			}
			m_oCurrEditGraphControl = null;
		}

		/// <summary>
		/// Adds a voice file to each voice-root node under the project root, unless a child with
		/// the same file name text is already there. The tree must hold a project root, since
		/// Nodes[0] is read without a check.
		/// </summary>
		public void AddVoiceNodeToProjectView(string sAudioFilePath)
		{
			ProjectNode oProjRootNode		= null;
			ProjectNode oVoiceRootNode		= null;
			bool bIsExist					= false;
			// Only the file name is kept. For example "C:\rec\hello.wav" becomes "hello.wav",
			// which is both the node text and the key compared against existing nodes.
			string sAudioFileName			= Path.GetFileName(sAudioFilePath);

			oProjRootNode					= (ProjectNode)m_tvProjectView.Nodes[0];

			for ( int i = 0; i < oProjRootNode.Nodes.Count; i++ )
			{
				oVoiceRootNode				= (ProjectNode)oProjRootNode.Nodes[i];

				if ( oVoiceRootNode.NodeType != ProjectNodeType.VoiceRoot )
					continue;
				
				for ( int j = 0; j < oVoiceRootNode.Nodes.Count; j++ )
				{
					if ( ((ProjectNode)oVoiceRootNode.Nodes[j]).Text.CompareTo(sAudioFileName) == 0 )
					{
						bIsExist			= true;
						break;
					}
				}

				if ( bIsExist == false )
				{
					ProjectNode oVoiceEleNode	= new ProjectNode(sAudioFileName, 2, 2, ProjectNodeType.VoiceElement);
					// The stored path always points into the project voice directory, whatever
					// folder the argument came from. The Delete voice item later deletes this
					// path.
					oVoiceEleNode.FilePath		= m_oMainProjectManager.VoiceDirPath + @"\" + sAudioFileName;
					AddTreeNode(oVoiceRootNode, oVoiceEleNode);
				}
			}

			return ;
		}

		/// <summary>
		/// Removes the first child whose text equals the file name from each voice root, then stops
		/// scanning that root.
		/// </summary>
		public void DeleteVoiceNodeToProjectView(string sAudioFilePath)
		{
			ProjectNode oProjRootNode		= null;
			ProjectNode oVoiceRootNode		= null;
			string sAudioFileName			= Path.GetFileName(sAudioFilePath);

			oProjRootNode					= (ProjectNode)m_tvProjectView.Nodes[0];

			for ( int i = 0; i < oProjRootNode.Nodes.Count; i++ )
			{
				oVoiceRootNode				= (ProjectNode)oProjRootNode.Nodes[i];

				if ( oVoiceRootNode.NodeType != ProjectNodeType.VoiceRoot )
					continue;
				
				for ( int j = 0; j < oVoiceRootNode.Nodes.Count; j++ )
				{
					if ( ((ProjectNode)oVoiceRootNode.Nodes[j]).Text.CompareTo(sAudioFileName) == 0 )
					{
						m_tvProjectView.Nodes.Remove(oVoiceRootNode.Nodes[j]);
						break;
					}
				}				
			}

			return ;
		}

		/// <summary>
		/// Rebuilds the voice list under the voice-root node from the project manager's current
		/// voice file list. If several children are voice roots, the last one found is used.
		/// </summary>
		public void UpdateProjectView()
		{
			ProjectNode oProjRootNode			=  (ProjectNode)m_tvProjectView.Nodes[0];
			ProjectNode oVoiceRootNode			=  null;
			foreach ( ProjectNode oNode in oProjRootNode.Nodes )
			{
				if ( oNode.NodeType == ProjectNodeType.VoiceRoot )
				{
					oVoiceRootNode				= oNode;
				}
			}

			if ( oVoiceRootNode != null )
			{
				// Clearing first means the duplicate check in AddVoiceNodeToProjectView only
				// rejects names that appear twice in the list itself.
				oVoiceRootNode.Nodes.Clear();
				string sPath				=  "";
				
				ArrayList oVoiceFileList	=  m_oMainProjectManager.GetVoiceFileList();
				foreach ( string sFile in oVoiceFileList )
				{
					// The separator here does not matter, because AddVoiceNodeToProjectView keeps
					// only Path.GetFileName of the result. "dir//a.wav" still yields "a.wav".
					sPath					=  m_oMainProjectManager.VoiceDirPath + "//" + sFile;
					this.AddVoiceNodeToProjectView(sPath);
				}
			}
		}

		/// <summary>
		/// Adds a tree node on the UI thread. Off that thread, the call is posted with BeginInvoke
		/// and runs later, so the node is not yet present when this method returns.
		/// </summary>
		private void AddTreeNode(TreeNode oParentNode, TreeNode oChildNode)
		{
			if ( this.InvokeRequired == false )
			{
				oParentNode.Nodes.Add(oChildNode);
			}
			else
			{
				TreeNodeAddDelegate oDelegate	= new TreeNodeAddDelegate(AddTreeNode);
				this.BeginInvoke(oDelegate, new object[] { oParentNode, oChildNode });
			}
		}

		/// <summary>
		/// Appends one row per BuildError: diagram name, id and message. The list is not cleared
		/// here, so callers clear it first, as BuildProject does through BuildErrorListViewClear.
		/// </summary>
		public void BuildErrorListViewShow(ArrayList oBuildErrorList)
		{
			BuildError oError			= null;
			ListViewItem oLvi			= null;
			string[] strItems			= new string[3];
			for ( int i = 0; i < oBuildErrorList.Count; i++)
			{
				oError					= (BuildError)oBuildErrorList[i];
				strItems[0]				= oError.DiagramName;
				strItems[1]				= oError.DiagramId.ToString();
				strItems[2]				= oError.Message;
				
				oLvi					= new ListViewItem(strItems);
				oLvi.Tag				= oError;

				m_lvErrorList.Items.Add(oLvi);
			}
			// Showing the panel raises VisibleChanged, which enables the splitter above it.
			m_pnlToolPanel.Visible		= true;
		}

		/// <summary>
		/// Also empties the DiagramManager's own error list, so a new build starts with no stale
		/// errors. It needs an open project.
		/// </summary>
		public void BuildErrorListViewClear()
		{
			m_oMainDiagramManager.ErrorList.Clear();
			m_lvErrorList.Items.Clear();
			m_pnlToolPanel.Visible		= false;
		}

		/// <summary>
		/// Deletes every .wav file in the player's temporary directory. A file that cannot be
		/// deleted, for example one still open, is skipped so the rest are still removed.
		/// </summary>
		public void ClearTempWaveFile()
		{
			string sWavDir				= VoicePlayFrm.TEMP_PLAY_DIR;
			string[] sFiles				= Directory.GetFiles(sWavDir, "*.wav");
			for ( int i = 0; i < sFiles.Length; i++)
			{
				try
				{
					File.Delete(sFiles[i]);
				}
				catch(Exception)
				{				
				}
			}
		}


		/// <summary>
		/// Turns the save, build, close and error-list commands and the toolbox on or off, and
		/// shows the project name in the title. A call from another thread posts itself to the UI
		/// thread and returns.
		/// </summary>
		private void SetProjectGUI(bool bIsOpenProject)
		{
			if ( this.InvokeRequired == true )
			{
				SetProjectGUIDelegete oDelegate		= new SetProjectGUIDelegete(SetProjectGUI);
				this.BeginInvoke(oDelegate, new object [] { bIsOpenProject });
				return;
			}

			if ( bIsOpenProject == true )
			{
				m_miProjectBuild.Enabled			= true;
				m_miSave.Enabled					= true;
				m_miSaveAs.Enabled					= true;
				m_miClose.Enabled					= true;
				m_oToolBox.Enabled					= true;
				m_toolbtnBuild.Enabled				= true;
				m_toolbtnSave.Enabled				= true;
				m_miBuildErrorListView.Enabled		= true;
				this.Text							= "Smart IVR Editor [" + m_oMainProjectManager.Name + "]";
			}
			else
			{
				m_miProjectBuild.Enabled			= false;
				m_miSave.Enabled					= false;
				m_miSaveAs.Enabled					= false;
				m_miClose.Enabled					= false;
				m_oToolBox.Enabled					= false;
				m_toolbtnBuild.Enabled				= false;
				m_toolbtnSave.Enabled				= false;
				m_miBuildErrorListView.Enabled		= false;
				
				((ToolBoxItem)m_oToolBox[0]).Selected = true;
				m_oToolBox[0].SelectedItemIndex		= 0;
				this.Text							= "Smart IVR Editor";
			}
		}

		/// <summary>
		/// Returns false and writes nothing when DiagramManager build errors or PostBuildWork
		/// checks report problems; both lists are then shown. On success it deletes unreferenced
		/// voice files, writes the same XML to index.vxml and index.sav, registers both, saves the
		/// project file and refreshes the tree.
		/// </summary>
		public bool BuildProject()
		{
			try
			{
				this.BuildErrorListViewClear();
				// The argument is true here and false in SaveProject; that flag is the only
				// difference between the XML built for a build and for a plain save.
				XmlDocument oXmlDocIndex	= m_oMainDiagramManager.BuildVxml(true);
				ArrayList oPostbuildList	= this.PostBuildWork();
				if ( m_oMainDiagramManager.ErrorList.Count > 0 || oPostbuildList.Count > 0 )
				{
					this.BuildErrorListViewShow(m_oMainDiagramManager.ErrorList);
					this.BuildErrorListViewShow(oPostbuildList);
					return false;
				}

				int nRefCount				= 0;
				string sRemoveFilePath		= "";
				ArrayList oVoiceFileList	=  m_oMainProjectManager.GetVoiceFileList();
				foreach ( string sFile in oVoiceFileList )
				{
					// References are counted by the name without extension, so "hello.wav" is
					// looked up as "hello". A count of zero deletes the file from the project.
					nRefCount				=  m_oMainDiagramManager.GetMentRefrenceDiagramCount(Path.GetFileNameWithoutExtension(sFile));
					if ( nRefCount == 0 )
					{
						sRemoveFilePath		= m_oMainProjectManager.VoiceDirPath + @"\" + sFile;
						m_oMainProjectManager.DeleteAudioFileToProject(sRemoveFilePath);
					}
				}

				string sVxmlFilePath		= m_oMainProjectManager.DocDirPath + @"\" + "index.vxml";
				string sSaveFilePath		= m_oMainProjectManager.DocDirPath + @"\" + "index.sav";
				
				// Both files get the same indented UTF-8 content. Each writer is closed before the
				// next file is opened so the data is flushed.
				XmlTextWriter oTxtWriter	= new XmlTextWriter(sVxmlFilePath, System.Text.Encoding.UTF8);
				oTxtWriter.Formatting		= Formatting.Indented;
				oXmlDocIndex.WriteTo(oTxtWriter);
				oTxtWriter.Close();

				oTxtWriter					= new XmlTextWriter(sSaveFilePath, System.Text.Encoding.UTF8);
				oTxtWriter.Formatting		= Formatting.Indented;
				oXmlDocIndex.WriteTo(oTxtWriter);
				oTxtWriter.Close();

				m_oMainProjectManager.UpdateVxmlFileToProject("index.vxml");
				m_oMainProjectManager.UpdateVxmlFileToProject("index.sav");

				m_oMainProjectManager.SaveProjectFile();

				// Rebuilds the voice list so files deleted above drop out of the tree.
				this.UpdateProjectView();

				return true;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Checks two things and returns them as BuildErrors. First, each voice file named by a
		/// MentPlayable diagram must be in the project voice list. Second, each listed voice file
		/// must exist in the voice directory on disk. Errors of the second kind use "General" and
		/// id -1, since no diagram owns them.
		/// </summary>
		public ArrayList PostBuildWork()
		{
			ArrayList nErrList				= new ArrayList();
			MentPlayable oMentPlayable		= null;
			ArrayList oMentList				= null;
			string sErr						= null;
			foreach (BaseDiagram oDiagram in m_oMainDiagramManager.DiagramList)
			{
				oMentPlayable				= oDiagram as MentPlayable;
				if ( oMentPlayable == null )
					continue;

				oMentList					= oMentPlayable.GetMentList();
				foreach ( string sVoiceFileName in oMentList )
				{
					if ( !m_oMainProjectManager.IsContainVoiceFile(sVoiceFileName) )
					{
						sErr				= "Specified voice file (" + sVoiceFileName + ") does not exist in project voice list";
						nErrList.Add(new BuildError(oDiagram.DisplayName, oDiagram.ID, sErr));
					}
				}
			}

			string sSelVoiceFilePath		= null;
			ArrayList oVoiceList			= m_oMainProjectManager.GetVoiceFileList();
			foreach ( string sVoiceFileName in oVoiceList )
			{
				sSelVoiceFilePath			= m_oMainProjectManager.VoiceDirPath + @"\" + sVoiceFileName;
				if ( !File.Exists(sSelVoiceFilePath) )
				{
					sErr				= "Voice file (" + sVoiceFileName + ") in project voice list does not exist in project voice directory";
					nErrList.Add(new BuildError("General", -1, sErr));
				}
			}
			return nErrList;
		}

		/// <summary>
		/// Writes the current diagrams to document\index.sav under the project path, registers that
		/// file and saves the project file. Build errors on screen are cleared first, and
		/// index.vxml is left alone.
		/// </summary>
		public void SaveProject()
		{
			try
			{
				BuildErrorListViewClear();
				XmlDocument oXmlDocIndex		= m_oMainDiagramManager.BuildVxml(false);
				string sSaveFilePath			= m_oMainProjectManager.Path + @"\" + "document" + @"\" + "index.sav";

				// An empty file is created first when the file is absent; the writer below then
				// replaces its content.
				if ( !File.Exists(sSaveFilePath) )
				{
					FileStream oFs				= File.Create(sSaveFilePath);
					oFs.Close();					
				}

				XmlTextWriter oTxtWriter		= new XmlTextWriter(sSaveFilePath, System.Text.Encoding.UTF8);
				oTxtWriter.Formatting			= Formatting.Indented;
				oXmlDocIndex.WriteTo(oTxtWriter);
				oTxtWriter.Close();

				m_oMainProjectManager.UpdateVxmlFileToProject("index.sav");
				m_oMainProjectManager.SaveProjectFile();
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	
		private void EditControlGotFocus(object sender, EventArgs e)
		{
		}

		private void EditControlLostFocus(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// A right mouse button press selects the node under the cursor, so the menu handlers can
		/// read SelectedNode. It then picks the context menu by node type: root gets the project
		/// menu, voice files get the voice menu, anything else or empty space gets none.
		/// </summary>
		private void m_tvProjectView_MouseDown(object sender, MouseEventArgs e)
		{
			ProjectNode oNode			=  null;
			
			if (e.Button == MouseButtons.Right)	
			{
				oNode					= (ProjectNode)m_tvProjectView.GetNodeAt(e.X, e.Y);
				m_tvProjectView.SelectedNode	= oNode;
				if ( oNode != null )
				{
					if ( oNode.NodeType == ProjectNodeType.ProjectRoot )
					{
						m_tvProjectView.ContextMenu		= m_cmProjectRoot;
					}
					else if ( oNode.NodeType == ProjectNodeType.VoiceElement )
					{
						m_tvProjectView.ContextMenu		= m_cmProjectVoiceElement;
					}
					else
					{
						m_tvProjectView.ContextMenu = null;
					}
				}
				else
				{
					m_tvProjectView.ContextMenu = null;
				}
			}
		}

		/// <summary>
		/// A left click places one diagram of the selected toolbox type at the click point, then
		/// drops back to the pointer, so each armed click places one diagram. A right click sets
		/// which context menu items are enabled for the selected entity.
		/// </summary>
		private void EditGraphControl_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				m_stpnlAppStatus.Text		= "Ready";
				Point oLocation				= new Point(e.X, e.Y);
				if (e.Button == MouseButtons.Left)	
				{
					DiagramType eSelDiagramType		= (DiagramType)m_oToolBox[0].SelectedItem.Object;

					if (eSelDiagramType != DiagramType.Unkown)	
					{
						BaseDiagram oDiagram	= m_oMainDiagramManager.CreateDiagram(eSelDiagramType);
						oDiagram.ID				= m_oMainDiagramManager.GenDiagramId();
						oDiagram.Location		= oLocation;

						m_oMainDiagramManager.RegisterDiagram(oDiagram);
						m_oToolBox[0].SelectedItemIndex		= 0;
					}
				}
				else if (e.Button == MouseButtons.Right)	
				{
					Entity oEntity				= m_oCurrEditGraphControl.SelectedEntity;
					if ( oEntity != null )
					{
						// Shapes can be linked and edited. Only the Start diagram cannot be
						// deleted, which keeps every flow with an entry point.
						if ( oEntity as ShapeBase != null )
						{
							BaseDiagram oBaseDiagram	= oEntity as BaseDiagram;
							m_cmiDiagramLink.Enabled	= true;
							m_cmiDiagramProp.Enabled	= true;
							if (oBaseDiagram.Type == DiagramType.Start)
							{
								m_cmiDiagramDelete.Enabled	= false;
							}
							else
							{
								m_cmiDiagramDelete.Enabled	= true;
							}
						}
						else if ( oEntity as Connection != null )
						{
						    // A connection can only be deleted; it has no link or property
						    // actions.
						    m_cmiDiagramLink.Enabled	= false;
							m_cmiDiagramDelete.Enabled	= true;
							m_cmiDiagramProp.Enabled	= false;
						}
						else
						{
							m_cmiDiagramLink.Enabled	= false;
							m_cmiDiagramDelete.Enabled	= false;
							m_cmiDiagramProp.Enabled	= false;
						}
					}
					else
					{
						m_cmiDiagramLink.Enabled	= false;
						m_cmiDiagramDelete.Enabled	= false;
						m_cmiDiagramProp.Enabled	= false;
					}
				}

			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				throw ex;
			}
		}

		/// <summary>
		/// A double click opens the same property editor as the Properties context item.
		/// </summary>
		private void EditGraphControl_DoubleClick(object sender, EventArgs e)
		{
			this.m_cmiDiagramProp_Click(sender, e);
		}

		/// <summary>
		/// The Delete key follows the context menu's Delete path. The canvas's OnDelete and
		/// m_cmiDiagramDelete_Click are both subscribed to that menu item, and the Start diagram is
		/// refused with a warning.
		/// </summary>
		private void EditGraphControl_KeyUp(object sender, KeyEventArgs e)
		{
			if ( m_oCurrEditGraphControl == null )
				return;
			if ( e.KeyCode == Keys.Delete )
			{
				BaseDiagram oBaseDiagram		= m_oCurrEditGraphControl.SelectedEntity as BaseDiagram;
				if ( oBaseDiagram != null && oBaseDiagram.Type == DiagramType.Start )
				{
					MessageBox.Show(this, "You can not delete start diagram " , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					m_oCurrEditGraphControl.OnDelete(sender, e);
					this.m_cmiDiagramDelete_Click(sender, e);
				}
			}
		}


		/// <summary>
		/// Accepts only drag data that carries a DiagramType, which m_oToolBox_OnBeginDragDrop
		/// supplies, so other drops show the no-drop cursor.
		/// </summary>
		private void EditGraphControl_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DiagramType)))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// The drop point arrives in screen coordinates and PointToClient turns it into canvas
		/// coordinates. With the canvas origin at screen (300,200), a drop at (450,260) places the
		/// diagram at (150,60).
		/// </summary>
		private void EditGraphControl_DragDrop(object sender, DragEventArgs e)
		{
			DiagramType eDiagramType	= (DiagramType)e.Data.GetData(typeof(DiagramType));
			
			BaseDiagram oBaseDiagram	= m_oMainDiagramManager.CreateDiagram(eDiagramType);
			oBaseDiagram.ID				= m_oMainDiagramManager.GenDiagramId();
			oBaseDiagram.Location		= m_oCurrEditGraphControl.PointToClient(new Point(e.X, e.Y));

			m_oMainDiagramManager.RegisterDiagram(oBaseDiagram);
		}

		/// <summary>
		/// Removes the selected diagram from the DiagramManager. Connections are not BaseDiagrams
		/// and are left to the canvas's own OnDelete.
		/// </summary>
		private void m_cmiDiagramDelete_Click(object sender, EventArgs e)
		{
			BaseDiagram oBaseDiagram			=  m_oCurrEditGraphControl.SelectedEntity as BaseDiagram;
			if ( oBaseDiagram != null)
			{
				m_oMainDiagramManager.RemoveDiagram(oBaseDiagram);
			}
		}

		/// <summary>
		/// Opens the property editor that matches the selected diagram's type. The Menu, GetNumber,
		/// Play and CallConnect editors also get the form and project manager; the others get only
		/// the diagram. Failures appear in a message box and are not rethrown.
		/// </summary>
		private void m_cmiDiagramProp_Click(object sender, EventArgs e)
		{
			try
			{
				BaseDiagram oBaseDiagram = m_oCurrEditGraphControl.SelectedEntity as BaseDiagram;
				if ( oBaseDiagram != null )
				{
					switch ( oBaseDiagram.Type )
					{
						case DiagramType.Start:
						{
							BaseDiagram oStart	= oBaseDiagram;
							if ( oStart != null )
							{
								BasicPropEditor	oFrm	= new BasicPropEditor(oStart);
								oFrm.Text				= "Start Diagram";
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Menu:
						{
							MenuDiagram oDiagram	= oBaseDiagram as MenuDiagram;
							if ( oDiagram != null )
							{
								MenuPropEditor oFrm	= new MenuPropEditor(this, oDiagram, m_oMainProjectManager);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.GetNumber:
						{
							GetNumDiagram oDiagram	= oBaseDiagram as GetNumDiagram;
							if ( oDiagram != null )
							{
								GetNumPropEditor oFrm	= new GetNumPropEditor(this, oDiagram, m_oMainProjectManager);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Play:
						{
							PlayDiagram oDiagram	= oBaseDiagram as PlayDiagram;
							if ( oDiagram != null )
							{
								PlayPropEditor oFrm	= new PlayPropEditor(this, oDiagram, m_oMainProjectManager);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Transfer:
						{
							TransferDiagram oDiagram	= oBaseDiagram as TransferDiagram;
							if ( oDiagram != null )
							{
								TransferPropEditor oFrm		= new TransferPropEditor(oDiagram);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Processing:
						{
							CallApiDiagram oDiagram		= oBaseDiagram as CallApiDiagram;
							if ( oDiagram != null )
							{
								CallAPIPropEditor oFrm		= new CallAPIPropEditor(oDiagram);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Radius:
						{
							RadiusDiagram oDiagram		= oBaseDiagram as RadiusDiagram;
							if ( oDiagram != null )
							{
								RadiusPropEditor oFrm		= new RadiusPropEditor(oDiagram);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.CallConnect:
						{
							CallConnectDiagram oDiagram			= oBaseDiagram as CallConnectDiagram;
							if ( oDiagram != null )
							{
								CallConnectPropEditor oFrm		= new CallConnectPropEditor(this, oDiagram, m_oMainProjectManager);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Goto:
						{
							GotoDiagram oDiagram			= oBaseDiagram as GotoDiagram;
							if ( oDiagram != null )
							{
								GotoPropEditor oFrm		= new GotoPropEditor(oDiagram);
								oFrm.ShowDialog(this);	
							}
							break;
						}
						case DiagramType.Disconnect:
						{
							BaseDiagram oDisconnect	= oBaseDiagram;
							if ( oDisconnect != null )
							{
								BasicPropEditor	oFrm	= new BasicPropEditor(oDisconnect);
								oFrm.Text				= "Disconnect Diagram";
								oFrm.ShowDialog(this);	
							}
							break;
						}
					}

					// Repaints after the modal editor closes so any changed properties are drawn.
					if ( m_oCurrEditGraphControl != null )
					{
						m_oCurrEditGraphControl.Refresh();			
					}
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only the root node has properties. When the dialog returns OK and reports a change, they
		/// are saved and the root node text and window title take the new name.
		/// </summary>
		private void m_cmiProjectProp_Click(object sender, EventArgs e)
		{
			try
			{
				if ( m_tvProjectView.SelectedNode != null )
				{
					ProjectNode oSelProjNode	= (ProjectNode)m_tvProjectView.SelectedNode;
					if ( oSelProjNode.NodeType == ProjectNodeType.ProjectRoot )
					{
						ProjectPropFrm oFrm		= new ProjectPropFrm(m_oMainProjectManager);
						if ( oFrm.ShowDialog() == DialogResult.OK )
						{
							if ( oFrm.Changed == true )
							{
								m_oMainProjectManager.UpdateProjectProperty();
								oSelProjNode.Text				= m_oMainProjectManager.Name;
								this.Text						= "Smart IVR Editor [" + m_oMainProjectManager.Name + "]";
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.StackTrace);
				throw ex;
			}
		}

		private void m_cmiAddVoice_Click(object sender, EventArgs e)
		{
		}

		private void m_cmiNewVoice_Click(object sender, EventArgs e)
		{
		 	VoiceRecordFrm oNewVoiceFrm		= new VoiceRecordFrm();
			oNewVoiceFrm.Owner				= this;
			oNewVoiceFrm.ShowDialog(this);			
		}

		/// <summary>
		/// Builds the path from the voice directory and node text, and checks that the file exists
		/// before opening a modeless player owned by this form.
		/// </summary>
		private void m_cmiPlay_Click(object sender, EventArgs e)
		{
			if ( m_tvProjectView.SelectedNode != null )
			{
                ProjectNode oSelProjNode	= (ProjectNode)m_tvProjectView.SelectedNode;

				if ( oSelProjNode.NodeType == ProjectNodeType.VoiceElement )
				{
					string sSelVoiceFilePath	= m_oMainProjectManager.VoiceDirPath + @"\" + oSelProjNode.Text;
					if ( File.Exists(sSelVoiceFilePath) )
					{
						VoicePlayFrm oPlayFrm	= new VoicePlayFrm(sSelVoiceFilePath);
						oPlayFrm.Owner			= this;
						oPlayFrm.Show();
					}
					else
					{
						MessageBox.Show(this, "voice file does not exist in project directory", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// After confirmation, deletes the file at the node's FilePath through the project manager,
		/// then removes the node from the tree.
		/// </summary>
		private void m_cmiDeleteVoice_Click(object sender, EventArgs e)
		{
			if ( m_tvProjectView.SelectedNode != null )
			{
				ProjectNode oSelProjNode	= (ProjectNode)m_tvProjectView.SelectedNode;
				if ( oSelProjNode.NodeType == ProjectNodeType.VoiceElement )
				{
					if( MessageBox.Show(this, "Do you want to delete voice file?", "Voice File Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
					{
						m_oMainProjectManager.DeleteAudioFileToProject(oSelProjNode.FilePath);
						oSelProjNode.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Opens a modal property dialog for the selected voice file, found in the project voice
		/// directory.
		/// </summary>
		private void m_cmiPropVoice_Click(object sender, EventArgs e)
		{
			if ( m_tvProjectView.SelectedNode != null )
			{
				ProjectNode oSelProjNode	= (ProjectNode)m_tvProjectView.SelectedNode;
				if ( oSelProjNode.NodeType == ProjectNodeType.VoiceElement )
				{
					string sPath			= m_oMainProjectManager.VoiceDirPath + @"\" + oSelProjNode.Text;
					VoicePropFrm oFrm		= new VoicePropFrm(sPath);
					oFrm.ShowDialog(this);
				}
			}
		}
		
		/// <summary>
		/// The new project dialog comes first, so cancelling it leaves the current project
		/// untouched. After that the old project is offered for saving (yes or no only), cleared,
		/// and replaced by the new root node, canvas and Start diagram.
		/// </summary>
		private void m_miNewProject_Click(object sender, EventArgs e)
		{
			try
			{
				NewProjectFrm oFrm		= new NewProjectFrm();
				if (oFrm.ShowDialog(this) == DialogResult.OK)
				{
					if (m_oMainProjectManager.ProjectOpen)
					{
						if (MessageBox.Show("Do you want to save current project?", "Project Save",	MessageBoxButtons.YesNo,	MessageBoxIcon.Question) == DialogResult.Yes)
						{
							this.SaveProject();
						}
					}

					this.ClearCurrProject();

					ProjectNode oProjectNode	= m_oMainProjectManager.CreateNewProject(oFrm.ProjectName, oFrm.ProjectPath, oFrm.ProjectDescription);
					oProjectNode.ExpandAll();
					m_tvProjectView.Nodes.Add(oProjectNode);
					this.CreateEditPage("index");

					BaseDiagram oStartDiagram     = m_oMainDiagramManager.CreateDiagram(DiagramType.Start);
					oStartDiagram.ID              = m_oMainDiagramManager.GenDiagramId();
					// The Start diagram sits a third of the way across, 10 pixels down; a
					// 750-pixel-wide canvas puts it at (250,10).
					oStartDiagram.Location        = new Point(m_oCurrEditGraphControl.Width/3, 10);					
					m_oMainDiagramManager.RegisterDiagram(oStartDiagram);
                    
					this.SetProjectGUI(true);
				}
			}
			catch(Exception eMain)
			{
				Debug.WriteLine(eMain.StackTrace);
				MessageBox.Show(this, eMain.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same sequence as New, but the root node comes from the chosen .prj file. Diagrams are
		/// loaded from document\index.sav beside that file, or a lone Start diagram is created when
		/// it is absent.
		/// </summary>
		private void m_miOpen_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_oProjectLoadDlg.ShowDialog(this) == DialogResult.OK)
				{
					if (m_oMainProjectManager.ProjectOpen)
					{
						if (MessageBox.Show("Do you want to save current project?", "Project Save",	MessageBoxButtons.YesNo,	MessageBoxIcon.Question) == DialogResult.Yes)
						{
							this.SaveProject();
						}
					}

					this.ClearCurrProject();
					ProjectNode oProjectNode		= m_oMainProjectManager.OpenProject(m_oProjectLoadDlg.FileName);
					oProjectNode.ExpandAll();
					m_tvProjectView.Nodes.Add(oProjectNode);
					this.CreateEditPage("index");

					string sIndexSavPath			= System.IO.Directory.GetParent(m_oProjectLoadDlg.FileName).FullName + @"\document\index.sav";
					m_stpnlAppStatus.Text			= "Loading " + sIndexSavPath ;
					if (File.Exists(sIndexSavPath))
					{
						m_oMainDiagramManager.LoadVxml(sIndexSavPath);
					}
					else
					{
						BaseDiagram oBaseDiagram	= m_oMainDiagramManager.CreateDiagram(DiagramType.Start);
						oBaseDiagram.ID				= m_oMainDiagramManager.GenDiagramId();
						oBaseDiagram.Location		= new Point(m_oCurrEditGraphControl.Width/3, 10);					
						m_oMainDiagramManager.RegisterDiagram(oBaseDiagram);
					}
					this.SetProjectGUI(true);
					m_stpnlAppStatus.Text			= "Ready";
				}
			}
			catch(Exception ex)
			{
				// Version and XML errors leave a half-loaded project, so the UI and state are
				// reset before the message box. Other errors only show the message.
				if ( ex is IncorrectVersionException || ex is System.Xml.XmlException )
				{
					SetProjectGUIDelegete oDelegate	= new SetProjectGUIDelegete(SetProjectGUI);
					// The delegate's BeginInvoke runs SetProjectGUI on a thread-pool thread. There
					// InvokeRequired is true, so it posts itself back to the UI thread and the
					// reset happens asynchronously.
					oDelegate.BeginInvoke(false, null, null);
					ClearCurrProject();
					m_stpnlAppStatus.Text			= "Ready";
				}

				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Offers to save, resets the UI through the same asynchronous path as Open's error
		/// handling, and clears the project.
		/// </summary>
		private void m_miClose_Click(object sender, EventArgs e)
		{
			try
			{
				if (MessageBox.Show("Do you want to save this project?", "Project Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.SaveProject();
				}
				SetProjectGUIDelegete oDelegate		= new SetProjectGUIDelegete(SetProjectGUI);
				oDelegate.BeginInvoke(false, null, null);
				this.ClearCurrProject();

			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A false result already shows the error list, so only success needs a message here.
		/// </summary>
		private void m_miProjectBuild_Click(object sender, EventArgs e)
		{
			try
			{
				if ( this.BuildProject() )
				{
					MessageBox.Show(this, "Project build succeed", "Build Success", MessageBoxButtons.OK, MessageBoxIcon.Information);	
					m_stpnlAppStatus.Text				= "Built"; 
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void m_miSave_Click(object sender, EventArgs e)
		{
			try
			{
				SaveProject();
				m_stpnlAppStatus.Text		= "Saved"; 
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies the project folder to a new location and switches the manager to it. Top-level
		/// files are renamed after the target folder, and files one level down are copied by name.
		/// When the target equals the current path, copying is skipped after an overwrite prompt,
		/// and only the properties and document are saved.
		/// </summary>
		private void m_miSaveAs_Click(object sender, EventArgs e)
		{

			try
			{
				NewProjectFrm oFrm		= new NewProjectFrm();
				oFrm.ProjectName		= m_oMainProjectManager.Name;
				oFrm.ProjectDescription	= m_oMainProjectManager.Description;
				oFrm.Text				= "Save As";
				if ( oFrm.ShowDialog(this) == DialogResult.OK )
				{
					string[] oDirs		= null;
					string[] oFiles		= null;
					string sDestPrjPath	= string.Empty;
					string sDestPath	= string.Empty;
					string sDestFile	= string.Empty;

					sDestPrjPath		= oFrm.ProjectPath;
					
					if ( sDestPrjPath.Equals(m_oMainProjectManager.Path) )
					{
						if ( MessageBox.Show("Do you want to overwrite this project?", "Project Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes )
						{
							return ;
						}
					}

					if ( !Directory.Exists(sDestPrjPath) )
					{
						Directory.CreateDirectory(sDestPrjPath);
					}

					// save another project file.
					oFiles			= Directory.GetFiles(m_oMainProjectManager.Path);
					foreach ( string sFile in oFiles )
					{
						// Top-level files take the target folder's name plus their own extension:
						// "C:\p\old.prj" copied to "D:\new" becomes "D:\new\new.prj".
						sDestFile	= sDestPrjPath + @"\" + Path.GetFileName(sDestPrjPath) + Path.GetExtension(sFile);
						if ( !sDestPrjPath.Equals(m_oMainProjectManager.Path) )
							File.Copy(sFile, sDestFile , true);
					}
					
					// save another dir file
					oDirs			= Directory.GetDirectories(m_oMainProjectManager.Path);
					foreach ( string sDir in oDirs )
					{
						sDestPath	= sDestPrjPath + @"\" + Path.GetFileName(sDir);
						if ( !Directory.Exists(sDestPath) )
						{
							Directory.CreateDirectory(sDestPath);
						}

						// Only files directly inside each subdirectory are copied; deeper folders
						// are not walked.
						oFiles			= Directory.GetFiles(sDir);
						foreach ( string sFile in oFiles )
						{
							sDestFile	= sDestPath + @"\" + Path.GetFileName(sFile);
							if ( !sDestPrjPath.Equals(m_oMainProjectManager.Path) )
								File.Copy(sFile, sDestFile , true);
						}
					}

					// update project info
					m_oMainProjectManager.Name				= oFrm.ProjectName;
					m_oMainProjectManager.Description		= oFrm.ProjectDescription;
					m_oMainProjectManager.Path				= oFrm.ProjectPath;

					// The manager must hold the new path before SaveProject, so index.sav is
					// written into the copied project.
					m_oMainProjectManager.UpdateProjectProperty();

					// update document
					this.SaveProject();

					this.UpdateProjectView();
					this.Text = "Smart IVR Editor [" + m_oMainProjectManager.Name + "]";
					m_tvProjectView.Nodes[0].Text			= m_oMainProjectManager.Name;

					m_stpnlAppStatus.Text								= "Saved"; 
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Close raises MainForm_Closing, which asks whether to save an open project.
		/// </summary>
		private void m_miExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Without transfer settings, this warns and opens the connection dialog, then checks
		/// again, so dismissing the dialog unconfigured stops here. The wait cursor covers only the
		/// transfer window's construction, and the tree tab is shown first when the project has a
		/// name.
		/// </summary>
		private void m_miUpDownProject_Click(object sender, EventArgs e)
		{
			if ( !m_oMainProjectManager.IsTransferConfig )
			{
				MessageBox.Show("Please configure call manager connection information", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				SoftPBXForm oFrm	= new SoftPBXForm(m_oMainProjectManager);
				oFrm.ShowDialog(this);
			}

			if ( m_oMainProjectManager.IsTransferConfig )
			{
                if ( m_oMainProjectManager.Name.Length > 0 )
					m_oToolBox.SelectedTabIndex			= 1;
				m_stpnlAppStatus.Text					= "Upload"; 
				this.Cursor								= Cursors.WaitCursor;

				ProjectTransferForm oFrm					= new ProjectTransferForm(this, m_oMainProjectManager);
				oFrm.Owner								= this;
				this.Cursor								= Cursors.Default;
				oFrm.ShowDialog(this);	

				m_stpnlAppStatus.Text					= "Ready"; 
			}
		}

		/// <summary>
		/// Same configure-then-recheck flow as project transfer, opening the voice transfer window
		/// instead.
		/// </summary>
		private void m_miUpDownAudioFile_Click(object sender, EventArgs e)
		{
			if ( !m_oMainProjectManager.IsTransferConfig )
			{
				MessageBox.Show("Please configure call manager connection information", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				SoftPBXForm oFrm	= new SoftPBXForm(m_oMainProjectManager);
				oFrm.ShowDialog(this);
			}

			if ( m_oMainProjectManager.IsTransferConfig )
			{
				m_stpnlAppStatus.Text					= "Upload"; 
				this.Cursor								= Cursors.WaitCursor;

				VoiceTransferFrm oFrm					= new VoiceTransferFrm(this, m_oMainProjectManager);
				oFrm.Owner								= this;
				this.Cursor								= Cursors.Default;
				oFrm.ShowDialog(this);	
				
				m_stpnlAppStatus.Text					= "Ready"; 
			}
		}

		private void m_miFTPConf_Click(object sender, EventArgs e)
		{
			SoftPBXForm oFrm							= new SoftPBXForm(m_oMainProjectManager);
			oFrm.ShowDialog(this);	
		}

		/// <summary>
		/// Two steps: the first dialog collects files, target directory and conversion type, and
		/// only an OK result starts the progress dialog.
		/// </summary>
		private void m_miTransCoding_Click(object sender, EventArgs e)
		{
            VoiceTranscodingFrm oFrm = new VoiceTranscodingFrm();
			if ( oFrm.ShowDialog(this) == DialogResult.OK )
			{
				VoiceTranscodingProcessFrm oProFrm	= new VoiceTranscodingProcessFrm(this, oFrm.TransFileList, oFrm.DestDir, oFrm.TransType);
				oProFrm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Interval is never set, so the Windows Forms default of 100 ms applies and the clock text
		/// is rewritten about ten times a second.
		/// </summary>
		private void m_otimer_Tick(object sender, EventArgs e)
		{
			m_stpnlTime.Text			= DateTime.Now.ToString();
		}

		/// <summary>
		/// The menu check mark drives both the panel and its splitter.
		/// </summary>
		private void m_miBuildErrorListView_Click(object sender, EventArgs e)
		{
			m_miBuildErrorListView.Checked			= ! m_miBuildErrorListView.Checked;
			m_pnlToolPanel.Visible					= m_miBuildErrorListView.Checked;
			m_splErrorList.Enabled					= m_miBuildErrorListView.Checked;
		}

		private void m_miToolbarView_Click(object sender, EventArgs e)
		{
			m_miToolbarView.Checked					= ! m_miToolbarView.Checked;
			m_toolbarMain.Visible					= m_miToolbarView.Checked;
		}

		private void m_miAbout_Click(object sender, EventArgs e)
		{
			AboutInfoFrm oFrm						= new AboutInfoFrm();
			oFrm.ShowDialog(this);
		}

		/// <summary>
		/// Keeps the splitter enabled only while the error panel shows, including when the build
		/// methods show or hide the panel.
		/// </summary>
		private void m_pnlToolPanel_VisibleChanged(object sender, EventArgs e)
		{
			if ( m_pnlToolPanel.Visible == true )
				m_splErrorList.Enabled					= true;
			else
				m_splErrorList.Enabled					= false;
		}

		private void m_btnErrorListClose_Click(object sender, EventArgs e)
		{
			m_pnlToolPanel.Visible					= false;
			m_splErrorList.Enabled					= false;
		}

		/// <summary>
		/// Cases follow the button index in the toolbar, separators included. Indexes 3 and 5 are
		/// separators and fall to default, and 7 is the hidden voice upload button.
		/// </summary>
		private void m_toolbarMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch ( m_toolbarMain.Buttons.IndexOf(e.Button) )
			{
				case 0:
				{
					this.m_miNewProject_Click(sender, e);
					break;
				}
				case 1:
				{
					this.m_miOpen_Click(sender, e);
					break;
				}
				case 2:
				{
					this.m_miSave_Click(sender, e);
					break;
				}
				case 4:
				{
					this.m_miProjectBuild_Click(sender, e);
					break;
				}
				case 6:
				{
					this.m_miUpDownProject_Click(sender, e);
					break;
				}
				case 7:
				{
					this.m_miUpDownAudioFile_Click(sender, e);
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Only grows child panels to at least the visible size and never shrinks them. A page
		/// grown from 754x364 to 900x500 stays 900x500 after the window shrinks, and the edit
		/// panel's AutoScroll then shows scroll bars.
		/// </summary>
		private void m_pnlEditPanel_Resize(object sender, EventArgs e)
		{
			Control oCtrl		= null;
			for ( int i = 0; i < m_pnlEditPanel.Controls.Count; i++ )
			{
				oCtrl			= m_pnlEditPanel.Controls[i];
				if ( oCtrl.Width < m_pnlEditPanel.Width )
				{
					oCtrl.Width = m_pnlEditPanel.Width;
				}

				if ( oCtrl.Height < m_pnlEditPanel.Height )
				{
					oCtrl.Height = m_pnlEditPanel.Height;
				}
			}
		}

		/// <summary>
		/// Reads transfer settings from ivr.ini in the startup directory. A missing file makes the
		/// code use defaults and write a default ini. A missing or non-numeric Port makes int.Parse
		/// throw, so the catch shows a warning and the settings after it are not read.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			try
			{
				string strSettingPath			= Application.StartupPath + "\\ivr.ini";
				IniReader oIniReader			= new IniReader(strSettingPath);
				if ( File.Exists(strSettingPath) )
				{
					m_oMainProjectManager.TransferIP		= oIniReader.ReadString("Transfer", "Host");
					m_oMainProjectManager.TransferPort		= int.Parse(oIniReader.ReadString("Transfer", "Port"));
					m_oMainProjectManager.TransferId		= oIniReader.ReadString("Transfer", "Id");
					m_oMainProjectManager.TransferPass		= oIniReader.ReadString("Transfer", "Pass");
					m_oMainProjectManager.HttpId			= oIniReader.ReadString("Transfer", "HttpId");
					m_oMainProjectManager.HttpPass			= oIniReader.ReadString("Transfer", "HttpPass");
					m_oMainProjectManager.UseHttpAuth		= oIniReader.ReadBoolean("Transfer", "UseHttpAuth");
					m_oMainProjectManager.FTPPort			= oIniReader.ReadInteger("Transfer", "FtpPort");
				}
				else
				{
					m_oMainProjectManager.TransferIP		= "127.0.0.1";
					m_oMainProjectManager.TransferPort		= Constant.TRANSFER_DEFAULT_PORT;
					m_oMainProjectManager.UseHttpAuth		= true;
					oIniReader.Write("Transfer", "Host", "127.0.0.1");
					oIniReader.Write("Transfer", "Port", Constant.TRANSFER_DEFAULT_PORT);
					oIniReader.Write("Transfer", "Id", "");
					oIniReader.Write("Transfer", "Pass", "");
					oIniReader.Write("Transfer", "HttpId", "");
					oIniReader.Write("Transfer", "HttpPass", "");
					oIniReader.Write("Transfer", "UseHttpAuth", true);
					// Port 21 is the standard FTP control port.
					oIniReader.Write("Transfer", "FtpPort", 21);
				}
			}
			catch(Exception)
			{
				MessageBox.Show("can not open configuration file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Offers to save an open project on close. Cancel sets e.Cancel and keeps the window open,
		/// while Yes saves and No discards before the form closes.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( m_oMainProjectManager.ProjectOpen )
			{
				DialogResult eResult	= MessageBox.Show("Do you want to save this project ?", "Project Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if ( eResult == DialogResult.Yes )
				{
					e.Cancel						= false;
					this.SaveProject();
				}
				else if ( eResult == DialogResult.No )
				{
					e.Cancel						= false;
				}
				else if ( eResult == DialogResult.Cancel )
				{
					e.Cancel						= true;					
				}
			}
			else
			{
				e.Cancel							= false;
			}
		}

		/// <summary>
		/// Runs after the window has closed, once nothing can still be playing from the temporary
		/// directory.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			this.ClearTempWaveFile();
		}

		/// <summary>
		/// Jumps to the diagram named by the double-clicked error. When GetDiagram returns null the
		/// method returns and nothing moves. The view scrolls so the diagram sits 10 pixels from
		/// the top-left: a diagram at (400,300) scrolls to (390,290).
		/// </summary>
		private void m_lvErrorList_DoubleClick(object sender, EventArgs e)
		{
			if ( m_lvErrorList.SelectedItems.Count > 0 )
			{
				BuildError oError = m_lvErrorList.SelectedItems[0].Tag as BuildError;
                BaseDiagram oDiagram	= m_oMainDiagramManager.GetDiagram(oError.DiagramId);
				if ( oDiagram == null )
					return;
				
				m_oCurrEditGraphControl.SelectShape(oDiagram);
				m_pnlEditPanel.AutoScrollPosition	= new Point(oDiagram.X - 10, oDiagram.Y - 10);
				m_oScrollPoint						= m_pnlEditPanel.AutoScrollPosition;
			}
		}

		/// <summary>
		/// Opens the player with no file, as a modeless window owned by this form.
		/// </summary>
		private void m_miAudioPlayer_Click(object sender, EventArgs e)
		{
			VoicePlayFrm oPlayFrm				= new VoicePlayFrm();
			oPlayFrm.Owner						= this;
			oPlayFrm.Show();
		}

		/// <summary>
		/// Starts a drag only from the diagrams tab and never for the pointer item. DoDragDrop
		/// returns when the drag ends, and then the toolbox goes back to the pointer.
		/// </summary>
		private void m_oToolBox_OnBeginDragDrop(ToolBoxItem sender, PreDragDropEventArgs e)
		{
			if ( m_oToolBox.SelectedTabIndex == 0 && m_oToolBox.SelectedTab.SelectedItem != null)
			{
				if ( m_oToolBox.SelectedTab.SelectedItemIndex == 0 )
				{
					return ;
				}
				this.DoDragDrop(m_oToolBox.SelectedTab.SelectedItem.Object, DragDropEffects.Copy);
				m_oToolBox[0].SelectedItemIndex				= 0;
			}
		}

		/// <summary>
		/// Switching tabs disarms any selected diagram type.
		/// </summary>
		private void m_oToolBox_TabSelectionChanged(ToolBoxTab sender, EventArgs e)
		{
			m_oToolBox[0].SelectedItemIndex					= 0;
		}

		/// <summary>
		/// Escape disarms the selected diagram type; KeyPreview lets the form see the key even when
		/// a child control has focus.
		/// </summary>
		private void MainForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyData == Keys.Escape )
			{
				m_oToolBox[0].SelectedItemIndex				= 0;
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{

		}

		#region delegate
		public delegate void				CommonDelegate();
		/// <summary>
		/// Matches SetProjectGUI so the method can post itself to the UI thread.
		/// </summary>
		public delegate void				SetProjectGUIDelegete(bool IsOpen);
		/// <summary>
		/// Matches AddTreeNode for the same self-posting pattern.
		/// </summary>
		public delegate void				TreeNodeAddDelegate(TreeNode oParentNode, TreeNode oChildNode);
		#endregion
	}
}
