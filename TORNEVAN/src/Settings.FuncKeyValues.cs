/*
 * Writes the device options from a grid into the active project's setup file, and keeps four
 * function-key grids consistent with the type chosen in each. SaveDeviceSettings reads column 1 of
 * rows 0–2 of grdDevSettings, matches each cell's text against localized message strings, stores
 * numeric codes on spFile and saves; errors are logged and shown, not thrown. Each
 * SetFuncKeyNValues reads the four check cells in column 0 of its grid and records the chosen type
 * in _type[N-1]. It then clears the cells of the other types, enables only the chosen type's cells
 * and fills empty ones with defaults. The four methods differ only in grid and _type index, so a
 * change to one must be repeated in the others.
 */
using System;
using System.Windows.Forms;
using SourceGrid2;

namespace TORNEVAN
{
	/// <summary>
	/// ユーザー設定ダイアログ表示
	/// </summary>
	public partial class Settings : CommonForm
	{		
		#region 内部処理

		/// <summary>
		/// データを保存します。
		/// </summary>		
		private void SaveDeviceSettings()
		{
			//Begin File Manager
			try{
				// The setup file is fetched again from the active project on every save, so the
				// values go into whichever project is open at that moment.
				spFile = AppUtil.GetActiveProject().GetSetUPFile();

				string chk_blcd;
				string chk_astp;
				string chk_amps;				

				// Position(0, 1) is row 0, column 1; rows 0 to 2 of column 1 hold the backlight,
				// auto-start and sync-time values in that order.
				SourceGrid2.Position pos_blcd = new SourceGrid2.Position(0, 1);
				// If GetValue returns null, ToString throws, and the catch below handles it before
				// Save is reached.
				chk_blcd = grdDevSettings[0, 1].GetValue(pos_blcd).ToString();
				// The match is against localized display text, so the grid must show exactly these
				// message strings; ON gives 0, OFF gives 1, and any other text gives 2.
				if( chk_blcd.Equals(AppUtil.GetMessage("ID_ON"))){
					spFile.LCDBackLightSetting = 0;
				}else if( chk_blcd.Equals(AppUtil.GetMessage("ID_OFF"))){
					spFile.LCDBackLightSetting = 1;
				}else{
					spFile.LCDBackLightSetting = 2;
				}

				SourceGrid2.Position pos_astp = new SourceGrid2.Position(1, 1);
				chk_astp = grdDevSettings[1, 1].GetValue(pos_astp).ToString();
				// Same mapping pattern: CONTINUE gives 0, EXEC gives 1, and anything else gives 2.
				if( chk_astp.Equals(AppUtil.GetMessage("ID_CONTINUE"))){
					spFile.AutoStartSetting = 0;
				}else if( chk_astp.Equals(AppUtil.GetMessage("ID_EXEC"))){
					spFile.AutoStartSetting = 1;
				}else{
					spFile.AutoStartSetting = 2;
				}

				SourceGrid2.Position pos_amps = new SourceGrid2.Position(2, 1);
				chk_amps = grdDevSettings[2, 1].GetValue(pos_amps).ToString();
				// Only 5 and 10 are recognised; any other text leaves AmpSyncTime unchanged,
				// unlike the two settings above, which fall back to 2.
				if( chk_amps.Equals(AppUtil.GetMessage("ID_5SEC"))){
					spFile.AmpSyncTime = 5;
				}else if( chk_amps.Equals(AppUtil.GetMessage("ID_10SEC"))){
					spFile.AmpSyncTime = 10;
				}

				// Save runs only after all three reads succeed; an exception part way skips it,
				// though properties already assigned on spFile keep their new values in memory.
				spFile.Save();
			}catch (Exception ex){
				// The error is written to the log and then shown to the user, and it is not
				// rethrown, so the caller cannot tell that the save failed.
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.FILE, ex);
				ErrorLogger.ErrorLog.Show(ErrorLogger.LogType.FILE,ex);
			}
		}

        /// <summary>
        /// CheckBoxセルマウスボタンが解放された時発生します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント引数</param>
		private void checkBoxValueChanged_MouseUp(object sender, SourceGrid2.PositionMouseEventArgs e)
        {
            try 
			{
			    // The handler returns early when the grid has no focused row or column; any
			    // exception from reading the focus is logged and shown rather than propagated.
			    if (e.Grid.FocusRow == null || e.Grid.FocusColumn == null) 
				{
			    	return;
			    }
			}
			catch (Exception ex) 
			{
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.FILE, ex);
				ErrorLogger.ErrorLog.Show(ErrorLogger.LogType.FILE,ex);
			}
		}
		#endregion 内部処理

		#region 外部公開処理

        /// <summary>
        /// 機能キー１のセルを選ばれた種類に合わせて設定します。
        /// </summary>
	        public void SetFuncKey1Values(){
			// Rows 0 to 3 of column 0 are the check cells for Patterns, Make, Chime and Non; a
			// DisplayText of "True" means checked. The if-chain takes the first checked row, and
			// if none is checked nothing changes, including _type[0].
			string chk_pat = grdFuncKey1[0,0].DisplayText;
			string chk_mak = grdFuncKey1[1,0].DisplayText;
			string chk_chm = grdFuncKey1[2,0].DisplayText;
			string chk_non = grdFuncKey1[3,0].DisplayText;

			if ( "True".Equals(chk_pat) ){
				// _type[0] holds the type for key 1; the other methods use indexes 1 to 3.
				this._type[0] = Patterns;
				// Cells belonging to other types are cleared so their values do not linger after
				// the type changes.
				grdFuncKey1[1, 1].Value = "";
				grdFuncKey1[2, 1].Value = "";
				grdFuncKey1[2, 2].Value = "";
				// The pattern cells change editability only when pattern names exist; with an
				// empty _patNames they keep their current state.
				if( 0 < this._patNames.Length ){
					grdFuncKey1[0, 1].DataModel.EnableEdit = true;
					grdFuncKey1[0, 2].DataModel.EnableEdit = true;
				}
				// Defaults are filled only into empty cells, so a value already chosen survives
				// when the same type is selected again.
				if( grdFuncKey1[0, 1].Value.Equals("")){
					if( 0 < this._patNames.Length ){ //ファイルパス名のつづり
						grdFuncKey1[0, 1].Value = _patNames[0];
					}
					else{
						grdFuncKey1[0, 1].Value = "";
					}
				}
				if( grdFuncKey1[0, 2].Value.Equals("")){
					// An empty mode cell gets the first entry of _patternMode.
					grdFuncKey1[0, 2].Value = _patternMode[0];
				}
				grdFuncKey1[1, 1].DataModel.EnableEdit = false;
				grdFuncKey1[2, 1].DataModel.EnableEdit = false;
				grdFuncKey1[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_mak) ){
				this._type[0] = Make;
				grdFuncKey1[0, 1].Value = "";
				grdFuncKey1[0, 2].Value = "";
				grdFuncKey1[2, 1].Value = "";
				grdFuncKey1[2, 2].Value = "";
				
				grdFuncKey1[1, 1].DataModel.EnableEdit = true;
				if( grdFuncKey1[1, 1].Value.Equals("")){
					// An empty relay cell gets the first relay name; indexing [0] assumes
					// _relayNames is non-empty, which is not checked the way _patNames is.
					grdFuncKey1[1, 1].Value = this._relayNames[0];
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey1[0, 1].DataModel.EnableEdit = false;
					grdFuncKey1[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey1[2, 1].DataModel.EnableEdit = false;
				grdFuncKey1[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_chm) ){
				this._type[0] = Chime;
				grdFuncKey1[0, 1].Value = "";
				grdFuncKey1[0, 2].Value = "";
				grdFuncKey1[1, 1].Value = "";

				grdFuncKey1[2, 1].DataModel.EnableEdit = true;
				grdFuncKey1[2, 2].DataModel.EnableEdit = true;
				if( grdFuncKey1[2, 1].Value.Equals("")){
					grdFuncKey1[2, 1].Value = this._chimeNames[0];
				}
				if( grdFuncKey1[2, 2].Value.Equals("")){
					// The default volume comes from the setup file's OutputLevel: for example 7
					// selects _volumeNames[7], while -1 or 12 fall back to _volumeNames[0]. This
					// requires at least ten volume names.
					int outputLevel = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;
					if( 0 <= outputLevel && outputLevel <= 9 ){
						grdFuncKey1[2, 2].Value = this._volumeNames[outputLevel];
					}else{
						grdFuncKey1[2, 2].Value = this._volumeNames[0];
					}
				}
				// Pattern cells are disabled only when they were ever made editable, that is, when
				// pattern names exist.
				if( 0 < this._patNames.Length ){
					grdFuncKey1[0, 1].DataModel.EnableEdit = false;
					grdFuncKey1[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey1[1, 1].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_non) ){
				// Non clears every value cell and disables all of them, leaving only the type
				// check cells active.
				this._type[0] = Non;
				grdFuncKey1[0, 1].Value = "";
				grdFuncKey1[0, 2].Value = "";
				grdFuncKey1[1, 1].Value = "";
				grdFuncKey1[2, 1].Value = "";
				grdFuncKey1[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey1[0, 1].DataModel.EnableEdit = false;
					grdFuncKey1[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey1[1, 1].DataModel.EnableEdit = false;
				grdFuncKey1[2, 1].DataModel.EnableEdit = false;
				grdFuncKey1[2, 2].DataModel.EnableEdit = false;
			}
		}

		/// <summary>
		/// 機能キー２のセルを選ばれた種類に合わせて設定します。
		/// </summary>
		public void SetFuncKey2Values(){
			// Same logic as SetFuncKey1Values, applied to grdFuncKey2 and recorded in _type[1].
			string chk_pat = grdFuncKey2[0,0].DisplayText;
			string chk_mak = grdFuncKey2[1,0].DisplayText;
			string chk_chm = grdFuncKey2[2,0].DisplayText;
			string chk_non = grdFuncKey2[3,0].DisplayText;

			if ( "True".Equals(chk_pat) ){
				this._type[1] = Patterns;
				grdFuncKey2[1, 1].Value = "";
				grdFuncKey2[2, 1].Value = "";
				grdFuncKey2[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey2[0, 1].DataModel.EnableEdit = true;
					grdFuncKey2[0, 2].DataModel.EnableEdit = true;
				}
				// As for key 1, an empty pattern cell gets the first pattern name, or stays empty
				// when there are none.
				if( grdFuncKey2[0, 1].Value.Equals("")){
					if( 0 < this._patNames.Length ){ //ファイルパス名のつづり
						grdFuncKey2[0, 1].Value = this._patNames[0];
					}
					else{
						grdFuncKey2[0, 1].Value = "";
					}
				}
				if( grdFuncKey2[0, 2].Value.Equals("")){
					grdFuncKey2[0, 2].Value = this._patternMode[0];
				}
				grdFuncKey2[1, 1].DataModel.EnableEdit = false;
				grdFuncKey2[2, 1].DataModel.EnableEdit = false;
				grdFuncKey2[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_mak) ){
				this._type[1] = Make;
				grdFuncKey2[0, 1].Value = "";
				grdFuncKey2[0, 2].Value = "";
				grdFuncKey2[2, 1].Value = "";
				grdFuncKey2[2, 2].Value = "";
				
				grdFuncKey2[1, 1].DataModel.EnableEdit = true;
				if( grdFuncKey2[1, 1].Value.Equals("")){
					// This assumes _relayNames has at least one entry.
					grdFuncKey2[1, 1].Value = this._relayNames[0];
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey2[0, 1].DataModel.EnableEdit = false;
					grdFuncKey2[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey2[2, 1].DataModel.EnableEdit = false;
				grdFuncKey2[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_chm) ){
				this._type[1] = Chime;
				grdFuncKey2[0, 1].Value = "";
				grdFuncKey2[0, 2].Value = "";
				grdFuncKey2[1, 1].Value = "";

				grdFuncKey2[2, 1].DataModel.EnableEdit = true;
				grdFuncKey2[2, 2].DataModel.EnableEdit = true;
				if( grdFuncKey2[2, 1].Value.Equals("")){
					grdFuncKey2[2, 1].Value = this._chimeNames[0];
				}
				if( grdFuncKey2[2, 2].Value.Equals("")){
					// The OutputLevel lookup has the same 0–9 range check and fallback to
					// _volumeNames[0] as key 1.
					int outputLevel = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;
					if( 0 <= outputLevel && outputLevel <= 9 ){
						grdFuncKey2[2, 2].Value = this._volumeNames[outputLevel];
					}else{
						grdFuncKey2[2, 2].Value = this._volumeNames[0];
					}
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey2[0, 1].DataModel.EnableEdit = false;
					grdFuncKey2[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey2[1, 1].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_non) ){
				// Clears and disables every value cell of key 2.
				this._type[1] = Non;
				grdFuncKey2[0, 1].Value = "";
				grdFuncKey2[0, 2].Value = "";
				grdFuncKey2[1, 1].Value = "";
				grdFuncKey2[2, 1].Value = "";
				grdFuncKey2[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey2[0, 1].DataModel.EnableEdit = false;
					grdFuncKey2[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey2[1, 1].DataModel.EnableEdit = false;
				grdFuncKey2[2, 1].DataModel.EnableEdit = false;
				grdFuncKey2[2, 2].DataModel.EnableEdit = false;
			}
		}

		/// <summary>
		/// 機能キー３のセルを選ばれた種類に合わせて設定します。
		/// </summary>
		public void SetFuncKey3Values(){
			// Same logic as SetFuncKey1Values, applied to grdFuncKey3 and recorded in _type[2].
			string chk_pat = grdFuncKey3[0,0].DisplayText;
			string chk_mak = grdFuncKey3[1,0].DisplayText;
			string chk_chm = grdFuncKey3[2,0].DisplayText;
			string chk_non = grdFuncKey3[3,0].DisplayText;
			if ( "True".Equals(chk_pat) ){
				this._type[2] = Patterns;
				grdFuncKey3[1, 1].Value = "";
				grdFuncKey3[2, 1].Value = "";
				grdFuncKey3[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey3[0, 1].DataModel.EnableEdit = true;
					grdFuncKey3[0, 2].DataModel.EnableEdit = true;
				}
				// An empty pattern cell is filled from _patNames[0] only when pattern names exist.
				if( grdFuncKey3[0, 1].Value.Equals("")){
					if( 0 < this._patNames.Length ){ //ファイルパス名のつづり
						grdFuncKey3[0, 1].Value = _patNames[0];
					}
					else{
						grdFuncKey3[0, 1].Value = "";
					}
				}
				if( grdFuncKey3[0, 2].Value.Equals("")){
					grdFuncKey3[0, 2].Value = _patternMode[0];
				}
				grdFuncKey3[1, 1].DataModel.EnableEdit = false;
				grdFuncKey3[2, 1].DataModel.EnableEdit = false;
				grdFuncKey3[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_mak) ){
				this._type[2] = Make;
				grdFuncKey3[0, 1].Value = "";
				grdFuncKey3[0, 2].Value = "";
				grdFuncKey3[2, 1].Value = "";
				grdFuncKey3[2, 2].Value = "";
				
				grdFuncKey3[1, 1].DataModel.EnableEdit = true;
				if( grdFuncKey3[1, 1].Value.Equals("")){
					// The relay default assumes _relayNames has at least one entry.
					grdFuncKey3[1, 1].Value = this._relayNames[0];
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey3[0, 1].DataModel.EnableEdit = false;
					grdFuncKey3[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey3[2, 1].DataModel.EnableEdit = false;
				grdFuncKey3[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_chm) ){
				this._type[2] = Chime;
				grdFuncKey3[0, 1].Value = "";
				grdFuncKey3[0, 2].Value = "";
				grdFuncKey3[1, 1].Value = "";

				grdFuncKey3[2, 1].DataModel.EnableEdit = true;
				grdFuncKey3[2, 2].DataModel.EnableEdit = true;
				if( grdFuncKey3[2, 1].Value.Equals("")){
					grdFuncKey3[2, 1].Value = this._chimeNames[0];
				}
				if( grdFuncKey3[2, 2].Value.Equals("")){
					// Out-of-range output levels fall back to the first volume name, as in the
					// other keys.
					int outputLevel = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;
					if( 0 <= outputLevel && outputLevel <= 9 ){
						grdFuncKey3[2, 2].Value = this._volumeNames[outputLevel];
					}else{
						grdFuncKey3[2, 2].Value = this._volumeNames[0];
					}
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey3[0, 1].DataModel.EnableEdit = false;
					grdFuncKey3[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey3[1, 1].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_non) ){
				// Clears and disables every value cell of key 3.
				this._type[2] = Non;
				grdFuncKey3[0, 1].Value = "";
				grdFuncKey3[0, 2].Value = "";
				grdFuncKey3[1, 1].Value = "";
				grdFuncKey3[2, 1].Value = "";
				grdFuncKey3[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey3[0, 1].DataModel.EnableEdit = false;
					grdFuncKey3[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey3[1, 1].DataModel.EnableEdit = false;
				grdFuncKey3[2, 1].DataModel.EnableEdit = false;
				grdFuncKey3[2, 2].DataModel.EnableEdit = false;
			}
		}

        /// <summary>
        /// 機能キー４のセルを選ばれた種類に合わせて設定します。
        /// </summary>
	        public void SetFuncKey4Values(){
			// Same logic as SetFuncKey1Values, applied to grdFuncKey4 and recorded in _type[3].
			string chk_pat = grdFuncKey4[0,0].DisplayText;
			string chk_mak = grdFuncKey4[1,0].DisplayText;
			string chk_chm = grdFuncKey4[2,0].DisplayText;
			string chk_non = grdFuncKey4[3,0].DisplayText;

			if ( "True".Equals(chk_pat) ){
				this._type[3] = Patterns;
				grdFuncKey4[1, 1].Value = "";
				grdFuncKey4[2, 1].Value = "";
				grdFuncKey4[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey4[0, 1].DataModel.EnableEdit = true;
					grdFuncKey4[0, 2].DataModel.EnableEdit = true;
				}
				// An empty pattern cell is filled from _patNames[0] only when pattern names exist.
				if( grdFuncKey4[0, 1].Value.Equals("")){
					if( 0 < this._patNames.Length ){ //ファイルパス名のつづり
						grdFuncKey4[0, 1].Value = _patNames[0];
					}
					else{
						grdFuncKey4[0, 1].Value = "";
					}
				}
				if( grdFuncKey4[0, 2].Value.Equals("")){
					grdFuncKey4[0, 2].Value = _patternMode[0];
				}
				grdFuncKey4[1, 1].DataModel.EnableEdit = false;
				grdFuncKey4[2, 1].DataModel.EnableEdit = false;
				grdFuncKey4[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_mak) ){
				this._type[3] = Make;
				grdFuncKey4[0, 1].Value = "";
				grdFuncKey4[0, 2].Value = "";
				grdFuncKey4[2, 1].Value = "";
				grdFuncKey4[2, 2].Value = "";
				
				grdFuncKey4[1, 1].DataModel.EnableEdit = true;
				if( grdFuncKey4[1, 1].Value.Equals("")){
					// The relay default assumes _relayNames has at least one entry.
					grdFuncKey4[1, 1].Value = this._relayNames[0];
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey4[0, 1].DataModel.EnableEdit = false;
					grdFuncKey4[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey4[2, 1].DataModel.EnableEdit = false;
				grdFuncKey4[2, 2].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_chm) ){
				this._type[3] = Chime;
				grdFuncKey4[0, 1].Value = "";
				grdFuncKey4[0, 2].Value = "";
				grdFuncKey4[1, 1].Value = "";

				grdFuncKey4[2, 1].DataModel.EnableEdit = true;
				grdFuncKey4[2, 2].DataModel.EnableEdit = true;
				if( grdFuncKey4[2, 1].Value.Equals("")){
					grdFuncKey4[2, 1].Value = this._chimeNames[0];
				}
				if( grdFuncKey4[2, 2].Value.Equals("")){
					// OutputLevel 0 to 9 selects the matching volume name; any other value uses
					// _volumeNames[0].
					int outputLevel = AppUtil.GetMainForm().GetActiveProject().GetSetUPFile().OutputLevel;
					if( 0 <= outputLevel && outputLevel <= 9 ){
						grdFuncKey4[2, 2].Value = this._volumeNames[outputLevel];
					}else{
						grdFuncKey4[2, 2].Value = this._volumeNames[0];
					}
				}
				if( 0 < this._patNames.Length ){
					grdFuncKey4[0, 1].DataModel.EnableEdit = false;
					grdFuncKey4[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey4[1, 1].DataModel.EnableEdit = false;
			}else if ( "True".Equals(chk_non) ){
				// Clears and disables every value cell of key 4.
				this._type[3] = Non;
				grdFuncKey4[0, 1].Value = "";
				grdFuncKey4[0, 2].Value = "";
				grdFuncKey4[1, 1].Value = "";
				grdFuncKey4[2, 1].Value = "";
				grdFuncKey4[2, 2].Value = "";
				if( 0 < this._patNames.Length ){
					grdFuncKey4[0, 1].DataModel.EnableEdit = false;
					grdFuncKey4[0, 2].DataModel.EnableEdit = false;
				}
				grdFuncKey4[1, 1].DataModel.EnableEdit = false;
				grdFuncKey4[2, 1].DataModel.EnableEdit = false;
				grdFuncKey4[2, 2].DataModel.EnableEdit = false;
			}
		}
		#endregion 外部公開処理

	}
}
