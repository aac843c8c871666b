/*
 * Represents a dialog box that plays an optional prompt and collects a fixed number of DTMF
 * digits, and converts that box to and from a "form" element in an XML document. GenerateXml first
 * calls Link to rebuild the previous and next ids from the attached connections. It can then run
 * IsValidate, which adds BuildError entries to the manager's ErrorList. After that it writes the
 * form attributes, the property elements, the prompt, the field, the filled branching and the
 * noinput/nomatch handlers. LoadXml reads the same structure back, turning "Name_Id" targets into
 * ids with GetIdFromFullName. Paint draws the box image, connector markers and the display name.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using NetronLight;
using IVR_Editor.Comm;
using IVR_Editor.Manager;
using IVR_Editor.Manager.Diagram;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// 숫자 입력 다이얼로그를 나타내는 Diagram Box
	/// 멤버 변수나 Property에 대한 설명은 BaseDiagram에 정의되어 있음.
	/// </summary>
	public class GetNumDiagram : BaseDiagram, XmlEditable, MentPlayable
	{
		#region Variables
		/// <summary>
		/// GenerateXml writes only the file name without extension into the audio src, and LoadXml
		/// stores that src value back here, so after a load this holds no directory or extension.
		/// </summary>
		private string m_sPromptFilePath				= "";
		private string m_sOriginalPromptFilePath		= "";
		/// <summary>
		/// Written as lowercase "true"/"false"; on load, any value other than exactly "true"
		/// becomes false.
		/// </summary>
		private bool m_bIsPromptBargeIn					= true;
		/// <summary>
		/// -1 means no OK target. IsValidate reports this, and GenerateXml writes "#NotDefined_-1"
		/// in its place.
		/// </summary>
		private int m_nOkDiagramId						= -1;
		/// <summary>
		/// Emitted in the field type as "digit?length=N"; the default of 4 gives "digit?length=4".
		/// </summary>
		private int m_nDtmfDigit						= 4;
		private int m_nTimeout							= 10;
		private int m_nInterDigitTimeout				= 5;
		/// <summary>
		/// "None" marks that no terminating key is set, and GenerateXml then omits the termchar
		/// property.
		/// </summary>
		private string m_sEndDtmf						= "None";
		private int m_nInputBufferId					= -1;
		/// <summary>
		/// NextDiagramId of -1 means there is no digit branch. When it is set, GenerateXml emits an
		/// eventchar property and an if/else pair inside filled.
		/// </summary>
		private BranchConditon m_oEventDigitCondition	= null;
		/// <summary>
		/// Holds the noinput and nomatch targets plus one ExceptionCount that both handlers share.
		/// </summary>
		private DTMFEvent m_oEvent						= null;
		#endregion

		#region Property
		[Description("Prompt audio file path")]
		[Browsable(true)]
		[Category("Property")]
		public string Prompt
		{
			get
			{
				return m_sPromptFilePath;
			}
			set
			{
				m_sPromptFilePath	= value;
			}
		}

		public string OriginalPromptPath
		{
			get
			{
				return m_sOriginalPromptFilePath;
			}
			set
			{
				m_sOriginalPromptFilePath	= value;
			}
		}

		public bool PromptBargeIn
		{
			get
			{
				return m_bIsPromptBargeIn;
			}
			set
			{
				m_bIsPromptBargeIn	= value;
			}
		}

		/// <summary>
		/// Hidden from the property grid; GenerateXml and LoadXml in this class do not read or
		/// write it.
		/// </summary>
		[Browsable(false)]
		public int InputBufferId
		{
			get
			{
				return m_nInputBufferId;
			}
			set
			{
				m_nInputBufferId	= value;
			}
		}

		public int InputDigit
		{
			get
			{
				return m_nDtmfDigit;
			}
			set
			{
				m_nDtmfDigit = value;
			}
		}

		[Browsable(true)]
		[Category("Property")]
		[Description("Interval of silence allowed while waiting for user input")]
		public int Timeout
		{
			get
			{
				return m_nTimeout;
			}
			set
			{
				m_nTimeout	= value;
			}
		}

		public int InterDigitTimeout
		{
			get
			{
				return m_nInterDigitTimeout;
			}
			set
			{
				m_nInterDigitTimeout	= value;
			}
		}

		public string EndDtmf
		{
			get
			{
				return m_sEndDtmf;
			}
			set
			{
				m_sEndDtmf	= value;
			}
		}

		public int OKDiagramId
		{
			get
			{
				return m_nOkDiagramId;
			}
			set
			{
				m_nOkDiagramId	= value;
			}
		}

		[Category("Property")]
		[Browsable(true)]
		[Description("Exception branch condition")]
		public DTMFEvent Event
		{
			get
			{
				return m_oEvent;
			}
			set
			{
				m_oEvent	= value;
			}
		}

		public BranchConditon EventDigitCondition
		{
			get
			{
				return m_oEventDigitCondition;
			}
			set
			{
				m_oEventDigitCondition	= value;
			}
		}
		#endregion
		/// <summary>
		/// GetNumDiagram 이 새로 생성되면
		/// Diagram Name 과 Diagram Type을 GetNumber로 설정하고, 이벤트 및 분기 조건 객체를 생성한다.
		/// </summary>
		/// <param name="s"></param>
		public GetNumDiagram( GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base( s, nWidth, nHeight, oDiagarmManager )
		{
			// The name is the enum member's text, so FullName becomes e.g. "GetNumber_7", and
			// GetIdFromFullName turns that back into 7.
			m_sDiagramName						= DiagramType.GetNumber.ToString();
			m_enDiagramType						= DiagramType.GetNumber;
			// Both objects are created here because Link, GenerateXml, LoadXml and IsValidate read
			// their members directly.
			m_oEvent							= new DTMFEvent();
			m_oEventDigitCondition				= new BranchConditon();
		}

		public bool IsContainMent( string sMentName )
		{
			// The match is exact and case-sensitive against the stored prompt value, which after a
			// load is the bare name without extension.
			if( this.m_sPromptFilePath.Equals( sMentName ) )
				return true;
			return false;
		}

		public ArrayList GetMentList()
		{
			// Returns an empty list when no prompt is set, otherwise a single entry.
			ArrayList oMentList	= new ArrayList();
			if( m_sPromptFilePath.Length > 0 )
				oMentList.Add( m_sPromptFilePath );
			return oMentList;
		}

		/// <summary>
		/// 다이얼로그를 연결하는 모든 연결선을 검색해서 각각의 이벤트를 등록한다.
		/// </summary>
		protected override void Link()
		{
			// base.Link resets the previous/next ids and refills m_oNextDiagramList from the
			// connectors; the loop below only prunes that list.
			base.Link();

			// m_oNextDiagramList에 입출력 예외 이벤트 관련 Diagram ID가 포함되어 있어서는 안됀다.
			// m_oNextDiagramList는 노드의 다음 링크에 달려 있는 다음 다이어그램 ID에 대한 배열이다. (선으로만 연결된 다이어그램에 대해서만)
			int nNextId				= -1;
			// Walks backward so that RemoveAt never shifts entries not yet visited. Example: the
			// list is [3,5,8] with OK=5 and noinput=8. At i=2, 8 is removed; at i=1, 5 is removed;
			// [3] is left.
			for( int i=m_oNextDiagramList.Count-1; i>=0; i-- )
			{
				nNextId				= (int)m_oNextDiagramList[i];
				if( nNextId == this.m_oEvent.NoinputDiagramId || nNextId == this.m_oEvent.NomatchDiagramId || nNextId == this.OKDiagramId
					|| nNextId == m_oEventDigitCondition.NextDiagramId )
					m_oNextDiagramList.RemoveAt(i);
			}
		}

		/// <summary>
		/// 파라메터로 받은 XML 문서에 GetDigit Diagram의 정보가 반영된 Node 를 추가한다.
		/// 이 Node는 Diagram의 Design 까지 마친 상태이고, 연결 선의 정보도 설정이 되어 있음
		/// </summary>
		/// <param name="oXmlDoc">GetDigit XML Node가 추가될 XML 문서</param>
		/// <param name="bIsVaidationCheck">도큐멘트 생성 시 Diagram 의 Validation 을 체크하여 오류가 있으면 docuemnt를 생성 하지 않도록 설정</param>
		public void GenerateXml( XmlDocument oXmlDoc, bool bIsVaidationCheck )
		{
			try
			{
				// Must run before validation and output: IsValidate reads m_nPrevDiagramId and
				// m_nPrevLinkCount, and the nextlink attribute uses the pruned list.
				Link();
				if( bIsVaidationCheck )
				{
					// On failure nothing is added to the document; the reasons are left in the
					// manager's ErrorList.
					if( !IsValidate() )
						return;
				}

				//--------------------------------------
				// Form 생성 시작
				//--------------------------------------
				XmlNode oFormXmlNode				= null;
				XmlElement oXmlProperty				= null;
				XmlElement oPromptElement			= null;
				XmlElement oXmlMent					= null;
				XmlAttribute oXmlAttribute			= null;
				// Node form start
				oFormXmlNode						= oXmlDoc.CreateElement( "form" );
				oFormXmlNode.InnerText				= "";
				// Requires the document to already have a root element; the form is attached
				// before its attributes are filled in.
				oXmlDoc.DocumentElement.AppendChild( oFormXmlNode );
				oXmlAttribute						= oXmlDoc.CreateAttribute("id");
				// LoadXml splits this value on '_' to recover both the name and the id.
				oXmlAttribute.Value					= this.FullName;
				oFormXmlNode.Attributes.Append( oXmlAttribute );
				oXmlAttribute						= oXmlDoc.CreateAttribute( "scope" );
				oXmlAttribute.Value					= "dialog";
				oFormXmlNode.Attributes.Append( oXmlAttribute );
				oXmlAttribute						= oXmlDoc.CreateAttribute("type");
				// Stores the enum's numeric value, not its name.
				oXmlAttribute.Value					= ((int)this.Type).ToString();
				oFormXmlNode.Attributes.Append( oXmlAttribute );
				oXmlAttribute						= oXmlDoc.CreateAttribute("location");
				// Written as "X,Y", e.g. "120,45". LoadXml parses each part with Convert.ToInt16,
				// so only values within the 16-bit signed range load back.
				oXmlAttribute.Value					= base.Location.X.ToString() + "," + base.Location.Y.ToString();
				oFormXmlNode.Attributes.Append( oXmlAttribute );
				// design view의 display name
				oXmlAttribute						= oXmlDoc.CreateAttribute("display");
				// Writes the raw field, not the DisplayName property, so an unset name stays empty
				// and after loading still falls back to FullName.
				oXmlAttribute.Value					= m_sDisplayName;
				oFormXmlNode.Attributes.Append( oXmlAttribute );
				// 다음 다이어그램의 아이디를 저장함.
				oXmlAttribute						= oXmlDoc.CreateAttribute("nextlink");
				// Ids are joined with '|', e.g. [3,9] gives "3|9". An empty list gives "", which
				// LoadXml skips.
				StringBuilder oNextLink				= new StringBuilder();
				for( int i=0; i < m_oNextDiagramList.Count; i++ )
				{
					if( i != 0 )
						oNextLink.Append("|");
					oNextLink.Append( ((int)m_oNextDiagramList[i]).ToString() );
				}
				oXmlAttribute.Value					= oNextLink.ToString();
				oFormXmlNode.Attributes.Append( oXmlAttribute );

				// getnumber의 타임아웃 태그
				oXmlProperty						= oXmlDoc.CreateElement("property");
				oXmlProperty.InnerText				= "";
				oFormXmlNode.AppendChild( oXmlProperty );
				oXmlAttribute						= oXmlDoc.CreateAttribute("name");
				oXmlAttribute.Value					= "timeout";
				oXmlProperty.Attributes.Append( oXmlAttribute );
				oXmlAttribute						= oXmlDoc.CreateAttribute("value");
				oXmlAttribute.Value					= m_nTimeout.ToString();
				oXmlProperty.Attributes.Append( oXmlAttribute );

				// getnumber의 인터디짓 타임아웃 태그
				oXmlProperty						= oXmlDoc.CreateElement("property");
				oXmlProperty.InnerText				= "";
				oFormXmlNode.AppendChild( oXmlProperty );
				oXmlAttribute						= oXmlDoc.CreateAttribute("name");
				oXmlAttribute.Value					= "interdigittimeout";
				oXmlProperty.Attributes.Append( oXmlAttribute );
				oXmlAttribute						= oXmlDoc.CreateAttribute("value");
				oXmlAttribute.Value					= m_nInterDigitTimeout.ToString();
				oXmlProperty.Attributes.Append( oXmlAttribute );

				// getnumber의 종료 DTMF 문자
				if( m_sEndDtmf.CompareTo( "None") != 0 )
				{
					oXmlProperty					= oXmlDoc.CreateElement("property");
					oXmlProperty.InnerText			= "";
					oFormXmlNode.AppendChild( oXmlProperty );
					oXmlAttribute					= oXmlDoc.CreateAttribute("name");
					oXmlAttribute.Value				= "termchar";
					oXmlProperty.Attributes.Append( oXmlAttribute );
					oXmlAttribute					= oXmlDoc.CreateAttribute("value");
					oXmlAttribute.Value				= m_sEndDtmf;
					oXmlProperty.Attributes.Append( oXmlAttribute );
				}

				// getnumber의 이벤트 DTMF 문자
				if( m_oEventDigitCondition.NextDiagramId != -1 )
				{
					oXmlProperty					= oXmlDoc.CreateElement("property");
					oXmlProperty.InnerText			= "";
					oFormXmlNode.AppendChild( oXmlProperty );
					oXmlAttribute					= oXmlDoc.CreateAttribute("name");
					oXmlAttribute.Value				= "eventchar";
					oXmlProperty.Attributes.Append( oXmlAttribute );
					oXmlAttribute					= oXmlDoc.CreateAttribute("value");
					oXmlAttribute.Value				= m_oEventDigitCondition.DTMFInput;
					oXmlProperty.Attributes.Append( oXmlAttribute );
				}

				//--------------------------------------
				// prompt가 있는 경우에만 추가
				if( m_sPromptFilePath.Length > 0 )
				{
					oPromptElement					= oXmlDoc.CreateElement( "prompt" );
					oPromptElement.InnerText		= "";
					oFormXmlNode.AppendChild( oPromptElement );
					oXmlAttribute					= oXmlDoc.CreateAttribute("bargein");
					// bool.ToString gives "True"/"False"; lowering it matches the exact "true"
					// comparison in LoadXml.
					oXmlAttribute.Value				= m_bIsPromptBargeIn.ToString().ToLower();
					oPromptElement.Attributes.Append( oXmlAttribute );
					oXmlMent						= oXmlDoc.CreateElement("audio");
					oXmlMent.InnerText				= "";
					oPromptElement.AppendChild( oXmlMent );
					oXmlAttribute					= oXmlDoc.CreateAttribute("src");
					// e.g. "C:\ments\hello.wav" gives "hello".
					oXmlAttribute.Value				= Path.GetFileNameWithoutExtension( this.m_sPromptFilePath );
					oXmlMent.Attributes.Append( oXmlAttribute );
				}

				//---------------------------------------------------
				// Field Node
				//---------------------------------------------------
				// Field Item Node	
				XmlElement oXmlField		= oXmlDoc.CreateElement("field");
				oXmlField.InnerText			= "";
				oFormXmlNode.AppendChild( oXmlField );
				oXmlAttribute				= oXmlDoc.CreateAttribute("name");
				// The field name is built from the id, e.g. id 7 gives "minetor.arg.7".
				oXmlAttribute.Value			= "minetor.arg." + m_nDiagramId.ToString();
				oXmlField.Attributes.Append( oXmlAttribute );
				oXmlAttribute				= oXmlDoc.CreateAttribute("type");
				// LoadXml takes the text after the last '=' to get the digit count back.
				oXmlAttribute.Value			= "digit?length=" + m_nDtmfDigit;
				oXmlField.Attributes.Append( oXmlAttribute );

				//--------------------------------------
				// Filled Node
				//--------------------------------------
				XmlElement oXmlFilled		= oXmlDoc.CreateElement("filled");
				oXmlFilled.InnerText		= "";
				oFormXmlNode.AppendChild( oXmlFilled );

				XmlElement oXmlFilledItem	= null;
				XmlElement oXmlGotoItem		= null;
				string sNextFormName		= "";
				BaseDiagram oNextDiagram	= null;
				//--------------------------------------
				// 이벤트 내 DTMF 입력숫자에 따른 분기 노드의 경우 
				//--------------------------------------
				if( m_oEventDigitCondition.NextDiagramId != -1 )
				{
					// With a digit branch, filled gets an "if" that jumps to the event target and
					// an "else" that jumps to the OK target.
					oXmlFilledItem		= oXmlDoc.CreateElement("if");
					oXmlFilledItem.InnerText	= "";
					oXmlFilled.AppendChild( oXmlFilledItem );
					oXmlAttribute		= oXmlDoc.CreateAttribute("cond");
					// Gives e.g. "<var> == '5'". LoadXml splits on '=' and trims quotes and spaces
					// from the last piece to get "5" back.
					oXmlAttribute.Value	= VariableManager.GetInputVariableName( ID ) + " == '" + m_oEventDigitCondition.DTMFInput + "'";
					oXmlFilledItem.Attributes.Append( oXmlAttribute );

					oXmlGotoItem			= oXmlDoc.CreateElement("goto");
					oXmlGotoItem.InnerText	= "";
					oXmlFilledItem.AppendChild( oXmlGotoItem );
					// 해당 이벤트와 연결된 다음 다이얼로그의 이름
					sNextFormName			= "";
					// A missing target becomes "#NotDefined_-1". GetIdFromFullName parses that as
					// -1, so the unset state survives a save and load.
					oNextDiagram			= m_oDiagramManager.GetDiagram( m_oEventDigitCondition.NextDiagramId );
					if( oNextDiagram != null )
						sNextFormName		= oNextDiagram.FullName;
					else
						sNextFormName		= "NotDefined_-1";
					oXmlAttribute			= oXmlDoc.CreateAttribute("next");
					oXmlAttribute.Value		= "#" + sNextFormName;
					oXmlGotoItem.Attributes.Append( oXmlAttribute );

					// 조건이 맞지 않는 경우 응답 버튼에 설정된 아이디로 분기
					oXmlFilledItem			= oXmlDoc.CreateElement("else");
					oXmlFilledItem.InnerText	= "";
					oXmlFilled.AppendChild( oXmlFilledItem );
					oXmlGotoItem			= oXmlDoc.CreateElement("goto");
					oXmlGotoItem.InnerText	= "";
					oXmlFilledItem.AppendChild( oXmlGotoItem );
					// The else branch always points at the OK target, or at the NotDefined
					// placeholder if it cannot be found.
					oNextDiagram			= m_oDiagramManager.GetDiagram( m_nOkDiagramId );
					if( oNextDiagram != null )
					{
						oXmlAttribute		= oXmlDoc.CreateAttribute("next");
						oXmlAttribute.Value	= "#" + oNextDiagram.FullName;
						oXmlGotoItem.Attributes.Append( oXmlAttribute );
					}
					else
					{
						oXmlAttribute		= oXmlDoc.CreateAttribute("next");
						oXmlAttribute.Value	= "#NotDefined_-1";
						oXmlGotoItem.Attributes.Append( oXmlAttribute );
					}
				}
				else
				{
					//--------------------------------------
					// 단순이벤트 분기 노드의 경우 
					//--------------------------------------
					sNextFormName			= "";
					// 해당 이벤트와 연결된 다음 다이얼로그의 이름
					oNextDiagram			= m_oDiagramManager.GetDiagram( m_nOkDiagramId );
					if( oNextDiagram != null )
					{
						oXmlFilledItem		= oXmlDoc.CreateElement("goto");
						oXmlFilledItem.InnerText	= "";
						oXmlAttribute		= oXmlDoc.CreateAttribute("next");
						oXmlAttribute.Value	= "#" + oNextDiagram.FullName;
						oXmlFilledItem.Attributes.Append( oXmlAttribute );
						oXmlFilled.AppendChild( oXmlFilledItem );
					}
					else
					{
						oXmlFilledItem		= oXmlDoc.CreateElement("goto");
						oXmlFilledItem.InnerText	= "";
						oXmlAttribute		= oXmlDoc.CreateAttribute("next");
						oXmlAttribute.Value	= "#NotDefined_-1";
						oXmlFilledItem.Attributes.Append( oXmlAttribute );
						oXmlFilled.AppendChild( oXmlFilledItem );
					}
				}

				//--------------------------------------
				// Exception 관련 Node
				//--------------------------------------
				// noinput, nomatch count를 Event.ExceptionCount로 지정해 준다.
				//--------------------------------------
				if( this.m_oEvent.NoinputDiagramId != -1 )
				{
					oXmlField				= oXmlDoc.CreateElement("noinput");
					oXmlField.InnerText		= "";
					oFormXmlNode.AppendChild( oXmlField );
					oXmlAttribute			= oXmlDoc.CreateAttribute("count");
					oXmlAttribute.Value		= this.m_oEvent.ExceptionCount.ToString();
					oXmlField.Attributes.Append( oXmlAttribute );

					oXmlFilled				= oXmlDoc.CreateElement("goto");
					oXmlFilled.InnerText	= "";
					oXmlField.AppendChild( oXmlFilled );

					sNextFormName			= "";
					oNextDiagram			= m_oDiagramManager.GetDiagram( m_oEvent.NoinputDiagramId );
					if( oNextDiagram != null )
						sNextFormName		= oNextDiagram.FullName;
					else
						sNextFormName		= "NotDefined_-1";
					oXmlAttribute			= oXmlDoc.CreateAttribute("next");
					oXmlAttribute.Value		= "#" + sNextFormName;
					oXmlFilled.Attributes.Append( oXmlAttribute );
				}

				// The nomatch handler follows the same pattern and is emitted only when its target
				// id is set.
				if( this.m_oEvent.NomatchDiagramId != -1 )
				{
					oXmlField				= oXmlDoc.CreateElement("nomatch");
					oXmlField.InnerText		= "";
					oFormXmlNode.AppendChild( oXmlField );
					oXmlAttribute			= oXmlDoc.CreateAttribute("count");
					oXmlAttribute.Value		= this.m_oEvent.ExceptionCount.ToString();
					oXmlField.Attributes.Append( oXmlAttribute );

					oXmlFilled				= oXmlDoc.CreateElement("goto");
					oXmlFilled.InnerText	= "";
					oXmlField.AppendChild( oXmlFilled );

					// 해당 이벤트와 연결된 다음 다이얼로그의 이름
					sNextFormName			= "";
					oNextDiagram			= m_oDiagramManager.GetDiagram( m_oEvent.NomatchDiagramId );
					if( oNextDiagram != null )
						sNextFormName		= oNextDiagram.FullName;
					else
						sNextFormName		= "NotDefined_-1";
					oXmlAttribute			= oXmlDoc.CreateAttribute("next");
					oXmlAttribute.Value		= "#" + sNextFormName;
					oXmlFilled.Attributes.Append( oXmlAttribute );

					oXmlAttribute			= oXmlDoc.CreateAttribute("next");
					oXmlAttribute.Value		= "#" + sNextFormName;
					oXmlFilled.Attributes.Append( oXmlAttribute );
				}
			}
			catch(Exception ex)
			{
				// Any failure while building propagates to the caller, and the partly filled form
				// node stays in the document.
				throw ex;
			}
		}

		/// <summary>
		/// 파라메터로 받은 XML 문서에 GetDigit Diagram 태그의 정보를 반영한다.
		/// 문서에 태그의 정보를 Diagram Box 로 읽어 들인다.
		/// </summary>
		/// <param name="oFormXmlNode">GetDigit XML Node</param>
		public void LoadXml( XmlNode oFormXmlNode )
		{
			try
			{
				XmlNode oXmlNode					= null;
				XmlNode oXmlGotoNode				= null;
				// The id attribute is required. Unlike GetIdFromFullName, index 1 is used here, so
				// the stored name must not itself contain '_'.
				XmlAttribute oXmlAttribute			= oFormXmlNode.Attributes["id"];
				string[] splitedId					= oXmlAttribute.Value.Split('_');
				this.m_sDiagramName					= splitedId[0];            
				this.m_nDiagramId					= int.Parse( splitedId[1] );
				oXmlAttribute						= oFormXmlNode.Attributes["location"];
				string[] splitedLocation			= oXmlAttribute.Value.Split(',');
				// Coordinates outside -32768..32767 make Convert.ToInt16 throw, which ends the
				// whole load.
				base.Location						= new Point( Convert.ToInt16(splitedLocation[0]),  Convert.ToInt16(splitedLocation[1]) );
				if( oFormXmlNode.Attributes["display"] != null )
					m_sDisplayName					= oFormXmlNode.Attributes["display"].Value;
				if( oFormXmlNode.Attributes["nextlink"] != null )
				{
					// Ids are appended without clearing the list first; the next Link call clears
					// it and rebuilds it from the connectors.
					string sNextLinks				= oFormXmlNode.Attributes["nextlink"].Value;
					if( sNextLinks.Length > 0 )
					{
						string[] sNextLinkArray		= sNextLinks.Split('|');
						for( int i=0; i < sNextLinkArray.Length; i++ )
							m_oNextDiagramList.Add( int.Parse( sNextLinkArray[i] ) );
					}
				}
				// Children are matched by element name, and names not handled below are ignored.
				for( int i=0; i < oFormXmlNode.ChildNodes.Count; i++ )
				{
					oXmlNode						= oFormXmlNode.ChildNodes[i];
					// getnumber property tag
					if( oXmlNode.Name == "property" )
					{
						// Property names other than timeout, termchar and interdigittimeout,
						// including eventchar, are ignored.
						if( oXmlNode.Attributes["name"].Value == "timeout" )
							this.m_nTimeout			= int.Parse(oXmlNode.Attributes["value"].Value);
						else if( oXmlNode.Attributes["name"].Value == "termchar" )
							this.m_sEndDtmf			= oXmlNode.Attributes["value"].Value;
						else if( oXmlNode.Attributes["name"].Value == "interdigittimeout" )
							this.m_nInterDigitTimeout	= int.Parse(oXmlNode.Attributes["value"].Value);
					}
					// GetDigit Diagram의 PromptPath
					else if( oXmlNode.Name == "prompt" )
					{
						if( oXmlNode.Attributes["bargein"].Value.CompareTo("true") == 0 )
							this.m_bIsPromptBargeIn	= true;
						else
							this.m_bIsPromptBargeIn	= false;
						// The prompt must have a first child; a missing src leaves the current
						// prompt path as it was.
						if( oXmlNode.FirstChild.Attributes["src"] != null )
						{
							this.m_sPromptFilePath	= oXmlNode.FirstChild.Attributes["src"].Value;
						}
					}// digit 개수
					else if( oXmlNode.Name == "field" )
					{
						string sFieldType			= oXmlNode.Attributes["type"].Value;
						string[] sTypeParts			= sFieldType.Split('=');
						// e.g. "digit?length=4" splits into "digit?length" and "4", giving 4.
						this.m_nDtmfDigit			= int.Parse(sTypeParts[sTypeParts.Length-1]);
					}// 이벤트 분기
					else if( oXmlNode.Name == "filled" )
					{
						string sDigitTemp			= "";
						string[] sCondParts		= null;
						int nDigitNextIdTemp		= -1;
						int j						= 0;
						// An "if" child sets the digit and its target; an "else" or a direct
						// "goto" sets the OK target.
						for( ; j < oXmlNode.ChildNodes.Count; j++ )
						{
							oXmlGotoNode			= oXmlNode.ChildNodes[j];
							if( oXmlGotoNode.Name == "if" )
							{
								string sCond		= oXmlGotoNode.Attributes["cond"].Value;
								sCondParts			= sCond.Split('=');
								sDigitTemp			= sCondParts[ sCondParts.Length-1 ].Trim("' ".ToCharArray());
								// 다이어그램의 full name 에서 ID 만 따로 추출한다.
								nDigitNextIdTemp	= BaseDiagram.GetIdFromFullName( oXmlGotoNode.FirstChild.Attributes["next"].Value );
								this.m_oEventDigitCondition.DTMFInput		= sDigitTemp;
								this.m_oEventDigitCondition.NextDiagramId	= nDigitNextIdTemp;
							}
							else if( oXmlGotoNode.Name == "else" )
							{
								// 다이어그램의 full name 에서 ID 만 따로 추출한다.
								m_nOkDiagramId		= BaseDiagram.GetIdFromFullName( oXmlGotoNode.ChildNodes[0].Attributes["next"].Value );
							}
							else if( oXmlGotoNode.Name == "goto" )
							{
								// 다이어그램의 full name 에서 ID 만 따로 추출한다.
								this.m_nOkDiagramId	= BaseDiagram.GetIdFromFullName( oXmlGotoNode.Attributes["next"].Value );
							}
						}
					}// exception 처리 이벤트 
					else if( oXmlNode.Name == "nomatch" )
					{
						// Since noinput and nomatch share ExceptionCount, whichever of the two
						// elements comes later in the document sets the final value.
						m_oEvent.ExceptionCount			= int.Parse( oXmlNode.Attributes["count"].Value );
						for( int j=0; j < oXmlNode.ChildNodes.Count; j++ )
						{
							oXmlGotoNode				= oXmlNode.ChildNodes[j];
							if( oXmlGotoNode.Name == "goto" )
							{
								// 다이어그램의 full name 에서 ID 만 따로 추출한다.
								this.m_oEvent.NomatchDiagramId	= BaseDiagram.GetIdFromFullName( oXmlGotoNode.Attributes["next"].Value );
							}
						}
					}// exception 처리 이벤트
					else if( oXmlNode.Name == "noinput" )
					{
						m_oEvent.ExceptionCount			= int.Parse( oXmlNode.Attributes["count"].Value );
						int j						= 0;
						for( ; j < oXmlNode.ChildNodes.Count; j++ )
						{
							oXmlGotoNode				= oXmlNode.ChildNodes[j];
							// noinput
							if( oXmlGotoNode.Name == "goto" )
							{
								// 다이어그램의 full name 에서 ID 만 따로 추출한다.
								this.m_oEvent.NoinputDiagramId	= BaseDiagram.GetIdFromFullName( oXmlGotoNode.Attributes["next"].Value );
							}
						}
					}
				}
			}
			catch( Exception oEx )
			{
				// The stack trace is written to debug output, and the exception is rethrown so
				// that a missing or non-numeric attribute reaches the caller.
				System.Diagnostics.Debug.WriteLine(oEx.StackTrace);
				throw oEx;
			}
		}

		/// <summary>
		/// Build 하기 전에 Diagram의 각 링크들이 Valid 한지 Check 한다.
		/// Dialog box의 empty링크 체크, Multiple 링크 체크를 수행
		/// </summary>
		/// <returns>True: All Valid, False: 하나라도 Valid하지 않음</returns>
		public bool IsValidate()
		{
			// All problems are collected rather than stopping at the first, so one build reports
			// every issue for this box.
			ArrayList oErrors	= new ArrayList();
			string sError		= "";
			// Depends on Link having filled the previous id and top link count beforehand.
			if( m_nPrevDiagramId == -1 )
			{
				sError			= "The previous diagram does not exist";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			if( m_nPrevLinkCount > 1 )
			{
				sError			= "The diagram can have only one top link";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			if( this.m_nOkDiagramId == -1 )
			{
				sError			= "The Ok link is unspecified";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			if( m_nOkDiagramId != -1 )
			{
				// A target counts as valid only if the manager knows that id and it is also wired
				// to this box's bottom connector, as checked by IsBranchDiagram.
				if( this.m_oDiagramManager.GetDiagram(this.m_nOkDiagramId) == null
					|| !IsBranchDiagram( m_nOkDiagramId ) )
				{
					sError			= "The Ok link diagram does not exist";
					oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
				}
			}
			if( m_oEventDigitCondition.NextDiagramId != -1 )
			{
				if( m_oDiagramManager.GetDiagram(m_oEventDigitCondition.NextDiagramId) == null
					|| !IsBranchDiagram( m_oEventDigitCondition.NextDiagramId ) )
				{
					sError			= "The event digit link diagram does not exist";
					oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
				}
			}
			if( m_oEvent.NoinputDiagramId == -1 )
			{
				sError				= "The noinput link is unspecified";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			else
			{
				if( this.m_oDiagramManager.GetDiagram(this.m_oEvent.NoinputDiagramId) == null
					|| !IsBranchDiagram( m_oEvent.NoinputDiagramId ) )
				{
					sError			= "The noinput link diagram does not exist";
					oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
				}
			}
			if( m_oEvent.NomatchDiagramId == -1 )
			{
				sError				= "The nomatch link is unspecified";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			else
			{
				if( this.m_oDiagramManager.GetDiagram(this.m_oEvent.NomatchDiagramId) == null
					|| !IsBranchDiagram( m_oEvent.NomatchDiagramId ) )
				{
					sError			= "The nomatch link diagram does not exist";
					oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
				}
			}
			// Every bottom connection must have shapes at both ends and a non-empty text; each
			// failure type is reported once, however many connections fail it.
			ArrayList oConnections		= GetBottomAttachedConnectionList();
			bool bIsComplete			= true;
			int nTextEmptyCount			= 0;
			Connection oCurConnection	= null;
			string sText				= "";
			for( int i=0; i < oConnections.Count; i++ )
			{
				oCurConnection			= (Connection)oConnections[i];
				if( oCurConnection.OneShapeBase == null || oCurConnection.OtherShapeBase == null )
					bIsComplete		= false;
				sText					= oCurConnection.Text;
				if( sText.CompareTo("") == 0 )
					nTextEmptyCount++;
			}
			if( !bIsComplete )
			{
				sError					= "The diagram have incomplete branch link";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			if( nTextEmptyCount > 0 )
			{
				sError					= "Unspecified branch link exist";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			// A digit other than "None" with no target id is reported separately from the
			// existence check above.
			if( this.m_oEventDigitCondition.DTMFInput.CompareTo( "None" ) != 0 && this.m_oEventDigitCondition.NextDiagramId == -1 )
			{
				sError					= "Event digit link is not specified";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			if( this.m_nOkDiagramId == -1 )
			{
				sError					= "Input Ok link is not specified";
				oErrors.Add( new BuildError( this.DisplayName, this.m_nDiagramId, sError ) );
			}
			// Errors go into the manager's shared ErrorList, which this method only appends to and
			// never clears.
			if( oErrors.Count > 0 )
			{
				for( int i=0; i < oErrors.Count; i++ )
					m_oDiagramManager.ErrorList.Add( oErrors[i] );
				return false;
			}
			return true;
		}

		public override void Paint( Graphics g )
		{
			// The base rectangle is drawn first, and the dialog image is drawn over the same
			// rectangle.
			base.Paint( g );
			g.DrawImage( DiagramImage.GETNUM_IMAGE, rectangle );

			if( hovered || base.IsSelected )
			{
				// When hovered or selected, connector markers are drawn at the horizontal centre
				// of the top and bottom edges.
				int nCenterX		= rectangle.Left + rectangle.Width/2;
				g.DrawImage( DiagramImage.CONNECTOR_IMAGE, nCenterX - 2, rectangle.Bottom - 6 );
				g.DrawImage( DiagramImage.CONNECTOR_IMAGE, nCenterX - 2, rectangle.Top );
			}
			// The label is drawn 4 pixels below the box, using DisplayName so that an empty
			// display name falls back to FullName.
			g.DrawString( DisplayName, font, Brushes.Black, rectangle.Left + 1, rectangle.Bottom + 4);
		}
	}
}
