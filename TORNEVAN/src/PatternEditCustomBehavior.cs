/*
 * Provides the cell behavior, visual models and row-building helpers for a pattern-steps grid,
 * shared by every cell it creates. The constructor builds the models and keeps a reference to the
 * grid. CreateBlankRow inserts a row after enforcing step limits and attaches this object to each
 * new cell, so double-clicks and keystrokes on those cells arrive at OnDoubleClick and OnKeyDown.
 * UpdateView and SetVisualProperties renumber rows and give even and odd rows different
 * backgrounds. RefPatternEdit must be set before a double-click or CreateBlankRow, since both call
 * into it.
 */
using System;
using SourceGrid2;
using System.Windows.Forms;
using System.Drawing;

namespace TORNEVAN
{
    public class PatternEditCustomBehavior : SourceGrid2.BehaviorModels.BehaviorModelGroup
    {
        private SourceGrid2.VisualModels.Common _normalModel;
        /// <summary>
        /// Background used on even-numbered rows; NormalModel is used on odd rows.
        /// </summary>
        private SourceGrid2.VisualModels.Common _colorModel;
        private SourceGrid2.VisualModels.Header _rowHeaderModel;
        private SourceGrid2.VisualModels.Header _colHeaderModel;
        private SourceGrid2.BehaviorModels.ColumnHeader _columnBehavior;
        /// <summary>
        /// A no-resize mode that is given to each row-header cell made by CreateBlankRow.
        /// </summary>
        private SourceGrid2.BehaviorModels.Resize _fixed;
        private SourceGrid2.Grid _refGrdPatterns;
        /// <summary>
        /// Set only through IsDirty; nothing in this class changes it after construction.
        /// </summary>
        private bool _isDirty;
        private PatternEdit _refPatternEdit;
        private bool _newStep;

        public SourceGrid2.VisualModels.Common NormalModel
        {
            get
            {
                return _normalModel;
            }
        }

        public SourceGrid2.VisualModels.Common SpecialModel
        {
            get
            {
                return _colorModel;
            }
        }

        public SourceGrid2.VisualModels.Header RowHeaderModel
        {
            get
            {
                return _rowHeaderModel;
            }
        }

        public SourceGrid2.VisualModels.Header ColHeaderModel
        {
            get
            {
                return _colHeaderModel;
            }
        }

        public SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior
        {
            get
            {
                return _columnBehavior;
            }
        }

        public SourceGrid2.BehaviorModels.Resize FixedModel
        {
            get
            {
                return _fixed;
            }
        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }

            set
            {
                _isDirty = value;
            }
        }

        public PatternEdit RefPatternEdit
        {
            set
            {
                _refPatternEdit = value;
            }

            get
            {
                return _refPatternEdit;
            }
        }

        public PatternEditCustomBehavior(ref Grid refGridObj)
        {
            // Unlike the grid itself, the models are created once here and shared by every cell
            // that uses them.
            _normalModel = new SourceGrid2.VisualModels.Common(false);
            _colorModel = new SourceGrid2.VisualModels.Common(false);
            _colorModel.BackColor = Color.FromArgb(237, 243, 254);


            _fixed = new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.None);
            _rowHeaderModel = new SourceGrid2.VisualModels.Header(false);
            _rowHeaderModel.TextAlignment = ContentAlignment.MiddleCenter;
            _rowHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8);

            _colHeaderModel = new SourceGrid2.VisualModels.Header(false);
            _colHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            _colHeaderModel.TextAlignment = ContentAlignment.MiddleCenter;
            // The column-header behavior combines the no-resize mode with a button and an
            // unselectable behavior. It is only exposed through ColumnBehavior and is not applied
            // to any cell here.
            _columnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader(false, (IRangeLoader)null, (IRangeLoader)null, _fixed, new SourceGrid2.BehaviorModels.Button(), new SourceGrid2.BehaviorModels.Unselectable());
            // Holds the caller's grid object, so every later row and cell edit acts on that grid.
            _refGrdPatterns = refGridObj;

            _isDirty = false;
            _newStep = false;
        }

        public override void OnDoubleClick(PositionEventArgs e)
        {
            // With no grid the event is dropped, and the base handler and ModifyStep are not
            // called.
            if (_refGrdPatterns == null)
            {
                return;
            }
            base.OnDoubleClick(e);
            // Hands the clicked row index to the pattern editor to open that step for editing.
            _refPatternEdit.ModifyStep(e.Position.Row);
        }

        public override void OnKeyDown(PositionKeyEventArgs e)
        {
            // Ctrl+Home goes to row 1, not row 0, because row 0 holds the headers. Ctrl+End goes
            // to the last row, RowsCount - 1.
            if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
            {
                _refGrdPatterns.Rows[1].Focus();
                return;
            }
            else if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)
            {
                _refGrdPatterns.Rows[_refGrdPatterns.RowsCount - 1].Focus();
                return;
            }
        }

        /// <summary>
        /// This method updates volume of all the steps, equal to its activation that are created
        /// until now
        /// </summary>
        private void UpdateVolumeOfAllSteps(string activation, string newVolume)
        {
            for (int cnt = 1; cnt < _refGrdPatterns.RowsCount; cnt++)
            {
                // Column 3 holds the activation and column 5 the volume. For example, if rows 2
                // and 5 both show activation "A", both get newVolume. The match uses
                // string.CompareTo, which is a culture-sensitive comparison.
                if (_refGrdPatterns[cnt, 3].DisplayText.CompareTo(activation) == 0)
                {
                    _refGrdPatterns[cnt, 5].Value = newVolume;
                }
            }
        }

        /// <summary>
        /// This method brushes up the rows of steps list in order to proper visual alignment
        /// </summary>
        public void UpdateView()
        {
            int cnt = 0;
            // Starts at 1 to skip the header row. Every data row is renumbered and recolored,
            // which fixes numbering after rows are inserted in the middle.
            for (cnt = 1;
                        cnt < _refGrdPatterns.RowsCount; cnt++)
            {
                SetVisualProperties(cnt);
            }
        }

        /// <summary>
        /// This method alternate row color
        /// </summary>
        public void SetVisualProperties(int row)
        {
            // Rows past the end are ignored, so callers may pass any index.
            if (row >= _refGrdPatterns.RowsCount)
            {
                return;
            }
            // Column 0 shows the row index itself. After an insert at row 3, the old row 3 moves
            // to 4 and gets the value 4 here.
            _refGrdPatterns[row, 0].Value = row;
            // Row 4 gets SpecialModel and row 3 gets NormalModel. Only columns 1 to 5 are styled;
            // columns 6 to 8 keep the model they were created with.
            if (row % 2 == 0)
            {
                _refGrdPatterns[row, 1].VisualModel = SpecialModel;
                _refGrdPatterns[row, 2].VisualModel = SpecialModel;
                _refGrdPatterns[row, 3].VisualModel = SpecialModel;
                _refGrdPatterns[row, 4].VisualModel = SpecialModel;
                _refGrdPatterns[row, 5].VisualModel = SpecialModel;
            }
            else
            {
                _refGrdPatterns[row, 1].VisualModel = NormalModel;
                _refGrdPatterns[row, 2].VisualModel = NormalModel;
                _refGrdPatterns[row, 3].VisualModel = NormalModel;
                _refGrdPatterns[row, 4].VisualModel = NormalModel;
                _refGrdPatterns[row, 5].VisualModel = NormalModel;
            }
        }

        public void CreateBlankRow(int rowPos)
        {
            // RowsCount includes the header row. So with a maximum of 10, insertion is refused
            // when RowsCount is 11, meaning 10 step rows already exist. During a load the warning
            // is skipped but the row is still refused.
            if (_refGrdPatterns.RowsCount > AppUtil.MaxStepsInOnePattern)
            {
                if (!_refPatternEdit.IsStepsLoad)
                {
                    MessageBox.Show(String.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
                                AppUtil.MaxStepsInOnePattern), AppUtil.ApplicationName,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            // This second limit counts steps across all patterns plus this editor's new steps. It
            // applies only when steps are not being loaded, so loading existing data can go past
            // it.
            if ((PatternCreation.TotalPatternSteps + _refPatternEdit.NewSteps) >= AppUtil.MaxPatternSteps && (!_refPatternEdit.IsStepsLoad))
            {
                MessageBox.Show(String.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"),
                                AppUtil.MaxPatternSteps),
                                AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Rows at rowPos and below shift down, but their column-0 numbers are not updated
            // here; UpdateView renumbers them.
            _refGrdPatterns.Rows.Insert(rowPos);
            // The row header shows rowPos and uses the fixed resize mode, so this row cannot be
            // resized from its header.
            _refGrdPatterns[rowPos, 0] = new SourceGrid2.Cells.Real.Header(rowPos, RowHeaderModel, FixedModel);
            // Attaching this behavior to every cell routes clicks and keys on the new row to this
            // object.
            _refGrdPatterns[rowPos, 0].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 1] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdPatterns[rowPos, 1].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 2] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdPatterns[rowPos, 2].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 3] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdPatterns[rowPos, 3].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 4] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdPatterns[rowPos, 4].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 5] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdPatterns[rowPos, 5].Behaviors.Add(this);

            // Columns 6 to 8 start as "True", null and "False" rather than empty, unlike columns 1
            // to 5.
            _refGrdPatterns[rowPos, 6] = new SourceGrid2.Cells.Real.Cell("True");
            _refGrdPatterns[rowPos, 6].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 7] = new SourceGrid2.Cells.Real.Cell(null);
            _refGrdPatterns[rowPos, 7].Behaviors.Add(this);

            _refGrdPatterns[rowPos, 8] = new SourceGrid2.Cells.Real.Cell("False");
            _refGrdPatterns[rowPos, 8].Behaviors.Add(this);
        }
    }
}
