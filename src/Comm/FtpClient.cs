using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Net.Sockets;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// Call Manager의 FTP 서버와 파일을 주고 받는다. (Passive mode)
	/// 응답을 기다리는 명령은 예상한 응답 코드가 아니면 서버의 응답으로 Exception을 던진다.
	/// </summary>
	public class FtpClient
	{
		#region member
		private string			m_sServer			= "";
		private int				m_nPort				= 21;
		private string			m_sUsername			= "";
		private string			m_sPassword			= "";
		private bool			m_bVerboseDebugging	= false;
		private bool			m_bBinaryMode		= false;

		private TcpClient		m_oControl			= null;		// 제어 연결
		private NetworkStream	m_oStream			= null;
		private StreamReader	m_oReader			= null;
		private string			m_sReply			= "";		// 마지막 응답 (전체)
		#endregion member

		#region property
		/// <summary>
		/// FTP 서버 주소
		/// </summary>
		public string Server
		{
			get{ return m_sServer; }
			set{ m_sServer = value; }
		}

		/// <summary>
		/// FTP 포트 (기본 21)
		/// </summary>
		public int Port
		{
			get{ return m_nPort; }
			set{ m_nPort = value; }
		}

		public string Username
		{
			get{ return m_sUsername; }
			set{ m_sUsername = value; }
		}

		public string Password
		{
			get{ return m_sPassword; }
			set{ m_sPassword = value; }
		}

		/// <summary>
		/// 명령과 응답을 Debug 출력에 기록한다.
		/// </summary>
		public bool VerboseDebugging
		{
			get{ return m_bVerboseDebugging; }
			set{ m_bVerboseDebugging = value; }
		}

		/// <summary>
		/// true: TYPE I (binary), false: TYPE A (ascii). 접속 중이면 바로 서버에 알린다.
		/// </summary>
		public bool BinaryMode
		{
			get{ return m_bBinaryMode; }
			set
			{
				m_bBinaryMode = value;
				if( Connected() )
					SendCmd(m_bBinaryMode ? "TYPE I" : "TYPE A", "200");
			}
		}
		#endregion property

		#region connection
		/// <summary>
		/// 서버에 접속하고 로그인한다.
		/// </summary>
		public void Connect()
		{
			if( Connected() ) Disconnect(true);
			try
			{
				m_oControl	= new TcpClient(m_sServer, m_nPort);
				m_oStream	= m_oControl.GetStream();
				m_oReader	= new StreamReader(m_oStream, Encoding.UTF8);

				if( ReadReply() != "220" )
					throw new Exception(m_sReply);

				string sCode = SendCmd("USER " + m_sUsername, String.Empty);
				if( sCode == "331" )
					sCode = SendCmd("PASS " + m_sPassword, String.Empty);
				if( sCode != "230" )
					throw new Exception(m_sReply);

				SendCmd(m_bBinaryMode ? "TYPE I" : "TYPE A", "200");
			}
			catch(Exception)
			{
				Disconnect(false);
				throw;
			}
		}

		/// <summary>
		/// 제어 연결이 살아 있는지 확인한다.
		/// </summary>
		public bool Connected()
		{
			return m_oControl != null && m_oControl.Connected;
		}

		/// <summary>
		/// 연결을 끊는다. bQuit가 true이면 먼저 QUIT을 보낸다.
		/// </summary>
		public void Disconnect(bool bQuit)
		{
			if( m_oControl == null ) return;
			try
			{
				if( bQuit && m_oControl.Connected ) SendCmd("QUIT", String.Empty);
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
			if( m_oReader != null ) m_oReader.Close();
			m_oControl.Close();
			m_oReader	= null;
			m_oStream	= null;
			m_oControl	= null;
		}

		/// <summary>
		/// 연결을 닫는다. 이미 끊긴 경우에도 호출할 수 있다.
		/// </summary>
		public void Close()
		{
			Disconnect(true);
		}
		#endregion connection

		#region command
		/// <summary>
		/// 명령을 보내고 3자리 응답 코드를 돌려준다.
		/// sExpectedCode가 비어 있지 않고 응답 코드와 다르면 Exception을 던진다.
		/// </summary>
		public string SendCmd(string sCmd, string sExpectedCode)
		{
			if( m_oStream == null )
				throw new Exception("Not connected to FTP server");

			if( m_bVerboseDebugging )
				Debug.WriteLine("FTP > " + (sCmd.StartsWith("PASS ") ? "PASS ****" : sCmd));

			byte[] oBytes = Encoding.UTF8.GetBytes(sCmd + "\r\n");
			m_oStream.Write(oBytes, 0, oBytes.Length);

			string sCode = ReadReply();
			if( sExpectedCode.Length > 0 && sCode != sExpectedCode )
				throw new Exception(m_sReply);
			return sCode;
		}

		/// <summary>
		/// 원격 디렉토리를 바꾼다. (절대 경로, "..")
		/// </summary>
		public void ChangeDir(string sDir)
		{
			SendCmd("CWD " + sDir, "250");
		}

		public void DeleteFile(string sFileName)
		{
			SendCmd("DELE " + sFileName, "250");
		}

		public void RemoveDir(string sDirName)
		{
			SendCmd("RMD " + sDirName, "250");
		}
		#endregion command

		#region list
		/// <summary>
		/// 현재 디렉토리의 이름 목록 (NLST). 빈 디렉토리는 빈 배열.
		/// </summary>
		public string[] GetFileList()
		{
			ArrayList oNames = new ArrayList();
			foreach( string sLine in ReadListing("NLST") )
			{
				// 경로가 붙어 오는 서버도 있다.
				oNames.Add(sLine.Substring(sLine.LastIndexOf('/') + 1));
			}
			return (string[])oNames.ToArray(typeof(string));
		}

		/// <summary>
		/// 현재 디렉토리의 항목 목록 (LIST, unix 형식). "."와 ".."는 뺀다.
		/// </summary>
		public ArrayList GetDirInfoList()
		{
			ArrayList oItems = new ArrayList();
			foreach( string sLine in ReadListing("LIST") )
			{
				// -rw-r--r--   1 owner group   1234 Dec 10 15:30 name with spaces
				int nPos	= 0;
				int nField	= 0;
				while( nField < 8 && nPos < sLine.Length )
				{
					while( nPos < sLine.Length && sLine[nPos] != ' ' ) nPos++;
					while( nPos < sLine.Length && sLine[nPos] == ' ' ) nPos++;
					nField++;
				}
				if( nField < 8 || nPos >= sLine.Length ) continue;	// "total 12" 등

				string sName = sLine.Substring(nPos);
				if( sLine[0] == 'l' && sName.IndexOf(" -> ") > 0 )
					sName = sName.Substring(0, sName.IndexOf(" -> "));
				if( sName == "." || sName == ".." ) continue;

				FTPListItem oItem	= new FTPListItem();
				oItem.Name			= sName;
				oItem.DirType		= sLine[0] == 'd' ? FTPListItemTypes.directory : FTPListItemTypes.file;
				oItems.Add(oItem);
			}
			return oItems;
		}
		#endregion list

		#region transfer
		/// <summary>
		/// 원격 파일을 받는다.
		/// bOverwrite: 로컬 파일이 있으면 덮어쓴다 (false이면 Exception).
		/// bResume: 로컬 파일의 크기부터 이어 받는다.
		/// </summary>
		public void Get(string sRemoteFile, string sLocalFile, bool bOverwrite, bool bResume)
		{
			long lOffset = 0;
			if( File.Exists(sLocalFile) )
			{
				if( bResume )
					lOffset = new FileInfo(sLocalFile).Length;
				else if( !bOverwrite )
					throw new Exception("File [" + sLocalFile + "] already exists");
			}
			if( lOffset > 0 )
				SendCmd("REST " + lOffset.ToString(), "350");

			TcpClient oData = OpenData("RETR " + sRemoteFile);
			FileStream oFile = null;
			try
			{
				oFile = new FileStream(sLocalFile, lOffset > 0 ? FileMode.Append : FileMode.Create);
				CopyStream(oData.GetStream(), oFile);
			}
			finally
			{
				if( oFile != null ) oFile.Close();
				oData.Close();
			}
			EndData();
		}

		/// <summary>
		/// 로컬 파일을 보낸다. sRemoteFile이 ""이면 로컬 파일 이름으로 보낸다.
		/// bResume: 원격 파일의 크기부터 이어 보낸다.
		/// </summary>
		public void Put(string sLocalFile, string sRemoteFile, bool bResume)
		{
			if( sRemoteFile.Length == 0 )
				sRemoteFile = sLocalFile.Substring(sLocalFile.LastIndexOfAny(new char[]{'\\', '/'}) + 1);

			long lOffset = 0;
			if( bResume && SendCmd("SIZE " + sRemoteFile, String.Empty) == "213" )
				lOffset = long.Parse(m_sReply.Substring(4).Trim());

			FileStream oFile = new FileStream(sLocalFile, FileMode.Open, FileAccess.Read);
			try
			{
				oFile.Seek(lOffset, SeekOrigin.Begin);
				TcpClient oData = OpenData((lOffset > 0 ? "APPE " : "STOR ") + sRemoteFile);
				try
				{
					CopyStream(oFile, oData.GetStream());
				}
				finally
				{
					oData.Close();
				}
			}
			finally
			{
				oFile.Close();
			}
			EndData();
		}
		#endregion transfer

		#region private
		/// <summary>
		/// 응답 한 개(여러 줄 응답 포함)를 읽고 응답 코드를 돌려준다.
		/// </summary>
		private string ReadReply()
		{
			string sLine = m_oReader.ReadLine();
			if( sLine == null || sLine.Length < 3 )
				throw new Exception("FTP server closed the connection");

			StringBuilder oReply = new StringBuilder(sLine);
			string sCode = sLine.Substring(0, 3);
			if( sLine.Length > 3 && sLine[3] == '-' )
			{
				// 여러 줄 응답: "123-..." ... "123 ..."
				do
				{
					sLine = m_oReader.ReadLine();
					if( sLine == null )
						throw new Exception("FTP server closed the connection");
					oReply.Append("\r\n").Append(sLine);
				}
				while( !sLine.StartsWith(sCode + " ") );
			}
			m_sReply = oReply.ToString();

			if( m_bVerboseDebugging )
				Debug.WriteLine("FTP < " + m_sReply);
			return sCode;
		}

		/// <summary>
		/// PASV로 데이터 연결을 열고 명령을 보낸다. (응답 125/150)
		/// </summary>
		private TcpClient OpenData(string sCmd)
		{
			SendCmd("PASV", "227");
			// 227 Entering Passive Mode (h1,h2,h3,h4,p1,p2)
			int nStart	= m_sReply.IndexOf('(');
			int nEnd	= m_sReply.IndexOf(')', nStart + 1);
			if( nStart < 0 || nEnd < 0 )
				throw new Exception("Bad PASV reply: " + m_sReply);
			string[] sParts = m_sReply.Substring(nStart + 1, nEnd - nStart - 1).Split(',');
			int nDataPort = int.Parse(sParts[4].Trim()) * 256 + int.Parse(sParts[5].Trim());

			// 데이터 연결은 제어 연결과 같은 서버로 한다.
			TcpClient oData = new TcpClient(m_sServer, nDataPort);
			string sCode = SendCmd(sCmd, String.Empty);
			if( sCode != "150" && sCode != "125" )
			{
				oData.Close();
				throw new Exception(m_sReply);
			}
			return oData;
		}

		/// <summary>
		/// 데이터 연결을 닫은 뒤의 전송 완료 응답(226/250)을 확인한다.
		/// </summary>
		private void EndData()
		{
			string sCode = ReadReply();
			if( sCode != "226" && sCode != "250" )
				throw new Exception(m_sReply);
		}

		/// <summary>
		/// 목록 명령(NLST, LIST)의 결과를 줄 단위로 돌려준다.
		/// 빈 목록에 450/550으로 답하는 서버도 있으므로 그 경우 빈 목록.
		/// </summary>
		private ArrayList ReadListing(string sCmd)
		{
			ArrayList oLines = new ArrayList();
			TcpClient oData = null;
			try
			{
				oData = OpenData(sCmd);
			}
			catch(Exception)
			{
				if( m_sReply.StartsWith("450") || m_sReply.StartsWith("550") )
					return oLines;
				throw;
			}

			MemoryStream oBuffer = new MemoryStream();
			try
			{
				CopyStream(oData.GetStream(), oBuffer);
			}
			finally
			{
				oData.Close();
			}
			EndData();

			string sText = Encoding.UTF8.GetString(oBuffer.ToArray());
			foreach( string sLine in sText.Split('\n') )
			{
				string sItem = sLine.TrimEnd('\r');
				if( sItem.Length > 0 ) oLines.Add(sItem);
			}
			return oLines;
		}

		private static void CopyStream(Stream oFrom, Stream oTo)
		{
			byte[] oBuffer	= new byte[8192];
			int nRead		= 0;
			while( (nRead = oFrom.Read(oBuffer, 0, oBuffer.Length)) > 0 )
				oTo.Write(oBuffer, 0, nRead);
		}
		#endregion private
	}
}
