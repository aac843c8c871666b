/*
 * Builds a list of audio transcoding jobs for voice files and then runs them one at a time.
 * GenTransListForProject or GenTransListForVoiceFile turns the registered codec names into
 * TranscodingWork entries in the shared TranscodingList and records which source mode it ran in.
 * Each entry is then passed to Process, which uses that recorded mode to pick the target directory
 * and decide whether the project is updated. Transcoding dispatches on the source extension and
 * the target type to static TranscodingProvider converters. TranscodingWork carries one job:
 * source path, target file name, and target type or delete marker.
 */
using System;
using System.IO;
using System.Collections;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Project;

namespace IVR_Editor.Manager.Transcoding
{
	public class TranscodingManager
	{
		/// <summary>
		/// Set by whichever generator ran last and read by Process, so jobs must be processed in
		/// the mode they were generated in; defaults to project mode.
		/// </summary>
		private TranscodingSource m_enTranscodingSource = TranscodingSource.ProjectVoice;
		private ProjectManager m_oProjectManager = null;
		/// <summary>
		/// Neither generator clears this list, so jobs accumulate across calls until Init empties
		/// it.
		/// </summary>
		private ArrayList m_oTranscodingList = null;
		/// <summary>
		/// Codec names without a leading dot, compared to file extensions with case-sensitive
		/// CompareTo; the generators also parse each name as a TranscodingTypes member.
		/// </summary>
		private ArrayList m_oCodecList = null;
		
		/// <summary>
		/// Returns the live list rather than a copy, so callers see jobs as they are added.
		/// </summary>
		public ArrayList TranscodingList{ 
			get { return m_oTranscodingList; } 
		}

		#region 建構函數
		public TranscodingManager(ProjectManager oProjectManager)
		{
			m_oProjectManager = oProjectManager ;
			m_oTranscodingList = new ArrayList();
			m_oCodecList = new ArrayList();
		}
		#endregion

		#region Init()
		public void Init()
		{
			m_oTranscodingList.Clear();
			m_oCodecList.Clear();
		}
		#endregion

		#region AddCodec(string sCodecName)
		public void AddCodec(string sCodecName)
		{
			// Duplicates are ignored, so adding "pcm" twice leaves a single entry.
			if( this.IsContainedCodec(sCodecName) == false  )
			{
				m_oCodecList.Add( sCodecName );
			}
		}
		#endregion

		#region DeleteCodec(string sCodecName)
		/// <summary>
		/// A name that is not registered leaves the list unchanged.
		/// </summary>
		public void DeleteCodec(string sCodecName)
		{
			for(int i=0; i<m_oCodecList.Count; i++)
			{
				string sName = (string)m_oCodecList[i] ;

				if( sName.CompareTo(sCodecName)==0 )
				{
					m_oCodecList.RemoveAt(i);
					// Stops after the first match, which is the only one because AddCodec rejects
					// duplicates; continuing would also skip the item shifted into index i.
					break ;
				}
			}
		}
		#endregion

		#region IsContainedCodec(string sCodecName)
		private bool IsContainedCodec(string sCodecName)
		{
			for(int i=0; i<m_oCodecList.Count; i++)
			{
				string sName = (string)m_oCodecList[i] ;

				if( sName.CompareTo(sCodecName)==0 )
				{
					return true ;
				}
			}

			return false;
		}
		#endregion


		#region GenTransListForProject()
		/// <summary>
		/// Queues a conversion from each project voice file to every other registered codec whose
		/// output file is not already in the voice directory. If the file's own extension is not
		/// registered, a delete job for it is queued after those conversions. Example with codecs
		/// {pcm, alaw} and a.wav: a.pcm is missing, so a wav-to-pcm job is queued; a.alaw exists,
		/// so it is skipped; wav is unregistered, so a delete job for a.wav is appended.
		/// </summary>
		public void GenTransListForProject()
		{
			m_enTranscodingSource = TranscodingSource.ProjectVoice ;

			// 取得所有 Voice 檔案
			ArrayList oVoiceFileList = m_oProjectManager.GetVoiceFileList();


			string sVoiceExtentionName = string.Empty;

			string sNewTargetFileName;

			foreach(string sVoiceFileName in oVoiceFileList)
			{
				// GetExtension keeps the dot, so "a.wav" gives "wav"; a file without an extension
				// gives an empty string, which matches no codec.
				sVoiceExtentionName = Path.GetExtension(sVoiceFileName).TrimStart('.');
				// 找出對應的 Codec 名字
				foreach(string sCodecName in m_oCodecList)
				{
					// 如果副檔名與此 Codec 不同
					if( sVoiceExtentionName.CompareTo( sCodecName ) != 0 )
					{
						// 如果此轉碼檔尚未存在, 則进行轉碼工作
						sNewTargetFileName = Path.ChangeExtension( sVoiceFileName , sCodecName );
						// Voice file names are joined to VoiceDirPath with a backslash, so they
						// are treated as names relative to that directory.
						if( File.Exists(  m_oProjectManager.VoiceDirPath + "\\" + sNewTargetFileName ) == false )
						{
							// Enum.Parse throws if a codec name is not a TranscodingTypes member
							// name; this constructor derives the target file name from the enum
							// value.
							m_oTranscodingList.Add( new TranscodingWork( m_oProjectManager.VoiceDirPath + "\\" + sVoiceFileName ,
								(TranscodingTypes) Enum.Parse( typeof(TranscodingTypes), sCodecName )  ) );
						}
					}
				}

				if(!IsContainedCodec( sVoiceExtentionName ) )
				{
					m_oTranscodingList.Add( new TranscodingWork( m_oProjectManager.VoiceDirPath + "\\" + sVoiceFileName , TranscodingTypes.delete) );
				}
			}
		}
		#endregion

		#region GenTransListForVoiceFile()
		/// <summary>
		/// Queues a conversion of each listed voice file to every codec that differs from its
		/// extension, with no existence check, and appends an UpdateFileInfo for each output to the
		/// caller's list. Wav sources are then removed from that list. Example with codecs {pcm,
		/// g729} and x.wav: jobs for x.pcm and x.g729 are queued, two entries are added, and x.wav
		/// is removed.
		/// </summary>
		public void GenTransListForVoiceFile(ArrayList oUpdateFileList)
		{
			m_enTranscodingSource = TranscodingSource.CommonVoice ;

			string sVoiceExtentionName = string.Empty;

			string sVoiceName = string.Empty;
			UpdateFileInfo oUpdateFileInfo = null;
			// Iterating a clone lets the loop add to and remove from the caller's list without
			// invalidating the enumerator.
			ArrayList oNewUpdateFileList = (ArrayList) oUpdateFileList.Clone();
			foreach(UpdateFileInfo oVoiceFileInfo in oNewUpdateFileList)
			{
				sVoiceExtentionName = Path.GetExtension(oVoiceFileInfo.Path).TrimStart('.') ;

				// 找出對應的 Codec 名字
				foreach(string sCodecName in m_oCodecList)
				{
					// 如果副檔名與此 Codec 不同
					if( sVoiceExtentionName.CompareTo( sCodecName ) != 0 )
					{
						// 進行轉碼工作
						sVoiceName = Path.ChangeExtension( Path.GetFileName(oVoiceFileInfo.Path) , sCodecName );

						m_oTranscodingList.Add( new TranscodingWork( oVoiceFileInfo.Path, sVoiceName, 
													(TranscodingTypes) Enum.Parse( typeof(TranscodingTypes), sCodecName )  ) );
						
						// 產生一新的轉碼檔 UpdateFileInfo
						oUpdateFileInfo = new UpdateFileInfo();
						oUpdateFileInfo.FileName = Path.ChangeExtension(oVoiceFileInfo.FileName, sCodecName );
						// The new entry points beside the source file, matching the directory
						// Process uses in this mode.
						oUpdateFileInfo.Path = Constant.GetParentPath( oVoiceFileInfo.Path ) + "\\" + sVoiceName;
						oUpdateFileInfo.FileState = UpdateFileInfo.FileStates.UpdateFile ;
						oUpdateFileInfo.FileType = UpdateFileInfo.FileTypes.Voice ;
						oUpdateFileList.Add(oUpdateFileInfo) ;
					}
				}

				// Only wav sources leave the list; other source formats stay alongside their
				// converted copies.
				if( sVoiceExtentionName.CompareTo("wav") == 0 )
				{
					oUpdateFileList.Remove( oVoiceFileInfo );
				}
			}
		}
		#endregion

		#region Process(TranscodingWork oTranscodingWork)
		/// <summary>
		/// In project mode, a conversion is written to the voice directory and registered in the
		/// project, while a delete job unregisters the file and then removes it. In common mode,
		/// the output goes beside the source file, and delete jobs do nothing.
		/// </summary>
		public void Process(TranscodingWork oTranscodingWork)
		{
			string sTransTargetDir = string.Empty;

			if( m_enTranscodingSource == TranscodingSource.ProjectVoice )
			{
				sTransTargetDir = m_oProjectManager.VoiceDirPath ;
				
				if( oTranscodingWork.TranscodingType != TranscodingTypes.delete )
				{
					// 轉碼成專案 Voice
					this.Transcoding( oTranscodingWork, sTransTargetDir );
					// 加入至專案內
					string sTransVoiceFilePath = sTransTargetDir + "\\" + oTranscodingWork.TargetFileName;
					m_oProjectManager.AddAudioFileToProject( sTransVoiceFilePath );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.delete )
				{
					// 刪除此音檔
					string sVoiceFilePath = sTransTargetDir + "\\" + oTranscodingWork.SourceFileName ;
					m_oProjectManager.DeleteAudioFileToProject(sVoiceFilePath);
					if( File.Exists( sVoiceFilePath ) )
					{
						File.Delete( sVoiceFilePath);
					}
				}
			}
			else if( m_enTranscodingSource == TranscodingSource.CommonVoice )
			{
				// The target directory is the source's parent, so converted files are written next
				// to the original.
				sTransTargetDir = Constant.GetParentPath( oTranscodingWork.SourceFilePath );

				if( oTranscodingWork.TranscodingType != TranscodingTypes.delete )
				{
					this.Transcoding( oTranscodingWork, sTransTargetDir );
				}
			}
		}
		#endregion

		#region Transcoding( TranscodingWork oTranscodingWork , string sTargetDir )
		/// <summary>
		/// Picks a converter by source extension and target type. Combinations without a branch,
		/// such as pcm to pcm or anything to wav, do nothing and raise no error. For example, an
		/// alaw source with target g729 calls TransCodingALAWToG729.
		/// </summary>
		private void Transcoding( TranscodingWork oTranscodingWork , string sTargetDir )
		{
			// 取得來源檔的路徑
			string sSourceFile = oTranscodingWork.SourceFilePath ;

			// 取得來源檔的副檔名
			string sSourceExtension = (Path.GetExtension( oTranscodingWork.SourceFileName )).TrimStart('.') ;
			
			#region 進行不同目的檔的轉碼
			if( sSourceExtension.CompareTo("wav") == 0 )
			{
				if( oTranscodingWork.TranscodingType == TranscodingTypes.pcm )
				{
					TranscodingProvider.TransCodingWAVEToPCM( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.alaw )
				{
					TranscodingProvider.TransCodingWAVEToALAW( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.g729 )
				{
					TranscodingProvider.TransCodingWAVEToG729( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
			}
			else if( sSourceExtension.CompareTo("pcm") == 0 )
			{
				if( oTranscodingWork.TranscodingType == TranscodingTypes.alaw )
				{
					TranscodingProvider.TransCodingPCMToALAW( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.g729 )
				{
					TranscodingProvider.TransCodingPCMToG729( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
			}
			else if( sSourceExtension.CompareTo("alaw") == 0 )
			{
				if( oTranscodingWork.TranscodingType == TranscodingTypes.pcm )
				{
					TranscodingProvider.TransCodingALAWToPCM( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.g729 )
				{
					TranscodingProvider.TransCodingALAWToG729( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
			}
			else if( sSourceExtension.CompareTo("g729") == 0 )
			{
				if( oTranscodingWork.TranscodingType == TranscodingTypes.pcm )
				{
					TranscodingProvider.TransCodingG729ToPCM( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
				else if( oTranscodingWork.TranscodingType == TranscodingTypes.alaw )
				{
					TranscodingProvider.TransCodingG729ToALAW( sSourceFile , oTranscodingWork.TargetFileName , sTargetDir );
				}
			}
			#endregion
		}
		#endregion
	}

	public class TranscodingWork
	{
		private string m_sSourceFilePath = string.Empty ;
		private string m_sTargetFileName = string.Empty ;
		private TranscodingTypes m_enTransCodingType = TranscodingTypes.pcm ;

		/// <summary>
		/// The target name is the source file name with its extension replaced by the enum name, so
		/// C:\v\hello.wav with alaw gives hello.alaw; for delete jobs the target stays empty.
		/// </summary>
		public TranscodingWork( string sSourceFilePath, TranscodingTypes enTranscodingType)
		{
			m_sSourceFilePath = sSourceFilePath ;
			m_enTransCodingType = enTranscodingType ;
			
			if( m_enTransCodingType != TranscodingTypes.delete )
			{
				m_sTargetFileName = Path.ChangeExtension( Path.GetFileName(m_sSourceFilePath) , m_enTransCodingType.ToString() );
			}
		}

		/// <summary>
		/// The given target name is stored as is, without being derived from the type.
		/// </summary>
		public TranscodingWork( string sSourceFilePath, string sTargetFileName, TranscodingTypes enTranscodingType)
		{
			m_sSourceFilePath = sSourceFilePath ;
			m_sTargetFileName = sTargetFileName ;
			m_enTransCodingType = enTranscodingType ;
		}

		public string SourceFilePath
		{
			get { return m_sSourceFilePath ; }
		}

		public string SourceFileName
		{
			// Computed from the stored path on each read.
			get { return Path.GetFileName(m_sSourceFilePath) ; }
		}

		public TranscodingTypes TranscodingType
		{
			get { return m_enTransCodingType ; }
		}

		public string TargetFileName
		{
			get { return m_sTargetFileName ; }
		}
	}
}
