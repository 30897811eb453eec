/*
 * Dialog form that edits the steps of one named pattern in a nine-column grid, reading them from
 * PatternCreation.AllPatterns and writing them back when OK is pressed. The Load handler reads the
 * chime and make steps into the start-time-sorted _allSteps list and into grid rows together; each
 * row keeps its StepData in hidden column 7 and an overlap flag in hidden column 8, and each
 * StepData points back to its row through RowRef. Menu and grid actions (modify, insert, cut,
 * copy, paste, delete) all change _allSteps, the grid and the overlap references of the steps
 * together, so the three stay in step. A timer that stops itself runs the first overlap scan, also
 * against the neighbouring patterns when BlinkOnLoad is set, and then starts a one-second blink
 * timer that recolours flagged rows. The shared PatternCreation.TotalPatternSteps has this
 * pattern's steps taken out while the form is open and added back on close, so limit checks add
 * _newSteps instead.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using SourceGrid2;
using SourceGrid2.Cells;
using FileManager;
using ErrorLogger;


namespace TORNEVAN
{
	/// <summary>
	/// Summary description for PatternEdit.
	/// </summary>
	public class PatternEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.TextBox txtPattern;
		private System.Windows.Forms.Label lblPattern;
		private System.Windows.Forms.Label lblComment;
        private Grid grdSteps;
		protected System.Windows.Forms.ContextMenu PatternEditCntxtMenu;
		protected System.Windows.Forms.MenuItem mnuCut;
		protected System.Windows.Forms.MenuItem mnuCopy;
		protected System.Windows.Forms.MenuItem mnuPaste;
		protected System.Windows.Forms.MenuItem mnuDelete;
		protected System.Windows.Forms.MenuItem mnuModify;
		protected System.Windows.Forms.MenuItem mnuInsert;
		protected System.Windows.Forms.MenuItem mnuSep1;
        private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// Grid behaviour object built in the constructor around grdSteps; it supplies the header
        /// and cell models, creates blank rows, restores normal row styling and holds the IsDirty
        /// flag the IsDirty property reads.
        /// </summary>
        private PatternEditCustomBehavior _gridHandler=null;
		protected System.Windows.Forms.Timer tmrBlink;
		/// <summary>
		/// Form-local list of StepData copies filled by copy and cut and read by paste; it is
		/// separate from the system clipboard, and its count decides whether the Paste menu item is
		/// enabled.
		/// </summary>
		protected ArrayList ClipBoard;
        /// <summary>
        /// Used as a flag rather than a count: the overlap code sets it to 1 when some step of this
        /// pattern overlaps another and ApplyBlinkBehavior resets it to 0 before recounting.
        /// </summary>
        protected int OverlappedStepsCnt;
		/// <summary>
		/// Flips on each blink tick to choose between OverlapBlinkColor1 and OverlapBlinkColor2.
		/// </summary>
		protected bool BlinkOk;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// One visual model shared by every blinking cell, so setting its BackColor once in the
        /// blink tick recolours all flagged rows together.
        /// </summary>
        protected SourceGrid2.VisualModels.Common BlinkModel;
        private System.Windows.Forms.Button btnExport;
        /// <summary>
        /// True only while the Load handler runs; exposed read-only through IsStepsLoad.
        /// </summary>
        protected bool IsStepsLoading;

		#region Member Variables
            /// <summary>
            /// Kept next to the grid handler's flag: the Closing handler reads this field, while
            /// the IsDirty property getter reads the handler's flag.
            /// </summary>
            private bool _isDirty = false;
			private PatternClock _noOverlapStartTime;
			private PatternClock _noOverlapEndTime;
            /// <summary>
            /// When true, steps of the previous and next patterns are loaded and overlaps against
            /// them are checked and blinked as well.
            /// </summary>
            private bool _blinkOnLoad=false;
            private Color _patternAssignedColor=Color.Blue;
            private Color _overlapBlinkColor1 =Color.Pink;
			private Color _overlapBlinkColor2 =Color.SeaGreen;
			private System.Windows.Forms.Timer tmrOverlapCheck;
			/// <summary>
			/// Flag set to 1 once a step of this pattern overlaps a step of a neighbouring pattern;
			/// the blink tick only shows such overlaps when BlinkOnLoad is true.
			/// </summary>
			private int PatternOverlappedStepCnt = 0;
            /// <summary>
            /// Steps of this pattern sorted by start time. Grid column 7 holds the same StepData
            /// objects, but grid row order can differ from this order after paste or edit, since
            /// those keep the row the user chose.
            /// </summary>
            private ArrayList _allSteps=null;
            /// <summary>
            /// Steps of the previous pattern that start or end after
            /// PatternCreation.MaxOneDayClock; they are loaded without being added to the grid.
            /// </summary>
            private ArrayList _prevPatternSteps=null;
            /// <summary>
            /// Steps of the next pattern that fall before PatternCreation.MaxOverlapOnNextDayClock;
            /// loaded without being added to the grid.
            /// </summary>
            private ArrayList _nextPatternSteps=null;
			private string _nextPattern=string.Empty;
			private string _previousPattern=string.Empty;
			/// <summary>
			/// Current number of steps in this pattern: set from the loaded count, raised for each
			/// new or pasted step and lowered by deletes; added to TotalPatternSteps when checking
			/// the global step limit.
			/// </summary>
			private int _newSteps=0;
			/// <summary>
			/// Step count at load, or at the last successful save; the Closing handler adds it back
			/// to TotalPatternSteps.
			/// </summary>
			private int _initialSteps=0;
			public PatternCreation _refPatternCreation=null;
			/// <summary>
			/// Last accepted comment; IsCommentChanged compares the text box with it and
			/// ValidateComment replaces it.
			/// </summary>
			private string _prevComment="";
			/// <summary>
			/// Last accepted name; IsNameChanged and txtPattern_Leave compare the text box with it
			/// and ValidateName replaces it.
			/// </summary>
			private string _prevName="";
			/// <summary>
			/// Name the pattern had when the form loaded; SaveDetails deletes and rewrites the keys
			/// stored under this name.
			/// </summary>
			private string _origPattern="";
			private string _origComment="";
		#endregion

		#region Properties

		public string Pattern_Name
		{
			get
			{
				return this.txtPattern.Text;
			}
			set
			{
				this.txtPattern.Text = value;
			}
		}

		public string Pattern_Comment
		{
			get
			{
				return this.txtComment.Text;
			}
			set
			{
				this.txtComment.Text = value;
			}
		}

		/// <summary>
		/// The getter reads only the grid handler's flag, which grid edits can set too; the setter
		/// writes both that flag and _isDirty.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return this._gridHandler.IsDirty;
			}
			set
			{
				this._gridHandler.IsDirty = value;
				this._isDirty = value;
			}
		}

		public Color OverlapBlinkColor1
		{
			get
			{
				return _overlapBlinkColor1;
			}
			set
			{
				_overlapBlinkColor1 = value;
			}
		}

		public Color OverlapBlinkColor2
		{
			get
			{
				return _overlapBlinkColor2;
			}
			set
			{
				_overlapBlinkColor2 = value;
			}
		}

		public Color PatternAssignedColor
		{
			get
			{
				return _patternAssignedColor;
			}
			set
			{
				_patternAssignedColor = value;
			}
		}

		public bool IsStepsLoad
		{
			get
			{
				return IsStepsLoading;
			}
		}

		public PatternClock NoOverlapStartTime
		{
			get
			{
				return _noOverlapStartTime;
			}
			set
			{
				_noOverlapStartTime = value;
			}
		}

		public PatternClock NoOverlapEndTime
		{
			get
			{
				return _noOverlapEndTime;
			}
			set
			{
				_noOverlapEndTime = value;
			}
		}

		public bool BlinkOnLoad
		{
			get
			{
				return _blinkOnLoad;
			}
			set
			{
				_blinkOnLoad = value;
			}
		}

		public int NewSteps
		{
			get
			{
				return _newSteps;
			}
			set
			{
				_newSteps = value;
			}
		}

		public PatternCreation RefPatternCreation
		{
			get
			{
				return _refPatternCreation;
			}
			set
			{
				_refPatternCreation = value;
			}
		}

		public string NextPattern
		{
			get
			{
				return _nextPattern;
			}
			set
			{
				_nextPattern = value;
			}
		}

		public string PreviousPattern
		{
			get
			{
				return _previousPattern;
			}
			set
			{
				_previousPattern = value;
			}
		}

		#endregion

		#region Functions

		public PatternEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// create blank behaviour object
			_gridHandler = new PatternEditCustomBehavior(ref grdSteps);
			PatternOverlappedStepCnt = 0;
			OverlappedStepsCnt = 0;
			BlinkOk = true;
			_patternAssignedColor = Color.Blue;
			this.BlinkModel = new SourceGrid2.VisualModels.Common(false);
			ClipBoard = new ArrayList();
            IsStepsLoading = false;
			_isDirty = false;
			_blinkOnLoad = false;
			_noOverlapStartTime = new PatternClock();
			_noOverlapEndTime = new PatternClock();
			this._allSteps = new ArrayList();
			_previousPattern=string.Empty;
			_nextPattern=string.Empty;
			_nextPatternSteps = new ArrayList();
			_prevPatternSteps = new ArrayList();
			_initialSteps=0;
			_newSteps =0;
			_prevComment="";
			_prevName="";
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

        	#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PatternEdit));
			this.grdSteps = new SourceGrid2.Grid();
			this.PatternEditCntxtMenu = new System.Windows.Forms.ContextMenu();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuModify = new System.Windows.Forms.MenuItem();
			this.mnuInsert = new System.Windows.Forms.MenuItem();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.txtPattern = new System.Windows.Forms.TextBox();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblPattern = new System.Windows.Forms.Label();
			this.tmrBlink = new System.Windows.Forms.Timer(this.components);
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.tmrOverlapCheck = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// grdSteps
			// 
			this.grdSteps.AccessibleDescription = ((string)(resources.GetObject("grdSteps.AccessibleDescription")));
			this.grdSteps.AccessibleName = ((string)(resources.GetObject("grdSteps.AccessibleName")));
			this.grdSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grdSteps.Anchor")));
			this.grdSteps.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grdSteps.AutoScrollMargin")));
			this.grdSteps.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grdSteps.AutoScrollMinSize")));
			this.grdSteps.AutoSizeMinHeight = 10;
			this.grdSteps.AutoSizeMinWidth = 10;
			this.grdSteps.AutoStretchColumnsToFitWidth = true;
			this.grdSteps.AutoStretchRowsToFitHeight = false;
			this.grdSteps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grdSteps.BackgroundImage")));
			this.grdSteps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdSteps.ContextMenu = this.PatternEditCntxtMenu;
			this.grdSteps.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdSteps.CustomSort = false;
			this.grdSteps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grdSteps.Dock")));
			this.grdSteps.Enabled = ((bool)(resources.GetObject("grdSteps.Enabled")));
			this.grdSteps.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdSteps.Font = ((System.Drawing.Font)(resources.GetObject("grdSteps.Font")));
			this.grdSteps.GridToolTipActive = true;
			this.grdSteps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grdSteps.ImeMode")));
			this.grdSteps.Location = ((System.Drawing.Point)(resources.GetObject("grdSteps.Location")));
			this.grdSteps.Name = "grdSteps";
			this.grdSteps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grdSteps.RightToLeft")));
			this.grdSteps.Size = ((System.Drawing.Size)(resources.GetObject("grdSteps.Size")));
			this.grdSteps.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdSteps.TabIndex = ((int)(resources.GetObject("grdSteps.TabIndex")));
			this.grdSteps.TabStop = true;
			this.grdSteps.Text = resources.GetString("grdSteps.Text");
			this.grdSteps.Visible = ((bool)(resources.GetObject("grdSteps.Visible")));
			this.grdSteps.CellGotFocus += new SourceGrid2.PositionCancelEventHandler(this.grdSteps_CellGotFocus);
			// 
			// PatternEditCntxtMenu
			// 
			this.PatternEditCntxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.mnuCut,
																								 this.mnuCopy,
																								 this.mnuPaste,
																								 this.mnuDelete,
																								 this.mnuSep1,
																								 this.mnuModify,
																								 this.mnuInsert});
			this.PatternEditCntxtMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("PatternEditCntxtMenu.RightToLeft")));
			this.PatternEditCntxtMenu.Popup += new System.EventHandler(this.PatternEditCntxtMenu_Popup);
			// 
			// mnuCut
			// 
			this.mnuCut.Enabled = ((bool)(resources.GetObject("mnuCut.Enabled")));
			this.mnuCut.Index = 0;
			this.mnuCut.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuCut.Shortcut")));
			this.mnuCut.ShowShortcut = ((bool)(resources.GetObject("mnuCut.ShowShortcut")));
			this.mnuCut.Text = resources.GetString("mnuCut.Text");
			this.mnuCut.Visible = ((bool)(resources.GetObject("mnuCut.Visible")));
			this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Enabled = ((bool)(resources.GetObject("mnuCopy.Enabled")));
			this.mnuCopy.Index = 1;
			this.mnuCopy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuCopy.Shortcut")));
			this.mnuCopy.ShowShortcut = ((bool)(resources.GetObject("mnuCopy.ShowShortcut")));
			this.mnuCopy.Text = resources.GetString("mnuCopy.Text");
			this.mnuCopy.Visible = ((bool)(resources.GetObject("mnuCopy.Visible")));
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Enabled = ((bool)(resources.GetObject("mnuPaste.Enabled")));
			this.mnuPaste.Index = 2;
			this.mnuPaste.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuPaste.Shortcut")));
			this.mnuPaste.ShowShortcut = ((bool)(resources.GetObject("mnuPaste.ShowShortcut")));
			this.mnuPaste.Text = resources.GetString("mnuPaste.Text");
			this.mnuPaste.Visible = ((bool)(resources.GetObject("mnuPaste.Visible")));
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Enabled = ((bool)(resources.GetObject("mnuDelete.Enabled")));
			this.mnuDelete.Index = 3;
			this.mnuDelete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuDelete.Shortcut")));
			this.mnuDelete.ShowShortcut = ((bool)(resources.GetObject("mnuDelete.ShowShortcut")));
			this.mnuDelete.Text = resources.GetString("mnuDelete.Text");
			this.mnuDelete.Visible = ((bool)(resources.GetObject("mnuDelete.Visible")));
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuSep1
			// 
			this.mnuSep1.Enabled = ((bool)(resources.GetObject("mnuSep1.Enabled")));
			this.mnuSep1.Index = 4;
			this.mnuSep1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuSep1.Shortcut")));
			this.mnuSep1.ShowShortcut = ((bool)(resources.GetObject("mnuSep1.ShowShortcut")));
			this.mnuSep1.Text = resources.GetString("mnuSep1.Text");
			this.mnuSep1.Visible = ((bool)(resources.GetObject("mnuSep1.Visible")));
			// 
			// mnuModify
			// 
			this.mnuModify.Enabled = ((bool)(resources.GetObject("mnuModify.Enabled")));
			this.mnuModify.Index = 5;
			this.mnuModify.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuModify.Shortcut")));
			this.mnuModify.ShowShortcut = ((bool)(resources.GetObject("mnuModify.ShowShortcut")));
			this.mnuModify.Text = resources.GetString("mnuModify.Text");
			this.mnuModify.Visible = ((bool)(resources.GetObject("mnuModify.Visible")));
			this.mnuModify.Click += new System.EventHandler(this.mnuModify_Click);
			// 
			// mnuInsert
			// 
			this.mnuInsert.Enabled = ((bool)(resources.GetObject("mnuInsert.Enabled")));
			this.mnuInsert.Index = 6;
			this.mnuInsert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuInsert.Shortcut")));
			this.mnuInsert.ShowShortcut = ((bool)(resources.GetObject("mnuInsert.ShowShortcut")));
			this.mnuInsert.Text = resources.GetString("mnuInsert.Text");
			this.mnuInsert.Visible = ((bool)(resources.GetObject("mnuInsert.Visible")));
			this.mnuInsert.Click += new System.EventHandler(this.mnuInsert_Click);
			// 
			// txtComment
			// 
			this.txtComment.AccessibleDescription = ((string)(resources.GetObject("txtComment.AccessibleDescription")));
			this.txtComment.AccessibleName = ((string)(resources.GetObject("txtComment.AccessibleName")));
			this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtComment.Anchor")));
			this.txtComment.AutoSize = ((bool)(resources.GetObject("txtComment.AutoSize")));
			this.txtComment.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtComment.BackgroundImage")));
			this.txtComment.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtComment.Dock")));
			this.txtComment.Enabled = ((bool)(resources.GetObject("txtComment.Enabled")));
			this.txtComment.Font = ((System.Drawing.Font)(resources.GetObject("txtComment.Font")));
			this.txtComment.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtComment.ImeMode")));
			this.txtComment.Location = ((System.Drawing.Point)(resources.GetObject("txtComment.Location")));
			this.txtComment.MaxLength = ((int)(resources.GetObject("txtComment.MaxLength")));
			this.txtComment.Multiline = ((bool)(resources.GetObject("txtComment.Multiline")));
			this.txtComment.Name = "txtComment";
			this.txtComment.PasswordChar = ((char)(resources.GetObject("txtComment.PasswordChar")));
			this.txtComment.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtComment.RightToLeft")));
			this.txtComment.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtComment.ScrollBars")));
			this.txtComment.Size = ((System.Drawing.Size)(resources.GetObject("txtComment.Size")));
			this.txtComment.TabIndex = ((int)(resources.GetObject("txtComment.TabIndex")));
			this.txtComment.Text = resources.GetString("txtComment.Text");
			this.txtComment.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtComment.TextAlign")));
			this.txtComment.Visible = ((bool)(resources.GetObject("txtComment.Visible")));
			this.txtComment.WordWrap = ((bool)(resources.GetObject("txtComment.WordWrap")));
			this.txtComment.Leave += new System.EventHandler(this.txtComment_Leave);
			// 
			// txtPattern
			// 
			this.txtPattern.AccessibleDescription = ((string)(resources.GetObject("txtPattern.AccessibleDescription")));
			this.txtPattern.AccessibleName = ((string)(resources.GetObject("txtPattern.AccessibleName")));
			this.txtPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtPattern.Anchor")));
			this.txtPattern.AutoSize = ((bool)(resources.GetObject("txtPattern.AutoSize")));
			this.txtPattern.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtPattern.BackgroundImage")));
			this.txtPattern.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtPattern.Dock")));
			this.txtPattern.Enabled = ((bool)(resources.GetObject("txtPattern.Enabled")));
			this.txtPattern.Font = ((System.Drawing.Font)(resources.GetObject("txtPattern.Font")));
			this.txtPattern.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtPattern.ImeMode")));
			this.txtPattern.Location = ((System.Drawing.Point)(resources.GetObject("txtPattern.Location")));
			this.txtPattern.MaxLength = ((int)(resources.GetObject("txtPattern.MaxLength")));
			this.txtPattern.Multiline = ((bool)(resources.GetObject("txtPattern.Multiline")));
			this.txtPattern.Name = "txtPattern";
			this.txtPattern.PasswordChar = ((char)(resources.GetObject("txtPattern.PasswordChar")));
			this.txtPattern.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtPattern.RightToLeft")));
			this.txtPattern.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtPattern.ScrollBars")));
			this.txtPattern.Size = ((System.Drawing.Size)(resources.GetObject("txtPattern.Size")));
			this.txtPattern.TabIndex = ((int)(resources.GetObject("txtPattern.TabIndex")));
			this.txtPattern.Text = resources.GetString("txtPattern.Text");
			this.txtPattern.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtPattern.TextAlign")));
			this.txtPattern.Visible = ((bool)(resources.GetObject("txtPattern.Visible")));
			this.txtPattern.WordWrap = ((bool)(resources.GetObject("txtPattern.WordWrap")));
			this.txtPattern.Leave += new System.EventHandler(this.txtPattern_Leave);
			// 
			// lblComment
			// 
			this.lblComment.AccessibleDescription = ((string)(resources.GetObject("lblComment.AccessibleDescription")));
			this.lblComment.AccessibleName = ((string)(resources.GetObject("lblComment.AccessibleName")));
			this.lblComment.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblComment.Anchor")));
			this.lblComment.AutoSize = ((bool)(resources.GetObject("lblComment.AutoSize")));
			this.lblComment.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblComment.Dock")));
			this.lblComment.Enabled = ((bool)(resources.GetObject("lblComment.Enabled")));
			this.lblComment.Font = ((System.Drawing.Font)(resources.GetObject("lblComment.Font")));
			this.lblComment.Image = ((System.Drawing.Image)(resources.GetObject("lblComment.Image")));
			this.lblComment.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblComment.ImageAlign")));
			this.lblComment.ImageIndex = ((int)(resources.GetObject("lblComment.ImageIndex")));
			this.lblComment.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblComment.ImeMode")));
			this.lblComment.Location = ((System.Drawing.Point)(resources.GetObject("lblComment.Location")));
			this.lblComment.Name = "lblComment";
			this.lblComment.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblComment.RightToLeft")));
			this.lblComment.Size = ((System.Drawing.Size)(resources.GetObject("lblComment.Size")));
			this.lblComment.TabIndex = ((int)(resources.GetObject("lblComment.TabIndex")));
			this.lblComment.Text = resources.GetString("lblComment.Text");
			this.lblComment.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblComment.TextAlign")));
			this.lblComment.Visible = ((bool)(resources.GetObject("lblComment.Visible")));
			// 
			// lblPattern
			// 
			this.lblPattern.AccessibleDescription = ((string)(resources.GetObject("lblPattern.AccessibleDescription")));
			this.lblPattern.AccessibleName = ((string)(resources.GetObject("lblPattern.AccessibleName")));
			this.lblPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPattern.Anchor")));
			this.lblPattern.AutoSize = ((bool)(resources.GetObject("lblPattern.AutoSize")));
			this.lblPattern.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPattern.Dock")));
			this.lblPattern.Enabled = ((bool)(resources.GetObject("lblPattern.Enabled")));
			this.lblPattern.Font = ((System.Drawing.Font)(resources.GetObject("lblPattern.Font")));
			this.lblPattern.Image = ((System.Drawing.Image)(resources.GetObject("lblPattern.Image")));
			this.lblPattern.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPattern.ImageAlign")));
			this.lblPattern.ImageIndex = ((int)(resources.GetObject("lblPattern.ImageIndex")));
			this.lblPattern.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPattern.ImeMode")));
			this.lblPattern.Location = ((System.Drawing.Point)(resources.GetObject("lblPattern.Location")));
			this.lblPattern.Name = "lblPattern";
			this.lblPattern.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPattern.RightToLeft")));
			this.lblPattern.Size = ((System.Drawing.Size)(resources.GetObject("lblPattern.Size")));
			this.lblPattern.TabIndex = ((int)(resources.GetObject("lblPattern.TabIndex")));
			this.lblPattern.Text = resources.GetString("lblPattern.Text");
			this.lblPattern.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPattern.TextAlign")));
			this.lblPattern.Visible = ((bool)(resources.GetObject("lblPattern.Visible")));
			// 
			// tmrBlink
			// 
			this.tmrBlink.Interval = 1000;
			this.tmrBlink.Tick += new System.EventHandler(this.tmrBlink_Tick);
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = ((string)(resources.GetObject("btnOk.AccessibleDescription")));
			this.btnOk.AccessibleName = ((string)(resources.GetObject("btnOk.AccessibleName")));
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
			this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
			this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
			this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
			this.btnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOk.FlatStyle")));
			this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
			this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
			this.btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.ImageAlign")));
			this.btnOk.ImageIndex = ((int)(resources.GetObject("btnOk.ImageIndex")));
			this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
			this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
			this.btnOk.Name = "btnOk";
			this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
			this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
			this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
			this.btnOk.Text = resources.GetString("btnOk.Text");
			this.btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.TextAlign")));
			this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = ((string)(resources.GetObject("btnCancel.AccessibleDescription")));
			this.btnCancel.AccessibleName = ((string)(resources.GetObject("btnCancel.AccessibleName")));
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
			this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
			this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
			this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
			this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
			this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
			// 
			// btnExport
			// 
			this.btnExport.AccessibleDescription = ((string)(resources.GetObject("btnExport.AccessibleDescription")));
			this.btnExport.AccessibleName = ((string)(resources.GetObject("btnExport.AccessibleName")));
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnExport.Anchor")));
			this.btnExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExport.BackgroundImage")));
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
			// tmrOverlapCheck
			// 
			this.tmrOverlapCheck.Tick += new System.EventHandler(this.tmrOverlapCheck_Tick);
			// 
			// PatternEdit
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtPattern);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblPattern);
			this.Controls.Add(this.grdSteps);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PatternEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PatternEdit_Closing);
			this.Load += new System.EventHandler(this.PatternEdit_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Runs when the form opens: sets up the nine grid columns and headers, loads the pattern's
		/// steps, takes them out of the shared step total, adds the trailing blank row and starts
		/// the overlap check timer. Any exception is logged and shown, and the finally block clears
		/// the loading flag, cursor and status bar either way.
		/// </summary>
		private void PatternEdit_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Initializing the variables
				IsDirty=false;
				// The previous and original copies both start as the loaded text; the _prev copies
				// move forward as edits are validated, while the _orig copies keep the name under
				// which SaveDetails writes.
				_prevName=this.txtPattern.Text;
				_prevComment=this.txtComment.Text;
				_origComment=this.txtComment.Text;
				_origPattern=this.txtPattern.Text;
				_allSteps.Clear();

				this.IsStepsLoading = true;
                Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_LOAD_SBAR");
				this._gridHandler.RefPatternEdit = this;

				// grid initialization
				this.grdSteps.ColumnsCount = 9;
				// Row 0 is the only fixed row and holds the headers, so step rows start at 1
				// throughout the form.
				this.grdSteps.RowsCount = 1;
				this.grdSteps.FixedRows = 1;

				// set grid width for first time and set all steps to autosize 
				this.grdSteps.Columns[0].Width = 40;
				// Columns 1 to 5 share the width left after the 40-pixel number column, 20 percent
				// each; for a 560-pixel grid, (500*20)/100 gives 100 for columns 1 to 4 and
				// (498*20)/100 gives 99 for column 5.
				this.grdSteps.Columns[1].Width = ((this.grdSteps.Width-60)*20)/100;
				this.grdSteps.Columns[2].Width = ((this.grdSteps.Width-60)*20)/100;
				this.grdSteps.Columns[3].Width = ((this.grdSteps.Width-60)*20)/100;
				this.grdSteps.Columns[4].Width = ((this.grdSteps.Width-60)*20)/100;
				this.grdSteps.Columns[5].Width = ((this.grdSteps.Width-62)*20)/100;
				// Columns 6 to 8 are zero width: they hold the StoreEndTime text, the StepData
				// object and the overlap flag for the code only.
				this.grdSteps.Columns[6].Width = 0;

                this.grdSteps.Columns[7].Width = 0;
                this.grdSteps.Columns[8].Width = 0;


				// Auto sizing is turned off so the widths computed above are kept.
				this.grdSteps.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				this.grdSteps.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				this.grdSteps.Columns[3].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				this.grdSteps.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				this.grdSteps.Columns[5].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
				this.grdSteps.Columns[6].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
                this.grdSteps.Columns[7].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
                this.grdSteps.Columns[8].AutoSizeMode = SourceGrid2.AutoSizeMode.None;


				// selection initialization
				this.grdSteps.Selection.SelectionMode = GridSelectionMode.Row;
				// Single selection keeps the selection one contiguous range, which DeleteRows
				// removes in one call.
				this.grdSteps.Selection.EnableMultiSelection = false;

                this.grdSteps[0, 0] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_SLNO"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 1] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_STARTTIME"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 2] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_ENDTIME"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 3] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_ACTIVATION"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 4] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_REPLAY"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 5] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_VOLUME"), this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 6] = new SourceGrid2.Cells.Real.Header("", this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 7] = new SourceGrid2.Cells.Real.Header("", this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
                this.grdSteps[0, 8] = new SourceGrid2.Cells.Real.Header("", this._gridHandler.ColHeaderModel, this._gridHandler.ColumnBehavior);
				_newSteps = 0;
				// When the name is empty or not a known pattern the form closes itself straight
				// away.
				if(PopulateData() == false)
				{
					this.Close();
					return;
				}
				// With 15 loaded steps and a shared total of 120 that includes them, the total
				// drops to 105 and _newSteps is 15, so limit checks compare 105 + 15 = 120 against
				// AppUtil.MaxPatternSteps.
				_newSteps = this._allSteps.Count;
				_initialSteps = this._newSteps;
				PatternCreation.TotalPatternSteps = PatternCreation.TotalPatternSteps - _initialSteps;
				// The blank row after the last step is the row the user fills to add a step.
				this._gridHandler.CreateBlankRow(this.grdSteps.RowsCount);
				this._gridHandler.UpdateView();
				// Neighbouring patterns are only needed when their overlaps are to be shown.
				if(_blinkOnLoad)
					LoadNextAndPreviousPatterns(); 
				
				// The first full overlap scan runs on this timer's tick rather than here; the tick
				// stops this timer and starts the blink timer.
				tmrOverlapCheck.Start();
				// Keyboard clipboard and clear actions on the grid reach the same routines as the
				// context menu, and they are hooked only after the steps have been loaded.
				this.grdSteps.Selection.ClipboardCut+= new System.EventHandler(this.Selection_ClipboardCut);
				this.grdSteps.Selection.ClipboardCopy+= new System.EventHandler(this.Selection_ClipboardCopy);
				this.grdSteps.Selection.ClipboardPaste+= new System.EventHandler(this.Selection_ClipboardPaste);
				this.grdSteps.Selection.ClearCells+= new System.EventHandler(this.Selection_ClearCells);
				this.grdSteps.ContextMenu = this.PatternEditCntxtMenu;

				_isDirty=false;
            }
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, "ERR_PATTERN_STEPS_LOAD");
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				this.IsStepsLoading = false;
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
			}
		}

		/// <summary>
		/// Before closing, asks about unsaved changes when the dirty flag is set or the name or
		/// comment differs from its last accepted value, then resets the blink state, overlap lists
		/// and step lists and returns this pattern's steps to the shared total.
		/// </summary>
		private void PatternEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(this._isDirty || this.IsNameChanged() || this.IsCommentChanged())
				{
					DialogResult selOption = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_EDIT_SAVE"),
						AppUtil.ApplicationName,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button2);
					// Answering No cancels the close and keeps the form open; any other answer
					// closes it with DialogResult Cancel, and nothing is saved on this path.
					if(DialogResult.No == selOption)
					{
						e.Cancel=true;
						return;
					}
					else
						this.DialogResult = DialogResult.Cancel;
				}
				else 
					this.DialogResult = DialogResult.OK;
				
				// Runs for every close that is not cancelled.
				this.tmrBlink.Stop();
				this.OverlappedStepsCnt=0;
				this.PatternOverlappedStepCnt = 0;

				this._blinkOnLoad = false;
				this._noOverlapStartTime = AppUtil.MinStartTime;
				this._noOverlapEndTime = AppUtil.MaxEndTime;
				// Gives this pattern's steps back to the shared total; after a successful OK,
				// _initialSteps already equals the saved step count.
				PatternCreation.TotalPatternSteps = PatternCreation.TotalPatternSteps + _initialSteps;
				// initializing prev panel variables
				_prevName = string.Empty;
				_prevComment = string.Empty;
				_origPattern=string.Empty;
				_origComment = string.Empty;
				_previousPattern=string.Empty;
				_nextPattern=string.Empty;
				_nextPatternSteps.Clear();
				_prevPatternSteps.Clear();
				this._allSteps.Clear();

				tmrOverlapCheck.Stop();
			}
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, ex.Message);
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// The blink timer is stopped around each edit so a tick does not restyle rows while they
		/// are being removed or inserted.
		/// </summary>
		private void mnuCut_Click(object sender, System.EventArgs e)
		{
			this.StopBlink();
			this.Selection_ClipboardCut(sender, e);
			this.RestartBlink();
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			this.Selection_ClipboardCopy(sender, e);
		}

		private void mnuInsert_Click(object sender, System.EventArgs e)
		{
			this.StopBlink();
			this.InsertRow();
			this.RestartBlink();
		}

		/// <summary>
		/// Row 0 is the header row, so modify only acts on step rows.
		/// </summary>
		private void mnuModify_Click(object sender, System.EventArgs e)
		{
			Position pos = this.grdSteps.FocusCellPosition;
			if(pos.Row > 0)
				this.ModifyStep(pos.Row);
		}

		private void mnuExportToCSV_Click(object sender, System.EventArgs e)
		{
			this.ExportToCSV();
		}

		/// <summary>
		/// Fires every 1000 ms. With no overlaps it just refreshes the grid view; otherwise it
		/// switches the shared blink model to the other colour and re-applies it to flagged rows.
		/// </summary>
		private void tmrBlink_Tick(object sender, System.EventArgs e)
		{
			if(OverlappedStepsCnt == 0 && PatternOverlappedStepCnt == 0)
			{
				this._gridHandler.UpdateView();
				return;
			}	
			if(BlinkOk==true) 
				BlinkModel.BackColor = this.OverlapBlinkColor1;
			else 
				BlinkModel.BackColor = this.OverlapBlinkColor2;
			// Overlaps with neighbouring patterns only blink when BlinkOnLoad is true; overlaps
			// inside this pattern blink either way.
			if(this.OverlappedStepsCnt > 0 || (this.PatternOverlappedStepCnt > 0 && this.BlinkOnLoad == true))
				this.ApplyBlinkBehavior();
			BlinkOk=!BlinkOk;
		}

		/// <summary>
		/// Clearing cells in the grid deletes whole steps, not only their text.
		/// </summary>
		private void Selection_ClearCells(object sender, System.EventArgs e)
		{
			this.DeleteRows();
		}

		/// <summary>
		/// Copy, cut and paste share the same pattern: wait cursor, the action, and any exception
		/// logged and shown before the cursor is reset.
		/// </summary>
		private void Selection_ClipboardCopy(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				this.CopyToClipBoard();
			}
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, "ERR_PATTERN_COPY");
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void Selection_ClipboardCut(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				this.CutToClipBoard();
			}
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, "ERR_PATTERN_COPY");
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void Selection_ClipboardPaste(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				this.PasteFromClipBoard();
			}
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, "ERR_PATTERN_PASTE");
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			this.StopBlink();
			this.Selection_ClipboardPaste(sender, e);
			this.RestartBlink();
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			this.StopBlink();
			this.Selection_ClearCells(sender, e);  
			this.RestartBlink();
		}

		/// <summary>
		/// OK first asks whether to save despite overlaps, then saves; the form closes with
		/// DialogResult OK only when both succeed, and stays open otherwise.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				// Kept because SaveWithOverlap resets OverlappedStepsCnt to 0 before SaveDetails
				// runs.
				int overlapped = this.OverlappedStepsCnt;
				// The user chose not to save while steps overlap.
				if(this.SaveWithOverlap() == false)
					return;
				this._gridHandler.UpdateView();
				if(this.SaveDetails() == false)
				{
					// Nothing was saved, so the overlaps keep blinking and the next OK asks again.
					this.OverlappedStepsCnt = overlapped;
					return;	
				}
				// So the Closing handler adds the saved step count back to the shared total.
				this._initialSteps = this._newSteps;
				// Cleared so the Closing handler does not ask about unsaved changes.
				this._isDirty=false;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				LogMsg(true, LogType.FILE, "ERR_SAVE_PATTERN_EDIT");
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			this.ExportToCSV();
		}

		private void grdSteps_CellGotFocus(object sender, PositionCancelEventArgs e)
		{
			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_GRID_SBAR");
		}

        /// <summary>
        /// Paste is offered only while the form-local clipboard holds steps.
        /// </summary>
        private void PatternEditCntxtMenu_Popup(object sender, System.EventArgs e)
        {
            if(ClipBoard.Count > 0)
                mnuPaste.Enabled = true;
            else
                mnuPaste.Enabled = false;
        }

	#endregion

		#region Other Functions

		/// <summary>
		/// Returns false, after showing an error, when the name is empty or the pattern is not
		/// found; a pattern that exists but has no keys is valid and loads nothing.
		/// </summary>
		private bool PopulateData()
		{
			if(this.txtPattern.Text.Length == 0)
			{
				MessageBox.Show(AppUtil.GetMessage("ID_ILLEGAL_PATTERN"),
					AppUtil.ApplicationName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}     
			// A null key list means no pattern with this name exists.
			string[] saArray = PatternCreation.AllPatterns.Patterns.GetKeys(this.txtPattern.Text);
			if(saArray == null)
			{
				MessageBox.Show(AppUtil.GetMessage("ID_ILLEGAL_PATTERN"),
					AppUtil.ApplicationName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			if(saArray.Length == 0)
				return true;
			// Loads the whole day range, sorted by start time, straight into the grid.
			LoadPattern(this.txtPattern.Text, ref this._allSteps,AppUtil.MinStartTime,AppUtil.MaxEndTime, true, SortOnField.StartTime,true);
			return true;	
		}

		/// <summary>
		/// Reads all chime steps and then all make steps of a pattern into the collection, keeping
		/// only steps inside the given time range. The collection is cleared first, so a call
		/// replaces its contents. With addToGrid set, each step is also written to a new grid row.
		/// </summary>
		public void LoadPattern(string patternName, ref ArrayList collection, PatternClock startTime, PatternClock endTime, bool sort, SortOnField sortField, bool addToGrid)
		{
			int numberOfSteps;
			if(patternName == null)
				return;
			if(patternName.Length == 0)
				return;

			collection.Clear();
			// The step count comes from the pattern's own count key; a missing key gives 0 and no
			// chime steps are read.
			numberOfSteps = this.NumberOfSteps(patternName, ActivationType.Chime);

			// read the PATTERN chime steps	and create StepData objects
			
			for(int i=1; i<=numberOfSteps; i++)
			{
				StepData theStep = new StepData();
				// A step whose keys are missing is skipped and logged, but numbering still goes
				// on, so later steps still load.
				if(ReadChimeStepFromPatternFile(patternName, i, ref theStep)==true)
				{
					if(theStep == null)
						continue;
					if(this.StepIsInTimeRange(theStep, startTime, endTime) == false)
					{
						theStep = null;
						continue;
					}
					// With sort true the row index i-1 is ignored and the step goes to grid row
					// insertPos+1, so grid rows follow start-time order on load.
					this.InsertStep(theStep, ref collection, sortField, addToGrid, i-1, true, sort);
				}
			}
			
			// read make steps and create StepData objects
			numberOfSteps = this.NumberOfSteps(patternName, ActivationType.Relay);
			// Make steps are numbered from 1 on their own, separately from the chime steps.
			for(int i=1; i<=numberOfSteps; i++)
			{
				StepData theStep = new StepData();
				if(ReadMakeStepFromPatternFile(patternName, i, ref theStep) == true)
				{
					if(theStep == null)
						continue;
					if(this.StepIsInTimeRange(theStep, startTime, endTime) == false)
					{
						theStep = null;
						continue;
					}
					this.InsertStep(theStep, ref collection, sortField, addToGrid, i-1, true, sort);
				}
			}
		}

		/// <summary>
		/// Builds a chime StepData from the keys numbered by index and returns true only when the
		/// start time and play number are both present and non-empty.
		/// </summary>
		private bool ReadChimeStepFromPatternFile(string ptn, int index, ref StepData step)
		{
			bool functionStatus = false;
			// sanity check
			if(ptn == null)
				return false;
			if(ptn.Length == 0)
				return false;
			if(index<=0)
				return false;
			if(step==null)
				return false;
			// declare variables for strings
			string startTime = string.Empty;
			PatternClock chimeStartTime	=	null;
			string endTime = string.Empty;
			PatternClock endTimeClk	=	null;
			string plList = string.Empty;
			bool storeEndTime = true;
			

			// read start times
			startTime = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternChimeStartTimeKeyFmt, index));
			if(startTime == null)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_STARTTIME_NOT_FOUND"), index));
				return functionStatus;
			}
			if(startTime.Length == 0)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_STARTTIME_NOT_FOUND"), index));
				return functionStatus;
			}

			// read the Chime play numbers
			plList = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternChimePlKeyFmt, index));
			if(plList == null)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_PLAYLIST_NOT_FOUND"), index));
				return functionStatus;
			}
			if(plList.Length == 0)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_PLAYLIST_NOT_FOUND"), index));
				return functionStatus;
			}
			string chimeActivation = string.Empty;
			// The play number is formatted with two digits, so a play number of "5" gives the
			// chime prefix followed by "05". Text that is not a number makes Convert.ToInt32
			// throw.
			chimeActivation = string.Format("{0}{1:00}", AppUtil.ActivationChime, System.Convert.ToInt32(plList));

			// read Chime replay
			string replayCount = string.Empty;
			replayCount = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternChimeRepKeyFmt, index));
			chimeStartTime = PatternClock.Convert(startTime);
			bool hasEndTime=true;
			// A replay key marks a step whose end time is computed from its replays rather than
			// stored.
			if(replayCount != null)
			{
				// StoreEndTime false makes WriteData save the replay count instead of an end time,
				// so a saved step reads back the same way.
				storeEndTime = false;
				// An empty replay value falls back to AppUtil.PatternDefaultReplayCount before the
				// end time is computed.
				if(replayCount.Length == 0)
					replayCount = AppUtil.PatternDefaultReplayCount;
				endTimeClk = PatternCreation.CalculateEndTime(chimeStartTime, plList, System.Convert.ToInt32(replayCount), ref hasEndTime);
				endTime = endTimeClk.GetString();
			}
			else
			{
				// Without a replay key the step plays with the endless replay count and its end
				// time is read from the file.
				replayCount = AppUtil.PatternEndlessReplayCount.ToString();
				endTime = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternChimeEndTimeKeyFmt, index));
				if(endTime == null)
				{
					// A missing end time is only logged as information, and the end is computed as
					// if the play ran once.
					ErrorLog.Write(LogType.INFO, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_ENDTIME_NOT_FOUND"), index));
					endTimeClk = PatternCreation.CalculateEndTime(chimeStartTime, plList, 1, ref hasEndTime);
					endTime = endTimeClk.GetString();
				}
				else if(endTime.Length == 0)
				{
					ErrorLog.Write(LogType.INFO, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_CHIME_ENDTIME_NOT_FOUND"), index));
					endTimeClk = PatternCreation.CalculateEndTime(chimeStartTime, plList, 1, ref hasEndTime);
					endTime = endTimeClk.GetString();
				}
				else
					endTimeClk = PatternClock.Convert(endTime);
			}
			// read the chimes volume
			string chimeVolume = string.Empty;
			// Volume belongs to the play in the play list, not to the step; when it is missing or
			// empty, the project's setup output level is used.
			chimeVolume = PatternCreation.Plays.PlayList.GetValue(plList, FileManager.FileManagerUtil.Volume);
			if(chimeVolume == null)
				chimeVolume = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel.ToString();
			else if(chimeVolume.Length == 0)
				chimeVolume = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel.ToString();
		
			step.StartTime = startTime;
			// An end time of 00:00:00 is shown as an empty cell.
			if(endTime.Equals("00:00:00"))
				step.EndTime = string.Empty;
			else
				step.EndTime = endTime;
			step.Activation = chimeActivation;
			// A replay count of "0" is shown as an empty cell.
			if(replayCount.Equals("0"))
				step.ReplayCnt = string.Empty;
			else
				step.ReplayCnt = replayCount;
			step.Volume = chimeVolume;
			step.StartTimeClk =	chimeStartTime;
			step.EndTimeClk	=	endTimeClk;
			step.StoreEndTime = storeEndTime;
			functionStatus=true;
			
			return functionStatus;
		}

		/// <summary>
		/// Builds a make StepData from the keys numbered by index; start time, end time and make
		/// number are all required, and a missing one is logged and the step skipped.
		/// </summary>
		private bool ReadMakeStepFromPatternFile(string ptn, int index, ref StepData step)
		{
			bool functionStatus = false;
			// sanity check
			if(ptn == null)
				return functionStatus;
			if(ptn.Length == 0)
				return functionStatus;
			if(index<=0)
				return functionStatus;
			if(step == null)
				return functionStatus;
			// declare variables for strings
			string startTime = string.Empty;
			PatternClock startTimeClk = null;
			string endTime = string.Empty;
			PatternClock endTimeClk = null;
			string makeNumber	=	string.Empty;

			// read start times
			startTime = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternMakeStartTimeKeyFmt, index));
			if(startTime == null)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_STARTTIME_NOT_FOUND"), index));
				return functionStatus;
			}
			if(startTime.Length == 0)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_STARTTIME_NOT_FOUND"), index));
				return functionStatus;
			}
			// read end time
			startTimeClk = PatternClock.Convert(startTime);
			endTime = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternMakeEndTimeKeyFmt, index));
			if(endTime == null)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_ENDTIME_NOT_FOUND"), index));
				return functionStatus;
			}
			if(endTime.Length == 0)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKE_ENDTIME_NOT_FOUND"), index));
				return functionStatus;
			}
			endTimeClk = PatternClock.Convert(endTime);
			// read the Make numbers
			makeNumber = PatternCreation.AllPatterns.Patterns.GetValue(ptn, string.Format(AppUtil.PatternMakeRYKeyFmt, index));
			if(makeNumber == null)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKENUM_NOT_FOUND"), index));
				return functionStatus;
			}
			if(makeNumber.Length == 0)
			{
				ErrorLog.Write(LogType.FILE, string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_MAKENUM_NOT_FOUND"), index));
				return functionStatus;
			}
			// Unlike chime activations, the make number is appended as stored, without padding.
			string makeActivation = string.Format("{0}{1}", AppUtil.ActivationMake, makeNumber);
			// Replay count, volume and StoreEndTime are not set here, so the step keeps whatever
			// StepData starts with.
			step.StartTime = startTime;
			step.EndTime = endTime;
			step.Activation = makeActivation;
			step.StartTimeClk = startTimeClk;
			step.EndTimeClk	=	endTimeClk;
			functionStatus=true;

			return functionStatus;
		}

		/// <summary>
		/// check whether the step comes under selected pattern limits
		/// </summary>
		/// <param name="step">the StepData object</param>
		/// <param name="startTime">the given start time </param>
		/// <param name="endTime">the given end time</param>
		/// <returns>true if the given times fall under the no overlap times</returns>
		private bool StepIsInTimeRange(StepData step, PatternClock startTime, PatternClock endTime)
		{
			// Both bounds are inclusive: with the range 00:00:00 to 12:00:00, a step from 11:00 to
			// 13:00 is kept because its start is inside, and a step from 13:00 to 14:00 is left
			// out. A step that starts before the range and ends after it matches neither test.
			if(	(step.StartTimeClk >= startTime && step.StartTimeClk <= endTime) || 
				(step.EndTimeClk <= endTime && step.EndTimeClk >= startTime))
				return true;
			return false;
		}

		/// <summary>
		/// Inserts the step into the specified collection.
		/// </summary>
		/// <param name="step">the step to be inserted</param> 
		/// <param name="collection">the collection to be used for inserting the step</param>
		/// <param name="sortField">the sort field to be used for sorting the steps</param>
		/// <param name="addToGrid">determines weather to add to grid or not</param>
		/// <param name="rowIndex">the rowindex at which the step to be added</param>
		/// <param name="createNewRow">determines wheather to create a new row or not</param>
		/// <param name="sorted">determines wheather the collection is sorted or not</param>
		/// <returns></returns>
		private int InsertStep(StepData step, 
			ref ArrayList collection, 
			SortOnField sortField, 
			bool addToGrid, 
			int rowIndex,
			bool createNewRow,
			bool sorted)
		{
			// Returns the position used in the collection, or -1 when the step is null, the
			// collection is null or already holds AppUtil.MaxStepsInOnePattern steps, or no
			// position was found.
			int insertPos = -1;
			if(step == null)
				return insertPos; // -1 implies failure in function execution

			// sanity check: Check for Max number of steps limitaion
			if(collection != null && collection.Count < AppUtil.MaxStepsInOnePattern)
			{
                // The sort field picks which of the step's clocks is compared during the search.
                if(sortField == SortOnField.EndTime)
                    insertPos = this.GetInsertPosInCollection(collection, step.EndTimeClk, sortField);
                else
                    insertPos = this.GetInsertPosInCollection(collection, step.StartTimeClk, sortField);
				// The collection stays sorted because each step goes in at its searched position.
				if(insertPos >= 0)
				{
					collection.Insert(insertPos, step);
					if(addToGrid == true)
					{
						if(sorted == true)
						{
							// Grid rows are one ahead of collection positions because row 0 is the
							// header.
							this.AddStepToGrid(ref step, insertPos+1, createNewRow, insertPos);
						}
						else
							this.AddStepToGrid(ref step, rowIndex, createNewRow, insertPos);
					}
				}
			}
			return insertPos;		
		}

		/// <summary>
		/// Binary search for the first position whose time is greater than the given time, so a
		/// step with the same time as existing ones goes after them. For start times 01:00, 02:00,
		/// 02:00, 03:00 and a time of 02:00, low goes to 2, then 3, and the search ends at position
		/// 3.
		/// </summary>
		private int GetInsertPosInCollection(System.Collections.ArrayList collection, 
            PatternClock time, SortOnField sortField)
		{
            // An empty collection takes the step at position 0.
            if(collection.Count == 0)
                return 0;
			int funcStatus = 0;
			int low = 0;
			int high = collection.Count - 1;
			int indx = 0;
            switch(sortField)
            {
                case SortOnField.StartTime:
                    // With one item the answer is 0 when that item is later than the time and 1
                    // otherwise.
                    if(collection.Count == 1)
                    {
                         if(((StepData)collection[indx]).StartTimeClk > time)
                             funcStatus = 0;
                        else
                             funcStatus = 1;
                        return funcStatus;
                    }
                    while(low<=high)
                    {
                        indx = (low + high)/2;
                        if(time >= ((StepData)collection[indx]).StartTimeClk)
                            low=indx+1;
                        else
                            high=indx-1;
                    }
                    funcStatus = low;
                    break;
                case SortOnField.EndTime:
                    if(collection.Count == 1)
                    {
                        if(((StepData)collection[indx]).EndTimeClk > time)
                            funcStatus = 0;
                        else
                            funcStatus = 1;
                        return funcStatus;
                    }
                    while(low<=high)
                    {
                        indx = (low + high)/2;
                        if(time >= ((StepData)collection[indx]).EndTimeClk)
                            low=indx+1;
                        else
                            high=indx-1;
                    }
                    funcStatus = low;
                    break;
                // Any other sort field gives -1, which InsertStep treats as failure.
                default:
                    funcStatus = -1;
                    break;
            }
			return funcStatus;
		}

		/// <summary>
		/// Reads the chime or make step count from the pattern; a missing key gives 0, and text
		/// that is not a number makes the conversion throw.
		/// </summary>
		private int NumberOfSteps(string patternName, ActivationType actType)
		{
			int retVal=0;
			string strNum = string.Empty;
			if(actType == ActivationType.Chime)
				strNum = PatternCreation.AllPatterns.Patterns.GetValue(patternName, AppUtil.PatternChimePlayNum);
			else
				strNum = PatternCreation.AllPatterns.Patterns.GetValue(patternName, AppUtil.PatternMakePlayNum);
			if(strNum != null)
				retVal = Convert.ToInt32(strNum, 10);
			return retVal;		
		}

		/// <summary>
		/// Writes a step into grid row pos, inserting a new row first when createNewRow is set and
		/// overwriting the row's cells otherwise. Every visible cell gets the grid handler as a
		/// behaviour.
		/// </summary>
		private void AddStepToGrid(ref StepData theStep, int pos, bool createNewRow, int arrIndex)
		{
            // Rows beyond the step limit plus the header row are not filled.
            if(grdSteps.RowsCount > (AppUtil.MaxStepsInOnePattern+grdSteps.FixedRows))
                return;
			if(createNewRow == true)
				grdSteps.Rows.Insert(pos);
			// The row header shows the row number as given.
			grdSteps[pos, 0] = new SourceGrid2.Cells.Real.Header((System.Object)pos, this._gridHandler.RowHeaderModel, this._gridHandler.FixedModel);
			grdSteps[pos, 0].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 1] = new SourceGrid2.Cells.Real.Cell((System.Object)theStep.StartTime);
			grdSteps[pos, 1].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 2] = new SourceGrid2.Cells.Real.Cell((System.Object)theStep.EndTime);
			grdSteps[pos, 2].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 3] = new SourceGrid2.Cells.Real.Cell((System.Object)theStep.Activation);
			grdSteps[pos, 3].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 4] = new SourceGrid2.Cells.Real.Cell((System.Object)theStep.ReplayCnt);
			grdSteps[pos, 4].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 5] = new SourceGrid2.Cells.Real.Cell((System.Object)theStep.Volume);
			grdSteps[pos, 5].Behaviors.Add(this._gridHandler);
            grdSteps[pos, 6] = new SourceGrid2.Cells.Real.Cell(theStep.StoreEndTime.ToString());
            // The cell holds the StepData object itself, so later code reads steps back from
            // column 7 rather than from _allSteps.
            grdSteps[pos, 7] = new SourceGrid2.Cells.Real.Cell(theStep);
            // The overlap flag starts false; the overlap checks set it.
            grdSteps[pos, 8] = new SourceGrid2.Cells.Real.Cell(false);
			// Later code reads RowRef.Index to find which row a step is shown in.
			theStep.RowRef = grdSteps.Rows[pos];
		}

		/// <summary>
		/// Loads only the neighbour steps that can cross midnight into or out of this pattern, into
		/// lists that are not shown in the grid.
		/// </summary>
		private void LoadNextAndPreviousPatterns()
		{
			// From the previous pattern only steps around or after one full day, where they can
			// run into this pattern's day.
			if(_previousPattern.Length > 0)
				LoadPattern(_previousPattern, ref _prevPatternSteps, PatternCreation.MaxOneDayClock, AppUtil.MaxEndTime, 
					true, SortOnField.StartTime, false);
			// From the next pattern only steps up to MaxOverlapOnNextDayClock.
			if(_nextPattern.Length > 0)
				LoadPattern(_nextPattern, ref _nextPatternSteps, AppUtil.MinStartTime, PatternCreation.MaxOverlapOnNextDayClock,
					true, SortOnField.StartTime, false);
		}

		/// <summary>
		/// Writes the pattern as CSV: a first record with the name and, when present, the comment,
		/// then one record per grid row that has an activation.
		/// </summary>
		private void ExportData(string fileName)
		{
            // open a csv file
            FileManager.CSVFile csvFile=new CSVFile();
            csvFile.Create(fileName);
            // Chime records take AppUtil.PatternChimeFields - 1 columns and make records
            // AppUtil.PatternMakeFields - 1; both arrays are filled again for each row.
            string[] chimeFields = new string[AppUtil.PatternChimeFields-1];
            string[] makeFields  = new string[AppUtil.PatternMakeFields-1];
            string[] nameAndCmnt;
            // Without a comment the first record holds only the name.
            if(this.txtComment.Text.Length == 0)
                nameAndCmnt = new string[1];
            else
            {
                nameAndCmnt = new string[2];
                nameAndCmnt[1] =  this.txtComment.Text;
            }
            nameAndCmnt[0] = this.txtPattern.Text;
            csvFile.Add(nameAndCmnt);
            // A pattern with no steps produces the name record alone.
            if(this.NoData() == true)
            {
                csvFile.Close();
                return;
            }
            for(int i=1; i<this.grdSteps.RowsCount; i++)
            {
                if(grdSteps[i, 3].DisplayText == "")
                    continue;
                // Rows are split into chime and make records by the activation prefix.
                if(this.grdSteps[i, 3].DisplayText.ToLower().StartsWith(AppUtil.ActivationChime))
                {
                    chimeFields[2] = this.grdSteps[i, 3].DisplayText;
                    chimeFields[0] = this.grdSteps[i, 1].DisplayText;
                    chimeFields[1] = this.grdSteps[i, 2].DisplayText;
                    // A replay count of "0" or empty leaves the replay column blank; otherwise it
                    // is written as the count followed by the localised word from
                    // ID_PATTERN_CSV_TIMES, and the volume is written after the localised volume
                    // label.
                    if(this.grdSteps[i, 4].DisplayText.Equals("0") || this.grdSteps[i, 4].DisplayText.Equals(""))
                    {
                        chimeFields[3] = string.Empty;
                        chimeFields[4] = string.Format("{0} {1}", AppUtil.GetMessage("ID_PATTERN_CSV_VOLUME"), this.grdSteps[i, 5].DisplayText);
                    }
                    else
                    {
                        chimeFields[3] = string.Format("{0} {1}", this.grdSteps[i, 4].DisplayText, AppUtil.GetMessage("ID_PATTERN_CSV_TIMES"));
                        chimeFields[4] = string.Format("{0} {1}", AppUtil.GetMessage("ID_PATTERN_CSV_VOLUME"), this.grdSteps[i, 5].DisplayText);
                    }
                    csvFile.Add(chimeFields);
                }
                else
                {
                    makeFields[2] = this.grdSteps[i, 3].DisplayText;
                    makeFields[0] = this.grdSteps[i, 1].DisplayText;
                    makeFields[1] = this.grdSteps[i, 2].DisplayText;
                    csvFile.Add(makeFields);
                }
            }
            csvFile.Close();
		}

		/// <summary>
		/// Asks for a file in the project folder and exports to it; cancelling the dialog writes
		/// nothing, and errors are logged and shown.
		/// </summary>
		private void ExportToCSV()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EXPORT_SBAR");
				SaveFileDialog sfdPatternSave=new SaveFileDialog();
				sfdPatternSave.InitialDirectory = AppUtil.GetActiveProject().GetProjectFile().ProjectPath;
				sfdPatternSave.Filter = "csv Files(*.csv) |*.csv";
				sfdPatternSave.Title = AppUtil.GetMessage("ID_PATTERN_EXPORT_TO");
				sfdPatternSave.AddExtension = true;
				if(sfdPatternSave.ShowDialog(this)==DialogResult.OK)
				{
					string fileName = string.Format("{0}", sfdPatternSave.FileName);
					this.ExportData(fileName);
				}
			}
			catch(Exception ex)
			{
				LogMsg(true, LogType.FILE, AppUtil.GetMessage("ERR_PATTERN_EXPORT_TO_CSV"));
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
			}
		}

		#region Others

		/// <summary>
		/// True when no step row has an activation, which includes a grid with only the header row.
		/// </summary>
		protected bool NoData()
		{
			bool status = true;
			for(int i=1; i<this.grdSteps.RowsCount; i++)
			{
				if(this.grdSteps[i, 3].DisplayText.Length != 0)
				{
					status = false;
					break;
				}
			}
			return status;
		}

		/// <summary>
		/// Counts grid rows whose activation starts with the chime prefix, ignoring case; this
		/// count is stored as the pattern's chime step count.
		/// </summary>
		private int GetChimeN()
		{
			int n = 0;
			for(int i= 1; i < this.grdSteps.RowsCount; i++)
			{
				if(this.grdSteps[i, 3].DisplayText.ToLower().StartsWith(AppUtil.ActivationChime.ToLower()))
					n++;
			}
			return n;
		}

		/// <summary>
		/// Counts grid rows whose activation starts with the make prefix, ignoring case.
		/// </summary>
		private int GetMakeN()
		{
            int n = 0;
            for(int i= 1; i < this.grdSteps.RowsCount; i++)
            {
                if(this.grdSteps[i, 3].DisplayText.ToUpper().StartsWith(AppUtil.ActivationMake.ToUpper()))
                    n++;
            }
            return n;
		}

		/// <summary>
		/// Validates a changed name and comment, then replaces every key of the pattern with the
		/// current steps. Returns false, with focus moved to the failing box, when validation
		/// fails; returns true without writing when nothing is dirty.
		/// </summary>
		private bool SaveDetails()
		{
			// This reads the grid handler's dirty flag through the property.
			if(!this.IsDirty)
			{
				return true;
			}
			if(this.IsNameChanged())
			{ 
				// validating the name for letters or numbers sequentially
				if(this.ValidateName()==false)
				{
					this.txtPattern.Focus();
					return false;
				}
			}
			if(IsCommentChanged())
			{
				if(this.ValidateComment()==false)
				{
					this.txtComment.Focus();
					return false;
				}
			}
			// The keys are written under the name the form loaded with.
			string ptn = this._origPattern;
			// All existing keys are deleted first, so steps removed in the grid do not remain in
			// the pattern.
			string[] categorieArray = PatternCreation.AllPatterns.Patterns.GetKeys(ptn);
			if(categorieArray != null)
			{
				for(int i=0; i<categorieArray.Length; i++)
				{
					PatternCreation.AllPatterns.Patterns.DeleteValue(ptn, categorieArray[i]);
				}
			}
			// The counts come from the grid, while WriteData reads the steps from _allSteps.
			int chimeN = this.GetChimeN();
			int makeN = this.GetMakeN();
			PatternCreation.AllPatterns.Patterns.AddValue(ptn, AppUtil.PatternChimePlayNum, chimeN.ToString());
			PatternCreation.AllPatterns.Patterns.AddValue(ptn, AppUtil.PatternMakePlayNum, makeN.ToString());
			// Each activation type is written in its own pass over _allSteps, so each type is
			// numbered from 1.
			if(chimeN > 0)
				WriteData(ptn, ActivationType.Chime);
			if(makeN > 0)
				WriteData(ptn, ActivationType.Relay);
			return true;
		}

		/// <summary>
		/// Writes steps of one activation type from _allSteps, in start-time order, under keys
		/// numbered from 1.
		/// </summary>
		private void WriteData(string ptn, ActivationType actType)
		{
			// The counter only rises for steps of the type being written.
			int counter = 1;
			PatternClock dummy = new PatternClock(0,0,0);
			for(int i=0; i<this._allSteps.Count; i++)
			{
				StepData	step = (StepData)this._allSteps[i];
				string keyStart;
				string keyEnd;
				string keyAct;
				string keyRep;
				string s;
				// The first characters of the activation are compared with the make prefix,
				// ignoring case.
				if(step.Activation.Substring(0, AppUtil.ActivationMake.Length).ToUpper().CompareTo(AppUtil.ActivationMake.ToUpper()) == 0)
				{
					if(actType == ActivationType.Relay)
					{
						keyStart = string.Format(AppUtil.PatternMakeStartTimeKeyFmt, counter);
						keyEnd = string.Format(AppUtil.PatternMakeEndTimeKeyFmt, counter);
						keyAct =  string.Format(AppUtil.PatternMakeRYKeyFmt, counter);
						// The number after the prefix goes through int.Parse, so a suffix of "007"
						// is written as 7.
						s = string.Format("{0}", int.Parse(step.Activation.Remove(0, AppUtil.ActivationMake.Length)));
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyStart, step.StartTime);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyAct, s);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyEnd, step.EndTime);
						counter ++;
					}
				}
				else if(step.Activation.Substring(0, AppUtil.ActivationChime.Length).ToLower().CompareTo(AppUtil.ActivationChime.ToLower()) == 0)
				{
					if(actType == ActivationType.Chime)
					{
						keyStart = string.Format(AppUtil.PatternChimeStartTimeKeyFmt, counter);
						keyEnd = string.Format(AppUtil.PatternChimeEndTimeKeyFmt, counter);
						keyAct = string.Format(AppUtil.PatternChimePlKeyFmt, counter);
						s = string.Format("{0}", int.Parse(step.Activation.Remove(0, AppUtil.ActivationChime.Length)));
						keyRep = string.Format(AppUtil.PatternChimeRepKeyFmt, counter);
						// The volume is stored on the play in the play list, replacing any earlier
						// value, so every step using the same play shares one volume.
						PatternCreation.Plays.PlayList.DeleteValue(s.ToString(), FileManager.FileManagerUtil.Volume);
						PatternCreation.Plays.PlayList.AddValue(s.ToString(), FileManager.FileManagerUtil.Volume, step.Volume);
						PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyStart, step.StartTime);
						PatternClock tStep = PatternClock.Convert(step.EndTime);
						if(step.ReplayCnt!=string.Empty)
						{
							int nRep = Convert.ToInt32(step.ReplayCnt, 10);
						}
						// Steps whose end is derived from replays store the replay count; other
						// steps store their end time.
						if("False".Equals(step.StoreEndTime.ToString()) == true)
						{
							PatternCreation.AllPatterns.Patterns.AddValue(ptn,keyRep,step.ReplayCnt);
							PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyAct, s);
						}
						else
						{
							PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyAct, s);
							PatternCreation.AllPatterns.Patterns.AddValue(ptn, keyEnd, step.EndTime);
						}
                        counter ++;						
					}					
				}
			}		
		}

		// should be invoked after sucessfully creating and writing the step to 
		// callection in the Pattern edit
		public void CheckForOverlappedStepsOfCurrentPattern()
		{
			// Full pass over all pairs in _allSteps that rebuilds the current-pattern overlap
			// references on both steps of each pair and sets or clears each row's overlap flag. A
			// row is cleared only when its step has no current, next or previous overlap
			// references left.
			this.OverlappedStepsCnt = 0;
			for(int i=0; i<(this._allSteps.Count-1); i++)
			{
				StepData firstStep = (StepData)this._allSteps[i];
				string activation = firstStep.Activation;
				if(activation.Length == 0)
					continue;
				// Steps not shown in a grid row are not checked as the first of a pair.
				if(firstStep.RowRef == null)
					continue;
				for(int j=(i+1); j<this._allSteps.Count; j++)
				{
					StepData secStep = (StepData)this._allSteps[j];
					string sActivation = secStep.Activation;
					if(sActivation.Length == 0)
						continue;
					// References are kept in both directions, so either step can later find and
					// release the other.
					if(this.IsStepOverlapError(firstStep, secStep, false))
					{
						if(firstStep.CurrOverlapStepsRef.Contains(secStep) == false)
							firstStep.CurrOverlapStepsRef.Add(secStep);
						if(secStep.CurrOverlapStepsRef.Contains(firstStep) == false)
						{
							secStep.CurrOverlapStepsRef.Add(firstStep);
							if(secStep.RowRef != null)
								this.SetOverlapStatus(secStep.RowRef.Index, true);
						}
					}
					else
					{
						// deleting all references from steps which are no more overlapping
						if(secStep.CurrOverlapStepsRef.Contains(firstStep))
							secStep.CurrOverlapStepsRef.Remove(firstStep);
					}
				}
				// Flag set to 1, not incremented, so the blink code only knows that some overlap
				// exists.
				if(firstStep.CurrOverlapStepsRef.Count > 0)
				{
					this.SetOverlapStatus(firstStep.RowRef.Index, true);
					this.OverlappedStepsCnt = 1;
				}
				else
				{
					if(firstStep.NextOverlapStepsRef.Count == 0 && firstStep.PrevOverlapStepsRef.Count == 0)
						this.SetOverlapStatus(firstStep.RowRef.Index, false);
				}
			}
		}

		/// <summary>
		/// Decides whether two steps clash: the first step's activation chooses the make or the
		/// chime rule. When subtractOneDayofFirst is true, the first step is a previous-pattern
		/// step and its times are shifted by BeyondOneDay before comparing. Null steps, empty
		/// activations or missing clocks give false.
		/// </summary>
		public bool IsStepOverlapError(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool retVal = false;
			if(	first != null && second != null && 
				!first.Activation.Equals(string.Empty) &&
				!second.Activation.Equals(string.Empty) && 
				first.StartTimeClk != null && second.StartTimeClk != null &&
				first.EndTimeClk != null && second.EndTimeClk != null)
			{
				// The comparison of the prefix here is case-sensitive.
				if(first.Activation.Substring(0, AppUtil.ActivationMake.Length).CompareTo(AppUtil.ActivationMake) == 0)
				{
					if(this.IsMakeOverlap(first, second, subtractOneDayofFirst))
							retVal = true;
				}
				else
				{
					if(this.IsChimeOverlap(first, second, subtractOneDayofFirst))
							retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Two chime steps clash when they start at the same time. Otherwise, if the
		/// earlier-starting step has StoreEndTime false, they do not clash; if not, their time
		/// ranges are compared with IsOverlappedTime. Any two chimes are compared, whatever their
		/// play numbers.
		/// </summary>
		private bool IsChimeOverlap(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool retVal = false;
			if(first.Activation.StartsWith(AppUtil.ActivationChime) && second.Activation.StartsWith(AppUtil.ActivationChime))
			{
				PatternClock firstStartTime = first.StartTimeClk;
				PatternClock firstEndTime = first.EndTimeClk;
				if(subtractOneDayofFirst == true)
				{
					firstStartTime = firstStartTime.BeyondOneDay();
					firstEndTime = firstEndTime.BeyondOneDay();
				}
                if(firstStartTime.EqualTo(second.StartTimeClk))
					retVal = true;
                else if(firstStartTime < second.StartTimeClk && first.StoreEndTime ==false)
					retVal = false;
                else if(second.StartTimeClk < firstStartTime && second.StoreEndTime == false)
					retVal = false;
                else if(IsOverlappedTime(firstStartTime, firstEndTime, second.StartTimeClk, second.EndTimeClk) == true)
					retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Make steps only clash with steps of exactly the same activation, that is the same make
		/// number, and only when their time ranges overlap.
		/// </summary>
		private bool IsMakeOverlap(StepData first, StepData second, bool subtractOneDayofFirst)
		{
			bool retVal = false;
			if(second.Activation.CompareTo(first.Activation)==0)
			{
				PatternClock firstStartTime = first.StartTimeClk;
				PatternClock firstEndTime = first.EndTimeClk;
				if(subtractOneDayofFirst == true)
				{
					firstStartTime = firstStartTime.BeyondOneDay();
					firstEndTime = firstEndTime.BeyondOneDay();
				}
				if(this.IsOverlappedTime(firstStartTime, firstEndTime, second.StartTimeClk, second.EndTimeClk) == true)
					retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Ranges overlap when they start together or when the later start is strictly before the
		/// other range's end. 01:00–02:00 and 01:30–03:00 overlap because 01:30 is before 02:00;
		/// 01:00–02:00 and 02:00–03:00 do not, since ranges that only touch are not counted.
		/// </summary>
		private bool IsOverlappedTime(PatternClock start1, PatternClock end1, PatternClock start2, PatternClock end2)
		{
			bool retVal = false;
			if(start1.EqualTo(start2))
				retVal = true;
			else if(start1 > start2)
			{
				if(start1 < end2)
					retVal = true;
			}
			else
			{
				if(start2 < end1)
					retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Reads a row's overlap flag from column 8; the header row and rows past the end give
		/// false.
		/// </summary>
		private bool AlreadyOverlap(int row)
		{
			if(row >= this.grdSteps.RowsCount || row <= 0)
				return false;
            object value = this.grdSteps[row, 8].Value;
			if(value != null)
				return Convert.ToBoolean(value);
			return false;
		}

		/// <summary>
		/// Rows outside the step rows are ignored, so callers can pass an index without checking
		/// it.
		/// </summary>
		private void SetOverlapStatus(int row, bool overlapStatus)
		{
			if(row >= this.grdSteps.RowsCount || row <= 0)
				return;
			this.grdSteps[row, 8].Value = overlapStatus;
		}

		/// <summary>
		/// Rebuilds the current-pattern overlap references of one new or edited step against the
		/// collection, adding or removing the back references on the other steps and flagging the
		/// rows that now overlap.
		/// </summary>
		private void UpdateCurrentOverlapReferencesAndStatus(StepData theStep, ArrayList collection)
		{
			if(theStep == null)
				return;
			if(collection == null)
				return;
			if(collection.Count == 0)
			{
				theStep.CurrOverlapStepsRef.Clear();
				return;
			}
			// IMPORTANT: first we clear all step references
			theStep.CurrOverlapStepsRef.Clear();
			// The step itself is skipped so it is not compared with itself.
			for(int i=0; i<collection.Count; i++)
			{
				StepData otherStep = (StepData)collection[i];
				if(otherStep == null)
					continue;
				if(otherStep.Equals(theStep))
					continue;
				if(IsStepOverlapError(theStep, otherStep, false))
				{
					if(theStep.CurrOverlapStepsRef.Contains(otherStep) == false)
						theStep.CurrOverlapStepsRef.Add(otherStep);
					// step references both ways that they are overlapping
					if(otherStep.CurrOverlapStepsRef.Contains(theStep)==false)
						otherStep.CurrOverlapStepsRef.Add(theStep);
					if(otherStep.CurrOverlapStepsRef.Count > 0)
					{	
						if(otherStep.RowRef != null)
							this.SetOverlapStatus(otherStep.RowRef.Index, true);
					}
				}
				else
				{
					// deleting all references from steps which are no more overlapping
					theStep.CurrOverlapStepsRef.Remove(otherStep);
                	otherStep.CurrOverlapStepsRef.Remove(theStep);
				}
			}

			// A step without a row has no flag to set.
			if(theStep.RowRef == null)
				return;
			if(theStep.RowRef != null)
			{
				if(theStep.CurrOverlapStepsRef.Count > 0)
				{
					this.SetOverlapStatus(theStep.RowRef.Index, true);
					this.OverlappedStepsCnt = 1;
				}
			}
		}

		/// <summary>
		/// Detaches a step that is being removed or replaced from every step it overlaps, and
		/// clears the flag of any row left with no overlap references of any kind. Nothing happens
		/// when the step is not in the collection or has no current overlaps.
		/// </summary>
		private void RemoveCurrentOverlapStepReferences(StepData step, ArrayList collection)
		{
			if(step == null)
				return;
			if(this._allSteps == null)
				return;
			if(collection.Count == 0)
				return;
			if(step.CurrOverlapStepsRef.Count == 0)
				return;
			if(collection.IndexOf(step) < 0) 
				return;
			// Step has been removed we need to remove all its references from the All steps collection
			while(step.CurrOverlapStepsRef.Count > 0)
			{
				// Each pass removes the first reference, so the loop ends once the list is empty.
				StepData otherStep = (StepData)step.CurrOverlapStepsRef[0];
				if(otherStep == null)
					continue;

				step.CurrOverlapStepsRef.Remove(otherStep);	// this is done because not all refernces are there in otherStep, some may be in step only
				if(otherStep.CurrOverlapStepsRef.Contains(step))
					otherStep.CurrOverlapStepsRef.Remove(step);
				// A row keeps its flag while it still overlaps something in this pattern or in a
				// neighbouring one.
				if(otherStep.CurrOverlapStepsRef.Count == 0 && otherStep.NextOverlapStepsRef.Count == 0 && otherStep.PrevOverlapStepsRef.Count == 0)
					this.SetOverlapStatus(otherStep.RowRef.Index, false);
			}
			if(step.CurrOverlapStepsRef.Count == 0 && step.NextOverlapStepsRef.Count == 0 && step.PrevOverlapStepsRef.Count == 0)
				this.SetOverlapStatus(step.RowRef.Index, false);
			return;
		}

		/// <summary>
		/// Drops a step's overlaps with the neighbouring patterns and clears its row flag when no
		/// current overlaps remain either.
		/// </summary>
		private void RemovePatternOverlapStepRef(StepData step)
		{
			if(step == null)
				return;
			if(step.NextOverlapStepsRef != null)
				step.NextOverlapStepsRef.Clear();
			if(step.PrevOverlapStepsRef != null)
				step.PrevOverlapStepsRef.Clear();
			if(step.CurrOverlapStepsRef.Count == 0 && step.NextOverlapStepsRef.Count == 0 && step.PrevOverlapStepsRef.Count == 0)
				if(step.RowRef != null)
					this.SetOverlapStatus(step.RowRef.Index, false);
		}

		/// <summary>
		/// Gives flagged rows the shared blink model in columns 1 to 5, restores normal styling on
		/// unflagged rows and recomputes OverlappedStepsCnt as a 0 or 1 flag. Rows whose flag cell
		/// has no value are left alone.
		/// </summary>
		private void ApplyBlinkBehavior()
		{
			this.OverlappedStepsCnt = 0;
			for(int i = 1; i<this.grdSteps.RowsCount; i++)
			{
                object value = this.grdSteps[i, 8].Value;
				if(value != null)
				{
					if(value.Equals(true))
					{
						this.grdSteps[i, 1].VisualModel = this.BlinkModel;
						this.grdSteps[i, 2].VisualModel = this.BlinkModel;
						this.grdSteps[i, 3].VisualModel = this.BlinkModel;
						this.grdSteps[i, 4].VisualModel = this.BlinkModel;
						this.grdSteps[i, 5].VisualModel = this.BlinkModel;
						this.OverlappedStepsCnt = 1;
					}
					else
					{
						this._gridHandler.SetVisualProperties(i);
					}
				}
			}
		}

		/// <summary>
		/// Asks whether to save while steps of this pattern overlap; No returns false. Otherwise
		/// the overlap flag is reset and true is returned.
		/// </summary>
		private bool SaveWithOverlap()
		{
			if(this.OverlappedStepsCnt > 0)
			{
				DialogResult selOption = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_EDIT_SAVE_OVERLAP"),
					AppUtil.ApplicationName, 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question, 
					MessageBoxDefaultButton.Button2);
				if(DialogResult.No == selOption)
					return false;
			}  	
			this.OverlappedStepsCnt = 0;
			return true;
		}

		public void RestartBlink()
		{
			tmrBlink.Start();
		}

		private void StopBlink()
		{
			tmrBlink.Stop();
		}

		private void ClearBlink()
		{
			// this method is required in-case of copy, cut, paste we need to
			// make sure that the rows are no more blinking
			this.OverlappedStepsCnt = 0;
			this.PatternOverlappedStepCnt = 0;
			// Only rows whose flag cell has a value are reset.
			for(int i = 1; i<this.grdSteps.RowsCount; i++)
			{
                object value = this.grdSteps[i, 8].Value;//true for blink
				if(value != null)
				{
					this.SetOverlapStatus(i, false);
				}
			}
		}

		/// <summary>
		/// Compares hours, minutes and seconds field by field.
		/// </summary>
		private bool isEqualsClock(PatternClock a, PatternClock b)
		{
            if ((a.Hour == b.Hour) &&
                (a.Minute == b.Minute) &&
                (a.Second == b.Second))
                return true;
            else
                return false;
		}

		/// <summary>
		/// Checks each previous-pattern step against each current step with the previous step
		/// shifted by one day, and returns true on any clash. With updateBlinkStatus false it stops
		/// at the first clash without touching references. With it true, updateBlinkOnPrevSteps
		/// chooses which side records the clash: the previous step's next-overlap list and row
		/// flag, or the current step's previous-overlap list and row flag.
		/// </summary>
		public bool IsOverlapWithPreviousPattern(ArrayList currSteps, ArrayList prevSteps, bool updateBlinkStatus, bool updateBlinkOnPrevSteps)
		{
			bool isOverlapped = false;
			if(prevSteps == null || currSteps == null)
				return isOverlapped;
			if(prevSteps.Count == 0 || currSteps.Count == 0)
				return isOverlapped;
			// A quick check that compares start and end times directly; a hit sets the result but
			// not PatternOverlappedStepCnt.
			if (isOverlappedSteps(currSteps, prevSteps))
				isOverlapped=true;
			for(int i=0; i<prevSteps.Count; i++)
			{
				StepData prevStep = (StepData)prevSteps[i];
				for(int j=0; j<currSteps.Count; j++)
				{
					StepData anotherStep = (StepData)currSteps[j];
					if(this.IsStepOverlapError(prevStep, anotherStep, true))
					{
						isOverlapped = true;
						this.PatternOverlappedStepCnt = 1;
						// Without blink updates the first clash is enough.
						if(updateBlinkStatus == false)
							break;
						// IsOverlapWithNextPattern passes true here, with this pattern's late
						// steps in prevSteps, so the flags land on this pattern's rows.
						if(updateBlinkOnPrevSteps)
						{
							if(!prevStep.NextOverlapStepsRef.Contains(anotherStep))
								 prevStep.NextOverlapStepsRef.Add(anotherStep);
						}
						else
						{
							if(anotherStep.RowRef != null)
								this.SetOverlapStatus(anotherStep.RowRef.Index, true);
							if(!anotherStep.PrevOverlapStepsRef.Contains(prevStep))
								anotherStep.PrevOverlapStepsRef.Add(prevStep);
						}
					}
					else
					{
						// A pair that no longer clashes loses its reference, and the current
						// step's row flag is cleared once it has no references left.
						if(updateBlinkOnPrevSteps)
							prevStep.NextOverlapStepsRef.Remove(anotherStep);
						else
						{
							anotherStep.PrevOverlapStepsRef.Remove(prevStep);
							if (anotherStep.PrevOverlapStepsRef.Count == 0 && anotherStep.CurrOverlapStepsRef.Count == 0 && anotherStep.NextOverlapStepsRef.Count == 0 && anotherStep.RowRef != null)
								this.SetOverlapStatus(anotherStep.RowRef.Index, false);
						}
					}
				}

				// Matches the inner break so both loops stop on the first clash.
				if(isOverlapped && !updateBlinkStatus)
					break;
				// The previous step's row flag follows whether any overlap reference remains on
				// it.
				if(updateBlinkOnPrevSteps)
				{
					if(prevStep.PrevOverlapStepsRef.Count == 0 && prevStep.NextOverlapStepsRef.Count == 0 && prevStep.CurrOverlapStepsRef.Count == 0)
					{
						// overlap reference not found so setting overlap status to false
						if(prevStep.RowRef != null)
							this.SetOverlapStatus(prevStep.RowRef.Index, false);
					}
					else
					{
						// set the overlap status to true
						if(prevStep.RowRef != null)
							this.SetOverlapStatus(prevStep.RowRef.Index, true);
					}
				}
			}
			return isOverlapped;
		}

		/// <summary>
		/// Direct time test between previous-pattern and current steps, shifting the previous step
		/// by one day, and only for current steps starting before hour 12. Relay pairs are found by
		/// the text RELAY in both activations and must have equal activations; chime pairs are
		/// found by the text chime in both.
		/// </summary>
		private bool isOverlappedSteps(ArrayList currSteps, ArrayList prevSteps)
		{
			for(int i = 0; i < prevSteps.Count; i++)
			{
				for (int j = 0; j < currSteps.Count; j++)
				{
					PatternClock prevStartTime = ((StepData) prevSteps[i]).StartTimeClk;
					PatternClock prevEndTime = ((StepData) prevSteps[i]).EndTimeClk;
					PatternClock nextStartTime = ((StepData) currSteps[j]).StartTimeClk;
					PatternClock nextEndTime = ((StepData) currSteps[j]).EndTimeClk;
					PatternClock prevStartTimeNextDay = prevStartTime.BeyondOneDay();
					PatternClock prevEndTimeNextDay = prevEndTime.BeyondOneDay();

					if (nextStartTime.Hour < 12)
					{
						if(((StepData) prevSteps[i]).Activation.IndexOf("RELAY") != -1
							&& ((StepData) currSteps[j]).Activation.IndexOf("RELAY") != -1)
						{
							if (((StepData) prevSteps[i]).Activation.Equals(((StepData) currSteps[j]).Activation)
								&& ((prevStartTimeNextDay < nextStartTime && nextStartTime < prevEndTimeNextDay)
								|| prevStartTimeNextDay == nextStartTime
								|| nextStartTime < prevStartTimeNextDay && prevStartTimeNextDay < nextEndTime))
								return true;
						}

						else
						{
							if(((StepData) prevSteps[i]).Activation.IndexOf("chime") != -1
								&& ((StepData) currSteps[j]).Activation.IndexOf("chime") != -1)
							{
                                // For chimes, a non-zero shifted end of the previous step tests
                                // whether the current start falls strictly inside it; otherwise a
                                // non-zero current end tests the previous start against the
                                // current range; otherwise only equal starts count.
                                if (!isEqualsClock(prevEndTimeNextDay, PatternCreation.ZeroClock))
                                {
                                    if (prevStartTimeNextDay < nextStartTime && nextStartTime <
                                        prevEndTimeNextDay)
                                        return true;
                                }
                                else if (!isEqualsClock(nextEndTime, PatternCreation.ZeroClock))
                                {
                                    if (nextStartTime < prevStartTimeNextDay && prevStartTimeNextDay
                                        < nextEndTime)
                                        return true;
                                }
                                else if (prevStartTimeNextDay == nextStartTime)
                                    return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks one new or edited step against both neighbouring patterns, and only when they
		/// were loaded.
		/// </summary>
		private void UpdatePatternOverlapReferencesAndStatus(ref StepData step)
		{
			if(!this._blinkOnLoad) 
				return;
			ArrayList steps = new ArrayList();
			steps.Add(step);
			this.IsOverlapWithNextPattern(steps, this._nextPatternSteps, true);
			this.IsOverlapWithPreviousPattern(steps, this._prevPatternSteps, true, false);
		}

		//This func only check the current pattern with next pattern's steps that overlap with current day
		public bool IsOverlapWithNextPattern(ArrayList currSteps, ArrayList nextSteps, bool updateBlinkStatus)
		{
			// Returns false at once when the earliest next-pattern step starts at or after
			// MaxOverlapOnNextDayClock, since nextSteps is sorted by start time and no later step
			// can reach into this day either. Otherwise only this pattern's steps that start or
			// end at or after MaxOneDayClock are compared, with the roles reversed, through
			// IsOverlapWithPreviousPattern.
			bool retVal = false;
			if(nextSteps == null || currSteps == null)
				return retVal;
			if(nextSteps.Count == 0 || currSteps.Count == 0)
				return retVal;
			PatternClock nextDayStartTime = ((StepData)nextSteps[0]).StartTimeClk;
			if(nextDayStartTime >= PatternCreation.MaxOverlapOnNextDayClock)
				return retVal;
			ArrayList tempSteps = new ArrayList();
			for(int i=0; i<currSteps.Count; i++)
			{
				// InsertStep keeps the temporary list sorted by start time without touching the
				// grid.
				if(((StepData)currSteps[i]).StartTimeClk >= PatternCreation.MaxOneDayClock || ((StepData)currSteps[i]).EndTimeClk >= PatternCreation.MaxOneDayClock)
					this.InsertStep((StepData)currSteps[i], ref tempSteps, SortOnField.StartTime, false, -1, false, false);			
			}
			retVal = this.IsOverlapWithPreviousPattern(nextSteps, tempSteps, updateBlinkStatus, true);
			tempSteps.Clear();
			return retVal;
		}

		/// <summary>
		/// Replaces the form clipboard with copies of the selected rows' steps; empty rows are
		/// skipped and an empty selection leaves the clipboard as it was.
		/// </summary>
		private void CopyToClipBoard()
		{
			if(this.grdSteps.Selection.SelectedRows.Length == 0)
				return;
			this.ClipBoard.Clear();
			SourceGrid2.RowInfo[] theRowCol= this.grdSteps.Selection.SelectedRows;
			foreach(SourceGrid2.RowInfo theRow in theRowCol)
			{
				string s;
                s = this.grdSteps[theRow.Index, 3].DisplayText;
				// The copy constructor is used so later edits to the row's step do not change the
				// clipboard.
				if (s.Length != 0)
                    this.ClipBoard.Add(new StepData((StepData)(this.grdSteps[theRow.Index, 7].Value)));
			}
		}

		/// <summary>
		/// Cut is a copy followed by a delete of the same selected rows.
		/// </summary>
		private void CutToClipBoard()
		{
			this.StopBlink();
			this.CopyToClipBoard();
			this.DeleteRows();
			this.RestartBlink();
		}

		/// <summary>
		/// Pastes the clipboard steps into consecutive rows from the focused row down, stopping
		/// with a message at the per-pattern row limit or the global step limit. Each pasted step
		/// is inserted into _allSteps and has its overlaps rebuilt, and the same clipboard can be
		/// pasted again.
		/// </summary>
		private void PasteFromClipBoard()
		{
			if(this.ClipBoard.Count == 0)
				return;
			try
			{
				Position pos = this.grdSteps.FocusCellPosition;
				// Nothing is pasted when the focus is on the header row.
				if(pos.Row <= 0)
					return;
				int rowStart = pos.Row;
				foreach(StepData step in this.ClipBoard)
				{
                    // Row index limit: for example, with a limit of 50 steps and one header row,
                    // row 51 cannot take a step.
                    if(rowStart >= AppUtil.MaxStepsInOnePattern+this.grdSteps.FixedRows)
                    {
                        MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), AppUtil.MaxStepsInOnePattern), 
                            AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
					// An occupied target row needs a new row, so a trailing blank row is dropped
					// first when the grid is full, and paste stops if that is not enough.
					if(this.grdSteps[rowStart, 3].DisplayText.Length != 0)
					{
						// last row here is a blank row
						if(this.grdSteps.RowsCount > AppUtil.MaxStepsInOnePattern)
						{
							if(this.grdSteps[this.grdSteps.RowsCount-1, 3].DisplayText.Length == 0)
								this.grdSteps.Rows.Remove(this.grdSteps.RowsCount-1);
						}
						if(rowStart > AppUtil.MaxStepsInOnePattern || this.grdSteps.RowsCount > AppUtil.MaxStepsInOnePattern)
						{
							MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), AppUtil.MaxStepsInOnePattern), 
								AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							break;
						}
					}
					// Global limit across all patterns, counting this pattern's current steps
					// through _newSteps.
					if(PatternCreation.TotalPatternSteps + _newSteps >= AppUtil.MaxPatternSteps)
					{
						MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), AppUtil.MaxPatternSteps), 
							AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}
					// On the last row, which is the blank row, a blank row is inserted at the same
					// index before filling it, which keeps a blank row below.
					if(rowStart == this.grdSteps.RowsCount-1)
					{
                        if (this.grdSteps.RowsCount < AppUtil.MaxStepsInOnePattern + this.grdSteps.FixedRows &&
                            PatternCreation.TotalPatternSteps + _newSteps < AppUtil.MaxPatternSteps)
                            this._gridHandler.CreateBlankRow(rowStart);
					}
					else
					{
						// A row with any text is pushed down by a new blank row so the paste does
						// not overwrite it; an empty row is filled in place.
						if(this.grdSteps[rowStart, 3].DisplayText.Length != 0 ||
							this.grdSteps[rowStart, 1].DisplayText.Length != 0 ||
							this.grdSteps[rowStart, 2].DisplayText.Length != 0 ||
							this.grdSteps[rowStart, 4].DisplayText.Length != 0 ||
							this.grdSteps[rowStart, 5].DisplayText.Length != 0)
							this._gridHandler.CreateBlankRow(rowStart);
					}
					// A fresh copy for each paste keeps the clipboard entries separate from grid
					// steps.
					StepData theStep = new StepData(step);
					// Unsorted insert: the step goes into _allSteps at its sorted position but
					// into the grid at rowStart.
					int insertPos = this.InsertStep(theStep, ref this._allSteps, 
						SortOnField.StartTime, true, rowStart, false, false);
					if(insertPos < 0)
						break;
					this.UpdateCurrentOverlapReferencesAndStatus(theStep, this._allSteps);
					this.UpdatePatternOverlapReferencesAndStatus(ref theStep);
                    if (!IsDirty)
                        IsDirty = true;
					rowStart++;
					this._newSteps++;
				}
                // When the paste reached past the last row, a blank row is added again if the
                // limits allow.
                if (rowStart == this.grdSteps.RowsCount &&
                    this.grdSteps.RowsCount < AppUtil.MaxStepsInOnePattern + this.grdSteps.FixedRows &&
                    PatternCreation.TotalPatternSteps + _newSteps < AppUtil.MaxPatternSteps)
				    this._gridHandler.CreateBlankRow(rowStart);
				this._gridHandler.UpdateView();
				this.grdSteps.Rows[rowStart].Focus();
				this.RestartBlink();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
		}

		/// <summary>
		/// Inserts a blank row above the focused step row while both the per-pattern row limit and
		/// the global step limit leave room.
		/// </summary>
		private void InsertRow()
		{
			try
			{
				Position pos = this.grdSteps.FocusCellPosition;
                if (pos.Row >= 1 &&
                    this.grdSteps.RowsCount < AppUtil.MaxStepsInOnePattern + this.grdSteps.FixedRows &&
                    PatternCreation.TotalPatternSteps + _newSteps < AppUtil.MaxPatternSteps)
				{
					this._gridHandler.CreateBlankRow(pos.Row);
					this._gridHandler.UpdateView();
					this.grdSteps.Rows[pos.Row].Focus();
				}
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
		}

		/// <summary>
		/// Makes sure the grid ends with a blank row: one is created when only the header is left,
		/// and one is appended when the last row has an activation and the limits leave room.
		/// </summary>
		private void MayBeCreateBlankRow()
		{
			if(this.grdSteps.RowsCount <= this.grdSteps.FixedRows)
			{
				this._gridHandler.CreateBlankRow(this.grdSteps.FixedRows);
				this._gridHandler.SetVisualProperties(this.grdSteps.FixedRows);
				return;
			}
			int lastRowIndex = this.grdSteps.RowsCount;
			if(this.grdSteps[lastRowIndex-1, 3].DisplayText.Length > 0)
			{	
                if (this.grdSteps.RowsCount < AppUtil.MaxStepsInOnePattern + this.grdSteps.FixedRows &&
                    PatternCreation.TotalPatternSteps + _newSteps < AppUtil.MaxPatternSteps)
				{
					this._gridHandler.CreateBlankRow(lastRowIndex);
					this._gridHandler.SetVisualProperties(lastRowIndex);
				}
			}
		}

		/// <summary>
		/// Deletes the selected rows and their steps, detaching each step from its overlaps first
		/// and lowering _newSteps by the number of steps removed; blank rows in the selection do
		/// not count. A grid holding only one empty step row is left unchanged.
		/// </summary>
		private void DeleteRows()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				if(this.grdSteps.Selection.SelectedRows.Length == 0)
					return;
				if(this.grdSteps.RowsCount == (this.grdSteps.FixedRows+1))
					if(this.NoData() == true)
						return;
				// The selection is one range, so its start row and row count describe every row to
				// remove.
				SourceGrid2.Range theRange = this.grdSteps.Selection.GetRange();
				Position pos = theRange.Start;
				int rowNo = pos.Row;
				int stepIdx;
				int i;
				stepIdx = 0;
				for(i=rowNo; i<rowNo+theRange.RowsCount; i++)
				{
                    // Column 7 gives the step to remove, so the exact object is taken out of
                    // _allSteps.
                    StepData step = (StepData)(this.grdSteps[i, 7].Value);
					if(step != null)
					{
						this.RemoveCurrentOverlapStepReferences(step, this._allSteps);
						if(this._blinkOnLoad)
							this.RemovePatternOverlapStepRef(step);
						this.RemoveFromCollection(this._allSteps, step);
						stepIdx++;						
					}
				}
				this.grdSteps.Rows.RemoveRange(rowNo, theRange.RowsCount);
				this._newSteps = this._newSteps - stepIdx;
                IsDirty = true;
				// A trailing blank row is restored if the delete removed it.
				this.MayBeCreateBlankRow();
				this.RestartBlink();
				this._gridHandler.UpdateView();
				this.grdSteps.Rows[rowNo].Focus();
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Sums the chime and make counts of every pattern in the file; a count that is not a
		/// number makes int.Parse throw.
		/// </summary>
		private int GetTotalSteps()
		{
			string[] patterns = PatternCreation.AllPatterns.Patterns.GetCategories();
			if(patterns.Length == 0)
				return 0;
			int totalSteps = 0;
			for(int i=0; i< patterns.Length; i++)
			{
				string chimeN = PatternCreation.AllPatterns.Patterns.GetValue(patterns[i],AppUtil.PatternChimePlayNum);
				if(chimeN != null)
				{
					totalSteps = totalSteps + int.Parse(chimeN);
				}
				chimeN = PatternCreation.AllPatterns.Patterns.GetValue(patterns[i],AppUtil.PatternMakePlayNum);
				if(chimeN != null)
				{
					totalSteps = totalSteps + int.Parse(chimeN);
				}
			}
			return totalSteps;
		}

		/// <summary>
		/// Looks up the message text by resource id, writes it to the log and, when asked, shows it
		/// too.
		/// </summary>
		private void LogMsg(bool showMsg, LogType msgType, string resId)
		{
            ErrorLog.Write(msgType, AppUtil.GetMessage(resId));
			if(showMsg)
				ErrorLog.Show(msgType, AppUtil.GetMessage(resId));
		}

		#region General
		/// <summary>
		/// Marks the form and the main form's project as changed when the name differs from the
		/// last accepted one; the name is checked later, in SaveDetails.
		/// </summary>
		private void txtPattern_Leave(object sender, System.EventArgs e)
		{
			if(this.txtPattern.Text.CompareTo(this._prevName) != 0)
			{
				this.IsDirty = true;
				if(!AppUtil.GetMainForm().HasProjectChanged)
					AppUtil.GetMainForm().HasProjectChanged = true;
			}
		}

		/// <summary>
		/// Checks a changed name against the ASCIIHWKatakana test, the length limit, the existing
		/// pattern names and the characters '=', '[' and ']'. An empty name is replaced by the last
		/// accepted one. On success the name becomes the new last accepted one.
		/// </summary>
		private bool ValidateName()
		{
			try
			{
				string newName = this.txtPattern.Text;

				if(!AppUtil.ASCIIHWKatakana(newName))
				{
					MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
						AppUtil.ApplicationName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					return false;
				}
				if(newName.Length > AppUtil.PatternNameLen)
				{
					MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"), AppUtil.PatternNameLen),
						AppUtil.ApplicationName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					return false;
				}
				if(newName.Length == 0)
				{
					if(this._prevName.Length > 0)
					{
						this.txtPattern.Text = this._prevName;
						return true;
					}
				}
				else
				{
					// The uniqueness check runs only when the name differs from the last accepted
					// one, so an unchanged name is not reported as existing.
					if(this._prevName.CompareTo(newName) != 0)
					{
						if(this._refPatternCreation.PatternExists(newName)==true)
						{
							MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"),
								AppUtil.ApplicationName, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
							return false;
						}
						else
						{
							if((newName.IndexOf('=') != -1) | (newName.IndexOf('[') != -1) | (newName.IndexOf(']') != -1))
							{
								MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),
									AppUtil.ApplicationName, 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Error);
								return false;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// An exception is only logged, and the name is then accepted.
				ErrorLog.Write(LogType.FILE, ex.Message);
			}
			this._prevName = this.txtPattern.Text;
			return true;
		}
		
		/// <summary>
		/// Marks the form and the project as changed when the comment differs from the last
		/// accepted one.
		/// </summary>
		private void txtComment_Leave(object sender, System.EventArgs e)
		{
			if(this._prevComment.CompareTo(this.txtComment.Text) != 0)
			{
				this.IsDirty = true;
				if(!AppUtil.GetMainForm().HasProjectChanged)
					AppUtil.GetMainForm().HasProjectChanged = true;
			}
		}

		/// <summary>
		/// Rejects a comment longer than AppUtil.PatternCommentLen; otherwise it becomes the last
		/// accepted comment.
		/// </summary>
		private bool ValidateComment()
		{
			if(this.txtComment.Text.Length > AppUtil.PatternCommentLen)
			{
				MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"), AppUtil.PatternCommentLen),
					AppUtil.ApplicationName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning);
				return false;
			}
			this._prevComment = this.txtComment.Text;
			return true;
		}

		/// <summary>
		/// Compared with the last accepted comment, not the one loaded with the form.
		/// </summary>
		private bool IsCommentChanged()
		{
			if(this._prevComment.CompareTo(this.txtComment.Text) == 0)
				return false;
			return true;
		}

		private bool IsNameChanged()
		{
			if(this._prevName.CompareTo(this.txtPattern.Text) == 0)
				return false;
			return true;
		}
		#endregion

		/// <summary>
		/// Runs the full overlap scan for this pattern, and against neighbouring patterns when
		/// BlinkOnLoad is set, then stops itself and starts the blink timer, so it runs once per
		/// Start call.
		/// </summary>
		private void tmrOverlapCheck_Tick(object sender, System.EventArgs e)
		{
			try
			{
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_OC_BUSY");
                Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
				this.CheckForOverlappedStepsOfCurrentPattern();
                if(this._blinkOnLoad==true)
                {
                    this.IsOverlapWithPreviousPattern(this._allSteps, this._prevPatternSteps, true, false);
                    this.IsOverlapWithNextPattern(this._allSteps, this._nextPatternSteps, true);
                }
				this.tmrOverlapCheck.Stop();
				this.tmrBlink.Start();
			}
			catch(Exception)
			{
				// After a failure both timers stop, so no rows blink.
				this.tmrOverlapCheck.Stop();
				this.tmrBlink.Stop();
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
			}
		}
		#region Pattern Steps Edit

        /// <summary>
        /// Set while the dialog for the first step row is prepared, so ShowStepDialog marks it as
        /// the initial step.
        /// </summary>
        bool isInitialStep = false;
		/// <summary>
		/// Opens the step dialog for a row. An empty row starts a new step, refused at the global
		/// step limit; row 1 gets default values, a later row a copy of the row above. A filled row
		/// is edited through a copy of its step, so cancelling leaves the original unchanged.
		/// </summary>
		public void ModifyStep(int row)
		{
			bool createNewStep = false;
			if(row <= 0 || row >= this.grdSteps.RowsCount)
				return;
			StepData srcStep = null;
			StepData step = null;
			if(this.grdSteps[row, 3].DisplayText.Length == 0)
			{
                // A new step counts against the global limit, for example a total of 105 plus 15
                // current steps against a limit of 120 is refused.
                if (PatternCreation.TotalPatternSteps + _newSteps >= AppUtil.MaxPatternSteps)
                {
                    MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), AppUtil.MaxPatternSteps),
                        AppUtil.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
				createNewStep = true;
				if(row == 1)
				{
					this.SetDefaultStepValues(row, ref step);
					isInitialStep = true;
				}
				else
				{
					// fill the new rows with the previous rows column values
                    srcStep = (StepData)(this.grdSteps[row-1, 7].Value);
					// When the row above has no step, nothing is opened.
					if(srcStep != null)
						step = new StepData(srcStep);
				}
			}
			else
			{
                // Editing works on a copy; the original srcStep is removed and replaced only when
                // the dialog reports a change.
                srcStep = (StepData)(this.grdSteps[row, 7].Value);
				if(srcStep != null)
					step = new StepData(srcStep);
			}
			if(step == null)
				return;
			this.ShowStepDialog(row, ref srcStep, ref step, createNewStep);
			isInitialStep = false;
		}

		/// <summary>
		/// Fills a step with defaults: start 00:00:00, end 00:00:01, replay "1", volume "7". For
		/// row 1 a new StepData is created with StoreEndTime false and no activation. For a later
		/// row the caller's step is used, takes the values of the row above when that row has an
		/// end time, and StoreEndTime is true only when the replay count is "0".
		/// </summary>
		private void SetDefaultStepValues(int row, ref StepData step)
		{
			string startTime 	= 	"00:00:00";
			string endTime 		= 	"00:00:01";
            string repCount = "1";
			string volume 		= 	"7";
			string activation       = null;
			if(row > 1)
			{
				if(this.grdSteps[row-1, 2].DisplayText != "")
				{
					startTime 	= 	this.grdSteps[row-1, 1].DisplayText;
					endTime 	= 	this.grdSteps[row-1, 2].DisplayText;
					activation      =   this.grdSteps[row-1, 3].DisplayText;
					repCount 	= 	this.grdSteps[row-1, 4].DisplayText;
					volume 	= 	this.grdSteps[row-1, 5].DisplayText;
				}
				else
				{
					startTime	= 	"00:00:00";
					endTime		= 	"00:00:01";
				}
				if(repCount.Equals("0"))
					step.StoreEndTime	=	true;
				else
					step.StoreEndTime	=	false;
			}
			else
			{
				step = new StepData();
				step.StoreEndTime = false;
			}
			SourceGrid2.RowInfo rowRef = this.grdSteps.Rows[row];
			step.StartTime = startTime;
			step.EndTime = endTime;
			step.RowRef = rowRef;
			if(activation != null)
				step.Activation = activation;
			step.ReplayCnt		=		repCount;
			step.Volume			=		volume;
		}

		/// <summary>
		/// The dialog is created in a using block so it is disposed after it closes.
		/// </summary>
		private void ShowStepDialog(int row, ref StepData srcStep, ref StepData step, bool newOne)
		{
			using (PatternStepEdit dlgEditStep = new PatternStepEdit(this.grdSteps))
				ShowStepDialog(dlgEditStep, row, ref srcStep, ref step, newOne);
		}

		/// <summary>
		/// Copies the step into the dialog, shows it and, when the dialog reports a change, writes
		/// the result back into the step, _allSteps and the grid row and rebuilds its overlaps.
		/// </summary>
		private void ShowStepDialog(PatternStepEdit dlgEditStep, int row, ref StepData srcStep, ref StepData step, bool newOne)
		{
			dlgEditStep._newStep = newOne;
			dlgEditStep.StepNo = row.ToString();
			dlgEditStep.StartTime = step.StartTime;
			dlgEditStep.EndTime = step.EndTime;
			dlgEditStep.Activation = step.Activation;
			if(isInitialStep == true)
				dlgEditStep.InitialStepNo = true;
			dlgEditStep.StoreEndTime = step.StoreEndTime.ToString();
			// Make steps show a replay count of 1 and a volume of 0 because they have neither.
			if(step.Activation.StartsWith(AppUtil.ActivationMake))
			{
				dlgEditStep.ReplayCount = "1";
				dlgEditStep.Volume = "0";
			}   
			else
			{
				dlgEditStep.ReplayCount = step.ReplayCnt;
				dlgEditStep.Volume = step.Volume;
			}
			dlgEditStep.NewStep = newOne;
			dlgEditStep.ShowDialog(this);
            // Nothing changes when the dialog was closed without edits.
            if (dlgEditStep.IsDirty)
			{
				this.StopBlink();
				if(newOne)
				{
					this._newSteps++;
				}
                IsDirty = true;
				step.StartTime = dlgEditStep.StartTime;
				step.StartTimeClk = PatternClock.Convert(step.StartTime);
				step.EndTime = dlgEditStep.EndTime;
				step.EndTimeClk = PatternClock.Convert(step.EndTime);
				step.Activation = dlgEditStep.Activation;					
				step.StoreEndTime = System.Convert.ToBoolean(dlgEditStep.StoreEndTime);
				bool isChime=false;
				if(dlgEditStep.Activation.StartsWith(AppUtil.ActivationMake))
				{
					step.ReplayCnt = "";
					step.Volume = "";
				}
				else
				{
					step.ReplayCnt	=	dlgEditStep.ReplayCount;
					step.Volume		=	dlgEditStep.Volume;
					isChime=true;
				}

				step.RowRef = this.grdSteps.Rows[row];
				// An edited step replaces its source: the source is detached from all overlaps and
				// removed before the new step is inserted, so it is not compared with its own
				// replacement.
				if(!newOne && srcStep != null)
				{
					this.RemoveCurrentOverlapStepReferences(srcStep, this._allSteps);
					this.RemovePatternOverlapStepRef(srcStep);
					this.RemoveFromCollection(this._allSteps, srcStep);
				}
				// Inserted at its sorted place in _allSteps only; the grid row keeps the index the
				// user edited.
				int insertStatus = this.InsertStep(step, ref this._allSteps, SortOnField.StartTime, false, 0, false, false);
				if(insertStatus < 0)
					return;
				this.UpdateCurrentOverlapReferencesAndStatus(step, this._allSteps);
				this.UpdatePatternOverlapReferencesAndStatus(ref step);
				// The cell gets the object just inserted, which is the same StepData as step.
				this.grdSteps[row, 7].Value = this._allSteps[insertStatus];
				this.grdSteps[row, 1].Value = dlgEditStep.StartTime;
				this.grdSteps[row, 2].Value = dlgEditStep.EndTime;
				this.grdSteps[row, 3].Value = dlgEditStep.Activation;
				this.grdSteps[row, 6].Value = dlgEditStep.StoreEndTime;
				if (dlgEditStep.Activation.StartsWith(AppUtil.ActivationMake))
				{
					this.grdSteps[row, 4].Value = "";
					this.grdSteps[row, 5].Value = "";
				}
				else
				{
					this.grdSteps[row, 4].Value = dlgEditStep.ReplayCount;
					this.grdSteps[row, 5].Value = dlgEditStep.Volume;
				}
				// Volume is stored per play, so every row using the same chime activation takes
				// the new volume.
				if (isChime) // it is chime, check for others and update their values
				{
					this.UpdateVolumeOfAllSteps(step.Activation,step.Volume);
				}
				this.MayBeCreateBlankRow();
				this.RestartBlink();
			}
		}

		/// <summary>
		/// Sets the volume on every row whose activation text matches exactly, both in the cell and
		/// in the row's StepData.
		/// </summary>
		private void UpdateVolumeOfAllSteps(string activation, string newVolume)
		{
			for(int i = 1; i < this.grdSteps.RowsCount; i++)
				if(this.grdSteps[i, 3].DisplayText.CompareTo(activation) == 0)
				{
                    object theObj = this.grdSteps[i, 7].Value;
					if(theObj != null)
					{
						this.grdSteps[i, 5].Value = newVolume;
						((StepData)theObj).Volume = newVolume;
					}
				}
		}

		/// <summary>
		/// Removes a step by reference; null lists, null steps and empty lists are ignored.
		/// </summary>
		private void RemoveFromCollection(ArrayList obj, StepData item)
		{
			// method is not thread safe
			if(obj == null)
				return;
			if(item == null)
				return;
			if(obj.Count == 0)
				return;
			obj.Remove(item);
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
