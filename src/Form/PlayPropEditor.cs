/*
 * Dialog that edits a play diagram's display name and its ordered list of play items, with the
 * list view serving as the working copy. The constructor fills the text box and list view from the
 * diagram, and each row keeps its PlayInfo in Tag so the handlers can read it back. New Play,
 * Delete and the Properties editors act only on the rows. The diagram itself changes only when Ok
 * passes IsValidate: its PlayList is then rebuilt from the rows in display order, newly chosen
 * audio files are brought into the project, and the diagram's site is refreshed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Form
{
	public class PlayPropEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used only on Ok, to add a newly imported audio file to the project view.
		/// </summary>
		private MainForm		m_oFrame			= null;			
		private PlayDiagram		m_oPlayDiagram		= null;
		private DiagramManager	m_oDiagramManager	= null;
		private ProjectManager	m_oProjectManager	= null;

		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ListView m_lvPlayList;
		private System.Windows.Forms.TextBox m_tbName;
		private System.Windows.Forms.Label m_lbName;
		private System.Windows.Forms.Button m_btnNewPlay;
		private System.Windows.Forms.ContextMenu m_cmPlayItem;
		private System.Windows.Forms.MenuItem m_cmiProperties;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ColumnHeader m_ColNum;
		private System.ComponentModel.Container components = null;

		public PlayPropEditor(MainForm oFrame, PlayDiagram oPlayDiagram, ProjectManager oProjectManager)
		{
			m_oFrame			= oFrame ;
			m_oPlayDiagram		= oPlayDiagram;
			// The diagram must be non-null here, because its DiagramManager is read at once.
			m_oDiagramManager	= m_oPlayDiagram.DiagramManager;
			m_oProjectManager	= oProjectManager;

			// This has to run before m_tbName and m_lvPlayList are used, since InitializeComponent
			// is where they are created.
			InitializeComponent();
			m_tbName.Text	= m_oPlayDiagram.DisplayName;

			ArrayList playList = m_oPlayDiagram.PlayList;
			// Rows are added in PlayList order and numbered from the current row count, so the
			// first item shows "1", the second "2", and so on.
			for(int count = 0; count < playList.Count; count ++)
			{
				m_lvPlayList.Items.Add(CreatePlayInfoListItem((PlayInfo)playList[count]));
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnNewPlay = new System.Windows.Forms.Button();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.m_lvPlayList = new System.Windows.Forms.ListView();
			this.m_ColNum = new System.Windows.Forms.ColumnHeader();
			this.m_cmPlayItem = new System.Windows.Forms.ContextMenu();
			this.m_cmiProperties = new System.Windows.Forms.MenuItem();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lbName = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(280, 224);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 22);
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(192, 224);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 22);
			this.m_btnOk.TabIndex = 4;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnNewPlay
			// 
			this.m_btnNewPlay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnNewPlay.Location = new System.Drawing.Point(16, 179);
			this.m_btnNewPlay.Name = "m_btnNewPlay";
			this.m_btnNewPlay.Size = new System.Drawing.Size(96, 23);
			this.m_btnNewPlay.TabIndex = 2;
			this.m_btnNewPlay.Text = "New Play";
			this.m_btnNewPlay.Click += new System.EventHandler(this.m_btnNewPlay_Click);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnDelete.Location = new System.Drawing.Point(280, 179);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Size = new System.Drawing.Size(80, 23);
			this.m_btnDelete.TabIndex = 3;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
			// 
			// button4
			// 
			this.button4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button4.Location = new System.Drawing.Point(0, 209);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(472, 3);
			this.button4.TabIndex = 13;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Source";
			this.columnHeader2.Width = 211;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Cancelable";
			this.columnHeader4.Width = 82;
			// 
			// m_lvPlayList
			// 
			this.m_lvPlayList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lvPlayList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.m_ColNum,
																							this.columnHeader2,
																							this.columnHeader4});
			this.m_lvPlayList.ContextMenu = this.m_cmPlayItem;
			this.m_lvPlayList.FullRowSelect = true;
			this.m_lvPlayList.GridLines = true;
			this.m_lvPlayList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_lvPlayList.Location = new System.Drawing.Point(12, 22);
			this.m_lvPlayList.MultiSelect = false;
			this.m_lvPlayList.Name = "m_lvPlayList";
			this.m_lvPlayList.Size = new System.Drawing.Size(340, 90);
			this.m_lvPlayList.TabIndex = 1;
			this.m_lvPlayList.UseCompatibleStateImageBehavior = false;
			this.m_lvPlayList.View = System.Windows.Forms.View.Details;
			this.m_lvPlayList.DoubleClick += new System.EventHandler(this.m_lvPlayList_DoubleClick);
			this.m_lvPlayList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_lvPlayList_MouseDown);
			// 
			// m_ColNum
			// 
			this.m_ColNum.Text = "Num";
			this.m_ColNum.Width = 47;
			// 
			// m_cmPlayItem
			// 
			this.m_cmPlayItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.m_cmiProperties});
			// 
			// m_cmiProperties
			// 
			this.m_cmiProperties.Enabled = false;
			this.m_cmiProperties.Index = 0;
			this.m_cmiProperties.Text = "Properties";
			this.m_cmiProperties.Click += new System.EventHandler(this.m_cmiProperties_Click);
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(80, 15);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(288, 21);
			this.m_tbName.TabIndex = 0;
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 19);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(48, 22);
			this.m_lbName.TabIndex = 22;
			this.m_lbName.Text = "Name";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_lvPlayList);
			this.groupBox1.Location = new System.Drawing.Point(8, 49);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 123);
			this.groupBox1.TabIndex = 25;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Play List";
			// 
			// PlayPropEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(386, 264);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.m_btnDelete);
			this.Controls.Add(this.m_btnNewPlay);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlayPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Play Diagram";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private void m_btnNewPlay_Click(object sender, System.EventArgs e)
		{
			// The new row is numbered after the existing ones; IsValidate rejects Ok while any
			// row's Source is empty.
			PlayInfo oNewPlayInfo		= new PlayInfo(PlayInfo.PlayType.File);
			m_lvPlayList.Items.Add(CreatePlayInfoListItem(oNewPlayInfo));
        }

		/// <summary>
		/// The number is the row count plus one, taken before the row is added, so this must be
		/// called right before appending; with two rows present it yields "3". The other columns
		/// show Source and the BargeIn flag under the "Cancelable" header.
		/// </summary>
		private ListViewItem CreatePlayInfoListItem(PlayInfo oPlayInfo)
		{
			string[] itemName		= new String[3];
			itemName[0]				= (m_lvPlayList.Items.Count + 1).ToString();
			itemName[1]				= oPlayInfo.Source;
			itemName[2]				= oPlayInfo.BargeIn.ToString();

			ListViewItem oItem		= new System.Windows.Forms.ListViewItem(itemName);
			oItem.Tag				= oPlayInfo;
			return oItem;
		}
		/// <summary>
		/// Stops at the first failing check and shows a warning. The name must be non-empty, every
		/// character must be a digit or have a code of 127 or lower, and the name must contain none
		/// of Constant's special characters; then every row needs a non-empty Source.
		/// </summary>
		private bool IsValidate()
		{
			if(m_tbName.Text.Length == 0)
			{
				MessageBox.Show(this,"Please enter diagram name", "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if(Constant.IsAlphabetNumberSet(m_tbName.Text) == false)
			{
				MessageBox.Show(this,"Diagram name must be set of alphabet or number", "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if(Constant.ContainSpecificChar(m_tbName.Text) == true)
			{
				MessageBox.Show(this, "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!",
					"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			PlayInfo oPlayInfo      = null;
			for(int count = 0; count < m_lvPlayList.Items.Count; count ++)
			{
				oPlayInfo		= (PlayInfo)m_lvPlayList.Items[count].Tag;
				if(oPlayInfo.Source.Length == 0)
				{
					MessageBox.Show(this,"Play list contains unspecified play item, \r\nPlease select audio file or audio library", 
						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

			}

			return true;
		}
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// On failure the dialog stays open and the diagram is left untouched.
			if(this.IsValidate())
			{
				m_oPlayDiagram.DisplayName	= m_tbName.Text;
				// Clearing and refilling from the rows carries over additions, deletions and
				// ordering in one pass.
				m_oPlayDiagram.PlayList.Clear();

				PlayInfo oPlayInfo      = null;
				for(int count = 0; count < m_lvPlayList.Items.Count; count ++)
				{
					oPlayInfo		= (PlayInfo)m_lvPlayList.Items[count].Tag;
					// Only file items whose OriginalSourcePath is set need importing; every item
					// is added back to PlayList either way.
					if(oPlayInfo.Type == PlayInfo.PlayType.File)
					{
						// If user changed audio file and saved the information, Audio file will be added into project if it is not exist~
						if(oPlayInfo.OriginalSourcePath.Length > 0)
						{
							// A false result is treated as the file already being in the project.
							// The user may overwrite the copy in VoiceDirPath that has the same
							// file name; a failed copy is reported, but the item is still saved.
							if(m_oProjectManager.AddAudioFileToProject(oPlayInfo.OriginalSourcePath)== false)
							{
								if(MessageBox.Show(this, "Project already contains audio file user specified, Do you want to update audio file?",
									"Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
								{
									try
									{
										File.Copy(oPlayInfo.OriginalSourcePath, m_oProjectManager.VoiceDirPath + "\\" + Path.GetFileName(oPlayInfo.OriginalSourcePath), true);
									}
									catch(Exception ex)
									{
										MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
							}
							else
							{
								m_oFrame.AddVoiceNodeToProjectView(oPlayInfo.OriginalSourcePath);
							}
							// Clearing the path stops a later Ok from importing the same file
							// again.
							oPlayInfo.OriginalSourcePath = "";
						}
					}
					m_oPlayDiagram.PlayList.Add(oPlayInfo);
				}

				((Control)m_oPlayDiagram.Site).Refresh();

				Close();
			}
		}

		private void m_btnDelete_Click(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so at most one row is removed. The remaining rows are then
			// renumbered; deleting row 2 of 3 turns "3" into "2".
			if(m_lvPlayList.SelectedItems.Count > 0)
			{
				m_lvPlayList.SelectedItems[0].Remove();
				for(int count = 0; count < m_lvPlayList.Items.Count; count ++)
				{
					m_lvPlayList.Items[count].Text = (count + 1).ToString();
				}
			}
		}

		private void m_cmiProperties_Click(object sender, System.EventArgs e)
		{
			if(m_lvPlayList.SelectedItems.Count > 0)
			{
				PlayInfo oPlayInfo   = (PlayInfo)m_lvPlayList.SelectedItems[0].Tag ;
				// Chooses the editor by item type and passes it the ListViewItem itself; any other
				// type does nothing.
				if(oPlayInfo.Type == PlayInfo.PlayType.File)
				{
					PlayItemPropEditor oPropEditor = new PlayItemPropEditor(m_lvPlayList.SelectedItems[0], m_oPlayDiagram.DiagramManager, m_oProjectManager, m_oProjectManager.VoiceDirPath);
					oPropEditor.ShowDialog(this);
				}
				else if(oPlayInfo.Type == PlayInfo.PlayType.AudioLibrary)
				{
					AudioLibPropEditor oPropEditor = new AudioLibPropEditor(m_lvPlayList.SelectedItems[0] ,m_oPlayDiagram.DiagramManager);
					oPropEditor.ShowDialog(this);
				}
			}
		}
		private void m_lvPlayList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse button over a row enables Properties, and a press on empty space disables
			// it, so the context menu follows the pointer. The handler itself still acts on the
			// selected row.
			ListViewItem oItem = m_lvPlayList.GetItemAt(e.X, e.Y);
			if(oItem != null)
			{
				m_cmiProperties.Enabled = true;
			}
			else
			{
				m_cmiProperties.Enabled = false;
			}
		}

		private void m_lvPlayList_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click reuses the Properties logic whether or not the menu item is enabled.
			m_cmiProperties_Click(sender, e);
		}
	}
}
