/*
 * Handles styling and editing for a three-column pattern grid (name, comment, edit link) and keeps
 * the shared pattern store and comment list in step with what the user types. OnEditStarting saves
 * the cell's current text in PrevValue. OnEditEnded compares the new text with it and then adds,
 * renames or deletes a pattern category, or adds or updates a comment. After a successful change
 * it sets the dirty flag and marks the main form's project as changed. CreateBlankRow inserts
 * editable rows whose name and comment cells carry this same behavior, so their edits come back
 * here, and UpdateView re-applies the alternating row colors.
 */
using System;
using System.Windows.Forms;
using FileManager;
using Framework;
using SourceGrid2;
using System.Drawing;
using ErrorLogger;
using VisualModels = SourceGrid2.VisualModels;
using BehaviorModels = SourceGrid2.BehaviorModels;
using DataModels = SourceGrid2.DataModels;
namespace TORNEVAN
{
    public class PatternsCustomBehavior : SourceGrid2.BehaviorModels.BehaviorModelGroup
    {
        /// <summary>
        /// Set from outside this class; OnDoubleClick opens the pattern editor only while this is
        /// true and resets it to false after opening.
        /// </summary>
        public bool isEditRequest = false;
        public SourceGrid2.VisualModels.Common NormalNameModel
        {
            get { return _normalNameModel; }
        }

        /// <summary>
        /// The Special* models are the tinted variants that SetProperties puts on even rows; the
        /// Normal* models go on odd rows.
        /// </summary>
        public SourceGrid2.VisualModels.Common SpecialNameModel
        {
            get { return _colorNameModel; }
            
        }

        public SourceGrid2.VisualModels.Common NormalCommentModel
        {
            get { return _normalCommentModel; }
        }

        public SourceGrid2.VisualModels.Common SpecialCommentModel
        {
            get { return _colorCommentModel; }
            
        }

        /// <summary>
        /// The time models right-align their text; SetProperties does not assign them to any
        /// column.
        /// </summary>
        public SourceGrid2.VisualModels.Common NormalTimeModel
        {
            get { return _normalTimeModel; }
        }

        public SourceGrid2.VisualModels.Common SpecialTimeModel
        {
            get { return _colorTimeModel; }
            
        }

        /// <summary>
        /// Blue underlined text, used for column 2 so it reads as a link.
        /// </summary>
        public VisualModels.Common NormalEditModel
        {
            get { return _normalEditModel; }
        }

        public VisualModels.Common SpecialEditModel
        {
            get { return _colorEditModel; }
        }

        public VisualModels.Header RowHeaderModel
        {
            get { return _rowHeaderModel; }
        }

        public VisualModels.Header ColHeaderModel
        {
            get { return _colHeaderModel; }
        }

        public BehaviorModels.ColumnHeader ColumnBehavior
        {
            get { return _columnBehavior; }
        }

        public BehaviorModels.Resize FixedModel
        {
            get { return _fixed; }
        }
 

        /// <summary>
        /// One data model instance is shared by the name cells of every row CreateBlankRow makes,
        /// so changing it affects all of them.
        /// </summary>
        public DataModels.IDataModel CellEditor_PatName
        {
            get { return _cellEditor_PatName; }
        }

        public DataModels.IDataModel CellEditor_PatComment
        {
            get { return _cellEditor_PatComment; }
        }
        /// <summary>
        /// Set true by each successful edit in OnEditEnded; nothing in this class sets it back to
        /// false, so the setter is the only way to clear it.
        /// </summary>
        public bool IsDirtyData
        {
            get { return IsDirty; }
            set { IsDirty = value; }
        }    

        public PatternCreation RefPatternCreation
        {
            get
            {
                return this._refPatternCreation;
            }
            set 
            {
                this._refPatternCreation = value;
            }
        }

        DataModels.IDataModel _cellEditor_PatName;
        DataModels.IDataModel _cellEditor_PatComment;

        VisualModels.Common _normalNameModel;
        VisualModels.Common _colorNameModel;
        VisualModels.Common _normalCommentModel;
        VisualModels.Common _colorCommentModel;
        VisualModels.Common _normalTimeModel;
        VisualModels.Common _colorTimeModel;
        VisualModels.Common _normalEditModel;
        VisualModels.Common _colorEditModel;
        VisualModels.Header _rowHeaderModel;
        VisualModels.Header _colHeaderModel;
        BehaviorModels.ColumnHeader _columnBehavior;
        BehaviorModels.Resize _fixed;

        /// <summary>
        /// The grid this behavior styles and edits; row 0 is the header row, so data rows start at
        /// 1.
        /// </summary>
        protected Grid _refPatterns;
        protected PatternCreation _refPatternCreation;
        /// <summary>
        /// The cell text captured when editing starts, cut to the column's length limit.
        /// OnEditEnded compares against it and resets it to "" on most outcomes.
        /// </summary>
        protected string PrevValue;
        protected bool _isDuplicate;
        protected bool IsDirty;
        protected int _rows;

        /// <summary>
        /// Builds every visual and data model once, and cells share them afterwards. The grid is
        /// kept by reference for all later row and cell access.
        /// </summary>
        public PatternsCustomBehavior(ref Grid refGridObj)
        {
            this._refPatterns = refGridObj;
            _normalNameModel = new VisualModels.Common(false);
            _colorNameModel = new VisualModels.Common(false);
            // The name, comment, time and edit tinted models all use this same background so
            // alternating rows show as bands.
            _colorNameModel.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
            _normalCommentModel = new VisualModels.Common(false);
            _colorCommentModel = new VisualModels.Common(false);
            _colorCommentModel.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
            _normalTimeModel = new VisualModels.Common(false);
            _normalTimeModel.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // Constructed from the normal time model after its alignment is set, so the tinted
            // copy starts from those settings.
            _colorTimeModel = new VisualModels.Common(NormalTimeModel, false);
            _colorTimeModel.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
            _normalEditModel = new VisualModels.Common(false);
            _normalEditModel.ForeColor = System.Drawing.Color.Blue;
            _normalEditModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Underline);
            _colorEditModel = new VisualModels.Common(NormalEditModel, false);
            _colorEditModel.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
            // No-resize behavior, handed to the column header behavior so header cells cannot be
            // resized.
            _fixed = new BehaviorModels.Resize(CellResizeMode.None);
            _rowHeaderModel = new VisualModels.Header(false);
            _rowHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            _rowHeaderModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8);
            _colHeaderModel = new VisualModels.Header(false);
            _colHeaderModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Bold);
            _colHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            _columnBehavior = new BehaviorModels.ColumnHeader(false, null, null, _fixed, new BehaviorModels.Button(), new BehaviorModels.Unselectable());
            // Editing starts when a name cell gets focus or is double-clicked; only this model
            // sets EnableEdit explicitly.
            _cellEditor_PatName = Utility.CreateDataModel(typeof(string));
            _cellEditor_PatName.EnableEdit = true;
            _cellEditor_PatName.EditableMode = EditableMode.Focus | EditableMode.DoubleClick;
            _cellEditor_PatComment = Utility.CreateDataModel(typeof(string));
            _cellEditor_PatComment.EditableMode = EditableMode.Focus | EditableMode.DoubleClick;
            IsDirty = false;
            _isDuplicate = false;
            PrevValue = "";
        }
        /// <summary>
        /// Starts at 1 to skip the header. Every row is restyled because inserting a row shifts the
        /// parity of the rows below it.
        /// </summary>
        public void UpdateView()
        {
            for (int i = 1; i < _refPatterns.RowsCount; i++)
            {
                SetProperties(i);
            }
        }

        /// <summary>
        /// Parity picks the style: row 2 gets the tinted models and row 3 the normal ones. Only
        /// columns 0 to 2 are touched.
        /// </summary>
        public void SetProperties(int row)
        {
            if (row % 2 == 0)
            {
                _refPatterns[row, 0].VisualModel = SpecialNameModel;
                _refPatterns[row, 1].VisualModel = SpecialCommentModel;
                _refPatterns[row, 2].VisualModel = SpecialEditModel;
            }
            else
            {
                _refPatterns[row, 0].VisualModel = NormalNameModel;
                _refPatterns[row, 1].VisualModel = NormalCommentModel;
                _refPatterns[row, 2].VisualModel = NormalEditModel;
            }
        }

        /// <summary>
        /// Records the text before editing so OnEditEnded can tell add, rename and delete apart.
        /// Only columns 0 and 1 update PrevValue; an edit in another column leaves the earlier
        /// value in place.
        /// </summary>
        public override void OnEditStarting(PositionCancelEventArgs e)
        {
            base.OnEditStarting(e);          
    
            if (e.Position.Column == 0)
            {
                // An empty name gives PrevValue "", which OnEditEnded treats as a new pattern
                // being added if a name is then typed.
                if (e.Cell.GetDisplayText(e.Position).Length == 0)
                {
                    PrevValue = "";
                    return;
                }
                // Text longer than the limit is stored truncated. For example, with a limit of 8,
                // a 10-character name is saved as its first 8 characters.
                if (e.Cell.GetDisplayText(e.Position).Length > AppUtil.PatternNameLen)
                    PrevValue = (e.Cell.GetDisplayText(e.Position)).Substring(0, AppUtil.PatternNameLen);
                else
                    PrevValue = e.Cell.GetDisplayText(e.Position);
            }
            
            if((e.Position.Column == 1) )
            {
                if(e.Cell.GetDisplayText(e.Position).Length > AppUtil.PatternCommentLen)
                    PrevValue = (e.Cell.GetDisplayText(e.Position)).Substring(0, AppUtil.PatternCommentLen);         
                else
                    PrevValue = e.Cell.GetDisplayText(e.Position);
            }
        }

        /// <summary>
        /// Does nothing, not even the base call, until RefPatternCreation is set. Any exception is
        /// only logged, so store changes made before the throw remain.
        /// </summary>
        public override void OnEditEnded(PositionCancelEventArgs e)
        {

            try
            {
                if (_refPatternCreation == null) return;
                base.OnEditEnded(e);

                DialogResult dlgResult;
                string Value = e.Cell.GetDisplayText(e.Position);

                // Unchanged text ends here without setting the dirty flag.
                if (PrevValue.CompareTo(Value) == 0) return;

                // The checks run in order: character set, then length, then delete, add or rename.
                // A rejected name puts the old text back into the cell.
                if (e.Position.Column == 0)  // name 
                {
                    // Check for valid ASCII, HW Katakana
                    if (!AppUtil.ASCIIHWKatakana(Value))
                    {
                        MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _refPatterns[e.Position.Row, 0].Value = PrevValue;
                        PrevValue = "";
                        return;
                    }
                    // Check length limit
                    if (Value.Length > AppUtil.PatternNameLen)
                    {
                        MessageBox.Show(String.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"), AppUtil.PatternNameLen), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _refPatterns[e.Position.Row, 0].Value = PrevValue;
                        PrevValue = "";
                        return;
                    }

                    // Empty Value but previous value exists, delete pattern
                    if (Value.Length == 0 && PrevValue.Length > 0 && _refPatternCreation.PatternExists(PrevValue))
                    {
                        // Confirms deletion with No as the default button. On Yes, the step count,
                        // the category and the comment are removed, and the change is reported as
                        // a rename from the old name to "".
                        dlgResult = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_DELETE_CONFIRM"), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                        if (dlgResult == DialogResult.Yes)
                        {
                            // Runs before DeleteCategory, so the old name's data is still in the
                            // store when the step count is reduced.
                            PatternCreation.DecrementTotalSteps(PrevValue);
                            PatternCreation.AllPatterns.Patterns.DeleteCategory(PrevValue);
                            _refPatternCreation.PatternComments.CommentLst.DeleteValue("COMMENTS", PrevValue);
                            _refPatternCreation.PatternNameChanged(PrevValue, Value);
                            PrevValue = "";
                            IsDirty = true;
                            if (!AppUtil.GetMainForm().HasProjectChanged)
                                AppUtil.GetMainForm().HasProjectChanged = true;
                            _refPatternCreation.ShowToolTip(false, e.Position.Row);
                            _refPatterns.Rows[e.Position.Row].Select = true;
                            return;
                        }
                        else
                        {
                            // If the user declines, the cell gets its old name back and the
                            // pattern is kept.
                            _refPatterns[e.Position.Row, 0].Value = PrevValue;
                            PrevValue = "";
                            return;
                        }
                    }

                    if (PrevValue.Length == 0 && Value.Length > 0)                     /* It is a new pattern being added */
                    {
                        // A duplicate name clears the cell instead of restoring it, since the row
                        // had no name before.
                        if (_refPatternCreation.PatternExists(Value))
                        {
                            MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _refPatterns[e.Position.Row, 0].Value = "";
                            PrevValue = "";
                            return;
                        }

                        // Names containing '=', '[' or ']' are rejected before anything is written
                        // to the store.
                        if (Value.IndexOf('=') != -1 | Value.IndexOf('[') != -1 | Value.IndexOf(']') != -1)
                        {
                            MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _refPatterns[e.Position.Row, 0].Value = "";
                            PrevValue = "";
                            return;
                        }

                        // A new category starts with both play-count values set to "0". Any
                        // comment already typed in column 1 is stored with it, so a comment
                        // entered before the name is not lost.
                        if (PatternCreation.AllPatterns.Patterns.AddCategory(Value))
                        {
                            PatternCreation.AllPatterns.Patterns.AddValue(Value, AppUtil.PatternChimePlayNum, "0");
                            PatternCreation.AllPatterns.Patterns.AddValue(Value, AppUtil.PatternMakePlayNum, "0");
                            _refPatternCreation.PatternComments.CommentLst.AddValue("COMMENTS", Value, _refPatterns[e.Position.Row, 1].DisplayText);                        
                            PrevValue = "";
                            IsDirty = true;
                            if (!AppUtil.GetMainForm().HasProjectChanged)
                                AppUtil.GetMainForm().HasProjectChanged = true;
                            _refPatternCreation.ShowToolTip(true, e.Position.Row);
                            _refPatterns.Rows[e.Position.Row].Select = true;
                        }
                        else
                        {                            
                            MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _refPatterns[e.Position.Row, 0].Value = "";
                            PrevValue = "";
                            return;
                        }
                        // A blank row is added only when the last row was filled and the row count
                        // is still within MaxPatterns. CreateBlankRow applies its own cap as well.
                        if (e.Position.Row == e.Grid.RowsCount - 1 && e.Grid.RowsCount <= AppUtil.MaxPatterns)    // To check if the entered value is the last row
                            CreateBlankRow(e.Grid.RowsCount);
                    }
                    else
                    {
                        // Renaming an existing row. Duplicate names are refused and the old name
                        // restored.
                        if (PrevValue.CompareTo(Value) != 0)    /* It is an existing pattern being changed */
                        {
                            if (_refPatternCreation.PatternExists(Value))
                            {
                                MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _refPatterns[e.Position.Row, 0].Value = PrevValue;
                                return;
                            } 

                            // If the old name is in the store, the category and its comment key
                            // are renamed and the change is reported. Otherwise the new name is
                            // added as a fresh category along with the row's comment.
                            if (_refPatternCreation.PatternExists(PrevValue))
                            {
                                if (PatternCreation.AllPatterns.Patterns.RenameCategory(PrevValue, Value))
                                {
                                    _refPatternCreation.PatternComments.CommentLst.RenameKey("COMMENTS", PrevValue, Value);
                                    _refPatternCreation.PatternNameChanged(PrevValue, Value);
                                }
                                else
                                {
                                    MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    _refPatterns[e.Position.Row, 0].Value = PrevValue;
                                    return;
                                }
                            }
                            else
                            {                                
								if (PatternCreation.AllPatterns.Patterns.AddCategory(Value))
                                {
                                    _refPatternCreation.PatternComments.CommentLst.AddValue("COMMENTS", Value, _refPatterns[e.Position.Row, 1].DisplayText);
                                }
									else
                                {                            
                                    MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    _refPatterns[e.Position.Row, 0].Value = "";
                                    PrevValue = "";
                                    return;
                                }


                            }
                            IsDirty = true;
                            if (!AppUtil.GetMainForm().HasProjectChanged)
                                AppUtil.GetMainForm().HasProjectChanged = true;
                            // Unlike the add path, this has no MaxPatterns check here; the limit
                            // is enforced only inside CreateBlankRow.
                            if (e.Position.Row == e.Grid.RowsCount - 1)    // To check if the entered value is the last row
                                CreateBlankRow(e.Grid.RowsCount);
                            _refPatterns.Rows[e.Position.Row].Select = true;
                        }
                    }
                }
                else if (e.Position.Column == 1)  // comment
                {
                    
                    // Check length limit 
                    if (e.Cell.GetDisplayText(e.Position).Length > AppUtil.PatternCommentLen)
                    {
                        MessageBox.Show(String.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"), AppUtil.PatternCommentLen), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        _refPatterns[e.Position.Row, 1].Value = PrevValue;
                        return;
                    }

                    // A comment on a row with no name is not stored here; it is picked up by the
                    // add path when a name is entered later.
                    if (_refPatterns[e.Position.Row, 0].DisplayText.Length == 0)
                        return;

                    // If AddValue returns false, the existing entry is updated with ModifyValue
                    // and PatternCommentChanged is raised. A successful first add raises no
                    // notification.
                    if (!_refPatternCreation.PatternComments.CommentLst.AddValue("COMMENTS", _refPatterns[e.Position.Row, 0].DisplayText, Value))
                    {
                        _refPatternCreation.PatternComments.CommentLst.ModifyValue("COMMENTS", _refPatterns[e.Position.Row, 0].DisplayText, Value);
                        _refPatternCreation.PatternCommentChanged(_refPatterns[e.Position.Row, 0].DisplayText, Value);
                    }
                    _refPatterns.Rows[e.Position.Row].Select = true;
                    IsDirty = true;
                    if (!AppUtil.GetMainForm().HasProjectChanged)
                        AppUtil.GetMainForm().HasProjectChanged = true;
                }
            }
            catch (Exception e1)
            {
                // Only the message is logged; the user sees nothing and the cell keeps whatever
                // text it has.
                ErrorLog.Write(LogType.Exception, e1.Message);
            }
        }

        /// <summary>
        /// Opens the pattern editor for the row only when isEditRequest is set and the name cell is
        /// not empty.
        /// </summary>
        public override void OnDoubleClick(PositionEventArgs e)
        {
            if (_refPatternCreation == null)
                return;

            base.OnDoubleClick(e);

            if(isEditRequest)
            {
                    if (_refPatterns[e.Position.Row, 0].DisplayText == "")
                        return;
                    string PatName ="";
                    PatName = _refPatterns[e.Position.Row, 0].DisplayText;

                    string PatCmt = "";
                    PatCmt = _refPatterns[e.Position.Row, 1].DisplayText;
                    _refPatternCreation.ShowPatternEdit(PatName, PatCmt);
                    isEditRequest = false;
            }
        }
        /// <summary>
        /// Opens the pattern editor directly, with no isEditRequest flag. Rows with an empty name
        /// are ignored.
        /// </summary>
        public void CellLink_Click(object sender, PositionEventArgs e)
        {
            if (_refPatterns[e.Position.Row, 0].DisplayText == "")
                return;
            string PatName = "";
            PatName = _refPatterns[e.Position.Row, 0].DisplayText;

            string PatCmt = "";
            PatCmt = _refPatterns[e.Position.Row, 1].DisplayText;
            _refPatternCreation.ShowPatternEdit(PatName, PatCmt);
        }
        /// <summary>
        /// Inserts a blank row at rowPos. Because of the header row, the grid holds at most
        /// MaxPatterns plus one rows; requests past that are dropped. The name and comment cells
        /// get this behavior so their edits reach OnEditEnded, while column 2 gets a plain cell
        /// with no editor. Example: with MaxPatterns of 5, rowPos 6 or a grid already at 6 rows
        /// inserts nothing.
        /// </summary>
        public void CreateBlankRow(int rowPos)
        {
            if (_refPatterns == null)
                return;
            if (rowPos >= AppUtil.MaxPatterns + 1  || _refPatterns.RowsCount >= AppUtil.MaxPatterns + 1)
                return;
            _refPatterns.Rows.Insert(rowPos);
            _refPatterns[rowPos, 0] = new SourceGrid2.Cells.Real.Cell("", _cellEditor_PatName);
            _refPatterns[rowPos, 0].ToolTipText = AppUtil.GetMessage("ID_PATTERN_NAME_TOOLTIP");
            _refPatterns[rowPos, 0].Behaviors.Add(this);
            
            _refPatterns[rowPos, 1] = new SourceGrid2.Cells.Real.Cell("", _cellEditor_PatComment);
            _refPatterns[rowPos, 1].ToolTipText = AppUtil.GetMessage("ID_PATTERN_COMMENT_TOOLTIP");   
            _refPatterns[rowPos, 1].Behaviors.Add(this);
            
            _refPatterns[rowPos, 2] = new SourceGrid2.Cells.Real.Cell("");  // for edit column    
            // Restyles every row, since the insertion may have changed the parity of the rows
            // below it.
            UpdateView();
        }
        
        /// <summary>
        /// Ctrl+Home focuses row 1, the first data row below the header, and Ctrl+End focuses the
        /// last row. Other keys are ignored, and the base handler is not called.
        /// </summary>
        public override void OnKeyDown(PositionKeyEventArgs e)
        {
            if (e.KeyEventArgs.Control  && e.KeyEventArgs.KeyCode == Keys.Home)     // goto first row 
            {
                this._refPatterns.Rows[1].Focus();
            }
            else if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)  // goto last row
            {
                this._refPatterns.Rows[_refPatterns.RowsCount - 1].Focus();
            }
        }
    }
    /// <summary>
    /// Holds a copied pattern: its name, its comment and the PatternFile with its data.
    /// </summary>
    internal struct ClipboardData
    {
        public string PatternName;
        public string Comment;
        public PatternFile CopiedList;
        public ClipboardData(string name, string comnt, PatternFile obj)
        {
            PatternName = name;
            Comment = comnt;
            CopiedList = obj;
        }
    }
}
