/*
 * Manages a link-style browse cell, keyboard shortcuts, deletion and context menus for two
 * SourceGrid2 grids owned by an OriginalChime instance: the original chime grid and the device
 * chime grid. When focus enters a row of the original chime grid, that row's column 1 cell shrinks
 * from a span of two to one, and a new Link cell is placed in column 2. At the same time, the row
 * that last held the link loses that cell and gets its span back; prevRow records which row holds
 * the link. The link's Click goes to the handler here, where NewSel swallows the first click after
 * a focus change, so moving into a row does not open the file browser at once. The Delete key and
 * the context menu both decide whether to offer the owner's delete menu item by checking if any
 * selected row has text in column 1, and OriginalChimeRef must be set before any event arrives
 * because every handler reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;



using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using SourceGrid2.DataModels;
using SourceGrid2.VisualModels;
using SourceGrid2.Selection;
using SourceGrid2.BehaviorModels;



namespace TORNEVAN
{
    /// <summary>
    /// One instance serves both grids. Each handler tells them apart by comparing e.Grid with the
    /// owner's grids, and the key and context-menu handlers treat any grid that is not
    /// OriginalChimeGrid as DeviceChimeGrid.
    /// </summary>
    internal class OriginalChimeCustomBehavior : SourceGrid2.BehaviorModels.BehaviorModelGroup
    {
        /// <summary>
        /// Owner that supplies the grids, visual models, menus and actions. It is set through
        /// OriginalChimeRef and stays null until then.
        /// </summary>
        private OriginalChime _originalChimeRef = null;
        /// <summary>
        /// Row of OriginalChimeGrid whose column 2 currently holds the link cell, or -1 before any
        /// row has taken focus.
        /// </summary>
        private int prevRow = -1;
        /// <summary>
        /// Set when focus moves to a row whose link is freshly built, and cleared by the next
        /// click, so that click does not start browsing.
        /// </summary>
        private bool NewSel = false;
        public OriginalChime OriginalChimeRef
        {
            set
            {
                _originalChimeRef = value;
            }
        }

        /// <summary>
        /// Moves the browse link to the row that just got focus in OriginalChimeGrid. Focus in
        /// DeviceChimeGrid, or focus while more than one cell is selected, changes nothing.
        /// </summary>
        public override void OnFocusEntered(SourceGrid2.PositionEventArgs e)
        {
            try
            {
                if (e.Grid == _originalChimeRef.DeviceChimeGrid)
                    return;
                if (_originalChimeRef.OriginalChimeGrid.Selection.Count > 1)
                    return;

                // Same row with the column 1 span already 1 means the link is in place, so nothing
                // is rebuilt and the next click is allowed through. Example: prevRow 4, focus on
                // row 4, span 1, so NewSel is set false and the method returns.
                if (prevRow != e.Position.Row ||
                        _originalChimeRef.OriginalChimeGrid[e.Position.Row, 1].ColumnSpan != 1)
                {
                    NewSel = true; // To suppress the click event for the Link column
                }
                else
                {
                    NewSel = false;
                    return;
                }
                if (prevRow != e.Position.Row)
                    NewSel = true;
                if (prevRow != -1)
                {
                    // Undoes the link in the old row by dropping its column 2 cell and letting
                    // column 1 span both columns again. The span check skips a row that was
                    // already restored.
                    if (prevRow != e.Position.Row && _originalChimeRef.OriginalChimeGrid[prevRow, 1].ColumnSpan == 1)
                    {
                        _originalChimeRef.OriginalChimeGrid.RemoveCell(prevRow, 2);
                        _originalChimeRef.OriginalChimeGrid[prevRow, 1].ColumnSpan = 2;
                    }
                }

                prevRow = e.Position.Row;
               
                    // Both visual models are reset on every rebuild. The only difference set here
                    // is that VisualProperties5 also gets a pale blue background.
                    _originalChimeRef.VisualProperties4.TextAlignment = ContentAlignment.TopCenter;
                    _originalChimeRef.VisualProperties4.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Underline);
                    _originalChimeRef.VisualProperties4.ForeColor = System.Drawing.Color.Blue;

                    _originalChimeRef.VisualProperties5.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
                    _originalChimeRef.VisualProperties5.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Underline);
                    _originalChimeRef.VisualProperties5.TextAlignment = ContentAlignment.TopCenter;
                    _originalChimeRef.VisualProperties5.ForeColor = System.Drawing.Color.Blue;

                    // Base handling runs first; then column 1 is narrowed to free column 2 for the
                    // link.
                    base.OnFocusEntered(e);
                    _originalChimeRef.OriginalChimeGrid[e.Position.Row, 1].ColumnSpan = 1;
                    // A new Link is created on every rebuild, with its text taken from the
                    // ID_OC_BROWSE message.
                    _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2] = new Link( AppUtil.GetMessage("ID_OC_BROWSE"));

                    SourceGrid2.Position pos = new Position(e.Position.Row, 2);

                    // Binds the new cell to its grid position before its span, behaviors and
                    // visual model are set on it.
                    _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2].BindToGrid(_originalChimeRef.OriginalChimeGrid, pos);
                    _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2].ColumnSpan = 1;

                    // Adding this behavior to the link routes its events to the overrides here,
                    // and its Click goes to the handler below.
                    _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2].Behaviors.Add(this);
                    ((Link)_originalChimeRef.OriginalChimeGrid[e.Position.Row, 2]).Click += new PositionEventHandler(OriginalChimeCustomBehavior_Click);

                    // Odd rows take VisualProperties4 and even rows VisualProperties5. For
                    // example, row 3 gets VisualProperties4 and row 4 gets the one with the pale
                    // blue background.
                    if (e.Position.Row % 2 == 1)
                        _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2].VisualModel = _originalChimeRef.VisualProperties4;
                    else
                        _originalChimeRef.OriginalChimeGrid[e.Position.Row, 2].VisualModel = _originalChimeRef.VisualProperties5;
            }
            catch (Exception excp)
            {
                // Any failure is handed to the owner instead of escaping from the grid event.
                _originalChimeRef.HandleException(excp);
            }
        }

        /// <summary>
        /// Handles link clicks, and is also called from OnDoubleClick with a null sender; sender is
        /// not used.
        /// </summary>
        public void OriginalChimeCustomBehavior_Click(object sender, PositionEventArgs e)
        {
            try
            {
                // A click from DeviceChimeGrid only makes the clicked row the sole selected and
                // focused row.
                if (e.Grid == _originalChimeRef.DeviceChimeGrid)
                {
                    _originalChimeRef.DeviceChimeGrid.Selection.Clear();
                    _originalChimeRef.DeviceChimeGrid.Rows[e.Position.Row].Focus();
                    _originalChimeRef.DeviceChimeGrid.Rows[e.Position.Row].Select = true;
                    return;
                }

                // First click after a focus change: consume it, so clicking into a new row does
                // not open the browser straight away.
                if (NewSel == true)
                {
                    NewSel = false;
                    return;
                }
                
                // Only column 2, where the link sits, starts browsing.
                if (e.Position.Column == 2)
                {
                    _originalChimeRef.BrowseChimeFiles();
                    NewSel = false;
                }
            }
            catch (Exception excp)
            {
                _originalChimeRef.HandleException(excp);
            }
        }

        /// <summary>
        /// Ctrl+Home and Ctrl+End jump to row index 1 or to the last row of the grid that raised
        /// the key. Delete removes the selected chimes from that grid.
        /// </summary>
        public override void OnKeyDown(PositionKeyEventArgs e)
        {
            try
            {
                if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
                {
                    if (e.Grid == _originalChimeRef.OriginalChimeGrid)
                    {
                        _originalChimeRef.OriginalChimeGrid.Selection.Clear();
                        _originalChimeRef.OriginalChimeGrid.Rows[1].Focus();
                        _originalChimeRef.OriginalChimeGrid.Rows[1].Select = true;
                    }
                    else
                    {
                        _originalChimeRef.DeviceChimeGrid.Selection.Clear();
                        _originalChimeRef.DeviceChimeGrid.Rows[1].Focus();
                        _originalChimeRef.DeviceChimeGrid.Rows[1].Select = true;
                    }
                }
                else if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)
                {
                    // Both last indices are computed whichever grid has focus. With 5 rows,
                    // RowsCount - 1 gives row index 4.
                    int rowCnt = _originalChimeRef.OriginalChimeGrid.RowsCount - 1;
                    int devCnt = _originalChimeRef.DeviceChimeGrid.RowsCount - 1;

                    if (e.Grid == _originalChimeRef.OriginalChimeGrid)
                    {
                        _originalChimeRef.OriginalChimeGrid.Selection.Clear();
                        _originalChimeRef.OriginalChimeGrid.Rows[rowCnt].Focus();
                        _originalChimeRef.OriginalChimeGrid.Rows[rowCnt].Select = true;
                    }
                    else
                    {
                        _originalChimeRef.DeviceChimeGrid.Selection.Clear();
                        _originalChimeRef.DeviceChimeGrid.Rows[devCnt].Focus();
                        _originalChimeRef.DeviceChimeGrid.Rows[devCnt].Select = true;
                    }
                }
                else if (e.KeyEventArgs.KeyCode == Keys.Delete) 
                {
                    // The delete menu item is removed first and added back only if some selected
                    // row has text in column 1; with no such row the key does nothing. Example:
                    // rows 2 and 6 selected, row 2 empty and row 6 filled, so the scan stops at
                    // row 6 and deletion runs.
                    bool NonEmptyFound = false;
                    if (e.Grid == _originalChimeRef.OriginalChimeGrid)
                    {
                        if (_originalChimeRef.OriginalChimeContextMenu.MenuItems.Contains(_originalChimeRef.OriginalChimeDeleteMenuItem))
                        {
                            _originalChimeRef.OriginalChimeContextMenu.MenuItems.Remove(_originalChimeRef.OriginalChimeDeleteMenuItem);
                        }
                        NonEmptyFound = false;
                        for (int i = 0; i < _originalChimeRef.OriginalChimeGrid.Selection.SelectedRows.Length; ++i)
                        {
                            int rowIndex = _originalChimeRef.OriginalChimeGrid.Selection.SelectedRows[i].Index;
                            if (_originalChimeRef.OriginalChimeGrid[rowIndex, 1].DisplayText != string.Empty)
                            {
                                NonEmptyFound = true;
                                break;
                            }
                        }
                        if (NonEmptyFound == true)
                        {
                            _originalChimeRef.OriginalChimeContextMenu.MenuItems.Add(_originalChimeRef.OriginalChimeDeleteMenuItem);
                            _originalChimeRef.DeleteChimeFromLibrary(true);
                        }
                    }
                    else
                    {
                        if (_originalChimeRef.DeviceChimeContextMenu.MenuItems.Contains(_originalChimeRef.DeviceChimeDeleteMenuItem))
                        {
                            _originalChimeRef.DeviceChimeContextMenu.MenuItems.Remove(_originalChimeRef.DeviceChimeDeleteMenuItem);
                        }
                        // Same scan for DeviceChimeGrid; NonEmptyFound is still false here from
                        // its declaration.
                        for (int i = 0; i < _originalChimeRef.DeviceChimeGrid.Selection.SelectedRows.Length; ++i)
                        {
                            int rowIndex = _originalChimeRef.DeviceChimeGrid.Selection.SelectedRows[i].Index;
                            if (_originalChimeRef.DeviceChimeGrid[rowIndex, 1].DisplayText != string.Empty)
                            {
                                NonEmptyFound = true;
                                break;
                            }
                        }
                        if (NonEmptyFound == true)
                        {
                            _originalChimeRef.DeviceChimeContextMenu.MenuItems.Add(_originalChimeRef.DeviceChimeDeleteMenuItem);
                            _originalChimeRef.DeleteFromChimeList();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                _originalChimeRef.HandleException(excp);
            }
        }

        /// <summary>
        /// Rebuilds the delete item of the matching grid's menu the same way as the Delete key
        /// does, then shows that grid's menu at the stored mouse position.
        /// </summary>
        public override void OnContextMenuPopUp(PositionContextMenuEventArgs e)
        {
            // Base handling runs before the menu is adjusted and shown.
            base.OnContextMenuPopUp(e);
            bool NonEmptyFound = false;

            try
            {
                if (e.Grid == _originalChimeRef.OriginalChimeGrid)
                {
                    if (_originalChimeRef.OriginalChimeContextMenu.MenuItems.Contains(_originalChimeRef.OriginalChimeDeleteMenuItem))
                    {
                        _originalChimeRef.OriginalChimeContextMenu.MenuItems.Remove(_originalChimeRef.OriginalChimeDeleteMenuItem);
                    }
                    NonEmptyFound = false;
                    for (int i = 0; i < _originalChimeRef.OriginalChimeGrid.Selection.SelectedRows.Length; ++i)
                    {
                        int rowIndex = _originalChimeRef.OriginalChimeGrid.Selection.SelectedRows[i].Index;
                        if (_originalChimeRef.OriginalChimeGrid[rowIndex, 1].DisplayText != string.Empty)
                        {
                            NonEmptyFound = true;
                            break;
                        }
                    }
                    if (NonEmptyFound == true)
                    {
                        _originalChimeRef.OriginalChimeContextMenu.MenuItems.Add(_originalChimeRef.OriginalChimeDeleteMenuItem);
                    }
                    // The menu shown is OriginalChimeGridCntxt, placed at OriginalChimeMousePos
                    // relative to OriginalChimeGrid.
                    _originalChimeRef.OriginalChimeGridCntxt.Show(_originalChimeRef.OriginalChimeGrid, _originalChimeRef.OriginalChimeMousePos);
                }
                else
                {
                    if (_originalChimeRef.DeviceChimeContextMenu.MenuItems.Contains(_originalChimeRef.DeviceChimeDeleteMenuItem))
                    {
                        _originalChimeRef.DeviceChimeContextMenu.MenuItems.Remove(_originalChimeRef.DeviceChimeDeleteMenuItem);
                    }
                    for (int i = 0; i < _originalChimeRef.DeviceChimeGrid.Selection.SelectedRows.Length; ++i)
                    {
                        int rowIndex = _originalChimeRef.DeviceChimeGrid.Selection.SelectedRows[i].Index;
                        if (_originalChimeRef.DeviceChimeGrid[rowIndex, 1].DisplayText != string.Empty)
                        {
                            NonEmptyFound = true;
                            break;
                        }
                    }
                    if (NonEmptyFound == true)
                    {
                        _originalChimeRef.DeviceChimeContextMenu.MenuItems.Add(_originalChimeRef.DeviceChimeDeleteMenuItem);
                    }
                    // The device side shows DeviceChimeGridCntxt at DeviceChimeMousePos relative
                    // to DeviceChimeGrid.
                    _originalChimeRef.DeviceChimeGridCntxt.Show(_originalChimeRef.DeviceChimeGrid, _originalChimeRef.DeviceChimeMousePos);
                }
            }
            catch (Exception excp)
            {
                _originalChimeRef.HandleException(excp);
            }
        }
        /// <summary>
        /// Double-clicking the link cell in OriginalChimeGrid runs the click path. Other grids,
        /// rows without the link (column 1 span not 1) and other columns are ignored.
        /// </summary>
        public override void OnDoubleClick(PositionEventArgs e)
        {
            if (e.Grid != _originalChimeRef.OriginalChimeGrid)
                return;
            if (_originalChimeRef.OriginalChimeGrid[e.Position.Row, 1].ColumnSpan != 1)
                return;
            if (e.Position.Column != 2)
                return;
            // Goes through the NewSel check, so if NewSel is still set this call only clears it.
            // Exceptions are caught inside the click handler.
            OriginalChimeCustomBehavior_Click(null, e);
        }
    }
}
