/*
 * Gives a function-key settings grid the same edit tracking as the other settings behaviours, and
 * also supplies grey visual models for disabled cells. OnEditStarting disables the Settings form's
 * other grids and saves the edited cell's text. OnEditEnded enables them again and compares the
 * new text with that saved value. When the text differs, it marks the Settings object given
 * through FuncKeyRef and the main form's project as changed. Edits in column 0 are skipped at both
 * ends, so they neither lock the grids nor get compared. Any exception is logged, shown and
 * followed by enabling the grids again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ErrorLogger;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Selection;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;


namespace TORNEVAN
{
    public class FuncKeySettingsBehavior : BehaviorModelGroup
    {
        #region Properties

        private Settings _form;
        bool _dirtyFormRef;
        public bool DirtyFormRef
        {
            set { _dirtyFormRef = value; }
        }

        /// <summary>
        /// Built once in the constructor. Callers read it to draw cells as disabled.
        /// </summary>
        SourceGrid2.VisualModels.Common _disabledCell;
        public SourceGrid2.VisualModels.Common DisabledCell
        {
            get { return _disabledCell; }
        }

        SourceGrid2.VisualModels.CheckBox _disabledCheckBox;
        public SourceGrid2.VisualModels.CheckBox DisabledCheckBox
        {
            get { return _disabledCheckBox; }
        }

        Settings _funcKeyRef;
        public Settings FuncKeyRef
        {
            set { _funcKeyRef = value; }
        }

        protected string PrevValue;
        protected string CurrValue;

        #endregion


        public FuncKeySettingsBehavior(Settings Form)
        {
            _form = Form;

            // Copies the default model with its second argument set to false and makes the
            // background light gray.
            _disabledCell = new SourceGrid2.VisualModels.Common(SourceGrid2.VisualModels.Common.Default, false);
            _disabledCell.BackColor = Color.LightGray;

            // The check box model gets the same gray background, with both the box and its text
            // aligned middle-left.
            _disabledCheckBox = new SourceGrid2.VisualModels.CheckBox(SourceGrid2.VisualModels.CheckBox.Default, false);
            _disabledCheckBox.BackColor = Color.LightGray;
            _disabledCheckBox.TextAlignment = ContentAlignment.MiddleLeft;
            _disabledCheckBox.CheckBoxAlignment = ContentAlignment.MiddleLeft;
        }

        #region Overrides
        public override void OnEditStarting(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditStarting(e);

                Position pos = new Position(e.Position.Row, e.Position.Column);

                // Column 0 is left out, so PrevValue keeps whatever it held from the last edit.
                if (pos.Column == 0)
                {
                    return;
                }

                // Locks the other grids only for editable columns. The matching unlock is in
                // OnEditEnded.
                _form.EnableOtherGrids(e.Grid.Handle, false, 0);

                PrevValue = e.Grid.GetCell(pos).GetValue(pos).ToString();


            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);

                _form.EnableOtherGrids(e.Grid.Handle, true, 0);
            }
        }

        public override void OnEditEnded(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditEnded(e);
                Position pos = new Position(e.Position.Row, e.Position.Column);

                // Mirrors the column-0 check in OnEditStarting, so the grids are only unlocked if
                // they were locked.
                if (pos.Column == 0)
                {
                    return;
                }

                _form.EnableOtherGrids(e.Grid.Handle, true, 0);

                // if no value is present in the combobox for the selected cell than dont do anything
                if (e.Grid.GetCell(pos).GetValue(pos) == null)
                {
                    return;
                }


                CurrValue = e.Grid.GetCell(pos).GetValue(pos).ToString();
                // Unlike the device behaviour, this reads the edited column itself, the same cell
                // saved in OnEditStarting.
                if (PrevValue.CompareTo(CurrValue) != 0)
                {
                    //setting the dirty flag
                    _funcKeyRef.SetDirty(true);
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);

                // Unlocks the grids even after a failure so the form stays usable.
                _form.EnableOtherGrids(e.Grid.Handle, true, 0);
            }
        }
        #endregion

    }
}
