/*
 * Builds and saves the settings form. On load it refreshes the active project's pattern file and
 * setup file. It fills the relay-name grid and the device grid from setup values, fills the
 * function-key and activation-input grids, then attaches shared behavior objects and click
 * handlers to their cells. On save the grid contents go back through the Save and Get methods, the
 * setup file (spFile) is written first, then the pattern file (_patFile), and DirtyForm is
 * cleared. OnSave uses the spFile and _patFile fields, which only Settings_Load and the populate
 * methods assign, so the form must have loaded first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;

using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;
using FileManager;
using Framework;
using ErrorLogger;

using Cell = SourceGrid2.Cells.Real.Cell;
using ColumnHeader = SourceGrid2.Cells.Real.ColumnHeader;
using ComboBox = SourceGrid2.Cells.Real.ComboBox;
using Header = SourceGrid2.Cells.Real.Header;
using CommonVisual = SourceGrid2.VisualModels.Common;
using VisualHeader = SourceGrid2.VisualModels.Header;
using Cursor = System.Windows.Forms.Cursor;

namespace TORNEVAN
{
	public partial class Settings : CommonForm
	{
		/// <summary>
		/// Grids are filled first and behaviors attached after, because each populate step assigns
		/// new cell objects into the grid and would drop handlers attached to the cells it
		/// replaces.
		/// </summary>
		private void Settings_Load(object sender, System.EventArgs e)
		{
			try
			{	
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_BUSY");
				Cursor.Current	= Cursors.WaitCursor;
				// Sets half-width katakana IME for the form's inputs and subscribes
				// InputLanguageChange to input-language switches.
				this.ImeMode = ImeMode.KatakanaHalf;	
				this.InputLanguageChanged += new InputLanguageChangedEventHandler(this.InputLanguageChange);
				DirtyForm		= false;

				// The pattern file is refreshed here and is not written again until OnSave calls
				// _patFile.Save().
				_patFile		= AppUtil.GetActiveProject().GetPatternFile();
				_patFile.Refresh();

				this.AutoScroll = true;
				
				// Disable the File menu
				AppUtil.GetMainForm().DisableFileMenu( true );
				// Both menus are disabled while loading. The File menu is turned back on near the
				// end of this method or in the catch block, but the Edit menu stays off until
				// OnClose.
				AppUtil.GetMainForm().DisableEditMenu( true );
				PopulateRelaySettings();
				// Row 0 holds the column headers, so row 1 is the first relay-name cell.
				grdRelayName.Rows[1].Focus();
				grdRelayName.Selection.AutoClear = false;

				_gridFuncKeys = new FuncKeySettingsBehavior(this);
				_gridFuncKeys.FuncKeyRef = this;
				PopulateDeviceSettings();
				PopulateFunctionKeys();
			
				SetFuncKey1Values();
				SetFuncKey2Values();
				SetFuncKey3Values();
				SetFuncKey4Values();
				SetActivInput1Values();
				SetActivInput2Values();

				_gridRelayHandler = new RelaySettingsBehavior();
				_gridRelayHandler.SettingsRef = this;
				// SettingsRef hands the behavior this form, and DirtyFormRef receives the flag's
				// current value.
				_gridRelayHandler.DirtyFormRef = this.DirtyForm;

				// The indexer is [row, column], so this attaches the handler to column 1 of rows
				// 1–8, the eight editable relay names.
				for (int ctr=1; ctr < 9; ctr++)
				{
					grdRelayName[ctr ,1].Behaviors.Add ( _gridRelayHandler );
				}

				_gridDeviceHandler = new DeviceSettingsBehavior(this);
				_gridDeviceHandler.DeviceRef = this;
				_gridDeviceHandler.DirtyFormRef = this.DirtyForm;

				// Rows 0–2 of column 1 are the LCD, auto-start and amp-sync combo cells built in
				// PopulateDeviceSettings.
				for (int ctr =0; ctr < 3; ctr++)
				{
					grdDevSettings[ctr, 1].Behaviors.Add(_gridDeviceHandler);
				}

				_gridFuncKeys.DirtyFormRef = this.DirtyForm;

				// The first index is the row (as in grdRelayName[row,1]), so despite the loop
				// names this covers rows 0–3 by columns 0–2 of each of the four function-key
				// grids, all sharing the one _gridFuncKeys instance.
				for( int loopCol = 0; loopCol < 4; loopCol++ )
				{
					for( int loopRow = 0; loopRow < 3 ; loopRow++ )
					{
						grdFuncKey1[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
						grdFuncKey2[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
						grdFuncKey3[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
						grdFuncKey4[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
					}
				}
				
				// Same pattern for the first activation-input grid, rows 0–6 by columns 0–2.
				for( int loopCol = 0; loopCol < 7; loopCol++ )
				{
					for( int loopRow = 0; loopRow < 3 ; loopRow++ )
					{
						grdActivInput1[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
					}
				}
				
				// Second activation-input grid, rows 0–7 by columns 0–2.
				for( int loopCol = 0; loopCol < 8; loopCol++ )
				{
					for( int loopRow = 0; loopRow < 3 ; loopRow++ )
					{
						grdActivInput2[ loopCol, loopRow ].Behaviors.Add ( _gridFuncKeys );
					}
				}

				// Light duty grid checkbox handler
				grdFuncKey1.Click += new System.EventHandler( this.grd_Click );
				grdFuncKey2.Click += new System.EventHandler( this.grd_Click );
				grdFuncKey3.Click += new System.EventHandler( this.grd_Click );
				grdFuncKey4.Click += new System.EventHandler( this.grd_Click );
				grdActivInput1.Click += new System.EventHandler( this.grd_Click );
				grdActivInput2.Click += new System.EventHandler( this.grd_Click );

				// One CustomEvents instance serves column 0 of every row attached below, so the
				// checkbox handlers must work out the grid and row from the sender and position
				// arguments.
				CustomEvents lightDutyCheckBehavior = new CustomEvents();
				lightDutyCheckBehavior.MouseUp += new SourceGrid2.PositionMouseEventHandler(this.checkBoxValueChanged_MouseUp);
				lightDutyCheckBehavior.Click += new SourceGrid2.PositionEventHandler(this.checkBoxValueChanged_Click);

				// Row counts (4, 7, 8) match the row ranges used above for each grid.
				for (int lightDutyChkLoop =0; lightDutyChkLoop < 4; lightDutyChkLoop++)
				{
					grdFuncKey1[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
					grdFuncKey2[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
					grdFuncKey3[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
					grdFuncKey4[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
				}

				for (int lightDutyChkLoop =0; lightDutyChkLoop < 7; lightDutyChkLoop++)
				{
					grdActivInput1[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
				}

				for (int lightDutyChkLoop =0; lightDutyChkLoop < 8; lightDutyChkLoop++)
				{
					grdActivInput2[ lightDutyChkLoop, 0 ].Behaviors.Add ( lightDutyCheckBehavior );
				}
					
				// Whole-row selection, with AutoClear off as on the relay grid.
				this.grdFuncKey1.Selection.SelectionMode = GridSelectionMode.Row;
				this.grdFuncKey2.Selection.SelectionMode = GridSelectionMode.Row;
				this.grdFuncKey3.Selection.SelectionMode = GridSelectionMode.Row;
				this.grdFuncKey4.Selection.SelectionMode = GridSelectionMode.Row;
				this.grdActivInput1.Selection.SelectionMode = GridSelectionMode.Row;
				this.grdActivInput2.Selection.SelectionMode = GridSelectionMode.Row;

				this.grdFuncKey1.Selection.AutoClear = false;
				this.grdFuncKey2.Selection.AutoClear = false;
				this.grdFuncKey3.Selection.AutoClear = false;
				this.grdFuncKey4.Selection.AutoClear = false;
				this.grdActivInput1.Selection.AutoClear = false;
				this.grdActivInput2.Selection.AutoClear = false;

				AutoScroll = true;		
				// Enable the File menu
				AppUtil.GetMainForm().DisableFileMenu( false );

				Cursor.Current	= Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");
				// Cleared last so the freshly loaded form reports no unsaved changes.
				SetDirty(false);
			}
			catch (Exception ex)
			{
				// On failure the File menu and cursor are restored, but the status bar keeps the
				// busy text and any grids not yet built stay partly set up.
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
				AppUtil.GetMainForm().DisableFileMenu( false );
				Cursor.Current	= Cursors.Default;
			}
		}

		/// <summary>
		/// Forwards a plain grid click to checkBoxValueChanged_Click when focus sits in column 0.
		/// For example, focus at row 3, column 0 produces Position(3, 0) together with the cell at
		/// [3, 0]. It returns without action on a null sender, when no row or column has focus, or
		/// when the focused column is not 0.
		/// </summary>
		private void grd_Click(object sender, System.EventArgs e)
		{
			Grid fnGrid;
			try
			{
				if ( sender == null )
				{
					return ;
				}

				fnGrid = sender as Grid;
				if ( fnGrid.FocusColumn == null )
				{
					return ;
				}
				if ( fnGrid.FocusRow == null )
				{
					return ;
				}
				if ( fnGrid.FocusColumn.Index != 0 )
				{
					return ;
				}
				Position pstr = new Position(fnGrid.FocusRow.Index, 0 );

				checkBoxValueChanged_Click ( sender,
					new PositionEventArgs( pstr, fnGrid[fnGrid.FocusRow.Index, 0]) );		
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex) ;
				ErrorLog.Show(LogType.FILE,ex) ;
			}
		}
		/// <summary>
		/// The base form reads this to decide whether there are unsaved changes.
		/// </summary>
		protected override bool OnIsDirty() 
		{
			return DirtyForm;
		}
		// Save :
		// This function triggers the saving of the properties/values in the files
		protected override bool OnSave()
		{
			grdFuncKey1.Focus();
			SaveRelaySettings();
			SaveDeviceSettings();
			spFile.Save();

			GetFuncKey1Values();
			GetFuncKey2Values();
			GetFuncKey3Values();
			GetFuncKey4Values();
			GetActivInput1Values();
			GetActivInput2Values();
			SaveKeySettings();

			SavePLVolumeSettings();	
			UpdateNoUseSection();
			_patFile.Save();			
			DirtyForm = false;
			return true;
		}	

		/// <summary>
		/// Public setter for the flag that OnIsDirty reports.
		/// </summary>
		public void SetDirty(bool dirtyStatus)
		{
			DirtyForm = dirtyStatus;
		}

		/// <summary>
		/// Re-enables the Edit menu disabled in Settings_Load before closing.
		/// </summary>
		protected override void OnClose()
		{
			AppUtil.GetMainForm().DisableEditMenu( false );
			Close();
		}

		// PopulateRelaySettings:
		// This function reads the preference values from the respective property files,
		// populates the preference values in the respective grid controls
		private void PopulateRelaySettings()
		{
			try
			{
				CommonVisual colHeader = new CommonVisual();
				colHeader.BackColor = Color.FromArgb( 237, 243, 254 );
			
				spFile = AppUtil.GetActiveProject().GetSetUPFile();
				spFile.Refresh();

				// Populating the Name group in the Relay Setting section

				// adding row
				for( int loopRow = 0; loopRow < 9; loopRow++ )
				{
					grdRelayName.Rows.Insert( loopRow );	
				}


				// setting Column headers
				grdRelayName.ColumnsCount = 2;
				grdRelayName.FixedColumns = 1;

				string relay = AppUtil.GetMessage( "ID_RELAY" );
				string name = AppUtil.GetMessage( "ID_NAME" );

				grdRelayName[0,0] = new ColumnHeader( relay );
				grdRelayName[0,1] = new ColumnHeader( name );

				// setting visualmodel for the columnheaders
				VisualHeader columnVisual = new VisualHeader();
				columnVisual.Font = new Font( "Microsoft Sans Serif", 10,FontStyle.Bold);
				columnVisual.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;				

				grdRelayName[0,0].VisualModel = columnVisual;
				grdRelayName[0,1].VisualModel = columnVisual;

				// Removing the sortable behavior keeps a header click from reordering the relay
				// rows, and Unselectable stops the header cells from being selected.
				grdRelayName[0,0].Behaviors.Remove ( SourceGrid2.BehaviorModels.ColumnHeader.SortableHeader );
				grdRelayName[0,1].Behaviors.Remove ( SourceGrid2.BehaviorModels.ColumnHeader.SortableHeader ); 

				grdRelayName[0,0].Behaviors.Add( Unselectable.Default );
				grdRelayName[0,1].Behaviors.Add( Unselectable.Default );

				// setting visual model for the rows to header look
				VisualHeader headerVisual = new VisualHeader();
				headerVisual.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);

				colHeader.BackColor = Color.FromArgb( 237, 243, 254 );
				
				grdRelayName[1,0] = new Header( AppUtil.GetMessage("ID_RELAY1") );
				grdRelayName[1,0].VisualModel = headerVisual;
				grdRelayName[1,1] = new Cell ( spFile.RY1Name, typeof(string) ) ;

				grdRelayName[2,0] = new Header( AppUtil.GetMessage("ID_RELAY2") );
				grdRelayName[2,0].VisualModel = headerVisual;
				grdRelayName[2,1] = new Cell ( spFile.RY2Name, typeof(string) ) ;

				grdRelayName[3,0] = new Header( AppUtil.GetMessage("ID_RELAY3") );
				grdRelayName[3,0].VisualModel = headerVisual;
				grdRelayName[3,1] = new Cell ( spFile.RY3Name, typeof(string) ) ;

				grdRelayName[4,0] = new Header( AppUtil.GetMessage("ID_RELAY4") );
				grdRelayName[4,0].VisualModel = headerVisual;
				grdRelayName[4,1] = new Cell ( spFile.RY4Name, typeof(string) ) ;

				grdRelayName[5,0] = new Header( AppUtil.GetMessage("ID_RELAY5") );
				grdRelayName[5,0].VisualModel = headerVisual;
				grdRelayName[5,1] = new Cell ( spFile.RY5Name, typeof(string) ) ;

				grdRelayName[6,0] = new Header( AppUtil.GetMessage("ID_RELAY6") );
				grdRelayName[6,0].VisualModel = headerVisual;
				grdRelayName[6,1] = new Cell ( spFile.RY6Name, typeof(string) ) ;

				grdRelayName[7,0] = new Header( AppUtil.GetMessage("ID_RELAY7") );
				grdRelayName[7,0].VisualModel = headerVisual;
				grdRelayName[7,1] = new Cell ( spFile.RY7Name, typeof(string) ) ;

				grdRelayName[8,0] = new Header( AppUtil.GetMessage("ID_RELAY8") );
				grdRelayName[8,0].VisualModel = headerVisual;
				grdRelayName[8,1] = new Cell ( spFile.RY8Name, typeof(string) ) ;

				for (int loop= 1; loop< 9; loop++)
				{
					// Row labels lose the default header behavior and become unselectable, and
					// name cells start editing on focus or a single click.
					grdRelayName[loop,0].Behaviors.Remove(SourceGrid2.BehaviorModels.Header.Default);
					grdRelayName[loop,0].Behaviors.Add(Unselectable.Default);
					grdRelayName[loop,1].DataModel.EditableMode = EditableMode.Focus
																				| EditableMode.SingleClick;
				}

				grdRelayName.AutoSizeAll();
				// Column 1 takes the remaining width less 10 pixels. For example, a grid 300 wide
				// with column 0 autosized to 80 gives 300 − 90 = 210.
				grdRelayName.Columns[1].Width = grdRelayName.Width - ( grdRelayName.Columns[0].Width + 10 );			
			}
			catch ( Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex) ;
				ErrorLog.Show(LogType.FILE,ex) ;
			}
		}

		/// <summary>
		/// Builds three rows of label/combo pairs from numeric setup values and shows each value as
		/// its localized text.
		/// </summary>
		private void PopulateDeviceSettings()
		{
			try
			{
				spFile = AppUtil.GetActiveProject().GetSetUPFile();
				spFile.Refresh();

				VisualHeader headerVisual = new VisualHeader();
				headerVisual.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);

				CommonVisual colHeader = new CommonVisual();
				colHeader.BackColor = Color.FromArgb( 237, 243, 254 );
			
				string dispSetting = spFile.LCDBackLightSetting.ToString();
				string autoSetting = spFile.AutoStartSetting.ToString();
				string ampSyncSetting = spFile.AmpSyncTime.ToString();
				// LCD code mapping: "0" → ON, "1" → OFF, any other value → CONNECT.
				string displaySettingSet
					= ( dispSetting.Equals("0") ) ? AppUtil.GetMessage("ID_ON")
					: ( dispSetting.Equals("1") )	  ? AppUtil.GetMessage("ID_OFF")
					: AppUtil.GetMessage("ID_CONNECT");

				grdDevSettings.ColumnsCount = 2;
				grdDevSettings.FixedColumns = 1;

				// row
				for( int loopRow = 0; loopRow < 3; loopRow++ )
				{
					grdDevSettings.Rows.Insert( loopRow );	
				}

				string[] displaySettingArray = { 
												   ( AppUtil.GetMessage("ID_ON")), 
												   ( AppUtil.GetMessage("ID_OFF")),
												   ( AppUtil.GetMessage("ID_CONNECT")),
											   };

				string displaySetting = AppUtil.GetMessage("ID_LCD");
				grdDevSettings[0,0] = new Header( displaySetting );
				grdDevSettings[0,0].VisualModel = headerVisual;
				grdDevSettings[0,1] = new ComboBox( displaySettingSet, typeof(string), displaySettingArray, true ) ;
				grdDevSettings[0,0].VisualModel = headerVisual;

				// Auto-start mapping: "0" → CONTINUE, "1" → EXEC, anything else → STOP. The combo
				// list order (CONTINUE, STOP, EXEC) differs from this code order.
				string autoSettingSetting
					= ( autoSetting.Equals("0") )	? AppUtil.GetMessage("ID_CONTINUE")
					: ( autoSetting.Equals("1") )	? AppUtil.GetMessage("ID_EXEC")
					: AppUtil.GetMessage("ID_STOP");
				string[] autoSettingArray = { 
												   (AppUtil.GetMessage("ID_CONTINUE")),
												   ( AppUtil.GetMessage("ID_STOP")),
												   ( AppUtil.GetMessage("ID_EXEC")),
											   };

				string autoString = AppUtil.GetMessage("ID_AUTOSTART");
				grdDevSettings[1,0] = new Header( autoString );
				grdDevSettings[1,0].VisualModel = headerVisual;
				grdDevSettings[1,1] = new ComboBox( autoSettingSetting, typeof(string), autoSettingArray, true );

				string[] ampSettingArray = { 
											   ( AppUtil.GetMessage("ID_5SEC")),
											   ( AppUtil.GetMessage("ID_10SEC")),
										   };
				string ampSyncTime = AppUtil.GetMessage("ID_AMPCONN");
				grdDevSettings[2,0] = new Header( ampSyncTime );
				grdDevSettings[2,0].VisualModel = headerVisual;

				bool isValid = false;
				// The condition does not depend on ctr, so each pass gives the same result. A
				// non-numeric stored value makes int.Parse throw, and the catch below then leaves
				// the amp row unbuilt.
				for ( int ctr = 0; ctr < ampSettingArray.Length; ctr++ )
				{
					if ( int.Parse( ampSyncSetting ).Equals( 5 ) || int.Parse( ampSyncSetting ).Equals( 10 ) )
					{
						isValid = true;
					}
				}

				// Values other than 5 or 10 fall back to 5. For example, a stored 7 becomes "5"
				// and is shown as the ID_5SEC text, while 10 shows ID_10SEC.
				if ( !isValid ) 
				{
					ampSyncSetting = "5";
				}
				ampSyncSetting = ( int.Parse( ampSyncSetting ).Equals(5) )	? ampSettingArray[0]:
							     ( int.Parse( ampSyncSetting ).Equals(10) )	? ampSettingArray[1]:
									ampSyncSetting;
				grdDevSettings[2,1] = new ComboBox( ampSyncSetting , typeof(string), ampSettingArray, true );

				// Labels lose the default header behavior, and each combo starts editing on focus
				// or a single click.
				grdDevSettings[0,0].Behaviors.Remove(SourceGrid2.BehaviorModels.Header.Default); grdDevSettings[0,1].DataModel.EditableMode = EditableMode.Focus
																													| EditableMode.SingleClick;
				grdDevSettings[1,0].Behaviors.Remove(SourceGrid2.BehaviorModels.Header.Default); grdDevSettings[1,1].DataModel.EditableMode = EditableMode.Focus
																													| EditableMode.SingleClick;
				grdDevSettings[2,0].Behaviors.Remove(SourceGrid2.BehaviorModels.Header.Default); grdDevSettings[2,1].DataModel.EditableMode = EditableMode.Focus
																													| EditableMode.SingleClick;

				grdDevSettings.AutoSizeAll();
				// Same width rule as the relay grid: column 1 fills the grid width minus column 0
				// and 10 pixels.
				grdDevSettings.Columns[1].Width = grdDevSettings.Width - ( grdDevSettings.Columns[0].Width + 10 );
			}
			catch ( Exception ex)
			{
				ErrorLog.Write(LogType.FILE,ex) ;
				ErrorLog.Show(LogType.FILE,ex) ;
			}
		}
	}
}
