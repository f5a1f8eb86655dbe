/*
 * Computes times as Unix seconds. The device clock is read once at startup and then advanced by
 * Time.realtimeSinceStartup. SetTimeDifferenceSeconds stores an offset to the server clock.
 * GetServerTimeStamp and GetSecondInterval depend on that offset, which is zero until it is set.
 */
using System;
using Game.Common.Data;
using UnityEngine;

namespace Game.Util
{
    /// <summary>
    /// 日時（UNIXタイムスタンプ・秒）の計算
    /// </summary>
    public static class DateTimeUtil
    {
        // サーバー時刻 - 端末時刻（秒）
        private static int timeDifferenceSeconds = 0;

        public static DateTime TimestampToDateTime(this int timestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
        }

        // 起動時の端末時刻（以後は起動からの経過時間で進む）
        private static readonly int startupTimeStamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (int)Time.realtimeSinceStartup;

        public static int GetCurrentLocalTimeStamp()
        {
            // Because this value advances by elapsed real time, changing the device clock after
            // startup does not move it.
            return startupTimeStamp + (int)Time.realtimeSinceStartup;
        }

        /// <summary>
        /// サインイン時のサーバー時刻との差を覚える
        /// </summary>
        public static void SetTimeDifferenceSeconds()
        {
            // Example: a server current_time of 1000 and a local time of 990 give an offset of 10,
            // so GetServerTimeStamp later returns the local time plus 10.
            timeDifferenceSeconds = PlayerDataGetter.GetSystemInfo().current_time - GetCurrentLocalTimeStamp();
        }

        public static int GetServerTimeStamp()
        {
            return GetCurrentLocalTimeStamp() + timeDifferenceSeconds;
        }

        /// <summary>
        /// startからnowまでの経過分数
        /// </summary>
        public static int GetMinuteInterval(int now, int start)
        {
            // Integer division truncates toward zero, so 119 seconds gives 1 minute.
            return (now - start) / 60;
        }

        /// <summary>
        /// 指定時刻までの残り秒数
        /// </summary>
        public static int GetSecondInterval(int endTime)
        {
            return endTime - GetServerTimeStamp();
        }

        /// <summary>
        /// 次の1分（SP回復）までの残り秒数
        /// </summary>
        public static int GetNextTime(int currentTime, int startTime)
        {
            // Example: 130 seconds after start, 130 % 60 = 10, so 50 seconds remain. At an exact
            // minute the result is 60, not 0.
            return 60 - (currentTime - startTime) % 60;
        }

        public static string GetFormatDate(string date)
        {
            return Convert.ToDateTime(date).ToString("yyyy/MM/dd HH:mm");
        }

        /// <summary>
        /// 日付が変わったか
        /// </summary>
        public static bool IsNewDay(DateTime now, DateTime last)
        {
            return now.Date > last.Date;
        }

        /// <summary>
        /// 前回表示した日（DateTime.Now.ToString()）から日付が変わったか
        /// </summary>
        public static bool IsMessageExpire(string lastDate)
        {
            if (string.IsNullOrEmpty(lastDate))
            {
                return true;
            }
            return IsNewDay(DateTime.Now, DateTime.Parse(lastDate));
        }
    }
}
