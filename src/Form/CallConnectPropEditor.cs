/*
 * Edits a call-connect diagram in a modal dialog: the called party number, disconnect digits,
 * connection-time variable, remaining-time notification, up to three notify sounds, and which
 * diagram each call result branches to. The constructor fills the combo boxes from the diagram
 * manager's variables and builds a fixed API template. It then builds the two tables from that
 * template and restores the diagram's saved APIInfo parameters, result events and PlayList into
 * the controls. On OK the input is validated, and the diagram's APIInfo and PlayList are rebuilt
 * from the controls. Newly browsed audio files are added to the project, and connection labels are
 * reset for each chosen branch target.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;
using XPTable.Models;
using NetronLight;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Call connect diagram property form
	/// </summary>
	public class CallConnectPropEditor : System.Windows.Forms.Form
	{
		#region variables

		/// <summary>
		/// Owning main window; used here to add a newly imported audio file to the project view.
		/// </summary>
		MainForm m_oFrame						= null;
		/// <summary>
		/// Diagram being edited; its DisplayName, APIInfo, PlayList and bottom connections are
		/// rewritten when OK passes validation.
		/// </summary>
		CallConnectDiagram	m_oCallConnectDiagram	= null;
		/// <summary>
		/// Taken from the edited diagram; supplies the variable list, lookup of diagrams by ID and
		/// lookup of variables by display name.
		/// </summary>
		DiagramManager		m_oDiagramManager		= null;
		ProjectManager		m_oProjectManager		= null;
		/// <summary>
		/// Template built by LoadCallConnectAPI; its result events define the branch table rows,
		/// and its name fields are copied to the diagram on OK.
		/// </summary>
		APIInfo				m_oCallConnectAPIInfo	= null;

		/// <summary>
		/// All diagrams of the manager; fills the target-diagram combo and maps a chosen display
		/// name back to a diagram ID on OK.
		/// </summary>
		ArrayList			m_oDiagramList			= null;

		private System.Windows.Forms.TextBox m_tbName;
		private System.Windows.Forms.Label m_lbName;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private XPTable.Models.TextColumn m_ColNum;
		private XPTable.Models.TextColumn m_ColSrc;
		private XPTable.Models.ButtonColumn m_ColSelectSrc;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox m_GroupCalledPartyNum;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabControl m_tabMain;
		private System.Windows.Forms.TabPage m_tpProp;
		private System.Windows.Forms.TabPage m_tpEvent;
		private XPTable.Models.ColumnModel m_oNotifyColModel;
		private XPTable.Models.TableModel m_oNotifyTableModel;
		private XPTable.Models.ColumnModel m_oBranchColModel;
		private XPTable.Models.TableModel m_oBranchTableModel;
		private XPTable.Models.TextColumn m_ColResult;
		private XPTable.Models.ComboBoxColumn m_ColTargetDiagram;
		private XPTable.Models.Table m_oNotifySoundTable;
		private XPTable.Models.Table m_oBranchTable;
		private System.Windows.Forms.ComboBox m_cbConnTime;
		private System.Windows.Forms.GroupBox m_GroupConnProp;
		private System.Windows.Forms.RadioButton m_rbUserNotifySound;
		private System.Windows.Forms.RadioButton m_rbDefaultNotifySound;
		private System.Windows.Forms.NumericUpDown m_numUpNotifyTime;
		private System.Windows.Forms.TextBox m_tbDisconnector;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox m_cbCalledParty;
		private System.Windows.Forms.CheckBox m_ckUseNotify;
		private System.Windows.Forms.ContextMenu m_cmNotifySound;
		private System.Windows.Forms.MenuItem m_cmiReset;
		private System.Windows.Forms.TextBox m_tbCalledPartyNumber;
		private System.Windows.Forms.RadioButton m_rbDynamicCalledParty;
		private System.Windows.Forms.RadioButton m_rbStaticCalledParty;
		private System.Windows.Forms.Label m_lbParameter;
		private System.Windows.Forms.Label m_lbValue;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.ComponentModel.Container components = null;

		#endregion

		#region constructor / destructor

		/// <summary>
		/// Default constructor. 
		/// </summary>
		public CallConnectPropEditor(MainForm oFrame, CallConnectDiagram oCallConnectDiagram, ProjectManager oProjectManager)
		{
			m_oFrame				= oFrame;
			m_oCallConnectDiagram	= oCallConnectDiagram;
			m_oDiagramManager		= m_oCallConnectDiagram.DiagramManager;
			m_oProjectManager		= oProjectManager;

			m_oDiagramList			= m_oDiagramManager.DiagramList;

			// Order matters: the controls must exist before the combos are filled, and the
			// template must be loaded before InitBranchTable, which makes one row per template
			// event. The restore code below needs those combo items and rows already present.
			InitializeComponent();
			InitComboBox();
			LoadCallConnectAPI();
			InitNotifyTable();
			InitBranchTable();

			m_oNotifySoundTable.HeaderRenderer	= new XPTable.Renderers.GradientHeaderRenderer();
			m_oBranchTable.HeaderRenderer		= new XPTable.Renderers.GradientHeaderRenderer();
			
			#region show existing programmed values

			m_tbName.Text				= m_oCallConnectDiagram.DisplayName;

			APIInfo				oAPIInfo		= m_oCallConnectDiagram.APIInfo;
			APIParam			oParam			= null;
			VariableInfo		oVariable		= null;

			int i = 0;
			// Each saved parameter is matched by name; a parameter without a variable is skipped,
			// so its control keeps its default.
			for ( ; i < oAPIInfo.ParamList.Count ; i++ )
			{
				oParam		= (APIParam)oAPIInfo.ParamList[i];
				oVariable	= oParam.Variable;

				if ( oVariable == null ) continue;

				if ( oParam.Name.CompareTo("calledPartyNumber") == 0 )
				{
					bool	bFound = false;

					// The match uses the item's variable Name, not its display text.
					for ( int j = 0 ; j < m_cbCalledParty.Items.Count ; j++ )
					{
						if ( ((ComboBoxItem)m_cbCalledParty.Items[j]).Name.CompareTo(oVariable.Name) == 0 )
						{
							m_cbCalledParty.SelectedIndex	= j;
							bFound							= true;
							break;
						}
					}

					// A saved value that matches no Input variable is treated as a literal number.
					// For example, "1234" checks Static, which makes the Dynamic radio's handler
					// disable the combo and enable the text box, and then puts "1234" in it.
					if ( !bFound )
					{
						m_rbStaticCalledParty.Checked	= true;
						m_tbCalledPartyNumber.Text		= oVariable.Name;
					}				
				}
				else if ( oParam.Name.CompareTo("disconnector") == 0 )
				{
					m_tbDisconnector.Text = oVariable.Name;
				}
				else if ( oParam.Name.CompareTo("time") == 0 )
				{
					// The time selection is restored only if a matching AuthorRemainingTime
					// variable is still in the list; otherwise it stays at "None".
					for ( int j = 0 ; j < m_cbConnTime.Items.Count ; j++ )
					{
						if ( ((ComboBoxItem)m_cbConnTime.Items[j]).Name.CompareTo(oVariable.Name) == 0 )
						{
							m_cbConnTime.SelectedIndex = j;
							break;
						}
					}
				}	
				else if ( oParam.Name.CompareTo("notifyTime") == 0 )
				{
					// The OK handler writes this value as decimal text; zero means notification
					// was off, so the checkbox is cleared, and its handler disables the up-down.
					m_numUpNotifyTime.Value = Decimal.Parse(oVariable.Name);
					if ( m_numUpNotifyTime.Value == 0 )
						m_ckUseNotify.Checked = false;
				}
			}

			BaseDiagram			oDiagram	= null;
			APIResultEvent		oResultEvent	= null;
			Row					oBranchRow	= null;

			// set diagram for branch
			for ( i = 0 ; i < oAPIInfo.ResultEventList.Count ; i++ )
			{
				oResultEvent = (APIResultEvent)oAPIInfo.ResultEventList[i];

				for ( int j = 0 ; j < m_oBranchTableModel.Rows.Count ; j++ )
				{
					oBranchRow = m_oBranchTableModel.Rows[j];
                    if (((string)oBranchRow.Tag).CompareTo(oResultEvent.Name) == 0)
					{
						oDiagram = m_oDiagramManager.GetDiagram(oResultEvent.ResultDiagramId);
						if ( oDiagram != null && m_oBranchTableModel.Rows[i] != null )
						{
							oBranchRow.Cells[1].Text = oDiagram.DisplayName;
						}
					}
				}
			}

			PlayInfo	oPlayInfo	= null;
			Row			oNotifyRow	= null;
			bool		bUserSpecify	= false;

			// set notify sound
			for ( i = 0 ; i < m_oCallConnectDiagram.PlayList.Count ; i++ )
			{
				oPlayInfo		= (PlayInfo)m_oCallConnectDiagram.PlayList[i];
				oNotifyRow		= m_oNotifyTableModel.Rows[i];

				// Only Source is copied into the row's PlayInfo, so OK treats restored sounds as
				// already in the project and does not import them again.
				oNotifyRow.Cells[1].Text		= oPlayInfo.Source;
				((PlayInfo)oNotifyRow.Tag).Source	= oPlayInfo.Source;

				// Any non-empty source selects User Specify; with none, the Beep option stays
				// selected.
				if ( oPlayInfo.Source.Length > 0 ) bUserSpecify = true;
			}
			
			#endregion

			#region setting for default notify sound
			// The designer already checks Beep and disables the table, so only switching to User
			// Specify actually changes state, through m_rbDefaultNotifySound_CheckedChanged.
			if ( bUserSpecify )
				m_rbUserNotifySound.Checked = true;
			else
				m_rbDefaultNotifySound.Checked = true;
			#endregion
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on explicit disposal, not from the finalizer.
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lbName = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_oNotifyColModel = new XPTable.Models.ColumnModel();
			this.m_ColNum = new XPTable.Models.TextColumn();
			this.m_ColSrc = new XPTable.Models.TextColumn();
			this.m_ColSelectSrc = new XPTable.Models.ButtonColumn();
			this.m_oNotifyTableModel = new XPTable.Models.TableModel();
			this.m_tabMain = new System.Windows.Forms.TabControl();
			this.m_tpProp = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_oNotifySoundTable = new XPTable.Models.Table();
			this.m_cmNotifySound = new System.Windows.Forms.ContextMenu();
			this.m_cmiReset = new System.Windows.Forms.MenuItem();
			this.m_rbUserNotifySound = new System.Windows.Forms.RadioButton();
			this.m_rbDefaultNotifySound = new System.Windows.Forms.RadioButton();
			this.m_GroupCalledPartyNum = new System.Windows.Forms.GroupBox();
			this.m_lbValue = new System.Windows.Forms.Label();
			this.m_lbParameter = new System.Windows.Forms.Label();
			this.m_rbStaticCalledParty = new System.Windows.Forms.RadioButton();
			this.m_rbDynamicCalledParty = new System.Windows.Forms.RadioButton();
			this.m_tbCalledPartyNumber = new System.Windows.Forms.TextBox();
			this.m_cbCalledParty = new System.Windows.Forms.ComboBox();
			this.m_GroupConnProp = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_ckUseNotify = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_numUpNotifyTime = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.m_tbDisconnector = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cbConnTime = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_tpEvent = new System.Windows.Forms.TabPage();
			this.m_oBranchTable = new XPTable.Models.Table();
			this.m_oBranchColModel = new XPTable.Models.ColumnModel();
			this.m_ColResult = new XPTable.Models.TextColumn();
			this.m_ColTargetDiagram = new XPTable.Models.ComboBoxColumn();
			this.m_oBranchTableModel = new XPTable.Models.TableModel();
			this.m_tabMain.SuspendLayout();
			this.m_tpProp.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_oNotifySoundTable)).BeginInit();
			this.m_GroupCalledPartyNum.SuspendLayout();
			this.m_GroupConnProp.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpNotifyTime)).BeginInit();
			this.m_tpEvent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).BeginInit();
			this.SuspendLayout();
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(88, 15);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(200, 21);
			this.m_tbName.TabIndex = 0;
			this.m_tbName.Text = "";
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 15);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(48, 22);
			this.m_lbName.TabIndex = 24;
			this.m_lbName.Text = "Name";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(166, 510);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 23;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(77, 510);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 22;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_oNotifyColModel
			// 
			this.m_oNotifyColModel.Columns.AddRange(new XPTable.Models.Column[] {
																					this.m_ColNum,
																					this.m_ColSrc,
																					this.m_ColSelectSrc});
			// 
			// m_ColNum
			// 
			this.m_ColNum.Text = "Num";
			this.m_ColNum.Width = 50;
			// 
			// m_ColSrc
			// 
			this.m_ColSrc.Text = "Source";
			this.m_ColSrc.Width = 170;
			// 
			// m_ColSelectSrc
			// 
			this.m_ColSelectSrc.Text = "";
			this.m_ColSelectSrc.Width = 30;
			// 
			// m_tabMain
			// 
			this.m_tabMain.Controls.Add(this.m_tpProp);
			this.m_tabMain.Controls.Add(this.m_tpEvent);
			this.m_tabMain.Location = new System.Drawing.Point(8, 45);
			this.m_tabMain.Name = "m_tabMain";
			this.m_tabMain.SelectedIndex = 0;
			this.m_tabMain.Size = new System.Drawing.Size(312, 453);
			this.m_tabMain.TabIndex = 1;
			// 
			// m_tpProp
			// 
			this.m_tpProp.Controls.Add(this.groupBox1);
			this.m_tpProp.Controls.Add(this.m_GroupCalledPartyNum);
			this.m_tpProp.Controls.Add(this.m_GroupConnProp);
			this.m_tpProp.Location = new System.Drawing.Point(4, 24);
			this.m_tpProp.Name = "m_tpProp";
			this.m_tpProp.Size = new System.Drawing.Size(304, 425);
			this.m_tpProp.TabIndex = 0;
			this.m_tpProp.Text = "Properties";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_oNotifySoundTable);
			this.groupBox1.Controls.Add(this.m_rbUserNotifySound);
			this.groupBox1.Controls.Add(this.m_rbDefaultNotifySound);
			this.groupBox1.Location = new System.Drawing.Point(16, 269);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 147);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Notify Sound";
			// 
			// m_oNotifySoundTable
			// 
			this.m_oNotifySoundTable.ColumnModel = this.m_oNotifyColModel;
			this.m_oNotifySoundTable.ContextMenu = this.m_cmNotifySound;
			this.m_oNotifySoundTable.Enabled = false;
			this.m_oNotifySoundTable.FullRowSelect = true;
			this.m_oNotifySoundTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oNotifySoundTable.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oNotifySoundTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_oNotifySoundTable.Location = new System.Drawing.Point(8, 45);
			this.m_oNotifySoundTable.Name = "m_oNotifySoundTable";
			this.m_oNotifySoundTable.NoItemsText = "";
			this.m_oNotifySoundTable.Scrollable = false;
			this.m_oNotifySoundTable.Size = new System.Drawing.Size(256, 87);
			this.m_oNotifySoundTable.TabIndex = 12;
			this.m_oNotifySoundTable.TableModel = this.m_oNotifyTableModel;
			this.m_oNotifySoundTable.CellButtonClicked += new XPTable.Events.CellButtonEventHandler(this.m_oNotifySoundTable_CellButtonClicked);
			// 
			// m_cmNotifySound
			// 
			this.m_cmNotifySound.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.m_cmiReset});
			// 
			// m_cmiReset
			// 
			this.m_cmiReset.Index = 0;
			this.m_cmiReset.Text = "Reset";
			this.m_cmiReset.Click += new System.EventHandler(this.m_cmiReset_Click);
			// 
			// m_rbUserNotifySound
			// 
			this.m_rbUserNotifySound.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbUserNotifySound.Location = new System.Drawing.Point(152, 15);
			this.m_rbUserNotifySound.Name = "m_rbUserNotifySound";
			this.m_rbUserNotifySound.Size = new System.Drawing.Size(112, 22);
			this.m_rbUserNotifySound.TabIndex = 11;
			this.m_rbUserNotifySound.Text = "User Specifiy";
			// 
			// m_rbDefaultNotifySound
			// 
			this.m_rbDefaultNotifySound.Checked = true;
			this.m_rbDefaultNotifySound.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbDefaultNotifySound.Location = new System.Drawing.Point(24, 15);
			this.m_rbDefaultNotifySound.Name = "m_rbDefaultNotifySound";
			this.m_rbDefaultNotifySound.Size = new System.Drawing.Size(96, 22);
			this.m_rbDefaultNotifySound.TabIndex = 10;
			this.m_rbDefaultNotifySound.TabStop = true;
			this.m_rbDefaultNotifySound.Text = "Beep";
			this.m_rbDefaultNotifySound.CheckedChanged += new System.EventHandler(this.m_rbDefaultNotifySound_CheckedChanged);
			// 
			// m_GroupCalledPartyNum
			// 
			this.m_GroupCalledPartyNum.Controls.Add(this.m_lbValue);
			this.m_GroupCalledPartyNum.Controls.Add(this.m_lbParameter);
			this.m_GroupCalledPartyNum.Controls.Add(this.m_rbStaticCalledParty);
			this.m_GroupCalledPartyNum.Controls.Add(this.m_rbDynamicCalledParty);
			this.m_GroupCalledPartyNum.Controls.Add(this.m_tbCalledPartyNumber);
			this.m_GroupCalledPartyNum.Controls.Add(this.m_cbCalledParty);
			this.m_GroupCalledPartyNum.Location = new System.Drawing.Point(16, 7);
			this.m_GroupCalledPartyNum.Name = "m_GroupCalledPartyNum";
			this.m_GroupCalledPartyNum.Size = new System.Drawing.Size(272, 105);
			this.m_GroupCalledPartyNum.TabIndex = 30;
			this.m_GroupCalledPartyNum.TabStop = false;
			this.m_GroupCalledPartyNum.Text = "Called Party Number";
			// 
			// m_lbValue
			// 
			this.m_lbValue.Location = new System.Drawing.Point(16, 75);
			this.m_lbValue.Name = "m_lbValue";
			this.m_lbValue.Size = new System.Drawing.Size(48, 22);
			this.m_lbValue.TabIndex = 29;
			this.m_lbValue.Text = "Value";
			// 
			// m_lbParameter
			// 
			this.m_lbParameter.Location = new System.Drawing.Point(8, 45);
			this.m_lbParameter.Name = "m_lbParameter";
			this.m_lbParameter.Size = new System.Drawing.Size(72, 22);
			this.m_lbParameter.TabIndex = 28;
			this.m_lbParameter.Text = "Parameter";
			// 
			// m_rbStaticCalledParty
			// 
			this.m_rbStaticCalledParty.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbStaticCalledParty.Location = new System.Drawing.Point(160, 17);
			this.m_rbStaticCalledParty.Name = "m_rbStaticCalledParty";
			this.m_rbStaticCalledParty.Size = new System.Drawing.Size(88, 22);
			this.m_rbStaticCalledParty.TabIndex = 3;
			this.m_rbStaticCalledParty.Text = "Static";
			// 
			// m_rbDynamicCalledParty
			// 
			this.m_rbDynamicCalledParty.Checked = true;
			this.m_rbDynamicCalledParty.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbDynamicCalledParty.Location = new System.Drawing.Point(32, 17);
			this.m_rbDynamicCalledParty.Name = "m_rbDynamicCalledParty";
			this.m_rbDynamicCalledParty.Size = new System.Drawing.Size(88, 22);
			this.m_rbDynamicCalledParty.TabIndex = 2;
			this.m_rbDynamicCalledParty.TabStop = true;
			this.m_rbDynamicCalledParty.Text = "Dynamic";
			this.m_rbDynamicCalledParty.CheckedChanged += new System.EventHandler(this.m_rbDynamicCalledParty_CheckedChanged);
			// 
			// m_tbCalledPartyNumber
			// 
			this.m_tbCalledPartyNumber.Enabled = false;
			this.m_tbCalledPartyNumber.Location = new System.Drawing.Point(88, 75);
			this.m_tbCalledPartyNumber.Name = "m_tbCalledPartyNumber";
			this.m_tbCalledPartyNumber.Size = new System.Drawing.Size(168, 21);
			this.m_tbCalledPartyNumber.TabIndex = 5;
			this.m_tbCalledPartyNumber.Text = "";
			// 
			// m_cbCalledParty
			// 
			this.m_cbCalledParty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbCalledParty.ItemHeight = 15;
			this.m_cbCalledParty.Location = new System.Drawing.Point(88, 45);
			this.m_cbCalledParty.Name = "m_cbCalledParty";
			this.m_cbCalledParty.Size = new System.Drawing.Size(168, 23);
			this.m_cbCalledParty.TabIndex = 4;
			// 
			// m_GroupConnProp
			// 
			this.m_GroupConnProp.Controls.Add(this.groupBox2);
			this.m_GroupConnProp.Controls.Add(this.label5);
			this.m_GroupConnProp.Controls.Add(this.m_tbDisconnector);
			this.m_GroupConnProp.Controls.Add(this.label3);
			this.m_GroupConnProp.Controls.Add(this.m_cbConnTime);
			this.m_GroupConnProp.Controls.Add(this.label2);
			this.m_GroupConnProp.Location = new System.Drawing.Point(16, 119);
			this.m_GroupConnProp.Name = "m_GroupConnProp";
			this.m_GroupConnProp.Size = new System.Drawing.Size(272, 142);
			this.m_GroupConnProp.TabIndex = 29;
			this.m_GroupConnProp.TabStop = false;
			this.m_GroupConnProp.Text = "Connection Properties";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.m_ckUseNotify);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.m_numUpNotifyTime);
			this.groupBox2.Location = new System.Drawing.Point(8, 75);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 59);
			this.groupBox2.TabIndex = 33;
			this.groupBox2.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 30);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 22);
			this.label1.TabIndex = 28;
			this.label1.Text = "Remaining Time";
			// 
			// m_ckUseNotify
			// 
			this.m_ckUseNotify.Checked = true;
			this.m_ckUseNotify.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ckUseNotify.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckUseNotify.Location = new System.Drawing.Point(4, 0);
			this.m_ckUseNotify.Name = "m_ckUseNotify";
			this.m_ckUseNotify.Size = new System.Drawing.Size(192, 21);
			this.m_ckUseNotify.TabIndex = 8;
			this.m_ckUseNotify.Text = "Remaining Notification Time";
			this.m_ckUseNotify.CheckedChanged += new System.EventHandler(this.m_ckUseNotify_CheckedChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(208, 30);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 22);
			this.label4.TabIndex = 30;
			this.label4.Text = "sec";
			// 
			// m_numUpNotifyTime
			// 
			this.m_numUpNotifyTime.Location = new System.Drawing.Point(144, 30);
			this.m_numUpNotifyTime.Maximum = new System.Decimal(new int[] {
																			  120,
																			  0,
																			  0,
																			  0});
			this.m_numUpNotifyTime.Name = "m_numUpNotifyTime";
			this.m_numUpNotifyTime.Size = new System.Drawing.Size(64, 21);
			this.m_numUpNotifyTime.TabIndex = 9;
			this.m_numUpNotifyTime.Value = new System.Decimal(new int[] {
																			30,
																			0,
																			0,
																			0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(168, 52);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 23);
			this.label5.TabIndex = 31;
			this.label5.Text = "ex) **, ##, 8#";
			// 
			// m_tbDisconnector
			// 
			this.m_tbDisconnector.Location = new System.Drawing.Point(96, 52);
			this.m_tbDisconnector.Name = "m_tbDisconnector";
			this.m_tbDisconnector.Size = new System.Drawing.Size(64, 21);
			this.m_tbDisconnector.TabIndex = 7;
			this.m_tbDisconnector.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 26;
			this.label3.Text = "Disconnector";
			// 
			// m_cbConnTime
			// 
			this.m_cbConnTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbConnTime.ItemHeight = 15;
			this.m_cbConnTime.Location = new System.Drawing.Point(96, 22);
			this.m_cbConnTime.Name = "m_cbConnTime";
			this.m_cbConnTime.Size = new System.Drawing.Size(168, 23);
			this.m_cbConnTime.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 23);
			this.label2.TabIndex = 23;
			this.label2.Text = "Time";
			// 
			// m_tpEvent
			// 
			this.m_tpEvent.Controls.Add(this.m_oBranchTable);
			this.m_tpEvent.Location = new System.Drawing.Point(4, 24);
			this.m_tpEvent.Name = "m_tpEvent";
			this.m_tpEvent.Size = new System.Drawing.Size(304, 425);
			this.m_tpEvent.TabIndex = 1;
			this.m_tpEvent.Text = "Event";
			// 
			// m_oBranchTable
			// 
			this.m_oBranchTable.ColumnModel = this.m_oBranchColModel;
			this.m_oBranchTable.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oBranchTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oBranchTable.HeaderFont = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oBranchTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_oBranchTable.Location = new System.Drawing.Point(8, 15);
			this.m_oBranchTable.Name = "m_oBranchTable";
			this.m_oBranchTable.NoItemsText = "";
			this.m_oBranchTable.Size = new System.Drawing.Size(288, 187);
			this.m_oBranchTable.TabIndex = 13;
			this.m_oBranchTable.TableModel = this.m_oBranchTableModel;
			this.m_oBranchTable.BeginEditing += new XPTable.Events.CellEditEventHandler(this.m_oBranchTable_BeginEditing);
			// 
			// m_oBranchColModel
			// 
			this.m_oBranchColModel.Columns.AddRange(new XPTable.Models.Column[] {
																					this.m_ColResult,
																					this.m_ColTargetDiagram});
			// 
			// m_ColResult
			// 
			this.m_ColResult.Text = "Result";
			this.m_ColResult.Width = 150;
			// 
			// m_ColTargetDiagram
			// 
			this.m_ColTargetDiagram.Text = "Target Diagram";
			this.m_ColTargetDiagram.Width = 130;
			// 
			// CallConnectPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 552);
			this.Controls.Add(this.m_tabMain);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CallConnectPropEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Call Connect Diagram";
			this.m_tabMain.ResumeLayout(false);
			this.m_tpProp.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_oNotifySoundTable)).EndInit();
			this.m_GroupCalledPartyNum.ResumeLayout(false);
			this.m_GroupCalledPartyNum.PerformLayout();
			this.m_GroupConnProp.ResumeLayout(false);
			this.m_GroupConnProp.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numUpNotifyTime)).EndInit();
			this.m_tpEvent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region row methods

		/// <summary>
		/// Both combos start with a "None" item at index 0 and are left selecting it. The
		/// called-party list takes only Input variables, and the time list only AuthorRemainingTime
		/// variables. On OK the combo's text is resolved back to a variable through
		/// GetVariableFromDisplayName.
		/// </summary>
		private void InitComboBox()
		{
			#region called party number

			m_cbCalledParty.Items.Add(new ComboBoxItem("None", "None"));

			ArrayList		oVariableList	= m_oDiagramManager.Variables;
			VariableInfo	oVariable		= null;
			int i = 0;
			for ( ; i < oVariableList.Count ; i++ )
			{
				oVariable = (VariableInfo)oVariableList[i];
				if ( oVariable.VariableType == VariableTypes.Input )
					m_cbCalledParty.Items.Add(new ComboBoxItem(oVariable.Name, oVariable.DisplayName));
			}
			m_cbCalledParty.SelectedIndex = 0;
			
			#endregion

			#region connect time

			m_cbConnTime.Items.Add(new ComboBoxItem("None", "None"));

			for ( i = 0 ; i < oVariableList.Count ; i++ )
			{
				oVariable = (VariableInfo)oVariableList[i];
				if ( oVariable.VariableType == VariableTypes.AuthorRemainingTime )
					m_cbConnTime.Items.Add(new ComboBoxItem(oVariable.Name, oVariable.DisplayName));
			}
			m_cbConnTime.SelectedIndex = 0;
			
			#endregion
		}

		/// <summary>
		/// Load call connect API informations.
		/// </summary>
		private void LoadCallConnectAPI()
		{
			// Fixed description of the connect API. The four parameter names are the ones the
			// constructor restores and OK writes, and the eight result events become the branch
			// rows in this order. APIType and Group are not set here, so OK copies the new
			// APIInfo's own values for them.
			m_oCallConnectAPIInfo					= new APIInfo();
			m_oCallConnectAPIInfo.Name				= "CCC::CONNECT";
			m_oCallConnectAPIInfo.DisplayName		= "Call Connect";
			
			m_oCallConnectAPIInfo.ParamList.Add(new APIParam("calledPartyNumber"));
			m_oCallConnectAPIInfo.ParamList.Add(new APIParam("disconnector"));
			m_oCallConnectAPIInfo.ParamList.Add(new APIParam("time"));
			m_oCallConnectAPIInfo.ParamList.Add(new APIParam("notifyTime"));

			m_oCallConnectAPIInfo.ResultValueList.Add(new APIResult("Success", 0, true, VariableTypes.CallConnectSuccess));

			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("DISCONNECT_NORMAL", "Normal disconnect"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("DISCONNECT_CALLER", "Disconnect by caller"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("DISCONNECT_TIMEOUT", "Timeout"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("ERR_CALLEE_BUSY", "Callee busy"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("ERR_NETWORK_BUSY", "Network busy"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("ERR_NO_NUMBER", "Invalid number"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("ERR_NO_ANSWER", "No answer"));
			m_oCallConnectAPIInfo.ResultEventList.Add(new APIResultEvent("ERR_GENERAL", "Unknown Error"));
		}

		/// <summary>
		/// Make table.
		/// </summary>
		private void InitNotifyTable()
		{
			// Builds exactly three notify rows with columns for number, file name and a "..."
			// browse button. Each row's Tag holds its own PlayInfo, which browse and Reset edit
			// and which OK adds to the diagram's PlayList.
			Row		row		= null;

			#region notify sound
			row = new Row();
			m_oNotifyTableModel.Rows.Add(row);
			m_oNotifyTableModel.Rows[0].Cells.Add(new Cell("1"));
			m_oNotifyTableModel.Rows[0].Cells.Add(new Cell(""));
			m_oNotifyTableModel.Rows[0].Cells.Add(new Cell("..."));
			m_oNotifyTableModel.Rows[0].Tag = new PlayInfo();

			row = new Row();
			m_oNotifyTableModel.Rows.Add(row);
			m_oNotifyTableModel.Rows[1].Cells.Add(new Cell("2"));
			m_oNotifyTableModel.Rows[1].Cells.Add(new Cell(""));
			m_oNotifyTableModel.Rows[1].Cells.Add(new Cell("..."));
			m_oNotifyTableModel.Rows[1].Tag = new PlayInfo();

			row = new Row();
			m_oNotifyTableModel.Rows.Add(row);
			m_oNotifyTableModel.Rows[2].Cells.Add(new Cell("3"));
			m_oNotifyTableModel.Rows[2].Cells.Add(new Cell(""));
			m_oNotifyTableModel.Rows[2].Cells.Add(new Cell("..."));
			m_oNotifyTableModel.Rows[2].Tag = new PlayInfo();

			#endregion
		}
		
		/// <summary>
		/// Make table.
		/// </summary>
		private void InitBranchTable()
		{
			// One row per template event: column 0 shows the display name and column 1 the target,
			// starting at "None". The Tag holds the internal event name, used for restore matching
			// and for rebuilding events on OK.
			m_oBranchTableModel.Rows.Clear();

			for ( int i = 0  ; i < m_oCallConnectAPIInfo.ResultEventList.Count ; i++ )
			{
				APIResultEvent resultEvent = (APIResultEvent)m_oCallConnectAPIInfo.ResultEventList[i];

				m_oBranchTableModel.Rows.Add(new Row());
				m_oBranchTableModel.Rows[i].Cells.Add(new Cell(resultEvent.DisplayName));
				m_oBranchTableModel.Rows[i].Cells.Add(new Cell("None"));

				m_oBranchTableModel.Rows[i].Tag = resultEvent.Name;
			}
		}

		#endregion

		#region event methods

		/// <summary>
		/// Check validation for main property tab
		/// </summary>
		/// <returns></returns>
		private bool IsValidate()
		{
			// Checks run in order, and the first failure shows its warning and returns false. The
			// diagram name must be non-empty and alphanumeric without the listed special
			// characters. The disconnector must pass IsDTMF, and in Static mode the number must be
			// non-empty and pass IsDTMF.
			if ( m_tbName.Text.Length == 0 )
			{
				MessageBox.Show(this, "Please enter diagram name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}			
			else if ( !Constant.IsAlphabetNumberSet(m_tbName.Text) )
			{
				MessageBox.Show(this, "Diagram name must be set of alphabet or number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if ( Constant.ContainSpecificChar(m_tbName.Text) )
			{
				MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if ( !Constant.IsDTMF(m_tbDisconnector.Text) )
			{
				MessageBox.Show(this, "Only a numeric value or #,* character permitted in the disconnector value", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if ( m_rbStaticCalledParty.Checked )
			{
				if ( m_tbCalledPartyNumber.Text.Length == 0 )
				{
					MessageBox.Show(this, "Please enter called party number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

                if (!Constant.IsDTMF(m_tbCalledPartyNumber.Text))
				{
					MessageBox.Show(this, "Only a numeric value or #,* character permitted in the called party number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}

			if ( m_rbUserNotifySound.Checked )
			{
				bool		bFoundFilledCell		= false;

				// Filled notify rows must start at row 1 with no gaps. Traces: [a, "", ""] passes;
				// [a, "", c] fails at row 3 because row 2 is empty; ["", b, ""] fails at row 2
				// because nothing was filled before it. User Specify with all rows empty also
				// fails.
				for ( int i = 0 ; i < m_oNotifyTableModel.Rows.Count ; i++ )
				{
					if ( i != 0 && (!bFoundFilledCell || (m_oNotifyTableModel.Rows[i].Cells[1].Text.Length > 0 && m_oNotifyTableModel.Rows[i - 1].Cells[1].Text.Length == 0)) )
					{
						MessageBox.Show(this, "Notify sound user specified must be set in order", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);					
						return false;
					}

					if ( m_oNotifyTableModel.Rows[i].Cells[1].Text.Length > 0 )
						bFoundFilledCell = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Hanele notify time event.
		/// </summary>
		private void m_ckUseNotify_CheckedChanged(object sender, System.EventArgs e)
		{
			// When unchecked, the chosen seconds are kept, but OK saves notifyTime as 0.
			m_numUpNotifyTime.Enabled = m_ckUseNotify.Checked;
		}
		
		/// <summary>
		/// Handle use user specified notify sound event.
		/// </summary>
		private void m_rbDefaultNotifySound_CheckedChanged(object sender, System.EventArgs e)
		{
			// The two sound radios share a group box, so this one handler sees both transitions;
			// the table is editable only in User Specify mode.
			if ( m_rbDefaultNotifySound.Checked )
				m_oNotifySoundTable.Enabled = false;
			else
				m_oNotifySoundTable.Enabled = true;
		}

		/// <summary>
		/// Fill target diagram list with all diagrams except this diagram and start diagram.
		/// </summary>
		private void m_oBranchTable_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
		{
			// Rebuilt each time a target cell starts editing, so the list reflects the current
			// diagrams. It excludes this diagram and any Start diagram. OK later maps the chosen
			// text back to a diagram by comparing it with each DisplayName.
			if ( e.Editor is XPTable.Editors.ComboBoxCellEditor )
			{
				// target diagram
				if ( e.Column == 1 )
				{
					XPTable.Editors.ComboBoxCellEditor	oComboEditor		= (XPTable.Editors.ComboBoxCellEditor)e.Editor;
					oComboEditor.Items.Clear();
					oComboEditor.Items.Add("None");

					BaseDiagram	oDiagram	= null;
					for ( int i = 0 ; i < m_oDiagramList.Count ; i++ )
					{
						oDiagram	= (BaseDiagram)m_oDiagramList[i];

						// start diagram cannot be a connection target
						if ( oDiagram.ID != m_oCallConnectDiagram.ID
							&& oDiagram.Type != DiagramType.Start)
						{
							oComboEditor.Items.Add(m_oDiagramList[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handle notify sound browse button event.
		/// </summary>
		private void m_oNotifySoundTable_CellButtonClicked(object sender, XPTable.Events.CellButtonEventArgs e)
		{
			// On OK, the full path is kept in OriginalSourcePath for later import, and only the
			// file name is shown and stored as Source. Cancelling leaves the row unchanged, and
			// the dialog is disposed in both cases.
			OpenFileDialog	oOpen		= new OpenFileDialog();
			oOpen.Filter				= "Audio Files (*.wav, *.pcm ; *.g729 ; *.alaw)|*.wav;*.pcm;*.g729;*.alaw";

			if ( oOpen.ShowDialog() == DialogResult.OK )
			{
				Row			row		= e.Cell.Row;
				PlayInfo	playInfo	= (PlayInfo)row.Tag;

				playInfo.OriginalSourcePath	= oOpen.FileName;
				playInfo.Source				= Constant.GetFileNameFromPath(oOpen.FileName);
				playInfo.BargeIn			= false;

				row.Cells[1].Text			= playInfo.Source;
			}
			oOpen.Dispose();
		}

		/// <summary>
		/// Handle OK button event.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// The OK button has no DialogResult, so a failed validation keeps the dialog open with
			// the user's input intact.
			if ( IsValidate() )
			{
				// The diagram's API info and play list are emptied before everything is rebuilt
				// from the controls.
				m_oCallConnectDiagram.APIInfo.Clear();

				m_oCallConnectDiagram.PlayList.Clear();
				m_oCallConnectDiagram.DisplayName		= m_tbName.Text;
				m_oCallConnectDiagram.APIInfo.Name		= m_oCallConnectAPIInfo.Name;
				m_oCallConnectDiagram.APIInfo.DisplayName	= m_oCallConnectAPIInfo.DisplayName;
				m_oCallConnectDiagram.APIInfo.APIType		= m_oCallConnectAPIInfo.APIType; 
				m_oCallConnectDiagram.APIInfo.Group		= m_oCallConnectAPIInfo.Group;
                
				APIParam	oParam		= null;
				VariableInfo oVariable = null;
				#region called party number

				// calledPartyNumber is always written. In Dynamic mode, "None" or an unknown name
				// attaches no variable; in Static mode the typed number becomes the variable name,
				// the same form the constructor reads back when no combo item matches.
				oParam	= new APIParam("calledPartyNumber");
				if ( m_rbDynamicCalledParty.Checked )
				{
					oVariable	= m_oDiagramManager.GetVariableFromDisplayName(m_cbCalledParty.Text);
					
					if ( oVariable != null )
						oParam.Variable	= oVariable.Copy();
				}
				else
				{
					oParam.Variable		= new VariableInfo(m_tbCalledPartyNumber.Text);
				}
				m_oCallConnectDiagram.APIInfo.ParamList.Add(oParam);


				// The disconnector is written only when entered, and the time only when the combo
				// resolves to a variable.
				if (m_tbDisconnector.Text.Length > 0)
				{
					oParam	= new APIParam("disconnector");
					oVariable	= new VariableInfo(m_tbDisconnector.Text);
					oParam.Variable		= oVariable;
					m_oCallConnectDiagram.APIInfo.ParamList.Add(oParam);
				}
				

				oVariable	= m_oDiagramManager.GetVariableFromDisplayName(m_cbConnTime.Text);
				if ( oVariable != null )
				{
					oParam	= new APIParam("time");
					oParam.Variable	= oVariable.Copy();
					m_oCallConnectDiagram.APIInfo.ParamList.Add(oParam);
				}

				// notifyTime is always written: checked with 45 gives "45", and unchecked gives
				// "0", which the constructor reads as notification off.
				oParam	= new APIParam("notifyTime");

				if ( m_ckUseNotify.Checked )
				{
					oVariable	= new VariableInfo(m_numUpNotifyTime.Value.ToString());
					oParam.Variable	= oVariable;
				}
				else
				{
					oVariable	= new VariableInfo("0");
					oParam.Variable	= oVariable;
				}
				m_oCallConnectDiagram.APIInfo.ParamList.Add(oParam);
				#endregion

				#region set notify sound

				// With Beep selected the PlayList stays empty, which the constructor reads back as
				// Beep.
				m_oCallConnectDiagram.PlayList.Clear();

				// user specified
				if ( m_rbUserNotifySound.Checked )
				{
					PlayInfo	oPlayInfo	= null;
					string		strPath		= string.Empty;			
					string		strLocalPath	= string.Empty;			

					for ( int i = 0 ; i < m_oNotifyTableModel.Rows.Count ; i++ )
					{
						// Rows are read until the first empty source; validation has already
						// ensured the filled rows are contiguous.
						if ( m_oNotifyTableModel.Rows[i].Cells[1].Text.Length == 0 ) break;
						oPlayInfo		= (PlayInfo)m_oNotifyTableModel.Rows[i].Tag;
						// Only sounds browsed in this session carry an original path. If the
						// project already has that file, the user may overwrite the copy in
						// VoiceDirPath; the copy is skipped when the chosen file is that same
						// local file. A newly added file also gets a node in the project view.
						if ( oPlayInfo.OriginalSourcePath.Length > 0 )
						{
							strPath		= oPlayInfo.OriginalSourcePath;
							if ( !m_oProjectManager.AddAudioFileToProject(strPath) )
							{
								if ( MessageBox.Show(this, "Project already contains audio file user specified, Do you want to update audio file?", "Error", 
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
								{		
									strLocalPath	= m_oProjectManager.VoiceDirPath+"\\"+oPlayInfo.Source;
									
									if ( strLocalPath.CompareTo(strPath) != 0 )
										System.IO.File.Copy(strPath, strLocalPath, true);
								}
							}		
							else
								m_oFrame.AddVoiceNodeToProjectView(strPath);

							// Clearing the path marks the sound as imported, so the file is not
							// added again.
							oPlayInfo.OriginalSourcePath = "";
						}
						m_oCallConnectDiagram.PlayList.Add(oPlayInfo);
					}
				}				
				#endregion

				#region set diagram for branch

				string			strSelectedDiaName			= "";
				NetronLight.Connection	oConnection			= null;

				int				nDiagramId					= -1;
				APIResultEvent	oResultEvent				= null;
				BaseDiagram		oDiagram					= null;

				// All bottom-attached connection labels are blanked first; SetEventConnection
				// below labels the connection for each event that has a target.
				ArrayList		lines	= m_oCallConnectDiagram.GetBottomAttachedConnectionList();
				for ( int i = 0 ; i < lines.Count ; i++ )
				{
					oConnection	= (NetronLight.Connection)lines[i];
					oConnection.Text	= "";
				}

				Row	oBranchRow	= null;
				// Only rows whose target is not "None" become result events. The first diagram
				// whose display name equals the chosen text supplies the ID.
				for ( int i = 0 ; i < m_oBranchTableModel.Rows.Count ; i++ )
				{
					oBranchRow			= m_oBranchTableModel.Rows[i];
                    oResultEvent = new APIResultEvent((string)oBranchRow.Tag);
					oResultEvent.DisplayName = oBranchRow.Cells[0].Text;
					strSelectedDiaName		= oBranchRow.Cells[1].Text;

					if ( strSelectedDiaName.CompareTo("None") != 0 )
					{
						// get diagram id
						for ( int j = 0 ; j < m_oDiagramList.Count ; j++ )
						{
							oDiagram		= (BaseDiagram)m_oDiagramList[j];
							if ( oDiagram.DisplayName.CompareTo(strSelectedDiaName) == 0 )
							{
								nDiagramId	= oDiagram.ID;
								oResultEvent.ResultDiagramId	= nDiagramId;
								break;
							}
						}

						oDiagram		= m_oDiagramManager.GetDiagram(nDiagramId);
						if ( oDiagram != null )
						{
							m_oCallConnectDiagram.SetEventConnection(oDiagram, oResultEvent.DisplayName);
						}

						m_oCallConnectDiagram.APIInfo.ResultEventList.Add(oResultEvent);
					}
				}

				#endregion

				// Closing after a successful save; the Cancel button closes without touching the
				// diagram.
				Close();
			}
		}

		/// <summary>
		/// Clears the first selected row's shown name and its PlayInfo, so OK neither imports nor
		/// lists that sound; with no selection nothing happens.
		/// </summary>
		private void m_cmiReset_Click(object sender, System.EventArgs e)
		{
			if (m_oNotifySoundTable.SelectedItems.Length > 0)
			{
				m_oNotifySoundTable.SelectedItems[0].Cells[1].Text = "";
				PlayInfo playInfo = (PlayInfo)m_oNotifySoundTable.SelectedItems[0].Tag; 
				playInfo.OriginalSourcePath = "";
				playInfo.Source = "";
			}
		}

		/// <summary>
		/// Switching modes clears the other input: Dynamic empties the typed number, and Static
		/// resets the combo to "None". OK then reads only the active control.
		/// </summary>
		private void m_rbDynamicCalledParty_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_rbDynamicCalledParty.Checked)
			{
				m_cbCalledParty.Enabled = true;
				m_tbCalledPartyNumber.Text = string.Empty;
				m_tbCalledPartyNumber.Enabled = false;
			}
			else
			{
				m_cbCalledParty.Enabled = false;
				m_cbCalledParty.SelectedIndex = 0;
				m_tbCalledPartyNumber.Enabled = true;
			}
		}
		#endregion
	}
}
