/*
 * A push-button user control that swaps its background bitmap as the mouse enters, leaves, presses
 * and releases, and as the control is enabled or disabled, and that can show a text label as a
 * tooltip. Each mouse and EnabledChanged handler picks one of four stored bitmaps; when that
 * bitmap is null, the current background stays as it is. The tooltip label is created hidden by
 * init. It takes part only after SetToolTip has enabled it and put it in a host control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IVR_Editor.Form
{
	/// <summary>
	/// The BitmapButton class implements a User Control 
	/// that is a Windows Forms push button control able to display bitmaps.
	/// </summary>		
	public class BitmapButton : System.Windows.Forms.UserControl
	{				
		/// <summary>
		/// Image restored on MouseLeave, MouseUp and re-enable; assigning NormalImage also shows it
		/// at once.
		/// </summary>
		private System.Drawing.Bitmap			bmpNormal	=	null;
		private System.Drawing.Bitmap			bmpHover	=	null;
		private System.Drawing.Bitmap			bmpClick	=	null;
		private System.Drawing.Bitmap			bmpDisable	=	null;
		/// <summary>
		/// Its Enabled flag, not Visible, is what MouseEnter checks before showing it.
		/// </summary>
		private System.Windows.Forms.Label		labelToolTip;
		private System.ComponentModel.Container components = null;

		public BitmapButton()
		{			
			InitializeComponent();
			// Runs after InitializeComponent so the tooltip label exists before any mouse event
			// handler can read it.
			init();
		}

		public void init()
		{
			labelToolTip			=	new System.Windows.Forms.Label();
			// Starts disabled so MouseEnter shows nothing until SetToolTip is called.
			labelToolTip.Enabled	=	false;
			labelToolTip.Visible	=	false;
			labelToolTip.Text		=	"";
			labelToolTip.BackColor	=	Color.Beige;
			labelToolTip.BorderStyle=	System.Windows.Forms.BorderStyle.FixedSingle;		
			labelToolTip.Location	=	new Point(0, 0);
			labelToolTip.TextAlign	=   System.Drawing.ContentAlignment.MiddleCenter;
		}

		/// <summary>
		/// Free the resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// The InitializeComponent method
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.Name = "BitmapButton";
			this.Size = new System.Drawing.Size(88, 24);
			this.EnabledChanged += new System.EventHandler(this.BitmapButton_EnabledChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BitmapButton_MouseUp);			
			this.MouseEnter += new System.EventHandler(this.BitmapButton_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.BitmapButton_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BitmapButton_MouseDown);			
		}
		#endregion
		
		/// <summary>
		/// Normal Image
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(true)]
		public Bitmap NormalImage
		{
			get{ return bmpNormal; }
			set
			{ 
				bmpNormal				= value;
				// Only this setter updates the display directly; the other image setters just
				// store their bitmap for the next matching event.
				this.BackgroundImage	= bmpNormal; ;
			}
		}

		/// <summary>
		/// Image to be displayed when the mouse hovers over the button  
		/// </summary>
		public Bitmap HoverImage
		{
			get{ return bmpHover; }
			set{ bmpHover = value;	}
		}

		/// <summary>
		/// Image to be displayed when the button is pressed 
		/// </summary>
		public Bitmap ClickImage
		{
			get{ return bmpClick; }
			set{ bmpClick = value; }
		}
		
		/// <summary>
		/// Image to be displayed when the button is disable
		/// </summary>
		public Bitmap DisableImage
		{
			get{ return bmpDisable; }
			set{ bmpDisable = value; }
		}

		public void SetToolTip(string tip, Control ctrl)
		{						
			// Enabling the label is what makes MouseEnter start showing it.
			labelToolTip.Enabled	=	true;
			labelToolTip.Text		=	tip;
			// The width is estimated from the character count: a 10-character tip gives 10*8-5 =
			// 75 pixels.
			labelToolTip.Width		=	tip.Length*8 - 5;
			labelToolTip.Height		=	15;			
			// The label is placed in the given control rather than in this button, so it can sit
			// outside the button's own bounds.
			ctrl.Controls.Add(labelToolTip);
		}

		private void BitmapButton_MouseEnter(object sender, System.EventArgs e)
		{
			if (labelToolTip.Enabled) 
			{			
				// The cursor's screen position is offset by the host's Location and then moved up
				// by the button height less 20. With the default height of 24, the label's top
				// sits 4 pixels above that point.
				labelToolTip.Location	=	new Point(Cursor.Position.X - labelToolTip.Parent.Location.X,Cursor.Position.Y - labelToolTip.Parent.Location.Y - this.Height + 20);
				labelToolTip.Show();
			}
			if(bmpHover == null)
				return;				
			this.BackgroundImage = bmpHover;	
		}

		private void BitmapButton_MouseLeave(object sender, System.EventArgs e)
		{
			if(labelToolTip.Visible)
				labelToolTip.Hide();
			if(bmpNormal == null)
				return;				
			this.BackgroundImage = bmpNormal;	
		}

		private void BitmapButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
			if(bmpNormal == null)
				return;				
			// Shows the normal image rather than the hover image, even while the cursor is still
			// over the button.
			this.BackgroundImage = bmpNormal;		
		}

		private void BitmapButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{						
			if(bmpClick == null)
				return;				
			this.BackgroundImage = bmpClick;  
		}

		private void BitmapButton_EnabledChanged(object sender, System.EventArgs e)
		{		
			// Re-enabling restores NormalImage and disabling shows DisableImage; either step is
			// skipped when its bitmap is null.
			if(this.Enabled)
			{				
				if(bmpNormal == null) return;
				this.BackgroundImage = bmpNormal;
			}
			else
			{				
				if(bmpDisable == null) return;
				this.BackgroundImage = bmpDisable;
			}	
		}
	}
}
