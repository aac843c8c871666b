/*
 * A BaseDiagram carrying one APIParam, created empty with each diagram and replaceable through
 * Param; the constructor only forwards its arguments to BaseDiagram.
 */
using NetronLight;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// 사용자 입력을 알리는 Diagram (UserInputNotifyPropEditor가 편집한다.)
	/// </summary>
	public class UserInputNotifyDiagram : BaseDiagram
	{
		private APIParam m_oAPIParam = new APIParam();

		public UserInputNotifyDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
		}

		public APIParam Param
		{
			get { return m_oAPIParam; }
			set { m_oAPIParam = value; }
		}
	}
}
