/*
 * Drives the editor's main window in-process through its menu items and checks the files on disk,
 * the project tree, the diagram manager and the window title. Each test shows a MainForm and
 * clicks its menu items and buttons through DialogAnswerer.Click. The modal dialogs those clicks
 * open are answered by the delegates given to a DialogAnswerer, listed in the order the dialogs
 * are expected to appear. Private form fields are reached by name through DialogAnswerer.Field, so
 * renaming one of those fields breaks these tests. Per-test temp folders and the shared ivr.ini
 * beside the application are removed in finally blocks.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Silver.UI;
using NetronLight;
using IVR_Editor.Comm;
using IVR_Editor.Form;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// 주 화면에서 시작하는 작업들
	/// </summary>
	public class MainFormTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own unique project
		/// folder, which Cleanup deletes.
		/// </summary>
		private string m_sProjectDir	= Path.Combine(Path.GetTempPath(), "ivrmain_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Save As target, kept apart from the project folder so the test can check that both the
		/// original and the copy exist.
		/// </summary>
		private string m_sCopyDir		= Path.Combine(Path.GetTempPath(), "ivrcopy_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Kept in a field so that Cleanup can dispose the form even when an assertion throws.
		/// </summary>
		private MainForm m_oMain		= null;
		/// <summary>
		/// Written by ReadAbout while the About dialog is open and read after the dialog closes.
		/// </summary>
		private string m_sAboutVersion	= null;

		/// <summary>
		/// Answers the new-project dialog with the name Flow and the per-test folder. The title and
		/// tree assertions expect that name.
		/// </summary>
		private void FillNewProject(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Flow";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= m_sProjectDir;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// Answers the Save As dialog with the name Copy and the separate copy folder.
		/// </summary>
		private void FillSaveAs(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Copy";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= m_sCopyDir;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// Answers the project properties dialog with a new name and a description, which the test
		/// later looks for in the saved project file.
		/// </summary>
		private void FillProjectProperties(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Renamed";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectDesc")).Text	= "second flow";
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// File > Open의 OpenFileDialog (Mono에서는 FileDialog가 띄우는 Form): 파일 이름을 적고 Open을 누른다.
		/// </summary>
		private void ChooseProjectFile(System.Windows.Forms.Form oDialog)
		{
			// The combo box and the button are reached through the OpenFileDialog object held by
			// the main form, not through the form passed in.
			OpenFileDialog oFileDlg	= (OpenFileDialog)DialogAnswerer.Field(m_oMain, "m_oProjectLoadDlg");
			((ComboBox)DialogAnswerer.Field(oFileDlg, "fileNameComboBox")).Text	= ProjectFile;
			((Button)DialogAnswerer.Field(oFileDlg, "openSaveButton")).PerformClick();
		}

		private void ReadAbout(System.Windows.Forms.Form oDialog)
		{
			// Prefixes the dialog's type name so the assertion also checks which form opened,
			// giving "AboutInfoFrm " followed by the label text.
			m_sAboutVersion		= oDialog.GetType().Name + " " + ((Label)DialogAnswerer.Field(oDialog, "m_lvVersion")).Text;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// 새 프로젝트(Flow)를 연 주 화면
		/// </summary>
		private MainForm ShowWithNewProject()
		{
			m_oMain				= new MainForm();
			m_oMain.Show();
			// Created before the click so the dialog the click opens is answered with
			// FillNewProject.
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillNewProject)) )
			{
				DialogAnswerer.Click(m_oMain, "m_miNewProject");
			}
			return m_oMain;
		}

		/// <summary>
		/// Adds a diagram the way the editor does: an id from GenDiagramId, then RegisterDiagram. A
		/// new project already holds a Start diagram, so the first Play added here is expected as
		/// Play_2.
		/// </summary>
		private BaseDiagram AddDiagram(DiagramType enType, int nX, int nY)
		{
			DiagramManager oDiagrams	= (DiagramManager)DialogAnswerer.Field(m_oMain, "m_oMainDiagramManager");
			BaseDiagram oDiagram		= oDiagrams.CreateDiagram(enType);
			oDiagram.ID					= oDiagrams.GenDiagramId();
			oDiagram.Location			= new Point(nX, nY);
			oDiagrams.RegisterDiagram(oDiagram);
			return oDiagram;
		}

		/// <summary>
		/// Returns the first diagram of the given type in list order, or null when the list has
		/// none.
		/// </summary>
		private static BaseDiagram FindDiagram(DiagramManager oDiagrams, DiagramType enType)
		{
			foreach ( BaseDiagram oDiagram in oDiagrams.DiagramList )
			{
				if ( oDiagram.Type == enType )
					return oDiagram;
			}
			return null;
		}

		/// <summary>
		/// SetProjectGUI는 Close 뒤에 BeginInvoke로 늦게 도착한다.
		/// </summary>
		private static void WaitForTitle(MainForm oMain, string sTitle)
		{
			// Polls at most 100 times with 20 ms sleeps, about two seconds, pumping messages so
			// the posted title update can run. On timeout it returns quietly, and the caller's
			// next assertion reports the failure.
			for ( int i = 0; i < 100 && oMain.Text != sTitle; i++ )
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		private string ProjectFile
		{
			// The project file is named after the folder's last segment. For /tmp/ivrmain_ab12 it
			// is /tmp/ivrmain_ab12/ivrmain_ab12.prj.
			get { return Path.Combine(m_sProjectDir, Path.GetFileName(m_sProjectDir) + ".prj"); }
		}

		/// <summary>
		/// Every step checks first, so it works whether or not the test got as far as creating the
		/// form and the folders.
		/// </summary>
		private void Cleanup()
		{
			if ( m_oMain != null && !m_oMain.IsDisposed )
				m_oMain.Dispose();
			if ( Directory.Exists(m_sProjectDir) )
				Directory.Delete(m_sProjectDir, true);
			if ( Directory.Exists(m_sCopyDir) )
				Directory.Delete(m_sCopyDir, true);
		}

		[Fact]
		public void StartShowsToolboxAndWritesDefaultSettings()
		{
			// ivr.ini sits beside the application and is shared by every test that touches it.
			// Deleting it first makes MainForm start from defaults and write them out.
			string sIni			= Application.StartupPath + "\\ivr.ini";
			File.Delete(sIni);
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				ToolBox oToolBox	= (ToolBox)DialogAnswerer.Field(oMain, "m_oToolBox");
				Assert.Equal(DiagramType.Unkown, oToolBox[0].SelectedItem.Object);
				// Index 7 of the first toolbox tab is expected to hold Disconnect.
				oToolBox[0].SelectedItemIndex	= 7;
				Assert.Equal(DiagramType.Disconnect, oToolBox[0].SelectedItem.Object);
				Assert.IsType<TreeView>(oToolBox[1].Control);
				// The default FTP port is written to the new ivr.ini during startup.
				Assert.Contains("FtpPort=21", File.ReadAllText(sIni));
			}
			finally
			{
				oMain.Dispose();
				File.Delete(sIni);
			}
		}

		[Fact]
		public void NewProjectMakesFoldersTreeAndStartDiagram()
		{
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillNewProject)) )
				{
					DialogAnswerer.Click(oMain, "m_miNewProject");
				}
				Assert.True(File.Exists(Path.Combine(m_sProjectDir, Path.GetFileName(m_sProjectDir) + ".prj")));
				TreeView oTree			= (TreeView)DialogAnswerer.Field(oMain, "m_tvProjectView");
				Assert.Equal("Flow", oTree.Nodes[0].Text);
				DiagramManager oDiagrams	= (DiagramManager)DialogAnswerer.Field(oMain, "m_oMainDiagramManager");
				// A new project starts with a Start diagram first in the diagram list.
				Assert.Equal(DiagramType.Start, ((BaseDiagram)oDiagrams.DiagramList[0]).Type);
				Assert.Equal("Smart IVR Editor [Flow]", oMain.Text);
			}
			finally
			{
				oMain.Dispose();
				Directory.Delete(m_sProjectDir, true);
			}
		}

		[Fact]
		public void StartReadsExistingSettings()
		{
			string sIni			= Application.StartupPath + "\\ivr.ini";
			// Every Transfer key gets a non-default value, so each property checked below proves
			// that it was read from the file at startup.
			File.WriteAllText(sIni, "[Transfer]\nHost=127.0.0.2\nPort=8080\nId=ivr\nPass=secret\nHttpId=admin\nHttpPass=adminpw\nUseHttpAuth=False\nFtpPort=2121\n");
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				ProjectManager oProject	= (ProjectManager)DialogAnswerer.Field(oMain, "m_oMainProjectManager");
				Assert.Equal("127.0.0.2", oProject.TransferIP);
				Assert.Equal(8080, oProject.TransferPort);
				Assert.Equal("secret", oProject.TransferPass);
				Assert.Equal("adminpw", oProject.HttpPass);
				Assert.False(oProject.UseHttpAuth);
				Assert.Equal(2121, oProject.FTPPort);
			}
			finally
			{
				oMain.Dispose();
				File.Delete(sIni);
			}
		}

		[Fact]
		public void SaveWritesIndexSavAndProjectFile()
		{
			ShowWithNewProject();
			try
			{
				// Save must write the added Play into document/index.sav and reference index.sav
				// from the project file.
				AddDiagram(DiagramType.Play, 200, 150);
				DialogAnswerer.Click(m_oMain, "m_miSave");

				Assert.Contains("id=\"Play_2\"", File.ReadAllText(Path.Combine(m_sProjectDir, "document/index.sav")));
				Assert.Contains("src=\"index.sav\"", File.ReadAllText(ProjectFile));
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void OpenRestoresDiagramsLinksAndVoiceTree()
		{
			ShowWithNewProject();
			try
			{
				DiagramManager oDiagrams	= (DiagramManager)DialogAnswerer.Field(m_oMain, "m_oMainDiagramManager");
				BaseDiagram oStart			= FindDiagram(oDiagrams, DiagramType.Start);
				BaseDiagram oPlay			= AddDiagram(DiagramType.Play, 200, 150);
				((GraphControl)DialogAnswerer.Field(m_oMain, "m_oCurrEditGraphControl")).AddConnection(oStart.CBottom, oPlay.CTop);
				string sVoice				= Path.Combine(m_sProjectDir, "hello.wav");
				// Only the file name is checked after reopening, so four bytes of content are
				// enough.
				File.WriteAllText(sVoice, "RIFF");
				((ProjectManager)DialogAnswerer.Field(m_oMain, "m_oMainProjectManager")).AddAudioFileToProject(sVoice);
				DialogAnswerer.Click(m_oMain, "m_miSave");

				// Close asks whether to save and gets No. Open's file dialog then gets
				// ChooseProjectFile. The answers are used in that order.
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.No),
						   new DialogAnswerer.Answer(ChooseProjectFile)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miClose");
					DialogAnswerer.Click(m_oMain, "m_miOpen");
				}

				// Read again after reopening, not reused from before, so the assertions look at
				// whatever manager the form holds after Open.
				oDiagrams					= (DiagramManager)DialogAnswerer.Field(m_oMain, "m_oMainDiagramManager");
				Assert.Equal(2, oDiagrams.DiagramList.Count);
				oPlay						= FindDiagram(oDiagrams, DiagramType.Play);
				Assert.Equal(new Point(200, 150), oPlay.Location);
				// The first diagram attached below Start must be the very Play object restored by
				// Open.
				Assert.Same(oPlay, FindDiagram(oDiagrams, DiagramType.Start).GetBottomAttachedDiagramList()[0]);
				TreeView oTree				= (TreeView)DialogAnswerer.Field(m_oMain, "m_tvProjectView");
				// The voice file is expected three levels down: the project root, its first child,
				// then that child's first node.
				Assert.Equal("hello.wav", oTree.Nodes[0].Nodes[0].Nodes[0].Text);
				Assert.Equal("Smart IVR Editor [Flow]", m_oMain.Text);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void OpenWithoutIndexSavGivesStartAndBrokenIndexSavClosesProject()
		{
			// Creates the project on disk without the main form and without saving any diagrams,
			// so there is no index.sav for Open to load.
			new ProjectManager().CreateNewProject("Flow", m_sProjectDir, "");
			m_oMain					= new MainForm();
			m_oMain.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseProjectFile)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miOpen");
				}
				DiagramManager oDiagrams	= (DiagramManager)DialogAnswerer.Field(m_oMain, "m_oMainDiagramManager");
				// With no index.sav, opening leaves exactly one diagram, the Start.
				Assert.Equal(DiagramType.Start, ((BaseDiagram)Assert.Single(oDiagrams.DiagramList)).Type);

				// A truncated document, so loading index.sav fails.
				File.WriteAllText(Path.Combine(m_sProjectDir, "document/index.sav"), "<vxml version=\"2.0\"><form id=\"Start_1\"");
				// Answers in order: the file chooser, No to the save prompt for the project
				// already open, and OK on the error message. Texts[2] is the text of that third
				// dialog.
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseProjectFile),
						   new DialogAnswerer.Answer(DialogAnswerer.No), new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miOpen");
					Assert.StartsWith("Error", (string)oAnswerer.Texts[2]);
				}
				// After the failed load the project must end up closed, with an empty tree, the
				// bare title and Save disabled.
				Assert.False(((ProjectManager)DialogAnswerer.Field(m_oMain, "m_oMainProjectManager")).ProjectOpen);
				Assert.Empty(((TreeView)DialogAnswerer.Field(m_oMain, "m_tvProjectView")).Nodes);
				WaitForTitle(m_oMain, "Smart IVR Editor");
				Assert.False(((MenuItem)DialogAnswerer.Field(m_oMain, "m_miSave")).Enabled);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void SaveAsCopiesProjectUnderNewFolderAndName()
		{
			ShowWithNewProject();
			try
			{
				AddDiagram(DiagramType.Play, 200, 150);
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillSaveAs)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miSaveAs");
				}

				// The copy's project file is named after the copy folder, the same way as
				// ProjectFile.
				string sCopyPrj		= Path.Combine(m_sCopyDir, Path.GetFileName(m_sCopyDir) + ".prj");
				Assert.Contains("name=\"Copy\"", File.ReadAllText(sCopyPrj));
				Assert.Contains("id=\"Play_2\"", File.ReadAllText(Path.Combine(m_sCopyDir, "document/index.sav")));
				// The original project file keeps its old name, so Save As writes a new project
				// and does not rename the old one.
				Assert.Contains("name=\"Flow\"", File.ReadAllText(ProjectFile));
				Assert.Equal("Smart IVR Editor [Copy]", m_oMain.Text);
				Assert.Equal("Copy", ((TreeView)DialogAnswerer.Field(m_oMain, "m_tvProjectView")).Nodes[0].Text);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void CloseAsksToSaveAndClosesProject()
		{
			ShowWithNewProject();
			try
			{
				// Yes to the save prompt, so index.sav must exist after the close.
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Yes)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miClose");
				}
				Assert.True(File.Exists(Path.Combine(m_sProjectDir, "document/index.sav")));
				Assert.False(((ProjectManager)DialogAnswerer.Field(m_oMain, "m_oMainProjectManager")).ProjectOpen);
				Assert.Empty(((TreeView)DialogAnswerer.Field(m_oMain, "m_tvProjectView")).Nodes);
				WaitForTitle(m_oMain, "Smart IVR Editor");
				Assert.Equal("Smart IVR Editor", m_oMain.Text);
				// Close is disabled once no project is open.
				Assert.False(((MenuItem)DialogAnswerer.Field(m_oMain, "m_miClose")).Enabled);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void ExitAsksToSaveAndDeletesTempPlayFiles()
		{
			// A file in the temp play folder, which the second exit is expected to delete.
			string sWav			= VoicePlayFrm.TEMP_PLAY_DIR + "\\" + Guid.NewGuid().ToString("N") + ".wav";
			File.WriteAllText(sWav, "RIFF");
			ShowWithNewProject();
			try
			{
				// The first exit's save prompt gets Cancel, which aborts the exit. The second
				// exit's prompt gets No, which exits without saving.
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Cancel),
						   new DialogAnswerer.Answer(DialogAnswerer.No)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miExit");
					Assert.False(m_oMain.IsDisposed);
					Assert.True(File.Exists(sWav));
					DialogAnswerer.Click(m_oMain, "m_miExit");
					// Exactly two dialogs appeared across both exits, one save prompt each.
					Assert.Equal(2, oAnswerer.Texts.Count);
				}
				Assert.True(m_oMain.IsDisposed);
				Assert.False(File.Exists(sWav));
				// No was answered, so index.sav was never written.
				Assert.False(File.Exists(Path.Combine(m_sProjectDir, "document/index.sav")));
			}
			finally
			{
				File.Delete(sWav);
				Cleanup();
			}
		}

		[Fact]
		public void ProjectPropertiesRenameProjectAndAreSavedIntoProjectFile()
		{
			ShowWithNewProject();
			try
			{
				TreeView oTree			= (TreeView)DialogAnswerer.Field(m_oMain, "m_tvProjectView");
				// The project root is selected before the context-menu properties command is
				// clicked.
				oTree.SelectedNode		= oTree.Nodes[0];
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillProjectProperties)) )
				{
					DialogAnswerer.Click(m_oMain, "m_cmiProjectProp");
				}
				Assert.Equal("Renamed", oTree.Nodes[0].Text);
				Assert.Equal("Smart IVR Editor [Renamed]", m_oMain.Text);

				// The new name and description reach the project file only when saved.
				DialogAnswerer.Click(m_oMain, "m_miSave");
				string sPrj				= File.ReadAllText(ProjectFile);
				Assert.Contains("name=\"Renamed\"", sPrj);
				Assert.Contains("description=\"second flow\"", sPrj);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void AboutShowsVersion()
		{
			m_oMain				= new MainForm();
			m_oMain.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ReadAbout)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miAbout");
				}
				Assert.Equal("AboutInfoFrm " + Constant.APP_VERSION, m_sAboutVersion);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void ViewMenuTogglesToolbarAndBuildErrorList()
		{
			ShowWithNewProject();
			try
			{
				Control oToolbar		= (Control)DialogAnswerer.Field(m_oMain, "m_toolbarMain");
				Control oErrorPanel		= (Control)DialogAnswerer.Field(m_oMain, "m_pnlToolPanel");
				// Each menu item toggles its target. The toolbar starts shown and the error panel
				// hidden, so the first pair of clicks flips both and the second pair restores
				// them.
				DialogAnswerer.Click(m_oMain, "m_miToolbarView");
				DialogAnswerer.Click(m_oMain, "m_miBuildErrorListView");
				Assert.False(oToolbar.Visible);
				Assert.True(oErrorPanel.Visible);

				DialogAnswerer.Click(m_oMain, "m_miToolbarView");
				DialogAnswerer.Click(m_oMain, "m_miBuildErrorListView");
				Assert.True(oToolbar.Visible);
				Assert.False(oErrorPanel.Visible);
			}
			finally
			{
				Cleanup();
			}
		}

		[Fact]
		public void IniReaderReadsBackWhatItWroteAndMissingKeys()
		{
			// Uses its own temp file, so ivr.ini is not touched.
			string sIni			= Path.Combine(Path.GetTempPath(), "ivrini_" + Guid.NewGuid().ToString("N") + ".ini");
			IniReader oIni		= new IniReader(sIni);
			try
			{
				// A missing file or key reads as an empty string.
				Assert.Equal("", oIni.ReadString("Transfer", "Host"));
				oIni.Write("Transfer", "Host", "127.0.0.1");
				oIni.Write("Other", "Id", "other");
				// Keys are written to Transfer after the Other section exists, so each value must
				// land in its own section: both sections hold an Id.
				oIni.Write("Transfer", "Id", "ivr");
				oIni.Write("Transfer", "Port", 80);
				oIni.Write("Transfer", "UseHttpAuth", true);
				// Rewrites a key that already exists.
				oIni.Write("Transfer", "Host", "127.0.0.2");

				Assert.Equal("127.0.0.2", oIni.ReadString("Transfer", "Host"));
				Assert.Equal("ivr", oIni.ReadString("Transfer", "Id"));
				Assert.Equal("other", oIni.ReadString("Other", "Id"));
				Assert.Equal(80, oIni.ReadInteger("Transfer", "Port"));
				Assert.True(oIni.ReadBoolean("Transfer", "UseHttpAuth"));
				Assert.Equal("", oIni.ReadString("Transfer", "Pass"));
				// Missing keys read as 0 and false.
				Assert.Equal(0, oIni.ReadInteger("Transfer", "FtpPort"));
				Assert.False(oIni.ReadBoolean("Transfer", "Missing"));
				// Splitting on "Host=" gives one part more than the number of occurrences. A
				// result of one occurrence means the second write replaced the first.
				Assert.Equal(1, File.ReadAllText(sIni).Split(new string[] { "Host=" }, StringSplitOptions.None).Length - 1);
			}
			finally
			{
				File.Delete(sIni);
			}
		}
	}
}
