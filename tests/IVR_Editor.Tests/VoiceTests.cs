/*
 * Drives the IVR editor's voice features end to end: the Tools transcoding menu, transcoding of a
 * project's voices to its codecs, the audio player, and the play, properties and delete items of
 * the project view's voice menu. Each test writes a synthetic 0.2 second tone into its own temp
 * folder, optionally builds a project from it, then opens the real forms and answers their dialogs
 * through DialogAnswerer callbacks. The callbacks share m_sFileNames and m_sProperties with the
 * test, so a test must set m_sFileNames before the file dialog that reads it appears. Results are
 * checked by file size, WAV header fields and the saved project's voice list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using IVR_Editor.Form;
using IVR_Editor.Manager.Project;
using IVR_Editor.Manager.Transcoding;

namespace IVR_Editor.Tests
{
	/// <summary>
	/// 음성 파일 작업: Transcoding (Tools 메뉴, 프로젝트 codec), Audio Player, Project View의 음성 파일 메뉴
	/// </summary>
	public class VoiceTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID-named folder per instance; xUnit builds a new instance for each test, so
		/// tests never share output files.
		/// </summary>
		private string	m_sDir			= Path.Combine(Path.GetTempPath(), "ivrvoice_" + Guid.NewGuid().ToString("N"));
		private string	m_sFileNames	= string.Empty;		// OpenFileDialog 에 넣을 파일 이름
		private string	m_sProperties	= string.Empty;		// VoicePropFrm 이 보여준 크기, 형식, 길이

		public VoiceTests()
		{
			// The transcoding code is pointed at the util folder, and the same folder is put at
			// the front of PATH so the tools it starts can be found by name.
			string sUtil					= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "util");
			TranscodingProvider.UTIL_DIR	= sUtil;
			Environment.SetEnvironmentVariable("PATH", sUtil + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
			Directory.CreateDirectory(m_sDir);
			// Mono 의 FileDialog 는 마지막 폴더 (앞 test 의 지워진 temp 폴더) 가 없으면 없는 ~/Desktop 을 열며 경고를 띄운다.
			typeof(Control).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public)
				.Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
		}

		public void Dispose()
		{
			// Recursive delete removes the project folders and converted files the test created
			// inside m_sDir.
			Directory.Delete(m_sDir, true);
		}

		#region helpers
		/// <summary>
		/// 1600 sample (0.2 초) 의 mu-law 사각파 .pcm 파일
		/// </summary>
		private string MakePcm(string sName)
		{
			// 1600 bytes at 8000 Hz is 0.2 s; the value flips every 8 bytes, so one period is 16
			// samples.
			byte[] oData		= new byte[1600];
			for ( int i = 0; i < oData.Length; i++ )
				oData[i]		= (byte)((i / 8) % 2 == 0 ? 0x80 : 0x00);
			string sPath		= Path.Combine(m_sDir, sName);
			File.WriteAllBytes(sPath, oData);
			return sPath;
		}

		/// <summary>
		/// MakePcm 의 사각파를 a-law 로 바꾼 것이어야 한다.
		/// </summary>
		private static void AssertAlawSquare(string sPath)
		{
			byte[] oData		= File.ReadAllBytes(sPath);
			// The a-law output must keep one byte per sample and the same 8-byte alternation as
			// the source.
			Assert.Equal(1600, oData.Length);
			for ( int i = 0; i < oData.Length; i++ )
				Assert.Equal((i / 8) % 2 == 0 ? 0xAA : 0x2A, oData[i]);
		}

		/// <summary>
		/// wave 파일의 "format/bit/data 크기"
		/// </summary>
		private static string WaveHeader(string sPath)
		{
			byte[] oData		= File.ReadAllBytes(sPath);
			// Assumes the canonical 44-byte header with the data chunk at offset 36; another
			// layout fails here rather than returning wrong fields.
			Assert.Equal("RIFF", Encoding.ASCII.GetString(oData, 0, 4));
			Assert.Equal("data", Encoding.ASCII.GetString(oData, 36, 4));
			// Offsets 20, 34 and 40 hold audio format, bits per sample and data size; 16-bit PCM
			// of 1600 samples gives "1/16/3200".
			return BitConverter.ToInt16(oData, 20) + "/" + BitConverter.ToInt16(oData, 34) + "/" + BitConverter.ToInt32(oData, 40);
		}

		/// <summary>
		/// 음성 파일들을 가진 프로젝트 "Voices" 를 만들고 .prj 경로를 돌려준다.
		/// </summary>
		private string MakeProject(params string[] aVoiceFiles)
		{
			ProjectManager oManager	= new ProjectManager();
			// The project folder is m_sDir/Voices; added files are copied into its voice
			// subfolder, which later tests check directly.
			oManager.CreateNewProject("Voices", Path.Combine(m_sDir, "Voices"), "");
			foreach ( string sFile in aVoiceFiles )
				oManager.AddAudioFileToProject(sFile);
			return Path.Combine(oManager.Path, "Voices.prj");
		}

		/// <summary>
		/// File > Open 으로 프로젝트를 열고 voice 폴더 node 를 돌려준다.
		/// </summary>
		private TreeNode OpenProject(MainForm oMain, string sPrj)
		{
			m_sFileNames		= sPrj;
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseFiles)) )
			{
				DialogAnswerer.Click(oMain, "m_miOpen");
			}
			// The first child of the tree's root is the node that holds the project's voice files.
			return ((TreeView)DialogAnswerer.Field(oMain, "m_tvProjectView")).Nodes[0].Nodes[0];
		}

		private static string Texts(DialogAnswerer oAnswerer)
		{
			// Dialog titles in the order they were answered, so one assertion checks both which
			// dialogs appeared and their sequence.
			return String.Join(" | ", (string[])oAnswerer.Texts.ToArray(typeof(string)));
		}

		private static void CloseMain(MainForm oMain)
		{
			oMain.Dispose();
			// File.Delete does not throw when the file is absent, so this also works when no ini
			// was written.
			File.Delete(Application.StartupPath + "\\ivr.ini");
		}

		/// <summary>
		/// (Mono 의) OpenFileDialog: 파일 이름 칸에 m_sFileNames 를 넣고 Open
		/// </summary>
		private void ChooseFiles(System.Windows.Forms.Form oDialog)
		{
			DialogAnswerer.ChooseFiles(oDialog, m_sFileNames);
		}

		/// <summary>
		/// VoiceTranscodingFrm: 원본 파일을 고르고 (모든 형식, 원본 폴더로) OK.
		/// 응답 중에 뜨는 Dialog 에는 (Timer 가 다시 불리지 않으므로) 새 DialogAnswerer 가 응답한다:
		/// 그것이 먼저 보는 이 Form 은 그냥 두고, 다음의 OpenFileDialog 에 응답한다.
		/// </summary>
		private void SelectSourcesAndOk(System.Windows.Forms.Form oDialog)
		{
			using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ignore), new DialogAnswerer.Answer(ChooseFiles)) )
			{
				DialogAnswerer.Click(oDialog, "m_btnSourceFileSelect");
			}
			// OK is pressed only after the nested answerer has filled the source files and been
			// disposed.
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}

		/// <summary>
		/// VoiceTranscodingProcessFrm: 변환이 끝나 Close 가 켜지면 닫는다.
		/// </summary>
		private void CloseWhenDone(System.Windows.Forms.Form oDialog)
		{
			Button oClose		= (Button)DialogAnswerer.Field(oDialog, "m_btnClose");
			// Waits up to 3000 × 10 ms, about 30 s, pumping messages so the progress form can
			// update; it closes the form even if conversion never finished.
			for ( int i = 0; i < 3000 && !oClose.Enabled; i++ )
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			oDialog.Close();
		}

		private void ReadProperties(System.Windows.Forms.Form oDialog)
		{
			m_sProperties		= ((TextBox)DialogAnswerer.Field(oDialog, "m_tbSize")).Text + "; "
								+ ((TextBox)DialogAnswerer.Field(oDialog, "m_tbFormat")).Text + "; "
								+ ((TextBox)DialogAnswerer.Field(oDialog, "m_tbLength")).Text;
			// Values are captured before OK, because the form's controls are not read once it
			// closes.
			DialogAnswerer.Click(oDialog, "m_btnOk");
		}
		#endregion

		[Fact]
		public void TranscodingMenuTurnsPcmFilesIntoAlawAndG729()
		{
			// Each name is quoted and separated by a space so the file dialog takes both as one
			// multi-file selection.
			m_sFileNames		= "\"" + MakePcm("hello.pcm") + "\" \"" + MakePcm("world.pcm") + "\"";
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(SelectSourcesAndOk), new DialogAnswerer.Answer(CloseWhenDone)) )
				{
					DialogAnswerer.Click(oMain, "m_miTransCoding");
					// Both the options form and the progress form carry this title, so two entries
					// mean both were shown once.
					Assert.Equal("Voice File Transcoding | Voice File Transcoding", Texts(oAnswerer));
				}
				foreach ( string sName in new string[] { "hello", "world" } )
				{
					AssertAlawSquare(Path.Combine(m_sDir, sName + ".alaw"));
					// At 8 kbit/s, 0.2 s of speech is 200 bytes of G.729.
					Assert.Equal(200, new FileInfo(Path.Combine(m_sDir, sName + ".g729")).Length);
				}
			}
			finally
			{
				CloseMain(oMain);
			}
		}

		[Fact]
		public void ProjectVoicesAreTranscodedToProjectCodecs()
		{
			string sPcm			= MakePcm("hello.pcm");
			// The WAV copy gives the project a second source format, so both PCM and WAVE inputs
			// are converted.
			TranscodingProvider.TransCodingPCMToWAVE(sPcm, "tone.wav", m_sDir);
			string sPrj			= MakeProject(sPcm, Path.Combine(m_sDir, "tone.wav"));
			ProjectManager oProject	= new ProjectManager();
			oProject.OpenProject(sPrj);
			TranscodingManager oManager	= new TranscodingManager(oProject);
			oManager.AddCodec("alaw");
			oManager.AddCodec("g729");
			oManager.GenTransListForProject();

			// No answerer is set up, so the test expects the progress form to run the list and
			// close itself with OK.
			using ( VoiceTranscodingProcessFrm oFrm = new VoiceTranscodingProcessFrm(null, oManager) )
			{
				Assert.Equal(DialogResult.OK, oFrm.ShowDialog());
			}

			string sVoiceDir	= oProject.VoiceDirPath;
			AssertAlawSquare(Path.Combine(sVoiceDir, "hello.alaw"));
			// Only the size is checked for tone.alaw: 1600 samples stay one byte each whatever the
			// bytes are.
			Assert.Equal(1600, new FileInfo(Path.Combine(sVoiceDir, "tone.alaw")).Length);
			Assert.Equal(200, new FileInfo(Path.Combine(sVoiceDir, "hello.g729")).Length);
			Assert.Equal(200, new FileInfo(Path.Combine(sVoiceDir, "tone.g729")).Length);
			// The sources are expected to be removed once converted, leaving only codec files.
			Assert.False(File.Exists(Path.Combine(sVoiceDir, "hello.pcm")));
			Assert.False(File.Exists(Path.Combine(sVoiceDir, "tone.wav")));
			ProjectManager oSaved	= new ProjectManager();
			oSaved.OpenProject(sPrj);
			// Reopening the saved .prj checks that the project file itself lists the converted
			// names.
			Assert.Equal(new string[] { "hello.alaw", "hello.g729", "tone.alaw", "tone.g729" },
				(string[])oSaved.GetVoiceFileList().ToArray(typeof(string)));
		}

		[Fact]
		public void AudioPlayerPlaysPcmAlawAndWave()
		{
			string sPcm			= MakePcm("tone.pcm");
			TranscodingProvider.TransCodingPCMToALAW(sPcm, "tone.alaw", m_sDir);
			// Non-WAV files are converted into this fixed file in the player's temp folder before
			// playing.
			string sWave		= VoicePlayFrm.TEMP_PLAY_DIR + "\\tone.wav";
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				DialogAnswerer.Click(oMain, "m_miAudioPlayer");
				VoicePlayFrm oPlayer	= (VoicePlayFrm)oMain.OwnedForms[0];
				string[] aFiles	= new string[] { sPcm, Path.Combine(m_sDir, "tone.alaw"), Path.Combine(m_sDir, "copy.wav") };
				foreach ( string sFile in aFiles )
				{
					if ( sFile.EndsWith(".wav") )
						File.Copy(sWave, sFile);		// 앞에서 만든 wave 파일은 그대로 튼다.
					m_sFileNames	= sFile;
					using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ChooseFiles), new DialogAnswerer.Answer(DialogAnswerer.Ok)) )
					{
						DialogAnswerer.Click(oPlayer, "m_btnOpen");
						DialogAnswerer.Click(oPlayer, "m_btnPlay");
						Assert.Equal("Open voice file", Texts(oAnswerer));
					}
					// mu-law, a-law wave 는 Mono 의 SoundPlayer 가 소리 없이 넘기므로 16 bit PCM 이어야 한다.
					string sPlayed	= ((System.Media.SoundPlayer)DialogAnswerer.Field(oPlayer, "m_oPlayer")).SoundLocation;
					// PCM and a-law are played from the converted temp file, and a .wav file is
					// played from where it was opened.
					Assert.Equal(sFile.EndsWith(".wav") ? sFile : sWave, sPlayed);
					// All three must reach the SoundPlayer as 16-bit PCM with 3200 data bytes.
					Assert.Equal("1/16/3200", WaveHeader(sPlayed));
				}
				oPlayer.Close();
			}
			finally
			{
				CloseMain(oMain);
				File.Delete(sWave);
			}
		}

		[Fact]
		public void VoiceNodeMenuPlaysShowsAndDeletesFile()
		{
			TranscodingProvider.TransCodingPCMToG729(MakePcm("hello.pcm"), "hello.g729", m_sDir);
			string sPrj			= MakeProject(Path.Combine(m_sDir, "hello.g729"));
			string sWave		= VoicePlayFrm.TEMP_PLAY_DIR + "\\hello.wav";
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				TreeNode oVoiceRoot	= OpenProject(oMain, sPrj);
				((TreeView)DialogAnswerer.Field(oMain, "m_tvProjectView")).SelectedNode	= oVoiceRoot.Nodes[0];
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(ReadProperties), new DialogAnswerer.Answer(DialogAnswerer.Yes)) )
				{
					DialogAnswerer.Click(oMain, "m_cmiPlayVoice");
					VoicePlayFrm oPlayer	= (VoicePlayFrm)oMain.OwnedForms[0];
					DialogAnswerer.Click(oPlayer, "m_btnPlay");
					oPlayer.Close();
					// Playing a G.729 file decodes it to 8-bit PCM, 1600 samples, one byte each.
					Assert.Equal("1/8/1600", WaveHeader(sWave));
					byte[] oWave	= File.ReadAllBytes(sWave);
					int nLoudest	= 0;
					// Samples start after the 44-byte header; 8-bit PCM is centred on 128, so a
					// peak above 32 shows the decoded tone is not silence.
					for ( int i = 44; i < oWave.Length; i++ )
						nLoudest	= Math.Max(nLoudest, Math.Abs(oWave[i] - 128));
					Assert.True(nLoudest > 32);

					DialogAnswerer.Click(oMain, "m_cmiPropVoice");
					// Size, codec description and a length of 200 bytes at 8 kbit/s, which is 0.20
					// s.
					Assert.Equal("200 bytes; g729 (G.729, 8000 Hz, 8 kbit/s, mono); 0.20 sec", m_sProperties);
					DialogAnswerer.Click(oMain, "m_cmiDeleteVoice");
					// The properties form and then the delete confirmation, answered Yes by the
					// second callback.
					Assert.Equal("Voice File Properties | Voice File Delete: Do you want to delete voice file?", Texts(oAnswerer));
				}
				// Deleting removes the tree node, the copied file and the entry in the saved
				// project.
				Assert.Empty(oVoiceRoot.Nodes);
				Assert.False(File.Exists(Path.Combine(m_sDir, "Voices/voice/hello.g729")));
				ProjectManager oSaved	= new ProjectManager();
				oSaved.OpenProject(sPrj);
				Assert.Empty(oSaved.GetVoiceFileList());
			}
			finally
			{
				CloseMain(oMain);
				File.Delete(sWave);
			}
		}

		[Fact]
		public void VoiceMenuWarnsOfMissingFileAndKeepsFileOnNo()
		{
			string sPrj			= MakeProject(MakePcm("gone.pcm"), MakePcm("kept.pcm"));
			// Removes the project's copy, so the project still lists gone.pcm while the file is
			// missing.
			File.Delete(Path.Combine(m_sDir, "Voices/voice/gone.pcm"));
			MainForm oMain		= new MainForm();
			oMain.Show();
			try
			{
				TreeNode oVoiceRoot	= OpenProject(oMain, sPrj);
				TreeView oTree		= (TreeView)DialogAnswerer.Field(oMain, "m_tvProjectView");
				using ( DialogAnswerer oAnswerer = new DialogAnswerer(new DialogAnswerer.Answer(DialogAnswerer.Ok), new DialogAnswerer.Answer(DialogAnswerer.No)) )
				{
					oTree.SelectedNode	= oVoiceRoot.Nodes[0];
					// The missing file raises an error, answered with OK, and no player window may
					// open.
					DialogAnswerer.Click(oMain, "m_cmiPlayVoice");
					foreach ( System.Windows.Forms.Form oForm in oMain.OwnedForms )
						Assert.IsNotType<VoicePlayFrm>(oForm);

					oTree.SelectedNode	= oVoiceRoot.Nodes[1];
					DialogAnswerer.Click(oMain, "m_cmiDeleteVoice");
					// The second dialog is the delete confirmation for kept.pcm, answered No.
					Assert.Equal("Error: voice file does not exist in project directory | Voice File Delete: Do you want to delete voice file?", Texts(oAnswerer));
				}
				// After No, the tree, the file on disk and the saved project all keep both
				// entries.
				Assert.Equal(2, oVoiceRoot.Nodes.Count);
				Assert.True(File.Exists(Path.Combine(m_sDir, "Voices/voice/kept.pcm")));
				ProjectManager oSaved	= new ProjectManager();
				oSaved.OpenProject(sPrj);
				Assert.Equal(2, oSaved.GetVoiceFileList().Count);
			}
			finally
			{
				CloseMain(oMain);
			}
		}
	}
}
