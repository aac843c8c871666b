// Stand-in for the NetronLight diagram canvas, written from the callers in this project
// (BaseDiagram, the diagram classes, DiagramManager, MainForm and the property editors).
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NetronLight
{
	/// <summary>
	/// Anything drawn on a GraphControl: a shape or a connection.
	/// </summary>
	public abstract class Entity
	{
		/// <summary>true while the mouse is over the entity (set by the canvas)</summary>
		protected internal bool		hovered			= false;
		/// <summary>font for the texts drawn by the entity</summary>
		protected internal Font		font			= null;

		private GraphControl		m_oSite			= null;
		private bool				m_bIsSelected	= false;

		protected Entity(GraphControl oSite)
		{
			m_oSite			= oSite;
			if ( oSite != null )
				font		= oSite.Font;
			else
				font		= Control.DefaultFont;
		}

		/// <summary>
		/// The canvas that owns the entity.
		/// </summary>
		public GraphControl Site
		{
			get { return m_oSite; }
		}

		/// <summary>
		/// true while the entity is the canvas selection.
		/// </summary>
		public bool IsSelected
		{
			get { return m_bIsSelected; }
			set { m_bIsSelected = value; }
		}

		/// <summary>
		/// Draws the entity.
		/// </summary>
		public virtual void Paint(Graphics g)
		{
		}

		/// <summary>
		/// Repaints the canvas.
		/// </summary>
		public void Invalidate()
		{
			if ( m_oSite != null )
				m_oSite.Invalidate();
		}

		internal abstract bool Hit(Point oPoint);
	}

	/// <summary>
	/// A connection point: CTop/CBottom of a shape, or one end of a connection.
	/// An end is attached to a shape connector and listed in its AttachedConnectors.
	/// </summary>
	public class Connector
	{
		private ShapeBase				m_oOwner		= null;
		private bool					m_bIsTop		= false;
		private Connection				m_oConnection	= null;
		private Connector				m_oAttachedTo	= null;
		private ConnectorCollection		m_oAttached		= new ConnectorCollection();

		internal Connector(ShapeBase oOwner, bool bIsTop)
		{
			m_oOwner		= oOwner;
			m_bIsTop		= bIsTop;
		}

		internal Connector(Connection oConnection)
		{
			m_oConnection	= oConnection;
		}

		/// <summary>
		/// The connection ends attached to this connector, in the order they were attached.
		/// </summary>
		public ConnectorCollection AttachedConnectors
		{
			get { return m_oAttached; }
		}

		/// <summary>
		/// The connection this end belongs to (null for a shape connector).
		/// </summary>
		public Connection Connection
		{
			get { return m_oConnection; }
		}

		internal ShapeBase Owner
		{
			get { return m_oOwner; }
		}

		internal Connector AttachedTo
		{
			get { return m_oAttachedTo; }
		}

		/// <summary>
		/// Where the connector is on the canvas.
		/// </summary>
		internal Point Point
		{
			get
			{
				if ( m_oAttachedTo != null )
					return m_oAttachedTo.Point;
				if ( m_oOwner == null )
					return Point.Empty;
				Rectangle oRect		= m_oOwner.rectangle;
				int nX				= oRect.Left + oRect.Width / 2;
				if ( m_bIsTop )
					return new Point(nX, oRect.Top);
				return new Point(nX, oRect.Bottom);
			}
		}

		internal void AttachTo(Connector oTarget)
		{
			Detach();
			m_oAttachedTo	= oTarget;
			oTarget.m_oAttached.Add(this);
		}

		internal void Detach()
		{
			if ( m_oAttachedTo == null )
				return;
			m_oAttachedTo.m_oAttached.Remove(this);
			m_oAttachedTo	= null;
		}
	}

	/// <summary>
	/// A list of connectors kept in insertion order.
	/// </summary>
	public class ConnectorCollection
	{
		private ArrayList		m_oList		= new ArrayList();

		public int Count
		{
			get { return m_oList.Count; }
		}

		public Connector this[int nIndex]
		{
			get { return (Connector)m_oList[nIndex]; }
		}

		internal void Add(Connector oConnector)
		{
			m_oList.Add(oConnector);
		}

		internal void Remove(Connector oConnector)
		{
			m_oList.Remove(oConnector);
		}
	}

	/// <summary>
	/// A shape with a rectangle and two connectors (top and bottom middle).
	/// </summary>
	public abstract class ShapeBase : Entity
	{
		/// <summary>the place and size of the shape on the canvas</summary>
		protected internal Rectangle	rectangle;

		private Color					m_oShapeColor	= Color.White;
		private Connector				m_oTop			= null;
		private Connector				m_oBottom		= null;

		protected ShapeBase(GraphControl s) : base(s)
		{
			m_oTop		= new Connector(this, true);
			m_oBottom	= new Connector(this, false);
		}

		/// <summary>
		/// Top left corner; setting it moves the shape, its connectors and the link ends, and repaints.
		/// </summary>
		public Point Location
		{
			get { return rectangle.Location; }
			set
			{
				rectangle.Location	= value;
				Invalidate();
			}
		}

		public int X
		{
			get { return rectangle.X; }
		}

		public int Y
		{
			get { return rectangle.Y; }
		}

		/// <summary>
		/// Background colour of the shape.
		/// </summary>
		public Color ShapeColor
		{
			get { return m_oShapeColor; }
			set
			{
				m_oShapeColor	= value;
				Invalidate();
			}
		}

		/// <summary>
		/// Connector in the middle of the top edge (incoming links).
		/// </summary>
		public Connector CTop
		{
			get { return m_oTop; }
		}

		/// <summary>
		/// Connector in the middle of the bottom edge (outgoing links).
		/// </summary>
		public Connector CBottom
		{
			get { return m_oBottom; }
		}

		internal override bool Hit(Point oPoint)
		{
			return rectangle.Contains(oPoint);
		}
	}

	/// <summary>
	/// A rectangular shape; it is put on its canvas when created.
	/// </summary>
	public class SimpleRectangle : ShapeBase
	{
		public SimpleRectangle(GraphControl s, int width, int height) : base(s)
		{
			rectangle	= new Rectangle(0, 0, width, height);
			if ( s != null )
				s.AddShape(this);
		}

		/// <summary>
		/// Draws the background of the shape.
		/// </summary>
		public override void Paint(Graphics g)
		{
			using ( SolidBrush oBrush = new SolidBrush(ShapeColor) )
			{
				g.FillRectangle(oBrush, rectangle);
			}
		}
	}

	/// <summary>
	/// A link between two connectors, drawn as a line with its text in the middle.
	/// </summary>
	public class Connection : Entity
	{
		private const int		HIT_DISTANCE	= 4;

		private Connector		m_oFrom			= null;
		private Connector		m_oTo			= null;
		private string			m_sText			= "";

		internal Connection(GraphControl oSite, Connector oFrom, Connector oTo) : base(oSite)
		{
			m_oFrom		= new Connector(this);
			m_oTo		= new Connector(this);
			m_oFrom.AttachTo(oFrom);
			m_oTo.AttachTo(oTo);
		}

		/// <summary>
		/// The shape at the start of the link (null once detached).
		/// </summary>
		public ShapeBase OneShapeBase
		{
			get { return m_oFrom.AttachedTo == null ? null : m_oFrom.AttachedTo.Owner; }
		}

		/// <summary>
		/// The shape at the end of the link (null once detached).
		/// </summary>
		public ShapeBase OtherShapeBase
		{
			get { return m_oTo.AttachedTo == null ? null : m_oTo.AttachedTo.Owner; }
		}

		/// <summary>
		/// The label of the link, never null.
		/// </summary>
		public string Text
		{
			get { return m_sText; }
			set { m_sText = value == null ? "" : value; }
		}

		/// <summary>
		/// Adds one more label to the link (labels are joined with ", ").
		/// </summary>
		public void AppendText(string sText)
		{
			if ( sText == null || sText.Length == 0 )
				return;
			if ( m_sText.Length == 0 )
				m_sText		= sText;
			else
				m_sText		= m_sText + ", " + sText;
		}

		/// <summary>
		/// Draws the line from the start to the end connector, an arrow head, and the text.
		/// </summary>
		public override void Paint(Graphics g)
		{
			if ( m_oFrom.AttachedTo == null || m_oTo.AttachedTo == null )
				return;
			Point oFrom		= m_oFrom.Point;
			Point oTo		= m_oTo.Point;
			Color oColor	= IsSelected ? Color.Red : Color.Black;
			using ( Pen oPen = new Pen(oColor, IsSelected ? 2 : 1) )
			{
				oPen.CustomEndCap	= new AdjustableArrowCap(4, 5);
				g.DrawLine(oPen, oFrom, oTo);
			}
			if ( m_sText.Length > 0 )
			{
				using ( SolidBrush oBrush = new SolidBrush(oColor) )
				{
					g.DrawString(m_sText, font, oBrush, (oFrom.X + oTo.X) / 2 + 4, (oFrom.Y + oTo.Y) / 2 - font.Height / 2);
				}
			}
		}

		/// <summary>
		/// Takes both ends off their shapes.
		/// </summary>
		internal void Detach()
		{
			m_oFrom.Detach();
			m_oTo.Detach();
		}

		internal override bool Hit(Point oPoint)
		{
			if ( m_oFrom.AttachedTo == null || m_oTo.AttachedTo == null )
				return false;
			Point oA		= m_oFrom.Point;
			Point oB		= m_oTo.Point;
			double dX		= oB.X - oA.X;
			double dY		= oB.Y - oA.Y;
			double dLen		= dX * dX + dY * dY;
			double dT		= 0;
			if ( dLen > 0 )
				dT			= ((oPoint.X - oA.X) * dX + (oPoint.Y - oA.Y) * dY) / dLen;
			if ( dT < 0 )
				dT			= 0;
			if ( dT > 1 )
				dT			= 1;
			double dPX		= oA.X + dT * dX - oPoint.X;
			double dPY		= oA.Y + dT * dY - oPoint.Y;
			return dPX * dPX + dPY * dPY <= HIT_DISTANCE * HIT_DISTANCE;
		}
	}

	/// <summary>
	/// The diagram canvas: holds shapes and connections, selects, moves, links and deletes them.
	/// </summary>
	public class GraphControl : Control
	{
		private const int		GRID_SIZE			= 16;

		private ArrayList		m_oShapes			= new ArrayList();
		private ArrayList		m_oConnections		= new ArrayList();
		private Entity			m_oSelected			= null;
		private ShapeBase		m_oHovered			= null;
		private ShapeBase		m_oDragShape		= null;
		private Point			m_oDragOffset		= Point.Empty;
		private ShapeBase		m_oLinkFrom			= null;
		private Point			m_oMousePoint		= Point.Empty;
		private bool			m_bIgnoreSetFocus	= false;
		private bool			m_bShowGrid			= true;

		public GraphControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region Properties

		/// <summary>
		/// When false the canvas takes the focus as soon as the mouse enters it; a click always takes it.
		/// </summary>
		public bool IgnoreSetFocus
		{
			get { return m_bIgnoreSetFocus; }
			set { m_bIgnoreSetFocus = value; }
		}

		/// <summary>
		/// Draws a dotted grid behind the diagram.
		/// </summary>
		public bool ShowGrid
		{
			get { return m_bShowGrid; }
			set
			{
				m_bShowGrid		= value;
				Invalidate();
			}
		}

		/// <summary>
		/// The selected shape or connection (null if none). After OnDelete it still returns
		/// the deleted entity until the next click.
		/// </summary>
		public Entity SelectedEntity
		{
			get { return m_oSelected; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Selects the shape and repaints.
		/// </summary>
		public void SelectShape(ShapeBase oShape)
		{
			Select(oShape);
			Invalidate();
		}

		/// <summary>
		/// Links two connectors (normally CBottom of one shape to CTop of another).
		/// </summary>
		public Connection AddConnection(Connector from, Connector to)
		{
			Connection oConnection	= new Connection(this, from, to);
			m_oConnections.Add(oConnection);
			Invalidate();
			return oConnection;
		}

		/// <summary>
		/// Link menu: the next left click on another shape links the selected shape to it.
		/// </summary>
		public void OnNewConnection(object sender, EventArgs e)
		{
			m_oLinkFrom		= m_oSelected as ShapeBase;
			if ( m_oLinkFrom != null && !m_oShapes.Contains(m_oLinkFrom) )
				m_oLinkFrom	= null;
			m_oMousePoint	= PointToClient(Control.MousePosition);
			Invalidate();
		}

		/// <summary>
		/// Delete menu/key: removes the selected shape with all its links, or the selected link.
		/// </summary>
		public void OnDelete(object sender, EventArgs e)
		{
			ShapeBase oShape		= m_oSelected as ShapeBase;
			Connection oConnection	= m_oSelected as Connection;
			if ( oShape != null && m_oShapes.Contains(oShape) )
			{
				RemoveConnections(oShape.CTop);
				RemoveConnections(oShape.CBottom);
				m_oShapes.Remove(oShape);
				oShape.hovered		= false;
				if ( m_oHovered == oShape )
					m_oHovered		= null;
				if ( m_oDragShape == oShape )
					m_oDragShape	= null;
				if ( m_oLinkFrom == oShape )
					m_oLinkFrom		= null;
			}
			else if ( oConnection != null && m_oConnections.Contains(oConnection) )
			{
				oConnection.Detach();
				m_oConnections.Remove(oConnection);
			}
			Invalidate();
		}

		#endregion

		#region Internals

		internal void AddShape(ShapeBase oShape)
		{
			if ( !m_oShapes.Contains(oShape) )
				m_oShapes.Add(oShape);
			Invalidate();
		}

		private void RemoveConnections(Connector oConnector)
		{
			Connection oConnection	= null;
			while ( oConnector.AttachedConnectors.Count > 0 )
			{
				oConnection			= oConnector.AttachedConnectors[0].Connection;
				oConnection.Detach();
				m_oConnections.Remove(oConnection);
			}
		}

		private void Select(Entity oEntity)
		{
			if ( m_oSelected != null )
				m_oSelected.IsSelected	= false;
			m_oSelected		= oEntity;
			if ( m_oSelected != null )
				m_oSelected.IsSelected	= true;
		}

		private ShapeBase ShapeAt(Point oPoint)
		{
			for ( int i = m_oShapes.Count - 1; i >= 0; i-- )
			{
				if ( ((ShapeBase)m_oShapes[i]).Hit(oPoint) )
					return (ShapeBase)m_oShapes[i];
			}
			return null;
		}

		private Entity EntityAt(Point oPoint)
		{
			ShapeBase oShape	= ShapeAt(oPoint);
			if ( oShape != null )
				return oShape;
			for ( int i = m_oConnections.Count - 1; i >= 0; i-- )
			{
				if ( ((Connection)m_oConnections[i]).Hit(oPoint) )
					return (Connection)m_oConnections[i];
			}
			return null;
		}

		#endregion

		#region Mouse and paint

		protected override void OnMouseEnter(EventArgs e)
		{
			if ( !m_bIgnoreSetFocus )
				Focus();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			Point oPoint		= new Point(e.X, e.Y);
			Entity oEntity		= EntityAt(oPoint);
			ShapeBase oShape	= oEntity as ShapeBase;

			if ( m_oLinkFrom != null )
			{
				if ( e.Button == MouseButtons.Left && oShape != null && oShape != m_oLinkFrom )
					AddConnection(m_oLinkFrom.CBottom, oShape.CTop);
				m_oLinkFrom		= null;
			}

			Select(oEntity);
			m_oDragShape		= null;
			if ( e.Button == MouseButtons.Left && oShape != null )
			{
				m_oDragShape	= oShape;
				m_oDragOffset	= new Point(e.X - oShape.X, e.Y - oShape.Y);
			}
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if ( m_oDragShape != null && e.Button == MouseButtons.Left )
			{
				m_oDragShape.Location	= new Point(Math.Max(0, e.X - m_oDragOffset.X), Math.Max(0, e.Y - m_oDragOffset.Y));
			}
			else
			{
				ShapeBase oShape	= ShapeAt(new Point(e.X, e.Y));
				if ( oShape != m_oHovered )
				{
					if ( m_oHovered != null )
						m_oHovered.hovered	= false;
					m_oHovered		= oShape;
					if ( m_oHovered != null )
						m_oHovered.hovered	= true;
					Invalidate();
				}
			}
			if ( m_oLinkFrom != null )
			{
				m_oMousePoint	= new Point(e.X, e.Y);
				Invalidate();
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_oDragShape	= null;
			base.OnMouseUp(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if ( m_oHovered != null )
			{
				m_oHovered.hovered	= false;
				m_oHovered			= null;
				Invalidate();
			}
			base.OnMouseLeave(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g		= e.Graphics;
			g.Clear(BackColor);
			if ( m_bShowGrid )
			{
				for ( int x = GRID_SIZE; x < Width; x += GRID_SIZE )
				{
					for ( int y = GRID_SIZE; y < Height; y += GRID_SIZE )
						g.FillRectangle(Brushes.LightGray, x, y, 1, 1);
				}
			}
			for ( int i = 0; i < m_oConnections.Count; i++ )
				((Connection)m_oConnections[i]).Paint(g);
			for ( int i = 0; i < m_oShapes.Count; i++ )
				((ShapeBase)m_oShapes[i]).Paint(g);
			if ( m_oLinkFrom != null )
			{
				using ( Pen oPen = new Pen(Color.Gray) )
				{
					oPen.DashStyle	= DashStyle.Dash;
					g.DrawLine(oPen, m_oLinkFrom.CBottom.Point, m_oMousePoint);
				}
			}
			base.OnPaint(e);
		}

		#endregion
	}
}
