using System.Collections;
namespace FileManager
{
	/// <summary>
	/// Base project. Each public method forwards to a protected virtual On* hook. The defaults
	/// return true for actions and null for file objects, paths and names, so a subclass that
	/// overrides nothing reports success and has no files.
	/// </summary>
	public class Project
	{
		public Project()
		{			
		}

		/// <summary>
		/// Create
		/// </summary>
		/// <param name="projectName"></param>
		/// <param name="projectPath"></param>
		/// <param name="setupPath"></param>
		/// <returns></returns>
		public bool Create(string projectName, string projectPath, string setupPath)
		{
			// The result is whatever OnCreate returns. This class adds no checks of its own.
			return OnCreate(projectName, projectPath, setupPath);
		}


		/// <summary>
		/// Open
		/// </summary>
		/// <param name="projectFileName"></param>
		/// <returns></returns>
		public bool Open(string projectFileName)
		{
			return OnOpen(projectFileName);
		}

		
		public bool SaveAs(string newProjectName, string newPath)
		{
			return OnSaveAs(newProjectName, newPath);
		}


		
		/// <summary>
		/// Close
		/// </summary>
		/// <returns></returns>
		public bool Close()
		{
			return OnClose();
		}


		/// <summary>
		/// 셋업파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		public SetUpFile GetSetUPFile()
		{
			// May return null: the base hook always does, and subclasses may too. Callers must
			// check the result.
			return OnGetSetUpFile();
		}

		
		/// <summary>
		/// 키파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		public KeyFile GetKeyFile()
		{
			return OnGetKeyFile();
		}


		/// <summary>
		/// 패턴 객체 리턴
		/// </summary>
		/// <returns></returns>
		public PatternFile GetPatternFile()
		{
			return OnGetPatternFile();
		}

		
		/// <summary>
		/// 스케쥴 객체 리턴
		/// </summary>
		/// <returns></returns>
		public ScheduleFile GetScheduleFile()
		{
			return OnGetScheduleFile();
		}
		
		/// <summary>
		/// 프로젝트파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		public ProjectFile GetProjectFile()
		{
			return	OnGetProjectFile();
		}

		/// <summary>
		/// 시보 리스트 파일
		/// </summary>
		/// <returns></returns>
		public ChimesListFile GetChimesListFile()
		{
			return	OnGetChimesListFile();
		}


		/// <summary>
		/// 플레이리스트 파일
		/// </summary>
		/// <returns></returns>
		public PlFile GetPlaylistFile()
		{
			return OnGetPlFile();
		}


		public bool Export(string exportToDir)
		{
			return OnExport(exportToDir);
		}


		/// <summary>
		/// import from ...
		/// </summary>
		/// <param name="importFrom"></param>
		/// <returns></returns>
		public bool Import(string importFrom)
		{
			return OnImport(importFrom);
		}


		/// <summary>
		/// 다운로드 경로
		/// </summary>
		/// <param name="driveSelected"></param>
		/// <returns></returns>
		public ArrayList GetExportPath(string driveSelected)
		{
			// Returns null unless a subclass overrides OnGetExportPath. An empty list and null are
			// not the same result.
			return OnGetExportPath(driveSelected);
		}


		/// <summary>
		/// 업로드 경로
		/// </summary>
		/// <param name="driveSelected"></param>
		/// <returns></returns>
		public ArrayList GetImportPath(string driveSelected)
		{
			return OnGetImportPath(driveSelected);
		}

		/// <summary>
		/// 모든 파일들의 이름 리턴
		/// </summary>
		/// <returns></returns>
		public string[] GetAllFileNames()
		{
			return OnGetAllFileNames();
		}


		public PatternCommentFile GetPatternCommentFile()
		{
			return OnGetPatternCommentFile();
		}


		public YearFile GetYearFile()
		{
			return OnGetYearFile();
		}


		/// <summary>
		/// Scr2Bin
		/// </summary>
		/// <param name="szErrMsg"></param>
		/// <returns></returns>
		public bool Scr2Bin(ref string szErrMsg)
		{
			// szErrMsg carries the error text back to the caller. The base hook returns true and
			// leaves it unchanged.
			return	OnScr2Bin(ref szErrMsg);
		}


		/// <summary>
		/// Bin2Scr
		/// </summary>
		/// <param name="szErrMsg"></param>
		/// <returns></returns>
		public bool Bin2Scr(ref string szErrMsg)
		{
			return OnBin2Scr(ref szErrMsg);
		}

		/// <summary>
		/// Create
		/// </summary>
		/// <param name="projectName"></param>
		/// <param name="projectPath"></param>
		/// <param name="setupPath"></param>
		/// <returns></returns>
		protected virtual bool OnCreate(string projectName, string projectPath, string setupPath)
		{
			// Reports success without creating anything. Subclasses override it to do the real
			// work.
			return true;
		}


		/// <summary>
		/// Open
		/// </summary>
		/// <param name="projectFileName"></param>
		/// <returns></returns>
		protected virtual bool OnOpen(string projectFileName)
		{
			return true;
		}

		protected virtual bool OnSaveAs(string newProjectName, string newPath)
		{
			return true;
		}

		/// <summary>
		/// Close
		/// </summary>
		/// <returns></returns>
		protected virtual bool OnClose()
		{
			return true;
		}


		/// <summary>
		/// 셋업파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		protected virtual SetUpFile OnGetSetUpFile()
		{
			// Null here means "no such file in this project". Every getter hook below follows the
			// same rule.
			return null;
		}

		
		/// <summary>
		/// 키파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		protected virtual KeyFile OnGetKeyFile()
		{
			return null;
		}

		/// <summary>
		/// 패턴 객체 리턴
		/// </summary>
		/// <returns></returns>
		protected virtual PatternFile OnGetPatternFile()
		{
			return null;
		}

		/// <summary>
		/// 스케쥴 객체 리턴
		/// </summary>
		/// <returns></returns>
		protected virtual ScheduleFile OnGetScheduleFile()
		{
			return null;
		}

		/// <summary>
		/// 프로젝트파일 객체 리턴
		/// </summary>
		/// <returns></returns>
		protected virtual ProjectFile OnGetProjectFile()
		{
			return	null;
		}


		/// <summary>
		/// 시보리스트 파일
		/// </summary>
		/// <returns></returns>
		protected virtual ChimesListFile OnGetChimesListFile()
		{
			return	null;
		}


		/// <summary>
		/// 플레이 리스트 파일
		/// </summary>
		/// <returns></returns>
		protected virtual PlFile OnGetPlFile()
		{
			return null;
		}


		protected virtual bool OnExport(string exportToDir)
		{
			return true;
		}

		/// <summary>
		/// import from ...
		/// </summary>
		/// <param name="importFrom"></param>
		/// <returns></returns>
		protected virtual bool OnImport(string importFrom)
		{
			return true;
		}

		
		/// <summary>
		/// 다운로드 경로
		/// </summary>
		/// <param name="driveSelected"></param>
		/// <returns></returns>
		protected virtual ArrayList OnGetExportPath(string driveSelected)
		{
			return null;
		}


		/// <summary>
		/// 업로드 경로
		/// </summary>
		/// <param name="driveSelected"></param>
		/// <returns></returns>
		protected virtual ArrayList OnGetImportPath(string driveSelected)
		{
			return null;
		}

		/// <summary>
		/// 각 파일들의 이름을 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string[] OnGetAllFileNames()
		{
			return null;
		}


		/// <summary>
		/// PatternCommentFile
		/// </summary>
		/// <returns></returns>
		protected virtual PatternCommentFile OnGetPatternCommentFile()
		{
			return null;
		}


		/// <summary>
		/// Year File
		/// </summary>
		/// <returns></returns>
		protected virtual YearFile	OnGetYearFile()
		{
			return null;
		}


		/// <summary>
		/// MakeBinary
		/// </summary>
		/// <param name="szErrMsg"></param>
		/// <returns></returns>
		protected virtual bool OnScr2Bin(ref string szErrMsg)
		{
			// Reports success without converting anything and without touching szErrMsg.
			return true;
		}


		/// <summary>
		/// OnBin2Scr
		/// </summary>
		/// <param name="szErrMsg"></param>
		/// <returns></returns>
		protected virtual bool OnBin2Scr(ref string szErrMsg)
		{
			return true;
		}
	}
}
