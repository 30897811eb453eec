/*
 * Manages a PAT600 project: a folder holding an XML .prj index plus setup, pattern, schedule, key,
 * chimes-list, play-list, comment and year files. PAT600Project owns one handler object per file
 * kind and drives them together. Creating a project copies templates from a setup folder into a
 * new subfolder and opens them. Opening reads the index through PAT600ProjectFile and opens each
 * listed file from the project's folder, while save-as and export write every handler to a target
 * folder. PAT600ProjectFile keeps the file names, writes them to the .prj XML and reads them back,
 * rejecting an index whose model attribute differs. Conversion between the script files and two
 * binary files goes through the native scrbin.dll, whose codes -1 to -3 become error messages.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;

namespace FileManager
{
	/// <summary>
	/// Implements the Project On* overrides over shared handler fields; every path it builds starts
	/// from the names and ProjectPath of _projectFile, so that file must be created or opened
	/// first.
	/// </summary>
	public class PAT600Project: Project
	{
		//Files all T600 projects will have at a bare miniumum
		private const string SETUPINF	  = "SETUP.INF";
		private const string SETUP		  = "SETUP";
		private const string SCHDEFAULT   = "DEFAULT.SCH";
		private const string PTNDEFAULT   = "DEFAULT.PAT";
		private const string PLDEFAULT    = "DEFAULT.PL";
		private const string KEYDEFAULT   = "DEFAULT.KEY";
		private const string LSTCHIME     = "CHIMES.LST";
		private const string SCRDIR  = "SCR";
		private const string TMPDIR  = "TMP";
		private const string SCHEDULEINF  = "SCHEDULE.INF";
		private const string KEYCONFINF   = "KEYCONF.INF";

		//paths
		private const string SETUPINFPATH = "SETUP\\SETUP.INF";
		private const string KEYCONFINFPATH = "SCR\\KEYCONF.INF";
		private const string SCHEDULEINFPATH= "SCR\\SCHEDULE.INF";
		private const string CHIMELSTPATH   = "SCR\\CHIMES.LST";

		/// <summary>
		/// One handler per project file kind, built once in the constructor and reused by create,
		/// open, save-as, export and close, so they hold whatever project was last created or
		/// opened.
		/// </summary>
		private SetUpFile			_setupFile;
		private PatternFile			_patternFile;
		private KeyFile				_keyFile;
		private ScheduleFile		_scheduleFile;
		private ChimesListFile		_chimesListFile;
		private ProjectFile			_projectFile;
		private PatternCommentFile	_commentFile;
		private YearFile			_yearFile;
		private PlFile				_playListFile;

		public PAT600Project()
		{
			_setupFile   	= new SetUpFile();
			// _projectFile is the PAT600 variant, so its default names and model string decide
			// which file names the other handlers are given.
			_projectFile	= new PAT600ProjectFile();
			_patternFile 	= new PatternFile();
			_keyFile     	= new KeyFile();
			_chimesListFile = new ChimesListFile();
			_scheduleFile	= new ScheduleFile();
			_commentFile	= new PatternCommentFile();
			_yearFile 		= new YearFile();
			_playListFile	= new PlFile();
        }

		/// <summary>
		/// Create a new project: create project file, setup file,schedule file,
		/// key file, pl file, pattern file.
		/// </summary>
		/// <param name="newProjectName"></param>
		/// <param name="projectPath"></param>
		/// <param name="setupPath"></param>
		/// <returns></returns>
		protected override bool OnCreate(string newProjectName, string projectPath, string setupPath)
		{
			try
			{
                
				// Null or empty names return false before anything is touched on disk.
				if (newProjectName == null || projectPath == null)
					return false;

				if (newProjectName.Length == 0 || projectPath.Length == 0)
					return false;

				// All template checks run before the subdirectory is created, so a missing
				// template throws a FileException and creates nothing under projectPath.
				if (Directory.Exists(setupPath) == false)
					throw new FileException(setupPath + "\n" + FileManagerUtil.GetMessage("ID_DEFAULTDIR_NOTFOUND"));

                if (File.Exists(setupPath + @"\" + _projectFile.GetSetupFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_SETUP_FILE_NOT_FOUND"));
                }

                if (File.Exists(setupPath + @"\" + _projectFile.GetPatternFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_PTN_FILE_NOT_FOUND"));
                }
                
                if (File.Exists(setupPath + @"\" + _projectFile.GetScheduleFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_SCH_FILE_NOT_FOUND"));
                }
                if (File.Exists(setupPath + @"\" + _projectFile.GetKeyFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_KEY_FILE_NOT_FOUND"));
                }
                if (File.Exists(setupPath + @"\" + _projectFile.GetChimesListFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_CHIME_FILE_NOT_FOUND"));
                }
                if (File.Exists(setupPath + @"\" + _projectFile.GetPlFilename()) == false)
                {
                    throw new FileException(FileManagerUtil.GetMessage("ID_PL_FILE_NOT_FOUND"));
                }

					
				//create the sub directory
				DirectoryInfo dir;
				dir = new DirectoryInfo(projectPath);
				// CreateSubdirectory does not fail when the folder already exists; a file already
				// present there makes the File.Copy below throw, and the last catch wraps that as
				// PROJECT_CREATE_ERR.
				dir.CreateSubdirectory(newProjectName);			

				//the new path
				string newPath;
				// Example: projectPath C:\Prj and name Demo give C:\Prj\Demo, the folder that
				// receives the .prj index and every copied file.
				newPath = String.Format("{0}\\{1}", projectPath, newProjectName);

				//create project file and add it to project
				_projectFile.Create(newProjectName, newPath);

				//Create the other files ie. setup,pattern,schedule,keyfile,playlist,chimeslist,comment
				string setupFileName;
                string patternFileName;
				string scheduleFileName;
				string keyFileName;
				string chimesLstFileName;
				string commentFileName;
				string yearFileName;
				string plFileName;

				// Each template keeps its file name; only the folder changes from setupPath to
				// newPath.
				setupFileName = newPath + "\\" + _projectFile.GetSetupFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetSetupFilename(), setupFileName);
									
                patternFileName = newPath + "\\" + _projectFile.GetPatternFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetPatternFilename(), patternFileName);

				scheduleFileName = newPath + "\\" + _projectFile.GetScheduleFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetScheduleFilename(), scheduleFileName);

				keyFileName = newPath + "\\" + _projectFile.GetKeyFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetKeyFilename(), keyFileName);

				chimesLstFileName = newPath + "\\" + _projectFile.GetChimesListFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetChimesListFilename(), chimesLstFileName);

				//Added for pat700
				commentFileName = newPath + "\\" + _projectFile.GetPatternCommentFilename();
				// The comment and year target names are computed here but handled further down,
				// because their templates are optional and may have to be created instead of
				// copied.
				plFileName = newPath + "\\" + _projectFile.GetPlFilename();
				File.Copy(setupPath + "\\" + _projectFile.GetPlFilename(), plFileName);
				yearFileName = newPath + "\\" + _projectFile.GetYearFilename();


				// Handlers are opened only after all required copies succeeded, so they read the
				// project's own copies, not the templates.
				_setupFile.Open(setupFileName);
				_patternFile.Open(patternFileName);
				_scheduleFile.Open(scheduleFileName);
				_keyFile.Open(keyFileName);
				_chimesListFile.Open(chimesLstFileName);

				//added for pat700
				_playListFile.Open(plFileName);

				// Without a comment template, an empty comment file is created in the project;
				// with one, it is copied and opened like the others.
				if (File.Exists(setupPath + "\\" + _projectFile.GetPatternCommentFilename()) == false)
				{
					_commentFile.Create(commentFileName);
				}
				else
				{
					File.Copy(setupPath + "\\" + _projectFile.GetPatternCommentFilename(), commentFileName);
					_commentFile.Open(commentFileName);
				}


				// Same rule for the year file: create when no template exists, otherwise copy and
				// open.
				if (File.Exists(setupPath + "\\" + _projectFile.GetYearFilename()) == false)
				{
					_yearFile.Create(yearFileName);
				}
				else
				{
					File.Copy(setupPath + "\\" + _projectFile.GetYearFilename(), yearFileName);
					_yearFile.Open(yearFileName);
				}

				return true;
			}
			catch (PathTooLongException pex)
			{
				//error occurred delete project sub directory
				if (Directory.Exists(projectPath + "\\" + newProjectName))
				{
					// Only this kind of failure removes the new subdirectory; a FileException or
					// any other error leaves it in place.
					Directory.Delete(projectPath + "\\" + newProjectName);
				}
				throw pex;
			}
			catch (FileException fex)
			{
				// FileExceptions from the checks or handlers pass through unwrapped so their
				// specific message survives; every other exception becomes PROJECT_CREATE_ERR.
				throw fex;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_CREATE_ERR"), ex);
			}
		}

		/// <summary>
		/// Open a project - open all the files that are saved in this project.
		/// </summary>
		/// <param name="projectFileName">project name to open</param>
		/// <returns>true</returns>
		protected override bool OnOpen(string projectFileName)
		{
			string fileName="";
			string filePath="";

			try
			{
				// A missing .prj file returns false instead of throwing; an index with no project
				// root or a different model makes _projectFile.Open return false, and unreadable
				// XML makes it throw.
				FileInfo fInfo=new FileInfo(projectFileName);
				if(fInfo.Exists == false)
					return false;

				if (_projectFile.Open(projectFileName) == false)
					return false;

				// Each handler is opened from ProjectPath plus the name read from the index; an
				// empty name skips that handler, which is then not reopened.
				fileName = _projectFile.GetSetupFilename();
				filePath = "";
				if (fileName.Length > 0)
				{
					// Example: ProjectPath C:\Prj\Demo and a setup name setup.inf give
					// C:\Prj\Demo\setup.inf.
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_setupFile.Open(filePath);
				}

				fileName = _projectFile.GetPatternFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_patternFile.Open(filePath);
				}

				fileName = _projectFile.GetScheduleFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_scheduleFile.Open(filePath);
				}

				fileName = _projectFile.GetKeyFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_keyFile.Open(filePath);
				}

				fileName = _projectFile.GetChimesListFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_chimesListFile.Open(filePath);
				}

				fileName = _projectFile.GetPatternCommentFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_commentFile.Open(filePath);
				}

				fileName = _projectFile.GetYearFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_yearFile.Open(filePath);
				}

				fileName = _projectFile.GetPlFilename();
				if (fileName.Length > 0)
				{
					filePath = String.Format("{0}\\{1}", _projectFile.ProjectPath, fileName);
					_playListFile.Open(filePath);
				}

				return true; 
			}
			catch (FileException fex)
			{
				throw fex;
			}
			catch (Exception ex)
			{
				// Any exception other than FileException is wrapped as PROJECT_OPEN_ERR.
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_OPEN_ERR"), ex);
			}
		}

		/// <summary>
		/// Writes the index and every handler into a subfolder named after the project under
		/// newPath, creating newPath first if it does not exist.
		/// </summary>
		protected override bool OnSaveAs(string newProjectName, string newPath)
		{
			DirectoryInfo dir;
			string  newDir=String.Empty;

			//bad parameters
			if (newProjectName.Length == 0 || newPath.Length == 0)
				return false;

			try
			{
				dir = new DirectoryInfo(newPath);

				if (dir.Exists == false)				
				{
					dir.Create();
				}

				DirectoryInfo subDir=null;
                // FullName gives an absolute folder even when newPath was relative, and the same
                // value is used for both the index and SaveTo, so they land in one folder.
                subDir = dir.CreateSubdirectory(newProjectName);
				if (subDir == null)
					return false;

				//the new path
				newDir = subDir.FullName; 

				//save the project file
				_projectFile.SaveAs(newProjectName, newDir);

				//save all other files
				return SaveTo(newDir);
			}
			catch (PathTooLongException tex)
			{
				//error occurred delete project sub directory
				if (Directory.Exists(newDir))
				{
					// newDir is still empty if the failure came before the subfolder existed;
					// Directory.Exists then returns false and nothing is deleted.
					Directory.Delete(newDir);
				}
				throw tex;
			}
			catch (FileException fex)
			{
				throw fex;
			}
			catch(Exception ex)
			{
                throw new FileException(FileManagerUtil.GetMessage("PROJECT_SAVEAS_ERR"), ex);
			}
		}

		

		/// <summary>
		/// Closes handlers in a fixed order; the first Close that throws stops the rest, which are
		/// not closed, and the error is wrapped as PROJECT_CLOSE_ERR.
		/// </summary>
		protected override bool OnClose()
		{
			try
			{

				_setupFile.Close();
				_keyFile.Close();
				_patternFile.Close();
				_scheduleFile.Close();
				_chimesListFile.Close();
				_yearFile.Close();
				_commentFile.Close();
				_playListFile.Close();
				return true;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_CLOSE_ERR"), ex);
			}
		}

		/// <summary>
		/// The getters hand out the shared handler instances, so callers edit the same objects that
		/// SaveTo later writes.
		/// </summary>
		protected override SetUpFile OnGetSetUpFile()
		{
			return _setupFile;
		}

		protected override KeyFile OnGetKeyFile()
		{
			return _keyFile;
		}

		protected override PatternFile OnGetPatternFile()
		{
			return _patternFile;
		}

		protected override ScheduleFile OnGetScheduleFile()
		{
			return _scheduleFile;
		}

		protected override ProjectFile OnGetProjectFile()
		{
			return _projectFile;
		}

		protected override ChimesListFile OnGetChimesListFile()
		{
			return _chimesListFile;
		}

		protected override PlFile OnGetPlFile()
		{
			return _playListFile;
		}

		/// <summary>
		/// Export writes the eight handlers into exportToDir under their current names but does not
		/// write the .prj index; a null directory returns false.
		/// </summary>
		protected override bool OnExport(string exportToDir)
		{
			if (exportToDir == null)
				return false;

			try
			{
				return SaveTo(exportToDir);
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PROJECT_EXPORT_ERR"), ex);
			}
		}

		protected override bool OnImport(string importFrom)
		{
			return true;
		}

		/// <summary>
		/// Pairs each project-side file with its place on an export drive: the schedule and
		/// key-configuration binaries go under SCRDir and the setup file under SETUPDir, renamed to
		/// the default setup name.
		/// </summary>
		protected override ArrayList OnGetExportPath(string driveSelected)
		{
			//INI file names
			string []TargetFileNames   = new string[3];
			TargetFileNames[0] = FileManagerUtil.DefSchInfFileName;
			TargetFileNames[1] = FileManagerUtil.DefKeyConfFileName;
			TargetFileNames[2] = this._projectFile.GetSetupFilename();

			//Destination Directory on Export Drive ( SCR, SCR, SETUP)
			string []DestinationDirectory  = new string[3]; 
			DestinationDirectory[0] = FileManagerUtil.SCRDir + "\\" + FileManagerUtil.DefSchInfFileName;
			DestinationDirectory[1] = FileManagerUtil.SCRDir + "\\" + FileManagerUtil.DefKeyConfFileName;
			DestinationDirectory[2] = FileManagerUtil.SETUPDir + "\\" +  FileManagerUtil.DefSetupFileName;

			ArrayList srcDestPathArray = new ArrayList();

			for (int i=0; i<TargetFileNames.Length; i++)
			{
				FPath ipath = default(FPath);
				ipath.sourcePath = this._projectFile.ProjectPath + "\\" + TargetFileNames[i];
				// An empty drive string makes the destination a bare file name; otherwise the
				// drive string is prefixed directly, so it needs its own trailing separator, e.g.
				// E:\ gives E:\ + SCRDir + \ + the schedule binary name.
				if(driveSelected == "" )
					ipath.destPath  = TargetFileNames[i];
				else
					ipath.destPath  = driveSelected + DestinationDirectory[i];
				
				srcDestPathArray.Add(ipath);
			}
			return srcDestPathArray;
		}

		/// <summary>
		/// Mirror of OnGetExportPath: sources are on the drive (bare names when driveSelected is
		/// empty) and destinations are in the project folder, with the drive's default setup name
		/// mapped to the project's own setup name.
		/// </summary>
		protected override ArrayList OnGetImportPath(string driveSelected)
		{
			//source file name on import Drive
			string []SourceFileNames   = new string[3]; 
			SourceFileNames[0] = FileManagerUtil.DefSchInfFileName;
			SourceFileNames[1] = FileManagerUtil.DefKeyConfFileName;
			SourceFileNames[2] = FileManagerUtil.DefSetupFileName;

			//Source Directory
			string []SourceDirectory = new string[3];
			SourceDirectory[0] = FileManagerUtil.SCRDir;
			SourceDirectory[1] = FileManagerUtil.SCRDir;
			SourceDirectory[2] = FileManagerUtil.SETUPDir ;

			//INI file names
			string []TargetFileNames   = new string[3];
			TargetFileNames[0] = FileManagerUtil.DefSchInfFileName;
			TargetFileNames[1] = FileManagerUtil.DefKeyConfFileName;
			TargetFileNames[2] = this._projectFile.GetSetupFilename();

			ArrayList srcDestPathArray = new ArrayList();

			for (int i=0; i<SourceFileNames.Length; i++)
			{
				FPath ipath = default(FPath);
				ipath.destPath = this._projectFile.ProjectPath +  "\\" + TargetFileNames[i];
				if(driveSelected == "" )
					ipath.sourcePath = SourceFileNames[i];
				else
					ipath.sourcePath = driveSelected + SourceDirectory[i] + "\\" + SourceFileNames[i];
				srcDestPathArray.Add(ipath);
			}
			return srcDestPathArray;
		}

		/// <summary>
		/// Delegates to the index, so the comment and year files are not in this list.
		/// </summary>
		protected override string[] OnGetAllFileNames()
		{
			return _projectFile.GetAllFileNames();
		}

		/// <summary>
		/// Native converter from the four script files (schedule, pattern, play list, key) to the
		/// schedule and key-configuration binaries; the strings use the default DllImport
		/// marshalling, which is ANSI.
		/// </summary>
		[DllImport("scrbin.dll", EntryPoint = "script2bin")]
		private static extern short script2bin(
				string sch_fileName, 
				string pat_fileName, 
				string plist_fileName,
				string keyconf_fileName,
				string output_schdule_fileName,
				string output_keyconf_fileName);
		/// <summary>
		/// Reverse converter: reads the two binaries and writes the four script files; its
		/// arguments put the binaries first, unlike script2bin.
		/// </summary>
		[DllImport("scrbin.dll", EntryPoint = "bin2script")]
		private static extern short bin2script(
				string scheduleBinaryName,
				string KeyConfbinaryFileName,
				string schScriptName,
				string patScriptName,
				string plScriptName,
				string KeyscriptName);


		protected override PatternCommentFile OnGetPatternCommentFile()
		{
			return _commentFile;
		}

		protected override YearFile OnGetYearFile()
		{
			return _yearFile;
		}

		/// <summary>
		/// Checks that the four script inputs exist, then converts them into the binaries in the
		/// project folder; a missing input or a known error code sets szErrMsg and returns false
		/// instead of throwing.
		/// </summary>
		protected override bool OnScr2Bin(ref string szErrMsg)
		{
			string strSchFileName;
			string strPatFileName;
			string strPlFileName;
			string strKeyFileName;
			string strSchInfFileName;
			string strKeyConfInfFileName;

			try
			{
				strSchFileName        = this._projectFile.ProjectPath + "\\" + this._projectFile.GetScheduleFilename();
				strPatFileName        = this._projectFile.ProjectPath + "\\" + this._projectFile.GetPatternFilename();
				strPlFileName         = this._projectFile.ProjectPath + "\\" + this._projectFile.GetPlFilename();
				strKeyFileName        = this._projectFile.ProjectPath + "\\" + this._projectFile.GetKeyFilename();
				// The binary names are the fixed defaults, not names from the index, which is the
				// same pair that OnBin2Scr and the export and import paths use.
				strSchInfFileName     = this._projectFile.ProjectPath + "\\" + FileManagerUtil.DefSchInfFileName;
				strKeyConfInfFileName = this._projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyConfFileName ;

				FileInfo fInfo;
				fInfo = new FileInfo(strSchFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_SCHFILE_NOTFOUND");
					return false;
				}
				fInfo = new FileInfo(strPatFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_PATFILE_NOTFOUND");
					return false;
				}
				fInfo = new FileInfo(strPlFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_PLFILE_NOTFOUND");
					return false;
				}
				fInfo = new FileInfo(strKeyFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_KEYFILE_NOTFOUND");
					return false;
				}
				
				// Only codes -1, -2 and -3 are mapped to messages; any other return value,
				// including other negatives, is treated as success.
				short sRet = script2bin(strSchFileName, strPatFileName,
					strPlFileName,
					strKeyFileName,
					strSchInfFileName,
					strKeyConfInfFileName);

				if (sRet == -1)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_BINCONV_FOPEN_ERR");
					return false;					
				}
				if (sRet == -2)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_BINCONV_FCLOSE_ERR");
					return false;					
				}
				if (sRet == -3)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_BINCONV_ERR");
					return false;					
				}
				return true;
			}
			catch(Exception ex)
			{
				// Exceptions, for example DllNotFoundException when scrbin.dll cannot be loaded,
				// are wrapped as ID_BINCONV_EXCEPTION.
				throw new FileException(FileManagerUtil.GetMessage("ID_BINCONV_EXCEPTION"), ex);
			}

		}

		/// <summary>
		/// Reverse of OnScr2Bin: requires both binaries, then rewrites the four script files named
		/// by the index; handlers that are already open are not reloaded here.
		/// </summary>
		protected override bool OnBin2Scr(ref string szErrMsg)
		{
			string strSchFileName;
			string strPatFileName;
			string strPlFileName;
			string strKeyFileName;
			string strSchInfFileName;
			string strKeyConfInfFileName;
			try
			{
				strSchFileName      = this._projectFile.ProjectPath + "\\" + this._projectFile.GetScheduleFilename();
				strPatFileName        = this._projectFile.ProjectPath + "\\" + this._projectFile.GetPatternFilename();
				strPlFileName         = this._projectFile.ProjectPath + "\\" + this._projectFile.GetPlFilename();
				strKeyFileName        = this._projectFile.ProjectPath + "\\" + this._projectFile.GetKeyFilename();
				strSchInfFileName     = this._projectFile.ProjectPath + "\\" + FileManagerUtil.DefSchInfFileName;
				strKeyConfInfFileName = this._projectFile.ProjectPath + "\\" + FileManagerUtil.DefKeyConfFileName ;

				FileInfo fInfo;
				fInfo = new FileInfo(strSchInfFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_SCHINFFILE_NOTFOUND");
					return false;
				}

				fInfo = new FileInfo(strKeyConfInfFileName);
				if (fInfo.Exists == false)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_PRJ_KEYCONFFILE_NOTFOUND");
					return false;
				}

				// The return codes are mapped as in OnScr2Bin, but to the ID_SCRCONV_* messages.
				short sRet = bin2script(strSchInfFileName, strKeyConfInfFileName,
					strSchFileName,
					strPatFileName,
					strPlFileName,
					strKeyFileName);

				if (sRet == -1)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_SCRCONV_FOPEN_ERR");
					return false;					
				}
				if (sRet == -2)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_SCRCONV_FCLOSE_ERR");
					return false;					
				}
				if (sRet == -3)
				{
					szErrMsg = FileManagerUtil.GetMessage("ID_SCRCONV_ERR");
					return false;					
				}

				return true;
			}
			catch(Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("ID_SCRCONV_EXCEPTION"), ex);
			}
		}


		/// <summary>
		/// Save the current project to the specified directory
		/// </summary>
		/// <param name="newDir"></param>
		/// <returns></returns>
		private bool SaveTo(string newDir)
		{
			// Writes each handler to newDir under the name the index holds, skipping empty names.
			// Shared by OnSaveAs and OnExport; it returns true whenever it finishes, so failures
			// surface only as exceptions from the handlers' SaveAs.
			string name="";
			string path="";

			name = _projectFile.GetSetupFilename();
			path = "";
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_setupFile.SaveAs(path);
			}

			name = _projectFile.GetPatternFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_patternFile.SaveAs(path);
			}

			name = _projectFile.GetKeyFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_keyFile.SaveAs(path);
			}

			name = _projectFile.GetScheduleFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_scheduleFile.SaveAs(path);
			}

			name = _projectFile.GetChimesListFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_chimesListFile.SaveAs(path);
			}

			name = _projectFile.GetPlFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_playListFile.SaveAs(path);
			}

			name = _projectFile.GetPatternCommentFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_commentFile.SaveAs(path);
			}


			name = _projectFile.GetYearFilename();
			if (name.Length > 0)
			{
				path = String.Format("{0}\\{1}", newDir, name);
				_yearFile.SaveAs(path);
			}

			return true;
		}

	}

	/// <summary>
	/// Holds the project's name, folder, model string and eight file names, and persists them as an
	/// XML .prj index that PAT600Project reads to find its files.
	/// </summary>
	public class PAT600ProjectFile: ProjectFile
	{
		private string _setupName;
		private string _patternName;
		private string _keyName;
		private string _plName;
		private string _chimesName;
		private string _scheduleName;

		private string _commentName;		// pattern comment file name
		private string _yearName;			// seasonal file name

		/// <summary>
		/// Starts with an empty name and path and the FileManagerUtil default file names; _appModel
		/// is the model string written into every index and checked when one is opened.
		/// </summary>
		public PAT600ProjectFile()
		{
			_projectName    = "";
			_filePath		= "";
			_appModel       = FileManagerUtil.GetMessage("ID_PAT600_MODEL");
			_setupName      = FileManagerUtil.DefSetupFileName;
			_patternName    = FileManagerUtil.DefPatternFileName;
			_plName         = FileManagerUtil.DefPlayListFileName;
			_keyName        = FileManagerUtil.DefKeyFileName;
			_chimesName     = FileManagerUtil.DefChimesListFileName;
			_scheduleName   = FileManagerUtil.DefScheduleFileName;
			_commentName    = FileManagerUtil.DefCommentFileName;
			_yearName       = FileManagerUtil.DefYearFileName;
		}

		/// <summary>
		/// These read-only properties return the same names as the matching OnGet* overrides.
		/// </summary>
		public string SetupInf
		{
			get{return _setupName;}
		}

		public string DefaultKey
		{
			get{return _keyName;}
		}

		public string ChimesLst
		{
			get{return _chimesName;}
		}

		public string DefaultPtn
		{
			get{return _patternName;}
		}

		public string DefaultSch
		{
			get{return _scheduleName;}
		}

		public string DefaultPl
		{
			get{return _plName;}
		}

		public string CommentName
		{
			get{return _commentName;}
		}

		public string YearName
		{
			get{return _yearName;}
		}

		/// <summary>
		/// Writes the index with the new name and path, then records both so that a later OnSave
		/// can call CreateProjectXml with nulls.
		/// </summary>
		protected override bool OnCreate(string prjName, string workFilePath)
		{
			if (CreateProjectXml(prjName, workFilePath))
			{
				_filePath = workFilePath;
				_projectName = prjName;
			}
			return true;
		}

		protected override bool OnOpen(string fileName)
		{
			return OpenProjectXml(fileName);
		}

		/// <summary>
		/// Null arguments make CreateProjectXml reuse the stored name and path; if either is empty
		/// it returns false and writes nothing.
		/// </summary>
		protected override bool OnSave()
		{
			return CreateProjectXml(null, null);
		}

		protected override bool OnSaveAs(string newProjectName, string newFilePath)
		{
			// Like OnCreate, the new name and path are stored once the XML was written, so a
			// later Save writes the new index.
			if (CreateProjectXml(newProjectName, newFilePath))
			{
				_filePath = newFilePath;
				_projectName = newProjectName;
				return true;
			}
			return false;
		}

		protected override bool OnClose()
		{
			return true;
		}

		protected override string OnGetSetupFilename()
		{			
			return _setupName;
		}

		protected override string OnGetKeyFilename()
		{
			return _keyName;
		}

		protected override string OnGetPatternFilename()
		{
			return _patternName;
		}

		protected override string OnGetPlFilename()
		{
			return _plName;
		}

		protected override string OnGetScheduleFilename()
		{
			return _scheduleName;
		}

		protected override string OnGetChimesListFilename()
		{
			return _chimesName;
		}

		/// <summary>
		/// Collects the non-empty names among six kinds in a fixed order into an array of
		/// T600NoOfWorkFiles slots; comment and year names are left out and slots after the last
		/// name stay null. Example: with an empty pattern name the other five fill slots 0 to 4.
		/// </summary>
		protected override string[] OnGetAllFileNames()
		{
			string[] fileNames = new string[FileManagerUtil.T600NoOfWorkFiles];
			int i = 0;
			if (_setupName.Length > 0)
			{
				fileNames[i] = _setupName;
				++i;
			}
			if (_keyName.Length > 0)
			{
				fileNames[i] = _keyName;
				++i;
			}
			if (_patternName.Length > 0)
			{
				fileNames[i] = _patternName;
				++i;
			}
			if (_plName.Length > 0)
			{
				fileNames[i] = _plName;
				++i;
			}
			if (_scheduleName.Length > 0)
			{
				fileNames[i] = _scheduleName;
				++i;
			}
			if (_chimesName.Length > 0)
			{
				fileNames[i] = _chimesName;
				++i;
			}
			return fileNames;
		}

		protected override string OnGetCommentFilename()
		{
			return _commentName;
		}

		protected override string OnGetYearFilename()
		{
			return _yearName;
		}


		///--<summary>
		///-- create the XML project file
		///--</summary>
		///--<returns>True - successful, False - failed</returns>
		private bool CreateProjectXml(string prjName, string filePath)
		{
			XmlTextWriter xmlTw = null;
			try
			{
				// check the boundaries, let the caller check the file handle
				if (prjName == null)
				{
					// A null argument falls back to the stored value, and an empty stored value
					// returns false before any file is opened.
					if (_projectName.Length == 0)
						return false;
					prjName = _projectName;
				}

				if (filePath == null)
				{
					if (_filePath.Length == 0)
						return false;
					filePath = _filePath;
				}

				string filename;
				// Example: filePath C:\Prj\Demo and name Demo give C:\Prj\Demo\Demo.prj;
				// XmlTextWriter replaces an existing file of that name.
				filename = String.Format("{0}\\{1}.prj", filePath, prjName);
				// default ctor would create BOM encoding, which MSXML can't handle
				xmlTw = new XmlTextWriter(filename, null);
				xmlTw.Formatting = Formatting.Indented;

				// Writes a standalone declaration and a root element carrying the name, an empty
				// path attribute and the model string; the path stays empty because OpenProjectXml
				// takes the folder from where the .prj file sits.
				xmlTw.WriteStartDocument(true);
				xmlTw.WriteStartElement(FileManagerUtil.ProjectElement);
				xmlTw.WriteAttributeString(FileManagerUtil.ProjectName, prjName);
				xmlTw.WriteAttributeString(FileManagerUtil.ProjectPath, "");
				xmlTw.WriteAttributeString(FileManagerUtil.AppModel, _appModel);

				// write info on all files in the project
				xmlTw.WriteStartElement(FileManagerUtil.FilesElement);

				// One child element per file under the files element, each with only the name
				// attribute; the reader looks them up by element name, so this order does not
				// matter when reading.
				xmlTw.WriteStartElement(FileManagerUtil.SetupFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _setupName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.KeyFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _keyName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.PlFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _plName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.SchdFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _scheduleName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.PtnFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _patternName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.ChimesFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _chimesName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.CommentFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _commentName);
				xmlTw.WriteEndElement();

				xmlTw.WriteStartElement(FileManagerUtil.YearFileElement);
				xmlTw.WriteAttributeString(FileManagerUtil.FilesNameAttrib, _yearName);
				xmlTw.WriteEndElement();

				// Closes the files element, then the project root.
				xmlTw.WriteEndElement();
				xmlTw.WriteEndElement();
				xmlTw.WriteEndDocument();

				xmlTw.Flush();
			}
			catch
			{
				throw;
			}
			finally
			{
				// Close runs on success and on failure, releasing the file handle even when a
				// write throws.
				if (xmlTw != null)
				{
					xmlTw.Close();
				}
			}
			return true;
		}

		private bool OpenProjectXml(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver the loader does not fetch external DTDs or entities referenced
				// by the document.
				doc.XmlResolver = null;
				doc.Load(fileName);

				// The root must be the project element, or the method returns false; a missing
				// name or model attribute throws instead and is wrapped as PRJFILE_READ_ERR.
				XmlNode node = doc.SelectSingleNode(FileManagerUtil.ProjectElement);
				if (node == null)
					return false;

				_projectName = node.Attributes[FileManagerUtil.ProjectName].Value;
				string appModel = node.Attributes[FileManagerUtil.AppModel].Value;
				// The model check keeps an index written for another model from being read as a
				// PAT600 project.
				if (!appModel.Equals(_appModel)) // not the same file
					return false;
				string projectPath = string.Empty;
				char[] spliter = {'\\','/'};
				// Rebuilds the containing folder from the file path: C:\Prj/Demo/Demo.prj splits
				// into C:, Prj, Demo and Demo.prj and gives C:\Prj\Demo, with forward slashes
				// turned into backslashes; a bare file name gives an empty path.
				string[] zw = fileName.Split(spliter);
				for (int i=0; i<zw.Length-1; i++)
				{
					projectPath = projectPath + zw[i] + "\\";
				}
				if(projectPath.Length > 0)
					projectPath = projectPath.Substring(0, projectPath.Length-1);
				_filePath = projectPath;

				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.SetupFileElement));
				// A file element that is absent keeps the name already held, which is the
				// constructor default unless an earlier open changed it.
				if (node != null)
				{
					_setupName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}
				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.PtnFileElement));
				if (node != null)
				{
					_patternName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}
				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.KeyFileElement));
				if (node != null)
				{
					_keyName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.PlFileElement));
				if (node != null)
				{
					_plName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.ChimesFileElement));
				if (node != null)
				{
					_chimesName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.SchdFileElement));
				if (node != null)
				{
					_scheduleName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.CommentFileElement));
				if (node != null)
				{
					_commentName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}


				node = doc.SelectSingleNode(String.Format("{0}/{1}/{2}", 
					FileManagerUtil.ProjectElement,
					FileManagerUtil.FilesElement, 
					FileManagerUtil.YearFileElement));
				if (node != null)
				{
					_yearName = node.Attributes[FileManagerUtil.FilesNameAttrib].Value;
				}

				return true;
			}
			catch (Exception ex)
			{
				throw new FileException(FileManagerUtil.GetMessage("PRJFILE_READ_ERR"), ex);
			}
		}

	}
}
