/*
 * Manages a pattern list held in the public INIFile Patterns and the file name it is bound to.
 * Create and Save write the list, Open and Refresh replace it with the file's contents, and SaveAs
 * writes a copy elsewhere while staying bound to the current name. GetPatternNames lists the
 * section names of Patterns except the NoUse section. Failures from the INI layer surface as
 * FileException with a localized message, while missing names give false.
 */
using System;
using System.Collections;
using System.IO;

namespace FileManager
{
    /*
     * Create
     *  INIFileを作成し、オブジェクトに代入する
     *  ファイル名が指定されていないときは、既存のファイルに上書き保存する。
     *  既存のファイル名もなければ、falseを返す
     * Open
     *  ファイル名を指定してINIFileを開き、オブジェクトに代入する
     *  ファイル名が指定されていない場合は、既存のファイルを開く。
     *  既存のファイル名がない場合は、falseを返す
     * Save
     *  オブジェクトを保存する
     * SaveAs
     *  オブジェクトをコピーし、新規ファイル名のコピーを作成する
     *  オブジェクトの内容を更新しない。
     * Close
     *  ファイル名をクリアする
     * Refresh
     *  ファイル名を指定してINIFileを開く。既存のファイル名を指定してOpenを行う。
     */
    public class PatternFile
    {
        private string _fileName;

        /// <summary>
        /// Open assigns a new INIFile here, so edits made before an Open or Refresh are lost.
        /// </summary>
        public INIFile Patterns;

        public PatternFile()
        {
            _fileName = "";
            Patterns = new INIFile();
        }

        public PatternFile(string fileName)
        {
            _fileName = fileName;
            Patterns = new INIFile();
        }

        /// <summary>
        /// Unlike the comment and schedule files, no default sections are added here; the list is
        /// written exactly as it stands.
        /// </summary>
        public bool Create(string fileName)
        {
            string targetFile;

            // 作成ファイル名の存在を確認
            if ((fileName == null) || (fileName.Length == 0))
            {
                // Null or empty names fall back to the bound name; a WriteIni result of false
                // leaves the bound name unchanged.
                if (_fileName.Length == 0)
                {
                    return (false);
                }
                else
                {
                    targetFile = _fileName;
                }
            }
            else
            {
                targetFile = fileName;
            }


            // INIFileの作成
            try
            {
                if (INIFile.WriteIni(Patterns, targetFile))
                {
                    _fileName = targetFile;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PATTERN_CREATE_ERR"), ex);
            }
        }

        // INIFileを開き、オブジェクトに代入する
        public bool Open(string fileName)
        {
            string targetFile = "";

            // ファイル名が null の場合は、既存のファイル名で操作を行う。
            if (fileName == null)
            {
                if (_fileName.Length == 0)
                {
                    return (false);
                }
                else
                {
                    targetFile = _fileName;
                }
            }

            // ファイル名が "" の場合は、既存のファイル名で操作を行う。
            else if (fileName.Length == 0)
            {
                if (_fileName.Length == 0)
                {
                    return (false);
                }
                else
                {
                    targetFile = _fileName;
                }
            }
            else
            {
                targetFile = fileName;
            }

            try
            {
                // Binding happens only after the read succeeds, so an exception leaves the old
                // Patterns and name in place.
                Patterns = INIFile.ReadIni(targetFile);
                _fileName = targetFile;
                return (true);
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PATTERN_OPEN_ERR"), ex);
            }

        }

        // オブジェクトを保存する
        public bool Save()
        {
            // ファイル名の確認
            if (_fileName.Length == 0)
            {
                // An unbound object, such as one made with the parameterless constructor and never
                // created or opened, returns false without touching the disk.
                return (false);
            }

            try
            {
                return (INIFile.WriteIni(Patterns, _fileName));
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PATTERN_SAVE_ERR"), ex);
            }

        }

        // オブジェクトを指定した名前で保存する
        public bool SaveAs(string fileName)
        {
            // ファイル名の確認
            if (fileName == null || fileName.Length == 0)
            {
                return (false);
            }
            try
            {
                //設定をファイルに保存 (紐付いたファイルが無い場合は新しい名前に直接保存)
                if (_fileName == null || _fileName.Length == 0)
                    return (INIFile.WriteIni(Patterns, fileName));
                // The current file is saved first and then copied to the new name with overwrite;
                // the object stays bound to its original name, so later saves do not update the
                // copy.
                if (!INIFile.WriteIni(Patterns, _fileName))
                    return (false);

                // 確認のためのファイルコピー処理
                FileInfo file = new FileInfo(_fileName);
                file.CopyTo(fileName, true);
                return (true);
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("PATTERN_SAVEAS_ERR"), ex);
            }
        }

        public void Close()
        {
            // 今回は名前をクリアするだけ...
            _fileName = "";
        }

        public bool Refresh()
        {
            // Rereads the bound file; after Close has cleared the name it returns false.
            return (Open(null));
        }

        // パターン名のカテゴリーリストを取得する
        public ArrayList GetPatternNames()
        {
            // Section names are kept in the order GetCategories returns them.
            string[] sectionText = Patterns.GetCategories();
            ArrayList arList = new ArrayList();

            // Null and empty category arrays both give an empty list, never null.
            if (sectionText == null)
            {
                return (arList);
            }
            if (sectionText.Length == 0)
            {
                return (arList);
            }
    
            // NoUseセクションをスキップしてリストに追加する
            for (int i = 0; i < sectionText.Length; i++)
            {
                // CompareTo returns 0 only for a match, so every section other than the NoUse one
                // is kept; for sections X, the NoUse name and Y, the list holds X and Y.
                if (sectionText[i].CompareTo(FileManagerUtil.NoUseSection) != 0)
                {
                    arList.Add(sectionText[i]);
                }
            }

            return (arList);
        }
    }
}
