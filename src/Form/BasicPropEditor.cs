/*
 * Dialog that edits only a diagram's DisplayName. OK validates the text, stores it, refreshes the
 * diagram's Site and closes with DialogResult.OK. A failed check shows a warning and leaves the
 * dialog open, and Cancel closes without changes.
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
	/// 이름만 가지는 Diagram(Start, Disconnect)의 속성 편집기
	/// </summary>
	public class BasicPropEditor : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Button						m_btnCancel;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.TextBox					m_tbName;
		private System.Windows.Forms.Label						m_lbName;

		private BaseDiagram				m_oDiagram				= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public BasicPropEditor(BaseDiagram oDiagram)
		{
			m_oDiagram			= oDiagram;

			InitializeComponent();

			// The text box starts with the current name, so pressing OK without edits keeps that
			// name.
			m_tbName.Text		= m_oDiagram.DisplayName;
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
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(234, 56);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(146, 56);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 1;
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
			this.m_lbName.TabIndex = 3;
			this.m_lbName.Text = "Name";
			// 
			// BasicPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 92);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BasicPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Diagram";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// Runs three checks in order: empty text, IsAlphabetNumberSet, then ContainSpecificChar.
		/// The first that fails shows its warning and returns false, so the user sees one message
		/// at a time.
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
				// Nothing is written to the diagram until all checks pass.
				m_oDiagram.DisplayName		= m_tbName.Text;

				m_oDiagram.Site.Refresh();

				// Set here because the OK button has no DialogResult of its own. It is skipped
				// when validation fails, so the dialog stays open.
				this.DialogResult			= DialogResult.OK;
				this.Close();
			}
		}

		#endregion
	}
}
