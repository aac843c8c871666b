/*
 * A modal dialog for editing one list view entry, whose Tag holds a PlayInfo. The constructor
 * copies the entry's source, original path and barge-in flag into the controls. Picking a file
 * updates the read-only text box and the stored original path. Ok writes the values back into the
 * shared PlayInfo and into the item's columns. Play finds a file to hear, either the picked
 * original path or a project voice file whose base name matches the saved source.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Project;
using IVR_Editor.Manager.Diagram;
using System.IO;

namespace IVR_Editor.Form
{
	public class PlayItemPropEditor : System.Windows.Forms.Form
	{
        
        private System.Windows.Forms.Button m_btnSelectFile;

        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;

        private System.Windows.Forms.CheckBox m_ckBargeIn;
        private System.Windows.Forms.Label m_lbFilePath;
        private System.Windows.Forms.TextBox m_tbFilePath;
        private System.Windows.Forms.Button m_btnPlay;

        private DiagramManager m_oDiagramManager = null;
        private ProjectManager m_oProjectManager = null;

        private string m_sVoiceDirPath = "";

        private ListViewItem m_oPlayItem = null;
        private PlayInfo m_oPlayInfo = null;
        /// <summary>
        /// Full path of the chosen file. It is kept apart because Source stores only the name
        /// without extension.
        /// </summary>
        private string m_sOriginalSourcePath = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

        public PlayItemPropEditor(ListViewItem oPlayItem, DiagramManager oDiagramManager, ProjectManager oProjectManager, string sVoiceDirPath)
		{
            m_oPlayItem = oPlayItem;
            // The cast needs Tag to hold a PlayInfo; any other object throws InvalidCastException
            // here.
            m_oPlayInfo = (PlayInfo)oPlayItem.Tag;
            m_sVoiceDirPath = sVoiceDirPath;

            m_oDiagramManager = oDiagramManager;
            m_oProjectManager = oProjectManager;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // This runs after InitializeComponent, when the text box exists and its TextChanged
            // handler is wired. A non-empty source therefore enables the play button at once.
            m_tbFilePath.Text = m_oPlayInfo.Source;
            m_sOriginalSourcePath = m_oPlayInfo.OriginalSourcePath;

            m_ckBargeIn.Checked = m_oPlayInfo.BargeIn;

            m_btnSelectFile.Image = DiagramImage.BTN_OPEN_NORMAL;
            m_btnPlay.Image = DiagramImage.BTN_PLAY_NORMAL;
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnSelectFile = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_ckBargeIn = new System.Windows.Forms.CheckBox();
			this.m_lbFilePath = new System.Windows.Forms.Label();
			this.m_tbFilePath = new System.Windows.Forms.TextBox();
			this.m_btnPlay = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_btnSelectFile
			// 
			this.m_btnSelectFile.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_btnSelectFile.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnSelectFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnSelectFile.ForeColor = System.Drawing.Color.Transparent;
			this.m_btnSelectFile.Location = new System.Drawing.Point(292, 15);
			this.m_btnSelectFile.Name = "m_btnSelectFile";
			this.m_btnSelectFile.Size = new System.Drawing.Size(29, 23);
			this.m_btnSelectFile.TabIndex = 1;
			this.m_btnSelectFile.UseVisualStyleBackColor = false;
			this.m_btnSelectFile.Click += new System.EventHandler(this.m_btnSelectFile_Click);
			this.m_btnSelectFile.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnSelectFile_MouseUp);
			this.m_btnSelectFile.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnSelectFile_MouseDown);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(180, 67);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(92, 67);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 23);
			this.m_btnOk.TabIndex = 4;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_ckBargeIn
			// 
			this.m_ckBargeIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckBargeIn.Location = new System.Drawing.Point(88, 37);
			this.m_ckBargeIn.Name = "m_ckBargeIn";
			this.m_ckBargeIn.Size = new System.Drawing.Size(88, 23);
			this.m_ckBargeIn.TabIndex = 3;
			this.m_ckBargeIn.Text = "Cancelable";
			// 
			// m_lbFilePath
			// 
			this.m_lbFilePath.Location = new System.Drawing.Point(16, 18);
			this.m_lbFilePath.Name = "m_lbFilePath";
			this.m_lbFilePath.Size = new System.Drawing.Size(64, 22);
            this.m_lbFilePath.TabIndex = 29;
			this.m_lbFilePath.Text = "File Path";
			// 
			// m_tbFilePath
			// 
			this.m_tbFilePath.BackColor = System.Drawing.Color.White;
			this.m_tbFilePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_tbFilePath.Location = new System.Drawing.Point(88, 15);
			this.m_tbFilePath.Name = "m_tbFilePath";
			this.m_tbFilePath.ReadOnly = true;
			this.m_tbFilePath.Size = new System.Drawing.Size(200, 21);
			this.m_tbFilePath.TabIndex = 0;
			this.m_tbFilePath.TextChanged += new System.EventHandler(this.m_tbFilePath_TextChanged);
			// 
			// m_btnPlay
			// 
			this.m_btnPlay.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_btnPlay.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnPlay.Enabled = false;
			this.m_btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnPlay.ForeColor = System.Drawing.Color.Transparent;
			this.m_btnPlay.Location = new System.Drawing.Point(323, 15);
			this.m_btnPlay.Name = "m_btnPlay";
			this.m_btnPlay.Size = new System.Drawing.Size(29, 23);
			this.m_btnPlay.TabIndex = 2;
			this.m_btnPlay.UseVisualStyleBackColor = false;
			this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
			this.m_btnPlay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnPlay_MouseUp);
			this.m_btnPlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnPlay_MouseDown);
			// 
			// PlayItemPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(362, 104);
			this.Controls.Add(this.m_btnPlay);
			this.Controls.Add(this.m_lbFilePath);
			this.Controls.Add(this.m_ckBargeIn);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnSelectFile);
			this.Controls.Add(this.m_tbFilePath);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlayItemPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Voice File Play";
			this.Load += new System.EventHandler(this.PlayItemPropEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private void m_btnSelectFile_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog oDlg = new OpenFileDialog();
            oDlg.Filter = "Audio Files (*.wav, *.pcm ; *.g729 ; *.alaw)|*.wav;*.pcm;*.g729;*.alaw";
            if (oDlg.ShowDialog(this) == DialogResult.OK)
            {
                String fileName = Path.GetFileName(oDlg.FileName);
                // A name containing a space is rejected and the text box and stored path stay
                // unchanged.
                if (fileName.IndexOf(' ') >= 0)
                {
                    MessageBox.Show(this, "Audio file name must not contains space characters", "Invalid Audio File Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                m_tbFilePath.Text = oDlg.FileName;
                // From now on, Play uses this full path instead of searching the project's voice
                // files.
                m_sOriginalSourcePath = oDlg.FileName;
            }
        }

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
            // Ok always sets the type to File, whatever the entry held before.
            m_oPlayInfo.Type = PlayInfo.PlayType.File;            
            m_oPlayInfo.OriginalSourcePath = m_sOriginalSourcePath;

            // For a text of C:\voice\hello.wav this stores hello, dropping the folder and the
            // extension.
            m_oPlayInfo.Source = Path.GetFileNameWithoutExtension(m_tbFilePath.Text);
            m_oPlayInfo.BargeIn = m_ckBargeIn.Checked;

            // The list item must have at least three columns: column 1 shows the source and column
            // 2 the barge-in flag.
            m_oPlayItem.SubItems[1].Text = m_oPlayInfo.Source;
            m_oPlayItem.SubItems[2].Text = m_oPlayInfo.BargeIn.ToString();

            // The edits are already written into the shared PlayInfo and list item, so they hold
            // whatever dialog result the caller sees.
            Close();
		}

        private void PlayItemPropEditor_Load(object sender, EventArgs e)
        {
        }

        private void m_tbFilePath_TextChanged(object sender, EventArgs e)
        {
            if (m_tbFilePath.Text.Length > 0)
            {
                m_btnPlay.Enabled = true;
            }
            else
            {
                m_btnPlay.Enabled = false;
            }
        }

        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            // This reads the saved PlayInfo, so the lookup below uses the last applied Source, not
            // unsaved text.
            PlayInfo oPlayInfo = (PlayInfo) m_oPlayItem.Tag;
            string sVoiceFilePath = "";

            // display dialog to play file
            if (m_sOriginalSourcePath.Length > 0)
            {
                sVoiceFilePath = m_sOriginalSourcePath;
            }
            else
            {
                // Each project voice file name is compared by base name, so Source hello matches
                // hello.wav. The first match wins and is joined to the voice folder with a
                // backslash.
                ArrayList oVoiceFileList = m_oProjectManager.GetVoiceFileList();
                foreach (string sVoiceFile in oVoiceFileList)
                {
                    if (Path.GetFileNameWithoutExtension(sVoiceFile).Equals(oPlayInfo.Source))
                    {
                        sVoiceFilePath = m_sVoiceDirPath + "\\" + sVoiceFile;
                        break;
                    }
                }
            }

            // When nothing matched, the path stays empty, File.Exists returns false and the
            // warning is shown.
            if (File.Exists(sVoiceFilePath))
            {
                VoicePlayFrm oVoicePlayFrm = new VoicePlayFrm(sVoiceFilePath);
                oVoicePlayFrm.ShowDialog(this);
                // The player form is disposed once its modal run returns.
                oVoicePlayFrm.Dispose();
            }
            else
            {
                MessageBox.Show(this, "File does not exist in path specified", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void m_btnSelectFile_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button shows the pressed image, but MouseUp restores the normal image
            // for any button.
            if (e.Button == MouseButtons.Left)
            {
                this.m_btnSelectFile.Image = DiagramImage.BTN_OPEN_CLICK;
            }
        }

        private void m_btnSelectFile_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_btnSelectFile.Image = DiagramImage.BTN_OPEN_NORMAL;
        }

        private void m_btnPlay_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.m_btnPlay.Image = DiagramImage.BTN_PLAY_CLICK;
            }
        }

        private void m_btnPlay_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_btnPlay.Image = DiagramImage.BTN_PLAY_NORMAL;
        }
	}
}
