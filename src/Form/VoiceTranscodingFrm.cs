/*
 * A modal dialog that gathers source voice files, a target format and an output folder for
 * transcoding. Picking files fills the list view: each row shows the file name and a computed
 * target name, and the row's Tag holds the full source path. Picking files also enables the option
 * group and the Ok button. The format checkbox, the format combo and the prefix box rewrite the
 * target-name column in place. After Ok the caller reads TransType, DestDir and TransFileList.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace IVR_Editor.Form
{
	public class VoiceTranscodingFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView m_lvTransFiles;


		//변환할 화일 정보 표시 
		private System.Windows.Forms.ColumnHeader m_ColSourceFile;

		//타깃화일 표시 
		private System.Windows.Forms.TextBox m_tbPrefix;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button m_btnSourceFileSelect;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.ComboBox m_cbFileFormat;
		private System.Windows.Forms.CheckBox m_ckAddPrefix;
		private System.Windows.Forms.TextBox m_tbTargetDirPath;
		private System.Windows.Forms.Button m_btnSelectTargetDir;
		private System.Windows.Forms.CheckBox m_ckAllSupportedType;
		private System.Windows.Forms.ColumnHeader m_ColTargetFile;
		private System.Windows.Forms.GroupBox m_GroupOption;
		private System.Windows.Forms.GroupBox m_GroupTransFormat;

		/// <summary>
		/// When the all-types box is checked, this returns all whatever the combo shows; otherwise
		/// it matches the combo text exactly, and any unmatched text falls back to pcm.
		/// </summary>
		public IVR_Editor.Manager.Transcoding.TranscodingTypes TransType
		{
			get
			{
				if(m_ckAllSupportedType.Checked)
				{
					return IVR_Editor.Manager.Transcoding.TranscodingTypes.all;
				}
				else
				{
					if(m_cbFileFormat.Text.CompareTo("pcm") == 0)
					{
						return IVR_Editor.Manager.Transcoding.TranscodingTypes.pcm;
					}
					else if(m_cbFileFormat.Text.CompareTo("alaw") == 0)
					{
						return IVR_Editor.Manager.Transcoding.TranscodingTypes.alaw;
					}
					else if(m_cbFileFormat.Text.CompareTo("g729") == 0)
					{
						return IVR_Editor.Manager.Transcoding.TranscodingTypes.g729;
					}
                    else return IVR_Editor.Manager.Transcoding.TranscodingTypes.pcm;

				}					
			}
		}

		public string DestDir
		{
			get
			{
				return m_tbTargetDirPath.Text;
			}
		}

		/// <summary>
		/// Builds a new list on every read, pairing the full path from Tag with the target name
		/// currently shown in column 1, so prefix and extension edits are what the caller receives;
		/// with no rows it returns an empty list.
		/// </summary>
		public ArrayList TransFileList
		{
			get
			{
				ArrayList arrTransFileInfo = new ArrayList();
				IVR_Editor.Manager.Transcoding.TransFileInfo FileInfo = null;

				foreach(ListViewItem lvItem in m_lvTransFiles.Items)
				{
					//source file filename include path
					//subItem 0 -> SourceFile, subItem 1 -> TargetFile
					FileInfo = new IVR_Editor.Manager.Transcoding.TransFileInfo((string)lvItem.Tag, lvItem.SubItems[1].Text);
					arrTransFileInfo.Add(FileInfo);										
				}
				return arrTransFileInfo;
			}
		}

		private System.ComponentModel.Container components = null;

		public VoiceTranscodingFrm()
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
			// This has to follow InitializeComponent because it fills m_cbFileFormat.
			InitCombobox();
		}


		public void InitCombobox()
		{
			string[] FormatList = Comm.Constant.VFILE_FORMAT_LIST;

			for(int i=0; i<FormatList.Length;i++)
			{
				m_cbFileFormat.Items.Add(FormatList[i]);
			}
			// The format list needs at least one entry, or this index throws. The change event
			// fires here but renames nothing, because the all-types box starts checked and the
			// list is empty.
			m_cbFileFormat.SelectedIndex = 0;
		}

		/// <summary>
		/// 사용되고 있는 모든 리소스를 정리합니다.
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

		#region Windows Form 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceTranscodingFrm));
			this.m_lvTransFiles = new System.Windows.Forms.ListView();
			this.m_ColSourceFile = new System.Windows.Forms.ColumnHeader();
			this.m_ColTargetFile = new System.Windows.Forms.ColumnHeader();
			this.m_btnSourceFileSelect = new System.Windows.Forms.Button();
			this.m_GroupOption = new System.Windows.Forms.GroupBox();
			this.m_btnSelectTargetDir = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.m_tbTargetDirPath = new System.Windows.Forms.TextBox();
			this.m_tbPrefix = new System.Windows.Forms.TextBox();
			this.m_ckAddPrefix = new System.Windows.Forms.CheckBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_cbFileFormat = new System.Windows.Forms.ComboBox();
			this.m_ckAllSupportedType = new System.Windows.Forms.CheckBox();
			this.m_GroupTransFormat = new System.Windows.Forms.GroupBox();
			this.m_GroupOption.SuspendLayout();
			this.m_GroupTransFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lvTransFiles
			// 
			this.m_lvTransFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.m_ColSourceFile,
																							 this.m_ColTargetFile});
			this.m_lvTransFiles.FullRowSelect = true;
			this.m_lvTransFiles.GridLines = true;
			this.m_lvTransFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_lvTransFiles.Location = new System.Drawing.Point(16, 16);
			this.m_lvTransFiles.Name = "m_lvTransFiles";
			this.m_lvTransFiles.Size = new System.Drawing.Size(328, 200);
			this.m_lvTransFiles.TabIndex = 0;
			this.m_lvTransFiles.UseCompatibleStateImageBehavior = false;
			this.m_lvTransFiles.View = System.Windows.Forms.View.Details;
			// 
			// m_ColSourceFile
			// 
			this.m_ColSourceFile.Text = "Source File Name";
			this.m_ColSourceFile.Width = 152;
			// 
			// m_ColTargetFile
			// 
			this.m_ColTargetFile.Text = "Target File";
			this.m_ColTargetFile.Width = 145;
			// 
			// m_btnSourceFileSelect
			// 
			this.m_btnSourceFileSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnSourceFileSelect.Location = new System.Drawing.Point(16, 224);
			this.m_btnSourceFileSelect.Name = "m_btnSourceFileSelect";
			this.m_btnSourceFileSelect.Size = new System.Drawing.Size(128, 24);
			this.m_btnSourceFileSelect.TabIndex = 1;
			this.m_btnSourceFileSelect.Text = "Source File Select";
			this.m_btnSourceFileSelect.Click += new System.EventHandler(this.m_btnSourceFileSelect_Click);
			// 
			// m_GroupOption
			// 
			this.m_GroupOption.Controls.Add(this.m_btnSelectTargetDir);
			this.m_GroupOption.Controls.Add(this.label2);
			this.m_GroupOption.Controls.Add(this.m_tbTargetDirPath);
			this.m_GroupOption.Controls.Add(this.m_tbPrefix);
			this.m_GroupOption.Controls.Add(this.m_ckAddPrefix);
            this.m_GroupOption.Enabled = false;
            this.m_GroupOption.Location = new System.Drawing.Point(16, 352);
			this.m_GroupOption.Name = "m_GroupOption";
			this.m_GroupOption.Size = new System.Drawing.Size(328, 144);
			this.m_GroupOption.TabIndex = 2;
			this.m_GroupOption.TabStop = false;
			this.m_GroupOption.Text = "Option";
			// 
			// m_btnSelectTargetDir
			// 
			this.m_btnSelectTargetDir.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSelectTargetDir.Image")));
			this.m_btnSelectTargetDir.Location = new System.Drawing.Point(288, 104);
			this.m_btnSelectTargetDir.Name = "m_btnSelectTargetDir";
			this.m_btnSelectTargetDir.Size = new System.Drawing.Size(24, 24);
			this.m_btnSelectTargetDir.TabIndex = 5;
			this.m_btnSelectTargetDir.Click += new System.EventHandler(this.m_btnSelectTargetDir_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 84);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(208, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Save target files in this folder : ";
			// 
			// m_tbTargetDirPath
			// 
			this.m_tbTargetDirPath.BackColor = System.Drawing.Color.White;
			this.m_tbTargetDirPath.Location = new System.Drawing.Point(24, 104);
			this.m_tbTargetDirPath.Name = "m_tbTargetDirPath";
			this.m_tbTargetDirPath.ReadOnly = true;
			this.m_tbTargetDirPath.Size = new System.Drawing.Size(256, 21);
			this.m_tbTargetDirPath.TabIndex = 3;
			// 
			// m_tbPrefix
			// 
			this.m_tbPrefix.Enabled = false;
			this.m_tbPrefix.Location = new System.Drawing.Point(24, 48);
			this.m_tbPrefix.Name = "m_tbPrefix";
			this.m_tbPrefix.Size = new System.Drawing.Size(192, 21);
			this.m_tbPrefix.TabIndex = 2;
			this.m_tbPrefix.TextChanged += new System.EventHandler(this.m_tbPrefix_TextChanged);
			// 
			// m_ckAddPrefix
			// 
			this.m_ckAddPrefix.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckAddPrefix.Location = new System.Drawing.Point(24, 24);
			this.m_ckAddPrefix.Name = "m_ckAddPrefix";
			this.m_ckAddPrefix.Size = new System.Drawing.Size(200, 24);
			this.m_ckAddPrefix.TabIndex = 1;
			this.m_ckAddPrefix.Text = "Add prefix to target file name";
			this.m_ckAddPrefix.CheckedChanged += new System.EventHandler(this.m_ckAddPrefix_CheckedChanged);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Enabled = false;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(168, 512);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 3;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(256, 512);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 4;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_cbFileFormat
			// 
			this.m_cbFileFormat.Enabled = false;
			this.m_cbFileFormat.Location = new System.Drawing.Point(24, 24);
			this.m_cbFileFormat.Name = "m_cbFileFormat";
			this.m_cbFileFormat.Size = new System.Drawing.Size(144, 20);
			this.m_cbFileFormat.TabIndex = 5;
			this.m_cbFileFormat.SelectedIndexChanged += new System.EventHandler(this.m_cbFileFormat_SelectedIndexChanged);
			// 
			// m_ckAllSupportedType
			// 
			this.m_ckAllSupportedType.Checked = true;
			this.m_ckAllSupportedType.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ckAllSupportedType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ckAllSupportedType.Location = new System.Drawing.Point(184, 24);
			this.m_ckAllSupportedType.Name = "m_ckAllSupportedType";
			this.m_ckAllSupportedType.Size = new System.Drawing.Size(136, 24);
			this.m_ckAllSupportedType.TabIndex = 7;
			this.m_ckAllSupportedType.Text = "All Supported Type";
			this.m_ckAllSupportedType.CheckedChanged += new System.EventHandler(this.m_ckAllSupportedType_CheckedChanged);
			// 
			// m_GroupTransFormat
			// 
			this.m_GroupTransFormat.Controls.Add(this.m_cbFileFormat);
			this.m_GroupTransFormat.Controls.Add(this.m_ckAllSupportedType);
            this.m_GroupTransFormat.Enabled = false;
            this.m_GroupTransFormat.Location = new System.Drawing.Point(16, 272);
			this.m_GroupTransFormat.Name = "m_GroupTransFormat";
			this.m_GroupTransFormat.Size = new System.Drawing.Size(328, 64);
			this.m_GroupTransFormat.TabIndex = 8;
			this.m_GroupTransFormat.TabStop = false;
			this.m_GroupTransFormat.Text = "Transcoding Format";
			// 
			// VoiceTranscodingFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(362, 552);
			this.Controls.Add(this.m_GroupTransFormat);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_GroupOption);
			this.Controls.Add(this.m_btnSourceFileSelect);
			this.Controls.Add(this.m_lvTransFiles);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoiceTranscodingFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Voice File Transcoding";
			this.m_GroupOption.ResumeLayout(false);
			this.m_GroupOption.PerformLayout();
			this.m_GroupTransFormat.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Function
		/// <summary>
		/// Rebuilds each target name from the source name in column 0 rather than the current
		/// target, e.g. "hello.pcm" with "alaw" gives "hello.alaw", so a prefix added earlier is
		/// not carried over.
		/// </summary>
		void	ChangeExtensionTargetFiles(String sExtension)
		{
			foreach(ListViewItem lvItem in m_lvTransFiles.Items)
			{
				lvItem.SubItems[1].Text = System.IO.Path.ChangeExtension(lvItem.SubItems[0].Text, sExtension);
			}
		}
		#endregion

		/// <summary>
		/// Keeps the current target extension, e.g. prefix "k_", source "hello.pcm" and target
		/// "hello.alaw" give "k_hello.alaw"; an empty prefix restores the plain name.
		/// </summary>
		void	AddPrefixToTargetFiles(String sPrefix)
		{
			foreach(ListViewItem lvItem in m_lvTransFiles.Items)
			{
				lvItem.SubItems[1].Text = sPrefix + System.IO.Path.GetFileNameWithoutExtension(lvItem.SubItems[0].Text) +
					System.IO.Path.GetExtension(lvItem.SubItems[1].Text);
			}
		}

		private void m_btnSourceFileSelect_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "PCM audio File (*.pcm)|*.pcm";
			dlg.RestoreDirectory = true;
			dlg.Multiselect = true;
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				// A new selection replaces the earlier rows rather than adding to them.
				m_lvTransFiles.Items.Clear();

				String[] arrFileFullName = dlg.FileNames;

				ListViewItem lvItem = null;
				String sFileName = "";
				String sTargetFileName = "";
				
				for(int iIndex = 0; iIndex< arrFileFullName.Length; iIndex++)
				{
					sFileName = System.IO.Path.GetFileName(arrFileFullName[iIndex]);
					
					if(m_ckAllSupportedType.Checked)
					{
						// An empty extension leaves the name with a trailing dot, e.g. "hello.",
						// and the all-types text is appended after that dot.
						sTargetFileName = System.IO.Path.ChangeExtension(sFileName, "") + Comm.Constant.VFILE_TYPE_TEXT_ALL;
					}
					else
					{
						sTargetFileName = System.IO.Path.ChangeExtension(sFileName, m_cbFileFormat.Text);
					}
				
					lvItem = new ListViewItem(sFileName);
					lvItem.SubItems.Add(sTargetFileName);
					// TransFileList reads the full path back from Tag, because the visible column
					// holds only the file name.
					lvItem.Tag = arrFileFullName[iIndex];

					m_lvTransFiles.Items.Add(lvItem);

				}
				
				// An OK result carries at least one file, so index 0 exists; the default output
				// folder is the first file's folder.
				m_tbTargetDirPath.Text = System.IO.Path.GetDirectoryName(arrFileFullName[0]);

				if(m_lvTransFiles.Items.Count > 0)
				{
                    m_GroupOption.Enabled = true;
                    m_btnOk.Enabled = true;
				}
			}
			dlg.Dispose();
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_ckAllSupportedType_CheckedChanged(object sender, System.EventArgs e)
		{
			String sFormatExtension = String.Empty;

			if(m_ckAllSupportedType.Checked)
			{
				m_cbFileFormat.Enabled = false;
				sFormatExtension = Comm.Constant.VFILE_TYPE_TEXT_ALL;
			}
			else
			{
				m_cbFileFormat.Enabled = true;
				sFormatExtension = m_cbFileFormat.Text;
			}

			ChangeExtensionTargetFiles(sFormatExtension);	
		}

		private void m_ckAddPrefix_CheckedChanged(object sender, System.EventArgs e)
		{
			if(m_ckAddPrefix.Checked)
			{
				m_tbPrefix.Enabled = true;		
			}
			else
			{
				m_tbPrefix.Enabled = false;
				// Clearing the text raises TextChanged, which strips the prefix from every target
				// name.
				m_tbPrefix.Text = "";
			}
		}

		private void m_cbFileFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In all-types mode the combo choice does not affect target names.
			if(!m_ckAllSupportedType.Checked)
			{
				ChangeExtensionTargetFiles(m_cbFileFormat.Text);
			}
		}

		private void m_tbPrefix_TextChanged(object sender, System.EventArgs e)
		{
			AddPrefixToTargetFiles(m_tbPrefix.Text);
		}

		private void m_btnSelectTargetDir_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			
			// Browsing starts at the current folder; if the browser is cancelled, the old path
			// stays.
			if(m_tbTargetDirPath.Text.Length > 0)
			{
				dlg.SelectedPath = m_tbTargetDirPath.Text;
			}

			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				m_tbTargetDirPath.Text = dlg.SelectedPath;
			}
		}
	}
}
