using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Net.Sockets;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// Call Manager의 HTTP 명령 인터페이스에 명령을 보낸다.
	/// 요청: "GET " + 명령 + "/CR HTTP/1.1" (+ Basic 인증)
	/// </summary>
	public class CSocketMgr
	{
		private string		m_sHost			= "";
		private int			m_nPort			= Constant.TRANSFER_DEFAULT_PORT;
		private bool		m_bUseHttpAuth	= false;
		private string		m_sHttpId		= "";
		private string		m_sHttpPass		= "";

		public CSocketMgr(string sHost, int nPort, bool bUseHttpAuth, string sHttpId, string sHttpPass)
		{
			m_sHost			= sHost;
			m_nPort			= nPort;
			m_bUseHttpAuth	= bUseHttpAuth;
			m_sHttpId		= sHttpId;
			m_sHttpPass		= sHttpPass;
		}

		/// <summary>
		/// 명령을 보내고 응답 본문을 줄 단위(string)로 돌려준다.
		/// 응답이 HTTP/1.1 200 OK가 아니면 상태 줄로 Exception을 던진다.
		/// </summary>
		public ArrayList SendHttpCli(string sCommand)
		{
			string sRequest = "";
			if( m_bUseHttpAuth )
			{
				// With authentication, CMD_CR ends only the request line, the Authorization header
				// follows, and the final blank line closes the headers. Without it, CMD_TRAIL
				// already carries that blank line.
				sRequest = "GET " + sCommand + Constant.CMD_CR
					+ Constant.CMD_AUTHORIZATION + Constant.base64Encode(m_sHttpId + ":" + m_sHttpPass) + "\r\n\r\n";
			}
			else
			{
				sRequest = "GET " + sCommand + Constant.CMD_TRAIL;
			}

			// 요청을 보내고 서버가 연결을 닫을 때까지 응답을 모두 읽는다.
			MemoryStream oAnswer = new MemoryStream();
			TcpClient oClient = new TcpClient(m_sHost, m_nPort);
			try
			{
				NetworkStream oStream	= oClient.GetStream();
				byte[] oBytes			= Encoding.UTF8.GetBytes(sRequest);
				oStream.Write(oBytes, 0, oBytes.Length);

				byte[] oBuffer	= new byte[4096];
				int nRead		= 0;
				// Reads until Read returns 0, when the server closes the connection. No
				// Content-Length is used, so the whole reply is buffered before parsing.
				while( (nRead = oStream.Read(oBuffer, 0, oBuffer.Length)) > 0 )
					oAnswer.Write(oBuffer, 0, nRead);
			}
			finally
			{
				oClient.Close();
			}

			string sAnswer		= Encoding.UTF8.GetString(oAnswer.ToArray());
			int nLineEnd		= sAnswer.IndexOf("\r\n");
			string sStatusLine	= nLineEnd < 0 ? sAnswer : sAnswer.Substring(0, nLineEnd);
			Debug.WriteLine("HTTP " + sCommand + " : " + sStatusLine);
			// Trimmed status line must equal HTTP_OK exactly, so any other version or reason
			// phrase throws. An empty reply throws "No answer from" plus the host.
			if( sStatusLine.Trim() != Constant.HTTP_OK )
				throw new Exception(sStatusLine.Length > 0 ? sStatusLine : "No answer from " + m_sHost);

			// 헤더 뒤의 본문
			ArrayList oLines	= new ArrayList();
			int nBody			= sAnswer.IndexOf("\r\n\r\n");
			if( nBody < 0 ) return oLines;

			// Splitting on LF and trimming CR handles both CRLF and LF bodies, e.g. "a\r\nb\r\n"
			// gives "a", "b".
			string[] sLines = sAnswer.Substring(nBody + 4).Split('\n');
			for( int i = 0; i < sLines.Length; i++ )
			{
				// 마지막 줄바꿈 뒤의 빈 줄은 뺀다.
				if( i == sLines.Length - 1 && sLines[i].Length == 0 ) break;
				oLines.Add(sLines[i].TrimEnd('\r'));
			}
			return oLines;
		}
	}
}
