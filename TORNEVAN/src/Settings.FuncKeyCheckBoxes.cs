/*
 * Builds the check-box cells in column 0 of a function-key grid on the settings form, choosing the
 * rows by the screen type passed in. The pattern screen sets rows 1 to 3, the make screen rows 0,
 * 2 and 3, the chime screen rows 0, 1 and 3, the times screen rows 0 to 3, and any other type rows
 * 0 to 2. Row 0 is added only when _patNames has entries, and on the pattern screen it is never
 * set here. Each check box starts unchecked and gets a check-box behavior, and any exception is
 * logged and shown rather than thrown.
 */
using System;

namespace TORNEVAN
    {
        public partial class Settings : CommonForm
        {
            /// <summary>
            /// KeyName is indexed by grid row, so KeyName[i] labels row i and must have at least
            /// five entries when row 4 is used. If an index is out of range, the exception is
            /// caught below, and cells already placed before it stay in the grid.
            /// </summary>
            private void CreateOtherCheckBoxes(string CategName, SourceGrid2.Grid FuncKey, string Typ, string[] KeyName)
                {
                    try
                    {
                        // A null Typ throws here; the exception is caught, logged and shown, and
                        // no cells are set.
                        if (Typ.Equals(Patterns)) //Pattern Screen
                        {
                            // Row 0 is left untouched on this screen whatever _patNames holds, so
                            // any existing content there stays.
                            FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], false);
                            FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], false);
                            FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], false);
                            FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            // For the Activ2 category a fifth row gets a check box, and columns 1
                            // and 2 of that row are replaced with plain empty cells, overwriting
                            // whatever was there.
                            if (CategName.Equals(Activ2))
                            {
                                FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], false);
                                FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                                FuncKey[4, 1] = new SourceGrid2.Cells.Real.Cell();
                                FuncKey[4, 2] = new SourceGrid2.Cells.Real.Cell();
                            }
                        }
                        else if (Typ.Equals(Make)) //Make Carillon Screen
                        {
                            // Row 0 depends on there being at least one pattern name; with an
                            // empty array it is skipped and keeps its previous cell.
                            if (_patNames.Length > 0)
                            {
                                FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                                FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            }
                            // Row 1 is not set on this screen.
                            FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], false);
                            FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], false);
                            FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            if (CategName.Equals(Activ2))
                            {
                                FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], false);
                                FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                                FuncKey[4, 1] = new SourceGrid2.Cells.Real.Cell();
                                FuncKey[4, 2] = new SourceGrid2.Cells.Real.Cell();
                            }
                        }
                        else if (Typ.Equals(Chime)) //Chime Screen
                        {
                            if (_patNames.Length > 0)
                            {
                                FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                                FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            }
                            // Row 2 is not set on this screen.
                            FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], false);
                            FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], false);
                            FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            if (CategName.Equals(Activ2))
                            {
                                FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], false);
                                FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                                FuncKey[4, 1] = new SourceGrid2.Cells.Real.Cell();
                                FuncKey[4, 2] = new SourceGrid2.Cells.Real.Cell();
                            }
                        }
                        else if (Typ.Equals(Times))//Times Screen
                        {
                            if (_patNames.Length > 0)
                            {
                                FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                                FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            }
                            FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], false);
                            FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], false);
                            FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[3, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3], false);
                            FuncKey[3, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            // Unlike the other branches, row 4 columns 1 and 2 become plain cells
                            // regardless of CategName, and row 4 never gets a check box here even
                            // for Activ2.
                            FuncKey[4, 1] = new SourceGrid2.Cells.Real.Cell();
                            FuncKey[4, 2] = new SourceGrid2.Cells.Real.Cell();
                        }
                        else
                        {
                            // Any Typ that matches none of the four names lands here; row 3 is not
                            // set on this path.
                            if (_patNames.Length > 0)
                            {
                                FuncKey[0, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0], false);
                                FuncKey[0, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            }
                            FuncKey[1, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1], false);
                            FuncKey[1, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            FuncKey[2, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2], false);
                            FuncKey[2, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                            if (CategName.Equals(Activ2))
                            {
                                FuncKey[4, 0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4], false);
                                FuncKey[4, 0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                                FuncKey[4, 1] = new SourceGrid2.Cells.Real.Cell();
                                FuncKey[4, 2] = new SourceGrid2.Cells.Real.Cell();
                            }
                        }
                        // Resizing runs once, after every cell has been placed, so rows and
                        // columns fit the new labels; if an exception occurs earlier, this step is
                        // skipped.
                        FuncKey.AutoSizeAll();
                    }
                    catch (Exception ex)
                    {
                        // The error is written to the log before it is shown, and the method then
                        // returns normally, so callers cannot tell that setup failed.
                        ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.MethodResult, ex);
                        ErrorLogger.ErrorLog.Show(ErrorLogger.LogType.MethodResult, ex);
                    }
                }
        }
    }
