/*
 * Shows a saved album avatar inside container and, when its button is clicked, opens an AvatarDlg
 * with a copy of that picture. CreateAvatarPicture stores the save record and builds the avatar
 * through EventCreateAvatarManager; SnapShotPopup clones the first child of container, turns on
 * the clone's EventAvatarPhoto background and passes the clone with the stored record to the
 * dialog.
 */
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Main.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Events;
using Game.Common.Language;
using Game.DownloadPlugin.Common;
using Game.DownloadPlugin.Download;
using Game.Events.Jacekt;
using UnityEngine.Events;
using Game.Events.Avatar;
using Game.Main.Album;

namespace Game.Events.Jacekt
{
    public class EventAvatarPicture : MonoBehaviour
    {
        public Transform container;//图片载体
        public Button pictureBtn;

        [HideInInspector]
        public int avatarSaveId;

        private PlayerAlbumAvatarSave playerAlbumAvatarSave;

        void Start()
        {
            pictureBtn.onClick.AddListener(SnapShotPopup);
        }


        /// <summary>
        /// Has to run before the button is clicked, because SnapShotPopup reads container's first
        /// child and the stored record.
        /// </summary>
        public void CreateAvatarPicture(PlayerAlbumAvatarSave playerAlbumAvatarSave)
        {
            this.playerAlbumAvatarSave = playerAlbumAvatarSave;

            EventCreateAvatarManager eventCreateAvatarManager = new EventCreateAvatarManager();

            eventCreateAvatarManager.CreateEventAvatar(playerAlbumAvatarSave, true, container.transform);

        }

        private void SnapShotPopup()
        {
            // Cloning leaves the displayed picture unchanged; the background is enabled only on
            // the copy handed to the dialog.
            GameObject singleAvatarImage = Instantiate(container.GetChild(0)).gameObject;

            EventAvatarPhoto eventAvatarPhoto = singleAvatarImage.GetComponent<EventAvatarPhoto>();

            eventAvatarPhoto.ShowAvatarBg(true);

            GameObject avatarDlgObj = GameObjectFactory.Create("Game/Main/Album/Prefab/AvatarDlg", SceneConstant.UIContainer.transform);

            AvatarDlg avatarDlg = avatarDlgObj.GetComponent<AvatarDlg>();

            avatarDlg.Init(playerAlbumAvatarSave, singleAvatarImage);
        }

    }
}
