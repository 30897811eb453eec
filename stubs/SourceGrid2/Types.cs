// Stand-in for the outside grid library SourceGrid2, which no registry serves: positions, row and
// column information, event arguments and enums, written from the callers in TORNEVAN.
using System;
using System.Collections;
using System.Windows.Forms;

namespace SourceGrid2
{
	/// <summary>
	/// Rows and columns keep a reference to their Grid and find their Index by searching the grid's
	/// lists on every read; their collections pass inserts and removals on to the Grid.
	/// PositionEventArgs reaches the grid only through its cell, cast to CellBase, so it gives null
	/// when built without a cell. GridSelection stores selected RowInfo objects rather than
	/// indexes, so a selection follows its rows when rows are inserted or removed. It reports them
	/// by walking the grid's RowList; GetRange spans any gaps, so selected rows 2 and 5 give start
	/// 2 and count 4, and an empty selection gives (-1, -1) and 0. Raise sends X, C and V to the
	/// cut, copy and paste events and any other key to ClearCells.
	/// </summary>
	public struct Position
	{
		private int _row;
		private int _column;

		public Position(int row, int col)
		{
			_row = row;
			_column = col;
		}

		public int Row { get { return _row; } }
		public int Column { get { return _column; } }
	}

	public struct Range
	{
		private Position _start;
		private int _rowsCount;

		internal Range(Position start, int rowsCount)
		{
			_start = start;
			_rowsCount = rowsCount;
		}

		public Position Start { get { return _start; } }
		public int RowsCount { get { return _rowsCount; } }
	}

	/// <summary>
	/// A row keeps its identity while rows are inserted and removed; Index is its current place,
	/// -1 once it is removed.
	/// </summary>
	public class RowInfo
	{
		internal Grid Grid;
		internal ArrayList Cells = new ArrayList();
		private int _height = 20;

		public int Index
		{
			get { return (Grid == null) ? -1 : Grid.RowList.IndexOf(this); }
		}

		public int Height
		{
			get { return _height; }
		}

		public bool Select
		{
			set
			{
				if (Grid != null)
					Grid.Selection.SetRow(this, value);
			}
		}

		/// <summary>
		/// Focuses the first cell of the row that can take focus.
		/// </summary>
		public void Focus()
		{
			if (Grid != null)
				Grid.FocusRowCell(Index, 0);
		}

		public class RowInfoCollection
		{
			private Grid _grid;

			internal RowInfoCollection(Grid grid)
			{
				_grid = grid;
			}

			public RowInfo this[int i]
			{
				get { return (RowInfo)_grid.RowList[i]; }
			}

			public void Insert(int i)
			{
				_grid.InsertRow(i);
			}

			public void Remove(int i)
			{
				_grid.RemoveRows(i, 1);
			}

			public void RemoveRange(int start, int count)
			{
				_grid.RemoveRows(start, count);
			}
		}
	}

	public class ColumnInfo
	{
		internal Grid Grid;
		internal bool AutoSize = true;
		private int _width = 80;

		public int Index
		{
			get { return (Grid == null) ? -1 : Grid.ColumnList.IndexOf(this); }
		}

		/// <summary>
		/// Width 0 hides the column.
		/// </summary>
		public int Width
		{
			get { return _width; }
			set
			{
				_width = value;
				if (Grid != null)
					Grid.RefreshLayout();
			}
		}

		/// <summary>
		/// Columns set to None keep their width on AutoSizeAll.
		/// </summary>
		public AutoSizeMode AutoSizeMode
		{
			set { AutoSize = (value != AutoSizeMode.None); }
		}

		public class ColumnInfoCollection
		{
			private Grid _grid;

			internal ColumnInfoCollection(Grid grid)
			{
				_grid = grid;
			}

			public ColumnInfo this[int i]
			{
				get { return (ColumnInfo)_grid.ColumnList[i]; }
			}
		}
	}

	public class PositionEventArgs : EventArgs
	{
		private Position _position;
		private Cells.ICell _cell;

		public PositionEventArgs(Position p, Cells.ICell c)
		{
			_position = p;
			_cell = c;
		}

		public Position Position { get { return _position; } }
		public Grid Grid { get { return (_cell == null) ? null : ((Cells.Real.CellBase)_cell).Grid; } }
	}

	public class PositionCancelEventArgs : EventArgs
	{
		private Position _position;
		private Cells.ICell _cell;
		private Grid _grid;

		internal PositionCancelEventArgs(Grid grid, Position p, Cells.ICell c)
		{
			_grid = grid;
			_position = p;
			_cell = c;
		}

		public Position Position { get { return _position; } }
		public Grid Grid { get { return _grid; } }
		public Cells.ICell Cell { get { return _cell; } }
	}

	public class PositionKeyEventArgs : EventArgs
	{
		private Grid _grid;
		private KeyEventArgs _keyEventArgs;

		internal PositionKeyEventArgs(Grid grid, KeyEventArgs e)
		{
			_grid = grid;
			_keyEventArgs = e;
		}

		public Grid Grid { get { return _grid; } }
		public KeyEventArgs KeyEventArgs { get { return _keyEventArgs; } }
	}

	public class PositionContextMenuEventArgs : EventArgs
	{
		private Grid _grid;

		internal PositionContextMenuEventArgs(Grid grid)
		{
			_grid = grid;
		}

		public Grid Grid { get { return _grid; } }
	}

	public class PositionMouseEventArgs : EventArgs
	{
		private Grid _grid;

		internal PositionMouseEventArgs(Grid grid)
		{
			_grid = grid;
		}

		public Grid Grid { get { return _grid; } }
	}

	public delegate void PositionEventHandler(object sender, PositionEventArgs e);
	public delegate void PositionCancelEventHandler(object sender, PositionCancelEventArgs e);
	public delegate void PositionMouseEventHandler(object sender, PositionMouseEventArgs e);

	public enum CellResizeMode { None }

	[Flags]
	public enum EditableMode { Focus = 1, DoubleClick = 2, SingleClick = 4, F2Key = 8, AnyKey = 16 }

	public enum GridSelectionMode { Row }

	public enum AutoSizeMode { None }

	public enum ContextMenuStyle { None, CellContextMenu }

	public enum FocusStyle { None }

	[Flags]
	public enum GridSpecialKeys { Arrows = 1, Tab = 2, PageDownUp = 4, Enter = 8, Escape = 16, Control = 32, Shift = 64, Space = 128, Default = 255 }

	public interface IRangeLoader
	{
	}

	public static class Utility
	{
		/// <summary>
		/// A text editor model; one model may serve many cells.
		/// </summary>
		public static DataModels.IDataModel CreateDataModel(Type t)
		{
			return new DataModels.EditorModel();
		}
	}
}

namespace SourceGrid2.Selection
{
	/// <summary>
	/// Whole-row selection.
	/// </summary>
	public class GridSelection
	{
		private Grid _grid;
		private ArrayList _rows = new ArrayList();
		private bool _autoClear = true;
		private bool _multi = true;

		public event EventHandler ClipboardCut;
		public event EventHandler ClipboardCopy;
		public event EventHandler ClipboardPaste;
		public event EventHandler ClearCells;

		internal GridSelection(Grid grid)
		{
			_grid = grid;
		}

		public GridSelectionMode SelectionMode { set { } }
		public bool AutoClear { get { return _autoClear; } set { _autoClear = value; } }
		public bool EnableMultiSelection { get { return _multi; } set { _multi = value; } }

		/// <summary>
		/// Number of selected rows.
		/// </summary>
		public int Count
		{
			get { return SelectedRows.Length; }
		}

		public void Clear()
		{
			_rows.Clear();
			_grid.Invalidate();
		}

		/// <summary>
		/// A copy, in row order.
		/// </summary>
		public RowInfo[] SelectedRows
		{
			get
			{
				ArrayList rows = new ArrayList();
				foreach (RowInfo row in _grid.RowList)
				{
					if (_rows.Contains(row))
						rows.Add(row);
				}
				return (RowInfo[])rows.ToArray(typeof(RowInfo));
			}
		}

		/// <summary>
		/// The block from the first to the last selected row.
		/// </summary>
		public Range GetRange()
		{
			RowInfo[] rows = SelectedRows;
			if (rows.Length == 0)
				return new Range(new Position(-1, -1), 0);
			return new Range(new Position(rows[0].Index, 0), rows[rows.Length - 1].Index - rows[0].Index + 1);
		}

		internal bool Contains(RowInfo row)
		{
			return _rows.Contains(row);
		}

		internal void SetRow(RowInfo row, bool selected)
		{
			if (selected && !_rows.Contains(row))
			{
				if (!_multi)
					_rows.Clear();
				_rows.Add(row);
			}
			else if (!selected)
				_rows.Remove(row);
			_grid.Invalidate();
		}

		internal void Raise(Keys key)
		{
			EventHandler handler = (key == Keys.X) ? ClipboardCut : (key == Keys.C) ? ClipboardCopy : (key == Keys.V) ? ClipboardPaste : ClearCells;
			if (handler != null)
				handler(_grid, EventArgs.Empty);
		}
	}
}
