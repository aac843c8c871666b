/*
 * A menu node in the call-flow diagram that plays an optional prompt, reads one DTMF digit and
 * routes to another diagram by matching that digit against an ordered list of branch conditions,
 * with separate targets for no input and no match. GenerateXml first prunes the generic
 * next-diagram list through Link, optionally checks the node through IsValidate, and then writes a
 * form element whose prompt, field, filled, noinput and nomatch children encode this state;
 * LoadXml reads the same layout back. Branches, events and the next list all refer to other
 * diagrams by id, resolved through the diagram manager, with -1 meaning unset. Paint draws the
 * node, its connectors and its label.
 */
using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// DTMF 입력에 따라 분기하는 메뉴 Diagram
	/// </summary>
	public class MenuDiagram : BaseDiagram, XmlEditable, MentPlayable
	{
		/// <summary>
		/// Ordered list of BranchConditon objects; the order becomes the if/elseif order in the
		/// generated XML, so the first condition whose digit matches wins.
		/// </summary>
		private ArrayList	m_oBranchConditonSet;
		/// <summary>
		/// Holds the noinput and nomatch targets, and one ExceptionCount that both of them use.
		/// </summary>
		private DTMFEvent	m_oEvent;

		/// <summary>
		/// An empty string means no prompt element is written and GetMentList returns an empty
		/// list.
		/// </summary>
		private string		m_sPromptFilePath			= "";
		private string		m_sOriginalPromptFilePath	= "";
		private bool		m_bIsPromptBargeIn			= false;
		private string		m_sInputBuffer				= "";
		/// <summary>
		/// Written out as the timeout property value and read back by LoadXml.
		/// </summary>
		private int			m_nTimeout					= 10;

		/// <summary>
		/// 생성자
		/// </summary>
		public MenuDiagram(NetronLight.GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			// LoadXml later overwrites this name and the id from the form's id attribute.
			m_sDiagramName			= DiagramType.Menu.ToString();
			m_enDiagramType			= DiagramType.Menu;
			m_oBranchConditonSet	= new ArrayList();
			m_oEvent				= new DTMFEvent();
		}

		/// <summary>
		/// Prompt 음성파일 경로
		/// </summary>
		[Description("Prompt audio file path")]
		[Browsable(true)]
		[Category("Property")]
		public string Prompt
		{
			set
			{
				m_sPromptFilePath = value;
			}
			get
			{
				return m_sPromptFilePath;
			}
		}
		/// <summary>
		/// Prompt 원본 경로
		/// </summary>
		public string OriginalPromptPath
		{
			set
			{
				m_sOriginalPromptFilePath = value;
			}
			get
			{
				return m_sOriginalPromptFilePath;
			}
		}
		/// <summary>
		/// Prompt BargeIn 여부
		/// </summary>
		public bool PromptBargeIn
		{
			set
			{
				m_bIsPromptBargeIn = value;
			}
			get
			{
				return m_bIsPromptBargeIn;
			}
		}
		[Browsable(false)]
		public string InputBuffer
		{
			set
			{
				m_sInputBuffer = value;
			}
			get
			{
				return m_sInputBuffer;
			}
		}
		/// <summary>
		/// 사용자 입력 대기 시간
		/// </summary>
		[Category("Property")]
		[Browsable(true)]
		[Description("Interval of silence allowed while waiting for user input")]
		public int Timeout
		{
			set
			{
				m_nTimeout = value;
			}
			get
			{
				return m_nTimeout;
			}
		}
		/// <summary>
		/// 분기 조건 리스트
		/// </summary>
		[Browsable(false)]
		[Category("Property")]
		[Description("Branch condition")]
		public ArrayList BranchConditionSet
		{
			set
			{
				m_oBranchConditonSet = value;
			}
			get
			{
				return m_oBranchConditonSet;
			}
		}
		/// <summary>
		/// 예외 분기 조건
		/// </summary>
		[Browsable(true)]
		[Category("Property")]
		[Description("Exception branch condition")]
		public DTMFEvent Event
		{
			set
			{
				m_oEvent = value;
			}
			get
			{
				return m_oEvent;
			}
		}

		/// <summary>
		/// 해당 멘트를 Prompt로 사용하는지 여부
		/// </summary>
		public bool IsContainMent(string sMentName)
		{
			// Exact, case-sensitive comparison with the stored value; after LoadXml that value is
			// the bare file name without extension, so a full path no longer matches it.
			if(m_sPromptFilePath.Equals(sMentName))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 사용하는 멘트 리스트 반환
		/// </summary>
		public ArrayList GetMentList()
		{
			ArrayList oMentList = new ArrayList();
			// Returns an empty list when no prompt is set, otherwise a list holding just the
			// prompt path.
			if(m_sPromptFilePath.Length > 0)
			{
				oMentList.Add(m_sPromptFilePath);
			}
			return oMentList;
		}
		/// <summary>
		/// 예외 및 분기 조건으로 연결된 Diagram은 다음 Diagram 리스트에서 제외
		/// </summary>
		protected override void Link()
		{
			// After base.Link has run, the two loops drop every id already reached through
			// noinput, nomatch or a branch, so nextlink keeps only the remaining links.
			base.Link();
			int nNextId = -1;
			// Walks backwards so RemoveAt does not shift entries that are still to be checked; a
			// forward loop would skip the element after each removal.
			for(int i = m_oNextDiagramList.Count - 1; i >= 0; i--)
			{
				nNextId = (int)m_oNextDiagramList[i];
				if(nNextId == m_oEvent.NoinputDiagramId || nNextId == m_oEvent.NomatchDiagramId)
				{
					m_oNextDiagramList.RemoveAt(i);
				}
			}
			for(int i = 0; i < m_oBranchConditonSet.Count; i++)
			{
				// ArrayList.Remove compares the boxed ints by value and removes only the first
				// match, e.g. a list [4,4,9] with one branch to 4 becomes [4,9].
				m_oNextDiagramList.Remove(((BranchConditon)m_oBranchConditonSet[i]).NextDiagramId);
			}
		}
		/// <summary>
		/// Diagram 정보를 Xml로 생성
		/// </summary>
		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			try
			{
				// Link runs before validation, so the next list is pruned even when validation
				// then fails.
				Link();
				if(bIsVaidationCheck)
				{
					if(!IsValidate())
					{
						// On failure nothing is appended to the document; the reasons are already
						// in the manager's ErrorList.
						return;
					}
				}

				XmlElement oFormNode = oXmlDoc.CreateElement("form");
				oFormNode.InnerText = "";
				oXmlDoc.DocumentElement.AppendChild(oFormNode);
				oFormNode.SetAttribute("id", FullName);
				oFormNode.SetAttribute("scope", "dialog");
				// The type attribute holds the enum's integer value, not its name.
				oFormNode.SetAttribute("type", ((int)m_enDiagramType).ToString());
				// Stored as "x,y"; LoadXml parses it back with Convert.ToInt16, so coordinates
				// must fit in a 16-bit signed value to reload.
				oFormNode.SetAttribute("location", Location.X.ToString() + "," + Location.Y.ToString());
				oFormNode.SetAttribute("display", m_sDisplayName);

				StringBuilder oNextLink = new StringBuilder();
				// Ids are joined with '|', e.g. [3, 7] becomes "3|7"; an empty list gives an empty
				// attribute, which LoadXml skips.
				for(int i = 0; i < m_oNextDiagramList.Count; i++)
				{
					if(i != 0)
					{
						oNextLink.Append("|");
					}
					oNextLink.Append(((int)m_oNextDiagramList[i]).ToString());
				}
				oFormNode.SetAttribute("nextlink", oNextLink.ToString());

				XmlElement oPropertyNode = oXmlDoc.CreateElement("property");
				oPropertyNode.InnerText = "";
				oFormNode.AppendChild(oPropertyNode);
				oPropertyNode.SetAttribute("name", "timeout");
				oPropertyNode.SetAttribute("value", m_nTimeout.ToString());

				if(m_sPromptFilePath.Length > 0)
				{
					XmlElement oPromptNode = oXmlDoc.CreateElement("prompt");
					oPromptNode.InnerText = "";
					oFormNode.AppendChild(oPromptNode);
					// bool.ToString gives "True" or "False"; lowering it matches the exact "true"
					// comparison in LoadXml.
					oPromptNode.SetAttribute("bargein", m_bIsPromptBargeIn.ToString().ToLower());

					XmlElement oAudioNode = oXmlDoc.CreateElement("audio");
					oAudioNode.InnerText = "";
					oPromptNode.AppendChild(oAudioNode);
					// Only the file name without folder or extension is written, e.g. a path
					// ending in hello.wav yields src "hello"; LoadXml stores that short value back
					// into Prompt.
					oAudioNode.SetAttribute("src", System.IO.Path.GetFileNameWithoutExtension(m_sPromptFilePath));
				}

				XmlElement oFieldNode = oXmlDoc.CreateElement("field");
				oFieldNode.InnerText = "";
				oFormNode.AppendChild(oFieldNode);
				oFieldNode.SetAttribute("name", "minetor.arg.0");
				// The field takes a single digit, which each condition below compares as a quoted
				// string.
				oFieldNode.SetAttribute("type", "digit?length=1");

				XmlElement oFilledNode = oXmlDoc.CreateElement("filled");
				oFilledNode.InnerText = "";
				oFormNode.AppendChild(oFilledNode);

				BaseDiagram oNextDiagram = null;
				for(int i = 0; i < m_oBranchConditonSet.Count; i++)
				{
					BranchConditon oCondition = (BranchConditon)m_oBranchConditonSet[i];
					// The first condition opens an if and later ones chain as elseif, so
					// conditions are tested in list order.
					XmlElement oIfNode = oXmlDoc.CreateElement(i == 0 ? "if" : "elseif");
					oIfNode.InnerText = "";
					oFilledNode.AppendChild(oIfNode);
					oIfNode.SetAttribute("cond", "minetor.arg.0 == '" + oCondition.DTMFInput + "'");

					XmlElement oGotoNode = oXmlDoc.CreateElement("goto");
					oGotoNode.InnerText = "";
					oIfNode.AppendChild(oGotoNode);

					string sNextName = "";
					oNextDiagram = m_oDiagramManager.GetDiagram(oCondition.NextDiagramId);
					if(oNextDiagram != null)
					{
						sNextName = oNextDiagram.FullName;
					}
					else
					{
						// A target id that no longer resolves to a diagram still gets a goto,
						// pointing at this placeholder name.
						sNextName = "NotDefined_-1";
					}
					oGotoNode.SetAttribute("next", "#" + sNextName);
				}

				// Event elements are written only when a target is set, and both carry the same
				// ExceptionCount.
				if(Event.NoinputDiagramId != -1)
				{
					XmlElement oNoinputNode = oXmlDoc.CreateElement("noinput");
					oNoinputNode.InnerText = "";
					oFormNode.AppendChild(oNoinputNode);
					oNoinputNode.SetAttribute("count", Event.ExceptionCount.ToString());

					XmlElement oGotoNode = oXmlDoc.CreateElement("goto");
					oGotoNode.InnerText = "";
					oNoinputNode.AppendChild(oGotoNode);

					string sNoinputName = "";
					oNextDiagram = m_oDiagramManager.GetDiagram(Event.NoinputDiagramId);
					if(oNextDiagram != null)
					{
						sNoinputName = oNextDiagram.FullName;
					}
					else
					{
						sNoinputName = "NotDefined_-1";
					}
					oGotoNode.SetAttribute("next", "#" + sNoinputName);
				}

				if(Event.NomatchDiagramId != -1)
				{
					XmlElement oNomatchNode = oXmlDoc.CreateElement("nomatch");
					oNomatchNode.InnerText = "";
					oFormNode.AppendChild(oNomatchNode);
					oNomatchNode.SetAttribute("count", Event.ExceptionCount.ToString());

					XmlElement oGotoNode = oXmlDoc.CreateElement("goto");
					oGotoNode.InnerText = "";
					oNomatchNode.AppendChild(oGotoNode);

					string sNomatchName = "";
					oNextDiagram = m_oDiagramManager.GetDiagram(Event.NomatchDiagramId);
					if(oNextDiagram != null)
					{
						sNomatchName = oNextDiagram.FullName;
					}
					else
					{
						sNomatchName = "NotDefined_-1";
					}
					oGotoNode.SetAttribute("next", "#" + sNomatchName);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Xml로부터 Diagram 정보를 읽음
		/// </summary>
		public void LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				// Expects the form name_id, e.g. "Menu_5" gives name "Menu" and id 5; only the
				// first two parts are used.
				string[] sIdParts = oFormXmlNode.Attributes["id"].Value.Split('_');
				m_sDiagramName	= sIdParts[0];
				m_nDiagramId	= int.Parse(sIdParts[1]);

				string[] sLocation = oFormXmlNode.Attributes["location"].Value.Split(',');
				Location = new Point(Convert.ToInt16(sLocation[0]), Convert.ToInt16(sLocation[1]));

				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName = oFormXmlNode.Attributes["display"].Value;
				}
				// Entries are appended to the existing lists without clearing, so loading into a
				// diagram that already has links or branches adds to them rather than replacing
				// them.
				if(oFormXmlNode.Attributes["nextlink"] != null)
				{
					string sNextLink = oFormXmlNode.Attributes["nextlink"].Value;
					if(sNextLink.Length > 0)
					{
						string[] sNextIds = sNextLink.Split('|');
						for(int i = 0; i < sNextIds.Length; i++)
						{
							m_oNextDiagramList.Add(int.Parse(sNextIds[i]));
						}
					}
				}

				XmlNode oChildNode = null;
				XmlNode oSubNode = null;
				for(int i = 0; i < oFormXmlNode.ChildNodes.Count; i++)
				{
					oChildNode = oFormXmlNode.ChildNodes[i];
					if(oChildNode.Name == "property")
					{
						if(oChildNode.Attributes["name"].Value == "timeout")
						{
							m_nTimeout = int.Parse(oChildNode.Attributes["value"].Value);
						}
					}
					else if(oChildNode.Name == "prompt")
					{
						if(oChildNode.Attributes["bargein"].Value.CompareTo("true") == 0)
						{
							m_bIsPromptBargeIn = true;
						}
						else
						{
							m_bIsPromptBargeIn = false;
						}
						// The audio element must be the first child of prompt; its src is the
						// extension-less name written by GenerateXml.
						if(oChildNode.FirstChild.Attributes["src"] != null)
						{
							m_sPromptFilePath = oChildNode.FirstChild.Attributes["src"].Value;
						}
					}
					else if(oChildNode.Name == "filled")
					{
						for(int j = 0; j < oChildNode.ChildNodes.Count; j++)
						{
							oSubNode = oChildNode.ChildNodes[j];
							if(oSubNode.Name == "if" || oSubNode.Name == "elseif")
							{
								// The digit is taken from the cond text by splitting on '=' and
								// trimming quotes and spaces: "minetor.arg.0 == '3'" splits into
								// "minetor.arg.0 ", "" and " '3'", and the last part trims to "3".
								string[] sCondParts = oSubNode.Attributes["cond"].Value.Split('=');
								string sDTMFInput = sCondParts[sCondParts.Length - 1].Trim("' ".ToCharArray());
								// The goto must be the first child of the if or elseif; its next
								// value is converted back to an id by
								// BaseDiagram.GetIdFromFullName.
								int nNextId = BaseDiagram.GetIdFromFullName(oSubNode.FirstChild.Attributes["next"].Value);
								BranchConditionSet.Add(new BranchConditon(sDTMFInput, nNextId));
							}
						}
					}
					else if(oChildNode.Name == "nomatch")
					{
						// nomatch and noinput share one count, so whichever element comes later
						// sets it; GenerateXml writes noinput first and gives both the same value.
						m_oEvent.ExceptionCount = int.Parse(oChildNode.Attributes["count"].Value);
						for(int j = 0; j < oChildNode.ChildNodes.Count; j++)
						{
							oSubNode = oChildNode.ChildNodes[j];
							if(oSubNode.Name == "goto")
							{
								m_oEvent.NomatchDiagramId = BaseDiagram.GetIdFromFullName(oSubNode.Attributes["next"].Value);
							}
						}
					}
					else if(oChildNode.Name == "noinput")
					{
						m_oEvent.ExceptionCount = int.Parse(oChildNode.Attributes["count"].Value);
						for(int j = 0; j < oChildNode.ChildNodes.Count; j++)
						{
							oSubNode = oChildNode.ChildNodes[j];
							if(oSubNode.Name == "goto")
							{
								m_oEvent.NoinputDiagramId = BaseDiagram.GetIdFromFullName(oSubNode.Attributes["next"].Value);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// The stack trace goes to debug output before the exception is passed on to the
				// caller.
				Debug.WriteLine(ex.StackTrace);
				throw ex;
			}
		}
		/// <summary>
		/// Diagram의 유효성 검사. 에러는 DiagramManager의 ErrorList에 추가
		/// </summary>
		public bool IsValidate()
		{
			// Errors are gathered locally and copied into the manager's ErrorList only at the end,
			// so one call can report several problems for this diagram at once.
			ArrayList oErrorList = new ArrayList();
			string sMessage = "";

			// No previous diagram and more than one incoming link are each reported as an error.
			if(m_nPrevDiagramId == -1)
			{
				sMessage = "The previous diagram does not exist";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}
			if(m_nPrevLinkCount > 1)
			{
				sMessage = "The diagram can have only one top link";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}
			// Both exception targets are required; the checks that follow confirm each set id
			// still resolves to an existing diagram.
			if(m_oEvent.NoinputDiagramId == -1)
			{
				sMessage = "The noinput link is unspecified";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}
			if(m_oEvent.NomatchDiagramId == -1)
			{
				sMessage = "The nomatch link is unspecified";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}
			if(Event.NoinputDiagramId != -1)
			{
				if(m_oDiagramManager.GetDiagram(Event.NoinputDiagramId) == null)
				{
					sMessage = "The noinput link diagram does not exist";
					oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
				}
			}
			if(Event.NomatchDiagramId != -1)
			{
				if(m_oDiagramManager.GetDiagram(Event.NomatchDiagramId) == null)
				{
					sMessage = "The nomatch link diagram does not exist";
					oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
				}
			}

			// Each connection leaving the bottom must be attached at both ends and carry text;
			// each kind of failure is reported once however many connections hit it.
			ArrayList oConnectionList = GetBottomAttachedConnectionList();
			bool bIsComplete = true;
			int nUnspecifiedCount = 0;
			NetronLight.Connection oConnection = null;
			for(int i = 0; i < oConnectionList.Count; i++)
			{
				oConnection = (NetronLight.Connection)oConnectionList[i];
				if(oConnection.OneShapeBase == null || oConnection.OtherShapeBase == null)
				{
					bIsComplete = false;
				}
				if(oConnection.Text.CompareTo("") == 0)
				{
					nUnspecifiedCount++;
				}
			}
			if(!bIsComplete)
			{
				sMessage = "The diagram have incomplete branch link";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}
			if(nUnspecifiedCount > 0)
			{
				sMessage = "Unspecified branch link exist";
				oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
			}

			for(int i = 0; i < m_oBranchConditonSet.Count; i++)
			{
				BranchConditon oCondition = (BranchConditon)m_oBranchConditonSet[i];
				if(m_oDiagramManager.GetDiagram(oCondition.NextDiagramId) == null)
				{
					sMessage = "The diagram contains incomplete branch link";
					oErrorList.Add(new BuildError(DisplayName, m_nDiagramId, sMessage));
					// Stops at the first unresolved branch, so at most one such error is added
					// even if several branches are broken.
					break;
				}
			}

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
		/// Diagram 그리기
		/// </summary>
		public override void Paint(Graphics g)
		{
			base.Paint(g);
			g.DrawImage(DiagramImage.MENU_IMAGE, rectangle);
			if(hovered || IsSelected)
			{
				// Connectors are centred horizontally, one at the bottom edge and one at the top,
				// e.g. Left 100 and Width 40 give a centre of 120 and images drawn at x 118.
				int nCenterX = rectangle.Left + rectangle.Width / 2;
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nCenterX - 2, rectangle.Bottom - 6);
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, nCenterX - 2, rectangle.Top);
			}
			// The label sits 4 pixels below the node rectangle.
			g.DrawString(DisplayName, font, Brushes.Black, rectangle.Left + 1, rectangle.Bottom + 4);
		}
	}
}
