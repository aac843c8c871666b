/*
 * Edits one play-list entry as an audio-library play of a variable. The constructor needs a
 * ListViewItem whose Tag is a PlayInfo, and fills the variable list from the DiagramManager. OK
 * writes type, source and BargeIn into that PlayInfo and copies Source and BargeIn into sub-items
 * 1 and 2, so the item needs at least three sub-items. Cancel changes nothing.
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
	/// Play 목록의 Audio Library 항목(변수 값을 재생) 속성 편집기.
	/// ListViewItem.Tag의 PlayInfo와 그 항목의 SubItems(Source, Cancelable)를 고친다.
	/// </summary>
	public class AudioLibPropEditor : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Button						m_btnCancel;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.Label						m_lbVariable;
		private System.Windows.Forms.ComboBox					m_cbVariable;
		private System.Windows.Forms.CheckBox					m_ckBargeIn;

		private ListViewItem			m_oPlayItem				= null;
		private PlayInfo				m_oPlayInfo				= null;
		private DiagramManager			m_oDiagramManager		= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public AudioLibPropEditor(ListViewItem oPlayItem, DiagramManager oDiagramManager)
		{
			m_oPlayItem			= oPlayItem;
			// The cast throws if Tag holds anything but a PlayInfo.
			m_oPlayInfo			= (PlayInfo)oPlayItem.Tag;
			m_oDiagramManager	= oDiagramManager;

			InitializeComponent();

			InitComboBox();

			m_ckBargeIn.Checked	= m_oPlayInfo.BargeIn;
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
			this.m_lbVariable = new System.Windows.Forms.Label();
			this.m_cbVariable = new System.Windows.Forms.ComboBox();
			this.m_ckBargeIn = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(266, 71);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(178, 71);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_lbVariable
			// 
			this.m_lbVariable.Location = new System.Drawing.Point(16, 18);
			this.m_lbVariable.Name = "m_lbVariable";
			this.m_lbVariable.Size = new System.Drawing.Size(64, 22);
			this.m_lbVariable.TabIndex = 4;
			this.m_lbVariable.Text = "Variable";
			// 
			// m_cbVariable
			// 
			this.m_cbVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbVariable.Location = new System.Drawing.Point(88, 15);
			this.m_cbVariable.Name = "m_cbVariable";
			this.m_cbVariable.Size = new System.Drawing.Size(258, 23);
			this.m_cbVariable.TabIndex = 0;
			// 
			// m_ckBargeIn
			// 
			this.m_ckBargeIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckBargeIn.Location = new System.Drawing.Point(88, 41);
			this.m_ckBargeIn.Name = "m_ckBargeIn";
			this.m_ckBargeIn.Size = new System.Drawing.Size(88, 23);
			this.m_ckBargeIn.TabIndex = 1;
			this.m_ckBargeIn.Text = "Cancelable";
			// 
			// AudioLibPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(362, 108);
			this.Controls.Add(this.m_ckBargeIn);
			this.Controls.Add(this.m_cbVariable);
			this.Controls.Add(this.m_lbVariable);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AudioLibPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Audio Library Play";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// 값을 가지는 변수(상수 변수 제외)로 목록을 채우고 현재 Source를 선택한다.
		/// </summary>
		private void InitComboBox()
		{
			ArrayList		oVariableList	= m_oDiagramManager.Variables;
			VariableInfo	oVariable		= null;

			// Entry 0 has an empty name, so choosing None stores "" as Source.
			m_cbVariable.Items.Add(new ComboBoxItem("", "None"));
			m_cbVariable.SelectedIndex = 0;

			for(int i = 0; i < oVariableList.Count; i++)
			{
				oVariable = (VariableInfo)oVariableList[i];
				if( !VariableInfo.IsConstantType(oVariable.VariableType) )
				{
					m_cbVariable.Items.Add(new ComboBoxItem(oVariable.Name, oVariable.DisplayName));
					// Each match moves the selection, so with duplicate names the last match stays
					// selected.
					if( oVariable.Name.CompareTo(m_oPlayInfo.Source) == 0 )
					{
						m_cbVariable.SelectedIndex = m_cbVariable.Items.Count - 1;
					}
				}
			}

			// 목록에 없는 식은 그대로 남긴다.
			if( m_cbVariable.SelectedIndex == 0 && m_oPlayInfo.Source.Length > 0 )
			{
				// For example, a Source of "x+1" matches no listed variable, so it is added as its
				// own entry and selected, and OK writes it back unchanged.
				m_cbVariable.Items.Add(new ComboBoxItem(m_oPlayInfo.Source, m_oPlayInfo.Source));
				m_cbVariable.SelectedIndex = m_cbVariable.Items.Count - 1;
			}
		}

		#endregion

		#region " Implementation "

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			m_oPlayInfo.Type		= PlayInfo.PlayType.AudioLibrary;

			m_oPlayInfo.Source		= ((ComboBoxItem)m_cbVariable.SelectedItem).Name;
			m_oPlayInfo.BargeIn		= m_ckBargeIn.Checked;

			m_oPlayItem.SubItems[1].Text	= m_oPlayInfo.Source;
			m_oPlayItem.SubItems[2].Text	= m_oPlayInfo.BargeIn.ToString();

			// The OK button has no DialogResult of its own, so it is set here before closing.
			this.DialogResult		= DialogResult.OK;
			this.Close();
		}

		#endregion
	}
}
