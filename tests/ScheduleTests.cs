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

		private PatternFile Reopen()
		{
			Assert.True(_screens.Main.SaveProject());
			string prj = Path.Combine(_screens.Dir, "Demo", "Demo.prj");
			Assert.True(_screens.Main.CloseProject());
			Assert.True(_screens.Main.OpenProject(prj));
			return _screens.Main.GetActiveProject().GetPatternFile();
		}

		[Fact]
		public void AddRenameAndCommentAPattern()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Grid patterns = weekly.PatternGrid;
			ScreenHelper.Type(patterns, 1, 0, "Morning");
			Assert.Equal(new System.Collections.ArrayList { "Morning" }, PatternCreation.AllPatterns.GetPatternNames());
			Assert.Equal(3, patterns.RowsCount);
			Assert.IsType<SourceGrid2.Cells.Real.Link>(patterns[1, 2]);

			ScreenHelper.Type(patterns, 1, 0, "Evening");
			ScreenHelper.Type(patterns, 1, 1, "wake up");
			Assert.True(_screens.Main.HasProjectChanged);
			Assert.Equal(new System.Collections.ArrayList { "Evening" }, PatternCreation.AllPatterns.GetPatternNames());

			PatternFile reopened = Reopen();
			Assert.Equal(new System.Collections.ArrayList { "Evening" }, reopened.GetPatternNames());
			Assert.Equal("0", reopened.Patterns.GetValue("Evening", AppUtil.PatternChimePlayNum));
			Assert.Equal("wake up", _screens.Main.GetActiveProject().GetPatternCommentFile().CommentLst.GetValue("COMMENTS", "Evening"));
		}

		[Fact]
		public void DeleteAPatternByClearingItsName()
		{
			WeeklySchedule weekly = WeekWithPatterns("Morning", "Evening");
			Assign(weekly, 0, 1);
			_screens.Answer(DialogResult.No);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "");
			Assert.Equal("Morning", weekly.PatternGrid[1, 0].DisplayText);
			_screens.Answer(DialogResult.Yes);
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

		private WeeklySchedule WeekWithPatterns(params string[] names)
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			for (int i = 0; i < names.Length; i++)
				ScreenHelper.Type(weekly.PatternGrid, i + 1, 0, names[i]);
			return weekly;
		}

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
			WeeklySchedule weekly = WeekWithPatterns("Morning", "Evening");
			Assign(weekly, 0, 1);
			Assign(weekly, 2, 2);
			Assert.Equal("Morning", weekly.TileItem[0].Description);
			Assert.Equal("Evening", weekly.TileItem[2].Description);

			weekly.TileItem[2].Selected = true;
			((MenuItem)ScreenHelper.Field(weekly, "mnuDel")).PerformClick();
			Assert.Equal("", weekly.TileItem[2].Description);

			Assign(weekly, 1, 3);
			Assert.Equal("", weekly.TileItem[1].Description);

			Reopen();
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
			AddRelayStep(patterns, "Late", "23:00:00", "25:00:00");
			AddRelayStep(patterns, "Early", "00:30:00", "00:40:00");
			AddRelayStep(patterns, "Noon", "12:00:00", "12:10:00");
			Assign(weekly, 6, 1);
			Assign(weekly, 0, 2);
			_screens.Answer(DialogResult.Yes);
			Assert.True(_screens.Main.SaveProject());
			Assert.Equal(1, _screens.Asked);

			weekly.CloseScreen();
			weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Assert.Equal(2, weekly.OverlapCount);
			Assert.Contains(0, weekly.OverlappingDays);
			Assert.Contains(6, weekly.OverlappingDays);

			Assign(weekly, 0, 3);
			Assert.True(_screens.Main.SaveProject());
			Assert.Equal(1, _screens.Asked);
			weekly.CloseScreen();
			weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Assert.Equal(0, weekly.OverlapCount);
		}

		private static void AddRelayStep(INIFile patterns, string name, string start, string end)
		{
			patterns.ModifyValue(name, AppUtil.PatternMakePlayNum, "1");
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 1), start);
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeEndTimeKeyFmt, 1), end);
			patterns.AddValue(name, string.Format(AppUtil.PatternMakeRYKeyFmt, 1), "1");
		}
	}
}
