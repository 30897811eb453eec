/*
 * Drives the OriginalChime screen through its grids, menus, buttons and drive tiles, then checks
 * the chime library folder, the drive's CHIME folder and the project's chime list. Each test gets
 * a fresh ScreenHelper workspace. The constructor points the chime library at its lib folder and
 * the drive roots at a media folder holding only USB1. WAV files are written on the fly and
 * imported through the library grid's last row and the browse menu. The message pump runs after
 * every click so the screen's handlers finish before the assertions read the result.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Framework.Controls.ControlListView;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The original chime screen: the chime library, the device chime list and the export.
	/// </summary>
	public class ChimeTests : IDisposable
	{
		private readonly ScreenHelper _screens = new ScreenHelper();
		private readonly string _library;
		private readonly string _drive;

		public ChimeTests()
		{
			_library = Path.Combine(_screens.Dir, "lib");
			// Set before Open, in the shared folder settings;
			// ExportIsRefusedWithNoDriveOrIntoTheLibrary changes it later to make the library and
			// the target folder the same.
			AppUtil.GetFolderSettings().ChimeLib = _library;
			_drive = Path.Combine(_screens.Dir, "media", "USB1");
			Directory.CreateDirectory(_drive);
			// With one media root holding only USB1, the drive tile that Drive clicks by default
			// is the folder the export assertions look in.
			AppUtil.DriveFolders = new string[] { Path.Combine(_screens.Dir, "media") };
		}

		public void Dispose()
		{
			_screens.Dispose();
		}

		private string Wav(string name, int rate, short channels)
		{
			return Wav(_screens.Dir, name, rate, channels);
		}

		/// <summary>
		/// A 16-bit WAV file of half a second.
		/// </summary>
		internal static string Wav(string folder, string name, int rate, short channels)
		{
			string path = Path.Combine(folder, name);
			// Data bytes for half a second of 16-bit samples: rate/2 frames times channels times
			// 2. For example, 44100 Hz mono gives 22050*1*2 = 44100, and 22050 Hz stereo gives
			// 11025*2*2 = 44100.
			int bytes = rate / 2 * channels * 2;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				// PCM RIFF header: the RIFF size counts the 36 header bytes after it plus the
				// data.
				w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVEfmt ".ToCharArray());
				// fmt chunk of length 16, format 1 (PCM), channels, sample rate, then byte rate =
				// rate * channels * 2.
				w.Write(16); w.Write((short)1); w.Write(channels); w.Write(rate); w.Write(rate * channels * 2);
				// Block align is two bytes per channel at 16 bits per sample; the data chunk
				// length is followed by silent samples.
				w.Write((short)(channels * 2)); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(bytes);
				w.Write(new byte[bytes]);
			}
			return path;
		}

		private OriginalChime Open()
		{
			return (OriginalChime)_screens.OpenScreen(3);
		}

		private static Grid Grid(OriginalChime chime, string name)
		{
			return (Grid)ScreenHelper.Field(chime, name);
		}

		private void Import(OriginalChime chime, string wav)
		{
			// Clicks the last library row before the file dialog answer is queued and the browse
			// menu is fired.
			ScreenHelper.Click(Grid(chime, "grdOriginalChimeGrid"), Grid(chime, "grdOriginalChimeGrid").RowsCount - 1, 1);
			_screens.FileDialog(wav);
			((MenuItem)ScreenHelper.Field(chime, "mnuBrowse")).PerformClick();
			ScreenHelper.Pump();
		}

		private void Click(OriginalChime chime, string button)
		{
			((Button)ScreenHelper.Field(chime, button)).PerformClick();
			ScreenHelper.Pump();
		}

		private void AnswerNext(DialogResult answer)
		{
			// Goes through _screens.When, so the answer applies to a MessageBoxEx shown later in
			// the flow.
			_screens.When<MessageBoxEx>(delegate(MessageBoxEx box) { box.DialogResult = answer; });
		}

		[Fact]
		public void ImportSelectSaveAndExportToADrive()
		{
			OriginalChime chime = Open();
			Import(chime, Wav("bell.wav", 44100, 1));
			Import(chime, Wav("gong.wav", 22050, 2));
			Import(chime, Wav("bad.wav", 8000, 1));
			Grid library = Grid(chime, "grdOriginalChimeGrid");
			// Names appear without their extension. The 8000 Hz file leaves row 3 empty and is
			// never copied into the library.
			Assert.Equal(new[] { "bell", "gong", "" }, new[] { library[1, 1].DisplayText, library[2, 1].DisplayText, library[3, 1].DisplayText });
			Assert.False(File.Exists(Path.Combine(_library, "bad.wav")));

			Drive(chime);
			Grid device = Grid(chime, "grdDeviceChimeGrid");
			// Picks gong in the library and slot 3 on the device. btnSelect then places it there
			// and marks the screen dirty.
			ScreenHelper.Click(library, 2, 1);
			ScreenHelper.Click(device, 3, 1);
			Click(chime, "btnSelect");
			Assert.Equal("gong", device[3, 1].DisplayText);
			Assert.True(chime.IsDirty());

			_screens.Answer(DialogResult.Yes);
			Click(chime, "btnExport");
			// Slot 3 is written as CH000030.jav, the slot number times ten in six digits. The
			// project's chime list records it under category " " and key chime03.
			Assert.True(File.Exists(Path.Combine(_drive, "CHIME", "CH000030.jav")));
			Assert.Equal("gong", _screens.Main.GetActiveProject().GetChimesListFile().ChimesList.GetValue(" ", "chime03"));
			Assert.Equal("gong", Grid(chime, "grdDeviceChimeGrid")[3, 1].DisplayText);

			ScreenHelper.Click(Grid(chime, "grdDeviceChimeGrid"), 3, 1);
			// Deleting a device slot asks for confirmation; Yes clears the row and removes the
			// file from the drive.
			AnswerNext(DialogResult.Yes);
			((MenuItem)ScreenHelper.Field(chime, "mnuDeviceChimeDelete")).PerformClick();
			ScreenHelper.Pump();
			Assert.Equal("", Grid(chime, "grdDeviceChimeGrid")[3, 1].DisplayText);
			Assert.False(File.Exists(Path.Combine(_drive, "CHIME", "CH000030.jav")));
		}

		[Fact]
		public void ExportToTheDeviceAndDeleteFromTheLibrary()
		{
			OriginalChime chime = Open();
			Import(chime, Wav("bell.wav", 44100, 1));
			Grid library = Grid(chime, "grdOriginalChimeGrid");
			ScreenHelper.Click(library, 1, 1);
			// Tile 1 is the device tile after the drive. Exporting there writes into a
			// TORNEVAN-Device folder under the temp path, and the file is deleted so later runs
			// start without it.
			Drive(chime, 1);
			ScreenHelper.Click(Grid(chime, "grdDeviceChimeGrid"), 1, 1);
			Click(chime, "btnSelect");
			_screens.Answer(DialogResult.Yes);
			Click(chime, "btnExport");
			string sent = Path.Combine(Path.GetTempPath(), "TORNEVAN-Device", "CH000010.jav");
			Assert.True(File.Exists(sent));
			File.Delete(sent);

			Import(chime, Wav("gong.wav", 22050, 2));
			ScreenHelper.Click(library, 1, 1);
			library.Rows[2].Select = true;
			// Rows 1 and 2 are both selected. The handler answers this box Yes and sets No for the
			// next one, so bell is deleted and gong stays.
			_screens.When<MessageBoxEx>(delegate(MessageBoxEx box)
			{
				AnswerNext(DialogResult.No);
				box.DialogResult = DialogResult.Yes;
			});
			((MenuItem)ScreenHelper.Field(chime, "mnuDelete")).PerformClick();
			ScreenHelper.Pump();
			Assert.False(File.Exists(Path.Combine(_library, "bell.wav")));
			Assert.True(File.Exists(Path.Combine(_library, "gong.wav")));
			// After the delete, gong moves up to row 1 and row 2 is empty.
			Assert.Equal(new[] { "gong", "" }, new[] { library[1, 1].DisplayText, library[2, 1].DisplayText });
		}

		private static System.Collections.Generic.IEnumerable<object> Log(OriginalChime chime)
		{
			return System.Linq.Enumerable.Cast<object>(((ListBox)ScreenHelper.Field(chime, "lstLog")).Items);
		}

		/// <summary>
		/// Clicks a tile: the drive's, the first one, or the device's after it.
		/// </summary>
		private static void Drive(OriginalChime chime, int tile = 0)
		{
			ControlListView tiles = (ControlListView)ScreenHelper.Field(chime, "driveTiles");
			// Aims 5 pixels inside the given tile. Each tile follows a vertical spacing, so tile 0
			// starts at VerticleSpacing and tile 1 at 2*VerticleSpacing + ItemHeight.
			ScreenHelper.Raise(tiles, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, tiles.HorizontalSpacing + 5, (tile + 1) * tiles.VerticleSpacing + tile * tiles.ItemHeight + 5, 0));
			ScreenHelper.Pump();
		}

		[Fact]
		public void TheDrivesChimeListIsShownAndKeptAfterReopening()
		{
			OriginalChime chime = Open();
			Import(chime, Wav("gong.wav", 22050, 2));
			ScreenHelper.Click(Grid(chime, "grdOriginalChimeGrid"), 1, 1);
			ScreenHelper.Click(Grid(chime, "grdDeviceChimeGrid"), 3, 1);
			Click(chime, "btnSelect");
			_screens.Answer(DialogResult.Yes);
			Click(chime, "btnExport");

			// Reopen reloads the project, so the slot shown by the new screen comes from the saved
			// chime list.
			_screens.Reopen();
			Assert.Equal("gong", Grid(Open(), "grdDeviceChimeGrid")[3, 1].DisplayText);
			Assert.Equal("gong", _screens.Reopen().GetChimesListFile().ChimesList.GetValue(" ", "chime03"));
		}

		[Fact]
		public void PlayASlotOfTheDrive()
		{
			Directory.CreateDirectory(Path.Combine(_drive, "CHIME"));
			File.Copy(Wav("bell.wav", 44100, 1), Path.Combine(_drive, "CHIME", "CH000010.jav"));
			OriginalChime chime = Open();
			Drive(chime);
			ScreenHelper.Click(Grid(chime, "grdDeviceChimeGrid"), 1, 1);
			string log = ErrorLogger.ErrorLog.LogFile;
			// Playing is judged only by the error log: its size before and after the click must
			// match, counting 0 when no log exists.
			long before = File.Exists(log) ? new FileInfo(log).Length : 0;
			Click(chime, "m_playButton");
			Assert.Equal(before, File.Exists(log) ? new FileInfo(log).Length : 0);
		}

		[Fact]
		public void OnlyFilesNamedForASlotAreListed()
		{
			string folder = Path.Combine(_drive, "CHIME");
			Directory.CreateDirectory(folder);
			// Only CH000120 should be listed. The others have a letter, a last digit other than 0,
			// slot 0, seven digits, or another prefix.
			foreach (string name in new[] { "CH000120.jav", "CH0001A0.jav", "CH000131.jav", "CH000000.jav", "CH0000140.jav", "XX000150.jav" })
				File.WriteAllText(Path.Combine(folder, name), "");
			OriginalChime chime = Open();
			Drive(chime);
			Grid device = Grid(chime, "grdDeviceChimeGrid");
			// Slot 12 shows the name without its extension, and every other slot from 1 to 99
			// stays empty.
			for (int slot = 1; slot < 100; slot++)
				Assert.Equal(slot == 12 ? "CH000120" : "", device[slot, 1].DisplayText);
		}

		[Fact]
		public void ExportIsRefusedWithNoDriveOrIntoTheLibrary()
		{
			OriginalChime chime = Open();
			// Answers the OK box that each refusal shows; the refusal text is then looked for in
			// lstLog.
			_screens.Answer(DialogResult.OK);
			((ControlListView)ScreenHelper.Field(chime, "driveTiles"))[0].Selected = false;
			// With the drive tile deselected there is no target, so export logs MSG_OC_NO_DEVICE.
			Click(chime, "btnExport");
			Assert.Contains((object)AppUtil.GetMessage("MSG_OC_NO_DEVICE"), Log(chime));

			Drive(chime);
			AppUtil.GetFolderSettings().ChimeLib = _drive + "\\CHIME";
			Click(chime, "btnExport");
			Assert.Contains((object)AppUtil.GetMessage("MSG_OC_DRIVE_SAME"), Log(chime));
		}
	}
}
