/*
 * Edits the properties of one get-number diagram in a modal dialog. The constructor first builds
 * the branch table and the two DTMF lists, then copies the diagram's values into the controls. The
 * order matters because the value loops select list entries by text and index table rows directly.
 * The branch table has a fixed row order: row 0 is Ok, row 1 is Event digit, then one row per
 * Constant.EVENT_LIST entry. OK validates the name, writes every value back, and rebuilds the
 * labelled branch connections by matching each row's target name against the diagram list. It also
 * imports any audio file picked in this session, whose path lives in m_sOriginalPromptPath until
 * OK or the reset menu clears it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NetronLight;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;
using XPTable;
using XPTable.Models;
using XPTable.Editors;

namespace IVR_Editor.Form
{
	public class GetNumPropEditor : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.NumericUpDown				m_numUpErrorCount;
		private System.Windows.Forms.NumericUpDown				m_numUpTimeout;
		private System.Windows.Forms.Label						label3;
		private System.Windows.Forms.Button						m_btnCancel;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.Label						m_lbTimeout;
		private System.Windows.Forms.Button						m_btnSelectFile;
		private System.Windows.Forms.TextBox					m_tbPromptFilePath;
		private System.Windows.Forms.Label						m_lbPrompt;
		private System.Windows.Forms.TextBox					m_tbName;
		private System.Windows.Forms.Label						m_lbName;
		private System.Windows.Forms.Label						m_lbEndDTMF;
		private System.Windows.Forms.ComboBox					m_cbEndDTMF;
		/// <summary>
		/// Shows the branch table; the second column holds the target diagram's name or the literal
		/// "None".
		/// </summary>
		private XPTable.Models.Table							m_oBranchList;
		private XPTable.Models.TableModel						m_oTableModel;
		private System.Windows.Forms.Label						m_lbDigitTimeout;
		private System.Windows.Forms.NumericUpDown				m_numUpDigitTimeout;
		private System.Windows.Forms.Label						m_lbInputDigit;
		private System.Windows.Forms.NumericUpDown				m_numUpInputDigit;
		private System.Windows.Forms.CheckBox					m_ckBargeIn;
		private System.Windows.Forms.Label						label2;
		private System.Windows.Forms.Label						label4;
		private System.Windows.Forms.Label						label5;
		private System.Windows.Forms.ComboBox					m_cbEventDigit;
		private XPTable.Models.ColumnModel						m_oColModel;
		private XPTable.Models.TextColumn						m_ColEvent;
		private XPTable.Models.ComboBoxColumn					m_ColDiagram;
		private System.Windows.Forms.GroupBox					groupBox1;
		private System.Windows.Forms.GroupBox					groupBox2;
		private System.Windows.Forms.GroupBox					groupBox3;
		private System.Windows.Forms.Button						m_btnPlay;
		private System.Windows.Forms.ContextMenu				m_cmReset;
		private System.Windows.Forms.MenuItem					m_cmiReset;

		private MainForm				m_oFrame				= null;
		private GetNumDiagram			m_oGetNumDiagram		= null;
		private DiagramManager			m_oDiagramManager		= null;
		private ProjectManager			m_oProjectManager		= null;
		/// <summary>
		/// Same list the diagram manager holds; it supplies both the target choices while editing
		/// and the name-to-ID lookup on OK.
		/// </summary>
		private ArrayList				m_oDiagramList			= null;
		/// <summary>
		/// Full path of an audio file chosen in this dialog but not yet imported; empty means the
		/// prompt was not changed here.
		/// </summary>
		private string					m_sOriginalPromptPath	= "";

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		/// <summary>
		/// The diagram manager and its list are read from the edited diagram, so oGetNumDiagram
		/// must already belong to a manager.
		/// </summary>
		public GetNumPropEditor(MainForm oFrame, GetNumDiagram oGetNumDiagram, ProjectManager oProjectManager)
		{
			m_oFrame			= oFrame;
			m_oGetNumDiagram	= oGetNumDiagram;
			m_oDiagramManager	= oGetNumDiagram.DiagramManager;
			m_oProjectManager	= oProjectManager;
			m_oDiagramList		= m_oDiagramManager.DiagramList;

			InitializeComponent();

			m_oBranchList.HeaderRenderer	 = new XPTable.Renderers.GradientHeaderRenderer();
			m_btnSelectFile.Image			= DiagramImage.BTN_OPEN_NORMAL;
			m_btnPlay.Image					= DiagramImage.BTN_PLAY_NORMAL;
			
			// Must run before the values are loaded: selecting an event digit fires
			// m_cbEventDigit_SelectedIndexChanged, which indexes Rows[1], and the branch code
			// below writes Rows[0..3].
			InitBranchTable();
			InitComboBox();

			m_tbName.Text					= m_oGetNumDiagram.DisplayName;
			m_tbPromptFilePath.Text			= m_oGetNumDiagram.Prompt;
			m_ckBargeIn.Checked				= m_oGetNumDiagram.PromptBargeIn;

			// If the stored end digit matches no entry, the list keeps index 0 ("None") from
			// InitComboBox.
			for(int i = 0; i < m_cbEndDTMF.Items.Count; i++)
			{
				if( m_oGetNumDiagram.EndDtmf.CompareTo((string)m_cbEndDTMF.Items[i]) == 0 )
				{
					m_cbEndDTMF.SelectedIndex = i;
					break;
				}
			}

			// Each stored value must lie in the Minimum..Maximum range set in InitializeComponent
			// (timeout 1–90, inter-digit 1–20, digit count 1–40, allowable count 1–10), or
			// NumericUpDown.Value throws ArgumentOutOfRangeException.
			m_numUpTimeout.Value			= m_oGetNumDiagram.Timeout;
			m_numUpDigitTimeout.Value		= m_oGetNumDiagram.InterDigitTimeout;
			m_numUpInputDigit.Value			= m_oGetNumDiagram.InputDigit;
			m_numUpErrorCount.Value			= m_oGetNumDiagram.Event.ExceptionCount;

			// A match here enables table row 1 through the SelectedIndexChanged handler, so the
			// event-digit branch below is shown in an editable row.
			for(int i = 0; i < m_cbEventDigit.Items.Count; i++)
			{
				if( m_oGetNumDiagram.EventDigitCondition.DTMFInput.CompareTo((string)m_cbEventDigit.Items[i]) == 0 )
				{
					m_cbEventDigit.SelectedIndex = i;
					break;
				}
			}

			int			nOkId		= m_oGetNumDiagram.OKDiagramId;
			int			nEventId	= m_oGetNumDiagram.EventDigitCondition.NextDiagramId;
			int			nNomatchId	= m_oGetNumDiagram.Event.NomatchDiagramId;
			int			nNoinputId	= m_oGetNumDiagram.Event.NoinputDiagramId;
			BaseDiagram oDia		= null;

			//set ok diagram branch
			if( nOkId != -1 )
			{
				oDia = m_oDiagramManager.GetDiagram(nOkId);

				// A stored target is displayed only if it still exists and IsBranchDiagram accepts
				// it; otherwise the row keeps "None", and OK will then store -1 for that branch.
				if( oDia != null && m_oGetNumDiagram.IsBranchDiagram(oDia.ID) )
				{
					m_oTableModel.Rows[0].Cells[1].Text = oDia.DisplayName;
				}
				else
				{
					nOkId = -1;
				}
			}

			//set event condition diagram branch
			if( nEventId != -1 )
			{
				oDia = m_oDiagramManager.GetDiagram(nEventId);

				if( oDia != null && m_oGetNumDiagram.IsBranchDiagram(oDia.ID) )
				{
					m_oTableModel.Rows[1].Cells[1].Text = oDia.DisplayName;
				}
				else
				{
					nEventId = -1;
				}
			}

			//set no match diagram branch
			if( nNomatchId != -1 )
			{
				oDia = m_oDiagramManager.GetDiagram(nNomatchId);

				if( oDia != null && m_oGetNumDiagram.IsBranchDiagram(oDia.ID) )
				{
					// Rows 2 and 3 are taken as the no-match and no-input rows, so this relies on
					// Constant.EVENT_LIST listing those two events first, in that order.
					m_oTableModel.Rows[2].Cells[1].Text = oDia.DisplayName;
				}
				else
				{
					nNomatchId = -1;
				}
			}

			//set no input diagram branch
			if( nNoinputId != -1 )
			{
				oDia = m_oDiagramManager.GetDiagram(nNoinputId);

				if( oDia != null && m_oGetNumDiagram.IsBranchDiagram(oDia.ID) )
				{
					m_oTableModel.Rows[3].Cells[1].Text = oDia.DisplayName;
				}
				else
				{
					nNoinputId = -1;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// The spinners are ReadOnly, so users change them only with the arrows, inside their
		/// ranges. Cancel closes through DialogResult.Cancel without writing anything back. The
		/// file button's context menu carries the reset item.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_numUpErrorCount = new System.Windows.Forms.NumericUpDown();
			this.m_numUpTimeout = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_lbTimeout = new System.Windows.Forms.Label();
			this.m_btnSelectFile = new System.Windows.Forms.Button();
			this.m_cmReset = new System.Windows.Forms.ContextMenu();
			this.m_cmiReset = new System.Windows.Forms.MenuItem();
			this.m_tbPromptFilePath = new System.Windows.Forms.TextBox();
			this.m_lbPrompt = new System.Windows.Forms.Label();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lbName = new System.Windows.Forms.Label();
			this.m_lbDigitTimeout = new System.Windows.Forms.Label();
			this.m_numUpDigitTimeout = new System.Windows.Forms.NumericUpDown();
			this.m_lbEndDTMF = new System.Windows.Forms.Label();
			this.m_cbEndDTMF = new System.Windows.Forms.ComboBox();
			this.m_oBranchList = new XPTable.Models.Table();
			this.m_oColModel = new XPTable.Models.ColumnModel();
			this.m_ColEvent = new XPTable.Models.TextColumn();
			this.m_ColDiagram = new XPTable.Models.ComboBoxColumn();
			this.m_oTableModel = new XPTable.Models.TableModel();
			this.m_lbInputDigit = new System.Windows.Forms.Label();
			this.m_numUpInputDigit = new System.Windows.Forms.NumericUpDown();
			this.m_ckBargeIn = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_cbEventDigit = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_btnPlay = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpErrorCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpDigitTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpInputDigit)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_numUpErrorCount
			// 
			this.m_numUpErrorCount.BackColor = System.Drawing.Color.White;
			this.m_numUpErrorCount.Location = new System.Drawing.Point(144, 67);
			this.m_numUpErrorCount.Maximum = new System.Decimal(new int[] {
																		  10,
																		  0,
																		  0,
																		  0});
			this.m_numUpErrorCount.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.m_numUpErrorCount.Name = "m_numUpErrorCount";
			this.m_numUpErrorCount.ReadOnly = true;
			this.m_numUpErrorCount.Size = new System.Drawing.Size(64, 21);
			this.m_numUpErrorCount.TabIndex = 10;
			this.m_numUpErrorCount.Value = new System.Decimal(new int[] {
																			2,
																			0,
																			0,
																			0});
			// 
			// m_numUpTimeout
			// 
			this.m_numUpTimeout.BackColor = System.Drawing.Color.White;
			this.m_numUpTimeout.Location = new System.Drawing.Point(144, 15);
			this.m_numUpTimeout.Maximum = new System.Decimal(new int[] {
																	   90,
																	   0,
																	   0,
																	   0});
			this.m_numUpTimeout.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.m_numUpTimeout.Name = "m_numUpTimeout";
			this.m_numUpTimeout.ReadOnly = true;
			this.m_numUpTimeout.Size = new System.Drawing.Size(64, 21);
			this.m_numUpTimeout.TabIndex = 8;
			this.m_numUpTimeout.Value = new System.Decimal(new int[] {
																		 10,
																		 0,
																		 0,
																		 0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 71);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 22);
			this.label3.TabIndex = 25;
			this.label3.Text = "Allowable Count";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(165, 480);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 22);
			this.m_btnCancel.TabIndex = 13;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(78, 480);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 22);
			this.m_btnOk.TabIndex = 12;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_lbTimeout
			// 
			this.m_lbTimeout.Location = new System.Drawing.Point(16, 21);
			this.m_lbTimeout.Name = "m_lbTimeout";
			this.m_lbTimeout.Size = new System.Drawing.Size(104, 22);
			this.m_lbTimeout.TabIndex = 22;
			this.m_lbTimeout.Text = "Initial Timeout";
			// 
			// m_btnSelectFile
			// 
			this.m_btnSelectFile.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_btnSelectFile.ContextMenu = this.m_cmReset;
			this.m_btnSelectFile.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnSelectFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnSelectFile.ForeColor = System.Drawing.Color.Transparent;
			this.m_btnSelectFile.Location = new System.Drawing.Point(259, 45);
			this.m_btnSelectFile.Name = "m_btnSelectFile";
			this.m_btnSelectFile.Size = new System.Drawing.Size(29, 23);
			this.m_btnSelectFile.TabIndex = 2;
			this.m_btnSelectFile.UseVisualStyleBackColor = false;
			this.m_btnSelectFile.Click += new System.EventHandler(this.m_btnSelectFile_Click);
			this.m_btnSelectFile.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnSelectFile_MouseUp);
			this.m_btnSelectFile.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnSelectFile_MouseDown);
			// 
			// m_cmReset
			// 
			this.m_cmReset.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.m_cmiReset});
			// 
			// m_cmiReset
			// 
			this.m_cmiReset.Index = 0;
			this.m_cmiReset.Text = "Reset Ment File";
			this.m_cmiReset.Click += new System.EventHandler(this.m_cmiReset_Click);
			// 
			// m_tbPromptFilePath
			// 
			this.m_tbPromptFilePath.BackColor = System.Drawing.Color.White;
			this.m_tbPromptFilePath.Location = new System.Drawing.Point(104, 45);
			this.m_tbPromptFilePath.Name = "m_tbPromptFilePath";
			this.m_tbPromptFilePath.ReadOnly = true;
			this.m_tbPromptFilePath.Size = new System.Drawing.Size(152, 21);
			this.m_tbPromptFilePath.TabIndex = 1;
			this.m_tbPromptFilePath.TextChanged += new System.EventHandler(this.m_tbPromptFilePath_TextChanged);
			// 
			// m_lbPrompt
			// 
			this.m_lbPrompt.Location = new System.Drawing.Point(16, 49);
			this.m_lbPrompt.Name = "m_lbPrompt";
			this.m_lbPrompt.Size = new System.Drawing.Size(72, 22);
			this.m_lbPrompt.TabIndex = 19;
			this.m_lbPrompt.Text = "Ment File";
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(104, 15);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(216, 21);
			this.m_tbName.TabIndex = 0;
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 19);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(48, 22);
			this.m_lbName.TabIndex = 17;
			this.m_lbName.Text = "Name";
			// 
			// m_lbDigitTimeout
			// 
			this.m_lbDigitTimeout.Location = new System.Drawing.Point(16, 44);
			this.m_lbDigitTimeout.Name = "m_lbDigitTimeout";
			this.m_lbDigitTimeout.Size = new System.Drawing.Size(120, 22);
			this.m_lbDigitTimeout.TabIndex = 28;
			this.m_lbDigitTimeout.Text = "Inter Digit Timeout";
			// 
			// m_numUpDigitTimeout
			// 
			this.m_numUpDigitTimeout.BackColor = System.Drawing.Color.White;
			this.m_numUpDigitTimeout.Location = new System.Drawing.Point(144, 41);
			this.m_numUpDigitTimeout.Maximum = new System.Decimal(new int[] {
																		  20,
																		  0,
																		  0,
																		  0});
			this.m_numUpDigitTimeout.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.m_numUpDigitTimeout.Name = "m_numUpDigitTimeout";
			this.m_numUpDigitTimeout.ReadOnly = true;
			this.m_numUpDigitTimeout.Size = new System.Drawing.Size(64, 21);
			this.m_numUpDigitTimeout.TabIndex = 9;
			this.m_numUpDigitTimeout.Value = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			// 
			// m_lbEndDTMF
			// 
			this.m_lbEndDTMF.Location = new System.Drawing.Point(16, 45);
			this.m_lbEndDTMF.Name = "m_lbEndDTMF";
			this.m_lbEndDTMF.Size = new System.Drawing.Size(88, 22);
			this.m_lbEndDTMF.TabIndex = 30;
			this.m_lbEndDTMF.Text = "End Digit";
			// 
			// m_cbEndDTMF
			// 
			this.m_cbEndDTMF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbEndDTMF.Location = new System.Drawing.Point(144, 41);
			this.m_cbEndDTMF.Name = "m_cbEndDTMF";
			this.m_cbEndDTMF.Size = new System.Drawing.Size(64, 23);
			this.m_cbEndDTMF.TabIndex = 6;
			// 
			// m_oBranchList
			// 
			this.m_oBranchList.ColumnModel = this.m_oColModel;
			this.m_oBranchList.Font = new System.Drawing.Font("Courier New", 9F);
			this.m_oBranchList.GridLines = XPTable.Models.GridLines.Both;
			this.m_oBranchList.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.m_oBranchList.Location = new System.Drawing.Point(8, 22);
			this.m_oBranchList.Name = "m_oBranchList";
			this.m_oBranchList.NoItemsText = "";
			this.m_oBranchList.Size = new System.Drawing.Size(284, 103);
			this.m_oBranchList.TabIndex = 11;
			this.m_oBranchList.TableModel = this.m_oTableModel;
			this.m_oBranchList.BeginEditing += new XPTable.Events.CellEditEventHandler(this.m_oBranchList_BeginEditing);
			// 
			// m_oColModel
			// 
			this.m_oColModel.Columns.AddRange(new XPTable.Models.Column[] {
																				this.m_ColEvent,
																				this.m_ColDiagram});
			// 
			// m_ColEvent
			// 
			this.m_ColEvent.Editable = false;
			this.m_ColEvent.Text = "Event";
			this.m_ColEvent.Width = 90;
			// 
			// m_ColDiagram
			// 
			this.m_ColDiagram.Text = "Target Diagram";
			this.m_ColDiagram.Width = 190;
			// 
			// m_lbInputDigit
			// 
			this.m_lbInputDigit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.m_lbInputDigit.Location = new System.Drawing.Point(16, 20);
			this.m_lbInputDigit.Name = "m_lbInputDigit";
			this.m_lbInputDigit.Size = new System.Drawing.Size(88, 22);
			this.m_lbInputDigit.TabIndex = 34;
			this.m_lbInputDigit.Text = "Digit Count";
			// 
			// m_numUpInputDigit
			// 
			this.m_numUpInputDigit.BackColor = System.Drawing.Color.White;
			this.m_numUpInputDigit.Location = new System.Drawing.Point(144, 15);
			this.m_numUpInputDigit.Maximum = new System.Decimal(new int[] {
																		  40,
																		  0,
																		  0,
																		  0});
			this.m_numUpInputDigit.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.m_numUpInputDigit.Name = "m_numUpInputDigit";
			this.m_numUpInputDigit.ReadOnly = true;
			this.m_numUpInputDigit.Size = new System.Drawing.Size(64, 21);
			this.m_numUpInputDigit.TabIndex = 5;
			this.m_numUpInputDigit.Value = new System.Decimal(new int[] {
																		   5,
																		   0,
																		   0,
																		   0});
			// 
			// m_ckBargeIn
			// 
			this.m_ckBargeIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckBargeIn.Location = new System.Drawing.Point(104, 67);
			this.m_ckBargeIn.Name = "m_ckBargeIn";
			this.m_ckBargeIn.Size = new System.Drawing.Size(96, 23);
			this.m_ckBargeIn.TabIndex = 4;
			this.m_ckBargeIn.Text = "Cancelable";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 15);
			this.label2.TabIndex = 37;
			this.label2.Text = "sec";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(216, 15);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 15);
			this.label4.TabIndex = 38;
			this.label4.Text = "sec";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label5.Location = new System.Drawing.Point(16, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 22);
			this.label5.TabIndex = 39;
			this.label5.Text = "Event Digit";
			// 
			// m_cbEventDigit
			// 
			this.m_cbEventDigit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbEventDigit.Location = new System.Drawing.Point(144, 67);
			this.m_cbEventDigit.Name = "m_cbEventDigit";
			this.m_cbEventDigit.Size = new System.Drawing.Size(64, 23);
			this.m_cbEventDigit.TabIndex = 7;
			this.m_cbEventDigit.SelectedIndexChanged += new System.EventHandler(this.m_cbEventDigit_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_oBranchList);
			this.groupBox1.Location = new System.Drawing.Point(16, 329);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 136);
			this.groupBox1.TabIndex = 42;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Event Condition";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.m_lbTimeout);
			this.groupBox2.Controls.Add(this.m_numUpErrorCount);
			this.groupBox2.Controls.Add(this.m_lbDigitTimeout);
			this.groupBox2.Controls.Add(this.m_numUpTimeout);
			this.groupBox2.Controls.Add(this.m_numUpDigitTimeout);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Location = new System.Drawing.Point(16, 213);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(256, 101);
			this.groupBox2.TabIndex = 43;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Exception Properties";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_numUpInputDigit);
			this.groupBox3.Controls.Add(this.m_cbEndDTMF);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.m_lbInputDigit);
			this.groupBox3.Controls.Add(this.m_cbEventDigit);
			this.groupBox3.Controls.Add(this.m_lbEndDTMF);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.groupBox3.Location = new System.Drawing.Point(16, 101);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(256, 101);
			this.groupBox3.TabIndex = 44;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Input Properties";
			// 
			// m_btnPlay
			// 
			this.m_btnPlay.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_btnPlay.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnPlay.Enabled = false;
			this.m_btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnPlay.ForeColor = System.Drawing.Color.Transparent;
			this.m_btnPlay.Location = new System.Drawing.Point(290, 45);
			this.m_btnPlay.Name = "m_btnPlay";
			this.m_btnPlay.Size = new System.Drawing.Size(29, 23);
			this.m_btnPlay.TabIndex = 3;
			this.m_btnPlay.UseVisualStyleBackColor = false;
			this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
			this.m_btnPlay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnPlay_MouseUp);
			this.m_btnPlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnPlay_MouseDown);
			// 
			// GetNumPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 520);
			this.Controls.Add(this.m_btnPlay);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_ckBargeIn);
			this.Controls.Add(this.m_tbPromptFilePath);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnSelectFile);
			this.Controls.Add(this.m_lbPrompt);
			this.Controls.Add(this.m_lbName);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GetNumPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Get Number Diagram";
			((System.ComponentModel.ISupportInitialize)(this.m_numUpErrorCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpDigitTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUpInputDigit)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// Both lists start with "None" at index 0, followed by every DTMF_LIST entry. OK stores
		/// the selected text itself, so "None" is saved literally.
		/// </summary>
		private void InitComboBox()
		{
			//EndDTMF
			m_cbEndDTMF.Items.Add("None");
			for(int i = 0; i < Constant.DTMF_LIST.Length; i++)
			{
				m_cbEndDTMF.Items.Add(Constant.DTMF_LIST[i]);
			}
			m_cbEndDTMF.SelectedIndex = 0;

			//EventDigit
			m_cbEventDigit.Items.Add("None");
			for(int i = 0; i < Constant.DTMF_LIST.Length; i++)
			{
				m_cbEventDigit.Items.Add(Constant.DTMF_LIST[i]);
			}
			m_cbEventDigit.SelectedIndex = 0;
		}

		/// <summary>
		/// Clearing first lets a repeat call rebuild rather than append. The table ends with 2 +
		/// EVENT_LIST.Length rows, each starting with target "None". The event-digit row starts
		/// disabled until a digit is chosen.
		/// </summary>
		private void InitBranchTable()
		{
			m_oTableModel.Rows.Clear();

			int nIndex = 0;

			m_oTableModel.Rows.Add(new Row());
			m_oTableModel.Rows[nIndex].Cells.Add(new Cell("Ok"));
			m_oTableModel.Rows[nIndex].Cells.Add(new Cell("None"));
			nIndex++;

			m_oTableModel.Rows.Add(new Row());
			m_oTableModel.Rows[nIndex].Cells.Add(new Cell("Event digit"));
			m_oTableModel.Rows[nIndex].Cells.Add(new Cell("None"));
			m_oTableModel.Rows[nIndex].Enabled = false;
			nIndex++;

			for(int i = 0; i < Constant.EVENT_LIST.Length; i++)
			{
				m_oTableModel.Rows.Add(new Row());
				m_oTableModel.Rows[nIndex].Cells.Add(new Cell(Constant.EVENT_LIST[i]));
				m_oTableModel.Rows[nIndex].Cells.Add(new Cell("None"));
				nIndex++;
			}
			// Writes the final row count to debug output only.
			System.Diagnostics.Debug.WriteLine(nIndex);
		}

		/// <summary>
		/// Checks run in order (empty, then the two Constant helpers); the first failure shows its
		/// warning and stops, so only one message appears.
		/// </summary>
		private bool IsValidate()
		{
			if( m_tbName.Text.Length == 0)
			{
				MessageBox.Show(this, "Please enter diagram name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			if( !Constant.IsAlphabetNumberSet(m_tbName.Text) )
			{
				MessageBox.Show(this, "Diagram name must be set of alphabet or number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			if( Constant.ContainSpecificChar(m_tbName.Text) )
			{
				MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}

		#endregion

		#region " Implementation "

		/// <summary>
		/// Rebuilds the choices every time a target cell starts editing, so the list always
		/// reflects the current diagrams. It offers "None" plus every diagram except this one and
		/// Start diagrams.
		/// </summary>
		private void m_oBranchList_BeginEditing( object sender, XPTable.Events.CellEditEventArgs e )
		{
			if( e.Editor is XPTable.Editors.ComboBoxCellEditor )
			{
				if( e.Column == 1 )//target diagram column
				{
					ComboBoxCellEditor oBox = (ComboBoxCellEditor)e.Editor;
					oBox.Items.Clear();
					oBox.Items.Add("None");

					BaseDiagram	 oDia = null;
					
					for(int i = 0; i < m_oDiagramList.Count; i++)
					{
						oDia = (BaseDiagram)m_oDiagramList[i];
						if( oDia.ID != m_oGetNumDiagram.ID && oDia.Type != DiagramType.Start)
						{
							oBox.Items.Add(m_oDiagramList[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Nothing is written unless validation passes. Any exception is logged and rethrown, so
		/// the form stays open.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if( IsValidate() )
			{
				try
				{
					m_oGetNumDiagram.DisplayName				= m_tbName.Text;
					// Only the bare file name is kept, e.g. "C:\voice\hello.wav" becomes "hello".
					// Playback later finds the file by this name in the project voice folder.
					m_oGetNumDiagram.Prompt						= System.IO.Path.GetFileNameWithoutExtension(m_tbPromptFilePath.Text);
					m_oGetNumDiagram.PromptBargeIn				= m_ckBargeIn.Checked;
					m_oGetNumDiagram.EndDtmf					= m_cbEndDTMF.Text;
					m_oGetNumDiagram.InputDigit					= Decimal.ToInt32(m_numUpInputDigit.Value);
					m_oGetNumDiagram.Timeout					= Decimal.ToInt32(m_numUpTimeout.Value);
					m_oGetNumDiagram.InterDigitTimeout			= Decimal.ToInt32(m_numUpDigitTimeout.Value);
					m_oGetNumDiagram.Event.ExceptionCount		= Decimal.ToInt32(m_numUpErrorCount.Value);
					m_oGetNumDiagram.EventDigitCondition.DTMFInput	= m_cbEventDigit.Text;

					BaseDiagram		oDia			= null;
					string			strDiaName		= "";
					int				nDiaId			= -1;
					// All connections attached at the bottom lose their labels first, so a branch
					// set back to "None" leaves no stale label. Each branch that still has a
					// target relabels its own connection below.
					ArrayList		consList		= m_oGetNumDiagram.GetBottomAttachedConnectionList();

					for(int i = 0; i < consList.Count; i++)
					{
						((Connection)consList[i]).Text = "";
					}

					//set properites by branch table
					for(int i = 0; i < m_oTableModel.Rows.Count; i++)
					{
						strDiaName	= m_oTableModel.Rows[i].Cells[1].Text;
						nDiaId		= -1;

						// A "None" row clears the matching stored ID to -1; rows with other event
						// names leave their settings untouched.
						if( strDiaName.CompareTo("None") == 0 )
						{
							if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("No input") == 0 )
							{
								m_oGetNumDiagram.Event.NoinputDiagramId = -1;
							}
							else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("No match") == 0 )
							{
								m_oGetNumDiagram.Event.NomatchDiagramId	= -1;
							}
							else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("Ok") == 0 )
							{
								m_oGetNumDiagram.OKDiagramId = -1;
							}
							else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("Event digit") == 0 )
							{
								m_oGetNumDiagram.EventDigitCondition.NextDiagramId = -1;
							}
							continue;
						}

						//get diagram Id from diagram name
						for(int j = 0; j < m_oDiagramList.Count; j++)
						{
							oDia = (BaseDiagram)m_oDiagramList[j];
							if( oDia.DisplayName.CompareTo(strDiaName) == 0 )
							{
								nDiaId = oDia.ID;
								break;
							}
						}
						if( nDiaId == -1 )
						{
							continue;
						}

						//set event target diagram Id
						if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("No input") == 0 )
						{
							m_oGetNumDiagram.Event.NoinputDiagramId	= nDiaId;
							oDia									= m_oDiagramManager.GetDiagram(m_oGetNumDiagram.Event.NoinputDiagramId);
							m_oGetNumDiagram.SetEventConnection(oDia, "No input");
						}
						else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("No match") == 0 )
						{
							m_oGetNumDiagram.Event.NomatchDiagramId		= nDiaId;
							oDia										= m_oDiagramManager.GetDiagram(m_oGetNumDiagram.Event.NomatchDiagramId);
							m_oGetNumDiagram.SetEventConnection(oDia, "No match");
						}
						else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("Ok") == 0 )
						{
							m_oGetNumDiagram.OKDiagramId				= nDiaId;
							oDia										= m_oDiagramManager.GetDiagram(m_oGetNumDiagram.OKDiagramId);
							m_oGetNumDiagram.SetEventConnection(oDia, "Ok");
						}
						else if( m_oTableModel.Rows[i].Cells[0].Text.CompareTo("Event digit") == 0 )
						{
							m_oGetNumDiagram.EventDigitCondition.NextDiagramId = nDiaId;
							oDia													   = m_oDiagramManager.GetDiagram(m_oGetNumDiagram.EventDigitCondition.NextDiagramId);
							// The event-digit connection is labelled with the chosen DTMF digit
							// rather than a fixed event name.
							m_oGetNumDiagram.SetEventConnection(oDia, m_oGetNumDiagram.EventDigitCondition.DTMFInput);
						}
					}

					// A newly chosen file is imported once. If the project already has a file of
					// that name, the user may overwrite the copy in VoiceDirPath; otherwise the
					// file is added and shown in the project view.
					if( m_sOriginalPromptPath.Length > 0 )
					{
						if( !m_oProjectManager.AddAudioFileToProject(m_sOriginalPromptPath) )
						{
							if( MessageBox.Show(this, "Project already contains audio file user specified, Do you want to update audio file?", "Update Audio File", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
							{
								System.IO.File.Copy(m_sOriginalPromptPath, m_oProjectManager.VoiceDirPath+"\\"+System.IO.Path.GetFileName(m_sOriginalPromptPath), true);
							}
						}
						else
						{
							m_oFrame.AddVoiceNodeToProjectView(m_sOriginalPromptPath);
						}
						m_sOriginalPromptPath = "";
					}
					(m_oGetNumDiagram.Site).Refresh();
					this.Close();
				}
				catch(System.Exception ex)
				{
					System.Diagnostics.Debug.WriteLine(ex.StackTrace);
					throw ex;
				}
			}
		}

		/// <summary>
		/// Cancelling the file dialog changes nothing. Names containing a space are refused, and
		/// the earlier choice is kept.
		/// </summary>
		private void m_btnSelectFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog	oOpenFile			= new OpenFileDialog();
			oOpenFile.Filter					= "Audio Files (*.wav, *.pcm ; *.g729 ; *.alaw)|*.wav;*.pcm;*.g729;*.alaw";

			if( oOpenFile.ShowDialog(this) == DialogResult.OK )
			{
				if( System.IO.Path.GetFileName(oOpenFile.FileName).IndexOf(' ') >= 0 )
				{
					MessageBox.Show(this, "Audio file name must not contains space characters", "Invalid Audio File Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					// Setting the text fires m_tbPromptFilePath_TextChanged, which enables the
					// play button.
					m_tbPromptFilePath.Text			= oOpenFile.FileName;
					m_sOriginalPromptPath			= oOpenFile.FileName;
				}
			}
		}

		/// <summary>
		/// Choosing "None" disables the event-digit row and resets its target, so OK then clears
		/// EventDigitCondition.NextDiagramId.
		/// </summary>
		private void m_cbEventDigit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( m_oTableModel.Rows.Count > 0 )
			{
				if( m_cbEventDigit.SelectedItem.ToString().CompareTo("None") == 0 )
				{
					m_oTableModel.Rows[1].Enabled = false;
					m_oTableModel.Rows[1].Cells[1].Text = "None";
				}
				else
				{
					m_oTableModel.Rows[1].Enabled	= true;
				}
			}
		}

		/// <summary>
		/// Play is available only while a prompt path is shown.
		/// </summary>
		private void m_tbPromptFilePath_TextChanged(object sender, System.EventArgs e)
		{
			if( m_tbPromptFilePath.Text.Length > 0 )
			{
				m_btnPlay.Enabled = true;
			}
			else
			{
				m_btnPlay.Enabled = false;
			}
		}

		/// <summary>
		/// Prefers the file picked in this session. Otherwise it searches the project voice list
		/// for the diagram's saved Prompt, e.g. Prompt "hello" matches "hello.wav" and gives
		/// VoiceDirPath\hello.wav.
		/// </summary>
		private void m_btnPlay_Click(object sender, System.EventArgs e)
		{
			string				strAudioPath	= "";

			if( m_sOriginalPromptPath.Length > 0 )
			{
				strAudioPath = m_sOriginalPromptPath;
			}
			else
			{
				ArrayList			oAudioList	= m_oProjectManager.GetVoiceFileList();
				foreach( string file in oAudioList )
				{
					if( System.IO.Path.GetFileNameWithoutExtension(file).Equals(m_oGetNumDiagram.Prompt) )
					{
						strAudioPath = m_oProjectManager.VoiceDirPath + "\\" + file;
						break;
					}
				}
			}

			// With no match the path stays empty, and File.Exists("") is false, so the warning is
			// shown instead.
			if( System.IO.File.Exists(strAudioPath) )
			{
				VoicePlayFrm	oPlayFrm	= new VoicePlayFrm(strAudioPath);
				oPlayFrm.ShowDialog(this);
				oPlayFrm.Dispose();
			}
			else
			{
				MessageBox.Show(this, "File does not exist in path specified", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Only a left press swaps in the pressed image; any release restores the normal one.
		/// </summary>
		private void m_btnSelectFile_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				m_btnSelectFile.Image = DiagramImage.BTN_OPEN_CLICK;
			}
		}

		private void m_btnSelectFile_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			m_btnSelectFile.Image = DiagramImage.BTN_OPEN_NORMAL;
		}

		private void m_btnPlay_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				m_btnPlay.Image = DiagramImage.BTN_PLAY_CLICK;
			}
		}

		private void m_btnPlay_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			m_btnPlay.Image = DiagramImage.BTN_PLAY_NORMAL;
		}

		/// <summary>
		/// Clearing the text disables play through TextChanged. Clearing the pending path means OK
		/// imports nothing and saves an empty Prompt.
		/// </summary>
		private void m_cmiReset_Click(object sender, System.EventArgs e)
		{
			m_tbPromptFilePath.Text = string.Empty;
			m_sOriginalPromptPath	= "";
		}
		#endregion
	}
}
