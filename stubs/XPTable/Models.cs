// Stand-in for the XPTable table control, written from the callers in this project
// (CallAPIPropEditor, RadiusPropEditor, GetNumPropEditor, CallConnectPropEditor, UpdateForm, VoiceUploadFrm).
// This file: the table and column models (rows, cells, columns).
using System;
using System.Collections;

using XPTable.Editors;

namespace XPTable.Models
{
	/// <summary>
	/// Which grid lines the table draws.
	/// </summary>
	public enum GridLines
	{
		None,
		Columns,
		Rows,
		Both
	}

	#region Table model

	/// <summary>
	/// The rows of a table. It is the one place the data lives: the Table shows it and writes edits back to it.
	/// </summary>
	public class TableModel
	{
		private RowCollection	m_oRows			= null;
		private int				m_nRowHeight	= 20;

		/// <summary>raised on any change of a row or cell (the Table listens)</summary>
		internal event EventHandler Changed;

		public TableModel()
		{
			m_oRows = new RowCollection(this);
		}

		/// <summary>
		/// The rows.
		/// </summary>
		public RowCollection Rows
		{
			get { return m_oRows; }
		}

		/// <summary>
		/// Height of each row in pixels.
		/// </summary>
		public int RowHeight
		{
			get { return m_nRowHeight; }
			set
			{
				m_nRowHeight = value;
				OnChanged();
			}
		}

		internal void OnChanged()
		{
			if(Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Rows of a TableModel. The indexer returns null out of range.
	/// </summary>
	public class RowCollection : CollectionBase
	{
		private TableModel m_oOwner = null;

		internal RowCollection(TableModel oOwner)
		{
			m_oOwner = oOwner;
		}

		/// <summary>
		/// The row at nIndex, or null when there is none.
		/// </summary>
		public Row this[int nIndex]
		{
			get
			{
				if(nIndex < 0 || nIndex >= this.List.Count)
				{
					return null;
				}
				return (Row)this.List[nIndex];
			}
		}

		/// <summary>
		/// Adds a row at the end.
		/// </summary>
		public int Add(Row oRow)
		{
			return this.List.Add(oRow);
		}

		protected override void OnInsertComplete(int nIndex, object oValue)
		{
			((Row)oValue).TableModel = m_oOwner;
			m_oOwner.OnChanged();
		}

		protected override void OnRemoveComplete(int nIndex, object oValue)
		{
			((Row)oValue).TableModel = null;
			m_oOwner.OnChanged();
		}

		protected override void OnClear()
		{
			for(int i = 0; i < this.List.Count; i++)
			{
				((Row)this.List[i]).TableModel = null;
			}
		}

		protected override void OnClearComplete()
		{
			m_oOwner.OnChanged();
		}
	}

	/// <summary>
	/// One row: its cells, a Tag for the caller, and whether it can be used and edited.
	/// </summary>
	public class Row
	{
		private CellCollection	m_oCells		= null;
		private TableModel		m_oTableModel	= null;
		private object			m_oTag			= null;
		private bool			m_bEnabled		= true;
		private bool			m_bEditable		= true;

		public Row()
		{
			m_oCells = new CellCollection(this);
		}

		/// <summary>
		/// The cells, one per column (there may be more or fewer than columns).
		/// </summary>
		public CellCollection Cells
		{
			get { return m_oCells; }
		}

		/// <summary>
		/// Caller data.
		/// </summary>
		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}

		/// <summary>
		/// false: the row is greyed, cannot be edited and its buttons do nothing.
		/// </summary>
		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				m_bEnabled = value;
				OnChanged();
			}
		}

		/// <summary>
		/// false: the row's cells cannot be edited (its buttons still work).
		/// </summary>
		public bool Editable
		{
			get { return m_bEditable; }
			set
			{
				m_bEditable = value;
				OnChanged();
			}
		}

		internal TableModel TableModel
		{
			get { return m_oTableModel; }
			set { m_oTableModel = value; }
		}

		internal void OnChanged()
		{
			if(m_oTableModel != null)
			{
				m_oTableModel.OnChanged();
			}
		}
	}

	/// <summary>
	/// Cells of a row. Adding a cell sets its Row.
	/// </summary>
	public class CellCollection : CollectionBase
	{
		private Row m_oOwner = null;

		internal CellCollection(Row oOwner)
		{
			m_oOwner = oOwner;
		}

		/// <summary>
		/// The cell at nIndex.
		/// </summary>
		public Cell this[int nIndex]
		{
			get { return (Cell)this.List[nIndex]; }
		}

		/// <summary>
		/// Adds a cell at the end and sets its Row.
		/// </summary>
		public int Add(Cell oCell)
		{
			return this.List.Add(oCell);
		}

		protected override void OnInsertComplete(int nIndex, object oValue)
		{
			((Cell)oValue).Row = m_oOwner;
			m_oOwner.OnChanged();
		}

		protected override void OnRemoveComplete(int nIndex, object oValue)
		{
			((Cell)oValue).Row = null;
			m_oOwner.OnChanged();
		}

		protected override void OnClearComplete()
		{
			m_oOwner.OnChanged();
		}
	}

	/// <summary>
	/// One cell: a text (text, combo and button columns) or a check state (check box columns).
	/// </summary>
	public class Cell
	{
		private string	m_sText		= "";
		private bool	m_bChecked	= false;
		private Row		m_oRow		= null;

		public Cell(string sText)
		{
			m_sText = (sText == null) ? "" : sText;
		}

		public Cell(string sText, bool bChecked) : this(sText)
		{
			m_bChecked = bChecked;
		}

		/// <summary>
		/// The text shown (never null).
		/// </summary>
		public string Text
		{
			get { return m_sText; }
			set
			{
				string sText = (value == null) ? "" : value;
				if(sText != m_sText)
				{
					m_sText = sText;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The check state shown in a check box column.
		/// </summary>
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if(value != m_bChecked)
				{
					m_bChecked = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The row holding the cell (set by Row.Cells.Add).
		/// </summary>
		public Row Row
		{
			get { return m_oRow; }
			internal set { m_oRow = value; }
		}

		private void OnChanged()
		{
			if(m_oRow != null)
			{
				m_oRow.OnChanged();
			}
		}
	}

	#endregion

	#region Column model

	/// <summary>
	/// The columns of a table.
	/// </summary>
	public class ColumnModel
	{
		private ColumnCollection m_oColumns = null;

		/// <summary>raised when a column is added or one's Text, Width or Editable changes (the Table listens)</summary>
		internal event EventHandler Changed;

		public ColumnModel()
		{
			m_oColumns = new ColumnCollection(this);
		}

		/// <summary>
		/// The columns.
		/// </summary>
		public ColumnCollection Columns
		{
			get { return m_oColumns; }
		}

		internal void OnChanged()
		{
			if(Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Columns of a ColumnModel.
	/// </summary>
	public class ColumnCollection : CollectionBase
	{
		private ColumnModel m_oOwner = null;

		internal ColumnCollection(ColumnModel oOwner)
		{
			m_oOwner = oOwner;
		}

		/// <summary>
		/// The column at nIndex.
		/// </summary>
		public Column this[int nIndex]
		{
			get { return (Column)this.List[nIndex]; }
		}

		/// <summary>
		/// Adds a column at the end.
		/// </summary>
		public int Add(Column oColumn)
		{
			return this.List.Add(oColumn);
		}

		/// <summary>
		/// Adds the columns at the end, in order.
		/// </summary>
		public void AddRange(Column[] oColumns)
		{
			for(int i = 0; i < oColumns.Length; i++)
			{
				this.List.Add(oColumns[i]);
			}
		}

		protected override void OnInsertComplete(int nIndex, object oValue)
		{
			((Column)oValue).ColumnModel = m_oOwner;
			m_oOwner.OnChanged();
		}

		protected override void OnRemoveComplete(int nIndex, object oValue)
		{
			((Column)oValue).ColumnModel = null;
			m_oOwner.OnChanged();
		}

		protected override void OnClearComplete()
		{
			m_oOwner.OnChanged();
		}
	}

	/// <summary>
	/// A column: header text, width and whether its cells can be edited.
	/// </summary>
	public abstract class Column
	{
		private string		m_sText			= "";
		private int			m_nWidth		= 75;
		private bool		m_bEditable		= true;
		private ColumnModel	m_oColumnModel	= null;

		/// <summary>
		/// Header text.
		/// </summary>
		public string Text
		{
			get { return m_sText; }
			set
			{
				m_sText = (value == null) ? "" : value;
				OnChanged();
			}
		}

		/// <summary>
		/// Width in pixels.
		/// </summary>
		public int Width
		{
			get { return m_nWidth; }
			set
			{
				m_nWidth = value;
				OnChanged();
			}
		}

		/// <summary>
		/// false: the column's cells cannot be edited.
		/// </summary>
		public bool Editable
		{
			get { return m_bEditable; }
			set
			{
				m_bEditable = value;
				OnChanged();
			}
		}

		internal ColumnModel ColumnModel
		{
			get { return m_oColumnModel; }
			set { m_oColumnModel = value; }
		}

		private void OnChanged()
		{
			if(m_oColumnModel != null)
			{
				m_oColumnModel.OnChanged();
			}
		}
	}

	/// <summary>
	/// Column of texts, edited in place.
	/// </summary>
	public class TextColumn : Column
	{
	}

	/// <summary>
	/// Column of texts chosen from a drop-down list; the list is filled by the Table.BeginEditing handler
	/// through the column's ComboBoxCellEditor, and the chosen item's ToString() becomes the cell Text.
	/// </summary>
	public class ComboBoxColumn : Column
	{
		private ComboBoxCellEditor m_oEditor = new ComboBoxCellEditor();

		internal ComboBoxCellEditor Editor
		{
			get { return m_oEditor; }
		}
	}

	/// <summary>
	/// Column of check boxes (Cell.Checked).
	/// </summary>
	public class CheckBoxColumn : Column
	{
	}

	/// <summary>
	/// Column of buttons showing the cell Text; a click raises Table.CellButtonClicked.
	/// </summary>
	public class ButtonColumn : Column
	{
	}

	#endregion
}
