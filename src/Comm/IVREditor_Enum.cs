namespace IVR_Editor.Comm
{
	/// <summary>
	/// Project View Tree의 Node 종류
	/// </summary>
	public enum ProjectNodeType
	{
		ProjectRoot,
		VoiceRoot,
		VoiceElement
	}

	/// <summary>
	/// 변수의 종류
	/// </summary>
	public enum VariableTypes
	{
		None,
		Input,
		Language,
		PreAuthenSuccess,
		AuthenSuccess,
		AuthenLanguage,
		AuthenCurrency,
		AuthenBalance,
		AuthorSuccess,
		AuthorRemainingTime,
		CallConnectSuccess
	}

	/// <summary>
	/// Call Manager가 지원하는 언어
	/// </summary>
	public enum SupportLanguage
	{
		English,
		Korean
	}

	/// <summary>
	/// API의 종류
	/// </summary>
	public enum APITypes
	{
		General,
		Audio
	}

	/// <summary>
	/// API의 그룹
	/// </summary>
	public enum APIGroup
	{
		Common,
		Radius
	}

	/// <summary>
	/// FTP List 항목의 종류
	/// </summary>
	public enum FTPListItemTypes
	{
		file,
		directory
	}
}
