using System;
using System.Text;
using System.Collections;
using System.Xml;
using System.IO;

using IVR_Editor.Comm;

using System.Diagnostics;

namespace IVR_Editor.Manager.Project
{
	/// <summary>
	/// 프로젝트 파일 관리를 위한 API를 모아둔 클래스
	/// </summary>
	public class ProjectManager
	{
		/// <summary>
		/// ProjectManager 클래스를 초기화 한다.
		/// </summary>
		public ProjectManager()
		{
			Init();
		}

		/// <summary>
		/// ProjectManager 클래스를 초기화 한다.
		/// </summary>
		public void Init()
		{
			// 프로젝트 이름 초기화 한다.
			m_sProjectPath = "";
			// Only path, name, version, the project document and the codecs are reset. Description
			// and the transfer, HTTP and FTP settings keep their values.
			m_sProjectName = "";
			m_sProjectVersion = "";

			// 프로젝트 xml 문서를 초기화 한다.
			m_oProjectXmlDoc = new XmlDocument();

			// 프로젝트 속성
			if( m_oCodecList == null )
			{
				// CodecList 생성
				m_oCodecList = new ArrayList();
			}
			else
				// CodecList 초기화
				m_oCodecList.Clear();
		}

		#region property 변수와 property method
		// 프로젝트 폴더 경로
		private string m_sProjectPath = "";

		// 프로젝트 이름
		private string m_sProjectName = "";

		// 프로젝트 버전
		private string m_sProjectVersion = "";

		// 설명
		private string m_sProjectDesc = "";

		// Transfer IP
		private string m_sTransferIP = "";

		// Tranfer Port
		private int m_nTransferPort = Constant.TRANSFER_DEFAULT_PORT;

		// Transfer Host id
		private string m_sHttpId = "";

		// Transfer host password
		private string m_sHttpPass = "";

		// Http 서버 인증 여부
		private bool m_bUseHttpAuth = true;

		// Transfer id
		private string m_sTransferId = "";

		// Transfer id password
		private string m_sTransferPass = "";

		// Ftp port
		private int m_nFtpPort = 21;


		// 프로젝트 문서 정보를 가리키는 xml 문서
		private XmlDocument m_oProjectXmlDoc = null;

		// 지원 codec 목록
		private ArrayList m_oCodecList = null;

		/// <summary>
		/// 프로젝트 메니저가 프로젝트를 열고 있는 상태인지 확인한다.
		/// </summary>
		public bool ProjectOpen
		{
			get
			{
				// A project counts as open only by a non-empty path.
				if( m_sProjectPath.Length > 0 )
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// 프로젝트의 경로를 같는다.
		/// </summary>
		public string Path
		{
			get{ return m_sProjectPath; }
			set{ m_sProjectPath = value; }
		}

		/// <summary>
		/// 프로젝트 폴더 경로에서 폴더 이름부분 반환
		/// </summary>
		public string ProjectDirName
		{
			get
			{
				// This is the last segment after '\' or '/'. "C:\p\demo" gives "demo", and a
				// trailing separator gives "".
				string[] sParam = m_sProjectPath.Split('\\', '/');
				return sParam[sParam.Length -1];
			}
		}

		/// <summary>
		/// 프로젝트 파일의 Path를 반환
		/// </summary>
		public string ProjectFilePath
		{
			// Example: "C:\p\demo" gives "C:\p\demo\demo.prj".
			get{ return m_sProjectPath + "\\" + this.ProjectDirName + ".prj"; }
		}

		/// <summary>
		/// document가 저장되는 경로 반환
		/// </summary>
		public string DocDirPath
		{
			get
			{
				return m_sProjectPath + "\\document" ;
			}
		}

		/// <summary>
		/// voice file이 저장되는 경로 반환
		/// </summary>
		public string VoiceDirPath
		{
			get
			{
				return m_sProjectPath + "\\voice";
			}
		}

		/// <summary>
		/// 프로젝트의 이름을 같는다.
		/// </summary>
		public string Name
		{
			get{ return m_sProjectName; }
			set{ m_sProjectName = value; }
		}

		/// <summary>
		/// 프로젝트의 버전을 같는다.
		/// </summary>
		public string Version
		{
			get{ return m_sProjectVersion; }
			set{ m_sProjectVersion = value; }
		}

		/// <summary>
		/// 프로젝트의 설명을 같는다.
		/// </summary>
		public string Description
		{
			get{ return m_sProjectDesc; }
			set{ m_sProjectDesc = value; }
		}

		/// <summary>
		/// 전송 서버 주소를 같는다.
		/// </summary>
		public string TransferIP
		{
			get{ return m_sTransferIP; }
			set{ m_sTransferIP = value; }
		}

		/// <summary>
		/// 전송 서버 포트번호를 같는다.
		/// </summary>
		public int TransferPort
		{
			get{ return m_nTransferPort; }
			set{ m_nTransferPort = value; }
		}

		/// <summary>
		/// Http서버의 ID를 같는다.
		/// </summary>
		public string HttpId
		{
			get{ return m_sHttpId; }
			set{ m_sHttpId = value; }
		}

		/// <summary>
		/// Http 서버의 비밀번호를 같는다.
		/// </summary>
		public string HttpPass
		{
			get{ return m_sHttpPass; }
			set{ m_sHttpPass = value; }
		}

		/// <summary>
		/// Http서버 인증 여부를 같는다.
		/// </summary>
		public bool UseHttpAuth
		{
			get{ return m_bUseHttpAuth; }
			set{ m_bUseHttpAuth = value; }
		}

		/// <summary>
		/// 전송 서버 ID를 같는다.
		/// </summary>
		public string TransferId
		{
			get{ return m_sTransferId; }
			set{ m_sTransferId = value; }
		}

		/// <summary>
		/// 전송 서버 비밀번호를 같는다.
		/// </summary>
		public string TransferPass
		{
			get{ return m_sTransferPass; }
			set{ m_sTransferPass = value; }
		}

		/// <summary>
		/// FTP 포트번호를 같는다.
		/// </summary>
		public int FTPPort
		{
			get{ return m_nFtpPort; }
			set{ m_nFtpPort = value; }
		}

		/// <summary>
		/// 서버에 전송 속성이 설정되었는지 확인한다.
		/// </summary>
		public bool IsTransferConfig
		{
			get
			{
				// Port and HTTP credentials are not checked.
				if( m_sTransferIP.Length == 0 ||
					m_sTransferId.Length == 0 ||
					m_sTransferPass.Length == 0 )
				{
					return false;
				}
				else
					return true;
			}
		}

		/// <summary>
		/// 프로젝트 파일 안의 리소스(음성 파일, vxml문서) 개수를 반환한다.
		/// </summary>
		public int ProjectResourceCount
		{
			get
			{
				return GetTotalFileCount( m_oProjectXmlDoc );
			}
		}

		/// <summary>
		/// Codec List를 반환
		/// </summary>
		public ArrayList CodecList
		{
			// This is a shallow copy. Changing it does not touch the manager's list, so use
			// AddCodec or InitCodecList instead.
			get{ return (ArrayList)m_oCodecList.Clone(); }
		}
		#endregion

		#region 프로젝트 관련 기능
		/// <summary>
		/// 새로운 프로젝트 파일을 생성한다.
		/// </summary>
		public ProjectNode CreateNewProject( string sProjectName, string sProjectPath, string sDescription )
		{
			ProjectNode defaultProjectNode = null;
			try
			{
				m_sProjectName = sProjectName;
				m_sProjectPath = sProjectPath;
				m_sProjectDesc = sDescription;

				// 프로젝트 디렉토리를 생성한다.
				Directory.CreateDirectory( m_sProjectPath );
				// Folders are created before the project file, because SaveProjectFile writes into
				// the project folder. Existing folders are kept.
				Directory.CreateDirectory( this.DocDirPath );
				Directory.CreateDirectory( this.VoiceDirPath );

				// 프로젝트에 대한 xml 문서를 생성한다.
				defaultProjectNode = CreateDefaultProjectNode( sProjectName );
				// The document must be empty here. Appending a second root element throws, so Init
				// must run before reusing the manager for a new project.
				XmlElement projectRoot = m_oProjectXmlDoc.CreateElement( "project" );
				m_oProjectXmlDoc.AppendChild( projectRoot );
				XmlNode oNode = null;
				XmlAttribute oAttribute = null;

				// 프로젝트 속성 엘레멘트 추가
				oNode = m_oProjectXmlDoc.CreateElement( "property" );
				oNode.InnerText = "";
				m_oProjectXmlDoc.DocumentElement.AppendChild( oNode );
				// RemoveAll clears children and attributes, leaving an empty element for the
				// attributes appended next.
				oNode.RemoveAll();

				// 프로젝트 name attribute 설정
				oAttribute = m_oProjectXmlDoc.CreateAttribute( "name" );
				oAttribute.Value = sProjectName;
				oNode.Attributes.Append( oAttribute );

				// 프로젝트 description attribute 설정
				oAttribute = m_oProjectXmlDoc.CreateAttribute( "description" );
				oAttribute.Value = sDescription;
				oNode.Attributes.Append( oAttribute );

				// 문서 엘레멘트 추가
				oNode = m_oProjectXmlDoc.CreateElement( "document" );
				oNode.InnerText = "";
				m_oProjectXmlDoc.DocumentElement.AppendChild( oNode );
				oNode.RemoveAll();

				// 음성파일 엘레멘트 추가
				oNode = m_oProjectXmlDoc.CreateElement( "voice" );
				oNode.InnerText = "";
				m_oProjectXmlDoc.DocumentElement.AppendChild( oNode );
				oNode.RemoveAll();

				// 만들어진 프로젝트를 저장한다.
				SaveProjectFile();
			}
			catch( Exception e )
			{
				Trace.WriteLine( e.StackTrace );
				defaultProjectNode = null;
				// The caller gets the exception, never a null node.
				throw e;
			}
			
			return defaultProjectNode;
		}

		/// <summary>
		/// 존재하는 프로젝트 파일을 연다.
		/// </summary>
		public ProjectNode OpenProject( string sProjectFilePath )
		{
			// 프로젝트의 경로를 결정한다.(프로젝트 폴더의 경로)
			m_sProjectPath = Directory.GetParent( sProjectFilePath ).FullName;

			// 프로젝트 파일을 로드해서 문서를 분석한다.
			LoadProjectFile( sProjectFilePath );

			ProjectNode defaultProjectNode = null;

			XmlNode oParamXmlNode = null;
			// SaveProjectFile writes to <folder>\<folder name>.prj, so a project opened from a
			// file with another name is saved to a different file.
			XmlNodeList oParamXmlNodeList = m_oProjectXmlDoc.DocumentElement.ChildNodes;

			// 프로젝트 파일의 구조를 바탕으로 해서 트리 구조체를 만든다.
			string sValue = "";
			ProjectNode childProjectNode = null;
			for( int lI = 0; lI < oParamXmlNodeList.Count; lI++ )
			{
				// The root tree node is built at the first child. It carries the name read from
				// property only when property comes first, as CreateNewProject writes it.
				oParamXmlNode = oParamXmlNodeList[lI];

				// 프로젝트 속성을 읽어 온다.
				if( oParamXmlNode.Name.CompareTo( "property" ) == 0 )
				{
					// 프로젝트 이름과 설명
					m_sProjectName = oParamXmlNode.Attributes[ "name" ].Value;
					// The property element must have both name and description attributes, or this
					// throws NullReferenceException.
					m_sProjectDesc = oParamXmlNode.Attributes[ "description" ].Value;

					// codec을 읽어 온다.
					for( int lJ = 0; lJ < oParamXmlNode.ChildNodes.Count ; lJ++ )
					{
						if( oParamXmlNode.ChildNodes[lJ].Name.CompareTo( "codec" ) == 0 )
						{
							// Codecs are appended to the current list, so Init must run before
							// reopening to avoid duplicates.
							m_oCodecList.Add( oParamXmlNode.ChildNodes[lJ].Attributes[ "name" ].Value );
						}
					}
				}

				// 프로젝트의 기본 틀을 만든다.
				if( defaultProjectNode == null )
					defaultProjectNode = CreateDefaultProjectNode( m_sProjectName );

				// 음성 파일을 프로젝트 트리에 추가한다.
				if( oParamXmlNode.Name.CompareTo( "voice" ) == 0 )
				{
					for( int lJ = 0; lJ < oParamXmlNode.ChildNodes.Count; lJ ++ )
					{
						sValue = oParamXmlNode.ChildNodes[lJ].Attributes[ "src" ].Value;
						childProjectNode = new ProjectNode( sValue, 2, 2, ProjectNodeType.VoiceElement );
						// Voice entries always go under Nodes[0], the voice root from
						// CreateDefaultProjectNode. Document entries are not added to the tree.
						childProjectNode.FilePath = VoiceDirPath + "\\" + sValue;
						// 프로젝트 폴더 밑에 위치한 경우는 프로젝트 폴더에 보여지고
						// 프로젝트 폴더 밑에 위치하지 않고, voice 폴더 밑에 위치한 경우에는
						// voice 폴더 밑에 보여진다. 즉, 음성 파일의 저장 위치는 자유롭다.
						if( defaultProjectNode.Nodes[ 0 ].Text == "voice" )
							defaultProjectNode.Nodes[0].Nodes.Add( childProjectNode );
						else
							defaultProjectNode.Nodes[0].Nodes.Add( childProjectNode );
					}
				}
			}

			return defaultProjectNode;
		}

		/// <summary>
		/// 프로젝트 트리의 기본적인 구조체를 생성한다.
		/// </summary>
		public ProjectNode CreateDefaultProjectNode( string sProjectName )
		{
			ProjectNode defaultProjectNode = new ProjectNode( sProjectName, 0, 0, ProjectNodeType.ProjectRoot );

			ProjectNode voiceProjectNode = new ProjectNode( "voice", 3, 4, ProjectNodeType.VoiceRoot );

			// OpenProject relies on the voice root being the first child.
			defaultProjectNode.Nodes.Add( voiceProjectNode );

			return defaultProjectNode;
		}

		/// <summary>
		/// 프로젝트 파일이름으로 부터 프로젝트 xml 문서를 로드한다.
		/// </summary>
		public void LoadProjectFile( string sProjectFilePath )
		{
			Trace.WriteLine( "Load prj file : " + sProjectFilePath );

			// 우선 해당 프로젝트를 엽니다.
			XmlTextReader oReader = new XmlTextReader( sProjectFilePath );
			oReader.DtdProcessing = DtdProcessing.Prohibit;
			oReader.XmlResolver = null;

			// DTDs are rejected and no external resources are resolved. The reader is closed even
			// when parsing fails.
			try
			{
				// 프로젝트 파일의 구조를 분석합니다.
				m_oProjectXmlDoc.Load( oReader );
			}
			finally
			{
				// 해당 파일을 닫습니다.
				oReader.Close();
			}
		}
		
		/// <summary>
		/// 프로젝트로 부터 프로젝트 xml 문서를 저장한다.
		/// </summary>
		public void SaveProjectFile()
		{
			// 프로젝트 폴더가 경로.xml문서로 저장한다.
			XmlTextWriter oWriter = new XmlTextWriter( this.ProjectFilePath, Encoding.UTF8 );
			// This overwrites the existing file. Encoding.UTF8 writes a byte order mark.
			oWriter.Formatting = Formatting.Indented;
			try
			{
				m_oProjectXmlDoc.Save( oWriter );
			}
			finally
			{
				oWriter.Close();
			}
		}
		
		/// <summary>
		/// 프로젝트의 속성을 문서에 업데이트 한다.
		/// </summary>
		public void UpdateProjectProperty()
		{
			XmlNode oParamXmlNode = null;
			XmlAttribute oParamAttr = null;
			XmlNodeList oParamXmlNodeList = m_oProjectXmlDoc.DocumentElement.ChildNodes;
			// This changes only the in-memory document. SaveProjectFile must follow to persist it.
			for( int lI = 0; lI < oParamXmlNodeList.Count; lI++ )
			{
				if( oParamXmlNodeList[ lI ].Name == "property" )
				{
					oParamXmlNodeList[ lI ].Attributes[ "name" ].Value = m_sProjectName;
					oParamXmlNodeList[ lI ].Attributes[ "description" ].Value = m_sProjectDesc;

					// 먼저 기존에 추가 되어 있던 codec을 제거 한다.
					for( int lJ = oParamXmlNodeList[ lI ].ChildNodes.Count - 1; lJ >= 0 ; lJ-- )
					{
						// Removal runs backwards because removing a child shifts the later indices
						// of the live ChildNodes list.
						oParamXmlNode = oParamXmlNodeList[ lI ].ChildNodes[lJ];
						if( oParamXmlNode.Name.CompareTo( "codec" ) == 0 )
						{
							oParamXmlNodeList[ lI ].RemoveChild( oParamXmlNode );
						}
					}

					// 새로운 codec을 추가 시킨다.
					for( int lJ = 0; lJ < this.m_oCodecList.Count; lJ++ )
					{
						oParamXmlNode = m_oProjectXmlDoc.CreateElement( "codec" );
						oParamAttr = m_oProjectXmlDoc.CreateAttribute( "name" );
						oParamAttr.Value = (string)m_oCodecList[ lJ ];
						oParamXmlNode.Attributes.Append( oParamAttr );
						oParamXmlNodeList[ lI ].AppendChild( oParamXmlNode );
					}
				}
			}
		}

		/// <summary>
		/// 프로젝트에 정의된 리소스(음성 파일, xml 문서)의 개수를 반환한다.
		/// </summary>
		public int GetTotalFileCount( XmlDocument oProjectXmlDoc )
		{
			int nFileCount = 0;
			
			XmlNodeList oXmlNodeList = oProjectXmlDoc.DocumentElement.ChildNodes;
			foreach( XmlNode oXmlNode in oXmlNodeList )
			{
				if( oXmlNode.Name.CompareTo( "document" ) == 0 ||
					oXmlNode.Name.CompareTo( "voice" ) == 0 )
				{
					nFileCount += oXmlNode.ChildNodes.Count;
				}
			}

			// This is the number of document and voice children plus one. Two documents and three
			// voice files give 6.
			return nFileCount + 1;
		}
		#endregion

		#region 음성 Codec 관련 함수
		/// <summary>
		/// 편집기가 지원하는 음성 Codec의 이름을 추가한다.
		/// </summary>
		public void AddCodec( string sCodecName )
		{
			m_oCodecList.Add( sCodecName );
		}

		/// <summary>
		/// 편집기가 지원하는 음성 Codec을 모두 제거한다.
		/// </summary>
		public void InitCodecList()
		{
			m_oCodecList.Clear();
		}
		#endregion

		//
		// 프로젝트 목록 정보가 정의된 project.scenario를 관리하는 함수들.
		//
		#region project.scenario 관리 함수

		/// <summary>
		/// 새로운 프로젝트 목록(project.scenario) xml 문서를 만든다.
		/// </summary>
		public XmlDocument CreateNewProjectList()
		{
			XmlDocument oProjectListXmlDoc = new XmlDocument();
			oProjectListXmlDoc.AppendChild( oProjectListXmlDoc.CreateElement( "scenario" ) );

			return oProjectListXmlDoc;
		}

		/// <summary>
		/// 프로젝트 이름이 정의된 파일로 부터 project xml 문서를 만든다.
		/// </summary>
		/// <param name="sProjectListFielPath">프로젝트 목록이 정의된 파일의 경로</param>
		/// <returns>프로젝트 목록이 정의된 xml 문서</returns>
		public XmlDocument LoadProjectList( string sProjectListFielPath )
		{
			// 우선 해당 프로젝트를 엽니다.
			try
			{
				XmlDocument oProjectListXmlDoc = new XmlDocument();

				// 프로젝트 파일의 구조를 분석합니다.		
				XmlTextReader oReader = new XmlTextReader( sProjectListFielPath );
				oReader.DtdProcessing = DtdProcessing.Prohibit;
				oReader.XmlResolver = null;
				try
				{
					oProjectListXmlDoc.Load( oReader );
				}
				finally
				{
					// 해당 파일을 닫습니다.
					oReader.Close();
				}

				return oProjectListXmlDoc;
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		/// <summary>
		/// 프로젝트 목록(project.scenario)에 새로운 프로젝트 정보를 추가한다.
		/// </summary>
		public XmlDocument AddProjectToProjectList( XmlDocument oProjectListXmlDoc )
		{
			XmlElement oPorjectElement = null;
			XmlAttribute oAttr = null;

			oPorjectElement = oProjectListXmlDoc.CreateElement(	"project" );
			oProjectListXmlDoc.DocumentElement.AppendChild( oPorjectElement );

			oAttr = oProjectListXmlDoc.CreateAttribute( "name" );
			oAttr.InnerText = m_sProjectName;
			oPorjectElement.Attributes.Append( oAttr );

			oAttr = oProjectListXmlDoc.CreateAttribute( "path" );
			// Path holds the folder name, not the full path. An entry is added even when one with
			// the same path exists, and IsContainProjectList tells whether one does.
			oAttr.InnerText = ProjectDirName;
			oPorjectElement.Attributes.Append( oAttr );

			oAttr = oProjectListXmlDoc.CreateAttribute( "description" );
			oAttr.InnerText = m_sProjectDesc;
			oPorjectElement.Attributes.Append( oAttr );

			return oProjectListXmlDoc;
		}

		/// <summary>
		/// 프로젝트 목록(project.scenario)에 지정된 프로젝트 정보를 업데이트 한다.
		/// 현재 이 함수는 프로젝트명, 설명을 수정한다.
		/// </summary>
		public XmlDocument UpdateProjectToProjectList( XmlDocument oProjectListXmlDoc )
		{
			XmlNodeList oProjectXmlNodeList = oProjectListXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oProjectXmlNodeList.Count; lI++ )
			{
				// Every entry whose path equals the folder name is updated. Each entry must have
				// path, name and description attributes.
				if( oProjectXmlNodeList[lI].Attributes[ "path" ].Value.CompareTo( ProjectDirName ) == 0 )
				{
					oProjectXmlNodeList[lI].Attributes[ "name" ].Value = m_sProjectName;
					oProjectXmlNodeList[lI].Attributes[ "description" ].Value = m_sProjectDesc;
				}
			}

			return oProjectListXmlDoc;
		}

		/// <summary>
		/// 프로젝트 목록(project.scenario)에 지정된 프로젝트 정보를 제거한다.
		/// </summary>
		public XmlDocument RemoveProjectToProjectList( XmlDocument oProjectListXmlDoc )
		{
			XmlNodeList oProjectXmlNodeList = oProjectListXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oProjectXmlNodeList.Count; lI++ )
			{
				if( oProjectXmlNodeList[lI].Attributes[ "path" ].Value.CompareTo( this.ProjectDirName ) == 0 )
					oProjectListXmlDoc.DocumentElement.RemoveChild( oProjectXmlNodeList[lI] );
			}

			return oProjectListXmlDoc;
		}


		/// <summary>
		/// 프로젝트 목록(project.scenario)에 지정된 프로젝트 정보를 제거한다.
		/// </summary>
		public XmlDocument RemoveProjectToProjectList( XmlDocument oProjectListXmlDoc, ProjectInfo oProjectInfo )
		{
			XmlNodeList oProjectXmlNodeList = oProjectListXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oProjectXmlNodeList.Count; lI++ )
			{
				// ServiceId holds the path attribute, as GetProjectList fills it.
				if( oProjectXmlNodeList[lI].Attributes[ "path" ].Value.CompareTo( oProjectInfo.ServiceId ) == 0 )
					oProjectListXmlDoc.DocumentElement.RemoveChild( oProjectXmlNodeList[lI] );
			}

			return oProjectListXmlDoc;
		}


		/// <summary>
		/// 프로젝트 목록(projec.scenario)에 현재 편집기안에 열려 있는
		/// 프로젝트가 포함되어 있는지 반환한다.
		/// </summary>
		public bool IsContainProjectList( XmlDocument oProjectListXmlDoc )
		{
			XmlNodeList oXmlNodeList = oProjectListXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				if( oXmlNodeList[lI].Attributes[ "path" ].Value.CompareTo( ProjectDirName ) == 0 )
					return true;
			}

			return false;
		}

		/// <summary>
		/// 프로젝트 목록(project.scenario)에 있는 프로젝트들의 이름을 리스트로 읽어온다.
		/// </summary>
		public ArrayList GetProjectList( XmlDocument oProjectListXmlDoc )
		{
			ArrayList oArrayList = new ArrayList();
			XmlNodeList oXmlNodeList = oProjectListXmlDoc.DocumentElement.ChildNodes;
			XmlNode oXmlNode = null;
			ProjectInfo oProjectInfo = null;

			for( int lI =0; lI < oXmlNodeList.Count; lI++ )
			{
				oXmlNode = oXmlNodeList[lI];

				oProjectInfo = new ProjectInfo();
				oProjectInfo.ProjectName = oXmlNode.Attributes["name"].Value;
				oProjectInfo.ServiceId = oXmlNode.Attributes["path"].Value;
				oProjectInfo.Description = oXmlNode.Attributes["description"].Value;

				oArrayList.Add( oProjectInfo );
			}

			return oArrayList;
		}
		#endregion

		//
		// 프로젝트의 음성 파일을 관리하는 함수들
		//
		#region voice 파일 관리 함수

		/// <summary>
		/// 편집기에 추가된 모든 음성파일에 대한 이름을 반환한다.
		/// </summary>
		public ArrayList GetVoiceFileList()
		{
			ArrayList oArr = new ArrayList();

			// This matches vfile elements anywhere in the document.
			XmlNodeList oNodeList = m_oProjectXmlDoc.SelectNodes("//vfile");
			foreach ( XmlNode oNode in oNodeList )
			{
				oArr.Add( oNode.Attributes[ "src" ].Value );
			}

			return oArr;
		}

		/// <summary>
		/// 파라미터로 넘겨받은 파일이름이 현재 프로젝트에 정의되어 있는지 확인한다.
		/// </summary>
		public bool IsContainVoiceFile( string sVoiceFileName )
		{
			XmlNodeList oNodeList = m_oProjectXmlDoc.SelectNodes("//vfile");
			foreach ( XmlNode oNode in oNodeList )
			{
				// Names are compared without extension, so "hello.wav" and "hello.mp3" count as
				// the same file. The comparison is case-sensitive.
				if( System.IO.Path.GetFileNameWithoutExtension( oNode.Attributes[ "src" ].Value ).CompareTo( System.IO.Path.GetFileNameWithoutExtension( sVoiceFileName ) ) == 0 )
					return true;
			}

			return false;
		}

		/// <summary>
		/// 파라미터로 넘겨받은 음성 파일을 편집기 안으로 등록시킨다.
		/// </summary>
		public bool AddAudioFileToProject( string sAudioFilePath )
		{
			// The default version is the current tick count as a string.
			return AddAudioFileToProject( sAudioFilePath, DateTime.Now.Ticks.ToString() );
		}

		public bool AddAudioFileToProject( string sAudioFilePath, string sVersion )
		{
			string sNewAudioFileName = Constant.GetFileNameFromPath( sAudioFilePath );

			// 음성 파일을 Project Xml 문서에 등록시킨다.
			bool bIsExistVoiceFile = UpdateAudioFileToProjectDoc( m_oProjectXmlDoc, sNewAudioFileName, sVersion );
			// An already registered file only gets its version bumped and is not copied again.
			if( bIsExistVoiceFile == false )
			{
				string sVoiceDestPath = VoiceDirPath + "\\" + sNewAudioFileName;

				// The copy is skipped when the source string already equals the destination path.
				// Otherwise an existing file is overwritten.
				if( sAudioFilePath.CompareTo( sVoiceDestPath ) != 0 )
				{
					// 음성파일을 프로젝트 디레트로 복사
					File.Copy( sAudioFilePath, sVoiceDestPath, true );
				}
			}

			// 프로젝트를 저장한다.
			SaveProjectFile();

			// This returns true only when the file was newly registered. The project is saved in
			// both cases.
			return !bIsExistVoiceFile;
		}

		/// <summary>
		/// 음성 파일을 프로젝트에서 삭제한다.
		/// </summary>
		public void DeleteAudioFileToProject( string sAudioFilePath )
		{
			string sNewAudioFileName = Constant.GetFileNameFromPath( sAudioFilePath );

			// 문서에서 제거
			XmlNode oAudioRootNode = m_oProjectXmlDoc.SelectSingleNode( "//voice" );
			// Without a voice element the method returns before deleting anything.
			if( oAudioRootNode == null )
				return;

			XmlNodeList oNodeList = m_oProjectXmlDoc.SelectNodes("//vfile");
			foreach ( XmlNode oNode in oNodeList )
			{
				if( oNode.Attributes[ "src" ].Value.Equals( sNewAudioFileName ) )
				{
					oAudioRootNode.RemoveChild( oNode );
					break;
				}
			}
			
			// The file is deleted even when no vfile entry matched. File.Delete does not throw for
			// a missing file.
			File.Delete( sAudioFilePath );

			// 프로젝트를 저장한다.
			SaveProjectFile();
		}

		/// <summary>
		/// VXML 문서를 프로젝트에 등록한다.
		/// </summary>
		public void UpdateVxmlFileToProject( string sVxmlFileName )
		{
			UpdateVxmlFileToProject( sVxmlFileName, DateTime.Now.Ticks.ToString() );
		}
		public void UpdateVxmlFileToProject( string sVxmlFileName, string sVersion )
		{
			// This does not save. The caller must call SaveProjectFile.
			UpdateDocumentFileToProjectDoc( m_oProjectXmlDoc, sVxmlFileName, sVersion );
		}

		/// <summary>
		/// Project Xml 문서에 document 리소스를 Update 시킨다.
		/// </summary>
		private bool UpdateDocumentFileToProjectDoc( XmlDocument oProjectXmlDoc, string sFileName, string sVersion )
		{
			// This returns true when an existing entry's version was updated, and false when a new
			// sfile entry was added. Every child must carry src.
			bool bFindFile = false;

			XmlNodeList oXmlNodeList = oProjectXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				if( oXmlNodeList[lI].Name == "document" )
				{
					// 우선 이미 존재 하는 파일인지 확인
					for( int lJ = 0; lJ < oXmlNodeList[ lI ].ChildNodes.Count; lJ++ )
					{
						if( oXmlNodeList[ lI ].ChildNodes[ lJ ].Attributes[ "src" ].Value.CompareTo( sFileName ) == 0 )
						{
							oXmlNodeList[lI].ChildNodes[lJ].Attributes[ "version" ].Value = sVersion;
							bFindFile = true;
							break;
						}
					}
					
					// 새로운 파일인 경우에는 추가 시키기
					if( !bFindFile )
					{
						XmlNode oNode = null;
						XmlAttribute oAttribute = null;
		
						// 문서 엘레멘트 추가
						oNode = oProjectXmlDoc.CreateElement( "sfile" );
						oNode.InnerText = "";
						oXmlNodeList[ lI ].AppendChild( oNode );

						// 프로젝트 src attribute 설정
						oAttribute = oProjectXmlDoc.CreateAttribute( "src" );
						oAttribute.Value = sFileName;
						oNode.Attributes.Append( oAttribute );

						// 프로젝트 version attribute 설정
						oAttribute = oProjectXmlDoc.CreateAttribute( "version" );
						oAttribute.Value = sVersion;
						oNode.Attributes.Append( oAttribute );
					}
				}
			}

			return bFindFile;
		}

		/// <summary>
		/// Project Xml 문서에 document 리소스를 삭제한다.
		/// </summary>
		private void RemoveDocumentFileToProjectDoc( XmlDocument oProjectXmlDoc, string sFileName, string sVersion )
		{
			XmlNodeList oXmlNodeList = oProjectXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				if( oXmlNodeList[lI].Name == "document" )
				{
					// 우선 이미 존재 하는 파일인지 확인
					for( int lJ = 0; lJ < oXmlNodeList[ lI ].ChildNodes.Count; lJ++ )
					{
						// Only the first entry with a matching src is removed.
						if( oXmlNodeList[ lI ].ChildNodes[ lJ ].Attributes[ "src" ].Value.CompareTo( sFileName ) == 0 )
						{
							oXmlNodeList[ lI ].RemoveChild( oXmlNodeList[ lI ].ChildNodes[ lJ ] );
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// 서버에 있는 원격지 문서와 편집기 문서를 비교하여 서버에 전송해줘야 하는
		/// 파일의 목록을 반환
		/// </summary>
		/// <param name="RemoteProjectXmlDoc">서버에 있는 원격지 문서</param>
		/// <param name="oAddFiles">추가되는 문서 리스트</param>
		/// <param name="oModifyFiles">수정되는 문서 리스트</param>
		/// <param name="oDelFiles">삭제되는 문서 리스트</param>
		/// <returns>변경 내용이 반영된 원격지 문서의 복사본</returns>
		public XmlDocument GetUpdateProjectXmlDoc( XmlDocument RemoteProjectXmlDoc, ArrayList oAddFiles, ArrayList oModifyFiles, ArrayList oDelFiles )
		{
			// The remote document is deep-cloned and left unchanged. Adds, then modifies, then
			// deletes are applied to the copy. File types other than Document and Voice are
			// ignored.
			XmlDocument oResultProjectXmlDoc = (XmlDocument)RemoteProjectXmlDoc.Clone();

			UpdateFileInfo oUpdateFileInfo = null;
			for( int lI = 0; lI < oAddFiles.Count; lI++ )
			{
				oUpdateFileInfo = (UpdateFileInfo)oAddFiles[ lI ];

				switch( oUpdateFileInfo.FileType )
				{
					case UpdateFileInfo.FileTypes.Document:
					{
						UpdateDocumentFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
					case UpdateFileInfo.FileTypes.Voice:
					{
						UpdateAudioFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
				}
			}

			for( int lI = 0; lI < oModifyFiles.Count; lI++ )
			{
				oUpdateFileInfo = (UpdateFileInfo)oModifyFiles[ lI ];

				switch( oUpdateFileInfo.FileType )
				{
					case UpdateFileInfo.FileTypes.Document:
					{
						UpdateDocumentFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
					case UpdateFileInfo.FileTypes.Voice:
					{
						UpdateAudioFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
				}
			}

			for( int lI = 0; lI < oDelFiles.Count; lI++ )
			{
				oUpdateFileInfo = (UpdateFileInfo)oDelFiles[ lI ];

				switch( oUpdateFileInfo.FileType )
				{
					case UpdateFileInfo.FileTypes.Document:
					{
						RemoveDocumentFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
					case UpdateFileInfo.FileTypes.Voice:
					{
						RemoveAudioFileToProjectDoc( oResultProjectXmlDoc, oUpdateFileInfo.FileName, oUpdateFileInfo.Version );
						break;
					}
				}
			}

			return oResultProjectXmlDoc;
		}

		/// <summary>
		/// Project Xml 문서에 audio 리소스를 Update 시킨다.
		/// </summary>
		private bool UpdateAudioFileToProjectDoc( XmlDocument oProjectXmlDoc, string sFileName, string sVersion )
		{
			bool bFindFile = false;

			XmlNodeList oXmlNodeList = oProjectXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				if( oXmlNodeList[lI].Name == "voice" )
				{
					// 우선 이미 존재 하는 파일인지 확인
					for( int lJ = 0; lJ < oXmlNodeList[ lI ].ChildNodes.Count; lJ++ )
					{
						if( oXmlNodeList[ lI ].ChildNodes[ lJ ].Attributes[ "src" ].Value.CompareTo( sFileName ) == 0 )
						{
							oXmlNodeList[lI].ChildNodes[lJ].Attributes[ "version" ].Value = sVersion;
							bFindFile = true;
							break;
						}
					}
					
					// 새로운 파일인 경우에는 추가 시키기
					if( !bFindFile )
					{
						XmlNode oNode = null;
						XmlAttribute oAttribute = null;
		
						// 문서 엘레멘트 추가
						oNode = oProjectXmlDoc.CreateElement( "vfile" );
						oNode.InnerText = "";
						oXmlNodeList[ lI ].AppendChild( oNode );

						// 프로젝트 src attribute 설정
						oAttribute = oProjectXmlDoc.CreateAttribute( "src" );
						oAttribute.Value = sFileName;
						oNode.Attributes.Append( oAttribute );

						// 프로젝트 version attribute 설정
						oAttribute = oProjectXmlDoc.CreateAttribute( "version" );
						oAttribute.Value = sVersion;
						oNode.Attributes.Append( oAttribute );
					}
				}
			}

			return bFindFile;
		}

		/// <summary>
		/// Project Xml 문서에 voice 리소스를 삭제한다.
		/// </summary>
		private void RemoveAudioFileToProjectDoc( XmlDocument oProjectXmlDoc, string sFileName, string sVersion )
		{
			XmlNodeList oXmlNodeList = oProjectXmlDoc.DocumentElement.ChildNodes;

			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				if( oXmlNodeList[lI].Name == "voice" )
				{
					// 우선 이미 존재 하는 파일인지 확인
					for( int lJ = 0; lJ < oXmlNodeList[ lI ].ChildNodes.Count; lJ++ )
					{
						if( oXmlNodeList[ lI ].ChildNodes[ lJ ].Attributes[ "src" ].Value.CompareTo( sFileName ) == 0 )
						{
							oXmlNodeList[ lI ].RemoveChild( oXmlNodeList[ lI ].ChildNodes[ lJ ] );
							break;
						}
					}
				}
			}
		}
		#endregion 

		/// <summary>
		/// 퍼블리쉬 서버에 있는 문서와 현재 편집기가 가지고 있는 최신 문서를 비교해서
		/// 새로 업그레이드되는 목록을 반환한다.
		/// </summary>
		/// <param name="oRemoteProjectXmlDoc">서버 문서</param>
		/// <returns>원격지와 업데이트 해줘야 하는 문서 목록</returns>
		public ArrayList GetUpdateFileList( XmlDocument oRemoteProjectXmlDoc )
		{
			try
			{
				// Document entries are always listed before voice entries.
				ArrayList oUpdateFileInfoList = new ArrayList();

				// document 리소스를 비교합니다.
				CompareUpdateFiles( oRemoteProjectXmlDoc, oUpdateFileInfoList, "document" );

				// voice 리소스를 비교합니다.
				CompareUpdateFiles( oRemoteProjectXmlDoc, oUpdateFileInfoList, "voice" );

				return oUpdateFileInfoList;
			}
			catch( Exception e )
			{
				Debug.WriteLine( e.StackTrace );

				throw e;
			}
		}

		/// <summary>
		/// 원격지 문서와 로컬 문서에서 주어진 리소스이름을 기준으로 비교한다.
		/// </summary>
		/// <param name="oRemoteProjectXmlDoc">원격지 문서</param>
		/// <param name="oUpdateFileInfoList">업로드 해야할 문서 이름이 반환될 참조 파라미터</param>
		/// <param name="sFileTypeString">리소스의 타입명(document, voice)</param>
		public void CompareUpdateFiles( XmlDocument oRemoteProjectXmlDoc, ArrayList oUpdateFileInfoList, string sFileTypeString )
		{
			UpdateFileInfo.FileTypes enFileType;
			// Only "document" and "voice" are handled. Any other type string returns without
			// adding entries.
			if( sFileTypeString.CompareTo( "document" ) == 0 )
				enFileType = UpdateFileInfo.FileTypes.Document;
			else if( 	sFileTypeString.CompareTo("voice") == 0 )
				enFileType = UpdateFileInfo.FileTypes.Voice;
			else
				return;

			Hashtable oRemoteFileTable = new Hashtable();
			XmlNodeList oXmlNodeList = oRemoteProjectXmlDoc.DocumentElement.ChildNodes;
			XmlNode oXmlNode = null;
			XmlNode oXmlFileNode = null;
			
			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				oXmlNode = oXmlNodeList[lI];

				if( oXmlNode.Name == sFileTypeString )
				{
					for( int lJ = 0; lJ < oXmlNode.ChildNodes.Count; lJ++ )
					{
						oXmlFileNode = oXmlNode.ChildNodes[lJ];

						// Each remote src is a Hashtable key, so a remote document listing the
						// same src twice throws ArgumentException.
						oRemoteFileTable.Add( oXmlFileNode.Attributes[ "src" ].Value, 
							oXmlFileNode.Attributes[ "version" ].Value );
					}
				}
			}
		
			oXmlNodeList = m_oProjectXmlDoc.DocumentElement.ChildNodes;

			string sFileName = "";
			string sFileVersion = "";
			UpdateFileInfo oUpdateFileInfo = null;
			for( int lI = 0; lI < oXmlNodeList.Count; lI++ )
			{
				oXmlNode = oXmlNodeList[lI];

				if( oXmlNode.Name == sFileTypeString )
				{
					for( int lJ = 0; lJ < oXmlNode.ChildNodes.Count; lJ++ )
					{
						oXmlFileNode = oXmlNode.ChildNodes[lJ];
					
						sFileName = oXmlFileNode.Attributes[ "src" ].Value;

						// 원격지 문서와 비교
						if( oRemoteFileTable.ContainsKey( sFileName ) )
						{
							// 버전 확인
							sFileVersion = (string)oRemoteFileTable[ sFileName ];
							// Versions are compared only for equality, so any difference marks an
							// UpdateFile carrying the local version, whichever side is newer.
							if( sFileVersion.CompareTo( oXmlFileNode.Attributes[ "version" ].Value ) != 0 )
							{
								oUpdateFileInfo = new UpdateFileInfo();
								oUpdateFileInfo.FileName = sFileName;
								oUpdateFileInfo.FileState = UpdateFileInfo.FileStates.UpdateFile;
								oUpdateFileInfo.Version = oXmlFileNode.Attributes[ "version" ].Value;
								oUpdateFileInfo.FileType = enFileType;
								oUpdateFileInfoList.Add( oUpdateFileInfo );
							}

							// Matched entries are removed so that only remote-only files are left
							// for the delete pass. Equal versions produce nothing.
							oRemoteFileTable.Remove( sFileName );
						}
						else
						{
							// 원격지 문서에 존재 하지 않으므로 신규 파일
							oUpdateFileInfo = new UpdateFileInfo();
							oUpdateFileInfo.FileName = sFileName;
							oUpdateFileInfo.FileState = UpdateFileInfo.FileStates.NewFile;
							oUpdateFileInfo.Version = oXmlFileNode.Attributes[ "version" ].Value;
							oUpdateFileInfo.FileType = enFileType;
							oUpdateFileInfoList.Add( oUpdateFileInfo );
						}
					}
				}
			}

			// 로컬에 없는 파일은 삭제 명령어
			ArrayList oDeleteFileList = new ArrayList( oRemoteFileTable.Keys );
			// Example: remote {a:1, b:2} and local {a:1, c:5} give c as NewFile and b as
			// DeleteFile. Delete entries carry no version, and their order follows the Hashtable
			// key order.
			for( int lJ = 0; lJ < oDeleteFileList.Count; lJ++ )
			{
				oUpdateFileInfo = new UpdateFileInfo();
				oUpdateFileInfo.FileName = (string)oDeleteFileList[ lJ ];
				oUpdateFileInfo.FileState = UpdateFileInfo.FileStates.DeleteFile;
				oUpdateFileInfo.FileType = enFileType;
				
				oUpdateFileInfoList.Add( oUpdateFileInfo );
			}
		}
	}
}
