/*
 * Uploads, downloads or deletes projects on a server over FTP under /hd/scenario, and keeps the
 * server's project.lst index in step with each change. The OK handler reads the radio buttons and
 * does its preparation on the UI thread. For upload that means the build, the codec choice and
 * transcoding; for download and delete it copies the path. It then starts one background thread
 * running ProjectUpload, ProjectDownload or ProjectDelete. Each worker downloads project.lst to
 * the application folder, edits it through the project manager, saves it and uploads it again, and
 * walks remote or local folders recursively to move files. Workers touch the UI only through
 * ShowProgress, ShowStatus, ShowMessage, ShowDialogOf and CloseForm, which marshal onto the UI
 * thread, and each worker closes the form in its finally block.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Xml;
using System.Text;
using System.Security.Cryptography;

using IVR_Editor.Comm;
using IVR_Editor.Manager;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;
using IVR_Editor.Manager.Transcoding;

namespace IVR_Editor.Form
{
	/// <summary>
	/// TransferForm에 대한 요약 설명입니다.
	/// </summary>
	public class ProjectTransferForm : System.Windows.Forms.Form
	{
		//
		// FTP 로부터 수신된 Response Code
		//
		private const string FILE_CD_NOT_FOUND = "550";		// Respond 값이 해당 디렉토리가 존재하지 않을 때
		private const string FILE_CD_OK = "250";        	// Respond 값이 해당 디렉토리가 존재할 때

		/// <summary>
		/// Delegate types for the marshalling helpers below, which pass them to Invoke or
		/// BeginInvoke when a worker thread calls them.
		/// </summary>
		public delegate void ShowProgressDelegate( int nTotalFileCount, int nCurrFileCount);
		public delegate void ShowStatusDelegate( string sStatus );
		public delegate DialogResult ShowMessageDelegate( string sText, string sCaption, MessageBoxButtons enButtons, MessageBoxIcon enIcon );
		public delegate DialogResult ShowDialogDelegate( System.Windows.Forms.Form oDialog );
		
		// 참조변수
		private MainForm m_oframe;
		/// <summary>
		/// Supplies the server address, ports and credentials, the project paths and names, and all
		/// edits to project.lst and .prj XML documents.
		/// </summary>
		private IVR_Editor.Manager.Project.ProjectManager m_oProjectManager = null;

		//
		// 스레드
		//
		private Thread m_oTransferThread = null;
		/// <summary>
		/// Copied from the text box on the UI thread before a download or delete thread starts, so
		/// the worker reads a plain string instead of touching the control from another thread.
		/// </summary>
		private string m_sDownloadPath = "";	// 스레드가 쓰는 다운로드 경로 (m_tbDownloadPath)

		// 상태변수
		private bool apply = false;
		public bool Apply
		{
			get { return apply; }
			set { apply = value; }
		}
		private bool updateStart = false;
		public bool UpdateStart
		{
			get { return updateStart; }
			set { updateStart = value; }
		}

		private bool serviceListFormRunClick = false;
		public bool ServiceListFormRunClick
		{
			get { return serviceListFormRunClick; }
			set { serviceListFormRunClick = value; }
		}

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.GroupBox m_GroupTransferType;
        private System.Windows.Forms.Label m_lbDownloadPath;
        private System.Windows.Forms.RadioButton m_rbUpload;
        private System.Windows.Forms.RadioButton m_rbDownload;
        private System.Windows.Forms.ProgressBar m_oTransferProgressBar;
        private System.Windows.Forms.Label m_lbCount;
        private System.Windows.Forms.Label m_lbStatus;
        private System.Windows.Forms.Label m_lbDetailStatus;
        private System.Windows.Forms.TextBox m_tbDownloadPath;
        private System.Windows.Forms.Button m_btnSearch;
		
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.StatusBar m_sbTransfer;
        private System.Windows.Forms.StatusBarPanel m_sbpnlIP;
        private System.Windows.Forms.RadioButton m_rbDelete;

		/// <summary>
		/// The frame is kept so the upload path can call BuildProject and UpdateProjectView on it.
		/// </summary>
		public ProjectTransferForm( MainForm oframe, IVR_Editor.Manager.Project.ProjectManager oProjectManager)
		{
			//
			// Windows 폼 디자이너 지원에 필요합니다.
			//
			m_oframe = oframe;
			m_oProjectManager = oProjectManager;

			// Must run before the next two lines, because the search button and status panel only
			// exist once InitializeComponent has created them.
			InitializeComponent();

			this.m_btnSearch.Image = DiagramImage.BTN_OPEN_NORMAL;
			// The status bar panel shows the target address, and the status bar click handler
			// refreshes it.
			this.m_sbpnlIP.Text = " IP :" + oProjectManager.TransferIP;
		}
	
		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_oTransferProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_btnSearch = new System.Windows.Forms.Button();
            this.m_tbDownloadPath = new System.Windows.Forms.TextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.m_GroupTransferType = new System.Windows.Forms.GroupBox();
            this.m_rbDelete = new System.Windows.Forms.RadioButton();
            this.m_rbDownload = new System.Windows.Forms.RadioButton();
            this.m_rbUpload = new System.Windows.Forms.RadioButton();
            this.m_lbDownloadPath = new System.Windows.Forms.Label();
            this.m_lbCount = new System.Windows.Forms.Label();
            this.m_lbStatus = new System.Windows.Forms.Label();
            this.m_lbDetailStatus = new System.Windows.Forms.Label();
            this.m_sbTransfer = new System.Windows.Forms.StatusBar();
            this.m_sbpnlIP = new System.Windows.Forms.StatusBarPanel();
            this.m_GroupTransferType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_sbpnlIP)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oTransferProgressBar
            // 
            this.m_oTransferProgressBar.Location = new System.Drawing.Point(24, 194);
            this.m_oTransferProgressBar.Name = "m_oTransferProgressBar";
            this.m_oTransferProgressBar.Size = new System.Drawing.Size(384, 19);
            this.m_oTransferProgressBar.TabIndex = 0;
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnSearch.Enabled = false;
            this.m_btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnSearch.ForeColor = System.Drawing.Color.Transparent;
            this.m_btnSearch.Location = new System.Drawing.Point(384, 140);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new System.Drawing.Size(29, 23);
            this.m_btnSearch.TabIndex = 6;
            this.m_btnSearch.UseVisualStyleBackColor = false;
            this.m_btnSearch.Click += new System.EventHandler(this.Search_Click);
            this.m_btnSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnSearch_MouseDown);
            this.m_btnSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnSearch_MouseUp);
            // 
            // m_tbDownloadPath
            // 
            this.m_tbDownloadPath.BackColor = System.Drawing.SystemColors.Control;
            this.m_tbDownloadPath.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_tbDownloadPath.Location = new System.Drawing.Point(24, 142);
            this.m_tbDownloadPath.Name = "m_tbDownloadPath";
            this.m_tbDownloadPath.ReadOnly = true;
            this.m_tbDownloadPath.Size = new System.Drawing.Size(354, 21);
            this.m_tbDownloadPath.TabIndex = 5;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(336, 45);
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
            this.m_btnOk.Location = new System.Drawing.Point(336, 15);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(80, 21);
            this.m_btnOk.TabIndex = 0;
            this.m_btnOk.Text = "Ok";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_GroupTransferType
            // 
            this.m_GroupTransferType.Controls.Add(this.m_rbDelete);
            this.m_GroupTransferType.Controls.Add(this.m_rbDownload);
            this.m_GroupTransferType.Controls.Add(this.m_rbUpload);
            this.m_GroupTransferType.Location = new System.Drawing.Point(24, 11);
            this.m_GroupTransferType.Name = "m_GroupTransferType";
            this.m_GroupTransferType.Size = new System.Drawing.Size(152, 94);
            this.m_GroupTransferType.TabIndex = 33;
            this.m_GroupTransferType.TabStop = false;
            this.m_GroupTransferType.Text = "Transfer Type";
            // 
            // m_rbDelete
            // 
            this.m_rbDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_rbDelete.Location = new System.Drawing.Point(16, 63);
            this.m_rbDelete.Name = "m_rbDelete";
            this.m_rbDelete.Size = new System.Drawing.Size(104, 23);
            this.m_rbDelete.TabIndex = 4;
            this.m_rbDelete.Text = "Delete";
            this.m_rbDelete.CheckedChanged += new System.EventHandler(this.m_rbDelete_CheckedChanged);
            // 
            // m_rbDownload
            // 
            this.m_rbDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_rbDownload.Location = new System.Drawing.Point(16, 41);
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
            this.m_rbUpload.Location = new System.Drawing.Point(16, 19);
            this.m_rbUpload.Name = "m_rbUpload";
            this.m_rbUpload.Size = new System.Drawing.Size(104, 22);
            this.m_rbUpload.TabIndex = 2;
            this.m_rbUpload.TabStop = true;
            this.m_rbUpload.Text = "Upload";
            this.m_rbUpload.CheckedChanged += new System.EventHandler(this.m_rbUpload_CheckedChanged);
            // 
            // m_lbDownloadPath
            // 
            this.m_lbDownloadPath.Location = new System.Drawing.Point(24, 119);
            this.m_lbDownloadPath.Name = "m_lbDownloadPath";
            this.m_lbDownloadPath.Size = new System.Drawing.Size(120, 15);
            this.m_lbDownloadPath.TabIndex = 34;
            this.m_lbDownloadPath.Text = "Download Path";
            // 
            // m_lbCount
            // 
            this.m_lbCount.Location = new System.Drawing.Point(312, 179);
            this.m_lbCount.Name = "m_lbCount";
            this.m_lbCount.Size = new System.Drawing.Size(88, 15);
            this.m_lbCount.TabIndex = 35;
            this.m_lbCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_lbStatus
            // 
            this.m_lbStatus.Location = new System.Drawing.Point(24, 179);
            this.m_lbStatus.Name = "m_lbStatus";
            this.m_lbStatus.Size = new System.Drawing.Size(72, 15);
            this.m_lbStatus.TabIndex = 36;
            // 
            // m_lbDetailStatus
            // 
            this.m_lbDetailStatus.Location = new System.Drawing.Point(104, 179);
            this.m_lbDetailStatus.Name = "m_lbDetailStatus";
            this.m_lbDetailStatus.Size = new System.Drawing.Size(168, 15);
            this.m_lbDetailStatus.TabIndex = 37;
            // 
            // m_sbTransfer
            // 
            this.m_sbTransfer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_sbTransfer.Location = new System.Drawing.Point(0, 249);
            this.m_sbTransfer.Name = "m_sbTransfer";
            this.m_sbTransfer.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.m_sbpnlIP});
            this.m_sbTransfer.ShowPanels = true;
            this.m_sbTransfer.Size = new System.Drawing.Size(434, 19);
            this.m_sbTransfer.SizingGrip = false;
            this.m_sbTransfer.TabIndex = 50;
            this.m_sbTransfer.Click += new System.EventHandler(this.m_sbTransfer_DoubleClick);
            // 
            // m_sbpnlIP
            // 
            this.m_sbpnlIP.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.m_sbpnlIP.Name = "m_sbpnlIP";
            this.m_sbpnlIP.Width = 434;
            // 
            // ProjectTransferForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 268);
            this.Controls.Add(this.m_sbTransfer);
            this.Controls.Add(this.m_lbDetailStatus);
            this.Controls.Add(this.m_lbStatus);
            this.Controls.Add(this.m_lbCount);
            this.Controls.Add(this.m_lbDownloadPath);
            this.Controls.Add(this.m_GroupTransferType);
            this.Controls.Add(this.m_btnSearch);
            this.Controls.Add(this.m_tbDownloadPath);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_oTransferProgressBar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectTransferForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Project Transfer";
            this.m_GroupTransferType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_sbpnlIP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Opens the folder browser at the application's startup folder. The read-only path box is
		/// changed only when the user confirms with OK, so cancelling keeps the previous path.
		/// </summary>
		private void Search_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1.SelectedPath = System.Windows.Forms.Application.StartupPath;
			if(folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				this.m_tbDownloadPath.Text = folderBrowserDialog1.SelectedPath;
			}
		}
		
		/// <summary>
		/// Runs on the UI thread and does all the interactive preparation before handing the
		/// transfer itself to a background thread. Upload keeps Cancel enabled so a running upload
		/// can be aborted. Download and delete disable Cancel as well as OK and the type group, so
		/// those workers can only end through their own finally blocks.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				//
				// upload
				//
				if(this.m_rbUpload.Checked)
				{					
					if(!IsUploadValidCheck())
					{
						return;
					}
					// Removes a leftover .prj.temp from an earlier run; ProjectUpload reuses that
					// same path to hold the server's copy of the project file.
					ClearTempProjectFile();								// 임시 파일 제거
					this.m_lbStatus.Text = "Upload :";
					ShowStatus("Project build");

					// 빌드 작업 수행
					if(m_oframe.BuildProject())
					{
						TranscodingManager transManager = new TranscodingManager(this.m_oProjectManager);
						CodecSelectFrm frm = new CodecSelectFrm();

						// Pre-checks the codec dialog from the codecs the project already has;
						// names other than "pcm", "alaw" and "g729" are ignored.
						foreach(string codec in this.m_oProjectManager.CodecList)
						{
							if(codec.CompareTo("pcm") == 0)
							{
								frm.SelectPCM = true;
							}
							else if(codec.CompareTo("alaw") == 0)
							{
								frm.SelectALAW = true;
							}
							else if(codec.CompareTo("g729") == 0)
							{
								frm.SelectG729 = true;
							}
						}

						// If the codec dialog is not confirmed, nothing else happens and this form
						// stays open with OK still enabled.
						if(frm.ShowDialog(this) == DialogResult.OK)
						{
							// Clears the project's codec list first, so after this block it holds
							// exactly the codecs ticked in the dialog. The same codecs are also
							// registered with the transcoding manager.
							this.m_oProjectManager.InitCodecList();

							if(frm.SelectPCM)
							{
								transManager.AddCodec("pcm");
								this.m_oProjectManager.AddCodec("pcm");
							}
							if(frm.SelectALAW)
							{
								transManager.AddCodec("alaw");
								this.m_oProjectManager.AddCodec("alaw");
							}
							if(frm.SelectG729)
							{
								transManager.AddCodec("g729");
								this.m_oProjectManager.AddCodec("g729");
							}

							// The project is saved before the transcoding list is generated and
							// before the worker thread reads the project from disk.
							this.m_oProjectManager.UpdateProjectProperty();
							this.m_oProjectManager.SaveProjectFile();
							transManager.GenTransListForProject();

							// The transcoding progress dialog only appears when there is something
							// to convert. Any result other than OK stops the upload here, before
							// the thread is created.
							if(transManager.TranscodingList.Count > 0 )
							{
								VoiceTranscodingProcessFrm processFrm = new VoiceTranscodingProcessFrm(this.m_oframe, transManager);
								DialogResult result = processFrm.ShowDialog(this);
								if(result != DialogResult.OK)
								{
									return;
								}
							}

							this.m_oframe.UpdateProjectView();

							// ui 컨트롤 상태 조정
							this.m_GroupTransferType.Enabled = false;
							this.m_btnOk.Enabled = false;

							//
							//스레드 시작
							//
							this.m_oTransferThread = new Thread(new ThreadStart(ProjectUpload));
							// Background threads do not keep the process alive if the application
							// exits during a transfer.
							this.m_oTransferThread.IsBackground = true;
							this.m_oTransferThread.Start();
						}
					}
					else
					{
						// 실패시 종료
						MessageBox.Show(this, "Project build fail, Can not proceed upload", "Warning", MessageBoxButtons.OK,MessageBoxIcon.Warning);
						this.Close();
					}
				}
				//
				// download
				//
				else if(this.m_rbDownload.Checked)
				{
					// Download requires a chosen path; the worker later builds its local folder as
					// this path plus the server's service id.
					if(IsDownloadValidCheck())
					{
						// ui 컨트롤 상태 조정
						this.m_GroupTransferType.Enabled = false;
						this.m_btnOk.Enabled = false;
						this.m_btnCancel.Enabled = false;

						this.m_lbStatus.Text = "Download :";
						this.m_sDownloadPath = this.m_tbDownloadPath.Text;

						//
						//스레드 시작
						//
						this.m_oTransferThread = new Thread(new ThreadStart(ProjectDownload));						
						this.m_oTransferThread.IsBackground = true;
						this.m_oTransferThread.Start();
					}
				}
				else if(this.m_rbDelete.Checked)
				{
					// ui 컨트롤 상태 조정
					this.m_GroupTransferType.Enabled = false;
					this.m_btnOk.Enabled = false;
					this.m_btnCancel.Enabled = false;
					this.m_lbStatus.Text = "Delete :";
					this.m_sDownloadPath = this.m_tbDownloadPath.Text;

					//
					//스레드 시작
					//
					this.m_oTransferThread = new Thread(new ThreadStart(ProjectDelete));						
					this.m_oTransferThread.IsBackground = true;
					this.m_oTransferThread.Start();
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine("====================================");
				Debug.WriteLine(ex.StackTrace);
				Debug.WriteLine("====================================");
				MessageBox.Show(this, "Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				// The thread is non-null only if an exception came after Start in this same click.
				if(m_oTransferThread != null)
					m_oTransferThread.Abort();
			}
		}

		/// <summary>
		/// An empty project Name is treated as "no project open".
		/// </summary>
		private bool IsUploadValidCheck()
		{
			if(this.m_oProjectManager.Name.Length == 0)
			{
				MessageBox.Show(this, "Please open project to upload", "Warning", MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private bool IsDownloadValidCheck()
		{
			if(this.m_tbDownloadPath.Text.Length == 0)
			{
				MessageBox.Show(this, "Please select download path", "Warning", MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		// 변환 임시 파일 제거를 한다.
		private void ClearTempProjectFile()
		{
			// Same path that ProjectUpload downloads the server's .prj into at the start of an
			// update.
			string tempProjectFilePath = this.m_oProjectManager.Path + "\\" + this.m_oProjectManager.ProjectDirName + ".prj.temp";
			if(File.Exists(tempProjectFilePath))
			{
				File.Delete(tempProjectFilePath);
			}
		}

		//프로젝트 업로드
		private void ProjectUpload()
		{
			// 상태 변수
			bool bCancel = false;	// 작업 취소

			FtpClient ftp = null;
			XmlDocument xmlDoc = null;
			XmlTextWriter writer = null;

			// Shared local copy of the server list; download and delete write the same file.
			string projectListLocalPath = System.Windows.Forms.Application.StartupPath + "\\project.lst";
			string openPath = "";
			string localPath = "";

			string cmd = "";
			string res = "";

			try
			{
				ShowStatus("Connect....");
				ftp = new FtpClient();
				// VerboseDebugging is set twice, before and after the credentials; the second set
				// has no further effect.
				ftp.VerboseDebugging = true;
				ftp.Server = m_oProjectManager.TransferIP;
				ftp.Port = m_oProjectManager.FTPPort;
				ftp.Username = m_oProjectManager.TransferId;
				ftp.Password = m_oProjectManager.TransferPass;
				ftp.VerboseDebugging = true;
				ftp.Connect();
				ftp.BinaryMode = true;
				ShowStatus("Connecting succeed!");

				// 프로젝트 리스트 확인
				bool isExistProjectList = false;
				ftp.ChangeDir("/hd/scenario");

				ShowStatus("Project list check...");
				// The listing is scanned for an exact "project.lst" entry; comparison uses
				// String.CompareTo, so it follows the current culture's rules.
				string[] fileList = ftp.GetFileList();

				foreach(string f in fileList)
				{
					if(f.CompareTo("project.lst") == 0)
					{
						// 프로젝트 리스트 파일이 존재한다
						isExistProjectList = true;
						break;
					}
				}

				// First upload to a fresh server: the list is built in memory here and is saved
				// and uploaded after the branch ends.
				if(isExistProjectList == false)
				{					
					//
					// 프로젝트 리스트 파일을 생성, 프로젝트를 추가한다
					//
					ShowStatus("New project");
					xmlDoc = m_oProjectManager.CreateNewProjectList();	//프로젝트 리스트 파일 생성
					m_oProjectManager.AddProjectToProjectList(xmlDoc);	//프로젝트 리스트 파일에 프로젝트를 추가

					//
					// 프로젝트 업로드 수행
					//
					openPath = "/hd/scenario/"+m_oProjectManager.ProjectDirName;	//원격 디렉토리
					localPath = m_oProjectManager.Path;								//로컬 디렉토리
					
					// Progress total comes from the project manager's resource count. ShowProgress
					// raises the bar's maximum if UploadData counts more files than that.
					int totalResourceCount = m_oProjectManager.ProjectResourceCount;
					int curResourceCount = 0;
					ShowStatus("Uploading...");

					// Uploads every file under the local project folder into
					// /hd/scenario/<ProjectDirName>, creating remote folders as needed. It also
					// changes the process-wide current directory.
					UploadData(ftp, openPath, localPath, totalResourceCount, ref curResourceCount);
				}
				else
				{
					//프로젝트 리스트 파일 다운로드
					ftp.Get("project.lst", projectListLocalPath, true, false);

					//프로젝트 리스트의 프로젝트 여부
					xmlDoc = m_oProjectManager.LoadProjectList(projectListLocalPath);		//프로젝트 리스트 파일을 연다
					// 로컬 프로젝트가 프로젝트 리스트에 존재
					if(m_oProjectManager.IsContainProjectList(xmlDoc) == true)
					{
						DialogResult result = ShowMessage("Same project name already exist in server, Do you want to update project?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if(result == DialogResult.OK)
						{
							//-------------------------------------------------------------------------
							// 프로젝트 업데이트 시작
							//-------------------------------------------------------------------------
							m_oProjectManager.UpdateProjectToProjectList(xmlDoc);					//프로젝트 리스트에서 해당 프로젝트 업데이트

							openPath = "/hd/scenario/"+m_oProjectManager.ProjectDirName;
							cmd = "CWD " + openPath;
							// Sends a raw CWD and compares the reply code: "250" means the project
							// folder exists on the server, and any other reply takes the else
							// branch.
							res = ftp.SendCmd(cmd, String.Empty);

							// 원격의 프로젝트 디렉토리가 존재함
							if(res.CompareTo(FILE_CD_OK) == 0)
							{
								ShowStatus("Update project");

								// 프로젝트 파일 다운로드
								string projXmlFilePath = openPath + "/" + m_oProjectManager.ProjectDirName +".prj";	//프로젝트 파일 경로
								// The server's .prj is saved next to the local project under a
								// .temp name, so it never overwrites the local project file.
								string localProjXmlFilePath = m_oProjectManager.Path + "\\" + m_oProjectManager.ProjectDirName +".prj.temp";
								ftp.ChangeDir(openPath);
								ftp.Get(projXmlFilePath, localProjXmlFilePath, true, false);

								XmlDocument projXmlDoc = new XmlDocument();
								XmlTextReader reader = new XmlTextReader(localProjXmlFilePath);
								projXmlDoc.Load(reader);
								reader.Close();

								// Builds the list of differences from the server's project
								// document; each entry carries a file name, a type (project,
								// document or voice) and a state.
								ArrayList updateFileList = m_oProjectManager.GetUpdateFileList(projXmlDoc);

								// With nothing to update, the form is closed and bCancel is set.
								// Execution still continues below, rewriting and uploading
								// project.lst, but the reload is skipped.
								if(updateFileList.Count == 0)
								{
									// 변경된 파일없음.
									ShowStatus("Same project");
									ShowMessage("Changes to project properties does not exist", "No changes", MessageBoxButtons.OK, MessageBoxIcon.Information);
									CloseForm();
									bCancel = true;
								}
								else
								{
									// 프로젝트 파일도 변경된 파일로 포함시킨다.
									UpdateFileInfo projectFile = new UpdateFileInfo();
									projectFile.FileName = m_oProjectManager.ProjectDirName +".prj";
									projectFile.FileType = UpdateFileInfo.FileTypes.Project;
									projectFile.FileState = UpdateFileInfo.FileStates.UpdateFile;
									
									updateFileList.Add(projectFile);

									UpdateForm updateForm = new UpdateForm(updateFileList);
									if(ShowDialogOf(updateForm) == DialogResult.OK)
									{
										// Progress moves once per category, not per file. With 2
										// added, 3 modified and 1 deleted, the label reads 2/6,
										// then 5/6, then 6/6.
										int totalFileCount = updateForm.AddFiles.Count + updateForm.ModifyFiles.Count + updateForm.DeleteFiles.Count;
										int currFileCount = 0;
										ShowStatus("Updating...");
										//
										// 리스트를 갱신되사항을 체크하여 FTP로 파일을 전송 시작
										//
										// 추가 리스트에있는 파일을 서버에 추가
										UpdateFilesToServer(ftp, m_oProjectManager.Path, openPath, updateForm.AddFiles);
										currFileCount += updateForm.AddFiles.Count;
										ShowProgress(totalFileCount, currFileCount);	//진행상황 표시
										
										// 수정 리스트에있는 파일을 서버에 추가 (덮어쓰기)
										UpdateFilesToServer(ftp, m_oProjectManager.Path, openPath, updateForm.ModifyFiles);
										currFileCount += updateForm.ModifyFiles.Count;
										ShowProgress(totalFileCount, currFileCount);	//진행상황 표시

										// 삭제 리스트에 있는 파일을 서버에서 삭제
										DeleteFilesToServer(ftp, openPath, updateForm.DeleteFiles);
										currFileCount += updateForm.DeleteFiles.Count;
										ShowProgress(totalFileCount, currFileCount);	//진행상황 표시

										// 프로젝트 파일(*.prj) 갱신
										//프로젝트파일 갱신(document, voice 항목 갱신/서버에서 지워진 파일에 대해서는 삭제)
										XmlDocument updateXmlDoc = m_oProjectManager.GetUpdateProjectXmlDoc(projXmlDoc, updateForm.AddFiles, updateForm.ModifyFiles, updateForm.DeleteFiles);
										writer = new XmlTextWriter(localProjXmlFilePath, System.Text.Encoding.UTF8);
										writer.Formatting = Formatting.Indented;
										updateXmlDoc.Save(writer);
										writer.Close();

										// 갱신된 프로젝트파일 업로드
										ftp.ChangeDir("/hd/scenario/"+m_oProjectManager.ProjectDirName);
										ftp.Put(localProjXmlFilePath, m_oProjectManager.ProjectDirName +".prj", false);
									}
									else
									{
										// 업데이트 취소
										bCancel = true;
									}
								} // 갱신파일이 존재

								// 프로젝트 파일 다운로드를 위해 로컬에 생성된 파일 제거
								if(File.Exists(localProjXmlFilePath))
								{
									File.Delete(localProjXmlFilePath);
								}
							}
							else
							{
								// 원격의 프로젝트 디렉토리 없음
								DialogResult dlgResult = ShowMessage("Project directory does not exist in server, Do you want to delete this project in project list?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
								if(dlgResult == DialogResult.OK)
								{
									// 프로젝트 리스트 파일에서 해당 프로젝트를 제거(후에 프로젝트 리스트 파일 갱신함)
									m_oProjectManager.RemoveProjectToProjectList(xmlDoc);
									bCancel = true;
								}
								else
								{
									bCancel = true;
								}
							}
							//-------------------------------------------------------------------------
							// 프로젝트 업데이트 끝
							//-------------------------------------------------------------------------
						}
						else
						{
							//프로젝트 업데이트 취소
							bCancel = true;
						}
					}
					else
					{
						//
						// 같은 프로젝트 이름이 존재하지 않으면, 프로젝트 리스트 파일을 갱신 , 프로젝트 업로드를 수행
						//
						ShowStatus("New project");
						// The project name was not in the server list, so it is added and the
						// whole project tree is uploaded just as for a fresh server.
						m_oProjectManager.AddProjectToProjectList(xmlDoc);		//프로젝트를 리스트에 추가

						openPath = "/hd/scenario/"+m_oProjectManager.ProjectDirName;	//원격 디렉토리
						localPath = m_oProjectManager.Path;								//로컬 디렉토리

						int totalResourceCount = m_oProjectManager.ProjectResourceCount;
						int curResourceCount = 0;
						ShowStatus("Uploading...");

						UploadData(ftp, openPath, localPath, totalResourceCount, ref curResourceCount);
					} // 같은 프로젝트 이름이 존재하지 않으면
				} // 프로젝트 리스트 존재 여부 확인 

				//
				// 프로젝트 리스트 파일(project.list) 갱신
				//
				writer = new XmlTextWriter(projectListLocalPath, System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				xmlDoc.Save(writer);
				writer.Close();

				ftp.ChangeDir("/hd/scenario");
				ftp.Put(projectListLocalPath, "project.lst", false);

				// Only a completed upload or update triggers the reload. A reload failure is
				// reported separately and does not undo the files already on the server.
				if(bCancel == false)
				{
                    try
                    {
                        // 약간의 딜레이를 두어 reload 문제를 해결한다.
                        Thread.Sleep(1000);
                        ShowStatus("Reloading...");

                        // The reload is an HTTP request to the server's transfer port, separate
                        // from the FTP session. Its path ends in the project folder name.
                        CSocketMgr oSocketMgr = new CSocketMgr(m_oProjectManager.TransferIP, m_oProjectManager.TransferPort, m_oProjectManager.UseHttpAuth, m_oProjectManager.HttpId, m_oProjectManager.HttpPass);
                        oSocketMgr.SendHttpCli("/configure/call-manager/interpreter/reload/" + m_oProjectManager.ProjectDirName);

                        ShowMessage("Project upload is complete!", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage("Project reload is failed, " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
				}
			}
			catch(ThreadAbortException ex)
			{
				//스레드 종료
				Debug.WriteLine(ex.Message);
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				ShowMessage("Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// On every outcome the FTP session is closed and the form is closed from the UI
				// thread.
				if(ftp != null)
				{
					ftp.Close();
				}
				CloseForm();
			}
		}	

		//프로젝트 다운로드
		private void ProjectDownload()
		{
			// 상태 변수
			bool bCancel = false;	// 작업 취소

			FtpClient ftp = null;

			XmlDocument xmlDoc = null;
			XmlTextWriter writer = null;

			string projListLocalPath = System.Windows.Forms.Application.StartupPath + "\\project.lst";

			string openPath = "";		//원격 디렉토리
			string localPath = "";		//로컬 디렉토리

			string cmd = "";
			string res = "";

			try
			{
				ShowStatus("Connect....");
				ftp = new FtpClient();
				ftp.Server = m_oProjectManager.TransferIP;
				ftp.Port = m_oProjectManager.FTPPort;
				ftp.Username = m_oProjectManager.TransferId;
				ftp.Password = m_oProjectManager.TransferPass;
				ftp.Connect();
				ShowStatus("Connecting succeed!");
				ftp.BinaryMode = true;
				
				// 프로젝트 리스트 확인
				bool isExistProjectList = false;
				ftp.ChangeDir("/hd/scenario");

				ShowStatus("Project list check...");
				string[] fileList = ftp.GetFileList();

				foreach(string f in fileList)
				{
					if(f.CompareTo("project.lst") == 0)
					{
						// 프로젝트 리스트 파일이 존재한다
						isExistProjectList = true;
						break;
					}
				}

				//프로젝트 리스트 파일이 존재, 다운로드 대화상자 제공
				if(isExistProjectList == false)
				{
					// No list on the server means no projects; bCancel only affects the completion
					// message.
					ShowMessage("Project does not exist in server", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					bCancel = true;
				}
				else
				{
					//프로젝트 리스트 파일 다운로드
					ftp.Get("project.lst", projListLocalPath, true, false);
					xmlDoc = m_oProjectManager.LoadProjectList(projListLocalPath);
					ArrayList projList = m_oProjectManager.GetProjectList(xmlDoc);

					if(projList.Count == 0)
					{
						//프로젝트가 하나도 없는 상태라면 메시지 출력
						ShowMessage("No project is Existed in server", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
						// Returning inside try still runs the finally block, so the FTP session is
						// disconnected and the form closed.
						return;
					}
					else
					{
						// 프로젝트 선택대화창 띄움, 다운로드 시작
						ProjectListFrm projectListFrm = new ProjectListFrm(projList);
						if(ShowDialogOf(projectListFrm) == DialogResult.OK)
						{
							ProjectInfo selectedProject = projectListFrm.SelectedProject;
							// Rejects a service id that would resolve outside the download folder,
							// such as one containing "..". The exception lands in the catch below
							// and is shown as an error.
							if(!IsInsideFolder(m_sDownloadPath, selectedProject.ServiceId))
							{
								throw new Exception("Invalid project name [" + selectedProject.ServiceId + "]");
							}
							openPath = "/hd/scenario/"+ selectedProject.ServiceId;	//원격 디렉토리
							// Local target is the chosen folder plus the service id, for example
							// C:\dl plus "hello" gives C:\dl\hello.
							localPath = m_sDownloadPath + "\\" + selectedProject.ServiceId;		//로컬 디렉토리

							cmd = "CWD " + openPath;
							res = ftp.SendCmd(cmd, String.Empty);

							// 원격의 프로젝트 디렉토리가 존재함
							if(res.CompareTo(FILE_CD_OK) == 0)
							{
								// 지역변수에 표시된 로컬 디렉토리가 없을경우 생성
								if(!System.IO.Directory.Exists(localPath))
								{
									System.IO.Directory.CreateDirectory(localPath);
								}

								// 다운로드 수행, 전체 파일 개수 확인 필요
								string projXmlFilePath = openPath + "/" + selectedProject.ServiceId +".prj";	//프로젝트 파일 경로
								// The server's .prj is fetched only to count files for the
								// progress bar, then deleted once the download finishes. The .temp
								// suffix keeps it apart from the real .prj that DownloadData
								// writes.
								string localProjXmlFilePath = localPath + "\\" + selectedProject.ServiceId +".prj.temp";

								ftp.ChangeDir(openPath);
								ftp.Get(projXmlFilePath, localProjXmlFilePath, true, false);

								XmlDocument projXmlDoc = new XmlDocument();
								XmlTextReader reader = new XmlTextReader(localProjXmlFilePath);
								projXmlDoc.Load(reader);
								reader.Close();

								int totalResourceCount = m_oProjectManager.GetTotalFileCount(projXmlDoc);
								int curResourceCount = 0;
								ShowStatus("Downloading...");

								// nCurrCount is passed by ref so every recursive level adds to the
								// same running count.
								DownloadData(ftp, openPath, localPath, totalResourceCount, ref curResourceCount);

								if(File.Exists(localProjXmlFilePath))
								{
									File.Delete(localProjXmlFilePath);
								}
							}
							else
							{
								// 원격의 프로젝트 디렉토리 없음
								DialogResult result = ShowMessage("Project directory does not exist in server, Do you want to delete this project in project list?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
								if(result == DialogResult.OK)
								{
									// 프로젝트 리스트 파일에서 해당 프로젝트를 제거(후에 프로젝트 리스트 파일 갱신함)
									m_oProjectManager.RemoveProjectToProjectList(xmlDoc, selectedProject);
									// Unlike upload, the edited list is saved and uploaded right
									// here, because this worker has no common list-saving step.
									writer = new XmlTextWriter(projListLocalPath, System.Text.Encoding.UTF8);
									writer.Formatting = Formatting.Indented;
									xmlDoc.Save(writer);
									writer.Close();

									ftp.ChangeDir("/hd/scenario");
									ftp.Put(projListLocalPath, "project.lst", false);

									bCancel = true;
								}
							}
							if(bCancel == false)
							{
								ShowMessage("Project download is complete!", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				ShowMessage("Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if(ftp.Connected())
				{
					ftp.Disconnect(true);
				}
				CloseForm();
			}
		}


		// 프로젝트 삭제
		private void ProjectDelete()
		{
			// 상태 변수
			bool bCancel = false;	// 작업 취소

			FtpClient ftp = null;

			XmlDocument xmlDoc = null;
			XmlTextWriter writer = null;

			string projListLocalPath = System.Windows.Forms.Application.StartupPath + "\\project.lst";

			string openPath = "";		//원격 디렉토리
			string localPath = "";		//로컬 디렉토리

			string cmd = "";
			string res = "";

			try
			{
				ftp = new FtpClient();
				ftp.VerboseDebugging = true;
				ftp.Server = m_oProjectManager.TransferIP;
				ftp.Username = m_oProjectManager.TransferId;
				ftp.Port = m_oProjectManager.FTPPort;
				ftp.Password = m_oProjectManager.TransferPass;
				ftp.Connect();
				ShowStatus("Connecting succeed!");
				ftp.BinaryMode = true;
								
				// 프로젝트 리스트 확인
				bool isExistProjectList = false;
				ftp.ChangeDir("/hd/scenario");

				ShowStatus("Project list check...");
				string[] fileList = ftp.GetFileList();

				foreach(string f in fileList)
				{
					if(f.CompareTo("project.lst") == 0)
					{
						// 프로젝트 리스트 파일이 존재한다
						isExistProjectList = true;
						break;
					}
				}

				//프로젝트 리스트 파일이 존재, 삭제 대화상자 제공
				if(isExistProjectList == false)
				{
					ShowMessage("No project is existed in server", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					bCancel = true;
				}
				else
				{
					//프로젝트 리스트 파일 다운로드
					ftp.Get("project.lst", projListLocalPath, true, false);
					xmlDoc = m_oProjectManager.LoadProjectList(projListLocalPath);
					ArrayList projList = m_oProjectManager.GetProjectList(xmlDoc);

					if(projList.Count == 0)
					{
						//프로젝트가 하나도 없는 상태라면 메시지 출력
						ShowMessage("No project is existed in server", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					else
					{
						// 프로젝트 선택대화창 띄움, 삭제 시작
						ProjectListFrm projectListFrm = new ProjectListFrm(projList);
						// Reuses the same project picker as download, with a prompt that fits
						// deletion.
						projectListFrm.InfoText = "Select project that you want to delete";
						if(ShowDialogOf(projectListFrm) == DialogResult.OK)
						{
							// A second confirmation; answering No returns, and the finally block
							// still disconnects and closes the form.
							if(ShowMessage("Do you want to delete selected project? ", "Delete Project", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
							{
								return;
							}

							ShowStatus("Deleting...");

							ProjectInfo selectedProject = projectListFrm.SelectedProject;
							openPath = "/hd/scenario/"+ selectedProject.ServiceId;		//원격 디렉토리
							localPath = m_sDownloadPath + "\\" + selectedProject.ServiceId;	//로컬 디렉토리

							cmd = "CWD " + openPath;
							res = ftp.SendCmd(cmd, String.Empty);

							// 원격의 프로젝트 디렉토리가 존재함
							if(res.CompareTo(FILE_CD_OK) == 0)
							{
								this.DeleteProjectFile(ftp, "/hd/scenario", selectedProject.ServiceId);
							}

							m_oProjectManager.RemoveProjectToProjectList(xmlDoc, selectedProject);
							writer = new XmlTextWriter(projListLocalPath, System.Text.Encoding.UTF8);
							writer.Formatting = Formatting.Indented;
							xmlDoc.Save(writer);
							writer.Close();

							ftp.ChangeDir("/hd/scenario");
							ftp.Put(projListLocalPath, "project.lst", false);
							
							if(bCancel == false)
							{
								ShowMessage("Project delete is complete!", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				ShowMessage("Can't connect to call manager on '" + this.m_oProjectManager.TransferIP + "'\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if(ftp.Connected())
				{
					ftp.Disconnect(true);
				}
				CloseForm();
			}
		}

		/// <summary>
		/// Deletes a remote folder and everything inside it, depth first. For baseDir
		/// "/hd/scenario" and dirPath "hello" it enters /hd/scenario/hello, recurses into each
		/// subfolder, deletes each file, then steps up and removes "hello". Each recursive call
		/// ends with ChangeDir(".."), which puts the session back in the caller's folder. That is
		/// why the caller's later relative DeleteFile calls still hit the right place.
		/// </summary>
		private void DeleteProjectFile(FtpClient ftp, string baseDir, string dirPath)
		{
			string targetDir = baseDir + "/" + dirPath;
			Debug.WriteLine("Delete project directory("+targetDir+") and all files in it on FTP " + ftp.Server);
			//baseDir -> /hd/scenario  , dirPath -> hello

			ftp.ChangeDir(targetDir);
			// The listing is taken once, before any deletion, so removing entries does not affect
			// the loop.
			IList list = ftp.GetDirInfoList();

			foreach(FTPListItem item in list)
			{
				if(FTPListItemTypes.directory == item.DirType)
					DeleteProjectFile(ftp, targetDir, item.Name);		//재귀출력
				else
					ftp.DeleteFile(item.Name);
			}

			//최상의 디렉토리의 이이템을 모두 삭제하고 상위 디렉토리로 옮겨서 마무리로 디렉토리 삭제
			ftp.ChangeDir("..");
			// Removed by relative name from the parent, after the folder has been emptied.
			ftp.RemoveDir(dirPath);
		}


		//프로젝트 다운로드
		//sRemoteDir 이 서버측의 프로젝트 디렉토리
		//sLocalPath 이 다운로드 경로의 프로젝트 디렉토리
		private void DownloadData(FtpClient oFtp, string sRemoteDir, string sLocalPath, int nTotalCount, ref int nCurrCount)
		{			
			string filename = "";		//파일명(FTP로 전송할 파일명의 변수)
			int nCurrDownloadCount = 0; //다운로드한 파일의 개수

			try
			{	
				//로컬 디렉토리가 비어있지 않다면,
				if(sLocalPath.Length > 0)
				{
					//로컬 디렉토리가 존재하지 않는다면,
					if(!Directory.Exists(sLocalPath))
						Directory.CreateDirectory(sLocalPath);		//디렉토리를 생성
						
					// Process-wide current directory: Get below writes to this folder through the
					// relative local name.
					Directory.SetCurrentDirectory(sLocalPath);
				}
				
				oFtp.BinaryMode = true;
				oFtp.ChangeDir(sRemoteDir);

				// Base folder for the containment check; it falls back to the current directory
				// when no local path is given.
				string localBase = sLocalPath.Length > 0 ? sLocalPath : Directory.GetCurrentDirectory();
				ArrayList pathList = oFtp.GetDirInfoList();
				FTPListItem item;

				// 파일 다운로드
				foreach(object path in pathList)
				{
					item = (FTPListItem)path;
					filename = item.Name;

					// 다운로드 경로를 벗어나는 이름은 건너뜀
					if(!IsInsideFolder(localBase, filename))
						continue;

					// 파일의 경우에만 다운로드
					if(item.DirType == FTPListItemTypes.file)
                    {
						// 지역번수에 표시된 로컬에 해당하는 파일명으로 다운로드
						oFtp.Get(filename, filename, true, false);

						nCurrCount++;
						ShowProgress(nTotalCount, nCurrCount);
						nCurrDownloadCount++;
					}
				}

				// 디렉토리 다운로드
				foreach(object path in pathList)
				{
					item = (FTPListItem)path;
					filename = item.Name;

					if(item.DirType == FTPListItemTypes.directory && IsInsideFolder(localBase, filename))
				    {
						// Recursive Call
						DownloadData(oFtp, sRemoteDir + "/" + filename, sLocalPath + "\\" + filename, nTotalCount, ref nCurrCount);
					}
				}

				Thread.Sleep(100);
			}
			catch(Exception ex)
			{			
				// Logs the stack trace and rethrows, so ProjectDownload's catch shows the error
				// and its finally block closes the form.
				Trace.WriteLine(ex.StackTrace);
				throw ex;
			}
		}

		// 이름이 기준 디렉토리 내부의 경로를 가리키는지 확인
		private static bool IsInsideFolder(string sBaseDir, string sName)
		{
			string root = Path.GetFullPath(sBaseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(Path.Combine(root, sName));
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		//프로젝트 업로드
		//sRemoteDir 서버의 디렉토리
		//sLocalPath 업로드할 프로젝트의 로컬 디렉토리
		private void UploadData(FtpClient oFtp, string sRemoteDir, string sLocalPath, int nTotalCount, ref int nCurrCount)
		{
			string filename = "";				//파일명(FTP로 전송할 파일명의 변수)
			try
			{
				Debug.WriteLine("Upload Starting ...");
				if(Directory.Exists(sLocalPath))
				{
					// Changes the process-wide current directory; it is not restored afterwards.
					Directory.SetCurrentDirectory(sLocalPath);		//C#로 폴더 커렌트를 설정
				}
				else
					throw new Exception("Local directory [" + sLocalPath + "] not exists ");

				// Top-level files only; subfolders are handled by the recursion below.
				string[] fileList = Directory.GetFiles(sLocalPath, "*.*");				

				// A folder with no files of its own never checks or creates its remote folder. A
				// deeper call still creates the full path, because prvMakeRecursiveDir walks every
				// level from /hd/scenario down.
				if (fileList.Length > 0)
				{
					string cmd, res;
					int localFileCount, remoteFileCount;
					string localFile;

					cmd = "CWD " + sRemoteDir;
					res = oFtp.SendCmd(cmd, String.Empty);

					// 원격 경로가 존재한다면
					if(res.CompareTo(FILE_CD_OK) == 0)
					{
                        Debug.WriteLine(sRemoteDir + " directory exists !!");
						oFtp.ChangeDir(sRemoteDir);
						for(localFileCount = 0; localFileCount < fileList.Length ; localFileCount++)
						{
							localFile = fileList[localFileCount];
							// 파일존재확인
							if(!File.Exists(localFile))
								throw new Exception("File [" + localFile + "] does not exists !!");

							oFtp.Put(localFile, "", false);
							
							nCurrCount++;									// 현재 사용량 표시
							ShowProgress(nTotalCount, nCurrCount);
						}
					}
					else if(res.CompareTo(FILE_CD_NOT_FOUND) == 0)
					{
						// 원격 경로가 없을 경우, 경로를 생성한다.
						Debug.WriteLine(sRemoteDir + " Not found !!");
						
						// 360 에 Recursive Dir 을 생성한다.
                        prvMakeRecursiveDir(oFtp, sRemoteDir);

                        // 원격 파일을 업로드한다.
                        Debug.WriteLine(sRemoteDir + " directory created !!");
						oFtp.ChangeDir(sRemoteDir);
						for(localFileCount = 0; localFileCount < fileList.Length ; localFileCount++)
						{
							localFile = fileList[localFileCount];

							// 파일이 존재하지 않습니다.
							if(!File.Exists(localFile))
								throw new Exception("File [" + localFile + "] does not exists !!");

							oFtp.Put(localFile, "", false);

							nCurrCount++;
							ShowProgress(nTotalCount, nCurrCount);

							// 파일업로드 메시지
							Debug.WriteLine(Path.GetFileName(localFile) + " uploaded ...");
						}
					}
					else
					{
						throw new Exception(res);
					}
				
				}

				// 로컬 범위의 서브 디렉토리 획득, 재귀적으로 서브 디렉토리를 탐색			
				string[] directories = Directory.GetDirectories(sLocalPath, "*.*");
				string localpath;
				string subRemoteDir;
				foreach(string curDirpath in directories)
				{	
					localpath = curDirpath;
					if(localpath.Length > 0 
						&& localpath.CompareTo("..") != 0 
						&& localpath.CompareTo(".") != 0 )
					{
						// The remote subfolder takes the local folder's last name, for example
						// C:\proj\voice under /hd/scenario/proj gives /hd/scenario/proj/voice.
						subRemoteDir = Path.GetFileName(localpath);
						UploadData(oFtp, sRemoteDir + "/" + subRemoteDir, localpath, nTotalCount, ref nCurrCount);
					}
				}

              }
              catch (Exception ex)
              {  
	              // Disconnects before rethrowing. ProjectUpload's catch then shows the error and
	              // its finally block closes the client and the form.
	              oFtp.Disconnect(true);
	              throw ex;
              }
		}

		// 360에 Recursive Directory 을 생성한다.
		private void prvMakeRecursiveDir(FtpClient oFtp, string sDir)
		{						
			int dirLen = sDir.Length;
			string initCWD = "/hd/scenario";
			string response = "";
			try
			{
				int initLen = initCWD.Length;		// 초기 Dir 의 크기
				
				StringBuilder sb = new StringBuilder();
				while(initLen < dirLen)
				{
					// 해당 문자열을 구분할 수 있는 문자가 나올 때까지 진행
					while(initLen < dirLen && sDir[initLen] != '/')
					{
						sb.Append(sDir[initLen]);
						initLen++;
					}
					
					// 디렉토리 표시용으로 쌓아둠
					string subdir = initCWD + sb.ToString();
					
					// 서브 디렉토리에 대한 검색
					response = oFtp.SendCmd("CWD " + subdir, String.Empty);
					// 서브 디렉토리가 없을 경우, 경로를 생성한다.
					if(response.CompareTo(FILE_CD_NOT_FOUND) == 0)
					{
						Debug.WriteLine(subdir + " Not found !! ");
						
						// 경로 생성
						response = oFtp.SendCmd("MKD " + subdir, String.Empty);
						Debug.WriteLine(subdir + " directory created !!");					
					}
					// Adds the separator and skips over the '/' in sDir, so the next pass starts
					// at the next segment.
					sb.Append("/");
					initLen++;
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				throw ex;
			}
		}

		// 프로젝트 업데이트에 필요한 파일 처리
		//
		// Project(*.prj) : sLocalProjectPath/*.prj -> 서버:sRemoteProejctPath
		// Document       : sLocalProjectPath/document/* -> 서버:sRemoteProejctPath/document
		// Voice          : sLocalProjectPath/voice/* -> 서버:sRemoteProejctPath/voice
		private void UpdateFilesToServer(FtpClient oFtp, string sLocalProjectPath, string sRemoteProejctPath, ArrayList oUpdateFiles)
		{
			UpdateFileInfo updateFile = null;
			string currentPathInServer="";
			string currentPathInLocal="";
			try
			{
				for(int i = 0 ; i < oUpdateFiles.Count ; i++)
				{
					updateFile = (UpdateFileInfo)oUpdateFiles[i];

					switch(updateFile.FileType)
					{
						case UpdateFileInfo.FileTypes.Project:
							currentPathInServer = sRemoteProejctPath;
							currentPathInLocal = sLocalProjectPath;
							break;
						case UpdateFileInfo.FileTypes.Document:
							currentPathInServer = sRemoteProejctPath + "/document";
							currentPathInLocal = sLocalProjectPath + "\\document";
							break;
						case UpdateFileInfo.FileTypes.Voice:
							currentPathInServer = sRemoteProejctPath + "/voice";
							currentPathInLocal = sLocalProjectPath + "\\voice";
							break;
					}
					oFtp.ChangeDir(currentPathInServer);
					// The local source is an absolute path built from the project folder, so this
					// does not depend on the process current directory.
					oFtp.Put(currentPathInLocal+"\\"+updateFile.FileName, "", false);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		// 프로젝트 업데이트에 필요한 파일 처리(삭제해야할 파일리스트)
		//
		// Project(*.prj)  : 서버:sRemoteProejctPath/*.prj
		// Document        : 서버:sRemoteProejctPath/document
		// Voice           : 서버:sRemoteProejctPath/voice
		private void DeleteFilesToServer(FtpClient oFtp, string sRemoteProejctPath, ArrayList oDeleteFiles)
		{
			UpdateFileInfo updateFile = null;
			string currentPathInServer="";
			try
			{
				for(int i = 0 ; i < oDeleteFiles.Count ; i++)
				{
					updateFile = (UpdateFileInfo)oDeleteFiles[i];

					switch(updateFile.FileType)
					{
						case UpdateFileInfo.FileTypes.Project:
							currentPathInServer = sRemoteProejctPath;
							break;
						case UpdateFileInfo.FileTypes.Document:
							currentPathInServer = sRemoteProejctPath + "/document";
							break;
						case UpdateFileInfo.FileTypes.Voice:
							currentPathInServer = sRemoteProejctPath + "/voice";
							break;
					}
					oFtp.ChangeDir(currentPathInServer);
					oFtp.DeleteFile(updateFile.FileName);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		//스레드 delegate 정의 부분 시작
		public void ShowProgress(int nTotalFileCount, int nCurrFileCount)
		{	// 스레드 delegate 정의

			if(this.InvokeRequired == true)
			{
				ShowProgressDelegate showprogressdel = new ShowProgressDelegate(ShowProgress);
                object[] args = { nTotalFileCount, nCurrFileCount };
				this.BeginInvoke(showprogressdel, args);
				return;
			}

			// Raises the total to the current count so Value never exceeds Maximum. For example,
			// total 3 and current 5 shows 5/5 instead of throwing.
			if(nTotalFileCount < nCurrFileCount)
			{
				nTotalFileCount = nCurrFileCount;
			}

			m_lbCount.Text = nCurrFileCount.ToString()+"/"+nTotalFileCount.ToString();
			m_oTransferProgressBar.Maximum = nTotalFileCount;
			m_oTransferProgressBar.Value = nCurrFileCount;
		}

		/// <summary>
		/// Sets the detail label; from a worker it is posted asynchronously, like ShowProgress.
		/// </summary>
		public void ShowStatus(string sStatus)
		{	// 스레드 delegate 정의

			if(this.InvokeRequired == true)
			{
				ShowStatusDelegate statusdel = new ShowStatusDelegate(ShowStatus);
                object[] args = { sStatus };
				this.BeginInvoke(statusdel, args);
				return;
			}
			this.m_lbDetailStatus.Text = sStatus;
		}

		/// <summary>
		/// 이 Form의 MessageBox를 UI 스레드에서 띄운다.
		/// </summary>
		public DialogResult ShowMessage(string sText, string sCaption, MessageBoxButtons enButtons, MessageBoxIcon enIcon)
		{
			// Uses the blocking Invoke, not BeginInvoke, because the worker needs the button the
			// user pressed before it can continue.
			if(this.InvokeRequired == true)
			{
				return (DialogResult)this.Invoke(new ShowMessageDelegate(ShowMessage), new object[] { sText, sCaption, enButtons, enIcon });
			}
			return MessageBox.Show(this, sText, sCaption, enButtons, enIcon);
		}

		/// <summary>
		/// 대화상자를 UI 스레드에서 이 Form 위에 띄운다.
		/// </summary>
		public DialogResult ShowDialogOf(System.Windows.Forms.Form oDialog)
		{
			// Blocking Invoke, so the dialog is owned by this form and its result comes back to
			// the worker.
			if(this.InvokeRequired == true)
			{
				return (DialogResult)this.Invoke(new ShowDialogDelegate(ShowDialogOf), new object[] { oDialog });
			}
			return oDialog.ShowDialog(this);
		}

		/// <summary>
		/// 이 Form을 UI 스레드에서 닫는다.
		/// </summary>
		public void CloseForm()
		{
			// Posted with BeginInvoke so the worker is not held up waiting for the close. It can
			// be called more than once: the upload "no changes" path calls it and the finally
			// block calls it again.
			if(this.InvokeRequired == true)
			{
				this.BeginInvoke(new MethodInvoker(Close));
				return;
			}
			this.Close();
		}
		//스레드 delegate 정의 부분 종료

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			if(this.m_oTransferThread != null)
			{
				if(this.m_oTransferThread.IsAlive)
				{
					this.m_oTransferThread.Abort();
					MessageBox.Show(this, "Project transfer is stopped", "Project transfer stop", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			this.Close();
		}
		
		/// <summary>
		/// The three radio handlers enable the path box and browse button only while Download is
		/// selected. Delete does not use a chosen path.
		/// </summary>
		private void m_rbUpload_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.m_rbUpload.Checked == true)
			{
				this.m_tbDownloadPath.BackColor = System.Drawing.SystemColors.Control;
				this.m_tbDownloadPath.Enabled = false;
				this.m_btnSearch.Enabled = false;
			}
		}

		private void m_rbDownload_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.m_rbDownload.Checked == true)
			{
				this.m_tbDownloadPath.BackColor = System.Drawing.Color.White;
				this.m_tbDownloadPath.Enabled = true;
				this.m_btnSearch.Enabled = true;
			}
		}

		private void m_rbDelete_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.m_rbDelete.Checked == true)
			{
				this.m_tbDownloadPath.BackColor = System.Drawing.SystemColors.Control;
				this.m_tbDownloadPath.Enabled = false;
				this.m_btnSearch.Enabled = false;
			}
		}		

		/// <summary>
		/// Wired to the status bar's Click event, so a single click opens it. It re-reads
		/// TransferIP after the dialog closes so the panel shows the current value.
		/// </summary>
		private void m_sbTransfer_DoubleClick(object sender, System.EventArgs e)
		{
			SoftPBXForm manualInputDlg = new SoftPBXForm(m_oProjectManager);
			manualInputDlg.ShowDialog(this);
			this.m_sbpnlIP.Text = " IP :" + m_oProjectManager.TransferIP;
		}

		/// <summary>
		/// Swaps the button image for a pressed look on left-button press; MouseUp puts back the
		/// normal image for any button.
		/// </summary>
		private void m_btnSearch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.m_btnSearch.Image = DiagramImage.BTN_OPEN_CLICK;
			}
		}

		private void m_btnSearch_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_btnSearch.Image = DiagramImage.BTN_OPEN_NORMAL;
		}
	}
}
