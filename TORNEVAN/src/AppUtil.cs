using System;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Limits, key names and services shared by all screens.
	/// </summary>
	public class AppUtil
	{
		public const string ApplicationName = "TORNEVAN";

		#region limits
		public const int MaxPatterns = 50;
		public const int MaxPatternSteps = 500;
		public const int MaxStepsInOnePattern = 40;
		public const int PatternNameLen = 16;
		public const int PatternCommentLen = 32;
		public const int T600MaxRelays = 8;
		public const int PatternChimeFields = 6;
		public const int PatternMakeFields = 4;
		public const int PatternEndlessReplayCount = 0;
		public const string PatternDefaultReplayCount = "1";
		public const int PatternDefaultReplayCountInt = 1;

		public static readonly PatternClock MinStartTime = new PatternClock(0, 0, 0);
		public static readonly PatternClock MinEndTime = new PatternClock(0, 0, 0);
		public static readonly PatternClock MaxStartTime = new PatternClock(23, 59, 59);
		public static readonly PatternClock MaxEndTime = new PatternClock(36, 0, 0);
		public static readonly PatternClock MaxRelayStartTime = new PatternClock(23, 59, 58);
		public static readonly PatternClock MinRelayEndTime = new PatternClock(0, 0, 2);
		#endregion

		#region pattern file keys
		public const string PatternChimePlayNum = "CHIMENUM";
		public const string PatternMakePlayNum = "MAKENUM";
		public const string PatternChimeStartTimeKeyFmt = "CHIME{0}START";
		public const string PatternChimeEndTimeKeyFmt = "CHIME{0}END";
		public const string PatternChimePlKeyFmt = "CHIME{0}PL";
		public const string PatternChimeRepKeyFmt = "CHIME{0}REP";
		public const string PatternMakeStartTimeKeyFmt = "MAKE{0}START";
		public const string PatternMakeEndTimeKeyFmt = "MAKE{0}END";
		public const string PatternMakeRYKeyFmt = "MAKE{0}RY";
		public const string ActivationChime = "chime";
		public const string ActivationMake = "RELAY";
		#endregion

		private static ResourceManager _messages = new ResourceManager("TORNEVAN.Messages", typeof(AppUtil).Assembly);
		private static MainForm _mainForm;

		/// <summary>
		/// The text of a message id; anything that is not an id comes back as given.
		/// </summary>
		public static string GetMessage(string id)
		{
			string text = _messages.GetString(id);
			return (text == null) ? id : text;
		}

		public static MainForm GetMainForm()
		{
			return _mainForm;
		}

		internal static void SetMainForm(MainForm mainForm)
		{
			_mainForm = mainForm;
		}

		public static MainForm MDIForm
		{
			get { return _mainForm; }
		}

		public static Project GetActiveProject()
		{
			return _mainForm.GetActiveProject();
		}

		/// <summary>
		/// The one link to the device, kept in the folder the setting DeviceFolder names.
		/// </summary>
		public static Communication GetCommunication()
		{
			if (_communication == null)
			{
				string folder = ConfigurationManager.AppSettings["DeviceFolder"];
				if (folder == null || folder.Length == 0)
					folder = Path.Combine(Path.GetTempPath(), "TORNEVAN-Device");
				_communication = new Communication(folder);
			}
			return _communication;
		}

		private static Communication _communication;

		private static FolderSettings _folderSettings;

		/// <summary>
		/// The program's folders; the chime library is the setting ChimeLib, or ChimeLib in the
		/// user's application data, and is created when missing.
		/// </summary>
		public static FolderSettings GetFolderSettings()
		{
			if (_folderSettings == null)
			{
				_folderSettings = new FolderSettings();
				_folderSettings.ChimeLib = ConfigurationManager.AppSettings["ChimeLib"];
				if (_folderSettings.ChimeLib == null || _folderSettings.ChimeLib.Length == 0)
					_folderSettings.ChimeLib = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName, "ChimeLib");
			}
			Directory.CreateDirectory(_folderSettings.ChimeLib);
			return _folderSettings;
		}

		public static Config GetConfig()
		{
			return new Config();
		}

		/// <summary>
		/// The folders whose sub-folders are drives (mounted media), from the setting DriveFolders.
		/// </summary>
		public static string[] DriveFolders = (ConfigurationManager.AppSettings["DriveFolders"] ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		/// <summary>
		/// The places chimes can be exported to. The first entry, the system drive, is not offered;
		/// then each drive, then the device reached through the device link.
		/// </summary>
		public static System.Collections.ArrayList GetDriveList()
		{
			System.Collections.ArrayList drives = new System.Collections.ArrayList();
			drives.Add(new DriveInfo(Path.GetPathRoot(Environment.CurrentDirectory), ""));
			foreach (string folder in DriveFolders)
			{
				if (Directory.Exists(folder))
				{
					foreach (string drive in Directory.GetDirectories(folder))
						drives.Add(new DriveInfo(drive, Path.GetFileName(drive)));
				}
			}
			drives.Add(new DriveInfo(GetMessage("ID_OC_DEVICE"), ""));
			return drives;
		}

		public static void DoEvents()
		{
			Application.DoEvents();
		}

		/// <summary>
		/// True when every character is a digit.
		/// </summary>
		public static bool IsDigital(string text)
		{
			foreach (char c in text)
			{
				if (!Char.IsDigit(c))
					return false;
			}
			return true;
		}

		/// <summary>
		/// True when the text holds only ASCII and half-width katakana (true for "").
		/// </summary>
		public static bool ASCIIHWKatakana(string text)
		{
			foreach (char c in text)
			{
				if (c > 0x7E && (c < 0xFF61 || c > 0xFF9F))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// A place chimes are exported to: the drive's root folder (or the device's name) and its label.
	/// </summary>
	public class DriveInfo
	{
		public string Letter;
		public string Name;

		public DriveInfo(string letter, string name)
		{
			Letter = letter;
			Name = name;
		}
	}

	public class FolderSettings
	{
		public string ChimeLib;
	}

	/// <summary>
	/// The program's configuration: the serial port of the device link.
	/// </summary>
	public class Config
	{
		public PortSettings GetPortSettings()
		{
			return new PortSettings();
		}
	}
}
