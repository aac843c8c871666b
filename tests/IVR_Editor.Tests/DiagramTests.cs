/*
 * Checks the diagram model with no form open. Each test builds diagrams through a DiagramManager
 * bound to a fresh GraphControl, joins them with canvas connections, and then saves, loads or
 * builds VXML. AddDiagram asks GenDiagramId for an ID before RegisterDiagram is called, so each
 * new ID comes from the manager's state at that moment. Results are read back through LoadVxml,
 * XPath on the built XmlDocument, or the manager's ErrorList.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using Xunit;
using NetronLight;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// Diagram 모델: 저장, 읽기, 연결, Build 검증
	/// </summary>
	public class DiagramTests
	{
		private static string NewTempDir()
		{
			// The GUID in "N" format is 32 hex digits with no hyphens, so each call gets its own
			// directory.
			string sDir		= Path.Combine(Path.GetTempPath(), "ivrtest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sDir);
			return sDir;
		}

		/// <summary>
		/// The order is create, assign an ID, place, then register, so the manager hands out the ID
		/// before the diagram joins its list.
		/// </summary>
		private static BaseDiagram AddDiagram(DiagramManager oManager, DiagramType enType, int nX, int nY)
		{
			BaseDiagram oDiagram	= oManager.CreateDiagram(enType);
			oDiagram.ID				= oManager.GenDiagramId();
			oDiagram.Location		= new Point(nX, nY);
			oManager.RegisterDiagram(oDiagram);
			return oDiagram;
		}

		/// <summary>
		/// Builds ten diagrams of different types, saves the build as index.sav, loads it into a
		/// second manager, and compares the diagrams by ID for type, location, branches and
		/// type-specific fields.
		/// </summary>
		[Fact]
		public void EveryDiagramTypeSurvivesSaveAndLoad()
		{
			GraphControl oCanvas	= new GraphControl();
			DiagramManager oManager	= new DiagramManager(oCanvas);
			BaseDiagram oStart		= AddDiagram(oManager, DiagramType.Start, 100, 10);
			BaseDiagram oPlay		= AddDiagram(oManager, DiagramType.Play, 100, 80);
			TransferDiagram oTrans	= (TransferDiagram)AddDiagram(oManager, DiagramType.Transfer, 100, 150);
			GotoDiagram oGoto		= (GotoDiagram)AddDiagram(oManager, DiagramType.Goto, 200, 150);
			DiagramType[] aOthers	= { DiagramType.Menu, DiagramType.GetNumber, DiagramType.Processing,
										DiagramType.Disconnect, DiagramType.Radius, DiagramType.CallConnect };
			for ( int i = 0; i < aOthers.Length; i++ )
			{
				AddDiagram(oManager, aOthers[i], 300 + i * 50, 200);
			}
			oCanvas.AddConnection(oStart.CBottom, oPlay.CTop);
			oCanvas.AddConnection(oPlay.CBottom, oTrans.CTop);
			oTrans.StaticDestination	= "1004";
			// A Goto holds its target as an ID, not a canvas connection, so after loading its top
			// connector must carry no connections.
			oGoto.TargetDiagramId		= oStart.ID;

			string sSav				= Path.Combine(NewTempDir(), "index.sav");
			oManager.BuildVxml(false).Save(sSav);

			GraphControl oCanvas2	= new GraphControl();
			DiagramManager oLoaded	= new DiagramManager(oCanvas2);
			oLoaded.LoadVxml(sSav);

			Assert.Equal(oManager.DiagramList.Count, oLoaded.DiagramList.Count);
			foreach ( BaseDiagram oDiagram in oManager.DiagramList )
			{
				BaseDiagram oCopy	= oLoaded.GetDiagram(oDiagram.ID);
				Assert.Equal(oDiagram.Type, oCopy.Type);
				Assert.Equal(oDiagram.Location, oCopy.Location);
			}
			Assert.Equal(oPlay.ID, ((BaseDiagram)oLoaded.GetDiagram(oStart.ID).BranchList[0]).ID);
			Assert.Equal(oTrans.ID, ((BaseDiagram)oLoaded.GetDiagram(oPlay.ID).BranchList[0]).ID);
			Assert.Equal("1004", ((TransferDiagram)oLoaded.GetDiagram(oTrans.ID)).StaticDestination);
			GotoDiagram oGotoCopy	= (GotoDiagram)oLoaded.GetDiagram(oGoto.ID);
			Assert.Equal(oStart.ID, oGotoCopy.TargetDiagramId);
			Assert.Equal(0, oGotoCopy.CTop.AttachedConnectors.Count);

			// After loading, GenDiagramId must not return an ID that a loaded diagram already
			// uses.
			int nNewId				= oLoaded.GenDiagramId();
			Assert.Null(oLoaded.GetDiagram(nNewId));
		}

		[Fact]
		public void CanvasLinksAreWhatTheBuildSeesAndDeleteDetachesThem()
		{
			GraphControl oCanvas	= new GraphControl();
			DiagramManager oManager	= new DiagramManager(oCanvas);
			BaseDiagram oStart		= AddDiagram(oManager, DiagramType.Start, 100, 10);
			BaseDiagram oEnd		= AddDiagram(oManager, DiagramType.Disconnect, 100, 100);
			oCanvas.AddConnection(oStart.CBottom, oEnd.CTop);

			XmlDocument oXml		= oManager.BuildVxml(true);
			Assert.Empty(oManager.ErrorList);
			// Finds the element whose id is the Start diagram's FullName and takes its child named
			// link; local-name() matches the name whatever namespace the VXML uses.
			XmlNode oLink			= oXml.SelectSingleNode("//*[@id='" + oStart.FullName + "']/*[local-name()='link']");
			Assert.Equal("#" + oEnd.FullName, oLink.Attributes["next"].Value);

			// Deletion follows the user's path: select the shape, let the canvas delete it, then
			// remove the selected entity from the manager. Both steps run before the connector and
			// the manager are checked.
			oCanvas.SelectShape(oEnd);
			oCanvas.OnDelete(this, EventArgs.Empty);
			oManager.RemoveDiagram((BaseDiagram)oCanvas.SelectedEntity);
			Assert.Equal(0, oStart.CBottom.AttachedConnectors.Count);
			Assert.Null(oManager.GetDiagram(oEnd.ID));

			oManager.BuildVxml(true);
			// With its only successor gone, the first error of the new build reports the missing
			// next diagram.
			Assert.Equal("The next diagram does not exist", ((BuildError)oManager.ErrorList[0]).Message);
		}

		/// <summary>
		/// A Menu with no incoming connection must get an error with its own ID and the
		/// missing-previous message. Any other errors in the list are ignored.
		/// </summary>
		[Fact]
		public void UnlinkedMenuIsABuildError()
		{
			GraphControl oCanvas	= new GraphControl();
			DiagramManager oManager	= new DiagramManager(oCanvas);
			BaseDiagram oStart		= AddDiagram(oManager, DiagramType.Start, 100, 10);
			BaseDiagram oMenu		= AddDiagram(oManager, DiagramType.Menu, 100, 100);

			oManager.BuildVxml(true);

			bool bFound				= false;
			foreach ( BuildError oError in oManager.ErrorList )
			{
				if ( oError.DiagramId == oMenu.ID && oError.Message == "The previous diagram does not exist" )
					bFound			= true;
			}
			Assert.True(bFound);
		}
	}
}
