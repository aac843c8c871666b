using System;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// 읽어 들인 파일의 Version이 맞지 않을 때의 Exception
	/// </summary>
	public class IncorrectVersionException : Exception
	{
		public IncorrectVersionException(string sMessage) : base(sMessage)
		{
		}
	}
}
