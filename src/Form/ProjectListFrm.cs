/*
 * Presents a caller-supplied list of ProjectInfo objects as rows of a details-view list and
 * returns the one the user confirms. Each row keeps its project object in Tag. OK is enabled only
 * while exactly one row is selected, and a double-click goes through the OK button. The OK handler
 * copies the selected row's Tag into SelectedProject and closes with DialogResult.OK. Cancel
 * closes without setting it, so callers read SelectedProject only after an OK result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Shows the projects on the server (ProjectInfo list) and lets the user pick one.
	/// </summary>
	public class ProjectListFrm : System.Windows.Forms.Form
	{
		#region " Data members "
		private System.Windows.Forms.Label						m_lbInfo;
		private System.Windows.Forms.ListView					m_lvProjectList;
		private System.Windows.Forms.ColumnHeader				m_colName;
		private System.Windows.Forms.ColumnHeader				m_colServiceId;
		private System.Windows.Forms.ColumnHeader				m_colDescription;
		private System.Windows.Forms.Button						m_btnOk;
		private System.Windows.Forms.Button						m_btnCancel;

		private ProjectInfo				m_oSelectedProject		= null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region " Constructor / Destructor "

		public ProjectListFrm(ArrayList oProjectList)
		{
			InitializeComponent();

			// Each element is cast to ProjectInfo, so any other element type throws
			// InvalidCastException. An empty list leaves the view empty, and OK stays disabled.
			foreach( ProjectInfo oInfo in oProjectList )
			{
				ListViewItem oItem	= new ListViewItem(oInfo.ProjectName);
				oItem.SubItems.Add(oInfo.ServiceId);
				oItem.SubItems.Add(oInfo.Description);
				// Tag holds the object itself, so the OK handler gets the project back without any
				// lookup by name or service id.
				oItem.Tag			= oInfo;
				m_lvProjectList.Items.Add(oItem);
			}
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

		#region " Property "

		/// <summary>
		/// The text shown above the list.
		/// </summary>
		public string InfoText
		{
			get{ return m_lbInfo.Text; }
			set{ m_lbInfo.Text = value; }
		}

		/// <summary>
		/// The project chosen with OK (null before).
		/// </summary>
		public ProjectInfo SelectedProject
		{
			get{ return m_oSelectedProject; }
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lbInfo = new System.Windows.Forms.Label();
			this.m_lvProjectList = new System.Windows.Forms.ListView();
			this.m_colName = new System.Windows.Forms.ColumnHeader();
			this.m_colServiceId = new System.Windows.Forms.ColumnHeader();
			this.m_colDescription = new System.Windows.Forms.ColumnHeader();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbInfo
			// 
			this.m_lbInfo.Location = new System.Drawing.Point(12, 12);
			this.m_lbInfo.Name = "m_lbInfo";
			this.m_lbInfo.Size = new System.Drawing.Size(440, 20);
			this.m_lbInfo.TabIndex = 3;
			this.m_lbInfo.Text = "Select project that you want to download";
			// 
			// m_lvProjectList
			// 
			this.m_lvProjectList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.m_colName,
				this.m_colServiceId,
				this.m_colDescription});
			this.m_lvProjectList.FullRowSelect = true;
			this.m_lvProjectList.GridLines = true;
			this.m_lvProjectList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_lvProjectList.HideSelection = false;
			this.m_lvProjectList.Location = new System.Drawing.Point(12, 36);
			this.m_lvProjectList.MultiSelect = false;
			this.m_lvProjectList.Name = "m_lvProjectList";
			this.m_lvProjectList.Size = new System.Drawing.Size(440, 200);
			this.m_lvProjectList.TabIndex = 0;
			this.m_lvProjectList.View = System.Windows.Forms.View.Details;
			this.m_lvProjectList.SelectedIndexChanged += new System.EventHandler(this.m_lvProjectList_SelectedIndexChanged);
			this.m_lvProjectList.DoubleClick += new System.EventHandler(this.m_lvProjectList_DoubleClick);
			// 
			// m_colName
			// 
			this.m_colName.Text = "Project Name";
			this.m_colName.Width = 130;
			// 
			// m_colServiceId
			// 
			this.m_colServiceId.Text = "Service ID";
			this.m_colServiceId.Width = 110;
			// 
			// m_colDescription
			// 
			this.m_colDescription.Text = "Description";
			this.m_colDescription.Width = 196;
			// 
			// m_btnOk
			// 
			this.m_btnOk.Enabled = false;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(284, 248);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 1;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(372, 248);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// ProjectListFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 284);
			this.Controls.Add(this.m_lbInfo);
			this.Controls.Add(this.m_lvProjectList);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnCancel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectListFrm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project List";
			this.ResumeLayout(false);
		}
		#endregion

		#region " Implementation "

		private void m_lvProjectList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_btnOk.Enabled		= (m_lvProjectList.SelectedItems.Count == 1);
		}

		private void m_lvProjectList_DoubleClick(object sender, System.EventArgs e)
		{
			if( m_lvProjectList.SelectedItems.Count == 1 )
			{
				m_btnOk.PerformClick();
			}
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// This repeats the single-selection test because the handler is also reached through
			// PerformClick and through the form's AcceptButton, not only by clicking an enabled
			// button.
			if( m_lvProjectList.SelectedItems.Count != 1 ) return;

			m_oSelectedProject	= (ProjectInfo)m_lvProjectList.SelectedItems[0].Tag;

			this.DialogResult	= DialogResult.OK;
			this.Close();
		}

		#endregion
	}
}
