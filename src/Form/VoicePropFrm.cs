/*
 * Fills a read-only dialog with one voice file's properties from its path. Name and folder come
 * from the path alone, while size, format and length need the file to exist. Raw codec extensions
 * get a fixed byte rate, and their length is size divided by that rate. Wav files go to
 * ReadWaveHeader, which walks the RIFF chunks and sets format and length itself.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IVR_Editor.Comm;

namespace IVR_Editor.Form
{
	/// <summary>
	/// Voice file properties: name, folder, size, format and length.
	/// </summary>
	public class VoicePropFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lbName;
		private System.Windows.Forms.Label m_lbFolder;
		private System.Windows.Forms.Label m_lbSize;
		private System.Windows.Forms.Label m_lbFormat;
		private System.Windows.Forms.Label m_lbLength;
		private System.Windows.Forms.TextBox m_tbName;
		private System.Windows.Forms.TextBox m_tbFolder;
		private System.Windows.Forms.TextBox m_tbSize;
		private System.Windows.Forms.TextBox m_tbFormat;
		private System.Windows.Forms.TextBox m_tbLength;
		private System.Windows.Forms.Button m_btnOk;
		private System.ComponentModel.Container components = null;

		#region Constructor and Destructor
		/// <summary>
		/// Shows the information of a voice file
		/// </summary>
		/// <param name="sPath">voice file path</param>
		public VoicePropFrm(string sPath)
		{
			InitializeComponent();

			// FileInfo takes Name and DirectoryName from the path string, so these two boxes fill
			// even when the file is missing.
			FileInfo oInfo			= new FileInfo(sPath);
			m_tbName.Text			= oInfo.Name;
			m_tbFolder.Text			= oInfo.DirectoryName;
			if(!oInfo.Exists)
			{
				m_tbSize.Text		= "File not found";
				return;
			}
			m_tbSize.Text			= oInfo.Length.ToString("#,0") + " bytes";

			// Extension keeps its leading dot and its case, so ".PCM" becomes "pcm" before the
			// comparisons below.
			string sExtension		= oInfo.Extension.TrimStart('.').ToLower();
			long nBytesPerSec		= 0;
			if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_PCM) == 0)
			{	// pcm files are G.711 mu-law (see TranscodingProvider: copied as .ul for sox)
				m_tbFormat.Text		= "pcm (G.711 mu-law, 8000 Hz, 8 bit, mono)";
				nBytesPerSec		= 8000;
			}
			else if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_ALAW) == 0)
			{
				m_tbFormat.Text		= "alaw (G.711 a-law, 8000 Hz, 8 bit, mono)";
				nBytesPerSec		= 8000;
			}
			else if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_G729) == 0)
			{
				m_tbFormat.Text		= "g729 (G.729, 8000 Hz, 8 kbit/s, mono)";
				nBytesPerSec		= 1000;
			}
			else if(sExtension.CompareTo(Constant.VFILE_TYPE_TEXT_WAV) == 0)
			{
				// ReadWaveHeader sets Format and Length itself, so the constructor returns before
				// the shared length line.
				ReadWaveHeader(sPath);
				return;
			}
			else
			{
				m_tbFormat.Text		= "Unknown";
				return;
			}
			// A 24,000-byte pcm file gives 24000 / 8000 = "3.00 sec". The cast to double keeps the
			// fraction that integer division would drop.
			m_tbLength.Text			= (oInfo.Length / (double)nBytesPerSec).ToString("0.00") + " sec";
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
			this.m_lbName = new System.Windows.Forms.Label();
			this.m_lbFolder = new System.Windows.Forms.Label();
			this.m_lbSize = new System.Windows.Forms.Label();
			this.m_lbFormat = new System.Windows.Forms.Label();
			this.m_lbLength = new System.Windows.Forms.Label();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_tbFolder = new System.Windows.Forms.TextBox();
			this.m_tbSize = new System.Windows.Forms.TextBox();
			this.m_tbFormat = new System.Windows.Forms.TextBox();
			this.m_tbLength = new System.Windows.Forms.TextBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbName
			// 
			this.m_lbName.Location = new System.Drawing.Point(16, 19);
			this.m_lbName.Name = "m_lbName";
			this.m_lbName.Size = new System.Drawing.Size(72, 20);
			this.m_lbName.TabIndex = 1;
			this.m_lbName.Text = "Name :";
			// 
			// m_lbFolder
			// 
			this.m_lbFolder.Location = new System.Drawing.Point(16, 51);
			this.m_lbFolder.Name = "m_lbFolder";
			this.m_lbFolder.Size = new System.Drawing.Size(72, 20);
			this.m_lbFolder.TabIndex = 2;
			this.m_lbFolder.Text = "Folder :";
			// 
			// m_lbSize
			// 
			this.m_lbSize.Location = new System.Drawing.Point(16, 83);
			this.m_lbSize.Name = "m_lbSize";
			this.m_lbSize.Size = new System.Drawing.Size(72, 20);
			this.m_lbSize.TabIndex = 3;
			this.m_lbSize.Text = "Size :";
			// 
			// m_lbFormat
			// 
			this.m_lbFormat.Location = new System.Drawing.Point(16, 115);
			this.m_lbFormat.Name = "m_lbFormat";
			this.m_lbFormat.Size = new System.Drawing.Size(72, 20);
			this.m_lbFormat.TabIndex = 4;
			this.m_lbFormat.Text = "Format :";
			// 
			// m_lbLength
			// 
			this.m_lbLength.Location = new System.Drawing.Point(16, 147);
			this.m_lbLength.Name = "m_lbLength";
			this.m_lbLength.Size = new System.Drawing.Size(72, 20);
			this.m_lbLength.TabIndex = 5;
			this.m_lbLength.Text = "Length :";
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(96, 16);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.ReadOnly = true;
			this.m_tbName.Size = new System.Drawing.Size(320, 22);
			this.m_tbName.TabIndex = 6;
			this.m_tbName.Text = "";
			// 
			// m_tbFolder
			// 
			this.m_tbFolder.Location = new System.Drawing.Point(96, 48);
			this.m_tbFolder.Name = "m_tbFolder";
			this.m_tbFolder.ReadOnly = true;
			this.m_tbFolder.Size = new System.Drawing.Size(320, 22);
			this.m_tbFolder.TabIndex = 7;
			this.m_tbFolder.Text = "";
			// 
			// m_tbSize
			// 
			this.m_tbSize.Location = new System.Drawing.Point(96, 80);
			this.m_tbSize.Name = "m_tbSize";
			this.m_tbSize.ReadOnly = true;
			this.m_tbSize.Size = new System.Drawing.Size(320, 22);
			this.m_tbSize.TabIndex = 8;
			this.m_tbSize.Text = "";
			// 
			// m_tbFormat
			// 
			this.m_tbFormat.Location = new System.Drawing.Point(96, 112);
			this.m_tbFormat.Name = "m_tbFormat";
			this.m_tbFormat.ReadOnly = true;
			this.m_tbFormat.Size = new System.Drawing.Size(320, 22);
			this.m_tbFormat.TabIndex = 9;
			this.m_tbFormat.Text = "";
			// 
			// m_tbLength
			// 
			this.m_tbLength.Location = new System.Drawing.Point(96, 144);
			this.m_tbLength.Name = "m_tbLength";
			this.m_tbLength.ReadOnly = true;
			this.m_tbLength.Size = new System.Drawing.Size(320, 22);
			this.m_tbLength.TabIndex = 10;
			this.m_tbLength.Text = "";
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(336, 184);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 0;
			this.m_btnOk.Text = "OK";
			// 
			// VoicePropFrm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.m_btnOk;
			this.ClientSize = new System.Drawing.Size(434, 222);
			this.Controls.Add(this.m_lbName);
			this.Controls.Add(this.m_lbFolder);
			this.Controls.Add(this.m_lbSize);
			this.Controls.Add(this.m_lbFormat);
			this.Controls.Add(this.m_lbLength);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_tbFolder);
			this.Controls.Add(this.m_tbSize);
			this.Controls.Add(this.m_tbFormat);
			this.Controls.Add(this.m_tbLength);
			this.Controls.Add(this.m_btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VoicePropFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Voice File Properties";
			this.ResumeLayout(false);

		}
		#endregion

		#region Wave header
		/// <summary>
		/// Fills format and length from the fmt and data chunks of a wave file
		/// </summary>
		private void ReadWaveHeader(string sPath)
		{
			byte[]	oData			= File.ReadAllBytes(sPath);
			int		nFormat			= -1;
			int		nChannels		= 0;
			int		nRate			= 0;
			int		nByteRate		= 0;
			int		nBits			= 0;
			int		nDataSize		= -1;

			int		nPos			= 12;
			// A file under 12 bytes or one not starting with "RIFF" skips the loop and is shown as
			// an unknown wave format.
			if(oData.Length < 12 || Encoding.ASCII.GetString(oData, 0, 4) != "RIFF")
				nPos				= oData.Length;
			while(nPos + 8 <= oData.Length)
			{
				string	sChunk		= Encoding.ASCII.GetString(oData, nPos, 4);
				int		nSize		= BitConverter.ToInt32(oData, nPos + 4);
				// The fmt fields sit at fixed offsets from the chunk id: tag +8, channels +10,
				// rate +12, byte rate +16 and bits +22. A fmt chunk cut short before byte 24 is
				// stepped over unread.
				if(sChunk == "fmt " && nPos + 24 <= oData.Length)
				{
					nFormat			= BitConverter.ToInt16(oData, nPos + 8);
					nChannels		= BitConverter.ToInt16(oData, nPos + 10);
					nRate			= BitConverter.ToInt32(oData, nPos + 12);
					nByteRate		= BitConverter.ToInt32(oData, nPos + 16);
					nBits			= BitConverter.ToInt16(oData, nPos + 22);
				}
				else if(sChunk == "data")
				{
					// The size is clamped to the bytes present, so a header claiming 16000 with
					// only 8000 left gives 8000. The walk stops here, so a fmt chunk placed after
					// data is never read.
					nDataSize		= Math.Min(nSize, oData.Length - nPos - 8);
					break;
				}
				// A chunk size above Int32.MaxValue reads as negative, and stopping keeps nPos
				// from moving backwards.
				if(nSize < 0)
					break;
				// Odd-sized chunks carry one pad byte, so a 5-byte chunk advances nPos by 8 + 5 +
				// 1 = 14.
				nPos				+= 8 + nSize + (nSize & 1);
			}

			if(nFormat < 0 || nDataSize < 0)
			{
				m_tbFormat.Text		= "wav (unknown wave format)";
				return;
			}

			string sEncoding		= "format " + nFormat;
			if(nFormat == 1)
				sEncoding			= "PCM";
			else if(nFormat == 6)
				sEncoding			= "a-law";
			else if(nFormat == 7)
				sEncoding			= "mu-law";

			m_tbFormat.Text			= "wav (" + sEncoding + ", " + nRate + " Hz, " + nBits + " bit, "
									+ (nChannels == 1 ? "mono" : nChannels + " channels") + ")";
			// A zero byte rate leaves Length empty. With 32000 data bytes at 16000 per second, the
			// box shows "2.00 sec".
			if(nByteRate > 0)
				m_tbLength.Text		= (nDataSize / (double)nByteRate).ToString("0.00") + " sec";
		}
		#endregion
	}
}
