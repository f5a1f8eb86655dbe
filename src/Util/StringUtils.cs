/*
 * Formats an int with commas in the invariant culture: -1234 gives "-1,234".
 */
using System.Globalization;

namespace Game.Util
{
    public class StringUtils
    {
        /// <summary>
        /// 3桁ごとにカンマを入れる
        /// </summary>
        public static string NumberFormat(int num)
        {
            return num.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
