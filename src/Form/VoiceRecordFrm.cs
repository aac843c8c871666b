using System;
using System.Windows.Forms;

namespace IVR_Editor.Form
{
	/// <summary>
	/// New voice (recording) dialog, opened by MainForm's m_cmiNewVoice_Click, which no menu reaches:
	/// an empty dialog with a Close button.
	/// </summary>
	public class VoiceRecordFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private System.ComponentModel.Container components = null;

		public VoiceRecordFrm()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnClose.Location = new System.Drawing.Point(208, 72);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(80, 24);
			this.m_btnClose.TabIndex = 0;
			this.m_btnClose.Text = "Close";
			// 
			// VoiceRecordFrm
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(304, 112);
			this.Controls.Add(this.m_btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoiceRecordFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Voice";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
