using System;
using System.Resources;
using System.Text;

namespace FileManager
{
	/// <summary>
	/// Names, sizes and defaults shared by the work files, and the texts of this library.
	/// </summary>
	public class FileManagerUtil
	{
		#region work files
		public const string DefSetupFileName      = "SETUP.INF";
		public const string DefPatternFileName    = "DEFAULT.PAT";
		public const string DefPlayListFileName   = "DEFAULT.PL";
		public const string DefKeyFileName        = "DEFAULT.KEY";
		public const string DefChimesListFileName = "CHIMES.LST";
		public const string DefScheduleFileName   = "DEFAULT.SCH";
		public const string DefCommentFileName    = "DEFAULT.CMT";
		public const string DefYearFileName       = "DEFAULT.YER";
		public const string DefSchInfFileName     = "SCHEDULE.INF";
		public const string DefKeyConfFileName    = "KEYCONF.INF";
		public const string SCRDir   = "SCR";
		public const string SETUPDir = "SETUP";
		public const int T600NoOfWorkFiles = 8;

		/// <summary>
		/// Names are ASCII or half-width katakana: one byte each in Shift-JIS.
		/// </summary>
		public static readonly Encoding FileEncoding = Encoding.GetEncoding(932);
		#endregion

		#region project file (.prj)
		public const string ProjectElement     = "PROJECT";
		public const string FilesElement       = "FILES";
		public const string SetupFileElement   = "SETUP";
		public const string KeyFileElement     = "KEY";
		public const string PlFileElement      = "PLAYLIST";
		public const string SchdFileElement    = "SCHEDULE";
		public const string PtnFileElement     = "PATTERN";
		public const string ChimesFileElement  = "CHIMES";
		public const string CommentFileElement = "COMMENT";
		public const string YearFileElement    = "YEAR";
		public const string FilesNameAttrib    = "NAME";
		public const string ProjectName        = "NAME";
		public const string ProjectPath        = "PATH";
		public const string AppModel           = "MODEL";
		#endregion

		#region setup, port
		public const int RelayNameLength = 16;
		public const ulong DefaultTxRate   = 9600;
		public const ulong DefaultStopBits = 1;
		public const ulong DefaultDataBits = 8;
		#endregion

		#region key file
		public const string Types     = "TYPE";
		public const string Patterns  = "PATTERN";
		public const string Modes     = "MODE";
		public const string PlayList  = "PLAYLIST";
		public const string Relay     = "RY";
		public const string Time      = "TIME";
		public const string None      = "NONE";
		public const string Make      = "MAKE";
		public const string Chimes    = "CHIME";
		public const string PatStop   = "PATSTOP";
		public const string RelayStop = "RELAYSTOP";
		public const string ChimeStop = "CHIMESTOP";
		#endregion

		#region play list, pattern, schedule, year
		public const int MaxPlayListSections = 99;
		public const string Volume       = "VOLUME";
		public const string PlPlayKey    = "PLAYKEY";
		public const string NoUseSection = "NOUSE";
		public const string SchdRoot = "ROOT";
		public const string SchdMon  = "MONDAY";
		public const string SchdTue  = "TUESDAY";
		public const string SchdWed  = "WEDNESDAY";
		public const string SchdThu  = "THURSDAY";
		public const string SchdFri  = "FRIDAY";
		public const string SchdSat  = "SATURDAY";
		public const string SchdSun  = "SUNDAY";
		public const string YearCategory = "YEAR";
		public const string YearKey      = "YEAR";
		public const string MonthKey     = "MONTH";
		#endregion

		private static ResourceManager _messages = new ResourceManager("FileManager.Messages", typeof(FileManagerUtil).Assembly);

		/// <summary>
		/// The text of a message id; an unknown id comes back as given.
		/// </summary>
		public static string GetMessage(string id)
		{
			string text = _messages.GetString(id);
			return (text == null) ? id : text;
		}
	}
}
