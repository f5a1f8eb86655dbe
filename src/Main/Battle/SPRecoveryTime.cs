/*
 * Shows current SP and the time left until SP is full, measured against the server timestamp.
 */
using System;
using Game.Common.Data;
using Game.Util;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    /// <summary>
    /// SP recovers one point a minute until the time it is full (to_sp_max_at)
    /// </summary>
    public class SPRecoveryTime
    {
        private const int SECONDS_PER_SP = 60;

        public static void RecoveryTime(int toSpMaxAt, Text currentSP, Text remaindTime)
        {
            int maxSp = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
            int seconds = Math.Max(0, toSpMaxAt - DateTimeUtil.GetServerTimeStamp());
            // Each started minute left counts as one missing point: with MAX_SP_VALUE 100 and 125
            // s left, (125 + 59) / 60 = 3, giving 97/100 and 00:02:05.
            int sp = Math.Max(0, maxSp - (seconds + SECONDS_PER_SP - 1) / SECONDS_PER_SP);
            currentSP.text = sp + "/" + maxSp;
            remaindTime.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }
}
