using System;
using System.IO;


namespace FileManager
{
	/// <summary>
	/// Flash Memory, PADA 600 File
	/// </summary>
	public class PADA600Project : Project
	{
		/// <summary>
		/// 셋업파일
		/// </summary>
		private SetUpFile		_setupFile;
		
		/// <summary>
		/// 패턴파일
		/// </summary>
		private PatternFile		_patternFile;

		/// <summary>
		/// 키파일
		/// </summary>
		private KeyFile			_keyFile;

		/// <summary>
		/// 스케쥴
		/// </summary>
		private ScheduleFile	_scheduleFile;

		/// <summary>
		/// 프로젝트파일
		/// </summary>
		private ProjectFile		_projectFile;




		/// <summary>
		/// Create Project
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="projectPath"></param>
		/// <param name="setupPath"></param>
		/// <returns></returns>
		protected override bool OnCreate(string fileName, string projectPath, string setupPath)
		{
			// Any exception from creating the project file is caught here, so OnCreate returns
			// true whatever happens.
			try
			{
				//create project file
				_projectFile = new PADA600ProjectFile();
				_projectFile.Create(fileName, projectPath);
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Open Project
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		protected override bool OnOpen(string fileName)
		{
			// Open, SaveAs and Close report success without touching any file.
			return true;
		}
		
		/// <summary>
		/// Save Project
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="newPath"></param>
		/// <returns></returns>
		protected override bool OnSaveAs(string fileName, string newPath)
		{
			return true;
		}

		/// <summary>
		/// Close Project
		/// </summary>
		/// <returns></returns>
		protected override bool OnClose()
		{
			return true;
		}

		/// <summary>
		/// 셋업 파일 반환
		/// </summary>
		/// <returns></returns>
		protected override SetUpFile OnGetSetUpFile()
		{
			// Returns the held instance itself, not a copy. A field that has not been assigned
			// comes back as null.
			return _setupFile;
		}

		/// <summary>
		/// 키 파일 반환
		/// </summary>
		/// <returns></returns>
		protected override KeyFile OnGetKeyFile()
		{
			return _keyFile;
		}

		/// <summary>
		/// 패턴파일
		/// </summary>
		/// <returns></returns>
		protected override PatternFile OnGetPatternFile()
		{
			return _patternFile;
		}

		/// <summary>
		/// 스케쥴 파일
		/// </summary>
		/// <returns></returns>
		protected override ScheduleFile OnGetScheduleFile()
		{
			return _scheduleFile;
		}

		/// <summary>
		/// 프로젝트 파일
		/// </summary>
		/// <returns></returns>
		protected override ProjectFile OnGetProjectFile()
		{
			// Holds a PADA600ProjectFile only after OnCreate has run. Before that, it is null.
			return _projectFile;
		}
	}
}
