using System;
using System.Collections;
using System.Windows.Forms;
using FileManager;
using SourceGrid2;
using ErrorLogger;

namespace TORNEVAN
{
	/// <summary>
	/// Base of the schedule screens: the list of the project's patterns with their comments, where
	/// patterns are added, renamed, deleted and opened in the pattern editor.
	/// </summary>
	public class PatternCreation : CommonForm
	{
		#region Data Members
		public static PatternFile AllPatterns;
		public static PlFile Plays;
		public static int TotalPatternSteps;
		/// <summary>
		/// Steps at or after this time run into the next day.
		/// </summary>
		public static readonly PatternClock MaxOneDayClock = new PatternClock(24, 0, 0);
		/// <summary>
		/// Steps of the next day that start at or after this time cannot meet the day before.
		/// </summary>
		public static readonly PatternClock MaxOverlapOnNextDayClock = new PatternClock(12, 0, 0);
		public static readonly PatternClock ZeroClock = new PatternClock(0, 0, 0);
		private const string _commentCategory = "COMMENTS";

		public PatternCommentFile PatternComments;
		protected SourceGrid2.Grid grdPatterns;
		protected System.Windows.Forms.Label lblCaption;
		private PatternsCustomBehavior _patternsBehavior;
		#endregion

		#region Constructor
		public PatternCreation()
		{
			this.grdPatterns = new SourceGrid2.Grid();
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblCaption.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12, System.Drawing.FontStyle.Bold);
			this.lblCaption.AutoSize = true;
			this.lblCaption.Location = new System.Drawing.Point(20, 10);
			this.Controls.Add(this.lblCaption);
			if (AppUtil.GetMainForm() == null || AppUtil.GetActiveProject() == null)
				return;

			Project project = AppUtil.GetActiveProject();
			AllPatterns = project.GetPatternFile();
			Plays = project.GetPlaylistFile();
			PatternComments = project.GetPatternCommentFile();
			TotalPatternSteps = 0;
			foreach (string name in AllPatterns.GetPatternNames())
				TotalPatternSteps += PatternSteps(name);

			_patternsBehavior = new PatternsCustomBehavior(ref this.grdPatterns);
			_patternsBehavior.RefPatternCreation = this;
			this.grdPatterns.ColumnsCount = 3;
			this.grdPatterns.RowsCount = 1;
			this.grdPatterns.FixedRows = 1;
			this.grdPatterns.Selection.SelectionMode = GridSelectionMode.Row;
			this.grdPatterns.GridToolTipActive = true;
			this.grdPatterns[0, (int)PtnGrd.Name] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN"), _patternsBehavior.ColHeaderModel, _patternsBehavior.ColumnBehavior);
			this.grdPatterns[0, (int)PtnGrd.Comment] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_COMMENT"), _patternsBehavior.ColHeaderModel, _patternsBehavior.ColumnBehavior);
			this.grdPatterns[0, (int)PtnGrd.EditLink] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_WS_EDIT"), _patternsBehavior.ColHeaderModel, _patternsBehavior.ColumnBehavior);
			foreach (string name in AllPatterns.GetPatternNames())
			{
				int row = this.grdPatterns.RowsCount;
				_patternsBehavior.CreateBlankRow(row);
				this.grdPatterns[row, (int)PtnGrd.Name].Value = name;
				string comment = PatternComments.CommentLst.GetValue(_commentCategory, name);
				this.grdPatterns[row, (int)PtnGrd.Comment].Value = (comment == null) ? "" : comment;
				ShowToolTip(true, row);
			}
			_patternsBehavior.CreateBlankRow(this.grdPatterns.RowsCount);
		}
		#endregion

		#region Patterns
		private static int PatternSteps(string name)
		{
			int steps = 0;
			string count = AllPatterns.Patterns.GetValue(name, AppUtil.PatternChimePlayNum);
			if (count != null && count.Length > 0)
				steps += Convert.ToInt32(count);
			count = AllPatterns.Patterns.GetValue(name, AppUtil.PatternMakePlayNum);
			if (count != null && count.Length > 0)
				steps += Convert.ToInt32(count);
			return steps;
		}

		public static void DecrementTotalSteps(string patternName)
		{
			TotalPatternSteps -= PatternSteps(patternName);
		}

		[System.Runtime.InteropServices.DllImport("riffmgr.dll", EntryPoint = "GetWAVPlayTime")]
		private static extern int GetWAVPlayTime(string infilename);

		/// <summary>
		/// End of a chime step played replayCount times: the play number names a slot of the
		/// chime list, whose chime is a WAV file of the chime library; its play time is in
		/// thousandths of a second, rounded up to whole seconds. Without such a file the step has
		/// no end time and ends where it starts.
		/// </summary>
		public static PatternClock CalculateEndTime(PatternClock start, string playListNo, int replayCount, ref bool hasEndTime)
		{
			PatternClock end = new PatternClock(start);
			string chime = AppUtil.GetActiveProject().GetChimesListFile().ChimesList.GetValue(" ", string.Format("{0}{1:00}", AppUtil.ActivationChime, Convert.ToInt32(playListNo)));
			string file = System.IO.Path.Combine(AppUtil.GetFolderSettings().ChimeLib, chime + ".wav");
			hasEndTime = chime != null && chime.Trim().Length > 0 && System.IO.File.Exists(file);
			if (hasEndTime)
				end.Add((GetWAVPlayTime(file) + 999) / 1000 * (long)replayCount);
			return end;
		}

		/// <summary>
		/// False for null and for names that are no pattern.
		/// </summary>
		public bool PatternExists(string name)
		{
			return name != null && AllPatterns.GetPatternNames().Contains(name);
		}

		public void PatternNameChanged(string oldName, string newName)
		{
			OnPatternNameChanged(oldName, newName);
		}

		/// <summary>
		/// Called after a pattern was renamed, or deleted (newName empty).
		/// </summary>
		protected virtual void OnPatternNameChanged(string oldName, string newName)
		{
		}

		public void PatternCommentChanged(string name, string comment)
		{
			DirtyForm = true;
		}

		/// <summary>
		/// A row with a pattern gets the edit link; a row whose pattern was deleted becomes blank.
		/// </summary>
		public void ShowToolTip(bool added, int row)
		{
			if (added)
			{
				SourceGrid2.Cells.Real.Link link = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_WS_EDIT"));
				link.Click += new PositionEventHandler(_patternsBehavior.CellLink_Click);
				this.grdPatterns[row, (int)PtnGrd.EditLink] = link;
			}
			else
			{
				this.grdPatterns[row, (int)PtnGrd.EditLink] = new SourceGrid2.Cells.Real.Cell("");
				this.grdPatterns[row, (int)PtnGrd.Comment].Value = "";
			}
			_patternsBehavior.SetProperties(row);
		}

		/// <summary>
		/// Renames (newPtn not empty) or clears every schedule entry that names oldPtn.
		/// </summary>
		protected void DeletePatternReferences(string oldPtn, string newPtn, ref ScheduleFile file)
		{
			foreach (string category in file.Schedule.GetCategories())
			{
				foreach (string key in file.Schedule.GetKeys(category))
				{
					if (file.Schedule.GetValue(category, key) == oldPtn)
						file.Schedule.ModifyValue(category, key, newPtn);
				}
			}
		}

		/// <summary>
		/// True when steps of the earlier day's pattern that run past midnight overlap the steps
		/// of the later day's pattern.
		/// </summary>
		protected bool IsOverlap(string earlierPattern, string laterPattern)
		{
			if (!PatternExists(earlierPattern) || !PatternExists(laterPattern))
				return false;
			using (PatternEdit editor = new PatternEdit())
			{
				ArrayList earlierSteps = new ArrayList();
				ArrayList laterSteps = new ArrayList();
				editor.LoadPattern(earlierPattern, ref earlierSteps, AppUtil.MinStartTime, AppUtil.MaxEndTime, true, SortOnField.StartTime, false);
				editor.LoadPattern(laterPattern, ref laterSteps, AppUtil.MinStartTime, MaxOverlapOnNextDayClock, true, SortOnField.StartTime, false);
				return editor.IsOverlapWithNextPattern(earlierSteps, laterSteps, false);
			}
		}

		public void ShowPatternEdit(string name, string comment)
		{
			ShowPatternEdit(name, comment, "", "", false);
		}

		/// <summary>
		/// Opens the editor on the pattern of a day, with the patterns of the days before and
		/// after it for the overlap check.
		/// </summary>
		public void ShowPatternEdit(string current, string previous, string next)
		{
			string comment = (current == null) ? null : PatternComments.CommentLst.GetValue(_commentCategory, current);
			ShowPatternEdit(current, comment, previous, next, true);
		}

		/// <summary>
		/// The editor saves the steps under the name it opened with; a changed name or comment is
		/// applied here when it returns OK.
		/// </summary>
		private void ShowPatternEdit(string name, string comment, string previous, string next, bool blinkOnLoad)
		{
			name = (name == null) ? "" : name;
			comment = (comment == null) ? "" : comment;
			string newName;
			string newComment;
			using (PatternEdit editor = new PatternEdit())
			{
				editor.Pattern_Name = name;
				editor.Pattern_Comment = comment;
				editor.RefPatternCreation = this;
				editor.BlinkOnLoad = blinkOnLoad;
				editor.PreviousPattern = (previous == null) ? "" : previous;
				editor.NextPattern = (next == null) ? "" : next;
				if (editor.ShowDialog(this) != DialogResult.OK)
					return;
				newName = editor.Pattern_Name;
				newComment = editor.Pattern_Comment;
			}
			if (newName != name && AllPatterns.Patterns.RenameCategory(name, newName))
			{
				PatternComments.CommentLst.RenameKey(_commentCategory, name, newName);
				PatternNameChanged(name, newName);
			}
			if (newComment != comment)
			{
				PatternComments.CommentLst.DeleteValue(_commentCategory, newName);
				PatternComments.CommentLst.AddValue(_commentCategory, newName, newComment);
				PatternCommentChanged(newName, newComment);
			}
			for (int row = 1; row < this.grdPatterns.RowsCount; row++)
			{
				if (this.grdPatterns[row, (int)PtnGrd.Name].DisplayText == name)
				{
					this.grdPatterns[row, (int)PtnGrd.Name].Value = newName;
					this.grdPatterns[row, (int)PtnGrd.Comment].Value = newComment;
				}
			}
			DirtyForm = true;
			AppUtil.GetMainForm().HasProjectChanged = true;
		}
		#endregion

		#region CommonForm
		/// <summary>
		/// Ends an edit in the pattern list by taking the focus from it.
		/// </summary>
		protected void setCurrentFocus()
		{
			this.ActiveControl = null;
		}

		protected void LogMsg(bool showMsg, LogType msgType, string text)
		{
			ErrorLog.Write(msgType, AppUtil.GetMessage(text));
			if (showMsg)
				ErrorLog.Show(msgType, AppUtil.GetMessage(text));
		}

		protected override bool OnIsDirty()
		{
			return DirtyForm || _patternsBehavior.IsDirtyData;
		}

		/// <summary>
		/// Saves the patterns, their comments and the play lists.
		/// </summary>
		protected override bool OnSave()
		{
			if (!AllPatterns.Save() || !PatternComments.Save() || !Plays.Save())
				return false;
			_patternsBehavior.IsDirtyData = false;
			return true;
		}

		/// <summary>
		/// Drops unsaved comment and play-list edits; the screen closes itself.
		/// </summary>
		protected override void OnClose()
		{
			PatternComments.Refresh();
			Plays.Refresh();
		}
		#endregion
	}
}
