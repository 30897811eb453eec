using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using FileManager;
using Framework.Controls.OLBar;
using ErrorLogger;

namespace TORNEVAN
{
	/// <summary>
	/// The main window: manages the project (File menu, toolbar), transfers it to a drive (Tools
	/// menu) and opens the screens as MDI children from the outlook bar.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Data Members
		/// <summary>
		/// The folder of the program; the template folder Default lies in it.
		/// </summary>
		public static string ExeInstalledDir = Application.StartupPath;
		/// <summary>
		/// True right after a project was created.
		/// </summary>
		public static bool isNewProject;

		public System.Windows.Forms.StatusBar StatusBar;
		private bool _hasProjectChanged;
		private Project _project;

		private MainMenu mnuMain;
		private MenuItem mnuFile;
		private MenuItem mnuEdit;
		private MenuItem mnuTools;
		private MenuItem mnuSave;
		private MenuItem mnuSaveAs;
		private MenuItem mnuClose;
		private MenuItem mnuExport;
		private MenuItem mnuImport;
		private ToolBar tbMain;
		private ToolBarButton tbbNew;
		private ToolBarButton tbbOpen;
		private ToolBarButton tbbSave;
		private OLBar olBar;
		#endregion

		#region Constructor
		public MainForm()
		{
			InitializeComponent();
			AppUtil.SetMainForm(this);
			EnableProjectCommands();
		}

		private void InitializeComponent()
		{
			this.mnuFile = new MenuItem("&File", new MenuItem[] {
				new MenuItem("&New Project...", new EventHandler(this.mnuNew_Click), Shortcut.CtrlN),
				new MenuItem("&Open Project...", new EventHandler(this.mnuOpen_Click), Shortcut.CtrlO),
				this.mnuSave = new MenuItem("&Save", new EventHandler(this.mnuSave_Click), Shortcut.CtrlS),
				this.mnuSaveAs = new MenuItem("Save &As...", new EventHandler(this.mnuSaveAs_Click)),
				this.mnuClose = new MenuItem("&Close Project", new EventHandler(this.mnuClose_Click)),
				new MenuItem("-"),
				new MenuItem("E&xit", new EventHandler(this.mnuExit_Click)) });
			this.mnuEdit = new MenuItem("&Edit", new MenuItem[] {
				new MenuItem("&Delete", new EventHandler(this.mnuDelete_Click)) });
			this.mnuTools = new MenuItem("&Tools", new MenuItem[] {
				this.mnuExport = new MenuItem("&Export to Drive...", new EventHandler(this.mnuExport_Click)),
				this.mnuImport = new MenuItem("&Import from Drive...", new EventHandler(this.mnuImport_Click)) });
			this.mnuMain = new MainMenu(new MenuItem[] { this.mnuFile, this.mnuEdit, this.mnuTools });

			this.tbbNew = new ToolBarButton("New");
			this.tbbOpen = new ToolBarButton("Open");
			this.tbbSave = new ToolBarButton("Save");
			this.tbMain = new ToolBar();
			this.tbMain.Buttons.AddRange(new ToolBarButton[] { this.tbbNew, this.tbbOpen, this.tbbSave });
			this.tbMain.ButtonClick += new ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);

			this.olBar = new OLBar();
			this.olBar.Dock = DockStyle.Left;
			this.olBar.Width = 130;
			this.olBar.AddBar("Screens");
			this.olBar.AddItem(0, AppUtil.GetMessage("ID_WS_TITLE"), null);
			this.olBar.AddItem(0, AppUtil.GetMessage("ID_YS_TITLE"), null);
			this.olBar.AddItem(0, "Settings", null);
			this.olBar.AddItem(0, AppUtil.GetMessage("ID_OC_OCTITLE"), null);
			this.olBar.ItemClicked += new ItemClickedEventHandler(this.olBar_ItemClicked);

			this.StatusBar = new System.Windows.Forms.StatusBar();
			this.StatusBar.Text = AppUtil.GetMessage("ID_READY");

			this.ClientSize = new System.Drawing.Size(1240, 900);
			this.Controls.Add(this.olBar);
			this.Controls.Add(this.tbMain);
			this.Controls.Add(this.StatusBar);
			this.IsMdiContainer = true;
			this.Menu = this.mnuMain;
			this.Text = AppUtil.ApplicationName;
			this.Load += new EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
		}
		#endregion

		#region Properties
		public bool HasProjectChanged
		{
			get { return _hasProjectChanged; }
			set { _hasProjectChanged = value; }
		}

		public Project GetActiveProject()
		{
			return _project;
		}
		#endregion

		#region Menus, toolbar and bar
		public void DisableFileMenu(bool disable)
		{
			mnuFile.Enabled = !disable;
		}

		public void DisableEditMenu(bool disable)
		{
			mnuEdit.Enabled = !disable;
		}

		public void DisableToolsMenu(bool disable)
		{
			mnuTools.Enabled = !disable && _project != null;
		}

		public void DisableToolbar(bool disable)
		{
			tbMain.Enabled = !disable;
		}

		public void EnableOLBar(bool enable)
		{
			olBar.Enabled = enable;
		}

		private void EnableProjectCommands()
		{
			bool open = (_project != null);
			mnuSave.Enabled = open;
			mnuSaveAs.Enabled = open;
			mnuClose.Enabled = open;
			mnuTools.Enabled = open;
			tbbSave.Enabled = open;
			olBar.Enabled = open;
			this.Text = open ? AppUtil.ApplicationName + " - " + _project.GetProjectFile().ProjectName : AppUtil.ApplicationName;
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			if (StartupObject.sharedMemory != null)
				StartupObject.sharedMemory.WriteHandle(this.Handle);
			SplashScreen.CloseForm();
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !CloseProject();
		}

		private void tbMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button == tbbNew)
				mnuNew_Click(sender, e);
			else if (e.Button == tbbOpen)
				mnuOpen_Click(sender, e);
			else if (e.Button == tbbSave)
				mnuSave_Click(sender, e);
		}

		/// <summary>
		/// Opens the screen of the item, or brings it to the front when it is open already.
		/// </summary>
		private bool olBar_ItemClicked(object sender, ItemClicked_EventArgs e)
		{
			if (_project == null)
				return false;
			// The settings and chime screens disable the Edit menu while they are shown; the
			// screens stay open side by side, so it follows the one brought forward (set first:
			// Mono copies the menu into the bar of a maximized screen).
			Type type = ScreenType(e.ItemIndex);
			DisableEditMenu(type == typeof(Settings) || type == typeof(OriginalChime));
			foreach (Form child in this.MdiChildren)
			{
				if (child.GetType() == type)
				{
					child.Activate();
					return true;
				}
			}
			CommonForm screen = CreateScreen(e.ItemIndex);
			if (screen == null)
				return false;
			screen.MdiParent = this;
			screen.WindowState = FormWindowState.Maximized;
			screen.Show();
			return true;
		}

		/// <summary>
		/// The screens of the bar's items, in the order of the items.
		/// </summary>
		private Type ScreenType(int item)
		{
			switch (item)
			{
				case 0: return typeof(WeeklySchedule);
				case 1: return typeof(YearlySchedule);
				case 2: return typeof(Settings);
				case 3: return typeof(OriginalChime);
				default: return null;
			}
		}

		private CommonForm CreateScreen(int item)
		{
			switch (item)
			{
				case 0: return new WeeklySchedule();
				case 1: return new YearlySchedule();
				case 2: return new Settings(new Framework.Controls.Frame());
				case 3: return new OriginalChime(new Framework.Controls.Frame());
				default: return null;
			}
		}
		#endregion

		#region File menu
		private void mnuNew_Click(object sender, EventArgs e)
		{
			if (!CloseProject())
				return;
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Title = "New Project";
			dialog.Filter = "Project (*.prj)|*.prj";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Run(delegate { NewProject(dialog.FileName); });
		}

		private void mnuOpen_Click(object sender, EventArgs e)
		{
			if (!CloseProject())
				return;
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Project (*.prj)|*.prj";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Run(delegate { OpenProject(dialog.FileName); });
		}

		private void mnuSave_Click(object sender, EventArgs e)
		{
			if (_project != null)
				Run(delegate { SaveProject(); });
		}

		private void mnuSaveAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Title = "Save Project As";
			dialog.Filter = "Project (*.prj)|*.prj";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Run(delegate { SaveProjectAs(dialog.FileName); });
		}

		private void mnuClose_Click(object sender, EventArgs e)
		{
			Run(delegate { CloseProject(); });
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void mnuDelete_Click(object sender, EventArgs e)
		{
			CommonForm screen = this.ActiveMdiChild as CommonForm;
			if (screen != null)
				screen.Delete();
		}

		private void Run(MethodInvoker job)
		{
			try
			{
				job();
			}
			catch (Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			EnableProjectCommands();
		}

		/// <summary>
		/// Creates the project named by the file name in its own folder beside it, e.g.
		/// C:\Work\Demo.prj gives C:\Work\Demo\Demo.prj, from the template folder Default.
		/// </summary>
		public bool NewProject(string prjFile)
		{
			PAT600Project project = new PAT600Project();
			if (!project.Create(Path.GetFileNameWithoutExtension(prjFile), Path.GetDirectoryName(prjFile), Path.Combine(ExeInstalledDir, "Default")))
				return false;
			SetProject(project);
			isNewProject = true;
			return true;
		}

		public bool OpenProject(string prjFile)
		{
			PAT600Project project = new PAT600Project();
			if (!project.Open(prjFile))
				return false;
			SetProject(project);
			isNewProject = false;
			return true;
		}

		private void SetProject(Project project)
		{
			_project = project;
			_hasProjectChanged = false;
			EnableProjectCommands();
		}

		/// <summary>
		/// Each open screen saves its part of the project.
		/// </summary>
		public bool SaveProject()
		{
			foreach (Form child in this.MdiChildren)
			{
				CommonForm screen = child as CommonForm;
				if (screen != null && !screen.Save())
					return false;
			}
			_hasProjectChanged = false;
			return true;
		}

		/// <summary>
		/// Saves the project into a new folder beside the file name and goes on with the copy.
		/// </summary>
		public bool SaveProjectAs(string prjFile)
		{
			if (!SaveProject())
				return false;
			string name = Path.GetFileNameWithoutExtension(prjFile);
			string folder = Path.GetDirectoryName(prjFile);
			if (!_project.SaveAs(name, folder))
				return false;
			CloseScreens();
			_project.Close();
			return OpenProject(Path.Combine(Path.Combine(folder, name), name + ".prj"));
		}

		/// <summary>
		/// Asks to save a changed project; false when the user cancels.
		/// </summary>
		public bool CloseProject()
		{
			if (_project == null)
				return true;
			if (_hasProjectChanged)
			{
				DialogResult result = MessageBox.Show(AppUtil.GetMessage("ERR_MF_SAVE"), AppUtil.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
					return false;
				if (result == DialogResult.Yes && !SaveProject())
					return false;
			}
			CloseScreens();
			_project.Close();
			_project = null;
			_hasProjectChanged = false;
			EnableProjectCommands();
			return true;
		}

		private void CloseScreens()
		{
			foreach (Form child in this.MdiChildren)
			{
				CommonForm screen = child as CommonForm;
				if (screen != null)
					screen.CloseScreen();
				else
					child.Close();
			}
		}
		#endregion

		#region Tools menu
		private void mnuExport_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = "Export to Drive";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Run(delegate { Transfer(dialog.SelectedPath, true); });
		}

		private void mnuImport_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = "Import from Drive";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Run(delegate { Transfer(dialog.SelectedPath, false); });
		}

		/// <summary>
		/// Export converts the scripts to the device files and copies them to the drive; import
		/// copies them from the drive and converts them back to scripts, then rereads the project.
		/// </summary>
		public bool Transfer(string drive, bool export)
		{
			string errMsg = "";
			if (export && !SaveProject())
				return false;
			if (export && !_project.Scr2Bin(ref errMsg))
			{
				ErrorLog.Show(LogType.FILE, errMsg);
				return false;
			}
			if (!drive.EndsWith("\\") && !drive.EndsWith("/"))
				drive += "\\";
			ArrayList paths = export ? _project.GetExportPath(drive) : _project.GetImportPath(drive);
			foreach (FPath path in paths)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path.destPath));
				File.Copy(path.sourcePath, path.destPath, true);
			}
			if (!export)
			{
				if (!_project.Bin2Scr(ref errMsg))
				{
					ErrorLog.Show(LogType.FILE, errMsg);
					return false;
				}
				string prjFile = Path.Combine(_project.GetProjectFile().ProjectPath, _project.GetProjectFile().ProjectName + ".prj");
				CloseScreens();
				_project.Close();
				OpenProject(prjFile);
			}
			StatusBar.Text = AppUtil.GetMessage("ID_READY");
			return true;
		}
		#endregion
	}
}
