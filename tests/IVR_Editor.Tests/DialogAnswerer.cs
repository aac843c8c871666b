/*
 * Answers, in order, the modal dialogs that the code under test opens. A WinForms Timer polls
 * Application.OpenForms every 50 ms. Each new visible modal form is recorded and handed the next
 * queued Answer. The timer ticks inside the modal dialog's own message loop, so an answer that
 * sets DialogResult lets the blocked call in the test return. The static helpers reach private
 * fields and methods by reflection, so tests can drive forms as a user would.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

// 화면 Test들은 같은 Application.OpenForms를 보므로 차례대로 실행한다.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IVR_Editor.Tests
{
	/// <summary>
	/// 프로그램이 띄우는 Modal Dialog(MessageBox 포함)에 차례대로 응답한다.
	/// </summary>
	public class DialogAnswerer : IDisposable
	{
		public delegate void Answer(System.Windows.Forms.Form oDialog);

		private ArrayList	m_oAnswers		= new ArrayList();
		/// <summary>
		/// Holds the forms already answered. A dialog stays open across several ticks, so without
		/// this list it would take more than one answer.
		/// </summary>
		private ArrayList	m_oSeen			= new ArrayList();
		private ArrayList	m_oTexts		= new ArrayList();
		private Timer		m_oTimer		= new Timer();

		public DialogAnswerer(params Answer[] aAnswers)
		{
			m_oAnswers.AddRange(aAnswers);
			// The timer starts at once, so the answerer must exist before the action that opens
			// the dialog.
			m_oTimer.Interval	= 50;
			m_oTimer.Tick		+= new EventHandler(OnTick);
			m_oTimer.Start();
		}

		/// <summary>
		/// 지금까지 나타난 Dialog의 제목과 (MessageBox이면) 내용
		/// </summary>
		public ArrayList Texts
		{
			get { return m_oTexts; }
		}

		private void OnTick(object sender, EventArgs e)
		{
			// OpenForms is copied first because an answer may close a form and change the
			// collection.
			ArrayList oForms	= new ArrayList(Application.OpenForms);
			foreach ( System.Windows.Forms.Form oForm in oForms )
			{
				if ( !oForm.Modal || !oForm.Visible || m_oSeen.Contains(oForm) )
					continue;
				m_oSeen.Add(oForm);
				// Field returns null when the form has no msgbox_text field, so the message text
				// is added only for message boxes.
				object oMessage	= Field(oForm, "msgbox_text");
				m_oTexts.Add(oForm.Text + (oMessage == null ? "" : ": " + oMessage));
				Answer oAnswer	= (Answer)m_oAnswers[0];
				m_oAnswers.RemoveAt(0);
				oAnswer(oForm);
				// Each tick answers at most one dialog. A dialog that this answer opens is handled
				// on a later tick.
				return;
			}
		}

		public void Dispose()
		{
			m_oTimer.Stop();
			m_oTimer.Dispose();
		}

		#region answers
		public static void Ok(System.Windows.Forms.Form oDialog)		{ oDialog.DialogResult = DialogResult.OK; }
		public static void Yes(System.Windows.Forms.Form oDialog)	{ oDialog.DialogResult = DialogResult.Yes; }
		public static void No(System.Windows.Forms.Form oDialog)		{ oDialog.DialogResult = DialogResult.No; }
		public static void Cancel(System.Windows.Forms.Form oDialog)	{ oDialog.DialogResult = DialogResult.Cancel; }
		/// <summary>
		/// Leaves the dialog open. It marks an already open modal form as seen, so the next answer
		/// goes to the dialog after it.
		/// </summary>
		public static void Ignore(System.Windows.Forms.Form oDialog)	{ }

		/// <summary>
		/// (Mono 의) OpenFileDialog: 파일 이름 칸에 sFileNames 를 넣고 Open
		/// </summary>
		public static void ChooseFiles(System.Windows.Forms.Form oDialog, string sFileNames)
		{
			foreach ( Control oControl in oDialog.Controls )
			{
				if ( oControl is ComboBox && ((ComboBox)oControl).DropDownStyle == ComboBoxStyle.DropDown )
					oControl.Text	= sFileNames;
			}
			foreach ( Control oControl in oDialog.Controls )
			{
				if ( oControl is Button && oControl.Text == "Open" )
					((Button)oControl).PerformClick();
			}
		}
		#endregion

		/// <summary>
		/// 객체의 (private) field 값
		/// </summary>
		public static object Field(object oTarget, string sName)
		{
			// Walks up the base types because GetField does not return private fields that a base
			// class declares. The nearest match wins, and null means no such field exists anywhere
			// in the chain.
			for ( Type oType = oTarget.GetType(); oType != null; oType = oType.BaseType )
			{
				FieldInfo oField	= oType.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if ( oField != null )
					return oField.GetValue(oTarget);
			}
			return null;
		}

		/// <summary>
		/// 객체의 (private) method를 호출한다.
		/// </summary>
		public static object Call(object oTarget, string sName, params object[] aArgs)
		{
			return oTarget.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oTarget, aArgs);
		}

		/// <summary>
		/// 객체의 (private) Control field를 Click 한다.
		/// </summary>
		public static void Click(object oTarget, string sName)
		{
			object oControl		= Field(oTarget, sName);
			if ( oControl is MenuItem )
				((MenuItem)oControl).PerformClick();
			else
				((Button)oControl).PerformClick();
		}
	}
}
