/*
 * Holds a play list as an INIFile, PlayList, bound to a file name, with the same open, save,
 * save-as, close and refresh cycle as the other file wrappers. CreatePlayListFromPatterns clears
 * PlayList, fills numbered sections 1 to MaxPlayListSections with a default volume read from a
 * setup file and a play key equal to the section number, then saves to the bound name.
 * SetPLVolumeSettings later rewrites the volume of one such section, taking the section number
 * from a fixed position in a play-list string. Errors are rethrown as FileException with localized
 * messages.
 */
using System;
using System.IO;

namespace FileManager
{
    public class PlFile
    {
        
        private string _fileName = "";

        public INIFile PlayList;
  
        public PlFile()
        {
            _fileName = "";
            PlayList = new INIFile();
        }
    
        public PlFile(string fileName)
        {
            _fileName = fileName;
            PlayList = new INIFile();
        }


        // ファイル名を指定して、プレイリストファイルを開く。
        // プレイリストファイルはプレイリストオブジェクトに代入される。
        // ファイル名が指定されていない場合：既存ファイル名が使われる。
        // 既存ファイル名がない場合は、falseリターン
        public bool Open(string fileName)
        {
            string targetFile = "";

            // ファイル名が null の場合は、既存のファイル名で操作を行う。
            if (fileName == null) 
                {
                if (_fileName.Length == 0) {
                    return(false);
                }
                else
                {
                    targetFile = _fileName;
                }
            }
        
            // ファイル名が "" の場合は、既存のファイル名で操作を行う。
            else if (fileName.Length == 0)
            {
                if (_fileName.Length == 0) {
                    return(false);
                }
                else {
                    targetFile = _fileName;
                }
            }
            else
            {
                targetFile = fileName;
            }
            try
            {
                // _fileName changes only after ReadIni succeeds, so a failed open keeps the
                // previous list and name.
                PlayList = INIFile.ReadIni(targetFile);
                _fileName = targetFile;
                return(true);
            }
            catch(Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PL_OPEN_ERR"), ex);
            }
        }
    
        // オブジェクトを保存する
        // ファイル名がブランクの場合は、保存せずにfalseを返す。
        public bool Save()
        {
            // ファイル名の確認
            if (_fileName.Length == 0) 
            {
                return(false);
            }
            
            // プレイリストの保存
            try
            {
                return(INIFile.WriteIni(PlayList, _fileName));
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PL_SAVE_ERR"), ex);
            }
        }

        // オブジェクトを指定した名前で保存する
        public bool SaveAs(string fileName)
        {
            // ファイル名の確認
            if (fileName == null || fileName.Length == 0) {
                return(false);
            }

            try
            {

            //設定をファイルに保存 (紐付いたファイルが無い場合は新しい名前に直接保存)
            if (_fileName == null || _fileName.Length == 0)
                return (INIFile.WriteIni(PlayList, fileName));
            // The bound file is written first and then copied over the target with overwrite; the
            // object stays bound to the old name.
            if (!INIFile.WriteIni(PlayList, _fileName))
                return (false);
        
            // 確認のためのファイルコピー処理
            FileInfo file = new FileInfo(_fileName);
            file.CopyTo(fileName, true);
            return(true);
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PL_SAVEAS_ERR"), ex);
            }
        }
        
        // プレイリストファイルの音量エントリーを設定する
        public void SetPLVolumeSettings(string pList, string volume)
        {
            // Both arguments must be non-null; volume needs at least three characters and pList at
            // least seven, or Substring throws ArgumentOutOfRangeException, and the two characters
            // at index 5 must be digits or Convert.ToInt32 throws.
            if (pList == null) {
                return;
            }
            if (volume == null) {
                return;
            }

            // 音量は、３文字目の１文字
            string vol = volume.Substring(2,1);

            // PLyyは、６文字目からの２文字
            string plLine = Convert.ToInt32(pList.Substring(5, 2)).ToString();

            // 前の０を取る
            int plNo = int.Parse(plLine);
            // The number is turned back into text without leading zeros, so characters "07" give
            // section "7", matching the unpadded names CreatePlayListFromPatterns makes; the old
            // Volume entry of that section is then deleted before the one-character value is
            // added.
            plLine = plNo.ToString();

            // 以前の設定を削除して、新規の値を追加
            PlayList.DeleteValue(plLine, FileManagerUtil.Volume);

            // プレイリストに音量情報を保存する
            PlayList.AddValue(plLine, FileManagerUtil.Volume, vol);
        }

        // ファイルを閉じる
        public void Close()
        {
            // ファイル名をクリアするだけ
            _fileName = "";
        }

        // ファイルの再ロード
        public bool Refresh()
        {
            return (Open(null));
        }

        // データパターンファイルからプレイリストを作る
        public bool CreatePlayListFromPatterns(string ptnFilename, string setupFilename)
        {
            PatternFile ptnFile = null;
            SetUpFile stpFile = null;

            // 引数のパターンファイルとセットアップファイルのファイル名の存在を確認する
            try
            {
                // Each check returns false before PlayList is touched; a bound name is required
                // because the rebuilt list is written with Save.
                if (ptnFilename == null) { return false; }
                if (ptnFilename.Length == 0) { return false; }

                if (setupFilename == null) { return false; }
                if (setupFilename.Length == 0) { return false; }

                if (_fileName.Length == 0) { return false; }

                // PTNファイル、セットアップファイルがなければfalse;
                if (!System.IO.File.Exists(ptnFilename) || !System.IO.File.Exists(setupFilename))
                {
                    return (false);
                }

                // プレイリストオブジェクトにロードされているカテゴリーを削除する
                string[] values = PlayList.GetCategories();

                // Every existing section is deleted first, so the rebuilt list starts from no
                // sections.
                if (values != null)
                {
                    if (values.Length > 0)
                    {
                        // 全カテゴリー消去
                        for (int i = 0; i < values.Length; i++)
                        {
                            PlayList.DeleteCategory(values[i]);
                        }
                    }
                }
        
                ptnFile = new PatternFile();
                
                // セットアップファイルからデフォルトの音量設定を得る
                stpFile = new SetUpFile();
                stpFile.Open(setupFilename);
                // The setup file's OutputLevel, as text, becomes the volume of every section.
                string defaultLevel = stpFile.OutputLevel.ToString();

                //Nullだったら､空文字をセットする
                if (defaultLevel == null)
                {
                    defaultLevel = "";
                }

                // プレイリストに最大区間数分のセクションを作ってゆく。
                // 区間番号は1からの連番をセットする
                for (int i = 1; i <= FileManagerUtil.MaxPlayListSections; i++)
                {
                    // Example: with MaxPlayListSections at 3 the list gets sections "1", "2" and
                    // "3", each with the default Volume and a PlayKey equal to its own number.
                    PlayList.AddCategory(i.ToString());

                    // 音量をプレイリストファイルにセットする
                    PlayList.AddValue(i.ToString(), FileManagerUtil.Volume, defaultLevel);

                    // プレイキー情報をセットする
                    PlayList.AddValue(i.ToString(), FileManagerUtil.PlPlayKey, i.ToString());
                }
                // The result is that of Save, so false means WriteIni reported a failure on the
                // bound file.
                return (Save());
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PL_CREATE_FROM_PATTERNS_ERR"), ex);
            }
            finally
            {
                // オブジェクトクローズ
                if (stpFile != null) { stpFile.Close(); }
                // The finally block runs on every exit, including the early returns and the
                // rethrown FileException; Close on these objects only clears their names.
                if (ptnFile != null) { ptnFile.Close(); }
            }
        }
    }
}
