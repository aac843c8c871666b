/*
 * Keeps the editor's diagrams in a table keyed by diagram ID and the variables those diagrams
 * produce, and turns them into a VoiceXML document or rebuilds them from one. Registering a
 * GetNumber, Processing or Radius diagram also adds its output variables through the
 * VariableManager, and removing it drops them by owner ID. Loading from a file creates and
 * registers every diagram first, then rebinds parameter variables, then works out each diagram's
 * predecessor, and finally draws the connections on the graph control. That order matters because
 * each later pass looks diagrams and variables up by ID or name and needs them all to be
 * registered already.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Xml;

using NetronLight;

using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// Diagram을 관리하는 Class이다.
	/// Diagram의 생성 수정 삭제를 관리한다.
	/// </summary>
	public class DiagramManager
	{
		/// <summary>
		/// Builds diagrams on the edit graph control and issues new diagram IDs; LoadVxml raises
		/// its counter past every loaded ID.
		/// </summary>
		private DiagramFactory									m_oDiagramFactory;
		/// <summary>
		/// Holds the variable list; it gets this manager in its constructor.
		/// </summary>
		private VariableManager									m_oVariableMangager;

		//internal mapping table
		private System.Collections.ArrayList					m_oSystemAPIInfoList;
		/// <summary>
		/// Maps a diagram ID (boxed int) to its BaseDiagram. IDs must be unique because entries are
		/// added with Hashtable.Add.
		/// </summary>
		private System.Collections.Hashtable					m_oDiagramTable;
		/// <summary>
		/// Exposed through ErrorList and emptied at the start of BuildVxml and LoadVxml.
		/// </summary>
		private System.Collections.ArrayList					m_oBuildErrorList;

		/// <summary>
		/// Used by the factory to build diagrams and by LinkDiagram to add connections between
		/// loaded diagrams.
		/// </summary>
		private GraphControl									m_oEditGraphControl = null;

		public DiagramManager( GraphControl oEditGraphControl )
		{
			m_oEditGraphControl = oEditGraphControl;
			m_oDiagramFactory = new DiagramFactory( oEditGraphControl );
			m_oVariableMangager = new VariableManager( this );

			m_oDiagramTable = new System.Collections.Hashtable( );
			m_oSystemAPIInfoList = new System.Collections.ArrayList( );
			m_oBuildErrorList = new System.Collections.ArrayList( );
			LoadSystemAPIInfoList( );
		}
        
		/// <summary>
		/// Returns a shallow clone, so adding to or removing from the returned list leaves the
		/// manager's list unchanged, but the VariableInfo objects are shared.
		/// </summary>
		public System.Collections.ArrayList Variables
		{
			get
			{ return	(System.Collections.ArrayList) m_oVariableMangager.VariableList.Clone( );	}
		}

		/// <summary>
		/// Returns the live table, so callers that change it bypass the variable bookkeeping done
		/// by RegisterDiagram and RemoveDiagram.
		/// </summary>
		public System.Collections.Hashtable DiagramTable
		{
			get
			{ return	m_oDiagramTable;		}
		}
		
		/// <summary>
		/// A new snapshot list on each call, in Hashtable enumeration order rather than insertion
		/// or ID order; callers may remove items from it freely.
		/// </summary>
		public System.Collections.ArrayList DiagramList
		{
			get
			{ return	new System.Collections.ArrayList( m_oDiagramTable.Values );		}
		}

		public System.Collections.ArrayList SystemAPIInfoList
		{
			get
			{ return	m_oSystemAPIInfoList;	}
		}

		public System.Collections.ArrayList ErrorList
		{
			get
			{ return	m_oBuildErrorList;		}
		}

		/// <summary>
		/// Each call appends a new APIInfo, so calling it again after the constructor adds a second
		/// entry with the same Name, and GetAPIInfo returns the first one.
		/// </summary>
		public void LoadSystemAPIInfoList()
		{
            //Test Code
			APIInfo oInfo = new APIInfo();
			oInfo.Group = APIGroup.Common;
			oInfo.APIType = APITypes.General;
			oInfo.Name = "TransferValidator::isValid";
			oInfo.DisplayName = "Check phone number";
			oInfo.ParamList.Add( new APIParam( "number", "Phone Nubmer", VariableTypes.Input ) );
			oInfo.ResultValueList.Add( new APIResult( "Success", 0, true, VariableTypes.AuthenSuccess ) );
			oInfo.ResultEventList.Add( new APIResultEvent( "TRUE", "True" ) );
			oInfo.ResultEventList.Add( new APIResultEvent( "FALSE", "False" ) );
			m_oSystemAPIInfoList.Add( oInfo );
		}

		/// <summary>
		/// Linear search by CompareTo on Name, which returns the first entry that compares equal;
		/// returns null when nothing matches, including for a null name.
		/// </summary>
		public APIInfo GetAPIInfo( string sAPIName )
		{
			APIInfo oInfo = null;
			for ( int i=0; i<m_oSystemAPIInfoList.Count; i++ )
			{
				oInfo = (APIInfo)m_oSystemAPIInfoList[i];
				if ( oInfo.Name.CompareTo( sAPIName ) == 0 )
				{
					return oInfo;
				}
			}

			return null;
		}


		public VariableInfo GetVariableFromDisplayName( string sDisplayName )
		{
			return	m_oVariableMangager.GetVariableFromDisplayName( sDisplayName );
		}

		public VariableInfo GetVariableFromName( string sName )
		{
			return	m_oVariableMangager.GetVariableFromName( sName );
		}

		public void AddVariable( VariableInfo oVarInfo )
		{
			m_oVariableMangager.AddVariable( oVarInfo );
		}
		
		/// <summary>
		/// nOwnerId is a diagram ID; the variables owned by that diagram are removed.
		/// </summary>
		public void RemoveVariable( int nOwnerId )
		{
			m_oVariableMangager.RemoveVariable( nOwnerId );
		}
		
		/// <summary>
		/// Returns null for an unknown ID, which the linking passes use to skip dangling references
		/// such as the -1 "no link" value.
		/// </summary>
		public BaseDiagram GetDiagram( int nDiagramId )
		{
			if ( m_oDiagramTable.ContainsKey( nDiagramId ) )
			{
				return	(BaseDiagram) m_oDiagramTable[ nDiagramId ];
			}

			return null;
		}
		
		public BaseDiagram CreateDiagram( DiagramType enDiagramType )
		{
			return	m_oDiagramFactory.CreateDiagram(enDiagramType, this);
		}

		public int GenDiagramId()
		{
			return	m_oDiagramFactory.GenDiagramId();
		}

		/// <summary>
		/// Diagram 저장
		/// Diagram Type 별도로 저장한다. ex) Variable
		/// </summary>
		/// <param name="oDiagram"></param>
		public void RegisterDiagram( BaseDiagram oDiagram )
		{
			//Diagram Type 별로 저장해야 할 특이한 Info를 저장한다.
			if ( oDiagram.Type == DiagramType.GetNumber )
			{
				GetNumDiagram	oGetNumDiagram = oDiagram as GetNumDiagram;
				if ( oGetNumDiagram == null )
				{
					Debug.WriteLine( "Diagram Manager : Unmatched Diagram Type!" );
					return;
				}

				string			sVarName = VariableManager.GetInputVariableName( oGetNumDiagram.ID );
				VariableInfo	oVarInfo = null;

                // One Input variable per GetNumber diagram, named from its ID and owned by that ID
                // so RemoveDiagram can drop it.
                oVarInfo = new VariableInfo(sVarName, VariableTypes.Input,
                    oGetNumDiagram.ID, oGetNumDiagram.DisplayName);

				AddVariable( oVarInfo );
			}
			else if ( oDiagram.Type == DiagramType.Processing )
			{
				CallApiDiagram oCallApiDiagram = oDiagram as CallApiDiagram;
				if ( oCallApiDiagram == null )
				{
					Debug.WriteLine( "Diagram Manager : Unmatched Diagram Type!" );
					return;
				}

				System.Collections.ArrayList	oResultValueInfoList = oCallApiDiagram.APIInfo.ResultValueList;
				APIResult						oValueInfo	= null;
				VariableInfo					oVarInfo	= null;
				string							sVarName	= string.Empty;

				// One variable per API result value, named from the API object name, diagram ID
				// and the result's Number, and typed by the result's ResultType; SupportName keeps
				// the result's own name.
				for ( int i=0; i<oResultValueInfoList.Count; i++ )
				{
					oValueInfo = (APIResult)oResultValueInfoList[i];
					sVarName = VariableManager.GetResultVariableName( 
                                oCallApiDiagram.APIInfo.ObjectName, oCallApiDiagram.ID, oValueInfo.Number );
					oVarInfo = new VariableInfo( sVarName, oValueInfo.ResultType,
                                    oCallApiDiagram.ID, oCallApiDiagram.DisplayName );
					oVarInfo.SupportName = oValueInfo.Name;
					AddVariable( oVarInfo );
				}
			}
			else if ( oDiagram.Type == DiagramType.Radius )
			{
				RadiusDiagram oRadiusDiagram = oDiagram as RadiusDiagram;
				System.Collections.ArrayList	oResultValueInfoList = oRadiusDiagram.APIInfo.ResultValueList;
				VariableInfo					oVarInfo	= null;

				// Same as the Processing case, except the name uses the list position i rather
				// than the result's Number; for example, the third result gets index 2.
				for ( int i=0; i<oResultValueInfoList.Count; i++ )
				{
					oVarInfo = new VariableInfo( VariableManager.GetResultVariableName( oRadiusDiagram.APIInfo.ObjectName, oRadiusDiagram.ID, i ),
								((APIResult)oResultValueInfoList[i]).ResultType, oRadiusDiagram.ID, oRadiusDiagram.DisplayName );
					oVarInfo.SupportName = ((APIResult)oResultValueInfoList[i]).Name;
					AddVariable( oVarInfo );
				}
			}

			// Variables are added before this call, so a duplicate ID reaches Hashtable.Add only
			// after they are in the variable list, and Add then throws ArgumentException.
			m_oDiagramTable.Add( oDiagram.ID, oDiagram );

			Debug.WriteLine( "==========Diagram Manager : Add Diagram ==========" );
			Debug.WriteLine( "Diagram Id :" + oDiagram.ID );
			Debug.WriteLine( "Diagram Name:" + oDiagram.Name );
			Debug.WriteLine( "\r\n" );
		}

		public void RemoveDiagram( BaseDiagram oDiagram )
		{
			// Only these three types register variables in RegisterDiagram, so only they need
			// their owned variables removed.
			if ( oDiagram.Type == DiagramType.GetNumber || oDiagram.Type == DiagramType.Radius || oDiagram.Type == DiagramType.Processing )
			{
				m_oVariableMangager.RemoveVariable( oDiagram.ID );
			}

			if ( m_oDiagramTable.ContainsKey( oDiagram.ID ) )
			{
				m_oDiagramTable.Remove( oDiagram.ID );
			}

			Debug.WriteLine( "==========Diagram Manager : Remove Diagram ==========" );
			Debug.WriteLine( "Diagram Id :" + oDiagram.ID );
			Debug.WriteLine( "Diagram Name:" + oDiagram.Name );
			Debug.WriteLine( "\r\n" );
		}

		/// <summary>
		/// 참조 횟수를 리턴한다. 하나도 없으면 0이 리턴
		/// </summary>
		public int GetMentRefrenceDiagramCount( string sMentName )
		{
			int					nCount = 0;
			System.Collections.ArrayList	oOrderedDiagramList = DiagramList;
			MentPlayable		oDiagram = null;
			// Each diagram counts at most once, however many times it uses the ment; diagrams that
			// are not MentPlayable are skipped.
			foreach ( BaseDiagram o in oOrderedDiagramList )
			{
				oDiagram = o as MentPlayable;

				if ( oDiagram == null )
					continue;
				
				if ( oDiagram.IsContainMent( sMentName ) )
					nCount++;
			}

			return nCount;
		}

        public XmlDocument BuildVxml( bool IsValidationCheck )
		{
            // Removes entries left from an earlier build or load.
            m_oBuildErrorList.Clear();

			XmlDocument	oResultXml = new XmlDocument();

			try
			{
				//Write <vxml version='2.0' xmlns='http://www.w3.org/2001/vxml'>
				XmlElement oRootNode = oResultXml.CreateElement( "vxml" );
				oResultXml.AppendChild( oRootNode );

				XmlAttribute	oAttr = oResultXml.CreateAttribute( "version" );
				oAttr.Value = "2.0";
				oRootNode.Attributes.Append( oAttr );

				oAttr = oResultXml.CreateAttribute( "xmlns" );
				oAttr.Value = "http://www.w3.org/2001/vxml";
				oRootNode.Attributes.Append( oAttr );

				//Start부터 Xml을 만들어 가야 하기 때문에 먼저 StartDiagram을 찾아서 그 부터 Xml을 생성해 가도록 한다.
				System.Collections.ArrayList	oOrderedDiagramList = DiagramList;
				BaseDiagram				oDiagram = null;
				XmlEditable				oXmlDiagram = null;
				
				// The Start diagram is generated first and removed from the snapshot so that it is
				// not generated twice; if there is none, nothing is written here.
				for ( int i=0; i<oOrderedDiagramList.Count; i++ )
				{
					oDiagram = (BaseDiagram)oOrderedDiagramList[i];
					if ( oDiagram.Type == DiagramType.Start )
					{
						oXmlDiagram = oDiagram as XmlEditable;
						oXmlDiagram.GenerateXml( oResultXml, IsValidationCheck );
						oOrderedDiagramList.RemoveAt( i );
						break;
					}
				}

				// The rest follow in Hashtable order. Every remaining diagram must implement
				// XmlEditable or the cast throws InvalidCastException, which the catch below
				// rethrows unchanged.
				for ( int i=0; i<oOrderedDiagramList.Count; i++ )
				{
					oXmlDiagram = (XmlEditable)oOrderedDiagramList[i];
					oXmlDiagram.GenerateXml( oResultXml, IsValidationCheck );
				}
			}
			catch
			{
				throw ;
			}

			return	oResultXml;
		}
		
		public void LoadVxml( string sVxmlFilePath )
		{
            try
			{
				m_oBuildErrorList.Clear();
				XmlDocument	oDocument = new XmlDocument( );

                // VXML을 XmlDocument로 변환
                XmlTextReader xmlReader = new XmlTextReader(sVxmlFilePath);
                // With no resolver, the reader does not fetch external resources that the file
                // refers to.
                xmlReader.XmlResolver = null;

                try
                {
                    // The reader is closed in the finally block even when Load throws, so the file
                    // handle is released before the exception reaches the outer catch.
                    oDocument.Load(xmlReader);
                }
                finally
                {
                    xmlReader.Close();
                }

                // vxml 노드의 자식노드는 모두 Diagram(다른말로 Element)을 나타낸다
                XmlNodeList				xmlDiagramNodeList = oDocument.DocumentElement.ChildNodes;

				XmlNode					oXmlNode = null;
				BaseDiagram				oDiagram = null;
				string					sDiagramType = "";
				DiagramType				enDiagramType = DiagramType.Unkown;
				// Every child of the root must carry a "type" attribute whose value is a
				// DiagramType member name exactly as written; Enum.Parse throws ArgumentException
				// for any other value.
				for ( int i=0; i<xmlDiagramNodeList.Count; i++ )
				{
					oXmlNode = oDocument.DocumentElement.ChildNodes[i];
					sDiagramType = oXmlNode.Attributes[ "type" ].Value;
					enDiagramType = (DiagramType)Enum.Parse( typeof(DiagramType), sDiagramType );
					
					// 1. DIAGRAM 생성
					oDiagram = CreateDiagram( enDiagramType );
					// 2. DIAGRAM별 필요한 추가속성값의 LOAD 작업
                    ((XmlEditable)oDiagram).LoadXml(oXmlNode);

					// m_oDiagramFactory의 CurrentDiagramId를 Load로 넘어온 DiagramId보다 크게 설정한다.
					// Diagram을 추가했을 때 Id Enumerate에 의한 Id와 Diagram 속성 복원에 의한 Id가 중복되지 않게 하기 위해서 무조건 Diagram Id는 커서 나오게 함
					if ( m_oDiagramFactory.GetCurrentDiagramId() < oDiagram.ID )
					{
						// Example: counter 3 and loaded ID 7 sets the counter to 8, so IDs issued
						// later for new diagrams lie above the loaded ones.
						m_oDiagramFactory.SetCurrentDiagramId( oDiagram.ID+1 );
					}
					// Registration happens per node, so the variables exist before BindVariables
					// runs after the loop.
					RegisterDiagram( oDiagram );
				}

				//variable binding
				BindVariables( );
				
				//2. Set Previous Diagram
				SetPrevLinkedDiagram( );

				//3. Link Diagram
				LinkDiagram( );
			}
			catch ( Exception oException )
			{
				// Logs the trace and rethrows; diagrams registered before the failure stay in the
				// table.
				Debug.WriteLine( oException.StackTrace );
                throw;
			}
		}

		/// <summary>
		/// Replaces each parameter's Variable with a copy of the registered variable of the same
		/// name, so parameters refer to current variable data and not to what LoadXml read in.
		/// Parameters with no variable, and names not found, are left unchanged.
		/// </summary>
		private void BindVariables( )
		{
			System.Collections.ArrayList	oOrderedDiagramList = DiagramList;

			System.Collections.ArrayList	oAPIParamList = null;
			RadiusDiagram			oRadius = null;
			CallApiDiagram			oAPIDiagram = null;
			CallConnectDiagram		oCallConnect = null;
			TransferDiagram			oTransfer = null;
			APIParam				oParam = null;
			VariableInfo			oVar = null;

			foreach ( BaseDiagram oDiagram in oOrderedDiagramList )
			{
                // radius
				if ( oDiagram.Type == DiagramType.Radius )
				{
					oRadius = oDiagram as RadiusDiagram;
					oAPIParamList = oRadius.APIInfo.ParamList;
					for ( int j=0; j<oAPIParamList.Count; j++ )
					{
						oParam = (APIParam)oAPIParamList[j];
						if ( oParam.Variable == null )
						{
							continue;
						}
						else
						{
							oVar = GetVariableFromName( oParam.Variable.Name );
							if ( oVar != null )
							{
								// Copy gives each parameter its own instance rather than sharing
								// the one in the variable list.
								oParam.Variable = oVar.Copy();
							}
						}
					}
				}

                // apiDiagram
				if ( oDiagram.Type == DiagramType.Processing )
				{
					oAPIDiagram = oDiagram as CallApiDiagram;
					oAPIParamList = oAPIDiagram.APIInfo.ParamList;
					for ( int j=0; j<oAPIParamList.Count; j++ )
					{
						oParam = (APIParam)oAPIParamList[j];
						if ( oParam.Variable == null )
						{
							continue;
						}
						else
						{
							oVar = GetVariableFromName( oParam.Variable.Name );
							if ( oVar != null )
							{
								oParam.Variable = oVar.Copy();
							}
						}
					}
				}
                // CallConnect
				else if ( oDiagram.Type == DiagramType.CallConnect )
				{
					oCallConnect = oDiagram as CallConnectDiagram;
					oAPIParamList = oCallConnect.APIInfo.ParamList;
					for ( int j=0; j<oAPIParamList.Count; j++ )
					{
						oParam = (APIParam)oAPIParamList[j];
						if ( oParam.Variable == null )
						{
							continue;
						}
						else
						{
							oVar = GetVariableFromName( oParam.Variable.Name );
							if ( oVar != null )
							{
								oParam.Variable = oVar.Copy();
							}
						}
					}
				}
                // Transfer
				else if ( oDiagram.Type == DiagramType.Transfer )
				{
					// A Transfer diagram has a single Param rather than a list.
					oTransfer = oDiagram as TransferDiagram;
					oParam = oTransfer.Param;
					if ( oParam.Variable != null )
					{
						oVar = GetVariableFromName( oParam.Variable.Name );
						if ( oVar != null )
						{
							oParam.Variable = oVar.Copy();
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets PrevDiagramID on every diagram that another diagram routes to: event targets,
		/// branch and digit targets, OK targets, API result-event targets, and then the generic
		/// next links of every diagram. A diagram holds only one PrevDiagramID, so when several
		/// diagrams route to the same target, the one visited last in table order is kept.
		/// LinkDiagram reads these values afterward.
		/// </summary>
		private void SetPrevLinkedDiagram( )
		{
			System.Collections.ArrayList	oDiagramList = DiagramList;
			BaseDiagram				oDiagram = null;
			BaseDiagram				oLinkedDiagram = null;
			for ( int i=0; i<oDiagramList.Count; i++ )
			{
				oDiagram = (BaseDiagram)oDiagramList[i];
				if ( oDiagram.Type == DiagramType.Menu )
				{
					MenuDiagram		oMenu = oDiagram as MenuDiagram;
					
					if ( oMenu.Event.NoinputDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oMenu.Event.NoinputDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oDiagram.ID;
						}
					}

					if ( oMenu.Event.NomatchDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oMenu.Event.NomatchDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oDiagram.ID;
						}
					}

					//Menu Branch Setting
					BranchConditon	oBranchCondition = null;
					// No -1 check here; GetDiagram returns null for unknown IDs, so missing
					// targets are skipped.
					for ( int j=0; j<oMenu.BranchConditionSet.Count; j++ )
					{
						oBranchCondition = (BranchConditon)oMenu.BranchConditionSet[j];
						oLinkedDiagram = GetDiagram( oBranchCondition.NextDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oDiagram.ID;
						}
					}
				}
				else if ( oDiagram.Type == DiagramType.GetNumber )
				{
					GetNumDiagram	oGetNumDiagram = oDiagram as GetNumDiagram;

					if ( oGetNumDiagram.Event.NoinputDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oGetNumDiagram.Event.NoinputDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oGetNumDiagram.ID;
						}
					}
					
					if ( oGetNumDiagram.Event.NomatchDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oGetNumDiagram.Event.NomatchDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oGetNumDiagram.ID;
						}
					}

					if ( oGetNumDiagram.EventDigitCondition.NextDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oGetNumDiagram.EventDigitCondition.NextDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oGetNumDiagram.ID;
						}
					}

					if ( oGetNumDiagram.OKDiagramId != -1 )
					{
						oLinkedDiagram = GetDiagram( oGetNumDiagram.OKDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oGetNumDiagram.ID;
						}
					}
				}
				else if ( oDiagram.Type == DiagramType.Radius )
				{
					RadiusDiagram	oAPI = oDiagram as RadiusDiagram;
					System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
					APIResultEvent	oResultEvent = null;
					// Each result event may route to another diagram; that diagram gets the Radius
					// diagram as its predecessor.
					for ( int j=0; j<oResultEventList.Count; j++ )
					{
						oResultEvent = (APIResultEvent)oResultEventList[j];
						oLinkedDiagram = GetDiagram( oResultEvent.ResultDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oAPI.ID;
						}
					}
				}
				else if ( oDiagram.Type == DiagramType.Processing )
				{
					CallApiDiagram	oAPI = oDiagram as CallApiDiagram;
					System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
					APIResultEvent	oResultEvent = null;
					for ( int j=0; j<oResultEventList.Count; j++ )
					{
						oResultEvent = (APIResultEvent)oResultEventList[j];
						oLinkedDiagram = GetDiagram( oResultEvent.ResultDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oAPI.ID;
						}
					}
				}
				else if ( oDiagram.Type == DiagramType.CallConnect )
				{
					CallConnectDiagram	oAPI = oDiagram as CallConnectDiagram;
					System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
					APIResultEvent	oResultEvent = null;
					for ( int j=0; j<oResultEventList.Count; j++ )
					{
						oResultEvent = (APIResultEvent)oResultEventList[j];
						oLinkedDiagram = GetDiagram( oResultEvent.ResultDiagramId );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oAPI.ID;
						}
					}
				}

                // NextDiagram Setting. NextDiagramIDList에 다수의 다이어그램이 있을 수 있다.
				if ( oDiagram.NextDiagramIDList.Count == 0 )
				{
					if ( oDiagram.NextDiagramID != -1 )
					{
						oLinkedDiagram = GetDiagram( oDiagram.NextDiagramID );
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oDiagram.ID;
						}
					}
				}
				else
				{
					for ( int j=0; j<oDiagram.NextDiagramIDList.Count; j++ )
					{
						oLinkedDiagram = GetDiagram((int)oDiagram.NextDiagramIDList[j]);
						if ( oLinkedDiagram != null )
						{
							oLinkedDiagram.PrevDiagramID = oDiagram.ID;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Draws one connection per diagram, from its predecessor's bottom connector to its own top
		/// connector, and labels it with every route on the predecessor that points at it. Must run
		/// after SetPrevLinkedDiagram, because it only follows PrevDiagramID.
		/// </summary>
		private void LinkDiagram( )
		{
			System.Collections.ArrayList	oDiagramList = DiagramList;
			BaseDiagram				oDiagram = null;
			BaseDiagram				oPrevDiagram = null;
			Connection				oConnection = null;
			for ( int i=0; i<oDiagramList.Count; i++ )
			{
				oDiagram = (BaseDiagram)oDiagramList[i];
				if ( oDiagram.PrevDiagramID != -1 )
				{
					oPrevDiagram = GetDiagram( oDiagram.PrevDiagramID );
					if ( oPrevDiagram != null )
					{
						oConnection = m_oEditGraphControl.AddConnection( oPrevDiagram.CBottom, oDiagram.CTop );
						// Labels are appended, so several routes to the same target build one
						// combined label; for example, a menu whose No input and No match both
						// lead to diagram 4 gets both texts on one connection.
						if ( oPrevDiagram.Type == DiagramType.Menu )
						{
							MenuDiagram		oMenu = oPrevDiagram as MenuDiagram;
							BranchConditon	oBranchCondition = null;
							if ( oMenu.Event.NoinputDiagramId == oDiagram.ID )
							{
								oConnection.AppendText( "No input" );
							}
							if ( oMenu.Event.NomatchDiagramId == oDiagram.ID )
							{
								oConnection.AppendText( "No match" );
							}
							for ( int j=0; j<oMenu.BranchConditionSet.Count; j++ )
							{
								oBranchCondition = (BranchConditon)oMenu.BranchConditionSet[j];
								if ( oBranchCondition.NextDiagramId == oDiagram.ID )
								{
									oConnection.AppendText( oBranchCondition.DTMFInput );
								}
							}
						}
						else if ( oPrevDiagram.Type == DiagramType.GetNumber )
						{
							GetNumDiagram	oGetNumDiagram = oPrevDiagram as GetNumDiagram;
							if ( oDiagram.ID == oGetNumDiagram.Event.NoinputDiagramId )
							{
								oConnection.AppendText( "No input" );
							}
							if ( oDiagram.ID == oGetNumDiagram.Event.NomatchDiagramId )
							{
								oConnection.AppendText( "No match" );
							}
							// GetNumber routes can add No input, No match, Ok and the digit
							// condition's DTMFInput text, each checked on its own.
							if ( oDiagram.ID == oGetNumDiagram.OKDiagramId )
							{
								oConnection.AppendText( "Ok" );
							}
							if ( oDiagram.ID == oGetNumDiagram.EventDigitCondition.NextDiagramId )
							{
								oConnection.AppendText( oGetNumDiagram.EventDigitCondition.DTMFInput );
							}
						}
						else if ( oPrevDiagram.Type == DiagramType.Radius )
						{
							// For API-style predecessors, the label is the DisplayName of each
							// result event that routes to this diagram.
							RadiusDiagram	oAPI = oPrevDiagram as RadiusDiagram;
							System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
							APIResultEvent	oResultEvent = null;
							for ( int j=0; j<oResultEventList.Count; j++ )
							{
								oResultEvent = (APIResultEvent)oResultEventList[j];
								if ( oResultEvent.ResultDiagramId == oDiagram.ID )
								{
									oConnection.AppendText( oResultEvent.DisplayName );
								}
							}
						}
						else if ( oPrevDiagram.Type == DiagramType.Processing )
						{
							CallApiDiagram	oAPI = oPrevDiagram as CallApiDiagram;
							System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
							APIResultEvent	oResultEvent = null;
							for ( int j=0; j<oResultEventList.Count; j++ )
							{
								oResultEvent = (APIResultEvent)oResultEventList[j];
								if ( oResultEvent.ResultDiagramId == oDiagram.ID )
								{
									oConnection.AppendText( oResultEvent.DisplayName );
								}
							}
						}
						else if ( oPrevDiagram.Type == DiagramType.CallConnect )
						{
							CallConnectDiagram	oAPI = oPrevDiagram as CallConnectDiagram;
							System.Collections.ArrayList	oResultEventList = oAPI.APIInfo.ResultEventList;
							APIResultEvent	oResultEvent = null;
							for ( int j=0; j<oResultEventList.Count; j++ )
							{
								oResultEvent = (APIResultEvent)oResultEventList[j];
								if ( oResultEvent.ResultDiagramId == oDiagram.ID )
								{
									oConnection.AppendText( oResultEvent.DisplayName );
								}
							}
						}
					}
				}
			}
		}
	}
}
