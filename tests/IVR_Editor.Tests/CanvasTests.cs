/*
 * Tests that drive the main form as a user would. OpenNewProject opens MainForm and answers the
 * New Project dialog. It then reads the form's private canvas, DiagramManager and toolbox into
 * fields, which every test uses and CloseProject releases in a finally block. Diagrams are placed
 * through the toolbox with simulated presses or with drag and drop. They are linked from the
 * context menu or with AddConnection, and removed with the Delete key or menu. Each test checks
 * that the canvas, the manager and the build output all agree afterwards.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using NetronLight;
using Silver.UI;
using IVR_Editor.Form;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// 주 화면의 편집 화면: Diagram 놓기, 연결, 삭제와 Project Build
	/// </summary>
	public class CanvasTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own project folder,
		/// named by a fresh Guid in "N" form (32 hex digits, no dashes).
		/// </summary>
		private string			m_sProjectDir	= Path.Combine(Path.GetTempPath(), "ivrcanvas_" + Guid.NewGuid().ToString("N"));
		private MainForm		m_oMain			= null;
		private GraphControl	m_oCanvas		= null;
		private DiagramManager	m_oManager		= null;
		private ToolBox			m_oToolBox		= null;
		private string			m_sIni			= Application.StartupPath + "\\ivr.ini";
		/// <summary>
		/// Records whether the ini file was there before the test, so CloseProject removes it only
		/// when the test itself produced it.
		/// </summary>
		private bool			m_bIniExisted	= false;

		#region helpers

		/// <summary>
		/// Answer for the New Project dialog: it names the project "Flow", puts it in the test's
		/// temporary folder and presses OK.
		/// </summary>
		private void FillNewProject(System.Windows.Forms.Form oDialog)
		{
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= "Flow";
			((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= m_sProjectDir;
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// 주 화면을 띄우고 새 프로젝트를 만든다 (Start Diagram 하나).
		/// </summary>
		private BaseDiagram OpenNewProject()
		{
			// Checked before MainForm is created, so a file the form writes later is not mistaken
			// for one that was already there.
			m_bIniExisted	= File.Exists(m_sIni);
			m_oMain			= new MainForm();
			m_oMain.Show();
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(FillNewProject)) )
			{
				DialogAnswerer.Click(m_oMain, "m_miNewProject");
			}
			// These fields are only read after the project exists; the first entry of DiagramList
			// is the diagram the tests use as Start.
			m_oCanvas		= (GraphControl)DialogAnswerer.Field(m_oMain, "m_oCurrEditGraphControl");
			m_oManager		= (DiagramManager)DialogAnswerer.Field(m_oMain, "m_oMainDiagramManager");
			m_oToolBox		= (ToolBox)DialogAnswerer.Field(m_oMain, "m_oToolBox");
			return (BaseDiagram)m_oManager.DiagramList[0];
		}

		private void CloseProject()
		{
			// The form is disposed before its files are deleted.
			m_oMain.Dispose();
			if ( !m_bIniExisted )
				File.Delete(m_sIni);
			if ( Directory.Exists(m_sProjectDir) )
				Directory.Delete(m_sProjectDir, true);
		}

		/// <summary>
		/// 편집 화면을 누른다 (canvas가 선택을 정한 뒤 MainForm의 MouseDown 처리로 간다).
		/// </summary>
		private void Press(MouseButtons enButton, int nX, int nY)
		{
			// Calls the canvas's protected handlers directly; the coordinates are canvas client
			// coordinates, and each press is a single click.
			DialogAnswerer.Call(m_oCanvas, "OnMouseDown", new MouseEventArgs(enButton, 1, nX, nY, 0));
			DialogAnswerer.Call(m_oCanvas, "OnMouseUp", new MouseEventArgs(enButton, 1, nX, nY, 0));
		}

		private void Press(MouseButtons enButton, BaseDiagram oDiagram)
		{
			// The 10-pixel offset lands inside the diagram: one at (200, 150) is pressed at (210,
			// 160).
			Press(enButton, oDiagram.X + 10, oDiagram.Y + 10);
		}

		/// <summary>
		/// Toolbox에서 항목을 고르고 편집 화면을 눌러 Diagram을 놓는다.
		/// </summary>
		private BaseDiagram Place(int nToolIndex, int nX, int nY)
		{
			// Fails unless exactly one diagram is added; the new one is found by Newest, not by
			// its position in the list.
			int nCount				= m_oManager.DiagramList.Count;
			m_oToolBox[0].SelectedItemIndex	= nToolIndex;
			Press(MouseButtons.Left, nX, nY);
			Assert.Equal(nCount + 1, m_oManager.DiagramList.Count);
			return Newest();
		}

		/// <summary>
		/// 마지막에 놓인 Diagram (가장 큰 ID)
		/// </summary>
		private BaseDiagram Newest()
		{
			// Returns null for an empty list; otherwise the diagram with the highest ID.
			BaseDiagram oNewest		= null;
			foreach ( BaseDiagram oDiagram in m_oManager.DiagramList )
			{
				if ( oNewest == null || oDiagram.ID > oNewest.ID )
					oNewest			= oDiagram;
			}
			return oNewest;
		}

		private void PressDeleteKey()
		{
			// The form's KeyUp handler is called with the canvas as sender, as a real key press on
			// the canvas would.
			DialogAnswerer.Call(m_oMain, "EditGraphControl_KeyUp", m_oCanvas, new KeyEventArgs(Keys.Delete));
		}

		#endregion

		[Fact]
		public void ToolboxClickAndDragDropPlaceDiagrams()
		{
			OpenNewProject();
			try
			{
				BaseDiagram oMenu		= Place(1, 200, 150);
				Assert.Equal(DiagramType.Menu, oMenu.Type);
				Assert.Equal(new Point(200, 150), oMenu.Location);
				// After a placement the toolbox goes back to index 0, so the next press at (400,
				// 400) adds nothing and the count stays at 2 (Start and Menu).
				Assert.Equal(0, m_oToolBox[0].SelectedItemIndex);
				Press(MouseButtons.Left, 400, 400);
				Assert.Equal(2, m_oManager.DiagramList.Count);

				DataObject oData		= new DataObject(DiagramType.Play);
				// DragEventArgs carries screen coordinates, so the canvas point is converted, and
				// the diagram must land back at (300, 250) on the canvas.
				Point oScreen			= m_oCanvas.PointToScreen(new Point(300, 250));
				DragEventArgs oEnter	= new DragEventArgs(oData, 0, oScreen.X, oScreen.Y, DragDropEffects.Copy, DragDropEffects.None);
				DialogAnswerer.Call(m_oMain, "EditGraphControl_DragEnter", m_oCanvas, oEnter);
				Assert.Equal(DragDropEffects.Copy, oEnter.Effect);
				DialogAnswerer.Call(m_oMain, "EditGraphControl_DragDrop", m_oCanvas, new DragEventArgs(oData, 0, oScreen.X, oScreen.Y, DragDropEffects.Copy, DragDropEffects.Copy));

				BaseDiagram oPlay		= Newest();
				Assert.Equal(DiagramType.Play, oPlay.Type);
				Assert.Equal(new Point(300, 250), oPlay.Location);
				Press(MouseButtons.Left, oPlay);
				Assert.Same(oPlay, m_oCanvas.SelectedEntity);
			}
			finally
			{
				CloseProject();
			}
		}

		[Fact]
		public void LinkMenuLinksToTheNextClickedDiagramAndMenuDeleteRemovesIt()
		{
			BaseDiagram oStart		= OpenNewProject();
			try
			{
				BaseDiagram oEnd		= Place(7, oStart.X, oStart.Y + 100);
				MenuItem oDelete		= (MenuItem)DialogAnswerer.Field(m_oMain, "m_cmiDiagramDelete");

				Press(MouseButtons.Right, oStart);
				// Delete stays disabled while Start is the right-clicked diagram.
				Assert.False(oDelete.Enabled);
				DialogAnswerer.Click(m_oMain, "m_cmiDiagramLink");
				Press(MouseButtons.Left, oEnd);
				// The link runs from Start's bottom connector to the diagram clicked next.
				Connection oLink		= oStart.CBottom.AttachedConnectors[0].Connection;
				Assert.Same(oStart, oLink.OneShapeBase);
				Assert.Same(oEnd, oLink.OtherShapeBase);

				Press(MouseButtons.Right, oEnd);
				Assert.True(oDelete.Enabled);
				oDelete.PerformClick();
				Assert.Null(m_oManager.GetDiagram(oEnd.ID));
				Assert.Equal(0, oStart.CBottom.AttachedConnectors.Count);
			}
			finally
			{
				CloseProject();
			}
		}

		[Fact]
		public void DeleteKeyRemovesDiagramFromCanvasAndManagerButNotStart()
		{
			BaseDiagram oStart		= OpenNewProject();
			try
			{
				BaseDiagram oEnd		= Place(7, oStart.X, oStart.Y + 100);
				// The connection is there so the test can check that deleting a diagram also
				// removes the links into it.
				m_oCanvas.AddConnection(oStart.CBottom, oEnd.CTop);

				Press(MouseButtons.Left, oEnd);
				PressDeleteKey();
				Assert.Null(m_oManager.GetDiagram(oEnd.ID));
				Assert.Equal(0, oStart.CBottom.AttachedConnectors.Count);
				// Pressing the removed diagram's old spot selects nothing, which shows it left the
				// canvas as well as the manager.
				Press(MouseButtons.Left, oEnd);
				Assert.Null(m_oCanvas.SelectedEntity);

				Press(MouseButtons.Left, oStart);
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					PressDeleteKey();
					// The Ok answer closes the warning; Texts[0] is the message it showed.
					Assert.Equal("Warning: You can not delete start diagram ", oAnswerer.Texts[0]);
				}
				Assert.Same(oStart, m_oManager.GetDiagram(oStart.ID));
				Press(MouseButtons.Left, oStart);
				Assert.Same(oStart, m_oCanvas.SelectedEntity);
			}
			finally
			{
				CloseProject();
			}
		}

		[Fact]
		public void BuildListsErrorsThenWritesVxmlOnceTheFlowIsLinked()
		{
			BaseDiagram oStart		= OpenNewProject();
			try
			{
				BaseDiagram oEnd		= Place(7, oStart.X, oStart.Y + 100);
				ListView oErrors		= (ListView)DialogAnswerer.Field(m_oMain, "m_lvErrorList");
				DialogAnswerer.Click(m_oMain, "m_miProjectBuild");
				Assert.True(((Panel)DialogAnswerer.Field(m_oMain, "m_pnlToolPanel")).Visible);
				int nEndError			= -1;
				for ( int i = 0; i < oErrors.Items.Count; i++ )
				{
					// Error rows hold the diagram ID in the second column and the message in the
					// third.
					if ( oErrors.Items[i].SubItems[1].Text == oEnd.ID.ToString() )
						nEndError		= i;
				}
				Assert.Equal("The previous diagram does not exist", oErrors.Items[nEndError].SubItems[2].Text);
				oErrors.Items[nEndError].Selected	= true;
				// Double-clicking an error row selects its diagram on the canvas.
				DialogAnswerer.Call(m_oMain, "m_lvErrorList_DoubleClick", oErrors, EventArgs.Empty);
				Assert.Same(oEnd, m_oCanvas.SelectedEntity);

				m_oCanvas.AddConnection(oStart.CBottom, oEnd.CTop);
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
				{
					DialogAnswerer.Click(m_oMain, "m_miProjectBuild");
					Assert.Equal("Build Success: Project build succeed", oAnswerer.Texts[0]);
				}
				// Once Start is linked to the other diagram, the build reports success, empties
				// the error list and writes index.vxml and index.sav under "document".
				Assert.Empty(oErrors.Items);
				string sVxml			= File.ReadAllText(Path.Combine(m_sProjectDir, "document", "index.vxml"));
				Assert.Contains("<disconnect />", sVxml);
				Assert.True(File.Exists(Path.Combine(m_sProjectDir, "document", "index.sav")));
			}
			finally
			{
				CloseProject();
			}
		}
	}
}
