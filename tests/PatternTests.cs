using System;
using System.Windows.Forms;
using FileManager;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The pattern editor and its step dialog, opened from the pattern list's edit link.
	/// </summary>
	public class PatternTests : IDisposable
	{
		private readonly ScreenHelper _screens = new ScreenHelper();

		public void Dispose()
		{
			_screens.Dispose();
		}

		private static T Get<T>(object owner, string name)
		{
			return (T)ScreenHelper.Field(owner, name);
		}

		private void RelayStep(PatternStepEdit step, int startHour, int endHour, int endSecond)
		{
			Get<RadioButton>(step, "optRelay").Checked = true;
			Get<ComboBox>(step, "cboActivationNo").SelectedIndex = 0;
			Get<NumericUpDown>(step, "updStartHr").Value = startHour;
			Get<NumericUpDown>(step, "updEndHr").Value = endHour;
			Get<NumericUpDown>(step, "updEndSec").Value = endSecond;
			Get<Button>(step, "btnSave").PerformClick();
		}

		[Fact]
		public void AddRelayStepsAndSaveThePatternWithOk()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			Grid patterns = weekly.PatternGrid;
			ScreenHelper.Type(patterns, 1, 0, "Morning");

			int rows = 0;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				_screens.When<PatternStepEdit>(delegate(PatternStepEdit first)
				{
					RelayStep(first, 8, 8, 10);
					ScreenHelper.Later(delegate
					{
						_screens.When<PatternStepEdit>(delegate(PatternStepEdit second)
						{
							RelayStep(second, 9, 9, 30);
							ScreenHelper.Later(delegate
							{
								rows = steps.RowsCount;
								editor.Pattern_Comment = "two relays";
								Get<Button>(editor, "btnOk").PerformClick();
							});
						});
						ScreenHelper.DoubleClick(steps, 2, 1);
					});
				});
				ScreenHelper.DoubleClick(steps, 1, 1);
			});
			ScreenHelper.Click(patterns, 1, 2);

			Assert.Null(_screens.Failure);
			Assert.Equal(4, rows);
			INIFile saved = PatternCreation.AllPatterns.Patterns;
			Assert.Equal("2", saved.GetValue("Morning", AppUtil.PatternMakePlayNum));
			Assert.Equal("08:00:00", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 1)));
			Assert.Equal("09:00:30", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeEndTimeKeyFmt, 2)));
			Assert.Equal("1", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeRYKeyFmt, 1)));
			Assert.Equal("two relays", patterns[1, 1].DisplayText);
			Assert.Equal(2, PatternCreation.TotalPatternSteps);
		}
	}
}
