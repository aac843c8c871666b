// Stand-in for the XPTable table control, written from the callers in this project
// (CallAPIPropEditor, RadiusPropEditor, GetNumPropEditor, CallConnectPropEditor, UpdateForm, VoiceUploadFrm).
// This file: cell editors, event arguments and the header renderer.
using System;
using System.Collections;
using System.Drawing;

using XPTable.Models;
using XPTable.Editors;

namespace XPTable.Editors
{
	/// <summary>
	/// An editor of cells, handed to the Table.BeginEditing handler.
	/// </summary>
	public interface ICellEditor
	{
	}

	/// <summary>
	/// Editor of a ComboBoxColumn: the items offered by the next drop-down.
	/// </summary>
	public class ComboBoxCellEditor : ICellEditor
	{
		private ArrayList m_oItems = new ArrayList();

		/// <summary>
		/// The items of the drop-down (any objects; shown and stored by ToString()).
		/// </summary>
		public ArrayList Items
		{
			get { return m_oItems; }
		}
	}
}

namespace XPTable.Events
{
	public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

	public delegate void CellButtonEventHandler(object sender, CellButtonEventArgs e);

	/// <summary>
	/// A cell is about to be edited.
	/// </summary>
	public class CellEditEventArgs : EventArgs
	{
		private Cell		m_oCell		= null;
		private ICellEditor	m_oEditor	= null;
		private int			m_nColumn	= -1;
		private int			m_nRow		= -1;

		public CellEditEventArgs(Cell oCell, ICellEditor oEditor, int nColumn, int nRow)
		{
			m_oCell		= oCell;
			m_oEditor	= oEditor;
			m_nColumn	= nColumn;
			m_nRow		= nRow;
		}

		/// <summary>the cell to be edited</summary>
		public Cell Cell
		{
			get { return m_oCell; }
		}

		/// <summary>the editor that will be shown</summary>
		public ICellEditor Editor
		{
			get { return m_oEditor; }
		}

		/// <summary>column index</summary>
		public int Column
		{
			get { return m_nColumn; }
		}

		/// <summary>row index in the TableModel</summary>
		public int Row
		{
			get { return m_nRow; }
		}
	}

	/// <summary>
	/// The button of a cell was clicked.
	/// </summary>
	public class CellButtonEventArgs : EventArgs
	{
		private Cell	m_oCell		= null;
		private int		m_nColumn	= -1;
		private int		m_nRow		= -1;

		public CellButtonEventArgs(Cell oCell, int nColumn, int nRow)
		{
			m_oCell		= oCell;
			m_nColumn	= nColumn;
			m_nRow		= nRow;
		}

		/// <summary>the cell clicked (Cell.Row is its row)</summary>
		public Cell Cell
		{
			get { return m_oCell; }
		}

		/// <summary>column index</summary>
		public int Column
		{
			get { return m_nColumn; }
		}

		/// <summary>row index in the TableModel</summary>
		public int Row
		{
			get { return m_nRow; }
		}
	}
}

namespace XPTable.Renderers
{
	/// <summary>
	/// Header look of a table (kept for the designer code; the header is drawn the system way).
	/// </summary>
	public class GradientHeaderRenderer
	{
		private Color m_oBackColor = SystemColors.Control;

		public Color BackColor
		{
			get { return m_oBackColor; }
			set { m_oBackColor = value; }
		}
	}
}
