/*
 * Runs the main window's transfer menus end to end against a call manager whose connection
 * settings are in stubs/callmanager.ini and whose FTP root is /tmp/callmanager, then checks the
 * files there. Every dialog is answered by Respond, which posts Handle onto the dialog's thread.
 * Handle picks its action by dialog type and from fields the test changes between steps: the
 * transfer radio button, the download folder, the voice file and the file to uncheck. Handle also
 * records update-table rows, offered languages and dialogs shown off the UI thread, so tests can
 * assert on them afterwards. UseUtil and Configure run before a transfer so the converters can be
 * found and the manager has connection settings.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using Xunit;
using XPTable.Models;
using IVR_Editor.Comm;
using IVR_Editor.Form;
using IVR_Editor.Manager.Diagram;
using IVR_Editor.Manager.Project;
using IVR_Editor.Manager.Transcoding;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// Call manager 전송: 프로젝트 upload/update/download/delete, 공통 음성 upload/download, 접속 설정.
	/// stubs/callmanager.ini로 띄운 call manager stand-in (FTP root /tmp/callmanager)을 쓴다.
	/// </summary>
	public class TransferTests
	{
		private const string FTP_ROOT		= "/tmp/callmanager";

		/// <summary>
		/// Local working folder for the project, its wave files and downloads. Deleted in finally.
		/// </summary>
		private string		m_sTempDir		= Path.Combine(Path.GetTempPath(), "ivrxfer_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// "Xfer" plus 8 hex characters, so each run uses its own server folder and its own
		/// project.lst entry.
		/// </summary>
		private string		m_sProjectName	= "Xfer" + Guid.NewGuid().ToString("N").Substring(0, 8);
		/// <summary>
		/// Read once per instance. It supplies both Configure and the answers to the connection
		/// dialog.
		/// </summary>
		private IniReader	m_oSettings		= new IniReader(SettingsPath());

		// 대화상자 응답에 쓰는 값
		private string		m_sTransferType	= "m_rbUpload";
		private string		m_sDownloadDir	= "";
		private string		m_sVoicePath	= "";
		private string		m_sUncheckFile	= "";
		/// <summary>
		/// Filled by Handle with "table:file" entries, in table order and then row order.
		/// </summary>
		private ArrayList	m_oUpdateList	= new ArrayList();
		private ArrayList	m_oLanguages	= new ArrayList();
		private ArrayList	m_oOffUIThread	= new ArrayList();		// UI thread 밖에서 뜬 대화상자

		#region helpers
		/// <summary>
		/// 저장소의 stubs/callmanager.ini (테스트 assembly 폴더에서 위로 찾는다)
		/// </summary>
		private static string SettingsPath()
		{
			// Starts at the test assembly folder and climbs parent folders. The ini must exist in
			// one of them, because the loop has no other stop.
			DirectoryInfo oDir	= new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while ( !File.Exists(Path.Combine(oDir.FullName, "stubs/callmanager.ini")) )
			{
				oDir	= oDir.Parent;
			}
			return Path.Combine(oDir.FullName, "stubs/callmanager.ini");
		}

		/// <summary>
		/// 변환 도구(util)를 찾을 수 있게 한다.
		/// </summary>
		private static void UseUtil()
		{
			string sUtil					= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "util");
			TranscodingProvider.UTIL_DIR	= sUtil;
			string sPath					= Environment.GetEnvironmentVariable("PATH");
			// Prepends util only when it is not already first, so repeated calls in one process do
			// not keep growing PATH.
			if ( !sPath.StartsWith(sUtil + Path.PathSeparator) )
				Environment.SetEnvironmentVariable("PATH", sUtil + Path.PathSeparator + sPath);
		}

		/// <summary>
		/// MainForm_Load가 ivr.ini에서 읽는 접속 설정을 stand-in의 설정으로 둔다.
		/// </summary>
		private ProjectManager Configure(ProjectManager oManager)
		{
			oManager.TransferIP		= m_oSettings.ReadString("Transfer", "Host");
			oManager.TransferPort	= m_oSettings.ReadInteger("Transfer", "Port");
			oManager.FTPPort		= m_oSettings.ReadInteger("Transfer", "FtpPort");
			oManager.TransferId		= m_oSettings.ReadString("Transfer", "Id");
			oManager.TransferPass	= m_oSettings.ReadString("Transfer", "Pass");
			oManager.HttpId			= m_oSettings.ReadString("Transfer", "HttpId");
			oManager.HttpPass		= m_oSettings.ReadString("Transfer", "HttpPass");
			oManager.UseHttpAuth	= m_oSettings.ReadBoolean("Transfer", "UseHttpAuth");
			return oManager;
		}

		private DialogAnswerer Answerer()
		{
			// Thirty answers, every one Respond, enough for the dialogs one test opens, including
			// dialogs opened by earlier answers.
			DialogAnswerer.Answer[] aAnswers	= new DialogAnswerer.Answer[30];
			for ( int i = 0; i < aAnswers.Length; i++ )
			{
				aAnswers[i]	= new DialogAnswerer.Answer(Respond);
			}
			return new DialogAnswerer(aAnswers);
		}

		/// <summary>
		/// 대화상자의 thread에서 answerer의 tick이 끝난 뒤에 응답한다. (응답이 여는 대화상자도 응답을 받는다)
		/// </summary>
		private void Respond(System.Windows.Forms.Form oDialog)
		{
			// Records the dialog's title when it was shown from another thread. Tests assert that
			// this list stays empty.
			if ( oDialog.InvokeRequired )
				m_oOffUIThread.Add(oDialog.Text);
			oDialog.BeginInvoke(new DialogAnswerer.Answer(Handle), new object[] { oDialog });
		}

		/// <summary>
		/// 전송 중에 나타나는 대화상자에 사용자처럼 응답한다.
		/// </summary>
		private void Handle(System.Windows.Forms.Form oDialog)
		{
			// The project goes to m_sTempDir/m_sProjectName, so its server folder and project.lst
			// path equal m_sProjectName.
			if ( oDialog is NewProjectFrm )
			{
				((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectName")).Text	= m_sProjectName;
				((TextBox)DialogAnswerer.Field(oDialog, "m_tbProjectPath")).Text	= Path.Combine(m_sTempDir, m_sProjectName);
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( oDialog is ProjectTransferForm || oDialog is VoiceTransferFrm )
			{
				ComboBox oLanguage	= (ComboBox)DialogAnswerer.Field(oDialog, "m_cblangList");
				// Some transfer forms may lack the language combo. Languages are gathered before
				// the cancel check, so a cancelled dialog still records them.
				if ( oLanguage != null )
					m_oLanguages.AddRange(oLanguage.Items);
				if ( m_sTransferType.Length == 0 )
				{
					DialogAnswerer.Click(oDialog, "m_btnCancel");
					return;
				}
				((RadioButton)DialogAnswerer.Field(oDialog, m_sTransferType)).Checked	= true;
				((TextBox)DialogAnswerer.Field(oDialog, "m_tbDownloadPath")).Text		= m_sDownloadDir;
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( oDialog is SoftPBXForm )
			{
				// Pairs of text box field name and ini key, read two at a time: i = 0 fills
				// m_tbHost from Host, and i = 2 fills m_tbPort from Port.
				string[] aFields	= { "m_tbHost", "Host", "m_tbPort", "Port", "m_tbFtpPort", "FtpPort", "m_tbId", "Id",
										"m_tbPass", "Pass", "m_tbHttpId", "HttpId", "m_tbHttpPass", "HttpPass" };
				for ( int i = 0; i < aFields.Length; i += 2 )
				{
					((TextBox)DialogAnswerer.Field(oDialog, aFields[i])).Text	= m_oSettings.ReadString("Transfer", aFields[i + 1]);
				}
				((CheckBox)DialogAnswerer.Field(oDialog, "m_ckUseHttpAuth")).Checked	= m_oSettings.ReadBoolean("Transfer", "UseHttpAuth");
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( oDialog is CodecSelectFrm )
			{
				((CodecSelectFrm)oDialog).SelectPCM		= true;
				((CodecSelectFrm)oDialog).SelectG729	= true;
				// Both codecs are selected, so each project voice is uploaded as .pcm and .g729,
				// as the upload listing expects.
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( oDialog is UpdateForm )
			{
				string[] aTables	= { "m_oAddTable", "m_oModifyTable", "m_oDeleteTable" };
				foreach ( string sTable in aTables )
				{
					Table oTable	= (Table)DialogAnswerer.Field(oDialog, sTable);
					for ( int i = 0; i < oTable.TableModel.Rows.Count; i++ )
					{
						// Cell 1 holds the file name, which is recorded and compared with
						// m_sUncheckFile.
						string sFile	= oTable.TableModel.Rows[i].Cells[1].Text;
						m_oUpdateList.Add(sTable + ":" + sFile);
						// A click on column 0 of row i toggles only that row's check. Every other
						// row stays as the form showed it.
						if ( sFile == m_sUncheckFile )		// 사용자가 check cell을 누른다
							DialogAnswerer.Call(DialogAnswerer.Field(oTable, "m_oGrid"), "OnCellClick", new DataGridViewCellEventArgs(0, i));
					}
				}
				DialogAnswerer.Click(oDialog, "m_btnApply");
			}
			else if ( oDialog is ProjectListFrm )
			{
				ListView oList	= (ListView)DialogAnswerer.Field(oDialog, "m_lvProjectList");
				foreach ( ListViewItem oItem in oList.Items )
				{
					// Selection is set on every item, so only items whose ServiceId equals this
					// run's project name end up selected.
					oItem.Selected	= ((ProjectInfo)oItem.Tag).ServiceId == m_sProjectName;
				}
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( oDialog is VoiceUploadFrm )
			{
				TableModel oModel	= (TableModel)DialogAnswerer.Field(oDialog, "m_oVoiceListTableModel");
				// Cell 2 of the first row holds the file path.
				oModel.Rows[0].Cells[2].Text	= m_sVoicePath;		// "..." 버튼으로 고른 파일
				DialogAnswerer.Click(oDialog, "m_btnOk");
			}
			else if ( DialogAnswerer.Field(oDialog, "msgbox_text") != null )
			{
				// MessageBox: 삭제 확인은 Yes, 나머지는 OK
				string sText			= (string)DialogAnswerer.Field(oDialog, "msgbox_text");
				// Setting DialogResult on a modal form closes it. Text containing "delete
				// selected" gets Yes, and every other message gets OK.
				oDialog.DialogResult	= sText.IndexOf("delete selected") >= 0 ? DialogResult.Yes : DialogResult.OK;
			}
			// VoiceTranscodingProcessFrm은 스스로 닫힌다.
		}

		/// <summary>
		/// 프로젝트에 음성 파일과 그것을 재생하는 Play를 더한다. (Start -> Play -> Disconnect)
		/// </summary>
		private void AddVoice(MainForm oMain, ProjectManager oManager, string sName, int nSeconds)
		{
			// Reuses any Play already present, so later calls add voices to the same Play.
			DiagramManager oDiagrams	= (DiagramManager)DialogAnswerer.Field(oMain, "m_oMainDiagramManager");
			PlayDiagram oPlay			= null;
			foreach ( BaseDiagram oDiagram in oDiagrams.DiagramList )
			{
				if ( oDiagram is PlayDiagram )
					oPlay	= (PlayDiagram)oDiagram;
			}
			if ( oPlay == null )
			{
				// The first diagram is taken to be the Start of the new project. The chain Start
				// -> Play -> Disconnect is built through Start's Site.
				BaseDiagram oStart		= (BaseDiagram)oDiagrams.DiagramList[0];
				oPlay					= (PlayDiagram)oDiagrams.CreateDiagram(DiagramType.Play);
				oPlay.ID				= oDiagrams.GenDiagramId();
				oDiagrams.RegisterDiagram(oPlay);
				BaseDiagram oEnd		= oDiagrams.CreateDiagram(DiagramType.Disconnect);
				oEnd.ID					= oDiagrams.GenDiagramId();
				oDiagrams.RegisterDiagram(oEnd);
				oStart.Site.AddConnection(oStart.CBottom, oPlay.CTop);
				oStart.Site.AddConnection(oPlay.CBottom, oEnd.CTop);
			}
			PlayInfo oInfo		= new PlayInfo(PlayInfo.PlayType.File);
			oInfo.Source		= sName;
			// A file-type play entry naming the voice without an extension. The matching wave is
			// then written and added to the project.
			oPlay.PlayList.Add(oInfo);

			string sWave		= Path.Combine(m_sTempDir, sName + ".wav");
			MakeWave(sWave, nSeconds);
			oManager.AddAudioFileToProject(sWave);
		}

		/// <summary>
		/// 8 kHz 16 bit mono PCM WAVE (조용한 소리)
		/// </summary>
		private static void MakeWave(string sPath, int nSeconds)
		{
			// 8000 samples per second times 2 bytes gives 16000 data bytes per second, so 1 s
			// gives 16000 bytes.
			int nData				= 16000 * nSeconds;
			BinaryWriter oWriter	= new BinaryWriter(File.Create(sPath));
			oWriter.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size counts the 36 header bytes after this field plus the data: 36 + 16000
			// = 16036 for one second.
			oWriter.Write(36 + nData);
			oWriter.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
			// A 16-byte fmt chunk: format 1 (PCM), 1 channel, 8000 Hz.
			oWriter.Write(16);
			oWriter.Write((short)1);
			oWriter.Write((short)1);
			oWriter.Write(8000);
			// Byte rate 16000 = 8000 x 2, block align 2, 16 bits per sample.
			oWriter.Write(16000);
			oWriter.Write((short)2);
			oWriter.Write((short)16);
			oWriter.Write(System.Text.Encoding.ASCII.GetBytes("data"));
			oWriter.Write(nData);
			// All-zero samples, giving silence.
			oWriter.Write(new byte[nData]);
			oWriter.Close();
		}

		/// <summary>
		/// 폴더 아래 모든 파일의 상대 경로 (정렬, 공백으로 이음)
		/// </summary>
		private static string ServerFiles(string sDir)
		{
			ArrayList oNames	= new ArrayList();
			foreach ( string sFile in Directory.GetFiles(sDir, "*", SearchOption.AllDirectories) )
			{
				// Strips the folder and its separator, leaving paths such as voice/hello.pcm.
				oNames.Add(sFile.Substring(sDir.Length + 1));
			}
			// Ordinal order puts "Xfer….prj" before "document/…", because uppercase letters sort
			// before lowercase.
			oNames.Sort(StringComparer.Ordinal);
			return String.Join(" ", (string[])oNames.ToArray(typeof(string)));
		}
		#endregion

		[Fact]
		public void ProjectIsUploadedUpdatedDownloadedAndDeleted()
		{
			UseUtil();
			Directory.CreateDirectory(m_sTempDir);
			string sServerDir	= Path.Combine(FTP_ROOT, "hd/scenario/" + m_sProjectName);
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				ProjectManager oManager	= Configure((ProjectManager)DialogAnswerer.Field(oMain, "m_oMainProjectManager"));
				using ( DialogAnswerer oAnswerer = Answerer() )
				{
					DialogAnswerer.Click(oMain, "m_miNewProject");
					AddVoice(oMain, oManager, "hello", 1);

					// 새 프로젝트: pcm, g729로 변환해 올리고 reload
					DialogAnswerer.Click(oMain, "m_miUpDownProject");
					// One second of wave gives a 16000-byte data chunk, and the uploaded hello.pcm
					// is expected to be 8000 bytes.
					Assert.Equal(m_sProjectName + ".prj document/index.sav document/index.vxml voice/hello.g729 voice/hello.pcm", ServerFiles(sServerDir));
					Assert.Equal(8000, new FileInfo(Path.Combine(sServerDir, "voice/hello.pcm")).Length);
					Assert.Contains("Complete: Project upload is complete!", (string[])oAnswerer.Texts.ToArray(typeof(string)));
					Assert.Contains("path=\"" + m_sProjectName + "\"", File.ReadAllText(Path.Combine(FTP_ROOT, "hd/scenario/project.lst")));

					// 바뀐 프로젝트: UpdateForm에서 bye.g729의 check를 끄면 그것만 빠진다
					AddVoice(oMain, oManager, "bye", 2);
					// Only bye.g729's check is turned off in UpdateForm. Everything else listed
					// there is applied.
					m_sUncheckFile		= "bye.g729";
					DialogAnswerer.Click(oMain, "m_miUpDownProject");
					// The update form is expected to list the two new bye files as additions and
					// three project files as modifications, in exactly this order.
					Assert.Equal(new string[] { "m_oAddTable:bye.pcm", "m_oAddTable:bye.g729", "m_oModifyTable:index.vxml",
						"m_oModifyTable:index.sav", "m_oModifyTable:" + m_sProjectName + ".prj" }, (string[])m_oUpdateList.ToArray(typeof(string)));
					Assert.True(File.Exists(Path.Combine(sServerDir, "voice/bye.pcm")));
					Assert.False(File.Exists(Path.Combine(sServerDir, "voice/bye.g729")));
					Assert.DoesNotContain("bye.g729", File.ReadAllText(Path.Combine(sServerDir, m_sProjectName + ".prj")));

					// 다른 폴더로 download
					m_sTransferType		= "m_rbDownload";
					m_sDownloadDir		= Path.Combine(m_sTempDir, "download");
					DialogAnswerer.Click(oMain, "m_miUpDownProject");
					string sLocalDir	= Path.Combine(m_sDownloadDir, m_sProjectName);
					// The download goes to another folder, and its listing must match the server's
					// file for file.
					Assert.Equal(ServerFiles(sServerDir), ServerFiles(sLocalDir));
					Assert.Equal(File.ReadAllBytes(Path.Combine(sServerDir, "voice/bye.pcm")), File.ReadAllBytes(Path.Combine(sLocalDir, "voice/bye.pcm")));

					// server에서 삭제
					m_sTransferType		= "m_rbDelete";
					DialogAnswerer.Click(oMain, "m_miUpDownProject");
					// Deleting removes both the server folder and the project's entry in
					// project.lst.
					Assert.False(Directory.Exists(sServerDir));
					Assert.DoesNotContain("path=\"" + m_sProjectName + "\"", File.ReadAllText(Path.Combine(FTP_ROOT, "hd/scenario/project.lst")));
					Assert.Contains("Complete: Project delete is complete!", (string[])oAnswerer.Texts.ToArray(typeof(string)));
					Assert.Empty(m_oOffUIThread);
				}
			}
			finally
			{
				oMain.Dispose();
				Directory.Delete(m_sTempDir, true);
				if ( Directory.Exists(sServerDir) )
					Directory.Delete(sServerDir, true);
			}
		}

		[Fact]
		public void CommonVoiceIsUploadedAndDownloadedForServerLanguage()
		{
			UseUtil();
			Directory.CreateDirectory(m_sTempDir);
			// The common voice list file is copied next to the application and deleted in finally.
			string sList	= Path.Combine(Application.StartupPath, VoiceUploadFrm.COMMON_VOICE_LIST_FILE_NAME);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, VoiceUploadFrm.COMMON_VOICE_LIST_FILE_NAME), sList, true);
			m_sVoicePath	= Path.Combine(m_sTempDir, "greeting.wav");
			MakeWave(m_sVoicePath, 1);
			string sServerDir	= null;
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				Configure((ProjectManager)DialogAnswerer.Field(oMain, "m_oMainProjectManager"));
				using ( DialogAnswerer oAnswerer = Answerer() )
				{
					// 언어는 server가 답한 하나뿐, 첫 항목(welcome)에 고른 파일이 세 codec으로 올라간다
					DialogAnswerer.Click(oMain, "m_miUpDownAudioFile");
					// The server folder depends on the single language the transfer form offered.
					sServerDir	= Path.Combine(FTP_ROOT, (SupportLanguage)Assert.Single(m_oLanguages) == SupportLanguage.Korean ? "hd/ko/voice" : "hd/en/voice");
					Assert.Equal(8000, new FileInfo(Path.Combine(sServerDir, "welcome.pcm")).Length);
					Assert.Equal(8000, new FileInfo(Path.Combine(sServerDir, "welcome.alaw")).Length);
					Assert.Equal(1000, new FileInfo(Path.Combine(sServerDir, "welcome.g729")).Length);
					Assert.False(File.Exists(Path.Combine(sServerDir, "welcome.wav")));
					Assert.Contains("Complete: Voice file upload is complete!", (string[])oAnswerer.Texts.ToArray(typeof(string)));

					m_sTransferType	= "m_rbDownload";
					m_sDownloadDir	= Path.Combine(m_sTempDir, "download");
					DialogAnswerer.Click(oMain, "m_miUpDownAudioFile");
					Assert.Equal(File.ReadAllBytes(Path.Combine(sServerDir, "welcome.g729")), File.ReadAllBytes(Path.Combine(m_sDownloadDir, "welcome.g729")));
					Assert.Contains("Complete: Voice file download is complete!", (string[])oAnswerer.Texts.ToArray(typeof(string)));
					Assert.Empty(m_oOffUIThread);
				}
			}
			finally
			{
				oMain.Dispose();
				File.Delete(sList);
				if ( sServerDir != null )
				{
					foreach ( string sFile in Directory.GetFiles(sServerDir, "welcome.*") )
					{
						File.Delete(sFile);
					}
				}
				Directory.Delete(m_sTempDir, true);
			}
		}

		[Fact]
		public void TransferMenuAsksForConnectionAndKeepsItInIvrIni()
		{
			string sIni			= Application.StartupPath + "\\ivr.ini";
			File.Delete(sIni);
			// An empty value makes Handle cancel the Project Transfer dialog after the connection
			// is configured.
			m_sTransferType		= "";
			MainForm oMain		= new MainForm();		// Id, Pass가 빈 기본 설정
			oMain.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = Answerer() )
				{
					DialogAnswerer.Click(oMain, "m_miUpDownProject");
					// Dialog texts in order: the missing-connection warning, the connection dialog
					// filled from the settings, then the transfer dialog.
					Assert.Equal(new string[] { "Warning: Please configure call manager connection information", "Connection configuration", "Project Transfer" },
						(string[])oAnswerer.Texts.ToArray(typeof(string)));
				}
				IniReader oSaved	= new IniReader(sIni);
				string[] aKeys		= { "Host", "Port", "FtpPort", "Id", "Pass", "HttpId", "HttpPass", "UseHttpAuth" };
				foreach ( string sKey in aKeys )
				{
					// Confirming the connection dialog must store every key in ivr.ini. Values are
					// compared as strings, booleans included.
					Assert.Equal(m_oSettings.ReadString("Transfer", sKey), oSaved.ReadString("Transfer", sKey));
				}
			}
			finally
			{
				oMain.Dispose();
				File.Delete(sIni);
			}
		}

		[Fact]
		public void CallManagerCommandsFailOnUnknownProjectAndWrongAuth()
		{
			ProjectManager oManager	= Configure(new ProjectManager());
			CSocketMgr oHttp		= new CSocketMgr(oManager.TransferIP, oManager.TransferPort, true, oManager.HttpId, oManager.HttpPass);
			string sMessage			= "";
			try
			{
				oHttp.SendHttpCli(Constant.CMD_RELOAD_DOC + "NoSuchProject");
			}
			catch ( Exception ex )
			{
				sMessage	= ex.Message;
			}
			// A failed command surfaces as an exception whose message is the HTTP status line.
			Assert.Equal("HTTP/1.1 404 Not Found", sMessage);

			oManager.HttpPass		= "wrong";
			CSocketMgr oWrongAuth	= new CSocketMgr(oManager.TransferIP, oManager.TransferPort, true, oManager.HttpId, oManager.HttpPass);
			try
			{
				oWrongAuth.SendHttpCli(Constant.CMD_GET_LANGUAGE);
			}
			catch ( Exception ex )
			{
				sMessage	= ex.Message;
			}
			Assert.Equal("HTTP/1.1 401 Unauthorized", sMessage);

			// 언어를 물을 수 없으면 두 언어를 모두 보여준다
			VoiceTransferFrm oForm	= new VoiceTransferFrm(null, oManager);
			try
			{
				Assert.Equal(2, ((ComboBox)DialogAnswerer.Field(oForm, "m_cblangList")).Items.Count);
			}
			finally
			{
				oForm.Dispose();
			}
		}
	}
}
