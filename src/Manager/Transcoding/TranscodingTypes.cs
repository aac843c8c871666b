namespace IVR_Editor.Manager.Transcoding
{
	/// <summary>
	/// Transcoding 대상 Codec (이름이 파일 확장자로 쓰인다.)
	/// </summary>
	public enum TranscodingTypes
	{
		pcm,
		alaw,
		g729,
		all,
		delete
	}

	/// <summary>
	/// Transcoding 대상 음성 파일의 출처
	/// </summary>
	public enum TranscodingSource
	{
		ProjectVoice,
		CommonVoice
	}
}
