using System;
using System.Diagnostics;
using System.Xml;
using IVR_Editor.Comm;
using System.Drawing;
using NetronLight;
using System.Collections;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	///	음성출력이 수행되는 다이어그램 클래스
	/// </summary>
	public class PlayDiagram : BaseDiagram, XmlEditable, MentPlayable
	{
		#region variable part
		/// <summary>
		/// Holds PlayInfo items in playback order.
		/// </summary>
		private ArrayList m_oPlayList = null;	// Diagram에 설정된 음성 리스트
		#endregion

		#region Public Property Part
		/// <summary>
		/// 음성 리스트(PlayInfo 객체)를 구할 수 있는 프로퍼티
		/// </summary>
		public ArrayList PlayList
		{
			get{ return m_oPlayList; }
		}
		#endregion

		#region Constructor Part
		/// <summary>
		/// PlayDiagram 생성자
		/// </summary>
		/// <param name="s">도형이 그려질 GraphControl 객체</param>
		/// <param name="nWidth">폭</param>
		/// <param name="nHeight">높이</param>
		/// <param name="oDiagarmManager">도형 컨텍스트 관리 클래스</param>
		public PlayDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName = DiagramType.Play.ToString();		// Diagram의 기본 이름 설정
			m_enDiagramType = DiagramType.Play;			// Diagram의 기본 타입을 설정
			
			m_oPlayList = new ArrayList();
		}
		#endregion

		#region MetPlayable member
		// 해당 ment가 list에 있는지 체크하는 메서드
		public bool IsContainMent(String sMentName)
		{
			foreach(PlayInfo info in m_oPlayList)
			{
				// The match is exact. LoadXml stores a src without its folder or extension, so a
				// full path set in the editor stops matching after reload.
				if(info.Source.Equals(sMentName) == true)
					return true;
			}

			return false;
		}

		// DiagramManager에서 ScriptGenrator에 의해 불려짐
		// 해당 diagram에 설정된 filename 리스트 리턴
		public System.Collections.ArrayList GetMentList()
		{
			ArrayList list = new ArrayList();

			foreach(PlayInfo info in m_oPlayList)
			{
				// Only file entries with a source count; audio-library expressions are not ment
				// files.
				if(info.Type == PlayInfo.PlayType.File && info.Source.Length > 0)
				{
					list.Add(info.Source);
				}
			}

			return list;
		}
		#endregion

		#region XmlEditable member
		/// <summary>
		/// XML 파일을 생성하는 메서드
		/// <param name="oXmlDoc">XML 문서 객체</param>
		/// </summary>
		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{			
			try
			{
				// 다이얼로그간 연결 다시 구축
				Link();

				// Validation 체크 유무에 따라 유효성 검사 수행
				// Validation 체크시에는 각 Diagram을 체크함.
				if(bIsVaidationCheck)
				{
					// On failure nothing is written, and the errors are already in the manager's
					// ErrorList.
					if(IsValidate() == false)
						return;
				}

				XmlNode node = null;
				XmlElement subElement = null;
				XmlElement promptElement = null;
				// Link runs before IsValidate, even when validation is off, so any link state it
				// rebuilds is current for the checks and the output.
				XmlAttribute xmlAttr = null;
	
				// form element 생성
				node = oXmlDoc.CreateElement("form");
				node.InnerText = "";
				oXmlDoc.DocumentElement.AppendChild(node);

				// attribute 설정
				// node id 설정
				xmlAttr = oXmlDoc.CreateAttribute("id");
				xmlAttr.Value = FullName;
				node.Attributes.Append(xmlAttr);

				// scope attribute 설정
				xmlAttr = oXmlDoc.CreateAttribute("scope");
				xmlAttr.Value = "dialog";
				node.Attributes.Append(xmlAttr);

				// type attribute 설정
				xmlAttr = oXmlDoc.CreateAttribute("type");
				xmlAttr.Value = ((int)m_enDiagramType).ToString();
				node.Attributes.Append(xmlAttr);

				// location attribute 설정
				// loaction attribute 는 Constants.cs 파일에 정의된 프로그램 내부에서만 사용되는 메터 데이터
				// 나중에 XML 파일 분석시 무슨 소리인지 모를 수 있으므로 다른 곳에 주석을 달았음.
				xmlAttr = oXmlDoc.CreateAttribute("location");
				xmlAttr.Value = this.Location.X.ToString() + "," + this.Location.Y.ToString();
				node.Attributes.Append(xmlAttr);	

				// displayname attribute 설정
				// displayname attribute 는 Constants.cs 파일에 정의된 프로그램 내부에서만 사용되는 메터 데이터
				// 나중에 XML 파일 분석시 무슨 소리인지 모를 수 있으므로 다른 곳에 주석을 달았음.
				xmlAttr = oXmlDoc.CreateAttribute("display");
				xmlAttr.Value = m_sDisplayName;
				node.Attributes.Append(xmlAttr);
			
				System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

				for(int i = 0; i < m_oNextDiagramList.Count; i++)
				{
					// 구분자 설정 
					if(i > 0)
						sBuilder.Append("|");

					// 다음 다이얼로그 id 설정
					sBuilder.Append(((int)m_oNextDiagramList[i]).ToString());
				}

				xmlAttr = oXmlDoc.CreateAttribute("nextlink");
				// Ids are joined with '|', for example "3|7". An empty list writes "", which
				// LoadXml skips.
				xmlAttr.Value = sBuilder.ToString();
				node.Attributes.Append(xmlAttr);
				

				// audio 파일 목록 생성
				PlayInfo playInfo = null;
				for(int i = 0; i < m_oPlayList.Count; i++)
				{
					playInfo = (PlayInfo)m_oPlayList[i];
					
					// One prompt is written per PlayInfo, so each item keeps its own barge-in flag
					// and the list order.
					promptElement = oXmlDoc.CreateElement("prompt");
					promptElement.InnerText = "";
					node.AppendChild(promptElement);

					// bargein attribute 설정
					xmlAttr = oXmlDoc.CreateAttribute("bargein");
					xmlAttr.Value = playInfo.BargeIn.ToString().ToLower();
					promptElement.Attributes.Append(xmlAttr);

					// PlayList에 설정된 audio 파일의 개수만큼 play element 생성
					subElement = oXmlDoc.CreateElement("audio");
					subElement.InnerText = "";
					promptElement.AppendChild(subElement);
					
					// A file is written as src with only the bare name ("C:\ment\intro.wav"
					// becomes "intro"). Every other type goes to expr verbatim, and LoadXml reads
					// any expr back as AudioLibrary.
					if(playInfo.Type == PlayInfo.PlayType.File)
					{
						// src attribute 설정
						xmlAttr = oXmlDoc.CreateAttribute("src");
						xmlAttr.Value = System.IO.Path.GetFileNameWithoutExtension(playInfo.Source);
						subElement.Attributes.Append(xmlAttr);
					}
					else
					{
						// expr attribute 설정
						xmlAttr = oXmlDoc.CreateAttribute("expr");
						xmlAttr.Value = playInfo.Source;
						subElement.Attributes.Append(xmlAttr);
					}
				}
	
				// link element 생성
				// link element 는 component model 중 control model 에 해당
				// 표현된 action 이 끝난 후 전환되는 다이얼로그를 설정
				promptElement = oXmlDoc.CreateElement("link");
				promptElement.InnerText = "";
				node.AppendChild(promptElement);

				// 음성출력이 끝난 후 연결될 다이얼로그의 이름 검색
				// next attribute 설정 및 초기화
				String sNextName = "";
				
				// 연결되어 있지 않는 다이어로그일 경우 NotDefined 설정
				// 연결되어 있는 경우는 연결되어 있는 다이어 로그의 이름
				BaseDiagram diagram = m_oDiagramManager.GetDiagram(m_nNextDiagramId);
				if(diagram != null)
				{
					sNextName = diagram.FullName;
				}
				else
				{
					// The placeholder keeps the Name_Id shape of a full name, so the link always
					// has a next value.
					sNextName = "NotDefined_-1";
				}

				// link element 의 attribute 설정
				// next attribute 는 "#" + 다이어로그의 이름 조합
				xmlAttr = oXmlDoc.CreateAttribute("next");
				xmlAttr.Value = "#" + sNextName;
				promptElement.Attributes.Append(xmlAttr);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// XML 파일을 로드하여 Diagram 을 설정하는 메서드
		/// <param name="oFormXmlNode">Form 요소의 XML 문서 객체</param>
		/// </summary>
		public void LoadXml(XmlNode oFormXmlNode)
		{	
			try
			{
				// 자식 XML 노드 관련 변수 선언
				XmlNode childNode = null;

				// form 요소의 아이디 속성값 설정
				XmlAttribute attr = oFormXmlNode.Attributes["id"];
				string[] sIdParts = null, sValues = null;

				// The id is read as Name_Id, and only the first two parts are used.
				sIdParts = attr.Value.Split('_');
				m_sDiagramName = sIdParts[0];
				m_nDiagramId = int.Parse(sIdParts[1]);

				// form 요소의 location 속성값 설정
				attr = oFormXmlNode.Attributes["location"];
				sValues = attr.Value.Split(',');
			
				// Convert.ToInt16 throws OverflowException for coordinates outside -32768..32767.
				this.Location = new Point(Convert.ToInt16(sValues[0]), Convert.ToInt16(sValues[1]));

				// displayname 속성이 있는 경우 표시 이름 설정
				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName = oFormXmlNode.Attributes["display"].Value;
				}
				
				// 다이얼로그 연결자 설정
				if(oFormXmlNode.Attributes["nextlink"] != null)
				{
					string sLinkStr = oFormXmlNode.Attributes["nextlink"].Value;

					if(sLinkStr.Length > 0)
					{
						string[] sLinkStrArray = sLinkStr.Split('|');

						for(int i = 0; i < sLinkStrArray.Length; i++)
						{
							// int.Parse throws FormatException on a non-numeric entry. Ids are
							// appended to whatever the list already holds.
							m_oNextDiagramList.Add(int.Parse(sLinkStrArray[i]));
						}
					}
				}
				
				PlayInfo playInfo = null;

				// 자식 요소(prompt, link) 노드 속성 설정
				for(int i = 0; i < oFormXmlNode.ChildNodes.Count; i++)
				{
					childNode = oFormXmlNode.ChildNodes[i];

					// 음성 출력 관련 속성 설정
					if(childNode.Name == "prompt")
					{
						playInfo = new PlayInfo();

						// Only the exact lowercase "true" enables barge-in, which matches
						// GenerateXml's ToLower output.
						if(childNode.Attributes["bargein"].Value.CompareTo("true") == 0)
							playInfo.BargeIn = true;
						else
							playInfo.BargeIn = false;

						// The first child is taken as the audio element. If it has neither src nor
						// expr, the item is still added with its default Source and Type.
						if(childNode.FirstChild.Attributes["src"] != null)
						{
							playInfo.Source = childNode.FirstChild.Attributes["src"].Value;
							playInfo.Type = PlayInfo.PlayType.File;
						}
						else if(childNode.FirstChild.Attributes["expr"] != null)
						{
							playInfo.Source = childNode.FirstChild.Attributes["expr"].Value;
							playInfo.Type = PlayInfo.PlayType.AudioLibrary;
						}

						m_oPlayList.Add(playInfo);
					}
					// 이벤트 발생시 분기 설정
					else if(childNode.Name == "link")
					{
						// If several link elements exist, the last one wins.
						m_nNextDiagramId = BaseDiagram.GetIdFromFullName(childNode.Attributes["next"].Value) ;
					}
				}
			}
			catch(Exception e)
			{
				System.Diagnostics.Debug.WriteLine(e.StackTrace);
				throw e;
			}
		}

		#endregion
		/// <summary>
		///	해당 Diagram의 유효성을 체크하는 메서드 
		/// </summary>
		/// <returns>Diagram이 유효한지 여부</returns>
		public bool IsValidate()
		{
			ArrayList oErrorList = new ArrayList();

			String sMessage = "";

			// 이전 다이얼로그 설정 체크
			// 음성출력 다이얼로는 반드시 앞쪽에 다이얼로그가 위치해야 함.
			if(m_nPrevDiagramId == -1)
			{
				sMessage = "The previous diagram does not exist";
				oErrorList.Add(new BuildError(this.DisplayName, m_nDiagramId, sMessage));
			}

			// A play diagram must continue to a next diagram after playback.
			if(m_nNextDiagramId == -1)
			{
				sMessage = "The next diagram does not exist";
				oErrorList.Add(new BuildError(this.DisplayName, m_nDiagramId, sMessage));
			}

			// 이전 다이얼로그의 링크 설정 개수가 하나를 초과하는지 체크 
			// 음성출력 다이얼로그는 하나의 이전 다이얼로그 만을 갖을 수 있음.
			if(m_nPrevLinkCount > 1)
			{
				sMessage = "The diagram can have only one next link";
				oErrorList.Add(new BuildError(this.DisplayName, m_nDiagramId, sMessage));
			}

			// 음성 출력 리스트가 설정되었는지 체크 
			// 음성출력 다이얼로그는 최소한 하나의 음성파일 리스트가 설정될 수 잇음.
			if(m_oPlayList.Count == 0)
			{
				sMessage = "Play list have no play item";
				oErrorList.Add(new BuildError(this.DisplayName, m_nDiagramId, sMessage));
			}

			// 오류 리스트에 대한 오류 처리
			if(oErrorList.Count > 0)
			{
				for(int i = 0; i < oErrorList.Count; i++)
				{
					m_oDiagramManager.ErrorList.Add(oErrorList[i]);
				}

				return false;
			}

			return true;
		}

		/// <summary>
		///	Diagram을 그리는 메서드 
		/// </summary>
		/// <param name="g">Graphics 객체</param>
		public override void Paint(Graphics g)
		{
			base.Paint (g);

			g.DrawImage(DiagramImage.PLAY_IMAGE, rectangle);

			// 마우스가 도형 위에 있으면 연결을 위한 포인트 표시
			if (hovered || IsSelected)
			{
				int xcenter = rectangle.Left + rectangle.Width / 2;
				// Connectors are drawn at the bottom and the top, since a play diagram has both
				// incoming and outgoing links.
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, xcenter - 2, rectangle.Bottom - 6);
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, xcenter - 2, rectangle.Top);
			}

			// 도형에 이름 표시
			g.DrawString(DisplayName, font, Brushes.Black, rectangle.Left + 1, rectangle.Bottom + 4);
		}
	}
}
