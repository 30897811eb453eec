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
		/// The link to the device, kept in the folder the setting DeviceFolder names.
		/// </summary>
		public static Communication GetCommunication()
		{
			string folder = ConfigurationManager.AppSettings["DeviceFolder"];
			if (folder == null || folder.Length == 0)
				folder = Path.Combine(Path.GetTempPath(), "TORNEVAN-Device");
			return new Communication(folder);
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
}
