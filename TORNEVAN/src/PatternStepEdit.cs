/*
 * Shows a modal dialog for editing one pattern step: a start time, then either an end time or a
 * replay count, an activation that is a relay or a chime, and a volume. The caller sets the string
 * properties before showing it. Load parses them into the spinners, radio buttons and the
 * activation combo. On Save, Valid checks the input, and UpdateMemValues writes the values back as
 * formatted strings and sets IsDirty for the caller to read after the dialog closes. The radio
 * handlers reset the dependent controls and refill the combo. The Validated and KeyPress handlers
 * clamp each spinner and limit how many digits can be typed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using FileManager;
using ErrorLogger;
using SourceGrid2;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for PatternStepEditFrm.
	/// </summary>
	public class PatternStepEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStep;
		private System.Windows.Forms.Label lblReplayCnt;
		private System.Windows.Forms.Label lblEndTime;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		
		/// <summary>
		/// Appended to the step label on load. For a new step, IsRawData parses it as an integer to
		/// find the grid row it compares against.
		/// </summary>
		private string _stepNo;		
		private string _startTime;
		private string _endTime;
		private string _activation;
		private string _replayCount;
		private string _volume;

		/// <summary>
		/// Set to true only by UpdateMemValues once IsRawData accepts the edit. Load clears it, so
		/// setting the controls during loading never counts as an edit.
		/// </summary>
		bool _isDirty;
		/// <summary>
		/// While true, choosing relay raises an end time below 00:00:02 to 2 seconds. A successful
		/// save clears it.
		/// </summary>
		bool _initialStepNo = false;
		/// <summary>
		/// Source of the chime names that GetAllChimeNumbers puts in the activation combo.
		/// </summary>
		private ChimesListFile _chimesLst;
		private PlFile _playList;
		bool _validChime;
		/// <summary>
		/// Holds the text "True" or "False" from bool.ToString. Load compares it with "False" to
		/// choose replay-count mode.
		/// </summary>
		private string _storeEndTime;
		private bool _isEndTimeSelected;

		/// <summary>
		/// True only while Load runs. optReplayCnt_CheckedChanged checks it so that the stored
		/// replay count is not replaced by the default.
		/// </summary>
		bool _isLoading = false;
		/// <summary>
		/// Used with OneMinSec in Valid to turn hour, minute and second into a total in seconds.
		/// </summary>
		private const long OneHourSec = 3600;	///< 1 hour = 3600 Seconds 
		private const long OneMinSec  = 60;	///< 1 min  = 60 Seconds 
		private const long OneSecMs   = 1000; ///< 1 second = 1000 milliseconds
		/// <summary>
		/// Upper bound for end minutes and seconds, used by the end Validated handlers when the
		/// hour is below the maximum.
		/// </summary>
		private const int MaxMinuteSecondValue = 59;

		/// <summary>
		/// When true, IsRawData compares the edit with the owner grid and can reject a save that
		/// repeats the row. It can also be set through NewStep.
		/// </summary>
		public bool _newStep = false;
		/// <summary>
		/// Set only by the grid constructor. It stays null with the parameterless constructor,
		/// which IsRawData dereferences for new steps after step 1.
		/// </summary>
		private Grid owenerGrid = null;
		/// <summary>
		/// Shared by both KeyPress handlers. It holds the three- or two-digit value seen on the
		/// last key and is reset to -1 after every key other than backspace.
		/// </summary>
		private int validValue = -1;
		/// <summary>
		/// Set to 0 when a spinner's text is empty and to -1 after the first digit replaces the
		/// value. Both KeyPress handlers share it.
		/// </summary>
		private int textCnt = -1;
		/// <summary>
		/// Set once a first digit has replaced a spinner's value, and cleared by a later key that
		/// reaches the final else branch. This stops the next digit from replacing the value again.
		/// </summary>
		private bool emptyFlag = false;

		public bool InitialStepNo
		{
			get { return _initialStepNo; }
			set { _initialStepNo = value; }
		}
		public string StepNo
		{
			get { return _stepNo; }
			set { _stepNo = value; }
		}
		public string StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		public string EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		public string Activation
		{
			get { return _activation; }
			set { _activation = value; }
		}
		public string ReplayCount
		{
			get { return _replayCount; }
			set { _replayCount = value; }
		}
		public string Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}
		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}
		/// <summary>
		/// Read back as "True" after an end-time save or "False" after a replay-count save.
		/// </summary>
		public string StoreEndTime
		{
			get { return _storeEndTime; }
			set { _storeEndTime = value; }
		}
		/// <summary>
		/// Write-only. The caller sets it before showing the dialog for a step that does not yet
		/// exist.
		/// </summary>
		public bool NewStep
		{
			set { _newStep = value; }
		}
		private System.Windows.Forms.Label lblHr;
		private System.Windows.Forms.Label lblMm;
		private System.Windows.Forms.Label lblSec;
		private System.Windows.Forms.NumericUpDown updStartSec;
		private System.Windows.Forms.NumericUpDown updStartMin;
		private System.Windows.Forms.NumericUpDown updStartHr;
		private System.Windows.Forms.Label lblStartTime;
		private System.Windows.Forms.RadioButton optEndTime;
		private System.Windows.Forms.NumericUpDown updEndSec;
		private System.Windows.Forms.NumericUpDown updEndMin;
		private System.Windows.Forms.NumericUpDown updEndHr;
		private System.Windows.Forms.RadioButton optReplayCnt;
		private System.Windows.Forms.NumericUpDown numReplayCount;
		private System.Windows.Forms.GroupBox grpTime;
		private System.Windows.Forms.ComboBox cboActivationNo;
		private System.Windows.Forms.Label lblActivationNo;
		private System.Windows.Forms.RadioButton optChime;
		private System.Windows.Forms.RadioButton optRelay;
		private System.Windows.Forms.NumericUpDown numVolume;
		private System.Windows.Forms.Label lblVolume;
		private System.Windows.Forms.Label lblActivation;
	
		/// <summary>
		/// Chains to the parameterless constructor so that the controls and project files exist
		/// before the grid is stored.
		/// </summary>
		public PatternStepEdit(Grid grd) : this() 
		{   
			owenerGrid = grd;
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Reads the chimes list and playlist from the active project, so a project must be active
		/// when the dialog is built.
		/// </summary>
		public PatternStepEdit()
		{
			InitializeComponent();
			_chimesLst = AppUtil.GetActiveProject().GetChimesListFile();
			_playList = AppUtil.GetActiveProject().GetPlaylistFile();
			_isEndTimeSelected = false;
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing) if(components != null) components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout, with most properties read from resources. Time spinners and replay
		/// count go up to 999 and volume up to 99, and end seconds start at 1. Save is the accept
		/// button and Close the cancel button. updStartMin's Leave event, not its Validated event,
		/// runs its clamp handler.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager (typeof(PatternStepEdit));
			this.lblStep = new System.Windows.Forms.Label();
			this.lblReplayCnt = new System.Windows.Forms.Label();
			this.lblEndTime = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.grpTime = new System.Windows.Forms.GroupBox();
			this.optReplayCnt = new System.Windows.Forms.RadioButton();
			this.numReplayCount = new System.Windows.Forms.NumericUpDown();
			this.optEndTime = new System.Windows.Forms.RadioButton();
			this.updEndSec = new System.Windows.Forms.NumericUpDown();
			this.updEndMin = new System.Windows.Forms.NumericUpDown();
			this.updEndHr = new System.Windows.Forms.NumericUpDown();
			this.lblHr = new System.Windows.Forms.Label();
			this.lblMm = new System.Windows.Forms.Label();
			this.lblSec = new System.Windows.Forms.Label();
			this.updStartSec = new System.Windows.Forms.NumericUpDown();
			this.updStartMin = new System.Windows.Forms.NumericUpDown();
			this.updStartHr = new System.Windows.Forms.NumericUpDown();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.numVolume = new System.Windows.Forms.NumericUpDown();
			this.lblVolume = new System.Windows.Forms.Label();
			this.cboActivationNo = new System.Windows.Forms.ComboBox();
			this.lblActivationNo = new System.Windows.Forms.Label();
			this.optChime = new System.Windows.Forms.RadioButton();
			this.optRelay = new System.Windows.Forms.RadioButton();
			this.lblActivation = new System.Windows.Forms.Label();
			this.grpTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numReplayCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndSec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndHr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartSec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartHr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numVolume)).BeginInit();
			this.SuspendLayout();
			// 
			// lblStep
			// 
			this.lblStep.AccessibleDescription = resources.GetString("lblStep.AccessibleDescription");
			this.lblStep.AccessibleName = resources.GetString("lblStep.AccessibleName");
			this.lblStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStep.Anchor")));
			this.lblStep.AutoSize = ((bool)(resources.GetObject("lblStep.AutoSize")));
			this.lblStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStep.Dock")));
			this.lblStep.Enabled = ((bool)(resources.GetObject("lblStep.Enabled")));
			this.lblStep.Font = ((System.Drawing.Font)(resources.GetObject("lblStep.Font")));
			this.lblStep.Image = ((System.Drawing.Image)(resources.GetObject("lblStep.Image")));
			this.lblStep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStep.ImageAlign")));
			this.lblStep.ImageIndex = ((int)(resources.GetObject("lblStep.ImageIndex")));
			this.lblStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStep.ImeMode")));
			this.lblStep.Location = ((System.Drawing.Point)(resources.GetObject("lblStep.Location")));
			this.lblStep.Name = "lblStep";
			this.lblStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStep.RightToLeft")));
			this.lblStep.Size = ((System.Drawing.Size)(resources.GetObject("lblStep.Size")));
			this.lblStep.TabIndex = ((int)(resources.GetObject("lblStep.TabIndex")));
			this.lblStep.Text = resources.GetString("lblStep.Text");
			this.lblStep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStep.TextAlign")));
			this.lblStep.Visible = ((bool)(resources.GetObject("lblStep.Visible")));
			// 
			// lblReplayCnt
			// 
			this.lblReplayCnt.AccessibleDescription = resources.GetString("lblReplayCnt.AccessibleDescription");
			this.lblReplayCnt.AccessibleName = resources.GetString("lblReplayCnt.AccessibleName");
			this.lblReplayCnt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblReplayCnt.Anchor")));
			this.lblReplayCnt.AutoSize = ((bool)(resources.GetObject("lblReplayCnt.AutoSize")));
			this.lblReplayCnt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblReplayCnt.Dock")));
			this.lblReplayCnt.Enabled = ((bool)(resources.GetObject("lblReplayCnt.Enabled")));
			this.lblReplayCnt.Font = ((System.Drawing.Font)(resources.GetObject("lblReplayCnt.Font")));
			this.lblReplayCnt.Image = ((System.Drawing.Image)(resources.GetObject("lblReplayCnt.Image")));
			this.lblReplayCnt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblReplayCnt.ImageAlign")));
			this.lblReplayCnt.ImageIndex = ((int)(resources.GetObject("lblReplayCnt.ImageIndex")));
			this.lblReplayCnt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblReplayCnt.ImeMode")));
			this.lblReplayCnt.Location = ((System.Drawing.Point)(resources.GetObject("lblReplayCnt.Location")));
			this.lblReplayCnt.Name = "lblReplayCnt";
			this.lblReplayCnt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblReplayCnt.RightToLeft")));
			this.lblReplayCnt.Size = ((System.Drawing.Size)(resources.GetObject("lblReplayCnt.Size")));
			this.lblReplayCnt.TabIndex = ((int)(resources.GetObject("lblReplayCnt.TabIndex")));
			this.lblReplayCnt.Text = resources.GetString("lblReplayCnt.Text");
			this.lblReplayCnt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblReplayCnt.TextAlign")));
			this.lblReplayCnt.Visible = ((bool)(resources.GetObject("lblReplayCnt.Visible")));
			// 
			// lblEndTime
			// 
			this.lblEndTime.AccessibleDescription = resources.GetString("lblEndTime.AccessibleDescription");
			this.lblEndTime.AccessibleName = resources.GetString("lblEndTime.AccessibleName");
			this.lblEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblEndTime.Anchor")));
			this.lblEndTime.AutoSize = ((bool)(resources.GetObject("lblEndTime.AutoSize")));
			this.lblEndTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblEndTime.Dock")));
			this.lblEndTime.Enabled = ((bool)(resources.GetObject("lblEndTime.Enabled")));
			this.lblEndTime.Font = ((System.Drawing.Font)(resources.GetObject("lblEndTime.Font")));
			this.lblEndTime.Image = ((System.Drawing.Image)(resources.GetObject("lblEndTime.Image")));
			this.lblEndTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblEndTime.ImageAlign")));
			this.lblEndTime.ImageIndex = ((int)(resources.GetObject("lblEndTime.ImageIndex")));
			this.lblEndTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblEndTime.ImeMode")));
			this.lblEndTime.Location = ((System.Drawing.Point)(resources.GetObject("lblEndTime.Location")));
			this.lblEndTime.Name = "lblEndTime";
			this.lblEndTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblEndTime.RightToLeft")));
			this.lblEndTime.Size = ((System.Drawing.Size)(resources.GetObject("lblEndTime.Size")));
			this.lblEndTime.TabIndex = ((int)(resources.GetObject("lblEndTime.TabIndex")));
			this.lblEndTime.Text = resources.GetString("lblEndTime.Text");
			this.lblEndTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblEndTime.TextAlign")));
			this.lblEndTime.Visible = ((bool)(resources.GetObject("lblEndTime.Visible")));
			// 
			// btnSave
			// 
			this.btnSave.AccessibleDescription = resources.GetString("btnSave.AccessibleDescription");
			this.btnSave.AccessibleName = resources.GetString("btnSave.AccessibleName");
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnSave.Anchor")));
			this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
			this.btnSave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnSave.Dock")));
			this.btnSave.Enabled = ((bool)(resources.GetObject("btnSave.Enabled")));
			this.btnSave.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnSave.FlatStyle")));
			this.btnSave.Font = ((System.Drawing.Font)(resources.GetObject("btnSave.Font")));
			this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
			this.btnSave.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSave.ImageAlign")));
			this.btnSave.ImageIndex = ((int)(resources.GetObject("btnSave.ImageIndex")));
			this.btnSave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnSave.ImeMode")));
			this.btnSave.Location = ((System.Drawing.Point)(resources.GetObject("btnSave.Location")));
			this.btnSave.Name = "btnSave";
			this.btnSave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnSave.RightToLeft")));
			this.btnSave.Size = ((System.Drawing.Size)(resources.GetObject("btnSave.Size")));
			this.btnSave.TabIndex = ((int)(resources.GetObject("btnSave.TabIndex")));
			this.btnSave.Text = resources.GetString("btnSave.Text");
			this.btnSave.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSave.TextAlign")));
			this.btnSave.Visible = ((bool)(resources.GetObject("btnSave.Visible")));
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.AccessibleDescription = resources.GetString("btnClose.AccessibleDescription");
			this.btnClose.AccessibleName = resources.GetString("btnClose.AccessibleName");
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnClose.Anchor")));
			this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnClose.Dock")));
			this.btnClose.Enabled = ((bool)(resources.GetObject("btnClose.Enabled")));
			this.btnClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnClose.FlatStyle")));
			this.btnClose.Font = ((System.Drawing.Font)(resources.GetObject("btnClose.Font")));
			this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
			this.btnClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnClose.ImageAlign")));
			this.btnClose.ImageIndex = ((int)(resources.GetObject("btnClose.ImageIndex")));
			this.btnClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnClose.ImeMode")));
			this.btnClose.Location = ((System.Drawing.Point)(resources.GetObject("btnClose.Location")));
			this.btnClose.Name = "btnClose";
			this.btnClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnClose.RightToLeft")));
			this.btnClose.Size = ((System.Drawing.Size)(resources.GetObject("btnClose.Size")));
			this.btnClose.TabIndex = ((int)(resources.GetObject("btnClose.TabIndex")));
			this.btnClose.Text = resources.GetString("btnClose.Text");
			this.btnClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnClose.TextAlign")));
			this.btnClose.Visible = ((bool)(resources.GetObject("btnClose.Visible")));
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// grpTime
			// 
			this.grpTime.AccessibleDescription = resources.GetString("grpTime.AccessibleDescription");
			this.grpTime.AccessibleName = resources.GetString("grpTime.AccessibleName");
			this.grpTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpTime.Anchor")));
			this.grpTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpTime.BackgroundImage")));
			this.grpTime.Controls.Add(this.optReplayCnt);
			this.grpTime.Controls.Add(this.numReplayCount);
			this.grpTime.Controls.Add(this.optEndTime);
			this.grpTime.Controls.Add(this.updEndSec);
			this.grpTime.Controls.Add(this.updEndMin);
			this.grpTime.Controls.Add(this.updEndHr);
			this.grpTime.Controls.Add(this.lblHr);
			this.grpTime.Controls.Add(this.lblMm);
			this.grpTime.Controls.Add(this.lblSec);
			this.grpTime.Controls.Add(this.updStartSec);
			this.grpTime.Controls.Add(this.updStartMin);
			this.grpTime.Controls.Add(this.updStartHr);
			this.grpTime.Controls.Add(this.lblStartTime);
			this.grpTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpTime.Dock")));
			this.grpTime.Enabled = ((bool)(resources.GetObject("grpTime.Enabled")));
			this.grpTime.Font = ((System.Drawing.Font)(resources.GetObject("grpTime.Font")));
			this.grpTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpTime.ImeMode")));
			this.grpTime.Location = ((System.Drawing.Point)(resources.GetObject("grpTime.Location")));
			this.grpTime.Name = "grpTime";
			this.grpTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpTime.RightToLeft")));
			this.grpTime.Size = ((System.Drawing.Size)(resources.GetObject("grpTime.Size")));
			this.grpTime.TabIndex = ((int)(resources.GetObject("grpTime.TabIndex")));
			this.grpTime.TabStop = false;
			this.grpTime.Text = resources.GetString("grpTime.Text");
			this.grpTime.Visible = ((bool)(resources.GetObject("grpTime.Visible")));
			// 
			// optReplayCnt
			// 
			this.optReplayCnt.AccessibleDescription = resources.GetString("optReplayCnt.AccessibleDescription");
			this.optReplayCnt.AccessibleName = resources.GetString("optReplayCnt.AccessibleName");
			this.optReplayCnt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optReplayCnt.Anchor")));
			this.optReplayCnt.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optReplayCnt.Appearance")));
			this.optReplayCnt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optReplayCnt.BackgroundImage")));
			this.optReplayCnt.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optReplayCnt.CheckAlign")));
			this.optReplayCnt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optReplayCnt.Dock")));
			this.optReplayCnt.Enabled = ((bool)(resources.GetObject("optReplayCnt.Enabled")));
			this.optReplayCnt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optReplayCnt.FlatStyle")));
			this.optReplayCnt.Font = ((System.Drawing.Font)(resources.GetObject("optReplayCnt.Font")));
			this.optReplayCnt.Image = ((System.Drawing.Image)(resources.GetObject("optReplayCnt.Image")));
			this.optReplayCnt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optReplayCnt.ImageAlign")));
			this.optReplayCnt.ImageIndex = ((int)(resources.GetObject("optReplayCnt.ImageIndex")));
			this.optReplayCnt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optReplayCnt.ImeMode")));
			this.optReplayCnt.Location = ((System.Drawing.Point)(resources.GetObject("optReplayCnt.Location")));
			this.optReplayCnt.Name = "optReplayCnt";
			this.optReplayCnt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optReplayCnt.RightToLeft")));
			this.optReplayCnt.Size = ((System.Drawing.Size)(resources.GetObject("optReplayCnt.Size")));
			this.optReplayCnt.TabIndex = ((int)(resources.GetObject("optReplayCnt.TabIndex")));
			this.optReplayCnt.Text = resources.GetString("optReplayCnt.Text");
			this.optReplayCnt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optReplayCnt.TextAlign")));
			this.optReplayCnt.Visible = ((bool)(resources.GetObject("optReplayCnt.Visible")));
			this.optReplayCnt.CheckedChanged += new System.EventHandler(this.optReplayCnt_CheckedChanged);
			// 
			// numReplayCount
			// 
			this.numReplayCount.AccessibleDescription = resources.GetString("numReplayCount.AccessibleDescription");
			this.numReplayCount.AccessibleName = resources.GetString("numReplayCount.AccessibleName");
			this.numReplayCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numReplayCount.Anchor")));
			this.numReplayCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numReplayCount.Dock")));
			this.numReplayCount.Enabled = ((bool)(resources.GetObject("numReplayCount.Enabled")));
			this.numReplayCount.Font = ((System.Drawing.Font)(resources.GetObject("numReplayCount.Font")));
			this.numReplayCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numReplayCount.ImeMode")));
			this.numReplayCount.Location = ((System.Drawing.Point)(resources.GetObject("numReplayCount.Location")));
			this.numReplayCount.Maximum = new System.Decimal(new int[] {
																		   999,
																		   0,
																		   0,
																		   0});
			this.numReplayCount.Name = "numReplayCount";
			this.numReplayCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numReplayCount.RightToLeft")));
			this.numReplayCount.Size = ((System.Drawing.Size)(resources.GetObject("numReplayCount.Size")));
			this.numReplayCount.TabIndex = ((int)(resources.GetObject("numReplayCount.TabIndex")));
			this.numReplayCount.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numReplayCount.TextAlign")));
			this.numReplayCount.ThousandsSeparator = ((bool)(resources.GetObject("numReplayCount.ThousandsSeparator")));
			this.numReplayCount.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numReplayCount.UpDownAlign")));
			this.numReplayCount.Visible = ((bool)(resources.GetObject("numReplayCount.Visible")));
			this.numReplayCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.numReplayCount.Enter += new System.EventHandler(this.focus_enterd);
			this.numReplayCount.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numReplayCount_KeyUp);
			this.numReplayCount.Validated += new System.EventHandler(this.numReplayCount_Validated);
			this.numReplayCount.ValueChanged += new System.EventHandler(this.numReplayCount_ValueChanged);
			// 
			// optEndTime
			// 
			this.optEndTime.AccessibleDescription = resources.GetString("optEndTime.AccessibleDescription");
			this.optEndTime.AccessibleName = resources.GetString("optEndTime.AccessibleName");
			this.optEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optEndTime.Anchor")));
			this.optEndTime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optEndTime.Appearance")));
			this.optEndTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optEndTime.BackgroundImage")));
			this.optEndTime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optEndTime.CheckAlign")));
			this.optEndTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optEndTime.Dock")));
			this.optEndTime.Enabled = ((bool)(resources.GetObject("optEndTime.Enabled")));
			this.optEndTime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optEndTime.FlatStyle")));
			this.optEndTime.Font = ((System.Drawing.Font)(resources.GetObject("optEndTime.Font")));
			this.optEndTime.Image = ((System.Drawing.Image)(resources.GetObject("optEndTime.Image")));
			this.optEndTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optEndTime.ImageAlign")));
			this.optEndTime.ImageIndex = ((int)(resources.GetObject("optEndTime.ImageIndex")));
			this.optEndTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optEndTime.ImeMode")));
			this.optEndTime.Location = ((System.Drawing.Point)(resources.GetObject("optEndTime.Location")));
			this.optEndTime.Name = "optEndTime";
			this.optEndTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optEndTime.RightToLeft")));
			this.optEndTime.Size = ((System.Drawing.Size)(resources.GetObject("optEndTime.Size")));
			this.optEndTime.TabIndex = ((int)(resources.GetObject("optEndTime.TabIndex")));
			this.optEndTime.Text = resources.GetString("optEndTime.Text");
			this.optEndTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optEndTime.TextAlign")));
			this.optEndTime.Visible = ((bool)(resources.GetObject("optEndTime.Visible")));
			this.optEndTime.CheckedChanged += new System.EventHandler(this.optEndTime_CheckedChanged);
			// 
			// updEndSec
			// 
			this.updEndSec.AccessibleDescription = resources.GetString("updEndSec.AccessibleDescription");
			this.updEndSec.AccessibleName = resources.GetString("updEndSec.AccessibleName");
			this.updEndSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updEndSec.Anchor")));
			this.updEndSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updEndSec.Dock")));
			this.updEndSec.Enabled = ((bool)(resources.GetObject("updEndSec.Enabled")));
			this.updEndSec.Font = ((System.Drawing.Font)(resources.GetObject("updEndSec.Font")));
			this.updEndSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updEndSec.ImeMode")));
			this.updEndSec.Location = ((System.Drawing.Point)(resources.GetObject("updEndSec.Location")));
			this.updEndSec.Maximum = new System.Decimal(new int[] {
																	  999,
																	  0,
																	  0,
																	  0});
			this.updEndSec.Name = "updEndSec";
			this.updEndSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updEndSec.RightToLeft")));
			this.updEndSec.Size = ((System.Drawing.Size)(resources.GetObject("updEndSec.Size")));
			this.updEndSec.TabIndex = ((int)(resources.GetObject("updEndSec.TabIndex")));
			this.updEndSec.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updEndSec.TextAlign")));
			this.updEndSec.ThousandsSeparator = ((bool)(resources.GetObject("updEndSec.ThousandsSeparator")));
			this.updEndSec.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updEndSec.UpDownAlign")));
			this.updEndSec.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.updEndSec.Visible = ((bool)(resources.GetObject("updEndSec.Visible")));
			this.updEndSec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updEndSec.Enter += new System.EventHandler(this.focus_enterd);
			this.updEndSec.Validated += new System.EventHandler(this.updEndSec_Validated);
			// 
			// updEndMin
			// 
			this.updEndMin.AccessibleDescription = resources.GetString("updEndMin.AccessibleDescription");
			this.updEndMin.AccessibleName = resources.GetString("updEndMin.AccessibleName");
			this.updEndMin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updEndMin.Anchor")));
			this.updEndMin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updEndMin.Dock")));
			this.updEndMin.Enabled = ((bool)(resources.GetObject("updEndMin.Enabled")));
			this.updEndMin.Font = ((System.Drawing.Font)(resources.GetObject("updEndMin.Font")));
			this.updEndMin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updEndMin.ImeMode")));
			this.updEndMin.Location = ((System.Drawing.Point)(resources.GetObject("updEndMin.Location")));
			this.updEndMin.Maximum = new System.Decimal(new int[] {
																	  999,
																	  0,
																	  0,
																	  0});
			this.updEndMin.Name = "updEndMin";
			this.updEndMin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updEndMin.RightToLeft")));
			this.updEndMin.Size = ((System.Drawing.Size)(resources.GetObject("updEndMin.Size")));
			this.updEndMin.TabIndex = ((int)(resources.GetObject("updEndMin.TabIndex")));
			this.updEndMin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updEndMin.TextAlign")));
			this.updEndMin.ThousandsSeparator = ((bool)(resources.GetObject("updEndMin.ThousandsSeparator")));
			this.updEndMin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updEndMin.UpDownAlign")));
			this.updEndMin.Visible = ((bool)(resources.GetObject("updEndMin.Visible")));
			this.updEndMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updEndMin.Enter += new System.EventHandler(this.focus_enterd);
			this.updEndMin.Validated += new System.EventHandler(this.updEndMin_Validated);
			// 
			// updEndHr
			// 
			this.updEndHr.AccessibleDescription = resources.GetString("updEndHr.AccessibleDescription");
			this.updEndHr.AccessibleName = resources.GetString("updEndHr.AccessibleName");
			this.updEndHr.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updEndHr.Anchor")));
			this.updEndHr.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updEndHr.Dock")));
			this.updEndHr.Enabled = ((bool)(resources.GetObject("updEndHr.Enabled")));
			this.updEndHr.Font = ((System.Drawing.Font)(resources.GetObject("updEndHr.Font")));
			this.updEndHr.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updEndHr.ImeMode")));
			this.updEndHr.Location = ((System.Drawing.Point)(resources.GetObject("updEndHr.Location")));
			this.updEndHr.Maximum = new System.Decimal(new int[] {
																	 999,
																	 0,
																	 0,
																	 0});
			this.updEndHr.Name = "updEndHr";
			this.updEndHr.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updEndHr.RightToLeft")));
			this.updEndHr.Size = ((System.Drawing.Size)(resources.GetObject("updEndHr.Size")));
			this.updEndHr.TabIndex = ((int)(resources.GetObject("updEndHr.TabIndex")));
			this.updEndHr.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updEndHr.TextAlign")));
			this.updEndHr.ThousandsSeparator = ((bool)(resources.GetObject("updEndHr.ThousandsSeparator")));
			this.updEndHr.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updEndHr.UpDownAlign")));
			this.updEndHr.Visible = ((bool)(resources.GetObject("updEndHr.Visible")));
			this.updEndHr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updEndHr.Enter += new System.EventHandler(this.focus_enterd);
			this.updEndHr.Validated += new System.EventHandler(this.updEndHr_Validated);
			// 
			// lblHr
			// 
			this.lblHr.AccessibleDescription = resources.GetString("lblHr.AccessibleDescription");
			this.lblHr.AccessibleName = resources.GetString("lblHr.AccessibleName");
			this.lblHr.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHr.Anchor")));
			this.lblHr.AutoSize = ((bool)(resources.GetObject("lblHr.AutoSize")));
			this.lblHr.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHr.Dock")));
			this.lblHr.Enabled = ((bool)(resources.GetObject("lblHr.Enabled")));
			this.lblHr.Font = ((System.Drawing.Font)(resources.GetObject("lblHr.Font")));
			this.lblHr.Image = ((System.Drawing.Image)(resources.GetObject("lblHr.Image")));
			this.lblHr.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHr.ImageAlign")));
			this.lblHr.ImageIndex = ((int)(resources.GetObject("lblHr.ImageIndex")));
			this.lblHr.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHr.ImeMode")));
			this.lblHr.Location = ((System.Drawing.Point)(resources.GetObject("lblHr.Location")));
			this.lblHr.Name = "lblHr";
			this.lblHr.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHr.RightToLeft")));
			this.lblHr.Size = ((System.Drawing.Size)(resources.GetObject("lblHr.Size")));
			this.lblHr.TabIndex = ((int)(resources.GetObject("lblHr.TabIndex")));
			this.lblHr.Text = resources.GetString("lblHr.Text");
			this.lblHr.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHr.TextAlign")));
			this.lblHr.Visible = ((bool)(resources.GetObject("lblHr.Visible")));
			// 
			// lblMm
			// 
			this.lblMm.AccessibleDescription = resources.GetString("lblMm.AccessibleDescription");
			this.lblMm.AccessibleName = resources.GetString("lblMm.AccessibleName");
			this.lblMm.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMm.Anchor")));
			this.lblMm.AutoSize = ((bool)(resources.GetObject("lblMm.AutoSize")));
			this.lblMm.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMm.Dock")));
			this.lblMm.Enabled = ((bool)(resources.GetObject("lblMm.Enabled")));
			this.lblMm.Font = ((System.Drawing.Font)(resources.GetObject("lblMm.Font")));
			this.lblMm.Image = ((System.Drawing.Image)(resources.GetObject("lblMm.Image")));
			this.lblMm.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMm.ImageAlign")));
			this.lblMm.ImageIndex = ((int)(resources.GetObject("lblMm.ImageIndex")));
			this.lblMm.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMm.ImeMode")));
			this.lblMm.Location = ((System.Drawing.Point)(resources.GetObject("lblMm.Location")));
			this.lblMm.Name = "lblMm";
			this.lblMm.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMm.RightToLeft")));
			this.lblMm.Size = ((System.Drawing.Size)(resources.GetObject("lblMm.Size")));
			this.lblMm.TabIndex = ((int)(resources.GetObject("lblMm.TabIndex")));
			this.lblMm.Text = resources.GetString("lblMm.Text");
			this.lblMm.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMm.TextAlign")));
			this.lblMm.Visible = ((bool)(resources.GetObject("lblMm.Visible")));
			// 
			// lblSec
			// 
			this.lblSec.AccessibleDescription = resources.GetString("lblSec.AccessibleDescription");
			this.lblSec.AccessibleName = resources.GetString("lblSec.AccessibleName");
			this.lblSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSec.Anchor")));
			this.lblSec.AutoSize = ((bool)(resources.GetObject("lblSec.AutoSize")));
			this.lblSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSec.Dock")));
			this.lblSec.Enabled = ((bool)(resources.GetObject("lblSec.Enabled")));
			this.lblSec.Font = ((System.Drawing.Font)(resources.GetObject("lblSec.Font")));
			this.lblSec.Image = ((System.Drawing.Image)(resources.GetObject("lblSec.Image")));
			this.lblSec.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSec.ImageAlign")));
			this.lblSec.ImageIndex = ((int)(resources.GetObject("lblSec.ImageIndex")));
			this.lblSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSec.ImeMode")));
			this.lblSec.Location = ((System.Drawing.Point)(resources.GetObject("lblSec.Location")));
			this.lblSec.Name = "lblSec";
			this.lblSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSec.RightToLeft")));
			this.lblSec.Size = ((System.Drawing.Size)(resources.GetObject("lblSec.Size")));
			this.lblSec.TabIndex = ((int)(resources.GetObject("lblSec.TabIndex")));
			this.lblSec.Text = resources.GetString("lblSec.Text");
			this.lblSec.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSec.TextAlign")));
			this.lblSec.Visible = ((bool)(resources.GetObject("lblSec.Visible")));
			// 
			// updStartSec
			// 
			this.updStartSec.AccessibleDescription = resources.GetString("updStartSec.AccessibleDescription");
			this.updStartSec.AccessibleName = resources.GetString("updStartSec.AccessibleName");
			this.updStartSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updStartSec.Anchor")));
			this.updStartSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updStartSec.Dock")));
			this.updStartSec.Enabled = ((bool)(resources.GetObject("updStartSec.Enabled")));
			this.updStartSec.Font = ((System.Drawing.Font)(resources.GetObject("updStartSec.Font")));
			this.updStartSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updStartSec.ImeMode")));
			this.updStartSec.Location = ((System.Drawing.Point)(resources.GetObject("updStartSec.Location")));
			this.updStartSec.Maximum = new System.Decimal(new int[] {
																		999,
																		0,
																		0,
																		0});
			this.updStartSec.Name = "updStartSec";
			this.updStartSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updStartSec.RightToLeft")));
			this.updStartSec.Size = ((System.Drawing.Size)(resources.GetObject("updStartSec.Size")));
			this.updStartSec.TabIndex = ((int)(resources.GetObject("updStartSec.TabIndex")));
			this.updStartSec.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updStartSec.TextAlign")));
			this.updStartSec.ThousandsSeparator = ((bool)(resources.GetObject("updStartSec.ThousandsSeparator")));
			this.updStartSec.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updStartSec.UpDownAlign")));
			this.updStartSec.Visible = ((bool)(resources.GetObject("updStartSec.Visible")));
			this.updStartSec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updStartSec.Enter += new System.EventHandler(this.focus_enterd);
			this.updStartSec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.updStartSec_KeyUp);
			this.updStartSec.Validated += new System.EventHandler(this.updStartSec_Validated);
			this.updStartSec.ValueChanged += new System.EventHandler(this.updStartSec_ValueChanged);
			// 
			// updStartMin
			// 
			this.updStartMin.AccessibleDescription = resources.GetString("updStartMin.AccessibleDescription");
			this.updStartMin.AccessibleName = resources.GetString("updStartMin.AccessibleName");
			this.updStartMin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updStartMin.Anchor")));
			this.updStartMin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updStartMin.Dock")));
			this.updStartMin.Enabled = ((bool)(resources.GetObject("updStartMin.Enabled")));
			this.updStartMin.Font = ((System.Drawing.Font)(resources.GetObject("updStartMin.Font")));
			this.updStartMin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updStartMin.ImeMode")));
			this.updStartMin.Location = ((System.Drawing.Point)(resources.GetObject("updStartMin.Location")));
			this.updStartMin.Maximum = new System.Decimal(new int[] {
																		999,
																		0,
																		0,
																		0});
			this.updStartMin.Name = "updStartMin";
			this.updStartMin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updStartMin.RightToLeft")));
			this.updStartMin.Size = ((System.Drawing.Size)(resources.GetObject("updStartMin.Size")));
			this.updStartMin.TabIndex = ((int)(resources.GetObject("updStartMin.TabIndex")));
			this.updStartMin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updStartMin.TextAlign")));
			this.updStartMin.ThousandsSeparator = ((bool)(resources.GetObject("updStartMin.ThousandsSeparator")));
			this.updStartMin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updStartMin.UpDownAlign")));
			this.updStartMin.Visible = ((bool)(resources.GetObject("updStartMin.Visible")));
			this.updStartMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updStartMin.Enter += new System.EventHandler(this.focus_enterd);
			this.updStartMin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.updStartMin_KeyUp);
			this.updStartMin.ValueChanged += new System.EventHandler(this.updStartMin_ValueChanged);
			this.updStartMin.Leave += new System.EventHandler(this.updStartMin_Validated);
			// 
			// updStartHr
			// 
			this.updStartHr.AccessibleDescription = resources.GetString("updStartHr.AccessibleDescription");
			this.updStartHr.AccessibleName = resources.GetString("updStartHr.AccessibleName");
			this.updStartHr.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("updStartHr.Anchor")));
			this.updStartHr.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("updStartHr.Dock")));
			this.updStartHr.Enabled = ((bool)(resources.GetObject("updStartHr.Enabled")));
			this.updStartHr.Font = ((System.Drawing.Font)(resources.GetObject("updStartHr.Font")));
			this.updStartHr.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("updStartHr.ImeMode")));
			this.updStartHr.Location = ((System.Drawing.Point)(resources.GetObject("updStartHr.Location")));
			this.updStartHr.Maximum = new System.Decimal(new int[] {
																	   999,
																	   0,
																	   0,
																	   0});
			this.updStartHr.Name = "updStartHr";
			this.updStartHr.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("updStartHr.RightToLeft")));
			this.updStartHr.Size = ((System.Drawing.Size)(resources.GetObject("updStartHr.Size")));
			this.updStartHr.TabIndex = ((int)(resources.GetObject("updStartHr.TabIndex")));
			this.updStartHr.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("updStartHr.TextAlign")));
			this.updStartHr.ThousandsSeparator = ((bool)(resources.GetObject("updStartHr.ThousandsSeparator")));
			this.updStartHr.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("updStartHr.UpDownAlign")));
			this.updStartHr.Visible = ((bool)(resources.GetObject("updStartHr.Visible")));
			this.updStartHr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD3_KeyPress);
			this.updStartHr.Enter += new System.EventHandler(this.focus_enterd);
			this.updStartHr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.updStartHr_KeyUp);
			this.updStartHr.Validated += new System.EventHandler(this.updStartHr_Validated);
			this.updStartHr.ValueChanged += new System.EventHandler(this.updStartHr_ValueChanged);
			// 
			// lblStartTime
			// 
			this.lblStartTime.AccessibleDescription = resources.GetString("lblStartTime.AccessibleDescription");
			this.lblStartTime.AccessibleName = resources.GetString("lblStartTime.AccessibleName");
			this.lblStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStartTime.Anchor")));
			this.lblStartTime.AutoSize = ((bool)(resources.GetObject("lblStartTime.AutoSize")));
			this.lblStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStartTime.Dock")));
			this.lblStartTime.Enabled = ((bool)(resources.GetObject("lblStartTime.Enabled")));
			this.lblStartTime.Font = ((System.Drawing.Font)(resources.GetObject("lblStartTime.Font")));
			this.lblStartTime.Image = ((System.Drawing.Image)(resources.GetObject("lblStartTime.Image")));
			this.lblStartTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartTime.ImageAlign")));
			this.lblStartTime.ImageIndex = ((int)(resources.GetObject("lblStartTime.ImageIndex")));
			this.lblStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStartTime.ImeMode")));
			this.lblStartTime.Location = ((System.Drawing.Point)(resources.GetObject("lblStartTime.Location")));
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStartTime.RightToLeft")));
			this.lblStartTime.Size = ((System.Drawing.Size)(resources.GetObject("lblStartTime.Size")));
			this.lblStartTime.TabIndex = ((int)(resources.GetObject("lblStartTime.TabIndex")));
			this.lblStartTime.Text = resources.GetString("lblStartTime.Text");
			this.lblStartTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartTime.TextAlign")));
			this.lblStartTime.Visible = ((bool)(resources.GetObject("lblStartTime.Visible")));
			// 
			// numVolume
			// 
			this.numVolume.AccessibleDescription = resources.GetString("numVolume.AccessibleDescription");
			this.numVolume.AccessibleName = resources.GetString("numVolume.AccessibleName");
			this.numVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numVolume.Anchor")));
			this.numVolume.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numVolume.Dock")));
			this.numVolume.Enabled = ((bool)(resources.GetObject("numVolume.Enabled")));
			this.numVolume.Font = ((System.Drawing.Font)(resources.GetObject("numVolume.Font")));
			this.numVolume.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numVolume.ImeMode")));
			this.numVolume.Location = ((System.Drawing.Point)(resources.GetObject("numVolume.Location")));
			this.numVolume.Maximum = new System.Decimal(new int[] {
																	  99,
																	  0,
																	  0,
																	  0});
			this.numVolume.Name = "numVolume";
			this.numVolume.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numVolume.RightToLeft")));
			this.numVolume.Size = ((System.Drawing.Size)(resources.GetObject("numVolume.Size")));
			this.numVolume.TabIndex = ((int)(resources.GetObject("numVolume.TabIndex")));
			this.numVolume.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numVolume.TextAlign")));
			this.numVolume.ThousandsSeparator = ((bool)(resources.GetObject("numVolume.ThousandsSeparator")));
			this.numVolume.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numVolume.UpDownAlign")));
			this.numVolume.Visible = ((bool)(resources.GetObject("numVolume.Visible")));
			this.numVolume.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NUD2_KeyPress);
			this.numVolume.Enter += new System.EventHandler(this.focus_enterd);
			this.numVolume.Validated += new System.EventHandler(this.numVolume_Validated);
			// 
			// lblVolume
			// 
			this.lblVolume.AccessibleDescription = resources.GetString("lblVolume.AccessibleDescription");
			this.lblVolume.AccessibleName = resources.GetString("lblVolume.AccessibleName");
			this.lblVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblVolume.Anchor")));
			this.lblVolume.AutoSize = ((bool)(resources.GetObject("lblVolume.AutoSize")));
			this.lblVolume.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblVolume.Dock")));
			this.lblVolume.Enabled = ((bool)(resources.GetObject("lblVolume.Enabled")));
			this.lblVolume.Font = ((System.Drawing.Font)(resources.GetObject("lblVolume.Font")));
			this.lblVolume.Image = ((System.Drawing.Image)(resources.GetObject("lblVolume.Image")));
			this.lblVolume.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVolume.ImageAlign")));
			this.lblVolume.ImageIndex = ((int)(resources.GetObject("lblVolume.ImageIndex")));
			this.lblVolume.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblVolume.ImeMode")));
			this.lblVolume.Location = ((System.Drawing.Point)(resources.GetObject("lblVolume.Location")));
			this.lblVolume.Name = "lblVolume";
			this.lblVolume.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblVolume.RightToLeft")));
			this.lblVolume.Size = ((System.Drawing.Size)(resources.GetObject("lblVolume.Size")));
			this.lblVolume.TabIndex = ((int)(resources.GetObject("lblVolume.TabIndex")));
			this.lblVolume.Text = resources.GetString("lblVolume.Text");
			this.lblVolume.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVolume.TextAlign")));
			this.lblVolume.Visible = ((bool)(resources.GetObject("lblVolume.Visible")));
			// 
			// cboActivationNo
			// 
			this.cboActivationNo.AccessibleDescription = resources.GetString("cboActivationNo.AccessibleDescription");
			this.cboActivationNo.AccessibleName = resources.GetString("cboActivationNo.AccessibleName");
			this.cboActivationNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboActivationNo.Anchor")));
			this.cboActivationNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboActivationNo.BackgroundImage")));
			this.cboActivationNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboActivationNo.Dock")));
			this.cboActivationNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboActivationNo.Enabled = ((bool)(resources.GetObject("cboActivationNo.Enabled")));
			this.cboActivationNo.Font = ((System.Drawing.Font)(resources.GetObject("cboActivationNo.Font")));
			this.cboActivationNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboActivationNo.ImeMode")));
			this.cboActivationNo.IntegralHeight = ((bool)(resources.GetObject("cboActivationNo.IntegralHeight")));
			this.cboActivationNo.ItemHeight = ((int)(resources.GetObject("cboActivationNo.ItemHeight")));
			this.cboActivationNo.Items.AddRange(new object[] {
																 resources.GetString("cboActivationNo.Items"),
																 resources.GetString("cboActivationNo.Items1"),
																 resources.GetString("cboActivationNo.Items2"),
																 resources.GetString("cboActivationNo.Items3"),
																 resources.GetString("cboActivationNo.Items4"),
																 resources.GetString("cboActivationNo.Items5"),
																 resources.GetString("cboActivationNo.Items6"),
																 resources.GetString("cboActivationNo.Items7")});
			this.cboActivationNo.Location = ((System.Drawing.Point)(resources.GetObject("cboActivationNo.Location")));
			this.cboActivationNo.MaxDropDownItems = ((int)(resources.GetObject("cboActivationNo.MaxDropDownItems")));
			this.cboActivationNo.MaxLength = ((int)(resources.GetObject("cboActivationNo.MaxLength")));
			this.cboActivationNo.Name = "cboActivationNo";
			this.cboActivationNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboActivationNo.RightToLeft")));
			this.cboActivationNo.Size = ((System.Drawing.Size)(resources.GetObject("cboActivationNo.Size")));
			this.cboActivationNo.TabIndex = ((int)(resources.GetObject("cboActivationNo.TabIndex")));
			this.cboActivationNo.Text = resources.GetString("cboActivationNo.Text");
			this.cboActivationNo.Visible = ((bool)(resources.GetObject("cboActivationNo.Visible")));
			this.cboActivationNo.SelectedIndexChanged += new System.EventHandler(this.cboActivationNo_SelectedIndexChanged);
			// 
			// lblActivationNo
			// 
			this.lblActivationNo.AccessibleDescription = resources.GetString("lblActivationNo.AccessibleDescription");
			this.lblActivationNo.AccessibleName = resources.GetString("lblActivationNo.AccessibleName");
			this.lblActivationNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblActivationNo.Anchor")));
			this.lblActivationNo.AutoSize = ((bool)(resources.GetObject("lblActivationNo.AutoSize")));
			this.lblActivationNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblActivationNo.Dock")));
			this.lblActivationNo.Enabled = ((bool)(resources.GetObject("lblActivationNo.Enabled")));
			this.lblActivationNo.Font = ((System.Drawing.Font)(resources.GetObject("lblActivationNo.Font")));
			this.lblActivationNo.Image = ((System.Drawing.Image)(resources.GetObject("lblActivationNo.Image")));
			this.lblActivationNo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblActivationNo.ImageAlign")));
			this.lblActivationNo.ImageIndex = ((int)(resources.GetObject("lblActivationNo.ImageIndex")));
			this.lblActivationNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblActivationNo.ImeMode")));
			this.lblActivationNo.Location = ((System.Drawing.Point)(resources.GetObject("lblActivationNo.Location")));
			this.lblActivationNo.Name = "lblActivationNo";
			this.lblActivationNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblActivationNo.RightToLeft")));
			this.lblActivationNo.Size = ((System.Drawing.Size)(resources.GetObject("lblActivationNo.Size")));
			this.lblActivationNo.TabIndex = ((int)(resources.GetObject("lblActivationNo.TabIndex")));
			this.lblActivationNo.Text = resources.GetString("lblActivationNo.Text");
			this.lblActivationNo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblActivationNo.TextAlign")));
			this.lblActivationNo.Visible = ((bool)(resources.GetObject("lblActivationNo.Visible")));
			// 
			// optChime
			// 
			this.optChime.AccessibleDescription = resources.GetString("optChime.AccessibleDescription");
			this.optChime.AccessibleName = resources.GetString("optChime.AccessibleName");
			this.optChime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optChime.Anchor")));
			this.optChime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optChime.Appearance")));
			this.optChime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optChime.BackgroundImage")));
			this.optChime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optChime.CheckAlign")));
			this.optChime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optChime.Dock")));
			this.optChime.Enabled = ((bool)(resources.GetObject("optChime.Enabled")));
			this.optChime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optChime.FlatStyle")));
			this.optChime.Font = ((System.Drawing.Font)(resources.GetObject("optChime.Font")));
			this.optChime.Image = ((System.Drawing.Image)(resources.GetObject("optChime.Image")));
			this.optChime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optChime.ImageAlign")));
			this.optChime.ImageIndex = ((int)(resources.GetObject("optChime.ImageIndex")));
			this.optChime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optChime.ImeMode")));
			this.optChime.Location = ((System.Drawing.Point)(resources.GetObject("optChime.Location")));
			this.optChime.Name = "optChime";
			this.optChime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optChime.RightToLeft")));
			this.optChime.Size = ((System.Drawing.Size)(resources.GetObject("optChime.Size")));
			this.optChime.TabIndex = ((int)(resources.GetObject("optChime.TabIndex")));
			this.optChime.Text = resources.GetString("optChime.Text");
			this.optChime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optChime.TextAlign")));
			this.optChime.Visible = ((bool)(resources.GetObject("optChime.Visible")));
			this.optChime.CheckedChanged += new System.EventHandler(this.optChime_CheckedChanged);
			// 
			// optRelay
			// 
			this.optRelay.AccessibleDescription = resources.GetString("optRelay.AccessibleDescription");
			this.optRelay.AccessibleName = resources.GetString("optRelay.AccessibleName");
			this.optRelay.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optRelay.Anchor")));
			this.optRelay.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optRelay.Appearance")));
			this.optRelay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optRelay.BackgroundImage")));
			this.optRelay.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optRelay.CheckAlign")));
			this.optRelay.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optRelay.Dock")));
			this.optRelay.Enabled = ((bool)(resources.GetObject("optRelay.Enabled")));
			this.optRelay.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optRelay.FlatStyle")));
			this.optRelay.Font = ((System.Drawing.Font)(resources.GetObject("optRelay.Font")));
			this.optRelay.Image = ((System.Drawing.Image)(resources.GetObject("optRelay.Image")));
			this.optRelay.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optRelay.ImageAlign")));
			this.optRelay.ImageIndex = ((int)(resources.GetObject("optRelay.ImageIndex")));
			this.optRelay.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optRelay.ImeMode")));
			this.optRelay.Location = ((System.Drawing.Point)(resources.GetObject("optRelay.Location")));
			this.optRelay.Name = "optRelay";
			this.optRelay.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optRelay.RightToLeft")));
			this.optRelay.Size = ((System.Drawing.Size)(resources.GetObject("optRelay.Size")));
			this.optRelay.TabIndex = ((int)(resources.GetObject("optRelay.TabIndex")));
			this.optRelay.Text = resources.GetString("optRelay.Text");
			this.optRelay.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optRelay.TextAlign")));
			this.optRelay.Visible = ((bool)(resources.GetObject("optRelay.Visible")));
			this.optRelay.CheckedChanged += new System.EventHandler(this.optRelay_CheckedChanged);
			// 
			// lblActivation
			// 
			this.lblActivation.AccessibleDescription = resources.GetString("lblActivation.AccessibleDescription");
			this.lblActivation.AccessibleName = resources.GetString("lblActivation.AccessibleName");
			this.lblActivation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblActivation.Anchor")));
			this.lblActivation.AutoSize = ((bool)(resources.GetObject("lblActivation.AutoSize")));
			this.lblActivation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblActivation.Dock")));
			this.lblActivation.Enabled = ((bool)(resources.GetObject("lblActivation.Enabled")));
			this.lblActivation.Font = ((System.Drawing.Font)(resources.GetObject("lblActivation.Font")));
			this.lblActivation.Image = ((System.Drawing.Image)(resources.GetObject("lblActivation.Image")));
			this.lblActivation.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblActivation.ImageAlign")));
			this.lblActivation.ImageIndex = ((int)(resources.GetObject("lblActivation.ImageIndex")));
			this.lblActivation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblActivation.ImeMode")));
			this.lblActivation.Location = ((System.Drawing.Point)(resources.GetObject("lblActivation.Location")));
			this.lblActivation.Name = "lblActivation";
			this.lblActivation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblActivation.RightToLeft")));
			this.lblActivation.Size = ((System.Drawing.Size)(resources.GetObject("lblActivation.Size")));
			this.lblActivation.TabIndex = ((int)(resources.GetObject("lblActivation.TabIndex")));
			this.lblActivation.Text = resources.GetString("lblActivation.Text");
			this.lblActivation.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblActivation.TextAlign")));
			this.lblActivation.Visible = ((bool)(resources.GetObject("lblActivation.Visible")));
			// 
			// PatternStepEdit
			// 
			this.AcceptButton = this.btnSave;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btnClose;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lblActivation);
			this.Controls.Add(this.cboActivationNo);
			this.Controls.Add(this.lblActivationNo);
			this.Controls.Add(this.optChime);
			this.Controls.Add(this.optRelay);
			this.Controls.Add(this.grpTime);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.lblEndTime);
			this.Controls.Add(this.lblReplayCnt);
			this.Controls.Add(this.lblStep);
			this.Controls.Add(this.numVolume);
			this.Controls.Add(this.lblVolume);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PatternStepEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.PatternStepEditFrm_Load);
			this.grpTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numReplayCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndSec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updEndHr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartSec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updStartHr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numVolume)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Expects StartTime, EndTime, Activation and ReplayCount to be non-null, because Length
		/// and StartsWith are called on them. Any exception, null or parse failure, is logged by
		/// the catch, and the dialog still opens with whatever was set before it.
		/// </summary>
		private void PatternStepEditFrm_Load ( object sender, System.EventArgs e )
		{
			try
			{
				_isLoading = true;
				_validChime = false;

				// format step no. in lblStep
				lblStep.Text += StepNo;

				string[] timePieces;

				// An empty start time leaves the start spinners at their designer defaults.
				if (_startTime.Length > 0) 
				{
					timePieces = _startTime.Split(':');

					// A value with fewer than three colon-separated parts is ignored. Extra parts
					// beyond three are not read.
					if (timePieces.Length >= 3)
					{
						// The parts are read in the order hours, minutes, seconds.
						decimal startSec = int.Parse(timePieces[2]);
						decimal startMin = int.Parse(timePieces[1]);
						decimal startHr = int.Parse(timePieces[0]);

						// A part above the spinner maximum of 999 is carried upward instead of
						// failing the Value setter. For example, "01:02:1000" loads as seconds at
						// the minimum and minutes 3. An hour over the maximum shows MaxStartTime's
						// minute and second instead.
						if (startSec > updStartSec.Maximum)
						{
							updStartSec.Value = updStartSec.Minimum;
							// update start
							startMin = startMin + 1;
						}
						else
							updStartSec.Value = startSec;

						if (startMin > updStartMin.Maximum)
						{
							updStartMin.Value = updStartMin.Minimum;
							// update start
							startHr = startHr + 1;
						}
						else
							updStartMin.Value = startMin;

						if (startHr > updStartHr.Maximum)
						{
							updStartHr.Value = updStartHr.Maximum;
							updStartMin.Value = AppUtil.MaxStartTime.Minute;
							updStartSec.Value = AppUtil.MaxStartTime.Second;
						}
						else
							updStartHr.Value = startHr;
					}
				}

				// End time follows the same carry rules as the start time, except at the maximum
				// hour.
				if (_endTime.Length > 0) 
				{
					timePieces = _endTime.Split(':');

					if (timePieces.Length >= 3)
					{
						decimal endSec = int.Parse(timePieces[2]);
						decimal endMin = int.Parse(timePieces[1]);
						decimal endHr  = int.Parse(timePieces[0]);

						if (endSec > updEndSec.Maximum)
						{
							updEndSec.Value = updEndSec.Minimum;
							// update end
							endMin = endMin + 1;
						}
						else
							updEndSec.Value = endSec;

						if (endMin > updEndMin.Maximum)
						{
							updEndMin.Value = updEndMin.Minimum;
							// update end
							endHr = endHr + 1;
						}
						else
						{
							// At or above the maximum hour, the minutes are discarded here, and
							// the block below replaces the whole end time with MaxEndTime.
							if (endHr >= updEndHr.Maximum)
								updEndMin.Value = updEndMin.Minimum;
							else
								updEndMin.Value = endMin;
						}

						// Unlike the start hour, an end hour equal to the spinner maximum also
						// triggers the replacement with MaxEndTime.
						if (endHr >= updEndHr.Maximum)
						{
							updEndHr.Value = AppUtil.MaxEndTime.Hour;
							updEndMin.Value = AppUtil.MaxEndTime.Minute;
							updEndSec.Value = AppUtil.MaxEndTime.Second;
						}
						else
							updEndHr.Value = endHr;
					}
				}

				// update Activation radio buttons
				if (_activation.StartsWith(AppUtil.ActivationMake)) 
				{
					// Checking the relay radio runs its handler, which fills the combo with relay
					// numbers and locks replay count and volume at their relay values.
					optRelay.Checked = true;
					lblActivationNo.Text = optRelay.Text;
				} 
				else 
				{
					// Checking optChime runs its handler, which resets the replay count and
					// volume, so the stored replay count and volume must be applied after this
					// line or they are overwritten.
					optChime.Checked = true;
					lblActivationNo.Text = optChime.Text;

					// update replay count
					if (_replayCount.Length > 0)
					{
						// A stored replay count is applied only on the chime branch, after
						// optChime's handler has reset it.
						numReplayCount.Value = int.Parse(_replayCount);
					}

					// update volume
					if (_volume.Length > 0)
					{
						numVolume.Value = int.Parse(_volume);
					}
					else
					{
						// With no stored volume, the output level from the project's setup file is
						// used.
						numVolume.Value = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;
				
					}
				}

				// Select pre selected activation no.
				cboActivationNo.Text = _activation;

				// Select end time or replay count option button
				if ("False".Equals(_storeEndTime)) 
				{
					// Only the exact text "False" (as written by false.ToString()) selects
					// replay-count mode; null or any other text selects end time. This must run
					// after the activation radio, because both activation handlers force
					// optEndTime on.
					optReplayCnt.Checked = true;
				} 
				else 
				{
					// Also reached when StoreEndTime is null.
					optEndTime.Checked = true;
				}

				// Values set during loading do not count as an edit.
				_isDirty = false;
				// The flag is cleared here and again in finally, so it is false on both the
				// success path and the failure path.
				_isLoading = false;

				// Start hour receives focus, and its Enter handler selects its text.
				updStartHr.Focus();
				updStartHr.Select();
			}
			catch ( Exception ex ) 
			{
				// Only the message is logged. The exception is not rethrown, so the dialog still
				// opens.
				ErrorLog.Write(LogType.ERR, ex.Message);
			} 
			finally
			{
				// Runs even when a parse fails. The catch only logs, so controls after the failing
				// value keep their designer defaults.
				_isLoading = false;
			}
		}
		
		#region optMake & optChime

		/// <summary>
		/// Runs whenever the relay radio changes, including during Load. Only the checked case
		/// acts.
		/// </summary>
		private void optRelay_CheckedChanged ( object sender, System.EventArgs e )
		{
			if ( optRelay.Checked ) 
			{
				// A relay step has no replay count or volume. It always runs in end-time mode,
				// with the count and volume controls locked.
				lblActivationNo.Text = optRelay.Text;	// not required to store
				// Replay count is parked at the endless value and volume at 0, and both are then
				// disabled for relay steps.
				numReplayCount.Value = AppUtil.PatternEndlessReplayCount;
				numVolume.Value = 0;

				numReplayCount.Enabled = false;
				numVolume.Enabled = false;
				optReplayCnt.Enabled = false;
				
				// The relay handler enables the end spinners itself, because optEndTime's handler
				// acts only when chime is checked.
				optEndTime.Checked = true;
				EnableEndTime(true);
				
				// A first step in relay mode gets at least 00:00:02 as its end time. Valid rejects
				// relay steps shorter than 2 seconds, so a start of 00:00:00 with an end of
				// 00:00:02 is the smallest span it accepts.
				if(_initialStepNo && (int)updEndMin.Value == 0 && (int)updEndHr.Value == 0 && (int)updEndSec.Value < 2)
					updEndSec.Value = 2;

				// Rebuilds the combo with the relay entries, which discards any chime entries.
				GetAllMakeNumbers();
				
				// With no selection after the rebuild, the first relay is chosen, so a relay step
				// always has an activation. Load then sets the stored text after this handler
				// runs.
				if (cboActivationNo.SelectedIndex == -1)
				{
					cboActivationNo.SelectedIndex = 0;
				}
			}
		}

		private void optChime_CheckedChanged ( object sender, System.EventArgs e )
		{
			if ( optChime.Checked )
			{
				lblActivationNo.Text = optChime.Text;
				// Switching to chime starts in end-time mode with an endless replay count. The
				// user must pick replay-count mode to enter a count.
				numReplayCount.Value = AppUtil.PatternEndlessReplayCount;
				
				// fetch the volume from setup file
				numVolume.Value = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;

				numReplayCount.Enabled = false;

				// This also runs optEndTime's handler, which repeats the replay reset and enables
				// the end spinners.
				optEndTime.Checked = true;
				optReplayCnt.Enabled = true;

				numVolume.Enabled = true;

				// GetAllChimeNumbers only appends, so the list is cleared here first.
				// GetAllMakeNumbers clears it itself.
				cboActivationNo.Items.Clear();
				GetAllChimeNumbers();

				// The first chime is selected only when the list is not empty. With no chimes the
				// combo stays empty and unselected.
				if (cboActivationNo.Items.Count > 0 && cboActivationNo.SelectedIndex == -1)
				{
					cboActivationNo.SelectedIndex = 0;
				}
			}
		}

		#endregion

		/// <summary>
		/// When Valid fails, a message has been shown and the dialog stays open with the values as
		/// edited.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{

			if (!Valid())
				return;

			// Valid can change the replay count and volume spinners before this copies the values
			// into the fields.
			UpdateMemValues();
			// Cleared only on a successful save, so the 2-second relay minimum applies until then.
			_initialStepNo = false;
			// The form closes after the fields have been updated. The caller learns whether
			// anything was stored from IsDirty.
			this.Close();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			
            // btnClose's DialogResult is Cancel, and the fields keep the values given before the
            // dialog opened.
            this.Close();
		}

		private void numReplayCount_ValueChanged(object sender, System.EventArgs e)
		{
			// Acts only for a chime in replay-count mode. Setting the default from inside this
			// handler raises it again, and the second call leaves the positive value alone.
			if ( optChime.Checked )
			{
				if(optReplayCnt.Checked)
				{
                    // In chime replay-count mode, a count of zero or less is replaced by the
                    // default at once.
                    if((int)numReplayCount.Value <= 0)
                        numReplayCount.Value = AppUtil.PatternDefaultReplayCountInt;
				}
			}
		}

		#region Check Boxes

		private void updStartHr_ValueChanged(object sender, System.EventArgs e)
		{

		}

		private void updStartMin_ValueChanged(object sender, System.EventArgs e)
		{

		}

		private void updStartSec_ValueChanged(object sender, System.EventArgs e)
		{

		}

		private void cboActivationNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
		#endregion

		#region Validation Code

		private void updStartHr_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void updStartMin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void updStartSec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void updEndHr_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void updEndMin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void updEndSec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		// calculate end time based on the start and replay time
		private void CalculateEndTime()
		{
			try
			{
				// Only a chime step is handled. For a relay nothing is changed.
				if (optChime.Checked)
				{
					int chimeNo;
					int replayCount;

					// The chime number is the combo text after the ActivationChime prefix. A parse
					// failure is swallowed, and the spinners are left unchanged.
					chimeNo = int.Parse(cboActivationNo.Text.Substring(AppUtil.ActivationChime.Length));
					// A count of zero or less falls back to the default replay count.
					replayCount = (int)numReplayCount.Value;
					if (replayCount <= 0)
					{
						replayCount = AppUtil.PatternDefaultReplayCountInt;
					}

					// The start and end spinners are each wrapped in a PatternClock, and the end
					// clock's parts are written back to the end spinners.
					PatternClock startTime = new PatternClock((int)updStartHr.Value, (int)updStartMin.Value, (int)updStartSec.Value);
					PatternClock endTime = new PatternClock((int)updEndHr.Value, (int)updEndMin.Value, (int)updEndSec.Value);

					updEndHr.Value = endTime.Hour;
					updEndMin.Value = endTime.Minute;
					updEndSec.Value = endTime.Second;
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		// update the class-level values based on values entered by the User
		private void UpdateMemValues()
		{
			// Returns when a new step repeats the grid row. In that case no field changes and
			// IsDirty stays false, so the caller sees nothing saved.
			if(!IsRawData())
				return;

			// Marked dirty before clamping, so every accepted save reports a change, even when the
			// values equal the originals.
			_isDirty = true;

			//Validate start and End Time(might be exceeding max end/start time)

			updStartHr.Value = updStartHr.Value > AppUtil.MaxStartTime.Hour?
								AppUtil.MaxStartTime.Hour:updStartHr.Value;
			// Each start part is compared only with the matching part of MaxStartTime. A minute
			// above MaxStartTime.Minute is therefore cut even when the hour is well below the
			// maximum hour.
			updStartMin.Value = updStartMin.Value > AppUtil.MaxStartTime.Minute?
								AppUtil.MaxStartTime.Minute:updStartMin.Value;
			updStartSec.Value = updStartSec.Value > AppUtil.MaxStartTime.Second?
								AppUtil.MaxStartTime.Second:updStartSec.Value;

			// An end hour at or above MaxEndTime's hour replaces the whole end time with
			// MaxEndTime.
			if(updEndHr.Value >= AppUtil.MaxEndTime.Hour)
			{
				updEndHr.Value = AppUtil.MaxEndTime.Hour;					
				updEndMin.Value = AppUtil.MaxEndTime.Minute;
				updEndSec.Value = AppUtil.MaxEndTime.Second;
			}
			else
			{
				// Below the maximum hour, end minutes and seconds are capped by MaxStartTime's
				// minute and second, not MaxEndTime's.
				updEndMin.Value = updEndMin.Value > AppUtil.MaxStartTime.Minute?
								AppUtil.MaxStartTime.Minute:updEndMin.Value;
				updEndSec.Value = updEndSec.Value > AppUtil.MaxStartTime.Second?
								AppUtil.MaxStartTime.Second:updEndSec.Value;
			}


			// "{0:00}" pads each part to two digits, so 1, 2, 3 is stored as "01:02:03".
			_startTime = string.Format("{0:00}:{1:00}:{2:00}", updStartHr.Value,
				updStartMin.Value, updStartSec.Value);

			// In replay-count mode the end time is left here and recomputed further down.
			if (optEndTime.Checked)
			{
				_endTime = string.Format("{0:00}:{1:00}:{2:00}", updEndHr.Value,
					updEndMin.Value, updEndSec.Value);
			}

			// The activation stored is the combo's displayed text, the same text Load writes back
			// into the combo.
			_activation = cboActivationNo.Text;
			// The relay test here uses the literal prefix "RELAY". Load and GetAllMakeNumbers use
			// AppUtil.ActivationMake.
			if (_activation.StartsWith("RELAY")) 
			{
				_replayCount = "0";
				_volume = "0";
			} 
			else 
			{
				_replayCount = numReplayCount.Value.ToString();
				_volume = numVolume.Value.ToString();
			}

			// Only one of end time and replay count is stored; _storeEndTime records which mode
			// was saved, in the form Load expects. In replay mode the end time shown is the one the
			// replays give, as when the pattern is loaded.
			if ( optReplayCnt.Checked )
			{
				// Written as "False" so that Load's comparison with "False" restores replay-count
				// mode.
				_storeEndTime = false.ToString();
				bool hasEndTime = true;
				// An activation without the chime prefix keeps an empty end time.
				_endTime = string.Empty;
				if (_activation.StartsWith(AppUtil.ActivationChime))
					_endTime = PatternCreation.CalculateEndTime(PatternClock.Convert(_startTime), _activation.Substring(AppUtil.ActivationChime.Length), System.Convert.ToInt32(_replayCount), ref hasEndTime).GetString();
			}
			else
			{
				// In end-time mode the replay count is cleared, so only the end time is stored.
				_storeEndTime = true.ToString();
				_replayCount = string.Empty;
			}
		}

		// input validation
		private bool Valid()
		{

			// Both clocks are built from the spinners as they stand, before any of the clamping
			// that UpdateMemValues does.
			PatternClock sTime = new PatternClock((int)updStartHr.Value,
				(int)updStartMin.Value,
				(int)updStartSec.Value
				);

			PatternClock eTime = new PatternClock((int)updEndHr.Value, 
				(int)updEndMin.Value, 
				(int)updEndSec.Value);

			// check to see whether the start time exceeds the maximum start time
			if (sTime > AppUtil.MaxStartTime)
			{
				MessageBox.Show( AppUtil.GetMessage("ERR_PATTERN_INVALID_STARTTIME"), 
					AppUtil.ApplicationName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				return false;
			}
			// check to see whether the end time crosses the maximum end time
			else if (optEndTime.Checked && eTime > AppUtil.MaxEndTime)
			{
				MessageBox.Show( AppUtil.GetMessage("ERR_PATTERN_INVALID_ENDTIME"), 
					AppUtil.ApplicationName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				return false;
			}
			else if (optEndTime.Checked && sTime >= eTime)
			{
				MessageBox.Show(	AppUtil.GetMessage("ERR_PATTERN_STARTTIME_GT_ENDTIME"), 
									AppUtil.ApplicationName, 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Error);
				return false;
			}

			if ( optChime.Checked )
			{
                if(optReplayCnt.Checked)
                {
				  // Valid raises a replay count of 1 or less to 1 before saving, so it also
				  // changes the form.
				  if((int)numReplayCount.Value <= 1) // has to be act as an impulse
					numReplayCount.Value = 1;
                }

				// A volume of zero or less becomes 0. Any other value is truncated to a whole
				// number.
				if((int)numVolume.Value <= 0)
					numVolume.Value = 0;
				else
					numVolume.Value = (int)numVolume.Value;
			}

			// The relay span check runs after the chime adjustments. Since relay mode forces end
			// time, the end spinners always hold a value here.
			if (optRelay.Checked)
			{
				// Both times are converted to whole seconds. For example, 00:01:00 to 00:01:01
				// gives 61 - 60 = 1, which is rejected, so a relay step must span at least 2
				// seconds.
				int endTimeSec = (int)((eTime.Hour * OneHourSec) + (eTime.Minute * OneMinSec) + (eTime.Second));
				int startTimeSec = (int)((sTime.Hour * OneHourSec) + (sTime.Minute * OneMinSec) + (sTime.Second));
				int diffTimeSec = endTimeSec - startTimeSec;
				if (diffTimeSec <= 1)
				{
					MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_RELAY_INTERVAL_EQ_1"), 
									AppUtil.ApplicationName, 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Error);
					return false;
				}
			}
			// Reached only when every check passed. The chime adjustments above have already been
			// written to the spinners.
			return true;
		}

		// retrieve all the chimes in the chimes list
		private void GetAllChimeNumbers()
		{
			// The entry under key " " holds the chime count; the key list holds that key and one
			// key for each chime.
			string countStr = _chimesLst.ChimesList.GetValue(" ", " ");

			// A missing count leaves the combo as optChime's handler left it, cleared.
			if ( countStr == null ) 
				return;

			// A count that is not a decimal number throws from here. Nothing in this method
			// catches it.
			int cnt = System.Convert.ToInt32(countStr, 10);

			string[] keys = _chimesLst.ChimesList.GetKeys(" ");

			if ( keys == null ) 
				return;

			// Reads indexes 0 through cnt, so the key list must hold at least cnt + 1 entries. For
			// example, a count of 3 with four keys reads all four, skips the blank key, and adds
			// three chimes.
			for(int i = 0;i<=cnt;i++)
			{
				if(keys[i]!=null && keys[i]!=" ")
				{
					cboActivationNo.Items.Add(keys[i]); 
				}
			}
		}

		// populate the Activations combo box with all the relays
		private void GetAllMakeNumbers()
		{
			// Cleared here, so calling this again never duplicates the relay entries.
			cboActivationNo.Items.Clear();

			// Relay numbers start at 1, not 0. With the prefix and i = 1 the first entry is the
			// prefix followed by "1".
			for ( int i = 1; i <= AppUtil.T600MaxRelays; i++ ) 
			{
				// Relay entries are ActivationMake followed by 1 up to T600MaxRelays. Load relies
				// on this prefix to tell a relay from a chime.
				cboActivationNo.Items.Add(string.Format("{0}{1}", AppUtil.ActivationMake, i));
			}
		}

		//compare two string time function
		private bool isEquals(string timestringa, string timestringb)
		{
			// Splitting on ':' produces one part per colon plus one.
			string[] timestringSetA = timestringa.Split(':');
			string[] timestringSetB = timestringb.Split(':');

			// Both strings must split into exactly three parts; any other shape counts as
			// different. A part that is not a number throws from int.Parse.
			if(timestringSetA.Length == 3 & timestringSetB.Length ==3)
			{
				for(int i = 0; i < 3; i++)
				{
					// Each part is parsed as an integer, so leading zeros and surrounding spaces
					// do not affect the comparison.
					int s1 = int.Parse(timestringSetA[i]);
					int s2 = int.Parse(timestringSetB[i]);

					if(s1 != s2)
					{
						return false;
					}
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false only for a new step whose start time, or end time in end-time mode,
		/// matches the grid row and whose activation text is also the same. Otherwise it returns
		/// true and the edit is accepted.
		/// </summary>
		private bool IsRawData()
		{
			string st = null;
			string et = null;
			string sa = null;
			string sa_edit = null;

			// Existing steps are never compared with the grid.
			if(!_newStep)
				return true;

			// Step "1" is exempt. Because this is a string comparison, "01" does not count as step
			// 1.
			if(StepNo.Equals("1"))
				return true;

			// Row StepNo - 1 of the grid passed to the constructor is read. New steps therefore
			// need the grid constructor, and StepNo must parse as an integer.
			st = owenerGrid[int.Parse(StepNo)-1, 1].DisplayText;
			et = owenerGrid[int.Parse(StepNo)-1, 2].DisplayText;
			sa = owenerGrid[int.Parse(StepNo)-1, 3].DisplayText;
			sa_edit = cboActivationNo.Text;
		   
			// Formatted the same way UpdateMemValues stores start times, for the comparison with
			// the grid text.
			string st_edit = string.Format("{0:00}:{1:00}:{2:00}", updStartHr.Value,
				updStartMin.Value, updStartSec.Value);

			// isEquals compares the parts as numbers, so "1:2:3" matches "01:02:03". A match of
			// start time with the same activation means the step is treated as unchanged.
			if(isEquals(st,st_edit) && sa_edit.Equals(sa))
				return false;

			string et_edit = null;

			// The end time is compared only in end-time mode. In replay-count mode only the start
			// time and activation decide.
			if (optEndTime.Checked)
			{
				et_edit = string.Format("{0:00}:{1:00}:{2:00}", updEndHr.Value,
					updEndMin.Value, updEndSec.Value);

				// An empty end time in the grid skips the end comparison, so it can never count as
				// a match.
				if(!(et.Equals(string.Empty)))
					if(isEquals(et,et_edit) && sa_edit.Equals(sa))
						return false;
			}

			return true;
		}
		#endregion

		private void updEndSec_ValueChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Acts only for chime steps. In relay mode the relay handler has already set end-time mode
		/// and its spinners.
		/// </summary>
		private void optEndTime_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( optChime.Checked )
			{
				if ( optEndTime.Checked )
				{
					// Records the chosen mode. optReplayCnt_CheckedChanged clears it again.
					_isEndTimeSelected = true;
					numReplayCount.Value = AppUtil.PatternEndlessReplayCount;
					numReplayCount.Enabled = false;
					EnableEndTime(true);
				}
			}
		}

		/// <summary>
		/// Also runs during Load when StoreEndTime is "False". The loading flag then keeps the
		/// stored count.
		/// </summary>
		private void optReplayCnt_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( optChime.Checked )
			{
				if ( optReplayCnt.Checked )
				{
					numReplayCount.Enabled = true;
					_isEndTimeSelected = false;
					// In replay-count mode the end spinners are disabled. UpdateMemValues then
					// computes the end time from the replays.
					EnableEndTime(false);

					// While loading, the stored replay count has already been applied, so it is
					// not replaced by the default.
					if ( !_isLoading )
					{
						numReplayCount.Value = AppUtil.PatternDefaultReplayCountInt;	
					}
				}
			}
		}

		/// <summary>
		/// Enables or disables all three end spinners together, so they are never partly editable.
		/// </summary>
		private void EnableEndTime ( bool enable )
		{
			updEndHr.Enabled = enable;
			updEndMin.Enabled = enable;
			updEndSec.Enabled = enable;
		}

		private void numReplayCount_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// The sender is updStartHr itself, so both assignments set the same spinner to the cap.
		/// </summary>
		private void updStartHr_Validated(object sender, System.EventArgs e)
		{
			if(updStartHr.Value > AppUtil.MaxStartTime.Hour)
			{
				updStartHr.Value = AppUtil.MaxStartTime.Hour;
				((NumericUpDown)sender).Value = AppUtil.MaxStartTime.Hour;	
			}
		}

		/// <summary>
		/// Runs on Leave, so the cap applies as soon as focus moves away, even when validation does
		/// not run.
		/// </summary>
		private void updStartMin_Validated(object sender, System.EventArgs e)
		{
			if(updStartMin.Value > AppUtil.MaxStartTime.Minute)
			{
				updStartMin.Value = AppUtil.MaxStartTime.Minute;
				((NumericUpDown)sender).Value = AppUtil.MaxStartTime.Minute;
			}
		}

		/// <summary>
		/// The start seconds are first capped to MaxStartTime's second, then in relay mode also
		/// capped to MaxRelayStartTime's second at the last hour and minute.
		/// </summary>
		private void updStartSec_Validated(object sender, System.EventArgs e)
		{
			if(updStartSec.Value > AppUtil.MaxStartTime.Second)
			{
				updStartSec.Value = AppUtil.MaxStartTime.Second;
				((NumericUpDown)sender).Value = AppUtil.MaxStartTime.Second;
			}

            // In relay mode, at MaxStartTime's hour and minute, the start seconds are further
            // capped to MaxRelayStartTime's second.
            if(optRelay.Checked && updStartSec.Value > AppUtil.MaxRelayStartTime.Second
                && updStartMin.Value == AppUtil.MaxStartTime.Minute
                && updStartHr.Value == AppUtil.MaxStartTime.Hour)
            {
                updStartSec.Value = AppUtil.MaxRelayStartTime.Second;
                ((NumericUpDown)sender).Value = AppUtil.MaxRelayStartTime.Second;
            }
		}

		/// <summary>
		/// For example, if MaxEndTime's hour were H, H:00:00 is kept, while H:05:00 becomes
		/// (H-1):05:00.
		/// </summary>
		private void updEndHr_Validated(object sender, System.EventArgs e)
		{
			// If minutes or seconds are non-zero, the hour drops to one below MaxEndTime's hour,
			// so the end time stays below MaxEndTime. With a zero remainder, the maximum hour
			// itself is kept.
			if(updEndHr.Value >= AppUtil.MaxEndTime.Hour)
			{
				if(updEndMin.Value != 0 || updEndSec.Value !=0)
				{
					updEndHr.Value = AppUtil.MaxEndTime.Hour - 1;
					((NumericUpDown)sender).Value = (AppUtil.MaxEndTime.Hour - 1);
				}
				else
				{
					updEndHr.Value = AppUtil.MaxEndTime.Hour;
					((NumericUpDown)sender).Value = AppUtil.MaxEndTime.Hour;
				}
			}
		}

		/// <summary>
		/// Relies on the hour already being final, because this handler reads updEndHr when it
		/// runs. Changing the hour afterwards does not re-check the minutes.
		/// </summary>
		private void updEndMin_Validated(object sender, System.EventArgs e)
		{
			// Minutes above 59 are capped at 59. At the maximum hour, minutes always become
			// MaxEndTime's minute, whatever was typed.
			if(updEndMin.Value > MaxMinuteSecondValue)
			{
				if(updEndHr.Value == AppUtil.MaxEndTime.Hour)
				{
						updEndMin.Value = AppUtil.MaxEndTime.Minute;
						((NumericUpDown)sender).Value = AppUtil.MaxEndTime.Minute;
				}
				else
				{
					updEndMin.Value = MaxMinuteSecondValue;	
					((NumericUpDown)sender).Value = MaxMinuteSecondValue;
				}
			}
			else
				if(updEndHr.Value == AppUtil.MaxEndTime.Hour)
				{
					updEndMin.Value = AppUtil.MaxEndTime.Minute;
					((NumericUpDown)sender).Value = AppUtil.MaxEndTime.Minute;
				}
		}

		/// <summary>
		/// Follows the same rules as the minutes. At MaxEndTime's hour the seconds always become
		/// MaxEndTime's second.
		/// </summary>
		private void updEndSec_Validated(object sender, System.EventArgs e)
		{
			if(updEndSec.Value > MaxMinuteSecondValue)
			{
				if(updEndHr.Value == AppUtil.MaxEndTime.Hour)
				{
						updEndSec.Value = AppUtil.MaxEndTime.Second;
						((NumericUpDown)sender).Value = AppUtil.MaxEndTime.Second;
				}
				else
				{
					updEndSec.Value = MaxMinuteSecondValue;	
					((NumericUpDown)sender).Value = MaxMinuteSecondValue;
				}
			}
			else
				if(updEndHr.Value == AppUtil.MaxEndTime.Hour)
				{
					updEndSec.Value = AppUtil.MaxEndTime.Second;
					((NumericUpDown)sender).Value = AppUtil.MaxEndTime.Second;	
				}

            // In relay mode, at MinRelayEndTime's hour and minute, the end seconds are raised to
            // at least its second.
            if(optRelay.Checked && updEndSec.Value < AppUtil.MinRelayEndTime.Second 
              && updEndMin.Value == AppUtil.MinRelayEndTime.Minute
              && updEndHr.Value == AppUtil.MinRelayEndTime.Hour)
            {
                updEndSec.Value = AppUtil.MinRelayEndTime.Second;
                ((NumericUpDown)sender).Value = AppUtil.MinRelayEndTime.Second;
            }
		}


		/// <summary>
		/// The sender is numVolume, so both lines set the same value.
		/// </summary>
		private void numVolume_Validated(object sender, System.EventArgs e)
		{
			// Volume is capped at 9 when focus leaves, even though the spinner allows up to 99.
			if(numVolume.Value > 9)
			{
				numVolume.Value = 9;
				((NumericUpDown)sender).Value = 9;
			}
		}

		/// <summary>
		/// Checked when focus leaves. Values typed with more digits are already limited by
		/// NUD3_KeyPress.
		/// </summary>
		private void numReplayCount_Validated(object sender, System.EventArgs e)
		{
			// Replay count is capped at 99 when focus leaves, even though the spinner allows up to
			// 999.
			if(numReplayCount.Value > 99)
			{
				numReplayCount.Value = 99;
				((NumericUpDown)sender).Value = 99;
			}
		}


		/// <summary>
		/// Shared by the six time spinners and the replay count. Each key is checked against the
		/// spinner's current value before the key takes effect.
		/// </summary>
		private void NUD3_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{		
				// Backspace always passes through, so a full field can still be edited.
				if(e.KeyChar == 8)// Backspace
				{
					return;
				}
			
				// An empty field is reset to 0 and marked, so the next digit typed replaces the
				// value and is not appended to it.
				if(((NumericUpDown)sender).Text == string.Empty)
				{
					textCnt = 0;
					((NumericUpDown)sender).Value=0;
				}
			
				// Once the value has three digits, further keys are swallowed. This limits typed
				// values to three digits.
				if(((NumericUpDown)sender).Value.ToString().Length == 3)
				{
					// For example, with a value of 123, another digit is swallowed and 123 is
					// remembered.
					validValue =(int)((NumericUpDown)sender).Value;
					e.Handled = true;
				}
				else if(((NumericUpDown)sender).Value.ToString().Length > 3)
				{
					((NumericUpDown)sender).Value=validValue;
					e.Handled = true;
				}
				else if(((NumericUpDown)sender).Value.ToString().Length == 1 && emptyFlag == false && textCnt == 0)
				{
					// The first digit typed replaces the current value instead of being appended
					// to it. emptyFlag and textCnt are shared by every spinner using this handler.
					if ('0' <= e.KeyChar && e.KeyChar <= '9')
					{
						((NumericUpDown)sender).Value = int.Parse(e.KeyChar.ToString());
						((NumericUpDown)sender).Refresh();
						((NumericUpDown)sender).ResetText();
						((NumericUpDown)sender).Select(0,4);
						((NumericUpDown)sender).Value = int.Parse(e.KeyChar.ToString());
					
						emptyFlag = true;
						textCnt = -1;

					}
				}
				else
				{
					emptyFlag = false;
				}
				// Cleared after every key that is not a backspace, so a value remembered by one
				// key is not carried over to the next.
				validValue = -1;	
		}

		/// <summary>
		/// Used by the volume spinner only. A two-digit value such as 12 makes every further key
		/// except backspace be swallowed.
		/// </summary>
		private void NUD2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{		
				if(e.KeyChar == 8)// Backspace
				{
					return;
				}
			
				if(((NumericUpDown)sender).Text == string.Empty)
				{
					textCnt = 0;
					((NumericUpDown)sender).Value=0;
				}
			
				// Same rules as NUD3_KeyPress, with a two-digit limit for the volume field.
				if(((NumericUpDown)sender).Value.ToString().Length == 2)
				{
					validValue =(int)((NumericUpDown)sender).Value;
					e.Handled = true;
				}
				else if(((NumericUpDown)sender).Value.ToString().Length > 2)
				{
					((NumericUpDown)sender).Value=validValue;
					e.Handled = true;
				}
				else if(((NumericUpDown)sender).Value.ToString().Length == 1 && emptyFlag == false && textCnt ==0)
				{
					if ('0' <= e.KeyChar && e.KeyChar <= '9')
					{
						((NumericUpDown)sender).Value = int.Parse(e.KeyChar.ToString());
						((NumericUpDown)sender).Refresh();
						((NumericUpDown)sender).ResetText();
						((NumericUpDown)sender).Select(0,4);
						((NumericUpDown)sender).Value = int.Parse(e.KeyChar.ToString());
					
						emptyFlag = true;
						textCnt = -1;

					}
				}
				else
				{
					emptyFlag = false;
				}
				validValue = -1;	
		}

		/// <summary>
		/// Marks every key as handled, so a spinner using this handler ignores all typed
		/// characters.
		/// </summary>
		private void NUD1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Selecting the text on entry makes the next typed digits replace it.
		/// </summary>
		private void focus_enterd(object sender, System.EventArgs e)
		{
			((NumericUpDown)sender).Select(0,3);
		}
	}
}
