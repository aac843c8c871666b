/*
 * Edits the call manager connection settings held by a ProjectManager and saves them to the
 * Transfer section of ivr.ini in the application's startup folder. The constructor copies the
 * manager's current values into the controls, then syncs the HTTP credential controls with the
 * check box. On OK both port fields are validated first. Only then are the values written to the
 * manager, copied from the manager into the ini file, and the form closed with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Call manager connection configuration (Host, Port, FTP Port, Id, Password, HTTP authentication).
	/// The values are kept in the ProjectManager and in ivr.ini [Transfer].
	/// </summary>
	public class SoftPBXForm : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Label						m_lbHost;
		private System.Windows.Forms.Label						m_lbPort;
		private System.Windows.Forms.Label						m_lbFtpPort;
		private System.Windows.Forms.Label						m_lbId;
		private System.Windows.Forms.Label						m_lbPass;
		private System.Windows.Forms.Label						m_lbHttpId;
		private System.Windows.Forms.Label						m_lbHttpPass;
		private System.Windows.Forms.TextBox					m_tbHost;
		private System.Windows.Forms.TextBox					m_tbPort;
		private System.Windows.Forms.TextBox					m_tbFtpPort;
		private System.Windows.Forms.TextBox					m_tbId;
		private System.Windows.Forms.TextBox					m_tbPass;
		private System.Windows.Forms.TextBox					m_tbHttpId;
		private System.Windows.Forms.TextBox					m_tbHttpPass;
		private System.Windows.Forms.CheckBox					m_ckUseHttpAuth;
		private System.Windows.Forms.GroupBox					m_gbHttpAuth;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.Button						m_btnCancel;

		private ProjectManager			m_oProjectManager		= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public SoftPBXForm(ProjectManager oProjectManager)
		{
			// The manager is stored before the controls exist; the text boxes are filled from it
			// only after InitializeComponent has created them.
			m_oProjectManager	= oProjectManager;

			InitializeComponent();

			m_tbHost.Text			= m_oProjectManager.TransferIP;
			m_tbPort.Text			= m_oProjectManager.TransferPort.ToString();
			m_tbFtpPort.Text		= m_oProjectManager.FTPPort.ToString();
			m_tbId.Text				= m_oProjectManager.TransferId;
			m_tbPass.Text			= m_oProjectManager.TransferPass;
			m_ckUseHttpAuth.Checked	= m_oProjectManager.UseHttpAuth;
			m_tbHttpId.Text			= m_oProjectManager.HttpId;
			m_tbHttpPass.Text		= m_oProjectManager.HttpPass;

			// Setting Checked raises CheckedChanged only when the value differs from the default
			// false, so this call also covers the unchecked case.
			UpdateHttpAuthControls();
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
			this.m_lbHost = new System.Windows.Forms.Label();
			this.m_lbPort = new System.Windows.Forms.Label();
			this.m_lbFtpPort = new System.Windows.Forms.Label();
			this.m_lbId = new System.Windows.Forms.Label();
			this.m_lbPass = new System.Windows.Forms.Label();
			this.m_lbHttpId = new System.Windows.Forms.Label();
			this.m_lbHttpPass = new System.Windows.Forms.Label();
			this.m_tbHost = new System.Windows.Forms.TextBox();
			this.m_tbPort = new System.Windows.Forms.TextBox();
			this.m_tbFtpPort = new System.Windows.Forms.TextBox();
			this.m_tbId = new System.Windows.Forms.TextBox();
			this.m_tbPass = new System.Windows.Forms.TextBox();
			this.m_tbHttpId = new System.Windows.Forms.TextBox();
			this.m_tbHttpPass = new System.Windows.Forms.TextBox();
			this.m_ckUseHttpAuth = new System.Windows.Forms.CheckBox();
			this.m_gbHttpAuth = new System.Windows.Forms.GroupBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_gbHttpAuth.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lbHost
			// 
			this.m_lbHost.Location = new System.Drawing.Point(16, 19);
			this.m_lbHost.Name = "m_lbHost";
			this.m_lbHost.Size = new System.Drawing.Size(96, 22);
			this.m_lbHost.TabIndex = 20;
			this.m_lbHost.Text = "Host :";
			// 
			// m_tbHost
			// 
			this.m_tbHost.Location = new System.Drawing.Point(120, 16);
			this.m_tbHost.Name = "m_tbHost";
			this.m_tbHost.Size = new System.Drawing.Size(200, 21);
			this.m_tbHost.TabIndex = 0;
			// 
			// m_lbPort
			// 
			this.m_lbPort.Location = new System.Drawing.Point(16, 49);
			this.m_lbPort.Name = "m_lbPort";
			this.m_lbPort.Size = new System.Drawing.Size(96, 22);
			this.m_lbPort.TabIndex = 21;
			this.m_lbPort.Text = "Port :";
			// 
			// m_tbPort
			// 
			this.m_tbPort.Location = new System.Drawing.Point(120, 46);
			this.m_tbPort.MaxLength = 5;
			this.m_tbPort.Name = "m_tbPort";
			this.m_tbPort.Size = new System.Drawing.Size(80, 21);
			this.m_tbPort.TabIndex = 1;
			// 
			// m_lbFtpPort
			// 
			this.m_lbFtpPort.Location = new System.Drawing.Point(16, 79);
			this.m_lbFtpPort.Name = "m_lbFtpPort";
			this.m_lbFtpPort.Size = new System.Drawing.Size(96, 22);
			this.m_lbFtpPort.TabIndex = 22;
			this.m_lbFtpPort.Text = "FTP Port :";
			// 
			// m_tbFtpPort
			// 
			this.m_tbFtpPort.Location = new System.Drawing.Point(120, 76);
			this.m_tbFtpPort.MaxLength = 5;
			this.m_tbFtpPort.Name = "m_tbFtpPort";
			this.m_tbFtpPort.Size = new System.Drawing.Size(80, 21);
			this.m_tbFtpPort.TabIndex = 2;
			// 
			// m_lbId
			// 
			this.m_lbId.Location = new System.Drawing.Point(16, 109);
			this.m_lbId.Name = "m_lbId";
			this.m_lbId.Size = new System.Drawing.Size(96, 22);
			this.m_lbId.TabIndex = 23;
			this.m_lbId.Text = "Id :";
			// 
			// m_tbId
			// 
			this.m_tbId.Location = new System.Drawing.Point(120, 106);
			this.m_tbId.Name = "m_tbId";
			this.m_tbId.Size = new System.Drawing.Size(200, 21);
			this.m_tbId.TabIndex = 3;
			// 
			// m_lbPass
			// 
			this.m_lbPass.Location = new System.Drawing.Point(16, 139);
			this.m_lbPass.Name = "m_lbPass";
			this.m_lbPass.Size = new System.Drawing.Size(96, 22);
			this.m_lbPass.TabIndex = 24;
			this.m_lbPass.Text = "Password :";
			// 
			// m_tbPass
			// 
			this.m_tbPass.Location = new System.Drawing.Point(120, 136);
			this.m_tbPass.Name = "m_tbPass";
			this.m_tbPass.PasswordChar = '*';
			this.m_tbPass.Size = new System.Drawing.Size(200, 21);
			this.m_tbPass.TabIndex = 4;
			// 
			// m_ckUseHttpAuth
			// 
			this.m_ckUseHttpAuth.Location = new System.Drawing.Point(16, 170);
			this.m_ckUseHttpAuth.Name = "m_ckUseHttpAuth";
			this.m_ckUseHttpAuth.Size = new System.Drawing.Size(200, 22);
			this.m_ckUseHttpAuth.TabIndex = 5;
			this.m_ckUseHttpAuth.Text = "Use HTTP authentication";
			this.m_ckUseHttpAuth.CheckedChanged += new System.EventHandler(this.m_ckUseHttpAuth_CheckedChanged);
			// 
			// m_gbHttpAuth
			// 
			this.m_gbHttpAuth.Controls.Add(this.m_lbHttpId);
			this.m_gbHttpAuth.Controls.Add(this.m_tbHttpId);
			this.m_gbHttpAuth.Controls.Add(this.m_lbHttpPass);
			this.m_gbHttpAuth.Controls.Add(this.m_tbHttpPass);
			this.m_gbHttpAuth.Location = new System.Drawing.Point(8, 194);
			this.m_gbHttpAuth.Name = "m_gbHttpAuth";
			this.m_gbHttpAuth.Size = new System.Drawing.Size(320, 80);
			this.m_gbHttpAuth.TabIndex = 6;
			this.m_gbHttpAuth.TabStop = false;
			// 
			// m_lbHttpId
			// 
			this.m_lbHttpId.Location = new System.Drawing.Point(8, 19);
			this.m_lbHttpId.Name = "m_lbHttpId";
			this.m_lbHttpId.Size = new System.Drawing.Size(100, 22);
			this.m_lbHttpId.TabIndex = 25;
			this.m_lbHttpId.Text = "HTTP Id :";
			// 
			// m_tbHttpId
			// 
			this.m_tbHttpId.Location = new System.Drawing.Point(112, 16);
			this.m_tbHttpId.Name = "m_tbHttpId";
			this.m_tbHttpId.Size = new System.Drawing.Size(200, 21);
			this.m_tbHttpId.TabIndex = 0;
			// 
			// m_lbHttpPass
			// 
			this.m_lbHttpPass.Location = new System.Drawing.Point(8, 49);
			this.m_lbHttpPass.Name = "m_lbHttpPass";
			this.m_lbHttpPass.Size = new System.Drawing.Size(100, 22);
			this.m_lbHttpPass.TabIndex = 26;
			this.m_lbHttpPass.Text = "HTTP Password :";
			// 
			// m_tbHttpPass
			// 
			this.m_tbHttpPass.Location = new System.Drawing.Point(112, 46);
			this.m_tbHttpPass.Name = "m_tbHttpPass";
			this.m_tbHttpPass.PasswordChar = '*';
			this.m_tbHttpPass.Size = new System.Drawing.Size(200, 21);
			this.m_tbHttpPass.TabIndex = 1;
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(160, 288);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 7;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(248, 288);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 8;
			this.m_btnCancel.Text = "Cancel";
			// 
			// SoftPBXForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(338, 324);
			this.Controls.Add(this.m_lbHost);
			this.Controls.Add(this.m_tbHost);
			this.Controls.Add(this.m_lbPort);
			this.Controls.Add(this.m_tbPort);
			this.Controls.Add(this.m_lbFtpPort);
			this.Controls.Add(this.m_tbFtpPort);
			this.Controls.Add(this.m_lbId);
			this.Controls.Add(this.m_tbId);
			this.Controls.Add(this.m_lbPass);
			this.Controls.Add(this.m_tbPass);
			this.Controls.Add(this.m_ckUseHttpAuth);
			this.Controls.Add(this.m_gbHttpAuth);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnCancel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SoftPBXForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connection configuration";
			this.m_gbHttpAuth.ResumeLayout(false);
			this.m_gbHttpAuth.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region " Method "

		/// <summary>
		/// HTTP Id and HTTP Password can be edited only when HTTP authentication is used.
		/// </summary>
		private void UpdateHttpAuthControls()
		{
			m_tbHttpId.Enabled		= m_ckUseHttpAuth.Checked;
			m_tbHttpPass.Enabled	= m_ckUseHttpAuth.Checked;
			m_lbHttpId.Enabled		= m_ckUseHttpAuth.Checked;
			m_lbHttpPass.Enabled	= m_ckUseHttpAuth.Checked;
		}

		/// <summary>
		/// Checks that the text is a port number (1 - 65535); shows a message otherwise.
		/// </summary>
		private bool IsValidPort(TextBox oTextBox, string sName, out int nPort)
		{
			// Trims before parsing, so " 8080 " gives 8080, while "0", "70000" or "abc" fail.
			// MaxLength 5 still lets "99999" reach this range check. When false is returned,
			// callers must ignore nPort.
			if( !int.TryParse(oTextBox.Text.Trim(), out nPort) || nPort < 1 || nPort > 65535 )
			{
				MessageBox.Show(this, sName + " must be a number (1 - 65535)", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				oTextBox.Focus();
				return false;
			}
			return true;
		}

		#endregion

		#region " Implementation "

		private void m_ckUseHttpAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateHttpAuthControls();
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			int nPort		= 0;
			int nFtpPort	= 0;

			// Both ports are checked before anything is assigned, so a bad value leaves the
			// manager and ivr.ini unchanged. The Port box is checked first and stops with its own
			// message.
			if( !IsValidPort(m_tbPort, "Port", out nPort) ) return;
			if( !IsValidPort(m_tbFtpPort, "FTP Port", out nFtpPort) ) return;

			// Host and ids are trimmed, while passwords are stored exactly as typed, spaces
			// included.
			m_oProjectManager.TransferIP	= m_tbHost.Text.Trim();
			m_oProjectManager.TransferPort	= nPort;
			m_oProjectManager.TransferId	= m_tbId.Text.Trim();
			m_oProjectManager.TransferPass	= m_tbPass.Text;
			// The HTTP id and password are saved even when the check box is off; the flag alone
			// records whether they are used.
			m_oProjectManager.HttpId		= m_tbHttpId.Text.Trim();
			m_oProjectManager.HttpPass		= m_tbHttpPass.Text;
			m_oProjectManager.UseHttpAuth	= m_ckUseHttpAuth.Checked;
			m_oProjectManager.FTPPort		= nFtpPort;

			// Values are read back from the manager rather than from the controls, so the file
			// matches what the manager now holds.
			IniReader oIniReader			= new IniReader(Application.StartupPath + "\\ivr.ini");
			oIniReader.Write("Transfer", "Host", m_oProjectManager.TransferIP);
			oIniReader.Write("Transfer", "Port", m_oProjectManager.TransferPort);
			oIniReader.Write("Transfer", "Id", m_oProjectManager.TransferId);
			oIniReader.Write("Transfer", "Pass", m_oProjectManager.TransferPass);
			oIniReader.Write("Transfer", "HttpId", m_oProjectManager.HttpId);
			oIniReader.Write("Transfer", "HttpPass", m_oProjectManager.HttpPass);
			oIniReader.Write("Transfer", "UseHttpAuth", m_oProjectManager.UseHttpAuth);
			oIniReader.Write("Transfer", "FtpPort", m_oProjectManager.FTPPort);

			this.DialogResult				= DialogResult.OK;
			this.Close();
		}

		#endregion
	}
}
