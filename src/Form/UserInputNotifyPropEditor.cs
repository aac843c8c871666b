/*
 * Edits a user input notify diagram. The constructor fills a parameter combo box from the diagram
 * manager's input variables and, when any menu diagram exists, adds one fixed menu entry, then
 * preselects the diagram's current variable. On OK the name is validated, the display name and
 * parameter variable are written to the diagram, and the diagram's site is refreshed before the
 * form closes. Cancel closes the form without touching the diagram.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Form
{
	/// <summary>
	/// User Input Notify Diagram Property Editor
	/// </summary>
	public class UserInputNotifyPropEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox userInputGroupBox;
		private System.Windows.Forms.ComboBox paramComboBox;
		private System.Windows.Forms.Label paramLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Shown as the text of the menu entry; the OK handler compares the selected text with it
		/// to recognise that entry.
		/// </summary>
		private readonly string COMBO_BOX_TEXT_MENU = "Menu(Input)"; 
        
		private UserInputNotifyDiagram		 userInputNotifyDiagram	= null;
		private IVR_Editor.Manager.Diagram.DiagramManager diagramManager = null;

		public UserInputNotifyPropEditor( UserInputNotifyDiagram userInputNotifyDiagram )
		{
			this.userInputNotifyDiagram = userInputNotifyDiagram;
			// Read before InitializeComponent and InitComboBox, because filling the combo box
			// reads the manager's variable and diagram lists.
			diagramManager = this.userInputNotifyDiagram.DiagramManager;
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Init combo box
			//
			InitComboBox();

			//
			//  UserInput Diagram의 기존 정보를 화면에 표시한다.
			//
			nameTextBox.Text = userInputNotifyDiagram.DisplayName;			
			VariableInfo variable = userInputNotifyDiagram.Param.Variable;
			
			if( ! ( null == variable ) )
			{
				//  0번 index는 None 이므로 1번 index부터 비교한다.
				for( int i = 1; i < paramComboBox.Items.Count; ++i )
				{
					// Matching is by Name. Index 0 holds the plain string "None", so the loop
					// starts at 1 and never casts it to ComboBoxItem. With no match the selection
					// stays at 0, as set by InitComboBox.
					if( ((ComboBoxItem)paramComboBox.Items[i]).Name.Equals( variable.Name ) )
					{
						paramComboBox.SelectedIndex = i;
						break;
					}
				}
			}			
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		//
		//  comboBox를 초기화 시킨다.
		//
		private void InitComboBox() 
		{
			// Index 0 is reserved for None; both the constructor and the OK handler rely on that
			// position.
			paramComboBox.Items.Add( "None" );


			//  Variable 정보 Combo box에 표시
			ArrayList variableArrayList = diagramManager.Variables;
            
			foreach( VariableInfo variableInfo in variableArrayList )
			{
				//	input 값만 변수값 지정 대상이 된다.
				if( VariableTypes.Input.Equals( variableInfo.VariableType ) )
				{
					// Only Input-type variables are offered, and each entry keeps the variable
					// name alongside its display name.
					paramComboBox.Items.Add( new ComboBoxItem( variableInfo.Name, variableInfo.DisplayName ) ); 
				}
			}

			//  Diagram list 정보 표시- Menu Diagram 정보만
			ArrayList diagramList = diagramManager.DiagramList;

			foreach( BaseDiagram diagram in diagramList )
			{
				if( DiagramType.Menu.Equals( diagram.Type ) )
				{
					//  Message storage name는 minetor.arg.0 으로 고정 시킨다.
					paramComboBox.Items.Add( new ComboBoxItem( "minetor.arg.0", COMBO_BOX_TEXT_MENU ) );
					// One menu entry is added no matter how many menu diagrams exist, so the loop
					// stops at the first one.
					break;
				}
			}

			paramComboBox.SelectedIndex = 0;
		}
		
		//
		//	입력한 필드의 유효성을 판단한다.
		//
		private bool IsValidate()
		{
			//	Name은 반드시 입력되어야함
			if( nameTextBox.Text.Length == 0 )
			{
				// Checks run in order: an empty name, then a name that is not only letters and
				// digits, then special characters. The first failure shows a warning and returns
				// false.
				MessageBox.Show( this, 
					"Please enter diagram name",
					"Warning",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning );
				return false;
			}
				//	Name은 영문으로만 입력되어야함
			else if( ! Constant.IsAlphabetNumberSet( nameTextBox.Text ) )
			{
				MessageBox.Show( this, 
					"Diagram name must be set of alphabet or number",
					"Warning",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning );
				return false;
			}
				//  Name에 특수문자 사용 불가능
			else if( Constant.ContainSpecificChar( nameTextBox.Text ) )
			{
				MessageBox.Show( this, 
					"Special character(~, @, #, $, %, ^, &, *, (, ), \\, |, ;, :, <, >, ?, /, +, =) included in the Diagram name!",
					"Warning",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning );
				return false;
			}

			return true;
		}
	
		//
		//  OK Button Click Event
		//
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if( IsValidate() )
			{
				try
				{
					//  파라미터 유효성 검사후 값 변경
					userInputNotifyDiagram.DisplayName = nameTextBox.Text;
					
					// 0 번째는 None이므로
					if( ! ( 0 == paramComboBox.SelectedIndex ) )
					{
						
						// The manager is searched by the visible combo text. A match stores the
						// result of Copy(). Otherwise the menu entry stores a new VariableInfo
						// built from the entry's fixed name. If neither applies, the diagram's
						// variable is left as it was.
						VariableInfo vi = diagramManager.GetVariableFromDisplayName( paramComboBox.Text );
						
						if( ! ( null == vi ) )
						{
							userInputNotifyDiagram.Param.Variable = vi.Copy();
						}
						else if( COMBO_BOX_TEXT_MENU.Equals( paramComboBox.Text ) )
						{
							//  Menu Diagram의 경우는 minetor.arg.0 string을 사용한다.
							userInputNotifyDiagram.Param.Variable = new VariableInfo( ((ComboBoxItem)paramComboBox.SelectedItem).Name );
						}
					}
					else
					{
						//  테이블에서는 arg null값 입력
						userInputNotifyDiagram.Param.Variable = null;
					}

					//  가장 상위 GraphControl에 대해 현재 Graph 정보를 다시 화면에 출력한다.
					userInputNotifyDiagram.Site.Refresh();
					
					// Refresh runs before the form closes, so the graph shows the new name and
					// parameter. If validation fails, the form stays open.
					Close();
				}
				catch( Exception ex )
				{
					// Any exception from the update is written to debug output with its stack
					// trace and then thrown again to the caller.
					System.Diagnostics.Debug.WriteLine( ex.StackTrace );
					throw ex;
				}
			}
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.userInputGroupBox = new System.Windows.Forms.GroupBox();
			this.paramComboBox = new System.Windows.Forms.ComboBox();
			this.paramLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.userInputGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// userInputGroupBox
			// 
			this.userInputGroupBox.Controls.Add(this.paramComboBox);
			this.userInputGroupBox.Controls.Add(this.paramLabel);
			this.userInputGroupBox.Location = new System.Drawing.Point(16, 48);
			this.userInputGroupBox.Name = "userInputGroupBox";
			this.userInputGroupBox.Size = new System.Drawing.Size(280, 62);
			this.userInputGroupBox.TabIndex = 26;
			this.userInputGroupBox.TabStop = false;
			this.userInputGroupBox.Text = "User Input";
			// 
			// paramComboBox
			// 
			this.paramComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.paramComboBox.Location = new System.Drawing.Point(96, 22);
			this.paramComboBox.Name = "paramComboBox";
			this.paramComboBox.Size = new System.Drawing.Size(168, 23);
			this.paramComboBox.TabIndex = 1;
			// 
			// paramLabel
			// 
			this.paramLabel.Location = new System.Drawing.Point(16, 27);
			this.paramLabel.Name = "paramLabel";
			this.paramLabel.Size = new System.Drawing.Size(72, 22);
			this.paramLabel.TabIndex = 21;
			this.paramLabel.Text = "Parameter";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(88, 14);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(200, 21);
			this.nameTextBox.TabIndex = 22;
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(18, 18);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(48, 22);
			this.nameLabel.TabIndex = 25;
			this.nameLabel.Text = "Name";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(161, 129);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 23);
			this.cancelButton.TabIndex = 24;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(70, 129);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 23);
			this.okButton.TabIndex = 23;
			this.okButton.Text = "Ok";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// UserInputNotifyPropEditor
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(314, 164);
			this.Controls.Add(this.userInputGroupBox);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserInputNotifyPropEditor";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Input Notify Diagram";
			this.userInputGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
