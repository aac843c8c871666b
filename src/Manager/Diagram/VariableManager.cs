using System;
using System.Diagnostics;
using System.Collections;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// QueueDiagramObject에서 사용 변수의 정의를 위한 클래스.
	/// 한 다이어그램당 하나의 인스턴스를 갖는다.
	/// </summary>
	public class VariableManager
	{

		// 다이어그램 메니저
		private DiagramManager m_oDiagramManager = null;

		// 전역 변수가 정의될 엘리 먼트
		private ArrayList m_oVariableList = null;

		public VariableManager( DiagramManager oDiagramManager )
		{
			// 다이어그램 메니저를 설정한다.
			m_oDiagramManager = oDiagramManager;
			m_oVariableList = new ArrayList();

			// 언어락에 대한 정보를 설정한다.
			VariableInfo oVarInfo = new VariableInfo( "Ko", VariableTypes.Language, -1, "" );
			oVarInfo.SupportName = "Korean";
			m_oVariableList.Add( oVarInfo );
			oVarInfo = new VariableInfo( "En", VariableTypes.Language, -1, "" );
			oVarInfo.SupportName = "English";
			m_oVariableList.Add( oVarInfo );
		}

		/// <summary>
		/// 소속 다이어그램 이름을 갱신한 Variable 들의 리스트를 반환한다.
		/// </summary>
		public ArrayList VariableList
		{
			get
			{
				// 다이어그램 이름 설정
				VariableInfo oVarInfo = null;
				BaseDiagram oDiagram = null;
				for( int nI = 0; nI < m_oVariableList.Count; nI ++ )
				{
					oVarInfo = (VariableInfo)m_oVariableList[ nI ];
					// Entries whose owner lookup yields null, such as the language entries with
					// owner -1, keep their previous OwnerDiagramName.
					oDiagram = (BaseDiagram)m_oDiagramManager.DiagramTable[ oVarInfo.OwnerDiagramId ];
					if( oDiagram != null )
						oVarInfo.OwnerDiagramName = oDiagram.DisplayName;
				}

				// This is the internal list itself, so changes made by callers change this
				// manager's variables.
				return m_oVariableList;
			}
		}

		#region 입출력 변수 이름 반환별
		
		/// <summary>
		/// G2 변수 생성 규칙에 대로 입력 변수의 이름을 생성한다.
		/// [다이어그램ID]
		/// </summary>
		public static string GetInputVariableName( int nDiagramId )
		{
			// For example, diagram id 7 gives "minetor.arg.7".
			return "minetor.arg." + nDiagramId.ToString();  
		}

		/// <summary>
		/// G2 변수 생성 규칙에 대로 결과 변수의 이름을 생성한다.
		/// [오브젝트명] + [다이어그램ID] + "_" + [결과변수Id]
		/// </summary>
		public static string GetResultVariableName( string sObjectName, int nDiagramId, int nVariableId )
		{
			// For example, ("Menu", 7, 2) gives "minetor.result.Menu7_2", with no separator
			// between the object name and the diagram id.
			return "minetor.result." + sObjectName + nDiagramId.ToString() +  "_" + nVariableId.ToString(); 
		}

		#endregion

		/// <summary>
		/// 전역 변수를 추가한다.
		/// </summary>
		public void AddVariable( string sName, VariableTypes enVarType, int nOwnerId, string sOwnerName )
		{
			// 리스트에 추가한다.
			m_oVariableList.Add( new VariableInfo( sName, enVarType, nOwnerId, sOwnerName ) );
		}

		/// <summary>
		/// 전역 변수를 추가한다.
		/// </summary>
		public void AddVariable( VariableInfo oVarInfo )
		{
			// 리스트에 추가한다.
			m_oVariableList.Add( oVarInfo );

			Debug.WriteLine( "==========Variable Manager : Add Variable ==========" );
			Debug.WriteLine( "Variable Name :" + oVarInfo.Name );
			Debug.WriteLine( "\r\n" );
		}

		/// <summary>
		/// 전역 변수를 제거한다.
		/// 한 다이어그램당 하나의 Start Object 만 존재할 수 있으므로 문제가 없다.
		/// 한 다이어그램의 오브젝트가 제거되었음으로 그 오브젝트가 소속된 다이어그램과
		/// 관련된 모든 변수 정보를 삭제
		/// 
		/// [주의]
		/// QueueDiagramObject가 다이어그램 아이디를 갖고 있지 않으므로 
		/// 최상위 다이어그램에 소속된 오브젝트만 인식가능(계층 다이어그램 구분 안됨)
		/// </summary>
		public void RemoveVariable( int nOwnerId )
		{
			VariableInfo oVariableInfo = null;
			// Walk backwards so RemoveAt does not shift entries not yet checked; every entry with
			// this owner id is removed, and an id of -1 also removes the two language entries.
			for( int nI = m_oVariableList.Count - 1; nI >= 0; nI-- )
			{
				oVariableInfo = (VariableInfo)m_oVariableList[nI];
				if( oVariableInfo.OwnerDiagramId == nOwnerId )
				{
					// 리스트에서 제거한다.
					m_oVariableList.RemoveAt( nI );

					Debug.WriteLine( "======Variable Manager : Remove Variable ========" );
					Debug.WriteLine( "Variable Name :" + oVariableInfo.Name );
					Debug.WriteLine( "\r\n" );
				}
			}
		}

		/// <summary>
		/// 다이어그램 이름으로 변수정보를 얻는다.
		/// </summary>
		public VariableInfo GetVariableFromDisplayName( string sDisplayName )
		{
			VariableInfo oVarInfo = null;
			for( int nI = 0; nI < this.m_oVariableList.Count; nI++ )
			{
				oVarInfo = (VariableInfo)m_oVariableList[ nI ];
				// String.CompareTo is culture-sensitive. The first match wins, so later entries
				// with the same display name are never returned.
				if( oVarInfo.DisplayName.CompareTo( sDisplayName ) == 0 )
				{
					return oVarInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// 다이어 그램이 정의된 이름으로 변수 정보를 얻는다.
		/// </summary>
		public VariableInfo GetVariableFromName( string sName )
		{
			VariableInfo oVarInfo = null;
			for( int nI = 0; nI < this.m_oVariableList.Count; nI++ )
			{
				oVarInfo = (VariableInfo)m_oVariableList[ nI ];
				// The first match wins, and null means no entry has this name.
				if( oVarInfo.Name.CompareTo( sName ) == 0 )
				{
					return oVarInfo;
				}
			}

			return null;
		}
	}
}
