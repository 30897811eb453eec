/*
 * Runs the chime management screen, which has two grids. The library grid lists the validated .wav
 * files in the chime library folder, with their play times. The device grid has 99 slots and shows
 * which CH000nn0.jav files exist in the CHIME folder of the drive picked in the drive tiles.
 * Select copies library names into consecutive device slots, and Save writes the slot names into
 * the active project's chime list file. Export encodes each named slot's .wav through the native
 * riffmgr.dll routines, then either copies the result to the drive or sends it over the serial
 * connection. The library grid must be built first, because the device grid and later row edits
 * reuse the header models, visual models and cell behaviors it creates. Long steps disable the
 * form through EnableScreen, and a timer turns it back on. Progress is written to the output list
 * box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ErrorLogger;
using TORNEVAN;


namespace TORNEVAN
{
	/// <summary>
	/// Summary description for OriginalChime.
	/// </summary>
	public class OriginalChime : CommonForm
	{
		#region const definitions
		// constants definitions for chime management
		private const int _gridTileGap = 10;
		/// <summary>
		/// Pixels between the bottom of the drive tiles and the Export button; the gap above the
		/// tiles is _gridTileGap.
		/// </summary>
		private const int _exportTileGap = 10;
		/// <summary>
		/// Each chime grid is 40 percent of the form height: a 600-pixel form gives 600 / 100 * 40
		/// = 240 pixels. The same value is also used as the pixel width of column 0 in both grids.
		/// </summary>
		private const int _gridHeightPercent = 40;
		/// <summary>
		/// The output list takes 22 percent of the form height, so a 600-pixel form gives a
		/// 132-pixel log.
		/// </summary>
		private const int _listHeightPercent = 22;
		/// <summary>
		/// Subfolder of the active project's path where encoded files are written during export;
		/// each one is deleted after it is copied or sent.
		/// </summary>
		private const string _tempDir = "\\TMP";
		private const string _deviceChimeDir = "\\CHIME";
		private const string _chimeListDir = "\\CHIME";
		private const string _chimeFileName = "\\CHIMES.LST";
		/// <summary>
		/// Appended to a library grid name to rebuild the file path in the library folder, and used
		/// as the search pattern when the library grid is filled.
		/// </summary>
		private const string _chimeFileExt = ".wav";
		/// <summary>
		/// Name of the encoded file for a device slot: slot 7 formats as "CH000070.jav".
		/// reinitializeDeviceChimeGrid reads the slot number back from characters 5 and 6 of this
		/// name.
		/// </summary>
		private const string _encodedFileName = "CH000{0:00}0.jav";
		private const string _chimeCategory = " ";
		private const string _chimeCountKey = " ";
		/// <summary>
		/// Key of one slot in the chime list file: slot 5 formats as "chime05".
		/// </summary>
		private const string _chimeKey = "chime{0:00}";
		/// <summary>
		/// Open-dialog filter; the localized label from ID_OC_CHIME_FILTER fills {0}, and only
		/// *.wav files are offered.
		/// </summary>
		private const string _chimeFilter = "{0} (*.wav)|*.wav";
		// wav file header
		private const float _bitRate = 16;
		/// <summary>
		/// Channel count that WAVFileHeaderValidation accepts at 44.1 kHz; at 22.05 kHz it accepts
		/// this or _chNum2.
		/// </summary>
		private const int _chNum1 = 1;
		private const int _chNum2 = 2;
		// for timer
		private const int _enableScreenTimerInterval = 1;

		/// <summary>
		/// Compared with the file's sample rate divided by _hertzUnit, so a 44100 Hz header matches
		/// 44.1.
		/// </summary>
		private const float _sampleFreq1 = 44.1f;    //MONO   = (44.1*1000)*1bit   = 44.1K bps
		private const float _sampleFreq2 = 22.05f;   //STEREO = (22.05*1000)*2byte = 44.1K bps
	    /// <summary>
	    /// Divisor that turns the header's sample rate in Hz into kHz before it is compared with
	    /// _sampleFreq1 and _sampleFreq2.
	    /// </summary>
	    private const int _hertzUnit = 1000;
		/// <summary>
		/// Divisor used on GetWAVPlayTime results: the arithmetic treats the returned value as
		/// thousandths of a second.
		/// </summary>
		private const int _durationUnit = 1000;

		#endregion
		
		#region controls variables
		private SourceGrid2.Grid grdOriginalChimeGrid;
		private SourceGrid2.Grid grdDeviceChimeGrid;
		private System.Windows.Forms.ListBox lstLog;
		private Framework.Controls.ControlListView.ControlListView driveTiles;
		private System.Windows.Forms.Label lblOriginalChime;
		private System.Windows.Forms.Label lblDeviceChime;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.ContextMenu mnuOriginalChimeCntxtMenu;
		private System.Windows.Forms.ContextMenu mnuDeviceChimeCntxtMenu;
		private System.Windows.Forms.MenuItem mnuBrowse;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem mnuDeviceChimeDelete;
		/// <summary>
		/// Created by the field initializer rather than the designer; OriginalChime_Load sets its
		/// interval and attaches tmrEnableScreen_Tick.
		/// </summary>
		private System.Windows.Forms.Timer tmrEnableScreen = new Timer();
		private System.Windows.Forms.ContextMenu mnuOutput;
		private System.Windows.Forms.MenuItem mnuClearOutput;
		
		private System.Windows.Forms.Label lblLog;
		private System.Windows.Forms.Button m_playButton;
		
        /// <summary>
        /// Bold, left-aligned header style for the name column. ColHeaderModel1 is right-aligned
        /// for the time column and ColHeaderModel2 is centered for the number column; all three are
        /// built in InitializeOriginalChimeGrid.
        /// </summary>
        private SourceGrid2.VisualModels.Header ColHeaderModel ;
        private SourceGrid2.VisualModels.Header ColHeaderModel1;
        private SourceGrid2.VisualModels.Header ColHeaderModel2;
        /// <summary>
        /// Regular-weight, centered style for the row-number cells in column 0 of both grids,
        /// including the "*" row.
        /// </summary>
        private SourceGrid2.VisualModels.Header RowHeaderModel;
        
        private SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior;
        private SourceGrid2.BehaviorModels.Resize FixedWidthBehavior;
        /// <summary>
        /// Both behavior objects get this form as OriginalChimeRef. BrowseLinkBehaviour is the one
        /// attached to the header, name and time cells of both grids.
        /// </summary>
        private OriginalChimeCustomBehavior BrowseLinkBehaviour1 ;
        private OriginalChimeCustomBehavior BrowseLinkBehaviour ;
	
		private SourceGrid2.DataModels.IDataModel m_CellEditor_ChimeName;
		/// <summary>
		/// Row styles chosen by parity. m_VisualProperties is for odd-row names, and
		/// m_VisualProperties1 for even-row names with a tinted background. Properties 2 and 3 are
		/// the right-aligned time-column versions of those two. Properties 4 and 5 are plain and
		/// are exposed through public properties.
		/// </summary>
		private SourceGrid2.VisualModels.Common m_VisualProperties;
		private SourceGrid2.VisualModels.Common m_VisualProperties1;
		private SourceGrid2.VisualModels.Common m_VisualProperties2;
		private SourceGrid2.VisualModels.Common m_VisualProperties3;
		private SourceGrid2.VisualModels.Common m_VisualProperties4;
		private SourceGrid2.VisualModels.Common m_VisualProperties5;
		#endregion

		#region properties

		/// <summary>
		/// Original Chime Mouse Position
		/// </summary>
		public Point OriginalChimeMousePos
		{
			// Converts the screen cursor position into the library grid's client coordinates, so a
			// caller can tell which cell the mouse is over.
			get{return grdOriginalChimeGrid.PointToClient(Control.MousePosition);}
		}

		/// <summary>
		/// Device Chime Mouse Position
		/// </summary>
		public Point DeviceChimeMousePos
		{
			get{return grdDeviceChimeGrid.PointToClient(Control.MousePosition);}
		}

		/// <summary>
		/// Original Chime Context Menu
		/// </summary>
		public ContextMenu OriginalChimeGridCntxt
		{
			// OriginalChimeGridCntxt and OriginalChimeContextMenu both return this same menu.
			get{return mnuOriginalChimeCntxtMenu;}
		}

		/// <summary>
		/// Device Chime Context Menu
		/// </summary>
		public ContextMenu DeviceChimeGridCntxt
		{
			get{return mnuDeviceChimeCntxtMenu;}
		}

		/// <summary>
		/// Original Chime Grid
		/// </summary>
		public SourceGrid2.Grid OriginalChimeGrid
		{
			get{return grdOriginalChimeGrid;}
		}

		/// <summary>
		/// Device Chime Grid
		/// </summary>
		public SourceGrid2.Grid DeviceChimeGrid
		{
			get{return grdDeviceChimeGrid;}
		}

		/// <summary>
		/// Original Chime Context Menu
		/// </summary>
		public ContextMenu OriginalChimeContextMenu
		{
			get{return mnuOriginalChimeCntxtMenu;}
		}

		/// <summary>
		/// Device Chime Context Menu
		/// </summary>
		public ContextMenu DeviceChimeContextMenu
		{
			get{return mnuDeviceChimeCntxtMenu;}
		}

		/// <summary>
		/// MenuItem Delete of Original Chime Context Menu
		/// </summary>
		public MenuItem OriginalChimeDeleteMenuItem
		{
			get{return mnuDelete;}
		}

		/// <summary>
		/// MenuItem Delete of Device Chime Context Menu
		/// </summary>
		public MenuItem DeviceChimeDeleteMenuItem
		{
			get{return mnuDeviceChimeDelete;}
		}

		/// <summary>
		/// Visual Properties 1 for Device Chime Grid
		/// </summary>
		public SourceGrid2.VisualModels.Common VisualProperties4
		{
			get{return m_VisualProperties4;}
		}

		/// <summary>
		/// Visual Properties  for Device Chime Grid
		/// </summary>
		public SourceGrid2.VisualModels.Common VisualProperties5
		{
			get{return m_VisualProperties5;}
		}

		#endregion


		#region variables for environment
		/// <summary>
		/// Applied in the constructor after InitializeComponent, replacing the GrayText background
		/// that the designer code sets.
		/// </summary>
		private Color _titleBkColor = Color.FromArgb(231,237,246); // background color of the title label
		/// <summary>
		/// Folder of the last file chosen in BrowseChimeFiles; while it stays empty, the dialog
		/// opens at its default location.
		/// </summary>
		private string _chimeDialogInitialDir = string.Empty;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.Container components = null;

		#region Constructor / Destructor
		public OriginalChime(Framework.Controls.Frame wFrame)
		{
			InitializeComponent();
			// Must come after InitializeComponent, which creates lblTitle and sets its designer
			// color.
			lblTitle.BackColor = _titleBkColor;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code

		#region native functions
		/// <summary>
		/// For accessing DLL
		/// </summary>
		/// <param name="infilename"></param>
		/// <param name="outFilename"></param>
		/// <returns>int</returns>
		[DllImport ("riffmgr.dll", EntryPoint="EncodeWAV")]
		extern static int EncodeWAV (string infilename,
			string outFilename);
		/// <summary>
		/// For accessing DLL
		/// </summary>
		/// <param name="infilename"></param>
		/// <returns> int </returns>
		[DllImport ("riffmgr.dll", EntryPoint="GetWAVPlayTime")]
		extern static int GetWAVPlayTime (string infilename);
		/// <summary>
		/// Fills the size, bit rate, format tag, channel count and sample rate of a RIFF file
		/// through the ref arguments. WAVFileHeaderValidation treats a return of zero or less as a
		/// failed read.
		/// </summary>
		[DllImport ("riffmgr.dll", EntryPoint="GetRiffInfo")]
		extern static int GetRiffInfo (
			string filename,
			ref  uint  psize,  
			ref  uint  pbitRate,
			ref  uint  pformat,
			ref  uint  pchNum,
			ref  uint  psampleFreq);
		#endregion 

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OriginalChime));
			this.grdOriginalChimeGrid = new SourceGrid2.Grid();
			this.mnuOriginalChimeCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuBrowse = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.grdDeviceChimeGrid = new SourceGrid2.Grid();
			this.mnuDeviceChimeCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuDeviceChimeDelete = new System.Windows.Forms.MenuItem();
			this.lstLog = new System.Windows.Forms.ListBox();
			this.driveTiles = new Framework.Controls.ControlListView.ControlListView();
			this.lblOriginalChime = new System.Windows.Forms.Label();
			this.lblDeviceChime = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblLog = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.mnuOutput = new System.Windows.Forms.ContextMenu();
			this.mnuClearOutput = new System.Windows.Forms.MenuItem();
			this.m_playButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// grdOriginalChimeGrid
			// 
			this.grdOriginalChimeGrid.AccessibleDescription = resources.GetString("grdOriginalChimeGrid.AccessibleDescription");
			this.grdOriginalChimeGrid.AccessibleName = resources.GetString("grdOriginalChimeGrid.AccessibleName");
			this.grdOriginalChimeGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grdOriginalChimeGrid.Anchor")));
			this.grdOriginalChimeGrid.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grdOriginalChimeGrid.AutoScrollMargin")));
			this.grdOriginalChimeGrid.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grdOriginalChimeGrid.AutoScrollMinSize")));
			this.grdOriginalChimeGrid.AutoSizeMinHeight = 10;
			this.grdOriginalChimeGrid.AutoSizeMinWidth = 10;
			this.grdOriginalChimeGrid.AutoStretchColumnsToFitWidth = false;
			this.grdOriginalChimeGrid.AutoStretchRowsToFitHeight = false;
			this.grdOriginalChimeGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grdOriginalChimeGrid.BackgroundImage")));
			this.grdOriginalChimeGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdOriginalChimeGrid.ContextMenu = this.mnuOriginalChimeCntxtMenu;
			this.grdOriginalChimeGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdOriginalChimeGrid.CustomSort = false;
			this.grdOriginalChimeGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grdOriginalChimeGrid.Dock")));
			this.grdOriginalChimeGrid.Enabled = ((bool)(resources.GetObject("grdOriginalChimeGrid.Enabled")));
			this.grdOriginalChimeGrid.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdOriginalChimeGrid.Font = ((System.Drawing.Font)(resources.GetObject("grdOriginalChimeGrid.Font")));
			this.grdOriginalChimeGrid.GridToolTipActive = true;
			this.grdOriginalChimeGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grdOriginalChimeGrid.ImeMode")));
			this.grdOriginalChimeGrid.Location = ((System.Drawing.Point)(resources.GetObject("grdOriginalChimeGrid.Location")));
			this.grdOriginalChimeGrid.Name = "grdOriginalChimeGrid";
			this.grdOriginalChimeGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grdOriginalChimeGrid.RightToLeft")));
			this.grdOriginalChimeGrid.ScrollPenColor = System.Drawing.Color.Black;
			this.grdOriginalChimeGrid.Size = ((System.Drawing.Size)(resources.GetObject("grdOriginalChimeGrid.Size")));
			this.grdOriginalChimeGrid.SpecialKeys = ((SourceGrid2.GridSpecialKeys) ((((((((SourceGrid2.GridSpecialKeys.Arrows 
				| SourceGrid2.GridSpecialKeys.Tab) 
				| SourceGrid2.GridSpecialKeys.PageDownUp) 
				| SourceGrid2.GridSpecialKeys.Enter) 
				| SourceGrid2.GridSpecialKeys.Escape) 
				| SourceGrid2.GridSpecialKeys.Control) 
				| SourceGrid2.GridSpecialKeys.Shift) 
				| SourceGrid2.GridSpecialKeys.Space)));
			this.grdOriginalChimeGrid.TabIndex = ((int)(resources.GetObject("grdOriginalChimeGrid.TabIndex")));
			this.grdOriginalChimeGrid.Text = resources.GetString("grdOriginalChimeGrid.Text");
			this.grdOriginalChimeGrid.Visible = ((bool)(resources.GetObject("grdOriginalChimeGrid.Visible")));
			// 
			// mnuOriginalChimeCntxtMenu
			// 
			this.mnuOriginalChimeCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									   this.mnuBrowse,
																									   this.mnuDelete});
			this.mnuOriginalChimeCntxtMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mnuOriginalChimeCntxtMenu.RightToLeft")));
			// 
			// mnuBrowse
			// 
			this.mnuBrowse.DefaultItem = true;
			this.mnuBrowse.Enabled = ((bool)(resources.GetObject("mnuBrowse.Enabled")));
			this.mnuBrowse.Index = 0;
			this.mnuBrowse.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuBrowse.Shortcut")));
			this.mnuBrowse.ShowShortcut = ((bool)(resources.GetObject("mnuBrowse.ShowShortcut")));
			this.mnuBrowse.Text = resources.GetString("mnuBrowse.Text");
			this.mnuBrowse.Visible = ((bool)(resources.GetObject("mnuBrowse.Visible")));
			this.mnuBrowse.Click += new System.EventHandler(this.mnuBrowse_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Enabled = ((bool)(resources.GetObject("mnuDelete.Enabled")));
			this.mnuDelete.Index = 1;
			this.mnuDelete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuDelete.Shortcut")));
			this.mnuDelete.ShowShortcut = ((bool)(resources.GetObject("mnuDelete.ShowShortcut")));
			this.mnuDelete.Text = resources.GetString("mnuDelete.Text");
			this.mnuDelete.Visible = ((bool)(resources.GetObject("mnuDelete.Visible")));
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// grdDeviceChimeGrid
			// 
			this.grdDeviceChimeGrid.AccessibleDescription = resources.GetString("grdDeviceChimeGrid.AccessibleDescription");
			this.grdDeviceChimeGrid.AccessibleName = resources.GetString("grdDeviceChimeGrid.AccessibleName");
			this.grdDeviceChimeGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grdDeviceChimeGrid.Anchor")));
			this.grdDeviceChimeGrid.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grdDeviceChimeGrid.AutoScrollMargin")));
			this.grdDeviceChimeGrid.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grdDeviceChimeGrid.AutoScrollMinSize")));
			this.grdDeviceChimeGrid.AutoSizeMinHeight = 10;
			this.grdDeviceChimeGrid.AutoSizeMinWidth = 10;
			this.grdDeviceChimeGrid.AutoStretchColumnsToFitWidth = false;
			this.grdDeviceChimeGrid.AutoStretchRowsToFitHeight = false;
			this.grdDeviceChimeGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grdDeviceChimeGrid.BackgroundImage")));
			this.grdDeviceChimeGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdDeviceChimeGrid.ContextMenu = this.mnuDeviceChimeCntxtMenu;
			this.grdDeviceChimeGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdDeviceChimeGrid.CustomSort = false;
			this.grdDeviceChimeGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grdDeviceChimeGrid.Dock")));
			this.grdDeviceChimeGrid.Enabled = ((bool)(resources.GetObject("grdDeviceChimeGrid.Enabled")));
			this.grdDeviceChimeGrid.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdDeviceChimeGrid.Font = ((System.Drawing.Font)(resources.GetObject("grdDeviceChimeGrid.Font")));
			this.grdDeviceChimeGrid.GridToolTipActive = true;
			this.grdDeviceChimeGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grdDeviceChimeGrid.ImeMode")));
			this.grdDeviceChimeGrid.Location = ((System.Drawing.Point)(resources.GetObject("grdDeviceChimeGrid.Location")));
			this.grdDeviceChimeGrid.Name = "grdDeviceChimeGrid";
			this.grdDeviceChimeGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grdDeviceChimeGrid.RightToLeft")));
			this.grdDeviceChimeGrid.ScrollPenColor = System.Drawing.Color.Black;
			this.grdDeviceChimeGrid.Size = ((System.Drawing.Size)(resources.GetObject("grdDeviceChimeGrid.Size")));
			this.grdDeviceChimeGrid.SpecialKeys = ((SourceGrid2.GridSpecialKeys) ((((((((SourceGrid2.GridSpecialKeys.Arrows 
				| SourceGrid2.GridSpecialKeys.Tab) 
				| SourceGrid2.GridSpecialKeys.PageDownUp) 
				| SourceGrid2.GridSpecialKeys.Enter) 
				| SourceGrid2.GridSpecialKeys.Escape) 
				| SourceGrid2.GridSpecialKeys.Control) 
				| SourceGrid2.GridSpecialKeys.Shift) 
				| SourceGrid2.GridSpecialKeys.Space)));
			this.grdDeviceChimeGrid.TabIndex = ((int)(resources.GetObject("grdDeviceChimeGrid.TabIndex")));
			this.grdDeviceChimeGrid.Text = resources.GetString("grdDeviceChimeGrid.Text");
			this.grdDeviceChimeGrid.Visible = ((bool)(resources.GetObject("grdDeviceChimeGrid.Visible")));
			// 
			// mnuDeviceChimeCntxtMenu
			// 
			this.mnuDeviceChimeCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									   this.mnuDeviceChimeDelete});
			this.mnuDeviceChimeCntxtMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mnuDeviceChimeCntxtMenu.RightToLeft")));
			// 
			// mnuDeviceChimeDelete
			// 
			this.mnuDeviceChimeDelete.Enabled = ((bool)(resources.GetObject("mnuDeviceChimeDelete.Enabled")));
			this.mnuDeviceChimeDelete.Index = 0;
			this.mnuDeviceChimeDelete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuDeviceChimeDelete.Shortcut")));
			this.mnuDeviceChimeDelete.ShowShortcut = ((bool)(resources.GetObject("mnuDeviceChimeDelete.ShowShortcut")));
			this.mnuDeviceChimeDelete.Text = resources.GetString("mnuDeviceChimeDelete.Text");
			this.mnuDeviceChimeDelete.Visible = ((bool)(resources.GetObject("mnuDeviceChimeDelete.Visible")));
			this.mnuDeviceChimeDelete.Click += new System.EventHandler(this.mnuDeviceChimeDelete_Click);
			// 
			// lstLog
			// 
			this.lstLog.AccessibleDescription = resources.GetString("lstLog.AccessibleDescription");
			this.lstLog.AccessibleName = resources.GetString("lstLog.AccessibleName");
			this.lstLog.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstLog.Anchor")));
			this.lstLog.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstLog.BackgroundImage")));
			this.lstLog.ColumnWidth = ((int)(resources.GetObject("lstLog.ColumnWidth")));
			this.lstLog.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstLog.Dock")));
			this.lstLog.Enabled = ((bool)(resources.GetObject("lstLog.Enabled")));
			this.lstLog.Font = ((System.Drawing.Font)(resources.GetObject("lstLog.Font")));
			this.lstLog.HorizontalExtent = ((int)(resources.GetObject("lstLog.HorizontalExtent")));
			this.lstLog.HorizontalScrollbar = ((bool)(resources.GetObject("lstLog.HorizontalScrollbar")));
			this.lstLog.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstLog.ImeMode")));
			this.lstLog.IntegralHeight = ((bool)(resources.GetObject("lstLog.IntegralHeight")));
			this.lstLog.ItemHeight = ((int)(resources.GetObject("lstLog.ItemHeight")));
			this.lstLog.Location = ((System.Drawing.Point)(resources.GetObject("lstLog.Location")));
			this.lstLog.Name = "lstLog";
			this.lstLog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstLog.RightToLeft")));
			this.lstLog.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstLog.ScrollAlwaysVisible")));
			this.lstLog.Size = ((System.Drawing.Size)(resources.GetObject("lstLog.Size")));
			this.lstLog.TabIndex = ((int)(resources.GetObject("lstLog.TabIndex")));
			this.lstLog.Visible = ((bool)(resources.GetObject("lstLog.Visible")));
			// 
			// driveTiles
			// 
			this.driveTiles.AccessibleDescription = resources.GetString("driveTiles.AccessibleDescription");
			this.driveTiles.AccessibleName = resources.GetString("driveTiles.AccessibleName");
			this.driveTiles.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("driveTiles.Anchor")));
			this.driveTiles.AutoAdjustHeight = false;
			this.driveTiles.AutoResize = false;
			this.driveTiles.AutoScroll = ((bool)(resources.GetObject("driveTiles.AutoScroll")));
			this.driveTiles.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("driveTiles.AutoScrollMargin")));
			this.driveTiles.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("driveTiles.AutoScrollMinSize")));
			this.driveTiles.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.driveTiles.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("driveTiles.BackgroundImage")));
			this.driveTiles.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("driveTiles.Dock")));
			this.driveTiles.Enabled = ((bool)(resources.GetObject("driveTiles.Enabled")));
			this.driveTiles.Font = ((System.Drawing.Font)(resources.GetObject("driveTiles.Font")));
			this.driveTiles.HorizontalSpacing = 5;
			this.driveTiles.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("driveTiles.ImeMode")));
			this.driveTiles.ItemHeight = 72;
			this.driveTiles.ItemHorverColor = System.Drawing.Color.Snow;
			this.driveTiles.ItemNormalColor = System.Drawing.Color.White;
			this.driveTiles.ItemSelectionColor = System.Drawing.Color.WhiteSmoke;
			this.driveTiles.ItemWidth = 150;
			this.driveTiles.Location = ((System.Drawing.Point)(resources.GetObject("driveTiles.Location")));
			this.driveTiles.Name = "driveTiles";
			this.driveTiles.NormalColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.driveTiles.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("driveTiles.RightToLeft")));
			this.driveTiles.Selected = false;
			this.driveTiles.SelectedColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
			this.driveTiles.Size = ((System.Drawing.Size)(resources.GetObject("driveTiles.Size")));
			this.driveTiles.TabIndex = ((int)(resources.GetObject("driveTiles.TabIndex")));
			this.driveTiles.Title = "Control List View";
			this.driveTiles.VerticleSpacing = 5;
			this.driveTiles.Visible = ((bool)(resources.GetObject("driveTiles.Visible")));
			// 
			// lblOriginalChime
			// 
			this.lblOriginalChime.AccessibleDescription = resources.GetString("lblOriginalChime.AccessibleDescription");
			this.lblOriginalChime.AccessibleName = resources.GetString("lblOriginalChime.AccessibleName");
			this.lblOriginalChime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblOriginalChime.Anchor")));
			this.lblOriginalChime.AutoSize = ((bool)(resources.GetObject("lblOriginalChime.AutoSize")));
			this.lblOriginalChime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblOriginalChime.Dock")));
			this.lblOriginalChime.Enabled = ((bool)(resources.GetObject("lblOriginalChime.Enabled")));
			this.lblOriginalChime.Font = ((System.Drawing.Font)(resources.GetObject("lblOriginalChime.Font")));
			this.lblOriginalChime.Image = ((System.Drawing.Image)(resources.GetObject("lblOriginalChime.Image")));
			this.lblOriginalChime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOriginalChime.ImageAlign")));
			this.lblOriginalChime.ImageIndex = ((int)(resources.GetObject("lblOriginalChime.ImageIndex")));
			this.lblOriginalChime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblOriginalChime.ImeMode")));
			this.lblOriginalChime.Location = ((System.Drawing.Point)(resources.GetObject("lblOriginalChime.Location")));
			this.lblOriginalChime.Name = "lblOriginalChime";
			this.lblOriginalChime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblOriginalChime.RightToLeft")));
			this.lblOriginalChime.Size = ((System.Drawing.Size)(resources.GetObject("lblOriginalChime.Size")));
			this.lblOriginalChime.TabIndex = ((int)(resources.GetObject("lblOriginalChime.TabIndex")));
			this.lblOriginalChime.Text = resources.GetString("lblOriginalChime.Text");
			this.lblOriginalChime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOriginalChime.TextAlign")));
			this.lblOriginalChime.Visible = ((bool)(resources.GetObject("lblOriginalChime.Visible")));
			// 
			// lblDeviceChime
			// 
			this.lblDeviceChime.AccessibleDescription = resources.GetString("lblDeviceChime.AccessibleDescription");
			this.lblDeviceChime.AccessibleName = resources.GetString("lblDeviceChime.AccessibleName");
			this.lblDeviceChime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDeviceChime.Anchor")));
			this.lblDeviceChime.AutoSize = ((bool)(resources.GetObject("lblDeviceChime.AutoSize")));
			this.lblDeviceChime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDeviceChime.Dock")));
			this.lblDeviceChime.Enabled = ((bool)(resources.GetObject("lblDeviceChime.Enabled")));
			this.lblDeviceChime.Font = ((System.Drawing.Font)(resources.GetObject("lblDeviceChime.Font")));
			this.lblDeviceChime.Image = ((System.Drawing.Image)(resources.GetObject("lblDeviceChime.Image")));
			this.lblDeviceChime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDeviceChime.ImageAlign")));
			this.lblDeviceChime.ImageIndex = ((int)(resources.GetObject("lblDeviceChime.ImageIndex")));
			this.lblDeviceChime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDeviceChime.ImeMode")));
			this.lblDeviceChime.Location = ((System.Drawing.Point)(resources.GetObject("lblDeviceChime.Location")));
			this.lblDeviceChime.Name = "lblDeviceChime";
			this.lblDeviceChime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDeviceChime.RightToLeft")));
			this.lblDeviceChime.Size = ((System.Drawing.Size)(resources.GetObject("lblDeviceChime.Size")));
			this.lblDeviceChime.TabIndex = ((int)(resources.GetObject("lblDeviceChime.TabIndex")));
			this.lblDeviceChime.Text = resources.GetString("lblDeviceChime.Text");
			this.lblDeviceChime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDeviceChime.TextAlign")));
			this.lblDeviceChime.Visible = ((bool)(resources.GetObject("lblDeviceChime.Visible")));
			// 
			// lblTitle
			// 
			this.lblTitle.AccessibleDescription = resources.GetString("lblTitle.AccessibleDescription");
			this.lblTitle.AccessibleName = resources.GetString("lblTitle.AccessibleName");
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTitle.Anchor")));
			this.lblTitle.AutoSize = ((bool)(resources.GetObject("lblTitle.AutoSize")));
			this.lblTitle.BackColor = System.Drawing.SystemColors.GrayText;
			this.lblTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTitle.Dock")));
			this.lblTitle.Enabled = ((bool)(resources.GetObject("lblTitle.Enabled")));
			this.lblTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblTitle.Font")));
			this.lblTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblTitle.Image")));
			this.lblTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.ImageAlign")));
			this.lblTitle.ImageIndex = ((int)(resources.GetObject("lblTitle.ImageIndex")));
			this.lblTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTitle.ImeMode")));
			this.lblTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblTitle.Location")));
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTitle.RightToLeft")));
			this.lblTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblTitle.Size")));
			this.lblTitle.TabIndex = ((int)(resources.GetObject("lblTitle.TabIndex")));
			this.lblTitle.Text = resources.GetString("lblTitle.Text");
			this.lblTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.TextAlign")));
			this.lblTitle.Visible = ((bool)(resources.GetObject("lblTitle.Visible")));
			// 
			// lblLog
			// 
			this.lblLog.AccessibleDescription = resources.GetString("lblLog.AccessibleDescription");
			this.lblLog.AccessibleName = resources.GetString("lblLog.AccessibleName");
			this.lblLog.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLog.Anchor")));
			this.lblLog.AutoSize = ((bool)(resources.GetObject("lblLog.AutoSize")));
			this.lblLog.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLog.Dock")));
			this.lblLog.Enabled = ((bool)(resources.GetObject("lblLog.Enabled")));
			this.lblLog.Font = ((System.Drawing.Font)(resources.GetObject("lblLog.Font")));
			this.lblLog.Image = ((System.Drawing.Image)(resources.GetObject("lblLog.Image")));
			this.lblLog.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLog.ImageAlign")));
			this.lblLog.ImageIndex = ((int)(resources.GetObject("lblLog.ImageIndex")));
			this.lblLog.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLog.ImeMode")));
			this.lblLog.Location = ((System.Drawing.Point)(resources.GetObject("lblLog.Location")));
			this.lblLog.Name = "lblLog";
			this.lblLog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLog.RightToLeft")));
			this.lblLog.Size = ((System.Drawing.Size)(resources.GetObject("lblLog.Size")));
			this.lblLog.TabIndex = ((int)(resources.GetObject("lblLog.TabIndex")));
			this.lblLog.Text = resources.GetString("lblLog.Text");
			this.lblLog.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLog.TextAlign")));
			this.lblLog.Visible = ((bool)(resources.GetObject("lblLog.Visible")));
			// 
			// btnSelect
			// 
			this.btnSelect.AccessibleDescription = resources.GetString("btnSelect.AccessibleDescription");
			this.btnSelect.AccessibleName = resources.GetString("btnSelect.AccessibleName");
			this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnSelect.Anchor")));
			this.btnSelect.BackColor = System.Drawing.Color.White;
			this.btnSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelect.BackgroundImage")));
			this.btnSelect.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSelect.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnSelect.Dock")));
			this.btnSelect.Enabled = ((bool)(resources.GetObject("btnSelect.Enabled")));
			this.btnSelect.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnSelect.FlatStyle")));
			this.btnSelect.Font = ((System.Drawing.Font)(resources.GetObject("btnSelect.Font")));
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelect.ImageAlign")));
			this.btnSelect.ImageIndex = ((int)(resources.GetObject("btnSelect.ImageIndex")));
			this.btnSelect.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnSelect.ImeMode")));
			this.btnSelect.Location = ((System.Drawing.Point)(resources.GetObject("btnSelect.Location")));
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnSelect.RightToLeft")));
			this.btnSelect.Size = ((System.Drawing.Size)(resources.GetObject("btnSelect.Size")));
			this.btnSelect.TabIndex = ((int)(resources.GetObject("btnSelect.TabIndex")));
			this.btnSelect.Text = resources.GetString("btnSelect.Text");
			this.btnSelect.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelect.TextAlign")));
			this.btnSelect.Visible = ((bool)(resources.GetObject("btnSelect.Visible")));
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnExport
			// 
			this.btnExport.AccessibleDescription = resources.GetString("btnExport.AccessibleDescription");
			this.btnExport.AccessibleName = resources.GetString("btnExport.AccessibleName");
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnExport.Anchor")));
			this.btnExport.BackColor = System.Drawing.Color.White;
			this.btnExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExport.BackgroundImage")));
			this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnExport.Dock")));
			this.btnExport.Enabled = ((bool)(resources.GetObject("btnExport.Enabled")));
			this.btnExport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnExport.FlatStyle")));
			this.btnExport.Font = ((System.Drawing.Font)(resources.GetObject("btnExport.Font")));
			this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
			this.btnExport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnExport.ImageAlign")));
			this.btnExport.ImageIndex = ((int)(resources.GetObject("btnExport.ImageIndex")));
			this.btnExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnExport.ImeMode")));
			this.btnExport.Location = ((System.Drawing.Point)(resources.GetObject("btnExport.Location")));
			this.btnExport.Name = "btnExport";
			this.btnExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnExport.RightToLeft")));
			this.btnExport.Size = ((System.Drawing.Size)(resources.GetObject("btnExport.Size")));
			this.btnExport.TabIndex = ((int)(resources.GetObject("btnExport.TabIndex")));
			this.btnExport.Text = resources.GetString("btnExport.Text");
			this.btnExport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnExport.TextAlign")));
			this.btnExport.Visible = ((bool)(resources.GetObject("btnExport.Visible")));
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// mnuOutput
			// 
			this.mnuOutput.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuClearOutput});
			this.mnuOutput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mnuOutput.RightToLeft")));
			// 
			// mnuClearOutput
			// 
			this.mnuClearOutput.Enabled = ((bool)(resources.GetObject("mnuClearOutput.Enabled")));
			this.mnuClearOutput.Index = 0;
			this.mnuClearOutput.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuClearOutput.Shortcut")));
			this.mnuClearOutput.ShowShortcut = ((bool)(resources.GetObject("mnuClearOutput.ShowShortcut")));
			this.mnuClearOutput.Text = resources.GetString("mnuClearOutput.Text");
			this.mnuClearOutput.Visible = ((bool)(resources.GetObject("mnuClearOutput.Visible")));
			this.mnuClearOutput.Click += new System.EventHandler(this.mnuClearOutput_Click);
			// 
			// m_playButton
			// 
			this.m_playButton.AccessibleDescription = resources.GetString("m_playButton.AccessibleDescription");
			this.m_playButton.AccessibleName = resources.GetString("m_playButton.AccessibleName");
			this.m_playButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_playButton.Anchor")));
			this.m_playButton.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_playButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_playButton.BackgroundImage")));
			this.m_playButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_playButton.Dock")));
			this.m_playButton.Enabled = ((bool)(resources.GetObject("m_playButton.Enabled")));
			this.m_playButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_playButton.FlatStyle")));
			this.m_playButton.Font = ((System.Drawing.Font)(resources.GetObject("m_playButton.Font")));
			this.m_playButton.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.m_playButton.Image = ((System.Drawing.Image)(resources.GetObject("m_playButton.Image")));
			this.m_playButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_playButton.ImageAlign")));
			this.m_playButton.ImageIndex = ((int)(resources.GetObject("m_playButton.ImageIndex")));
			this.m_playButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_playButton.ImeMode")));
			this.m_playButton.Location = ((System.Drawing.Point)(resources.GetObject("m_playButton.Location")));
			this.m_playButton.Name = "m_playButton";
			this.m_playButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_playButton.RightToLeft")));
			this.m_playButton.Size = ((System.Drawing.Size)(resources.GetObject("m_playButton.Size")));
			this.m_playButton.TabIndex = ((int)(resources.GetObject("m_playButton.TabIndex")));
			this.m_playButton.Text = resources.GetString("m_playButton.Text");
			this.m_playButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_playButton.TextAlign")));
			this.m_playButton.Visible = ((bool)(resources.GetObject("m_playButton.Visible")));
			this.m_playButton.Click += new System.EventHandler(this.OnMusicPlaying);
			// 
			// OriginalChime
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_playButton);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.lblLog);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblDeviceChime);
			this.Controls.Add(this.lblOriginalChime);
			this.Controls.Add(this.driveTiles);
			this.Controls.Add(this.lstLog);
			this.Controls.Add(this.grdDeviceChimeGrid);
			this.Controls.Add(this.grdOriginalChimeGrid);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "OriginalChime";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OriginalChime_Load);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Load the ChimeManagement Form
		/// used to initialize the grids and controls
		/// triggered by the Form Load event
		/// </summary>
		private void OriginalChime_Load(object sender, System.EventArgs e)
		{	
			// The order of these steps matters. The library grid creates the header models,
			// behaviors and visual models that the device grid reuses. The drive tiles must exist
			// before reinitializeDeviceChimeGrid reads the selected tile's title.
			try
			{
				// Shows the wait cursor and disables the controls while the library folder is
				// scanned and every WAV header is read.
				EnableScreen(false);
				tmrEnableScreen.Interval = _enableScreenTimerInterval;
				// The interval is one millisecond, so the tick fires almost as soon as the export
				// handler returns and queued messages are processed.
				tmrEnableScreen.Tick += new EventHandler(tmrEnableScreen_Tick);
                this.Resize += new EventHandler(OriginalChime_Resize);
				// The Clear item is hidden until DisplayLog writes the first line, so an empty log
				// offers nothing to clear.
				mnuOutput.MenuItems.Remove(mnuClearOutput); 
				InitializeOriginalChimeGrid(); // method to initialize the original Grid
				InitializeDeviceChimeGrid(); // method to initialize the device Grid (device chimelist)
				InitializeDriveTiles(); // method to initialize the Drive Tiles
				InitializeOutputList(); // method to initialize the output log list box
				// Overwrites the device grid's name column with the slots actually present on the
				// first selected drive, replacing the values InitializeDeviceChimeGrid read from
				// the chime list file.
				reinitializeDeviceChimeGrid(driveTiles.SelectedItem.Title);
				EnableScreen(true);
				// Disables the main form's Edit menu while this screen is open; OnClose enables it
				// again.
				AppUtil.GetMainForm().DisableEditMenu(true);
				// Building the grids does not count as an edit, so the form starts clean.
				SetDirty(false);
                // Sizes the form to end just below the log: the Export button's bottom, plus the
                // gap from there to the log label, the label's height and the list's height.
                this.Height = btnExport.Bottom + lstLog.Height + lblLog.Height + (lblLog.Top-btnExport.Bottom) ;
                this.AutoScroll = true;
                // Leaves the first chime row selected, so Select and the Browse menu have a focus
                // row to act on.
                SelectGridRow(ref grdOriginalChimeGrid, 1);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// This method is called to check if the current form has unsaved data.
		/// Any unsaved data may result in the loss of data.
		/// </summary>
		/// <returns>A boolean value that specifies whether there is unsaved data in the current form.</returns>
		protected override bool OnIsDirty()
		{
			// DirtyForm is set only through SetDirty: after Select adds chimes, after a
			// device-slot delete, and cleared on load and after a successful save.
			return DirtyForm;
		}

		/// <summary>
		/// This method is called to save the form.
		/// Forms which require the user to save may implement this.
		/// </summary>
		/// <returns>A boolean value that specifies whether the form was successfully saved.</returns>
		protected override bool OnSave()
		{
			// Rewrites all 99 slot keys in the project's chime list file from the device grid,
			// then saves the file. Returns false, after a message box and a log entry, when
			// filling or saving fails; an exception is logged and also returns false.
			try
			{
				// Set default
				bool saveRet = true;
				// Get the chime list file of the active project.
				FileManager.ChimesListFile chimeFile = GetChimeFile();
				// Fill the chimelist
				saveRet = FillChimeList(ref chimeFile);
				// A false result means a key could not be written, so the file is left unsaved and
				// the dirty flag stays set.
				if(saveRet == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OC_FILE"),AppUtil.ApplicationName,
						MessageBoxButtons.OK,MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OC_FILE"));
					return saveRet;
				}
				// save the file
				saveRet = chimeFile.Save();
				// Same message as the fill failure; the dirty flag is kept so that closing or
				// exporting can prompt again.
				if(saveRet == false)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_OC_FILE"),AppUtil.ApplicationName,
						MessageBoxButtons.OK,MessageBoxIcon.Error);
					ErrorLog.Write(LogType.FILE, AppUtil.GetMessage("ERR_OC_FILE"));
					return saveRet;
				}
				// dirty flag set to false to indicate that the file is saved.
				SetDirty(false);
			}
			catch (Exception ex)
			{
				HandleException(ex);
				return false;
			}
			// Reached only after both steps succeed and the dirty flag has been cleared.
			return true;
		}

		/// <summary>
		/// This method is called when the form is closed.
		/// </summary>
		protected override void OnClose()
		{
			try
			{
				// This restores the Edit menu that OriginalChime_Load disabled.
				AppUtil.GetMainForm().DisableEditMenu(false);
				this.Close();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// This method is called when a successful communication was reported to this window
		/// either thru the UploadAll or Upload option.
		/// </summary>
		protected override void OnCommunication_Event()
		{		
			try
			{
				// Called after an upload succeeds; it restores the cursor, the status text, the
				// controls and the main menus.
				EnableScreen(true);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// This method is called when the MainForm receives a device change event. This is triggered
		/// whenver a device is connected or disconnected from the system
		/// </summary>
		protected override void OnDeviceChanged()
		{		
			// Rebuilds the drive tiles and reloads the device grid for whichever tile ends up
			// selected.
			UpdateDriveList();
		}
		/// <summary>
		/// UpdateDriveList is used to return the collection of drive which is present
		/// in the system currently and update the tiles with this information
		/// </summary>
		private void UpdateDriveList()
		{
			// get the updated drive list
			System.Collections.ArrayList driveList = AppUtil.GetDriveList();
			// The tiles mirror the drive list with its first entry left out, so four drives give
			// three tiles. Tiles are added or removed at the end until the counts match, then
			// every title and description is overwritten in order.
			Framework.Controls.ControlListView.TileListItem listItem;
			// loop if the currents drive list is not synchronous with the systems drive information
			if (driveTiles.Count < driveList.Count - 1)
			{
				// With two tiles and five drives, this adds tiles at indexes 2 and 3, giving four;
				// each new tile gets OnDriveChanged as its callback, like those made in
				// InitializeDriveTiles.
				for(int index = driveTiles.Count; index < driveList.Count - 1; index++)
				{
					listItem = new Framework.Controls.ControlListView.TileListItem();
					listItem.m_callback = new Framework.Controls.ControlListView.TileListItem.m_chimeListReinitializeCallback(this.OnDriveChanged);
					driveTiles.Add(listItem);
				}
			}
			// loop if the currents drive list is not synchronous with the systems drive information
			if (driveTiles.Count > driveList.Count - 1)
			{
				// Removes from the end backwards so the remaining indexes stay valid; with five
				// tiles and three drives, indexes 4, 3 and 2 go.
				for(int index = driveTiles.Count - 1; index >= driveList.Count - 1; index--)
				{
					driveTiles.RemoveAt(index);
				}
			}
			// set the drive name and discription in the tile corresponding to the drive 
			int tileIndex = 0;
			// Skips the first entry of the drive list, matching InitializeDriveTiles, so tile 0
			// corresponds to the list's second drive.
			bool bfirstDrive = true;
			foreach(DriveInfo di in driveList)
			{
				if(bfirstDrive)
				{
					bfirstDrive = false;
					continue;
				}
				driveTiles[tileIndex].Title = di.Letter;
				driveTiles[tileIndex].Description = di.Name;
				driveTiles[tileIndex].Footer = string.Empty;
				tileIndex++;
			}
			// set the first tile as default selected tile
			if (driveTiles[0] != null)
			{
				// After the update, the first tile is selected again whichever drive was chosen
				// before, and the device grid below is reloaded for that tile.
				driveTiles[0].Selected = true;
			}
			// set the focus to the control list view
			driveTiles.Select();
			driveTiles.Focus();

			// Reads the selected tile's title as the drive root; the device grid then shows that
			// drive's CHIME folder.
			reinitializeDeviceChimeGrid(driveTiles.SelectedItem.Title);
		}
		
		#region event handlers
		/// <summary>
		/// Browse Menuitem from the context menu of the original ChimeGrid
		/// </summary>
		private void mnuBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Adds a chosen .wav file to the library and puts it in the library grid's focus
                // row.
                BrowseChimeFiles();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}		
		}
		/// <summary>
		/// Onclick Event for Select Button
		/// used to select a chime file in the original grid and add it to the current drive
		/// also checks for validations
		/// </summary>
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Nothing to copy when no library row is selected.
				if(grdOriginalChimeGrid.Selection.SelectedRows.Length == 0)
					return;
				// Check for number of selected chimes exceeds 99
				if(grdDeviceChimeGrid.Selection.SelectedRows[0].Index + grdOriginalChimeGrid.Selection.SelectedRows.Length > grdDeviceChimeGrid.RowsCount) 
				{
					// Reached when the first selected device row plus the number of selected
					// library rows exceeds RowsCount. For example, row 98 with three library rows
					// selected in the 100-row grid gives 101 > 100. The count includes selected
					// rows that the loop would skip.
					MessageBox.Show(String.Format(AppUtil.GetMessage("MSG_OC_CHIME_OVERFLOW"),grdOriginalChimeGrid.Selection.SelectedRows.Length),AppUtil.ApplicationName,
						MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				// Slot that receives the next copied name; it advances only when a name is
				// actually written, so skipped rows leave no gaps.
				int selectedIndex = grdDeviceChimeGrid.Selection.SelectedRows[0].Index ;
				int chimecount = 0;
				for(int counter = 0; counter < grdOriginalChimeGrid.Selection.SelectedRows.Length; counter++ )
				{
					bool alreadySelected = false;
					// Row 0 is the column header, and the blank "*" row at the end has no name;
					// neither one uses a slot.
					if(grdOriginalChimeGrid.Selection.SelectedRows[counter].Index == 0 || grdOriginalChimeGrid[grdOriginalChimeGrid.Selection.SelectedRows[counter].Index ,1].DisplayText == "")
						 continue;// no action required for empty row
					// chime already contained ?
					for(int chiCounter = 1; chiCounter < grdDeviceChimeGrid.RowsCount; chiCounter++)
					{
						// Compares names with every device slot from 1 upward, so a chime already
						// present anywhere in the list is reported and skipped, not copied twice.
						if (grdOriginalChimeGrid[grdOriginalChimeGrid.Selection.SelectedRows[counter].Index ,1].DisplayText == grdDeviceChimeGrid[chiCounter ,1].DisplayText)
						{
							MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_OC_ALREADY_SELECTED"), grdDeviceChimeGrid[chiCounter ,1].DisplayText),AppUtil.ApplicationName,
								MessageBoxButtons.OK,MessageBoxIcon.Information);
							alreadySelected = true;
							break;
						}
					}
					if(alreadySelected)
						continue;
					// prompt user to replace the chime, skip it if the user declines
					if(grdDeviceChimeGrid[selectedIndex,1].DisplayText != string.Empty &&
						DialogResult.No == MessageBox.Show(String.Format(AppUtil.GetMessage("MSG_OC_CIME_REPLACE"),selectedIndex),AppUtil.ApplicationName,
						MessageBoxButtons.YesNo,MessageBoxIcon.Question) )
					{
						// Declining the replacement keeps the existing name; selectedIndex does
						// not move, so the next library row is offered for the same slot.
						continue;
					}
					chimecount++;
					// Only the name is stored in the slot; the file is encoded and put on the
					// drive later, by Export.
					grdDeviceChimeGrid[selectedIndex,1].Value = grdOriginalChimeGrid[grdOriginalChimeGrid.Selection.SelectedRows[counter].Index ,1].DisplayText;
					selectedIndex++;
				}
				// Moves the selection to the slot after the last one written, unless that slot
				// would be past the grid's last row.
				if (selectedIndex != grdDeviceChimeGrid.RowsCount)
				{
					this.SelectGridRow(ref grdDeviceChimeGrid,selectedIndex);
				}
				DisplayLog(String.Format(AppUtil.GetMessage("MSG_OC_CHIME_LIST_UPDATED"),chimecount));
				DisplayLog(AppUtil.GetMessage("ID_OC_READY"));
				// Nothing is marked changed when every row was skipped, already present or
				// declined.
				if (chimecount > 0)
					SetDirty(true);

			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
        /// <summary>
        /// Clears the selected device slots and deletes each slot's encoded file from the selected
        /// drive's CHIME folder, asking per chime through MessageBoxEx. Yes deletes this chime, No
        /// skips it, Cancel stops, and OK deletes it and the rest without asking.
        /// </summary>
        internal void DeleteFromChimeList()
        {
            int focusedRowindex = 0;
            // The selected indexes are copied first because SelectGridRow, called inside the loop,
            // clears the grid selection that this list comes from.
            int[] focusedRowIndexes = new int[grdDeviceChimeGrid.Selection.SelectedRows.Length];
            if (focusedRowIndexes.Length == 0)
            {
                return;
            }
            MessageBoxEx ifBoxOpt = new MessageBoxEx();
            ifBoxOpt.Title = AppUtil.ApplicationName;
            bool yestoall = false;
            int deletedChimes = 0;
            for (int counter = 0; counter < focusedRowIndexes.Length; counter++)
            {
                focusedRowIndexes[counter] = grdDeviceChimeGrid.Selection.SelectedRows[counter].Index;
            }
            string chimeName = string.Empty;
            bool cancelled = false;
            for (int counter = 0; counter < focusedRowIndexes.Length; counter++)
            {
                focusedRowindex = focusedRowIndexes[counter];
                // Row 0 is the column header and is never a slot.
                if (focusedRowindex == 0 )
                {
                    continue;
                }
                if (focusedRowindex < grdDeviceChimeGrid.RowsCount)
                {
                    // Moves the highlight to the row being asked about, so the user sees which
                    // chime the prompt means.
                    this.SelectGridRow(ref grdDeviceChimeGrid, focusedRowindex);
                }
                if (focusedRowindex != 0)
                {
                    chimeName = grdDeviceChimeGrid[focusedRowindex, 1].DisplayText;
                    if (chimeName == string.Empty)	// exception occured before, txtbox was emptied
                    {
                        continue;
                    }
                    // Slot 12 of drive "E:" gives "E:\CHIME\CH000120.jav"; the file is deleted
                    // only when it exists, but the slot name is cleared either way.
                    string deleteFile = driveTiles.SelectedItem.Title + "\\CHIME\\" + string.Format(_encodedFileName, focusedRowindex);
                    
                    if (!yestoall)
                    {
                        ifBoxOpt.Message = String.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_CHIME_LIST"), chimeName);
                        DialogResult dr = ifBoxOpt.ShowDialog();
                        // MessageBoxEx reports Yes to all as DialogResult.OK.
                        switch (dr)
                        {
                            case DialogResult.Cancel:
                                cancelled = true;
                                break;
                            case DialogResult.No:
                                continue;
                            case DialogResult.Yes:
                                // A single Yes leaves yestoall unset, so the next chime is asked
                                // about again.
                                yestoall = false;
                                if (System.IO.File.Exists(deleteFile))
                                {
                                    System.IO.File.Delete(deleteFile);
                                }
                                break;
                            case DialogResult.OK:
                                // From here on, the else branch below deletes the remaining
                                // selected chimes without asking.
                                yestoall = true;
                                if (System.IO.File.Exists(deleteFile))
                                {
                                    System.IO.File.Delete(deleteFile);
                                }
                                break;
                        }
                        if (cancelled)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Reached only after an earlier OK, so no dialog is shown for this chime.
                        if (System.IO.File.Exists(deleteFile))
                        {
                            System.IO.File.Delete(deleteFile);
                        }
                    }
                    // Empties the slot in the grid; the chime list file changes only when the form
                    // is saved.
                    grdDeviceChimeGrid[focusedRowindex, 1].Value = string.Empty;
                    grdDeviceChimeGrid.Rows[focusedRowindex].Focus();
                    deletedChimes++;
                    DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_CHIME_LIST_FILE_DELETE"), chimeName));
                }
            }
            ifBoxOpt.Dispose();
            // Once at least one row was selected, the form is marked changed whatever the answers
            // were.
            SetDirty(true);
            DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_CHIME_LIST_DELETE"), deletedChimes));
            DisplayLog(AppUtil.GetMessage("ID_OC_READY"));
        }
        /// <summary>
        /// Context-menu handler for the device grid; exceptions are logged and shown instead of
        /// escaping.
        /// </summary>
        private void mnuDeviceChimeDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeleteFromChimeList();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
		/// <summary>
		/// Deletes the selected library chimes, with prompts, and removes their rows.
		/// </summary>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeleteChimeFromLibrary(true);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}		
		}
        /// <summary>
        /// Deletes chime files from the library folder. With deleteRow true, it works on the
        /// selected rows, asks per chime like DeleteFromChimeList, and removes each row. With
        /// false, it works on the focus row only, asks nothing and keeps the row, as
        /// BrowseChimeFiles needs when it replaces that row's chime.
        /// </summary>
        internal bool DeleteChimeFromLibrary(bool deleteRow)
        {
            string libPath = AppUtil.GetFolderSettings().ChimeLib;
            int focusedRowindex = 0;
            SourceGrid2.RowInfo[] focusedRowIndexes;
            if (deleteRow)
            {
                focusedRowIndexes = new SourceGrid2.RowInfo[grdOriginalChimeGrid.Selection.SelectedRows.Length];
            }
            else
            {
                focusedRowIndexes = new SourceGrid2.RowInfo[1];
            }
            if (focusedRowIndexes.Length == 0)
            {
                return true;
            }
            if (deleteRow)
            {
                for (int counter = 0; counter < focusedRowIndexes.Length; counter++)
                {
                    focusedRowIndexes[counter] = grdOriginalChimeGrid.Selection.SelectedRows[counter];
                }
            }
            else
            {
                // The focus row is used so that BrowseChimeFiles can put the new name into this
                // same row after the old file has been deleted.
                focusedRowIndexes[0] = grdOriginalChimeGrid.FocusRow;
            }
            MessageBoxEx ifBoxOpt = new MessageBoxEx();
            ifBoxOpt.Title = AppUtil.ApplicationName;
            bool yestoall = false;
            int deletedChimes = 0;
            string chimeName = string.Empty;
            bool cancelled = false;
            for (int counter = 0; counter < focusedRowIndexes.Length; counter++)
            {
                focusedRowindex = focusedRowIndexes[counter].Index;
                if (focusedRowindex == 0 )
                {
                    continue;
                }
                if (focusedRowindex < grdOriginalChimeGrid.RowsCount)
                {
                    this.SelectGridRow(ref grdOriginalChimeGrid, focusedRowindex);
                }
                chimeName = grdOriginalChimeGrid[focusedRowindex, 1].DisplayText;
                // Returning here ends the whole operation, so chimes later in the selection are
                // not processed.
                if (chimeName == string.Empty)	// exception occured before, txtbox was emptied
                {
                    ifBoxOpt.Dispose();
                    return true;
                }

                // Rebuilds the library path from the row's name plus ".wav"; the displayed name is
                // the file name with its extension removed.
                string orgFile = libPath + "\\" + grdOriginalChimeGrid[focusedRowindex, 1] + _chimeFileExt;
                // A missing file is logged and ends the operation without removing the row.
                if (!System.IO.File.Exists(orgFile))
                {
                    this.DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_FILE_NOT_FOUND"), orgFile));
                    ifBoxOpt.Dispose();
                    return true;
                }
                // Prompts only when rows are being removed; the BrowseChimeFiles path (deleteRow
                // false) deletes without asking.
                if (!yestoall)
                {
                    if (deleteRow)
                    {
                        ifBoxOpt.Message = String.Format(AppUtil.GetMessage("MSG_DEL_CNFRM_CHIME_LIB"), chimeName);
                        DialogResult dr = ifBoxOpt.ShowDialog();
                        switch (dr)
                        {
                            case DialogResult.Cancel:
                                cancelled = true;
                                break;
                            case DialogResult.No:
                                continue;
                            // Yes deletes this chime only; OK (Yes to all) switches off prompting
                            // for the rest of this selection.
                            case DialogResult.OK:
                                yestoall = true;
                                break;
                            case DialogResult.Yes:
                                break;
                        }
                        if (cancelled)
                        {
                            break;
                        }
                    }
                }
                // Clears the read-only attribute first, because File.Delete throws on a read-only
                // file.
                System.IO.FileAttributes flags = System.IO.File.GetAttributes(orgFile);
                if ((flags & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    System.IO.File.SetAttributes(orgFile, flags & ~System.IO.FileAttributes.ReadOnly);
                }

                System.IO.File.Delete(orgFile);

                if (deleteRow)
                {
                    // Removing a row shifts every later row up by one. Their numbers and stripe
                    // colors are therefore rebuilt from the removed index down to the end.
                    grdOriginalChimeGrid.Rows.Remove(focusedRowindex);
                    this.ResizeColumns();
                    this.SelectGridRow(ref grdOriginalChimeGrid, focusedRowindex);
                    // reinitialize rows in chimelist
                    for (int newindex = focusedRowindex; newindex < grdOriginalChimeGrid.RowsCount; newindex++)
                    {
                        // The last row is the blank entry row and keeps "*". For example, removing
                        // row 3 from rows 1 to 5 plus "*" renumbers the old rows 4 and 5 as 3 and
                        // 4, and puts "*" on the new row 5.
                        if (grdOriginalChimeGrid.RowsCount - 1 == newindex)
                        {
                            grdOriginalChimeGrid[newindex, 0].Value = "*";
                        }
                        else
                        {
                            grdOriginalChimeGrid[newindex, 0].Value = newindex;
                        }
                        // Odd rows take the plain styles and even rows the tinted ones, the same
                        // parity rule InitializeOriginalChimeGrid uses.
                        if (newindex % 2 == 1)
                        {
                            grdOriginalChimeGrid[newindex, 1].VisualModel = this.m_VisualProperties;
                            grdOriginalChimeGrid[newindex, 3].VisualModel = this.m_VisualProperties2;
                        }
                        else
                        {
                            grdOriginalChimeGrid[newindex, 1].VisualModel = this.m_VisualProperties1;
                            grdOriginalChimeGrid[newindex, 3].VisualModel = this.m_VisualProperties3;
                        }
                    }
                }
                deletedChimes++;
                this.DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_CHIME_LIB_FILE_DELETE"), chimeName));
            }
            ifBoxOpt.Dispose();
            this.DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_CHIME_LIB_DELETE"), deletedChimes));
            this.DisplayLog(AppUtil.GetMessage("ID_OC_READY"));
            return true;
        }
		#region ConnectToDevice
		/// <summary>
		/// To make a connection with the communication port
		/// </summary>
		private bool ConnectToDevice()
		{
            
			// Opens the communication link with the port settings from the configuration, showing
			// progress in the main status bar. Returns true only when Connect returns 200.
			// Otherwise the returned error text is shown in the status bar and the log and false
			// is returned; an exception is logged and shown, then false is returned.
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_CONNECTING");
				string errMesg = "";
				FileManager.PortSettings curPortSetting = AppUtil.GetConfig().GetPortSettings();
				 long cRes = AppUtil.GetCommunication().
					Connect( curPortSetting.ComPort,
						(uint) curPortSetting.TransmissionRate,
						(uint) curPortSetting.DataBits, 
						curPortSetting.GetStopBit_uint(),
						curPortSetting.GetParity_uint(),
						curPortSetting.GetFlowControl_uint(),
						0,0,ref errMesg);
				// Any code other than 200 counts as failure.
				if(cRes != 200)
				{
					AppUtil.MDIForm.StatusBar.Text = errMesg;
					this.DisplayLog(errMesg);
					return false;
				}
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");
				return true;
			}
			catch (System.Exception _saveException)
			{
				ErrorLog.Write(LogType.FILE, _saveException);
				ErrorLog.Show(LogType.FILE, _saveException);
			}
			return false;
		}
		/// <summary>
		/// Sends one file over the already opened communication link. On failure, it copies the
		/// returned error text into errMessage for the caller's log entry and returns false.
		/// </summary>
		private bool SendFile(string srcFile, string destFile, ref string errMessage)
		{
			try
			{
				string errMesg = string.Empty;
                Communication comm = AppUtil.GetCommunication();
				// SendFile receives only the source path.
				if(200 != comm.SendFile(srcFile,ref errMesg))
				{
					errMessage = errMesg;
					return false;
				}
				return true;


			}
			catch (System.Exception _saveException)
			{
				ErrorLog.Write(LogType.FILE, _saveException);
				ErrorLog.Show(LogType.FILE, _saveException);
			}
			return false;
		}
		#endregion
		/// <summary>
		/// Export Button Click EventHandler
		/// Used to export/move the files from the original location to the selected drive location
		/// i.e from library to the device
		/// <see cref="btnExport_Click"/> event handler.
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			// Exports the device grid's named slots to the selected tile. Unsaved changes must be
			// saved first, or the export is cancelled. Each slot's .wav is then encoded into the
			// project's TMP folder, and the encoded file is either copied into the drive's CHIME
			// folder or sent over the port, then deleted. The device grid is reloaded afterwards.
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_EXPORT");
				// Export uses the saved chime list, so unsaved slot edits either get saved or stop
				// the export.
				if(DirtyForm == true)
				{
					if(DialogResult.Yes == MessageBox.Show(AppUtil.GetMessage("ID_OC_SAVE_EXPORT"), AppUtil.ApplicationName, 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						OnSave();
					}
					else
					{
						MessageBox.Show(AppUtil.GetMessage("ID_OC_EXPORT_CANCEL"), AppUtil.ApplicationName, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						DisplayLog(AppUtil.GetMessage("ID_OC_EXPORT_CANCEL"));
						return;
					}
				}
				// With no tile selected there is no target, so the export stops before anything is
				// encoded.
				if(driveTiles.SelectedItem == null)
				{
					DisplayLog(AppUtil.GetMessage("MSG_OC_NO_DEVICE"));
					MessageBox.Show(AppUtil.GetMessage("MSG_OC_SEL_DEVICE"), AppUtil.ApplicationName, 
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// Tiles other than the one titled with the ID_OC_DEVICE text are treated as drive
				// roots and written to through the file system; that tile takes the serial-port
				// branch further down.
				if(driveTiles.SelectedItem.Title!=AppUtil.GetMessage("ID_OC_DEVICE"))
				{
					if(!System.IO.Directory.Exists(driveTiles.SelectedItem.Title + "\\"))
					{
						// Show message if the drive does not exist.
						MessageBox.Show(AppUtil.GetMessage("MSG_OC_NO_DRIVE"), AppUtil.ApplicationName, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					string libPath = AppUtil.GetFolderSettings().ChimeLib;
					string tmpPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string chimePath = driveTiles.SelectedItem.Title + "\\CHIME";
				
					// Refuses when the library folder is the drive's own CHIME folder, where the
					// encoded copies would be written next to the source .wav files.
					if(libPath.Equals(chimePath))
					{
						DisplayLog(AppUtil.GetMessage("MSG_OC_DRIVE_SAME"));
						MessageBox.Show(AppUtil.GetMessage("MSG_OC_DRIVE_SAME"), AppUtil.ApplicationName, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					// The screen stays disabled until tmrEnableScreen fires after the loop, or
					// until the catch below re-enables it.
					this.EnableScreen(false);
					DisplayLog(AppUtil.GetMessage("MSG_OC_EXPORTING"));
					string[] sourceFile = new string[grdDeviceChimeGrid.RowsCount];
					string[] targetPath = new string[grdDeviceChimeGrid.RowsCount];
					string[] targetDrive = new string[grdDeviceChimeGrid.RowsCount];
					string extFile = string.Empty;

					int pos = 0;
					// Row c + 1 holds slot c + 1. sourceFile[c] gets the library path, or null for
					// an empty slot, which the copy loop skips. For slot 3 named "bell", the paths
					// end in "bell.wav" and "CH000030.jav".
					for (int c = 0 ; c < grdDeviceChimeGrid.RowsCount - 1 ; c++ )
					{
						// name mapping
						if( grdDeviceChimeGrid[c + 1, 1].DisplayText != string.Empty)
						{
							sourceFile[pos++] = libPath + @"\" + grdDeviceChimeGrid[c + 1, 1].DisplayText + _chimeFileExt;
						}
						else
						{
							sourceFile[pos++] = null;
							continue;
						}
						// The same encoded name is used for the temporary file and for the file on
						// the drive, so the device grid can later read the slot back from it.
						extFile = @"\" + string.Format(_encodedFileName, c + 1);
						targetDrive[c] = chimePath + extFile;
						targetPath[c] = tmpPath + extFile;
					}// for c = 0 ....

					// create a tmp folder in local folder - for the encoded file
					System.IO.Directory.CreateDirectory(tmpPath);
					// create a destination folder in drive
					if(!System.IO.Directory.Exists(chimePath))
						System.IO.Directory.CreateDirectory(chimePath);

					// Counts only the files that were both encoded and copied; it is reported in
					// the final log line.
					int count = 0;
					for(int i = 0; i < sourceFile.Length; i++) // for each chime file
					{
						if(sourceFile[i] != null)
						{
							// Lets the form repaint and the log update between files while the
							// export runs on the UI thread.
							AppUtil.DoEvents();
							if(System.IO.File.Exists(sourceFile[i]))
							{
								DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_EXPORTING_FILE"),sourceFile[i],targetDrive[i]));
								// EncodeWAV writes the encoded file into the TMP folder; a return
								// of zero or less is logged as a corrupt source, and nothing is
								// copied for that slot.
								if(EncodeWAV(sourceFile[i], targetPath[i]) <= 0)
								{
									DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),sourceFile[i]));
								}
								else
								{
									try
									{
										// An existing file for the slot is removed first, because
										// File.Copy without an overwrite flag throws when the
										// target exists.
										if(System.IO.File.Exists(targetDrive[i]))
											System.IO.File.Delete(targetDrive[i]);
										System.IO.File.Copy(targetPath[i],targetDrive[i] );
									}
									catch
									{
										// Any copy failure is logged with the device-full message,
										// and the temporary file is still removed.
										DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_DEVICE_FULL"),sourceFile[i]));
										System.IO.File.Delete(targetPath[i]);
										continue;
									}
									System.IO.File.Delete(targetPath[i]);
									count++;
								}
							}
						}
					}// for sourceFile.length	.
					DisplayLog(String.Format(AppUtil.GetMessage("MSG_OC_EXPORTED") ,count.ToString()));
					// Re-enables the screen from the timer tick instead of directly here.
					tmrEnableScreen.Start();
				}
				else
				{
					// Device branch. The slot mapping and encoding match the drive branch, but
					// each encoded file is sent over the port after one ConnectToDevice call, and
					// the drive name only forms the CHIME path compared with the library.
					string libPath = AppUtil.GetFolderSettings().ChimeLib;
					string tmpPath = AppUtil.GetActiveProject().GetProjectFile().ProjectPath + _tempDir;
					string chimePath = driveTiles.SelectedItem.Title + "\\CHIME";
				
					if(libPath.Equals(chimePath))
					{
						DisplayLog(AppUtil.GetMessage("MSG_OC_DRIVE_SAME"));
						MessageBox.Show(AppUtil.GetMessage("MSG_OC_DRIVE_SAME"), AppUtil.ApplicationName, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					this.EnableScreen(false);
					DisplayLog(AppUtil.GetMessage("MSG_OC_EXPORTING"));
					string[] sourceFile = new string[grdDeviceChimeGrid.RowsCount];
					string[] targetPath = new string[grdDeviceChimeGrid.RowsCount];
					string[] targetDrive = new string[grdDeviceChimeGrid.RowsCount];
					string extFile = string.Empty;

					int pos = 0;
					for (int c = 0 ; c < grdDeviceChimeGrid.RowsCount - 1 ; c++ )
					{
						// name mapping
						if( grdDeviceChimeGrid[c + 1, 1].DisplayText != string.Empty)
						{
							sourceFile[pos++] = libPath + @"\" + grdDeviceChimeGrid[c + 1, 1].DisplayText + _chimeFileExt;
						}
						else
						{
							sourceFile[pos++] = null;
							continue;
						}
						extFile = @"\" + string.Format(_encodedFileName, c + 1);
						targetDrive[c] = chimePath + extFile;
						targetPath[c] = tmpPath + extFile;
					}// for c = 0 ....
					string errorMessage = string.Empty;
					// A failed connection re-enables the screen at once and leaves the device grid
					// as it was.
					if(!this.ConnectToDevice())
					{
						EnableScreen(true);
						return;
					}
					// create a tmp folder in local folder - for the encoded file
					System.IO.Directory.CreateDirectory(tmpPath);

					int count = 0;
					for(int i = 0; i < sourceFile.Length; i++) // for each chime file
					{
						if(sourceFile[i] != null)
						{
							AppUtil.DoEvents();
							if(!System.IO.File.Exists(sourceFile[i]))
							{
							   DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_FILE_NOT_FOUND"),sourceFile[i])); 
							   continue;
							}
							DisplayLog(string.Format(AppUtil.GetMessage("MSG_OC_EXPORTING_FILE"),sourceFile[i],""));
							if(EncodeWAV(sourceFile[i], targetPath[i]) <= 0)
							{
								DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),sourceFile[i]));
							}
							else
							{
								errorMessage = string.Empty;
								// Whether the send succeeds or fails, the temporary encoded file
								// is deleted; only successes are counted.
								if(!this.SendFile(targetPath[i],string.Empty,ref errorMessage))
								{
									DisplayLog(sourceFile[i]+ " : "+errorMessage);
									System.IO.File.Delete(targetPath[i]);
								}
								else
								{
									System.IO.File.Delete(targetPath[i]);
									count++;
								}
							}
						}
					}// for sourceFile.length	.
					DisplayLog(String.Format(AppUtil.GetMessage("MSG_OC_EXPORTED") ,count.ToString()));
					tmrEnableScreen.Start();
				}
				// Reloads the slots from the selected drive's CHIME folder so the grid reflects
				// what the export wrote there.
				reinitializeDeviceChimeGrid(driveTiles.SelectedItem.Title);
			}
			catch(Exception ex)
			{
				// Turns the controls and menus back on so that a failure does not leave the screen
				// locked in its busy state.
				this.EnableScreen(true);
				HandleException(ex);
			}		
		}
		/// <summary>
		/// Event handler for the 'Clear' ContextMenu item from the Output ListBox
		/// </summary>
		private void mnuClearOutput_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Clearing the log also hides the Clear item again until DisplayLog adds a new
				// line.
				lstLog.Items.Clear();
				mnuOutput.MenuItems.Remove(mnuClearOutput);
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// Enables the UI controls during export opretaion using a timer.
		/// </summary>
		private void tmrEnableScreen_Tick(object sender, System.EventArgs e)
		{
			// Stopped right after the first tick, so the screen is re-enabled once per export.
			EnableScreen(true);
			tmrEnableScreen.Stop();
		}
		#endregion
		#region initialization code
		/// <summary>
		/// Original Chime Grid Intitialization code for the chime list
		/// 
		/// </summary>
		private void InitializeOriginalChimeGrid()
		{
			// Lays out the library grid and fills it. Row 0 holds the headers; each valid .wav in
			// the library gets a numbered row with its name, spanning columns 1 and 2, and its
			// play time in column 3; a final blank row marked "*" is always added. Also creates
			// the shared models and behaviors that the device grid uses.
			grdOriginalChimeGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.CellContextMenu;
			lblOriginalChime.Top = lblTitle.Bottom + 5;
			grdOriginalChimeGrid.Top = lblOriginalChime.Bottom;
			// The grid is 40 percent of the form height, and the Select and play buttons are
			// centered on it vertically.
			grdOriginalChimeGrid.Height = (int)((this.Height / 100f) * _gridHeightPercent);
			int baseLine = grdOriginalChimeGrid.Top + grdOriginalChimeGrid.Height / 2 - btnSelect.Height / 2;
			btnSelect.Top = baseLine;
			m_playButton.Top = baseLine;
			grdOriginalChimeGrid.AutoScroll = false;
			// Starts with only the header row; each loop pass below adds one row.
			grdOriginalChimeGrid.RowsCount = 1;
			grdOriginalChimeGrid.ColumnsCount = 4;
			grdOriginalChimeGrid.FixedRows = 1;
			grdOriginalChimeGrid.FixedColumns = 1;
			grdOriginalChimeGrid.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
			grdOriginalChimeGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			// Column 0, which holds the row numbers, is 40 pixels wide; the other widths come from
			// ResizeColumns.
			grdOriginalChimeGrid.Columns[0].Width = _gridHeightPercent;
			grdOriginalChimeGrid.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalChimeGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalChimeGrid.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdOriginalChimeGrid.Selection.EnableMultiSelection = true;

			// These objects are shared by many cells, so changing one of them restyles every row
			// that uses it.
			m_VisualProperties = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties1 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties1.BackColor = Color.FromArgb(237,243,254);
			m_VisualProperties2 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			m_VisualProperties3 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties3.BackColor = Color.FromArgb(237,243,254);
			m_VisualProperties3.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			m_VisualProperties4 = new SourceGrid2.VisualModels.Common(false);
			m_VisualProperties5 = new SourceGrid2.VisualModels.Common(false);

            ColHeaderModel = new SourceGrid2.VisualModels.Header(false);
            ColHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            ColHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            ColHeaderModel1 = new SourceGrid2.VisualModels.Header(false);
            ColHeaderModel1.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            ColHeaderModel1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            ColHeaderModel2 = new SourceGrid2.VisualModels.Header(false);
            ColHeaderModel2.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            ColHeaderModel2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            
            RowHeaderModel = new SourceGrid2.VisualModels.Header(false);
            RowHeaderModel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            RowHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            
            FixedWidthBehavior = new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.None);
            ColumnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader
                (false, null, null, FixedWidthBehavior, null, null);

            // Every data cell of both grids gets this same behavior instance, with this form as
            // its owner.
            BrowseLinkBehaviour = new OriginalChimeCustomBehavior();
            BrowseLinkBehaviour.OriginalChimeRef = this;
            BrowseLinkBehaviour1 = new OriginalChimeCustomBehavior();
            BrowseLinkBehaviour1.OriginalChimeRef = this;

            m_CellEditor_ChimeName = SourceGrid2.Utility.CreateDataModel(typeof(string));
            m_CellEditor_ChimeName.EditableMode = SourceGrid2.EditableMode.Focus|SourceGrid2.EditableMode.SingleClick|SourceGrid2.EditableMode.AnyKey;

            // The name header spans columns 1 and 2, matching the data cells. The headers cannot
            // be selected, so row selection never includes row 0.
            grdOriginalChimeGrid[0, 0] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OC_NO"),
                ColHeaderModel2, ColumnBehavior);
            grdOriginalChimeGrid[0, 0].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
            grdOriginalChimeGrid[0, 1] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OC_OCTITLE"),
                ColHeaderModel, ColumnBehavior);
            grdOriginalChimeGrid[0, 1].ColumnSpan = 2;
            grdOriginalChimeGrid[0, 1].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
            grdOriginalChimeGrid[0, 3] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OC_TIME"),
                ColHeaderModel1, ColumnBehavior);
            grdOriginalChimeGrid[0, 3].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
            
            // The Delete item is taken out of the context menu at start.
            mnuOriginalChimeCntxtMenu.MenuItems.Remove(mnuDelete);
            
			string _chimeFolderPath = AppUtil.GetFolderSettings().ChimeLib;
			System.IO.DirectoryInfo chimeDir = new System.IO.DirectoryInfo(_chimeFolderPath);
			// Without a library folder, the grid keeps only its header row, and the Browse item is
			// removed because there is nowhere to copy into.
			if(!chimeDir.Exists)
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_OC_NO_LIB"), AppUtil.ApplicationName, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DisplayLog(AppUtil.GetMessage("ERR_OC_NO_LIB"));
				mnuOriginalChimeCntxtMenu.MenuItems.Remove(mnuBrowse);
				return;
			}
		
			// Only files ending in .wav are listed, in the order GetFiles returns them.
			System.IO.FileInfo[] chimeFiles = chimeDir.GetFiles("*" + _chimeFileExt);
			string chimeName = "";
			int index = 1;
			string[] chimeList = new string[chimeFiles.Length];
			// Runs once for each file plus one more pass, the last of which builds the "*" row;
			// index is the grid row and counter is the file position.
			for(int counter = 1; counter < chimeList.Length + 2; counter++,index++)
			{
				if(counter < chimeList.Length + 1)
				{
                    chimeList[counter - 1] = chimeFiles[counter - 1].Name;
					// An invalid file does not get a row: index is lowered so that the next file
					// reuses the row number. With three files and the second one invalid, the
					// valid ones become rows 1 and 2, and "*" is row 3.
					if (!WAVFileHeaderValidation(chimeFiles[counter - 1].FullName))
					{
						index--;
						continue;
					}
				}
				// The grid grows one row at a time, so index always addresses the newly added last
				// row.
				grdOriginalChimeGrid.RowsCount ++;
				if(counter == chimeList.Length + 1)
				{
					grdOriginalChimeGrid[index, 0] = new SourceGrid2.Cells.Real.Header("*",
                        RowHeaderModel, FixedWidthBehavior);
                }
				else
				{
					grdOriginalChimeGrid[index, 0] = new SourceGrid2.Cells.Real.Header(index,
                        RowHeaderModel, FixedWidthBehavior);
				}
                // Cells in column 2 are covered by the span from column 1 and get no cell of their
                // own.
                grdOriginalChimeGrid[index, 0].Behaviors.Add(BrowseLinkBehaviour);
				if(counter == chimeList.Length + 1)
				{
					grdOriginalChimeGrid[index, 1] = new SourceGrid2.Cells.Real.Cell("");
				}
				else
				{
					// The displayed name is the file name up to its last dot, so "bell.01.wav"
					// shows as "bell.01".
					chimeName = chimeList[counter - 1].Substring(0, chimeList[counter - 1].LastIndexOf("."));
					grdOriginalChimeGrid[index, 1] = new SourceGrid2.Cells.Real.Cell(chimeName);
				}
				grdOriginalChimeGrid[index, 1].ColumnSpan = 2;
                grdOriginalChimeGrid[index, 1].Behaviors.Add(BrowseLinkBehaviour);
                if (counter == chimeList.Length + 1)
                {
                    grdOriginalChimeGrid[index, 3] = new SourceGrid2.Cells.Real.Cell("");
                }
                else
                {
                    // For a value of 75500, minute = 75500 / 60 / 1000 = 1 (integer steps), and
                    // second = 75500 - 60000 = 15500.
                    float time = GetWAVPlayTime(chimeFiles[counter - 1].FullName);
                    int minute = (int)time / 60 / _durationUnit;
                    float second = time - 60 * minute * _durationUnit;
                    // Partial seconds round up. 15500 gives 15.5 + 1, cast to 16. A remainder
                    // between 0 and 1000 exclusive gives 1. A remainder of 0 gives 0.
                    int second2 = 0 < second && second < _durationUnit ? 1
                        : (int)(second / _durationUnit + (second % _durationUnit > 0 ? 1 : 0));
                    // Shows two-digit minutes and seconds, so the example above becomes 01 and 16.
                    string time2 = String.Format("{0:00}分{1:00}秒", minute, second2);
                    grdOriginalChimeGrid[index, 3] = new SourceGrid2.Cells.Real.Cell(time2);
                }
                grdOriginalChimeGrid[index, 3].Behaviors.Add(BrowseLinkBehaviour);
				// Odd rows get the plain styles and even rows the tinted ones, which gives
				// alternating stripes.
				if(index % 2 == 1)
				{
                    grdOriginalChimeGrid[index, 1].VisualModel = this.m_VisualProperties;
					grdOriginalChimeGrid[index, 3].VisualModel = this.m_VisualProperties2;
				}
				else
				{
					grdOriginalChimeGrid[index, 1].VisualModel = this.m_VisualProperties1;
					grdOriginalChimeGrid[index, 3].VisualModel = this.m_VisualProperties3;
				}
			}
			this.ResizeColumns();
            this.SelectGridRow(ref grdOriginalChimeGrid, 1);
		}
		/// <summary>
		/// Device Chime Grid Intitialization code for the chime list
		/// 
		/// </summary>
		private void InitializeDeviceChimeGrid()
		{
			// Builds the 99 device slots, rows 1 to 99, under a header row, and fills their names
			// from the project's chime list file; OriginalChime_Load then replaces those names
			// with what the selected drive holds. It must run after InitializeOriginalChimeGrid,
			// whose models and behavior it uses.
			grdDeviceChimeGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.CellContextMenu;
			lblDeviceChime.Top = lblTitle.Bottom + 5;
			grdDeviceChimeGrid.Top = lblDeviceChime.Bottom;
			grdDeviceChimeGrid.Height = (int)((this.Height / 100f) * _gridHeightPercent);
			grdDeviceChimeGrid.Selection.EnableMultiSelection = true;
			grdDeviceChimeGrid.RowsCount = 1;
			grdDeviceChimeGrid.ColumnsCount = 3;
			grdDeviceChimeGrid.FixedRows = 1;
			grdDeviceChimeGrid.FixedColumns = 1;
			grdDeviceChimeGrid.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
			grdDeviceChimeGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceChimeGrid.Columns[0].Width = _gridHeightPercent;
			// Columns 1 and 2 split the width left after 60 pixels: a 460-pixel grid gives 200
			// pixels each.
			grdDeviceChimeGrid.Columns[1].Width = (grdDeviceChimeGrid.Width - 60) * 50 / 100;
			grdDeviceChimeGrid.Columns[2].Width = (grdDeviceChimeGrid.Width - 60) * 50 / 100;
			grdDeviceChimeGrid.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			grdDeviceChimeGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            grdDeviceChimeGrid[0, 0] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OC_NO"),
                ColHeaderModel2, ColumnBehavior);
            grdDeviceChimeGrid[0, 0].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
            grdDeviceChimeGrid[0, 1] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_OC_DCTITLE"),
                ColHeaderModel, ColumnBehavior);
            grdDeviceChimeGrid[0, 1].ColumnSpan = 2;
            grdDeviceChimeGrid[0, 1].Behaviors.Add(SourceGrid2.BehaviorModels.Unselectable.Default);
            
			// Loading the chimelist based on the no of chimes.
			FileManager.ChimesListFile _chimefile = AppUtil.GetActiveProject().GetChimesListFile();
			// Rereads the file so the names match its current content, not an older state.
			_chimefile.Refresh();
			string _chimeCategory = " ";
			string nxtChime = string.Empty;
			string _chimeKey = "chime{0:00}";
			int count = 99;
			try
			{
				// A missing or non-numeric count falls back to 99, so every slot key is read.
				count = int.Parse(_chimefile.ChimesList.GetValue(_chimeCategory,_chimeCountKey));
			}
			catch
			{
				count = 99;
			}
			// Slots after the stored count are left empty; with a count of 10, rows 11 to 99 get
			// blank names.
			for(int index = 1; index < 100; index++)
			{
				if(index <= count)
				{
					nxtChime = _chimefile.ChimesList.GetValue(_chimeCategory , string.Format(_chimeKey, index));
				}
				else
				{
					nxtChime = string.Empty;
				}
				// Adding one row per pass keeps row index equal to the slot number used in the
				// file name and the key.
				grdDeviceChimeGrid.RowsCount ++;
				grdDeviceChimeGrid[index, 0] = new SourceGrid2.Cells.Real.Header(index,
                    RowHeaderModel, FixedWidthBehavior);
                grdDeviceChimeGrid[index, 0].Behaviors.Add(BrowseLinkBehaviour);
				grdDeviceChimeGrid[index, 1] = new SourceGrid2.Cells.Real.Cell(nxtChime);
				grdDeviceChimeGrid[index, 1].ColumnSpan = 2;
                grdDeviceChimeGrid[index, 1].Behaviors.Add(BrowseLinkBehaviour);
				if (index % 2 == 1)
				{
                    grdDeviceChimeGrid[index, 1].VisualModel = this.m_VisualProperties;
				}
				else
				{
					grdDeviceChimeGrid[index, 1].VisualModel = this.m_VisualProperties1;
				}

			}
            this.SelectGridRow(ref grdDeviceChimeGrid, 1);
		}
		/// <summary>
		/// DriveTiles Intitialization for drive information 
		/// </summary>
		private void InitializeDriveTiles()
		{
			// Placed below the library grid; the Export button sits under the tiles.
			driveTiles.Top = grdOriginalChimeGrid.Bottom + _gridTileGap;
			btnExport.Top = driveTiles.Bottom + _exportTileGap;
			driveTiles.Title = "";
			driveTiles.SelectedColor = System.Drawing.Color.FromArgb(230,230,230);
			driveTiles.NormalColor = System.Drawing.Color.FromArgb(230,230,230);
			driveTiles.ItemWidth = 150;
			driveTiles.ItemSelectionColor = Color.Cornsilk;
			driveTiles.ItemHorverColor = Color.White;
	
			// get the avaliable drive information and set the same to the control list view tiles
			System.Collections.ArrayList driveList = AppUtil.GetDriveList();
			Framework.Controls.ControlListView.TileListItem listItem;
			// the first drive in the list is skipped
			bool bfirstDrive = true;
			// The first drive in the list gets no tile, as in UpdateDriveList, so the two methods
			// produce the same tile order.
			foreach(DriveInfo di in driveList)
			{
				if( bfirstDrive )
				{
					bfirstDrive = false;
					continue;
				}
				listItem = new Framework.Controls.ControlListView.TileListItem();
				listItem.Title = di.Letter;
				listItem.Description = di.Name;
				listItem.Footer = string.Empty;
				listItem.m_callback = new Framework.Controls.ControlListView.TileListItem.m_chimeListReinitializeCallback(this.OnDriveChanged);
				driveTiles.Add(listItem);
			}
			// set the first tile as default selected tile
			if(driveTiles[0] != null) driveTiles[0].Selected = true;
			// After this, the first tile is the selected one that OriginalChime_Load passes to
			// reinitializeDeviceChimeGrid.
			driveTiles.Focus();
			driveTiles.Select();
		}
		/// <summary>
		/// Output List Intitialization with ClearList. Used to log the information / events
		/// generated
		/// </summary>
		private void InitializeOutputList()
		{
			// The right-click menu starts without its Clear item; OriginalChime_Load removed it.
			lstLog.ContextMenu = mnuOutput;
			lstLog.Height = (int) ((this.Height / 100.0) * _listHeightPercent );
		}
		/// <summary>
		/// WAVFileHeader Validation for file read operation
		/// </summary>
		/// <param name="selectedFilePath"> Filepath </param>
		/// <returns>bool</returns>
		private bool WAVFileHeaderValidation(string selectedFilePath)
		{
			// Reads the header through GetRiffInfo and accepts a file only at 44.1 kHz with 1
			// channel, or at 22.05 kHz with 1 or 2 channels. Each rejection writes a log line
			// naming the file.
			bool rtnVal = true;
			uint fileSize = 0;
			uint bitRate = 0;
			uint formatTag = 0;
			uint chanNum = 0;
			uint samFreq = 0;
			// An unreadable header is rejected before any field is checked.
			if(GetRiffInfo(selectedFilePath, ref fileSize, ref bitRate, ref formatTag, ref chanNum, ref samFreq) <=0)
			{
				DisplayLog(string.Format(AppUtil.GetMessage("ERR_FILE_INFO_READ_FAILED"), selectedFilePath));
				rtnVal = false;
				return rtnVal;
			}
			// Any other sample rate is rejected, for example 48000 Hz, which gives 48.0 kHz.
			if (!_sampleFreq1.Equals((float) samFreq / (float)_hertzUnit) &&
				!_sampleFreq2.Equals((float) samFreq / (float)_hertzUnit))
			{
				DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),selectedFilePath));
				rtnVal = false;
				return rtnVal;
			}
			// At 44.1 kHz, only mono (channel count 1) is accepted.
			if (_sampleFreq1.Equals((float) samFreq / (float)_hertzUnit))
			{
				if (chanNum != _chNum1)
				{ // MONO
					DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),selectedFilePath));
					rtnVal = false;
				}
			} 
			else if (_sampleFreq2.Equals((float) samFreq / (float)_hertzUnit))
			{
				// At 22.05 kHz, mono or stereo is accepted; any other channel count is rejected.
				if (chanNum != _chNum1 && chanNum != _chNum2)
				{ // STEREO
					DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),selectedFilePath));
					rtnVal = false;
				}
			} 
			else if (!_bitRate.Equals((float) bitRate / (float) samFreq))
			{
				DisplayLog(string.Format(AppUtil.GetMessage("ERR_OC_CORRUPT_FILE"),selectedFilePath));
				rtnVal = false;
			}
			return rtnVal;
		}
		#endregion
		#region methods
		/// <summary>
		/// Returns the chime list file that the active project references,
		/// refreshed from its current content.
		/// </summary>
		/// <returns></returns>
		private FileManager.ChimesListFile GetChimeFile()
		{
			// Rereads the file from its current content before returning it, so that callers see
			// values written since it was last read.
			FileManager.ChimesListFile _chimeFile = AppUtil.GetActiveProject().GetChimesListFile();
			_chimeFile.Refresh();
			return _chimeFile;
		}


		/// <summary>
		/// Used to fill the chime list from the chime file
		/// </summary>
		/// <param name="chimeFile"></param>
		/// <returns></returns>
		private bool FillChimeList(ref FileManager.ChimesListFile chimeFile)
		{
			// Writes slot names for keys chime01 to chime99 from device grid rows 1 to 99, which
			// requires the grid to have all 100 rows. Each key is deleted and then added with the
			// row's current text, so empty slots are stored as empty values. It stops at the first
			// failed add and returns false.
			bool  result = true;
			int maxCount = 99;
			int index = 0;
			// The result of DeleteValue is replaced by the AddValue on the next line, so only a
			// failed add ends the loop.
			for(index = 1; index < maxCount + 1 && result != false; index++)
			{
				result = chimeFile.ChimesList.DeleteValue(_chimeCategory ,string.Format(_chimeKey, index));
				result = chimeFile.ChimesList.AddValue(_chimeCategory , string.Format(_chimeKey,index), grdDeviceChimeGrid[index, 1].DisplayText);
				if(!result) break;
			}
			if (!result) 
				return result;
			// The stored count is always set to 99, so InitializeDeviceChimeGrid later reads every
			// slot key.
			result = chimeFile.ChimesList.ModifyValue(_chimeCategory,_chimeCountKey,maxCount.ToString());
			if (!result) return result;
			return result;
		}
		/// <summary>
		/// AddEmptyLastRow method to add an additional row to the grid
		/// This row would be empty ( a blank row)
		/// </summary>
		private void AddEmptyLastRow(SourceGrid2.Grid gridRef)
		{
			// Appends a blank row. For the library grid, the former "*" row is renumbered with its
			// index and the new last row becomes the "*" row, which keeps the blank entry row at
			// the end.
			gridRef.RowsCount ++;
			if (gridRef == grdOriginalChimeGrid)
			{
				gridRef[gridRef.RowsCount- 1,0] = new SourceGrid2.Cells.Real.Header("*",
                    RowHeaderModel, FixedWidthBehavior);
                // Going from six rows to seven, the old last row 5 shows 5 and the new row 6 shows
                // "*".
                gridRef[gridRef.RowsCount - 2, 0].Value = gridRef.RowsCount - 2;
                gridRef[gridRef.RowsCount - 1, 0].Behaviors.Add(BrowseLinkBehaviour);
			}
			else
			{
                gridRef[gridRef.RowsCount - 1, 0] = new SourceGrid2.Cells.Real.Header(gridRef.RowsCount, 
                    RowHeaderModel, FixedWidthBehavior);
			}
            gridRef[gridRef.RowsCount - 1, 1] = new SourceGrid2.Cells.Real.Cell("");
            gridRef[gridRef.RowsCount - 1, 1].ColumnSpan = 2;
            gridRef[gridRef.RowsCount - 1, 1].Behaviors.Add(BrowseLinkBehaviour);
			if (gridRef == grdOriginalChimeGrid)
			{
                gridRef[gridRef.RowsCount - 1, 3] = new SourceGrid2.Cells.Real.Cell("");
                gridRef[gridRef.RowsCount - 1, 3].Behaviors.Add(BrowseLinkBehaviour);
            }
            // RowsCount is even exactly when the new last index is odd. Going to six rows, index 5
            // gets the plain styles, matching the odd-row rule used elsewhere.
            if(gridRef.RowsCount %2 == 0)
			{
                gridRef[gridRef.RowsCount - 1, 1].VisualModel = this.m_VisualProperties;
				if (gridRef == grdOriginalChimeGrid)
				{
					gridRef[gridRef.RowsCount - 1 ,3].VisualModel = this.m_VisualProperties2;
				}
			}
			else
			{
                gridRef[gridRef.RowsCount - 1, 1].VisualModel = this.m_VisualProperties1;
				if (gridRef == grdOriginalChimeGrid)
				{
					gridRef[gridRef.RowsCount - 1 ,3].VisualModel = this.m_VisualProperties3;
				}
			}
			if (gridRef == grdOriginalChimeGrid)
			{
				this.ResizeColumns();
			}
		}
		/// <summary>
		/// EnableScreen Method is used to manage the UI controls during
		/// main export operation
		/// </summary>
		private void EnableScreen(bool screenStatus)
		{
			// With false, it shows the wait cursor and busy status and disables every child
			// control except the log. With true, it reverses this. The main form's File and Tools
			// menus, its toolbar and the OL bar follow the same state.
			if(screenStatus == true)
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_READY");
			}
			else
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_BUSY");
			}
			// The log list is left enabled so that export progress can still be read and scrolled
			// while the rest is locked.
			for(int i = 0 ; i < this.Controls.Count ; i++)
			{
				if(this.Controls[i] != lstLog)
					this.Controls[i].Enabled = screenStatus;
			}
			// These menus and the toolbar take the opposite flag: they are disabled exactly when
			// the screen is.
			AppUtil.GetMainForm().DisableFileMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolsMenu(!screenStatus);
			AppUtil.GetMainForm().DisableToolbar(!screenStatus);
			AppUtil.GetMainForm().EnableOLBar(screenStatus);
		}
		/// <summary>
		/// Used to log the events and arguments to the lstLog listbox
		/// </summary>
		/// <param name="itemToBeLogged"></param>
		private void DisplayLog(object itemToBeLogged)
		{
			// Logging something makes the Clear item available again.
			if(!mnuOutput.MenuItems.Contains(mnuClearOutput))
				mnuOutput.MenuItems.Add(mnuClearOutput);
			// Number of whole lines that fit in the list; with a height of 130 and items of 13, it
			// is 10.
			int count = lstLog.Height / lstLog.ItemHeight;
			lstLog.Items.Add(itemToBeLogged);
			// Scrolls by one line per entry once the list is full, so new entries stay in view:
			// the eleventh entry in a ten-line list moves TopIndex from 0 to 1.
			if(lstLog.TopIndex < lstLog.Items.Count - count) 
				lstLog.TopIndex += 1;
		}
		/// <summary>
		/// Splits the library grid width as 60, 15 and 25 percent across the name, spare and time
		/// columns, after subtracting 69 pixels. When the rows fill the grid height it subtracts
		/// 85, leaving 16 more pixels. A 469-pixel grid with few rows gives 240, 60 and 100.
		/// </summary>
		private void ResizeColumns() // resize columns of grid grdOriginalChimeGrid
		{			
			// Uses the height of row 1 for every row, so at least one data row must exist; the "*"
			// row always provides one.
			if(grdOriginalChimeGrid.Rows[1].Height * grdOriginalChimeGrid.RowsCount < grdOriginalChimeGrid.Height)
			{
				grdOriginalChimeGrid.Columns[1].Width = (grdOriginalChimeGrid.Width-69)*60/100;
				grdOriginalChimeGrid.Columns[2].Width = (grdOriginalChimeGrid.Width-69)*15/100;
				grdOriginalChimeGrid.Columns[3].Width = (grdOriginalChimeGrid.Width-69)*25/100;

			}
			else
			{
				grdOriginalChimeGrid.Columns[1].Width = (grdOriginalChimeGrid.Width-85)*60/100;
				grdOriginalChimeGrid.Columns[2].Width = (grdOriginalChimeGrid.Width-85)*15/100;
				grdOriginalChimeGrid.Columns[3].Width = (grdOriginalChimeGrid.Width-85)*25/100;
			}
		}
        /// <summary>
        /// Leaves exactly one row selected and focused. The index must be a valid row, since
        /// Rows[rowIndex] is read directly.
        /// </summary>
        internal void SelectGridRow(ref SourceGrid2.Grid gridRef, int rowIndex)
        {
            gridRef.Selection.Clear();
            gridRef.Rows[rowIndex].Focus();
            gridRef.Rows[rowIndex].Select = true;
        }
		/// <summary>
		/// Only the true state is passed on to the main form's project-changed flag; clearing it
		/// here does not reset that flag.
		/// </summary>
		internal void SetDirty(bool dirtyStatus)
		{
			DirtyForm = dirtyStatus;
			if(DirtyForm) AppUtil.GetMainForm().HasProjectChanged = true;
		}
		/// <summary>
		/// Writes the exception to the file log and then shows it to the user.
		/// </summary>
		internal void HandleException(Exception ex)
		{
			// Re-write as log file
			ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.FILE,ex);
			ErrorLogger.ErrorLog.Show(ErrorLogger.LogType.FILE,ex);
		}
        /// <summary>
        /// Lets the user pick a .wav file, validates its header, and copies it into the library
        /// folder under the same name. The file that was in the library grid's focus row is then
        /// deleted, and its name and play time are replaced with the new file's. Choosing on the
        /// "*" row adds a new blank row.
        /// </summary>
        internal void BrowseChimeFiles()
        {
            OpenFileDialog fileopenDialog = new OpenFileDialog();
            fileopenDialog.Title = AppUtil.GetMessage("ID_OC_CHIME_SELECT_TITLE");
            fileopenDialog.Filter = String.Format(_chimeFilter, AppUtil.GetMessage("ID_OC_CHIME_FILTER"));
            // Later dialogs reopen in the folder last used; RestoreDirectory puts the process's
            // current directory back after the dialog closes.
            if (_chimeDialogInitialDir != string.Empty)
            {
                fileopenDialog.InitialDirectory = _chimeDialogInitialDir;
                fileopenDialog.RestoreDirectory = true;
            }
            if (DialogResult.Cancel == fileopenDialog.ShowDialog()) return;
            // Forward slashes are turned into backslashes so the LastIndexOf(@"\") searches below
            // find the folder boundary.
            string chimeFile = fileopenDialog.FileName.Replace('/', '\\');
            _chimeDialogInitialDir = chimeFile.Substring(0, chimeFile.LastIndexOf(@"\"));
            string chimeLib = AppUtil.GetFolderSettings().ChimeLib;
            // The library target keeps the chosen file's name: "D:\sounds\bell.wav" becomes the
            // library path plus "\bell.wav".
            string destFile = chimeLib + chimeFile.Substring(chimeFile.LastIndexOf(@"\"));
            // An invalid header stops here; WAVFileHeaderValidation has already logged the reason.
            if (!this.WAVFileHeaderValidation(chimeFile)) return;
            // A library file with the same name is never overwritten.
            if (System.IO.File.Exists(destFile))
            {
                MessageBox.Show(AppUtil.GetMessage("MSG_OC_FILE_EXISTS"), AppUtil.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // Any copy failure is reported as the library being full.
                System.IO.File.Copy(chimeFile, destFile);
            }
            catch
            {
                MessageBox.Show(String.Format(AppUtil.GetMessage("MSG_OC_LIB_FULL"), chimeFile), AppUtil.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DisplayLog(AppUtil.GetMessage("MSG_OC_LIB_FULL"));
                return;
            }
            // At this point, Chime file is copied to Chime library successfully
            // If it is overwritting, Old chime file is to deleted.
            if (!this.DeleteChimeFromLibrary(false))
            {
                // After the new file is in place, the focus row's old file is deleted without a
                // prompt. An empty focus row or a missing old file only ends that call.
                return;
            }
            // At this point, Chime file is successfully copied to Chime library & Old chime(if exist) is deleted
            int selectedRow = grdOriginalChimeGrid.FocusRow.Index;
            // Start and end are computed, but the name below is taken from the file name up to its
            // last dot, so "bell.wav" gives "bell".
            int start = chimeFile.LastIndexOf(@"\") + 1;
            int end = chimeFile.LastIndexOf(".");
            string sourceFileExtended = chimeFile.Substring(start);
            string chimeName = sourceFileExtended.Substring(0, sourceFileExtended.LastIndexOf("."));
            grdOriginalChimeGrid[selectedRow, 1].Value = chimeName;
            float time = GetWAVPlayTime(chimeFile);
            // Same rounding as in InitializeOriginalChimeGrid: 3200 gives 0 minutes and 3.2
            // seconds, rounded up to 4.
            int minute = (int)time / 60 / _durationUnit;
            float second = time - 60 * minute * _durationUnit;
            int second2 = 0 < second && second < _durationUnit ? 1
                : (int)(second / _durationUnit + (second % _durationUnit > 0 ? 1 : 0));
            string time2 = String.Format("{0:00}分{1:00}秒", minute, second2);
            grdOriginalChimeGrid[selectedRow, 3].Value = time2;
            this.SelectGridRow(ref grdOriginalChimeGrid, selectedRow);

            // When the "*" row has just received a chime, a new blank "*" row is added so there is
            // always one to browse into.
            if (selectedRow == grdOriginalChimeGrid.RowsCount - 1)
            {
                this.AddEmptyLastRow(grdOriginalChimeGrid);
            }

        }
        /// <summary>
        /// Repeats the layout from load for the new form height: both grids take 40 percent of it,
        /// the buttons are recentered, the tiles and Export button follow the library grid, and the
        /// log takes 22 percent.
        /// </summary>
        private void OriginalChime_Resize(object sender, System.EventArgs e)
        {
            lblOriginalChime.Top = lblTitle.Bottom + 5;
            grdOriginalChimeGrid.Top = lblOriginalChime.Bottom;
            grdOriginalChimeGrid.Height = (int)((this.Height / 100.0) * _gridHeightPercent);
            int baseLine = grdOriginalChimeGrid.Top + grdOriginalChimeGrid.Height / 2 - btnSelect.Height / 2;
            btnSelect.Top = baseLine;
            m_playButton.Top = baseLine;
            grdOriginalChimeGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdOriginalChimeGrid.Columns[0].Width = _gridHeightPercent;
            grdOriginalChimeGrid.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdOriginalChimeGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdOriginalChimeGrid.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            lblDeviceChime.Top = lblTitle.Bottom + 5;
            grdDeviceChimeGrid.Top = lblDeviceChime.Bottom;
            grdDeviceChimeGrid.Height = (int)((this.Height / 100.0) * _gridHeightPercent);

            grdDeviceChimeGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            // Fixed at 40 pixels, the same as _gridHeightPercent sets elsewhere for column 0.
            grdDeviceChimeGrid.Columns[0].Width = 40;
            grdDeviceChimeGrid.Columns[1].Width = (grdDeviceChimeGrid.Width -60) *50 / 100;
            grdDeviceChimeGrid.Columns[2].Width = (grdDeviceChimeGrid.Width - 60) * 50 / 100;
            grdDeviceChimeGrid.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            grdDeviceChimeGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            driveTiles.Top = grdOriginalChimeGrid.Bottom + _gridTileGap;
            btnExport.Top = driveTiles.Bottom + _exportTileGap;

            lstLog.Height = (int)((this.Height / 100.0) * _listHeightPercent);
        }
        /// <summary>
        /// If Drive Changed , then Update  List
        /// </summary>
        /// <param name="driveName"> driveName</param>
        private void OnDriveChanged(string driveName)
        {
            // Called back by a drive tile; the tile's title is passed in as the drive root.
            reinitializeDeviceChimeGrid(driveName);
        }
        /// <summary>
        /// Starts the player executable in the install folder, without a window, for the first
        /// selected device slot. Slot 4 on drive "E:" passes the quoted path
        /// "E:\CHIME\CH000040.jav". Start failures are logged, not shown.
        /// </summary>
        private void OnMusicPlaying(object sender, System.EventArgs e)
        {
            string root;
            string fileName;
            root = driveTiles.SelectedItem.Title;
            // The first selected device row gives the slot number used in the encoded file name.
            int slot = grdDeviceChimeGrid.Selection.SelectedRows[0].Index;
            fileName = grdDeviceChimeGrid[slot, 1].DisplayText;            
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            System.Diagnostics.Process musicProc = new System.Diagnostics.Process();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                startInfo.FileName = System.IO.Path.Combine(MainForm.ExeInstalledDir, "PA_D_FilePlayer.exe");
                // An empty slot passes no argument; the player is still started.
                if (fileName != string.Empty)
                    startInfo.Arguments = "\"" + root + @"\CHIME\" + string.Format(_encodedFileName, slot) + "\"";
                // UseShellExecute must be false for CreateNoWindow to take effect.
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;

                musicProc = System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.FILE, "MYDEBUG:" + ex.Message); 
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // Disposing releases this form's handle to the process; the player keeps running.
                musicProc.Dispose();
            }
        }
        /// <summary>
        /// Collects the names in the drive's CHIME folder that fit the encoded pattern and hands
        /// them, sorted, to updateChimeListInformation. A missing folder yields an empty list, so
        /// every slot is shown empty.
        /// </summary>
        private void reinitializeDeviceChimeGrid(string selectedDriveName)
        {
            string[] chimeList = new string[] { };

            // The tile title is used as the root, so "E:" gives "E:\CHIME".
            string chimePath = String.Format("{0}\\CHIME", selectedDriveName);
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            if (System.IO.Directory.Exists(chimePath))
            {
                // Get a list of chime names
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(chimePath);
                string temp;
                System.IO.FileInfo[] fileInfo = di.GetFiles();
                for (int i = 0; i < fileInfo.Length; i++)
                {
                    // Consider only file names starts with CH000 and ends with 0.jav, eliminating other file names
                    if (fileInfo[i].Name.StartsWith("CH000") 
                        && (fileInfo[i].Name.EndsWith("0.jav") || fileInfo[i].Name.EndsWith("0.JAV")))
                    {
                        // Accepts only names of exactly twelve characters, CH000 followed by two
                        // characters, then 0 and the extension in upper or lower case; longer
                        // names such as "CH0001230.jav" are ignored.
                        if (fileInfo[i].Name.Length == "CH000xx0.jav".Length)
                        {
                            // Characters 5 and 6 hold the slot number, as written by the
                            // _encodedFileName format; "CH000070.jav" gives "07".
                            temp = fileInfo[i].Name.Substring(5, 2);
                            if (!AppUtil.IsDigital(temp)) continue; // if XX is not digital, try next file.
                            list.Add(fileInfo[i].Name);
                        }
                    }
                }
                // Sorts the names as text; with the fixed two-digit field, that is also slot
                // order.
                list.Sort();
                chimeList = new string[list.Count];
                int index = 0;
                foreach (object o in list) chimeList[index++] = (string)o;
            }
            // Called even when the folder is missing, so that the slots left over from an earlier
            // drive are cleared.
            updateChimeListInformation(chimeList);
        }
        /// <summary>
        /// Updates chime list information into Device chime list
        /// </summary>
        /// <param name="chimeList">Array of chmies in Device's chime directory</param>
        private void updateChimeListInformation(string[] chimeList)
        {
            // Loop for 99 times
            for (int coIndex = 1; coIndex < 100; coIndex++)
            {
                // check whether XX is exist in chime file list
                int aIndex = 0;
                // Rebuilds the name cell of each slot from 1 to 99. A slot shows a name when a
                // file with its number is in chimeList; otherwise it shows an empty cell. The grid
                // must already have rows 1 to 99.
                string curFile = null;
                for (aIndex = 0; aIndex < chimeList.Length; aIndex++)
                {
                    // Parses the two-digit slot from characters 5 and 6, so "CH000070.jav" matches
                    // coIndex 7; names were filtered to digits beforehand.
                    int chIndex = int.Parse(chimeList[aIndex].Substring(5, 2));
                    if (chIndex == coIndex) break;
                }
                // aIndex reaches the end of the array only when no file name carries this slot
                // number.
                if (aIndex != chimeList.Length)     // found
                {
                    // The cell shows the chime's name from the chime list file, or the file's
                    // name without ".jav", for example "CH000070", when the list has none.
                    curFile = GetChimeFile().ChimesList.GetValue(_chimeCategory, string.Format(_chimeKey, coIndex));
                    if (curFile == null || curFile.Length == 0)
                        curFile = chimeList[aIndex].Substring(0, 8);
                    grdDeviceChimeGrid[coIndex, 1] = new SourceGrid2.Cells.Real.Cell(curFile);
                    grdDeviceChimeGrid[coIndex, 1].ColumnSpan = 2;
                    grdDeviceChimeGrid[coIndex, 1].Behaviors.Add(BrowseLinkBehaviour);
                }
                else        // not found
                {
                    // A new empty cell replaces whatever name the slot held before, including
                    // names read from the chime list file at load.
                    grdDeviceChimeGrid[coIndex, 1] = new SourceGrid2.Cells.Real.Cell("");
                    grdDeviceChimeGrid[coIndex, 1].ColumnSpan = 2;
                    grdDeviceChimeGrid[coIndex, 1].Behaviors.Add(BrowseLinkBehaviour);
                }
                // New cells need their stripe style again: odd slots get the plain style and even
                // slots the tinted one.
                if (coIndex % 2 == 1) grdDeviceChimeGrid[coIndex, 1].VisualModel = this.m_VisualProperties;
                else grdDeviceChimeGrid[coIndex, 1].VisualModel = this.m_VisualProperties1;
            }
            // Reloading always returns the selection to slot 1, so Select and Delete start from
            // the top after a drive change.
            this.SelectGridRow(ref grdDeviceChimeGrid, 1);
        }
        #endregion
	}
}
