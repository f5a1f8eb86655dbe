/*
 * Formats an int with commas every three digits, whatever the locale: 1234567 gives "1,234,567".
 */
using System.Globalization;

namespace Game.Util
{
    public static class NumberFormat
    {
        /// <summary>
        /// 3桁ごとにカンマを入れる
        /// </summary>
        public static string NumberThreeSprite(this int num)
        {
            return num.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
