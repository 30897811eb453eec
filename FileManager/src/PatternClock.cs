/*
 * Holds a time as separate hour, minute and second integers with no range checks, so the hour may
 * run past 23. Convert parses colon-separated text into an instance, and GetString writes the same
 * two-digit form back. Add folds a signed second count into the fields through a total-second
 * value, and BeyondOneDay maps an hour of 24 or more back onto the next day. The operators order
 * times by hour, then minute, then second, and >= and <= reuse > and < plus an exact field match.
 */
using System;

namespace FileManager
{
    // パターン時刻クラス
    public class PatternClock
    {
        // 時
        private int _hour;

        //分
        private int _minute;

        // 秒
        private int _second;


        public int Hour
        {
            get
            {
                return _hour;
            }
            set
            {
                _hour = value;
            }
        }
        public int Minute
        {
            get
            {
                return _minute;
            }
            set
            {
                _minute = value;
            }
        }
        public int Second
        {
            get
            {
                return _second;
            }
            set
            {
                _second = value;
            }
        }

        // デフォールトコンストラクタ：メンバ変数を全て初期化する
        public PatternClock()
        {
            this._hour = 0;
            this._minute = 0;
            this._second = 0;
        }

        // オーバーロードコンストラクタ：メンバ変数に、引数の値をセットする
        public PatternClock(int hr, int mn, int sec)
        {
            this._hour = hr;
            this._minute = mn;
            this._second = sec;
        }

        /// <summary>
        /// Copy constructor; it reads the source through its properties, so a null source throws
        /// NullReferenceException.
        /// </summary>
        public PatternClock(PatternClock obj)
        {
            this._hour = obj.Hour;
            this._minute = obj.Minute;
            this._second = obj.Second;
        }

        // 演算子の多重定義
        // > 演算子：等しい時はfalse
        public static bool operator >(PatternClock first, PatternClock second)
        {
            // 時が大きかったら
            if (first.Hour > second.Hour) {
                // The fields are weighed in order: 10:00:00 > 09:59:59 is settled by the hour
                // alone, while 10:05:00 > 10:04:59 falls through to the minute test.
                return (true);
            } else if ((first.Hour == second.Hour) & (first.Minute > second.Minute)) {
                return (true);
            } else if ((first.Hour == second.Hour) && (first.Minute == second.Minute) && (first.Second > second.Second)) {
                return (true);
            } else {
                return (false);
            }
        }

        // < 演算子：等しい時はfalse
        public static bool operator <(PatternClock first, PatternClock second)
        {
            // 時が小さかったら
            if (first.Hour < second.Hour) {
                return (true);
            } else if ((first.Hour == second.Hour) && (first.Minute < second.Minute)) {
                return (true);
            } else if ((first.Hour == second.Hour) && (first.Minute == second.Minute) && (first.Second < second.Second)) {
                return (true);
            } else {
                return (false);
            }
        }

        // >= 演算子
        public static bool operator >=(PatternClock a, PatternClock b)
        {
            // 時が一番大きい：TRUE
            if (a > b) {
                // A strictly greater time returns here; otherwise only a match of all three fields
                // gives true, so 10:00:00 >= 10:00:00 is true.
                return (true);
            } else if (a.Hour == b.Hour && a.Minute == b.Minute && a.Second == b.Second) {
                return (true);
            } else {
                return (false);
            }
        }

        // <= 演算子
        public static bool operator <=(PatternClock a, PatternClock b)
        {
            // 時が一番小さい：TRUE
            if (a < b) {
                return (true);
            } else if (a.Hour == b.Hour && a.Minute == b.Minute && a.Second == b.Second) {
                return (true);
            } else {
                return (false);
            }
        }

        // 24時間以降かどうかを判断して、以降の場合はその日の時刻を返す
        public PatternClock BeyondOneDay()
        {
            // The result is always a new instance, and this clock's fields are not changed.
            PatternClock tmpClock = new PatternClock();

            // Only one day is removed: 26:10:05 gives 02:10:05, while 48:00:00 gives 24:00:00.
            if (_hour >= 24) {
                tmpClock.Hour = _hour - 24;
                tmpClock.Minute = _minute;
                tmpClock.Second = _second;
            } else {
                // Times under 24 hours yield -1 in all three fields instead of a copy, marking
                // that there is no next-day time.
                tmpClock.Hour = -1;
                tmpClock.Minute = -1;
                tmpClock.Second = -1;
            }
            return (tmpClock);
        }

        // 文字列からパターン時刻クラスに変換する(静的メソッド)
        public static PatternClock Convert(string strTime)
        {
            // A null or empty string yields 00:00:00, since the default constructor zeroes every
            // field.
            PatternClock tmpClock = new PatternClock();

            if (strTime == null) {
                return (tmpClock);
            }
            // 文字列がからだったら終了
            if (strTime.Length > 0) {

                // 時刻文字列は":"区切り
                char[] searchChar = {':'};
                // The text needs at least three parts, as in "07:30:15"; fewer parts make the
                // indexing throw, and non-numeric parts make Int32.Parse throw FormatException.
                // Parts after the third are ignored.
                string[] tmpStr = strTime.Split(searchChar);

                tmpClock.Hour = Int32.Parse(tmpStr[0]);
                tmpClock.Minute = Int32.Parse(tmpStr[1]);
                tmpClock.Second = Int32.Parse(tmpStr[2]);
            }
            return (tmpClock);
        }

        // クラスをもとに文字列を作る
        public string GetString()
        {
            string clockStr;

            // The 00 format pads each field to at least two digits, so 7, 5, 3 becomes "07:05:03",
            // while an hour of 100 stays "100".
            clockStr = String.Format("{0:00}:{1:00}:{2:00}", _hour, _minute, _second);
            return (clockStr);
        }

        // 秒数をパターン時刻クラスに加算する(符号付)
        // 秒数は整数型でわたし、出力はパターン時刻
        public void Add(long seconds)
        {
            // 秒数が0だったら終了
            if (seconds == 0) {
                // Zero leaves the fields untouched; any other amount re-normalises them, so
                // 00:90:00 plus 1 second becomes 01:30:01.
                return;
            }

            // 秒数を足して、一度総秒数にしてしまう
            seconds += _hour * 60 * 60 + _minute * 60 + _second;

            // 時に変換する
            this._hour = (int)(seconds / 3600);

            // Example: 23:30:00 plus 3600 gives 88200 seconds in total, hour 24, remainder 1800,
            // minute 30, second 0, i.e. 24:30:00; the hour is not wrapped at 24.
            long tmp = seconds - (_hour * 3600);

            // 60で割って分を求める
            this._minute = (int)(tmp / 60);

            // 秒はmodしたあまり
            this._second = (int)(tmp - (_minute * 60));
        }

        // オブジェクトの値を左辺のオブジェクトに代入する
        public void Assign(PatternClock objSrc)
        {
            this._hour = objSrc.Hour;
            this._minute = objSrc.Minute;
            this._second = objSrc.Second;

        }

        // 二つのパターン時刻が等しいかどうかを判定する
        public bool EqualTo(PatternClock obj)
        {
            // A null argument returns false rather than throwing, unlike the comparison operators.
            bool result = false;

            if (obj != null) {
                if ((_hour == obj.Hour) && (_minute == obj.Minute) && (_second == obj.Second)) {
                    result = true;
                }
            }
            return (result);
        }
    }
}
