/*
 * Fills column 0 of a settings grid with unchecked check-box cells captioned from a key-name
 * array, picking the rows from a type string and a category name. An if/else chain compares the
 * type against the class's type constants. Each of the first six named cases leaves out a
 * different row: Patterns row 0, PatStopKey row 1, Make row 2, RelStopKey row 3, Chime row 4 and
 * ChimeStopKey row 5. Times and the fallback fill rows 0 to 5. The category then decides the tail:
 * for Activ2, most branches add KeyName[6] at row 6 and KeyName[7] at row 7; for other categories,
 * KeyName[7] goes into row 6. After placement the grid is auto-sized, and any exception is logged
 * and shown rather than rethrown.
 */
using System;
using System.Windows.Forms;

using ErrorLogger;


namespace TORNEVAN
{
	public partial class Settings : CommonForm
	{
		/// <summary>
		/// KeyName is indexed by row meaning, not by grid position: index n is always the caption
		/// for key n. Outside Activ2, key 7 lands in grid row 6. Every branch except the fallback
		/// reads KeyName[7], so those paths need at least eight entries. Otherwise the
		/// IndexOutOfRangeException is caught below and the grid is left partly filled.
		/// </summary>
		private void CreateActGridOtherCheckBoxes(string CategName, SourceGrid2.Grid FuncKey,  string Typ, string[] KeyName)
		{
			// A null Typ or CategName, a null _patNames, or a short KeyName all throw inside this
			// block, so they reach the catch below instead of the caller.
			try
			{
				// Patterns is the only branch that never creates row 0, whatever _patNames holds.
				if (Typ.Equals(Patterns))
				{
					// Each check box is created with false as its initial value. A CheckBox
					// behaviour model is then added so the cell reacts as a check box in the grid.
					// Every check box in this method follows this same two-step pattern.
					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					// The Activ2 category gets two extra rows (keys 6 and 7). Every other category
					// gets only one, so the grid's row count must match the category.
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 

						// Columns 1 and 2 of row 6 get plain empty cells only in the Activ2 tail,
						// not in the non-Activ2 tail, which places only the row 6 check box.
						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						// Outside Activ2, key 6 is dropped and key 7's caption moves up one row.
						// With KeyName = [k0..k7], row 6 shows k7 and row 7 is not touched.
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
				else if (Typ.Equals(PatStopKey))
				{
					// Row 0 exists only while _patNames, shared with the rest of the class, has at
					// least one entry. With an empty array, the grid's first row stays as it was
					// and only rows 2 to 5 get check boxes here.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					// Row 1 is skipped in this branch, so its grid cell is not touched.
					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					// This tail is the same as in the Patterns branch: Activ2 fills rows 6 and 7,
					// while other categories put key 7's caption in row 6.
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
                
				else if (Typ.Equals(Make))
				{
					// The same _patNames check applies here, so an empty list also removes row 0
					// for Make.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					// Make skips row 2 and goes from row 1 straight to row 3.
					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
				else if (Typ.Equals(RelStopKey))
				{
					// RelStopKey follows the same layout but leaves out row 3.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
				else if (Typ.Equals(Chime))
				{
					// Chime leaves out row 4 and is the first branch to place row 6 before the
					// category test.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					// The category test below replaces this row 6 cell in both outcomes. With
					// Activ2 the final caption is still KeyName[6]. Otherwise it becomes
					// KeyName[7], the same result as in the earlier branches.
					FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
					FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						// This replaces the key-6 cell created just above, so a non-Activ2 Chime
						// grid ends with k7 in row 6.
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
				else if (Typ.Equals(ChimeStopKey))
				{
					// ChimeStopKey leaves out row 5 and, like Chime, creates row 6 before the
					// category test.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                    
					// As in Chime, this row 6 cell is always replaced by one of the two category
					// cases below.
					FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
					FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}

				}
				else if (Typ.Equals(Times))
				{
					// Times fills every row from 0 (when _patNames is non-empty) through 5.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}
				
					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
				
					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                
					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
                
					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					// For Activ2, Times sets only the empty cells in columns 1 and 2 of row 6 and
					// key 7 in row 7. Column 0 of row 6 is not touched here.
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();

						FuncKey[7,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[7,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));                       
					}
					else
					{
						// Outside Activ2, Times matches the other branches and shows key 7 in row
						// 6.
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[7],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false)); 
					}
                
				}
				else
				{
					// The fallback handles any type that matches no constant above and fills rows
					// 0 to 5 with no row left out.
					if (_patNames.Length > 0)
					{
						FuncKey[0,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[0],false);
						FuncKey[0,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));
					}

					FuncKey[1,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[1],false);
					FuncKey[1,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[2,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[2],false);
					FuncKey[2,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[3,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[3],false);
					FuncKey[3,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[4,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[4],false);
					FuncKey[4,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					FuncKey[5,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[5],false);
					FuncKey[5,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

					// The fallback has no else case. A non-Activ2 grid ends at row 5, and it never
					// uses KeyName[7], so six entries are enough there (seven for Activ2).
					if (CategName.Equals(Activ2))
					{
						FuncKey[6,0] = new SourceGrid2.Cells.Real.CheckBox(KeyName[6],false);
						FuncKey[6,0].Behaviors.Add(new SourceGrid2.BehaviorModels.CheckBox(false));

						// Unlike the named branches, the fallback Activ2 tail stops at row 6 and
						// adds no row 7.
						FuncKey[6,1] = new SourceGrid2.Cells.Real.Cell();
						FuncKey[6,2] = new SourceGrid2.Cells.Real.Cell();
						
					}
				}
				// AutoSizeAll is reached only when every assignment above succeeded, so a failure
				// leaves the grid unsized.
				FuncKey.AutoSizeAll();
			}
			catch (Exception ex)
			{
				// The error is both written to the log and shown to the user. The method then
				// returns normally, so callers cannot tell that the grid was only partly built.
				ErrorLog.Write(LogType.TORNEVAN,ex);
				ErrorLog.Show(LogType.TORNEVAN,ex);
			}
		}
	}
}
