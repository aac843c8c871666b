using System;
using System.ComponentModel;
using System.Collections;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// BaseDiagram Diagram은 Diagram의 가장 기본이 되는 클래스이다.
	/// 이 클래스에서 모든 Diagram Box에서 사용되는 멤버변수, 메서드가 정의 되어 있다.
	/// 
	/// Shape를 상속 받은 사선 직사각형 모양을 띄면 Inheritance SimpleRectangle을 상속 받는다.
	/// </summary>
	public class BaseDiagram : NetronLight.SimpleRectangle
	{
		// 공통 Diagram에 대한 생성, 수정, 삭제의 역할을 담당할 Diagram manager 클래스
		protected DiagramManager m_oDiagramManager		= null;

		// Diagram의 종류를 나타내는 ENUM 값
		protected DiagramType m_enDiagramType;

		// DiagramID - Unique Diagram Box를 구별하기 위한 Diagram ID
		protected int m_nDiagramId = 0;
		// Diagram Box의 이름(타입이 다르면 다른 이름을 가진다.) 
		protected string m_sDiagramName = "";
		// Design View에서 Box위에 출력되는 보여지는 이름
		protected string m_sDisplayName = "";
		// 이전 top 다이어그램이 존재하지 않는지 유무를 판단 하기 위함
		protected bool m_bNoExistDiagramTopLink			= false;
		// 이후 bottom 다이어그램이 존재하지 않는지 유무를 판단 하기 위함
		protected bool m_bNoExistDiagramBottomLink		= false;
		// top 다이어그램의 갯수
		protected int m_nPrevLinkCount = 0;
		// bottom 다이어그램의 갯수
		protected int m_nNextLinkCount = 0;
		// 이전 다이어그램 아이디 값
		protected int m_nPrevDiagramId = -1;
		// 다음 다이어그램 아이디값
		protected int m_nNextDiagramId = -1;
		// 다음 다이어그램 아이디 Collection
		protected ArrayList m_oNextDiagramList = null;


		/// <summary>
		/// Diagram의 Graph Control의 Site와, Diagram의 폭과 높이 값, 그리고 Diagram Manager를 받는표준 생성자
		/// </summary>
		/// <param name="s">Diagram의 Graph Control의 Site</param>
		/// <param name="nWidth">Diagram의 폭</param>
		/// <param name="nHeight">Diagram의 높이</param>
		/// <param name="oDiagarmManager">Diagram Manager</param>
		public BaseDiagram( NetronLight.GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager ) : base( s, nWidth, nHeight )
		{
			this.m_oDiagramManager	= oDiagarmManager;
			// Created here so Link and NextDiagramIDList never see a null list.
			m_oNextDiagramList		= new ArrayList();
			// Shape Caption color를 IVR Editor form Back Color와 맞춘다. 
			ShapeColor				= s.BackColor;
		}

		/// Diagram Box의 유니크한 ID 값을 가져오고 설정한다.
		public int ID
		{
			get
			{
				return m_nDiagramId;
			}
			set
			{
				m_nDiagramId = value;
			}
		}

		/// Diagram Box의 이름을 가져오고 설정한다.(DiagramID와 별개)
		public string Name
		{
			get
			{
				return m_sDiagramName;
			}
			set
			{
				m_sDiagramName = value;
			}
		}
		
		/// Diagram Box의 Full Name을 가져오고 설정한다.(Diagram Name_Diagram ID)
		public string FullName
		{
			get
			{
				// This is the format GetIdFromFullName reads back: Name "Menu" with ID 3 gives
				// "Menu_3".
				return m_sDiagramName + "_" + m_nDiagramId;
			}
		}
		
		/// Design View 상에서 Diagram Box 위에 보여지는 Diagram Box 이름을 가져오고 설정한다.
		public virtual string DisplayName
		{
			get
			{
				// An empty display name falls back to FullName, so assigning "" restores the
				// default caption.
				if( m_sDisplayName.Length == 0 )
					return FullName;
				return m_sDisplayName;
			}
			set
			{
				m_sDisplayName = value;
			}
		}

		/// <summary>
		/// 가지를 나타내는 Diagram Box들을 가지는 ArrayList를 리턴해주는 Property
		/// </summary>
		public ArrayList BranchList
		{
			get
			{
				// A new list is built on every read, so changing it does not change any
				// connection.
				return GetBottomAttachedDiagramList();
			}
		}

		/// <summary>
		/// 현재 Diagram Box의 DiagramID 다음에 연결된 Diagram Box의 DiagramID들을 가지는 ArrayList
		/// </summary>
		public ArrayList NextDiagramIDList
		{
			get
			{
				// This is the live list that Link fills and clears, not a copy. It stays empty
				// until Link has run.
				return m_oNextDiagramList;
			}
		}

		/// <summary>
		/// 이 다이어그램을 진입하기 직전에 거쳐왔던 다이어그램의 DiagramID 
		/// </summary>
		public int PrevDiagramID
		{
			get
			{
				return m_nPrevDiagramId;
			}
			set
			{
				m_nPrevDiagramId = value;
			}
		}

		/// <summary>
		/// 이 다이어그램 다음으로 연결된 다이어그램의 DiagramID
		/// </summary>
		public int NextDiagramID
		{
			get
			{
				return m_nNextDiagramId;
			}
			set
			{
				m_nNextDiagramId = value;
			}
		}

		/// <summary>
		/// Diagart Box의 Type 을 나타내는 ENUM 을 리턴/설정한다. 
		/// </summary>
		public DiagramType Type
		{
			get
			{
				return m_enDiagramType;
			}
			set
			{
				m_enDiagramType = value;
			}
		}

		public DiagramManager DiagramManager
		{
			get
			{
				return m_oDiagramManager;
			}
		}

		/// ToString 메소드의 오버라이드 - 단순 DisplayName을 리턴한다.
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Diagram Box 타입_Diagram Box ID = Full Name 을 파싱 해서 Diagram Box ID 만 추출 하여 리턴함
		/// </summary>
		/// <param name="sFullName">Type_ID</param>
		/// <returns></returns>
		public static int GetIdFromFullName( string sFullName )
		{
			try
			{
				String[] sIDArray = sFullName.Split('_');
				// Only the text after the last '_' is parsed, so a name that itself contains '_'
				// still works: "Menu_Item_12" gives 12. A null name, a missing '_' with
				// non-numeric text, or a non-numeric tail all return -1, the same value Link uses
				// for "no diagram".
				return int.Parse( sIDArray[sIDArray.Length-1] );
			}
			catch( Exception oEx )
			{
				System.Diagnostics.Debug.WriteLine(oEx.Message);
				return -1;
			}
		}

		/// <summary>
		/// Diagram Box의 Bottom connector에 연결된 connection들을 ArrayList 형태로 가져오는 함수
		/// </summary>
		/// <returns>Bottom connector에 연결된 connection의 arraylist</returns>
		public ArrayList GetBottomAttachedConnectionList()
		{
			ArrayList list = new ArrayList();

			try 
			{
				NetronLight.ConnectorCollection coll = CBottom.AttachedConnectors;
				for( int i = 0; i < coll.Count; i++)
					list.Add( coll[i].Connection );
			}
			catch(Exception ex )
			{
				throw ex;
			}
			return list;
		}

		/// <summary>
		/// Diagram Box의 Bottom에서 다른 Diagram Box로 연결된 Connection을 리턴함
		/// </summary>
		/// <param name="oBaseDiagram">Bottom 다이어그램 Box</param>
		/// <returns>Bottom 다이어그램 이면 this가 to에 포함되어 있어야함.</returns>
		public NetronLight.Connection GetBottomConnectionToDiagram( BaseDiagram oBaseDiagram )
		{
			NetronLight.Connection oConn				= null;
			NetronLight.ConnectorCollection connectors	= CBottom.AttachedConnectors;
			for( int i=0; i < connectors.Count; i++ )
			{
				oConn			= connectors[i].Connection;
				if( oConn.OneShapeBase == null || oConn.OtherShapeBase == null )
					continue;
				// Either end may match, and the first matching bottom connection is returned. Null
				// means there is no bottom connection to that diagram.
				if( oConn.OneShapeBase.Equals(oBaseDiagram) || oConn.OtherShapeBase.Equals(oBaseDiagram) )
					return oConn;
			}
			return null;
		}

		/// <summary>
		/// Diagram Box의 Bottom에 연결된 Connection들과 연결된 Diagram Box들을 ArrayList 형태로 가져오는 함수
		/// </summary>
		/// <returns>Bottom에 연결된 connection에 연결된 Diagram Box들의 arraylist</returns>
		public ArrayList GetBottomAttachedDiagramList()
		{
			ArrayList list = new ArrayList();

			try 
			{
				NetronLight.ConnectorCollection coll = CBottom.AttachedConnectors;
				BaseDiagram diagram1	= null;
				BaseDiagram diagram2	= null;
				NetronLight.Connection conn	= null;
				for( int i = 0; i < coll.Count; i++)
				{
					conn		= coll[i].Connection;
					// Connections with a loose end, or with an end that is not a BaseDiagram, are
					// left out of the result.
					if( conn.OneShapeBase == null || conn.OtherShapeBase == null )
						continue;
					diagram1	= conn.OneShapeBase as BaseDiagram;
					diagram2	= conn.OtherShapeBase as BaseDiagram;
					if( diagram1 != null && diagram2 != null )
					{
						// This matches the end by ID rather than by reference, so it relies on IDs
						// being unique among the connected diagrams.
						if( diagram1.ID == this.ID )
							list.Add( diagram2 );
						else
							list.Add( diagram1 );
					}
				}
			}
			catch(Exception ex )
			{
				throw ex;
			}
			return list;
		}

		/// <summary>
		/// Diagram Box Node가 Branch Node(Bottom으로 연결된 Node)의 경우 인지 첵크
		/// </summary>
		/// <param name="nDiagramId"></param>
		/// <returns></returns>
		public bool IsBranchDiagram( int nDiagramId )
		{
			bool bIsBranchDiagram	= false;
			// The branch list is rebuilt from the connectors on each call.
			ArrayList oBranchList	= GetBottomAttachedDiagramList();
			for( int i=0; i < oBranchList.Count; i++ )
			{
				if( nDiagramId == ((BaseDiagram)oBranchList[i]).ID )
				{
					bIsBranchDiagram	= true;
					break;
				}
			}
			return bIsBranchDiagram;
		}

		/// <summary>
		/// 해당 Diagram의 Top, Bottom Diagram을 Link한다.
		/// 모든 Diagram Box들이 연결된 connection을 읽어들여 이전 Diagram box 와 다음 Diagram box들을 찾는다.
		/// </summary>
		protected virtual void Link()
		{
			try 
			{
				// Top으로 연결된 경우만 찾아봄.
				m_nPrevDiagramId		= -1;
				m_nNextDiagramId		= -1;
				m_oNextDiagramList.Clear();
				BaseDiagram diagram1	= null;
				BaseDiagram diagram2	= null;
				NetronLight.Connection conn	= null;
				NetronLight.ConnectorCollection coll = CTop.AttachedConnectors;
				// This counts every top connector, but only the first one sets the previous id.
				m_nPrevLinkCount		= coll.Count;
				if( coll.Count > 0 )
				{
					conn		= coll[0].Connection;
					if( conn.OneShapeBase != null && conn.OtherShapeBase != null )
					{
						diagram1	= conn.OneShapeBase as BaseDiagram;
						diagram2	= conn.OtherShapeBase as BaseDiagram;
						if( diagram1 != null && diagram2 != null )
						{
							if( diagram1.Equals(this) )
								m_nPrevDiagramId	= diagram2.ID;
							else
								m_nPrevDiagramId	= diagram1.ID;
						}
					}
				}
				// Bottom으로 연결된 경우만 찾아봄.
				conn					= null;
				coll					= CBottom.AttachedConnectors;
				m_nNextLinkCount		= coll.Count;
				for( int i = 0; i < coll.Count; i++)
				{
					conn		= coll[i].Connection;
					if( conn.OneShapeBase == null || conn.OtherShapeBase == null )
						continue;
					diagram1	= conn.OneShapeBase as BaseDiagram;
					diagram2	= conn.OtherShapeBase as BaseDiagram;
					if( diagram1 != null && diagram2 != null )
					{
						// A connection may hold this diagram at either end, so the id is taken
						// from the opposite end.
						if( diagram1.Equals(this) )
						{
							// Only connector 0 sets NextDiagramID. If that connection has a loose
							// end and is skipped, the id stays -1 even when later connectors add
							// ids to the list.
							if( i == 0 )
								m_nNextDiagramId	= diagram2.ID;
							m_oNextDiagramList.Add( diagram2.ID );
						}
						else
						{
							if( i == 0 )
								m_nNextDiagramId	= diagram1.ID;
							m_oNextDiagramList.Add( diagram1.ID );
						}
					}
				}
				System.Diagnostics.Debug.WriteLine( FullName + "Link : Prev="+m_nPrevDiagramId+" Next="+m_nNextDiagramId );
			}
			catch(Exception ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// 전달된 다이얼로그와 연결되는 연결선의 이벤트 텍스트를 셋팅해 준다.
		/// 연결된 다이얼로그 박스가 없을 때는 새로운 이벤트 텍스트를 가진 연결선을 생성 해서 연결해 준다.
		/// </summary>
		/// <param name="oBaseDiagram">연결된 다이얼로그</param>
		/// <param name="sEventText">연결선의 이벤트 텍스트</param>
		public void SetEventConnection( BaseDiagram oBaseDiagram, string sEventText )
		{
			NetronLight.Connection oConn	= GetBottomConnectionToDiagram( oBaseDiagram );
			if( oConn != null )
			{
				// The text is appended, so repeated calls for the same pair add up on one
				// connection.
				oConn.AppendText( sEventText );
				oConn.Invalidate();
			}
			else
			{
				// A new connection is made only while the target's top connector is free;
				// otherwise the user is told and nothing is connected.
				if( oBaseDiagram.CTop.AttachedConnectors.Count == 0 )
				{
					oConn			= Site.AddConnection(
						this.CBottom,
						oBaseDiagram.CTop
						);
					oConn.Text	= sEventText;
					oConn.Invalidate();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(
						oBaseDiagram.DisplayName + " diagram can have only one top link", 
						"Information",
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Asterisk
						);
				}
			}
		}

	}
}
