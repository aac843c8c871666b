/*
 * Edits a call-API diagram node in a modal dialog. The constructor copies the node's name, chosen
 * API, parameter bindings and event targets into three XPTable grids. Choosing an API in the combo
 * box rebuilds the grids from that API's parameter, result and event lists. The begin-editing
 * handlers fill each dropdown cell from the diagram manager's current variables or diagrams. OK
 * validates the input, clears and rebuilds the node's APIInfo, rewires its event connections and
 * regenerates its result variables. Cancel only closes the dialog, since nothing is written back
 * before OK.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using XPTable.Models;
using XPTable.Editors;
using XPTable.Events;

using NetronLight;

using IVR_Editor.Comm;
using IVR_Editor.Manager;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Form
{
	/// <summary>
	/// CallAPIPropEditor에 대한 요약 설명입니다.
	/// </summary>
	public class CallAPIPropEditor : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated fields

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.TextBox m_tbName;
		private System.Windows.Forms.Label m_lbName;

		private TextColumn m_ColIdName;
		private ComboBoxColumn m_ColInput;
		private ColumnModel m_oParamColModel;
		private TableModel m_oParamTableModel;
		private TableModel m_oBranchTableModel;
		private ColumnModel m_oBranchColModel;
		private TextColumn m_ColEvent;
		private ComboBoxColumn m_ColDiagram;

		private System.Windows.Forms.ComboBox m_cbSystemAPIList;
		private Table m_oBranchTable;
		private Table m_oParamTable;
		private TextColumn m_ColParam;
		private ComboBoxColumn m_ColInputBuffer;
		private TextColumn m_ColResult;
		private ComboBoxColumn m_ColTargetDiagram;
		private ColumnModel m_oResultColModel;
		private TableModel m_oResultTableModel;
		private TextColumn m_ColResultName;
		private TextColumn m_ColRemark;
		private System.Windows.Forms.GroupBox groupBox1;
		private Table m_oResultTable;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox3;

		/// <summary>
		/// The node being edited. The OK handler writes its name, APIInfo, connections and result
		/// variables straight into it.
		/// </summary>
		private CallApiDiagram m_oCallApiDiagram = null;
		private DiagramManager m_oDiagramManager = null;
		/// <summary>
		/// The manager's diagram list. Event targets are matched against it by display name, both
		/// when filling the dropdown and when OK is pressed.
		/// </summary>
		private System.Collections.ArrayList m_oDiagramList = null;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor & Destructor
		
		public CallAPIPropEditor(CallApiDiagram oCallApiDiagram)
		{
			m_oCallApiDiagram = oCallApiDiagram;
			m_oDiagramManager = oCallApiDiagram.DiagramManager;
			m_oDiagramList = m_oDiagramManager.DiagramList;

			// Windows Form 디자이너 지원에 필요합니다.
			InitializeComponent();

			// Must run before the selection loop below. Its SelectedIndex = 0 ("None") fires the
			// change handler, which ignores "None". Setting the matched index at 93 fires the
			// handler again, and that builds the grid rows the later loops write into.
			InitComboBox();

			this.m_oParamTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();
			this.m_oResultTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();
			this.m_oBranchTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();

			//Properties
			this.m_tbName.Text = m_oCallApiDiagram.DisplayName;
			APIInfo info = m_oCallApiDiagram.APIInfo;

			// Matches the stored API by comparing its DisplayName with each item's text. If
			// nothing matches, the selection stays at "None" and the grids are not rebuilt.
			for(int i = 0; i < this.m_cbSystemAPIList.Items.Count; i++)
			{
				if(info.DisplayName.CompareTo(this.m_cbSystemAPIList.Items[i].ToString()) == 0)
				{
					this.m_cbSystemAPIList.SelectedIndex = i;
					break;
				}
			}

			VariableInfo varInfo = null;
			for(int i = 0; i < info.ParamList.Count; i++)
			{
				// Row i holds the i-th parameter of the selected API, so the stored ParamList is
				// taken to be in that same order.
				varInfo = ((APIParam)info.ParamList[i]).Variable;
				if(varInfo != null)
				{
					this.m_oParamTableModel.Rows[i].Cells[1].Text = varInfo.DisplayName;
				}
			}

			//Event condition
			BaseDiagram oTargetDiagram = null;
			// For each stored event, the target diagram is looked up by id and its name is written
			// into the branch row whose Tag equals the event name. Events whose diagram no longer
			// exists keep "None".
			for(int i = 0; i < info.ResultEventList.Count; i++)
			{
				oTargetDiagram = m_oDiagramManager.GetDiagram(((APIResultEvent)info.ResultEventList[i]).ResultDiagramId);
				for(int j = 0; j < m_oBranchTableModel.Rows.Count; j++)
				{
					if(oTargetDiagram != null && ((string)m_oBranchTableModel.Rows[j].Tag).CompareTo(((APIResultEvent)info.ResultEventList[i]).Name) == 0)
					{
						m_oBranchTableModel.Rows[j].Cells[1].Text = oTargetDiagram.DisplayName;
					}
				}
			}
		}

		/// <summary>
		/// 사용하고 있는 모든 리소스를 정리합니다.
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

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_cbSystemAPIList = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_oParamTable = new XPTable.Models.Table();
			this.m_oParamColModel = new XPTable.Models.ColumnModel();
			this.m_ColParam = new XPTable.Models.TextColumn();
			this.m_ColInputBuffer = new XPTable.Models.ComboBoxColumn();
			this.m_oParamTableModel = new XPTable.Models.TableModel();
			this.m_ColIdName = new XPTable.Models.TextColumn();
			this.m_ColInput = new XPTable.Models.ComboBoxColumn();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lbName = new System.Windows.Forms.Label();
			this.m_oBranchColModel = new XPTable.Models.ColumnModel();
			this.m_ColResult = new XPTable.Models.TextColumn();
			this.m_ColTargetDiagram = new XPTable.Models.ComboBoxColumn();
            this.m_ColEvent = new XPTable.Models.TextColumn();
			this.m_ColDiagram = new XPTable.Models.ComboBoxColumn();
			this.m_oBranchTableModel = new XPTable.Models.TableModel();
			this.m_oBranchTable = new XPTable.Models.Table();
			this.m_oResultColModel = new XPTable.Models.ColumnModel();
			this.m_ColResultName = new XPTable.Models.TextColumn();
			this.m_ColRemark = new XPTable.Models.TextColumn();
			this.m_oResultTableModel = new XPTable.Models.TableModel();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_oResultTable = new XPTable.Models.Table();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_oParamTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_oResultTable)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_cbSystemAPIList
			// 
			this.m_cbSystemAPIList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbSystemAPIList.Location = new System.Drawing.Point(120, 45);
			this.m_cbSystemAPIList.Name = "m_cbSystemAPIList";
			this.m_cbSystemAPIList.Size = new System.Drawing.Size(216, 23);
			this.m_cbSystemAPIList.TabIndex = 1;
			this.m_cbSystemAPIList.SelectedIndexChanged += new System.EventHandler(this.m_cbSystemAPIList_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 22);
			this.label2.TabIndex = 3;
			this.label2.Text = "Type";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_oParamTable);
			this.groupBox2.Location = new System.Drawing.Point(16, 82);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 120);
			this.groupBox2.TabIndex = 5;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Parameter";
			// 
			// m_oParamTable
			// 
			this.m_oParamTable.ColumnModel = this.m_oParamColModel;
			this.m_oParamTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oParamTable.FullRowSelect = true;
			this.m_oParamTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oParamTable.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oParamTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_oParamTable.Location = new System.Drawing.Point(12, 22);
			this.m_oParamTable.Name = "m_oParamTable";
			this.m_oParamTable.NoItemsText = "";
			this.m_oParamTable.Size = new System.Drawing.Size(290, 83);
			this.m_oParamTable.TabIndex = 2;
			this.m_oParamTable.TableModel = this.m_oParamTableModel;
			this.m_oParamTable.BeginEditing += new XPTable.Events.CellEditEventHandler(this.m_oParameterList_BeginEditing);
			// 
			// m_oParamColModel
			// 
			this.m_oParamColModel.Columns.AddRange(new XPTable.Models.Column[] {
																												   this.m_ColParam,
																												   this.m_ColInputBuffer});
			// 
			// m_ColParam
			// 
			this.m_ColParam.Editable = false;
			this.m_ColParam.Text = "Parameter";
			this.m_ColParam.Width = 110;
			// 
			// m_ColInputBuffer
			// 
			this.m_ColInputBuffer.Text = "Input Variable";
			this.m_ColInputBuffer.Width = 175;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(173, 478);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 22);
			this.m_btnCancel.TabIndex = 6;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(85, 478);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 22);
			this.m_btnOk.TabIndex = 5;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(120, 15);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(216, 21);
			this.m_tbName.TabIndex = 0;
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 19);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(48, 22);
			this.m_lbName.TabIndex = 20;
			this.m_lbName.Text = "Name";
			// 
			// m_oBranchColModel
			// 
			this.m_oBranchColModel.Columns.AddRange(new XPTable.Models.Column[] {
																													this.m_ColResult,
																													this.m_ColTargetDiagram});
			// 
			// m_ColResult
			// 
			this.m_ColResult.Editable = false;
			this.m_ColResult.Text = "Result";
			this.m_ColResult.Width = 110;
			// 
			// m_ColTargetDiagram
			// 
			this.m_ColTargetDiagram.Text = "Target Diagram";
			this.m_ColTargetDiagram.Width = 175;
			// 
			// m_oBranchTable
			// 
			this.m_oBranchTable.ColumnModel = this.m_oBranchColModel;
			this.m_oBranchTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oBranchTable.FullRowSelect = true;
			this.m_oBranchTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oBranchTable.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oBranchTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_oBranchTable.Location = new System.Drawing.Point(12, 19);
			this.m_oBranchTable.Name = "m_oBranchTable";
			this.m_oBranchTable.NoItemsText = "";
			this.m_oBranchTable.Size = new System.Drawing.Size(290, 89);
			this.m_oBranchTable.TabIndex = 4;
			this.m_oBranchTable.TableModel = this.m_oBranchTableModel;
			this.m_oBranchTable.Text = "table1";
			this.m_oBranchTable.BeginEditing += new XPTable.Events.CellEditEventHandler(this.m_oBranchList_BeginEditing);
			// 
			// m_oResultColModel
			// 
			this.m_oResultColModel.Columns.AddRange(new XPTable.Models.Column[] {
																													this.m_ColResultName,
																													this.m_ColRemark});
			// 
			// m_ColResultName
			// 
			this.m_ColResultName.Editable = false;
			this.m_ColResultName.Text = "Name";
			this.m_ColResultName.Width = 110;
			// 
			// m_ColRemark
			// 
			this.m_ColRemark.Editable = false;
			this.m_ColRemark.Text = "Remark";
			this.m_ColRemark.Width = 175;
			// 
			// tabPage1
			// 
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(344, 363);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Properties";
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(344, 363);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Event";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_oResultTable);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(16, 209);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 120);
			this.groupBox1.TabIndex = 37;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Return Value";
			// 
			// m_oResultTable
			// 
			this.m_oResultTable.ColumnModel = this.m_oResultColModel;
			this.m_oResultTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oResultTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oResultTable.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oResultTable.Location = new System.Drawing.Point(12, 21);
			this.m_oResultTable.Name = "m_oResultTable";
			this.m_oResultTable.NoItemsText = "";
			this.m_oResultTable.Size = new System.Drawing.Size(290, 90);
			this.m_oResultTable.TabIndex = 3;
			this.m_oResultTable.TableModel = this.m_oResultTableModel;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_oBranchTable);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox3.Location = new System.Drawing.Point(16, 341);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(320, 119);
			this.groupBox3.TabIndex = 36;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Event Condition";
			// 
			// CallAPIPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(354, 523);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_cbSystemAPIList);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CallAPIPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Processing Diagram";
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_oParamTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_oResultTable)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	
		#region private methods

		/// <summary>
		/// Index 0 is always "None", followed by the manager's system APIs in list order. IsVaidate
		/// and the change handler both rely on "None" sitting at index 0.
		/// </summary>
		private void InitComboBox()
		{
			this.m_cbSystemAPIList.Items.Add("None");

			ArrayList oAPIInfoList = m_oDiagramManager.SystemAPIInfoList;
			for(int i = 0; i < oAPIInfoList.Count; i++)
			{
				this.m_cbSystemAPIList.Items.Add(oAPIInfoList[i]);
			}

			this.m_cbSystemAPIList.SelectedIndex = 0;
		}

		/// <summary>
		/// The checks run in order, and the first failure shows a warning and returns false, which
		/// keeps the dialog open. For example, an empty name is reported before the API type is
		/// checked.
		/// </summary>
		private bool IsVaidate()
		{
			if(m_tbName.Text.Length == 0)
			{
				MessageBox.Show(this, "Please enter diagram name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else if(!Constant.IsAlphabetNumberSet(this.m_tbName.Text))
			{
				MessageBox.Show(this, "Diagram name must be set of alphabet or number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else if(Constant.ContainSpecificChar(this.m_tbName.Text))
			{
				MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!", "Warning", 
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else if(this.m_cbSystemAPIList.SelectedIndex == 0)
			{
				MessageBox.Show(this, "Please select processing type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		#endregion
	
		#region Event Handler

		/// <summary>
		/// Rebuilds all three grids from the selected API. Choosing "None" leaves the existing rows
		/// as they are. Each parameter row's Tag holds its APIParam, which the OK handler and the
		/// parameter editor read back.
		/// </summary>
		private void  m_cbSystemAPIList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(this.m_cbSystemAPIList.SelectedItem.ToString().CompareTo("None") != 0)
				{
					APIInfo oSystemAPIInfo = (APIInfo)this.m_cbSystemAPIList.SelectedItem;

					this.m_oParamTableModel.Rows.Clear();
					APIParam param = null;
					Row ParamRow = null;
					for(int i = 0; i < oSystemAPIInfo.ParamList.Count; i++)
					{
						param = (APIParam)oSystemAPIInfo.ParamList[i];

						ParamRow = new Row();
						ParamRow.Tag = param;
						ParamRow.Cells.Add(new Cell(param.DisplayName));
						ParamRow.Cells.Add(new Cell("None"));

						this.m_oParamTableModel.Rows.Add(ParamRow);
					}

					this.m_oResultTableModel.Rows.Clear();
					APIResult result = null;
					for(int i = 0; i < oSystemAPIInfo.ResultValueList.Count; i++)
					{
						result = (APIResult)oSystemAPIInfo.ResultValueList[i];
						// Only results with a result event get a second cell. The others have a
						// single cell and leave Remark empty.
						this.m_oResultTableModel.Rows.Add(new Row());
						this.m_oResultTableModel.Rows[i].Cells.Add(new Cell(result.Name));
						if(result.HasResultEvent)
						{
							this.m_oResultTableModel.Rows[i].Cells.Add(new Cell("Event condition"));
						}
					}

					this.m_oBranchTableModel.Rows.Clear();
					APIResultEvent eventObj = null;
					for(int i = 0; i < oSystemAPIInfo.ResultEventList.Count; i++)
					{
						eventObj = (APIResultEvent)oSystemAPIInfo.ResultEventList[i];
						this.m_oBranchTableModel.Rows.Add(new Row());
						this.m_oBranchTableModel.Rows[i].Cells.Add(new Cell(eventObj.Name));
						this.m_oBranchTableModel.Rows[i].Cells.Add(new Cell("None"));
						// The event name stored in Tag is the key the constructor and the OK
						// handler use to match rows to events.
						this.m_oBranchTableModel.Rows[i].Tag = eventObj.Name;
					}
				}
			}
			catch(Exception error)
			{
				throw error;
			}
		}

		/// <summary>
		/// Runs only if validation passes. The selected APIInfo cast is safe because validation
		/// rejects index 0, the only string item.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if(IsVaidate())
			{
				// Cleared first so that the Add calls below rebuild the lists rather than append
				// to the old entries.
				this.m_oCallApiDiagram.APIInfo.Clear();

				//Account for common configuration
				this.m_oCallApiDiagram.DisplayName = this.m_tbName.Text;

				//Account for system function
				APIInfo oSelectedAPIInfo = (APIInfo)this.m_cbSystemAPIList.SelectedItem;
				this.m_oCallApiDiagram.APIInfo.Name = oSelectedAPIInfo.Name;
				this.m_oCallApiDiagram.APIInfo.DisplayName = oSelectedAPIInfo.DisplayName;
				this.m_oCallApiDiagram.APIInfo.APIType = oSelectedAPIInfo.APIType;
				this.m_oCallApiDiagram.APIInfo.Group = oSelectedAPIInfo.Group;

				//Account for parameter
				string sVariableName = "";

				APIParam param = null;
				APIParam originParam = null;
				VariableInfo oVarInfo = null;
				for(int i = 0; i < m_oParamTableModel.Rows.Count; i++)
				{
					// Each parameter is rebuilt from the row's tagged APIParam. Its variable is
					// found by the name shown in the cell, and a copy is stored. "None" or an
					// unknown name leaves Variable unset.
					originParam = (APIParam)m_oParamTableModel.Rows[i].Tag;
					param = new APIParam(originParam.Name);
					param.IsOption = originParam.IsOption;
					
					sVariableName = m_oParamTableModel.Rows[i].Cells[1].Text;
					if(sVariableName.CompareTo("None") != 0)
					{
						oVarInfo = m_oDiagramManager.GetVariableFromDisplayName(sVariableName);
						if(oVarInfo != null)
						{
							param.Variable = oVarInfo.Copy();
						}
					}
					
					this.m_oCallApiDiagram.APIInfo.ParamList.Add(param);
				}

				//Account for return value
				ArrayList resultValueList = oSelectedAPIInfo.ResultValueList;

				APIResult oAPIResult = null;
				// Result values are copied from the selected API, not read from the grid, so the
				// Remark column has no effect here.
				for(int i = 0; i < resultValueList.Count; i++)
				{
					oAPIResult = (APIResult)resultValueList[i];
					this.m_oCallApiDiagram.APIInfo.ResultValueList.Add(
						new APIResult(oAPIResult.Name, oAPIResult.Number, 
									  oAPIResult.HasResultEvent, oAPIResult.ResultType));
				}

				//Account for event condition
				string sDiagName = "";
				Connection connObj = null;
				int nSelectedDiagramID = -1;
				APIResultEvent eventResultObj = null;
				BaseDiagram resultDiagram = null;

				// Blanks the labels on every connection attached below the node before the event
				// connections are set again.
				ArrayList attachedList = m_oCallApiDiagram.GetBottomAttachedConnectionList();
				for(int i = 0; i < attachedList.Count; i++)
				{
					connObj = (Connection)attachedList[i];
					connObj.Text = "";
				}

				// A chosen diagram name is turned into an id through m_oDiagramList, and the first
				// diagram with that display name wins. Rows left at "None" are not added to
				// ResultEventList at all.
				for(int i = 0; i < m_oBranchTableModel.Rows.Count; i++)
				{
					sDiagName = m_oBranchTableModel.Rows[i].Cells[1].Text;
					eventResultObj = new APIResultEvent((string)m_oBranchTableModel.Rows[i].Tag);

					if(sDiagName.CompareTo("None") != 0)
					{
						for(int j = 0; j < m_oDiagramList.Count; j++)
						{
							resultDiagram = (BaseDiagram)m_oDiagramList[j];
							if(resultDiagram.DisplayName.CompareTo(sDiagName) == 0)
							{
								nSelectedDiagramID = resultDiagram.ID;
								eventResultObj.ResultDiagramId = nSelectedDiagramID;

								break;
							}
						}

						resultDiagram = m_oDiagramManager.GetDiagram(nSelectedDiagramID);
						if(resultDiagram != null)
						{
							m_oCallApiDiagram.SetEventConnection(resultDiagram, eventResultObj.Name);
						}

						m_oCallApiDiagram.APIInfo.ResultEventList.Add(eventResultObj);
					}
				}

				// Drops every variable owned by this node and creates one per result value. For
				// example, two results give variables built with indexes 0 and 1, each tagged with
				// the result's name. Because these are owned by this node, the parameter dropdown
				// excludes them.
				m_oDiagramManager.RemoveVariable(m_oCallApiDiagram.ID);
				resultValueList = m_oCallApiDiagram.APIInfo.ResultValueList;

				APIResult resultObj = null;
				VariableInfo resultVarObj = null;
				string sResultVarName = string.Empty;
				for(int i = 0; i < resultValueList.Count; i++)
				{
					resultObj = (APIResult)resultValueList[i];
					sResultVarName = VariableManager.GetResultVariableName(m_oCallApiDiagram.APIInfo.ObjectName, 
																		  m_oCallApiDiagram.ID, i);
					resultVarObj = new VariableInfo(sResultVarName, resultObj.ResultType, 
													 m_oCallApiDiagram.ID, m_oCallApiDiagram.FullName);
					resultVarObj.SupportName = resultObj.Name;

					m_oDiagramManager.AddVariable(resultVarObj);
				}

				// Redraws the site so the new name and connection labels appear.
				this.m_oCallApiDiagram.Site.Refresh();

				//End Processing
				this.Close();
			}
		}

		#endregion

		/// <summary>
		/// Runs on every edit of the Input Variable column and rebuilds its list each time. The
		/// list is "None" followed by variables of the parameter's AllowType that this node does
		/// not own.
		/// </summary>
		private void m_oParameterList_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
		{
			if(e.Editor is ComboBoxCellEditor)
			{
				if(e.Column == 1)
				{
					VariableTypes eVarType = ((APIParam)m_oParamTableModel.Rows[e.Row].Tag).AllowType;
					ComboBoxCellEditor cbEditor = (ComboBoxCellEditor)e.Editor;
					cbEditor.Items.Clear();

					cbEditor.Items.Add("None");

					ArrayList varList = m_oDiagramManager.Variables;
					VariableInfo oVarInfo = null;
					for(int i = 0; i < varList.Count; i++)
					{
						oVarInfo = (VariableInfo)varList[i];
						if(oVarInfo.OwnerDiagramId != m_oCallApiDiagram.ID && eVarType == oVarInfo.VariableType)
						{
							cbEditor.Items.Add(varList[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists "None" followed by every diagram except this node and Start-type diagrams. The OK
		/// handler later matches the chosen entry by its display name.
		/// </summary>
		private void m_oBranchList_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
		{
			if(e.Editor is ComboBoxCellEditor)
			{
				if(e.Column == 1)
				{
					ComboBoxCellEditor cbEditor = (ComboBoxCellEditor)e.Editor;
					cbEditor.Items.Clear();

					cbEditor.Items.Add("None");
					BaseDiagram oDiagram = null;
					for(int i = 0; i < m_oDiagramList.Count; i++)
					{
						oDiagram = (BaseDiagram)m_oDiagramList[i];
						if(oDiagram.ID != m_oCallApiDiagram.ID && oDiagram.Type != DiagramType.Start)
						{
							cbEditor.Items.Add(m_oDiagramList[i]);
						}
					}
				}
			}
		}		
	}
}
