/*
 * Drives the property editor forms through their private controls, then checks the diagram fields
 * each editor sets and the VXML that BuildVxml produces afterwards. Most tests use the instance
 * DiagramManager on m_oCanvas. xUnit builds a new class instance for each test, so this state
 * starts fresh every time. Tests that need a project open a real MainForm, answer its New Project
 * dialog, and use that form's own managers. DialogAnswerer answers the modal dialogs, nested file
 * choosers included, so its queued answers must match the order in which the dialogs appear.
 * Cleanup of the project folder, any ivr.ini the test created, and the wave folders runs in
 * finally blocks.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using NetronLight;
using XPTable.Models;
using IVR_Editor.Comm;
using IVR_Editor.Form;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// Diagram 속성 편집기: MainForm이 여는 그대로 열고, 값을 넣고 Ok를 누른 뒤 Diagram과 생성되는 VXML을 본다.
	/// </summary>
	public class EditorTests
	{
		/// <summary>
		/// A new canvas per test instance, so diagrams from one test never reach another.
		/// </summary>
		private GraphControl		m_oCanvas		= new GraphControl();
		private DiagramManager		m_oManager		= null;
		/// <summary>
		/// The unique project folder that FillNewProject types into the New Project dialog and
		/// DeleteProject removes.
		/// </summary>
		private string				m_sProjectDir	= Path.Combine(Path.GetTempPath(), "ivredit_" + Guid.NewGuid().ToString("N"));
		private BaseDiagram			m_oTarget		= null;
		/// <summary>
		/// The ini path next to the running executable. NewProjectMainForm records whether the file
		/// already existed, so DeleteProject removes it only when this test made it.
		/// </summary>
		private string				m_sIni			= Application.StartupPath + "\\ivr.ini";
		private bool				m_bIniExisted	= false;
		/// <summary>
		/// The wave path that ChooseWaveFile types into the file chooser. It stays empty until a
		/// test makes a file, and the Play test's cleanup checks for that.
		/// </summary>
		private string				m_sWave			= "";

		public EditorTests()
		{
			m_oManager		= new DiagramManager(m_oCanvas);
		}

		#region helpers

		/// <summary>
		/// Same create, ID, place, register order as the model tests' helper. The x position is
		/// fixed at 100 and only y varies.
		/// </summary>
		private BaseDiagram AddDiagram(DiagramManager oManager, DiagramType enType, int nY)
		{
			BaseDiagram oDiagram	= oManager.CreateDiagram(enType);
			oDiagram.ID				= oManager.GenDiagramId();
			oDiagram.Location		= new Point(100, nY);
			oManager.RegisterDiagram(oDiagram);
			return oDiagram;
		}

		private static void Link(BaseDiagram oFrom, BaseDiagram oTo)
		{
			// Uses the diagram's own Site, so the helper serves diagrams of MainForm's manager as
			// well as those on m_oCanvas.
			oFrom.Site.AddConnection(oFrom.CBottom, oTo.CTop);
		}

		private static object Control(object oForm, string sName)
		{
			return DialogAnswerer.Field(oForm, sName);
		}

		private static void SetField(object oTarget, string sName, object oValue)
		{
			// Unlike DialogAnswerer.Field, only the runtime type is searched, so the field must be
			// declared on the editor class itself.
			oTarget.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(oTarget, oValue);
		}

		/// <summary>
		/// 편집기의 표에서 sEvent 줄의 대상(둘째 칸)을 정한다.
		/// </summary>
		private static void SetTarget(object oForm, string sTableModel, string sEvent, string sTarget)
		{
			// Rows are matched on the text of their first cell, and the target text is written
			// into the second cell. Every matching row changes; if none matches, nothing changes.
			TableModel oModel	= (TableModel)Control(oForm, sTableModel);
			for ( int i = 0; i < oModel.Rows.Count; i++ )
			{
				if ( oModel.Rows[i].Cells[0].Text == sEvent )
					oModel.Rows[i].Cells[1].Text	= sTarget;
			}
		}

		private static XmlNode Find(XmlDocument oXml, BaseDiagram oDiagram, string sPath)
		{
			// sPath is appended after the id predicate: "" returns the diagram's element itself,
			// "/x" a child, and "//x" any descendant.
			return oXml.SelectSingleNode("//*[@id='" + oDiagram.FullName + "']" + sPath);
		}

		/// <summary>
		/// 마지막 Build에서 Diagram이 받은 오류 (없으면 "")
		/// </summary>
		private static string ErrorsOf(DiagramManager oManager, BaseDiagram oDiagram)
		{
			// Each message is followed by ";". For example, two errors give "A;B;", so comparing
			// with "" asserts that the diagram had none.
			string sErrors		= "";
			foreach ( BuildError oError in oManager.ErrorList )
			{
				if ( oError.DiagramId == oDiagram.ID )
					sErrors		+= oError.Message + ";";
			}
			return sErrors;
		}

		/// <summary>
		/// 주 화면의 Build Error List 내용
		/// </summary>
		private static string ErrorListText(MainForm oMain)
		{
			string sErrors		= "";
			foreach ( ListViewItem oItem in ((ListView)DialogAnswerer.Field(oMain, "m_lvErrorList")).Items )
			{
				// Joins subitems 0 and 2 of each row as "a: b;". The result is used as the
				// assertion message when a project build fails.
				sErrors			+= oItem.SubItems[0].Text + ": " + oItem.SubItems[2].Text + ";";
			}
			return sErrors;
		}

		private void FillNewProject(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Flow";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= m_sProjectDir;
			// OK is clicked only after both text boxes are filled, so the dialog sees the name
			// "Flow" and the temporary path.
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// 새 프로젝트를 연 주 화면
		/// </summary>
		private MainForm NewProjectMainForm()
		{
			// Recorded before MainForm is created, so an ini written by the form or by the new
			// project counts as made by this test.
			m_bIniExisted		= File.Exists(m_sIni);
			MainForm oMain		= new MainForm();
			oMain.Show();
			// The answerer must exist before the menu click, because the click blocks in the modal
			// dialog until FillNewProject closes it. Leaving the using block stops the timer.
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillNewProject)) )
			{
				DialogAnswerer.Click(oMain, "m_miNewProject");
			}
			return oMain;
		}

		/// <summary>
		/// 편집기의 파일 선택 단추로 m_sWave 를 고른다 (새 DialogAnswerer 는 먼저 편집기 자신을 본다).
		/// </summary>
		private void ChooseWave(System.Windows.Forms.Form oDialog)
		{
			// The new answerer has not yet seen the calling dialog, which is still open and modal.
			// Ignore therefore spends its turn on that dialog, and ChooseWaveFile gets the file
			// chooser that opens next.
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ignore), new DialogAnswerer.Answer(ChooseWaveFile)) )
			{
				DialogAnswerer.Click(oDialog, "m_btnSelectFile");
			}
		}

		private void ChooseWaveFile(System.Windows.Forms.Form oDialog)
		{
			// Types m_sWave into the chooser's name box and clicks Open.
			DialogAnswerer.ChooseFiles(oDialog, m_sWave);
		}

		private void ChooseWaveAndCancel(System.Windows.Forms.Form oDialog)
		{
			ChooseWave(oDialog);
			DialogAnswerer.Click(oDialog, "m_btnCancel");
		}

		private void ChooseWaveAndOk(System.Windows.Forms.Form oDialog)
		{
			ChooseWave(oDialog);
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		private string NewWaveFile(string sName)
		{
			// Each wave file gets its own temp folder, so cleanup can delete that folder whole.
			string sDir			= Path.Combine(Path.GetTempPath(), "ivrwav_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sDir);
			string sPath		= Path.Combine(sDir, sName);
			// Four fixed bytes give the file some content. The tests only choose it, copy it and
			// use its name.
			File.WriteAllBytes(sPath, new byte[] { 0x52, 0x49, 0x46, 0x46 });
			return sPath;
		}

		/// <summary>
		/// 새 프로젝트와 (이 test가 만들었으면) ivr.ini를 지운다.
		/// </summary>
		private void DeleteProject()
		{
			// The ini is removed only when it did not exist before NewProjectMainForm ran.
			if ( !m_bIniExisted )
				File.Delete(m_sIni);
			if ( Directory.Exists(m_sProjectDir) )
				Directory.Delete(m_sProjectDir, true);
		}

		#endregion

		/// <summary>
		/// A name containing "?" must raise a warning and leave the display name unchanged. A valid
		/// name must then close the editor with OK and appear as the display attribute in the
		/// build.
		/// </summary>
		[Fact]
		public void BasicEditorRenamesDisconnectAndRejectsBadName()
		{
			BaseDiagram oEnd		= AddDiagram(m_oManager, DiagramType.Disconnect, 100);
			BasicPropEditor oEditor	= new BasicPropEditor(oEnd);
			oEditor.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					((TextBox)Control(oEditor, "m_tbName")).Text	= "Bye?";
					DialogAnswerer.Click(oEditor, "m_btnOk");
					// Texts[0] is the box that the OK answer closed. Its title and message join to
					// start with "Warning: Special character".
					Assert.StartsWith("Warning: Special character", (string)oAnswerer.Texts[0]);
				}
				// After the rejected name, DisplayName still equals FullName.
				Assert.Equal(oEnd.FullName, oEnd.DisplayName);

				((TextBox)Control(oEditor, "m_tbName")).Text	= "Goodbye";
				DialogAnswerer.Click(oEditor, "m_btnOk");
				Assert.Equal(DialogResult.OK, oEditor.DialogResult);
				Assert.Equal("Goodbye", Find(m_oManager.BuildVxml(false), oEnd, "").Attributes["display"].Value);
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		/// <summary>
		/// Needs a real MainForm and project, because the prompt file is copied into the project's
		/// voice folder and appears in the project tree.
		/// </summary>
		[Fact]
		public void MenuEditorSetsPromptAndBranchesAsLabelledLinks()
		{
			MainForm oMain				= NewProjectMainForm();
			string sWave				= NewWaveFile("hello.wav");
			MenuPropEditor oEditor		= null;
			try
			{
				DiagramManager oManager		= (DiagramManager)DialogAnswerer.Field(oMain, "m_oMainDiagramManager");
				ProjectManager oProject		= (ProjectManager)DialogAnswerer.Field(oMain, "m_oMainProjectManager");
				MenuDiagram oMenu			= (MenuDiagram)AddDiagram(oManager, DiagramType.Menu, 100);
				BaseDiagram oEnd			= AddDiagram(oManager, DiagramType.Disconnect, 200);
				BaseDiagram oTransfer		= AddDiagram(oManager, DiagramType.Transfer, 200);

				oEditor						= new MenuPropEditor(oMain, oMenu, oProject);
				oEditor.Show();
				((TextBox)Control(oEditor, "m_tbPromptFilePath")).Text	= sWave;
				// Both the prompt text box and the editor's private original-path field are set to
				// the wave path before OK.
				SetField(oEditor, "m_sOriginalPromptPath", sWave);
				((CheckBox)Control(oEditor, "m_ckBargeIn")).Checked		= true;
				((NumericUpDown)Control(oEditor, "m_numUpTimeout")).Value	= 5;
				// Row "1" targets Transfer and the no-input row targets Disconnect. Each choice
				// must become both a stored ID and a connection labelled with the row's first-cell
				// text.
				SetTarget(oEditor, "m_oTableModel", "1", oTransfer.DisplayName);
				SetTarget(oEditor, "m_oTableModel", Constant.EVENT_DISPLAY_NOINPUT_TEXT, oEnd.DisplayName);
				DialogAnswerer.Click(oEditor, "m_btnOk");

				// The prompt is stored as the file name without its extension.
				Assert.Equal("hello", oMenu.Prompt);
				Assert.True(oMenu.PromptBargeIn);
				Assert.Equal(5, oMenu.Timeout);
				Assert.Equal(oEnd.ID, oMenu.Event.NoinputDiagramId);
				// The digit branch is kept as a condition holding NextDiagramId, while no-input is
				// kept on the Event.
				Assert.Equal(oTransfer.ID, ((BranchConditon)oMenu.BranchConditionSet[0]).NextDiagramId);
				Assert.Equal("1", oTransfer.CTop.AttachedConnectors[0].Connection.Text);
				Assert.Equal(Constant.EVENT_DISPLAY_NOINPUT_TEXT, oEnd.CTop.AttachedConnectors[0].Connection.Text);
				Assert.True(File.Exists(Path.Combine(oProject.VoiceDirPath, "hello.wav")));
				Assert.True(oProject.IsContainVoiceFile("hello"));
				TreeView oTree				= (TreeView)DialogAnswerer.Field(oMain, "m_tvProjectView");
				// The copied voice file is the node three levels down from the first root node of
				// the project tree.
				Assert.Equal("hello.wav", oTree.Nodes[0].Nodes[0].Nodes[0].Text);

				XmlDocument oXml			= oManager.BuildVxml(false);
				// A branch is written as a goto element, and no-input as an element inside
				// noinput. Both carry a next attribute of "#" plus the target's FullName.
				Assert.NotNull(Find(oXml, oMenu, "//*[local-name()='goto'][@next='#" + oTransfer.FullName + "']"));
				Assert.NotNull(Find(oXml, oMenu, "//*[local-name()='noinput']//*[@next='#" + oEnd.FullName + "']"));
			}
			finally
			{
				if ( oEditor != null )
					oEditor.Dispose();
				oMain.Dispose();
				DeleteProject();
				Directory.Delete(Path.GetDirectoryName(sWave), true);
			}
		}

		/// <summary>
		/// Picks the Ok target through the grid's own drop-down and sets six digits. It then checks
		/// the stored ID, the labelled link and the built field, and finally deletes the target to
		/// see how the link is written.
		/// </summary>
		[Fact]
		public void GetNumEditorTargetChosenInTableComboBecomesOkLink()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			BaseDiagram oEnd			= AddDiagram(m_oManager, DiagramType.Disconnect, 200);
			Link(oStart, oGetNum);
			GetNumPropEditor oEditor	= new GetNumPropEditor(null, oGetNum, new ProjectManager());
			oEditor.Show();
			try
			{
				// the user clicks the target cell of the "Ok" row and picks the diagram from the drop-down
				DataGridView oGrid			= (DataGridView)((Table)Control(oEditor, "m_oBranchList")).Controls[0];
				// OnCellClick is protected, so it is invoked by reflection on column 1, row 0, the
				// target cell of the Ok row, as a mouse click would.
				oGrid.GetType().GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(oGrid, new object[] { new DataGridViewCellEventArgs(1, 0) });
				System.Windows.Forms.ComboBox oDropDown	= null;
				// The drop-down is the one visible combo box among the grid's child controls.
				foreach ( System.Windows.Forms.Control oChild in oGrid.Controls )
				{
					if ( oChild is System.Windows.Forms.ComboBox && oChild.Visible )
						oDropDown				= (System.Windows.Forms.ComboBox)oChild;
				}
				// The first entry is "None", and the Start diagram is not offered as a target.
				Assert.Equal("None", oDropDown.Items[0]);
				Assert.False(oDropDown.Items.Contains(oStart));
				oDropDown.SelectedItem		= oEnd;
				// Setting SelectedItem does not raise SelectionChangeCommitted, which WinForms
				// raises only for user changes, so the event is invoked by reflection to commit
				// the choice to the cell.
				oDropDown.GetType().GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(oDropDown, new object[] { EventArgs.Empty });
				oDropDown.DroppedDown		= false;
				((NumericUpDown)Control(oEditor, "m_numUpInputDigit")).Value	= 6;
				// a prompt file chosen is the diagram's only when Ok is pressed
				m_sWave						= NewWaveFile("hello.wav");
				// The editor was opened with Show, not as a modal dialog, so the answerer skips
				// it. The only queued answer then goes to the file chooser.
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseWaveFile)) )
				{
					DialogAnswerer.Click(oEditor, "m_btnSelectFile");
				}
				// The chosen file's folder is removed before OK, and the diagram's
				// OriginalPromptPath must still be empty at this point.
				Directory.Delete(Path.GetDirectoryName(m_sWave), true);
				Assert.Equal("", oGetNum.OriginalPromptPath);
				DialogAnswerer.Click(oEditor, "m_cmiReset");
				DialogAnswerer.Click(oEditor, "m_btnOk");

				Assert.Equal(oEnd.ID, oGetNum.OKDiagramId);
				Assert.Equal("Ok", oEnd.CTop.AttachedConnectors[0].Connection.Text);
				XmlDocument oXml			= m_oManager.BuildVxml(false);
				// The spinner value 6 appears in the built field's type as "digit?length=6".
				Assert.Equal("digit?length=6", Find(oXml, oGetNum, "//*[local-name()='field']").Attributes["type"].Value);
				Assert.NotNull(Find(oXml, oGetNum, "//*[local-name()='filled']//*[@next='#" + oEnd.FullName + "']"));

				// the Ok target is deleted: the project is still saved, the link left undefined
				m_oCanvas.SelectShape(oEnd);
				m_oCanvas.OnDelete(this, EventArgs.Empty);
				m_oManager.RemoveDiagram(oEnd);
				oXml						= m_oManager.BuildVxml(false);
				Assert.NotNull(Find(oXml, oGetNum, "//*[local-name()='filled']//*[@next='#NotDefined_-1']"));
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		[Fact]
		public void TransferEditorDestinationIsNumberOrInputVariable()
		{
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			TransferDiagram oTransfer	= (TransferDiagram)AddDiagram(m_oManager, DiagramType.Transfer, 200);
			TransferPropEditor oEditor	= new TransferPropEditor(oTransfer);
			oEditor.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					((TextBox)Control(oEditor, "m_tbStaticDest")).Text	= "12a";
					DialogAnswerer.Click(oEditor, "m_btnOk");
					Assert.Equal("Warning: Only a numeric value or #,* character permitted in the transfer destination number", oAnswerer.Texts[0]);
				}

				((RadioButton)Control(oEditor, "m_rbDynamicDest")).Checked			= true;
				((System.Windows.Forms.ComboBox)Control(oEditor, "m_cbDestVariable")).SelectedIndex	= 1;
				DialogAnswerer.Click(oEditor, "m_btnOk");

				// Entry 1 of the variable combo is expected to be this GetNumber diagram's input
				// variable, the only input diagram added here.
				string sVariable			= VariableManager.GetInputVariableName(oGetNum.ID);
				Assert.Equal(TransferDiagram.DestinationType.Dynamic, oTransfer.DestType);
				Assert.Equal(sVariable, oTransfer.Param.Variable.Name);
				XmlDocument oXml			= m_oManager.BuildVxml(false);
				Assert.Equal(sVariable, Find(oXml, oTransfer, "/*[local-name()='transfer']").Attributes["dest"].Value);
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		/// <summary>
		/// The target list must leave out Start and the Goto itself. The chosen Menu's ID is stored
		/// and becomes the goto element's next attribute.
		/// </summary>
		[Fact]
		public void GotoEditorTargetIsTheGeneratedGoto()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			BaseDiagram oMenu			= AddDiagram(m_oManager, DiagramType.Menu, 100);
			GotoDiagram oGoto			= (GotoDiagram)AddDiagram(m_oManager, DiagramType.Goto, 200);
			GotoPropEditor oEditor		= new GotoPropEditor(oGoto);
			oEditor.Show();
			try
			{
				System.Windows.Forms.ComboBox oTargets	= (System.Windows.Forms.ComboBox)Control(oEditor, "m_cbTargetDiagram");
				Assert.False(oTargets.Items.Contains(oStart));
				Assert.False(oTargets.Items.Contains(oGoto));
				oTargets.SelectedItem		= oMenu;
				DialogAnswerer.Click(oEditor, "m_btnOk");

				Assert.Equal(oMenu.ID, oGoto.TargetDiagramId);
				XmlDocument oXml			= m_oManager.BuildVxml(false);
				Assert.Equal("#" + oMenu.FullName, Find(oXml, oGoto, "/*[local-name()='goto']").Attributes["next"].Value);
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		/// <summary>
		/// Answers the play item dialog by selecting the combo entry whose Name equals m_oTarget's
		/// input variable, clearing barge-in and clicking OK. If no entry matches, the selection
		/// stays as it was.
		/// </summary>
		private void ChooseInputVariable(System.Windows.Forms.Form oDialog)
		{
			System.Windows.Forms.ComboBox oVariables	= (System.Windows.Forms.ComboBox)Control(oDialog, "m_cbVariable");
			for ( int i = 0; i < oVariables.Items.Count; i++ )
			{
				if ( ((ComboBoxItem)oVariables.Items[i]).Name == VariableManager.GetInputVariableName(m_oTarget.ID) )
					oVariables.SelectedIndex	= i;
			}
			((CheckBox)Control(oDialog, "m_ckBargeIn")).Checked	= false;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// Part one edits an audio library item to play the GetNumber input variable and checks a
		/// full project build. Part two adds a file item, cancels and then confirms a wave choice,
		/// and checks that the play list survives a failed update of the project copy.
		/// </summary>
		[Fact]
		public void PlayEditorAudioLibraryItemBuilds()
		{
			MainForm oMain				= NewProjectMainForm();
			PlayPropEditor oEditor		= null;
			try
			{
				DiagramManager oManager		= (DiagramManager)DialogAnswerer.Field(oMain, "m_oMainDiagramManager");
				ProjectManager oProject		= (ProjectManager)DialogAnswerer.Field(oMain, "m_oMainProjectManager");
				// A new project starts with a Start diagram at index 0 of DiagramList.
				BaseDiagram oStart			= (BaseDiagram)oManager.DiagramList[0];
				m_oTarget					= AddDiagram(oManager, DiagramType.GetNumber, 100);
				PlayDiagram oPlay			= (PlayDiagram)AddDiagram(oManager, DiagramType.Play, 200);
				BaseDiagram oEnd			= AddDiagram(oManager, DiagramType.Disconnect, 300);
				GetNumDiagram oGetNum		= (GetNumDiagram)m_oTarget;
				Link(oStart, oGetNum);
				Link(oPlay, oEnd);
				// All three GetNumber outcomes point to Play, both by ID and by labelled
				// connection, so the project build finds every branch set.
				oGetNum.OKDiagramId				= oPlay.ID;
				oGetNum.Event.NoinputDiagramId	= oPlay.ID;
				oGetNum.Event.NomatchDiagramId	= oPlay.ID;
				oGetNum.SetEventConnection(oPlay, "Ok");
				oGetNum.SetEventConnection(oPlay, Constant.EVENT_DISPLAY_NOINPUT_TEXT);
				oGetNum.SetEventConnection(oPlay, Constant.EVENT_DISPLAY_NOMATCH_TEXT);
				// an audio library item comes from a loaded index.sav (<audio expr=...>)
				oPlay.PlayList.Add(new PlayInfo(PlayInfo.PlayType.AudioLibrary));

				oEditor						= new PlayPropEditor(oMain, oPlay, oProject);
				oEditor.Show();
				ListView oList				= (ListView)Control(oEditor, "m_lvPlayList");
				oList.Items[0].Selected		= true;
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseInputVariable)) )
				{
					// The private double-click handler is called through reflection with the list
					// as sender. It opens the item dialog for the selected row 0, which
					// ChooseInputVariable answers.
					DialogAnswerer.Call(oEditor, "m_lvPlayList_DoubleClick", oList, EventArgs.Empty);
				}
				string sVariable			= VariableManager.GetInputVariableName(m_oTarget.ID);
				Assert.Equal(sVariable, oList.Items[0].SubItems[1].Text);
				// The barge-in column shows "False" because the dialog cleared the check box.
				Assert.Equal("False", oList.Items[0].SubItems[2].Text);
				DialogAnswerer.Click(oEditor, "m_btnOk");

				// BuildProject writes index.vxml into the project's document folder. If it fails,
				// the error list text becomes the assertion message.
				Assert.True(oMain.BuildProject(), ErrorListText(oMain));
				XmlDocument oXml			= new XmlDocument();
				oXml.Load(Path.Combine(oProject.DocDirPath, "index.vxml"));
				XmlNode oPrompt				= Find(oXml, oPlay, "/*[local-name()='prompt']");
				Assert.Equal("false", oPrompt.Attributes["bargein"].Value);
				// The prompt's first child carries the variable name as its expr, and bargein is
				// written in lower case.
				Assert.Equal(sVariable, oPrompt.FirstChild.Attributes["expr"].Value);

				// a file item: a file chosen and then cancelled is not kept;
				// a failed update of the project's copy (its voice folder is gone) keeps the whole play list
				m_sWave						= NewWaveFile("hello.wav");
				Assert.True(oProject.AddAudioFileToProject(m_sWave));
				Directory.Delete(oProject.VoiceDirPath, true);
				// The file item is added to the diagram before the new editor is created, so it
				// appears at row 1.
				oPlay.PlayList.Add(new PlayInfo(PlayInfo.PlayType.File));
				oEditor.Dispose();
				oEditor						= new PlayPropEditor(oMain, oPlay, oProject);
				oEditor.Show();
				oList						= (ListView)Control(oEditor, "m_lvPlayList");
				oList.Items[1].Selected		= true;
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseWaveAndCancel)) )
				{
					DialogAnswerer.Call(oEditor, "m_lvPlayList_DoubleClick", oList, EventArgs.Empty);
				}
				// After Cancel, the file item's OriginalSourcePath is still empty.
				Assert.Equal("", ((PlayInfo)oList.Items[1].Tag).OriginalSourcePath);
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseWaveAndOk)) )
				{
					DialogAnswerer.Call(oEditor, "m_lvPlayList_DoubleClick", oList, EventArgs.Empty);
				}
				// OK is expected to raise two dialogs: a question answered Yes, then a box closed
				// with Ok whose title makes Texts[1] start with "Error: ".
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Yes), new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					DialogAnswerer.Click(oEditor, "m_btnOk");
					Assert.StartsWith("Error: ", (string)oAnswerer.Texts[1]);
				}
				// Both items remain after the error, and the file item's Source is the name
				// without its extension.
				Assert.Equal(2, oPlay.PlayList.Count);
				Assert.Equal("hello", ((PlayInfo)oPlay.PlayList[1]).Source);
			}
			finally
			{
				if ( oEditor != null )
					oEditor.Dispose();
				oMain.Dispose();
				DeleteProject();
				// m_sWave is set only when the second part was reached, so its folder is deleted
				// only then.
				if ( m_sWave.Length > 0 )
					Directory.Delete(Path.GetDirectoryName(m_sWave), true);
			}
		}

		/// <summary>
		/// Chooses system API entry 1, binds its parameter to the GetNumber input and its TRUE
		/// result to Disconnect, and checks the build, the reopened branch table and the variables
		/// left after deletion.
		/// </summary>
		[Fact]
		public void ProcessingEditorParameterAndResultBranch()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			CallApiDiagram oApi			= (CallApiDiagram)AddDiagram(m_oManager, DiagramType.Processing, 200);
			BaseDiagram oEnd			= AddDiagram(m_oManager, DiagramType.Disconnect, 300);
			Link(oStart, oGetNum);
			Link(oGetNum, oApi);
			CallAPIPropEditor oEditor	= new CallAPIPropEditor(oApi);
			oEditor.Show();
			try
			{
				((System.Windows.Forms.ComboBox)Control(oEditor, "m_cbSystemAPIList")).SelectedIndex	= 1;
				// A variable is chosen in the tables by its diagram's display name followed by
				// "(Input)".
				SetTarget(oEditor, "m_oParamTableModel", "Phone Nubmer", oGetNum.DisplayName + "(Input)");
				SetTarget(oEditor, "m_oBranchTableModel", "TRUE", oEnd.DisplayName);
				DialogAnswerer.Click(oEditor, "m_btnOk");

				Assert.Equal("TransferValidator::isValid", oApi.APIInfo.Name);
				Assert.Equal(VariableManager.GetInputVariableName(oGetNum.ID), ((APIParam)oApi.APIInfo.ParamList[0]).Variable.Name);
				Assert.Equal("TRUE", oEnd.CTop.AttachedConnectors[0].Connection.Text);
				m_oManager.BuildVxml(true);
				Assert.Equal("", ErrorsOf(m_oManager, oApi));
				oEditor.Dispose();

				// only the later event has a target: reopened, it stays on its own row
				oEditor						= new CallAPIPropEditor(oApi);
				oEditor.Show();
				// TRUE is set back to "None" and FALSE to the end diagram, so the reopened table
				// must read "None;" followed by the end's display name and ";".
				SetTarget(oEditor, "m_oBranchTableModel", "TRUE", "None");
				SetTarget(oEditor, "m_oBranchTableModel", "FALSE", oEnd.DisplayName);
				DialogAnswerer.Click(oEditor, "m_btnOk");
				oEditor.Dispose();
				oEditor						= new CallAPIPropEditor(oApi);
				oEditor.Show();
				Assert.Equal("None;" + oEnd.DisplayName + ";", Targets(oEditor, "m_oBranchTableModel"));

				// deleting the diagram removes its result variables
				m_oCanvas.SelectShape(oApi);
				m_oCanvas.OnDelete(this, EventArgs.Empty);
				m_oManager.RemoveDiagram(oApi);
				foreach ( VariableInfo oVariable in m_oManager.Variables )
					Assert.NotEqual(oApi.ID, oVariable.OwnerDiagramId);
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		[Fact]
		public void RadiusEditorAuthenticationBuildsWithoutErrors()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			RadiusDiagram oRadius		= (RadiusDiagram)AddDiagram(m_oManager, DiagramType.Radius, 200);
			BaseDiagram oOk				= AddDiagram(m_oManager, DiagramType.Disconnect, 300);
			BaseDiagram oFail			= AddDiagram(m_oManager, DiagramType.Disconnect, 300);
			Link(oStart, oGetNum);
			Link(oGetNum, oRadius);
			// API entry 2 is selected, whose parameter rows include the default language and the
			// card number, with OK and FAIL branches.
			RadiusPropEditor oEditor	= OpenRadiusEditor(oRadius, 2);
			try
			{
				SetTarget(oEditor, "m_oParamTableModel", "Default language", "English");
				SetTarget(oEditor, "m_oParamTableModel", "Card Number", oGetNum.DisplayName + "(Input)");
				SetTarget(oEditor, "m_oBranchTableModel", "OK", oOk.DisplayName);
				SetTarget(oEditor, "m_oBranchTableModel", "FAIL", oFail.DisplayName);
				DialogAnswerer.Click(oEditor, "m_btnOk");

				Assert.Equal("OK", oOk.CTop.AttachedConnectors[0].Connection.Text);
				Assert.Equal("FAIL", oFail.CTop.AttachedConnectors[0].Connection.Text);
				XmlDocument oXml			= m_oManager.BuildVxml(true);
				Assert.Equal("", ErrorsOf(m_oManager, oRadius));
				// The GetNumber input variable must appear as an expr attribute somewhere inside
				// the Radius element.
				Assert.NotNull(Find(oXml, oRadius, "//*[@expr='" + VariableManager.GetInputVariableName(oGetNum.ID) + "']"));
			}
			finally
			{
				oEditor.Dispose();
			}
		}

		/// <summary>
		/// 표의 둘째 칸들 ("a;b;c;")
		/// </summary>
		private static string Targets(object oForm, string sTableModel)
		{
			// Collects the second cell of each row, each followed by ";". For example, two rows
			// give "a;b;".
			string sTargets		= "";
			TableModel oModel	= (TableModel)Control(oForm, sTableModel);
			for ( int i = 0; i < oModel.Rows.Count; i++ )
			{
				sTargets		+= oModel.Rows[i].Cells[1].Text + ";";
			}
			return sTargets;
		}

		private static RadiusPropEditor OpenRadiusEditor(RadiusDiagram oRadius, int nAPI)
		{
			RadiusPropEditor oEditor	= new RadiusPropEditor(oRadius);
			oEditor.Show();
			// Zero keeps whatever API the diagram already holds, which is how the editors for
			// loaded diagrams are opened.
			if ( nAPI > 0 )
				((System.Windows.Forms.ComboBox)Control(oEditor, "m_cbSystemAPIList")).SelectedIndex	= nAPI;
			return oEditor;
		}

		/// <summary>
		/// Sets up an authentication diagram with API 2 and a balance diagram with API 4 that reads
		/// the first diagram's results. It saves them, loads them into a new manager, reopens both
		/// editors, and requires the rebuilt XML to match the saved XML exactly.
		/// </summary>
		[Fact]
		public void RadiusDiagramsOfAnOpenedProjectKeepParametersAndPaymentType()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			RadiusDiagram oAuthen		= (RadiusDiagram)AddDiagram(m_oManager, DiagramType.Radius, 200);
			RadiusDiagram oBalance		= (RadiusDiagram)AddDiagram(m_oManager, DiagramType.Radius, 300);
			BaseDiagram oEnd			= AddDiagram(m_oManager, DiagramType.Disconnect, 400);
			BaseDiagram oFail			= AddDiagram(m_oManager, DiagramType.Disconnect, 400);
			Link(oStart, oGetNum);
			Link(oGetNum, oAuthen);
			Link(oBalance, oEnd);
			string sInput				= oGetNum.DisplayName + "(Input)";

			// Postpaid and vendor entry 2 are chosen, and both the account and the pin parameters
			// take the GetNumber input.
			RadiusPropEditor oEditor	= OpenRadiusEditor(oAuthen, 2);
			((RadioButton)Control(oEditor, "m_rbPostpaid")).Checked	= true;
			SetTarget(oEditor, "m_oParamTableModel", "Default language", "English");
			SetTarget(oEditor, "m_oParamTableModel", "Account Nubmer", sInput);
			SetTarget(oEditor, "m_oParamTableModel", "Pin Nubmer", sInput);
			((System.Windows.Forms.ComboBox)Control(oEditor, "m_cbVendor")).SelectedIndex	= 2;
			SetTarget(oEditor, "m_oBranchTableModel", "OK", oBalance.DisplayName);
			SetTarget(oEditor, "m_oBranchTableModel", "FAIL", oFail.DisplayName);
			DialogAnswerer.Click(oEditor, "m_btnOk");
			oEditor.Dispose();
			string sAuthen				= oAuthen.DisplayName;
			oEditor						= OpenRadiusEditor(oBalance, 4);
			// Result variables of the authentication diagram are offered under its display name
			// plus "(Language)", "(Currency)" and "(Balance)".
			SetTarget(oEditor, "m_oParamTableModel", "Language", sAuthen + "(Language)");
			SetTarget(oEditor, "m_oParamTableModel", "Currency", sAuthen + "(Currency)");
			SetTarget(oEditor, "m_oParamTableModel", "Balance", sAuthen + "(Balance)");
			DialogAnswerer.Click(oEditor, "m_btnOk");
			oEditor.Dispose();
			// A GUID-named file in the temp folder, deleted in the finally block.
			string sSav					= Path.Combine(Path.GetTempPath(), "ivrsav_" + Guid.NewGuid().ToString("N"));
			XmlDocument oSaved			= m_oManager.BuildVxml(false);
			oSaved.Save(sSav);

			// File > Open: the Radius diagrams come back from index.sav
			DiagramManager oLoaded		= new DiagramManager(new GraphControl());
			try
			{
				oLoaded.LoadVxml(sSav);
				// API 0 leaves the loaded choice in place. The balance editor is checked first,
				// then the authentication editor with its payment type, parameters and branches.
				oEditor						= OpenRadiusEditor((RadiusDiagram)oLoaded.GetDiagram(oBalance.ID), 0);
				Assert.Equal(sAuthen + "(Language);" + sAuthen + "(Currency);" + sAuthen + "(Balance);",
					Targets(oEditor, "m_oParamTableModel"));
				DialogAnswerer.Click(oEditor, "m_btnOk");
				oEditor.Dispose();
				oEditor						= OpenRadiusEditor((RadiusDiagram)oLoaded.GetDiagram(oAuthen.ID), 0);
				Assert.True(((RadioButton)Control(oEditor, "m_rbPostpaid")).Checked);
				Assert.Equal("English;" + sInput + ";" + sInput + ";", Targets(oEditor, "m_oParamTableModel"));
				Assert.Equal(oBalance.DisplayName + ";" + oFail.DisplayName + ";", Targets(oEditor, "m_oBranchTableModel"));
				DialogAnswerer.Click(oEditor, "m_btnOk");
				oEditor.Dispose();

				XmlDocument oXml			= oLoaded.BuildVxml(true);
				// After both editors were reopened and closed with OK, the OuterXml of each
				// diagram must equal the saved one character for character, with no build errors.
				Assert.Equal(Find(oSaved, oAuthen, "").OuterXml, Find(oXml, oAuthen, "").OuterXml);
				Assert.Equal(Find(oSaved, oBalance, "").OuterXml, Find(oXml, oBalance, "").OuterXml);
				Assert.Equal("", ErrorsOf(oLoaded, oLoaded.GetDiagram(oAuthen.ID)) + ErrorsOf(oLoaded, oLoaded.GetDiagram(oBalance.ID)));
			}
			finally
			{
				File.Delete(sSav);
			}
		}

		/// <summary>
		/// Binds the called party to the GetNumber input and the normal disconnect branch to
		/// Disconnect, checks that user notify sounds out of order are refused, then builds with
		/// the default notify sound.
		/// </summary>
		[Fact]
		public void CallConnectEditorBuildsWithItsConstantNotifyTime()
		{
			BaseDiagram oStart			= AddDiagram(m_oManager, DiagramType.Start, 10);
			GetNumDiagram oGetNum		= (GetNumDiagram)AddDiagram(m_oManager, DiagramType.GetNumber, 100);
			CallConnectDiagram oConnect	= (CallConnectDiagram)AddDiagram(m_oManager, DiagramType.CallConnect, 200);
			BaseDiagram oEnd			= AddDiagram(m_oManager, DiagramType.Disconnect, 300);
			Link(oStart, oGetNum);
			Link(oGetNum, oConnect);
			CallConnectPropEditor oEditor	= new CallConnectPropEditor(null, oConnect, new ProjectManager());
			oEditor.Show();
			try
			{
				System.Windows.Forms.ComboBox oCalled	= (System.Windows.Forms.ComboBox)Control(oEditor, "m_cbCalledParty");
				oCalled.SelectedIndex		= 1;
				// Entry 1 of the called-party combo is expected to be the GetNumber input
				// variable.
				Assert.Equal(VariableManager.GetInputVariableName(oGetNum.ID), ((ComboBoxItem)oCalled.SelectedItem).Name);
				SetTarget(oEditor, "m_oBranchTableModel", "Normal disconnect", oEnd.DisplayName);

				// user notify sounds 1 and 3 with 2 left empty are refused
				((RadioButton)Control(oEditor, "m_rbUserNotifySound")).Checked	= true;
				TableModel oSounds			= (TableModel)Control(oEditor, "m_oNotifyTableModel");
				// Rows are zero-based, so rows 0 and 2 are sounds 1 and 3.
				oSounds.Rows[0].Cells[1].Text	= "hello";
				oSounds.Rows[2].Cells[1].Text	= "bye";
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					DialogAnswerer.Click(oEditor, "m_btnOk");
					Assert.Equal("Warning: Notify sound user specified must be set in order", oAnswerer.Texts[0]);
				}
				((RadioButton)Control(oEditor, "m_rbDefaultNotifySound")).Checked	= true;
				DialogAnswerer.Click(oEditor, "m_btnOk");

				Assert.Equal("Normal disconnect", oEnd.CTop.AttachedConnectors[0].Connection.Text);
				m_oManager.BuildVxml(true);
				Assert.Equal("", ErrorsOf(m_oManager, oConnect));
			}
			finally
			{
				oEditor.Dispose();
			}
		}
	}
}
