using System;
using System.Drawing;
using System.Windows.Forms;
using FileManager;
using SourceGrid2;

namespace TORNEVAN
{
	public partial class Settings : CommonForm
	{
		#region Key types and sections
		// The TYPE values of the KEY file.
		private const string Patterns = FileManagerUtil.Patterns;
		private const string Make = FileManagerUtil.Make;
		private const string Chime = FileManagerUtil.Chimes;
		private const string Times = FileManagerUtil.Time;
		private const string Non = FileManagerUtil.None;
		private const string PatStopKey = FileManagerUtil.PatStop;
		private const string RelStopKey = FileManagerUtil.RelayStop;
		private const string ChimeStopKey = FileManagerUtil.ChimeStop;

		// The KEY file sections, the same names that SaveKeySettings writes (_sectionName).
		private const string Func1 = "FUNCTION1";
		private const string Func2 = "FUNCTION2";
		private const string Func3 = "FUNCTION3";
		private const string Func4 = "FUNCTION4";
		private const string Activ1 = "EXT1";
		private const string Activ2 = "EXT2";

		// The volume key of the play-list file.
		private const string _volKey = FileManagerUtil.Volume;

		// The type of each row of a function-key grid and of the two activation-input grids.
		private static readonly string[] _funcKeyTypes = { Patterns, Make, Chime, Non, Times };
		private static readonly string[] _activ1Types = { Patterns, PatStopKey, Make, RelStopKey, Chime, ChimeStopKey, Non };
		private static readonly string[] _activ2Types = { Patterns, PatStopKey, Make, RelStopKey, Chime, ChimeStopKey, Times, Non };
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label7 = new Label();
			this.groupBox1 = new GroupBox();
			this.grdRelayName = new Grid();
			this.groupBox2 = new GroupBox();
			this.grdDevSettings = new Grid();
			this.groupBox3 = new GroupBox();
			this.label1 = new Label();
			this.grdFuncKey1 = new Grid();
			this.label2 = new Label();
			this.grdFuncKey2 = new Grid();
			this.label3 = new Label();
			this.grdFuncKey3 = new Grid();
			this.label4 = new Label();
			this.grdFuncKey4 = new Grid();
			this.groupBox4 = new GroupBox();
			this.label5 = new Label();
			this.grdActivInput1 = new Grid();
			this.label6 = new Label();
			this.grdActivInput2 = new Grid();
			this.SuspendLayout();
			// 
			// label7
			// 
			this.label7.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.label7.Location = new Point(0, 0);
			this.label7.Name = "label7";
			this.label7.Size = new Size(680, 30);
			this.label7.Text = "Settings";
			this.label7.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// groupBox1, grdRelayName
			// 
			this.groupBox1.Location = new Point(10, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(260, 220);
			this.groupBox1.Text = "Relay";
			this.grdRelayName.Location = new Point(10, 20);
			this.grdRelayName.Name = "grdRelayName";
			this.grdRelayName.Size = new Size(240, 190);
			this.groupBox1.Controls.Add(this.grdRelayName);
			// 
			// groupBox2, grdDevSettings
			// 
			this.groupBox2.Location = new Point(280, 40);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(380, 100);
			this.groupBox2.Text = "Device";
			this.grdDevSettings.Location = new Point(10, 20);
			this.grdDevSettings.Name = "grdDevSettings";
			this.grdDevSettings.Size = new Size(360, 70);
			this.groupBox2.Controls.Add(this.grdDevSettings);
			// 
			// groupBox3, function keys 1 to 4
			// 
			this.groupBox3.Location = new Point(10, 270);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(650, 270);
			this.groupBox3.Text = "Function keys";
			AddKeyGrid(this.groupBox3, this.label1, "Function 1", this.grdFuncKey1, "grdFuncKey1", new Point(10, 20), 105);
			AddKeyGrid(this.groupBox3, this.label2, "Function 2", this.grdFuncKey2, "grdFuncKey2", new Point(330, 20), 105);
			AddKeyGrid(this.groupBox3, this.label3, "Function 3", this.grdFuncKey3, "grdFuncKey3", new Point(10, 145), 105);
			AddKeyGrid(this.groupBox3, this.label4, "Function 4", this.grdFuncKey4, "grdFuncKey4", new Point(330, 145), 105);
			// 
			// groupBox4, external inputs 1 and 2
			// 
			this.groupBox4.Location = new Point(10, 550);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new Size(650, 210);
			this.groupBox4.Text = "External inputs";
			AddKeyGrid(this.groupBox4, this.label5, "External input 1", this.grdActivInput1, "grdActivInput1", new Point(10, 20), 145);
			AddKeyGrid(this.groupBox4, this.label6, "External input 2", this.grdActivInput2, "grdActivInput2", new Point(330, 20), 165);
			// 
			// Settings
			// 
			this.AutoScroll = true;
			this.ClientSize = new Size(680, 780);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label7);
			this.Name = "Settings";
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A caption and, under it, a key grid 300 pixels wide.
		/// </summary>
		private static void AddKeyGrid(GroupBox box, Label caption, string text, Grid grid, string name, Point location, int height)
		{
			caption.Location = location;
			caption.Size = new Size(300, 16);
			caption.Text = text;
			grid.Location = new Point(location.X, location.Y + 18);
			grid.Name = name;
			grid.Size = new Size(300, height);
			box.Controls.Add(caption);
			box.Controls.Add(grid);
		}
		#endregion

		#region Grids
		/// <summary>
		/// Switches every grid but the one with this handle off while one of its cells is edited,
		/// and on again afterwards.
		/// </summary>
		internal void EnableOtherGrids(IntPtr handle, bool enable, int unused)
		{
			foreach (Grid grid in new Grid[] { grdRelayName, grdDevSettings, grdFuncKey1, grdFuncKey2, grdFuncKey3, grdFuncKey4, grdActivInput1, grdActivInput2 })
			{
				if (grid.Handle != handle)
					grid.Enabled = enable;
			}
		}

		private void InputLanguageChange(object sender, InputLanguageChangedEventArgs e)
		{
			this.ImeMode = ImeMode.KatakanaHalf;
		}

		/// <summary>
		/// The check boxes of a key grid act as one choice: the clicked one is checked, the
		/// others cleared, and the grid's value cells follow.
		/// </summary>
		private void checkBoxValueChanged_Click(object sender, PositionEventArgs e)
		{
			Grid grid = e.Grid;
			if (grid == null || !grid[e.Position.Row, 0].DataModel.EnableEdit)
				return;
			for (int row = 0; row < grid.RowsCount; row++)
			{
				if (grid[row, 0] is SourceGrid2.Cells.Real.CheckBox)
					grid[row, 0].Value = (row == e.Position.Row);
			}
			if (grid == grdFuncKey1)
				SetFuncKey1Values();
			else if (grid == grdFuncKey2)
				SetFuncKey2Values();
			else if (grid == grdFuncKey3)
				SetFuncKey3Values();
			else if (grid == grdFuncKey4)
				SetFuncKey4Values();
			else if (grid == grdActivInput1)
				SetActivInput1Values();
			else
				SetActivInput2Values();
			SetDirty(true);
			AppUtil.GetMainForm().HasProjectChanged = true;
		}

		public void SetActivInput1Values()
		{
			SetActivInputValues(grdActivInput1, 4, _activ1Types);
		}

		public void SetActivInput2Values()
		{
			SetActivInputValues(grdActivInput2, 5, _activ2Types);
		}

		/// <summary>
		/// The same rules as SetFuncKey1Values for an activation grid: the checked row gives the
		/// slot's type, its value cells become editable with a default when blank, and the value
		/// cells of the other rows are blanked and locked.
		/// </summary>
		private void SetActivInputValues(Grid grid, int slot, string[] types)
		{
			for (int row = 0; row < types.Length; row++)
			{
				bool chosen = "True".Equals(grid[row, 0].DisplayText);
				if (chosen)
					_type[slot] = types[row];
				for (int col = 1; col < 3; col++)
				{
					SourceGrid2.Cells.ICell cell = grid[row, col];
					if (!(cell is SourceGrid2.Cells.Real.ComboBox))
						continue;
					cell.DataModel.EnableEdit = chosen;
					if (!chosen)
						cell.Value = "";
					else if (cell.Value.Equals(""))
						cell.Value = DefaultValue(types[row], col);
				}
			}
		}

		private string DefaultValue(string type, int col)
		{
			if (type == Patterns)
				return (col == 1) ? _patNames[0] : _patternMode[0];
			if (type == Make)
				return _relayNames[0];
			if (col == 1)
				return _chimeNames[0];
			int level = AppUtil.GetActiveProject().GetSetUPFile().OutputLevel;
			return _volumeNames[(level <= 9) ? level : 0];
		}

		public void GetFuncKey1Values()
		{
			GetKeyValues(grdFuncKey1, 0, _funcKeyTypes, 0, 1, 2);
		}

		public void GetFuncKey2Values()
		{
			GetKeyValues(grdFuncKey2, 1, _funcKeyTypes, 0, 1, 2);
		}

		public void GetFuncKey3Values()
		{
			GetKeyValues(grdFuncKey3, 2, _funcKeyTypes, 0, 1, 2);
		}

		public void GetFuncKey4Values()
		{
			GetKeyValues(grdFuncKey4, 3, _funcKeyTypes, 0, 1, 2);
		}

		public void GetActivInput1Values()
		{
			GetKeyValues(grdActivInput1, 4, _activ1Types, 0, 2, 4);
		}

		public void GetActivInput2Values()
		{
			GetKeyValues(grdActivInput2, 5, _activ2Types, 0, 2, 4);
		}

		/// <summary>
		/// Copies a key grid into the slot arrays that SaveKeySettings and SavePLVolumeSettings
		/// write: the type of the checked row, the pattern and its mode, the relay, and for a
		/// chime the chime list and its volume.
		/// </summary>
		private void GetKeyValues(Grid grid, int slot, string[] types, int patternRow, int relayRow, int chimeRow)
		{
			for (int row = 0; row < grid.RowsCount && row < types.Length; row++)
			{
				if (grid[row, 0] != null && "True".Equals(grid[row, 0].DisplayText))
					_type[slot] = types[row];
			}
			_pattern[slot] = grid[patternRow, 1].DisplayText;
			_mode[slot] = grid[patternRow, 2].DisplayText;
			_relay[slot] = grid[relayRow, 1].DisplayText;
			bool chime = (_type[slot] == Chime);
			_playList[slot] = chime ? grid[chimeRow, 1].DisplayText : null;
			_volume[slot] = chime ? grid[chimeRow, 2].DisplayText : null;
		}

		/// <summary>
		/// The pattern file's NOUSE section lists the patterns that no function key or external
		/// input plays.
		/// </summary>
		private void UpdateNoUseSection()
		{
			_patFile.Patterns.DeleteCategory(FileManagerUtil.NoUseSection);
			foreach (string name in _patFile.GetPatternNames())
			{
				bool used = false;
				for (int slot = 0; slot < _type.Length; slot++)
					used |= (_type[slot] == Patterns && _pattern[slot] == name);
				if (!used)
					_patFile.Patterns.AddValue(FileManagerUtil.NoUseSection, name, "");
			}
		}
		#endregion
	}
}
