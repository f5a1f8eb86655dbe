/*
 * Holds the six avatar layer Image references and a background Image whose visibility ShowAvatarBg
 * sets; EventAvatarPicture turns it on for the copy shown in its dialog.
 */
using Game.DownloadPlugin.Common;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.MyAvatarImage;
using Game.DownloadPlugin.Common.Download;
using Game.Main.Avatar;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Events.Avatar
{
    public class EventAvatarPhoto : MonoBehaviour
    {
        //头像六大图片
        public Image bodyImage;
        public Image faceImage;
        public Image makingImage;
        public Image backgroudImage;
        public Image effectImage;
        public Image logoImage;

        public Image avatarBg; //用于遮罩快照那边不需要的图片

        void Start()
        {
        }

        public void Create(AvatarData avatarData)
        {
        }

        public void ShowAvatarBg(bool isShow)
        {
            // Activates or deactivates the whole background GameObject, along with any children it
            // has.
            avatarBg.gameObject.SetActive(isShow);
        }
    }
}
