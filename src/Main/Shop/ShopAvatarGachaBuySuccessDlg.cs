/*
 * Success dialog after an avatar or gacha purchase, offering a jump to the avatar page or to
 * gacha. Awake looks up the player's current character group and keeps its selected character id.
 * Start wires both buttons and calls the base SetUp. Each handler opens its target page, removes
 * the shop dialog the purchase came from, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.GlobalData;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Util;
using Game.Main.Gacha;
using Game.Common.Sound;

namespace Game.Main.Shop
{
    public class ShopAvatarGachaBuySuccessDlg : BuySuccessDlgCommon
    {
        public Button goToAvatarBtn;
        public Button goToGachaBtn;

        private PlayerCharacterGroup currentPlayerCharacterGroup;
        private BELAvatarBuyInfo avatarBuyInfo;
        private int leftPersonId;

        void Awake()
        {
            #region [PlayerCharacterGroup]

            foreach (KeyValuePair<int, PlayerCharacterGroup> playCharacterGroup in PlayerDataGetter.GetPlayerCharacterGroupDictionary())
            {
                if (playCharacterGroup.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    currentPlayerCharacterGroup = playCharacterGroup.Value;
                }
            }

            #endregion


            // Throws if no group matched the player's current group id in the loop above, since
            // the group is used directly here.
            leftPersonId = currentPlayerCharacterGroup.selected_m_character_id;
        }

        void Start()
        {
            goToAvatarBtn.onClick.AddListener(GoToAvatarClickHandler);
            goToGachaBtn.onClick.AddListener(GoToGachaClickHandler);
            SetUp();
        }

        public void SetAvatarData(BELAvatarBuyInfo avatarInfo)
        {
            avatarBuyInfo = avatarInfo;
        }

        private void GoToAvatarClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);
            // Removes the avatar shop dialog by its scene path, so it does not stay open over the
            // avatar page.
            Destroy(GameObject.Find("UIContainer/ShopAvatarDlg"));
            Destroy(gameObject);
        }

        private void GoToGachaClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            // An already open GachaDetail page has its item count refreshed instead of a new gacha
            // top page being stacked.
            Transform gacha = SceneConstant.sceneContainer.pageContainer.FindChild("GachaDetail");
            if (gacha != null)
            {
                GachaDetail gachaDetail = gacha.GetComponent<GachaDetail>();
                gachaDetail.RefreshGachaItemNum(true);
            }
            else
            {
                StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaTop", SceneConstant.sceneContainer.pageContainer, true);
            }
            // The shop item dialog is removed through the base class helper by its scene path
            // before this dialog closes.
            DestroyObject("UIContainer/ShopItemDlg");
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            goToAvatarBtn.onClick.RemoveListener(GoToAvatarClickHandler);
            goToGachaBtn.onClick.RemoveListener(GoToGachaClickHandler);
        }
    }
}
