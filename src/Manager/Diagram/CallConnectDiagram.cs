/*
 * Models a diagram node that runs an API and branches on connection results such as a busy callee
 * or no answer, converting it to and from an XML form element in the same layout as the API-call
 * node. Besides its APIInfo parameters and result events, it keeps a play list of PlayInfo
 * entries, saved as extra param elements named with the notifyFile prefix and told apart from
 * ordinary parameters by that prefix on load. The RESULT_TEXT constants are result event names,
 * and GetEventDisplayText maps them to the matching RESULT_DISPLAY strings when branches are
 * loaded. GenerateXml calls Link, can run IsValidate, then writes the form, leaving out result
 * branches whose target diagram cannot be found.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Text;
using System.Diagnostics;
using NetronLight;

using IVR_Editor.Comm;
using IVR_Editor.Manager;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Manager.Diagram
{
	
	public class CallConnectDiagram : BaseDiagram
									, XmlEditable
	{
		/// <summary>
		/// GenerateXml appends the play-list index to this prefix, and LoadXml treats any param
		/// whose name contains it anywhere as a play file, so ordinary parameter names must not
		/// contain this text.
		/// </summary>
		public const string PREPIX_NOTIFYFILE_PARAM	= "notifyFile";

		#region 변수
		public const string CCC_API_CONNECT_TEXT				= "CCC::CONNECT";

        /// <summary>
        /// Result event names as they appear in the cond attributes; each has a RESULT_DISPLAY
        /// counterpart below.
        /// </summary>
        public const string RESULT_TEXT_DISCONN_NORMAL    		= "DISCONNECT_NORMAL";
        public const string RESULT_TEXT_DISCONN_CALLER			= "DISCONNECT_CALLER";
		public const string RESULT_TEXT_DISCONN_TIMEOUT			= "DISCONNECT_TIMEOUT";
		public const string RESULT_TEXT_ERR_CALLEE_BUSY			= "ERR_CALLEE_BUSY";
		public const string RESULT_TEXT_ERR_NET_BUSY			= "ERR_NETWORK_BUSY";
		public const string RESULT_TEXT_ERR_NO_NUM				= "ERR_NO_NUMBER";
		public const string RESULT_TEXT_ERR_NO_ANSWER			= "ERR_NO_ANSWER";
        public const string RESULT_TEXT_ERR_UNKNOWN     		= "ERR_GENERAL";

        /// <summary>
        /// Texts returned by GetEventDisplayText; RESULT_DISPLAY_ERR_UNKNOWN is also the answer for
        /// any name not listed.
        /// </summary>
        public const string RESULT_DISPLAY_DISCONN_NORMAL    	= "Normal disconnect";
        public const string RESULT_DISPLAY_DISCONN_CALLER		= "Disconnect by caller";
		public const string RESULT_DISPLAY_DISCONN_TIMEOUT		= "Timeout";
		public const string RESULT_DISPLAY_ERR_CALLEE_BUSY		= "Callee busy";
		public const string RESULT_DISPLAY_ERR_NET_BUSY			= "Network busy";
		public const string RESULT_DISPLAY_ERR_NO_NUM			= "Invalid number";
		public const string RESULT_DISPLAY_ERR_NO_ANSWER		= "No answer";
        public const string RESULT_DISPLAY_ERR_UNKNOWN     		= "Unknown Error";

		/// <summary>
		/// Holds the API name, input parameters and result events; unlike the API-call node, its
		/// display name is not looked up on load.
		/// </summary>
		private APIInfo				m_oAPIInfo 		= null;
		/// <summary>
		/// Ordered PlayInfo entries; each entry's index becomes the numeric suffix of its saved
		/// param name.
		/// </summary>
		private	ArrayList			m_oPlayList		= null;
		#endregion

		#region 생성자

		public CallConnectDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager)
			:base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName		= DiagramType.CallConnect.ToString();
			m_enDiagramType 	= DiagramType.CallConnect;
			m_oAPIInfo			= new APIInfo();
			m_oPlayList			= new ArrayList();
		}
		#endregion
		
		#region 프로퍼티

		public APIInfo APIInfo
		{
			get{return m_oAPIInfo;}
		}
 
		/// <summary>
		/// Returns the field itself, so entries added by callers are written by the next
		/// GenerateXml.
		/// </summary>
		public ArrayList PlayList
		{
			get{return m_oPlayList;}
		}


		#endregion 
		#region 메소드

		/// <summary>
		/// Matches one of seven known result names with String.CompareTo, which compares by the
		/// current culture, and falls back to the unknown-error text for anything else, including
		/// "ERR_GENERAL"; a null argument throws NullReferenceException.
		/// </summary>
		public static string GetEventDisplayText(string sEventText)
		{
			if(sEventText.CompareTo(RESULT_TEXT_DISCONN_NORMAL) == 0)
				return RESULT_DISPLAY_DISCONN_NORMAL;
			else if(sEventText.CompareTo(RESULT_TEXT_DISCONN_CALLER) == 0)
				return RESULT_DISPLAY_DISCONN_CALLER;
			else if(sEventText.CompareTo(RESULT_TEXT_DISCONN_TIMEOUT) == 0)
				return RESULT_DISPLAY_DISCONN_TIMEOUT;
			else if(sEventText.CompareTo(RESULT_TEXT_ERR_CALLEE_BUSY) == 0)
				return RESULT_DISPLAY_ERR_CALLEE_BUSY;
			else if(sEventText.CompareTo(RESULT_TEXT_ERR_NET_BUSY) == 0)
				return RESULT_DISPLAY_ERR_NET_BUSY;
			else if(sEventText.CompareTo(RESULT_TEXT_ERR_NO_NUM) == 0)
				return RESULT_DISPLAY_ERR_NO_NUM;
			else if(sEventText.CompareTo(RESULT_TEXT_ERR_NO_ANSWER) == 0)
				return RESULT_DISPLAY_ERR_NO_ANSWER;
			else
				return RESULT_DISPLAY_ERR_UNKNOWN;
		}

		/// <summary>
		/// Same trimming as in the API-call node: result-branch targets are removed from the next
		/// list so nextlink holds only plain links, and only the first matching id goes per event.
		/// </summary>
		protected override void Link()
		{
			base.Link();
			for(int i = 0; i < m_oAPIInfo.ResultEventList.Count; i++)
			{
				m_oNextDiagramList.Remove(((APIResultEvent)m_oAPIInfo.ResultEventList[i]).ResultDiagramId);
			}
		}

		public  void 	GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			try
			{
				// Link runs before nextlink is built from the trimmed list; a failed validation
				// returns with nothing appended.
				Link();
				if(bIsVaidationCheck)
				{
					if(!IsValidate()) 
					{
						return;
					}
				}

				// DOCUMENT에 form node 추가
				XmlNode 		oFormXmlNode 			= null;		// form
				XmlElement 		oObjectXmlNode 			= null;		// object
				XmlElement 		oParamXmlNode 			= null;		// param
				XmlElement 		oFilledXmlNode 			= null;
				XmlElement 		oIfXmlNode				= null;		// if result(i)
				XmlElement 		oIfGotoXmlNode			= null;
				XmlAttribute 	oXmlAttr				= null;		// attribute

				oFormXmlNode = oXmlDoc.CreateElement("form");
				oFormXmlNode.InnerText = "";
				oXmlDoc.DocumentElement.AppendChild(oFormXmlNode);
  
				oXmlAttr = oXmlDoc.CreateAttribute("id");
				// LoadXml splits this id on '_' into name and number, so FullName must keep that
				// shape.
				oXmlAttr.Value = FullName;
				oFormXmlNode.Attributes.Append(oXmlAttr);
				
				oXmlAttr = oXmlDoc.CreateAttribute("scope");
				oXmlAttr.Value = "dialog";
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("type");
				oXmlAttr.Value = ((int)m_enDiagramType).ToString();
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("location");
				oXmlAttr.Value = this.Location.X.ToString() + "," + this.Location.Y.ToString();
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("display");
				oXmlAttr.Value = this.m_sDisplayName;
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("nextlink");
				StringBuilder oNextLink = new StringBuilder();
				for(int i = 0; i < this.m_oNextDiagramList.Count; i++)
				{
					if(i != 0)
					{
						oNextLink.Append("|");
					}

					oNextLink.Append(((int)m_oNextDiagramList[i]).ToString());
				}
				oXmlAttr.Value = oNextLink.ToString();
				oFormXmlNode.Attributes.Append(oXmlAttr);

				// form node에 object 추가
				oObjectXmlNode = oXmlDoc.CreateElement("object");
				oObjectXmlNode.InnerText = "";
				oFormXmlNode.AppendChild(oObjectXmlNode);

				oXmlAttr = oXmlDoc.CreateAttribute("name");
				// Object name is ObjectName followed by this diagram's ID; no display attribute is
				// written on the object here.
				oXmlAttr.Value = m_oAPIInfo.ObjectName + ID.ToString();
				oObjectXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("classid");
				oXmlAttr.Value = m_oAPIInfo.Name;
				oObjectXmlNode.Attributes.Append(oXmlAttr);

				// object node에 param들 추가

				APIParam 	oAPIParam	= null;
				string		sParamValue = "";

				for(int i = 0; i < m_oAPIInfo.ParamList.Count; i++)
				{
					// Reset on each pass so an unbound parameter writes an empty expr instead of
					// the previous parameter's value.
					sParamValue = "";
					oAPIParam = (APIParam)m_oAPIInfo.ParamList[i];

					oParamXmlNode			= oXmlDoc.CreateElement("param");

					oXmlAttr				= oXmlDoc.CreateAttribute("name");
					oXmlAttr.Value			= oAPIParam.Name;
					oParamXmlNode.Attributes.Append(oXmlAttr);

					if(oAPIParam.Variable != null)
					{
						sParamValue = oAPIParam.Variable.Name;
					}

					oXmlAttr				= oXmlDoc.CreateAttribute("expr");
					oXmlAttr.Value			= sParamValue;
					oParamXmlNode.Attributes.Append(oXmlAttr);

					oObjectXmlNode.AppendChild(oParamXmlNode);
				}

				PlayInfo oPlayInfo	= null;

				// Entries with an empty Source are skipped but still use up their index, e.g.
				// sources ["a.wav", "", "c.wav"] produce notifyFile0 and notifyFile2.
				for(int i = 0; i < m_oPlayList.Count; i++)
				{
					oPlayInfo = (PlayInfo)m_oPlayList[i];

					if(oPlayInfo.Source.Length > 0)
					{
						oParamXmlNode			= oXmlDoc.CreateElement("param");
						
						oXmlAttr				= oXmlDoc.CreateAttribute("name");
						oXmlAttr.Value			= CallConnectDiagram.PREPIX_NOTIFYFILE_PARAM + i.ToString();						
						oParamXmlNode.Attributes.Append(oXmlAttr);
						
						oXmlAttr				= oXmlDoc.CreateAttribute("expr");
						// Only the file name without folder or extension is saved, e.g.
						// "prompts/hello.wav" becomes "hello", and that short name is what LoadXml
						// puts back into Source.
						oXmlAttr.Value			= Path.GetFileNameWithoutExtension(oPlayInfo.Source);
						oParamXmlNode.Attributes.Append(oXmlAttr);

						oObjectXmlNode.AppendChild(oParamXmlNode);
					}
				}

				// node node에 filled 추가

				oFilledXmlNode 						= oXmlDoc.CreateElement("filled");
				oFilledXmlNode.InnerText			= "";
				oFormXmlNode.AppendChild(oFilledXmlNode);
				
				APIResultEvent oAPIResultEvent		= null;
				BaseDiagram oDiagram				= null;
				string	sNextDgrName				= "";
				// Tracks whether an if has been written yet, because skipped events mean the first
				// written branch need not be at index 0.
				bool	bIsFirstElement				= false;
				
				for(int i = 0; i < m_oAPIInfo.ResultEventList.Count; i++)
				{
					oAPIResultEvent = (APIResultEvent)m_oAPIInfo.ResultEventList[i];
					oDiagram		= m_oDiagramManager.GetDiagram(oAPIResultEvent.ResultDiagramId);
					// Events whose target diagram is missing produce no branch at all, so
					// IsValidate is the only place they are reported.
					if(oDiagram == null)
					{
						continue;
					}

					if(!bIsFirstElement)
					{
						oIfXmlNode 						= oXmlDoc.CreateElement("if");
						bIsFirstElement					= true;
					}
					else
					{
						oIfXmlNode 						= oXmlDoc.CreateElement("elseif");
					}
					oIfXmlNode.InnerText 			= "";
					oFilledXmlNode.AppendChild(oIfXmlNode);

					oXmlAttr						= oXmlDoc.CreateAttribute("cond");
					// Compares the result variable named from ObjectName and ID with the quoted
					// event name, e.g. ending in == 'ERR_NO_ANSWER'; LoadXml recovers the name
					// after the last '='.
					oXmlAttr.Value					= VariableManager.GetResultVariableName(m_oAPIInfo.ObjectName, ID, 0) + " == '" + oAPIResultEvent.Name + "'";
					oIfXmlNode.Attributes.Append(oXmlAttr);				

					oIfGotoXmlNode					= oXmlDoc.CreateElement("goto");
					oIfGotoXmlNode.InnerText		= "";
					oIfXmlNode.AppendChild(oIfGotoXmlNode);
						
					if(oDiagram != null)
					{
						sNextDgrName				= oDiagram.FullName;
					}
					else
					{
						sNextDgrName				= "NotDefined_-1";
					}

					oXmlAttr						= oXmlDoc.CreateAttribute("next");
					oXmlAttr.Value 					= "#" + sNextDgrName;
					oIfGotoXmlNode.Attributes.Append(oXmlAttr);				
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				// throw ex resets the stack trace to this point, so the trace logged above is the
				// only record of the original throw site.
				throw ex;
			}		
		}

		/// <summary>
		/// Reads a form in GenerateXml's layout and appends to this diagram's next, parameter, play
		/// and result lists, so running it twice on one diagram duplicates entries; a missing
		/// required attribute throws NullReferenceException, which is logged and rethrown.
		/// </summary>
		public  void 	LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				XmlNode			oObjectXmlNode			= null;
				XmlNode			oParamXmlNode			= null;
	
				XmlAttribute	oXMLAttr				= oFormXmlNode.Attributes["id"];
				string			sID						= oXMLAttr.Value;
				// e.g. "CallConnect_12" gives name "CallConnect" and id 12; a value with no '_'
				// throws IndexOutOfRangeException.
				string[]		arrTmpName				= sID.Split('_');
				m_sDiagramName							= arrTmpName[0];
				m_nDiagramId							= int.Parse(arrTmpName[1]);
  
				oXMLAttr								= oFormXmlNode.Attributes["location"];
				string			sLocation				= oXMLAttr.Value;
				string[]		arrTmpLoc				= sLocation.Split(',');
				// Convert.ToInt16 limits each coordinate to -32768..32767; larger values throw
				// OverflowException.
				this.Location							= new Point(System.Convert.ToInt16(arrTmpLoc[0]), 
																    System.Convert.ToInt16(arrTmpLoc[1]));
				
				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName						= oFormXmlNode.Attributes["display"].Value;
				}

				if(oFormXmlNode.Attributes["nextlink"] != null)
				{
					string	sNextDgrs					= oFormXmlNode.Attributes["nextlink"].Value;
					if(sNextDgrs.Length > 0)
					{
						string[] arrNext				= sNextDgrs.Split('|');
					
						for(int i = 0; i < arrNext.Length; i++)
						{
							m_oNextDiagramList.Add(int.Parse(arrNext[i]));
						}
					}
				}

				APIParam	oAPIParam					= null;
				PlayInfo	oPlayInfo					= null;
				APIResultEvent	oAPIResultEvent			= null;
				string			sParamName				= string.Empty;
				string			sParamValue				= string.Empty;

				for(int i = 0; i < oFormXmlNode.ChildNodes.Count; i++)
				{
					oObjectXmlNode						= oFormXmlNode.ChildNodes[i];

					if(oObjectXmlNode.Name == "object")
					{
						m_oAPIInfo.Name					= oObjectXmlNode.Attributes["classid"].Value;

						for(int j = 0; j < oObjectXmlNode.ChildNodes.Count; j++)
						{
							oParamXmlNode					= oObjectXmlNode.ChildNodes[j];

							if(oParamXmlNode.Name == "param")
							{
								sParamName					= oParamXmlNode.Attributes["name"].Value;
								// Manage Play XML
								if(sParamName.IndexOf(PREPIX_NOTIFYFILE_PARAM) < 0)
								{
									oAPIParam					= new APIParam(oParamXmlNode.Attributes["name"].Value);
									// Bind VariableInfo to APIParam of DiagramInfo
									if(oParamXmlNode.Attributes["expr"] != null)
									{
										sParamValue					= oParamXmlNode.Attributes["expr"].Value;
										oAPIParam.Variable			= new VariableInfo(sParamValue);
										m_oAPIInfo.ParamList.Add(oAPIParam);
									}
								}
								else
								{
									// Play entries come back with BargeIn false and the saved
									// short file name as Source.
									oPlayInfo					= new PlayInfo();
									oPlayInfo.BargeIn			= false;
									oPlayInfo.Source			= oParamXmlNode.Attributes["expr"].Value;
									m_oPlayList.Add(oPlayInfo);
								}
							}
						}
					}
					else if(oObjectXmlNode.Name == "filled")
					{
						string sResultEventName				= "";
						string[] sCondTokens				= null;

						for(int j = 0; j < oObjectXmlNode.ChildNodes.Count; j++)
						{
							oParamXmlNode					= oObjectXmlNode.ChildNodes[j];

							if(oParamXmlNode.Name == "if" || oParamXmlNode.Name == "elseif")
							{
								sCondTokens						= oParamXmlNode.Attributes["cond"].Value.Split('=');
								sResultEventName				= sCondTokens[sCondTokens.Length-1].Trim("\' ".ToCharArray());

								// Display text is rebuilt from the event name, so any name outside
								// the known set shows as Unknown Error.
								oAPIResultEvent					= new APIResultEvent(sResultEventName, GetEventDisplayText(sResultEventName));
								// FirstChild must be the goto written by GenerateXml; its whole
								// next value is handed to GetIdFromFullName.
								oAPIResultEvent.ResultDiagramId = BaseDiagram.GetIdFromFullName(oParamXmlNode.FirstChild.Attributes["next"].Value);
						
								APIInfo.ResultEventList.Add(oAPIResultEvent);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.StackTrace);
				throw ex;
			}
		}

		/// <summary>
		/// Works like the API-call node's validation but without the API-name and
		/// branch-eligibility checks: errors are gathered locally, copied to the manager's
		/// ErrorList only if any exist, and true is returned only when none were found.
		/// </summary>
		public bool IsValidate()
		{
			ArrayList arrBuildError = new ArrayList();
			string sErrorMsg		= "";

			// 이전 다이어그램 체크
			if(m_nPrevDiagramId == -1)
			{
				sErrorMsg = "The previous diagram does not exist"; 
				arrBuildError.Add(new BuildError(DisplayName, m_nDiagramId, sErrorMsg));
			}

			// 다음 다이어그램 체크
			if(m_nNextDiagramId == -1)
			{
				sErrorMsg = "The next diagram does not exist"; 
				arrBuildError.Add(new BuildError(DisplayName, m_nDiagramId, sErrorMsg));
			}

			// 입력인자 설정 체크
			// 입력값 또는 변수값이 비어있으면 에러
			ArrayList 	arrApiParams		= m_oAPIInfo.ParamList;
			APIParam 	oParam				= null;
			VariableInfo oVariable			= null;
			int nAPIParamSize				= arrApiParams.Count;
            for(int i = 0; i < nAPIParamSize; i++)
			{
				oParam						= (APIParam)arrApiParams[i];
				oVariable					= oParam.Variable;

				if(oVariable == null)
				{
					sErrorMsg = "The input parameter '" + oParam.Name + "' is not specified";
					arrBuildError.Add(new BuildError(this.DisplayName, m_nDiagramId, sErrorMsg));
				}
				else
				{
					// Constant values pass; other variables must be known to the manager by name.
					if(!VariableInfo.IsConstantType(oVariable.VariableType))
					{

						if(m_oDiagramManager.GetVariableFromName(oParam.Variable.Name) == null)
						{
							sErrorMsg = "The input variable ( Paramter :"
								+ oParam.Name + " ) does not exist";
							arrBuildError.Add(new BuildError(this.DisplayName, m_nDiagramId, sErrorMsg));
						}
					}
				}
			}

			// 결과 타입이 존재하는지 체크
			// 결과 타입이 존재하는 있다면 다음 다이어그램이 존재하는지 체크
			ArrayList 	arrAPIResultEvents	= m_oAPIInfo.ResultEventList;
			APIResultEvent oResultEvent		= null;
			int nResultEventSize			= arrAPIResultEvents.Count;
            for(int i = 0; i < nResultEventSize; i++)
			{
				oResultEvent				= (APIResultEvent)arrAPIResultEvents[i];

				// -1 means the branch has no target; otherwise the id must resolve, and unresolved
				// events are also the ones GenerateXml leaves out.
				if(oResultEvent.ResultDiagramId == -1)
				{
					sErrorMsg				= "The result branch '" + oResultEvent.Name + "' is not specified";
					arrBuildError.Add(new BuildError(this.DisplayName, m_nDiagramId, sErrorMsg));
				}
				else if(m_oDiagramManager.GetDiagram(oResultEvent.ResultDiagramId) == null)
				{
					sErrorMsg				= "Unspecified result branch link exist";
					arrBuildError.Add(new BuildError(this.DisplayName, m_nDiagramId, sErrorMsg));
				}
			}
		
			// Build error가 존재하는 경우
			if(arrBuildError.Count > 0)
			{
				int nBuildErrorSize	= arrBuildError.Count;
				for(int i = 0; i < nBuildErrorSize; i++)
				{
					m_oDiagramManager.ErrorList.Add(arrBuildError[i]);
				}

				return false;
			}

			return true;
		}

		#endregion

		#region 다이어그램 구현부
		
		/// <summary>
		/// Same layout as the API-call node with the call-connect image and no API name line:
		/// connector marks at the top and bottom centre only while hovered or selected, display
		/// name 4 px below the node.
		/// </summary>
		public override void Paint(Graphics g)
		{
			// 다이어그램 이미지 출력
			base.Paint(g);
			g.DrawImage(DiagramImage.CALLCONNECT_IMAGE, this.rectangle);

			// 연결부분 (위, 아래)
			if(this.hovered || this.IsSelected)
			{
				int nMiddle = rectangle.Left + rectangle.Width / 2;
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nMiddle - 2, rectangle.Bottom - 6);
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nMiddle - 2, rectangle.Top);
			}

			// 다이어그램 표시이름 출력
			g.DrawString(this.DisplayName, this.font, 
				Brushes.Black, new Point(rectangle.Left + 1, rectangle.Bottom + 4));
		}
 
		#endregion
	}
}
