/*
 * Pairs an asset bundle image name with the UI Image that shows it.
 */
using UnityEngine.UI;

namespace Game.Common.MyAvatarImage
{
    /// <summary>
    /// アセットバンドルの画像名と、それを貼るImage
    /// </summary>
    public class AvatarImageData
    {
        public string name;
        public Image image;

        public AvatarImageData(string name, Image image)
        {
            this.name = name;
            this.image = image;
        }
    }
}
