/*
 * Collects a project name, description and folder for a new project and checks them before closing
 * with OK. The path box is read-only and is filled by the folder dialog or the ProjectPath setter.
 * When the folder dialog fills it, the project name is appended with spaces turned into
 * underscores, and each later edit of the name rewrites that last path segment. The OK handler
 * runs IsValidate and sets DialogResult.OK only when it passes. Callers read the entered values
 * back through the text-box properties.
 */
using System;
using System.IO;
using System.Windows.Forms;

using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Form
{
    public class NewProjectFrm : System.Windows.Forms.Form
    {
        /// <summary>
        /// These are content type codes; the constructor compares m_nContentType with CT_MODIFY to
        /// switch the dialog into a properties mode.
        /// </summary>
        public const int CT_NEW     = 0; 
        public const int CT_MODIFY  = 1; 
        
        private int m_nContentType  = CT_NEW;

        #region Designer Variable

        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.TextBox m_tbProjectPath;
        private System.Windows.Forms.Button m_btnPathFind;
        private System.Windows.Forms.Label m_lbProjectPath;
        private System.Windows.Forms.FolderBrowserDialog m_oProjectPathDlg;
        private System.Windows.Forms.TextBox m_tbProjectDesc;
        private System.Windows.Forms.Label m_lbProjectDesc;
        private System.Windows.Forms.Label m_lbProjectName;
        private System.Windows.Forms.TextBox m_tbProjectName;
        private System.ComponentModel.Container components = null;                
        
        #endregion

        public NewProjectFrm()
        {
            InitializeComponent();

            // Sets the idle button image; the MouseDown and MouseUp handlers swap between the
            // pressed and normal images.
            m_btnPathFind.Image = DiagramImage.BTN_OPEN_NORMAL;

            //
            // Content Type에 따라 변경...
            //
            if (m_nContentType == CT_MODIFY)
            {
                // In modify mode the path cannot be changed, because the box stays read-only and
                // the browse button is disabled.
                base.Text = "Project Properties";
                m_tbProjectPath.ReadOnly    = true;
                m_btnPathFind.Enabled       = false;
            }
        }
        
        protected override void Dispose( bool disposing )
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

        #region Property

        public String ProjectName
        {
            get { return m_tbProjectName.Text; }
            set { m_tbProjectName.Text = value; }
        }

        public String ProjectPath
        {
            get { return m_tbProjectPath.Text; }
            set { m_tbProjectPath.Text = value; }
        }

        public String ProjectDescription
        {
            get { return m_tbProjectDesc.Text; }
            set { m_tbProjectDesc.Text = value; }
        }

        /// <summary>
        /// Spaces become underscores, so "New Project" yields "New_Project". IsValidate uses the
        /// same replacement to build the .prj file name, and both path handlers append this value
        /// as the last path segment.
        /// </summary>
        public String DirName
        {
            get { return m_tbProjectName.Text.Replace(@" ", @"_"); }
        }

        #endregion

        #region Method

        #region Private Function
        
        /// <summary>
        /// Validate
        /// - 값 입력시 오류 점검...
        /// - 폴더 Name 오류 점검...
        /// </summary>
        private bool IsValidate()
        {
            // Checks run in a fixed order and stop at the first failure, so each call shows at
            // most one warning.
            if (m_tbProjectName.Text.Length == 0)
            {
                MessageBox.Show(this, "Please enter project name", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (m_tbProjectPath.Text.Length == 0)
            {
                MessageBox.Show(this, "Please enter project path", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                // Project Path -> 특정 Project가 이미 저장되어 있는지 확인...
                string sPrjFile = m_tbProjectPath.Text + "\\" + m_tbProjectName.Text.Replace(' ', '_') + ".prj";
                // The project file is looked for at path\name.prj. For example, path
                // C:\Work\New_Project and name "New Project" give
                // C:\Work\New_Project\New_Project.prj, and an existing file there blocks creation.
                if (File.Exists(sPrjFile))
                {
                    MessageBox.Show(this, "A folder named \"" + m_tbProjectPath.Text + "\" contain a different project file" +
                        "\r\nplease choose a different directory ", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                    return false;
                }
            
                //
                // Project 이름 Validation
                //
                if(Constant.ContainSpecificChar(m_tbProjectName.Text))
                {
                    MessageBox.Show(this, 
                        "Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the project name!",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 
                    return false;
                }

                // Both character checks run on the raw name, before spaces are replaced. Whether a
                // name containing spaces passes therefore depends on how these checks treat a
                // space.
                if(!Constant.IsAlphabetNumberSet(m_tbProjectName.Text))
                {
                    MessageBox.Show(this, 
                        "Project name must be set of alphabet or number",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }                

                return true;
            }
        }
        #endregion 

        #endregion

        #region Designer Code

        private void InitializeComponent()
        {
            m_btnOk = new System.Windows.Forms.Button();
            m_btnCancel = new System.Windows.Forms.Button();
            m_tbProjectPath = new System.Windows.Forms.TextBox();
            m_btnPathFind = new System.Windows.Forms.Button();
            m_lbProjectPath = new System.Windows.Forms.Label();
            m_oProjectPathDlg = new System.Windows.Forms.FolderBrowserDialog();
            m_tbProjectDesc = new System.Windows.Forms.TextBox();
            m_lbProjectDesc = new System.Windows.Forms.Label();
            m_lbProjectName = new System.Windows.Forms.Label();
            m_tbProjectName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOk.Location = new System.Drawing.Point(288, 120);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(80, 24);
            this.m_btnOk.TabIndex = 6;
            this.m_btnOk.Text = "OK";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(376, 120);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_tbProjectPath
            // 
            this.m_tbProjectPath.BackColor = System.Drawing.Color.White;
            this.m_tbProjectPath.Location = new System.Drawing.Point(120, 80);
            this.m_tbProjectPath.Name = "m_tbProjectPath";
            this.m_tbProjectPath.ReadOnly = true;
            this.m_tbProjectPath.Size = new System.Drawing.Size(302, 22);
            this.m_tbProjectPath.TabIndex = 4;
            this.m_tbProjectPath.Text = "";
            // 
            // m_btnPathFind
            // 
            this.m_btnPathFind.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnPathFind.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnPathFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnPathFind.ForeColor = System.Drawing.Color.Transparent;
            this.m_btnPathFind.Location = new System.Drawing.Point(426, 80);
            this.m_btnPathFind.Name = "m_btnPathFind";
            this.m_btnPathFind.Size = new System.Drawing.Size(29, 25);
            this.m_btnPathFind.TabIndex = 5;
            this.m_btnPathFind.Click += new System.EventHandler(this.m_btnPathFind_Click);
            this.m_btnPathFind.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnPathFind_MouseUp);
            this.m_btnPathFind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnPathFind_MouseDown);
            // 
            // m_lbProjectPath
            // 
            this.m_lbProjectPath.Location = new System.Drawing.Point(16, 80);
            this.m_lbProjectPath.Name = "m_lbProjectPath";
            this.m_lbProjectPath.Size = new System.Drawing.Size(96, 24);
            this.m_lbProjectPath.TabIndex = 6;
            this.m_lbProjectPath.Text = "Project Path :";
            // 
            // m_oProjectPathDlg
            // 
            this.m_oProjectPathDlg.Description = "Please select folder you want to create(save) project";
            // 
            // m_tbProjectDesc
            // 
            this.m_tbProjectDesc.Location = new System.Drawing.Point(120, 48);
            this.m_tbProjectDesc.Name = "m_tbProjectDesc";
            this.m_tbProjectDesc.Size = new System.Drawing.Size(336, 22);
            this.m_tbProjectDesc.TabIndex = 2;
            this.m_tbProjectDesc.Text = "";
            // 
            // m_lbProjectDesc
            // 
            this.m_lbProjectDesc.Location = new System.Drawing.Point(16, 50);
            this.m_lbProjectDesc.Name = "m_lbProjectDesc";
            this.m_lbProjectDesc.Size = new System.Drawing.Size(88, 24);
            this.m_lbProjectDesc.TabIndex = 8;
            this.m_lbProjectDesc.Text = "Description :";
            // 
            // m_lbProjectName
            // 
            this.m_lbProjectName.Location = new System.Drawing.Point(16, 19);
            this.m_lbProjectName.Name = "m_lbProjectName";
            this.m_lbProjectName.Size = new System.Drawing.Size(96, 24);
            this.m_lbProjectName.TabIndex = 9;
            this.m_lbProjectName.Text = "Project Name :";
            // 
            // m_tbProjectName
            // 
            this.m_tbProjectName.Location = new System.Drawing.Point(120, 16);
            this.m_tbProjectName.Name = "m_tbProjectName";
            this.m_tbProjectName.Size = new System.Drawing.Size(336, 22);
            this.m_tbProjectName.TabIndex = 1;
            this.m_tbProjectName.Text = "New Project";
            this.m_tbProjectName.TextChanged += new System.EventHandler(this.m_tbProjectName_TextChanged);
            // 
            // NewProjectFrm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(474, 156);
            this.Controls.Add(this.m_tbProjectName);
            this.Controls.Add(this.m_tbProjectDesc);
            this.Controls.Add(this.m_tbProjectPath);
            this.Controls.Add(this.m_lbProjectName);
            this.Controls.Add(this.m_lbProjectDesc);
            this.Controls.Add(this.m_lbProjectPath);
            this.Controls.Add(this.m_btnPathFind);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Font = new System.Drawing.Font("Century Schoolbook", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjectFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Project";
            this.Load += new System.EventHandler(this.NewProjectFrm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region UI Event Lister

        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            // The form closes with OK only after validation passes; on failure the warning has
            // already been shown and the form stays open.
            if(IsValidate())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void m_btnPathFind_Click(object sender, System.EventArgs e)
        {
            // The browser always starts at the application's startup folder, not at the path
            // already in the box.
            m_oProjectPathDlg.SelectedPath = Application.StartupPath;            
            if(m_oProjectPathDlg.ShowDialog(this) == DialogResult.OK)
            {
                // TrimEnd avoids a doubled separator when a drive root such as C:\ is selected.
                // The project name is appended so the project gets its own subfolder, for example
                // C:\Work plus New_Project.
                m_tbProjectPath.Text  = m_oProjectPathDlg.SelectedPath.TrimEnd('\\') + "\\" + DirName;              
            }    
        }

        private void NewProjectFrm_Load(object sender, System.EventArgs e)
        {
            m_tbProjectName.Focus();
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void m_tbProjectName_TextChanged(object sender, System.EventArgs e)
        {
            if(m_tbProjectPath.Text.Length > 0)
            {   
                // This runs only once a path exists. Constant.GetParentPath is applied to the
                // current path and joined with the new DirName, so the last segment follows the
                // name as it is typed.
                m_tbProjectPath.Text  =  Constant.GetParentPath(m_tbProjectPath.Text) + "\\" + DirName;
            }
        }
        #endregion

        private void m_btnPathFind_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left press shows the pressed image, while MouseUp restores the normal image
            // for any button.
            if(e.Button == MouseButtons.Left)
                m_btnPathFind.Image = DiagramImage.BTN_OPEN_CLICK;
        }

        private void m_btnPathFind_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_btnPathFind.Image = DiagramImage.BTN_OPEN_NORMAL;
        }
    }
}
