/*
 * Checks relay names typed into column 1 of a grid. Any rejected entry is put back to the text it
 * had when editing began. OnEditStarting saves that text, and OnEditEnded runs three checks in
 * order: no value, characters rejected by AppUtil.ASCIIHWKatakana, and more than 8 characters.
 * Each failure shows a message and writes the saved text back into the cell. An accepted name that
 * differs from the saved one marks the Settings object given through SettingsRef, and the project,
 * as changed.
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
    public class RelaySettingsBehavior : BehaviorModelGroup
    {
        #region Properties
        bool _dirtyFormRef;
        public bool DirtyFormRef
        {
            set { _dirtyFormRef = value; }
        }

        /// <summary>
        /// Dereferenced only when a name actually changes, so it must be set before such an edit
        /// ends.
        /// </summary>
        Settings _settingsRef;
        public Settings SettingsRef
        {
            set { _settingsRef = value; }
        }

        protected string PrevValue;
        protected string CurrValue;
        #endregion

        #region Overrides
        public override void OnEditStarting(PositionCancelEventArgs e) 
        {
            try
            {
                base.OnEditStarting(e);

                // The relay name is always read from column 1, whichever column raised the event.
                Position pos = new Position(e.Position.Row, 1);

                // This snapshot is the value every rejected entry falls back to. It is also the
                // baseline that decides whether the project is marked changed. A cell with no
                // value gives an empty name.
                PrevValue = Convert.ToString(e.Grid.GetCell(pos).GetValue(pos));
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);
            }
        }

        public override void OnEditEnded(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditEnded(e);
                Position pos = new Position(e.Position.Row, 1);

                // An empty cell is refused and the previous name restored. The method returns, so
                // nothing is marked dirty.
                if (e.Grid.GetCell(pos).GetValue(pos) == null)
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_ENTER_RELAYNAME"),
                        AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CurrValue = PrevValue;
                    e.Cell.SetValue(pos, CurrValue);
                    return;
                }

                CurrValue = e.Grid.GetCell(pos).GetValue(pos).ToString();
                // A failed character check restores the previous name and returns before the
                // length check.
                if(!AppUtil.ASCIIHWKatakana(CurrValue))
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_RELAYNAME_ONLY_ENG_HWK"),
                        AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CurrValue = PrevValue;
                    e.Cell.SetValue(pos, CurrValue);
                    return;
                }
                // Example: "ABCDEFGHI" has 9 characters and is refused, while "ABCDEFGH" has 8 and
                // is kept. There is no return here, so the comparison below still runs, now
                // against the restored text.
                if (CurrValue.Length > 8)
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_RELAY_8CHAR"),
                        AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CurrValue = PrevValue;
                    e.Cell.SetValue(pos, CurrValue);
                }
                // After a restore CurrValue equals PrevValue, so only an accepted, different name
                // sets the dirty flags.
                if (PrevValue.CompareTo(CurrValue) != 0)
                {
                    //setting the dirty flag
                    _settingsRef.SetDirty(true);
                    AppUtil.GetMainForm().HasProjectChanged = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);
            }
        }
        #endregion
    }
}
