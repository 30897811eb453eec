/*
 * Keeps comment entries in an in-memory INIFile, CommentLst, bound to a file name held in
 * _fileName. Create adds the COMMENTS section and writes the list, Open replaces the list with
 * what is read from disk, and Save writes it back to the bound name; SaveAs writes a copy under
 * another name without rebinding. Null or empty names fall back to the bound name, and exceptions
 * from the INI layer are rethrown as FileException with a localized message.
 */
using System;
using System.IO;

namespace FileManager
{
    /* コメントファイル
     * コメントを保存する
     * コメントは常に[COMMENTS]セクションに置かれる
     */
    public class PatternCommentFile
    {
        // コメントカテゴリー定義
        private const string CommentCategory = "COMMENTS";

        private string _fileName;

        /// <summary>
        /// Public and replaced as a whole by Open, so references taken before an Open or Refresh
        /// keep pointing to the old list.
        /// </summary>
        public INIFile CommentLst;

        public PatternCommentFile()
        {
            _fileName = "";
            CommentLst = new INIFile();
        }

        public PatternCommentFile(string fileName)
        {
            _fileName = fileName;
            CommentLst = new INIFile();
        }

        private void CreateDefaultComments()
        {
            // Create calls this on the current CommentLst, so entries the list already holds are
            // written together with the section.
            CommentLst.AddCategory(CommentCategory);
        }

        // ファイル名を指定してINIFileを作る
        public bool Create(string fileName)
        {
            string targetFile;

            // 作成ファイル名の存在を確認
            if ((fileName == null) || (fileName.Length == 0))
            {
                // With no name given the bound name is reused; if none is bound either, nothing is
                // written and false is returned.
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

            // The name is bound and true returned only when WriteIni reports success.
            try
            {

                // デフォールトの[COMMENTS]セクションを作成する
                CreateDefaultComments();

                // INIFileの作成
                if (INIFile.WriteIni(CommentLst, targetFile))
                {
                    _fileName = targetFile;
                    return (true);
                }

            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVE_ERR"), ex);
            }
            // Reached when WriteIni returns false; the bound name then stays as it was.
            return (false);

        }

        // INIFileを開き、CommentLstに代入する
        public bool Open(string fileName)
        {
            string targetFile;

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
                // The name is bound only after ReadIni returns, so a failed read keeps both the
                // previous name and the previous list.
                CommentLst = INIFile.ReadIni(targetFile);
                _fileName = targetFile;
                return (true);
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("COMMENT_OPEN_ERR"), ex);
            }
        }

        // オブジェクトを保存する
        public bool Save()
        {
            // ファイル名の確認
            if (_fileName == null || _fileName.Length == 0)
            {
                return (false);
            }
            try
            {
                return ((INIFile.WriteIni(CommentLst, _fileName)));
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVE_ERR"), ex);
            }
        }

        // オブジェクトを指定した名前で保存する
        public bool SaveAs(string fileName)
        {
            // ファイル名の確認
            if (fileName == null || fileName.Length == 0)
            {
                return false;
            }

            try
            {

                //設定をファイルに保存 (紐付いたファイルが無い場合は新しい名前に直接保存)
                if (_fileName == null || _fileName.Length == 0)
                    return (INIFile.WriteIni(CommentLst, fileName));
                // With a bound file, the list is first written there and that file is then copied
                // over the new name, overwriting any existing file; _fileName is not changed, so a
                // later Save still targets the old file.
                if (!INIFile.WriteIni(CommentLst, _fileName))
                    return (false);

                // 確認のためのファイルコピー処理
                FileInfo file = new FileInfo(_fileName);
                file.CopyTo(fileName, true);
                return true;
            }
            catch (Exception ex)
            {
                throw new FileException(FileManagerUtil.GetMessage("COMMENT_SAVEAS_ERR"), ex);
            }
        }

        // ファイルを閉じる
        public void Close()
        {
            // 今回は名前をクリアするだけ...
            _fileName = "";
        }

        // ファイルを再ロードする
        public bool Refresh()
        {
            // Rereads the bound file through Open(null), dropping unsaved changes in CommentLst;
            // after Close it returns false.
            return (Open(null));
        }
    }
}
