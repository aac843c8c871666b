/*
 * Shows a modal dialog for a project's properties. The constructor copies the name, description,
 * path and codec list from the ProjectManager into the controls, and the OK handler validates the
 * name and writes the name and description back. The path box and codec check boxes only display
 * values, and codec choices are never written back. Changed becomes true only when OK stored a
 * different name or description, so callers can read it after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Form
{
	public class ProjectPropFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_tbProjectDesc;
		private System.Windows.Forms.TextBox m_tbProjectPath;
		private System.Windows.Forms.TextBox m_tbProjectName;
		private System.Windows.Forms.FolderBrowserDialog m_oProjectPathDlg;
		private System.Windows.Forms.Label m_lbProjectName;
		private System.Windows.Forms.Label m_lbProjectDesc;
		private System.Windows.Forms.Label m_lbProjectPath;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_ckG729;
		private System.Windows.Forms.CheckBox m_ckALAW;
		private System.Windows.Forms.CheckBox m_ckPCM;
		private System.Windows.Forms.Button m_btnCancel;

		//
		// Property
		//
		public bool Changed { get { return m_bIsChanged; } }

		//
		// Member Variables
		//
		private ProjectManager m_oProjectManager = null;
		/// <summary>
		/// Set only by the OK handler; it stays false after Cancel, or when both texts equal the
		/// stored values.
		/// </summary>
		private bool m_bIsChanged = false;
		private System.ComponentModel.Container components = null;

		//
		// Constructor
		//
		public ProjectPropFrm( ProjectManager oProjectManager ) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Kept so the OK handler can compare against, and update, the same manager whose
			// values filled the controls.
			m_oProjectManager = oProjectManager;

			//
			// Initialize 
			//
			m_tbProjectName.Text = m_oProjectManager.Name;
			m_tbProjectDesc.Text = m_oProjectManager.Description;
			m_tbProjectPath.Text = m_oProjectManager.Path;

			// Each entry is matched against exact strings. An unknown entry checks nothing, and a
			// duplicate just checks the same box again. Note that the "pcm" entry checks the box
			// captioned mu-law.
			foreach( String sCodec in m_oProjectManager.CodecList )
			{
				if( sCodec.CompareTo("pcm") == 0 )
				{
					m_ckPCM.Checked = true;
				}
				else if( sCodec.CompareTo("alaw") == 0 )
				{
					m_ckALAW.Checked = true;
				}
				else if( sCodec.CompareTo("g729") == 0 )
				{
					m_ckG729.Checked = true;
				}
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tbProjectDesc = new System.Windows.Forms.TextBox();
			this.m_tbProjectPath = new System.Windows.Forms.TextBox();
			this.m_tbProjectName = new System.Windows.Forms.TextBox();
			this.m_oProjectPathDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.m_lbProjectName = new System.Windows.Forms.Label();
			this.m_lbProjectDesc = new System.Windows.Forms.Label();
			this.m_lbProjectPath = new System.Windows.Forms.Label();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_ckG729 = new System.Windows.Forms.CheckBox();
			this.m_ckALAW = new System.Windows.Forms.CheckBox();
			this.m_ckPCM = new System.Windows.Forms.CheckBox();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tbProjectDesc
			// 
			this.m_tbProjectDesc.Location = new System.Drawing.Point(120, 48);
			this.m_tbProjectDesc.Name = "m_tbProjectDesc";
			this.m_tbProjectDesc.Size = new System.Drawing.Size(336, 22);
			this.m_tbProjectDesc.TabIndex = 11;
			this.m_tbProjectDesc.Text = "";
			// 
			// m_tbProjectPath
			// 
			this.m_tbProjectPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_tbProjectPath.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_tbProjectPath.Location = new System.Drawing.Point(120, 80);
			this.m_tbProjectPath.Name = "m_tbProjectPath";
			this.m_tbProjectPath.ReadOnly = true;
			this.m_tbProjectPath.Size = new System.Drawing.Size(336, 22);
			this.m_tbProjectPath.TabIndex = 13;
			this.m_tbProjectPath.Text = "";
			// 
			// m_tbProjectName
			// 
			this.m_tbProjectName.Location = new System.Drawing.Point(120, 16);
			this.m_tbProjectName.Name = "m_tbProjectName";
			this.m_tbProjectName.Size = new System.Drawing.Size(336, 22);
			this.m_tbProjectName.TabIndex = 10;
			this.m_tbProjectName.Text = "";
			// 
			// m_oProjectPathDlg
			// 
			this.m_oProjectPathDlg.Description = "Please select project path";
			// 
			// m_lbProjectName
			// 
			this.m_lbProjectName.Location = new System.Drawing.Point(16, 18);
			this.m_lbProjectName.Name = "m_lbProjectName";
			this.m_lbProjectName.Size = new System.Drawing.Size(96, 24);
			this.m_lbProjectName.TabIndex = 20;
			this.m_lbProjectName.Text = "Project Name :";
			// 
			// m_lbProjectDesc
			// 
			this.m_lbProjectDesc.Location = new System.Drawing.Point(16, 49);
			this.m_lbProjectDesc.Name = "m_lbProjectDesc";
			this.m_lbProjectDesc.Size = new System.Drawing.Size(80, 24);
			this.m_lbProjectDesc.TabIndex = 19;
			this.m_lbProjectDesc.Text = "Description :";
			// 
			// m_lbProjectPath
			// 
			this.m_lbProjectPath.Location = new System.Drawing.Point(16, 83);
			this.m_lbProjectPath.Name = "m_lbProjectPath";
			this.m_lbProjectPath.Size = new System.Drawing.Size(88, 24);
			this.m_lbProjectPath.TabIndex = 16;
			this.m_lbProjectPath.Text = "Project Path :";
			// 
			// m_btnOk
			// 
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(288, 178);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 17;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_ckG729);
			this.groupBox1.Controls.Add(this.m_ckALAW);
			this.groupBox1.Controls.Add(this.m_ckPCM);
			this.groupBox1.Location = new System.Drawing.Point(16, 112);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(440, 52);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Supported Codec";
			// 
			// m_ckG729
			// 
			this.m_ckG729.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_ckG729.Location = new System.Drawing.Point(312, 20);
			this.m_ckG729.Name = "m_ckG729";
			this.m_ckG729.Size = new System.Drawing.Size(72, 24);
			this.m_ckG729.TabIndex = 5;
			this.m_ckG729.Text = "g.729";
			this.m_ckG729.Click += new System.EventHandler(this.CheckBox_Click);
			// 
			// m_ckALAW
			// 
			this.m_ckALAW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_ckALAW.Location = new System.Drawing.Point(184, 20);
			this.m_ckALAW.Name = "m_ckALAW";
			this.m_ckALAW.TabIndex = 4;
			this.m_ckALAW.Text = "a-law";
			this.m_ckALAW.Click += new System.EventHandler(this.CheckBox_Click);
			// 
			// m_ckPCM
			// 
			this.m_ckPCM.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_ckPCM.Location = new System.Drawing.Point(56, 20);
			this.m_ckPCM.Name = "m_ckPCM";
			this.m_ckPCM.Size = new System.Drawing.Size(128, 24);
			this.m_ckPCM.TabIndex = 3;
			this.m_ckPCM.Text = "mu-law";
			this.m_ckPCM.Click += new System.EventHandler(this.CheckBox_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_btnCancel.Location = new System.Drawing.Point(376, 178);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 18;
			this.m_btnCancel.Text = "Cancel";
			// 
			// ProjectPropFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(474, 216);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_tbProjectPath);
			this.Controls.Add(this.m_tbProjectName);
			this.Controls.Add(this.m_tbProjectDesc);
			this.Controls.Add(this.m_lbProjectName);
			this.Controls.Add(this.m_lbProjectDesc);
			this.Controls.Add(this.m_lbProjectPath);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectPropFrm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Properties";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//
		// method name  : IsValidate
		// description  : to check validation before save
		// parameter    : none
		// return value : true or false
		//
		private bool IsValidate()
		{
			// An empty name fails first, so only a nonempty name reaches the special character
			// check. Each failure shows its own warning and keeps the dialog open.
			if( m_tbProjectName.Text.Length == 0 )
			{
				MessageBox.Show( this, 
								 "Please enter project name",
								 "Warning",
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Warning );

				return false;
			}
			else if( Constant.ContainSpecificChar( m_tbProjectName.Text ) )
			{
				MessageBox.Show( this, 
								 "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the project name!",
								 "Warning",
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Warning );

				return false;
			}

			return true;
		}

		//
		// method name : m_btnOk_Click
		// description : when the ok button is pressed
		//
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if( IsValidate() )
			{
				// Fields are assigned only if at least one differs. For example, renaming "Main"
				// to "Main2" with the same description writes both fields and sets the flag, while
				// pressing OK with nothing edited leaves the flag false.
				if(  m_oProjectManager.Name.CompareTo(m_tbProjectName.Text) != 0
				  || m_oProjectManager.Description.CompareTo(m_tbProjectDesc.Text) != 0 )
				{
					m_oProjectManager.Name = m_tbProjectName.Text;
					m_oProjectManager.Description = m_tbProjectDesc.Text;

					m_bIsChanged = true;
				}

				// The dialog closes only after validation passes; a failed check returns with the
				// dialog still open.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		//
		// method name : m_btnCancel_Click
		// description : when cancel button is pressed
		//
		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		//
		// method name : CheckBox_Click
		// description : for except check event
		//
		private void CheckBox_Click( object sender, System.EventArgs e )
		{
			CheckBox oCheckBox = sender as CheckBox;
			// The check box has already toggled itself on click, so flipping it back restores the
			// state loaded in the constructor and keeps the codec boxes display-only.
			oCheckBox.Checked = ! oCheckBox.Checked;
		}

	}
}
