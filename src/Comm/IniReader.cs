/*
 * Reads and writes key=value lines under [Section] headers, matching section and key names without
 * regard to case. ReadString returns the trimmed value of the first match, or "" when the file,
 * section or key is absent, and the typed reads convert that string. Write rewrites the whole file
 * on every call.
 */
using System;
using System.IO;
using System.Collections;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// INI 파일([Section] Key=Value)을 읽고 쓴다.
	/// 파일이 아직 없어도 생성할 수 있으며, 처음 Write 할 때 파일이 만들어진다.
	/// </summary>
	public class IniReader
	{
		private string		m_sFilePath		= "";

		public IniReader(string sFilePath)
		{
			m_sFilePath		= sFilePath;
		}

		#region Read
		public string ReadString(string sSection, string sKey)
		{
			string sCurrSection		= "";
			string sLine			= "";
			int nPos				= 0;
			if ( !File.Exists(m_sFilePath) )
				return "";

			StreamReader oReader	= new StreamReader(m_sFilePath);
			try
			{
				while ( (sLine = oReader.ReadLine()) != null )
				{
					sLine				= sLine.Trim();
					if ( sLine.StartsWith("[") && sLine.EndsWith("]") )
					{
						sCurrSection	= sLine.Substring(1, sLine.Length - 2);
						continue;
					}
					// nPos > 0 skips lines with no '=' or with '=' first. Lines before any header
					// belong to section "", so they match only when sSection is empty.
					nPos				= sLine.IndexOf('=');
					if ( nPos > 0 && string.Compare(sCurrSection, sSection, true) == 0
						&& string.Compare(sLine.Substring(0, nPos).Trim(), sKey, true) == 0 )
					{
						return sLine.Substring(nPos + 1).Trim();
					}
				}
			}
			finally
			{
				oReader.Close();
			}
			return "";
		}

		public int ReadInteger(string sSection, string sKey)
		{
			try
			{
				// A missing key gives "", so int.Parse throws FormatException and 0 is returned.
				// An OverflowException is not caught here.
				return int.Parse(ReadString(sSection, sKey));
			}
			catch(FormatException)
			{
				return 0;
			}
		}

		public bool ReadBoolean(string sSection, string sKey)
		{
			// Only "true" in any letter case reads as true. Write(bool) stores "True" or "False",
			// which reads back correctly.
			return string.Compare(ReadString(sSection, sKey), "true", true) == 0;
		}
		#endregion

		#region Write
		public void Write(string sSection, string sKey, string sValue)
		{
			ArrayList oLines		= new ArrayList();
			string sCurrSection		= "";
			string sLine			= "";
			int nPos				= 0;
			int nSectionEnd			= -1;
			bool bWritten			= false;

			if ( File.Exists(m_sFilePath) )
			{
				oLines.AddRange(File.ReadAllLines(m_sFilePath));
			}

			for ( int i = 0; i < oLines.Count && bWritten == false; i++ )
			{
				sLine				= ((string)oLines[i]).Trim();
				if ( sLine.StartsWith("[") && sLine.EndsWith("]") )
				{
					sCurrSection	= sLine.Substring(1, sLine.Length - 2);
				}
				if ( string.Compare(sCurrSection, sSection, true) != 0 )
					continue;

				// Points just past the latest line seen in the section. For example, with lines
				// [A], x=1, [B], writing key y to section A gives index 2, so y=2 lands before
				// [B].
				nSectionEnd			= i + 1;
				nPos				= sLine.IndexOf('=');
				if ( nPos > 0 && string.Compare(sLine.Substring(0, nPos).Trim(), sKey, true) == 0 )
				{
					// The whole line becomes sKey=sValue, so the key's original case and spacing
					// are replaced.
					oLines[i]		= sKey + "=" + sValue;
					bWritten		= true;
				}
			}

			if ( bWritten == false )
			{
				if ( nSectionEnd == -1 )
				{
					// When the section is not found, the header goes at the end and the key right
					// after it.
					oLines.Add("[" + sSection + "]");
					nSectionEnd		= oLines.Count;
				}
				oLines.Insert(nSectionEnd, sKey + "=" + sValue);
			}

			File.WriteAllLines(m_sFilePath, (string[])oLines.ToArray(typeof(string)));
		}

		public void Write(string sSection, string sKey, int nValue)
		{
			Write(sSection, sKey, nValue.ToString());
		}

		public void Write(string sSection, string sKey, bool bValue)
		{
			Write(sSection, sKey, bValue.ToString());
		}
		#endregion
	}
}
