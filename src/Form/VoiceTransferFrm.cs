/*
 * Moves voice files between a local folder and a language-specific directory on the call manager's
 * FTP server. On construction it asks the call manager over HTTP for its language and uses the
 * reply to fill the language combo box. Ok picks the remote directory from that language. It then
 * either runs the upload chain (file picker, codec dialog, optional transcoding dialog) and starts
 * VoiceFileUpload on a worker thread, or starts VoiceFileDownload, which walks the remote tree
 * recursively. Workers report through ShowStatus, ShowProgress and ShowMessage, which marshal onto
 * the UI thread, and each worker closes the form when it ends.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO;

using IVR_Editor.Manager.Project;
using IVR_Editor.Comm;

namespace IVR_Editor.Form
{
	/// <summary>
	/// VoiceTransferFrm에 대한 요약 설명입니다.
	/// </summary>
	public class VoiceTransferFrm : System.Windows.Forms.Form
	{
		#region 1. Variable 
		/// <summary>
		/// Supplies the transfer IP, port, FTP credentials and HTTP auth settings used by every
		/// network call in this form.
		/// </summary>
		private ProjectManager				m_oProjectManager;
		private System.Windows.Forms.Label	m_lbStatus;
		private System.Windows.Forms.GroupBox m_GroupTransferType;
		private System.Windows.Forms.RadioButton m_rbDownload;
		private System.Windows.Forms.RadioButton m_rbUpload;
		private System.Windows.Forms.Button	m_btnCancel;
		private System.Windows.Forms.Button	m_btnOk;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Label	m_lbDetailStatus;
		private System.Windows.Forms.Label	m_lbCount;
		private System.Windows.Forms.Label  m_lbDownloadPath;
		private System.Windows.Forms.Button m_btnSearch;
		private System.Windows.Forms.TextBox m_tbDownloadPath;
		private System.Windows.Forms.ProgressBar m_oTransferProgressBar;
		private System.Windows.Forms.Panel	m_MainPanel;
		private System.Windows.Forms.ComboBox m_cblangList;
		private System.Windows.Forms.Label	m_lblang;
		private System.Windows.Forms.Label	m_lblangInfo;
		private System.Windows.Forms.StatusBar m_sbTransfer;
		private System.Windows.Forms.StatusBarPanel m_sbpnlIP;
		/// <summary>
		/// Owner frame, handed on to the transcoding progress dialog.
		/// </summary>
		private MainForm m_oframe			= null;
		/// <summary>
		/// Worker started by Ok; Cancel aborts it only while it is alive.
		/// </summary>
		private Thread	 m_oTransferThread	= null;
		/// <summary>
		/// The UI thread sets these three fields before the worker starts, and the worker only
		/// reads them.
		/// </summary>
		private string	 m_sDownloadPath	= "";		// 스레드가 쓰는 다운로드 경로 (m_tbDownloadPath)
		private string	 m_sRemoteDirPath	= "";
		/// <summary>
		/// UpdateFileInfo items chosen in VoiceUploadFrm; VoiceFileUpload reads Path and FileName
		/// from each.
		/// </summary>
		private ArrayList m_oAudioFileInfoList = null;
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public delegate void DownloadVoiceDelegate();
		public delegate void UploadVoiceDelegate(ArrayList oUpdateVoiceInfo);
		/// <summary>
		/// These delegate types let ShowProgress, ShowStatus and ShowMessage re-enter themselves on
		/// the UI thread.
		/// </summary>
		public delegate void ShowProgressDelegate(int nTotalFileCount, int nCurrFileCount);
		public delegate void ShowStatusDelegate(string sStatus);
		public delegate DialogResult ShowMessageDelegate(string sText, string sCaption, MessageBoxButtons enButtons, MessageBoxIcon enIcon);
		#endregion 1. Variable 

		#region Constructor Method
		public VoiceTransferFrm(MainForm oframe, ProjectManager oProjectManager)
		{
			#region Constructor Method
			this.m_oframe			= oframe;
			this.m_oProjectManager	= oProjectManager;
			InitializeComponent();
			// Runs after InitializeComponent because it fills m_cblangList, and it makes an HTTP
			// request to the call manager before the dialog is shown.
			InitComboBox();
			#endregion Constructor Method

			#region All Resource Application Setting
			this.m_btnSearch.Image	= IVR_Editor.Manager.Diagram.DiagramImage.BTN_OPEN_NORMAL;
			#endregion All Resource Application Setting
			// The status bar click handler refreshes this same text after the settings dialog
			// closes.
			this.m_sbpnlIP.Text = " IP :" + oProjectManager.TransferIP;
		}
		#endregion Constructor Method

		#region Dispose
		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			#region function body
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
			#endregion function body
		}
		#endregion Dispose

		#region 2. Designer Generator
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceTransferFrm));
			this.m_lbStatus = new System.Windows.Forms.Label();
			this.m_GroupTransferType = new System.Windows.Forms.GroupBox();
			this.m_rbDownload = new System.Windows.Forms.RadioButton();
			this.m_rbUpload = new System.Windows.Forms.RadioButton();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.m_lbDetailStatus = new System.Windows.Forms.Label();
			this.m_lbCount = new System.Windows.Forms.Label();
			this.m_lbDownloadPath = new System.Windows.Forms.Label();
			this.m_btnSearch = new System.Windows.Forms.Button();
			this.m_tbDownloadPath = new System.Windows.Forms.TextBox();
			this.m_oTransferProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_MainPanel = new System.Windows.Forms.Panel();
			this.m_lblangInfo = new System.Windows.Forms.Label();
			this.m_lblang = new System.Windows.Forms.Label();
			this.m_cblangList = new System.Windows.Forms.ComboBox();
			this.m_sbTransfer = new System.Windows.Forms.StatusBar();
			this.m_sbpnlIP = new System.Windows.Forms.StatusBarPanel();
			this.m_GroupTransferType.SuspendLayout();
			this.m_MainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_sbpnlIP)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lbStatus
			// 
			this.m_lbStatus.Location = new System.Drawing.Point(20, 239);
			this.m_lbStatus.Name = "m_lbStatus";
			this.m_lbStatus.Size = new System.Drawing.Size(72, 15);
			this.m_lbStatus.TabIndex = 46;
			// 
			// m_GroupTransferType
			// 
			this.m_GroupTransferType.Controls.Add(this.m_rbDownload);
			this.m_GroupTransferType.Controls.Add(this.m_rbUpload);
			this.m_GroupTransferType.Location = new System.Drawing.Point(20, 80);
			this.m_GroupTransferType.Name = "m_GroupTransferType";
			this.m_GroupTransferType.Size = new System.Drawing.Size(152, 82);
			this.m_GroupTransferType.TabIndex = 43;
			this.m_GroupTransferType.TabStop = false;
			this.m_GroupTransferType.Text = "Transfer Type";
			// 
			// m_rbDownload
			// 
			this.m_rbDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbDownload.Location = new System.Drawing.Point(16, 45);
			this.m_rbDownload.Name = "m_rbDownload";
			this.m_rbDownload.Size = new System.Drawing.Size(104, 22);
			this.m_rbDownload.TabIndex = 3;
			this.m_rbDownload.Text = "Download";
			this.m_rbDownload.CheckedChanged += new System.EventHandler(this.m_rbDownload_CheckedChanged);
			// 
			// m_rbUpload
			// 
			this.m_rbUpload.Checked = true;
			this.m_rbUpload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbUpload.Location = new System.Drawing.Point(16, 22);
			this.m_rbUpload.Name = "m_rbUpload";
			this.m_rbUpload.Size = new System.Drawing.Size(104, 23);
			this.m_rbUpload.TabIndex = 2;
			this.m_rbUpload.TabStop = true;
			this.m_rbUpload.Text = "Upload";
			this.m_rbUpload.CheckedChanged += new System.EventHandler(this.m_rbUpload_CheckedChanged);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(336, 112);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(336, 82);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 22);
			this.m_btnOk.TabIndex = 0;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_lbDetailStatus
			// 
			this.m_lbDetailStatus.Location = new System.Drawing.Point(100, 239);
			this.m_lbDetailStatus.Name = "m_lbDetailStatus";
			this.m_lbDetailStatus.Size = new System.Drawing.Size(168, 15);
			this.m_lbDetailStatus.TabIndex = 47;
			// 
			// m_lbCount
			// 
			this.m_lbCount.Location = new System.Drawing.Point(320, 239);
			this.m_lbCount.Name = "m_lbCount";
			this.m_lbCount.Size = new System.Drawing.Size(88, 15);
			this.m_lbCount.TabIndex = 45;
			this.m_lbCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_lbDownloadPath
			// 
			this.m_lbDownloadPath.Location = new System.Drawing.Point(20, 187);
			this.m_lbDownloadPath.Name = "m_lbDownloadPath";
			this.m_lbDownloadPath.Size = new System.Drawing.Size(120, 15);
			this.m_lbDownloadPath.TabIndex = 44;
			this.m_lbDownloadPath.Text = "Download Path";
			// 
			// m_btnSearch
			// 
			this.m_btnSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_btnSearch.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnSearch.Enabled = false;
			this.m_btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnSearch.ForeColor = System.Drawing.Color.Transparent;
			this.m_btnSearch.Location = new System.Drawing.Point(391, 201);
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.Size = new System.Drawing.Size(29, 23);
			this.m_btnSearch.TabIndex = 5;
			this.m_btnSearch.UseVisualStyleBackColor = false;
			this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
			this.m_btnSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnSearch_MouseDown);
			this.m_btnSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnSearch_MouseUp);
			// 
			// m_tbDownloadPath
			// 
			this.m_tbDownloadPath.BackColor = System.Drawing.SystemColors.Control;
			this.m_tbDownloadPath.Location = new System.Drawing.Point(20, 202);
			this.m_tbDownloadPath.Name = "m_tbDownloadPath";
			this.m_tbDownloadPath.ReadOnly = true;
			this.m_tbDownloadPath.Size = new System.Drawing.Size(364, 21);
			this.m_tbDownloadPath.TabIndex = 4;
			// 
			// m_oTransferProgressBar
			// 
			this.m_oTransferProgressBar.Location = new System.Drawing.Point(20, 254);
			this.m_oTransferProgressBar.Name = "m_oTransferProgressBar";
			this.m_oTransferProgressBar.Size = new System.Drawing.Size(396, 19);
			this.m_oTransferProgressBar.TabIndex = 38;
			// 
			// m_MainPanel
			// 
			this.m_MainPanel.BackColor = System.Drawing.SystemColors.Control;
			this.m_MainPanel.Controls.Add(this.m_lblangInfo);
			this.m_MainPanel.Controls.Add(this.m_lblang);
			this.m_MainPanel.Controls.Add(this.m_cblangList);
			this.m_MainPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_MainPanel.Location = new System.Drawing.Point(0, 0);
			this.m_MainPanel.Name = "panel1";
			this.m_MainPanel.Size = new System.Drawing.Size(434, 67);
			this.m_MainPanel.TabIndex = 48;
			// 
			// m_lblangInfo
			// 
			this.m_lblangInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_lblangInfo.Location = new System.Drawing.Point(24, 9);
			this.m_lblangInfo.Name = "label1";
			this.m_lblangInfo.Size = new System.Drawing.Size(344, 23);
			this.m_lblangInfo.TabIndex = 51;
			this.m_lblangInfo.Text = "Please select language that you want to upload/download";
			// 
			// m_lblang
			// 
			this.m_lblang.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_lblang.Location = new System.Drawing.Point(24, 35);
			this.m_lblang.Name = "m_lblang";
			this.m_lblang.Size = new System.Drawing.Size(64, 23);
			this.m_lblang.TabIndex = 50;
			this.m_lblang.Text = "Language";
			// 
			// m_cblangList
			// 
			this.m_cblangList.Location = new System.Drawing.Point(96, 32);
			this.m_cblangList.Name = "m_cblangList";
			this.m_cblangList.Size = new System.Drawing.Size(320, 23);
			this.m_cblangList.TabIndex = 6;
			// 
			// m_sbTransfer
			// 
			this.m_sbTransfer.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_sbTransfer.Location = new System.Drawing.Point(0, 313);
			this.m_sbTransfer.Name = "m_sbTransfer";
			this.m_sbTransfer.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.m_sbpnlIP});
			this.m_sbTransfer.ShowPanels = true;
			this.m_sbTransfer.Size = new System.Drawing.Size(434, 19);
			this.m_sbTransfer.SizingGrip = false;
			this.m_sbTransfer.TabIndex = 49;
			this.m_sbTransfer.Click += new System.EventHandler(this.m_sbTransfer_DoubleClick);
			// 
			// m_sbpnlIP
			// 
			this.m_sbpnlIP.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.m_sbpnlIP.Icon = ((System.Drawing.Icon)(resources.GetObject("m_sbpnlIP.Icon")));
			this.m_sbpnlIP.Name = "m_sbpnlIP";
			this.m_sbpnlIP.Width = 434;
			// 
			// VoiceTransferFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 332);
			this.Controls.Add(this.m_sbTransfer);
			this.Controls.Add(this.m_MainPanel);
			this.Controls.Add(this.m_GroupTransferType);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_lbDetailStatus);
			this.Controls.Add(this.m_lbCount);
			this.Controls.Add(this.m_lbDownloadPath);
			this.Controls.Add(this.m_btnSearch);
			this.Controls.Add(this.m_tbDownloadPath);
			this.Controls.Add(this.m_oTransferProgressBar);
			this.Controls.Add(this.m_lbStatus);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoiceTransferFrm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Common Voice File Transfer";
			this.m_GroupTransferType.ResumeLayout(false);
			this.m_MainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_sbpnlIP)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Windows Form Designer generated code
		#endregion 2. Designer Generator

		#region Transfer Event
		/// <summary>
		/// 3. Transfer Event
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			#region function body
			try
			{
				// InitComboBox selects index 0, so an item is normally selected; a null item would
				// throw while unboxing and land in the catch below.
				SupportLanguage sLang = (SupportLanguage)m_cblangList.SelectedItem;
				switch(sLang)
				{
					case SupportLanguage.English:
						m_sRemoteDirPath = "/hd/en/voice";
						break;

					case SupportLanguage.Korean:
						m_sRemoteDirPath = "/hd/ko/voice";
						break;

					// Any other language falls back to the English directory.
					default:
						m_sRemoteDirPath = "/hd/en/voice";
						break;
				}

				if( m_rbUpload.Checked == true )
				{
					VoiceUploadFrm oVoiceUploadFrm = new VoiceUploadFrm(sLang);
					if( oVoiceUploadFrm.ShowDialog(this) == DialogResult.OK )
					{
						// An empty selection shows a prompt and leaves the form ready for another
						// try.
						if( oVoiceUploadFrm.AudioFileInfoList.Count > 0 )
						{
							m_oAudioFileInfoList = oVoiceUploadFrm.AudioFileInfoList;

							IVR_Editor.Manager.Transcoding.TranscodingManager oTranscodingMgr = new IVR_Editor.Manager.Transcoding.TranscodingManager(m_oProjectManager);	
							#region Codec 옵션 다이얼로그 표시
							#region 1. 코덱 다이얼로그 호출
							CodecSelectFrm oFrm = new CodecSelectFrm();
							// All three codecs start checked, and each one still checked after OK
							// is added to the transcoding manager.
							oFrm.SelectPCM	= true;
							oFrm.SelectALAW	= true;
							oFrm.SelectG729	= true;
							// Cancelling here returns before any control is disabled, so the user
							// can start again.
							if( oFrm.ShowDialog(this) != DialogResult.OK ) return;
							#endregion 코덱 다이얼로그 호출
							#region 1. 코덱 리스트 셋팅
							if( oFrm.SelectPCM	== true ) oTranscodingMgr.AddCodec("pcm");
							if( oFrm.SelectALAW	== true ) oTranscodingMgr.AddCodec("alaw");
							if( oFrm.SelectG729	== true ) oTranscodingMgr.AddCodec("g729");
							#endregion 코덱 리스트 셋팅
							#endregion Codec 옵션 다이얼로그 표시

							oTranscodingMgr.GenTransListForVoiceFile(oVoiceUploadFrm.AudioFileInfoList);

							//TRANSCODING	
							if( oTranscodingMgr.TranscodingList.Count > 0 )
							{
								// The transcoding dialog only appears when the selection produced
								// work, and cancelling it stops the upload before any FTP
								// connection.
								VoiceTranscodingProcessFrm oTranscodingProcessFrm = new VoiceTranscodingProcessFrm(this.m_oframe, oTranscodingMgr);
								if( oTranscodingProcessFrm.ShowDialog(this) != DialogResult.OK ) return;
							}

							this.m_GroupTransferType.Enabled= false;
							this.m_btnOk.Enabled			= false;
							// For uploads Cancel is disabled too, unlike the download path, so
							// this worker runs to completion.
							this.m_btnCancel.Enabled		= false;
							this.m_lbStatus.Text			= "Upload :";

							this.m_oTransferThread	= new Thread(new ThreadStart(VoiceFileUpload));
							this.m_oTransferThread.Name = "VoiceFileUpload";
							// A foreground thread keeps the process alive until the upload ends,
							// whereas the download thread below is a background thread.
							this.m_oTransferThread.IsBackground = false;

							this.m_oTransferThread.Start();
						}
						else
						{
							MessageBox.Show(this, "Please select audio file that you want to upload", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
				else if( m_rbDownload.Checked == true )
				{
					if( IsDownloadValidCheck() == false ) return;
					
					this.m_GroupTransferType.Enabled= false;
					this.m_btnOk.Enabled			= false;
					this.m_lbStatus.Text			= "Download :";
					// Copied into a field because the worker thread must not read the text box.
					this.m_sDownloadPath			= this.m_tbDownloadPath.Text;
					
					this.m_oTransferThread	= new Thread(new ThreadStart(VoiceFileDownload));
					this.m_oTransferThread.IsBackground = true;
					
					this.m_oTransferThread.Start();
				}
			}
			catch(System.Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				// Failures anywhere in the dialogs or thread start are reported with this same
				// connection message.
				MessageBox.Show(this, "Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}			
			#endregion function body
		}

		private void InitComboBox()
		{
			//Media Source 설정
			try
			{
				#region functioin body
				// Asks the call manager for its language. After the first eight characters, "<SP>"
				// tokens and surrounding CR/LF are removed, "en" yields English only and "ko"
				// yields Korean only. For example, a trimmed reply of "ko" leaves only Korean in
				// the list.
				CSocketMgr oSocket = new CSocketMgr(this.m_oProjectManager.TransferIP, 
					this.m_oProjectManager.TransferPort, this.m_oProjectManager.UseHttpAuth, this.m_oProjectManager.HttpId, this.m_oProjectManager.HttpPass);

				ArrayList oArrayList	= oSocket.SendHttpCli("/exec/show/call-manager/language/http");

				// en: english / ko : korean
				if (oArrayList.Count > 0)
				{
					string sResult = (string) oArrayList[0];
					// A reply shorter than eight characters makes Remove throw, and the catch
					// below then offers both languages.
					string sReplace= sResult.Remove(0,8).Replace("<SP>","");
					sReplace = sReplace.Trim( new char[]{'\r','\n'});

					if (sReplace.CompareTo("en") == 0) 
					{
						m_cblangList.Items.Add(SupportLanguage.English);
					}
					else if (sReplace.CompareTo("ko") == 0)
					{
						m_cblangList.Items.Add(SupportLanguage.Korean);
					}
				}

				// Language Default 설정
				if (m_cblangList.Items.Count == 0)
				{
					m_cblangList.Items.Add(SupportLanguage.English);
					m_cblangList.Items.Add(SupportLanguage.Korean);
				}
				
				m_cblangList.SelectedIndex	= 0;
				#endregion function body
			}
			catch(System.Exception)
			{
				#region function body
				// Both languages are added only if nothing was added before the failure.
				if (m_cblangList.Items.Count == 0)
				{
					m_cblangList.Items.Add(SupportLanguage.English);
					m_cblangList.Items.Add(SupportLanguage.Korean);
					
					m_cblangList.SelectedIndex	= 0;
				}
				#endregion function body
			}
		}

		private bool IsDownloadValidCheck()
		{
			#region functioin body
			// Only emptiness is checked; DownloadData creates the folder if it does not exist.
			if( this.m_tbDownloadPath.Text.Length == 0 )
			{
				MessageBox.Show(this, "Please select download path", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}			
			return true;
			#endregion functioin body
		}

		/// <summary>
		/// Runs on the worker thread. It connects, changes to the remote directory and puts each
		/// file, then reports completion.
		/// </summary>
		public void VoiceFileUpload()
		{
			#region function body
			// Ok only starts this thread with a non-empty list, and this guard returns before the
			// try and its finally.
			if( m_oAudioFileInfoList == null || m_oAudioFileInfoList.Count == 0 ) return;

			FtpClient		oFtp		= null;
			UpdateFileInfo	oFileInfo	= null;

			try
			{
				ShowStatus("Connect....");
				oFtp = new FtpClient();
				oFtp.Server		= this.m_oProjectManager.TransferIP;
				oFtp.Username	= this.m_oProjectManager.TransferId;
				oFtp.Password	= this.m_oProjectManager.TransferPass;
				oFtp.Connect();
				ShowStatus("Connecting succeed!");

				oFtp.BinaryMode	= true;
				oFtp.ChangeDir(this.m_sRemoteDirPath);

				string sSourcePath	= "";
				string sDestPath	= "";	
				int nTotalFileCount = this.m_oAudioFileInfoList.Count;
				int nCurrFileCount	= 0;
				for(int i = 0; i < m_oAudioFileInfoList.Count; i++)
				{
					oFileInfo	= (UpdateFileInfo)m_oAudioFileInfoList[i];
					sSourcePath	= oFileInfo.Path;
					// The destination joins the remote directory and the bare file name, for
					// example "/hd/ko/voice" + "/" + "greet.wav".
					sDestPath	= this.m_sRemoteDirPath + "/" + oFileInfo.FileName;
					oFtp.Put(sSourcePath, sDestPath, false);

					nCurrFileCount++;
					// For three files this reports 1/3, 2/3 and 3/3.
					ShowProgress(nTotalFileCount, nCurrFileCount);
				}
				// ShowMessage uses Invoke, so the worker waits until the user closes the box
				// before the finally closes the form.
				ShowMessage("Voice file upload is complete!", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch(ThreadAbortException ex)
			{
				// Raised when Cancel aborts the thread; it is only logged, the runtime rethrows it
				// after this block, and the finally still runs.
				Debug.WriteLine(ex.Message);
			}
			catch(System.Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				ShowMessage("Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// On success, error or abort, the connection is closed and the form is closed
				// through the UI thread.
				if( oFtp != null ) oFtp.Close();
				CloseForm();
			}
			#endregion function body
		}
		#endregion Transfer Event

		#region Download Voice
		/// <summary>
		/// 5. Download Voice
		/// </summary>
		private void VoiceFileDownload()
		{
			#region function body
			// Worker-thread download. It counts the top-level remote files for the progress total,
			// then copies the whole tree under m_sRemoteDirPath into m_sDownloadPath.
			FtpClient oFtp = null;
			try
			{
				ShowStatus("Connect....");
				oFtp = new FtpClient();
				oFtp.Server		= this.m_oProjectManager.TransferIP;
				oFtp.Username	= this.m_oProjectManager.TransferId;
				oFtp.Password	= this.m_oProjectManager.TransferPass;
				oFtp.Connect();
				ShowStatus("Connecting succeed!");
				oFtp.BinaryMode	= true;

				oFtp.ChangeDir(this.m_sRemoteDirPath);
				
				// TOTAL 파일 개수 구하기.
				ArrayList arrDirLists	= oFtp.GetDirInfoList();
				int nTotalCount			= 0;
				foreach(FTPListItem item in arrDirLists)
				{
					// Only top-level files are counted, but subfolder files are downloaded too.
					// With 4 top-level files and 2 in a subfolder, progress reads 4/4, then 5/5
					// and 6/6, because ShowProgress raises the total.
					if( item.DirType == FTPListItemTypes.file )	nTotalCount++;
				}
				// Download			
				int nCurrCount = 0;
				// nCurrCount is passed by ref so every recursion level adds to one running count.
				DownloadData(oFtp, this.m_sRemoteDirPath, this.m_sDownloadPath, nTotalCount, ref nCurrCount);

				ShowMessage("Voice file download is complete!", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch(ThreadAbortException ex)
			{
				Debug.WriteLine(ex.Message);
			}
			catch(System.Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				ShowMessage("Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if( oFtp != null ) oFtp.Close();
				CloseForm();
			}	
			#endregion function body
		}

		/// <summary>
		/// Recursive step: it downloads the files of one remote directory, then recurses into each
		/// subdirectory with matching remote and local paths. Failures are logged and rethrown to
		/// VoiceFileDownload.
		/// </summary>
		private void DownloadData(FtpClient oFtp, string sRemoteDir, string sLocalPath, int nTotalCount, ref int nCurrCount)
		{
			#region function body
			string sDirPath	= "";

			//local 처리
			try
			{
				//현재 Directory생성 및 이동
				if( sLocalPath.Length > 0 )
				{
					if( !Directory.Exists(sLocalPath) )
					{
						Directory.CreateDirectory(sLocalPath);
					}
					// Get below is given a bare name as its local target, so this sets the
					// process-wide current directory to the local folder for this level.
					Directory.SetCurrentDirectory(sLocalPath);
				}

				//RemotePath 처리
				oFtp.BinaryMode		= true;

				// Each level changes to its own full remote path, so it does not depend on where
				// the previous recursive call left the FTP session.
				oFtp.ChangeDir(sRemoteDir);

				ArrayList arrDirLists = oFtp.GetDirInfoList();
				FTPListItem item;

				//File Download
				foreach(object obj in arrDirLists)
				{
					item		= (FTPListItem)obj;
					sDirPath	= item.Name;
					// Files are fetched in a first pass because each recursive call changes both
					// current directories and does not restore them.
					if( item.DirType == FTPListItemTypes.file && IsPlainEntryName(sDirPath) )
					{
						oFtp.Get(sDirPath, sDirPath, true, false);
						nCurrCount++;			
						ShowProgress(nTotalCount, nCurrCount);
					}
				}

				//Directory Download
				foreach(object obj in arrDirLists)
				{
					item		= (FTPListItem)obj;
					sDirPath	= item.Name;
					// IsPlainEntryName skips "." and "..", which would recurse into the same or
					// parent directory, and names containing path separators.
					if( item.DirType == FTPListItemTypes.directory && IsPlainEntryName(sDirPath) )
					{
						// For example, entry "menu" under "/hd/en/voice" with local "C:\v"
						// recurses into "/hd/en/voice/menu" and "C:\v\menu".
						DownloadData(oFtp, sRemoteDir + "/" + sDirPath, sLocalPath + "\\" + sDirPath, nTotalCount, ref nCurrCount);
					}
				}	

				Thread.Sleep(100);
			}
			catch(System.Exception ex)
			{
				Trace.WriteLine(ex.StackTrace);
				// Passes the failure up through every recursion level to VoiceFileDownload, which
				// shows the error.
				throw ex;
			}
			#endregion function body
		}

		private static bool IsPlainEntryName(string sName)
		{
			// Trimming dots and spaces makes "." and ".." empty, so both return false.
			if( sName == null || sName.TrimEnd('.', ' ').Length == 0 ) return false;
			// Names containing any invalid file-name character, including '/' and '\', are
			// rejected.
			return sName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}
		#endregion Download Voice
		
		#region other method
		/// <summary>
		/// 6. other method
		/// </summary>
		public void ShowProgress(int nTotalFileCount, int nCurrFileCount)
		{
			#region function body
			if( this.InvokeRequired )
			{
				ShowProgressDelegate showDelegate = new ShowProgressDelegate(ShowProgress);
				// BeginInvoke does not block, so the worker keeps transferring while the label
				// updates.
				this.BeginInvoke(showDelegate, new object[]{nTotalFileCount, nCurrFileCount});
			}
			else
			{
				// The total is raised to the current count so that Value never exceeds Maximum.
				if( nTotalFileCount < nCurrFileCount ) nTotalFileCount = nCurrFileCount;

				m_lbCount.Text		= nCurrFileCount.ToString() + "/" + nTotalFileCount.ToString();
				// Maximum is set before Value so the new Value already lies inside the range.
				m_oTransferProgressBar.Maximum	= nTotalFileCount;
				m_oTransferProgressBar.Value	= nCurrFileCount;
			}
			#endregion function body
		}

		public void ShowStatus(string sStatus)
		{
			#region function body
			if( this.InvokeRequired )
			{
				ShowStatusDelegate showDelegate = new ShowStatusDelegate(ShowStatus);
				this.BeginInvoke(showDelegate, new object[]{sStatus});
			}
			else
			{
				m_lbDetailStatus.Text = sStatus;
			}
			#endregion function body
		}

		/// <summary>
		/// 이 Form의 MessageBox를 UI 스레드에서 띄운다.
		/// </summary>
		public DialogResult ShowMessage(string sText, string sCaption, MessageBoxButtons enButtons, MessageBoxIcon enIcon)
		{
			if( this.InvokeRequired )
			{
				// Invoke blocks the worker until the user answers, because the result has to be
				// returned to it.
				return (DialogResult)this.Invoke(new ShowMessageDelegate(ShowMessage), new object[]{sText, sCaption, enButtons, enIcon});
			}
			return MessageBox.Show(this, sText, sCaption, enButtons, enIcon);
		}

		/// <summary>
		/// 이 Form을 UI 스레드에서 닫는다.
		/// </summary>
		public void CloseForm()
		{
			if( this.InvokeRequired )
			{
				// Queued with BeginInvoke so the worker can finish its finally block without
				// waiting for the form to close.
				this.BeginInvoke(new MethodInvoker(Close));
			}
			else
			{
				this.Close();
			}
		}
		#endregion other method

		#region Event List
		/// <summary>
		/// 7. Event List
		/// </summary>
		private void m_rbUpload_CheckedChanged(object sender, System.EventArgs e)
		{
			#region function body
			if( m_rbUpload.Checked == true )
			{
				m_tbDownloadPath.BackColor	= SystemColors.Control;
				// The download path is used only for downloads, so it is greyed out while Upload
				// is selected.
				m_tbDownloadPath.Enabled	= false;
				m_btnSearch.Enabled			= false;
			}
			#endregion function body
		}

		private void m_rbDownload_CheckedChanged(object sender, System.EventArgs e)
		{
			#region function body
			if( m_rbDownload.Checked == true )
			{
				m_tbDownloadPath.BackColor	= Color.White;
				m_tbDownloadPath.Enabled	= true;
				m_btnSearch.Enabled			= true;
			}
			#endregion function body
		}

		private void m_btnSearch_Click(object sender, System.EventArgs e)
		{
			#region function body
			// The folder browser always starts at the application's startup folder.
			folderBrowserDialog1.SelectedPath	= Application.StartupPath;
			if( folderBrowserDialog1.ShowDialog(this) == DialogResult.OK )
			{
				m_tbDownloadPath.Text = folderBrowserDialog1.SelectedPath;
			}
			#endregion function body
		}

		/// <summary>
		/// InitializeComponent attaches this handler to the status bar's Click event. It opens the
		/// settings dialog modally and then rereads TransferIP so the panel shows the current
		/// value.
		/// </summary>
		private void m_sbTransfer_DoubleClick(object sender, System.EventArgs e)
		{
			#region function body
			SoftPBXForm oSoftPBXForm = new SoftPBXForm(this.m_oProjectManager);
			oSoftPBXForm.ShowDialog(this);

			this.m_sbpnlIP.Text = " IP :" + this.m_oProjectManager.TransferIP;
			#endregion function body
		}
		#endregion Event List

		#region Click시 변화 되는 Image
		/// <summary>
		/// 8. Click시 변화 되는 Image
		/// </summary>
		private void m_btnSearch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region function body
			// The pressed image shows only for the left button, while MouseUp restores the normal
			// image for any button.
			if (e.Button == MouseButtons.Left)	this.m_btnSearch.Image	= IVR_Editor.Manager.Diagram.DiagramImage.BTN_OPEN_CLICK;
			#endregion function body
		}

		private void m_btnSearch_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region function body
			this.m_btnSearch.Image	= IVR_Editor.Manager.Diagram.DiagramImage.BTN_OPEN_NORMAL;
			#endregion function body
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			#region function body
			if( m_oTransferThread != null && m_oTransferThread.IsAlive == true )
			{
				// The abort raises ThreadAbortException in the worker. The worker's catch logs it,
				// and its finally closes the FTP connection and queues CloseForm.
				m_oTransferThread.Abort();

				MessageBox.Show(this, "Common voice file transfer is stopped", "Transfer Stop", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			this.Close();
			#endregion function body
		}
		#endregion Click시 변화 되는 Image
	}
}
