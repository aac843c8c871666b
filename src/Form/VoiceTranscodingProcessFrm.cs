using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using IVR_Editor.Manager.Transcoding;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Summary description for VoiceTranscodingProcessFrm.
	/// </summary>
	public class VoiceTranscodingProcessFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Label m_lbCount;
		private System.Windows.Forms.Label m_lbDetailStatus;
		private System.Windows.Forms.ProgressBar m_oProgressBar;
		private TranscodingManager	m_oTranscodingManger = null;

		private MainForm	m_oFrame = null;
		
		private	ArrayList			m_oTransFileList = null;
		private	string				m_sDestDir = string.Empty;
		private	TranscodingTypes	m_enTransType = TranscodingTypes.all;
		
		private Thread				m_oTransThread = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor and Destructor
		
		/// <summary>
		/// Construct with Main Form reference and file list and target dir
		/// </summary>
		/// <param name="oFrame">Main Form Reference</param>
		/// <param name="oTransFileList">File List</param>
		public VoiceTranscodingProcessFrm(MainForm oFrame, ArrayList oTransFileList, string sDestDir, TranscodingTypes enTransType)
		{
			InitializeComponent();
			m_oFrame	   =	oFrame;
			m_oTransFileList = oTransFileList;
			m_sDestDir		= sDestDir;
			m_enTransType	= enTransType;

			// In this mode the worker ends by enabling the Close button, and the dialog stays open
			// until the user closes it.
			m_oTransThread = new Thread(new ThreadStart(StartBatchTranscoding));			
			// The window handle must exist before the worker starts. The worker's InvokeRequired
			// and BeginInvoke calls need that handle to marshal updates onto the UI thread.
			CreateHandle();
			m_oTransThread.Start();
		}
		/// <summary>
		/// Construct with Main Form reference and TranscodingManager Instance
		/// </summary>
		/// <param name="oFrame">Main Form Reference</param>
		/// <param name="oTranscodingManager">TranscodingManager Instance</param>
		public VoiceTranscodingProcessFrm(MainForm oFrame, TranscodingManager oTranscodingManager)
		{
			InitializeComponent();
			m_oFrame = oFrame;
			m_oTranscodingManger = oTranscodingManager;

			// In this mode the worker closes the dialog itself with an OK result once every work
			// item is processed.
			m_oTransThread = new Thread(new ThreadStart(BatchTranscoding));
			CreateHandle();
			m_oTransThread.Start();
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
		#endregion Constructor and Destructor
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_oProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_lbDetailStatus = new System.Windows.Forms.Label();
			this.m_lbCount = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_oProgressBar
			// 
			this.m_oProgressBar.Location = new System.Drawing.Point(16, 32);
			this.m_oProgressBar.Name = "m_oProgressBar";
			this.m_oProgressBar.Size = new System.Drawing.Size(400, 20);
			this.m_oProgressBar.TabIndex = 1;
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.Enabled = false;
			this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnClose.Location = new System.Drawing.Point(320, 72);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(88, 24);
			this.m_btnClose.TabIndex = 2;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_lbDetailStatus
			// 
			this.m_lbDetailStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lbDetailStatus.Location = new System.Drawing.Point(16, 8);
			this.m_lbDetailStatus.Name = "m_lbDetailStatus";
			this.m_lbDetailStatus.Size = new System.Drawing.Size(224, 24);
			this.m_lbDetailStatus.TabIndex = 3;
			// 
			// m_lbCount
			// 
			this.m_lbCount.Location = new System.Drawing.Point(296, 8);
			this.m_lbCount.Name = "m_lbCount";
			this.m_lbCount.Size = new System.Drawing.Size(112, 23);
			this.m_lbCount.TabIndex = 4;
			this.m_lbCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// VoiceTranscodingProcessFrm
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(426, 104);
			this.Controls.Add(this.m_lbCount);
			this.Controls.Add(this.m_lbDetailStatus);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_oProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoiceTranscodingProcessFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Voice File Transcoding";
			this.ResumeLayout(false);

		}
		#endregion

		#region Delegate and ThreadAction
		
		/// <summary>
		/// Show progress delegate of thread action
		/// </summary>
		/// <param name="nTotalFileCount"></param>
		/// <param name="nCurrFileCount"></param>
		public delegate void ShowProgressDelegate(int nTotalFileCount, int nCurrFileCount);
		/// <summary>
		/// Show status delegate of thread action
		/// </summary>
		/// <param name="sStatus"></param>
		public delegate void ShowStatusDelegate(string sStatus);

		/// <summary>
		/// Show progress of thread action
		/// </summary>
		/// <param name="nTotalFileCount">Total file count</param>
		/// <param name="nCurrFileCount">Current file cout</param>
		public void ShowProgress(int nTotalFileCount, int nCurrFileCount)
		{
			if(this.InvokeRequired)
			{
				// BeginInvoke only posts the call, so the worker keeps transcoding without waiting
				// for the repaint.
				this.BeginInvoke(new ShowProgressDelegate(ShowProgress), new object[] {nTotalFileCount, nCurrFileCount});
			}
			else
			{
				// Maximum is raised to the current count so Value never exceeds it, which
				// ProgressBar rejects. For example, total 3 and current 4 shows "4/4" with a full
				// bar.
				if(nTotalFileCount < nCurrFileCount)
					nTotalFileCount = nCurrFileCount;
				m_lbCount.Text = nCurrFileCount + "/" + nTotalFileCount;
				m_oProgressBar.Maximum = nTotalFileCount;
				m_oProgressBar.Value = nCurrFileCount;
			}		
		}

		/// <summary>
		/// Show status of thread action
		/// </summary>
		/// <param name="sStatus"></param>
		public void ShowStatus(string sStatus)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new ShowStatusDelegate(ShowStatus), new object[] {sStatus});
			}
			else
				m_lbDetailStatus.Text = sStatus;
		}
		
		#endregion
		
		#region Thread Action Function
		/// <summary>
		/// Runs on the worker thread. The total is read once before the loop, and each work item is
		/// processed in list order.
		/// </summary>
		private void BatchTranscoding()
		{
			ArrayList oList = m_oTranscodingManger.TranscodingList;
			int	nTotalCount = oList.Count;
			int nCurrCount = 0;
			foreach(TranscodingWork oWork in oList)
			{
				ShowStatus("Transcoding " + Path.GetFileName(oWork.SourceFileName) + " ...");
				m_oTranscodingManger.Process(oWork);
				nCurrCount++;
				ShowProgress(nTotalCount, nCurrCount);
			}
			ShowStatus("Transcoding Succeed!");
			// The pause keeps the success text visible for half a second before the dialog closes.
			Thread.Sleep(500);
			CloseWithOk();
		}
		
		/// <summary>
		/// Thread action function
		/// </summary>
		private void StartBatchTranscoding()
		{
			int	nTotalCount = m_oTransFileList.Count;
			int nCurrCount = 0;
			foreach(TransFileInfo oInfo in m_oTransFileList)
			{
				ShowStatus("Transcoding " + Path.GetFileName(oInfo.SourceFilePath) + " ...");
				// Only the "all" type transcodes here. For any other type the loop just advances
				// the counter and progress bar.
				if(m_enTransType == TranscodingTypes.all)
				{
					TranscodingProvider.TransCodingPCMToALAW(oInfo.SourceFilePath, oInfo.TargetFileName,
															m_sDestDir);
					TranscodingProvider.TransCodingPCMToG729(oInfo.SourceFilePath, oInfo.TargetFileName,
															m_sDestDir);
				}
				nCurrCount++;
				ShowProgress(nTotalCount, nCurrCount);
			}
			ShowStatus("Transcoding Succeed!");
			EnableCloseButton();
		}

		
		#endregion

		#region Button functions
		/// <summary>
		/// Close button enable delegate
		/// </summary>
		private delegate void CloseButtonEnableDelegate();
		/// <summary>
		/// Enable close button
		/// </summary>
		private void EnableCloseButton()
		{
			if(m_btnClose.InvokeRequired)
			{
				this.Invoke(new CloseButtonEnableDelegate(EnableCloseButton));
			}
			else
				m_btnClose.Enabled = true;
		}
		
		
		/// <summary>
		/// Close this winform
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Close this winform with OK result on the UI thread
		/// </summary>
		private void CloseWithOk()
		{
			if(this.InvokeRequired)
			{
				// Invoke blocks the worker until the dialog has closed on the UI thread.
				this.Invoke(new MethodInvoker(CloseWithOk));
			}
			else
			{
				// The owner only goes on to upload when ShowDialog returns OK. Closing any other
				// way yields the Close button's Cancel result.
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Stop transcoding when this winform is closed from its title bar
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			// Closing before the worker finishes, for example from the title bar, aborts the
			// remaining transcoding.
			if(m_oTransThread.IsAlive)
				m_oTransThread.Abort();
			base.OnClosed(e);
		}
		#endregion
	}
}
