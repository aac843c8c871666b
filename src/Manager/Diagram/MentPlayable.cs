using System.Collections;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// 음성 파일(멘트)을 재생하는 Diagram
	/// </summary>
	public interface MentPlayable
	{
		/// <summary>
		/// Tells callers whether the given ment is used here.
		/// </summary>
		bool IsContainMent(string sMentName);
		/// <summary>
		/// Names of the ments this diagram plays.
		/// </summary>
		ArrayList GetMentList();
	}
}
