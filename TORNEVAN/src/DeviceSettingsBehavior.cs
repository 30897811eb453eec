/*
 * Tracks edits in a SourceGrid2 grid so that a changed value marks the settings and the project as
 * modified. OnEditStarting disables the form's other grids and saves the edited cell's text in
 * PrevValue. OnEditEnded enables them again and compares that text with column 1 of the same row.
 * DeviceRef must be set before an edit that changes a value ends, because it is dereferenced only
 * on that path.
 */
using System;
using System.Windows.Forms;
using ErrorLogger;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Selection;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;


namespace TORNEVAN
{
    public class DeviceSettingsBehavior : BehaviorModelGroup
    {
        #region Properties

        /// <summary>
        /// The form whose EnableOtherGrids call locks and unlocks the sibling grids around each
        /// edit.
        /// </summary>
        private Settings _form;
        bool _dirtyFormRef;
        public bool DirtyFormRef
        {
            set { _dirtyFormRef = value; }
        }

        Settings _deviceRef;
        public Settings DeviceRef
        {
            set { _deviceRef = value; }
        }

        /// <summary>
        /// Text of the cell when editing began. It is compared with CurrValue once editing ends.
        /// </summary>
        protected string PrevValue;
        protected string CurrValue;

        #endregion

        public DeviceSettingsBehavior(Settings Form)
        {
            _form = Form;
        }

        #region Overrides

        public override void OnEditStarting(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditStarting(e);

                Position pos = new Position(e.Position.Row, e.Position.Column);

                IntPtr ptr = e.Grid.Handle;

                // Passing this grid's handle keeps it active while the other grids are disabled
                // until OnEditEnded.
                _form.EnableOtherGrids(ptr, false, 0);

                // Throws if the cell has no value, and the catch block then enables the grids
                // again.
                PrevValue = e.Grid.GetCell(pos).GetValue(pos).ToString();


            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);

                // Enables the grids again so that a failed start does not leave the form locked.
                IntPtr ptr = e.Grid.Handle;

                _form.EnableOtherGrids(ptr, true, 0);
            }
        }

        public override void OnEditEnded(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditEnded(e);
                // The row follows the edit, but the value is always read from column 1.
                Position pos = new Position(e.Position.Row, 1);


                IntPtr ptr = e.Grid.Handle;
                // Enabled before the null check, so the grids are unlocked even when the method
                // returns early.
                _form.EnableOtherGrids(ptr, true, 0);

                // if no value is present in the combobox for the selected cell than dont do anything
                if (e.Grid.GetCell(pos).GetValue(pos) == null)
                {
                    return;
                }


                CurrValue = e.Grid.GetCell(pos).GetValue(pos).ToString();
                // A zero result means the text is unchanged, for example "A" against "A", and
                // nothing is marked dirty.
                if (PrevValue.CompareTo(CurrValue) != 0)
                {
                    //setting the dirty flag
                    _deviceRef.SetDirty(true);
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);

                IntPtr ptr = e.Grid.Handle;
                _form.EnableOtherGrids(ptr, true, 0);
            }
        }

        #endregion

    }
}
