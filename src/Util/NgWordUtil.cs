/*
 * Reports whether the text contains any word from the table's values, stopping at the first match.
 * Keys are ignored.
 */
using System.Collections;
using Game.Common.MasterEntities;

namespace Game.Util
{
    public class NgWordUtil
    {
        /// <summary>
        /// NGワードを含むか
        /// </summary>
        public static bool IsTextNg(string text, Hashtable ngWordHb)
        {
            foreach (DictionaryEntry entry in ngWordHb)
            {
                MNgWordClient ngWord = (MNgWordClient)entry.Value;
                // Empty words are skipped because every string contains the empty string, so one
                // empty entry would flag every text.
                if (!string.IsNullOrEmpty(ngWord.word) && text.Contains(ngWord.word))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
