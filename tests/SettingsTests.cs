/*
 * Fills in the settings screen (screen 2) through grids found by their field names, and checks
 * which values survive a project reopen. Results are read from the setup and key files of the
 * reloaded project. Some are also read back from a newly opened screen. Refused entries are
 * answered in advance with Answer and counted by Asked.
 */
using System;
using System.Windows.Forms;
using FileManager;
using SourceGrid2;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The settings screen: relay names, device settings, function keys and external inputs.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		private readonly ScreenHelper _screens = new ScreenHelper();

		public void Dispose()
		{
			_screens.Dispose();
		}

		private Settings Open()
		{
			return (Settings)_screens.OpenScreen(2);
		}

		private static Grid Grid(Settings settings, string name)
		{
			return (Grid)ScreenHelper.Field(settings, name);
		}

		[Fact]
		public void RelayNamesAndDeviceSettingsAreSaved()
		{
			Settings settings = Open();
			Grid relays = Grid(settings, "grdRelayName");
			// Relay rows 1 to 8 take names in column 1.
			for (int relay = 1; relay <= 8; relay++)
				ScreenHelper.Type(relays, relay, 1, "Bell" + relay);
			Grid device = Grid(settings, "grdDevSettings");
			// Device rows 0 to 2 take message texts, which the setup file stores as the bytes 2, 1
			// and 10.
			ScreenHelper.Type(device, 0, 1, AppUtil.GetMessage("ID_CONNECT"));
			ScreenHelper.Type(device, 1, 1, AppUtil.GetMessage("ID_EXEC"));
			ScreenHelper.Type(device, 2, 1, AppUtil.GetMessage("ID_10SEC"));
			Assert.True(settings.IsDirty());

			SetUpFile setup = _screens.Reopen().GetSetUPFile();
			Assert.Equal("Bell8", setup.RY8Name);
			Assert.Equal(new byte[] { 2, 1, 10 }, new[] { setup.LCDBackLightSetting, setup.AutoStartSetting, setup.AmpSyncTime });
			settings = Open();
			Assert.Equal("Bell1", Grid(settings, "grdRelayName")[1, 1].DisplayText);
			Assert.Equal(AppUtil.GetMessage("ID_EXEC"), Grid(settings, "grdDevSettings")[1, 1].DisplayText);
		}

		[Fact]
		public void RelayNamesTheScreenRefusesAreRestored()
		{
			Settings settings = Open();
			Grid relays = Grid(settings, "grdRelayName");
			ScreenHelper.Type(relays, 1, 1, "Bell");
			_screens.Answer(DialogResult.OK);
			ScreenHelper.Type(relays, 1, 1, "");
			ScreenHelper.Type(relays, 1, 1, "Bell12345");
			ScreenHelper.Type(relays, 1, 1, "\uFF21");
			// The single OK answers three refusals: an empty name, a nine-character name and the
			// escaped string. The cell keeps "Bell".
			Assert.Equal(3, _screens.Asked);
			Assert.Equal("Bell", relays[1, 1].DisplayText);
		}

		[Fact]
		public void KeysAndInputsAreSavedForEachType()
		{
			// The pattern and the chime are created and saved first, so the key grids can offer
			// "Morning" and "chime01".
			ScreenHelper.Type(((WeeklySchedule)_screens.OpenScreen(0)).PatternGrid, 1, 0, "Morning");
			ChimesListFile chimes = _screens.Main.GetActiveProject().GetChimesListFile();
			chimes.ChimesList.ModifyValue(" ", "chime01", "bell.wav");
			chimes.Save();
			Assert.True(_screens.Main.SaveProject());
			Settings settings = Open();
			Grid key1 = Grid(settings, "grdFuncKey1");
			// Clicking a row in column 0 picks the key's type: row 0 is saved as PATTERN, row 1 as
			// MAKE and row 2 as CHIME. Key 4 is left alone and saves as NONE.
			ScreenHelper.Click(key1, 0, 0);
			ScreenHelper.Type(key1, 0, 2, AppUtil.GetMessage("ID_PAT_DAY"));
			Grid key2 = Grid(settings, "grdFuncKey2");
			ScreenHelper.Click(key2, 1, 0);
			ScreenHelper.Type(key2, 1, 1, "RELAY 3");
			Assert.Equal("False", key2[3, 0].DisplayText);
			Grid key3 = Grid(settings, "grdFuncKey3");
			ScreenHelper.Click(key3, 2, 0);
			ScreenHelper.Type(key3, 2, 1, "chime01");
			// The volume is not stored in the key file. It goes into playlist section "1", the
			// number that FUNCTION3 refers to.
			ScreenHelper.Type(key3, 2, 2, AppUtil.GetMessage("ID_VOLUME") + "7");
			Grid ext2 = Grid(settings, "grdActivInput2");
			ScreenHelper.Click(ext2, 6, 0);
			Grid ext1 = Grid(settings, "grdActivInput1");
			// Row 6 of external input 2 is saved as TIME and row 3 of input 1 as RELAYSTOP.
			ScreenHelper.Click(ext1, 3, 0);

			INIFile keys = _screens.Reopen().GetKeyFile().Keys;
			Assert.Equal(new[] { "PATTERN", "Morning", "DAY" }, new[] { keys.GetValue("FUNCTION1", "TYPE"), keys.GetValue("FUNCTION1", "PATTERN"), keys.GetValue("FUNCTION1", "MODE") });
			Assert.Equal(new[] { "MAKE", "3" }, new[] { keys.GetValue("FUNCTION2", "TYPE"), keys.GetValue("FUNCTION2", "RY") });
			Assert.Equal(new[] { "CHIME", "1" }, new[] { keys.GetValue("FUNCTION3", "TYPE"), keys.GetValue("FUNCTION3", "PLAYLIST") });
			Assert.Equal("7", _screens.Main.GetActiveProject().GetPlaylistFile().PlayList.GetValue("1", "VOLUME"));
			Assert.Equal("NONE", keys.GetValue("FUNCTION4", "TYPE"));
			Assert.Equal("RELAYSTOP", keys.GetValue("EXT1", "TYPE"));
			Assert.Equal("TIME", keys.GetValue("EXT2", "TYPE"));
			Assert.Null(_screens.Main.GetActiveProject().GetPatternFile().Patterns.GetValue("NOUSE", "Morning"));
			settings = Open();
			Assert.Equal("True", Grid(settings, "grdActivInput2")[6, 0].DisplayText);
			Assert.Equal("RELAY 3", Grid(settings, "grdFuncKey2")[1, 1].DisplayText);
		}

		[Fact]
		public void AChimeKeyLeftAtItsFirstChimeIsSavedAndShownAgain()
		{
			Settings settings = Open();
			// Key 1 is set to the chime type and left at the first chime. It saves as playlist "1"
			// without any message, since Asked stays 0.
			ScreenHelper.Click(Grid(settings, "grdFuncKey1"), 2, 0);
			Grid key3 = Grid(settings, "grdFuncKey3");
			ScreenHelper.Click(key3, 2, 0);
			ScreenHelper.Type(key3, 2, 1, "chime02");
			_screens.Answer(DialogResult.OK);

			INIFile keys = _screens.Reopen().GetKeyFile().Keys;
			Assert.Equal(new[] { "CHIME", "1" }, new[] { keys.GetValue("FUNCTION1", "TYPE"), keys.GetValue("FUNCTION1", "PLAYLIST") });
			Assert.Equal("chime02", Grid(Open(), "grdFuncKey3")[2, 1].DisplayText);
			Assert.Equal(0, _screens.Asked);
		}
	}
}
