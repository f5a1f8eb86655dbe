/*
 * Loads a Sprite from a Resources path. Unity returns null when nothing is found there.
 */
using UnityEngine;

namespace Game.Util
{
    public class PrefabImage
    {
        /// <summary>
        /// Resources内の画像を取得
        /// </summary>
        public static Sprite Get(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
