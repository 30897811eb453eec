/*
 * Shows four consecutive months as a two-by-two grid of Pabo MonthCalendar controls and keeps
 * per-day selection state for them. Day select and deselect events from any calendar go through
 * OnDaySelected or OnDayDeSelected into SetDateBackbroundColor. That method records a flag per
 * month and day in selectedDaysFlag and hands coloured date items back to the same calendar.
 * Callers can then count or read the flags, or turn them into pattern tags with
 * UpdatePatternInformation. They can also page all four calendars by four months at a time. The
 * flag and pattern tables are keyed by month and day only, so paging and clearing both reset the
 * flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Pabo.Calendar;

using System.Globalization;
using System.Threading;
namespace Framework.Controls.HalfYearCalendar
{
	/// <summary>
	/// The four calendars share one flag table and one pattern table. Any per-day data a caller
	/// adds should follow the same month-minus-one and day-minus-one indexing.
	/// </summary>
	public class HalfYearCalendar : System.Windows.Forms.UserControl
    {
        #region Defineded variables
        /// <summary>
        /// Stays null until the Load handler runs, so SetCalenderCulture, MoveNext and MovePrevious
        /// called before Load throw NullReferenceException.
        /// </summary>
        Pabo.Calendar.MonthCalendar[] calanderMonth;
        /// <summary>
        /// The grid is monthCalendar1 at the top left, monthCalendar2 at the top right,
        /// monthCalendar3 at the bottom left and monthCalendar4 at the bottom right. The Load
        /// handler stores them in calanderMonth in that order, as indices 0 to 3.
        /// </summary>
        private Pabo.Calendar.MonthCalendar monthCalendar1;
        private Pabo.Calendar.MonthCalendar monthCalendar2;
        private Pabo.Calendar.MonthCalendar monthCalendar3;
        private Pabo.Calendar.MonthCalendar monthCalendar4;
        /// <summary>
        /// Returns the array itself rather than a copy. Replacing an element here changes which
        /// calendar MoveNext, MovePrevious and SetCalenderCulture act on, but not which calendar
        /// the day handlers match against.
        /// </summary>
        public Pabo.Calendar.MonthCalendar[] CalanderMonth
        {
            get { return calanderMonth; }
        }

        /// <summary>
        /// Both fields start at -1 and nothing in this class assigns them. beginMonth is read only
        /// by CalculateIndexXFromCalendar, so its offsets are taken from -1 unless a caller sets it
        /// first.
        /// </summary>
        public int beginMonth = -1;
        public int beginYear = -1;
        /// <summary>
        /// Rows are calendar month minus one and columns are day minus one; the year is ignored, so
        /// only the four months on screen should hold flags at once.
        /// </summary>
        private bool[,] selectedDaysFlag = new bool[12,31];
        /// <summary>
        /// Same month and day layout as selectedDaysFlag; entries persist across paging and
        /// ClearAllSelection, which reset only the flags.
        /// </summary>
        public string[ , ] patternTbl = new string[ 12, 31 ];

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// English captions for GetCorrespondMonth, where index i holds month i + 1.
        /// </summary>
        string[] NameOfMonths = new string[]
                {"January", "February", "March", "April", "May", "June", 
                 "July", "August", "September", "October", "November", "December"};
        /// <summary>
        /// Japanese captions at the same indices as NameOfMonths, checked alongside them by
        /// GetCorrespondMonth.
        /// </summary>
        string[] NameOfMonthsJP = new string[]
                {"1月", "2月", "3月", "4月", "5月", "6月", 
                    "7月", "8月", "9月", "10月", "11月", "12月"};
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Only builds and wires the child calendars. The array, the starting months and the
        /// culture are set later by the Load handler.
        /// </summary>
        public HalfYearCalendar()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clears the selection flags first, because after paging the same month and day rows would
        /// refer to other months.
        /// </summary>
        public void MoveNext()
        {
            // Clear Selected Pattern information
            ClearPatternFlagInformation();

            // Each calendar moves forward on its own by four months, so a block stays consecutive,
            // e.g. May to August becomes September to December.
            for(int i = 0 ; i < 4 ; i ++ ){
                // Wraps past December into the next year, e.g. October (10) + 4 = 14, which
                // becomes February (2) of the following year.
                if( CalanderMonth[i].ActiveMonth.Month + 4 > 12 ){
                    CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 4 - 12;
                    CalanderMonth[i].ActiveMonth.Year = CalanderMonth[i].ActiveMonth.Year + 1;
                }
                else{
                    CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 4;
                }
            }
        }

        public void MovePrevious()
        {
            // Clear Selected Pattern information
            ClearPatternFlagInformation();
            // Testing Month < 5 is the same as testing whether Month - 4 would drop below 1, e.g.
            // January to April becomes September to December of the year before.
            for (int i = 0; i < 4; i++)
            {
                // Months 1 to 4 wrap back into the previous year, e.g. March (3) + 12 - 4 =
                // November (11) of the year before.
                if (CalanderMonth[i].ActiveMonth.Month < 5)
                {
                    CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month + 12 - 4;
                    CalanderMonth[i].ActiveMonth.Year = CalanderMonth[i].ActiveMonth.Year - 1;
                }
                else
                {
                    CalanderMonth[i].ActiveMonth.Month = CalanderMonth[i].ActiveMonth.Month - 4;
                }
            }
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and only
				// base.Dispose releases the child calendars.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The four calendars get identical styling apart from Location, TabIndex and
		/// monthCalendar1's extra keyboard settings. Each starts on January 2006 in ja-JP; the Load
		/// handler then overwrites the month, year and culture. All three day events of every
		/// calendar go to the same three handlers, which tell the calendars apart by sender.
		/// </summary>
		private void InitializeComponent()
		{
            this.monthCalendar2 = new Pabo.Calendar.MonthCalendar();
            this.monthCalendar1 = new Pabo.Calendar.MonthCalendar();
            this.monthCalendar4 = new Pabo.Calendar.MonthCalendar();
            this.monthCalendar3 = new Pabo.Calendar.MonthCalendar();
            this.SuspendLayout();
            // 
            // monthCalendar2
            // 
            this.monthCalendar2.ActiveMonth.Month = 1;
            this.monthCalendar2.ActiveMonth.Year = 2006;
            this.monthCalendar2.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.monthCalendar2.Culture = new System.Globalization.CultureInfo("ja-JP");
            this.monthCalendar2.ExtendedSelectionKey = ((Pabo.Calendar.mcExtendedSelectionKey)(0));
            this.monthCalendar2.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar2.Footer.ShowToday = false;
            this.monthCalendar2.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar2.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar2.Header.MonthContextMenu = false;
            this.monthCalendar2.Header.MonthSelectors = false;
            this.monthCalendar2.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar2.ImageList = null;
            this.monthCalendar2.KeyboardEnabled = false;
            this.monthCalendar2.Location = new System.Drawing.Point(341, 0);
            this.monthCalendar2.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.monthCalendar2.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.monthCalendar2.Month.BackgroundImage = null;
            this.monthCalendar2.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(122)))), ((int)(((byte)(255)))));
            this.monthCalendar2.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar2.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
            this.monthCalendar2.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
            this.monthCalendar2.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar2.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(69)))), ((int)(((byte)(185)))));
            this.monthCalendar2.Month.DateAlign = ((Pabo.Calendar.mcItemAlign)(7));
            this.monthCalendar2.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.monthCalendar2.Month.Padding.Horizontal = 0;
            this.monthCalendar2.Month.Padding.Vertical = 5;
            this.monthCalendar2.Month.TextAlign = ((Pabo.Calendar.mcItemAlign)(8));
            this.monthCalendar2.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.monthCalendar2.Name = "monthCalendar2";
            this.monthCalendar2.SelectionMode = ((Pabo.Calendar.mcSelectionMode)(3));
            this.monthCalendar2.SelectTrailingDates = false;
            this.monthCalendar2.ShowFocus = false;
            this.monthCalendar2.ShowFooter = false;
            this.monthCalendar2.Size = new System.Drawing.Size(340, 250);
            this.monthCalendar2.TabIndex = 1;
            this.monthCalendar2.Theme = true;
            this.monthCalendar2.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar2.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar2.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar2.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar2.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
            this.monthCalendar2.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
            this.monthCalendar2.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.ActiveMonth.Month = 1;
            this.monthCalendar1.ActiveMonth.Year = 2006;
            this.monthCalendar1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.monthCalendar1.Culture = new System.Globalization.CultureInfo("ja-JP");
            this.monthCalendar1.ExtendedSelectionKey = ((Pabo.Calendar.mcExtendedSelectionKey)(0));
            this.monthCalendar1.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar1.Footer.ShowToday = false;
            this.monthCalendar1.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar1.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar1.Header.MonthContextMenu = false;
            this.monthCalendar1.Header.MonthSelectors = false;
            this.monthCalendar1.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar1.ImageList = null;
            this.monthCalendar1.Keyboard.Down = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.Left = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.NextMonth = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.NextYear = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.PreviousMonth = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.PreviousYear = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.Right = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.Select = System.Windows.Forms.Keys.None;
            this.monthCalendar1.Keyboard.Up = System.Windows.Forms.Keys.None;
            this.monthCalendar1.KeyboardEnabled = false;
            this.monthCalendar1.Location = new System.Drawing.Point(0, 0);
            this.monthCalendar1.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.monthCalendar1.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.monthCalendar1.Month.BackgroundImage = null;
            this.monthCalendar1.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(122)))), ((int)(((byte)(255)))));
            this.monthCalendar1.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar1.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
            this.monthCalendar1.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
            this.monthCalendar1.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar1.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(69)))), ((int)(((byte)(185)))));
            this.monthCalendar1.Month.DateAlign = ((Pabo.Calendar.mcItemAlign)(7));
            this.monthCalendar1.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.monthCalendar1.Month.Padding.Horizontal = 0;
            this.monthCalendar1.Month.Padding.Vertical = 5;
            this.monthCalendar1.Month.TextAlign = ((Pabo.Calendar.mcItemAlign)(8));
            this.monthCalendar1.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.SelectionMode = ((Pabo.Calendar.mcSelectionMode)(3));
            this.monthCalendar1.SelectTrailingDates = false;
            this.monthCalendar1.ShowFocus = false;
            this.monthCalendar1.ShowFooter = false;
            this.monthCalendar1.Size = new System.Drawing.Size(340, 250);
            this.monthCalendar1.TabIndex = 0;
            this.monthCalendar1.Theme = true;
            this.monthCalendar1.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar1.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar1.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
            this.monthCalendar1.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
            this.monthCalendar1.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
            // 
            // monthCalendar4
            // 
            this.monthCalendar4.ActiveMonth.Month = 1;
            this.monthCalendar4.ActiveMonth.Year = 2006;
            this.monthCalendar4.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.monthCalendar4.Culture = new System.Globalization.CultureInfo("ja-JP");
            this.monthCalendar4.ExtendedSelectionKey = ((Pabo.Calendar.mcExtendedSelectionKey)(0));
            this.monthCalendar4.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar4.Footer.ShowToday = false;
            this.monthCalendar4.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar4.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar4.Header.MonthContextMenu = false;
            this.monthCalendar4.Header.MonthSelectors = false;
            this.monthCalendar4.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar4.ImageList = null;
            this.monthCalendar4.KeyboardEnabled = false;
            this.monthCalendar4.Location = new System.Drawing.Point(341, 252);
            this.monthCalendar4.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.monthCalendar4.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.monthCalendar4.Month.BackgroundImage = null;
            this.monthCalendar4.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(122)))), ((int)(((byte)(255)))));
            this.monthCalendar4.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar4.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
            this.monthCalendar4.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
            this.monthCalendar4.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar4.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(69)))), ((int)(((byte)(185)))));
            this.monthCalendar4.Month.DateAlign = ((Pabo.Calendar.mcItemAlign)(7));
            this.monthCalendar4.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.monthCalendar4.Month.Padding.Horizontal = 0;
            this.monthCalendar4.Month.Padding.Vertical = 5;
            this.monthCalendar4.Month.TextAlign = ((Pabo.Calendar.mcItemAlign)(8));
            this.monthCalendar4.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.monthCalendar4.Name = "monthCalendar4";
            this.monthCalendar4.SelectionMode = ((Pabo.Calendar.mcSelectionMode)(3));
            this.monthCalendar4.SelectTrailingDates = false;
            this.monthCalendar4.ShowFocus = false;
            this.monthCalendar4.ShowFooter = false;
            this.monthCalendar4.Size = new System.Drawing.Size(340, 250);
            this.monthCalendar4.TabIndex = 3;
            this.monthCalendar4.Theme = true;
            this.monthCalendar4.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar4.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar4.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar4.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar4.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
            this.monthCalendar4.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
            this.monthCalendar4.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
            // 
            // monthCalendar3
            // 
            this.monthCalendar3.ActiveMonth.Month = 1;
            this.monthCalendar3.ActiveMonth.Year = 2006;
            this.monthCalendar3.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.monthCalendar3.Culture = new System.Globalization.CultureInfo("ja-JP");
            this.monthCalendar3.ExtendedSelectionKey = ((Pabo.Calendar.mcExtendedSelectionKey)(0));
            this.monthCalendar3.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar3.Footer.ShowToday = false;
            this.monthCalendar3.Header.BackColor1 = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar3.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar3.Header.MonthContextMenu = false;
            this.monthCalendar3.Header.MonthSelectors = false;
            this.monthCalendar3.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar3.ImageList = null;
            this.monthCalendar3.KeyboardEnabled = false;
            this.monthCalendar3.Location = new System.Drawing.Point(0, 252);
            this.monthCalendar3.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.monthCalendar3.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.monthCalendar3.Month.BackgroundImage = null;
            this.monthCalendar3.Month.Colors.Focus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(122)))), ((int)(((byte)(255)))));
            this.monthCalendar3.Month.Colors.Focus.Border = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar3.Month.Colors.Focus.Date = System.Drawing.Color.Crimson;
            this.monthCalendar3.Month.Colors.Focus.Text = System.Drawing.Color.Blue;
            this.monthCalendar3.Month.Colors.Selected.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar3.Month.Colors.Selected.Border = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(69)))), ((int)(((byte)(185)))));
            this.monthCalendar3.Month.DateAlign = ((Pabo.Calendar.mcItemAlign)(7));
            this.monthCalendar3.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.monthCalendar3.Month.Padding.Horizontal = 0;
            this.monthCalendar3.Month.Padding.Vertical = 5;
            this.monthCalendar3.Month.TextAlign = ((Pabo.Calendar.mcItemAlign)(8));
            this.monthCalendar3.Month.TextFont = new System.Drawing.Font("ＭＳ Ｐゴシック", 6F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.monthCalendar3.Name = "monthCalendar3";
            this.monthCalendar3.SelectionMode = ((Pabo.Calendar.mcSelectionMode)(3));
            this.monthCalendar3.SelectTrailingDates = false;
            this.monthCalendar3.ShowFocus = false;
            this.monthCalendar3.ShowFooter = false;
            this.monthCalendar3.Size = new System.Drawing.Size(340, 250);
            this.monthCalendar3.TabIndex = 2;
            this.monthCalendar3.Theme = true;
            this.monthCalendar3.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar3.Weekdays.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar3.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar3.Weeknumbers.TextColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthCalendar3.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDaySelected);
            this.monthCalendar3.DayDeselected += new Pabo.Calendar.DaySelectedEventHandler(this.OnDayDeSelected);
            this.monthCalendar3.DayClick += new Pabo.Calendar.DayClickEventHandler(this.OnDayClicked);
            // 
            // HalfYearCalendar
            // 
            this.Controls.Add(this.monthCalendar4);
            this.Controls.Add(this.monthCalendar3);
            this.Controls.Add(this.monthCalendar2);
            this.Controls.Add(this.monthCalendar1);
            this.Name = "HalfYearCalendar";
            this.Size = new System.Drawing.Size(682, 498);
            this.Load += new System.EventHandler(this.HalfYearControl_Load);
            this.ResumeLayout(false);

		}
		#endregion
        #region Private Methods
        private void HalfYearControl_Load(object sender, System.EventArgs e)
		{
            // The array is built here rather than in the constructor, so it only exists once the
            // control has loaded.
            calanderMonth = new Pabo.Calendar.MonthCalendar[4];

            calanderMonth[0] = monthCalendar1;
            calanderMonth[1] = monthCalendar2;
            calanderMonth[2] = monthCalendar3;
            calanderMonth[3] = monthCalendar4;

            // Starts on January to April, May to August or September to December of the current
            // year, whichever holds the current month.
            for ( int i = 0 ; i < calanderMonth.Length ; i++ )
            {
                // Every calendar takes the current year, so the chosen block never crosses a year
                // boundary at start-up.
                calanderMonth[i].ActiveMonth.Year = System.DateTime.Now.Year;
                // For example, in June (6) the first test fails and the second passes, so the
                // calendars get months 5, 6, 7 and 8.
                if (System.DateTime.Now.Month < 5)
                {
                    calanderMonth[i].ActiveMonth.Month = ( i + 1 );
                }
                else if (System.DateTime.Now.Month < 9)
                {
                    calanderMonth[i].ActiveMonth.Month = ( i + 5 );
                }
                else
                {
                    calanderMonth[i].ActiveMonth.Month = ( i + 9 );
                }
            }

            // culture
            SetCalenderCulture(System.Threading.Thread.CurrentThread.CurrentUICulture);
		}

		/// <summary>
		/// Rewrites the English captions with the same values they are initialised with and applies
		/// a fixed header and day layout to the given calendar.
		/// </summary>
		private void InitializeMonth(ref Pabo.Calendar.MonthCalendar monthCalendar1)
		{
            NameOfMonths[0] = "January";
            NameOfMonths[1] = "February";
            NameOfMonths[2] = "March";
            NameOfMonths[3] = "April";
            NameOfMonths[4] = "May";
            NameOfMonths[5] = "June";
            NameOfMonths[6] = "July";
            NameOfMonths[7] = "August";
            NameOfMonths[8] = "September";
            NameOfMonths[9] = "October";
            NameOfMonths[10] = "November";
            NameOfMonths[11] = "December";

			// The parameter shadows the field of the same name, so these settings go to whichever
			// calendar is passed in. The reference itself is never reassigned, even though it is
			// passed by ref.
			monthCalendar1.ShowHeader	= true;
			monthCalendar1.ShowWeekdays = true;
			monthCalendar1.ShowWeeknumbers = false;

			monthCalendar1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			monthCalendar1.SelectTrailingDates = false;
            monthCalendar1.ShowToday = true;
			monthCalendar1.ShowTrailingDates = true;
            monthCalendar1.SelectButton = System.Windows.Forms.MouseButtons.Left;
			monthCalendar1.Month.DateAlign = Pabo.Calendar.mcItemAlign.MiddleCenter;
			monthCalendar1.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomCenter;
			monthCalendar1.Header.MonthSelectors = false;
			monthCalendar1.Header.YearSelectors = false;
			monthCalendar1.Header.Align = Pabo.Calendar.mcTextAlign.Center;
			monthCalendar1.Header.ShowMonth = true;
			monthCalendar1.Header.TextColor = System.Drawing.Color.Black;
			monthCalendar1.Header.MonthContextMenu = false;
			monthCalendar1.Weekdays.Align = Pabo.Calendar.mcTextAlign.Center;
			monthCalendar1.Weekdays.Format = Pabo.Calendar.mcDayFormat.Normal;

		}

        /// <summary>
        /// Applies one culture to all four calendars; the Load handler calls this with the UI
        /// culture of the current thread.
        /// </summary>
        public void SetCalenderCulture(CultureInfo calenderCulture)
        {
            // Each calendar receives the same CultureInfo instance.
            for (int i = 0; i < calanderMonth.Length; i++)
            {
                calanderMonth[i].Culture = calenderCulture;
            }
        }
        #region Events
        /// <summary>
        /// Wired to DayClick on all four calendars but empty. All selection bookkeeping happens in
        /// the DaySelected and DayDeselected handlers instead.
        /// </summary>
        private void OnDayClicked(object sender, Pabo.Calendar.DayClickEventArgs e)
		{
		}
     #endregion
		// set selection of day info to current selected day
        public void UpdatePatternInformation( string ptnName )
        {
            // Turns the current selection into tags. Each flagged slot gets ptnName and loses its
            // flag, so getNumberOfCurrentSelected returns 0 afterwards. Unflagged slots keep any
            // earlier tag, and the calendars' own selection and date items are not touched.
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 31; j++)
                {
                    if (selectedDaysFlag[i, j])
                    {
                        // clear selection
                        selectedDaysFlag[i, j] = false;

                        patternTbl[i, j] = ptnName;
                    }
                }
            }
        }


        private void ClearPatternFlagInformation()
        {
            // Resets every flag across all twelve rows. patternTbl and the date items already
            // added to the calendars are left as they are.
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 31; j++)
                {
                    selectedDaysFlag[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Returns the stored value, so callers get true for a selection and false for a
        /// deselection.
        /// </summary>
        private bool UpdateSelectedDateInformation( int idxX , int idxY , bool flg )
        {
                // The value of an assignment expression is the assigned value, so this returns flg
                // after storing it.
                return selectedDaysFlag[idxX, idxY] = flg;
        }

        /// <summary>
        /// Scans all twelve month rows, not just the four on screen. Because paging clears the
        /// flags, the count covers days selected since the last page change, clear or pattern
        /// update.
        /// </summary>
        public int getNumberOfCurrentSelected() 
        {
            int count = 0;
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 31; j++)
                {
                    if (selectedDaysFlag[i, j]) count ++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the first flagged day in month-then-day order as zero-based {month, day}, e.g.
        /// 15 March gives {2, 14}; {255, 255} means nothing is selected.
        /// </summary>
        public int[] getSelectedCalendarInfo()
        {
            // Scans month-major, so the lowest month wins regardless of which calendar shows it,
            // e.g. flags on the 20th of January and the 3rd of February give {0, 19}.
            int i,j;
            for (i = 0; i < 12; i++)
            {
                for (j = 0; j < 31; j++)
                {
                    if (selectedDaysFlag[i, j])
                    {
                        int[] _ret = new int[2];
                        _ret[0] = i;
                        _ret[1] = j;
                        return _ret;
                    }
                }
            }
            // 255 is outside both index ranges, 0 to 11 and 0 to 30, so callers can tell it apart
            // from a real selection.
            int[] noSelection = new int[2];
            noSelection[0] = 255;
            noSelection[1] = 255;
            return noSelection;
        }

        /// <summary>
        /// Offset of month from beginMonth, wrapping round the year, e.g. beginMonth 10 and month 2
        /// give 12 + (2 - 10) = 4; year is not used.
        /// </summary>
        private int CalculateIndexXFromCalendar(int year, int month)
        {
             // Results fall in 0 to 11 only when both month and beginMonth lie in 1 to 12.
             int _diffMonth = month - beginMonth;
             if (_diffMonth >= 0) return _diffMonth;
            return 12 + _diffMonth;
        }

        /// <summary>
        /// Exact, case-sensitive match against the English or Japanese captions, giving 1 to 12;
        /// unknown text gives 0, and a null argument throws inside the try and also gives 0.
        /// </summary>
        public int GetCorrespondMonth(string month)
        {
            // The loop length comes from the English table alone, so the Japanese table must have
            // at least as many entries; both hold twelve.
            int nameOfMonthCaptionLength= NameOfMonths.Length;
            try
            {
                for (int i = 0; i < nameOfMonthCaptionLength; i++)
                {
                    if (month.Equals(NameOfMonths[i]) ||
                             month.Equals(NameOfMonthsJP[i]))
                    {
                        return (i+1);
                    }
                }
                return 0;
            }
            catch ( Exception )
            {
                return 0;
            }
        }

        /// <summary>
        /// Clears both the calendar selections and the flags, then repaints all four calendars;
        /// pattern tags are kept.
        /// </summary>
        public void ClearAllSelection()
        {
            monthCalendar1.ClearSelection();
            monthCalendar2.ClearSelection();
            monthCalendar3.ClearSelection();
            monthCalendar4.ClearSelection();

            // Clear Selected Pattern information
            ClearPatternFlagInformation();

            // Repaints right away, after the flags are cleared, so the calendars show the cleared
            // state without waiting for the next paint.
            this.monthCalendar1.Refresh();
            this.monthCalendar2.Refresh();
            this.monthCalendar3.Refresh();
            this.monthCalendar4.Refresh();
        }

        private void OnDaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            // Each string is one affected date. SetDateBackbroundColor parses it with
            // DateTime.Parse.
            string[] vals = e.Days;
            // If an IndexOutOfRangeException occurs part way through a batch, earlier days in it
            // keep their new flags. No date items are added to the calendar, because AddDateInfo
            // runs only after the loop.
            try
            {
                // Any sender that is not one of the first three calendars falls through to the
                // fourth.
                if (sender == monthCalendar1)
                {
                    // The flag row comes from the sender's month on display and the column from
                    // the parsed day, so a day is flagged under the month shown.
                    int _ptnTblIndex = monthCalendar1.ActiveMonth.Month - 1;
                    // The block number routes the date items back to the calendar that raised the
                    // event, so its highlights appear where the user clicked.
                    SetDateBackbroundColor( 0, vals, _ptnTblIndex, true);
                }
                else if (sender == monthCalendar2)
                {
                    int _ptnTblIndex = monthCalendar2.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 1, vals, _ptnTblIndex, true);
                }
                else if (sender == monthCalendar3)
                {
                    int _ptnTblIndex = monthCalendar3.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 2, vals, _ptnTblIndex, true);
                }
                else
                {
                    int _ptnTblIndex = monthCalendar4.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 3, vals, _ptnTblIndex, true);
                }
             }
            catch( IndexOutOfRangeException)
            {
            }
        }
        /// <summary>
        /// Updates the selection flags for the given days and adds their date items to the calendar block
        /// </summary>
        private void SetDateBackbroundColor(int calendarBlock, string[] sd, int _ptnTblIndex, bool flg )
        {
            // Fixed at 31 slots, one per possible day; slots beyond sd.Length stay null when the
            // array is passed to AddDateInfo.
            Pabo.Calendar.DateItem[] itemList = new DateItem[31];
            itemList.Initialize();

            // More than 31 days in sd would overrun itemList, and the resulting
            // IndexOutOfRangeException is swallowed by the day event handlers.
            for (int i = 0 , cnt = sd.Length ; i < cnt; i ++)
            {
                itemList[i] = 
                            new Pabo.Calendar.DateItem();

                // DateTime.Parse uses the current thread culture, so the day strings have to be in
                // a format that culture accepts.
                itemList[i].Date = DateTime.Parse(sd[i]);
                // The column comes from the parsed day, e.g. the 15th gives index 14. The row is
                // the sender's displayed month, not the month of the parsed date.
                bool selected = UpdateSelectedDateInformation(_ptnTblIndex,
                                             itemList[i].Date.Day - 1, flg);
                // A deselected day gets a white background so the earlier highlight is painted
                // over.
                if (!selected)
                {
                    itemList[i].BackColor1 = Color.White;
                }                                        
            }

            // The day handlers only pass 0 to 3. Any other value sends the items to
            // monthCalendar1.
            switch (calendarBlock)
            {
                case 0:
                    monthCalendar1.AddDateInfo(itemList);
                    break;
                case 1:
                    monthCalendar2.AddDateInfo(itemList);
                    break;
                case 2:
                    monthCalendar3.AddDateInfo(itemList);
                    break;
                case 3:
                    monthCalendar4.AddDateInfo(itemList);
                    break;
                default:
                    monthCalendar1.AddDateInfo(itemList);
                    break;
            }
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
        }
        void OnKeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
        }
        //Clear the Date Item
        private void OnDayDeSelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            // Mirrors OnDaySelected with flg false. Flags for the listed days are cleared and
            // their items are added with a white background.
            string[] vals = e.Days;
            try
            {
                // Matches the sender in the same order as OnDaySelected, so a sender that is none
                // of the first three is treated as monthCalendar4.
                if (sender == monthCalendar1)
                {
                    int _ptnTblIndex = monthCalendar1.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 0, vals, _ptnTblIndex, false);
                }
                else if (sender == monthCalendar2)
                {
                    int _ptnTblIndex = monthCalendar2.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 1, vals, _ptnTblIndex, false);
                }
                else if (sender == monthCalendar3)
                {
                    int _ptnTblIndex = monthCalendar3.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 2, vals, _ptnTblIndex, false);
                }
                else
                {
                    int _ptnTblIndex = monthCalendar4.ActiveMonth.Month - 1;
                    SetDateBackbroundColor( 3, vals, _ptnTblIndex, false);
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
        }
        #endregion
    }
}
