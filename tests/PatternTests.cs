/*
 * Drives the pattern editor and its step dialog the way a user would, starting from the weekly
 * screen. Each test types a pattern name into the pattern grid and registers When handlers for the
 * modal forms it expects. It then clicks the row's column-2 link, which opens the editor, so the
 * handlers run while that form is shown. Handlers copy what they see into locals, and the asserts
 * read those locals once the click returns. Saved results are read from
 * PatternCreation.AllPatterns or from a reopened project.
 */
using System;
using System.IO;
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
		/// <summary>
		/// xUnit builds a fresh instance for every test and then calls Dispose, so each test gets
		/// its own helper and releases it afterwards.
		/// </summary>
		private readonly ScreenHelper _screens = new ScreenHelper();

		public void Dispose()
		{
			_screens.Dispose();
		}

		/// <summary>
		/// The cast gives null when the field is null and throws InvalidCastException when the
		/// control has another type.
		/// </summary>
		private static T Get<T>(object owner, string name)
		{
			return (T)ScreenHelper.Field(owner, name);
		}

		/// <summary>
		/// Makes a relay step on the first activation entry and presses Save, leaving minutes and
		/// the start second as the dialog sets them. For example, 9, 9, 30 gives a step from
		/// 09:00:00 to 09:00:30. SelectedIndex 0 is saved as relay number "1".
		/// </summary>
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
			// Typing into row 1, column 0 creates the pattern, and this turns the row's column 2
			// into the edit link clicked below.
			ScreenHelper.Type(patterns, 1, 0, "Morning");

			// This is set inside the innermost handler, so it stays 0 if the dialogs never opened.
			int rows = 0;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				// Each step-dialog handler is registered before the double click that opens it.
				// The second one is registered only after the first save, so each handler answers
				// exactly one dialog.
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
								// The step grid holds a header, one row per step and one empty
								// row, so two steps give 4 rows.
								rows = steps.RowsCount;
								editor.Pattern_Comment = "two relays";
								Get<Button>(editor, "btnOk").PerformClick();
							});
						});
						// Row 2 is the empty row left under the step just saved.
						ScreenHelper.DoubleClick(steps, 2, 1);
					});
				});
				ScreenHelper.DoubleClick(steps, 1, 1);
			});
			ScreenHelper.Click(patterns, 1, 2);

			Assert.Null(_screens.Failure);
			Assert.Equal(4, rows);
			INIFile saved = PatternCreation.AllPatterns.Patterns;
			// PlayNum is the count of saved relay steps, and step keys are numbered from 1 through
			// the format strings.
			Assert.Equal("2", saved.GetValue("Morning", AppUtil.PatternMakePlayNum));
			Assert.Equal("08:00:00", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 1)));
			Assert.Equal("09:00:30", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeEndTimeKeyFmt, 2)));
			Assert.Equal("1", saved.GetValue("Morning", string.Format(AppUtil.PatternMakeRYKeyFmt, 1)));
			// The comment set in the editor shows in column 1 of the pattern row after OK.
			Assert.Equal("two relays", patterns[1, 1].DisplayText);
			Assert.Equal(2, PatternCreation.TotalPatternSteps);
		}

		[Fact]
		public void CopyPasteAndDeleteStepsThenCancelAsks()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "Morning");
			INIFile patterns = PatternCreation.AllPatterns.Patterns;
			// Stores one relay step straight into the pattern file before the editor opens, so the
			// editor loads it as row 1 and shows 3 rows.
			patterns.ModifyValue("Morning", AppUtil.PatternMakePlayNum, "1");
			patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 1), "08:00:00");
			patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeEndTimeKeyFmt, 1), "08:00:10");
			patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeRYKeyFmt, 1), "1");

			int pasted = 0, overlap = 0, deleted = 0;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				ScreenHelper.Click(steps, 1, 1);
				ScreenHelper.Key(steps, Keys.Control | Keys.C);
				ScreenHelper.Click(steps, 2, 1);
				// Pasting the copied step onto the empty row 2 adds a step, giving 4 rows.
				ScreenHelper.Key(steps, Keys.Control | Keys.V);
				pasted = steps.RowsCount;
				// Column 8 holds a boolean per step. Both copies cover 08:00:00 to 08:00:10, so
				// both are counted, which gives 2.
				for (int row = 1; row < steps.RowsCount; row++)
					if (Convert.ToBoolean(steps[row, 8].Value))
						overlap++;
				ScreenHelper.Click(steps, 2, 1);
				// Deleting the pasted copy returns the grid to 3 rows.
				ScreenHelper.Key(steps, Keys.Delete);
				deleted = steps.RowsCount;
				// Yes is queued before Cancel. Cancel asks once, the edits are dropped, and no
				// step 2 reaches the stored pattern.
				_screens.Answer(DialogResult.Yes);
				Get<Button>(editor, "btnCancel").PerformClick();
			});
			ScreenHelper.Click(weekly.PatternGrid, 1, 2);

			Assert.Null(_screens.Failure);
			Assert.Equal(4, pasted);
			Assert.Equal(2, overlap);
			Assert.Equal(3, deleted);
			Assert.Equal(1, _screens.Asked);
			Assert.Null(PatternCreation.AllPatterns.Patterns.GetValue("Morning", string.Format(AppUtil.PatternMakeStartTimeKeyFmt, 2)));
		}

		/// <summary>
		/// Takes the times in start/end pairs; pair i becomes step i + 1 on relay i + 1. Four times
		/// give PlayNum "2", and an odd last time is dropped by the integer division.
		/// </summary>
		private void StoreRelaySteps(params string[] times)
		{
			INIFile patterns = PatternCreation.AllPatterns.Patterns;
			patterns.ModifyValue("Morning", AppUtil.PatternMakePlayNum, (times.Length / 2).ToString());
			for (int i = 0; i < times.Length / 2; i++)
			{
				patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeStartTimeKeyFmt, i + 1), times[2 * i]);
				patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeEndTimeKeyFmt, i + 1), times[2 * i + 1]);
				patterns.AddValue("Morning", string.Format(AppUtil.PatternMakeRYKeyFmt, i + 1), (i + 1).ToString());
			}
		}

		[Fact]
		public void AddAChimeStepThatEndsAfterItsReplaysAndFindItAfterReopening()
		{
			// The chime library must point at the helper's folder before bell.wav is written there
			// and mapped to chime01.
			AppUtil.GetFolderSettings().ChimeLib = _screens.Dir;
			ChimeTests.Wav(_screens.Dir, "bell.wav", 44100, 1);
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "Morning");
			INIFile chimes = _screens.Main.GetActiveProject().GetChimesListFile().ChimesList;
			chimes.ModifyValue(" ", "chime01", "bell");

			string end = null;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				_screens.When<PatternStepEdit>(delegate(PatternStepEdit step)
				{
					Get<RadioButton>(step, "optChime").Checked = true;
					Get<ComboBox>(step, "cboActivationNo").SelectedItem = "chime01";
					Get<NumericUpDown>(step, "updStartHr").Value = 8;
					Get<RadioButton>(step, "optReplayCnt").Checked = true;
					Get<NumericUpDown>(step, "numReplayCount").Value = 3;
					Get<Button>(step, "btnSave").PerformClick();
					ScreenHelper.Later(delegate
					{
						// Read only after the step dialog has closed, when row 1 shows the
						// computed end time.
						end = steps[1, 2].DisplayText;
						Get<Button>(editor, "btnOk").PerformClick();
					});
				});
				ScreenHelper.DoubleClick(steps, 1, 1);
			});
			ScreenHelper.Click(weekly.PatternGrid, 1, 2);

			Assert.Null(_screens.Failure);
			// Half a second of sound counts as one second, played three times.
			Assert.Equal("08:00:03", end);
			// The project is reloaded, so these values come from what OK saved and not from
			// memory.
			INIFile saved = _screens.Reopen().GetPatternFile().Patterns;
			Assert.Equal("1", saved.GetValue("Morning", AppUtil.PatternChimePlayNum));
			Assert.Equal("08:00:00", saved.GetValue("Morning", string.Format(AppUtil.PatternChimeStartTimeKeyFmt, 1)));
			Assert.Equal("1", saved.GetValue("Morning", string.Format(AppUtil.PatternChimePlKeyFmt, 1)));
			Assert.Equal("3", saved.GetValue("Morning", string.Format(AppUtil.PatternChimeRepKeyFmt, 1)));
		}

		[Fact]
		public void InsertAndCutStepsThenExportThemToCsv()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "Morning");
			ScreenHelper.Type(weekly.PatternGrid, 1, 1, "two relays");
			StoreRelaySteps("08:00:00", "08:00:10", "09:00:00", "09:00:30");
			string csv = Path.Combine(_screens.Dir, "steps.csv");

			string inserted = null;
			int cut = 0;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				ScreenHelper.Click(steps, 2, 1);
				// Insert with row 2 selected puts an empty step at row 2 and moves the 09:00:00
				// step to row 3. The result "|09:00:00" shows that empty column 3 next to the
				// moved start.
				Get<MenuItem>(editor, "mnuInsert").PerformClick();
				inserted = steps[2, 3].DisplayText + "|" + steps[3, 1].DisplayText;
				ScreenHelper.Click(steps, 1, 1);
				// Cutting the first step takes the grid from 5 rows back to 4.
				ScreenHelper.Key(steps, Keys.Control | Keys.X);
				cut = steps.RowsCount;
				// The file path is set before Export so the save dialog returns it.
				_screens.FileDialog(csv);
				Get<Button>(editor, "btnExport").PerformClick();
				_screens.Answer(DialogResult.Yes);
				Get<Button>(editor, "btnCancel").PerformClick();
			});
			ScreenHelper.Click(weekly.PatternGrid, 1, 2);

			Assert.Null(_screens.Failure);
			Assert.Equal("|09:00:00", inserted);
			Assert.Equal(4, cut);
			// The export writes a name,comment line, then one start,end,relay line per step. The
			// empty inserted step adds no line, so only the former step 2, on relay 2, remains.
			Assert.Equal(new[] { "Morning,two relays", "09:00:00,09:00:30," + AppUtil.ActivationMake + "2" },
				File.ReadAllLines(csv, FileManagerUtil.FileEncoding));
		}

		[Fact]
		public void TheStepDialogRefusesAnEndAtTheStartAndARelayOfOneSecond()
		{
			WeeklySchedule weekly = (WeeklySchedule)_screens.OpenScreen(0);
			ScreenHelper.Type(weekly.PatternGrid, 1, 0, "Morning");
			int rows = 0;
			_screens.When<PatternEdit>(delegate(PatternEdit editor)
			{
				Grid steps = Get<Grid>(editor, "grdSteps");
				_screens.When<PatternStepEdit>(delegate(PatternStepEdit step)
				{
					// A single OK answers both refusal messages, which is why Asked ends at 2.
					_screens.Answer(DialogResult.OK);
					RelayStep(step, 8, 8, 0);
					// The first call ends at the start time and the second gives a relay of one
					// second. Both saves are refused, so closing the dialog leaves only the header
					// and the empty row.
					RelayStep(step, 8, 8, 1);
					Get<Button>(step, "btnClose").PerformClick();
					ScreenHelper.Later(delegate
					{
						rows = steps.RowsCount;
						Get<Button>(editor, "btnCancel").PerformClick();
					});
				});
				ScreenHelper.DoubleClick(steps, 1, 1);
			});
			ScreenHelper.Click(weekly.PatternGrid, 1, 2);

			Assert.Null(_screens.Failure);
			Assert.Equal(2, _screens.Asked);
			Assert.Equal(2, rows);
		}
	}
}
