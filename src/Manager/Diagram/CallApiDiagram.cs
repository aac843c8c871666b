/*
 * Models a diagram node that calls a chosen system API, keeping the API, its input parameters and
 * its named result branches in one APIInfo, and moves that state to and from an XML form element.
 * GenerateXml first calls Link so plain next links and result-branch links are kept apart, then
 * can run IsValidate, which adds problems to the DiagramManager's error list and stops output. The
 * written form carries id, location, display and nextlink attributes, an object element with one
 * param per input, and a filled element whose if/elseif chain jumps to each result's target
 * diagram. LoadXml reads the same layout back, so attribute formats in the two methods must stay
 * in step. Paint draws the node with its display name and API name beneath it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Text;
using System.Diagnostics;
using NetronLight;

using IVR_Editor.Comm;
using IVR_Editor.Manager;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Manager.Diagram
{
	
	public class CallApiDiagram : BaseDiagram
									, XmlEditable
	{
		/// <summary>
		/// Created empty in the constructor and filled either by the editor through the APIInfo
		/// property or by LoadXml; its ParamList and ResultEventList drive both the XML output and
		/// validation.
		/// </summary>
		protected APIInfo		m_oAPIInfo;

		#region 생성자

		public CallApiDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager)
			:base(s, nWidth, nHeight, oDiagarmManager)
		{
			// Name and type both come from DiagramType.Processing; LoadXml later overwrites the
			// name from the saved id, and the type's integer value is written as the form's type
			// attribute.
			m_sDiagramName		= DiagramType.Processing.ToString();
			m_enDiagramType 	= DiagramType.Processing;
			m_oAPIInfo			= new APIInfo();
		}
		#endregion
		
		#region 프로퍼티

		/// <summary>
		/// Returns the field itself, so callers that change its lists change what this diagram
		/// saves and validates.
		/// </summary>
		public APIInfo APIInfo
		{
			get{return m_oAPIInfo;}
		}
 

		#endregion 
		#region 메소드

		/// <summary>
		/// Runs the base linking first and then drops each result-branch target id from
		/// m_oNextDiagramList, so those targets appear only in the filled if/elseif chain and not
		/// in nextlink. ArrayList.Remove takes out only the first matching boxed id, e.g. list [4,
		/// 9, 9] with one result targeting 9 becomes [4, 9].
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
				// Link must run first because the nextlink attribute below is built from the list
				// it trims.
				Link();
				if(bIsVaidationCheck)
				{
					// On failed validation nothing is appended to the document; the reasons are
					// already in the manager's ErrorList.
					if(!IsValidate()) 
					{
						return;
					}
				}

				// DOCUMENT에 form node 추가
				XmlNode 		oFormXmlNode 		= null;		// form
				XmlElement 		oObjectXmlNode 		= null;		// object
				XmlElement 		oParamXmlNode 		= null;		// param
				XmlElement 		oFilledXmlNode 		= null;
				XmlElement 		oIfXmlNode			= null;		// if result(i)
				XmlElement 		oIfGotoXmlNode		= null;
				XmlAttribute 	oXmlAttr			= null;		// attribute

				oFormXmlNode = oXmlDoc.CreateElement("form");
				oFormXmlNode.InnerText = "";
				oXmlDoc.DocumentElement.AppendChild(oFormXmlNode);
  
				oXmlAttr = oXmlDoc.CreateAttribute("id");
				// LoadXml splits this value on '_' into name and numeric id, so FullName's format
				// ties the two methods together.
				oXmlAttr.Value = FullName;
				oFormXmlNode.Attributes.Append(oXmlAttr);
				
				oXmlAttr = oXmlDoc.CreateAttribute("scope");
				oXmlAttr.Value = "dialog";
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("type");
				oXmlAttr.Value = ((int)m_enDiagramType).ToString();
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("location");
				// Stored as "X,Y", e.g. a node at (120, 40) becomes "120,40".
				oXmlAttr.Value = this.Location.X.ToString() + "," + this.Location.Y.ToString();
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("display");
				oXmlAttr.Value = this.m_sDisplayName;
				oFormXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("nextlink");
				StringBuilder oNextLink = new StringBuilder();
				// Joins the remaining next ids with '|', e.g. [3, 5] gives "3|5"; an empty list
				// yields an empty attribute, which LoadXml skips.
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
				// Appending this diagram's ID keeps the object name distinct when two nodes call
				// the same API.
				oXmlAttr.Value = m_oAPIInfo.ObjectName + ID.ToString();
				oObjectXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("classid");
				oXmlAttr.Value = m_oAPIInfo.Name;
				oObjectXmlNode.Attributes.Append(oXmlAttr);

				oXmlAttr = oXmlDoc.CreateAttribute("display");
				oXmlAttr.Value = m_oAPIInfo.DisplayName;
				oObjectXmlNode.Attributes.Append(oXmlAttr);

				// object node에 param들 추가

				APIParam 	oAPIParam	= null;
				string		sParamValue = "";

				for(int i = 0; i < m_oAPIInfo.ParamList.Count; i++)
				{
					oAPIParam = (APIParam)m_oAPIInfo.ParamList[i];

					oParamXmlNode			= oXmlDoc.CreateElement("param");

					oXmlAttr				= oXmlDoc.CreateAttribute("name");
					oXmlAttr.Value			= oAPIParam.Name;
					oParamXmlNode.Attributes.Append(oXmlAttr);

					// An unbound parameter is written with an empty expr; LoadXml turns an empty
					// expr back into a parameter with no variable.
					if(oAPIParam.Variable != null)
					{
						sParamValue = oAPIParam.Variable.Name;
					}
					else
					{
						sParamValue = String.Empty;
					}

					oXmlAttr				= oXmlDoc.CreateAttribute("expr");
					oXmlAttr.Value			= sParamValue;
					oParamXmlNode.Attributes.Append(oXmlAttr);

					oObjectXmlNode.AppendChild(oParamXmlNode);
				}

				// node node에 filled 추가

				oFilledXmlNode 						= oXmlDoc.CreateElement("filled");
				oFilledXmlNode.InnerText			= "";
				oFormXmlNode.AppendChild(oFilledXmlNode);

				APIResultEvent oAPIResultEvent		= null;
				BaseDiagram oDiagram				= null;
				string	sNextDgrName				= "";

				// Each result event becomes one branch in list order: the first as if, the rest as
				// elseif, all inside the filled element.
				for(int i = 0; i < m_oAPIInfo.ResultEventList.Count; i++)
				{
					oAPIResultEvent = (APIResultEvent)m_oAPIInfo.ResultEventList[i];
					oDiagram		= m_oDiagramManager.GetDiagram(oAPIResultEvent.ResultDiagramId);

					if(i == 0)
					{
						oIfXmlNode 						= oXmlDoc.CreateElement("if");
					}
					else
					{
						oIfXmlNode 						= oXmlDoc.CreateElement("elseif");
					}
					oIfXmlNode.InnerText 			= "";
					oFilledXmlNode.AppendChild(oIfXmlNode);
				
					oXmlAttr						= oXmlDoc.CreateAttribute("cond");
					// Compares the API's result variable, named from ObjectName and ID, with the
					// quoted event name; LoadXml recovers the name by splitting on '=' and
					// trimming quotes and spaces.
					oXmlAttr.Value					= VariableManager.GetResultVariableName(m_oAPIInfo.ObjectName, ID, 0) + " == '" + oAPIResultEvent.Name + "'";
					oIfXmlNode.Attributes.Append(oXmlAttr);				

					oIfGotoXmlNode					= oXmlDoc.CreateElement("goto");
					oIfGotoXmlNode.InnerText		= "";
					oIfXmlNode.AppendChild(oIfGotoXmlNode);
						
					// An id that resolves to no diagram still gets a goto, pointing to
					// "#NotDefined_-1".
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
				// throw ex resets the exception's stack trace to this point, so the trace logged
				// above is the only record of where it was first thrown.
				throw ex;
			}		
		}

		/// <summary>
		/// Reads a form in GenerateXml's layout and appends to this diagram's next, parameter and
		/// result lists, so running it twice on one diagram duplicates entries; a missing id,
		/// location, classid, name, expr or cond attribute throws NullReferenceException, which is
		/// logged and rethrown.
		/// </summary>
		public  void 	LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				XmlNode			oObjectXmlNode			= null;
				XmlNode			oParamXmlNode			= null;
	
				XmlAttribute	oXMLAttr				= oFormXmlNode.Attributes["id"];
				string			sID						= oXMLAttr.Value;
				// Splits the id on '_', e.g. "Processing_7" gives name "Processing" and id 7; a
				// value with no '_' throws IndexOutOfRangeException.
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

				APIInfo			oApiInfo				= null;
				APIParam		oAPIParam				= null;
				APIResultEvent	oAPIResultEvent			= null;
				string			sParamValue				= string.Empty;

				for(int i = 0; i < oFormXmlNode.ChildNodes.Count; i++)
				{
					oObjectXmlNode						= oFormXmlNode.ChildNodes[i];

					if(oObjectXmlNode.Name == "object")
					{
						m_oAPIInfo.Name					= oObjectXmlNode.Attributes["classid"].Value;
						// Only the API name comes from the file; the display name is looked up
						// from the manager by that name and stays unchanged when the lookup
						// returns null.
						oApiInfo						= m_oDiagramManager.GetAPIInfo(m_oAPIInfo.Name);

						if(oApiInfo != null)
						{
							m_oAPIInfo.DisplayName		= oApiInfo.DisplayName;
						}

						for(int j = 0; j < oObjectXmlNode.ChildNodes.Count; j++)
						{
							oParamXmlNode					= oObjectXmlNode.ChildNodes[j];

							if(oParamXmlNode.Name == "param")
							{
								oAPIParam					= new APIParam(oParamXmlNode.Attributes["name"].Value);
								
								// Bind VariableInfo to APIParam of DiagramInfo
								sParamValue					= oParamXmlNode.Attributes["expr"].Value;

								// An empty expr leaves Variable null, which IsValidate later
								// reports as an unspecified parameter.
								if(sParamValue.Length > 0)
								{
									
									oAPIParam.Variable			= new VariableInfo(sParamValue);
								}

								m_oAPIInfo.ParamList.Add(oAPIParam);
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
								// Takes the text after the last '=', e.g. "r == 'OK'" splits into
								// "r ", "" and " 'OK'" and trims to "OK".
								sResultEventName				= sCondTokens[sCondTokens.Length-1].Trim("\' ".ToCharArray());

								oAPIResultEvent					= new APIResultEvent(sResultEventName);
								// FirstChild must be the goto written by GenerateXml; its whole
								// next value such as "#Processing_7" is handed to
								// GetIdFromFullName.
								oAPIResultEvent.ResultDiagramId = BaseDiagram.GetIdFromFullName(oParamXmlNode.FirstChild.Attributes["next"].Value);
						
								// The APIInfo property returns m_oAPIInfo, so this fills this
								// diagram's own result list.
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
		/// Gathers every problem into a local list and copies them to the manager's ErrorList only
		/// when at least one exists, returning false then and true otherwise.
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

			// System API 선택 체크
			if(m_oAPIInfo.Name.Length == 0)
			{
				sErrorMsg = "System API is not selected"; 
				arrBuildError.Add(new BuildError(DisplayName, m_nDiagramId, sErrorMsg));
			}
			

			// 입력인자 설정 체크
			// 입력값 또는 변수값이 비어있으면 에러
			ArrayList 	arrApiParams		= m_oAPIInfo.ParamList;
			APIParam 	oParam				= null;
			VariableInfo oVariable			= null;

			for(int i = 0; i < arrApiParams.Count; i++)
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
					// Constant-typed values need no declared variable; any other type must match a
					// variable known to the manager by name.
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

			for(int i = 0; i < arrAPIResultEvents.Count; i++)
			{
				oResultEvent				= (APIResultEvent)arrAPIResultEvents[i];

				// -1 means no target was chosen; any other id must resolve to an existing diagram.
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

				// 이벤트에 등록된 결과 다이어그램이 해상 api 다이어그램에 포함가능하지 체크한다.
				// 해당 다이어그램이 있는지도 확일할 수 있다.
				if(!this.IsBranchDiagram(oResultEvent.ResultDiagramId))
				{
					sErrorMsg				= "The result branch '" + oResultEvent.Name + "' is invalid";
					arrBuildError.Add(new BuildError(this.DisplayName, m_nDiagramId, sErrorMsg));
				}
			}
		
			// Build error가 존재하는 경우
			if(arrBuildError.Count > 0)
			{
				for(int i = 0; i < arrBuildError.Count; i++)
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
		/// Draws base content, then the processing image scaled to the node rectangle; connector
		/// marks appear only while hovered or selected.
		/// </summary>
		public override void Paint(Graphics g)
		{
			// 다이어그램 이미지 출력
			base.Paint(g);
			g.DrawImage(DiagramImage.PROCESSING_IMAGE, this.rectangle);

			// 연결부분 (위, 아래)
			if(this.hovered || this.IsSelected)
			{
				// nMiddle is the horizontal centre, e.g. Left 100 and Width 40 give 120, so both
				// marks start at x 118, one 6 px above the bottom edge and one at the top edge.
				int nMiddle = rectangle.Left + rectangle.Width / 2;
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nMiddle - 2, rectangle.Bottom - 6);
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nMiddle - 2, rectangle.Top);
			}

			// 다이어그램 표시이름 출력
			g.DrawString(this.DisplayName, this.font, 
				Brushes.Black, new Point(rectangle.Left + 1, rectangle.Bottom + 4));
			
			// 표시용 API이름 출력
			if(m_oAPIInfo.DisplayName.Length > 0)
			{
				g.DrawString("(" + m_oAPIInfo.DisplayName + ")", this.font, 
					Brushes.Black, new Point(rectangle.Left + 1, rectangle.Bottom + 18));
			}
		}
 
		#endregion
	}
}
