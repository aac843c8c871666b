/*
 * Shows a modal dialog that sorts a list of UpdateFileInfo entries into three check-box tables
 * (new, modified, deleted) by their FileState, and on Apply gathers the checked entries into three
 * lists the caller reads through AddFiles, ModifyFiles and DeleteFiles. The constructor stores the
 * input, creates the empty result lists, builds the controls and only then fills the tables, since
 * LoadUpdateFileInfo needs the table models to exist. Cancel closes with DialogResult.Cancel and
 * leaves all three lists empty.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using IVR_Editor.Comm;
using XPTable;
using XPTable.Models;
using XPTable.Renderers;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Summary description for UpdateForm.
	/// </summary>
	public class UpdateForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnCancel;
		private Table m_oAddTable;
		private Table m_oDeleteTable;
		private XPTable.Models.ColumnModel m_oAddColModel;
		private XPTable.Models.ColumnModel m_oDeleteColModel;
		private XPTable.Models.TableModel m_oAddTableModel;
		private XPTable.Models.TableModel m_oDeleteTableModel;
		private XPTable.Models.TextColumn m_ColAddName;
		private XPTable.Models.TextColumn m_oColAddType;
		private XPTable.Models.CheckBoxColumn m_oAddCheck;
		private XPTable.Models.TextColumn m_ColUpName;
		private XPTable.Models.TextColumn m_ColUpType;
		private XPTable.Models.CheckBoxColumn m_ColUpCheck;
		private XPTable.Models.TextColumn m_ColDelName;
		private XPTable.Models.TextColumn m_ColDelType;
		private XPTable.Models.CheckBoxColumn m_ColDelCheck;
		private System.Windows.Forms.Label m_lbAdd;
		private System.Windows.Forms.Label m_lbDelete;
		private XPTable.Models.ColumnModel m_oModifyColModel;
		private System.Windows.Forms.ImageList m_UpdateImageList;
		private Table m_oModifyTable;
		private XPTable.Models.TableModel m_oModifyTableModel;
		private System.Windows.Forms.Label m_lbModify;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Input entries, each cast to UpdateFileInfo when loaded; the form does not change this
		/// list.
		/// </summary>
		private ArrayList m_oUpdateFileInfos = null;

		// Property
		public ArrayList AddFiles
		{
			// Filled only by Apply, so it is empty unless the dialog returned OK.
			get { return m_oAddFileList; }
		}
		public ArrayList ModifyFiles
		{
			get { return m_oModifyFileList; }
		}
		public ArrayList DeleteFiles
		{
			get { return m_oDeleteFileList; }
		}

		////////////////////////////////////////
		// User define variables
		////////////////////////////////////////

		// List to save new files
		private ArrayList m_oAddFileList = null;

		// List to save modify files
		private ArrayList m_oModifyFileList = null;

		// List to save delete files
		private ArrayList m_oDeleteFileList = null;

		/// <summary>
		/// The argument must not be null and must hold only UpdateFileInfo objects, or
		/// LoadUpdateFileInfo throws.
		/// </summary>
		public UpdateForm(ArrayList oUpdateFileInfos)
		{
			m_oUpdateFileInfos = oUpdateFileInfos;
			m_oAddFileList = new ArrayList();
			m_oModifyFileList = new ArrayList();
			m_oDeleteFileList = new ArrayList();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set Table Header Renderer
			this.m_oAddTable.HeaderRenderer = new GradientHeaderRenderer();
			// Set after InitializeComponent because the tables are created there.
			this.m_oModifyTable.HeaderRenderer = new GradientHeaderRenderer();
			this.m_oDeleteTable.HeaderRenderer = new GradientHeaderRenderer();

			// Load Update Info
			LoadUpdateFileInfo();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UpdateForm));
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_oAddTable = new XPTable.Models.Table();
			this.m_oAddColModel = new XPTable.Models.ColumnModel();
			this.m_oAddCheck = new XPTable.Models.CheckBoxColumn();
			this.m_ColAddName = new XPTable.Models.TextColumn();
			this.m_oColAddType = new XPTable.Models.TextColumn();
			this.m_oAddTableModel = new XPTable.Models.TableModel();
			this.m_oModifyTable = new XPTable.Models.Table();
			this.m_oModifyColModel = new XPTable.Models.ColumnModel();
			this.m_ColUpCheck = new XPTable.Models.CheckBoxColumn();
			this.m_ColUpName = new XPTable.Models.TextColumn();
			this.m_ColUpType = new XPTable.Models.TextColumn();
			this.m_oModifyTableModel = new XPTable.Models.TableModel();
			this.m_oDeleteTable = new XPTable.Models.Table();
			this.m_oDeleteColModel = new XPTable.Models.ColumnModel();
			this.m_ColDelCheck = new XPTable.Models.CheckBoxColumn();
			this.m_ColDelName = new XPTable.Models.TextColumn();
			this.m_ColDelType = new XPTable.Models.TextColumn();
			this.m_oDeleteTableModel = new XPTable.Models.TableModel();
			this.m_lbAdd = new System.Windows.Forms.Label();
			this.m_UpdateImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_lbModify = new System.Windows.Forms.Label();
			this.m_lbDelete = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_oAddTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oModifyTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oDeleteTable)).BeginInit();
			this.SuspendLayout();
			// 
			// m_btnApply
			// 
			this.m_btnApply.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnApply.Location = new System.Drawing.Point(80, 452);
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.Size = new System.Drawing.Size(88, 24);
			this.m_btnApply.TabIndex = 2;
			this.m_btnApply.Text = "Apply";
			this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(176, 452);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(88, 24);
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_oAddTable
			// 
			this.m_oAddTable.ColumnModel = this.m_oAddColModel;
			this.m_oAddTable.FullRowSelect = true;
			this.m_oAddTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oAddTable.HeaderFont = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oAddTable.Location = new System.Drawing.Point(16, 32);
			this.m_oAddTable.Name = "m_oAddTable";
			this.m_oAddTable.NoItemsText = "";
			this.m_oAddTable.Size = new System.Drawing.Size(304, 108);
			this.m_oAddTable.TabIndex = 12;
			this.m_oAddTable.TableModel = this.m_oAddTableModel;
			// 
			// m_oAddColModel
			// 
			this.m_oAddColModel.Columns.AddRange(new XPTable.Models.Column[] {
																				 this.m_oAddCheck,
																				 this.m_ColAddName,
																				 this.m_oColAddType});
			// 
			// m_oAddCheck
			// 
			this.m_oAddCheck.Text = "";
			this.m_oAddCheck.Width = 18;
			// 
			// m_ColAddName
			// 
			this.m_ColAddName.Editable = false;
			this.m_ColAddName.Text = "Name";
			this.m_ColAddName.Width = 180;
			// 
			// m_oColAddType
			// 
			this.m_oColAddType.Editable = false;
			this.m_oColAddType.Text = "Type";
			this.m_oColAddType.Width = 100;
			// 
			// m_oModifyTable
			// 
			this.m_oModifyTable.ColumnModel = this.m_oModifyColModel;
			this.m_oModifyTable.FullRowSelect = true;
			this.m_oModifyTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oModifyTable.HeaderFont = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oModifyTable.Location = new System.Drawing.Point(16, 172);
			this.m_oModifyTable.Name = "m_oModifyTable";
			this.m_oModifyTable.NoItemsText = "";
			this.m_oModifyTable.Size = new System.Drawing.Size(304, 112);
			this.m_oModifyTable.TabIndex = 13;
			this.m_oModifyTable.TableModel = this.m_oModifyTableModel;
			// 
			// m_oModifyColModel
			// 
			this.m_oModifyColModel.Columns.AddRange(new XPTable.Models.Column[] {
																					this.m_ColUpCheck,
																					this.m_ColUpName,
																					this.m_ColUpType});
			// 
			// m_ColUpCheck
			// 
			this.m_ColUpCheck.Text = "";
			this.m_ColUpCheck.Width = 18;
			// 
			// m_ColUpName
			// 
			this.m_ColUpName.Editable = false;
			this.m_ColUpName.Text = "Name";
			this.m_ColUpName.Width = 180;
			// 
			// m_ColUpType
			// 
			this.m_ColUpType.Editable = false;
			this.m_ColUpType.Text = "Type";
			this.m_ColUpType.Width = 100;
			// 
			// m_oDeleteTable
			// 
			this.m_oDeleteTable.ColumnModel = this.m_oDeleteColModel;
			this.m_oDeleteTable.FullRowSelect = true;
			this.m_oDeleteTable.GridLines = XPTable.Models.GridLines.Both;
			this.m_oDeleteTable.HeaderFont = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_oDeleteTable.Location = new System.Drawing.Point(16, 320);
			this.m_oDeleteTable.Name = "m_oDeleteTable";
			this.m_oDeleteTable.NoItemsText = "";
			this.m_oDeleteTable.Size = new System.Drawing.Size(304, 112);
			this.m_oDeleteTable.TabIndex = 14;
			this.m_oDeleteTable.TableModel = this.m_oDeleteTableModel;
			// 
			// m_oDeleteColModel
			// 
			this.m_oDeleteColModel.Columns.AddRange(new XPTable.Models.Column[] {
																					this.m_ColDelCheck,
																					this.m_ColDelName,
																					this.m_ColDelType});
			// 
			// m_ColDelCheck
			// 
			this.m_ColDelCheck.Text = "";
			this.m_ColDelCheck.Width = 18;
			// 
			// m_ColDelName
			// 
			this.m_ColDelName.Editable = false;
			this.m_ColDelName.Text = "Name";
			this.m_ColDelName.Width = 180;
			// 
			// m_ColDelType
			// 
			this.m_ColDelType.Editable = false;
			this.m_ColDelType.Text = "Type";
			this.m_ColDelType.Width = 100;
			// 
			// m_lbAdd
			// 
			this.m_lbAdd.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lbAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lbAdd.ImageIndex = 0;
			this.m_lbAdd.ImageList = this.m_UpdateImageList;
			this.m_lbAdd.Location = new System.Drawing.Point(16, 8);
			this.m_lbAdd.Name = "m_lbAdd";
			this.m_lbAdd.Size = new System.Drawing.Size(72, 24);
			this.m_lbAdd.TabIndex = 15;
			this.m_lbAdd.Text = "New";
			this.m_lbAdd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_UpdateImageList
			// 
			this.m_UpdateImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.m_UpdateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_UpdateImageList.ImageStream")));
			this.m_UpdateImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// m_lbModify
			// 
			this.m_lbModify.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lbModify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lbModify.ImageIndex = 1;
			this.m_lbModify.ImageList = this.m_UpdateImageList;
			this.m_lbModify.Location = new System.Drawing.Point(16, 148);
			this.m_lbModify.Name = "m_lbModify";
			this.m_lbModify.Size = new System.Drawing.Size(88, 24);
			this.m_lbModify.TabIndex = 16;
			this.m_lbModify.Text = "Modify";
			this.m_lbModify.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_lbDelete
			// 
			this.m_lbDelete.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lbDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lbDelete.ImageIndex = 2;
			this.m_lbDelete.ImageList = this.m_UpdateImageList;
			this.m_lbDelete.Location = new System.Drawing.Point(16, 296);
			this.m_lbDelete.Name = "m_lbDelete";
			this.m_lbDelete.Size = new System.Drawing.Size(88, 24);
			this.m_lbDelete.TabIndex = 17;
			this.m_lbDelete.Text = "Delete";
			this.m_lbDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// UpdateForm
			// 
			this.AcceptButton = this.m_btnApply;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(338, 488);
			this.Controls.Add(this.m_lbDelete);
			this.Controls.Add(this.m_lbModify);
			this.Controls.Add(this.m_lbAdd);
			this.Controls.Add(this.m_oDeleteTable);
			this.Controls.Add(this.m_oModifyTable);
			this.Controls.Add(this.m_oAddTable);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnApply);
			this.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update";
			((System.ComponentModel.ISupportInitialize)(this.m_oAddTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oModifyTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oDeleteTable)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		////////////////////////////////////////
		// Functions
		////////////////////////////////////////

		private void LoadUpdateFileInfo()
		{
			// Each entry gets one row of three cells that match the column order: check box, name,
			// then type text.
			UpdateFileInfo oUpdateFileInfo = null;
			Row oRowInfo = null;
			for(int i=0; i<m_oUpdateFileInfos.Count; i++)
			{
				oUpdateFileInfo = (UpdateFileInfo)m_oUpdateFileInfos[i];
				oRowInfo = new Row();
				// The check cell starts checked, so every file is selected unless the user clears
				// it.
				oRowInfo.Cells.Add(new Cell("", true));
				oRowInfo.Cells.Add(new Cell(oUpdateFileInfo.FileName));
				// Shows the FileType value with " File" appended, so a value X shows as "X File".
				oRowInfo.Cells.Add(new Cell(oUpdateFileInfo.FileType.ToString() + " File"));
				// The row keeps the UpdateFileInfo itself so Apply can hand back the same object.
				oRowInfo.Tag = oUpdateFileInfo;
				// An entry whose state matches none of the three branches gets no row and can
				// never be returned.
				if(oUpdateFileInfo.FileState == UpdateFileInfo.FileStates.NewFile)
				{
					m_oAddTableModel.Rows.Add(oRowInfo);
				}
				else if(oUpdateFileInfo.FileState == UpdateFileInfo.FileStates.UpdateFile)
				{
					m_oModifyTableModel.Rows.Add(oRowInfo);
				}
				else if(oUpdateFileInfo.FileState == UpdateFileInfo.FileStates.DeleteFile)
				{
					m_oDeleteTableModel.Rows.Add(oRowInfo);
				}
			}
		}

		/// <summary>
		/// Scans the three tables in turn and copies each checked row's Tag into the matching
		/// result list, keeping table order.
		/// </summary>
		private void m_btnApply_Click(object sender, System.EventArgs e)
		{
			Row oRowInfo = null;
			// Add list
			for(int i=0; i<m_oAddTableModel.Rows.Count; i++)
			{
				oRowInfo = m_oAddTableModel.Rows[i];
				// Cell 0 is the check-box column in all three column models.
				if(oRowInfo.Cells[0].Checked == true)
				{
					m_oAddFileList.Add(oRowInfo.Tag);
				}
			}
			// Modify list
			for(int i=0; i<m_oModifyTableModel.Rows.Count; i++)
			{
				oRowInfo = m_oModifyTableModel.Rows[i];
				if(oRowInfo.Cells[0].Checked == true)
				{
					m_oModifyFileList.Add(oRowInfo.Tag);
				}
			}
			// Delete list
			for(int i=0; i<m_oDeleteTableModel.Rows.Count; i++)
			{
				oRowInfo = m_oDeleteTableModel.Rows[i];
				if(oRowInfo.Cells[0].Checked == true)
				{
					m_oDeleteFileList.Add(oRowInfo.Tag);
				}
			}

			// Lets the caller of ShowDialog see OK and know the result lists are filled.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
