// Stand-in for the XPTable table control, written from the callers in this project
// (CallAPIPropEditor, RadiusPropEditor, GetNumPropEditor, CallConnectPropEditor, UpdateForm, VoiceUploadFrm).
// This file: the Table control, a DataGridView kept in step with the TableModel and ColumnModel.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using XPTable.Editors;
using XPTable.Events;
using XPTable.Renderers;

namespace XPTable.Models
{
	/// <summary>
	/// Table control. The TableModel holds the data: the grid shows it, follows every change of it,
	/// and writes cell edits back to Cell.Text / Cell.Checked at once.
	/// </summary>
	public class Table : Control, ISupportInitialize
	{
		#region Fields

		private DataGridView				m_oGrid				= null;
		/// <summary>drop-down shown over a combo cell while it is edited</summary>
		private System.Windows.Forms.ComboBox	m_oComboBox		= null;
		private ColumnModel					m_oColumnModel		= null;
		private TableModel					m_oTableModel		= null;
		/// <summary>the Column shown by each grid column, in order</summary>
		private ArrayList					m_oGridColumns		= new ArrayList();
		private EventHandler				m_oModelChanged		= null;
		private GradientHeaderRenderer		m_oHeaderRenderer	= null;
		private GridLines					m_eGridLines		= GridLines.None;
		private ColumnHeaderStyle			m_eHeaderStyle		= ColumnHeaderStyle.Clickable;
		private string						m_sNoItemsText		= "";
		private bool						m_bInInit			= false;
		private bool						m_bSyncing			= false;
		private int							m_nEditRow			= -1;
		private int							m_nEditColumn		= -1;

		/// <summary>
		/// A combo cell is about to be edited: the handler fills ((ComboBoxCellEditor)e.Editor).Items.
		/// </summary>
		public event CellEditEventHandler	BeginEditing;

		/// <summary>
		/// The button of a ButtonColumn cell was clicked (not raised for disabled rows).
		/// </summary>
		public event CellButtonEventHandler	CellButtonClicked;

		#endregion

		#region Constructor

		public Table()
		{
			m_oModelChanged = new EventHandler(OnModelChanged);
			// the focus goes to the grid inside, not to the table
			SetStyle(ControlStyles.Selectable, false);

			m_oGrid = new DataGridView();
			m_oGrid.Dock					= DockStyle.Fill;
			m_oGrid.AllowUserToAddRows		= false;
			m_oGrid.AllowUserToDeleteRows	= false;
			m_oGrid.AllowUserToResizeRows	= false;
			m_oGrid.AllowUserToOrderColumns	= false;
			m_oGrid.RowHeadersVisible		= false;
			m_oGrid.MultiSelect				= false;
			m_oGrid.SelectionMode			= DataGridViewSelectionMode.CellSelect;
			m_oGrid.BackgroundColor			= SystemColors.Window;
			m_oGrid.BorderStyle				= BorderStyle.FixedSingle;
			m_oGrid.CellBorderStyle			= DataGridViewCellBorderStyle.None;
			m_oGrid.CellValueChanged				+= new DataGridViewCellEventHandler(m_oGrid_CellValueChanged);
			m_oGrid.CellEndEdit						+= new DataGridViewCellEventHandler(m_oGrid_CellEndEdit);
			m_oGrid.EditingControlShowing			+= new DataGridViewEditingControlShowingEventHandler(m_oGrid_EditingControlShowing);
			m_oGrid.CellClick						+= new DataGridViewCellEventHandler(m_oGrid_CellClick);
			m_oGrid.CellMouseDown					+= new DataGridViewCellMouseEventHandler(m_oGrid_CellMouseDown);
			m_oGrid.CellPainting					+= new DataGridViewCellPaintingEventHandler(m_oGrid_CellPainting);
			m_oGrid.Scroll							+= new ScrollEventHandler(m_oGrid_Scroll);

			m_oComboBox = new System.Windows.Forms.ComboBox();
			m_oComboBox.DropDownStyle	= ComboBoxStyle.DropDownList;
			m_oComboBox.Visible			= false;
			m_oComboBox.SelectionChangeCommitted	+= new EventHandler(m_oComboBox_SelectionChangeCommitted);
			m_oComboBox.DropDownClosed				+= new EventHandler(m_oComboBox_DropDownClosed);
			m_oComboBox.Leave						+= new EventHandler(m_oComboBox_Leave);
			m_oComboBox.PreviewKeyDown				+= new PreviewKeyDownEventHandler(m_oComboBox_PreviewKeyDown);
			m_oComboBox.KeyDown						+= new KeyEventHandler(m_oComboBox_KeyDown);

			m_oGrid.Controls.Add(m_oComboBox);
			this.Controls.Add(m_oGrid);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The columns shown.
		/// </summary>
		public ColumnModel ColumnModel
		{
			get { return m_oColumnModel; }
			set
			{
				if(m_oColumnModel != null)
				{
					m_oColumnModel.Changed -= m_oModelChanged;
				}
				m_oColumnModel = value;
				if(m_oColumnModel != null)
				{
					m_oColumnModel.Changed += m_oModelChanged;
				}
				SyncGrid();
			}
		}

		/// <summary>
		/// The rows shown.
		/// </summary>
		public TableModel TableModel
		{
			get { return m_oTableModel; }
			set
			{
				if(m_oTableModel != null)
				{
					m_oTableModel.Changed -= m_oModelChanged;
				}
				m_oTableModel = value;
				if(m_oTableModel != null)
				{
					m_oTableModel.Changed += m_oModelChanged;
				}
				SyncGrid();
			}
		}

		/// <summary>
		/// true: a click selects the whole row.
		/// </summary>
		public bool FullRowSelect
		{
			get { return m_oGrid.SelectionMode == DataGridViewSelectionMode.FullRowSelect; }
			set { m_oGrid.SelectionMode = value ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
		}

		/// <summary>
		/// Which grid lines are drawn.
		/// </summary>
		public GridLines GridLines
		{
			get { return m_eGridLines; }
			set
			{
				m_eGridLines = value;
				switch(value)
				{
					case GridLines.Both:
						m_oGrid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
						break;
					case GridLines.Columns:
						m_oGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleVertical;
						break;
					case GridLines.Rows:
						m_oGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
						break;
					default:
						m_oGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
						break;
				}
			}
		}

		/// <summary>
		/// Colour of the grid lines.
		/// </summary>
		public Color GridColor
		{
			get { return m_oGrid.GridColor; }
			set { m_oGrid.GridColor = value; }
		}

		/// <summary>
		/// Border around the table.
		/// </summary>
		public BorderStyle BorderStyle
		{
			get { return m_oGrid.BorderStyle; }
			set { m_oGrid.BorderStyle = value; }
		}

		/// <summary>
		/// Font of the column headers.
		/// </summary>
		public Font HeaderFont
		{
			get { return m_oGrid.ColumnHeadersDefaultCellStyle.Font; }
			set { m_oGrid.ColumnHeadersDefaultCellStyle.Font = value; }
		}

		/// <summary>
		/// Header style (the headers never sort here).
		/// </summary>
		public ColumnHeaderStyle HeaderStyle
		{
			get { return m_eHeaderStyle; }
			set { m_eHeaderStyle = value; }
		}

		/// <summary>
		/// Header look (kept; the headers are drawn the system way).
		/// </summary>
		public GradientHeaderRenderer HeaderRenderer
		{
			get { return m_oHeaderRenderer; }
			set { m_oHeaderRenderer = value; }
		}

		/// <summary>
		/// Text for an empty table (kept; an empty table shows nothing).
		/// </summary>
		public string NoItemsText
		{
			get { return m_sNoItemsText; }
			set { m_sNoItemsText = value; }
		}

		/// <summary>
		/// false: no scroll bars.
		/// </summary>
		public bool Scrollable
		{
			get { return m_oGrid.ScrollBars != ScrollBars.None; }
			set { m_oGrid.ScrollBars = value ? ScrollBars.Both : ScrollBars.None; }
		}

		/// <summary>
		/// The selected rows, in row order.
		/// </summary>
		public Row[] SelectedItems
		{
			get
			{
				ArrayList oList = new ArrayList();
				if(m_oTableModel != null)
				{
					DataGridViewRow oGridRow = null;
					bool bSelected = false;
					for(int i = 0; i < m_oGrid.Rows.Count; i++)
					{
						oGridRow	= m_oGrid.Rows[i];
						bSelected	= oGridRow.Selected;
						for(int j = 0; !bSelected && j < oGridRow.Cells.Count; j++)
						{
							bSelected = oGridRow.Cells[j].Selected;
						}
						if(bSelected && m_oTableModel.Rows[i] != null)
						{
							oList.Add(m_oTableModel.Rows[i]);
						}
					}
				}
				return (Row[])oList.ToArray(typeof(Row));
			}
		}

		#endregion

		#region ISupportInitialize

		public void BeginInit()
		{
			m_bInInit = true;
		}

		public void EndInit()
		{
			m_bInInit = false;
			SyncGrid();
		}

		#endregion

		#region Grid in step with the models

		private void OnModelChanged(object sender, EventArgs e)
		{
			SyncGrid();
		}

		/// <summary>
		/// Makes the grid show the ColumnModel and the TableModel as they are now.
		/// </summary>
		private void SyncGrid()
		{
			if(m_bInInit || m_bSyncing)
			{
				return;
			}

			m_bSyncing = true;
			try
			{
				SyncColumns();
				SyncRows();
			}
			finally
			{
				m_bSyncing = false;
			}
		}

		private void SyncColumns()
		{
			int nCount = (m_oColumnModel == null) ? 0 : m_oColumnModel.Columns.Count;
			bool bSame = (nCount == m_oGridColumns.Count);
			for(int i = 0; bSame && i < nCount; i++)
			{
				bSame = (m_oGridColumns[i] == m_oColumnModel.Columns[i]);
			}

			if(!bSame)
			{
				HideComboBox(false);
				m_oGrid.Rows.Clear();
				m_oGrid.Columns.Clear();
				m_oGridColumns.Clear();

				Column oColumn = null;
				DataGridViewColumn oGridColumn = null;
				for(int i = 0; i < nCount; i++)
				{
					oColumn = m_oColumnModel.Columns[i];
					if(oColumn is CheckBoxColumn)
					{
						oGridColumn = new DataGridViewCheckBoxColumn();
					}
					else if(oColumn is ButtonColumn)
					{
						oGridColumn = new DataGridViewButtonColumn();
					}
					else
					{
						oGridColumn = new DataGridViewTextBoxColumn();
					}
					if(oColumn is ComboBoxColumn)
					{
						// room for the drop-down arrow drawn in the cell
						oGridColumn.DefaultCellStyle.Padding = new Padding(0, 0, 16, 0);
					}
					oGridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					m_oGrid.Columns.Add(oGridColumn);
					m_oGridColumns.Add(oColumn);
				}
			}

			for(int i = 0; i < nCount; i++)
			{
				Column oColumn = m_oColumnModel.Columns[i];
				DataGridViewColumn oGridColumn = m_oGrid.Columns[i];
				int nWidth = Math.Max(oColumn.Width, oGridColumn.MinimumWidth);

				if(oGridColumn.HeaderText != oColumn.Text)
				{
					oGridColumn.HeaderText = oColumn.Text;
				}
				if(oGridColumn.Width != nWidth)
				{
					oGridColumn.Width = nWidth;
				}
			}
		}

		private void SyncRows()
		{
			int nCount = (m_oTableModel == null || m_oGrid.Columns.Count == 0) ? 0 : m_oTableModel.Rows.Count;

			if(m_nEditRow >= nCount)
			{
				HideComboBox(false);
			}
			while(m_oGrid.Rows.Count > nCount)
			{
				m_oGrid.Rows.RemoveAt(m_oGrid.Rows.Count - 1);
			}
			if(m_oGrid.Rows.Count < nCount)
			{
				m_oGrid.Rows.Add(nCount - m_oGrid.Rows.Count);
			}

			for(int i = 0; i < nCount; i++)
			{
				SyncRow(i);
			}
		}

		private void SyncRow(int nIndex)
		{
			Row oRow = m_oTableModel.Rows[nIndex];
			DataGridViewRow oGridRow = m_oGrid.Rows[nIndex];

			int nHeight = Math.Max(m_oTableModel.RowHeight, oGridRow.MinimumHeight);
			if(oGridRow.Height != nHeight)
			{
				oGridRow.Height = nHeight;
			}
			Color oForeColor = oRow.Enabled ? Color.Empty : SystemColors.GrayText;
			if(oGridRow.DefaultCellStyle.ForeColor != oForeColor)
			{
				oGridRow.DefaultCellStyle.ForeColor				= oForeColor;
				oGridRow.DefaultCellStyle.SelectionForeColor	= oForeColor;
				m_oGrid.InvalidateRow(nIndex);
			}

			Cell oCell = null;
			object oValue = null;
			bool bReadOnly = false;
			DataGridViewCell oGridCell = null;
			for(int i = 0; i < m_oGridColumns.Count; i++)
			{
				oCell = (i < oRow.Cells.Count) ? oRow.Cells[i] : null;
				if(m_oGridColumns[i] is CheckBoxColumn)
				{
					oValue = (oCell != null && oCell.Checked);
				}
				else
				{
					oValue = (oCell != null) ? oCell.Text : "";
				}
				oGridCell = oGridRow.Cells[i];
				if(!object.Equals(oGridCell.Value, oValue))
				{
					oGridCell.Value = oValue;
				}
				// the grid edits texts only: combo cells are edited by the drop-down and check boxes
				// toggled on click by the table (Mono's check boxes do not always commit); read-only is set
				// cell by cell only (Mono lets a cell's own flag win over its row's)
				bReadOnly = !CanEdit(nIndex, i) || m_oGridColumns[i] is ComboBoxColumn || m_oGridColumns[i] is CheckBoxColumn;
				if(oGridCell.ReadOnly != bReadOnly)
				{
					oGridCell.ReadOnly = bReadOnly;
				}
			}
		}

		/// <summary>
		/// The model cell shown at (nColumn, nRow), or null.
		/// </summary>
		private Cell GetCell(int nRow, int nColumn)
		{
			Row oRow = (m_oTableModel == null) ? null : m_oTableModel.Rows[nRow];
			if(oRow == null || nColumn < 0 || nColumn >= oRow.Cells.Count || nColumn >= m_oGridColumns.Count)
			{
				return null;
			}
			return oRow.Cells[nColumn];
		}

		/// <summary>
		/// true when the cell at (nColumn, nRow) may be edited in the grid or by a drop-down.
		/// </summary>
		private bool CanEdit(int nRow, int nColumn)
		{
			Cell oCell = GetCell(nRow, nColumn);
			if(oCell == null)
			{
				return false;
			}
			Column oColumn = (Column)m_oGridColumns[nColumn];
			return oCell.Row.Enabled && oCell.Row.Editable && oColumn.Editable && !(oColumn is ButtonColumn);
		}

		#endregion

		#region Combo cell editing

		/// <summary>
		/// Raises BeginEditing with the column's editor and shows its items in a drop-down over the cell.
		/// </summary>
		private void BeginComboEdit(int nRow, int nColumn)
		{
			if(!CanEdit(nRow, nColumn) || !(m_oGridColumns[nColumn] is ComboBoxColumn))
			{
				return;
			}
			Cell oCell = GetCell(nRow, nColumn);
			ComboBoxCellEditor oEditor = ((ComboBoxColumn)m_oGridColumns[nColumn]).Editor;

			if(BeginEditing != null)
			{
				BeginEditing(this, new CellEditEventArgs(oCell, oEditor, nColumn, nRow));
			}

			m_nEditRow		= nRow;
			m_nEditColumn	= nColumn;
			m_oComboBox.Items.Clear();
			for(int i = 0; i < oEditor.Items.Count; i++)
			{
				m_oComboBox.Items.Add(oEditor.Items[i]);
				if(oEditor.Items[i] != null && oEditor.Items[i].ToString() == oCell.Text)
				{
					m_oComboBox.SelectedIndex = i;
				}
			}

			Rectangle oBounds = m_oGrid.GetCellDisplayRectangle(nColumn, nRow, false);
			m_oComboBox.SetBounds(oBounds.X, oBounds.Y, oBounds.Width, oBounds.Height);
			m_oComboBox.Visible = true;
			m_oComboBox.BringToFront();
			m_oComboBox.Focus();
			m_oComboBox.DroppedDown = true;
		}

		/// <summary>
		/// Writes the chosen item's text to the edited cell.
		/// </summary>
		private void CommitComboBox()
		{
			Cell oCell = (m_nEditRow < 0) ? null : GetCell(m_nEditRow, m_nEditColumn);
			if(oCell != null && m_oComboBox.SelectedItem != null)
			{
				oCell.Text = m_oComboBox.SelectedItem.ToString();
			}
		}

		private void HideComboBox(bool bFocusGrid)
		{
			m_nEditRow		= -1;
			m_nEditColumn	= -1;
			if(m_oComboBox.Visible)
			{
				m_oComboBox.Visible = false;
				if(bFocusGrid)
				{
					m_oGrid.Focus();
				}
			}
		}

		private void HideComboBoxFocusGrid()
		{
			HideComboBox(true);
		}

		private void HideComboBoxKeepFocus()
		{
			HideComboBox(false);
		}

		private void m_oComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			CommitComboBox();
		}

		private void m_oComboBox_DropDownClosed(object sender, EventArgs e)
		{
			CommitComboBox();
			m_nEditRow = -1;
			if(IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(HideComboBoxFocusGrid));
			}
		}

		private void m_oComboBox_Leave(object sender, EventArgs e)
		{
			m_nEditRow = -1;
			if(IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(HideComboBoxKeepFocus));
			}
		}

		private void m_oComboBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Enter and Escape belong to the drop-down, not to the grid or the form
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
			{
				e.IsInputKey = true;
			}
		}

		private void m_oComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				CommitComboBox();
				HideComboBox(true);
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Escape)
			{
				HideComboBox(true);
				e.Handled = true;
			}
		}

		#endregion

		#region Grid events

		private void m_oGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			e.Control.TextChanged -= new EventHandler(m_oEditingControl_TextChanged);
			e.Control.TextChanged += new EventHandler(m_oEditingControl_TextChanged);
			e.Control.VisibleChanged -= new EventHandler(m_oEditingControl_VisibleChanged);
			e.Control.VisibleChanged += new EventHandler(m_oEditingControl_VisibleChanged);
		}

		private void m_oEditingControl_VisibleChanged(object sender, EventArgs e)
		{
			// the edit has ended (Mono raises no CellEndEdit on Escape and leaves the focus in the editor)
			DataGridViewCell oCurrent = m_oGrid.CurrentCell;
			if(oCurrent == null || m_oGrid.IsCurrentCellInEditMode)
			{
				return;
			}
			PushCell(oCurrent.RowIndex, oCurrent.ColumnIndex);
			if(((Control)sender).Focused)
			{
				m_oGrid.Focus();
			}
		}

		private void m_oEditingControl_TextChanged(object sender, EventArgs e)
		{
			// a text goes to the model on each key (the grid cell itself takes it when the edit ends)
			DataGridViewCell oCurrent = m_oGrid.CurrentCell;
			if(oCurrent == null || !m_oGrid.IsCurrentCellInEditMode || !CanEdit(oCurrent.RowIndex, oCurrent.ColumnIndex))
			{
				return;
			}
			m_bSyncing = true;
			try
			{
				GetCell(oCurrent.RowIndex, oCurrent.ColumnIndex).Text = ((Control)sender).Text;
			}
			finally
			{
				m_bSyncing = false;
			}
		}

		private void m_oGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			PushCell(e.RowIndex, e.ColumnIndex);
		}

		private void m_oGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// the value kept by the grid (the old one after Escape) is the model's too
			PushCell(e.RowIndex, e.ColumnIndex);
		}

		/// <summary>
		/// Writes the grid text at (nColumn, nRow) to the model cell.
		/// </summary>
		private void PushCell(int nRow, int nColumn)
		{
			if(m_bSyncing || nRow < 0 || nColumn < 0)
			{
				return;
			}
			if(!CanEdit(nRow, nColumn) || !(m_oGridColumns[nColumn] is TextColumn))
			{
				// not edited in the grid: show the model again
				SyncGrid();
				return;
			}
			object oValue = m_oGrid.Rows[nRow].Cells[nColumn].Value;
			GetCell(nRow, nColumn).Text = (oValue == null) ? "" : oValue.ToString();
		}

		private void m_oGrid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if(e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= m_oGridColumns.Count)
			{
				return;
			}
			Column oColumn = (Column)m_oGridColumns[e.ColumnIndex];
			if(oColumn is ButtonColumn)
			{
				Cell oCell = GetCell(e.RowIndex, e.ColumnIndex);
				if(oCell != null && oCell.Row.Enabled && CellButtonClicked != null)
				{
					CellButtonClicked(this, new CellButtonEventArgs(oCell, e.ColumnIndex, e.RowIndex));
				}
			}
			else if(oColumn is ComboBoxColumn)
			{
				BeginComboEdit(e.RowIndex, e.ColumnIndex);
			}
			else if(oColumn is CheckBoxColumn && CanEdit(e.RowIndex, e.ColumnIndex))
			{
				Cell oCell = GetCell(e.RowIndex, e.ColumnIndex);
				oCell.Checked = !oCell.Checked;
			}
		}

		private void m_oGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// a right click selects the row under the mouse, for the context menu
			if(e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				m_oGrid.CurrentCell = m_oGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
				m_oGrid.ClearSelection();
				m_oGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
			}
		}

		private void m_oGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// combo cells get a drop-down arrow
			if(e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= m_oGridColumns.Count
				|| !(m_oGridColumns[e.ColumnIndex] is ComboBoxColumn))
			{
				return;
			}
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			Rectangle oArrow = new Rectangle(e.CellBounds.Right - 17, e.CellBounds.Top + 1, 16, e.CellBounds.Height - 3);
			ControlPaint.DrawComboButton(e.Graphics, oArrow, CanEdit(e.RowIndex, e.ColumnIndex) ? ButtonState.Normal : ButtonState.Inactive);
			e.Handled = true;
		}

		private void m_oGrid_Scroll(object sender, ScrollEventArgs e)
		{
			// the mouse wheel over an open drop-down list reaches the grid too: the list keeps its cell
			if(!m_oComboBox.DroppedDown)
			{
				HideComboBox(false);
			}
		}

		#endregion

		#region Overrides

		protected override void OnContextMenuChanged(EventArgs e)
		{
			// the grid covers the table: it shows the table's menu
			m_oGrid.ContextMenu = this.ContextMenu;
			base.OnContextMenuChanged(e);
		}

		#endregion
	}
}
