/*
 * Shows a modal property dialog for a RADIUS processing diagram and writes the chosen settings
 * back into that diagram. LoadRadiusAPI builds APIInfo templates in memory. The API combo box and
 * the Prepaid/Postpaid radio buttons decide which template m_oCurrAPI points at, and
 * UpdateCurrAPIInfo then rebuilds the parameter, return-value and event tables from it. The
 * constructor restores a saved diagram in a set order: radio buttons, then combo index, then table
 * cells. That order matters because every selection change rebuilds the tables. The two
 * BeginEditing handlers fill cell drop-downs from the DiagramManager, and m_btnOk_Click validates,
 * copies the template and cell choices into the diagram's own APIInfo, rewires event connections
 * and re-registers result variables.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;


using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;

using NetronLight;

using XPTable.Models;

namespace IVR_Editor.Form
{
    /// <summary>
    /// Edits the single RadiusDiagram passed to the constructor and keeps references to it, its
    /// DiagramManager and the manager's DiagramList for the form's lifetime. Nothing is written to
    /// the diagram until OK passes validation.
    /// </summary>
    public class RadiusPropEditor : System.Windows.Forms.Form
    {
        #region members
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.TextBox m_tbName;
        private System.Windows.Forms.Label m_lbName;
        private XPTable.Models.TextColumn m_ColIdName;
        private XPTable.Models.ComboBoxColumn m_ColInput;
        private XPTable.Models.ColumnModel m_oParamColModel;
        /// <summary>
        /// Each row holds one APIParam in its Tag, in the same order as m_oCurrAPI.ParamList. Cell
        /// 1 holds the chosen variable's display name or "None".
        /// </summary>
        private XPTable.Models.TableModel m_oParamTableModel;
        /// <summary>
        /// Each row's Tag is the result event Name string, and cell 1 holds a target diagram
        /// DisplayName or "None".
        /// </summary>
        private XPTable.Models.TableModel m_oBranchTableModel;
        private XPTable.Models.ColumnModel m_oBranchColModel;
        private XPTable.Models.TextColumn m_ColEvent;
        private XPTable.Models.ComboBoxColumn m_ColDiagram;
        private System.Windows.Forms.ComboBox m_cbSystemAPIList;
        private XPTable.Models.Table m_oBranchTable;

        // radius diagram
        private RadiusDiagram m_oRadiusDiagram = null;

        // diagram manager
        private DiagramManager m_oDiagramManager = null;

        // master diagram list
        private ArrayList m_oDiagramList = null;

        // selected api
        private APIInfo m_oCurrAPI = null;

        // api list

        private APIInfo m_oAuthenPrepaidAPI = null;
        /// <summary>
        /// The prepaid and postpaid templates share the same API Name, so a saved diagram can only
        /// be told apart by the "type" parameter that OK appends.
        /// </summary>
        private APIInfo m_oAuthenPostpaidAPI = null;
        private APIInfo m_oAuthorPrepaidAPI = null;
        private APIInfo m_oAuthorPostpaidAPI = null;

        /// <summary>
        /// LoadRadiusAPI builds these templates once per form, and they are never stored in the
        /// diagram; OK copies their fields into the diagram's own APIInfo.
        /// </summary>
        private APIInfo m_oPreAuthenAPI = null;
        private APIInfo m_oPlayBalanceAPI = null;
        private APIInfo m_oPlayRemainingTimeAPI = null;

        private XPTable.Models.Table m_oParamTable;
        private XPTable.Models.TextColumn m_ColParam;
        /// <summary>
        /// Its drop-down items are refilled on every edit by m_oParameterList_BeginEditing.
        /// </summary>
        private XPTable.Models.ComboBoxColumn m_ColInputBuffer;
        private XPTable.Models.TextColumn m_ColResult;
        /// <summary>
        /// Its drop-down items are refilled on every edit by m_oBranchList_BeginEditing.
        /// </summary>
        private XPTable.Models.ComboBoxColumn m_ColTargetDiagram;
        private XPTable.Models.ColumnModel m_oResultColModel;
        /// <summary>
        /// This is a read-only listing of result values, and each row's Tag is the result's
        /// ResultType.
        /// </summary>
        private XPTable.Models.TableModel m_oResultTableModel;
        private XPTable.Models.TextColumn m_ColResultName;
        private XPTable.Models.TextColumn m_ColRemark;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private XPTable.Models.Table m_oResultTable;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// It starts disabled and is enabled only for Authentication and Authorization (combo
        /// indices 2 and 3).
        /// </summary>
        private System.Windows.Forms.GroupBox m_GroupPaymentType;
        /// <summary>
        /// It starts disabled, and the Name of the selected item is stored as the "vendor"
        /// parameter's variable name.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbVendor;
        private System.Windows.Forms.RadioButton m_rbPostpaid;
        /// <summary>
        /// It is checked by default. Its CheckedChanged fires on both check and uncheck, so this
        /// one handler covers switching between the two payment types.
        /// </summary>
        private System.Windows.Forms.RadioButton m_rbPrepaid;
        #endregion

        #region constructors&destructors
        /// <summary>
        /// The diagram passed in must have a DiagramManager and an APIInfo; the constructor loads
        /// the saved settings into the controls.
        /// </summary>
        public RadiusPropEditor(RadiusDiagram oRadiusDiagram)
        {
            m_oRadiusDiagram = oRadiusDiagram;
            m_oDiagramManager = oRadiusDiagram.DiagramManager;
            m_oDiagramList = m_oDiagramManager.DiagramList;
            
            // InitializeComponent must run before InitComboBox, because setting SelectedIndex
            // there raises SelectedIndexChanged, which clears the table models.
            InitializeComponent();
            LoadRadiusAPI();
            // Selecting index 0 runs the handler's None branch, so the tables start empty and
            // m_oCurrAPI is null.
            InitComboBox();

            m_oParamTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();
            m_oResultTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();
            m_oBranchTable.HeaderRenderer = new XPTable.Renderers.GradientHeaderRenderer();


            // display radius diagram properties
            m_tbName.Text = m_oRadiusDiagram.DisplayName;

            // oAPIInfo is the saved state written by m_btnOk_Click. Regular params come first in
            // table row order, followed by "type" and "vendor" for General APIs.
            APIInfo oAPIInfo = m_oRadiusDiagram.APIInfo;
            int i = 0;

            // payment type first: it decides the parameter rows of the API
            foreach( APIParam oTypeParam in oAPIInfo.ParamList )
            {
                // Checking Postpaid unchecks Prepaid, which raises m_rbPrepaid_CheckedChanged. The
                // combo is still at index 0, so that handler returns without rebuilding anything.
                // With no "type" param, Prepaid stays checked.
                if( oTypeParam.Name.CompareTo("type") == 0 )
                    m_rbPostpaid.Checked = ( oTypeParam.Variable.Name == "TYPE_POSTPAID" );
            }

            // A Name match on Authentication or Authorization raises SelectedIndexChanged. That
            // handler picks the prepaid or postpaid template from the radio state set above and
            // rebuilds the tables with "None" in every value cell. If no item matches, index 0
            // stays selected.
            for( i=0; i<m_cbSystemAPIList.Items.Count; i++ )
            {
                if( oAPIInfo.Name.CompareTo( ((ComboBoxItem)m_cbSystemAPIList.Items[i]).Name ) == 0 )
                {
                    m_cbSystemAPIList.SelectedIndex = i;
                    break;
                }
            }

            VariableInfo oVariable = null;
            APIParam oParam = null;

            // param
            for( i=0; i<oAPIInfo.ParamList.Count; i++ )
            {
                oParam = (APIParam)oAPIInfo.ParamList[i];
                oVariable = oParam.Variable;

                // The radio already matches from the first loop, so no CheckedChanged fires here.
                // A change at this point would rebuild the tables and wipe cells filled in earlier
                // iterations, because "type" is saved after the regular params.
                if( oParam.Name.CompareTo("type") == 0 )
                {
                    if( oVariable.Name == "TYPE_PREPAID" )
                    {
                        m_rbPrepaid.Checked = true;
                    }
                    else if( oVariable.Name == "TYPE_POSTPAID" )
                    {
                        m_rbPostpaid.Checked = true;
                    }
                }
                else if( oParam.Name.CompareTo("vendor") == 0 )
                {
                    // Vendor items are matched by Name against the saved variable name. With no
                    // match, the vendor keeps the index InitComboBox set.
                    for( int nVenodr=0; nVenodr<m_cbVendor.Items.Count; nVenodr++ )
                    {
                        if( ((ComboBoxItem)m_cbVendor.Items[nVenodr]).Name.CompareTo(oVariable.Name) == 0 )
                        {
                            m_cbVendor.SelectedIndex = nVenodr;
                            break;
                        }
                    }
                }
                else
                {
                    // Param index i is also used as the table row index. This works because OK
                    // saved regular params in row order and appended "type" and "vendor" last, and
                    // both are handled above.
                    oVariable = ((APIParam)oAPIInfo.ParamList[i]).Variable;
                    if( oVariable != null )
                    {
                        m_oParamTableModel.Rows[i].Cells[1].Text = oVariable.DisplayName ;
                    }
                    else
                    {
                        // A param saved with no variable is shown as "None", which OK reads back
                        // as unset.
                        m_oParamTableModel.Rows[i].Cells[1].Text = "None";
                    }
                } 
            }

            // result event
            BaseDiagram oBaseDiagram = null;
            APIResultEvent oResultEvent = null;
            Row oRow = null;

            // Rows are matched by their Tag (the event Name), not by position. Events with no
            // target were never saved, so their rows keep "None".
            for( i=0; i<oAPIInfo.ResultEventList.Count; i++ )
            {
                oResultEvent = (APIResultEvent)oAPIInfo.ResultEventList[i];
                for( int j=0; j<m_oBranchTableModel.Rows.Count; j++ )
                {
                    oRow = m_oBranchTableModel.Rows[j];
                    if( ((string)oRow.Tag).CompareTo(oResultEvent.Name) == 0 )
                    {
                        // If the saved target ID no longer resolves to a diagram, the cell is left
                        // at "None".
                        oBaseDiagram = m_oDiagramManager.GetDiagram(oResultEvent.ResultDiagramId );
                        if( oBaseDiagram != null && 
                            m_oBranchTableModel.Rows[i] != null )
                        {
                            oRow.Cells[1].Text = oBaseDiagram.DisplayName;			
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on an explicit Dispose.
            if( disposing )
            {
                if( components != null )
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
            this.label1 = new System.Windows.Forms.Label();
            this.m_cbVendor = new System.Windows.Forms.ComboBox();
            this.m_GroupPaymentType = new System.Windows.Forms.GroupBox();
            this.m_rbPostpaid = new System.Windows.Forms.RadioButton();
            this.m_rbPrepaid = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oParamTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oResultTable)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.m_GroupPaymentType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbSystemAPIList
            // 
            this.m_cbSystemAPIList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSystemAPIList.Location = new System.Drawing.Point(80, 45);
            this.m_cbSystemAPIList.Name = "m_cbSystemAPIList";
            this.m_cbSystemAPIList.Size = new System.Drawing.Size(256, 23);
            this.m_cbSystemAPIList.TabIndex = 1;
            this.m_cbSystemAPIList.SelectedIndexChanged += new System.EventHandler(this.m_cbSystemAPIList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 22);
            this.label2.TabIndex = 3;
            this.label2.Text = "Type";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_oParamTable);
            this.groupBox2.Location = new System.Drawing.Point(16, 172);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(320, 119);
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
            this.m_oParamTable.Size = new System.Drawing.Size(292, 83);
            this.m_oParamTable.TabIndex = 5;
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
            this.m_ColInputBuffer.Width = 170;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(181, 545);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(80, 22);
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Text = "Cancel";
            // 
            // m_btnOk
            // 
            this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOk.Location = new System.Drawing.Point(90, 545);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(80, 22);
            this.m_btnOk.TabIndex = 8;
            this.m_btnOk.Text = "Ok";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_tbName
            // 
            this.m_tbName.Location = new System.Drawing.Point(80, 15);
            this.m_tbName.Name = "m_tbName";
            this.m_tbName.Size = new System.Drawing.Size(256, 21);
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
            this.m_ColResult.Text = "Result";
            this.m_ColResult.Width = 110;
            // 
            // m_ColTargetDiagram
            // 
            this.m_ColTargetDiagram.Text = "Target Diagram";
            this.m_ColTargetDiagram.Width = 170;
            // 
            // m_oBranchTable
            // 
            this.m_oBranchTable.ColumnModel = this.m_oBranchColModel;
            this.m_oBranchTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oBranchTable.FullRowSelect = true;
            this.m_oBranchTable.GridLines = XPTable.Models.GridLines.Both;
            this.m_oBranchTable.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oBranchTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_oBranchTable.Location = new System.Drawing.Point(11, 19);
            this.m_oBranchTable.Name = "m_oBranchTable";
            this.m_oBranchTable.NoItemsText = "";
            this.m_oBranchTable.Size = new System.Drawing.Size(296, 80);
            this.m_oBranchTable.TabIndex = 7;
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
            this.m_ColResultName.Text = "Name";
            this.m_ColResultName.Width = 110;
            // 
            // m_ColRemark
            // 
            this.m_ColRemark.Text = "Remark";
            this.m_ColRemark.Width = 180;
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
            this.groupBox1.Location = new System.Drawing.Point(16, 299);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(320, 119);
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
            this.m_oResultTable.Location = new System.Drawing.Point(11, 22);
            this.m_oResultTable.Name = "m_oResultTable";
            this.m_oResultTable.NoItemsText = "";
            this.m_oResultTable.Size = new System.Drawing.Size(296, 90);
            this.m_oResultTable.TabIndex = 6;
            this.m_oResultTable.TableModel = this.m_oResultTableModel;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_oBranchTable);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(16, 426);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(320, 112);
            this.groupBox3.TabIndex = 36;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Event Condition";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 38;
            this.label1.Text = "Vendor";
            // 
            // m_cbVendor
            // 
            this.m_cbVendor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbVendor.Enabled = false;
            this.m_cbVendor.Location = new System.Drawing.Point(80, 75);
            this.m_cbVendor.Name = "m_cbVendor";
            this.m_cbVendor.Size = new System.Drawing.Size(256, 23);
            this.m_cbVendor.TabIndex = 2;
            // 
            // m_GroupPaymentType
            // 
            this.m_GroupPaymentType.Controls.Add(this.m_rbPostpaid);
            this.m_GroupPaymentType.Controls.Add(this.m_rbPrepaid);
            this.m_GroupPaymentType.Enabled = false;
            this.m_GroupPaymentType.Location = new System.Drawing.Point(16, 112);
            this.m_GroupPaymentType.Name = "m_GroupPaymentType";
            this.m_GroupPaymentType.Size = new System.Drawing.Size(320, 52);
            this.m_GroupPaymentType.TabIndex = 40;
            this.m_GroupPaymentType.TabStop = false;
            this.m_GroupPaymentType.Text = "Payment Type";
            // 
            // m_rbPostpaid
            // 
            this.m_rbPostpaid.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_rbPostpaid.Location = new System.Drawing.Point(184, 22);
            this.m_rbPostpaid.Name = "m_rbPostpaid";
            this.m_rbPostpaid.Size = new System.Drawing.Size(80, 23);
            this.m_rbPostpaid.TabIndex = 4;
            this.m_rbPostpaid.Text = "Postpaid";
            // 
            // m_rbPrepaid
            // 
            this.m_rbPrepaid.Checked = true;
            this.m_rbPrepaid.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_rbPrepaid.Location = new System.Drawing.Point(40, 22);
            this.m_rbPrepaid.Name = "m_rbPrepaid";
            this.m_rbPrepaid.Size = new System.Drawing.Size(88, 23);
            this.m_rbPrepaid.TabIndex = 3;
            this.m_rbPrepaid.TabStop = true;
            this.m_rbPrepaid.Text = "Prepaid";
            this.m_rbPrepaid.CheckedChanged += new System.EventHandler(this.m_rbPrepaid_CheckedChanged);
            // 
            // RadiusPropEditor
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 588);
            this.Controls.Add(this.m_GroupPaymentType);
            this.Controls.Add(this.m_cbVendor);
            this.Controls.Add(this.label1);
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
            this.Name = "RadiusPropEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Radius Processing Diagram";
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_oParamTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oBranchTable)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_oResultTable)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.m_GroupPaymentType.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region methods
        /// <summary>
        /// Builds seven templates. Pre-authentication, authentication and authorization are General
        /// APIs, with the last two in both prepaid and postpaid forms. The two player APIs are
        /// Audio APIs.
        /// </summary>
        private void LoadRadiusAPI()
        {
            // AUTHENTICATION
            m_oPreAuthenAPI = new APIInfo();
            
            m_oPreAuthenAPI.Group = APIGroup.Radius;
			m_oPreAuthenAPI.APIType = APITypes.General;			
			m_oPreAuthenAPI.Name = "RADIUS::PREAUTHENTICATION";
			m_oPreAuthenAPI.DisplayName = "Pre Authentication";            

            m_oPreAuthenAPI.ParamList.Add( new APIParam("defaultLanguage", "Default language", VariableTypes.Language ) );

            // The APIResult arguments follow the order OK copies them in: name, number,
            // HasResultEvent, ResultType. Only Success has HasResultEvent set, so only its row
            // gets the "Event condition" remark.
            m_oPreAuthenAPI.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.PreAuthenSuccess ) );

            // Each General template has an OK and a FAIL event, and these become the rows of the
            // Event Condition table.
            m_oPreAuthenAPI.ResultEventList.Add( new APIResultEvent( "OK", "OK" ) );
			m_oPreAuthenAPI.ResultEventList.Add( new APIResultEvent( "FAIL", "FAIL" ) );

            m_oAuthenPrepaidAPI = new APIInfo();
            
            m_oAuthenPrepaidAPI.Group = APIGroup.Radius;
			m_oAuthenPrepaidAPI.APIType = APITypes.General;			
			// This has the same Name as the postpaid variant below, and m_cbSystemAPIList offers a
			// single Authentication item for both.
			m_oAuthenPrepaidAPI.Name = "RADIUS::AUTHENTICATION";
			m_oAuthenPrepaidAPI.DisplayName = "Authentication(Prepaid)";

            m_oAuthenPrepaidAPI.ParamList.Add( new APIParam("defaultLanguage", "Default language", VariableTypes.Language ) );
            // The prepaid variant takes a card number, while the postpaid variant takes an account
            // number plus a password parameter built with an extra true argument.
            m_oAuthenPrepaidAPI.ParamList.Add( new APIParam("userName", "Card Number", VariableTypes.Input ) );
            
			m_oAuthenPrepaidAPI.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.AuthenSuccess ) );
			m_oAuthenPrepaidAPI.ResultValueList.Add( new APIResult( "Language", 1, false, VariableTypes.AuthenLanguage ) );
            m_oAuthenPrepaidAPI.ResultValueList.Add( new APIResult( "Currency", 2, false, VariableTypes.AuthenCurrency ) );
            m_oAuthenPrepaidAPI.ResultValueList.Add( new APIResult( "Balance", 3, false, VariableTypes.AuthenBalance ) );

			m_oAuthenPrepaidAPI.ResultEventList.Add( new APIResultEvent( "OK", "OK") );
			m_oAuthenPrepaidAPI.ResultEventList.Add( new APIResultEvent( "FAIL", "FAIL" ) );
            
            m_oAuthenPostpaidAPI = new APIInfo();
            
            m_oAuthenPostpaidAPI.Group = APIGroup.Radius;
			m_oAuthenPostpaidAPI.APIType = APITypes.General;			
			m_oAuthenPostpaidAPI.Name = "RADIUS::AUTHENTICATION";
			m_oAuthenPostpaidAPI.DisplayName = "Authentication(Postpaid)";

            m_oAuthenPostpaidAPI.ParamList.Add( new APIParam("defaultLanguage", "Default language", VariableTypes.Language ) );
            m_oAuthenPostpaidAPI.ParamList.Add( new APIParam("userName", "Account Nubmer", VariableTypes.Input ) );
            m_oAuthenPostpaidAPI.ParamList.Add( new APIParam("password", "Pin Nubmer", VariableTypes.Input, true) );
			
			m_oAuthenPostpaidAPI.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.AuthenSuccess ) );
			m_oAuthenPostpaidAPI.ResultValueList.Add( new APIResult( "Language", 1, false, VariableTypes.AuthenLanguage ) );
            m_oAuthenPostpaidAPI.ResultValueList.Add( new APIResult( "Currency", 2, false, VariableTypes.AuthenCurrency ) );
            m_oAuthenPostpaidAPI.ResultValueList.Add( new APIResult( "Balance", 3, false, VariableTypes.AuthenBalance ) );

			m_oAuthenPostpaidAPI.ResultEventList.Add( new APIResultEvent( "OK", "OK") );
			m_oAuthenPostpaidAPI.ResultEventList.Add( new APIResultEvent( "FAIL", "FAIL" ) );
			
            // AUTHORIZATION
            m_oAuthorPrepaidAPI = new APIInfo();
            
            m_oAuthorPrepaidAPI.Group = APIGroup.Radius;
			m_oAuthorPrepaidAPI.APIType = APITypes.General;
			m_oAuthorPrepaidAPI.Name = "RADIUS::AUTHORIZATION";
			m_oAuthorPrepaidAPI.DisplayName = "Authorization(Prepaid)";
            
            // Authorization adds the called party number in front of the user name, and the
            // postpaid variant again adds the password parameter.
            m_oAuthorPrepaidAPI.ParamList.Add( new APIParam("calledPartyNumber", "Called Party Number", VariableTypes.Input ) );
            m_oAuthorPrepaidAPI.ParamList.Add( new APIParam("userName", "Card Number", VariableTypes.Input ) );

			m_oAuthorPrepaidAPI.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.AuthorSuccess ) );
			m_oAuthorPrepaidAPI.ResultValueList.Add( new APIResult( "Remaining Time", 1, false, VariableTypes.AuthorRemainingTime ) );

			m_oAuthorPrepaidAPI.ResultEventList.Add( new APIResultEvent( "OK", "OK") );
			m_oAuthorPrepaidAPI.ResultEventList.Add( new APIResultEvent( "FAIL", "FAIL" ) );

            m_oAuthorPostpaidAPI = new APIInfo();
            
            m_oAuthorPostpaidAPI.Group = APIGroup.Radius;
			m_oAuthorPostpaidAPI.APIType = APITypes.General;			
			m_oAuthorPostpaidAPI.Name = "RADIUS::AUTHORIZATION";
			m_oAuthorPostpaidAPI.DisplayName = "Authorization(Postpaid)";

            m_oAuthorPostpaidAPI.ParamList.Add( new APIParam("calledPartyNumber", "Called Party Number", VariableTypes.Input ) );
			m_oAuthorPostpaidAPI.ParamList.Add( new APIParam("userName", "Account Number", VariableTypes.Input ) );
			m_oAuthorPostpaidAPI.ParamList.Add( new APIParam("password", "Pin Nubmer", VariableTypes.Input, true) );

			m_oAuthorPostpaidAPI.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.AuthorSuccess ) );
			m_oAuthorPostpaidAPI.ResultValueList.Add( new APIResult( "Remaining Time", 1, false, VariableTypes.AuthorRemainingTime ) );

			m_oAuthorPostpaidAPI.ResultEventList.Add( new APIResultEvent( "OK", "OK") );
			m_oAuthorPostpaidAPI.ResultEventList.Add( new APIResultEvent( "FAIL", "FAIL" ) );

            
            // PLAY
            m_oPlayBalanceAPI = new APIInfo();
            
            m_oPlayBalanceAPI.Group = APIGroup.Radius;
			// Audio templates have no result values or events. After choosing one, the
			// return-value and event tables are empty, and OK registers no result variables for
			// the diagram.
			m_oPlayBalanceAPI.APIType = APITypes.Audio;			
			m_oPlayBalanceAPI.Name = "RadiusPlayer::playBalance";
			m_oPlayBalanceAPI.DisplayName = "Play balance";
            
            // These types are the same ones the authentication templates attach to their Language,
            // Currency and Balance results.
            m_oPlayBalanceAPI.ParamList.Add( new APIParam("language", "Language", VariableTypes.AuthenLanguage) );
            m_oPlayBalanceAPI.ParamList.Add( new APIParam("currency", "Currency", VariableTypes.AuthenCurrency) );
            m_oPlayBalanceAPI.ParamList.Add( new APIParam("balance", "Balance", VariableTypes.AuthenBalance) );
            
            m_oPlayRemainingTimeAPI = new APIInfo();
            
            m_oPlayRemainingTimeAPI.Group = APIGroup.Radius;
			m_oPlayRemainingTimeAPI.APIType = APITypes.Audio;			
			m_oPlayRemainingTimeAPI.Name = "RadiusPlayer::playRemainingTime";
			m_oPlayRemainingTimeAPI.DisplayName = "Play remaining time";

            m_oPlayRemainingTimeAPI.ParamList.Add( new APIParam("language", "Language", VariableTypes.AuthenLanguage) );
            // Time uses AuthorRemainingTime, the type of the authorization templates' Remaining
            // Time result.
            m_oPlayRemainingTimeAPI.ParamList.Add( new APIParam("time", "Time", VariableTypes.AuthorRemainingTime) );
        }
        
        /// <summary>
        /// Combobx 컨트롤의 콤보박스아이템을 초기화한다
        /// </summary>
        private void InitComboBox()
        {
            // The item order is fixed: the switch in m_cbSystemAPIList_SelectedIndexChanged and
            // the checks in m_rbPrepaid_CheckedChanged rely on indices 0 (None) to 5. Inserting or
            // reordering items means changing them as well.
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "None", "None" ) );
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "RADIUS::PREAUTHENTICATION", "Pre Authentication" ) );
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "RADIUS::AUTHENTICATION", "Authentication" ) );
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "RADIUS::AUTHORIZATION", "Authorization" ) );
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "RadiusPlayer::playBalance", "Play Balance" ) );
            m_cbSystemAPIList.Items.Add( new ComboBoxItem( "RadiusPlayer::playRemainingTime", "Play Remaining Time" ) );
            // Moving from no selection to 0 raises SelectedIndexChanged, which takes the None
            // branch.
            m_cbSystemAPIList.SelectedIndex = 0;

            // The first argument is the Name that OK stores as the "vendor" variable and that the
            // constructor matches on when restoring.
            m_cbVendor.Items.Add(new ComboBoxItem("VNDR_ADDPAC", "Addpac"));
            m_cbVendor.Items.Add(new ComboBoxItem("VNDR_CISCO", "Cisco"));
            m_cbVendor.Items.Add(new ComboBoxItem("VNDR_QUINTUM", "Quintum"));
            m_cbVendor.SelectedIndex = 0;
        }

        /// <summary>
        /// 속성폼의 validation을 체크한다
        /// </summary>
        /// <returns></returns>
        private bool IsVaidate()
        {
            // The checks run in order and stop at the first failure with a warning box. For
            // example, an empty name with no API selected reports only the name.
            if( m_tbName.Text.Length == 0 )
            {		
                MessageBox.Show(this, "Please enter diagram name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if( !Constant.IsAlphabetNumberSet(m_tbName.Text) )
            {		
                MessageBox.Show(this, "Diagram name must be set of alphabet or number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if( Constant.ContainSpecificChar(m_tbName.Text) )
            {		
                MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if( m_oCurrAPI == null )
            {
                MessageBox.Show( this, "Please select radius processing type", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }
		
            return true;
        }

        /// <summary>
        /// Maps the combo index to a template, sets which of the vendor and payment controls are
        /// enabled, and rebuilds the tables.
        /// </summary>
        private void m_cbSystemAPIList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {   
                // Index 0 empties all three tables and clears m_oCurrAPI so that IsVaidate rejects
                // OK. The vendor and payment controls keep whatever enabled state they had.
                if( m_cbSystemAPIList.SelectedIndex == 0 )
                {
                    m_oParamTableModel.Rows.Clear();
                    m_oResultTableModel.Rows.Clear();
                    m_oBranchTableModel.Rows.Clear();
					
                    m_oCurrAPI = null;
                    return;
                }                
                
                switch( m_cbSystemAPIList.SelectedIndex )
                {
                    // Pre-authentication has no payment type variant, so only the vendor box is
                    // enabled.
                    case 1:
                        m_cbVendor.Enabled = true;
                        m_GroupPaymentType.Enabled = false;
                        m_oCurrAPI = m_oPreAuthenAPI;
                        break;
                        
                    case 2:
                        m_cbVendor.Enabled = true;
                        m_GroupPaymentType.Enabled = true;

                        // The template depends on the radio state; if the user flips it later,
                        // m_rbPrepaid_CheckedChanged swaps the template.
                        if (m_rbPrepaid.Checked == true)
                        {
                            m_oCurrAPI = m_oAuthenPrepaidAPI;
                        }
                        else if (m_rbPostpaid.Checked == true)
                        {
                            m_oCurrAPI = m_oAuthenPostpaidAPI;
                        }
                        break;
                    
                    case 3:
                        m_cbVendor.Enabled = true;
                        m_GroupPaymentType.Enabled = true;

                        if (m_rbPrepaid.Checked == true)
                        {
                            m_oCurrAPI = m_oAuthorPrepaidAPI;
                        }
                        else if (m_rbPostpaid.Checked == true)
                        {
                            m_oCurrAPI = m_oAuthorPostpaidAPI;
                        }
                        break;
                    
                    // Audio APIs take no vendor or payment type, and OK does not append those
                    // params for them.
                    case 4:
                        m_cbVendor.Enabled = false;
                        m_GroupPaymentType.Enabled = false;
                        m_oCurrAPI = m_oPlayBalanceAPI;
                        break;
                    
                    case 5:
                        m_cbVendor.Enabled = false;
                        m_GroupPaymentType.Enabled = false;
                        m_oCurrAPI = m_oPlayRemainingTimeAPI;
                        break;
                }
                // The rebuild resets every value cell to "None", so earlier choices in the tables
                // are discarded on each selection change.
                UpdateCurrAPIInfo();
            }
            catch( Exception ex )
            {
                throw ex;
            }				
        }

        /// <summary>
        /// Runs only when validation passes. It refills the diagram's APIInfo in the order params,
        /// type/vendor, results, events, then replaces the registered result variables, redraws and
        /// closes.
        /// </summary>
        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            if( IsVaidate() )
            {
                // The diagram's existing APIInfo is emptied and refilled rather than replaced.
                // Params and results are added as new objects, so no template object goes into it.
                m_oRadiusDiagram.APIInfo.Clear();
                m_oRadiusDiagram.DisplayName = m_tbName.Text;
                
                APIInfo oCurrAPI = m_oCurrAPI;
                // param
                m_oRadiusDiagram.APIInfo.Name = oCurrAPI.Name;
                m_oRadiusDiagram.APIInfo.DisplayName = oCurrAPI.DisplayName;
                m_oRadiusDiagram.APIInfo.APIType = oCurrAPI.APIType;
                m_oRadiusDiagram.APIInfo.Group = oCurrAPI.Group;
                
                string strValue = "";
                
                // parameter
                APIParam oDstParam = null;
                APIParam oParam = null;
                VariableInfo oVariable = null;
                
                // Params are saved in table row order; the constructor relies on this to map saved
                // params back to rows by index.
                for( int i=0; i< m_oParamTableModel.Rows.Count; i++ )
                {
                    oParam = (APIParam) m_oParamTableModel.Rows[i].Tag;
                    oDstParam = new APIParam(oParam.Name);
                    oDstParam.IsOption = oParam.IsOption;
                    
                    strValue = m_oParamTableModel.Rows[i].Cells[1].Text;
                    // If the cell shows "None", or GetVariableFromDisplayName finds nothing, no
                    // Variable is assigned to the param here.
                    if( strValue.CompareTo("None") != 0 )
                    {   
                        oVariable = m_oDiagramManager.GetVariableFromDisplayName(strValue);
                        if( oVariable != null )
                        {
                            oDstParam.Variable = oVariable.Copy();
                        }
                    }
                    m_oRadiusDiagram.APIInfo.ParamList.Add(oDstParam);
                }


                // add type & vendor parameters
                if (m_oCurrAPI.APIType == APITypes.General)
                {
                    oDstParam = new APIParam("type");
                    if (m_rbPrepaid.Checked == true)
                    {
                        oDstParam.Variable = new VariableInfo("TYPE_PREPAID");
                    }
                    else
                    {
                        oDstParam.Variable = new VariableInfo("TYPE_POSTPAID");
                    }
 
                    m_oRadiusDiagram.APIInfo.ParamList.Add(oDstParam);

                    oDstParam = new APIParam("vendor");
                    // InitComboBox selects item 0, so SelectedItem is set even if the vendor box
                    // was never touched.
                    oDstParam.Variable = new VariableInfo(((ComboBoxItem)m_cbVendor.SelectedItem).Name);

                    m_oRadiusDiagram.APIInfo.ParamList.Add(oDstParam);
                }


                // result value
                ArrayList oList = oCurrAPI.ResultValueList;
                APIResult oResult = null;

                // Result values are taken from the template in order, and index i below names the
                // variable registered for each one.
                for( int i=0; i<oList.Count; i++ )
                {
                    oResult = (APIResult)oList[i];
                    m_oRadiusDiagram.APIInfo.ResultValueList.Add( new APIResult( oResult.Name, 
                                                                                 oResult.Number, 
                                                                                 oResult.HasResultEvent, 
                                                                                 oResult.ResultType ) );
                }
                
                // result event list
                strValue = "";
                
                Connection oConnection = null;
                int baseDiagramID = -1;
                APIResultEvent oResultEvent = null;
                BaseDiagram oBaseDiagram = null;
                
                // remove single bottom attached connection list
                ArrayList oBottomList = m_oRadiusDiagram.GetBottomAttachedConnectionList();
                // Texts of all bottom-attached connections are cleared before SetEventConnection
                // is called for the events that still have a target.
                for( int i=0; i<oBottomList.Count; i++ )
                {
                    oConnection = (Connection)oBottomList[i];
                    oConnection.Text = "";
                }
                
                // Only rows whose cell is not "None" are added to ResultEventList, so an event
                // with no target is left out of the saved diagram.
                for( int i=0; i<m_oBranchTableModel.Rows.Count; i++ )
                {
                    strValue = m_oBranchTableModel.Rows[i].Cells[1].Text;
                    oResultEvent = new APIResultEvent((string)m_oBranchTableModel.Rows[i].Tag);
                    if( strValue.CompareTo("None") != 0 )
                    {
                        // The target is found by DisplayName in the master list and the first
                        // match wins, so two diagrams with the same display name resolve to the
                        // earlier one.
                        for( int j=0; j<m_oDiagramList.Count; j++ )
                        {
                            oBaseDiagram = (BaseDiagram)m_oDiagramList[j];
                            if( oBaseDiagram.DisplayName.CompareTo(strValue) == 0 )
                            {
                                baseDiagramID = oBaseDiagram.ID;
                                oResultEvent.ResultDiagramId = baseDiagramID;
                                break;
                            }
                        }

                        // The ID is resolved again through the manager. A connection is made only
                        // if a diagram comes back, but the event is stored in either case.
                        oBaseDiagram = m_oDiagramManager.GetDiagram(baseDiagramID);
                        if( oBaseDiagram != null )
                        {
                            // add connection
                            m_oRadiusDiagram.SetEventConnection(oBaseDiagram, oResultEvent.Name);
                        }

                        // add to event list
                        m_oRadiusDiagram.APIInfo.ResultEventList.Add(oResultEvent);
                    }
                }
                
                // modify variable name
                m_oDiagramManager.RemoveVariable(m_oRadiusDiagram.ID);
                
                // RemoveVariable has just been called with this diagram's ID; one variable is now
                // added for each result value of the API just saved.
                oList = m_oRadiusDiagram.APIInfo.ResultValueList;
                APIResult apiResult = null;
                VariableInfo variableInfo = null;
                
                string strName = string.Empty;
                // For example, Authentication(Prepaid) has four results, so i = 0 to 3 yields four
                // names from GetResultVariableName with types AuthenSuccess, AuthenLanguage,
                // AuthenCurrency and AuthenBalance. An Audio API adds none.
                for( int i=0; i<oList.Count; i++ )
                {
                    apiResult = (APIResult)oList[i];
                    strName = VariableManager.GetResultVariableName( m_oRadiusDiagram.APIInfo.ObjectName, 
                                                                m_oRadiusDiagram.ID, 
                                                                i );
                    variableInfo = new VariableInfo( strName, apiResult.ResultType, m_oRadiusDiagram.ID, m_oRadiusDiagram.FullName );
                    // SupportName keeps the result's label, such as "Balance", next to the
                    // generated variable name.
                    variableInfo.SupportName = apiResult.Name;

                    m_oDiagramManager.AddVariable(variableInfo);
                }    
                
                // The view is redrawn to show the new name and connections. Close is reached only
                // on the valid-OK path.
                m_oRadiusDiagram.Site.Refresh();
                
                Close();
            }
        }

        /// <summary>
        /// Rebuilds the drop-down each time a value cell is edited, so it reflects variables added
        /// since the form opened.
        /// </summary>
        private void m_oParameterList_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
        {
            // parameter combobox begin editing
            if( e.Editor is XPTable.Editors.ComboBoxCellEditor )
            {
                if( e.Column == 1 )
                {
                    // The row's APIParam Tag supplies the type a variable must have to be offered
                    // for this parameter.
                    VariableTypes allowType = ((APIParam)m_oParamTableModel.Rows[e.Row].Tag).AllowType;
                    
                    XPTable.Editors.ComboBoxCellEditor editor = (XPTable.Editors.ComboBoxCellEditor)e.Editor;
                    editor.Items.Clear();
                    editor.Items.Add("None");
                    
                    ArrayList oList = m_oDiagramManager.Variables;
                    VariableInfo oInfo = null;
                    
                    for( int i=0; i<oList.Count; i++ )
                    {
                        oInfo = (VariableInfo)oList[i];
                        // A variable is listed only if its type equals the param's AllowType and
                        // its OwnerDiagramId is not this diagram's ID, so a diagram cannot pick
                        // its own results.
                        if( oInfo.OwnerDiagramId != m_oRadiusDiagram.ID && allowType == oInfo.VariableType )
                        {
                            // The VariableInfo object itself is added, and on OK the cell text is
                            // resolved back through GetVariableFromDisplayName.
                            editor.Items.Add(oList[i]);
                        }	
                    }
                }		
            }
        }

        /// <summary>
        /// Offers "None" plus every diagram in the master list except this one and any Start
        /// diagram, rebuilt on each edit.
        /// </summary>
        private void m_oBranchList_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
        {
            // target diagram combobox begin editing
            if( e.Editor is XPTable.Editors.ComboBoxCellEditor )
            {
                if( e.Column == 1 )
                {
                    XPTable.Editors.ComboBoxCellEditor editor = (XPTable.Editors.ComboBoxCellEditor)e.Editor;
                    editor.Items.Clear();
                    editor.Items.Add("None");
                    
                    BaseDiagram oInfo = null;
                        
                    for( int i=0; i<m_oDiagramList.Count; i++)
                    {
                        oInfo = (BaseDiagram)m_oDiagramList[i];
                        
                        if( oInfo.ID != m_oRadiusDiagram.ID &&
                            oInfo.Type != DiagramType.Start )
                        {
                            // OK looks the chosen text up by DisplayName in this same master list.
                            editor.Items.Add( m_oDiagramList[i]);
                        }	
                    }
                }		
            }
        }
        

        /// <summary>
        /// Runs on both check and uncheck of Prepaid. The return at index 0 is what lets the
        /// constructor set the radios before choosing the API. Only indices 2 and 3 swap the
        /// template; at other indices m_oCurrAPI is kept, but the tables are still rebuilt.
        /// </summary>
        private void m_rbPrepaid_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_cbSystemAPIList.SelectedIndex == 0)
            {
                return;
            }

            if (m_rbPrepaid.Checked == true)
            {
                if (m_cbSystemAPIList.SelectedIndex == 2)
                {
                    m_oCurrAPI = m_oAuthenPrepaidAPI;
                }
                else if (m_cbSystemAPIList.SelectedIndex == 3)
                {
                    m_oCurrAPI = m_oAuthorPrepaidAPI;
                }
            }
            else
            {
                if (m_cbSystemAPIList.SelectedIndex == 2)
                {
                    m_oCurrAPI = m_oAuthenPostpaidAPI;
                }
                else if (m_cbSystemAPIList.SelectedIndex == 3)
                {
                    m_oCurrAPI = m_oAuthorPostpaidAPI;
                }
            }
            // The rebuild resets all cells to "None", so flipping the payment type discards
            // earlier choices. The postpaid variants also add a password row.
            UpdateCurrAPIInfo();

        }

        /// <summary>
        /// m_oCurrAPI must be set before this runs; both callers return early at index 0, where it
        /// is null.
        /// </summary>
        private void UpdateCurrAPIInfo()
        {
            try
            {   
                // INIT PARAM LIST	
                m_oParamTableModel.Rows.Clear();
                
                // INIT PARAM LIST	
                APIParam oParam = null;
                Row row = null;
                
                for( int i=0; i<m_oCurrAPI.ParamList.Count; i++ )
                {
                    oParam = (APIParam)m_oCurrAPI.ParamList[i];
                    
                    row = new Row();
                    // Param rows carry their APIParam in Tag, and OK and the constructor read rows
                    // back through that Tag and the row index.
                    row.Tag = oParam;
                    row.Cells.Add( new XPTable.Models.Cell(oParam.DisplayName) );
                    row.Cells.Add( new XPTable.Models.Cell("None") );
                    
                    m_oParamTableModel.Rows.Add(row);
                }
                
                // RESULT VALUE LIST			
                m_oResultTableModel.Rows.Clear();
                
                // RESULT VALUE LIST
                APIResult oResult = null;
                for( int i=0; i<m_oCurrAPI.ResultValueList.Count; i++ )
                {
                    oResult = (APIResult)m_oCurrAPI.ResultValueList[i];
                    
                    m_oResultTableModel.Rows.Add(new Row());
                    m_oResultTableModel.Rows[i].Cells.Add( new XPTable.Models.Cell(oResult.Name) );
                    m_oResultTableModel.Rows[i].Tag = oResult.ResultType;
                    
                    // The second cell is added only for results with HasResultEvent, so other rows
                    // have a single cell.
                    if( oResult.HasResultEvent )
                    {
                        m_oResultTableModel.Rows[i].Cells.Add( new XPTable.Models.Cell("Event condition") );
                    }
                }
                
                // RESULT EVENT LIST		
                m_oBranchTableModel.Rows.Clear();
                
                // RESULT EVENT LIST
                APIResultEvent oResultEvent = null;
                
                for( int i=0; i<m_oCurrAPI.ResultEventList.Count; i++ )
                {
                    oResultEvent = (APIResultEvent)m_oCurrAPI.ResultEventList[i];
                    
                    m_oBranchTableModel.Rows.Add(new Row());
                    m_oBranchTableModel.Rows[i].Cells.Add( new XPTable.Models.Cell(oResultEvent.DisplayName) );
                    m_oBranchTableModel.Rows[i].Cells.Add( new XPTable.Models.Cell("None") );
                    // The event Name goes into Tag while the cell shows DisplayName, and OK and
                    // the constructor match on the Tag.
                    m_oBranchTableModel.Rows[i].Tag = oResultEvent.Name;
                }
            }
            catch( Exception ex )
            {
                throw ex;
            }
        }
        #endregion
    }
}
