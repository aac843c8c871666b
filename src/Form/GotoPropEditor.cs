/*
 * Dialog that edits a Goto diagram's name and its jump target. The target list holds every diagram
 * from its DiagramManager except the Goto itself and Start diagrams, with the current
 * TargetDiagramId preselected. OK runs the same name checks as BasicPropEditor, stores the name
 * and the target's ID (or -1 for None), and refreshes the diagram's Site.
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
	/// Goto Diagram의 속성 편집기 (이름, 이동 대상 Diagram)
	/// </summary>
	public class GotoPropEditor : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Button						m_btnCancel;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.TextBox					m_tbName;
		private System.Windows.Forms.Label						m_lbName;
		private System.Windows.Forms.Label						m_lbTarget;
		private System.Windows.Forms.ComboBox					m_cbTargetDiagram;

		private GotoDiagram				m_oGotoDiagram			= null;
		private DiagramManager			m_oDiagramManager		= null;
		private ArrayList				m_oDiagramList			= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public GotoPropEditor(GotoDiagram oGotoDiagram)
		{
			m_oGotoDiagram		= oGotoDiagram;
			m_oDiagramManager	= oGotoDiagram.DiagramManager;
			m_oDiagramList		= m_oDiagramManager.DiagramList;

			InitializeComponent();

			InitComboBox();

			m_tbName.Text		= m_oGotoDiagram.DisplayName;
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
			this.m_lbTarget = new System.Windows.Forms.Label();
			this.m_cbTargetDiagram = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(234, 86);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(146, 86);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 2;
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
			this.m_lbName.TabIndex = 4;
			this.m_lbName.Text = "Name";
			// 
			// m_lbTarget
			// 
			this.m_lbTarget.Location = new System.Drawing.Point(16, 49);
			this.m_lbTarget.Name = "m_lbTarget";
			this.m_lbTarget.Size = new System.Drawing.Size(64, 22);
			this.m_lbTarget.TabIndex = 5;
			this.m_lbTarget.Text = "Go to";
			// 
			// m_cbTargetDiagram
			// 
			this.m_cbTargetDiagram.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbTargetDiagram.Location = new System.Drawing.Point(88, 45);
			this.m_cbTargetDiagram.Name = "m_cbTargetDiagram";
			this.m_cbTargetDiagram.Size = new System.Drawing.Size(226, 23);
			this.m_cbTargetDiagram.TabIndex = 1;
			// 
			// GotoPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 122);
			this.Controls.Add(this.m_cbTargetDiagram);
			this.Controls.Add(this.m_lbTarget);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GotoPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Goto Diagram";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// 자기 자신과 Start를 제외한 Diagram들로 대상 목록을 채우고 현재 대상을 선택한다.
		/// </summary>
		private void InitComboBox()
		{
			BaseDiagram		oDia		= null;

			// None is a plain string, not a BaseDiagram, so at OK the as cast yields null and the
			// target becomes -1.
			m_cbTargetDiagram.Items.Add("None");
			m_cbTargetDiagram.SelectedIndex = 0;

			for(int i = 0; i < m_oDiagramList.Count; i++)
			{
				oDia = (BaseDiagram)m_oDiagramList[i];
				if( oDia.ID != m_oGotoDiagram.ID && oDia.Type != DiagramType.Start )
				{
					// Diagrams are added as objects, so the list shows their ToString text and
					// SelectedItem returns the diagram itself.
					m_cbTargetDiagram.Items.Add(oDia);
					// If TargetDiagramId is -1 or names an excluded or absent diagram, None stays
					// selected. For example, an ID of 7 with no such diagram in the list is saved
					// back as -1 on OK.
					if( oDia.ID == m_oGotoDiagram.TargetDiagramId )
					{
						m_cbTargetDiagram.SelectedItem = oDia;
					}
				}
			}
		}

		/// <summary>
		/// Checks empty text, IsAlphabetNumberSet and ContainSpecificChar in that order, and warns
		/// on the first failure.
		/// </summary>
		private bool IsValidate()
		{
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
			return true;
		}

		#endregion

		#region " Implementation "

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if( IsValidate() )
			{
				BaseDiagram		oTarget		= m_cbTargetDiagram.SelectedItem as BaseDiagram;

				m_oGotoDiagram.DisplayName		= m_tbName.Text;
				if( oTarget != null )
				{
					m_oGotoDiagram.TargetDiagramId	= oTarget.ID;
				}
				else
				{
					m_oGotoDiagram.TargetDiagramId	= -1;
				}

				m_oGotoDiagram.Site.Refresh();

				// Set here because OK has no DialogResult of its own. This line is not reached
				// when validation fails.
				this.DialogResult				= DialogResult.OK;
				this.Close();
			}
		}

		#endregion
	}
}
