/*
 * Holds a source file path and a target file name, both fixed at construction and exposed
 * read-only.
 */
namespace IVR_Editor.Manager.Transcoding
{
	public class TransFileInfo
	{
		private string m_sSourceFilePath = string.Empty;
		private string m_sTargetFileName = string.Empty;

		public TransFileInfo(string sSourceFilePath, string sTargetFileName)
		{
			m_sSourceFilePath = sSourceFilePath ;
			m_sTargetFileName = sTargetFileName ;
		}

		public string SourceFilePath
		{
			get { return m_sSourceFilePath ; }
		}

		public string TargetFileName
		{
			get { return m_sTargetFileName ; }
		}
	}
}
