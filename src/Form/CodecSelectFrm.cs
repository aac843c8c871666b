/*
 * Dialog with three codec check boxes, exposed as SelectPCM, SelectALAW and SelectG729. A caller
 * can preset them before showing the dialog and read them afterward. OK is refused until at least
 * one box is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Lets the user choose the codecs (PCM, A-law, G.729) the voice files are transcoded to before upload.
	/// </summary>
	public class CodecSelectFrm : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.GroupBox					m_gbCodec;
		private System.Windows.Forms.CheckBox					m_ckPCM;
		private System.Windows.Forms.CheckBox					m_ckALAW;
		private System.Windows.Forms.CheckBox					m_ckG729;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.Button						m_btnCancel;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public CodecSelectFrm()
		{
			InitializeComponent();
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

		#region " Property "

		/// <summary>
		/// PCM (pcm) selected.
		/// </summary>
		public bool SelectPCM
		{
			// There is no backing field: the value is the check box state. A setter call before
			// display pre-checks the box, and after Cancel the user's clicks are still readable.
			get{ return m_ckPCM.Checked; }
			set{ m_ckPCM.Checked = value; }
		}

		/// <summary>
		/// A-law (alaw) selected.
		/// </summary>
		public bool SelectALAW
		{
			get{ return m_ckALAW.Checked; }
			set{ m_ckALAW.Checked = value; }
		}

		/// <summary>
		/// G.729 (g729) selected.
		/// </summary>
		public bool SelectG729
		{
			get{ return m_ckG729.Checked; }
			set{ m_ckG729.Checked = value; }
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_gbCodec = new System.Windows.Forms.GroupBox();
			this.m_ckPCM = new System.Windows.Forms.CheckBox();
			this.m_ckALAW = new System.Windows.Forms.CheckBox();
			this.m_ckG729 = new System.Windows.Forms.CheckBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_gbCodec.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_gbCodec
			// 
			this.m_gbCodec.Controls.Add(this.m_ckPCM);
			this.m_gbCodec.Controls.Add(this.m_ckALAW);
			this.m_gbCodec.Controls.Add(this.m_ckG729);
			this.m_gbCodec.Location = new System.Drawing.Point(12, 8);
			this.m_gbCodec.Name = "m_gbCodec";
			this.m_gbCodec.Size = new System.Drawing.Size(280, 52);
			this.m_gbCodec.TabIndex = 0;
			this.m_gbCodec.TabStop = false;
			this.m_gbCodec.Text = "Codec";
			// 
			// m_ckPCM
			// 
			this.m_ckPCM.Location = new System.Drawing.Point(16, 20);
			this.m_ckPCM.Name = "m_ckPCM";
			this.m_ckPCM.Size = new System.Drawing.Size(80, 24);
			this.m_ckPCM.TabIndex = 0;
			this.m_ckPCM.Text = "PCM";
			// 
			// m_ckALAW
			// 
			this.m_ckALAW.Location = new System.Drawing.Point(104, 20);
			this.m_ckALAW.Name = "m_ckALAW";
			this.m_ckALAW.Size = new System.Drawing.Size(80, 24);
			this.m_ckALAW.TabIndex = 1;
			this.m_ckALAW.Text = "A-law";
			// 
			// m_ckG729
			// 
			this.m_ckG729.Location = new System.Drawing.Point(192, 20);
			this.m_ckG729.Name = "m_ckG729";
			this.m_ckG729.Size = new System.Drawing.Size(80, 24);
			this.m_ckG729.TabIndex = 2;
			this.m_ckG729.Text = "G.729";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(124, 72);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 1;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(212, 72);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// CodecSelectFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 108);
			this.Controls.Add(this.m_gbCodec);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnCancel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CodecSelectFrm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Codec Selection";
			this.m_gbCodec.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region " Implementation "

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// For example, with all three boxes unchecked, a warning is shown, the method returns
			// and the dialog stays open.
			if( !m_ckPCM.Checked && !m_ckALAW.Checked && !m_ckG729.Checked )
			{
				MessageBox.Show(this, "Please select at least one codec", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Set here because the OK button has no DialogResult of its own.
			this.DialogResult	= DialogResult.OK;
			this.Close();
		}

		#endregion
	}
}
