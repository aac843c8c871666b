/*
 * A dialog that lists common voice prompts and lets the user attach an audio file to each one,
 * then turns the chosen files into upload entries. The Load handler reads comm_voice.lst from the
 * startup folder. It picks the section for the language passed to the constructor and fills one
 * table row per prompt, keeping the prompt's id in the row Tag. The cell button fills a row's path
 * and type, and Reset clears a path. Ok appends an UpdateFileInfo for every row with a path to
 * AudioFileInfoList, and the caller reads that list after the dialog returns OK.
 */
using System.Collections;
using System.Windows.Forms;
using XPTable.Models;
using XPTable.Editors;
using XPTable.Renderers;
using XPTable.Events;

using System;
using System.Drawing;

using System.IO;
using System.Xml;

using IVR_Editor.Comm;

namespace IVR_Editor.Form
{
	/// <summary>
	/// VoiceUpload에 대한 요약 설명입니다.
	/// </summary>
	public class VoiceUploadFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// File name, resolved against Application.StartupPath in LoadVoiceUploadList.
		/// </summary>
		public const string COMMON_VOICE_LIST_FILE_NAME		= "comm_voice.lst";
		/// <summary>
		/// Display strings written into the Category column for the attendant, dial and conference
		/// sections of the list file.
		/// </summary>
		public const string COMMON_VOICE_CATEGORY_ATT		= "Auto attendant";
		public const string COMMON_VOICE_CATEGORY_DIAL		= "Dial service";
		public const string COMMON_VOICE_CATEGORY_CONF		= "Conference";
		//---------------------------------------------
		// Common Variable
		//---------------------------------------------					
		private SupportLanguage				m_enSupportedLanguage;

		//---------------------------------------------
		// BG Control
		//---------------------------------------------					
		private Table							m_oVoiceListTable;
		private TextColumn						m_ColDesc;
		private ColumnModel						m_oVoiceListColModel;
		private TableModel						m_oVoiceListTableModel;
		private ButtonColumn					m_ColFileSearch;
		private TextColumn						m_ColSrc;		
		private TextColumn						m_ColCategory;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.OpenFileDialog m_oOpenAudioFileDlg;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.ContextMenu m_cmUploadVoiceFile;
		private System.Windows.Forms.MenuItem m_cmiReset;
		
		/// <summary>
		/// Receives entries only when Ok is clicked; each Ok appends to whatever list is currently
		/// assigned.
		/// </summary>
		private ArrayList m_oUploadVoiceFileInfoList = null;
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public VoiceUploadFrm(SupportLanguage enSupportLanguage)
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
			XPTable.Renderers.GradientHeaderRenderer xptHeaderRenderer = new GradientHeaderRenderer();
			xptHeaderRenderer.BackColor = Color.Brown;
			m_oVoiceListTable.HeaderRenderer = xptHeaderRenderer;
			// The file picker opens in the application folder, which is where the voice list file
			// is read from too.
			m_oOpenAudioFileDlg.InitialDirectory = Application.StartupPath;
			m_oUploadVoiceFileInfoList = new ArrayList();
			// Stored here and read in LoadVoiceUploadList to choose between the eng and kor
			// sections.
			m_enSupportedLanguage = enSupportLanguage;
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

		//---------------------------------------------
		// Property Definition
		//---------------------------------------------
		public ArrayList AudioFileInfoList
		{
			get { return m_oUploadVoiceFileInfoList; }
			set { m_oUploadVoiceFileInfoList = value; }
		}

		#region Windows Form 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_oVoiceListTable = new XPTable.Models.Table();
			this.m_oVoiceListColModel = new XPTable.Models.ColumnModel();
			this.m_ColDesc = new XPTable.Models.TextColumn();
			this.m_ColCategory = new XPTable.Models.TextColumn();
			this.m_ColSrc = new XPTable.Models.TextColumn();
			this.m_ColFileSearch = new XPTable.Models.ButtonColumn();
			this.m_cmUploadVoiceFile = new System.Windows.Forms.ContextMenu();
			this.m_cmiReset = new System.Windows.Forms.MenuItem();
			this.m_oVoiceListTableModel = new XPTable.Models.TableModel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_oOpenAudioFileDlg = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.m_oVoiceListTable)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_oVoiceListTable
			// 
			this.m_oVoiceListTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_oVoiceListTable.ColumnModel = this.m_oVoiceListColModel;
			this.m_oVoiceListTable.ContextMenu = this.m_cmUploadVoiceFile;
			this.m_oVoiceListTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_oVoiceListTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oVoiceListTable.FullRowSelect = true;
			this.m_oVoiceListTable.GridColor = System.Drawing.SystemColors.ControlDark;
			this.m_oVoiceListTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oVoiceListTable.HeaderFont = new System.Drawing.Font("Courier New", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oVoiceListTable.Location = new System.Drawing.Point(0, 0);
			this.m_oVoiceListTable.Name = "m_oVoiceListTable";
			this.m_oVoiceListTable.NoItemsText = "";
			this.m_oVoiceListTable.Size = new System.Drawing.Size(792, 398);
			this.m_oVoiceListTable.TabIndex = 0;
			this.m_oVoiceListTable.TableModel = this.m_oVoiceListTableModel;
			this.m_oVoiceListTable.CellButtonClicked += new XPTable.Events.CellButtonEventHandler(this.m_oVoiceListTable_CellButtonClicked);
			// 
			// m_oVoiceListColModel
			// 
			this.m_oVoiceListColModel.Columns.AddRange(new XPTable.Models.Column[] {
																					   this.m_ColDesc,
																					   this.m_ColCategory,
																					   this.m_ColSrc,
																					   this.m_ColFileSearch});
			// 
			// m_ColDesc
			// 
			this.m_ColDesc.Editable = false;
			this.m_ColDesc.Text = "Contents";
			this.m_ColDesc.Width = 430;
			// 
			// m_ColCategory
			// 
			this.m_ColCategory.Text = "Category";
			this.m_ColCategory.Width = 120;
			// 
			// m_ColSrc
			// 
			this.m_ColSrc.Text = "File Path";
			this.m_ColSrc.Width = 210;
			// 
			// m_ColFileSearch
			// 
			this.m_ColFileSearch.Text = "";
			this.m_ColFileSearch.Width = 30;
			// 
			// m_cmUploadVoiceFile
			// 
			this.m_cmUploadVoiceFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.m_cmiReset});
			// 
			// m_cmiReset
			// 
			this.m_cmiReset.Index = 0;
			this.m_cmiReset.Text = "Reset";
			this.m_cmiReset.Click += new System.EventHandler(this.m_cmiReset_Click);
			// 
			// m_oVoiceListTableModel
			// 
			this.m_oVoiceListTableModel.RowHeight = 18;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.m_btnCancel,
																				 this.m_btnOk});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 346);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(792, 52);
			this.panel1.TabIndex = 1;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(688, 16);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(87, 22);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(584, 16);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(88, 22);
			this.m_btnOk.TabIndex = 6;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_oOpenAudioFileDlg
			// 
			this.m_oOpenAudioFileDlg.Filter = "Audio Files (*.wav, *.pcm ; *.g729 ; *.alaw)|*.wav;*.pcm;*.g729;*.alaw";
			// 
			// VoiceUploadFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(792, 398);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.m_oVoiceListTable});
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 233);
			this.Name = "VoiceUploadFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Voice File Upload";
			this.Load += new System.EventHandler(this.VoiceUploadFrm_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_oVoiceListTable)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//--------------------------------------------------------------------
		// Load Voice List
		//--------------------------------------------------------------------
		private void LoadVoiceUploadList()
		{
			try
			{							
				// Clears old rows so that each load rebuilds the table from the file.
				m_oVoiceListTableModel.Rows.Clear();
				String strVoiceListFile = System.Windows.Forms.Application.StartupPath + @"\" + COMMON_VOICE_LIST_FILE_NAME;
				if(!File.Exists(strVoiceListFile))
				{
					// A missing file leaves the table empty, so Ok produces no entries.
					MessageBox.Show(this, "Voice list file does not exist", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				XmlDocument	xmlRoot 	= new XmlDocument();
				XmlTextReader xmlInput  = new XmlTextReader(strVoiceListFile);				
				// A null resolver keeps external DTDs and entities in the file from being fetched
				// while it loads.
				xmlInput.XmlResolver	= null;
				try
				{
					xmlRoot.Load(xmlInput);
				}
				finally
				{
					// The reader is closed in finally, so the file handle is released even when
					// the XML is malformed.
					xmlInput.Close();
				}
				XmlNode voiceData 		= null;
				XmlNodeList AllVoices	= null;
				Row row					= null;
				String strVoiceID		= "";
				String strCategory		= "";
				String strContents		= "";
				XmlNode categoryNode 	= null;
				// Any language other than Korean falls back to the eng section; //eng matches the
				// first such element anywhere in the document.
				switch(m_enSupportedLanguage)
				{
					case SupportLanguage.English:
						categoryNode = xmlRoot.SelectSingleNode("//eng");
						break;
					case SupportLanguage.Korean:
						categoryNode = xmlRoot.SelectSingleNode("//kor");
						break;
					default:
						categoryNode = xmlRoot.SelectSingleNode("//eng");
						break;
				}
				// Each child of the language node is one category. A child with any other name
				// keeps the previous child's category, or an empty one if it comes first.
				for(int i=0 ; categoryNode != null && i<categoryNode.ChildNodes.Count ; i++)
				{					
					if(categoryNode.ChildNodes[i].Name.CompareTo("attendant") == 0)
					{
						strCategory = COMMON_VOICE_CATEGORY_ATT;						
					}
					else if(categoryNode.ChildNodes[i].Name.CompareTo("dial") == 0)
					{
						strCategory = COMMON_VOICE_CATEGORY_DIAL;
					}
					else if(categoryNode.ChildNodes[i].Name.CompareTo("conference") == 0)
					{
						strCategory = COMMON_VOICE_CATEGORY_CONF;
					}
					AllVoices = categoryNode.ChildNodes[i].ChildNodes;
					for(int j=0 ; j<AllVoices.Count ; j++)
					{
						voiceData 	= AllVoices[j];
						// Every entry must carry both id and description attributes. A missing one
						// makes the lookup throw, and the catch below passes that on to the Load
						// caller.
						strVoiceID 	= voiceData.Attributes["id"].Value;
						strContents	= voiceData.Attributes["description"].Value;
						row = new XPTable.Models.Row();
						row.Cells.Add(new Cell(strContents));
						row.Cells.Add(new Cell(strCategory));
						// Cell layout: 0 description, 1 category, 2 chosen path (empty until
						// picked), 3 button caption, 4 file type defaulting to pcm.
						row.Cells.Add(new Cell(""));
						row.Cells.Add(new Cell("..."));
						row.Cells.Add(new Cell("pcm"));
						row.Editable = false ;
						// The voice id kept in Tag becomes the base of the upload file name in
						// m_btnOk_Click.
						row.Tag = strVoiceID;
						m_oVoiceListTableModel.Rows.Add(row);																		
					}
				}
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
		}

		private void VoiceUploadFrm_Load(object sender, System.EventArgs e)
		{
			LoadVoiceUploadList();
		}

		private void m_oVoiceListTable_CellButtonClicked(object sender, XPTable.Events.CellButtonEventArgs e)
		{
			if(m_oOpenAudioFileDlg.ShowDialog() == DialogResult.OK)
			{
				String strAudioFilePath 	= m_oOpenAudioFileDlg.FileName;
				// The type is the text after the last dot: "C:\voice\hello.g729" gives "g729".
				String [] strTempSplit		= strAudioFilePath.Split(new Char [] {'.'});
				String strFileType			= strTempSplit[strTempSplit.Length - 1];
				e.Cell.Row.Cells[2].Text = strAudioFilePath;
				e.Cell.Row.Cells[4].Text = strFileType;
			}
		}

		private void m_oVoiceListTable_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
		{
			if(e.Editor is ComboBoxCellEditor)
			{
				// Index 4 is the file type cell; the editor is refilled each time so it offers
				// exactly these three formats.
				if(e.Column == 4)
				{
					ComboBoxCellEditor cboCellEditor = (ComboBoxCellEditor)e.Editor ;
					cboCellEditor.Items.Clear();	
					cboCellEditor.Items.Add("pcm");
					cboCellEditor.Items.Add("g729");
					cboCellEditor.Items.Add("alaw");
				}
			}
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			Row rowVoice;
			String strFilePath;
			UpdateFileInfo updateFile;
			for(int i=0 ; i<m_oVoiceListTableModel.Rows.Count ; i++)
			{
				rowVoice 		= m_oVoiceListTableModel.Rows[i];
				strFilePath 	= rowVoice.Cells[2].Text;
				// Rows without a chosen file, including those cleared by Reset, produce no upload
				// entry.
				if(strFilePath.Length == 0)
					continue;
				updateFile 				= new UpdateFileInfo();
				// Renames the upload to the prompt id while keeping the source extension: id "101"
				// with "C:\a\hi.wav" gives "101.wav".
				updateFile.FileName 	= (String)rowVoice.Tag + Path.GetExtension(strFilePath);
				updateFile.Path 		= strFilePath;
				updateFile.FileState 	= UpdateFileInfo.FileStates.UpdateFile;
				updateFile.FileType 	= UpdateFileInfo.FileTypes.Voice;
				m_oUploadVoiceFileInfoList.Add(updateFile);				
			}
			// Sets OK before closing so that ShowDialog returns OK to the caller, which then reads
			// AudioFileInfoList.
			DialogResult = DialogResult.OK;

			Close();				
		}

		private void m_cmiReset_Click(object sender, System.EventArgs e)
		{
			if(m_oVoiceListTable.SelectedItems.Length > 0)
			{
				// Clears the path of the first selected row only, so Ok skips that row.
				m_oVoiceListTable.SelectedItems[0].Cells[2].Text = "";
			}
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			// No entries are added on cancel, so the list keeps its current contents.
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
