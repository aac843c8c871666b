using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Silver.UI;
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
		private string m_sProjectDir	= Path.Combine(Path.GetTempPath(), "ivrmain_" + Guid.NewGuid().ToString("N"));

		private void FillNewProject(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Flow";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= m_sProjectDir;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		[Fact]
		public void StartShowsToolboxAndWritesDefaultSettings()
		{
			string sIni			= Application.StartupPath + "\\ivr.ini";
			File.Delete(sIni);
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				ToolBox oToolBox	= (ToolBox)DialogAnswerer.Field(oMain, "m_oToolBox");
				Assert.Equal(DiagramType.Unkown, oToolBox[0].SelectedItem.Object);
				oToolBox[0].SelectedItemIndex	= 7;
				Assert.Equal(DiagramType.Disconnect, oToolBox[0].SelectedItem.Object);
				Assert.IsType<TreeView>(oToolBox[1].Control);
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
				Assert.Equal(DiagramType.Start, ((BaseDiagram)oDiagrams.DiagramList[0]).Type);
				Assert.Equal("Smart IVR Editor [Flow]", oMain.Text);
			}
			finally
			{
				oMain.Dispose();
			}
		}
	}
}
