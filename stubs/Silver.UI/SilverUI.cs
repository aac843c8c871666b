// Stand-in for the Silver.UI toolbox library, written from the callers in this project
// (IVR_Editor.Form.MainForm) only. It is not the published Silver.UI.

using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Silver.UI
{
	#region delegates
	/// <summary>
	/// Raised when an item of the toolbox starts to be dragged.
	/// </summary>
	public delegate void PreDragDropHandler(ToolBoxItem sender, PreDragDropEventArgs e);

	/// <summary>
	/// Raised when another tab of the toolbox is selected.
	/// </summary>
	public delegate void TabSelectionChangedHandler(ToolBoxTab sender, EventArgs e);
	#endregion

	/// <summary>
	/// Arguments of ToolBox.OnBeginDragDrop.
	/// </summary>
	public class PreDragDropEventArgs : EventArgs
	{
	}

	/// <summary>
	/// One item of a toolbox tab: an icon and a caption on one row.
	/// </summary>
	public class ToolBoxItem
	{
		#region Fields
		internal string			m_sCaption;
		internal int			m_nImageIndex;
		internal bool			m_bAllowDrag;
		internal ToolBoxTab		m_oParentTab		= null;
		private bool			m_bMovable			= true;
		private bool			m_bRenamable		= true;
		private bool			m_bDeletable		= true;
		private object			m_oObject			= null;
		#endregion

		public ToolBoxItem(string sCaption, int nImageIndex, bool bAllowDrag)
		{
			m_sCaption		= sCaption;
			m_nImageIndex	= nImageIndex;
			m_bAllowDrag	= bAllowDrag;
		}

		#region Properties
		public bool Movable
		{
			get { return m_bMovable; }
			set { m_bMovable = value; }
		}

		public bool Renamable
		{
			get { return m_bRenamable; }
			set { m_bRenamable = value; }
		}

		public bool Deletable
		{
			get { return m_bDeletable; }
			set { m_bDeletable = value; }
		}

		/// <summary>
		/// Data carried by the item (MainForm keeps a DiagramType here).
		/// </summary>
		public object Object
		{
			get { return m_oObject; }
			set { m_oObject = value; }
		}

		/// <summary>
		/// True when this item is the selected item of its tab; setting true selects it.
		/// </summary>
		public virtual bool Selected
		{
			get { return m_oParentTab != null && m_oParentTab.SelectedItem == this; }
			set
			{
				if ( value && m_oParentTab != null )
					m_oParentTab.SelectedItemIndex	= m_oParentTab.m_aItems.IndexOf(this);
			}
		}
		#endregion
	}

	/// <summary>
	/// A tab of the toolbox: a header bar and either a list of items or one hosted control.
	/// </summary>
	public class ToolBoxTab : ToolBoxItem
	{
		#region Fields
		internal ArrayList		m_aItems				= new ArrayList();
		internal ToolBox		m_oToolBox				= null;
		private int				m_nSelectedItemIndex	= 0;
		private Control			m_oControl				= null;
		#endregion

		public ToolBoxTab(string sCaption, int nImageIndex) : base(sCaption, nImageIndex, false)
		{
		}

		public void AddItem(ToolBoxItem oItem)
		{
			oItem.m_oParentTab		= this;
			m_aItems.Add(oItem);
			if ( m_oToolBox != null )
				m_oToolBox.Invalidate();
		}

		#region Properties
		public int SelectedItemIndex
		{
			get { return m_nSelectedItemIndex; }
			set
			{
				m_nSelectedItemIndex	= value;
				if ( m_oToolBox != null )
					m_oToolBox.Invalidate();
			}
		}

		/// <summary>
		/// The item at SelectedItemIndex, or null when there is none.
		/// </summary>
		public ToolBoxItem SelectedItem
		{
			get
			{
				if ( m_nSelectedItemIndex < 0 || m_nSelectedItemIndex >= m_aItems.Count )
					return null;
				return (ToolBoxItem)m_aItems[m_nSelectedItemIndex];
			}
		}

		/// <summary>
		/// A control shown in place of the items, filling the tab's area while the tab is selected.
		/// </summary>
		public Control Control
		{
			get { return m_oControl; }
			set
			{
				if ( m_oControl != null && m_oToolBox != null )
					m_oToolBox.Controls.Remove(m_oControl);
				m_oControl		= value;
				if ( m_oToolBox != null )
					m_oToolBox.LayoutTabControls();
			}
		}

		/// <summary>
		/// True when this tab is the selected tab of its toolbox; setting true selects it.
		/// </summary>
		public override bool Selected
		{
			get { return m_oToolBox != null && m_oToolBox.SelectedTab == this; }
			set
			{
				if ( value && m_oToolBox != null )
					m_oToolBox.SelectedTabIndex	= m_oToolBox.m_aTabs.IndexOf(this);
			}
		}
		#endregion
	}

	/// <summary>
	/// A toolbox with tabs stacked vertically: the tabs up to the selected one at the top,
	/// the others at the bottom, the selected tab's items or control in between.
	/// </summary>
	public class ToolBox : Control
	{
		#region Fields
		internal ArrayList		m_aTabs						= new ArrayList();
		private int				m_nSelectedTabIndex			= -1;
		private int				m_nHoverTab					= -1;
		private int				m_nHoverItem				= -1;
		private ToolBoxItem		m_oDragItem					= null;
		private Point			m_oDragStart;

		private ImageList		m_oSmallImageList			= null;
		private ImageList		m_oLargeImageList			= null;
		private int				m_nItemHeight				= 20;
		private int				m_nItemSpacing				= 1;
		private int				m_nTabHeight				= 20;
		private int				m_nTabSpacing				= 1;
		private Color			m_oItemBackgroundColor		= SystemColors.Window;
		private Color			m_oItemBorderColor			= SystemColors.Highlight;
		private Color			m_oItemNormalColor			= SystemColors.Window;
		private Color			m_oItemNormalTextColor		= SystemColors.ControlText;
		private Color			m_oItemHoverColor			= SystemColors.Control;
		private Color			m_oItemHoverTextColor		= SystemColors.ControlText;
		private Color			m_oItemSelectedColor		= SystemColors.Window;
		private Color			m_oItemSelectedTextColor	= SystemColors.Highlight;
		private Color			m_oTabNormalTextColor		= SystemColors.ControlText;
		private Color			m_oTabHoverTextColor		= SystemColors.ControlText;
		private Color			m_oTabSelectedTextColor		= SystemColors.ControlText;

		private bool			m_bAllowSwappingByDragDrop	= false;
		private int				m_nInitialScrollDelay		= 500;
		private int				m_nScrollDelay				= 60;
		private int				m_nLayoutDelay				= 10;
		private Size			m_oLargeItemSize			= new Size(64, 64);
		private Size			m_oSmallItemSize			= new Size(32, 32);
		private bool			m_bSelectAllTextWhileRenaming	= true;
		private bool			m_bShowOnlyOneItemPerRow	= true;
		private bool			m_bUseItemColorInRename		= false;
		#endregion

		#region Events
		/// <summary>
		/// Raised when a mouse press on an item is followed by a move of a few pixels; the item is already selected.
		/// </summary>
		public event PreDragDropHandler			OnBeginDragDrop;

		/// <summary>
		/// Raised when the selected tab changes.
		/// </summary>
		public event TabSelectionChangedHandler	TabSelectionChanged;
		#endregion

		public ToolBox()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
				ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region Tabs
		public void AddTab(ToolBoxTab oTab)
		{
			oTab.m_oToolBox		= this;
			m_aTabs.Add(oTab);
			LayoutTabControls();
			Invalidate();
		}

		public ToolBoxTab this[int nIndex]
		{
			get { return (ToolBoxTab)m_aTabs[nIndex]; }
		}

		/// <summary>
		/// Index of the selected tab, -1 for none. Changing it raises TabSelectionChanged.
		/// </summary>
		public int SelectedTabIndex
		{
			get { return m_nSelectedTabIndex; }
			set
			{
				if ( value == m_nSelectedTabIndex || value < -1 || value >= m_aTabs.Count )
					return;
				m_nSelectedTabIndex		= value;
				m_nHoverItem			= -1;
				LayoutTabControls();
				Invalidate();
				if ( value >= 0 && TabSelectionChanged != null )
					TabSelectionChanged(SelectedTab, EventArgs.Empty);
			}
		}

		public ToolBoxTab SelectedTab
		{
			get
			{
				if ( m_nSelectedTabIndex < 0 )
					return null;
				return (ToolBoxTab)m_aTabs[m_nSelectedTabIndex];
			}
		}
		#endregion

		#region Layout
		private Rectangle GetTabRect(int nIndex)
		{
			int nStep	= m_nTabHeight + m_nTabSpacing;
			int nTop	= nIndex * nStep;
			if ( m_nSelectedTabIndex >= 0 && nIndex > m_nSelectedTabIndex )
				nTop	= Height - (m_aTabs.Count - nIndex) * nStep;
			return new Rectangle(0, nTop, Width, m_nTabHeight);
		}

		/// <summary>
		/// The area between the selected tab's header and the next header.
		/// </summary>
		private Rectangle GetContentRect()
		{
			if ( m_nSelectedTabIndex < 0 )
				return Rectangle.Empty;
			int nStep		= m_nTabHeight + m_nTabSpacing;
			int nTop		= (m_nSelectedTabIndex + 1) * nStep;
			int nBottom		= Height - (m_aTabs.Count - 1 - m_nSelectedTabIndex) * nStep;
			return new Rectangle(0, nTop, Width, Math.Max(0, nBottom - nTop));
		}

		private Rectangle GetItemRect(Rectangle oContent, int nIndex)
		{
			return new Rectangle(oContent.X + 1, oContent.Y + 1 + nIndex * (m_nItemHeight + m_nItemSpacing),
				oContent.Width - 2, m_nItemHeight);
		}

		/// <summary>
		/// Places each tab's hosted control on the content area; only the selected tab's is visible.
		/// </summary>
		internal void LayoutTabControls()
		{
			Rectangle oContent	= GetContentRect();
			for ( int i = 0; i < m_aTabs.Count; i++ )
			{
				Control oControl	= ((ToolBoxTab)m_aTabs[i]).Control;
				if ( oControl == null )
					continue;
				if ( oControl.Parent != this )
					Controls.Add(oControl);
				if ( i == m_nSelectedTabIndex )
					oControl.Bounds		= oContent;
				oControl.Visible	= (i == m_nSelectedTabIndex);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutTabControls();
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g			= e.Graphics;
			g.Clear(BackColor);

			StringFormat oFormat	= new StringFormat(StringFormatFlags.NoWrap);
			oFormat.LineAlignment	= StringAlignment.Center;
			oFormat.Trimming		= StringTrimming.EllipsisCharacter;

			for ( int i = 0; i < m_aTabs.Count; i++ )
			{
				ToolBoxTab oTab		= (ToolBoxTab)m_aTabs[i];
				Rectangle oRect		= GetTabRect(i);
				g.FillRectangle(SystemBrushes.Control, oRect);
				ControlPaint.DrawBorder3D(g, oRect, Border3DStyle.RaisedInner);

				Color oTextColor	= m_oTabNormalTextColor;
				if ( !Enabled )
					oTextColor		= SystemColors.GrayText;
				else if ( i == m_nSelectedTabIndex )
					oTextColor		= m_oTabSelectedTextColor;
				else if ( i == m_nHoverTab )
					oTextColor		= m_oTabHoverTextColor;
				DrawCaption(g, oTab, oRect, oTextColor, oFormat);
			}

			ToolBoxTab oSelTab	= SelectedTab;
			if ( oSelTab != null && oSelTab.Control == null )
			{
				Rectangle oContent	= GetContentRect();
				using ( SolidBrush oBack = new SolidBrush(m_oItemBackgroundColor) )
					g.FillRectangle(oBack, oContent);
				g.SetClip(oContent);

				for ( int i = 0; i < oSelTab.m_aItems.Count; i++ )
				{
					ToolBoxItem oItem	= (ToolBoxItem)oSelTab.m_aItems[i];
					Rectangle oRect		= GetItemRect(oContent, i);
					bool bSelected		= (i == oSelTab.SelectedItemIndex);
					bool bHover			= (i == m_nHoverItem && Enabled);

					Color oBackColor	= m_oItemNormalColor;
					Color oTextColor	= m_oItemNormalTextColor;
					if ( bSelected )
					{
						oBackColor		= m_oItemSelectedColor;
						oTextColor		= m_oItemSelectedTextColor;
					}
					else if ( bHover )
					{
						oBackColor		= m_oItemHoverColor;
						oTextColor		= m_oItemHoverTextColor;
					}
					if ( !Enabled )
						oTextColor		= SystemColors.GrayText;

					using ( SolidBrush oBrush = new SolidBrush(oBackColor) )
						g.FillRectangle(oBrush, oRect);
					if ( bSelected || bHover )
					{
						using ( Pen oPen = new Pen(m_oItemBorderColor) )
							g.DrawRectangle(oPen, oRect.X, oRect.Y, oRect.Width - 1, oRect.Height - 1);
					}
					DrawCaption(g, oItem, oRect, oTextColor, oFormat);
				}
				g.ResetClip();
			}
			oFormat.Dispose();
			base.OnPaint(e);
		}

		/// <summary>
		/// Draws the small icon (when there is one) and the caption of an item or tab header.
		/// </summary>
		private void DrawCaption(Graphics g, ToolBoxItem oItem, Rectangle oRect, Color oTextColor, StringFormat oFormat)
		{
			int nTextLeft		= oRect.X + 4;
			if ( m_oSmallImageList != null && oItem.m_nImageIndex >= 0 && oItem.m_nImageIndex < m_oSmallImageList.Images.Count )
			{
				Size oImageSize		= m_oSmallImageList.ImageSize;
				m_oSmallImageList.Draw(g, oRect.X + 6, oRect.Y + (oRect.Height - oImageSize.Height) / 2, oItem.m_nImageIndex);
				nTextLeft			= oRect.X + 6 + oImageSize.Width + 6;
			}
			RectangleF oTextRect	= new RectangleF(nTextLeft, oRect.Y, Math.Max(0, oRect.Right - nTextLeft - 2), oRect.Height);
			using ( SolidBrush oBrush = new SolidBrush(oTextColor) )
				g.DrawString(oItem.m_sCaption, Font, oBrush, oTextRect, oFormat);
		}
		#endregion

		#region Mouse
		private int HitTab(Point oPoint)
		{
			for ( int i = 0; i < m_aTabs.Count; i++ )
			{
				if ( GetTabRect(i).Contains(oPoint) )
					return i;
			}
			return -1;
		}

		private int HitItem(Point oPoint)
		{
			ToolBoxTab oSelTab	= SelectedTab;
			if ( oSelTab == null || oSelTab.Control != null )
				return -1;
			Rectangle oContent	= GetContentRect();
			if ( !oContent.Contains(oPoint) )
				return -1;
			for ( int i = 0; i < oSelTab.m_aItems.Count; i++ )
			{
				if ( GetItemRect(oContent, i).Contains(oPoint) )
					return i;
			}
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			m_oDragItem		= null;
			if ( !Enabled || e.Button != MouseButtons.Left )
				return;

			Point oPoint	= new Point(e.X, e.Y);
			int nTab		= HitTab(oPoint);
			if ( nTab >= 0 )
			{
				SelectedTabIndex	= nTab;
				return;
			}
			int nItem		= HitItem(oPoint);
			if ( nItem >= 0 )
			{
				SelectedTab.SelectedItemIndex	= nItem;
				m_oDragItem		= SelectedTab.SelectedItem;
				m_oDragStart	= oPoint;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if ( !Enabled )
				return;

			Point oPoint	= new Point(e.X, e.Y);
			int nTab		= HitTab(oPoint);
			int nItem		= HitItem(oPoint);
			if ( nTab != m_nHoverTab || nItem != m_nHoverItem )
			{
				m_nHoverTab		= nTab;
				m_nHoverItem	= nItem;
				Invalidate();
			}

			if ( m_oDragItem != null && e.Button == MouseButtons.Left )
			{
				Size oDragSize	= SystemInformation.DragSize;
				if ( Math.Abs(e.X - m_oDragStart.X) > oDragSize.Width / 2 || Math.Abs(e.Y - m_oDragStart.Y) > oDragSize.Height / 2 )
				{
					ToolBoxItem oItem	= m_oDragItem;
					m_oDragItem			= null;
					if ( oItem.m_bAllowDrag && OnBeginDragDrop != null )
						OnBeginDragDrop(oItem, new PreDragDropEventArgs());
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_oDragItem		= null;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_nHoverTab		= -1;
			m_nHoverItem	= -1;
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			m_oDragItem		= null;
			m_nHoverTab		= -1;
			m_nHoverItem	= -1;
			Invalidate();
		}
		#endregion

		#region Designer properties
		public ImageList SmallImageList
		{
			get { return m_oSmallImageList; }
			set { m_oSmallImageList = value; Invalidate(); }
		}

		public ImageList LargeImageList
		{
			get { return m_oLargeImageList; }
			set { m_oLargeImageList = value; }
		}

		public int ItemHeight
		{
			get { return m_nItemHeight; }
			set { m_nItemHeight = value; Invalidate(); }
		}

		public int ItemSpacing
		{
			get { return m_nItemSpacing; }
			set { m_nItemSpacing = value; Invalidate(); }
		}

		public int TabHeight
		{
			get { return m_nTabHeight; }
			set { m_nTabHeight = value; LayoutTabControls(); Invalidate(); }
		}

		public int TabSpacing
		{
			get { return m_nTabSpacing; }
			set { m_nTabSpacing = value; LayoutTabControls(); Invalidate(); }
		}

		public Color ItemBackgroundColor
		{
			get { return m_oItemBackgroundColor; }
			set { m_oItemBackgroundColor = value; Invalidate(); }
		}

		public Color ItemBorderColor
		{
			get { return m_oItemBorderColor; }
			set { m_oItemBorderColor = value; Invalidate(); }
		}

		public Color ItemNormalColor
		{
			get { return m_oItemNormalColor; }
			set { m_oItemNormalColor = value; Invalidate(); }
		}

		public Color ItemNormalTextColor
		{
			get { return m_oItemNormalTextColor; }
			set { m_oItemNormalTextColor = value; Invalidate(); }
		}

		public Color ItemHoverColor
		{
			get { return m_oItemHoverColor; }
			set { m_oItemHoverColor = value; Invalidate(); }
		}

		public Color ItemHoverTextColor
		{
			get { return m_oItemHoverTextColor; }
			set { m_oItemHoverTextColor = value; Invalidate(); }
		}

		public Color ItemSelectedColor
		{
			get { return m_oItemSelectedColor; }
			set { m_oItemSelectedColor = value; Invalidate(); }
		}

		public Color ItemSelectedTextColor
		{
			get { return m_oItemSelectedTextColor; }
			set { m_oItemSelectedTextColor = value; Invalidate(); }
		}

		public Color TabNormalTextColor
		{
			get { return m_oTabNormalTextColor; }
			set { m_oTabNormalTextColor = value; Invalidate(); }
		}

		public Color TabHoverTextColor
		{
			get { return m_oTabHoverTextColor; }
			set { m_oTabHoverTextColor = value; Invalidate(); }
		}

		public Color TabSelectedTextColor
		{
			get { return m_oTabSelectedTextColor; }
			set { m_oTabSelectedTextColor = value; Invalidate(); }
		}

		/// <summary>
		/// Like LargeImageList and the eight settings after it, this value is only stored and never
		/// read. The stub has no renaming, no scroll buttons, no large-icon view and no reordering
		/// of tabs or items by dragging. The Silver.UI toolbox provides these features and tunes
		/// them with these settings.
		/// </summary>
		public bool AllowSwappingByDragDrop
		{
			get { return m_bAllowSwappingByDragDrop; }
			set { m_bAllowSwappingByDragDrop = value; }
		}

		public int InitialScrollDelay
		{
			get { return m_nInitialScrollDelay; }
			set { m_nInitialScrollDelay = value; }
		}

		public int ScrollDelay
		{
			get { return m_nScrollDelay; }
			set { m_nScrollDelay = value; }
		}

		public int LayoutDelay
		{
			get { return m_nLayoutDelay; }
			set { m_nLayoutDelay = value; }
		}

		public Size LargeItemSize
		{
			get { return m_oLargeItemSize; }
			set { m_oLargeItemSize = value; }
		}

		public Size SmallItemSize
		{
			get { return m_oSmallItemSize; }
			set { m_oSmallItemSize = value; }
		}

		public bool SelectAllTextWhileRenaming
		{
			get { return m_bSelectAllTextWhileRenaming; }
			set { m_bSelectAllTextWhileRenaming = value; }
		}

		public bool ShowOnlyOneItemPerRow
		{
			get { return m_bShowOnlyOneItemPerRow; }
			set { m_bShowOnlyOneItemPerRow = value; }
		}

		public bool UseItemColorInRename
		{
			get { return m_bUseItemColorInRename; }
			set { m_bUseItemColorInRename = value; }
		}
		#endregion
	}
}
