/*
 * Drives one selectable opponent entry in a battle list, which can be a regular guest, an event
 * guest or a boss. One of the three setup methods fills the name, the level text, the picture and
 * the background, and stores the matching opponent. Start then wires the button to the one click
 * handler that fits. Each handler clones the picture container and hands the copy, along with the
 * stored opponent, to a delegate the owner assigns beforehand.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Events.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.MyAvatarImage
{
    public class CustomerAvatarImage : MonoBehaviour
    {
        public DelegateConstant.BattleInfo sendBattleInfo; //バトル情報を、バトル準備シーンで作ったものを返す
        public DelegateConstant.EventBattleInfo sendEventBattleInfo; //バトル情報を、バトル準備シーンで作ったものを返す
        /// <summary>
        /// Receives the cloned picture and the boss id on a boss click, so it must be assigned
        /// before the button is pressed.
        /// </summary>
        public DelegateConstant.BattleBossInfo sendAppearedBoss;

        public Button button;

        public Text nameText;
        public Text levelText;

        public Image image;

        public Transform container;

        /// <summary>
        /// 相手のプレイヤー
        /// </summary>
        private GuestPlayer guest;

        /// <summary>
        /// 出すボスのID
        /// </summary>
        private int mBossId;

        private EventGuestPlayer eventGuest;

        void Start()
        {
            // mBossId is non-zero only after SetBossData has run, so that call must come before
            // Start for the boss handler to be wired; otherwise the event flag chooses between the
            // two guest handlers.
            if (mBossId != 0)
            {
                button.onClick.AddListener(BtnBossOnClickHandler);
                return;
            }

            // Check to see if this is an event battle or a regular battle
            if (Game.Events.Avatar.EventInstance.GetInstance().isEvent == false)
            {
                button.onClick.AddListener(BtnOnClickHandler);
            }
            else
            {
                // An event is active
                button.onClick.AddListener(BtnEventBattleClick);
            }
        }

        void OnDestroy()
        {
            button.onClick.RemoveListener(BtnOnClickHandler);
        }
        
        private void BtnEventBattleClick()
        {
            // Instantiate copies the container together with its built picture, so the delegate
            // gets a separate object while this entry keeps its own.
            GameObject avatarPhoto = Instantiate(container.gameObject);
            sendEventBattleInfo(avatarPhoto, eventGuest);
        }

        public void BtnOnClickHandler()
        {
            GameObject avatarPhoto = Instantiate(container.gameObject);
            sendBattleInfo(avatarPhoto, guest);
        }

        public void BtnBossOnClickHandler()
        {
            GameObject avatarPhoto = Instantiate(container.gameObject);
            sendAppearedBoss(avatarPhoto, mBossId);
        }

        public void SetData(AvatarData avatarData, GuestPlayer guest, int i)
        {
            this.guest = guest;

            nameText.text = guest.player_name;
            // Shows the level of the guest's selected character, after the prefix " Lv. ".
            levelText.text = " Lv. " + guest.SelectedPlayerCharacter().level;

            AvatarImage.CreateThumbnail(avatarData, container.gameObject);

            image.sprite = PrefabImage.Get("Game/Main/Battle/Prefab/Image/Battle_bg_normal");
        }

        public void SetData(AvatarData avatarData, EventGuestPlayer eventGuest, int i)
        {
            this.eventGuest = eventGuest;

            nameText.text = eventGuest.player_name;
            // For event guests, the level slot shows the current event's unit name followed by the
            // guest's point total.
            levelText.text = Game.Events.Avatar.EventInstance.GetInstance().GetEvent().unit_name + " " + eventGuest.point;

            // The event picture is built at half scale through isHalfSize.
            EventAvatarImage.Create(avatarData, container, true);

            image.sprite = PrefabImage.Get("Game/Main/Battle/Prefab/Image/Battle_bg_normal");
        }

        public void SetBossData(int appearedBossId, int i)
        {
            mBossId = appearedBossId;

            MBattleBoss bossMaster = MasterData.GetBattleBoss(appearedBossId);
            nameText.text = bossMaster.name;
            levelText.text = string.Empty;
            var bossObject = GameObjectFactory.Create("Game/Main/Battle/Prefab/BossImage", container);
            RectTransform tr = bossObject.GetComponent<RectTransform>();
            // The boss picture is fixed at 225 by 225 whatever the container size, and its sprite
            // loads from the Battle bundle by the boss master's resource name.
            tr.sizeDelta = new Vector2(225, 225);
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Battle.ToString(), bossMaster.image_resource_name, bossObject.GetComponent<Image>());

            // Bosses get the boss background instead of the normal one that both guest variants
            // use.
            image.sprite = PrefabImage.Get("Game/Main/Battle/Prefab/Image/Battle_bg_boss");
        }
    }
}
