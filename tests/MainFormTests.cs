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
		/// <summary>
		/// The main window with the save question answered.
		/// </summary>
		private class AnsweredMainForm : MainForm
		{
			public DialogResult Answer = DialogResult.No;
			public int Asked;

			protected override DialogResult AskSaveChanges()
			{
				Asked++;
				return Answer;
			}
		}

		private readonly string _dir;
		private readonly AnsweredMainForm _form;

		public MainFormTests()
		{
			_dir = Path.Combine(Path.GetTempPath(), "tornevan-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_dir);
			MainForm.ExeInstalledDir = AppDomain.CurrentDomain.BaseDirectory;
			_form = new AnsweredMainForm();
		}

		public void Dispose()
		{
			_form.Dispose();
			Directory.Delete(_dir, true);
		}

		[Fact]
		public void NewOpenSaveAsAndCloseAProject()
		{
			Assert.True(_form.NewProject(Path.Combine(_dir, "Demo.prj")));
			Assert.True(MainForm.isNewProject);
			Assert.True(File.Exists(Path.Combine(_dir, "Demo", "Demo.prj")));
			Assert.Same(_form.GetActiveProject(), AppUtil.GetActiveProject());
			_form.GetActiveProject().GetPatternFile().Patterns.AddValue("Morning", "CHIMENUM", "0");
			_form.GetActiveProject().GetPatternFile().Save();

			_form.HasProjectChanged = true;
			_form.Answer = DialogResult.Cancel;
			Assert.False(_form.CloseProject());
			Assert.NotNull(_form.GetActiveProject());
			_form.Answer = DialogResult.No;
			Assert.True(_form.CloseProject());
			Assert.Equal(2, _form.Asked);
			Assert.Null(_form.GetActiveProject());

			Assert.True(_form.OpenProject(Path.Combine(_dir, "Demo", "Demo.prj")));
			Assert.False(MainForm.isNewProject);
			Assert.True(_form.SaveProjectAs(Path.Combine(_dir, "Copy.prj")));
			Assert.Equal("Copy", _form.GetActiveProject().GetProjectFile().ProjectName);
			Assert.Equal("0", _form.GetActiveProject().GetPatternFile().Patterns.GetValue("Morning", "CHIMENUM"));
			Assert.True(_form.CloseProject());
			Assert.Equal(2, _form.Asked);
		}

		[Fact]
		public void ExportAndImportThroughADriveFolder()
		{
			_form.NewProject(Path.Combine(_dir, "Demo.prj"));
			Project project = _form.GetActiveProject();
			project.GetPatternFile().Patterns.AddValue("Morning", "CHIMENUM", "1");
			project.GetPatternFile().Save();
			string drive = Path.Combine(_dir, "drive");

			Assert.True(_form.Transfer(drive, true));
			Assert.True(File.Exists(Path.Combine(drive, "SCR", "SCHEDULE.INF")));
			Assert.True(File.Exists(Path.Combine(drive, "SCR", "KEYCONF.INF")));
			Assert.True(File.Exists(Path.Combine(drive, "SETUP", "SETUP.INF")));

			project.GetPatternFile().Patterns.DeleteCategory("Morning");
			project.GetPatternFile().Save();
			Assert.True(_form.Transfer(drive, false));
			Assert.Equal("1", _form.GetActiveProject().GetPatternFile().Patterns.GetValue("Morning", "CHIMENUM"));
		}

		[Fact]
		public void ConversionRefusesAMissingScript()
		{
			_form.NewProject(Path.Combine(_dir, "Demo.prj"));
			File.Delete(Path.Combine(_dir, "Demo", "DEFAULT.KEY"));
			string errMsg = "";
			Assert.False(_form.GetActiveProject().Scr2Bin(ref errMsg));
			Assert.Equal(FileManagerUtil.GetMessage("ID_PRJ_KEYFILE_NOTFOUND"), errMsg);
		}
	}
}
