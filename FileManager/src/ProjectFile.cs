namespace FileManager
{
	/// <summary>
	/// ProjectFile의 기반 클래스
	/// </summary>
	public class ProjectFile	
	{
		/// <summary>
		/// 프로젝트 명
		/// </summary>
		protected string _projectName;
		
		/// <summary>
		/// 프로젝트파일의 경로
		/// </summary>
		protected string _filePath;


		/// <summary>
		/// 사용 모델명
		/// </summary>
		protected string _appModel;


		/// <summary>
		/// 프로젝트명
		/// </summary>
		public string ProjectName
		{
			// ProjectName, ProjectPath and AppModel are read-only. They stay null until a subclass
			// fills the protected fields.
			get{return _projectName;}
		}
		
		
		/// <summary>
		/// 작업 경로
		/// </summary>
		public string ProjectPath
		{
			get{return _filePath;}
		}
		



		public string AppModel
		{
			get{return _appModel;}
		}







		/// <summary>
		/// 프로젝트파일을 생성한다.
		/// </summary>
		/// <param name="prjName">생성할 프로젝트파일명</param>
		/// <param name="workFilePath">파일이 생성될 경로</param>
		/// <returns>true=성공, false=실패</returns>
		public bool Create(string prjName, string workFilePath)
		{
			// The result is whatever the subclass hook returns. The base class reports true
			// without creating a file.
			return OnCreate(prjName, workFilePath);
		}

		/// <summary>
		/// 프로젝트파일 열기
		/// </summary>
		/// <param name="fileName">프로젝트파일의 이름</param>
		/// <returns>True=성공, False=실패</returns>
		public bool Open(string fileName)
		{
			return OnOpen(fileName);
		}


		/// <summary>
		/// 프로젝트파일 저장
		/// </summary>
		/// <returns>True=성공, False=실패</returns>
		public bool Save()
		{
			return OnSave();
		}


		/// <summary>
		/// 새 이름으로 저장
		/// </summary>
		/// <param name="newProjectName"></param>
		/// <param name="newFilePath"></param>
		/// <returns></returns>
		public bool SaveAs(string newProjectName, string newFilePath)
		{
			return OnSaveAs(newProjectName, newFilePath);
		}
								   
				
		/// <summary>
		/// 프로젝트파일 닫기
		/// </summary>
		/// <returns>True=성공, False=실패</returns>
		public bool Close()
		{
			return OnClose();
		}


		/// <summary>
		/// 셋업파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetSetupFilename()
		{
			// All filename getters return null unless a subclass overrides the matching hook, so
			// callers must check for null before building paths.
			return OnGetSetupFilename();
		}


		/// <summary>
		/// 키파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetKeyFilename()
		{
			return OnGetKeyFilename();
		}


		/// <summary>
		/// 패턴파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetPatternFilename()
		{
			return OnGetPatternFilename();
		}

		/// <summary>
		/// 플레이리스트 파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetPlFilename()
		{
			return OnGetPlFilename();
		}


		/// <summary>
		/// 스케쥴파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetScheduleFilename()
		{
			return OnGetScheduleFilename();
		}


		/// <summary>
		/// 시보리스트 파일명 반환
		/// </summary>
		/// <returns></returns>
		public string GetChimesListFilename()
		{
			return OnGetChimesListFilename();
		}


		/// <summary>
		/// 각 파일들의 이름을 반환
		/// </summary>
		/// <returns></returns>
		public string[] GetAllFileNames()
		{
			// Returns null by default, not an empty array.
			return OnGetAllFileNames();
		}


		/// <summary>
		/// 패턴별 comment 파일 이름을 반환
		/// </summary>
		/// <returns></returns>
		public string GetPatternCommentFilename()
		{
			// The hook for this method is OnGetCommentFilename, not OnGetPatternCommentFilename.
			// Subclasses must override that name to change the result.
			return OnGetCommentFilename();
		}

		/// <summary>
		/// 년 파일 이름을 반환
		/// </summary>
		/// <returns></returns>
		public string GetYearFilename()
		{
			return OnGetYearFilename();
		}
		


		/// <summary>
		/// Create 
		/// </summary>
		/// <param name="prjFileName"></param>
		/// <param name="workFilePath"></param>
		/// <returns></returns>
		protected virtual bool OnCreate(string prjFileName, string workFilePath)
		{
			// The lifecycle hooks default to true, so a subclass that overrides nothing always
			// reports success.
			return true;
		}


		/// <summary>
		/// Open
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		protected virtual bool OnOpen(string fileName)
		{
			return true;
		}


		/// <summary>
		/// Save
		/// </summary>
		/// <returns></returns>
		protected virtual bool OnSave()
		{
			return true;
		}



		protected virtual bool OnSaveAs(string newProjectName, string newFilePath)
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
		/// 셋업 파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string  OnGetSetupFilename()
		{
			// Null means "no such file" for this project type. The other filename hooks follow the
			// same rule.
			return null;
		}


		/// <summary>
		/// 키파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetKeyFilename()
		{
			return null;
		}

		/// <summary>
		/// 패턴파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetPatternFilename()
		{
			return null;
		}


		/// <summary>
		/// 플레이리스트 파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetPlFilename()
		{
			return null;
		}

		/// <summary>
		/// 스케쥴 파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetScheduleFilename()
		{
			return null;
		}

		/// <summary>
		/// 시보리스트 파일명 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetChimesListFilename()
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
		/// 패턴별 comment 파일 이름을 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetCommentFilename()
		{
			return null;
		}


		/// <summary>
		/// 년파일명을 반환
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetYearFilename()
		{
			return null;
		}
	}


	/// <summary>
	/// PADA600Project File
	/// </summary>
	public class PADA600ProjectFile:ProjectFile
	{
		/// <summary>
		/// Overrides only the lifecycle hooks. The filename hooks are inherited, so every filename
		/// getter returns null for this type.
		/// </summary>
		protected override bool OnCreate(string prjFileName, string workFilePath)
		{
			return true;
		}

		protected override bool OnOpen(string fileName)
		{
			return true;
		}

		protected override bool OnSave()
		{
			return true;
		}

		protected override bool OnSaveAs(string newProjectName, string newFilePath)
		{
			return true;
		}
		protected override bool OnClose()
		{
			return true;
		}
	}
}
