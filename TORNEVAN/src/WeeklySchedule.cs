using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Framework.Controls.ControlListView;
using SourceGrid2;

using ErrorLogger;
using FileManager;
using TORNEVAN;

namespace TORNEVAN
{
	//=================================================================================
	/// <summary>
	/// Puts the WeeklySchedule on forms.  This form containst he Sunday thru Saturday
	/// boxes and the PatternCreation form that lets you assign patterns to a day of the
	/// week and create/modify patterns.
	/// </summary>
	public class WeeklySchedule : PatternCreation 
	{
		#region Data Members
		const int _patternNameCol = 1;
		const int _patternCommentCol = 2;
		const int _patternEditCol = 3;
		const int _dayNormalImage = 0;
		const int _dayHoverImage = 1;
		const int _daySelectedImage = 2;
		const int _dayBlinkImage1 = 4;
		const int _dayBlinkImage2 = 5;
		const int _timerTick = 1000;
		const int _weekTilesWidth = 170;
		const int _weekDayTileWidth = 150;
		const int _tileGridGap = 20;
		const int _gridFormRightGap = 40;
		const string _scheduleCategory = "ROOT";

		private ControlListView weekTiles;
		private TileListItem[] tileItems;
		private System.Windows.Forms.Timer tmrBlink;
		private System.Windows.Forms.ContextMenu mnuWeek;
		private System.Windows.Forms.MenuItem mnuDel;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.Button[] btnAssign;
		private static string _lastFocusDay = "";
		private string[] _weekDays;
		private int _overlapCount;
		private int[] _overlappingDays;
		private System.Drawing.Size _assignButtonSize;
		private bool _blinkColor;
		private string[] _weekKeys;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Properties
		public Grid PatternGrid
		{
			get { return grdPatterns; }
		}

		public ControlListView WeekTiles
		{
			get { return weekTiles; }
		}

		public TileListItem[] TileItem
		{
			get { return tileItems; }
		}

		public int OverlapCount
		{
			get { return _overlapCount; }
			set { _overlapCount = value; }
		}

		public int[] OverlappingDays
		{
			get { return _overlappingDays; }
		}
		#endregion


		//=======================================================================================
		#region Methods
		public WeeklySchedule()
		{
			InitializeComponent();
			this.tileItems = new TileListItem[7];
			this.btnAssign = new System.Windows.Forms.Button[7];
			this._weekDays = new string[7];
			this._weekKeys = new string[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
			this._overlappingDays = new int[7];
			this._assignButtonSize = new System.Drawing.Size( 60, 23 );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.weekTiles = new ControlListView();
			this.SuspendLayout();
			// 
			// controlListView1
			// 
			this.weekTiles.AutoAdjustHeight = false;
			this.weekTiles.AutoResize = false;
			this.weekTiles.AutoScroll = true;
			this.weekTiles.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.weekTiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.weekTiles.HorizontalSpacing = 5;
			this.weekTiles.ItemHeight = 72;
			this.weekTiles.ItemHorverColor = System.Drawing.Color.Snow;
			this.weekTiles.ItemNormalColor = System.Drawing.Color.White;
			this.weekTiles.ItemSelectionColor = System.Drawing.Color.Blue;
			this.weekTiles.ItemWidth = _weekDayTileWidth;
			this.weekTiles.Location = new System.Drawing.Point(16, _gridFormRightGap);
			this.weekTiles.Name = "controlListView1";
			this.weekTiles.NormalColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.weekTiles.Selected = false;
			this.weekTiles.SelectedColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
			this.weekTiles.Size = new System.Drawing.Size(168, 553);
			this.weekTiles.TabIndex = 0;
			this.weekTiles.Title = "Control List View";
			this.weekTiles.VerticleSpacing = 5;
			// 
			// WeeklySchedule
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(848, 606);
			this.Controls.Add(this.grdPatterns);
			this.Controls.Add(this.weekTiles);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "WeeklySchedule";
			this.Text = "PA-T600 Weekly Schedule";
			this.Load += new System.EventHandler(this.WeeklySchedule_Load);
			this.ResumeLayout(false);

		}
		#endregion


		//##############################################################################
		/// <summary>
		/// Initialized the form and everything within it.
		/// </summary>
		private void WeeklySchedule_Load(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.Visible = false;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage( "ID_OC_BUSY" );
				this.AutoScroll = true;

				//adjustment needed if the screen resolution is 800 X 600
				this.Height = weekTiles.Bottom;
			
				InitializeMenu();
				InitializeAssignButton();
				InitializeWeekTiles();
				InitializePatternGrid();
				InitializeTimer();

				Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage( "ID_OC_READY" );
			}
			catch ( Exception ex )
			{
				HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				this.Visible = true;
			}
		}


		//##############################################################################
		/// <summary>
		/// When the name changes to a pattern that has already been used, the Schedule items
		/// in the TileItem must also be updated.
		/// </summary>
		/// <param name="oldPtn">the old pattern name</param>
		/// <param name="newPtn">the new pattern name</param>
		protected override void OnPatternNameChanged(string oldPtn, string newPtn)
		{
			//make area changes to the WeeklySchedule
			for( int i = 0; i < _weekDays.Length; i++ )
			{
				// Only days whose pattern text exactly matches the old name are renamed; empty
				// days are skipped.
				if( TileItem[i].Description != null && TileItem[i].Description != String.Empty && 
					TileItem[i].Description == oldPtn )
				{
					TileItem[i].Description = newPtn;
				}
			}

			//modify all changes within the saved Schedule
			ScheduleFile fl = AppUtil.GetActiveProject().GetScheduleFile();
			// fl is passed by ref, so DeletePatternReferences may replace the schedule file object
			// it is given.
			DeletePatternReferences(oldPtn, newPtn, ref fl);

			//Patterns or Schedules have been changed, but they haven't been saved	
			SetDirty( true );
		}


		//##############################################################################
		/// <summary>
		/// Deletes the selection within the context menu in the WeeklySchedule.
		/// </summary>
		protected void mnuDel_Click( object sender, System.EventArgs e )
		{
			try
			{
				if ( !weekTiles.Selected )
					return;

				this.SelectNoPatterns();

				//clear the selected day and refresh its overlap state
				for ( int i = 0; i < _weekDays.Length; i++ )
				{
					for ( int j = 0; j < _overlapCount; j++ )
					{
						// This inner loop runs at most once per day and only when the overlap list
						// is not empty, so with no overlaps the clearing is left to the
						// SelectedItem line below.
						if ( weekTiles[i].Selected == false ) break;

						//check for no update
						if ( weekTiles[i].Description == String.Empty )
							return;

						weekTiles[i].Description = String.Empty;
						RefreshOverlap(i);
						break;
					}
				}
			
				// Clears the selected day even when the loop above did nothing because no day
				// overlapped.
				weekTiles.SelectedItem.Description = String.Empty;

				//The menu edit and delete item were visible.  Since we deleted the information
				//from the day, remove them.
				mnuWeek.MenuItems.Clear();
			
				//Patterns or Schedules have been changed, but they haven't been saved	
				SetDirty( true );
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//##############################################################################
		/// <summary>
		/// When this pattern is chosen, the PA-T600 will edit the pattern
		/// </summary>
		protected void mnuEdit_Click( object sender, System.EventArgs e )
		{
			try
			{
				SpawnPatternEdit();
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//##############################################################################
		/// <summary>
		/// Checks if any changes were made to the files that are overridden in the parent.
		/// </summary>
		protected override bool OnIsDirty() 
		{ 
			return base.OnIsDirty() || DirtyForm;
		}


		//##############################################################################
		/// <summary>
		/// Save the WeeklySchedule first, then PatternCreation.
		/// </summary>
		protected override bool OnSave()
		{
			bool bRet = true;

			// SaveSchedule runs before SavePatterns; SavePatterns saves through the base class
			// whether or not the form is dirty, and only the final dirty flag differs.
			try
			{
				bRet = SaveSchedule();

				//fix the selected pattern.
				SelectPatternRow();

				//You moved from one pattern to another quickly.  The situation is that 
				//Patterns and Schedules have changed, but only save the DirtyForms
				//The PatternCreation will forward a save onto PatternFile, we need 
				//to perform this action here.
				if ( DirtyForm )
				{
					bRet = SavePatterns() && bRet;
					SetDirty( true );
				}
				else
				{
					bRet = SavePatterns() && bRet;
					SetDirty( false );
				}
			}
			catch ( Exception ex )
			{
				bRet = false;
				HandleException( ex );
			} 

			return bRet;
		}


		//##############################################################################
		/// <summary>
		/// On close it should remove the blink timer and call the parent to do other things.
		/// </summary>
		protected override void OnClose()
		{
			try
			{
				//PatternCreation close
				base.OnClose();
				// The timer is stopped only after Close; the project files are reloaded afterwards
				// so unsaved edits are dropped.
				this.Close();
				tmrBlink.Stop();

				//after activity has been performed on the WeeklySchedule,
				//reload the current state of the files, since not all
				//of them have to be saved.
				AppUtil.GetActiveProject().GetPatternFile().Refresh();
				AppUtil.GetActiveProject().GetScheduleFile().Refresh();
				AppUtil.GetActiveProject().GetKeyFile().Refresh();
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//====================== PRIVATE METHODS ==================================
		//##############################################################################
		/// <summary>
		/// Highlights a pattern typed name when selected.
		/// </summary>
		private void WeeklySchedule_Click( object sender, TileListItem t )
		{
			try
			{
				// Both items are removed on every click and added back only for a day that has a
				// pattern, so an empty day shows an empty context menu.
				mnuWeek.MenuItems.Clear();
				SelectNoPatterns();

				if ( null == t )
					return;
				//show the assign button only for the selected day.
				for ( int i = 0; i < tileItems.Length; i++ )
				{
					// Only the selected day's Assign button is shown; tileItems and btnAssign
					// share the same index.
					if ( tileItems[i] == t )
						this.btnAssign[i].Show();
					else
						this.btnAssign[i].Hide();
				}

				if ( t.Description != String.Empty )
				{
					_lastFocusDay = t.Description;

					//sync the menus
					UpdateWeekContextMenu(t.Description);
						
					this.SelectPatternRow();
				}
				
				weekTiles.Focus();
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//##############################################################################
		/// <summary>
		/// The day blinks as overlap.
		/// </summary>
		private void blinkTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The week is fixed at seven days here, so tileItems and _overlappingDays must
				// hold at least seven entries.
				for (int i = 0; i < 7; i++)
				{
					bool bFound = false;
					for ( int j = 0; j < _overlapCount; j++ )
					{
						//is it a day that overlaps
						if ( i == _overlappingDays[j] )
						{
							bFound = true;
							//don't do anything if it's selected
							if ( tileItems[i].Selected == true ) 
								continue;

							if (_blinkColor)
							{
								tileItems[i].BkImageIndex = _dayBlinkImage1;
								tileItems[i].HoverImageIndex = _dayBlinkImage1;
								tileItems[i].NormalImageIndex = _dayBlinkImage1;
							}
							else
							{
								tileItems[i].BkImageIndex = _dayBlinkImage2;
								tileItems[i].HoverImageIndex = _dayBlinkImage2;
								tileItems[i].NormalImageIndex = _dayBlinkImage2;
							}
						}
					}
					//turn back to normal
					if ( false == bFound )
					{
						//if it's selected, turn back to the selected
						if ( tileItems[i].Selected == true )
							tileItems[i].BkImageIndex = _daySelectedImage;
						else
							tileItems[i].BkImageIndex = _dayNormalImage;

						tileItems[i].HoverImageIndex = _dayHoverImage;
						tileItems[i].NormalImageIndex = _dayNormalImage;
					}
				}
				// Flipping once per tick makes overlapping days alternate between the two blink
				// images each _timerTick milliseconds.
				_blinkColor = !_blinkColor;
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//##############################################################################
		/// <summary>
		///Assign the selected pattern to the day
		/// </summary>
		private void btnAssign_Click(object sender, EventArgs e)
		{
			try
			{
				//Find the selected pattern row information. 
				int rowIndex = grdPatterns.Selection.SelectedRows[0].Index;

				//Error check
				if ( grdPatterns[rowIndex, 0].Value == null )
					return;
				//Assign the string.
				string sPattern = grdPatterns[rowIndex, 0].DisplayText;
				if ( sPattern == String.Empty )
					return;

				//check if that it has anything selected.  If it doesn't then return.  Also
				//a check to speed up the change.
				if ( weekTiles.SelectedItem == null )
					return;
				// Reassigning the same pattern returns early so the form is not marked dirty.
				if ( sPattern.Equals(weekTiles.SelectedItem.Description) == true )
					return;

				//assign the Pattern.
				weekTiles.SelectedItem.Description = sPattern;

				//Patterns or Schedules have been changed, but they haven't been saved	
				SetDirty( true );
			}
			catch ( Exception ex )
			{
				HandleException( ex );
			}
		}


		//========================== PRIVATE METHODS ==================================
		//##############################################################################
		/// <summary>
		/// Performs the button control for assigning the pattern.
		/// </summary>
		private void InitializeAssignButton()
		{
			int y = _tileGridGap;

			for ( int i = 0; i < 7; i ++ )
			{
				btnAssign[i] = new System.Windows.Forms.Button();
				this.btnAssign[i].BackColor = System.Drawing.Color.White;
				this.btnAssign[i].Text = AppUtil.GetMessage( "ID_PATTERN_ASSIGN" );
				this.btnAssign[i].Location = new System.Drawing.Point(this.weekTiles.Right + 10, this.weekTiles.Top + y);
				this.btnAssign[i].Size = _assignButtonSize;
				this.btnAssign[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				this.btnAssign[i].Cursor = System.Windows.Forms.Cursors.Hand;
				this.btnAssign[i].Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
				this.btnAssign[i].Visible = true;
				this.btnAssign[i].Hide();
				this.btnAssign[i].Click += new System.EventHandler(this.btnAssign_Click);
				// Each button moves down by the gap plus 57, lining up with a tile row of height
				// 72 plus spacing.
				y += _tileGridGap + 57;
				this.Controls.Add( this.btnAssign[i] );
			}
		}


		//##############################################################################
		/// <summary>
		/// Returns a Schedule.  Schedule names can't change with respect to language.
		/// </summary>
		/// <returns>returns the schedule file</returns>
		private ScheduleFile GetDefaultScheduleFile()
		{
			ScheduleFile fl = AppUtil.GetActiveProject().GetScheduleFile();
			fl.Refresh(); //so we get the latest references
			return fl;
		}


		//##############################################################################
		/// <summary>
		///Builds the internal menus in the WeeklySchedule.  The form must already be created,
		///so it can't be placed in the constructor.
		/// </summary>
		private void InitializeMenu()
		{
			this.mnuWeek = new ContextMenu();
			mnuDel = new System.Windows.Forms.MenuItem();
			mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuEdit.Index = 1;
			this.mnuEdit.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.mnuEdit.Text = " " + AppUtil.GetMessage( "ID_WS_EDIT" );
			this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
			// Only Delete is added now; Edit is added with the pattern name once a day with a
			// pattern is clicked.
			this.mnuWeek.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {this.mnuDel} );
			this.mnuDel.Index = 0;
			this.mnuDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuDel.Text = AppUtil.GetMessage( "ID_WS_CANCEL" );
			this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
		}


		//##############################################################################
		/// <summary>
		/// Updates the menu on the day indicated.
		/// </summary>
		/// <param name="patternName">The pattern name associated with the day</param>
		private void UpdateWeekContextMenu( string patternName )
		{
			this.mnuEdit.Text = patternName + " " + AppUtil.GetMessage( "ID_WS_EDIT" );
			this.mnuWeek.MenuItems.Add(this.mnuEdit);
			this.mnuWeek.MenuItems.Add(this.mnuDel);
		}


		//##############################################################################
		/// <summary>
		/// Initializes the day of the week tiles with respect to languages.
		/// </summary>
		private void InitializeWeekTiles()
		{
			this._weekDays[0] = AppUtil.GetMessage( "ID_WS_MONDAY" );
			this._weekDays[1] = AppUtil.GetMessage( "ID_WS_TUESDAY" );
			this._weekDays[2] = AppUtil.GetMessage( "ID_WS_WEDNESDAY" );
			this._weekDays[3] = AppUtil.GetMessage( "ID_WS_THURSDAY" );
			this._weekDays[4] = AppUtil.GetMessage( "ID_WS_FRIDAY" );
			this._weekDays[5] = AppUtil.GetMessage( "ID_WS_SATURDAY" );
			this._weekDays[6] = AppUtil.GetMessage( "ID_WS_SUNDAY" );
			
			this._overlapCount = 0;

			this.weekTiles.Title = String.Empty;
			this.weekTiles.Width = _weekTilesWidth;
			this.weekTiles.ItemWidth = _weekDayTileWidth;
			ScheduleFile fl = GetDefaultScheduleFile();
			
			//Add all of the day items created.  Populate before adding to the 
			//controlListView1
			string sPattern = String.Empty;
			for ( int i = 0; i < tileItems.Length; i++ )
			{
				tileItems[i] = new TileListItem();
				// Keys are stored in upper case; a stored pattern that no longer exists is shown
				// as an empty day.
				sPattern = fl.Schedule.GetValue( _scheduleCategory, _weekKeys[i].ToUpper() );
				//Get rid of schedule items not associated with patterns
				if (!PatternExists(sPattern))
				{
					tileItems[i].Description = String.Empty;
				}
				else
				{
					tileItems[i].Description = sPattern;
				}
				tileItems[i].Title = this._weekDays[i];
				tileItems[i].Footer = String.Empty;
				tileItems[i].ImageIndex = i + 1;
				tileItems[i].ContextMenu = mnuWeek;	//assign the similar menu
				//overlapped schedule customizing
				tileItems[i].Blink1ImageIndex = _dayBlinkImage1;
				tileItems[i].Blink2ImageIndex = _dayBlinkImage2;

				this.weekTiles.Add( tileItems[i] );
			}
			//This will not set the focus as true in the Edit Pattern Screen.
			this.weekTiles.SelectedIndexChanged += new SelectedIndexChangedEventHandler(this.WeeklySchedule_Click);
			//load information
			if ( null != tileItems[0] )
				tileItems[0].Selected = true; //Monday
			this.weekTiles.Select();

			//Check for overlap
			for (int i = 0; i < tileItems.Length; i++)
			{
				CheckOverlap(i);
			}
			// The overlap scan marks the form dirty through HandleOverlap, so the flag is cleared
			// directly to open clean while leaving the overlap list in place.
			this.DirtyForm = false;
		}


		//##############################################################################
		/// <summary>
		/// Creates the timer that populates the blinking color of day items that are
		/// overlapping.
		/// </summary>
		private void InitializeTimer()
		{
			tmrBlink = new System.Windows.Forms.Timer();
			tmrBlink.Interval = _timerTick;
			tmrBlink.Tick += new System.EventHandler( this.blinkTimer_Tick );
			tmrBlink.Start();
		}


		//##############################################################################
		/// <summary>
		/// Initializes the Pattern grid that adds pattenrs to the day items.
		/// </summary>
		private void InitializePatternGrid()
		{
			this.lblCaption.Text = AppUtil.GetMessage( "ID_WS_TITLE" );
			//Format the grid region
			this.grdPatterns.Dock = System.Windows.Forms.DockStyle.None;
			this.grdPatterns.Top = this.weekTiles.Top;
			// The grid is placed right of the Assign buttons, so InitializeAssignButton must run
			// first, as WeeklySchedule_Load does.
			this.grdPatterns.Left = this.btnAssign[0].Right + _tileGridGap;
			this.grdPatterns.Height = this.weekTiles.Height;
			this.grdPatterns.Width = this.Width - 
				(this.weekTiles.Width + this._assignButtonSize.Width + _gridFormRightGap);
			this.PatternGrid.Selection.EnableMultiSelection = false;
			this.grdPatterns.Width = this.grdPatterns.Width - 120;

			//Make the column widths adjust correctly: 30%, 60% and 10% of the
			//grid width without the scroll bar
			int widthInside = (grdPatterns.Width - 17);
			this.grdPatterns.Columns[0].Width = (widthInside * 30) / 100;
			this.grdPatterns.Columns[1].Width = (widthInside * 60) / 100;
			this.grdPatterns.Columns[2].Width = widthInside / 10;
			grdPatterns.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdPatterns.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdPatterns.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
		}


		//##############################################################################
		/// <summary>
		/// Saves all the current changes to the WeeklySchedule form
		/// </summary>
		private bool SaveSchedule()
		{
			bool bRet = true;

			//after activity has been performed on the WeeklySchedule,
			//save only the dirty items
			if (!DirtyForm && _overlapCount == 0) 
			{
				return true;
			}

			//get the internal schedule file.  This is the file that the
			//device will store the current Weekly information in.
			ScheduleFile fl = AppUtil.GetActiveProject().GetScheduleFile();

			//see if we have an overlapped Pattern
			bool bOverlap = false;			//return value of check
			bool bKeepGoing = false;		//total result of all checks
			int i;
			for ( i = 0; i < _weekDays.Length; i++ )
			{
				bOverlap = CheckOverlap(i);
				//save off if any overlapps were found
				if ( false == bKeepGoing )
					if ( bOverlap )
						bKeepGoing = true;
			}

			//message them that even though patterns overlap, we are still saving
			this.setCurrentFocus();	//when from PatternCreation the focus was on the grid
			// Answering No leaves the schedule file untouched and returns false.
			if ( bKeepGoing && DialogResult.No == MessageBox.Show( AppUtil.GetMessage("ID_PATTERNS_OVERLAP"), 
				AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) )
			{
				return false;
			}

			//Note this area of code assumes that to save off 
			//existing schedule information Schedule information
			//should only be numbers or weekday names, NOT BOTH!!!!
			string[][] oldKeys = new string[2][];
			oldKeys[0] = fl.Schedule.GetKeys(_scheduleCategory);
			oldKeys[1] = fl.Schedule.GetKeys(_scheduleCategory);
			
			for ( i = 0; oldKeys[0] != null && i < oldKeys[0].Length; i++ )
			{
				//convert the string value to a number, if  not a number then place a
				//placeholder in the value area of the key.
				try
				{
					// Only keys that parse as Int32 are kept aside and deleted here; weekday-named
					// keys get an empty value in row 1 and are left for the per-day loop below.
					Int32.Parse( oldKeys[0][i] );
				}
				catch
				{
					oldKeys[1][i] = string.Empty;
					continue;
				}
				oldKeys[1][i] = fl.Schedule.GetValue(_scheduleCategory, oldKeys[0][i]);
				//reset to save system values.
				fl.Schedule.DeleteValue(_scheduleCategory, oldKeys[0][i]);
			}
			
			//store each day tiles to the schedule, by deleting the old information.
			//Except for Category.  Note ASSUME that the schedule key are sorted
			//alphabetically which may not be a functionality that is kept forever.
			int j;
			for ( j = 0; j < _weekDays.Length; j++ )
			{
				// The day key is deleted first so a cleared day leaves no entry; it is re-added
				// only when the tile holds a pattern.
				bRet = fl.Schedule.DeleteValue( _scheduleCategory, _weekKeys[j].ToUpper() );
				if ( TileItem[j].Description != String.Empty )
				{
					bRet = fl.Schedule.AddValue( _scheduleCategory, 
						_weekKeys[j].ToUpper(), TileItem[j].Description );
					if ( false == bRet )
						break;
				}
			}

			// Stopping after a failed AddValue skips both the restore of the numeric keys and the
			// file save.
			if ( false == bRet && j < _weekDays.Length )
			{
				MessageBox.Show( AppUtil.GetMessage("ERR_WS_FILE"), 
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				ErrorLog.Write( LogType.FILE, AppUtil.GetMessage("ERR_WS_FILE") );
				return bRet;
			}

			//store the old schedule information back in the system
			for ( i = 0; oldKeys[0] != null && i < oldKeys[0].Length; i++ )
			{
				// Only numeric keys that were removed above are put back; weekday keys carry an
				// empty value here and are skipped.
				if ( false == oldKeys[1][i].Equals(string.Empty) )
					fl.Schedule.AddValue(_scheduleCategory, oldKeys[0][i], oldKeys[1][i]);
			}

			//save the current object, the actual save call.
			bRet = fl.Save();

			if ( false == bRet )
			{
				MessageBox.Show( AppUtil.GetMessage("ERR_WS_FILE"), 
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				ErrorLog.Write( LogType.FILE, AppUtil.GetMessage("ERR_WS_FILE") );
				return bRet;
			}

			SetDirty( false );
			return bRet;
		}


		//##############################################################################
		/// <summary>
		/// Patterns should call the PatternCreation());
		/// </summary>
		private bool SavePatterns()
		{
			bool bRet = true;

			bRet = base.OnSave();
			if ( !bRet )
			{
				MessageBox.Show( AppUtil.GetMessage("ERR_PATTERN_SAVE"), 
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				ErrorLog.Write( LogType.FILE, AppUtil.GetMessage("ERR_PATTERN_SAVE") );
			}
			return bRet;
		}


		//##############################################################################
		/// <summary>
		/// Ties the PatternCreation to the WeeklySchedule.  We need to determine what day
		/// is selected and point to the right forms.  When launching, the PA-T600 will
		/// center itself on the day selected.
		/// </summary>
		private void SpawnPatternEdit()
		{
			//find the active date
			int targetDay = 0;	//the current day the user wants
			int beforeDay = 0;	//the day before the target day
			int afterDay = 0;	//the day after the target day
			// If no tile is selected, the edit opens on Monday, index 0.
			for (int i = 0; i < 7; i++)
			{
				if (tileItems[i].Selected)
				{
					targetDay = i;
					break;
				}
			}

			//find befor/after day
			if ( targetDay == 0 )
			{
				afterDay = 1;
				beforeDay = 6;
			}
			else if ( targetDay == 6 )
			{
				afterDay = 0;
				beforeDay = 5;
			}
			else
			{
				beforeDay = targetDay - 1;
				afterDay = targetDay + 1;
			}
			
			//display it, take the name of the pattern that exists for the tile, not
			//where it was ultimately derived from.  Note at this point, we can use the
			//TileItem to use as the tiling, because the day will not be overlapping
			//until we are in the Edit patterns screen or we have gone in and changed
			//the name in here.
			this.ShowPatternEdit(tileItems[targetDay].Description, 
				tileItems[beforeDay].Description, tileItems[afterDay].Description);	
		}


		//##############################################################################
		/// <summary>
		/// Selects the pattern row selected for the day.
		/// </summary>
		private void SelectPatternRow()
		{
			// Row 0 is skipped, and the scan stops at the first row with no value.
			for( int i = 1; i < grdPatterns.RowsCount; i++ )
			{
				if( grdPatterns[i, 0].Value == null )
					break;
				// SelectedItem must not be null here.
				if( weekTiles.SelectedItem.Description == 
					grdPatterns[i, 0].Value.ToString() )
				{
					PatternGrid.Selection.Clear();
					PatternGrid.SetFocusCell(new Position(i, 0), true);
					grdPatterns[i, 0].Select = true;
				}
			}
		}


		//##############################################################################
		/// <summary>
		/// Refreshs the overlap analysis
		/// </summary>
		/// <param name="day">the day</param>
		internal void RefreshOverlap(int day)
		{
			// Neighbours wrap around the week, so for day 0 the day before is 6 and for day 6 the
			// day after is 0.
			int dayBefore = 0;
			int dayAfter = 0;
			if ( day != 0 )
				dayBefore = day - 1;
			else
				dayBefore = _weekDays.Length - 1;
			
			if ( day != _weekDays.Length - 1 )
				dayAfter = day + 1;
			else
				dayAfter = 0;

			//reset the count to override the _overlapCount.
			int nOver = this.OverlapCount;
			for ( int i = 0; i < nOver; i++ )
			{
				//need to reset the value bcause it can't 
				if (  day== OverlappingDays[i] 
					|| dayBefore == OverlappingDays[i]
					|| dayAfter == OverlappingDays[i] )
				{
					// CheckOverlap removes the day from the list when it no longer overlaps, which
					// shifts every later entry down one slot; stepping i and nOver back keeps the
					// loop from skipping the entry that moved into slot i and from reading past
					// the shortened list.
					if ( false == CheckOverlap( OverlappingDays[i] )) 
					{
						//just deleted, so go back and check again
						i--;
						nOver--;
					}
				}
			}

		}


		//##############################################################################
		/// <summary>
		/// This will remove any focus that is in the PatternGrid context, it can contain
		/// an overlaped name, but it was fixed through a pattern change.
		/// </summary>
		private void SelectNoPatterns()
		{
			PatternGrid.Selection.Clear();
			// Focus moves to the last grid row so no pattern row stays highlighted.
			PatternGrid.SetFocusCell( new Position(PatternGrid.RowsCount - 1,
				0), true );
			grdPatterns[PatternGrid.RowsCount - 1, 0].Select = true;
		}


		//##############################################################################
		/// <summary>
		/// The day isn't overlapped.  Remove it from the array.
		/// </summary>
		/// <param name="day"></param>
		private void HandleNonOverlap(int day)
		{
			for ( int i = 0; i < _overlapCount; i++ )
			{
				if ( day == _overlappingDays[i] )
				{
					// Shifts the later entries down one slot to close the gap, keeping the first
					// _overlapCount entries packed; the stale copy left past the new count is
					// never read.
					for ( int j = i; j < _overlapCount - 1 ; j++ )
					{
						_overlappingDays[j] = _overlappingDays[j + 1];
					}
					_overlapCount--;
					return;
				}
			}
		}


		//##############################################################################
		// Checks if a day is overlapping, and if so makes the other days overlapped as
		// true.  Report on all points.  We are reporting on dayIndex.  Three interesting
		// cases to deal with.  First and Last have wrap around issues:  First to Last, 
		// Last to First, while all other days just compare the two days.
		/// <summary>
		/// Check if a pattern overlaps another day.  Convert the WeeklySchedule day
		/// to indexed days for the overlapping purposes.
		/// </summary>
		/// <param name="dayIndex">the day index that goes from 0 - 6</param>		
		internal bool CheckOverlap( int dayIndex )
		{
			//no comparison for an empty string or null day
			bool bRet = false;
			int day1 = dayIndex;
			int day2 = dayIndex;

			// A day with no pattern is never compared, so it ends up removed from the overlap list
			// through HandleNonOverlap.
			if ( TileItem[dayIndex].Description != String.Empty && 
				TileItem[dayIndex].Description != null )
			{
				//day0 = Monday, day1 = Tuesday
				if ( dayIndex != 0 )
				{
					//left check
					if ( TileItem[dayIndex - 1].Description != String.Empty && 
						TileItem[dayIndex - 1].Description != null )
					{
						//day 2 on left
						if ( bRet = IsOverlap(TileItem[dayIndex - 1].Description, 
							TileItem[dayIndex].Description) )
						{
							day2 = dayIndex - 1;
						}
					}
				}
				else
				{
					//day 6 on the left
					if ( TileItem[6].Description != String.Empty && 
						TileItem[6].Description != null )
					{
						// Monday's left neighbour is Sunday at index 6; the earlier day's pattern
						// is always passed first, so Sunday comes before Monday here.
						if ( bRet = IsOverlap(TileItem[6].Description, 
							TileItem[dayIndex].Description) )
						{
							day2 = 6;
						}
					}
				}
				//day1
				if ( !bRet )
				{
					if ( dayIndex != 6 )
					{
						//right check
						if ( TileItem[dayIndex + 1].Description != String.Empty && 
							TileItem[dayIndex + 1].Description != null )
						{
							if ( bRet = IsOverlap(TileItem[dayIndex].Description, 
								TileItem[dayIndex + 1].Description) )
							{
								day2 = dayIndex + 1;
							}
						}
					}
					else
					{
						//day 0
						if ( TileItem[0].Description != String.Empty && 
							TileItem[0].Description != null )
						{
							// Sunday's right neighbour wraps to Monday at index 0, again with the
							// earlier day first.
							if ( bRet = IsOverlap(TileItem[dayIndex].Description, 
								TileItem[0].Description) )
							{
								day2 = 0;
							}
						}
					}
				}
			}//finished comparison
			
			//the day was overlapping, so add to it's list
			if ( bRet )
			{
				// Both the checked day and the neighbour it collides with are listed, so both
				// tiles blink; day1 and day2 are equal only when no overlap was found, and then
				// this branch is not taken.
				HandleOverlap(day1);
				HandleOverlap(day2);
			}
			else
			{
				HandleNonOverlap(dayIndex);
			}

			return bRet;
		}


		//##############################################################################
		/// <summary>
		/// Updates the days in the overlap for the schedule form
		/// This method is called once for the existing day, the second time
		/// for each of the days that the day overlaps.
		/// </summary>
		internal void HandleOverlap( int dayOverlapped )
		{
			// Every call marks the form dirty, even when the day was already in the list, so
			// CheckOverlap during load or save leaves DirtyForm true whenever any overlap exists.
			bool bFound = false;
			for ( int i = 0; i < _overlapCount; i++ )
			{
				if ( _overlappingDays[i] == dayOverlapped )
				{
					bFound = true;
					break;
				}
			}
			//not found, so add it
			if ( !bFound )
			{
				// Appends without a bounds check, so _overlappingDays must have room for every day
				// that can be listed; the duplicate scan above keeps each day index at most once,
				// so seven slots cover the week.
				_overlappingDays[_overlapCount++] = dayOverlapped;
			}

			SetDirty( true );
		}


		//##############################################################################
		/// <summary>
		/// Handles the main exception handling.
		/// </summary>
		/// <param name="ex">runtime exception</param>
		internal void HandleException( Exception ex )
		{
			ErrorLog.Write( LogType.FILE, ex );
			ErrorLog.Show( LogType.FILE, ex );
		}


		//##############################################################################
		/// <summary>
		/// Sets the dirty status for the WeeklySchedule Form
		/// </summary>
		/// <param name="dirtyStatus">True if dirty; otherwise false</param>
		internal void SetDirty(bool dirtyStatus)
		{
			DirtyForm = dirtyStatus;
			//if Dirty then assign it at the mainform level
			if ( DirtyForm == true )
			{
				AppUtil.GetMainForm().HasProjectChanged = true;
			}
			else
			{
				//remove all overlap references
				for (int i = 0; i < _overlapCount; i++ )
				{
					HandleNonOverlap( _overlappingDays[i] );
				}
				//overwrite the overlap count
				_overlapCount = 0;
			}
		}
		#endregion
	}
}
