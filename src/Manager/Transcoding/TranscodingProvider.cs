/*
 * Converts audio files between WAVE, A-law, G.729 and a format the method names call PCM, which is
 * handled as ".ul" files, by running external command-line tools kept in the util folder beside
 * the executable. Every public static method follows the same staged path. It copies the source
 * into the util folder under a name whose extension tells sox its format, then runs sox, plus the
 * G.729 encoder or decoder as a second pass where needed, with the util folder as working
 * directory so bare file names resolve there. It then copies the result to the destination folder
 * under its final extension and deletes the intermediates. Each call blocks until every tool it
 * starts has exited, and concurrent calls using the same file names would read and write the same
 * intermediate paths.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace IVR_Editor.Manager.Transcoding
{
	/// <summary>
	/// TranscodingProvider에 대한 요약 설명입니다.
	/// </summary>
	public class TranscodingProvider
	{
		/// <summary>
		/// Set once, when the type is first used, from the folder of the running executable; every
		/// intermediate file and tool run is relative to it, and because it is a public assignable
		/// static, changing it redirects all later conversions.
		/// </summary>
		public static String UTIL_DIR = Application.StartupPath + "\\util";

		/// <summary>
		/// The tools are started by these bare names while WorkingDirectory is UTIL_DIR, so the
		/// executables are expected to sit in that folder.
		/// </summary>
		public const String SOX_UTIL_NAME = "sox.exe";
		/// <summary>
		/// The encoder is called with an input ".sw" name followed by an output ".g729" name; the
		/// decoder is called with the G.729 input first and the ".sw" output second.
		/// </summary>
		public const String G729_ENCODING_UTIL_NAME = "G729encoder.exe";
		public const String G729_DECODING_UTIL_NAME = "G729decoder.exe";

		/// <summary>
		/// All members are static, so an instance carries no state.
		/// </summary>
		public TranscodingProvider()
		{
		}

		// wrap a file name in quotes so it is passed as a single argument
		private static String Quote(String sValue)
		{
			// Wraps a value in double quotes so a file name containing spaces reaches the tool as
			// one argument.
			return "\"" + sValue + "\"";
		}

		/// <summary>
		/// WAVE to the PCM-named output. Example: source "C:\in\hello.wav", target "menu1", dest
		/// "D:\out" gives util\hello.wav, then sox writes util\menu1.ul, which is copied to
		/// D:\out\menu1.pcm before both util files are deleted.
		/// </summary>
		public static void TransCodingWAVEToPCM(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{
				// A missing source returns without creating anything and without an error, so a
				// caller cannot tell it apart from success except by looking for the output file.
				if(!File.Exists(sSourceFilePath)) return ;

				// The copy keeps the source's own name and extension, and sox reads the format
				// from that extension; overwrite is true so a leftover copy from an earlier run is
				// replaced.
				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);
			
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// Only the extension of the target name is replaced, so "menu1" and "menu1.pcm"
				// both become "menu1.ul"; a directory part in the name would be resolved relative
				// to UTIL_DIR.
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "ul");

				// Sox takes the input and output formats from the file extensions; "-r 8000 -c 1"
				// sits before the output name, so it sets the output sample rate to 8000 Hz and
				// one channel.
				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				// The exit code is not read; if sox writes no output, the File.Copy below throws
				// FileNotFoundException, which reaches the catch block.
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				// Only the file name changes here: the ".ul" bytes are copied as-is and given the
				// ".pcm" extension at the destination.
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "pcm");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				// Cleanup runs only after a successful copy; if any earlier step throws, the
				// intermediates already created stay in UTIL_DIR.
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				// Message and stack trace are traced before the rethrow because "throw e" restarts
				// the exception's stack trace at this method.
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}

		/// <summary>
		/// Same steps as TransCodingWAVEToPCM with sox writing a ".al" file; a target of "menu1"
		/// gives util\menu1.al, delivered as dest\menu1.alaw.
		/// </summary>
		public static void TransCodingWAVEToALAW(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{	// check to exist source file
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for encoding process

				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);
				
				// Overwrites any file of the same name already in UTIL_DIR.
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get encoding file name

				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "al");


				// set work arguments
				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				// call encoding process ( S.O.X Sound tool Encoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				// Extension ".al" is swapped for ".alaw" on the copy only; the content is
				// unchanged.
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "alaw");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(sEncSourceFile);

			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}
		
		/// <summary>
		/// Two passes: sox resamples the WAVE to an 8000 Hz mono ".sw" file, then the G.729 encoder
		/// turns that into ".g729". Example: target "menu1" gives util\menu1.sw, then
		/// util\menu1.g729, copied to dest\menu1.g729.
		/// </summary>
		public static void TransCodingWAVEToG729(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{

			try
			{
				// check to exist source file
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for encoding process
				String sTempSourceFilePath			= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);
				
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get encoding file name ( temp encoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				// call encoding process ( S.O.X Sound tool Encoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				// The final name is derived from the target name again rather than from the ".sw"
				// intermediate, so both passes share the same base name.
				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "g729");

				// The encoder gets no rate or channel options; it relies on sox having already
				// produced 8000 Hz mono.
				sEncArg							= Quote(sTempTargetFile) + " " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= G729_ENCODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				// The second process object replaces the first; the first has already exited.
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				// Unlike the single-pass methods, the destination keeps the ".g729" extension that
				// the encoder wrote.
				String sEncTargetFile				= sDestDir + "\\" + sTempFinalTargetFile;

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				// Three files are removed here: the source copy, the ".sw" intermediate and the
				// ".g729" output in UTIL_DIR.
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}

		/// <summary>
		/// Converts the PCM-named input to A-law with one sox pass; a target of "menu1" ends as
		/// dest\menu1.alaw.
		/// </summary>
		public static void TransCodingPCMToALAW(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				// Whatever the source's own extension, its copy is named ".ul", for example
				// "prompt.pcm" becomes util\prompt.ul, so sox reads it by that extension.
				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "ul");
			
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "al");

				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				// Renames the ".al" output to ".alaw" at the destination, the same convention as
				// the WAVE to A-law method.
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "alaw");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}
		
		/// <summary>
		/// Same two-pass path as TransCodingWAVEToG729, except the source copy is renamed to ".ul"
		/// first so sox reads the input by that extension.
		/// </summary>
		public static void TransCodingPCMToG729(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{

			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for encoding process
				String sTempSourceFilePath			= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "ul");
				// A source copy and target intermediate sharing base name and extension would be
				// the same path; here they differ because the copy ends in ".ul" and the
				// intermediate in ".sw".
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get encoding file name ( temp encoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				// call encoding process ( S.O.X Sound tool Encoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "g729");

				sEncArg							= Quote(sTempTargetFile) + " " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= G729_ENCODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + sTempFinalTargetFile;

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				// The ".sw" path is rebuilt from UTIL_DIR because only the bare name was kept in
				// sTempTargetFile.
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}

		/// <summary>
		/// One sox pass from the ".ul" copy to ".wav"; a target of "menu1" gives util\menu1.wav,
		/// copied to dest\menu1.wav.
		/// </summary>
		public static void TransCodingPCMToWAVE(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{	// check to exist source file
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for encoding process

				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "ul");
				
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get encoding file name

				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "wav");


				// set work arguments
				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				// call encoding process ( S.O.X Sound tool Encoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				// ChangeExtension to "wav" leaves the name unchanged here because the intermediate
				// already ends in ".wav".
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "wav");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(sEncSourceFile);

			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}
		
		/// <summary>
		/// Reads the source as ".al" and writes ".ul", delivered with the ".pcm" extension; for
		/// example "greet.alaw" becomes util\greet.al, then menu1.ul, then dest\menu1.pcm.
		/// </summary>
		public static void TransCodingALAWToPCM(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				// Any source extension, such as ".alaw", is replaced by ".al" so sox reads the
				// file by that extension.
				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "al");
			
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "ul");

				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "pcm");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}
		
		/// <summary>
		/// Same two-pass path as the other G.729 encoders, starting from the source copy renamed to
		/// ".al".
		/// </summary>
		public static void TransCodingALAWToG729(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{

			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for encoding process
				String sTempSourceFilePath			= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "al");
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get encoding file name ( temp encoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				// call encoding process ( S.O.X Sound tool Encoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "g729");

				sEncArg							= Quote(sTempTargetFile) + " " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= G729_ENCODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + sTempFinalTargetFile;

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}

		/// <summary>
		/// A single sox pass from the ".al" copy to ".wav" at 8000 Hz mono.
		/// </summary>
		public static void TransCodingALAWToWAVE(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.ChangeExtension(Path.GetFileName(sSourceFilePath), "al");
			
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "wav");

				String sEncArg							= Quote(Path.GetFileName(sTempSourceFilePath)) + " -r 8000 -c 1 " + Quote(sTempTargetFile);

				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempTargetFile, "wav");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}



		/// <summary>
		/// The order is reversed compared with encoding: the decoder first turns the G.729 source
		/// into ".sw", then sox converts that to ".ul", which is delivered as ".pcm".
		/// </summary>
		public static void TransCodingG729ToPCM(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{
			try
			{
				if(!File.Exists(sSourceFilePath)) return ;

				// copy source g.729 file to /util dir for decoding process
				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);

				// The G.729 source keeps its own name in UTIL_DIR, because the decoder receives
				// the name as given rather than relying on its extension.
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get decoding file name ( temp decoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " " + Quote(sTempTargetFile);

				// call decoding process ( G.729 Decoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= G729_DECODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "ul");

				// Sox reads the decoder's ".sw" output by its extension, and the options set the
				// ".ul" output to 8000 Hz mono.
				sEncArg							= Quote(sTempTargetFile) + " -r 8000 -c 1 " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				// Example: target "menu1" gives util\menu1.sw, then util\menu1.ul, and finally
				// dest\menu1.pcm.
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempFinalTargetFile, "pcm");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}

		/// <summary>
		/// Decodes G.729 to ".sw", then has sox write ".al", delivered as ".alaw".
		/// </summary>
		public static void TransCodingG729ToALAW(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{

			try
			{

				if(!File.Exists(sSourceFilePath)) return ;

				// copy source g.729 file to /util dir for decoding process
				String sTempSourceFilePath		= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);

				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get decoding file name ( temp decoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " " + Quote(sTempTargetFile);

				// call decoding process ( G.729 Decoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= G729_DECODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "al");

				sEncArg							= Quote(sTempTargetFile) + " -r 8000 -c 1 " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempFinalTargetFile, "alaw");

				File.Copy(sEncSourceFile, sEncTargetFile, true);

				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				File.Delete(sEncSourceFile);
			}
			catch(Exception e)
			{
				// Unlike the other methods, this catch rethrows without writing the message or
				// stack trace to Trace first.
				throw e;
			}
		}

		/// <summary>
		/// Decodes to ".sw" and then runs sox to ".wav". This is the only conversion that passes
		/// "-b" to sox and the only one that can leave its result in UTIL_DIR.
		/// </summary>
		public static void TransCodingG729ToWAVE(String sSourceFilePath, String sTargetFileName, String sDestDir)
		{

			try
			{

				if(!File.Exists(sSourceFilePath)) return ;

				// copy source file to /util dir for decoding process
				String sTempSourceFilePath			= UTIL_DIR + "\\" + Path.GetFileName(sSourceFilePath);
				
				File.Copy(sSourceFilePath, sTempSourceFilePath, true);

				// get decoding file name ( temp decoding file extension is sw )
				String sTempTargetFile			= Path.ChangeExtension(sTargetFileName, "sw");

				// set work arguments
				String sEncArg						= Quote(Path.GetFileName(sTempSourceFilePath)) + " " + Quote(sTempTargetFile);

				// call decoding process ( G.729 Decoder )
				Process encProcess				= new Process();
				encProcess.StartInfo.FileName	= G729_DECODING_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();

				String sTempFinalTargetFile	= Path.ChangeExtension(sTargetFileName, "wav");

				// The extra "-b" before the output name distinguishes this sox call from every
				// other conversion in the class.
				sEncArg							= Quote(sTempTargetFile) + " -r 8000 -c 1 -b " + Quote(sTempFinalTargetFile);

				encProcess						= new Process();
				encProcess.StartInfo.FileName	= SOX_UTIL_NAME;
				encProcess.StartInfo.WorkingDirectory	= UTIL_DIR;
				encProcess.StartInfo.Arguments	= sEncArg;
				encProcess.StartInfo.WindowStyle	= ProcessWindowStyle.Hidden;

				encProcess.Start();
				encProcess.WaitForExit();				

				String sEncSourceFile				= UTIL_DIR + "\\" + sTempFinalTargetFile;
				String sEncTargetFile				= sDestDir + "\\" + Path.ChangeExtension(sTempFinalTargetFile, "wav");

				// CompareTo is a culture-aware string comparison of the two paths as written; when
				// the destination is UTIL_DIR itself, source and target of the copy would be the
				// same file, so the copy is skipped.
				if(sDestDir.CompareTo(UTIL_DIR) != 0)
				{
					File.Copy(sEncSourceFile, sEncTargetFile, true);
				}
				// delete temp files

				File.Delete(sTempSourceFilePath);
				File.Delete(UTIL_DIR + "\\" + sTempTargetFile);
				// In that same case the ".wav" in UTIL_DIR is the delivered result, so it is kept
				// while the source copy and the ".sw" intermediate are still removed.
				if(sDestDir.CompareTo(UTIL_DIR) != 0)
				{
					File.Delete(sEncSourceFile);
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.StackTrace);

				throw e;
			}
		}
	}
}
