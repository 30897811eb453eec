/*
 * Edits which named pattern applies to each calendar day and stores the result in the project's
 * schedule file under four-digit month-day keys. A 12 by 31 table indexed by month and day, with
 * no year, holds the assignments. Four month panels of a half-year calendar show a window of that
 * table, and a one-second timer redraws them, alternating two colors on days whose pattern
 * overlaps a neighbouring day's. Loading reads the window start from the year file, fills the
 * table from numeric keys and flags overlaps; deletions and renames recheck neighbouring days
 * through RefreshOverlap, CheckOverlap and HandleOverlap. Saving writes the year file, rewrites
 * every numeric key for the twelve months from the start month, and then saves the patterns; a
 * separate button exports weekday and date assignments to CSV.
 */
namespace TORNEVAN
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Pabo.Calendar;
	using Framework.Controls.HalfYearCalendar;
	using FileManager;
	using ErrorLogger;


	/// <summary>
	/// Summary description for YearlySchedule.
	/// </summary>
	public class YearlySchedule : PatternCreation
	{
		#region Private Members

		/// <summary>
		/// Four-panel calendar; CalanderMonth[0] to CalanderMonth[3] are the panels, and
		/// _monthIndex decides which panel draws each month of the table.
		/// </summary>
		private HalfYearCalendar halfYearCalander;
		private LinkLabel linkPrev;
		private LinkLabel linkNext;
		private System.Windows.Forms.Timer tmrBlink;

		/// <summary>
		/// Range offered in the year combo box and enforced when the year file is read; a year
		/// outside it is reset to the minimum.
		/// </summary>
		private const int _yearMin = 2006;
		private const int _yearMax = 2099;

		// UI correct R-101
		private const int _formLeftGap = 10;
		private const int _halfYearControlHeight = 510;

		/// <summary>
		/// Number of month panels; SelCount, the rows of SelDays and every panel loop are sized by
		/// it, and panel numbers are computed modulo it.
		/// </summary>
		private const int _monthsInCalender = 4;

		private ContextMenu mnuYear;
		private MenuItem mnuDel;
		private MenuItem mnuEdit;

		/// <summary>
		/// Number of valid leading entries in _overlappingDays; slots at or beyond it are left over
		/// from earlier and are ignored.
		/// </summary>
		private int _overlapCount;

		/// <summary>
		/// Start of the twelve-month window, a year and a month from 1 to 12, read from and written
		/// to the year file.
		/// </summary>
		private int _selectedYear;
		private int _selectedMonth;

		private const int _tileGridGap = 20;
		private const int _gridFormRightGap = 20;
       
		/// <summary>
		/// Blink period in milliseconds; every tick swaps the overlap color, so a flagged day
		/// changes between red and orange once a second.
		/// </summary>
		private const int _timerTick = 1000;

		/// <summary>
		/// Days currently flagged as overlapping. HandleOverlap keeps at most one entry per month
		/// and day, so 366 slots are enough for every possible calendar day.
		/// </summary>
		private System.DateTime[] _overlappingDays;
		/// <summary>
		/// Keys last read from the ROOT category of the schedule file; those that parse as integers
		/// are MMdd dates, the others weekday names.
		/// </summary>
		private string[] _patternKeys;

		private Button btnAssign;
		private Label lblYear;
		private ComboBox cmbYear;
		private Label lblMonth;
		private ComboBox cmbMonth;
		private Button btnSet;
		// col004 add s
		private Button csvOutputBtn;
		// col004 add e

		int[] SelCount;
		/// <summary>
		/// Selected day strings per panel, as delivered by the calendar events and later read back
		/// with DateTime.Parse; SelCount[i] tells how many leading entries of row i are valid.
		/// </summary>
		string[,] SelDays;

		/// <summary>
		/// _datePatterns[month-1, day-1] holds the pattern name for that calendar day or null;
		/// having no year, one entry serves that day in every year the window touches.
		/// _monthIndex[month-1] gives the panel that shows the month, e.g. with a March start both
		/// March and July map to panel 0.
		/// </summary>
		string[,] _datePatterns;
		int[] _monthIndex;

		/// <summary>
		/// Schedule file category for all assignments, and the year file's category and keys for
		/// the start year and month.
		/// </summary>
		private const string _scheduleCategory = "ROOT";
		private const string _yearCategory = "YEAR";
		private const string _yearKey = "YEAR";
		private const string _monthKey = "MONTH";
		private const string _underline = "__";


		// to save right patterns of prev-next in Weekly-overlap-check
		// R-070209
		private string _prevWeeklyOverlapPattern;
		private string _nextWeeklyOverlapPattern;

		private Size _assignButtonSize;
		/// <summary>
		/// Flips on every tick; false draws overlaps in _overlapBlinkColor1, true in
		/// _overlapBlinkColor2.
		/// </summary>
		private bool _blinkColor;
		/// <summary>
		/// Set once loading has got past reading the year file; btnSet_Click moves the window only
		/// when it is true.
		/// </summary>
		private bool _loadLoaded;
		private System.Drawing.Color _patternAssignedColor;
		private System.Drawing.Color _overlapBlinkColor1;
		private System.Drawing.Color _overlapBlinkColor2;
		/// <summary>
		/// Color of assigned days that are not flagged as overlapping.
		/// </summary>
		private System.Drawing.Color _markupColor; // made private R-080718

		#endregion
		//D-051206  #1
		#region Properties
		public SourceGrid2.Grid PatternGrid
		{
			get{return this.grdPatterns;}
		}
		public Framework.Controls.HalfYearCalendar.HalfYearCalendar HalfYearCalander
		{
			get {return this.halfYearCalander;}
		}
		public Button BtnAssign
		{
			get{return this.btnAssign;}
		}
		public Size AssignButtonSize
		{
			get{return this._assignButtonSize;}
		}
		/// <summary>
		/// Exposes the array itself; only the first OverlapCount entries are meaningful.
		/// </summary>
		public DateTime[] OverlappingDays
		{
			get{return this._overlappingDays;}
		}
		/// <summary>
		/// Setting this changes how many entries of OverlappingDays count as flagged without
		/// touching the array.
		/// </summary>
		public int OverlapCount
		{
			get{return this._overlapCount;}
			set { this._overlapCount = value; }
		}

		#endregion

		#region Windows Form Designer Code

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sizes the shared tables after the designer code has created the calendar and links; each
		/// panel can hold up to 31 selected days.
		/// </summary>
		public YearlySchedule()
		{
			InitializeComponent();
			this.SelCount = new int[_monthsInCalender];
			this.SelDays = new string[_monthsInCalender, 31];
			this._datePatterns = new string[12, 31];
			this._monthIndex = new int[12];
			this._overlappingDays = new DateTime[366];
			this._assignButtonSize = new Size(60, 23);
			this._markupColor = Color.Blue;
			this._overlapBlinkColor1 = Color.Red;
			this._overlapBlinkColor2 = Color.Orange;
		}

		  
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					 components.Dispose();
			}
			base.Dispose( disposing );
		}

        // Ver1.1.1.10 Refactoring
        /// <summary>
        /// 曜日の英語配列
        /// </summary>
        private string[] DayOfWeek = new string[] { "Monday", "Tuesday", "Wednesday",
                                                "Thursday", "Friday", "Saturday", "Sunday" };

        /// <summary>
        /// 曜日の日本語配列
        /// </summary>
        private string[] DayOfWeekJP = new string[] { "月", "火", "水",
                                                "木", "金", "土", "日" };


		/// <summary>
		/// Positions set here are provisional; InitializeHalfYearControl moves the calendar and
		/// both links at load time.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(YearlySchedule));

			halfYearCalander = new HalfYearCalendar();
			linkPrev = new System.Windows.Forms.LinkLabel();
			linkNext = new System.Windows.Forms.LinkLabel();
			SuspendLayout();
			// 
			// halfYearControl1
			// 
			halfYearCalander.Font = new System.Drawing.Font("Microsoft Sans Serif", (System.Single)(8.25), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			halfYearCalander.Location = new System.Drawing.Point(0, 34);
			halfYearCalander.Name = "halfYearControl1";
			halfYearCalander.Size = new System.Drawing.Size(halfYearCalander.Width, halfYearCalander.Height);
			halfYearCalander.TabIndex = 8;
			// 
			// linkPrev
			// 
			linkPrev.Location = new System.Drawing.Point(8, 570);
			linkPrev.Name = "linkPrev";
			linkPrev.Size = new System.Drawing.Size(48, 16);
			linkPrev.TabIndex = 9;
			linkPrev.TabStop = true;
			linkPrev.Text = resources.GetString("linkPrev.Text");
			linkPrev.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPrev_LinkClicked);
			// 
			// linkNext
			// 
			linkNext.Location = new System.Drawing.Point(400, 570);
			linkNext.Name = "linkNext";
			linkNext.Size = new System.Drawing.Size(32, 16);
			linkNext.TabIndex = 10;
			linkNext.TabStop = true;
			linkNext.Text = resources.GetString("linkNext.Text");
			linkNext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNext_LinkClicked);
			// 

			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new System.Drawing.Size(856, 650);
			Controls.Add(this.linkNext);
			Controls.Add(this.linkPrev);
			Controls.Add(this.halfYearCalander);
			Controls.Add(this.grdPatterns);
			Font = new System.Drawing.Font("Microsoft Sans Serif", (System.Single)(8.25), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			Name = "YearlySchedule";
			Text = "Form1";
			Load += new System.EventHandler(this.YearlySchedule_Load);
			ResumeLayout(false);

		}
		#endregion
		#region Events

		/// <summary>
		/// The initialisers run in dependency order: the menu must exist before the calendar takes
		/// it as its context menu, the Assign button is placed beside the calendar, and the grid is
		/// then positioned from that button. A failure is reported and the finally block still
		/// makes the form visible.
		/// </summary>
		private void YearlySchedule_Load(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Visible = false;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_BUSY");
				AutoScroll = false;
				// Based on the designer position of linkPrev, 570 + 16 = 586, giving 736 before
				// the calendar is laid out.
				Height = linkPrev.Bottom + 150;
				InitializeMenu();
				InitializeHalfYearControl();
				InitializeAssignButton();
				InitializePatternGrid();
				InitializeCSVOutputButton(); // col004 add
				InitializeTimer();
				_loadLoaded = true;
				Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				Visible = true;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");	// col013 add
			}

		}

		/// <summary>
		/// Every table entry holding the old name takes the new one; an empty or null new name
		/// instead clears the entry and rechecks overlaps around it. Footers showing the old name
		/// are relabelled, DeletePatternReferences updates the schedule file, and the form is
		/// marked dirty.
		/// </summary>
		protected override void OnPatternNameChanged(string oldPtn,string newPtn)
		{	
			for (int i = 0; i < _datePatterns.GetLength(0); i++)           
			{		
				for (int j = 0; j < _datePatterns.GetLength(1); j++)
				{
					if (_datePatterns[i, j] != null && _datePatterns[i,j]==oldPtn)
					{
						if (newPtn != null && newPtn != string.Empty )
							_datePatterns[i, j] = newPtn;
						else
						{
							_datePatterns[i,j]=null;
							// The year is taken from the panel that shows month i, because the
							// table holds months without years. 29 February has no date, and so
							// no overlap, in a year that is not a leap year.
							int year = this.halfYearCalander.CalanderMonth[this._monthIndex[i]].ActiveMonth.Year;
							if (j < DateTime.DaysInMonth(year, i+1))
								RefreshOverlap(new DateTime(year,i+1,j+1));
						}
					}
				}
			}	
			this.FormathalfYear();
			for (int i = 0; i < _monthsInCalender; i++)
			{
				if (this.halfYearCalander.CalanderMonth[i].Footer.Text == oldPtn)
				{
					this.halfYearCalander.CalanderMonth[i].Footer.Text = newPtn;
				}	
			}
			ScheduleFile defaultSchedule=AppUtil.GetActiveProject().GetScheduleFile();
			this.DeletePatternReferences(oldPtn,newPtn,ref defaultSchedule);
			this.SetDirty(true);
		}
		/// <summary>
		/// Context-menu Delete, shortcut Del, clears the assignments of the selected days.
		/// </summary>
		protected void mnuDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.OnDelete();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// SpawnPatternEdit reads SelDays, so the selection is cleared only after the editor has
		/// been opened.
		/// </summary>
		protected void mnuEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.SpawnPatternEdit();
				this.halfYearCalander.ClearAllSelection();
				Array.Clear(this.SelDays, 0, this.SelDays.Length);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Each selected day is parsed back from its string, its table entry cleared, and
		/// RefreshOverlap run while the entry is already null, so the day drops out of the overlap
		/// list and its flagged neighbours are rechecked. A null string ends that panel's row
		/// early.
		/// </summary>
		protected override void OnDelete()
		{
			try
			{
				DateTime d;
				for (int i = 0; i < _monthsInCalender; i++)
				{
					for (int j = 0; this.SelDays != null && j < this.SelCount[i]; j++)
					{
						if (this.SelDays[i,j] == null)
							break;
						d = DateTime.Parse(SelDays[i,j]);
						_datePatterns[d.Month-1,d.Day-1]=null;
						this.halfYearCalander.CalanderMonth[i].Footer.Text = string.Empty;
						this.RefreshOverlap(d);
					}
				}
				FormathalfYear();
				// The menu stays empty until the next selection rebuilds it through
				// UpdateYearContextMenu.
				this.mnuYear.MenuItems.Clear();
				this.halfYearCalander.ClearAllSelection();

				for(int i = 0; i < _monthsInCalender; i++)
				{
					this.halfYearCalander.CalanderMonth[i].ClearSelection();
					this.halfYearCalander.CalanderMonth[i].Footer.Text = "";
					for(int j = 0;j < 31; j++)
						this.SelDays[i,j] = null;
				}	

				this.SetDirty(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}				
		}


		/// <summary>
		/// Points the four panels at the window start and the next three months, wrapping into the
		/// next year: a start of 11/2024 shows 11/2024, 12/2024, 1/2025 and 2/2025. The combo boxes
		/// are synced to the start, and every selection is dropped because the panels now show
		/// other months.
		/// </summary>
		private void ChangeSelectedMonth()
		{
			int yearTemp = this._selectedYear;
			int monthTemp = this._selectedMonth;
			if (!this.linkNext.Enabled && monthTemp>12)
			{
				monthTemp=monthTemp-12;
				yearTemp=yearTemp+1;
			}

			for (int i = 0; i < _monthsInCalender; i++)
			{
				if (monthTemp+i > 12)
				{
					this.halfYearCalander.CalanderMonth[i].ActiveMonth.Year = yearTemp + 1;
					this.halfYearCalander.CalanderMonth[i].ActiveMonth.Month = monthTemp + i - 12;
				}
				else
				{
					this.halfYearCalander.CalanderMonth[i].ActiveMonth.Year = yearTemp;
					this.halfYearCalander.CalanderMonth[i].ActiveMonth.Month = monthTemp + i;
				}
			}
			this.cmbYear.SelectedItem = this._selectedYear;
			this.cmbMonth.SelectedIndex = this._selectedMonth - 1;
			
			// Builds _monthIndex so that month m lands on panel ((m - start) mod 12) mod 4, the
			// rule the day events also use. For a March start the subtractions and copy-down give
			// [0,1,0,1,2,3,0,1,2,3,0,1], cnt starts at 2, and the last loop sets January and
			// February to 2 and 3.
			int firstMonth = this._selectedMonth - 1;
			for (int i = 0; i < 12; i++)
				this._monthIndex[i] = i;
			for (int i = firstMonth; i < 12; i++)
				this._monthIndex[i] -= firstMonth;
			for (int i = _monthsInCalender+firstMonth; i < 12; i++)
				this._monthIndex[i] = this._monthIndex[i - _monthsInCalender];
			int cnt = this._monthIndex[11] + 1;
			for (int i = 0; i < firstMonth; i++)
			{
				// cnt wraps at the panel count, so months before the start continue the cycle; for
				// a December start January gets 1.
				if (cnt >= _monthsInCalender)
				    cnt = 0;
				this._monthIndex[i] = cnt++;
			}

			for (int i = 0; i < _monthsInCalender; i++)
			{
				this.halfYearCalander.CalanderMonth[i].ClearSelection();
				this.halfYearCalander.CalanderMonth[i].Footer.Text = "";
				for (int j = 0; j < 31; j++)
					this.SelDays[i, j] = null;
			}
			this.halfYearCalander.ClearAllSelection();
		}

		/// <summary>
		/// Dirty when either the base form or this form's own flag reports changes.
		/// </summary>
		protected override bool OnIsDirty()
		{
			return base.OnIsDirty() || this.DirtyForm; 
		}

		/// <summary>
		/// Writes the year file first, then the schedule; SavePatterns is called before the
		/// &amp;&amp; so patterns are saved even when the schedule save failed or was declined.
		/// SaveSchedule clears DirtyForm on success, so the else branch normally runs and empties
		/// the overlap list; a declined save keeps the form dirty.
		/// </summary>
		protected override bool OnSave()	// col013 change from public to protected
		{
			bool saveStatus = true;
			try
			{
				SetCurrentYear();
				saveStatus = SaveSchedule();
				if (this.DirtyForm)
				{
					saveStatus = SavePatterns() && saveStatus;

					this.SetDirty(true);
				}
				else
				{
					saveStatus = SavePatterns() && saveStatus;

					this.SetDirty(false);
				}
			    // After any save attempt the project is no longer treated as new, so the next load
			    // reads the year file instead of using today's date.
			    MainForm.isNewProject = false;
			}
			catch (Exception ex)
			{
				saveStatus = false;
				HandleException(ex);
			}
			return saveStatus;
		}		
		/// <summary>
		/// Rebuilds all panel markings each tick. The range runs from the first day of panel 0 to
		/// the last day of panel 3; each day with a pattern gets a bold blue item labelled with the
		/// pattern name on the panel chosen through _monthIndex. Flagged days are then redrawn in
		/// the current blink color, and the color flag flips for the next tick.
		/// </summary>
		private void blinkTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				int month;
				DateTime startDate;
				DateItem dateitm;

				DateTime startDateTemp = new DateTime(this.halfYearCalander.CalanderMonth[0].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[0].ActiveMonth.Month, 1);
				// Last day of the fourth panel, e.g. 2025-02-28 for a window starting 11/2024; the
				// table lookups use only month and day.
				DateTime endDateTemp = new DateTime(this.halfYearCalander.CalanderMonth[3].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month, DateTime.DaysInMonth(this.halfYearCalander.CalanderMonth[3].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month));

				for (int i = 0; i < _monthsInCalender; i++)
				{
					// Markings are cleared first, so an assignment removed from the table
					// disappears at the next redraw.
					this.halfYearCalander.CalanderMonth[i].ResetDateInfo();			
				}
				for (startDate= startDateTemp; startDate <= endDateTemp ; startDate = startDate.AddDays(1))           
				{		
					if (_datePatterns[startDate.Month-1, startDate.Day-1] != null)
					{   
						month = this._monthIndex[startDate.Month - 1];
						dateitm = new DateItem();
						dateitm.Date = startDate;
						dateitm.BoldedDate = true;
						dateitm.Text = _datePatterns[startDate.Month-1,startDate.Day-1];
						dateitm.DateColor = this._markupColor;
						this.halfYearCalander.CalanderMonth[month].AddDateInfo(dateitm);
					}	
				}
				// Only the first _overlapCount entries are walked; CheckMonth accepts every month,
				// so the branch on linkNext skips no entry.
				for (int i = 0; i < this._overlapCount; i++)
				{
					try
					{
						if (linkNext.Enabled)
						{
							if (!CheckMonth(_overlappingDays[i].Month, _selectedMonth))
								continue;
						}
						else
						{
							if (!CheckMonth(_overlappingDays[i].Month, (_selectedMonth+_monthsInCalender)%12))
								continue;
						}					
					}
					catch (Exception ex)
					{
						HandleException(ex);
					}

					month = this._monthIndex[_overlappingDays[i].Month - 1];				
					dateitm = new DateItem();
					DateTime datenext;
					try
					{
						// A flagged day carries its own year, so the date is rebuilt in the year
						// of the panel that shows its month; 29 February in a panel whose year is
						// not a leap year throws and the day is skipped.
						datenext = new DateTime(this.halfYearCalander.CalanderMonth[month].ActiveMonth.Year, _overlappingDays[i].Month, _overlappingDays[i].Day);
					}
					catch  
					{
						continue;
					}
					//date, Bolded date
					dateitm.Date = datenext;
					// The item placed for this date in the first pass is taken off before the
					// colored one is added.
					this.halfYearCalander.CalanderMonth[month].RemoveDateInfo(
						new DateTime(dateitm.Date.Year, dateitm.Date.Month, dateitm.Date.Day)
						);
					dateitm.BoldedDate = true;                    
					//selected private color, date
					dateitm.Text = _datePatterns[dateitm.Date.Month-1,dateitm.Date.Day-1];			
					if (this._blinkColor)
						dateitm.DateColor = this._overlapBlinkColor2;
					else
						dateitm.DateColor = this._overlapBlinkColor1;
					this.halfYearCalander.CalanderMonth[month].AddDateInfo(dateitm);
				}
				this._blinkColor = !this._blinkColor;
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
			
		/// <summary>
		/// The blink timer is stopped after Close, then the project's pattern, schedule and key
		/// file objects are refreshed.
		/// </summary>
		protected override void OnClose()	// col013 change from public to protected
		{
			try
			{
				base.OnClose();
				this.Close();
				this.tmrBlink.Stop();
				AppUtil.GetActiveProject().GetPatternFile().Refresh();
				AppUtil.GetActiveProject().GetScheduleFile().Refresh();
				AppUtil.GetActiveProject().GetKeyFile().Refresh();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}	

		/// <summary>
		/// Shifts the panels forward with MoveNext and sets the links from the last panel. Next is
		/// disabled once the fourth panel reaches the month before beginMonth, the twelfth month of
		/// the window: beginMonth - 1 covers starts from February on, beginMonth + 11 a January
		/// start whose window ends in December. Selections are dropped because the panels show
		/// other months.
		/// </summary>
		private void linkNext_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				this.halfYearCalander.patternTbl=this._datePatterns;
				this.halfYearCalander.MoveNext();
				if (this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month == this.halfYearCalander.beginMonth -1
					||this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month == this.halfYearCalander.beginMonth + 11)
				{
					this.linkPrev.Enabled = true;
					this.linkNext.Enabled = false;
				}
				else
				{
					this.linkPrev.Enabled = true;
					this.linkNext.Enabled = true;
				}
				for (int i = 0; i < _monthsInCalender; i++)
				{
					this.halfYearCalander.CalanderMonth[i].ClearSelection();
					this.halfYearCalander.CalanderMonth[i].Footer.Text = "";
					for (int j = 0; j < 31; j++)
						this.SelDays[i, j] = null;
				}
				this.FormathalfYear();
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}									
		}

		/// <summary>
		/// Mirror of linkNext_LinkClicked: Prev is disabled once the first panel is back at
		/// beginMonth, the window start.
		/// </summary>
		private void linkPrev_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				this.halfYearCalander.patternTbl=this._datePatterns;
					
				this.halfYearCalander.MovePrevious();
				if (this.halfYearCalander.CalanderMonth[0].ActiveMonth.Month == this.halfYearCalander.beginMonth)
				{
					this.linkPrev.Enabled = false;
					this.linkNext.Enabled = true;
				}
				else
				{
					this.linkPrev.Enabled = true;
					this.linkNext.Enabled = true;
				}
				for (int i = 0; i < _monthsInCalender; i++)
				{
					this.halfYearCalander.CalanderMonth[i].ClearSelection();
					this.halfYearCalander.CalanderMonth[i].Footer.Text = "";
					for (int j = 0; j < 31; j++)
						this.SelDays[i, j] = null;
				}
				this.FormathalfYear();
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}			
		}

		/// <summary>
		/// Records the selection of one panel and syncs the context menu and pattern grid with it.
		/// The panel follows from the sender's active month relative to the window start; e.g.
		/// start 11 and month 2 give (2 - 11 + 12) % 4 = 3. That panel's SelDays row is overwritten
		/// with e.Days and SelCount set to their number; other rows are kept.
		/// </summary>
		private void YearlySchedule_DaySelected(object sender, DaySelectedEventArgs e)
		{
			try
			{
				Control c = (Control)sender;
				int month = ((Pabo.Calendar.MonthCalendar)sender).ActiveMonth.Month;
				this.mnuYear.MenuItems.Clear();

				int nthCal = 0;
				int i, j;

				for (i = 0; i < _monthsInCalender; i++)
				{
					if (month >= this._selectedMonth)
						nthCal = (month - this._selectedMonth) % _monthsInCalender;
					else
						nthCal = (month - this._selectedMonth + 12) % _monthsInCalender;

					if (nthCal == i) 
					{
						this.SelCount[i] = e.Days.Length;
						for (j = 0; j < this.SelCount[i]; j++)
							this.SelDays[nthCal, j] = e.Days[j];
					}
				}
                // Col003 Change f
				string ptnName = null;
				// With exactly one day selected on the calendar, the menu offers Edit labelled
				// with the pattern getSelectedPattern finds and the grid row of the day's pattern
				// is selected; when no selected day has a pattern the menu stays empty, as it was
				// cleared above.
				if (this.halfYearCalander.getNumberOfCurrentSelected()==1)
				{
					ptnName=getSelectedPattern();
					if (ptnName != null)
					    UpdateYearContextMenu(ptnName);

					// The first day of this panel's selection decides which grid row is
					// highlighted.
					DateTime newsel = DateTime.Parse(e.Days[0]);
					string selectPattern = _datePatterns[newsel.Date.Month-1,newsel.Date.Day-1];
					if (selectPattern!=null)
					{
						
						this.grdPatterns.Selection.Clear();		 
						// Rows are scanned from 1 and the scan stops at the first row with an
						// empty first cell; the first row whose name equals the pattern gets
						// focus.
						for(int  k = 1; k < this.grdPatterns.RowsCount && this.grdPatterns[k, 0].Value != null 
							&&  this.grdPatterns[k, 0].Value != string.Empty; k++)
						{
							if (selectPattern.Equals(this.grdPatterns[k, 0].Value.ToString()))
							{
								this.grdPatterns.SetFocusCell(new SourceGrid2.Position(k, 0));
								this.grdPatterns[k, 0].Select = true;
								break;
							}
						}
					}					
				}
				else
				{
					UpdateYearContextMenu(null);
				}
				// nthCal keeps the value computed in the loop, which does not depend on i, so the
				// sender's panel gets focus; SpawnPatternEdit later looks for the focused panel.
				this.halfYearCalander.CalanderMonth[nthCal].Select();
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}		
		}
        // Col003 Change e
		private string getSelectedPattern()
		{
			for (int i = 0; i < _monthsInCalender; i++)
			{
				for (int j = 0; j < this.SelCount[i]; j++)
				{
					if (this.SelDays[i,j]!=null)
					{
						DateTime day = DateTime.Parse(this.SelDays[i,j]);
						string selectPattern = _datePatterns[day.Month-1,day.Day-1];						
						if (selectPattern !=null)
						{
							return selectPattern;
						}
					}
				}
			}
			return null;
		}

		// D-051206  #9  For strange menu control
		private void YearlySchedule_DayDeselected(object sender, DaySelectedEventArgs e)
		{
			try
			{
				int month = DateTime.Parse(e.Days[0]).Month; // D-051206  #9 For right id
				int nthCal;
				if (month>=this._selectedMonth)
					nthCal = (month-this._selectedMonth) % _monthsInCalender;
				else
					nthCal = (month-this._selectedMonth+12) % _monthsInCalender;
				int selPanel = e.Days.Length;
				int i,j;
				for (i = 0; i < selPanel ; i ++)
				{
					for (j = 0; j < 31; j++)
					{
						//D-051206   #1  dimension error fixed
						if (this.SelDays[nthCal,j]!=null && this.SelDays[nthCal,j].Equals(e.Days[i]))
						{
							this.SelDays[nthCal,j] = null;
						}
					}
				}

				string[] selTemp = new string[31];
				selPanel = 0;
				for (j = 0; j < 31; j ++)
				{
					//D-051206   #1  dimension error fixed
					if (this.SelDays[nthCal, j]!=null)
					{
						selTemp[selPanel++]=this.SelDays[nthCal, j];
					}
				}
				this.SelCount[nthCal] = selPanel;
				for (i = 0; i < selPanel; i ++)
				{
					//D-051206   #1  dimension error fixed
					this.SelDays[nthCal, i] = selTemp[i];
				}
				
				this.mnuYear.MenuItems.Clear();

				// The menu and grid then follow what is still selected: none clears the calendar,
				// one leads to the lookup below, several leave a menu built by
				// UpdateYearContextMenu without a pattern name.
				if (this.halfYearCalander.getNumberOfCurrentSelected()==0)
				{
					this.halfYearCalander.ClearAllSelection();
				}
				else if (this.halfYearCalander.getNumberOfCurrentSelected() == 1)
				{
					// ptnidx[0] and ptnidx[1] are used as zero-based month and day; 255 in the
					// first ends the handler with the menu left empty.
					int[] ptnidx = this.halfYearCalander.getSelectedCalendarInfo();
					if (ptnidx[0] == 255)
						return;
                    
					// Months before the start month lie in the window's second year, e.g. start 10
					// and February give selectedYear + 1; the year only has to make the DateTime
					// valid, since the table lookup uses month and day.
					int year=0;
					if (this._selectedMonth<=ptnidx[0]+1)
						year=this._selectedYear;
					else if (this._selectedMonth>ptnidx[0]+1)
						year=this._selectedYear+1;

					DateTime ptnday = new DateTime(year,ptnidx[0]+1, ptnidx[1]+1);
					string selectPattern = _datePatterns[ptnday.Date.Month-1,ptnday.Date.Day-1];
					if (selectPattern!=null)
					{
						this.grdPatterns.Selection.Clear();	
  
						for(int  k = 1; k < this.grdPatterns.RowsCount && (this.grdPatterns[k, 0].Value != null 
							&&  this.grdPatterns[k, 0].Value != string.Empty); k++)
						{					
							if (selectPattern.Equals(this.grdPatterns[k, 0].Value.ToString()))
							{
								this.grdPatterns.SetFocusCell(new SourceGrid2.Position(k, 0));
								this.grdPatterns[k, 0].Select = true;
								break;
							}
						}
						UpdateYearContextMenu(selectPattern);
					}
				}
				else
				{
					UpdateYearContextMenu(null);
				}
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}						
		}

        // col004 add s
		private void csvOutputBtn_Click(object sender, System.EventArgs e)
		{
            // With unsaved changes the user may save first (Yes), export without saving (No) or
            // stop (Cancel). The export reads the schedule file object, into which this form
            // copies the table in SaveSchedule, so No exports what was last written there.
            // Failures are logged and reported, and the finally block restores the cursor and
            // status text in every case, Cancel included.
            try
            {
                if (IsDirty())
                {   // save confirm dialog
                    DialogResult result = MessageBox.Show(AppUtil.GetMessage("ERR_MF_SAVE"),
                                                          AppUtil.ApplicationName,
                                                          MessageBoxButtons.YesNoCancel,
                                                          MessageBoxIcon.Warning);

                    Cursor.Current = Cursors.WaitCursor;
                    if (result == DialogResult.Yes)
                        this.OnSave();
                    else if (result == DialogResult.Cancel)
                        return;
                }



                // change cursor to wait cursor
                this.Cursor = Cursors.WaitCursor;
                AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EXPORT_SBAR");


                // file dialog for csv output pathand filename
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
                fileDialog.Filter = "csv Files(*.csv) |*.csv";
                fileDialog.Title = AppUtil.GetMessage("ID_PATTERN_EXPORT_TO");
                fileDialog.AddExtension = true;


                // click OK
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // export path setting
                    string fileName = string.Format("{0}", fileDialog.FileName);
                    this.ExportData(fileName);
                }
                fileDialog.Dispose();
            }
            catch (Exception exception1)
            {
                this.LogMsg(true, ErrorLogger.LogType.ERR,
                            AppUtil.GetMessage("ERR_PATTERN_EXPORT_TO_CSV"));
                // write event log
                ErrorLogger.ErrorLog.Write(LogType.ERR,
                                           exception1.Message);
            }
            finally
            {
                // change default cursor
                this.Cursor = Cursors.Default;
                AppUtil.GetMainForm().StatusBar.Text =
                    AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
            }
        }

        /// <summary>
        /// Writes each row of getScheduleInformation as a two-field CSV record; the file is closed
        /// even when building the rows throws, and the exception still reaches csvOutputBtn_Click.
        /// </summary>
        private void ExportData(string fileName)
        {
            CSVFile csvFile = new CSVFile();
            csvFile.Create(fileName);
            try
            {
                string[,] allScdInfo = this.getScheduleInformation();
                for (int i = 0; i < allScdInfo.GetLength(0); i++)
                {
                    csvFile.Add(new string[] { allScdInfo[i, 0], allScdInfo[i, 1] });
                }
            }
            finally
            {
                csvFile.Close();
            }
        }
        // col004 add e

        private bool isDayOfWeek(string tgt)
        {
            // True when a key names a weekday, either as the upper-case English name such as
            // MONDAY or as the Japanese weekday character at the same index; both arrays start at
            // Monday. Every other key, numeric or not, counts as a date key.
            for (int i = 0; i < this.DayOfWeek.Length; i++)
            {
                if (tgt.Equals(this.DayOfWeek[i].ToUpper()) || tgt.Equals(this.DayOfWeekJP[i]))
                    return true;
            }
            return false;
        }
        // flg = true: get day-of-week information, false: get date information
        private void getSpecifiedScheduleInfo(bool flg, ArrayList scheduleArray)
        {
            // Appends ROOT entries to scheduleArray: weekday entries in the order the file returns
            // them when flg is true, otherwise the remaining entries sorted by key through
            // scheduleAndPatternClass.CompareTo. MMdd keys of equal length sort in date order,
            // e.g. 0105 before 0312 before 1201.
            string scd = "";
            string ptn = "";

            // get file object for using default schedule file
            ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            // get schelude file keys
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);

            // get day-of-week schedule information
            if (flg)
            {
                for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
                {
                    scd = _patternKeys[i];
                    ptn = defaultSchedule.Schedule.GetValue(
                            _scheduleCategory, _patternKeys[i]);
                    if (isDayOfWeek(_patternKeys[i]))
                    {
                        scheduleAndPatternClass classObj 
                            = new scheduleAndPatternClass(scd, ptn);
                        scheduleArray.Add(classObj);
                    }
                }
            }
            // get date schedule information
            else
            {
                for (int i = 0; _patternKeys != null && i < _patternKeys.Length; i++)
                {
                    scd = _patternKeys[i];
                    ptn = defaultSchedule.Schedule.GetValue(
                            _scheduleCategory, _patternKeys[i]);
                    if (!isDayOfWeek(_patternKeys[i]))
                    {
                        scheduleAndPatternClass classObj
                            = new scheduleAndPatternClass(scd, ptn);
                        scheduleArray.Add(classObj);
                    }
                }
                // sorting for MMdd
                scheduleArray.Sort();
            }
        }

        /// <summary>
        /// Builds the CSV table: a weekday header, the weekday rows, a date header and the date
        /// rows. Each key is either a weekday or not, so the data rows number _patternKeys.Length
        /// and the two headers make up the rest; 3 weekday and 5 date keys give 10 rows.
        /// </summary>
        private string[,] getScheduleInformation()
        {
            ArrayList scdWeekAndPtn = new ArrayList();
            ArrayList scdDateAndPtn = new ArrayList();

            // get file object for using default schedule file
            ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();
            // get schelude file keys
            _patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);

            // get date and day-of-week schedule information
            this.getSpecifiedScheduleInfo(false, scdDateAndPtn);
            this.getSpecifiedScheduleInfo(true, scdWeekAndPtn);

            // plus 2 for field information
            string[,] scdAndPtn = new string[
                _patternKeys.Length + 2, 2];
            int idx = 1;

            // put field infomation
            scdAndPtn[0, 0] = "曜日";
            scdAndPtn[0, 1] = "パターン";

            // put day-of-week information
            int i = 0;
            while(i < scdWeekAndPtn.Count)
            {
                scdAndPtn[idx, 0] 
                    = ((scheduleAndPatternClass)scdWeekAndPtn[i]).scd;
                scdAndPtn[idx, 1] 
                    = ((scheduleAndPatternClass)scdWeekAndPtn[i]).ptn;
                ++i;
                ++idx;
            }

            // put schedule date information title
            scdAndPtn[idx, 0] = "日付";
            scdAndPtn[idx, 1] = "パターン";
            idx++;

            // put schedule date information
            int j = 0;
            while (j < scdDateAndPtn.Count)
            {
                // Inserts a slash before the last two characters, so 0315 is written as 03/15.
                int keyLength = ((scheduleAndPatternClass)scdDateAndPtn[j]).scd.Length;
                scdAndPtn[idx, 0] 
                    = ((scheduleAndPatternClass)scdDateAndPtn[j]).scd.Substring(0, keyLength - 2) + "/"
                    + ((scheduleAndPatternClass)scdDateAndPtn[j]).scd.Substring(keyLength - 2, 2);
                scdAndPtn[idx, 1] 
                    = ((scheduleAndPatternClass)scdDateAndPtn[j]).ptn;
                ++j;
                ++idx;
            }
            
            return scdAndPtn;
        }

        /// <summary>
        /// Pairs a schedule key with its pattern name; CompareTo orders by key so ArrayList.Sort
        /// sorts entries by their key strings.
        /// </summary>
        private class scheduleAndPatternClass : IComparable
        {
            public string Scd
            {
                get { return this.scd; }
            }
            public string Ptn
            {
                get { return this.ptn; }
            }

            public string scd = null;
            public string ptn = null;
            public scheduleAndPatternClass(string _scd, string _ptn)
            {
                this.scd = _scd;
                this.ptn = _ptn;
            }

            public int CompareTo(object obj)
            {
                return this.scd.CompareTo(((scheduleAndPatternClass)obj).scd);
            }
        }

		/// <summary>
		/// Hands the name in the selected grid row to the calendar through
		/// UpdatePatternInformation; a row with no value or an empty name does nothing. Selections
		/// are dropped afterwards, the panels redrawn and the form marked dirty.
		/// </summary>
		private void btnAssign_Click(object sender, System.EventArgs e)
		{
			try
			{
				int selectedPatternRow = this.grdPatterns.Selection.SelectedRows[0].Index;
				if (this.grdPatterns[selectedPatternRow, 0].Value == null)
					return;
				string pattern = this.grdPatterns[selectedPatternRow, 0].DisplayText;
				// check the pattern if null
				if (pattern == string.Empty)
					return;
				this.halfYearCalander.UpdatePatternInformation(pattern);
				this.halfYearCalander.ClearAllSelection();//2005-12-15
				Array.Clear(this.SelDays, 0, this.SelDays.Length);

				this.FormathalfYear();
				this.SetDirty(true);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}			
	
		}
		/// <summary>
		/// Moves the window start to the year and month chosen in the combo boxes; choosing the
		/// current start does nothing. The calendar's beginMonth and beginYear are updated at once,
		/// but the start fields, panels and links change only after loading has passed the
		/// year-file step, and the change is marked dirty so OnSave writes it to the year file.
		/// </summary>
		private void btnSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				// int.Equals(object) is true only for a boxed int of the same value, which matches
				// here because the year items were added as ints.
				if (this._selectedYear.Equals(this.cmbYear.SelectedItem) && this._selectedMonth.Equals(this.cmbMonth.SelectedIndex+1))
					return;			
				this.halfYearCalander.beginMonth = this.cmbMonth.SelectedIndex+1;
				this.halfYearCalander.beginYear = (int)this.cmbYear.SelectedItem;
				if(this._loadLoaded)	//V1.1.4 add
				{
			    	this._selectedYear = int.Parse(this.cmbYear.SelectedItem.ToString());
					this._selectedMonth = this.cmbMonth.SelectedIndex+1; 
					this.ChangeSelectedMonth();
					for (int i = 0; i < _monthsInCalender; i++)
					{
						this.halfYearCalander.CalanderMonth[i].ClearSelection();
						this.halfYearCalander.CalanderMonth[i].Footer.Text = "";
					}
					this.FormathalfYear();
					// The window now begins at its first four months, so only Next is enabled.
					this.linkPrev.Enabled = false;
					this.linkNext.Enabled = true;
					this.SetDirty(true);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}						
		}

		#endregion
		#region Private Members
		private void YearlySchedule_DayClick(object sender, DayClickEventArgs e)
		{
		}

		/// <summary>
		/// Creates the Edit (F2) and Delete (Del) items without putting them into mnuYear;
		/// UpdateYearContextMenu adds them according to the current selection.
		/// </summary>
		private void InitializeMenu()
		{
			this.mnuYear = new ContextMenu();
			this.mnuDel = new MenuItem();
			this.mnuEdit = new MenuItem();
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.mnuEdit.Text = " " + AppUtil.GetMessage("ID_WS_EDIT");
			this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
			// 
			// mnuDel
			// 
			this.mnuDel.Index = 0;
			this.mnuDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuDel.Text = AppUtil.GetMessage("ID_WS_CANCEL");
			this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
		}

		/// <summary>
		/// With one selected day the menu has an enabled Edit labelled with patternName, plus
		/// Delete. With several, both appear with Edit disabled, but only if some selected day has
		/// a pattern; otherwise the menu stays empty.
		/// </summary>
		private void UpdateYearContextMenu(string patternName)
		{
			this.mnuYear.MenuItems.Clear();
			if (this.halfYearCalander.getNumberOfCurrentSelected() == 1)
			{
				//D-051206   #6
				this.mnuEdit.Text = patternName+" "+AppUtil.GetMessage("ID_WS_EDIT");
				this.mnuEdit.Enabled = true;
				this.mnuYear.MenuItems.Add(this.mnuEdit);
				this.mnuYear.MenuItems.Add(this.mnuDel);
			}
			else
			{
				string selectPtn = this.getSelectedPattern();
				if (selectPtn!=null)
				{
                    // D-190208　For エラーメッセージ削除
					this.mnuEdit.Text = AppUtil.GetMessage("ID_WS_EDIT");
					this.mnuEdit.Enabled = false;
					this.mnuYear.MenuItems.Add(this.mnuEdit);
					this.mnuYear.MenuItems.Add(this.mnuDel);
				}
			}
		}

		/// <summary>
		/// Builds the window-start controls, lays out the calendar and links, and loads the table.
		/// The start comes from the year file, or from today's date for a new project, which is
		/// written back at once. If the year file cannot be read the method returns before events
		/// are hooked and before any pattern is loaded. Date keys naming a pattern that no longer
		/// exists are dropped, then overlaps are computed and the panels drawn.
		/// </summary>
		private void InitializeHalfYearControl()
		{
            // D-010308
            this.halfYearCalander.patternTbl = this._datePatterns;
			
			//col010 add s
			// year
			this.lblYear = new Label();
			this.lblYear.Text = AppUtil.GetMessage("ID_YS_YEAR_LBL");
			this.lblYear.Location = new Point(this.halfYearCalander.Left+15, this.lblCaption.Bottom+8);
			this.lblYear.Width = 20;
			this.Controls.Add(this.lblYear);

			this.cmbYear = new ComboBox();
			this.cmbYear.Location = new Point(this.lblYear.Right, this.lblCaption.Bottom+3);
			this.cmbYear.Width = 100;
			this.cmbYear.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.cmbYear);
			// Items are boxed ints, which btnSet_Click relies on when it casts SelectedItem back
			// to int.
			for(int yr=_yearMin;yr<=_yearMax;++yr)
				this.cmbYear.Items.Add(yr); 

			// month
			this.lblMonth = new Label();
			this.lblMonth.Text = AppUtil.GetMessage("ID_YS_MONTH_LBL");
			this.lblMonth.Location = new Point(this.cmbYear.Right+22, this.lblCaption.Bottom+8);
			this.lblMonth.Width = 20;			
			this.Controls.Add(this.lblMonth);

			this.cmbMonth = new ComboBox();
			this.cmbMonth.Location = new Point(this.lblMonth.Right, this.lblCaption.Bottom+3);
			this.cmbMonth.Width = 100;			
			this.cmbMonth.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.cmbMonth);
			// Months are added in calendar order, so SelectedIndex + 1 is the month number.
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JAN"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_FEB"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_MAR"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_APR"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_MAY"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JUN"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_JUL"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_AUG"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_SEP"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_OCT"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_NOV"));
			this.cmbMonth.Items.Add(AppUtil.GetMessage("ID_YS_DEC"));

			// set
			this.btnSet = new System.Windows.Forms.Button();
			this.btnSet.Text = AppUtil.GetMessage("ID_YS_SET");
			this.btnSet.Location = new Point(this.cmbMonth.Right+15, this.lblCaption.Bottom+1);
			this.btnSet.Width = 60;
			this.btnSet.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSet.BackColor = System.Drawing.Color.White;
			this.btnSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold);
			this.btnSet.Click += new System.EventHandler (this.btnSet_Click);
			this.Controls.Add(this.btnSet );
			//col010 add e

		
			this.halfYearCalander.Top = this.cmbYear.Bottom + 3;
			this.halfYearCalander.Left = this.Left + _formLeftGap;
			this.halfYearCalander.Height = _halfYearControlHeight;

			this.linkPrev.Text = AppUtil.GetMessage("ID_YS_PREV");	// col012 add
			this.linkNext.Text = AppUtil.GetMessage("ID_YS_NEXT");	// col012 add

			this.linkPrev.Top = this.halfYearCalander.Bottom;
			this.linkNext.Top = this.halfYearCalander.Bottom;
			this.linkPrev.Left = this.Left + _formLeftGap + 3;
			this.linkNext.Left = this.halfYearCalander.Right - this.linkNext.Width - 15;

			int i, j;

			// Every entry is cleared first, so only the keys read below fill the table.
			for (i = 0; i < _datePatterns.GetLength(0); i++)
			{
				for (j = 0; j < _datePatterns.GetLength(1); j++)
				{
					_datePatterns[i,j]=null;
				}
			}

			ScheduleFile defaultSchedule = this.GetDefaultScheduleFile();

			if(!MainForm.isNewProject)
			{
				if(!this.GetCurrentYear())
				{
				    ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, 
				    AppUtil.GetMessage("ERR_YS_YEAR_FILE")); //col011 add
					MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;      
				}
			}
			else
			{
				// A new project starts at today's month and year, which SetCurrentYear stores in
				// the year file straight away.
				this._selectedMonth =DateTime.Today.Month;
				this._selectedYear = DateTime.Today .Year;
				this.halfYearCalander.beginMonth = this._selectedMonth;
				this.halfYearCalander.beginYear  =this._selectedYear;
				this.SetCurrentYear();
			}
			this.halfYearCalander.ContextMenu = this.mnuYear;
			this.ChangeSelectedMonth();

			// beginMonth and beginYear are the window start that the navigation links compare
			// against.
			this.halfYearCalander.beginMonth = this._selectedMonth;
			this.halfYearCalander.beginYear = this._selectedYear;
			this._overlapCount = 0;
			this.linkNext.Enabled = true;
			this.linkPrev.Enabled = false;
					
			// Every panel reports to the same handlers, which work out the panel from its month.
			for (i = 0; i < _monthsInCalender; i++)
			{
				this.halfYearCalander.CalanderMonth[i].DaySelected += new DaySelectedEventHandler(this.YearlySchedule_DaySelected);
				this.halfYearCalander.CalanderMonth[i].DayClick +=new DayClickEventHandler(this.YearlySchedule_DayClick);
				this.halfYearCalander.CalanderMonth[i].DayDeselected +=new DaySelectedEventHandler(this.YearlySchedule_DayDeselected);
			}

			// With no ROOT keys the method returns here, before drawing the panels and before
			// DirtyForm is reset.
			this._patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);
			if (this._patternKeys == null)
				return;	
			
			int updateDate=0;
			int updateMonth=0;
			int updateDay = 0;
			string patternName=string.Empty;
			for(i = 0; i < this._patternKeys.Length; i++)
			{
				try
				{
					// Date keys are stored as MMdd, so division by 100 yields the month and the
					// remainder the day. For example "0315" parses to 315: updateMonth = 3 and
					// updateDay = 15, filling _datePatterns[2, 14] for March 15.
					updateDate = int.Parse(this._patternKeys[i]);
				}
				catch (System.FormatException)
				{
					continue;
				}
				updateDay=updateDate % 100;
				updateMonth=(updateDate-updateDay)/100;
				patternName=defaultSchedule.Schedule.GetValue(_scheduleCategory,_patternKeys[i]);
				// Out-of-range values such as keys 1300 or 0100 are ignored; day 31 is accepted
				// for every month, so a key like 0231 fills a slot no real date reaches.
				if (updateMonth > 0 && updateMonth <= 12 && updateDay > 0 && updateDay <= 31)
				{
					// A missing pattern leaves the day empty, so the key disappears from the file
					// the next time SaveSchedule rewrites the date keys.
					if (!this.PatternExists(patternName))
					{
						this._datePatterns[updateMonth - 1, updateDay - 1] = null;
						continue;
					}
					else
						this._datePatterns[updateMonth - 1, updateDay - 1] = patternName;	
				}
			}

			//J-DOT-051214 

			DateTime startDateTemp = new DateTime(this.halfYearCalander.CalanderMonth[0].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[0].ActiveMonth.Month, 1);
			// The scan runs from the first visible month through twelve months past the fourth,
			// sixteen months in all; CheckOverlap flags each overlapping day it meets.
			DateTime endDateTemp = new DateTime(this.halfYearCalander.CalanderMonth[3].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month, DateTime.DaysInMonth(this.halfYearCalander.CalanderMonth[3].ActiveMonth.Year,this.halfYearCalander.CalanderMonth[3].ActiveMonth.Month));
			endDateTemp = endDateTemp.AddMonths(12);



			DateTime startDate;
			for (startDate= startDateTemp; startDate <= endDateTemp ; startDate = startDate.AddDays(1))           
			{
				if (_datePatterns[startDate.Month-1, startDate.Day-1] != null)
					CheckOverlap(startDate);
			}				
			FormathalfYear();

			// Assigned directly instead of through SetDirty(false), which would empty the overlap
			// list just built; the main form's changed flag is left as it is.
			DirtyForm=false;
				
		}

		/// <summary>
		/// Redraws the four panels from the pattern table at once instead of waiting for the next
		/// blink tick.
		/// </summary>
		private void FormathalfYear()
		{
			this.halfYearCalander.patternTbl = this._datePatterns;
			this.blinkTimer_Tick(this, EventArgs.Empty);
		}

		private ScheduleFile GetDefaultScheduleFile()
		{
			ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();

			defaultSchedule.Refresh();
			return defaultSchedule;
		}

		/// <summary>
		/// Reads the window start from the year file and corrects out-of-range values. If reading
		/// throws and the year file does not exist, it is created and read the same way; in every
		/// exception path that survives, the error message is shown and true is returned. Only a
		/// failure during that recovery returns false.
		/// </summary>
		private bool GetCurrentYear()
		{
			YearFile defaultYear = AppUtil.GetActiveProject().GetYearFile();
			try
			{
				defaultYear.Refresh();
				// A year outside 2006 to 2099 or a month outside 1 to 12, or one that is not a
				// number (read as 0), is reset and marks the form dirty, so the corrected value
				// gets saved.
				int.TryParse(defaultYear.Year.GetValue(_yearCategory,_yearKey), out this._selectedYear);
				int.TryParse(defaultYear.Year.GetValue(_yearCategory,_monthKey), out this._selectedMonth);

				if (this._selectedYear < _yearMin || this._selectedYear > _yearMax)
				{
					this.SetDirty(true);
					this._selectedYear = _yearMin;
				}
				
				if (this._selectedMonth < 1 || this._selectedMonth > 12)
				{
					this.SetDirty(true);
					this._selectedMonth = 1;
				}

			}
			catch
			{	
				try
				{
					// Open and create the file if it doesn't exist
					string yearfile = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + "\\" +
						AppUtil.GetActiveProject().GetProjectFile().GetYearFilename();
					if (!System.IO.File.Exists(yearfile)) 
					{
						defaultYear.Create(yearfile);
						defaultYear.Refresh();
						this._selectedYear = int.Parse(defaultYear.Year.GetValue(_yearCategory,_yearKey));
						this._selectedMonth = int.Parse(defaultYear.Year.GetValue(_yearCategory,_monthKey));

						if (this._selectedYear < _yearMin || this._selectedYear > _yearMax)
						{
							this.SetDirty(true);
							this._selectedYear = _yearMin;
						}				
				
						if (this._selectedMonth < 1 || this._selectedMonth > 12)
						{
							this.SetDirty(true);
							this._selectedMonth = 1;	
						}
					}				
				}
				catch 
				{
					this._loadLoaded = true;
					return false;
				}
				this._loadLoaded = true;
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, 
				AppUtil.GetMessage("ERR_YS_YEAR_FILE")); //cmt005 add
				MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return true;
		}

		/// <summary>
		/// Stores the window start under the YEAR and MONTH keys of the year file and saves it; a
		/// failure is logged and shown but not returned, so OnSave goes on with the schedule.
		/// </summary>
		private void SetCurrentYear()
		{
			try
			{
				YearFile defaultYear = AppUtil.GetActiveProject().GetYearFile();
				defaultYear.Refresh();
				defaultYear.Year.ModifyValue(_yearCategory,_yearKey,this._selectedYear.ToString());
				defaultYear.Year.ModifyValue(_yearCategory,_monthKey,this._selectedMonth.ToString());

				defaultYear.Save();
			}
			catch
			{
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, 
				AppUtil.GetMessage("ERR_YS_YEAR_FILE")); //col011 add
				MessageBox.Show(AppUtil.GetMessage("ERR_YS_YEAR_FILE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
				
			}


		}

		
		/// <summary>
		/// Places the grid below the Assign button and right of the calendar. The first two columns
		/// split the width minus 32 pixels 40:60 and the third is 30 wide; a 300-pixel grid gives
		/// 285 - 32 = 253, hence 101 and 151. Row 1 is selected, the first row the pattern scans
		/// look at.
		/// </summary>
		private void InitializePatternGrid()
		{
			this.lblCaption.Text = AppUtil.GetMessage("ID_YS_TITLE");	// col012 add

			this.grdPatterns.Dock = System.Windows.Forms.DockStyle.None;
			this.grdPatterns.Top = this.halfYearCalander.Top + this.btnAssign.Height + _formLeftGap;		// col012 change
			this.grdPatterns.Left = this.btnAssign.Left;
			this.grdPatterns.Height = this.halfYearCalander.Height - this.btnAssign.Height - 20;
			this.grdPatterns.Width = this.Width - (this.halfYearCalander.Width +20);

			this.grdPatterns.Selection.EnableMultiSelection = false;

			int gridWidth = this.grdPatterns.Width - 15;

			// Adjust column widths
			this.grdPatterns.Columns[0].Width = (gridWidth - 32)  * 4 / 10;
			this.grdPatterns.Columns[1].Width = (gridWidth - 32) * 6 / 10;
			this.grdPatterns.Columns[2].Width = 30;
			this.grdPatterns.Columns[0].AutoSizeMode = (SourceGrid2.AutoSizeMode)SourceGrid2.AutoSizeMode.None;
			this.grdPatterns.Columns[1].AutoSizeMode = (SourceGrid2.AutoSizeMode)SourceGrid2.AutoSizeMode.None;
			this.grdPatterns.Columns[2].AutoSizeMode = (SourceGrid2.AutoSizeMode)SourceGrid2.AutoSizeMode.None;

			this.grdPatterns.Selection.Clear();
			this.grdPatterns.SetFocusCell(new SourceGrid2.Position(1, 0), true);

			this.grdPatterns[1, 0].Select = true;
		}

		/// <summary>
		/// Started during loading; each Tick calls blinkTimer_Tick until OnClose stops the timer.
		/// </summary>
		private void InitializeTimer()
		{
			 this.tmrBlink = new System.Windows.Forms.Timer();
			 this.tmrBlink.Interval = _timerTick;
			 this.tmrBlink.Start();
			 this.tmrBlink.Tick += new System.EventHandler(this.blinkTimer_Tick);
		}

		/// <summary>
		/// Placed at the calendar's top right; InitializePatternGrid positions the grid from this
		/// button, so this has to run first.
		/// </summary>
		private void InitializeAssignButton()
		{
			this.btnAssign = new System.Windows.Forms.Button();
			this.btnAssign.BackColor = Color.White;
			this.btnAssign.Text = AppUtil.GetMessage("ID_PATTERN_ASSIGN");	// col012 add
			int pointY =  this.halfYearCalander.Top;
			int pointX = this.halfYearCalander.Right + 5;
			
			this.btnAssign.Location = new Point(pointX, pointY);
			this.btnAssign.Size = this._assignButtonSize;
			this.btnAssign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;			
			this.btnAssign.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnAssign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold);
			this.btnAssign.Visible = true;
			this.btnAssign.Show();
			this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
			this.Controls.Add(this.btnAssign);
			this.grdPatterns.Left = this.grdPatterns.Left+ this.btnAssign.Width;
		}

		// col004 add s
		private void InitializeCSVOutputButton()
		{
			// Placed 20 pixels below the Prev link near the calendar's left edge.
			this.csvOutputBtn = new System.Windows.Forms.Button();
			this.csvOutputBtn.BackColor = Color.White;
			this.csvOutputBtn.Text = "CSV出力";
			int pointY =  this.linkPrev.Bottom + 20;
			int pointX = this.halfYearCalander.Left + 5;
			
			this.csvOutputBtn.Location = new Point(pointX, pointY);
			this.csvOutputBtn.Size = new Size(80, 30);
			this.csvOutputBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;			
			this.csvOutputBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.csvOutputBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold);
			this.csvOutputBtn.Visible = true;
			this.csvOutputBtn.Show();
			this.csvOutputBtn.Click += new System.EventHandler(this.csvOutputBtn_Click);
			this.Controls.Add(this.csvOutputBtn);
		}
		// col004 add e

		private bool SaveSchedule()
		{
			// Returns true without touching the file when the form is clean and no overlap is
			// flagged. Otherwise it rechecks every day of the window, asks whether to save anyway
			// if an overlap exists, deletes every numeric key under ROOT, adds one MMdd key per
			// assigned day, saves the file and clears the dirty state. A failing delete, add or
			// save is reported and returns false without clearing the dirty state.
			bool saveStatus = true;
			setCurrentFocus();

			if (!this.DirtyForm && this._overlapCount==0)
				return true;
			bool isOverlapped=false;
			DateTime index;
			// The window runs from the start day to the day before the same date a year later,
			// e.g. 2024-03-01 to 2025-02-28.
			DateTime startDate = new DateTime(_selectedYear,_selectedMonth,1);
			DateTime endDate = new DateTime(_selectedYear,_selectedMonth,1);
			endDate = endDate.AddYears(1);
			endDate = endDate.AddDays(-1);			
			for (index = startDate; index <= endDate ; index = index.AddDays(1))           
			{		
				// CheckOverlap is evaluated for every assigned day even after an overlap is found,
				// because it also records each flagged day for the blink display.
				if (this._datePatterns[index.Month-1,index.Day-1] != null 
					&& CheckOverlap(index)
					&& !isOverlapped)
						isOverlapped=true;
			}					
		
			if (isOverlapped)
			{
				if (MessageBox.Show(AppUtil.GetMessage("ID_PATTERNS_OVERLAP"),
					AppUtil.ApplicationName,MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.No) 
				{
					// Declining keeps the form dirty and returns false, as nothing was saved; OnSave
					// still goes on to save the patterns.
					SetDirty(true);
					return false;
				}
			}
			
			ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();


			// Delete all date type
			this._patternKeys = defaultSchedule.Schedule.GetKeys(_scheduleCategory);
			// Only keys that parse as integers, the MMdd dates, are removed; int.Parse throws
			// FormatException for weekday keys, which skips them.
			for(int j = 0; this._patternKeys != null && j < this._patternKeys.Length; j ++)
			{
				try
				{
					int updateDate = int.Parse(this._patternKeys[j]);
				}
				catch (System.FormatException e1)
				{
					continue;
				}
				saveStatus = defaultSchedule.Schedule.DeleteValue(_scheduleCategory,_patternKeys[j]);
				if (!saveStatus)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
						AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
					ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, AppUtil.GetMessage("ERR_YS_FILE"));
					return saveStatus;
				}
			}

			for (index = startDate; index <= endDate ; index = index.AddDays(1))           
			{		
				//Check the value for Nullable
				if (_datePatterns[index.Month-1,index.Day-1] != null)
				{
					// Two-digit month and day, e.g. 7 March gives 0307.
					string patternTime="{0:00}{1:00}";
					patternTime = string.Format(patternTime, index.Month, index.Day);
					saveStatus = defaultSchedule.Schedule.AddValue(_scheduleCategory, patternTime, this._datePatterns[index.Month-1,index.Day-1]);

					if (!saveStatus)
					{
						MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
							AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
						ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, AppUtil.GetMessage("ERR_YS_FILE"));
						return saveStatus;
					}
				}

				// For Feb. 29
				if (!System.DateTime.IsLeapYear(index.Year) && index.Month == 2 && index.Day == 28 && this._datePatterns[index.Month-1,index.Day] != null)
				{
					string patternTime="{0:00}{1:00}";
					patternTime = string.Format(patternTime, index.Month, index.Day + 1);
					saveStatus = defaultSchedule.Schedule.AddValue(_scheduleCategory,
						patternTime, this._datePatterns[index.Month-1,index.Day]);

					if (!saveStatus)
					{
						MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
							AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
						ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, AppUtil.GetMessage("ERR_YS_FILE"));
						return saveStatus;
					}
				}
			}

			saveStatus = defaultSchedule.Save();

			if (!saveStatus)
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERR, AppUtil.GetMessage("ERR_YS_FILE"));
				return saveStatus;
			}

			SetDirty(false);			
			return saveStatus;
		}
		
		/// <summary>
		/// Runs the base form's save and reports a failure; the result is returned either way.
		/// </summary>
		private bool SavePatterns()
		{
			bool writeStatus = true;
			writeStatus = base.OnSave();

			if (writeStatus==false )
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_SAVE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
				ErrorLogger.ErrorLog.Write(LogType.ERR, AppUtil.GetMessage("ERR_PATTERN_SAVE"));//col011
				return writeStatus;
			}
			return writeStatus;
		}

		/// <summary>
		/// Opens the pattern editor for the first selected day of the focused panel, with the
		/// patterns of that day and of the days before and after it. When CheckWeeklyOverlap finds
		/// a weekly overlap, a neighbour with no date pattern is shown with its weekday pattern
		/// instead, and the day is also added to the overlap list. Nothing opens when no panel is
		/// focused or the focused one has no selection.
		/// </summary>
		private void SpawnPatternEdit()
		{
			for (int i = 0; i < _monthsInCalender; i++)
			{
				if (this.halfYearCalander.CalanderMonth[i].Focused && this.SelDays[i,0] != null)
				{
					
					DateTime thisDate = DateTime.Parse(this.SelDays[i,0]);
					DateTime prevDate = thisDate.AddDays(-1);					
					DateTime nextDate = thisDate.AddDays(1);

					string curPattern = this._datePatterns[thisDate.Month-1,thisDate.Day-1];
					string prevPattern= this._datePatterns[prevDate.Month-1,prevDate.Day-1];
					string nextPattern= this._datePatterns[nextDate.Month-1,nextDate.Day-1];

					//R-070209 for weekly overlap. if it comes from CheckWeeklyOverlap, show its weekly patterns 
					if (this.CheckWeeklyOverlap(thisDate))
					{
						if (prevPattern == null)
							prevPattern =_prevWeeklyOverlapPattern;
						if (nextPattern == null)
							nextPattern =_nextWeeklyOverlapPattern;
						
						ShowPatternEdit(curPattern,prevPattern,nextPattern);
						return;
					}
					ShowPatternEdit(curPattern,prevPattern,nextPattern);
					return;
				}
			}			        			
		}

		/// <summary>
		/// Rechecks flagged entries equal to day or to either neighbour after day's assignment
		/// changed. When CheckOverlap returns false, HandleNonOverlap has already removed the entry
		/// and shifted later ones left, so i steps back to look at the entry that moved into the
		/// slot and the local count shrinks. An empty list returns at once.
		/// </summary>
		internal void RefreshOverlap(DateTime day)
		{
			int _count = this._overlapCount;
			if (_count == 0)
				return;	
			DateTime prevDate = day.AddDays(-1);					
			DateTime nextDate = day.AddDays(1);

			for (int i = 0; i < _count; i ++)
			{
				if (this._overlappingDays[i] == day || this._overlappingDays[i] == prevDate
					|| this._overlappingDays[i] == nextDate
					)
					if (!CheckOverlap(this._overlappingDays[i]))
					{
						i--;
						_count--;
					}
			}

		}
		/// <summary>
		/// Clears the grid selection and selects and focuses its last row.
		/// </summary>
		private	void SelectNoPattern()
		{
			this.grdPatterns.Selection.Clear();
			this.grdPatterns.SetFocusCell(new SourceGrid2.Position((this.grdPatterns.RowsCount - 1), 0), true);
			this.grdPatterns[this.grdPatterns.RowsCount - 1, 0].Select = true;			
		}		
		
		/// <summary>
		/// Removes every numeric MMdd key under ROOT, as the first step of SaveSchedule does, and
		/// stops at the first failed delete with an error message; weekday keys stay. It works from
		/// the keys last stored in _patternKeys and does not save the file.
		/// </summary>
		private bool EmptyYearlySchedule(ref ScheduleFile defaultSchedule)
		{			
			bool retValue=true;
			for(int i = 0; this._patternKeys != null && i < this._patternKeys.Length; i ++)
			{
				try
				{
					int updateDate = int.Parse(this._patternKeys[i]);
				}
				catch (System.FormatException e)
				{
					continue;
				}
				retValue = defaultSchedule.Schedule.DeleteValue(_scheduleCategory,this._patternKeys[i]);
				if (retValue == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
					AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return retValue;
				}
			}				
			return true;

		}

		/// <summary>
		/// Adds one key per assigned day of the window, padding month and day by hand: 5 March
		/// gives 0305, 5 November 1105. It stops at the first failed add; it writes no 0229 key for
		/// a common-year February and does not save the file.
		/// </summary>
		private 	bool FillYearlySchedule(ref ScheduleFile defaultSchedule)
		{
			bool retValue=true;
			DateTime startDate = new DateTime(_selectedYear,_selectedMonth,1);
			DateTime endDate = new DateTime(_selectedYear,_selectedMonth,1);
			endDate = endDate.AddYears(1);
			endDate = endDate.AddDays(-1);			

			for (DateTime index = startDate; index <= endDate ; index = index.AddDays(1))           
			{		
				if (this._datePatterns[index.Month-1,index.Day-1] != null)
				{   
					string patternTime;
					if (index.Month < 10 && index.Day < 10)
						patternTime = "0" + index.Month.ToString() + "0" + index.Day.ToString();
					else if (index.Month < 10)
						patternTime = "0" + index.Month.ToString() + index.Day.ToString();
					else if (index.Day < 10)
						patternTime = index.Month.ToString() + "0" + index.Day.ToString();
					else
						patternTime = index.Month.ToString() + index.Day.ToString();
				
					retValue = defaultSchedule.Schedule.AddValue(_scheduleCategory, patternTime , this._datePatterns[index.Month-1,index.Day-1]);
					if (retValue == false)
					{
						MessageBox.Show(AppUtil.GetMessage("ERR_YS_FILE"),
						AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Error);
						return retValue;
					}
				}
			}

			return true;		
		}

		/// <summary>
		/// Removes the first entry equal to day, year included, by shifting later entries left and
		/// decrementing _overlapCount; a day not in the list changes nothing.
		/// </summary>
		private void HandleNonOverlap(DateTime day)
		{
			for (int i = 0; i < this._overlapCount; i ++)
				if (this._overlappingDays[i] == day)
				{
					for (int j = i; j < this._overlapCount - 1; j ++)
						this._overlappingDays[j] = this._overlappingDays[j + 1];
					this._overlapCount --;
					break;
				}
		}

		//R-0702
		// J-DOT-051214 Week Overlap
		private bool CheckWeeklyOverlap(DateTime day)
		{
			// Compares day's date pattern with the weekday patterns of its neighbours, but only
			// for a neighbour that has no date pattern of its own. The weekday patterns read are
			// kept in _prevWeeklyOverlapPattern and _nextWeeklyOverlapPattern for
			// SpawnPatternEdit; on overlap only day itself is flagged. A day without a date
			// pattern returns false.
			bool overlap=false;
			ScheduleFile defaultSchedule = AppUtil.GetActiveProject().GetScheduleFile();

			string[] weeklyPatternKeys = {"Monday","Tuesday","Wednesday","Thursday","Friday","Saturday","Sunday"};

			int currentWeekday = (int) day.DayOfWeek;

			// DayOfWeek counts from Sunday = 0 and the key array from Monday = 0, so one is
			// subtracted and Sunday's -1 becomes 6; neighbours wrap as well, e.g. Sunday has
			// Saturday (5) before and Monday (0) after.
			currentWeekday -= 1;
			if(currentWeekday<0)
				currentWeekday = weeklyPatternKeys.Length-1;

			int prevWeekday = currentWeekday-1;
			int nextWeekday = currentWeekday+1;
			if(prevWeekday<0)
				prevWeekday = weeklyPatternKeys.Length-1;
			if(nextWeekday>weeklyPatternKeys.Length-1)
				nextWeekday = 0;
								

			DateTime prevDate = day.AddDays(-1);					
			DateTime nextDate = day.AddDays(1);

			string curPattern  = this._datePatterns[day.Month-1,day.Day-1];
			string prevPattern = this._datePatterns[prevDate.Month-1,prevDate.Day-1];
			string nextPattern = this._datePatterns[nextDate.Month-1,nextDate.Day-1];

			// Retreive Weekly Patterns of the previous and next weekdays
			this._prevWeeklyOverlapPattern	= defaultSchedule.Schedule.GetValue(_scheduleCategory, weeklyPatternKeys[prevWeekday].ToUpper());
			// Weekday keys are stored upper-case, e.g. MONDAY, matching isDayOfWeek.
			this._nextWeeklyOverlapPattern  = defaultSchedule.Schedule.GetValue(_scheduleCategory, weeklyPatternKeys[nextWeekday].ToUpper());

			//Check Overlap
			if (curPattern!=null)
			{
				//Prev day 
				if (	prevPattern == null
					&& this._prevWeeklyOverlapPattern!=null
					&& this._prevWeeklyOverlapPattern!=string.Empty)
				{
					// IsOverlap takes the earlier day's pattern first: previous weekday then day
					// here, day then next weekday below.
					overlap = IsOverlap(this._prevWeeklyOverlapPattern,curPattern);		//R-070209
				}

				//Next day
				if (!overlap
					&& nextPattern == null
					&& this._nextWeeklyOverlapPattern!=null
					&& this._nextWeeklyOverlapPattern!=string.Empty)
				{
					overlap = IsOverlap(curPattern,this._nextWeeklyOverlapPattern);		//R-070209
				}
			}

			if (overlap)
				this.HandleOverlap(day);
			
			return overlap;
		}

		private bool CheckMonth(int month, int startMonth)
		{
			// Accepts every month, whatever the arguments.
			return true;
		}
		/// <summary>
		/// Checks whether day's pattern overlaps the previous day's or, failing that, the next
		/// day's, and flags both days when it does. 1 January is paired with 31 December and 31
		/// December with 1 January, as the table repeats every year. Without a date overlap the
		/// weekly check runs; when neither finds one, day is removed from the overlap list, so a
		/// day with no pattern always ends unflagged here.
		/// </summary>
		internal bool CheckOverlap(DateTime day)
		{
			// The leap status of day's own year decides whether 1 March is paired with 28 or 29
			// February.
			DateTime prevDate = day.AddDays(-1);					
			DateTime nextDate = day.AddDays(1);

			DateTime startDate = new DateTime(day.Year, 1, 1);					
			DateTime endDate = new DateTime(day.Year, 12, 31);
			bool overlap = false;
			DateTime overlapDay = day;
			if (_datePatterns[day.Month-1,day.Day-1]!= null)
			{
				if (day != startDate)
				{
					if (_datePatterns[prevDate.Month-1,prevDate.Day-1]!= null)
					{
						overlap = IsOverlap(_datePatterns[prevDate.Month-1, prevDate.Day-1],
							_datePatterns[day.Month-1, day.Day-1]);
						if (overlap)
							overlapDay = prevDate;
					}
				}
				else
				{
					if (_datePatterns[endDate.Month-1,endDate.Day-1]!= null)
					{
						overlap = IsOverlap(_datePatterns[endDate.Month-1, endDate.Day-1],
							_datePatterns[day.Month-1, day.Day-1]);
						if (overlap)
							overlapDay = endDate;
					}
				}
                if (!overlap)
				{
					if (day != endDate)
					{
						if (_datePatterns[nextDate.Month-1,nextDate.Day-1]!= null)
						{
							overlap = IsOverlap(_datePatterns[day.Month-1, day.Day-1],
								_datePatterns[nextDate.Month-1, nextDate.Day-1]);
							if (overlap)
								overlapDay = nextDate;
						}
					}
					else
					{
						if (_datePatterns[startDate.Month-1,startDate.Day-1]!= null)
						{
							overlap = IsOverlap(_datePatterns[day.Month-1, day.Day-1],
								_datePatterns[startDate.Month-1, startDate.Day-1]);
							if (overlap)
								overlapDay = startDate;
						}
					}
				}
			}
			// Both days are flagged; HandleOverlap ignores one already listed under the same month
			// and day.
			if (overlap)
			{
				this.HandleOverlap(day);
				this.HandleOverlap(overlapDay);
			} 
			else
			{
				overlap =this.CheckWeeklyOverlap(day);
			}
			if (!overlap)
				this.HandleNonOverlap(day);
			return overlap;
		}

		/// <summary>
		/// Appends dayOverlapped unless an entry with the same month and day exists, whatever its
		/// year. The day just before the window start is ignored, e.g. 2024-02-29 for a window
		/// starting 2024-03-01, so pairing the start day with its previous day flags only the start
		/// day.
		/// </summary>
		internal void HandleOverlap(DateTime dayOverlapped)
		{
			bool isExist=false;
            DateTime startDate = new DateTime(_selectedYear,_selectedMonth,1);
            if (dayOverlapped == startDate.AddDays(-1))
                return;
			try
			{
				for (int i = 0; i < this._overlapCount; i++)            
				{											
					if (_overlappingDays[i].Day == dayOverlapped.Day 
						&& _overlappingDays[i].Month == dayOverlapped.Month)
					{
						isExist=true;
						break;
					}
				}

				// At most 366 distinct month-day pairs exist, so the array cannot be filled past
				// its length.
				if (!isExist)
					this._overlappingDays[this._overlapCount++] = dayOverlapped;
			}
			catch(Exception ex)
			{
				this.HandleException(ex);
			}      
		}

		/// <summary>
		/// Writes the exception to the error log and then shows it.
		/// </summary>
		internal void HandleException(Exception ex)
		{
			ErrorLogger.ErrorLog.Write(LogType.ERR, ex);//col011
			ErrorLogger.ErrorLog.Show(LogType.ERR, ex);
		}

		/// <summary>
		/// Marking dirty also flags the main form's project as changed; marking clean empties the
		/// overlap list, so flagged days stop blinking until CheckOverlap flags them again.
		/// </summary>
		internal void SetDirty(bool dirtyStatus)
		{
			this.DirtyForm = dirtyStatus;
			if (this.DirtyForm)
				AppUtil.GetMainForm().HasProjectChanged=true;
			else
			{
				for (int i = 0; i < this._overlapCount; i++)
					this.HandleNonOverlap(this._overlappingDays[i]);
				this._overlapCount = 0;
			}
		}
		#endregion
	}
}
