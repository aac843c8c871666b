namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// Diagram의 종류 (int 값은 form의 type 속성으로 저장된다.)
	/// </summary>
	public enum DiagramType
	{
		Unkown,
		Start,
		Menu,
		GetNumber,
		Play,
		Transfer,
		Processing,
		Goto,
		Disconnect,
		Radius,
		CallConnect
	}
}
