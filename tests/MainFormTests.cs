/*
 * Runs project management and transfer through MainForm's own methods. ScreenHelper supplies the
 * main window, a Demo project it has already created, and scripted answers to message boxes. It
 * also counts how many prompts were answered.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FileManager;
using Xunit;

// The program keeps its main window and project in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORNEVAN.Tests
{
	/// <summary>
	/// Project management and transfer as the main window runs them.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		private readonly ScreenHelper _screens = new ScreenHelper();
		private readonly MainForm _form;
		private readonly string _dir;

		public MainFormTests()
		{
			_form = _screens.Main;
			_dir = _screens.Dir;
		}

		public void Dispose()
		{
			_screens.Dispose();
		}

		[Fact]
		public void NewOpenSaveAsAndCloseAProject()
		{
			// Each test starts with a newly created Demo project, the same one AppUtil reports.
			Assert.True(MainForm.isNewProject);
			Assert.True(File.Exists(Path.Combine(_dir, "Demo", "Demo.prj")));
			Assert.Same(_form.GetActiveProject(), AppUtil.GetActiveProject());
			_form.GetActiveProject().GetPatternFile().Patterns.AddValue("Morning", "CHIMENUM", "0");
			_form.GetActiveProject().GetPatternFile().Save();

			// Marking the project changed makes CloseProject ask. Cancel keeps the project open
			// and returns false; No closes it.
			_form.HasProjectChanged = true;
			_screens.Answer(DialogResult.Cancel);
			Assert.False(_form.CloseProject());
			Assert.NotNull(_form.GetActiveProject());
			_screens.Answer(DialogResult.No);
			Assert.True(_form.CloseProject());
			// Two prompts so far, one per close attempt.
			Assert.Equal(2, _screens.Asked);
			Assert.Null(_form.GetActiveProject());

			Assert.True(_form.OpenProject(Path.Combine(_dir, "Demo", "Demo.prj")));
			Assert.False(MainForm.isNewProject);
			// Saving as Copy.prj renames the project to Copy and carries the saved pattern over.
			Assert.True(_form.SaveProjectAs(Path.Combine(_dir, "Copy.prj")));
			Assert.Equal("Copy", _form.GetActiveProject().GetProjectFile().ProjectName);
			Assert.Equal("0", _form.GetActiveProject().GetPatternFile().Patterns.GetValue("Morning", "CHIMENUM"));
			Assert.True(_form.CloseProject());
			// Still two: the project opened and saved as Copy closes without asking.
			Assert.Equal(2, _screens.Asked);
		}

		[Fact]
		public void ExportAndImportThroughADriveFolder()
		{
			Project project = _form.GetActiveProject();
			project.GetPatternFile().Patterns.AddValue("Morning", "CHIMENUM", "1");
			project.GetPatternFile().Save();
			string drive = Path.Combine(_dir, "drive");

			// true exports the project files into the drive folder's SCR and SETUP layout.
			Assert.True(_form.Transfer(drive, true));
			Assert.True(File.Exists(Path.Combine(drive, "SCR", "SCHEDULE.INF")));
			Assert.True(File.Exists(Path.Combine(drive, "SCR", "KEYCONF.INF")));
			Assert.True(File.Exists(Path.Combine(drive, "SETUP", "SETUP.INF")));

			project.GetPatternFile().Patterns.DeleteCategory("Morning");
			project.GetPatternFile().Save();
			// false imports from the drive folder, bringing back the Morning pattern deleted
			// above.
			Assert.True(_form.Transfer(drive, false));
			Assert.Equal("1", _form.GetActiveProject().GetPatternFile().Patterns.GetValue("Morning", "CHIMENUM"));
		}

		[Fact]
		public void ConversionRefusesAMissingScript()
		{
			// Without DEFAULT.KEY, Scr2Bin returns false and sets errMsg to the
			// ID_PRJ_KEYFILE_NOTFOUND message.
			File.Delete(Path.Combine(_dir, "Demo", "DEFAULT.KEY"));
			string errMsg = "";
			Assert.False(_form.GetActiveProject().Scr2Bin(ref errMsg));
			Assert.Equal(FileManagerUtil.GetMessage("ID_PRJ_KEYFILE_NOTFOUND"), errMsg);
		}
	}
}
