using System;
using System.Collections;

namespace IVR_Editor.Comm
{
	/// <summary>
	/// ConmoBoxItem에 사용하는 개체
	/// </summary>
	public class ComboBoxItem
	{
		private string m_sName = string.Empty;
		private string m_sDisplayName = string.Empty;
		private object m_oTag = null;

		public ComboBoxItem(string sName,string sDisplayName)
		{
			m_sName=sName;
			m_sDisplayName = sDisplayName;
		}
		public ComboBoxItem(string sName)
		{
			// DisplayName stays empty with this constructor, and ToString returns DisplayName, so
			// a ComboBox shows a blank entry until DisplayName is set.
			m_sName = sName;
				
		}
		/// <summary>
		/// 내부적인 값을 의미함
		/// </summary>
		public string Name
		{
			set
			{
				m_sName = value;
			}
			get
			{
				return m_sName;
			}
			
		}
		/// <summary>
		/// 사용자에게 출력되는 값을 의미함
		/// </summary>
		public string DisplayName
		{
			set
			{
				m_sDisplayName = value;
			}
			get
			{
				return m_sDisplayName;
			}
			
		}
		/// <summary>
		/// ComboBoxItem이 인스턴스를 가질수 있는 로직상의 처리
		/// </summary>
		public object Tag
		{
			set
			{
				m_oTag = value;
			}
			get
			{
				return m_oTag;
			}
		}
		/// <summary>
		/// ComboBox에서 출력하기 위하여 DisplayName을 반환
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// A ComboBox shows this value, so Name can differ from what the user sees.
			return m_sDisplayName;
		}
	}
	
	/// <summary>
	/// Branch조건을 다루기위한 Class
	/// </summary>
	public class BranchConditon
	{
		/// <summary>
		/// 생성자
		/// </summary>
		public BranchConditon(){}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sDTMFInput">DTMFInput정보</param>
		/// <param name="nNextDiagramId">DiagramId</param>
		public BranchConditon(string sDTMFInput,int nNextDiagramId)
		{			
			m_sDTMFInput		= sDTMFInput;
			m_nNextDiagramId	= nNextDiagramId;
		}
		/// <summary>
		/// DTMFInput 속성
		/// </summary>
		public string DTMFInput
		{
			set
			{
				m_sDTMFInput = value;
			}
			get
			{
				return m_sDTMFInput;
			}
		}
		/// <summary>
		/// NextDiagramId 속성
		/// </summary>
		public int NextDiagramId
		{
			set
			{
				m_nNextDiagramId = value;
			}
			get
			{
				return m_nNextDiagramId;
			}
		}
		/// <summary>
		/// Defaults: the DTMF input is "None" and the next diagram id is -1 until both are
		/// assigned.
		/// </summary>
		protected string m_sDTMFInput		= "None";
		protected int m_nNextDiagramId		= -1;
	}
	/// <summary>
	/// 예외상황에 대한 처리를 위한 Class
	/// </summary>
	public class DTMFEvent
	{
		public DTMFEvent()
		{
		}
		/// <summary>
		/// 예외 발생 횟수
		/// </summary>
		public int ExceptionCount
		{
			set
			{
				m_nExceptionCount = value;
			}
			get
			{
				return m_nExceptionCount;
			}
		}
		/// <summary>
		/// 매치되지 않을 경우 이동하는 DiagramId
		/// </summary>
		public int NomatchDiagramId
		{
			set
			{
				m_nNomatchDiagramId = value;
			}
			get
			{
				return m_nNomatchDiagramId;
			}
		}
		/// <summary>
		/// 입력이 없는 경우에 이동하는 DiagramId
		/// </summary>
		public int NoinputDiagramId
		{
			set
			{
				m_nNoinputDiagramId = value;
			}
			get
			{
				return m_nNoinputDiagramId;
			}
		}

		/// <summary>
		/// With no assignment, the exception count is 1 and both target diagram ids are -1.
		/// </summary>
		private int m_nExceptionCount		    = 1;
		private int m_nNomatchDiagramId	    = -1;
		private int m_nNoinputDiagramId	    = -1;
	}
	
	/// <summary>
	/// Describes one API: its names, parameters, return values and result events, plus the type and
	/// group used to list it.
	/// </summary>
	public class APIInfo
	{
		private string		m_sName = "";
		private string		m_sDisplayName = "";
		private string		m_sDescription = "";
		private APITypes	m_enAPITypes = APITypes.General;
		private APIGroup	m_enAPIGroup = APIGroup.Common;
		
		private ArrayList	m_oParamList = null;
		private ArrayList	m_oResultValueList = null;
		private ArrayList	m_oResultEventList = null;

		/// <summary>
		/// APIInfo 생성자
		/// </summary>
		public APIInfo()
		{
			// The three lists are created here and have no setters, so they are never null and
			// never swapped for other instances. Callers add items through the getters.
			m_oParamList					= new ArrayList();
			m_oResultValueList				= new ArrayList();
			m_oResultEventList			    = new ArrayList();
		}
		/// <summary>
		/// Name 속성
		/// </summary>
		public string Name
		{
			set
			{
				m_sName = value;
			}
			get
			{
				return m_sName;
			}
		}
		/// <summary>
		/// DisplayName 속성
		/// </summary>
		public string DisplayName
		{
			set
			{
				m_sDisplayName = value;
			}
			get
			{
				return m_sDisplayName;
			}
		}
		/// <summary>
		/// API 오브젝트 이름 속성
		/// </summary>
		/// 
		/// <remarks>
		/// Untitled:reccontrol -> reccontrol (ex)면 UnTitled는 파일 이름
		/// </remarks>
		public string ObjectName
		{
			get
			{
				// Returns the text after the last ':', so "Untitled:reccontrol" gives
				// "reccontrol", "a:b:c" gives "c", and a name with no ':' is returned whole. Name
				// must be non-null here, because Split is called on it directly.
				string[] sNames = m_sName.Split(':');
				return sNames[sNames.Length-1];
			}
		}
		/// <summary>
		/// Description 속성
		/// </summary>
		public string Description
		{
			set
			{
				m_sDescription = value;
			}
			get
			{
				return m_sDescription;
			}
		}

		/// <summary>
		/// 파라미터 리스트 속성
		/// </summary>
		public ArrayList ParamList
		{
			get
			{
				// Returns the live list, not a copy. Items added or removed by a caller change
				// this APIInfo.
				return m_oParamList;
			}
		}
		/// <summary>
		/// 반환 변수 리스트 속성
		/// </summary>
		public ArrayList ResultValueList
		{
			get
			{
				return m_oResultValueList;
			}
		}
		/// <summary>
		/// 반환 이벤트 리스트 속성
		/// </summary>
		public ArrayList ResultEventList
		{
			get
			{
				return m_oResultEventList;
			}			
		}
		/// <summary>
		/// 구분 값 속성
		/// </summary>
		public APITypes APIType
		{
			set
			{
				m_enAPITypes = value;
			}
			get
			{
				return m_enAPITypes;
			}
		}
		/// <summary>
		/// 사용자 API 리스트에서 같은 Group 값을 가지는 API끼리 그루핑을 위해 사용
		/// </summary>
		public APIGroup Group
		{
			set
			{
				m_enAPIGroup = value;
			}
			get
			{
				return m_enAPIGroup;
			}
		}
		/// <summary>
		/// ComboBox에서 출력되는 경우 DisplayName이 출력된다.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_sDisplayName;
		}
		/// <summary>
		/// Clear 
		/// </summary>
		public void Clear()
		{
			// Only Name and the three lists are reset. DisplayName, Description, APIType and Group
			// keep their values, so an info object reused after Clear still carries them.
			m_sName = "";
			// The lists are emptied in place rather than replaced, so references already taken
			// from ParamList, ResultValueList or ResultEventList stay valid and see the emptied
			// list.
			m_oParamList.Clear();
			m_oResultValueList.Clear();
			m_oResultEventList.Clear();
		}
	}
	/// <summary>
	/// Describes one API parameter: the type it accepts, the variable bound to it, and whether it
	/// is optional.
	/// </summary>
	public class APIParam
	{
		private string			m_sParamName = "";
		private string			m_sDisplayName = "";
		private VariableInfo	m_oVarInfo = null;
		private bool			m_bIsOption = false;
		private VariableTypes   m_enAllowType = VariableTypes.None;
	
		public APIParam()
		{
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sParamName">파라미터 이름</param>
		public APIParam(string sParamName)
		{
			m_sParamName	= sParamName;
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sParamName">파라미터 이름</param>
		/// <param name="sDisplayName">사용자 UI상에서 Display하기 위한 이름</param>
		/// <param name="enAllowType">할당 가능한 타입</param>
		public APIParam(string sParamName,string sDisplayName,VariableTypes enAllowType):this(sParamName)
		{
			m_sDisplayName	= sDisplayName;
			m_enAllowType	= enAllowType;
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sParamName">파라미터 이름</param>
		/// <param name="sDisplayName">사용자 UI상에서 Display하기 위한 이름</param>
		/// <param name="enAllowType">할당 가능한 타입</param>
		/// <param name="bIsOption">옵션여부</param>
		public APIParam(string sParamName,string sDisplayName,VariableTypes enAllowType,bool bIsOption):this(sParamName,sDisplayName,enAllowType)
		{
			m_bIsOption = bIsOption;
		}
		/// <summary>
		/// 파라미터 이름
		/// </summary>
		public string Name
		{
			set
			{
				m_sParamName = value;
			}
			get
			{
				return m_sParamName;
			}
		}
		/// <summary>
		/// 사용자 UI상에서 Display하기 위한 이름
		/// </summary>
		public string DisplayName
		{
			set
			{
				m_sDisplayName = value;
			}
			get
			{
				return m_sDisplayName;
			}
		}
		/// <summary>
		/// 파라미터로 사용되는 변수 정보
		/// </summary>
		public VariableInfo Variable
		{
			set
			{
				m_oVarInfo = value;
			}
			get
			{
				return m_oVarInfo;
			}
		}
		/// <summary>
		/// 할당 가능한 타입
		/// </summary>
		public VariableTypes AllowType
		{
			set
			{
				m_enAllowType = value;
			}
			get
			{
				return m_enAllowType;
			}
		}
		/// <summary>
		/// 옵션 여부
		/// </summary>
		public bool IsOption
		{
			set
			{
				m_bIsOption = value;
			}
			get
			{
				return m_bIsOption;
			}
		}					
	}
	/// <summary>
	/// 반환되는 값에 대한 정보를 다룬다
	/// </summary>
	public class APIResult
	{
		private string			m_sResultName = "";
		private int				m_nResultNumber = 0;
		private bool			m_bIsHasResultEvent = false;
		private VariableTypes	m_enResultType = VariableTypes.None;
		
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sResultName">반환이름</param>
		public APIResult(string sResultName)
		{
			m_sResultName	= sResultName;
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sResultName">반환이름</param>
		/// <param name="nResultNubmer">반환넘버</param>
		public APIResult(string sResultName,int nResultNubmer)
		{
			m_sResultName	= sResultName;
			m_nResultNumber	= nResultNubmer;
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sResultName">반환이름</param>
		/// <param name="nResultNubmer">반환넘버</param>
		/// <param name="HasResultEvent">결과에 따른 이벤트여부</param>
		/// <param name="enResultType">결과 타입</param>
		public APIResult(string sResultName,int nResultNubmer,bool HasResultEvent,VariableTypes enResultType):this(sResultName,nResultNubmer)
		{
			m_bIsHasResultEvent	= HasResultEvent;			
			m_enResultType		= enResultType;
		}
		/// <summary>
		/// 반환 값 이름
		/// </summary>
		public string Name
		{
			set
			{
				m_sResultName = value;
			}
			get
			{
				return m_sResultName;
			}
		}
		/// <summary>
		/// 반환 값에 대한 이벤트가 있는지 여부
		/// </summary>
		public bool HasResultEvent
		{
			get
			{
				return m_bIsHasResultEvent;
			}			
		}		
		/// <summary>
		/// 반환 값 숫자
		/// </summary>
		public int Number
		{
			get
			{
				return m_nResultNumber;
			}
		}
		/// <summary>
		/// 반환 값에 대한 타입
		/// </summary>
		public VariableTypes ResultType
		{
			get
			{
				return m_enResultType;
			}
		}		
		
	}
	/// <summary>
	/// 값 반환시 발생하는 이벤트에 대한 정보를 다룬다
	/// </summary>
	public class APIResultEvent
	{
		private string	m_sResultEventName = "";
		private string  m_sDisplayName		= "";
		/// <summary>
		/// -1 is the value before an event is assigned a target diagram.
		/// </summary>
		private int		m_nResultDiagramId = -1;

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sName">이벤트 이름</param>
		public APIResultEvent(string sName)
		{			
			m_sResultEventName	= sName;
			// The display name falls back to the event name when no separate display name is
			// given.
			m_sDisplayName		= sName;
		}
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sName">이벤트 이름</param>
		/// <param name="sDisplayName">이벤트 DisplayName</param>
		public APIResultEvent(string sName,string sDisplayName)
		{			
			m_sResultEventName	= sName;
			m_sDisplayName		= sDisplayName;
		}
		/// <summary>
		///  이벤트 이름 속성
		/// </summary>
		public string Name
		{
			set
			{
				m_sResultEventName = value;
			}
			get
			{
				return m_sResultEventName;
			}
		}
		/// <summary>
		/// 이벤트 DisplayName 속성
		/// </summary>
		public string DisplayName
		{
			set
			{
				m_sDisplayName = value;
			}
			get
			{
				return m_sDisplayName;
			}
		}
		/// <summary>
		/// 이벤트 발생시 이동할 Diagram ID
		/// </summary>
		public int ResultDiagramId
		{
			set
			{
				m_nResultDiagramId = value;
			}
			get
			{
				return m_nResultDiagramId;
			}
		}		
	}
	/// <summary>
	/// 음성파일 재생에 대한 정보를 담는 클래스
	/// </summary>
	public class PlayInfo
	{
		/// <summary>
		/// A new PlayInfo plays from a file with barge-in enabled unless these are changed.
		/// </summary>
		private PlayType m_enPlayType = PlayType.File;
		private string m_sPlaySource = "";
		private string m_sOriginalSourcePath = "";
		private bool m_bBargeIn = true;
		
		/// <summary>
		/// PlayInfo 생성자
		/// </summary>
		public PlayInfo()
		{
		}
		/// <summary>
		/// PlayInfo 생성자
		/// </summary>
		/// <param name="enPlayType">재생 유형</param>
		public PlayInfo(PlayType enPlayType):this()
		{
			m_enPlayType = enPlayType;
		}

		/// <summary>
		/// 음성 재생을 위한 타입
		/// </summary>
		public enum PlayType
		{
			/// <summary>
			/// GetTypeText maps these members to display strings, so a new member also needs a
			/// branch there.
			/// </summary>
			File,AudioLibrary

		}
		/// <summary>
		/// 재생 유형 설정 및 반환 속성
		/// </summary>
		public PlayType Type
		{
			set
			{
				m_enPlayType = value;
			}
			get
			{
				return m_enPlayType;
			}			
		}		
		/// <summary>
		/// 재생 소스 설정 및 반환 속성
		/// </summary>
		public string Source
		{
			set
			{
				m_sPlaySource = value;
			}
			get
			{
				return m_sPlaySource;
			}
		}
		/// <summary>
		/// 원본 소스 설정 및 반환 속성
		/// </summary>
		public string OriginalSourcePath
		{
			set
			{
				m_sOriginalSourcePath = value;
			}
			get
			{
				return m_sOriginalSourcePath;
			}
		}
		/// <summary>
		/// BargeIn 설정 및 반환 속성
		/// </summary>
		public bool BargeIn
		{
			set
			{
				m_bBargeIn = value;
			}
			get
			{
				return m_bBargeIn;
			}
		}
		/// <summary>
		/// 타입에 대한 문자열 반환
		/// </summary>
		/// <returns></returns>
		public string GetTypeText()
		{
			// Any type other than File, including any enum member added later, is reported as
			// "Audio Library".
			if(Type == PlayType.File)
			{
				return "File";
			}
			else
			{
				return "Audio Library";
			}
		}
	}
	/// <summary>
	/// 빌드 에러 정보를 관리하는 클래스
	/// </summary>
	public class BuildError
	{
		private string m_sDiagramName = "";
		private int m_nDiagramId=-1;
		private string m_sErrorMessage = "";
		/// <summary>
		/// BuildError 생성자
		/// </summary>
		/// <param name="sDiagramName">Diagram 이름</param>
		/// <param name="nDiagramId">DiagramId</param>
		/// <param name="sMessage">에러메세지</param>
		public BuildError(string sDiagramName,int nDiagramId,string sMessage)
		{
			m_sDiagramName	= sDiagramName;
			m_nDiagramId	= nDiagramId;
			m_sErrorMessage	= sMessage;
		}
		/// <summary>
		/// 에러가 발생한 Diagram 이름 속성
		/// </summary>
		public string DiagramName
		{
			set
			{
				m_sDiagramName = value;
			}
			get
			{
				return m_sDiagramName;
			}
		}
		/// <summary>
		/// 에러가 발생한 DiagramId 속성
		/// </summary>
		public int DiagramId
		{
			set
			{
				m_nDiagramId = value;
			}
			get
			{
				return m_nDiagramId;
			}
		}
		/// <summary>
		/// 에러 메세지 속성
		/// </summary>
		public string Message
		{
			set
			{
				m_sErrorMessage = value;
			}
			get
			{
				return m_sErrorMessage;
			}
		}
	}
	/// <summary>
	/// Holds the name, version, path, kind and update state of one file.
	/// </summary>
	public class UpdateFileInfo
	{
		public enum FileStates
		{
			None
			,NewFile
			,UpdateFile
			,DeleteFile
			,SameFile
		}

		public enum FileTypes
		{
			Project
			,Document
			,Voice
		}
		
		private FileStates m_enFileState;
		private FileTypes m_enFileType;
		private string m_sName ="";
		private string m_sVersion ="";
		private string m_sPath = "";
		
		/// <summary>
		/// UpdateFileInfo 생성자
		/// </summary>
		public UpdateFileInfo()
		{
			// Starts as state None and type Project. These are also the first members of each
			// enum.
			m_enFileState = FileStates.None;
			m_enFileType = FileTypes.Project;
			m_sVersion="";

		}

		/// <summary>
		/// 업데이트 파일 이름 설정 및 반환 속성
		/// </summary>
		public string FileName
		{
			set
			{
				m_sName = value;
			}
			get
			{
				return m_sName;
			}
		}
		/// <summary>
		/// 업데이트 파일 상태 설정 및 반환 속성
		/// </summary>
		public FileStates FileState
		{
			set
			{
				m_enFileState = value;
			}
			get
			{
				return m_enFileState;
			}
		}
		/// <summary>
		/// 업데이트 파일 종류 설정 및 반환 속성
		/// </summary>
		public FileTypes FileType
		{
			set
			{
				m_enFileType = value;
			}
			get
			{
				return m_enFileType;
			}
		}
		/// <summary>
		/// Version 설정 및 반환 속성
		/// </summary>
		public string Version
		{
			set
			{
				m_sVersion = value;
			}
			get
			{
				return m_sVersion;
			}
		}
		/// <summary>
		/// Path 설정 및 반환 속성
		/// </summary>
		public string Path
		{
			set
			{
				m_sPath = value;
			}
			get
			{
				return m_sPath;
			}
		}


	}
	public class ProjectInfo
	{
		private string m_sName ="";
		private string m_sSeviceId = "";
		private string m_sDescription="";
		/// <summary>
		/// ProjectInfo 생성자
		/// </summary>
		public ProjectInfo()
		{
		}
		/// <summary>
		/// 프로젝트 이름 설정 및 반환속성
		/// </summary>
		public string ProjectName
		{
			set
			{
				m_sName = value;
			}
			get
			{
				return m_sName;
			}
		}
		/// <summary>
		/// 프로젝트의 상세 설명 설정 및 반환속성
		/// </summary>
		public string Description
		{
			set
			{
				m_sDescription = value;
			}
			get
			{
				return m_sDescription;
			}
		}
		/// <summary>
		/// 서비스 ID 설정 및 반환속성
		/// </summary>
		public string ServiceId
		{
			set
			{
				m_sSeviceId = value;
			}
			get
			{
				return m_sSeviceId;
			}
		}
	}
}
