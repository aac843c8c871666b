/*
 * Shows a fixed-size modal information dialog with the application version and a clickable home
 * page link. The constructor builds the controls and fills the version label from a shared
 * constant. It then replaces the link label's links with a single link whose data is the address
 * string. Clicking the link starts a process only when that data begins with "www", and OK closes
 * the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using IVR_Editor.Comm;

namespace IVR_Editor.Form
{
	/// <summary>
	/// AboutInfoFrm에 대한 요약 설명입니다.
	/// </summary>
	public class AboutInfoFrm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label m_lbCopyright;
        private System.Windows.Forms.Label m_lbName;
        private System.Windows.Forms.Label m_lvVersion;
        private System.Windows.Forms.Label m_lbWeb;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.LinkLabel m_lbComHome;
        private System.ComponentModel.Container components = null;

		public AboutInfoFrm()
		{
			InitializeComponent();

            m_lvVersion.Text = Constant.APP_VERSION;
            m_lbComHome.Links.Clear();
            // The link covers characters 0 to 14 of the label text, and its LinkData carries the
            // string that the click handler later passes to Process.Start.
            m_lbComHome.Links.Add(0, 15, "www.minetor.com");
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

		#region Windows Form 디자이너에서 생성한 코드
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutInfoFrm));
            this.m_lbCopyright = new System.Windows.Forms.Label();
            this.m_lbName = new System.Windows.Forms.Label();
            this.m_lvVersion = new System.Windows.Forms.Label();
            this.m_lbWeb = new System.Windows.Forms.Label();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_lbComHome = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbCopyright
            // 
            this.m_lbCopyright.AutoSize = true;
            this.m_lbCopyright.Location = new System.Drawing.Point(12, 64);
            this.m_lbCopyright.Name = "m_lbCopyright";
            this.m_lbCopyright.Size = new System.Drawing.Size(312, 12);
            this.m_lbCopyright.TabIndex = 0;
            this.m_lbCopyright.Text = "Copyright ⓒ 2006 - 2009 Minetor Technology Co., Ltd.";
            // 
            // m_lbName
            // 
            this.m_lbName.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
            this.m_lbName.Location = new System.Drawing.Point(96, 18);
            this.m_lbName.Name = "m_lbName";
            this.m_lbName.Size = new System.Drawing.Size(160, 16);
            this.m_lbName.TabIndex = 1;
            this.m_lbName.Text = "IVR Editor";
            this.m_lbName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lvVersion
            // 
            this.m_lvVersion.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
            this.m_lvVersion.Location = new System.Drawing.Point(120, 40);
            this.m_lvVersion.Name = "m_lvVersion";
            this.m_lvVersion.Size = new System.Drawing.Size(208, 16);
            this.m_lvVersion.TabIndex = 2;
            this.m_lvVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lbWeb
            // 
            this.m_lbWeb.Location = new System.Drawing.Point(64, 80);
            this.m_lbWeb.Name = "m_lbWeb";
            this.m_lbWeb.Size = new System.Drawing.Size(80, 16);
            this.m_lbWeb.TabIndex = 3;
            this.m_lbWeb.Text = "Home Page:";
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOk.Location = new System.Drawing.Point(128, 112);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(80, 24);
            this.m_btnOk.TabIndex = 4;
            this.m_btnOk.Text = "OK";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(80, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // m_lbComHome
            // 
            this.m_lbComHome.LinkArea = new System.Windows.Forms.LinkArea(0, 15);
            this.m_lbComHome.Location = new System.Drawing.Point(144, 80);
            this.m_lbComHome.Name = "m_lbComHome";
            this.m_lbComHome.Size = new System.Drawing.Size(168, 16);
            this.m_lbComHome.TabIndex = 6;
            this.m_lbComHome.TabStop = true;
            this.m_lbComHome.Text = "www.minetor.com";
            this.m_lbComHome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lbComHome_LinkClicked);
            // 
            // AboutInfoFrm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.m_btnOk;
            this.ClientSize = new System.Drawing.Size(344, 144);
            this.Controls.Add(this.m_lbComHome);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_lbWeb);
            this.Controls.Add(this.m_lvVersion);
            this.Controls.Add(this.m_lbName);
            this.Controls.Add(this.m_lbCopyright);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutInfoFrm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IVR Editor Information";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        #region Event Method

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_lbComHome_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string strLink = e.Link.LinkData as string;

            if (strLink != null && strLink.StartsWith("www")) 
            {
                Process.Start(strLink );
            }
        }
        #endregion
    }
}
