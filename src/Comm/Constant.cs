using System;
using System.Windows.Forms;

namespace IVR_Editor.Comm
{
	/*
	 * 이 Class는 자주 변경될 수 있는 문자열에 대한 상수 Class이고다.
	 */
	public class Constant
	{
		public const string		APP_NAME				= "Smart IVR Editor";
		/// <summary>
		/// Static rather than const because the value is read from Application.ProductVersion at
		/// run time.
		/// </summary>
		public static string	APP_VERSION				= "Version " + Application.ProductVersion;

		public const string		APP_INI_FILE_NAME		= "ivr.ini"; /* Application의 환경 파일 이름 */

		/* Event 이름 string */
		public const string		EVENT_OK_TEXT				= "Ok";
		public const string		EVENT_DIGIT_TEXT			= "Event digit";
		public const string		EVENT_DISPLAY_NOINPUT_TEXT	= "No input";
		public const string		EVENT_DISPLAY_NOMATCH_TEXT	= "No match";				// Display Event Name
		/// <summary>
		/// Interpreter names differ from the display names in EVENT_LIST, so display text must be
		/// mapped before it reaches the scenario.
		/// </summary>
		public const string		EVENT_NOINPUT_TEXT			= "noinput"   ;				// For Scenario interpreter
		public const string		EVENT_NOMATCH_TEXT			= "nomatch"   ;				// For Scenario interpreter
		public const string		UNSELECT_DEFAULT_TEXT		= "None";
		public const string		NOTFIND_TEXT                = "Not Find"; 

		public    static string[]	DTMF_LIST					= {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "#", "*" };
		public    static string[]	EVENT_LIST					= {	EVENT_DISPLAY_NOMATCH_TEXT, EVENT_DISPLAY_NOINPUT_TEXT};
		
		public const string		VFILE_TYPE_TEXT_WAV			= "wav";
		public const string		VFILE_TYPE_TEXT_PCM			= "pcm";
		public const string		VFILE_TYPE_TEXT_ALAW		= "alaw";
		public const string		VFILE_TYPE_TEXT_G729		= "g729";
		/// <summary>
		/// WAV is not in this list; VFILE_TYPE_TEXT_ALL names the same three formats.
		/// </summary>
		public    static string[]	VFILE_FORMAT_LIST			= { VFILE_TYPE_TEXT_PCM, VFILE_TYPE_TEXT_ALAW, VFILE_TYPE_TEXT_G729};
		public    static string		VFILE_TYPE_TEXT_ALL			= "(pcm, alaw, g729)";
		
		public    static string		APPLICATION_RUN_PATH	    = "";
		public const string		CM_IVR_PATH				= "/hd/scenario";
		public const string		CM_LANG_ENG_PATH		= "/hd/en/voice";
		public const string		CM_LANG_KOR_PATH		= "/hd/ko/voice";

		public const string		DEFAULT_VXML_FILE_NAME	= "index.vxml";
		public const string		DEFAULT_SAVE_FILE_NAME	= "index.sav";

		public const string		DOC_DIR_NAME			= "document";		
		public const string		VOICE_DIR_NAME			= "voice";
		public const string		PROJECT_FILE_EXTENSION	= ".prj";
		public const string		TEMP_PROJECT_FILE_EXTENSION	= ".prj.temp";
		public const string		PROJECT_LIST_FILE_NAME	= "project.lst";

		public const string		DIAGRAM_NOT_DEFINED		= "NotDefined_-1";    // 연결되어 있지 않습니다. 
		public const string		DIAGRAM_MENU_NAME_START	= "Start";            // IVR EDITOR 툴에 Start 아이콘 표시 
		public const string		DIAGRAM_MENU_NAME_MENU	= "Menu";             // IVR EDITOR 툴에 Menu   아이콘 표시 
		public const string		DIAGRAM_MENU_NAME_GETNUM= "Get Number";		  // IVR EDITOR 툴에 Get Number 아이콘 표시
		public const string		DIAGRAM_MENU_NAME_PLAY	= "Play";			  // IVR EDITOR 툴에 Play   아이콘 표시 
		public const string		DIAGRAM_MENU_NAME_TRANSFER = "Transfer";	  // IVR EDITOR 툴에 Transfer 아이콘 표시
		public const string		DIAGRAM_MENU_NAME_PROCESSING = "Processing";  // IVR EDITOR 툴에 Processing 아이콘 표시
		public const string		DIAGRAM_MENU_NAME_RADIUS = "Radius Processing";  // IVR EDITOR 툴에 Radius Processing 아이콘 표시
		public const string		DIAGRAM_MENU_NAME_CALLCONN = "Call Connect";  // IVR EDITOR 툴에 Call Connect Processing 아이콘 표시 
		public const string		DIAGRAM_MENU_NAME_GOTO	= "Goto";             // IVR EDITOR 툴에 Goto   아이콘 표시 
		public const string		DIAGRAM_MENU_NAME_END	= "Disconnect";       // IVR EDITOR 툴에 End    아이콘 표시 

		public const string		MENU_INPUT_BUFFER_NAME	= "minetor.arg.0";     // Get Number Parameter Block에 사용하는 Input Buffer의 이름
		public const string		PREFIX_INPUT_BUFFER		= "minetor.arg.";	  // Input Buffer의 Prefix
		public const string		PREFIX_RESULT_BUFFER	= "minetor.result.";   // Result Buffer의 Prefix

		public const string		TRANSFER_DEFAULT_IP	    = "127.0.0.1";	      // 시나리오 엔진을 띄운 호스트의 IP
		public const int		TRANSFER_DEFAULT_PORT	= 80;                 // HTTP 포트 기본 커맨드는 HTTP 프로토콜로 전송한다. 

		public const string		HTTP_OK					 = "HTTP/1.1 200 OK";
		public const string		ESC						 = "%5c";
		public const string		CMD_TRAIL				 = "/CR HTTP/1.1\r\n\r\n";    // 모든 명령의 틸엔딩
		public const string		CMD_RELOAD_DOC			 = "/configure/call-manager/interpreter/reload/";
		public const string		CMD_GET_LANGUAGE		 = "/exec/show/call-manager/language/http";
		/// <summary>
		/// Unlike CMD_TRAIL, this has no blank line, so headers can follow.
		/// </summary>
		public const string		CMD_CR                   = "/CR HTTP/1.1\r\n";
		public const string		CMD_AUTHORIZATION		 = "Authorization: Basic ";
		public const string		RES_AUTHORIZATION_REQ	 = "Authorization Required";
		public const string		RES_CMD_GET_LANGUAGE_EN  = "en";                 // 영어일 경우의 응답
		public const string		RES_CMD_GET_LANGUAGE_KO  = "ko";                 // 한글일 경우의 응답
		/// <summary>
		/// Returns 4 for IPv4, 6 for IPv6 and 0 otherwise. Any exception, such as null text or a
		/// non-numeric octet, also gives 0. Any dot selects the IPv4 path.
		/// </summary>
		public static int IsValidIPAddress(string text)
		{
			try
			{
				string[] tempIpAddress = text.Split('.');
				// IP V4
				if(tempIpAddress.Length > 1)
				{
					if(tempIpAddress.Length != 4)
						return 0;
					for(int count = 0; count < tempIpAddress.Length; count ++)
					{
						int val = Int32.Parse(tempIpAddress[count]);
						if(val  < 0 || val > 255)
							return 0;
					}
					// IP V4 Type
					return 4;
				}
				else
				{
					// IP V6
					bool bHexSymbol	= false;
					int iLen;
					int count;
					tempIpAddress = text.Split(':');
                    iLen = tempIpAddress.Length;
					if (iLen < 2)		// XXXX:XXXX
						return 0;
					// A leading or trailing "::" leaves an empty first or last group, so "::1"
					// gives 0.
					if (tempIpAddress[0] == "" || tempIpAddress[iLen-1] == "" )	// Need no empty first and last
						return 0;
					int	iHexSymbolNum = 0;
					for(count = 0; count < tempIpAddress.Length; count ++)
					{
						if (tempIpAddress[count] == "") // Hex symbol (::)
						{
							bHexSymbol	= true;
							// iLen ends as the count of non-empty groups, e.g. "1::2" splits into
							// "1", "", "2" and iLen becomes 2.
							iLen--;
							iHexSymbolNum++;
						}
						if (tempIpAddress[count].Length > 4 )
							return 0;
						for (int i = 0; i < tempIpAddress[count].Length; i++)
						{
							if (Uri.IsHexDigit(tempIpAddress[count][i]) == false)
								return 0;
						}
						// A second empty group is rejected, so "1::2::3" gives 0.
						if (iHexSymbolNum > 1 )		// Only exist one hex symbol
							return 0;
					}
					if (bHexSymbol == true)
					{
						// With "::", 2 to 7 explicit groups are allowed. Without it, exactly 8
						// groups are required.
						if (iLen < 2 || iLen > 7)
							return 0;
					}
					else 
					{
						if (iLen != 8)
						return 0;
					}
					// IP V6 Type
					return 6;
				}
			}
			catch(System.Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// Accepts every char up to 127, including spaces and punctuation, plus any char.IsNumber
		/// digit. Any other non-ASCII char fails. An empty string returns true.
		/// </summary>
		public static bool IsAlphabetNumberSet(string sText)
		{
			char[] chars = sText.ToCharArray();
			char cMaxAscii = (char)127;
			for(int count = 0; count < chars.Length; count ++)
			{
				if(char.IsNumber(chars[count]) == false)
				{
					if(chars[count] > cMaxAscii)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// An empty string returns true. char.IsNumber also accepts non-ASCII digits.
		/// </summary>
		public static bool IsDTMF(string sText)
		{
			for(int count = 0; count < sText.Length; count ++)
			{
				if(char.IsNumber(sText[count]) == false)
				{
					if(sText[count] != '#' && sText[count] != '*')
						return false;
				}
			}
			return true;
		}
		public static bool ContainSpecificChar(string sText)
		{
			// '#', '*', '!', '-', '_', '.', ',' and space are not in this list.
			char[] specificChar = {'~', '@', '$', '%', '^', '&', '(', ')', '\\', '|', '\"', '\'', ';', ':', '<', '>', '?', '/', '+', '='};
			for(int count = 0; count < specificChar.Length; count ++)
			{
				if((sText.IndexOf(specificChar[count])) >= 0)
				{
					return true;
				}
			}
			return false;
		}
		public static string GetFileNameFromPath(string sPath)
		{
			// A trailing separator makes the result "".
			string[] substring = sPath.Split('\\', '/');
			return (substring[substring.Length - 1]);
		}

		public static string GetExceptExtensionFromFileName(string FileName)
		{
			// Returns the text before the first dot, e.g. "a.b.wav" gives "a". A name without a
			// dot comes back whole.
			string[] substring = FileName.Split('.');
			return substring[0];
		}
		public static string GetParentPath(string sPath)
		{
			// "C:\a\b" gives "C:\a". With no separator the input is returned unchanged.
			int index = sPath.LastIndexOfAny(new char[] {'\\', '/'});
			if(index >= 0)
			{
				return sPath.Substring(0, index);
			}
			return sPath;
		}

		/// <summary>
		/// UTF-8 then Base64, e.g. "a:b" gives "YTpi". A failure is rethrown with the message
		/// appended.
		/// </summary>
		public static string base64Encode(string data)
		{ 
			try
			{
				byte[] encData_byte = new byte[data.Length];
				encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
				return Convert.ToBase64String(encData_byte);
			}
			catch(Exception e)
			{
				throw new Exception("Error in base64Encode" + e.Message);
			}
		}
	}
}
