/*
 * Wraps a weekly schedule kept in the INIFile Schedule and the file it is bound to. Create first
 * adds a root section with an empty entry for each of the seven weekdays and writes the result,
 * Open and Refresh replace Schedule with what is read from disk, and Save writes back to the bound
 * name. SaveAs writes the bound file and copies it to the new name while staying bound to the old
 * one, and Close only forgets the name. Exceptions from the INI layer come back as FileException
 * with a localized message.
 */
using System;
using System.IO;

namespace FileManager
{
        public class ScheduleFile
        {
            private string _fileName;

            /// <summary>
            /// Public and replaced by each successful Open, so references held elsewhere go stale
            /// after a reload.
            /// </summary>
            public INIFile Schedule;

            public ScheduleFile()
            {
                _fileName = "";
                Schedule = new INIFile();
            }

            public ScheduleFile(string fileName)
            {
                _fileName = fileName;
                Schedule = new INIFile();
            }

            // スケジュールファイルを作成する
            public bool Create(string fileName)
            {
                string targetFile;	// 保存ファイル名

                // ファイル名の存在を確認
                if ((fileName == null) || (fileName.Length == 0)) {
                    // Null or empty names reuse the bound name; with no bound name false is
                    // returned and nothing is written.
                    if (_fileName.Length == 0) {
                        return (false);
                    }
                    else {
                        targetFile = _fileName;
                    }
                }
                else {
                   targetFile = fileName;
                }
            
            
                // The default section is added to the current Schedule before writing, so entries
                // already in the object are written along with it.
                try
                {
                    // デフォールトのスケジュールを作る
                    CreateDefultSchedule();


                    // INIFileの作成
                    if (INIFile.WriteIni(Schedule, targetFile))
                    {
                        _fileName = targetFile;
                        return (true);
                    }
                }
                catch(Exception ex)
                {
                    throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_CREATE_ERR"), ex);
                }

                // Reached only when WriteIni returns false; the bound name is left as it was.
                return(false);
            }
            // スケジュールファイルを開く
            public bool Open(string fileName)
            {
                string targetFile = "";
            
                // ファイル名が null の場合は、既存のファイル名で操作を行う。
                if (fileName == null) {
                    if (_fileName.Length == 0) {
                        return(false);
                    }
                    targetFile = _fileName;
                }

                // ファイル名が "" の場合は、既存のファイル名で操作を行う。
                else if (fileName.Length == 0) {
                    if (_fileName.Length == 0) {
                        return(false);
                    }
                    targetFile = _fileName;
                }
                else {
                    targetFile = fileName;
                }
                try
                {
                    // _fileName is updated only after the read succeeds, so an exception keeps the
                    // previous schedule and name.
                    Schedule = INIFile.ReadIni(targetFile);
                    _fileName = targetFile;
                    return (true);
                }
                catch(Exception ex)
                {
                    throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_OPEN_ERR"), ex);
                }
            }
        
            // スケジュールファイルを保存する
            public bool Save()
            {
                // ファイル名の確認
                if (_fileName.Length == 0) {
                    return(false);


                }
                try
                {
                    return (INIFile.WriteIni(Schedule, _fileName));
                }
                catch(Exception ex)
                {
                    throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_SAVE_ERR"), ex);
                }
            }
            // スケジュールファイルを別名で保存する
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
                        return (INIFile.WriteIni(Schedule, fileName));
                    // The bound file is rewritten first, then copied over the target with
                    // overwrite; _fileName is kept, so later Save calls do not update the copy.
                    if (!INIFile.WriteIni(Schedule, _fileName))
                        return (false);
            
                    // 確認のためのファイルコピー処理
                    FileInfo file = new FileInfo(_fileName);
                    file.CopyTo(fileName, true);
                    return(true);
                }
                catch(Exception ex)
                {
                    throw new FileException(FileManagerUtil.GetMessage("SCHEDULE_SAVEAS_ERR"), ex);
                }
            }

            // スケジュールファイルをクローズする
            public void Close()
            {
                // ファイル名をクリアするだけ...
                _fileName = "";
            }

            // スケジュールファイルを再ロードする
            public bool Refresh()
            {
                // Reloading discards unsaved edits; after Close it returns false because the name
                // is empty.
                return (Open(null));
            }

            // デフォールトのスケジュール作成
            private void CreateDefultSchedule()
            {
                // Each weekday key gets an empty value, so a newly created file already lists all
                // seven days under the root section.
                Schedule.AddCategory(FileManagerUtil.SchdRoot);

                // 各曜日に空の値をセットしておく
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdMon, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdTue, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdWed, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdThu, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdFri, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdSat, "");
                Schedule.AddValue(FileManagerUtil.SchdRoot, FileManagerUtil.SchdSun, "");
            }
        }
}
