using System;
using System.IO;
using System.Media;
using System.Text;
using System.Windows.Forms;
using IVR_Editor.Comm;
using IVR_Editor.Manager.Transcoding;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Audio player: plays a wav, pcm (mu-law), alaw or g729 voice file.
	/// Files other than wav are first converted to a wave file in TEMP_PLAY_DIR.
	/// </summary>
	public class VoicePlayFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lbFile;
		private System.Windows.Forms.Label m_lbFileName;
		private System.Windows.Forms.Button m_btnOpen;
		private System.Windows.Forms.Button m_btnPlay;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.OpenFileDialog m_oOpenFileDlg;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Folder of the wave files made for playing (emptied by MainForm when it closes)
		/// </summary>
		public static string TEMP_PLAY_DIR = CreateTempPlayDir();

		private string		m_sFilePath	= string.Empty;
		private SoundPlayer	m_oPlayer	= null;

		#region Constructor and Destructor
		/// <summary>
		/// Audio player without a file (Tools > Audio Player)
		/// </summary>
		public VoicePlayFrm()
		{
			InitializeComponent();
			SetFile(string.Empty);
		}

		/// <summary>
		/// Audio player opened with a voice file
		/// </summary>
		/// <param name="sPath">voice file path</param>
		public VoicePlayFrm(string sPath)
		{
			InitializeComponent();
			SetFile(sPath);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lbFile = new System.Windows.Forms.Label();
			this.m_lbFileName = new System.Windows.Forms.Label();
			this.m_btnOpen = new System.Windows.Forms.Button();
			this.m_btnPlay = new System.Windows.Forms.Button();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_oOpenFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// m_lbFile
			// 
			this.m_lbFile.Location = new System.Drawing.Point(16, 19);
			this.m_lbFile.Name = "m_lbFile";
			this.m_lbFile.Size = new System.Drawing.Size(40, 20);
			this.m_lbFile.TabIndex = 0;
			this.m_lbFile.Text = "File :";
			// 
			// m_lbFileName
			// 
			this.m_lbFileName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_lbFileName.Location = new System.Drawing.Point(64, 16);
			this.m_lbFileName.Name = "m_lbFileName";
			this.m_lbFileName.Size = new System.Drawing.Size(328, 22);
			this.m_lbFileName.TabIndex = 1;
			this.m_lbFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_btnOpen
			// 
			this.m_btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOpen.Location = new System.Drawing.Point(16, 52);
			this.m_btnOpen.Name = "m_btnOpen";
			this.m_btnOpen.Size = new System.Drawing.Size(80, 24);
			this.m_btnOpen.TabIndex = 2;
			this.m_btnOpen.Text = "Open...";
			this.m_btnOpen.Click += new System.EventHandler(this.m_btnOpen_Click);
			// 
			// m_btnPlay
			// 
			this.m_btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnPlay.Location = new System.Drawing.Point(120, 52);
			this.m_btnPlay.Name = "m_btnPlay";
			this.m_btnPlay.Size = new System.Drawing.Size(80, 24);
			this.m_btnPlay.TabIndex = 3;
			this.m_btnPlay.Text = "Play";
			this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnClose.Location = new System.Drawing.Point(312, 52);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(80, 24);
			this.m_btnClose.TabIndex = 4;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_oOpenFileDlg
			// 
			this.m_oOpenFileDlg.Filter = "Voice files (*.wav;*.pcm;*.alaw;*.g729)|*.wav;*.pcm;*.alaw;*.g729|All files (*.*)|*.*";
			this.m_oOpenFileDlg.Title = "Open voice file";
			// 
			// VoicePlayFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(410, 92);
			this.Controls.Add(this.m_lbFile);
			this.Controls.Add(this.m_lbFileName);
			this.Controls.Add(this.m_btnOpen);
			this.Controls.Add(this.m_btnPlay);
			this.Controls.Add(this.m_btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoicePlayFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Audio Player";
			this.Closed += new System.EventHandler(this.VoicePlayFrm_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		#region Temp play folder
		/// <summary>
		/// Makes the temp play folder beside the program when it is missing
		/// </summary>
		private static string CreateTempPlayDir()
		{
			string sDir		= Application.StartupPath + "\\temp";
			Directory.CreateDirectory(sDir);
			return sDir;
		}
		#endregion

		#region Play functions
		/// <summary>
		/// Sets the file to play
		/// </summary>
		private void SetFile(string sPath)
		{
			m_sFilePath				= sPath;
			m_lbFileName.Text		= sPath;
			// Play stays disabled until there is a path.
			m_btnPlay.Enabled		= sPath.Length > 0;
		}

		/// <summary>
		/// Returns a wave file of the voice file: the file itself, or one converted into TEMP_PLAY_DIR
		/// </summary>
		private string GetWaveFile()
		{
			string sExtension		= Path.GetExtension(m_sFilePath).TrimStart('.').ToLower();
			if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_WAV) == 0)
				return m_sFilePath;

			string sFileName		= Path.GetFileName(m_sFilePath);
			string sWavePath		= TEMP_PLAY_DIR + "\\" + Path.ChangeExtension(sFileName, Constant.VFILE_TYPE_TEXT_WAV);
			// Removes any wave left from an earlier play, so the File.Exists check below only
			// succeeds if this conversion wrote the file. File.Delete does not throw when the file
			// is missing.
			File.Delete(sWavePath);

			if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_PCM) == 0)
				TranscodingProvider.TransCodingPCMToWAVE(m_sFilePath, sFileName, TEMP_PLAY_DIR);
			else if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_ALAW) == 0)
				TranscodingProvider.TransCodingALAWToWAVE(m_sFilePath, sFileName, TEMP_PLAY_DIR);
			else if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_G729) == 0)
				TranscodingProvider.TransCodingG729ToWAVE(m_sFilePath, sFileName, TEMP_PLAY_DIR);

			// Conversion reports no failure itself; a missing output is the only sign. An unknown
			// or empty extension matches no branch above and also ends here.
			if(!File.Exists(sWavePath))
				throw new Exception("Cannot convert " + sFileName + " to wave");

			ExpandG711Wave(sWavePath);
			return sWavePath;
		}

		/// <summary>
		/// Rewrites a mu-law or a-law wave file (sox makes them of pcm and alaw files) as 16 bit PCM:
		/// Mono's SoundPlayer plays only linear PCM and is silent on these
		/// </summary>
		private static void ExpandG711Wave(string sWavePath)
		{
			byte[]	oData		= File.ReadAllBytes(sWavePath);
			// Offset 20 is the format tag when "fmt " is the first chunk (12-byte RIFF header plus
			// 8-byte chunk header). 6 is a-law and 7 is mu-law; any other format is left as it is.
			int		nFormat		= BitConverter.ToInt16(oData, 20);
			if(nFormat != 6 && nFormat != 7)
				return;

			// Walks the chunks from just past the RIFF header, skipping each 8-byte header plus
			// its size, until the "data" chunk.
			int		nPos		= 12;
			while(Encoding.ASCII.GetString(oData, nPos, 4) != "data")
				nPos			+= 8 + BitConverter.ToInt32(oData, nPos + 4);
			// Clamps the declared size to the bytes actually present, so a short file is not read
			// past its end.
			int		nCount		= Math.Min(BitConverter.ToInt32(oData, nPos + 4), oData.Length - nPos - 8);

			using(BinaryWriter oWriter = new BinaryWriter(File.Create(sWavePath)))
			{	// 8000 Hz mono, as TranscodingProvider converts
				oWriter.Write(Encoding.ASCII.GetBytes("RIFF"));
				// RIFF size leaves out its own 8 bytes. Each byte becomes a 2-byte sample: 8000
				// bytes give 16000 data bytes and a RIFF size of 16036.
				oWriter.Write(36 + nCount * 2);
				oWriter.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				oWriter.Write(16);
				oWriter.Write((short)1);
				oWriter.Write((short)1);
				oWriter.Write(8000);
				// Byte rate is 8000 samples times 2 bytes, and block align is 2.
				oWriter.Write(16000);
				oWriter.Write((short)2);
				oWriter.Write((short)16);
				oWriter.Write(Encoding.ASCII.GetBytes("data"));
				oWriter.Write(nCount * 2);
				for(int i = nPos + 8; i < nPos + 8 + nCount; i++)
				{	// G.711: sign bit (set: negative), 3 bit segment, 4 bit step
					// Mu-law is stored inverted. A-law has its even bits toggled (0x55), and 0xD5
					// also flips its sign bit, so for both laws bit 7 set means negative.
					int nValue		= oData[i] ^ (nFormat == 7 ? 0xFF : 0xD5);
					int nSegment	= (nValue >> 4) & 7;
					int nStep		= nValue & 15;
					// Mu-law adds the 0x84 bias before the shift and removes it after. Mu-law 0x00
					// becomes 0xFF: segment 7, step 15, ((120+132)<<7)-132 = 32124, negative, so
					// -32124. A-law 0xD5 becomes 0x00, which gives +8.
					int nLinear		= nFormat == 7 ? (((nStep << 3) + 0x84) << nSegment) - 0x84
									: nSegment == 0 ? (nStep << 4) + 8 : ((nStep << 4) + 0x108) << (nSegment - 1);
					oWriter.Write((short)((nValue & 0x80) != 0 ? -nLinear : nLinear));
				}
			}
		}
		#endregion

		#region Button functions
		private void m_btnOpen_Click(object sender, System.EventArgs e)
		{
			if(m_oOpenFileDlg.ShowDialog(this) == DialogResult.OK)
				SetFile(m_oOpenFileDlg.FileName);
		}

		private void m_btnPlay_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Stops the earlier sound before a new player replaces it.
				if(m_oPlayer != null)
					m_oPlayer.Stop();
				// Conversion errors from GetWaveFile are shown in the message box below.
				m_oPlayer			= new SoundPlayer(GetWaveFile());
				m_oPlayer.Play();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void VoicePlayFrm_Closed(object sender, System.EventArgs e)
		{
			// Stops the sound so it does not go on after the form is closed.
			if(m_oPlayer != null)
				m_oPlayer.Stop();
		}
		#endregion
	}
}
