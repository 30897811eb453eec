/*
 * Exercises the pattern grid that the weekly screen (0) and the yearly screen (1) share. It covers
 * pattern naming, assigning patterns to weekdays or calendar dates, overlap checks across
 * midnight, paging through the year span and CSV export. Helpers create the named patterns, assign
 * a pattern row to selected days, and read the yearly screen's private date table. Message boxes
 * are answered in advance through Answer and counted by Asked. Persistence is checked by reopening
 * the project and reading its INI files.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FileManager;
using Framework.Controls.ControlListView;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The pattern list and the weekly schedule, clicked and typed into as a user does.
	/// </summary>
	public class ScheduleTests : IDisposable
	{
		private readonly ScreenHelper _screens = new ScreenHelper();

		public void Dispose()
		{
			_screens.Dispose();
		}

		[Fact]
		public void AddRenameAndCommentAPattern()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Grid patterns = weekly.PatternGrid;
			// The first name adds a row for the next entry, giving 3 rows: the header, the pattern
			// and an empty row. It also makes column 2 an edit link.
			ScreenHelper.Type(patterns, 1, 0, "Morning");
			Assert.Equal(new System.Collections.ArrayList { "Morning" }, PatternCreation.AllPatterns.GetPatternNames());
			Assert.Equal(3, patterns.RowsCount);
			Assert.IsType<SourceGrid2.Cells.Real.Link>(patterns[1, 2]);

			// Typing over an existing name renames that pattern; the list still holds a single
			// entry.
			ScreenHelper.Type(patterns, 1, 0, "Evening");
			ScreenHelper.Type(patterns, 1, 1, "wake up");
			Assert.True(_screens.Main.HasProjectChanged);
			Assert.Equal(new System.Collections.ArrayList { "Evening" }, PatternCreation.AllPatterns.GetPatternNames());

			PatternFile reopened = _screens.Reopen().GetPatternFile();
			Assert.Equal(new System.Collections.ArrayList { "Evening" }, reopened.GetPatternNames());
			// A new pattern is saved with a chime play count of "0". Its comment is stored under
			// COMMENTS, keyed by the pattern name.
			Assert.Equal("0", reopened.Patterns.GetValue("Evening", AppUtil.PatternChimePlayNum));
			Assert.Equal("wake up", _screens.Main.GetActiveProject().GetPatternCommentFile().CommentLst.GetValue("COMMENTS", "Evening"));
		}

		[Fact]
		public void DeleteAPatternByClearingItsName()
		{
			WeeklySchedule weekly = WeekWithPatterns("Morning", "Evening");
			Assign(weekly, 0, 1);
			// Clearing a name that a day uses asks first. No keeps the name in the grid.
			_screens.Answer(DialogResult.No);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "");
			Assert.Equal("Morning", weekly.PatternGrid[1, 0].DisplayText);
			_screens.Answer(DialogResult.Yes);
			// Yes deletes the pattern, empties day 0's tile and turns the row's link back into a
			// plain cell.
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "");
			Assert.Equal(new System.Collections.ArrayList { "Evening" }, PatternCreation.AllPatterns.GetPatternNames());
			Assert.Equal("", weekly.TileItem[0].Description);
			Assert.IsType<SourceGrid2.Cells.Real.Cell>(weekly.PatternGrid[1, 2]);
		}

		[Fact]
		public void NamesThatTheListRefusesAreRestored()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Grid patterns = weekly.PatternGrid;
			ScreenHelper.Type(patterns, 1, 0, "Morning");
			ScreenHelper.Type(patterns, 2, 0, "Evening");
			// This one OK answers all four refusals: a duplicate, the escaped string, a name one
			// over PatternNameLen and a name with '='. Each refused row goes back to its previous
			// text.
			_screens.Answer(DialogResult.OK);
			ScreenHelper.Type(patterns, 2, 0, "Morning");
			ScreenHelper.Type(patterns, 2, 0, "\uFF21\uFF22");
			ScreenHelper.Type(patterns, 2, 0, new string('x', AppUtil.PatternNameLen + 1));
			ScreenHelper.Type(patterns, 3, 0, "a=b");
			Assert.Equal(4, _screens.Asked);
			Assert.Equal("Evening", patterns[2, 0].DisplayText);
			Assert.Equal("", patterns[3, 0].DisplayText);
			Assert.Equal(new System.Collections.ArrayList { "Morning", "Evening" }, PatternCreation.AllPatterns.GetPatternNames());
		}

		/// <summary>
		/// Pattern i goes into row i + 1, so the first name sits in row 1.
		/// </summary>
		private WeeklySchedule WeekWithPatterns(params string[] names)
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			for (int i = 0; i < names.Length; i++)
				ScreenHelper.Type(weekly.PatternGrid, i + 1, 0, names[i]);
			return weekly;
		}

		/// <summary>
		/// btnAssign is an array with one button per day. The day tile is selected and the pattern
		/// row clicked before that day's button is pressed.
		/// </summary>
		private static void Assign(WeeklySchedule weekly, int day, int patternRow)
		{
			weekly.TileItem[day].Selected = true;
			ScreenHelper.Click(weekly.PatternGrid, patternRow, 1);
			((Button[])ScreenHelper.Field(weekly, "btnAssign"))[day].PerformClick();
			ScreenHelper.Pump();
		}

		[Fact]
		public void AssignClearAndSaveTheWeek()
		{
			// Day index 0 is saved as MONDAY and index 2 as WEDNESDAY, as the reopened schedule
			// shows.
			WeeklySchedule weekly = WeekWithPatterns("Morning", "Evening");
			Assign(weekly, 0, 1);
			Assign(weekly, 2, 2);
			Assert.Equal("Morning", weekly.TileItem[0].Description);
			Assert.Equal("Evening", weekly.TileItem[2].Description);

			weekly.TileItem[2].Selected = true;
			((MenuItem)ScreenHelper.Field(weekly, "mnuDel")).PerformClick();
			Assert.Equal("", weekly.TileItem[2].Description);

			// Row 3 is the empty row below the two patterns, so assigning it leaves day 1 empty.
			Assign(weekly, 1, 3);
			Assert.Equal("", weekly.TileItem[1].Description);

			_screens.Reopen();
			ScheduleFile schedule = _screens.Main.GetActiveProject().GetScheduleFile();
			Assert.Equal("Morning", schedule.Schedule.GetValue("ROOT", "MONDAY"));
			Assert.Null(schedule.Schedule.GetValue("ROOT", "WEDNESDAY"));
		}

		[Fact]
		public void EditADaysPatternWithItsNeighbours()
		{
			WeeklySchedule weekly = WeekWithPatterns("Morning", "Evening", "Early");
			Assign(weekly, 6, 2);
			Assign(weekly, 1, 3);
			// Editing day 0 opens the editor with day 6's pattern as previous and day 1's as next,
			// so the week wraps from Sunday back to Monday.
			Assign(weekly, 0, 1);
			string opened = null;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				opened = editor.Pattern_Name + "," + editor.PreviousPattern + "," + editor.NextPattern;
				((Button)ScreenHelper.Field(editor, "btnCancel")).PerformClick();
			});
			((MenuItem)ScreenHelper.Field(weekly, "mnuEdit")).PerformClick();
			Assert.Equal("Morning,Evening,Early", opened);
		}

		[Fact]
		public void APatternRunningPastMidnightOverlapsTheNextMorning()
		{
			WeeklySchedule weekly = WeekWithPatterns("Late", "Early", "Noon");
			INIFile patterns = PatternCreation.AllPatterns.Patterns;
			// The end "25:00:00" runs one hour into the next day. Late on day 6 therefore overlaps
			// Early at 00:30 on day 0.
			AddRelayStep(patterns, "Late", "23:00:00", "25:00:00");
			AddRelayStep(patterns, "Early", "00:30:00", "00:40:00");
			AddRelayStep(patterns, "Noon", "12:00:00", "12:10:00");
			Assign(weekly, 6, 1);
			Assign(weekly, 0, 2);
			// Saving with an overlap asks once; Yes saves anyway.
			_screens.Answer(DialogResult.Yes);
			Assert.True(_screens.Main.SaveProject());
			Assert.Equal(1, _screens.Asked);

			weekly.CloseScreen();
			weekly = (WeeklySchedule)_screens.OpenScreen(0);
			// The reopened screen marks both sides of the overlap, days 0 and 6.
			Assert.Equal(2, weekly.OverlapCount);
			Assert.Contains(0, weekly.OverlappingDays);
			Assert.Contains(6, weekly.OverlappingDays);

			// With Noon on day 0 nothing overlaps, so the next save asks nothing and Asked stays
			// at 1.
			Assign(weekly, 0, 3);
			Assert.True(_screens.Main.SaveProject());
			Assert.Equal(1, _screens.Asked);
			weekly.CloseScreen();
			weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Assert.Equal(0, weekly.OverlapCount);
		}

		private YearlySchedule YearWithPatterns(params string[] names)
		{
			YearlySchedule yearly = (YearlySchedule)_screens.OpenScreen(1);
			for (int i = 0; i < names.Length; i++)
				ScreenHelper.Type(yearly.PatternGrid, i + 1, 0, names[i]);
			return yearly;
		}

		private static void SetSpan(YearlySchedule yearly, int year, int month)
		{
			((ComboBox)ScreenHelper.Field(yearly, "cmbYear")).SelectedItem = year;
			((ComboBox)ScreenHelper.Field(yearly, "cmbMonth")).SelectedIndex = month - 1;
			((Button)ScreenHelper.Field(yearly, "btnSet")).PerformClick();
		}

		/// <summary>
		/// Each day is a day number in calendar panel `panel`. Panel 0 shows the first month of the
		/// span, and each later panel is one month on.
		/// </summary>
		private static void AssignDays(YearlySchedule yearly, int patternRow, int panel, params int[] days)
		{
			foreach (int day in days)
				ScreenHelper.Click(yearly.HalfYearCalander.CalanderMonth[panel], day);
			ScreenHelper.Click(yearly.PatternGrid, patternRow, 1);
			yearly.BtnAssign.PerformClick();
			ScreenHelper.Pump();
		}

		/// <summary>
		/// The table is indexed [month - 1, day - 1], so 6 November is [10, 5].
		/// </summary>
		private static string[,] DatePatterns(YearlySchedule yearly)
		{
			return (string[,])ScreenHelper.Field(yearly, "_datePatterns");
		}

		[Fact]
		public void AssignDeleteAndSaveDaysOfTheYear()
		{
			YearlySchedule yearly = YearWithPatterns("Morning", "Evening");
			SetSpan(yearly, 2024, 11);
			AssignDays(yearly, 1, 0, 5, 6);
			// With a span starting in November 2024, panel 2 is January 2025. Day 10 is therefore
			// stored at [0, 9].
			AssignDays(yearly, 2, 2, 10);
			Assert.Equal("Morning", DatePatterns(yearly)[10, 5]);
			Assert.Equal("Evening", DatePatterns(yearly)[0, 9]);

			ScreenHelper.Click(yearly.HalfYearCalander.CalanderMonth[0], 6);
			((MenuItem)ScreenHelper.Field(yearly, "mnuDel")).PerformClick();
			Assert.Null(DatePatterns(yearly)[10, 5]);

			_screens.Reopen();
			Assert.Equal("11", _screens.Main.GetActiveProject().GetYearFile().Year.GetValue("YEAR", "MONTH"));
			INIFile schedule = _screens.Main.GetActiveProject().GetScheduleFile().Schedule;
			// Dates are saved as MMDD keys under ROOT, and the span's starting month is saved
			// under YEAR.
			Assert.Equal("Morning", schedule.GetValue("ROOT", "1105"));
			Assert.Null(schedule.GetValue("ROOT", "1106"));
			Assert.Equal("Evening", schedule.GetValue("ROOT", "0110"));
			yearly = (YearlySchedule)_screens.OpenScreen(1);
			// After reopening, panel 2 still shows January of the following year.
			Assert.Equal(2025, yearly.HalfYearCalander.CalanderMonth[2].ActiveMonth.Year);
			Assert.Equal("Evening", DatePatterns(yearly)[0, 9]);
		}

		[Fact]
		public void DaysSelectedBeforeADeleteOrANewSpanAreNotAssignedLater()
		{
			_screens.OpenScreen(2);
			YearlySchedule yearly = YearWithPatterns("Morning");
			SetSpan(yearly, 2024, 11);
			ScreenHelper.Click(yearly.HalfYearCalander.CalanderMonth[0], 1);
			MenuItem edit = (MenuItem)ScreenHelper.Field(_screens.Main, "mnuEdit");
			Assert.True(edit.Enabled);
			// Day 1 was selected before this click on the main edit menu's first item. Only day 8
			// is assigned afterwards, which leaves 1 November empty.
			edit.MenuItems[0].PerformClick();
			AssignDays(yearly, 1, 0, 8);
			ScreenHelper.Click(yearly.HalfYearCalander.CalanderMonth[0], 15);
			// Changing the span drops the earlier selection of 15 November. Assigning 20 October
			// therefore fills only [9, 19].
			SetSpan(yearly, 2024, 10);
			AssignDays(yearly, 1, 0, 20);
			Assert.Equal(new[] { null, "Morning", null, "Morning" }, new[] { DatePatterns(yearly)[10, 0], DatePatterns(yearly)[10, 7], DatePatterns(yearly)[10, 14], DatePatterns(yearly)[9, 19] });
		}

		[Fact]
		public void ExportTheScheduleToCsv()
		{
			YearlySchedule yearly = YearWithPatterns("Morning");
			SetSpan(yearly, 2024, 11);
			AssignDays(yearly, 1, 0, 5);
			_screens.Answer(DialogResult.Yes);
			string csv = Path.Combine(_screens.Dir, "year.csv");
			_screens.FileDialog(csv);
			((Button)ScreenHelper.Field(yearly, "csvOutputBtn")).PerformClick();
			string[] lines = File.ReadAllLines(csv, FileManagerUtil.FileEncoding);
			Assert.Equal("\u66DC\u65E5,\u30D1\u30BF\u30FC\u30F3", lines[0]);
			Assert.Equal("MONDAY,", lines[1]);
			Assert.Equal(new[] { "\u65E5\u4ED8,\u30D1\u30BF\u30FC\u30F3", "11/05,Morning" }, new[] { lines[8], lines[9] });
		}

		[Fact]
		public void EditADateWithItsNeighbours()
		{
			YearlySchedule yearly = YearWithPatterns("Morning", "Evening", "Early");
			SetSpan(yearly, 2024, 11);
			// Panel 1 is December 2024 and panel 2 is January 2025. Editing 1 January shows 31
			// December as the previous pattern and 2 January as the next.
			AssignDays(yearly, 2, 1, 31);
			AssignDays(yearly, 1, 2, 1);
			AssignDays(yearly, 3, 2, 2);
			string opened = null;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				opened = editor.Pattern_Name + "," + editor.PreviousPattern + "," + editor.NextPattern;
				((Button)ScreenHelper.Field(editor, "btnCancel")).PerformClick();
			});
			ScreenHelper.Click(yearly.HalfYearCalander.CalanderMonth[2], 1);
			((MenuItem)ScreenHelper.Field(yearly, "mnuEdit")).PerformClick();
			Assert.Equal("Morning,Evening,Early", opened);
		}

		[Fact]
		public void MonthsArePagedFourAtATimeOverTheYearEnd()
		{
			YearlySchedule yearly = (YearlySchedule)_screens.OpenScreen(1);
			SetSpan(yearly, 2024, 11);
			Assert.Equal(2024, yearly.HalfYearCalander.beginYear);
			LinkLabel next = (LinkLabel)ScreenHelper.Field(yearly, "linkNext");
			LinkLabel prev = (LinkLabel)ScreenHelper.Field(yearly, "linkPrev");
			Pabo.Calendar.MonthCalendar first = yearly.HalfYearCalander.CalanderMonth[0];
			Assert.False(prev.Enabled);
			// Each Next click moves the first panel by four months, November to March to July.
			// After two clicks the last panel shows October and Next is disabled, so the span is
			// twelve months.
			ScreenHelper.Link(next);
			ScreenHelper.Link(next);
			Assert.Equal(new[] { 2025, 7 }, new[] { first.ActiveMonth.Year, first.ActiveMonth.Month });
			Assert.Equal(10, yearly.HalfYearCalander.CalanderMonth[3].ActiveMonth.Month);
			Assert.False(next.Enabled);
			ScreenHelper.Link(prev);
			ScreenHelper.Link(prev);
			Assert.Equal(new[] { 2024, 11 }, new[] { first.ActiveMonth.Year, first.ActiveMonth.Month });
			Assert.False(prev.Enabled);
		}

		[Fact]
		public void TheTwentyNinthOfFebruaryIsKeptInANonLeapSpan()
		{
			YearlySchedule yearly = YearWithPatterns("Morning");
			Assert.True(_screens.Main.SaveProject());
			ScheduleFile schedule = _screens.Main.GetActiveProject().GetScheduleFile();
			// 29 February is written straight into the schedule file, because 2025 has no such
			// date to click.
			schedule.Schedule.AddValue("ROOT", "0229", "Morning");
			schedule.Save();
			yearly.CloseScreen();
			yearly = (YearlySchedule)_screens.OpenScreen(1);
			SetSpan(yearly, 2025, 1);
			Assert.True(_screens.Main.SaveProject());
			// Saving a span without 29 February still keeps the stored entry.
			Assert.Equal("Morning", schedule.Schedule.GetValue("ROOT", "0229"));

			AssignDays(yearly, 1, 2, 1);
			_screens.Answer(DialogResult.Yes);
			// Deleting the pattern clears both the kept 29 February, [1, 28], and 1 March, [2, 0],
			// which was assigned through panel 2.
			ScreenHelper.Type(yearly.PatternGrid, 1, 0, "");
			Assert.Null(DatePatterns(yearly)[1, 28]);
			Assert.Null(DatePatterns(yearly)[2, 0]);
		}

		[Fact]
		public void AYearThatIsNotANumberStartsTheSpanAtTheFirstYear()
		{
			FileManager.YearFile year = _screens.Reopen().GetYearFile();
			// A year that is not a number shows a message on opening, answered OK, and the test
			// expects the span to start in 2006.
			year.Year.ModifyValue("YEAR", "YEAR", "20x5");
			Assert.True(year.Save());
			_screens.Answer(DialogResult.OK);
			YearlySchedule yearly = (YearlySchedule)_screens.OpenScreen(1);
			Assert.Equal(2006, yearly.HalfYearCalander.CalanderMonth[0].ActiveMonth.Year);
		}

		[Fact]
		public void APatternOnNewYearsEveOverlapsNewYearsDay()
		{
			YearlySchedule yearly = YearWithPatterns("Late", "Early");
			INIFile patterns = PatternCreation.AllPatterns.Patterns;
			AddRelayStep(patterns, "Late", "23:00:00", "25:00:00");
			AddRelayStep(patterns, "Early", "00:30:00", "00:40:00");
			SetSpan(yearly, 2024, 11);
			// Panel 1 is December, so this is New Year's Eve, and panel 2 is 1 January of the next
			// year.
			AssignDays(yearly, 1, 1, 31);
			AssignDays(yearly, 2, 2, 1);
			_screens.Answer(DialogResult.No);
			// Answering No to the overlap question cancels the save and keeps the project marked
			// as changed. The later Yes saves it and brings Asked to 2.
			Assert.False(_screens.Main.SaveProject());
			Assert.True(_screens.Main.HasProjectChanged);
			_screens.Answer(DialogResult.Yes);
			Assert.True(_screens.Main.SaveProject());
			Assert.Equal(2, _screens.Asked);

			yearly.CloseScreen();
			yearly = (YearlySchedule)_screens.OpenScreen(1);
			Assert.Equal(2, yearly.OverlapCount);
			Assert.Contains(yearly.OverlappingDays, day => day.Month == 12 && day.Day == 31);
			Assert.Contains(yearly.OverlappingDays, day => day.Month == 1 && day.Day == 1);
		}

		/// <summary>
		/// Replaces PlayNum with 1, so only step 1 on relay 1 counts. The end time is stored as
		/// given and may pass 24:00:00.
		/// </summary>
		private static void AddRelayStep(INIFile patterns, string name, string start, string end)
		{
			patterns.ModifyValue(name, AppUtil.PatternMakePlayNum, "1");
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 1), start);
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeEndTimeKeyFmt, 1), end);
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeRYKeyFmt, 1), "1");
		}
	}
}
