/*
 * Fills the settings form's key grids from the active project's key file, and writes the edited
 * key, playlist-volume and relay-name values back. PopulateFunctionKeys builds six grids: four
 * function keys and two activation inputs. Each build reads one key section and replaces invalid
 * values with the first list entry, marking the form dirty. It records the values in the parallel
 * per-key arrays (slots 0–5), then creates check box and combo cells. The save methods read those
 * same slots. The option lists (_patNames, _chimeNames, _relayNames, _volumeNames) are shared
 * fields that every build rebuilds. Each method logs and shows its own exceptions instead of
 * passing them on.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

using ErrorLogger;
using FileManager;
using System.Windows.Forms;
using System.Collections.Generic;
using SourceGrid2;
using SourceGrid2.VisualModels;

namespace TORNEVAN
{
    public partial class Settings : CommonForm
    {
        // Method for populating the First 4 Function Key Grids.
        private void PopulateFuncGrid(string CategName, int Index, Grid FuncKey, string[] KeyName, int Rows, int Cols)
        {
            // Any exception ends the build where it happens and goes to the log-and-show handler,
            // leaving the grid partly filled. Examples are an empty chime list reached by the
            // chime branch or a playlist number that is not numeric.
            try
            {
                // These locals are passed by ref to ReadKeySettings below, which can overwrite
                // them; they start empty so every later Equals and Trim call has a string to work
                // on.
                string keyType = "";//Pattern, Relay, Chime, None
                string pattern = "";//Pattern
                string patternMode = "";//Pattern Mode
                string plist = "";//Playlist
                string relay = "";//Relay
                string relayMode = "";//Make, Break
                string relayTime = "";//Time
                string chimeStop = "";
                string patStop = "";

                Header header4 = new Header();
                header4.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);

                Common common4 = new Common();

                // The pattern list is reloaded from the pattern file on every grid build and
                // copied into the shared _patNames field, which also serves as the option list of
                // the pattern combo box.
                ArrayList patternNameList = _patFile.GetPatternNames();
                _patNames = new string[patternNameList.Count];

                for (int i = 0; i < patternNameList.Count; i++)
                    _patNames[i] = (string)patternNameList[i];

                int patNamesLen = _patNames.Length;//Duplicate for Variable
                string defaultPatternName = "";//Duplicate of patternValues

                ChimesListFile fileChimes = AppUtil.GetActiveProject().GetChimesListFile();
                fileChimes.Refresh();
                // GetKeys is given a single space, and entries equal to a single space are
                // filtered out. The chime check below then treats the stored playlist value as a
                // 1-based position in this array.
                _chimeNames = Array.FindAll(fileChimes.ChimesList.GetKeys(" "), key => key != " ");

                KeyFile keyFile = AppUtil.GetActiveProject().GetKeyFile();
                keyFile.Refresh();
                // Refreshing first makes the read use the current file content; the section read
                // is the one named by CategName.
                keyFile.ReadKeySettings(CategName, ref keyType, ref pattern, ref patStop, ref patternMode, ref plist, ref chimeStop, ref relay, ref relayMode, ref relayTime); //4th one default mode

                bool found = false;

                // Only for pattern keys, the stored pattern is looked up by exact, case-sensitive
                // match. Example: stored "Wave" with list {"Blink","Wave"} gives "Wave". With list
                // {"Blink"} it gives "Blink" and marks the form dirty so the substitute gets
                // saved. With an empty list, or for any other key type, defaultPatternName stays
                // "".
                if (keyType.Equals("PATTERN"))
                {
                    for (int j = 0; j < patNamesLen; j++)
                    {
                        if (_patNames[j].Equals(pattern))
                        {
                            found = true;
                            defaultPatternName = pattern;
                            break;
                        }
                    }

                    if (!found && _patNames.Length > 0)//If not found Pattern then point to the first one.
                    {
                        defaultPatternName = _patNames[0];
                        SetDirty(true);
                    }

                    // The stored mode code becomes display text. "DAY" maps to the day message;
                    // null or any other code maps to the continuous message. SaveKeySettings does
                    // the reverse mapping.
                    if (patternMode == null)
                        patternMode = AppUtil.GetMessage("ID_PAT_CONTINUOUS");
                    else
                        if (patternMode.Equals("DAY"))
                        patternMode = AppUtil.GetMessage("ID_PAT_DAY");
                    else
                        patternMode = AppUtil.GetMessage("ID_PAT_CONTINUOUS");
                }

                //Assign Function Keys to Grid.
                if (!CategName.Equals(Activ2))
                    GetDefaultFuncValues(Index, keyType, pattern, patStop, patternMode, plist, chimeStop, relay, relayMode, relayTime);
                else
                    GetDefaultActiv2Values(keyType, pattern, patStop, patternMode, plist, chimeStop, relay, relayMode, relayTime);

                // The per-key slots were filled just above from the values as read, with the mode
                // already converted. The relay and chime corrections below therefore change only
                // what the grid shows, not the slots. The default chime caption is the chime-list
                // message followed by the stored playlist number.
                string chime = AppUtil.GetMessage("ID_CHIMELST") + plist;
                // Columns are set and empty rows inserted before any cell is assigned; the fixed
                // row indexes below need Rows to be at least 5.
                FuncKey.ColumnsCount = Cols;

                for (int i = 0; i < Rows; i++)
                    FuncKey.Rows.Insert(i);

                // Relay options are the relay prefix plus 1 to 8, and volume options are the
                // volume text plus 0 to 9. The range checks below use the same bounds of 8 and 10.
                _relayNames = RelayValues(8);
                _volumeNames = VolumeValues(10);

                string volData = "";

                //first Assign the DefaultList Value.
                if (keyType.Equals(Patterns))
                {
                    // Rows follow the KeyName order: 0 pattern, 1 relay, 2 chime, 3 none, 4 time
                    // announcement. The row of the stored type gets a checked box. Any type not
                    // matched by the first four tests, stop types included, lands on row 3.
                    FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], true);
                    FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

                    // An empty stored pattern falls back to the first name. This changes only the
                    // local, not defaultPatternName, which the combo box uses.
                    if (_patNames.Length > 0 && pattern.Trim().Equals(""))//For Whole Default Case, so no use with Activ1,2
                        pattern = _patNames[0];//Assigning the List to First Position.
                }
                else if (keyType.Equals(Make)) //Make Relay
                {
                    FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], true);
                    FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    int relTime;
                    // TryParse leaves relTime at 0 on failure, so non-numeric text also fails the
                    // range check. Example: "3" becomes prefix + "3", matching _relayNames[2].
                    // "12" or "x" becomes _relayNames[0] and marks the form dirty.
                    Int32.TryParse(relay, out relTime);

                    if (relay.Trim().Equals(""))
                    {
                        relay = _relayNames[0];
                        SetDirty(true);
                    }
                    else
                        if ((relTime <= 0) || (relTime > 8))
                    {
                        relay = _relayNames[0];
                        SetDirty(true);
                    }
                    else
                        relay = _relayPrefix + relay;
                }
                else if (keyType.Equals(Chime))
                {
                    FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], true);
                    FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

                    // An empty playlist value, or a number outside 1 to the chime count, switches
                    // the caption to the first chime name, sets plist to "1" and marks the form
                    // dirty. A valid number keeps the message-plus-number caption. Int32.Parse
                    // throws on non-numeric text, which goes to the catch.
                    if (plist.Trim().Equals(""))
                    {
                        chime = _chimeNames[0];
                        plist = "1";
                        SetDirty(true);
                    }
                    else
                    {
                        int chmTime = Int32.Parse(plist);

                        if ((chmTime <= 0) || (chmTime > _chimeNames.Length))
                        {
                            chime = _chimeNames[0];
                            plist = "1";
                            SetDirty(true);
                        }
                    }

                    PlFile _playListFile = AppUtil.GetActiveProject().GetPlaylistFile();
                    _playListFile.Refresh();

                    // The volume is read from the playlist entry keyed by the number; parsing and
                    // formatting again turns "03" into "3". Example: a stored volume of 4 selects
                    // _volumeNames[4], while values below 0 or above 9 select _volumeNames[0].
                    int tempVol = Int32.Parse(_playListFile.PlayList.GetValue(Int32.Parse(plist).ToString(), _volKey));

                    if (tempVol < 0 || tempVol >= 10)
                        volData = _volumeNames[0];
                    else
                        volData = _volumeNames[tempVol];
                }
                else if (keyType.Equals(Times))
                {
                    FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], true);
                    FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else
                {
                    FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], true);
                    FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }

                //Now the Pattern ComboBox.
                if (patNamesLen <= 0)//For Reset
                {
                    // With no patterns, the pattern row becomes an unchecked, disabled,
                    // non-editable check box between two blank disabled cells. This replaces the
                    // checked box set above even when the stored type is pattern.
                    FuncKey[0, 1] = new SourceGrid2.Cells.Real.Cell("");
                    FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                    FuncKey[0, 0].VisualModel = _gridFuncKeys.DisabledCheckBox;
                    FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    FuncKey[0, 0].DataModel.EnableEdit = false;
                    FuncKey[0, 0].Invalidate();
                    FuncKey[0, 2] = new SourceGrid2.Cells.Real.Cell("");
                    FuncKey[0, 1].VisualModel = _gridFuncKeys.DisabledCell;
                    FuncKey[0, 2].VisualModel = _gridFuncKeys.DisabledCell;
                }
                else
                {
                    // The combos enter edit mode on F2 or any key. The pattern combo starts at
                    // defaultPatternName, which is blank for non-pattern keys. The mode combo
                    // offers the _patternMode entries.
                    FuncKey[0, 1] = new SourceGrid2.Cells.Real.ComboBox(defaultPatternName, typeof(string), _patNames, true);
                    FuncKey[0, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                    FuncKey[0, 2] = new SourceGrid2.Cells.Real.ComboBox(patternMode, typeof(string), _patternMode, true);
                    FuncKey[0, 2].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                }

                //Relay ComboBox
                FuncKey[1, 1] = new SourceGrid2.Cells.Real.ComboBox(relay, typeof(string), _relayNames, true);
                // The relay combo shows the corrected relay text. For non-relay keys it keeps
                // whatever ReadKeySettings returned, which may match no option.
                FuncKey[1, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;

                // The relay row has no third value, so its last column is a plain blank cell.
                FuncKey[1, 2] = new SourceGrid2.Cells.Real.Cell();

                //Play List ComboBox
                FuncKey[2, 1] = new SourceGrid2.Cells.Real.ComboBox(chime, typeof(string), _chimeNames, true);

                // The volume combo shows volData, which stays empty unless the key type is chime.
                FuncKey[2, 2] = new SourceGrid2.Cells.Real.ComboBox(volData, typeof(string), _volumeNames, true);

                FuncKey[2, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                FuncKey[2, 2].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                // The none row carries no values, so both of its value columns are blank cells.
                FuncKey[3, 1] = new SourceGrid2.Cells.Real.Cell();
                FuncKey[3, 2] = new SourceGrid2.Cells.Real.Cell();
                common4.BackColor = Color.FromArgb(237, 243, 254);
                //Set all other to Checkbox.
                CreateOtherCheckBoxes(CategName, FuncKey, keyType, KeyName);
                // AutoSizeAll fits the rows, then each column width is overwritten with a third of
                // the grid width using integer division, e.g. a width of 301 gives 100 per column.
                FuncKey.AutoSizeAll();

                FuncKey.Columns[0].Width = FuncKey.Width / 3;
                FuncKey.Columns[1].Width = FuncKey.Width / 3;
                FuncKey.Columns[2].Width = FuncKey.Width / 3;
            }
            catch (Exception Exp)
            {
                // The exception is written to the file log and also shown. The method then returns
                // normally, so PopulateFunctionKeys goes on with the next grid.
                ErrorLog.Write(LogType.FILE, Exp);
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

        // Method for populating the Activation Input 1 and Activation Input 2 Grids.
        private void PopulateActivationGrid(string CategName, int Index, Grid FuncKey, string[] KeyName, int Rows, int Cols)
        {
            // Follows the same read, normalize and record steps as PopulateFuncGrid, but lays out
            // eight options that add the three cancel rows; on any exception it stops the same
            // way.
            try
            {
                string keyType = "";//Pattern, Relay, Chime, None
                string pattern = "";//Pattern
                string patternMode = "";//Pattern Mode
                string plist = "";//Playlist
                string relay = "";//Relay
                string relayMode = "";//Make, Break
                string relayTime = "";//Time
                string chimeStop = "";
                string patStop = "";

                Header header4 = new Header();
                header4.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);

                Common common4 = new Common();

                // The shared pattern list is rebuilt again here, so it reflects the pattern file
                // at the moment this grid is built.
                ArrayList patternNameList = _patFile.GetPatternNames();
                _patNames = new string[patternNameList.Count];

                for (int i = 0; i < patternNameList.Count; i++)
                    _patNames[i] = (string)patternNameList[i];

                int patNamesLen = _patNames.Length;//Duplicate for Variable
                string defaultPatternName = "";//Duplicate of patternValues

                ChimesListFile fileChimes = AppUtil.GetActiveProject().GetChimesListFile();
                fileChimes.Refresh();
                // Single-space keys are dropped, so the chime range check below counts only real
                // chime entries.
                _chimeNames = Array.FindAll(fileChimes.ChimesList.GetKeys(" "), key => key != " ");

                KeyFile keyFile = AppUtil.GetActiveProject().GetKeyFile();
                keyFile.Refresh();
                // Activ1 and Activ2 are read by section name the same way as the function keys.
                keyFile.ReadKeySettings(CategName, ref keyType, ref pattern, ref patStop, ref patternMode, ref plist, ref chimeStop, ref relay, ref relayMode, ref relayTime); //4th one default mode

                bool found = false;

                // This pattern lookup and mode conversion match the function-key version: a
                // missing pattern falls back to the first name with the form marked dirty, and
                // modes other than "DAY" show as continuous.
                if (keyType.Equals("PATTERN"))
                {
                    for (int j = 0; j < patNamesLen; j++)
                    {
                        if (_patNames[j].Equals(pattern))
                        {
                            found = true;
                            defaultPatternName = pattern;
                            break;
                        }
                    }

                    if (!found && _patNames.Length > 0)//If not found Pattern then point to the first one.
                    {
                        defaultPatternName = _patNames[0];
                        SetDirty(true);
                    }

                    if (patternMode == null)
                        patternMode = AppUtil.GetMessage("ID_PAT_CONTINUOUS");
                    else
                        if (patternMode.Equals("DAY"))
                        patternMode = AppUtil.GetMessage("ID_PAT_DAY");
                    else
                        patternMode = AppUtil.GetMessage("ID_PAT_CONTINUOUS");
                }

                //Assign Function Keys to Grid.
                if (!CategName.Equals(Activ2))
                    GetDefaultFuncValues(Index, keyType, pattern, patStop, patternMode, plist, chimeStop, relay, relayMode, relayTime);
                else
                    GetDefaultActiv2Values(keyType, pattern, patStop, patternMode, plist, chimeStop, relay, relayMode, relayTime);

                // For Activ1 the slot arrays were filled at index 4 by GetDefaultFuncValues; for
                // Activ2 they were filled at fixed slot 5.
                string chime = AppUtil.GetMessage("ID_CHIMELST") + plist;
                // Activ1 is built with 7 rows and Activ2 with 8, so any row index above 6 is only
                // valid for Activ2.
                FuncKey.ColumnsCount = Cols;

                for (int i = 0; i < Rows; i++)
                    FuncKey.Rows.Insert(i);

                _relayNames = RelayValues(8);
                // The relay and volume option lists are the same 8 relays and 10 levels as for the
                // function keys.
                _volumeNames = VolumeValues(10);

                string volData = "";

                //first Assign the DefaultList Value.

                if (keyType.Equals(Patterns))
                {
                    // Rows follow the Actv order: 0 pattern, 1 cancel pattern, 2 relay, 3 cancel
                    // relay, 4 chime, 5 cancel chime, 6 time announcement, 7 none. The row of the
                    // stored type is checked.
                    FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], true);
                    FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

                    // An empty stored pattern is replaced only in the local; the combo still
                    // starts at defaultPatternName.
                    if (_patNames.Length > 0 && pattern.Trim().Equals(""))//For Whole Default Case, so no use with Activ1,2
                        pattern = _patNames[0];//Assigning the List to First Position.
                }
                else if (keyType.Equals(PatStopKey))//Cancel Pattern
                {
                    FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], true);
                    FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else if (keyType.Equals(Make)) //Make Relay
                {
                    FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], true);
                    FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    int relTime;
                    // A relay that is empty, non-numeric or outside 1 to 8 shows _relayNames[0]
                    // and marks the form dirty; otherwise the prefix is added, e.g. "5" shows as
                    // prefix + "5".
                    Int32.TryParse(relay, out relTime);

                    if (relay.Trim().Equals(""))
                    {
                        relay = _relayNames[0];
                        SetDirty(true);
                    }
                    else
                        if ((relTime <= 0) || (relTime > 8))
                    {
                        relay = _relayNames[0];
                        SetDirty(true);
                    }
                    else
                        relay = _relayPrefix + relay;
                }
                else if (keyType.Equals(RelStopKey))//Cancel relay
                {
                    FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], true);
                    FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else if (keyType.Equals(Chime))//Chime
                {
                    FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], true);
                    FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

                    // As in the function-key grid, a missing or out-of-range chime number shows
                    // the first chime and becomes "1". Non-numeric text makes Int32.Parse throw
                    // into the catch.
                    if (plist.Trim().Equals(""))
                    {
                        chime = _chimeNames[0];
                        plist = "1";
                        SetDirty(true);
                    }
                    else
                    {
                        int chmTime = Int32.Parse(plist);

                        if ((chmTime <= 0) || (chmTime > _chimeNames.Length))
                        {
                            chime = _chimeNames[0];
                            plist = "1";
                            SetDirty(true);
                        }
                    }

                    PlFile _playListFile = AppUtil.GetActiveProject().GetPlaylistFile();
                    _playListFile.Refresh();

                    // The volume index is read from the playlist entry; anything outside 0 to 9
                    // shows the first volume option.
                    int tempVol = Int32.Parse(_playListFile.PlayList.GetValue(Int32.Parse(plist).ToString(), _volKey));

                    if (tempVol < 0 || tempVol >= 10)
                        volData = _volumeNames[0];
                    else
                        volData = _volumeNames[tempVol];
                }
                else if (keyType.Equals(ChimeStopKey))//Cancel ChimeList
                {
                    FuncKey[5, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5], true);
                    FuncKey[5, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else if (keyType.Equals(Times))
                {
                    FuncKey[6, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6], true);
                    FuncKey[6, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else if (CategName.Equals(Activ2))
                {
                    // The none label, KeyName[7], goes to row 7 on Activ2. Activ1 has only rows 0
                    // to 6, so its none label is placed on row 6, the same row the
                    // time-announcement branch uses.
                    FuncKey[7, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7], true);
                    FuncKey[7, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }
                else
                {
                    FuncKey[6, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7], true);
                    FuncKey[6, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                }

                //Now the Pattern ComboBox.
                if (patNamesLen <= 0)
                {
                    // With no patterns the pattern row is shown as blank disabled cells and a
                    // disabled, unchecked, non-editable box, replacing any checked box set above.
                    FuncKey[0, 1] = new SourceGrid2.Cells.Real.Cell("");
                    FuncKey[0, 2] = new SourceGrid2.Cells.Real.Cell("");
                    FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                    FuncKey[0, 0].VisualModel = _gridFuncKeys.DisabledCheckBox;
                    FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    FuncKey[0, 0].DataModel.EnableEdit = false;
                    FuncKey[0, 0].Invalidate();
                    FuncKey[0, 1].VisualModel = _gridFuncKeys.DisabledCell;
                    FuncKey[0, 2].VisualModel = _gridFuncKeys.DisabledCell;
                }
                else
                {
                    // The pattern combo starts at the matched or substituted name, and the mode
                    // combo at the converted mode text.
                    FuncKey[0, 1] = new SourceGrid2.Cells.Real.ComboBox(defaultPatternName, typeof(string), _patNames, true);
                    FuncKey[0, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                    FuncKey[0, 2] = new SourceGrid2.Cells.Real.ComboBox(patternMode, typeof(string), _patternMode, true);
                    FuncKey[0, 2].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                }

                //Empty cell for the Cancel Pattern
                FuncKey[1, 1] = new SourceGrid2.Cells.Real.Cell();
                // The cancel rows hold no values, so their value columns are plain blank cells.
                FuncKey[1, 2] = new SourceGrid2.Cells.Real.Cell();

                //Relay ComboBox
                FuncKey[2, 1] = new SourceGrid2.Cells.Real.ComboBox(relay, typeof(string), _relayNames, true);
                // The relay combo sits on row 2 here because row 1 is the cancel-pattern option.
                FuncKey[2, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                FuncKey[2, 2] = new SourceGrid2.Cells.Real.Cell();

                //Empty Cell for the cancel relay
                FuncKey[3, 1] = new SourceGrid2.Cells.Real.Cell();
                FuncKey[3, 2] = new SourceGrid2.Cells.Real.Cell();

                //Play List ComboBox
                FuncKey[4, 1] = new SourceGrid2.Cells.Real.ComboBox(chime, typeof(string), _chimeNames, true);
                // The volume combo starts at volData, which is filled only when the key type is
                // chime.
                FuncKey[4, 2] = new SourceGrid2.Cells.Real.ComboBox(volData, typeof(string), _volumeNames, true);

                FuncKey[4, 1].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;
                FuncKey[4, 2].DataModel.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.AnyKey;

                //Empty cell for the Cancel Chime
                FuncKey[5, 1] = new SourceGrid2.Cells.Real.Cell();
                FuncKey[5, 2] = new SourceGrid2.Cells.Real.Cell();

                // The trailing blank value cells go to whichever row holds the none option: row 7
                // on Activ2 and row 6 on Activ1.
                if (CategName.Equals(Activ2))
                {
                    FuncKey[7, 1] = new SourceGrid2.Cells.Real.Cell();
                    FuncKey[7, 2] = new SourceGrid2.Cells.Real.Cell();
                }
                else
                {
                    FuncKey[6, 1] = new SourceGrid2.Cells.Real.Cell();
                    FuncKey[6, 2] = new SourceGrid2.Cells.Real.Cell();
                }

                common4.BackColor = Color.FromArgb(237, 243, 254);
                //Set all other to Checkbox.
                CreateActGridOtherCheckBoxes(CategName, FuncKey, keyType, KeyName);
                // After auto-sizing, the columns are forced to equal thirds of the grid width.
                FuncKey.AutoSizeAll();

                FuncKey.Columns[0].Width = FuncKey.Width / 3;
                FuncKey.Columns[1].Width = FuncKey.Width / 3;
                FuncKey.Columns[2].Width = FuncKey.Width / 3;
            }
            catch (Exception Exp)
            {
                // The exception is logged and shown, and PopulateFunctionKeys continues with the
                // remaining grid.
                ErrorLog.Write(LogType.FILE, Exp);
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

        /// <summary>
        /// Used to set functions for Function Key Grids.
        /// </summary>
        public void GetDefaultFuncValues(int Index, string Typ, string Pattern, string PatStop, string Mode,
                                string PList, string ChimeStop, string Relay, string RelayStop,
                                string Time)//Function Keys
        {
            // Records one key's settings in slot Index of the parallel arrays that SaveKeySettings
            // writes out. A pattern key stores its type, pattern name and mode display text. A
            // relay key clears pattern and mode and stores prefix + relay, e.g. "3" becomes prefix
            // + "3", which SaveKeySettings strips back to "3". A chime key stores only its type
            // and playlist number, leaving the other slots as they were.
            if (Typ.Equals(Patterns))
            {
                _type[Index] = Typ;
                _pattern[Index] = Pattern;
                _mode[Index] = Mode;
            }
            else if (Typ.Equals(Make))
            {
                _pattern[Index] = "";
                _mode[Index] = "";
                _type[Index] = Typ;
                _relay[Index] = _relayPrefix + Relay;
            }
            else if (Typ.Equals(Chime))
            {
                _type[Index] = Typ;
                _playList[Index] = PList;
            }
            else if (Typ.Equals(PatStopKey) || Typ.Equals(RelStopKey) ||
                     Typ.Equals(ChimeStopKey) || Typ.Equals(Non) || Typ.Equals(Times))
            {
                // Stop types, none and time announcement store only the type; the pattern, mode,
                // relay and playlist slots keep their earlier values.
                _type[Index] = Typ;
            }
            else
            {
                // For an unrecognized type the value slots are set to null, but _type[Index] is
                // left unchanged.
                _pattern[Index] = null;
                _mode[Index] = null;
                _relay[Index] = null;
                _playList[Index] = null;
            }
        }

        /// <summary>
        /// Method which returns default Values of Key-Settings for Activ2
        /// </summary>
        public void GetDefaultActiv2Values(string Typ, string Pattern, string PatStop, string Mode,
                                string PList, string ChimeStop, string Relay, string RelStop,
                                string Time)
        {
            // Like GetDefaultFuncValues but always writes slot 5, used for Activ2. A relay key
            // here does not clear the pattern and mode slots.
            if (Typ.Equals(Patterns))
            {
                _type[5] = Typ;
                _pattern[5] = Pattern;
                _mode[5] = Mode; //this is for pattern mode only for other keys as default has to be ""
            }
            else if (Typ.Equals(Make))
            {
                _type[5] = Typ;
                _relay[5] = _relayPrefix + Relay;
            }
            else if (Typ.Equals(Chime))
            {
                _type[5] = Typ;
                _playList[5] = PList;
            }
            else if (Typ.Equals(PatStopKey) || Typ.Equals(RelStopKey) || Typ.Equals(ChimeStopKey) || Typ.Equals(Non))
            {
                // The stop types and none also store the playlist value in slot 5.
                _type[5] = Typ;
                _playList[5] = PList;
            }
            else if (Typ.Equals(Times))
            {
                // The time announcement clears the other slots.
                _type[5] = Typ;
                _pattern[5] = null;
                _mode[5] = null;
                _relay[5] = null;
                _playList[5] = null;
            }
            else
            {
                // An unrecognized type nulls the value slots and leaves _type[5] unchanged.
                _pattern[5] = null;
                _mode[5] = null;
                _relay[5] = null;
                _playList[5] = null;
            }
        }

        // Method used to populating the Function key Grids.
        private void PopulateFunctionKeys()
        {
            try
            {
                // The row counts match the label arrays: 5 function-key labels and 8 activation
                // labels. Activ1 gets only 7 rows, so two of its options share row 6.
                int keyRows = 5, keyCols = 3;
                int actRows = 7, actCols = 3;
                int actRowTime = 8; //for Time Announcement
                //Declare those functions as the array.
                string patCancel = AppUtil.GetMessage("ID_PATSTOP");
                string relCancel = AppUtil.GetMessage("ID_RELSTOP");
                string chimeCancel = AppUtil.GetMessage("ID_CHIMESTOP");
                string patName = AppUtil.GetMessage("ID_PATTERN");
                string relName = AppUtil.GetMessage("ID_RELAY");
                string chimeName = AppUtil.GetMessage("ID_CHIME");
                string none = AppUtil.GetMessage("ID_NONE");
                string watchproof = AppUtil.GetMessage("ID_WATCHPROOF");

                // The order of each label array fixes which grid row means which key type in the
                // populate methods.
                string[] Func =
				{
							patName,
							relName,
							chimeName,
                            none, watchproof
				};

                string[] Actv =
				{
							patName,
							patCancel,
							relName,
							relCancel,
							chimeName,
							chimeCancel, watchproof, none
				};

                // The indexes 0–3 for the function keys, 4 for Activ1 and 5 for Activ2 are the
                // slot numbers that SaveKeySettings and SavePLVolumeSettings loop over. Each call
                // catches its own errors, so one failing grid does not stop the later ones. The
                // shared option lists end up holding the values from the last call.
                PopulateFuncGrid(Func1, 0, grdFuncKey1, Func, keyRows, keyCols);
                PopulateFuncGrid(Func2, 1, grdFuncKey2, Func, keyRows, keyCols);
                PopulateFuncGrid(Func3, 2, grdFuncKey3, Func, keyRows, keyCols);
                PopulateFuncGrid(Func4, 3, grdFuncKey4, Func, keyRows, keyCols);
                PopulateActivationGrid(Activ1, 4, grdActivInput1, Actv, actRows, actCols);
                PopulateActivationGrid(Activ2, 5, grdActivInput2, Actv, actRowTime, actCols);
            }
            catch (Exception Exp)
            {
                ErrorLog.Write(LogType.FILE, Exp);
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

        /// <summary>
        /// Method used to Return the RelayNames.
        /// </summary>
        protected virtual string[] RelayValues(int range)
        {
            // Builds range entries named prefix plus a 1-based number, e.g. range 3 gives prefix +
            // "1", prefix + "2", prefix + "3". A range of 0 gives an empty array. The method is
            // virtual, so a derived form can supply other names.
            string[] releayArray = new string[range];

            for (int i = 0; i < range; i++)
            {
                releayArray[i] = _relayPrefix + (i + 1).ToString();
            }

            return releayArray;
        }

        /// <summary>
        /// To set the Volume Names of Chime Volume
        /// </summary>
        private string[] VolumeValues(int range)
        {
            // The array is sized by range, but the loop always fills indexes 0 to 9, so range must
            // be at least 10. With 10, each entry is the volume text plus its own index, so the
            // index equals the volume level.
            string[] releayArray = new string[range];

            for (int i = 0; i < 10; i++)
            {
                releayArray[i] = AppUtil.GetMessage("ID_VOLUME") + i.ToString();
            }

            return releayArray;
        }

        // Method used to Save the Key-Settings in Ini-File.
        private void SaveKeySettings()
        {
            try
            {
                KeyFile keyFile = AppUtil.GetActiveProject().GetKeyFile();
                keyFile.Refresh();

                // Slots 0 to 5 match the indexes used when the grids were populated. A null _type
                // or _mode in a pattern slot throws into the catch and skips the remaining slots.
                for (int i = 0; i < 6; i++)
                {
                    string typ = _type[i];
                    string pat = _pattern[i];
                    string patMode = _mode[i];
                    string pList = _playList[i];
                    string relTime = string.Empty;

                    // Display mode text is turned back into codes: an exact match with the day
                    // message gives "DAY", and anything else gives "CONT". Other types pass _mode
                    // through as stored.
                    if (_type[i].Equals("PATTERN"))
                    {
                        if (_mode[i].Equals(AppUtil.GetMessage("ID_PAT_DAY")))
                        {
                            patMode = "DAY";
                        }
                        else
                        {
                            patMode = "CONT";
                        }
                    }
                    else if (_type[i].Equals("MAKE"))
                    {
                        // Removes the relay prefix to get the stored number, e.g. prefix + "3"
                        // becomes "3". A value shorter than the prefix makes Remove throw.
                        relTime = _relay[i];
                        relTime = relTime.Remove(0, _relayPrefix.Length);
                    }

                    // The pattern and playlist values are passed for every type, relTime is empty
                    // except for relay keys, and the same _time goes to every section. Saving
                    // after each slot keeps the slots written before a later exception.
                    keyFile.SetKeySettings(_sectionName[i], typ, pat, patMode, pList, relTime, _time);

                    keyFile.Save();
                }
            }
            catch (Exception Exp)
            {
                ErrorLog.Write(LogType.FILE, Exp);
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

        // Method used to Save the PlayList - Volume Settings.
        private void SavePLVolumeSettings()
        {
            try
            {
                // Pairs each slot's playlist number with its volume in _volume. The file is saved
                // once after the loop, so an exception in any slot skips the save.
                PlFile plFile = AppUtil.GetActiveProject().GetPlaylistFile();
                plFile.Refresh();

                for (int i = 0; i < 6; i++)
                {
                    plFile.SetPLVolumeSettings(_playList[i], _volume[i]);
                }

                plFile.Save();
            }
            catch (Exception Exp)
            {
                ErrorLog.Write(LogType.FILE, Exp);
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

        //Method used to Save the Relay Settings.
        private void SaveRelaySettings()
        {
            try
            {
                //Holds the active project setUpFile.DAT.
                spFile = AppUtil.GetActiveProject().GetSetUPFile();
                SourceGrid2.Position Cell;

                // Each Position names the same row 1 to 8, column 1 cell that its GetValue call is
                // made on; row 0 is not read.
                Cell = new Position(1, 1);
                Position Cell1 = new Position(2, 1);
                Position Cell2 = new Position(3, 1);
                Position Cell3 = new Position(4, 1);
                Position Cell4 = new Position(5, 1);
                Position Cell5 = new Position(6, 1);
                Position Cell6 = new Position(7, 1);
                Position Cell7 = new Position(8, 1);

                //Set the Values to the RelayName Strings
                spFile.RY1Name = grdRelayName[1, 1].GetValue(Cell).ToString();
                spFile.RY2Name = grdRelayName[2, 1].GetValue(Cell1).ToString();
                spFile.RY3Name = grdRelayName[3, 1].GetValue(Cell2).ToString();
                spFile.RY4Name = grdRelayName[4, 1].GetValue(Cell3).ToString();
                spFile.RY5Name = grdRelayName[5, 1].GetValue(Cell4).ToString();
                spFile.RY6Name = grdRelayName[6, 1].GetValue(Cell5).ToString();
                spFile.RY7Name = grdRelayName[7, 1].GetValue(Cell6).ToString();
                spFile.RY8Name = grdRelayName[8, 1].GetValue(Cell7).ToString();
            }
            catch (Exception Exp)
            {
                ErrorLog.Write(LogType.FILE, Exp);
                // Errors are logged and shown; the caller is not told that the relay names were
                // only partly copied.
                ErrorLog.Show(LogType.FILE, Exp);
            }
        }

    }
}
