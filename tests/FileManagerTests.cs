/*
 * Exercises the project classes without any screen. A project is created from the Default template
 * folder beside the test binaries, then opened, saved as and closed, and each work file is read
 * back after a save. Every test gets its own GUID-named temp folder, removed with its contents in
 * Dispose. The INIFile, SetUpFile and PortSettings tests cover the rules underneath: category and
 * key order, refusal of duplicates, relay names cut to their field, and COM port naming.
 */
using System;
using System.Collections;
using System.IO;
using FileManager;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The project and its work files as the program drives them, through 001's own classes.
	/// </summary>
	public class FileManagerTests : IDisposable
	{
		private readonly string _dir;
		private readonly string _template;

		public FileManagerTests()
		{
			// The GUID keeps each test's folder distinct, so leftovers from one run never collide
			// with another.
			_dir = Path.Combine(Path.GetTempPath(), "tornevan-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_dir);
			// Create builds projects from these files. Two tests also copy SETUP.INF or the whole
			// file list from this folder.
			_template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default");
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		private PAT600Project NewProject(string name)
		{
			PAT600Project project = new PAT600Project();
			// Create makes the folder <dir>\<name> holding <name>.prj, the path the later Open
			// calls use.
			Assert.True(project.Create(name, _dir, _template));
			return project;
		}

		[Fact]
		public void CreateOpenSaveAsAndCloseAProject()
		{
			PAT600Project created = NewProject("Demo");
			created.GetPatternFile().Patterns.AddValue("Morning", "Plays", "1");
			// Saved before Close so the reopened project can read the value back.
			Assert.True(created.GetPatternFile().Save());
			Assert.True(created.Close());

			string prj = Path.Combine(_dir, "Demo", "Demo.prj");
			PAT600Project opened = new PAT600Project();
			Assert.True(opened.Open(prj));
			Assert.Equal("Demo", opened.GetProjectFile().ProjectName);
			Assert.Equal("1", opened.GetPatternFile().Patterns.GetValue("Morning", "Plays"));
			// Settings nobody changed come from the template, where relay 1 is named Relay1.
			Assert.Equal("Relay1", opened.GetSetUPFile().RY1Name);

			// SaveAs renames the project and moves its path to <dir>\Copy, and the copy keeps the
			// pattern saved earlier.
			Assert.True(opened.SaveAs("Copy", _dir));
			Assert.Equal("Copy", opened.GetProjectFile().ProjectName);
			Assert.Equal(Path.Combine(_dir, "Copy"), opened.GetProjectFile().ProjectPath);
			Assert.True(opened.Close());
			PAT600Project copy = new PAT600Project();
			Assert.True(copy.Open(Path.Combine(_dir, "Copy", "Copy.prj")));
			Assert.Equal("1", copy.GetPatternFile().Patterns.GetValue("Morning", "Plays"));
			// GetPatternNames lists the pattern file's categories, here only Morning.
			Assert.Equal(new ArrayList { "Morning" }, copy.GetPatternFile().GetPatternNames());
			Assert.True(copy.Close());
		}

		[Fact]
		public void ClosingDoesNotWriteTheSetupFile()
		{
			// Closing a project that was never created or opened still reports success.
			Assert.True(new PAT600Project().Close());
			PAT600Project project = NewProject("Demo");
			// Changed in memory only. Close does not save SETUP.INF, so the reopened project still
			// has the template name.
			project.GetSetUPFile().RY1Name = "Unsaved";
			Assert.True(project.Close());
			PAT600Project opened = new PAT600Project();
			opened.Open(Path.Combine(_dir, "Demo", "Demo.prj"));
			Assert.Equal("Relay1", opened.GetSetUPFile().RY1Name);
		}

		[Fact]
		public void WorkFilesRoundTrip()
		{
			PAT600Project project = NewProject("Demo");
			// Each work file is changed through its own API and saved on its own. The project is
			// then reopened to read everything back from disk.
			project.GetScheduleFile().Schedule.ModifyValue("ROOT", "MONDAY", "Morning");
			// chime07 with ID5 is stored in the playlist under category 7 with a Volume of 5, as
			// read back below.
			project.GetPlaylistFile().SetPLVolumeSettings("chime07", "ID5");
			// A chime key keeps only the number: chime07 reads back as plist 07.
			project.GetKeyFile().SetKeySettings("FUNCTION1", FileManagerUtil.Chimes, "", "", "chime07", "", "");
			project.GetKeyFile().SetKeySettings("EXT2", FileManagerUtil.Patterns, "Morning", "DAY", "", "", "");
			project.GetPatternCommentFile().CommentLst.AddValue("COMMENTS", "Morning", "wake up");
			project.GetYearFile().Year.ModifyValue("YEAR", "YEAR", "2027");
			project.GetChimesListFile().ChimesList.ModifyValue(" ", "chime01", "bell");
			// The chime list uses a single space as both category and key, and the file must keep
			// it.
			project.GetChimesListFile().ChimesList.ModifyValue(" ", " ", "1");
			SetUpFile setup = project.GetSetUPFile();
			setup.AmpSyncTime = 10;
			setup.RY8Name = "Gate";
			Assert.True(project.GetScheduleFile().Save());
			Assert.True(project.GetPlaylistFile().Save());
			Assert.True(project.GetKeyFile().Save());
			Assert.True(project.GetPatternCommentFile().Save());
			Assert.True(project.GetYearFile().Save());
			Assert.True(project.GetChimesListFile().Save());
			Assert.True(setup.Save());
			project.Close();

			PAT600Project opened = new PAT600Project();
			opened.Open(Path.Combine(_dir, "Demo", "Demo.prj"));
			Assert.Equal("Morning", opened.GetScheduleFile().Schedule.GetValue("ROOT", "MONDAY"));
			// TUESDAY reads as an empty string, not null. GetValue gives null only for a missing
			// key, as the INI test shows.
			Assert.Equal("", opened.GetScheduleFile().Schedule.GetValue("ROOT", "TUESDAY"));
			Assert.Equal("5", opened.GetPlaylistFile().PlayList.GetValue("7", FileManagerUtil.Volume));
			string typ = null, pattern = null, patStop = null, mode = null, plist = null, chimeStop = null, relay = null, relayStop = null, time = null;
			// The same nine ref variables are reused for EXT2 below, so each assertion reads the
			// latest call's output.
			Assert.True(opened.GetKeyFile().ReadKeySettings("FUNCTION1", ref typ, ref pattern, ref patStop, ref mode, ref plist, ref chimeStop, ref relay, ref relayStop, ref time));
			Assert.Equal(FileManagerUtil.Chimes, typ);
			Assert.Equal("07", plist);
			opened.GetKeyFile().ReadKeySettings("EXT2", ref typ, ref pattern, ref patStop, ref mode, ref plist, ref chimeStop, ref relay, ref relayStop, ref time);
			Assert.Equal("Morning", pattern);
			Assert.Equal("DAY", mode);
			Assert.Equal("wake up", opened.GetPatternCommentFile().CommentLst.GetValue("COMMENTS", "Morning"));
			Assert.Equal("2027", opened.GetYearFile().Year.GetValue("YEAR", "YEAR"));
			Assert.Equal("1", opened.GetChimesListFile().ChimesList.GetValue(" ", " "));
			Assert.Equal("bell", opened.GetChimesListFile().ChimesList.GetValue(" ", "chime01"));
			Assert.Equal(10, opened.GetSetUPFile().AmpSyncTime);
			Assert.Equal("Gate", opened.GetSetUPFile().RY8Name);
			// Relays left alone keep their template names after setup.Save.
			Assert.Equal("Relay7", opened.GetSetUPFile().RY7Name);
		}

		[Fact]
		public void WorkFilesSavedAsAfterTheProjectIsClosedAreWrittenUnderTheNewNames()
		{
			PAT600Project project = NewProject("Demo");
			project.GetKeyFile().SetKeySettings("FUNCTION1", FileManagerUtil.Chimes, "", "", "chime07", "", "");
			project.GetScheduleFile().Schedule.ModifyValue("ROOT", "MONDAY", "Morning");
			project.GetYearFile().Year.ModifyValue("YEAR", "YEAR", "2027");
			// Closed first: the work file objects stay usable afterwards, and SaveAs still writes
			// their contents to the new paths.
			Assert.True(project.Close());
			string copy = Path.Combine(_dir, "Copy");
			Directory.CreateDirectory(copy);
			Assert.True(project.GetKeyFile().SaveAs(Path.Combine(copy, "DEFAULT.KEY")));
			Assert.True(project.GetScheduleFile().SaveAs(Path.Combine(copy, "DEFAULT.SCH")));
			Assert.True(project.GetYearFile().SaveAs(Path.Combine(copy, "YEAR.INF")));
			Assert.True(project.GetPatternFile().SaveAs(Path.Combine(copy, "DEFAULT.PAT")));
			Assert.True(project.GetPlaylistFile().SaveAs(Path.Combine(copy, "DEFAULT.PL")));
			Assert.True(project.GetPatternCommentFile().SaveAs(Path.Combine(copy, "COMMENT.LST")));
			// Exactly the six files named above are written, and the contents include the values
			// set before Close.
			Assert.Equal(6, Directory.GetFiles(copy).Length);
			Assert.Contains("TYPE=CHIME", File.ReadAllText(Path.Combine(copy, "DEFAULT.KEY")));
			Assert.Contains("MONDAY=Morning", File.ReadAllText(Path.Combine(copy, "DEFAULT.SCH")));
			Assert.Contains("YEAR=2027", File.ReadAllText(Path.Combine(copy, "YEAR.INF")));
		}

		[Fact]
		public void ExportAndImportPathsUseTheDriveLayout()
		{
			PAT600Project project = NewProject("Demo");
			string folder = project.GetProjectFile().ProjectPath;
			// Three FPath pairs map project files to a drive root. Entries 0 and 2 come from
			// SCHEDULE.INF and SETUP.INF, and entry 1 lands at SCR\KEYCONF.INF.
			ArrayList export = project.GetExportPath(@"E:\");
			Assert.Equal(3, export.Count);
			Assert.Equal(folder + @"\SCHEDULE.INF", ((FPath)export[0]).sourcePath);
			Assert.Equal(@"E:\SCR\KEYCONF.INF", ((FPath)export[1]).destPath);
			Assert.Equal(folder + @"\SETUP.INF", ((FPath)export[2]).sourcePath);
			Assert.Equal(@"E:\SETUP\SETUP.INF", ((FPath)export[2]).destPath);
			// GetImportPath mirrors the export: the drive's SCR\SCHEDULE.INF is the first source,
			// and the project's SETUP.INF is the third target.
			ArrayList import = project.GetImportPath(@"E:\");
			Assert.Equal(@"E:\SCR\SCHEDULE.INF", ((FPath)import[0]).sourcePath);
			Assert.Equal(folder + @"\SETUP.INF", ((FPath)import[2]).destPath);
		}

		[Fact]
		public void IniKeepsOrderAndNamesAndRefusesDuplicates()
		{
			INIFile ini = new INIFile();
			Assert.True(ini.AddCategory("Zulu"));
			// A repeated category or key is refused with false, and the first value stays.
			Assert.False(ini.AddCategory("Zulu"));
			Assert.True(ini.AddValue("Zulu", "b", "2"));
			Assert.True(ini.AddValue("Zulu", "a", "1"));
			Assert.False(ini.AddValue("Zulu", "a", "9"));
			// A single space is a valid category and key.
			Assert.True(ini.AddValue(" ", " ", "99"));
			Assert.True(ini.AddValue("Alpha", "\uFF76\uFF88", "\uFF8A"));
			// Renaming keeps position: Yankee stays first in the file, and c stays before a.
			Assert.True(ini.RenameCategory("Zulu", "Yankee"));
			Assert.False(ini.RenameCategory("Missing", "Other"));
			Assert.True(ini.RenameKey("Yankee", "b", "c"));
			// Modify and delete on a missing key return false and add nothing.
			Assert.False(ini.ModifyValue("Yankee", "missing", "x"));
			Assert.False(ini.DeleteValue("Yankee", "missing"));

			string file = Path.Combine(_dir, "t.ini");
			Assert.True(INIFile.WriteIni(ini, file));
			INIFile read = INIFile.ReadIni(file);
			// Categories come back in insertion order, not sorted.
			Assert.Equal(new string[] { "Yankee", " ", "Alpha" }, read.GetCategories());
			Assert.Equal(new string[] { "c", "a" }, read.GetKeys("Yankee"));
			Assert.Equal("99", read.GetValue(" ", " "));
			Assert.Equal("\uFF8A", read.GetValue("Alpha", "\uFF76\uFF88"));
			// A missing key or category gives null, unlike a present key with an empty value.
			Assert.Null(read.GetValue("Alpha", "none"));
			Assert.Null(read.GetKeys("none"));
			Assert.Contains((byte)0xB6, File.ReadAllBytes(file));
		}

		[Fact]
		public void RelayNamesAreCutToTheirFieldInOneByteKatakana()
		{
			string file = Path.Combine(_dir, "SETUP.INF");
			File.Copy(Path.Combine(_template, "SETUP.INF"), file);
			SetUpFile setup = new SetUpFile();
			setup.Open(file);
			// Twenty letters, A to T, are written, and only the first fifteen, A to O, come back
			// after Refresh.
			setup.RY1Name = "ABCDEFGHIJKLMNOPQRST";
			setup.RY2Name = "\uFF76\uFF88\uFF8A\uFF76\uFF88\uFF8A";
			Assert.True(setup.Save());
			Assert.Equal(139, new FileInfo(file).Length);
			// Refresh rereads the file, so the names below are what was actually stored.
			setup.Refresh();
			Assert.Equal("ABCDEFGHIJKLMNO", setup.RY1Name);
			// Six half-width katakana fit whole.
			Assert.Equal("\uFF76\uFF88\uFF8A\uFF76\uFF88\uFF8A", setup.RY2Name);
		}

		[Fact]
		public void SerialPortsAreListedUnderComNames()
		{
			int devices = 0;
			foreach (string pattern in new string[] { "ttyS*", "ttyUSB*", "ttyACM*" })
				devices += Directory.GetFiles("/dev", pattern).Length;
			ArrayList ports = PortSettings.QueryCOMPorts();
			Assert.Equal(devices, ports.Count);
			for (int i = 0; i < ports.Count; i++)
				Assert.Equal("COM" + (i + 1), ports[i]);
		}

		[Fact]
		public void AMissingTemplateIsRefusedWithItsMessage()
		{
			string template = Path.Combine(_dir, "template");
			Directory.CreateDirectory(template);
			foreach (string file in Directory.GetFiles(_template))
				File.Copy(file, Path.Combine(template, Path.GetFileName(file)));
			// DEFAULT.KEY is removed from a full copy of the template, so Create fails on exactly
			// that file.
			File.Delete(Path.Combine(template, "DEFAULT.KEY"));
			FileException ex = Assert.Throws<FileException>(() => new PAT600Project().Create("Demo", _dir, template));
			// The exception carries the looked-up text for ID_KEY_FILE_NOT_FOUND, and the next
			// check confirms it is not the bare ID.
			Assert.Equal(FileManagerUtil.GetMessage("ID_KEY_FILE_NOT_FOUND"), ex.Message);
			Assert.NotEqual("ID_KEY_FILE_NOT_FOUND", ex.Message);
			// A failed Create leaves no project folder behind.
			Assert.False(Directory.Exists(Path.Combine(_dir, "Demo")));
		}
	}
}
