/*
 * Edits a TransferDiagram's display name and its transfer destination: either a fixed number or
 * one of the diagram manager's Input variables. The constructor fills the variable combo box with
 * a leading None entry plus each Input variable, then loads the diagram's current state into the
 * controls. The static radio button's handler keeps only one destination control enabled. On OK,
 * IsValidate checks the name and the chosen destination. Only then are the values written back to
 * the diagram, its Site refreshed and the form closed with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Transfer Diagram의 속성 편집기 (이름, 고정 번호 또는 입력 변수로 정하는 전환 목적지)
	/// </summary>
	public class TransferPropEditor : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Button						m_btnCancel;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.TextBox					m_tbName;
		private System.Windows.Forms.Label						m_lbName;
		private System.Windows.Forms.GroupBox					m_GroupDestination;
		private System.Windows.Forms.RadioButton				m_rbStaticDest;
		private System.Windows.Forms.RadioButton				m_rbDynamicDest;
		private System.Windows.Forms.Label						m_lbNumber;
		private System.Windows.Forms.TextBox					m_tbStaticDest;
		private System.Windows.Forms.Label						m_lbParameter;
		private System.Windows.Forms.ComboBox					m_cbDestVariable;

		private TransferDiagram			m_oTransferDiagram		= null;
		private DiagramManager			m_oDiagramManager		= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public TransferPropEditor(TransferDiagram oTransferDiagram)
		{
			m_oTransferDiagram	= oTransferDiagram;
			// This is taken before InitComboBox runs, because InitComboBox reads the variable list
			// from it.
			m_oDiagramManager	= oTransferDiagram.DiagramManager;

			InitializeComponent();

			InitComboBox();

			m_tbName.Text		= m_oTransferDiagram.DisplayName;

			if( m_oTransferDiagram.DestType == TransferDiagram.DestinationType.Dynamic )
			{
				// Unchecking the static button raises its CheckedChanged handler, which clears and
				// disables the number box and enables the combo box.
				m_rbDynamicDest.Checked	= true;

				VariableInfo	oVariable	= m_oTransferDiagram.Param.Variable;
				if( oVariable != null )
				{
					// The loop starts at 1 to skip None at index 0. If the stored variable's name
					// matches no entry, for example a variable not of Input type, None stays
					// selected and OK is refused until a variable is picked.
					for(int i = 1; i < m_cbDestVariable.Items.Count; i++)
					{
						if( ((ComboBoxItem)m_cbDestVariable.Items[i]).Name.CompareTo(oVariable.Name) == 0 )
						{
							m_cbDestVariable.SelectedIndex = i;
							break;
						}
					}
				}
			}
			else
			{
				// The designer already checks this button, so no CheckedChanged fires here and the
				// combo box keeps its designer state: disabled and on None.
				m_rbStaticDest.Checked	= true;
				m_tbStaticDest.Text		= m_oTransferDiagram.StaticDestination;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lbName = new System.Windows.Forms.Label();
			this.m_GroupDestination = new System.Windows.Forms.GroupBox();
			this.m_rbStaticDest = new System.Windows.Forms.RadioButton();
			this.m_rbDynamicDest = new System.Windows.Forms.RadioButton();
			this.m_lbNumber = new System.Windows.Forms.Label();
			this.m_tbStaticDest = new System.Windows.Forms.TextBox();
			this.m_lbParameter = new System.Windows.Forms.Label();
			this.m_cbDestVariable = new System.Windows.Forms.ComboBox();
			this.m_GroupDestination.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(234, 170);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(146, 170);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 6;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(88, 15);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(226, 21);
			this.m_tbName.TabIndex = 0;
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 19);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(48, 22);
			this.m_lbName.TabIndex = 8;
			this.m_lbName.Text = "Name";
			// 
			// m_GroupDestination
			// 
			this.m_GroupDestination.Controls.Add(this.m_rbStaticDest);
			this.m_GroupDestination.Controls.Add(this.m_rbDynamicDest);
			this.m_GroupDestination.Controls.Add(this.m_lbNumber);
			this.m_GroupDestination.Controls.Add(this.m_tbStaticDest);
			this.m_GroupDestination.Controls.Add(this.m_lbParameter);
			this.m_GroupDestination.Controls.Add(this.m_cbDestVariable);
			this.m_GroupDestination.Location = new System.Drawing.Point(16, 49);
			this.m_GroupDestination.Name = "m_GroupDestination";
			this.m_GroupDestination.Size = new System.Drawing.Size(298, 105);
			this.m_GroupDestination.TabIndex = 1;
			this.m_GroupDestination.TabStop = false;
			this.m_GroupDestination.Text = "Transfer Destination";
			// 
			// m_rbStaticDest
			// 
			this.m_rbStaticDest.Checked = true;
			this.m_rbStaticDest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbStaticDest.Location = new System.Drawing.Point(32, 17);
			this.m_rbStaticDest.Name = "m_rbStaticDest";
			this.m_rbStaticDest.Size = new System.Drawing.Size(88, 22);
			this.m_rbStaticDest.TabIndex = 2;
			this.m_rbStaticDest.TabStop = true;
			this.m_rbStaticDest.Text = "Static";
			this.m_rbStaticDest.CheckedChanged += new System.EventHandler(this.m_rbStaticDest_CheckedChanged);
			// 
			// m_rbDynamicDest
			// 
			this.m_rbDynamicDest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbDynamicDest.Location = new System.Drawing.Point(160, 17);
			this.m_rbDynamicDest.Name = "m_rbDynamicDest";
			this.m_rbDynamicDest.Size = new System.Drawing.Size(88, 22);
			this.m_rbDynamicDest.TabIndex = 3;
			this.m_rbDynamicDest.Text = "Dynamic";
			// 
			// m_lbNumber
			// 
			this.m_lbNumber.Location = new System.Drawing.Point(16, 49);
			this.m_lbNumber.Name = "m_lbNumber";
			this.m_lbNumber.Size = new System.Drawing.Size(72, 22);
			this.m_lbNumber.TabIndex = 9;
			this.m_lbNumber.Text = "Number";
			// 
			// m_tbStaticDest
			// 
			this.m_tbStaticDest.Location = new System.Drawing.Point(96, 45);
			this.m_tbStaticDest.Name = "m_tbStaticDest";
			this.m_tbStaticDest.Size = new System.Drawing.Size(186, 21);
			this.m_tbStaticDest.TabIndex = 4;
			// 
			// m_lbParameter
			// 
			this.m_lbParameter.Location = new System.Drawing.Point(16, 77);
			this.m_lbParameter.Name = "m_lbParameter";
			this.m_lbParameter.Size = new System.Drawing.Size(72, 22);
			this.m_lbParameter.TabIndex = 10;
			this.m_lbParameter.Text = "Parameter";
			// 
			// m_cbDestVariable
			// 
			this.m_cbDestVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbDestVariable.Enabled = false;
			this.m_cbDestVariable.Location = new System.Drawing.Point(96, 73);
			this.m_cbDestVariable.Name = "m_cbDestVariable";
			this.m_cbDestVariable.Size = new System.Drawing.Size(186, 23);
			this.m_cbDestVariable.TabIndex = 5;
			// 
			// TransferPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 206);
			this.Controls.Add(this.m_GroupDestination);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransferPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Transfer Diagram";
			this.m_GroupDestination.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// 입력(Input) 변수들로 목적지 변수 목록을 채운다.
		/// </summary>
		private void InitComboBox()
		{
			ArrayList		oVariableList	= m_oDiagramManager.Variables;
			VariableInfo	oVariable		= null;

			// IsValidate's SelectedIndex <= 0 test and the constructor's loop from 1 both depend
			// on this None entry being at index 0.
			m_cbDestVariable.Items.Add(new ComboBoxItem("None", "None"));
			for(int i = 0; i < oVariableList.Count; i++)
			{
				oVariable = (VariableInfo)oVariableList[i];
				if( oVariable.VariableType == VariableTypes.Input )
				{
					m_cbDestVariable.Items.Add(new ComboBoxItem(oVariable.Name, oVariable.DisplayName));
				}
			}
			m_cbDestVariable.SelectedIndex = 0;
		}

		private bool IsValidate()
		{
			// The name checks run in order: empty name, IsAlphabetNumberSet, then
			// ContainSpecificChar. The first failure shows its own message and returns false
			// before the destination is checked.
			if( m_tbName.Text.Length == 0 )
			{
				MessageBox.Show(this, "Please enter diagram name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if( !Constant.IsAlphabetNumberSet(m_tbName.Text) )
			{
				MessageBox.Show(this, "Diagram name must be set of alphabet or number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if( Constant.ContainSpecificChar(m_tbName.Text) )
			{
				MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if( m_rbStaticDest.Checked )
			{
				if( m_tbStaticDest.Text.Length == 0 )
				{
					MessageBox.Show(this, "Please enter transfer destination number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				// The number is tested as typed, without trimming.
				if( !Constant.IsDTMF(m_tbStaticDest.Text) )
				{
					MessageBox.Show(this, "Only a numeric value or #,* character permitted in the transfer destination number", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			else
			{
				// Dynamic 목적지는 변수가 없으면 Xml을 만들 수 없다.
				if( m_cbDestVariable.SelectedIndex <= 0 )
				{
					MessageBox.Show(this, "Please select transfer destination parameter", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		#endregion

		#region " Implementation "

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if( IsValidate() )
			{
				m_oTransferDiagram.DisplayName		= m_tbName.Text;

				if( m_rbStaticDest.Checked )
				{
					m_oTransferDiagram.DestType				= TransferDiagram.DestinationType.Static;
					m_oTransferDiagram.StaticDestination	= m_tbStaticDest.Text;
					// Each branch clears the other kind of destination, so after OK the diagram
					// holds a value only for the chosen kind.
					m_oTransferDiagram.Param.Variable		= null;
				}
				else
				{
					// The variable is looked up by the combo entry's Name, not its display text;
					// IsValidate has already ruled out None.
					VariableInfo	oVariable	= m_oDiagramManager.GetVariableFromName(((ComboBoxItem)m_cbDestVariable.SelectedItem).Name);

					m_oTransferDiagram.DestType				= TransferDiagram.DestinationType.Dynamic;
					m_oTransferDiagram.StaticDestination	= "";
					m_oTransferDiagram.Param.Variable		= oVariable.Copy();
				}

				m_oTransferDiagram.Site.Refresh();

				this.DialogResult					= DialogResult.OK;
				this.Close();
			}
		}

		private void m_rbStaticDest_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switching back to static resets the combo box to None, and switching to dynamic
			// empties the number box, so no stale value from the other mode carries over.
			if( m_rbStaticDest.Checked )
			{
				m_tbStaticDest.Enabled			= true;
				m_cbDestVariable.Enabled		= false;
				m_cbDestVariable.SelectedIndex	= 0;
			}
			else
			{
				m_tbStaticDest.Text				= string.Empty;
				m_tbStaticDest.Enabled			= false;
				m_cbDestVariable.Enabled		= true;
			}
		}

		#endregion
	}
}
