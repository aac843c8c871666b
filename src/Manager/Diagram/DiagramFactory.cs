/*
 * Builds the editor's diagram objects and hands out their integer ids. CreateDiagram maps a
 * DiagramType to a concrete diagram class, giving it the factory's GraphControl, a fixed 32×32
 * size and the caller's manager. The id counter belongs to this factory instance. GenDiagramId
 * pre-increments it, and SetCurrentDiagramId lets a caller move it so that later ids continue from
 * a chosen value.
 */
using NetronLight;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// DiagramType에 맞는 Diagram을 생성하고 Diagram ID를 발급한다.
	/// </summary>
	public class DiagramFactory
	{
		private const int		DIAGRAM_WIDTH			= 32;
		private const int		DIAGRAM_HEIGHT			= 32;

		private GraphControl	m_oGraphControl			= null;
		// 마지막으로 발급한 Diagram ID
		private int				m_nCurrentDiagramId		= 0;

		public DiagramFactory(GraphControl oGraphControl)
		{
			m_oGraphControl		= oGraphControl;
		}

		/// <summary>
		/// Diagram을 생성한다. 생성된 Diagram은 Graph Control 위에 놓인다.
		/// </summary>
		public BaseDiagram CreateDiagram(DiagramType enDiagramType, DiagramManager oDiagramManager)
		{
			// DiagramType.Processing builds a CallApiDiagram, so the enum name and the class name
			// differ.
			switch ( enDiagramType )
			{
				case DiagramType.Start:
					return new StartDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Menu:
					return new MenuDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.GetNumber:
					return new GetNumDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Play:
					return new PlayDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Transfer:
					return new TransferDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Processing:
					return new CallApiDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Goto:
					return new GotoDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Disconnect:
					return new DisconnectDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.Radius:
					return new RadiusDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
				case DiagramType.CallConnect:
					return new CallConnectDiagram(m_oGraphControl, DIAGRAM_WIDTH, DIAGRAM_HEIGHT, oDiagramManager);
			}
			// Unkown, and any int cast to DiagramType outside the listed cases, gives null, so
			// callers must check the result.
			return null;
		}

		/// <summary>
		/// 새로운 Diagram ID를 발급한다.
		/// </summary>
		public int GenDiagramId()
		{
			// Starting from 0, the first id is 1; after SetCurrentDiagramId(7), the next id is 8.
			m_nCurrentDiagramId++;
			return m_nCurrentDiagramId;
		}

		/// <summary>
		/// Reads the last issued id without advancing the counter.
		/// </summary>
		public int GetCurrentDiagramId()
		{
			return m_nCurrentDiagramId;
		}

		public void SetCurrentDiagramId(int nDiagramId)
		{
			m_nCurrentDiagramId		= nDiagramId;
		}
	}
}
