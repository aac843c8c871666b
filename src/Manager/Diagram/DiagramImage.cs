/*
 * Holds the images drawn for each diagram type, the connector and the open and play buttons as
 * public static fields. Every one of them is a blank bordered bitmap made by CreateBlankImage. The
 * fields are set when the class is first used, whether or not Instance is called, because the
 * singleton has no instance members. Any caller can reassign a field, which replaces that image
 * for all its readers.
 */
using System.Drawing;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// Diagram과 Button이 그리는 Image 모음.
	/// 원래의 그림은 없으므로 모두 빈 placeholder Image 이다.
	/// </summary>
	public class DiagramImage
	{
		private static DiagramImage	m_oInstance			= null;

		public static Image			START_IMAGE			= CreateBlankImage(32, 32);
		public static Image			MENU_IMAGE			= CreateBlankImage(32, 32);
		public static Image			GETNUM_IMAGE		= CreateBlankImage(32, 32);
		public static Image			PLAY_IMAGE			= CreateBlankImage(32, 32);
		public static Image			TRANSFER_IMAGE		= CreateBlankImage(32, 32);
		public static Image			PROCESSING_IMAGE	= CreateBlankImage(32, 32);
		public static Image			GOTO_IMAGE			= CreateBlankImage(32, 32);
		public static Image			DISCONNECT_IMAGE	= CreateBlankImage(32, 32);
		public static Image			RADIUS_IMAGE		= CreateBlankImage(32, 32);
		public static Image			CALLCONNECT_IMAGE	= CreateBlankImage(32, 32);
		public static Image			CONNECTOR_IMAGE		= CreateBlankImage(5, 5);
		public static Image			BTN_OPEN_NORMAL		= CreateBlankImage(16, 16);
		public static Image			BTN_OPEN_CLICK		= CreateBlankImage(16, 16);
		public static Image			BTN_PLAY_NORMAL		= CreateBlankImage(16, 16);
		public static Image			BTN_PLAY_CLICK		= CreateBlankImage(16, 16);

		private DiagramImage()
		{
		}

		/// <summary>
		/// 유일한 DiagramImage 객체를 리턴한다.
		/// </summary>
		public static DiagramImage Instance()
		{
			// The first call creates the object, and every later call returns that same object.
			if ( m_oInstance == null )
			{
				m_oInstance		= new DiagramImage();
			}
			return m_oInstance;
		}

		/// <summary>
		/// 테두리만 있는 빈 Image를 만든다.
		/// </summary>
		private static Image CreateBlankImage(int nWidth, int nHeight)
		{
			Bitmap oImage		= new Bitmap(nWidth, nHeight);
			Graphics g			= Graphics.FromImage(oImage);
			g.Clear(Color.WhiteSmoke);
			// A pen rectangle covers width + 1 pixels, so the size is reduced by one; for 32×32,
			// the border lands on pixels 0 and 31.
			g.DrawRectangle(Pens.Gray, 0, 0, nWidth - 1, nHeight - 1);
			// Only the Graphics is released here, while the bitmap stays referenced by its static
			// field.
			g.Dispose();
			return oImage;
		}
	}
}
