using System;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// FtpClient.GetDirInfoList()가 돌려주는 FTP 목록의 항목
	/// </summary>
	public class FTPListItem
	{
		private string				m_sName		= "";
		private FTPListItemTypes	m_eDirType	= FTPListItemTypes.file;

		/// <summary>
		/// 파일 또는 디렉토리 이름
		/// </summary>
		public string Name
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		/// <summary>
		/// 파일인지 디렉토리인지
		/// </summary>
		public FTPListItemTypes DirType
		{
			get{ return m_eDirType; }
			set{ m_eDirType = value; }
		}
	}
}
