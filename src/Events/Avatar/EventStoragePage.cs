/*
 * Shows every avatar material the player holds in a grid for the event editor and lets the player
 * sort and sell them. SetData stores the event character and the in-use lists, points
 * playerItemList at BELLocalPlayerData.serialBELPlayerItemList, collects the ids of the other
 * event characters and builds the grid. The have and JP toggles re-sort and rebuild. A long press
 * opens the sell popup, whose callbacks confirm a single-item sale, show the money before and
 * after it, and drop the sold item before rebuilding.
 */
using System.Collections;
using UnityEngine;
using Game.Common;
using UnityEngine.UI;
using Game.Main.Avatar;
using System.Collections.Generic;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Util;
using Game.Common.MasterEntities;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;

namespace Game.Events.Avatar
{
    public class EventStoragePage : GridScroll
    {
        public Toggle haveBtn;
        public Toggle jpBtn;
        public Text package;
        
        //当前tab
        private Toggle currentTab;
        //排序方式
        private SortType sortType;
        //currentEventCharacter
        private BELEventPlayerCharacter eventCharacter;
        //keysAvatarList
        private List<PlayerItem> playerItemList;
        //角色正在使用的avatarList
        private List<PlayerItem> avatarInUsingList;
        /// <summary>
        /// Items in use when editing began; together with avatarInUsingList, this list decides
        /// whether an item may be sold.
        /// </summary>
        private List<PlayerItem> avatarInUsingOriginList;
        //销售物品之前的平米果数
        private int beforeMoney;
        //需要销毁的物品列表
        private List<GameObject> destroyObjects = new List<GameObject>();
        //角色列表
        private List<int> characterList = new List<int>();
        //宽度
        private int itemWidth = 230;
        private int itemSpace = 10;

        private void Start()
        {
            BtnEventRegister();
        }

        public void SetData(BELEventPlayerCharacter eventCharacter, List<PlayerItem> avatarInUsingList, List<PlayerItem> avatarInUsingOriginList)
        {
            this.eventCharacter = eventCharacter;
            this.avatarInUsingList = avatarInUsingList;
            this.avatarInUsingOriginList = avatarInUsingOriginList;
            // Each call resets sortType to Default without touching the toggles.
            sortType = SortType.Default;
            // Assigns the shared list itself, not a copy, so removals from serialBELPlayerItemList
            // show up here until a sort replaces playerItemList.
            playerItemList = BELLocalPlayerData.serialBELPlayerItemList;
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
            GetCharacterListNotCurrent();
            GenerateGrid();
        }

        //GetCharacterListNotCurrent
        private void GetCharacterListNotCurrent()
        {
            // idList only ever holds the current character's id, so the loop adds every other
            // event character in master data. characterList is not cleared, so repeated SetData
            // calls append the ids again.
            List<int> idList = new List<int>();
            idList.Add(eventCharacter.eventCharacter.id);
            foreach (DictionaryEntry de in MasterData.eventCharacterHb)
            {
                MEventCharacter character = de.Value as MEventCharacter;
                if (idList.Contains(character.id))
                {
                    continue;
                }
                characterList.Add(character.id);
            }
        }

        #region handler

        //默认所有按钮
        private void HaveBtnClick(bool valueChanged)
        {
            // Off-events and re-selecting the current button return early.
            if (!valueChanged || currentTab == haveBtn)
            {
                return;
            }
            currentTab = haveBtn;
            DestoryObjects();
            sortType = SortType.CreateTime;
            // Sorting works on whatever list playerItemList holds, which starts out as the shared
            // serial list.
            playerItemList = SortPlayerItemList.SortPlayerItem(playerItemList, sortType, true);
            GenerateGrid();
        }

        //JP按钮
        private void JpBtnClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == jpBtn)
            {
                return;
            }
            currentTab = jpBtn;
            DestoryObjects();
            sortType = SortType.Point;
            playerItemList = SortPlayerItemList.SortPlayerItem(playerItemList, sortType, true);
            GenerateGrid();
        }

        //生成网格
        private void GenerateGrid()
        {
            // Spacing is 10 here, against 230-wide items; both grid components are optional and
            // receive the same list.
            SetArrowBtn(playerItemList.Count, itemWidth, itemSpace, 3);

            ItemControllerEventCardPage itemController = grid.GetComponent<ItemControllerEventCardPage>();
            if (null != itemController)
            {
                itemController.SetData(this, playerItemList, avatarInUsingList, eventCharacter);
            }

            InfiniteScrollDoubleRow infiniteScroll = grid.GetComponent<InfiniteScrollDoubleRow>();
            if (null != infiniteScroll)
            {
                infiniteScroll.SetData(playerItemList);
            }
        }
        
        //物品长按
        public void AvatarMakingThumbPress(AvatarMakingThumb avatarMakingThumb)
        {
            string sellJPTitle = LanguageJP.AVATAR_SELL_TITLE;
            string PrefabPath = "Game/Main/Avatar/Prefab/AvatarSellPopup";

            List<ConfirmButton> buttons = new List<ConfirmButton>();
            buttons.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.CLOSE_BTN));
            GameObject avatarSellDlg = PopupDlgController.Popup(sellJPTitle, PrefabPath, buttons, true);

            AvatarSellPopup avatarSellPopup = avatarSellDlg.GetComponentInChildren<AvatarSellPopup>();
            PlayerItem playerItem = avatarMakingThumb.playerItem;
            //使用中无法售出
            bool canSell = (!avatarInUsingList.Contains(playerItem) && !avatarInUsingOriginList.Contains(playerItem));
            avatarSellPopup.SetData(avatarMakingThumb.playerItem, canSell);
            avatarSellPopup.avatarSellClick = AvatarSellClick;
        }

        //物品销售
        private void AvatarSellClick(PlayerItem playerItem, int num)
        {
            GameObject avatarSaveDlg = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSaveDlg", SceneConstant.UIContainer.transform);
            AvatarSaveConfirm avatarSaveConfirm = avatarSaveDlg.GetComponent<AvatarSaveConfirm>();
            // The quantity passed on is fixed at 1; num is not forwarded.
            avatarSaveConfirm.SetData(playerItem, 1);
            avatarSaveConfirm.AvatarSellConfirm = AvatarSellConfirm;
        }

        //物品销售确定按钮
        private void AvatarSellConfirm(PlayerItem playerItem, int num)
        {
            //销毁前获取之前的数据
            beforeMoney = PlayerDataGetter.GetPlayer().money;
            // A new sell-logic component is added for each confirmation, with its callbacks set
            // before launch.
            BELAvatarMaterialSellLogic avatarMaterialSellLogic = gameObject.AddComponent<BELAvatarMaterialSellLogic>();
            avatarMaterialSellLogic.playerItem = playerItem;
            avatarMaterialSellLogic.num = 1;
            avatarMaterialSellLogic.functionDel = AvatarMaterialSellCallBack;
            avatarMaterialSellLogic.UpdateCallBack = UpdateCallBack;
            avatarMaterialSellLogic.launch = true;
        }

        //Api回调
        private void AvatarMaterialSellCallBack(bool success, object obj)
        {
            // Pairs the balance read now with beforeMoney, stored at confirmation, to build the
            // completion text.
            int afterMoney = PlayerDataGetter.GetPlayer().money;
            string text = string.Format(LanguageJP.AVATAR_SELL_COMPLETE, StringUtils.NumberFormat(beforeMoney), StringUtils.NumberFormat(afterMoney));
            // Closes the confirm and save dialogs by their UIContainer paths before opening the
            // completion popup.
            Destroy(GameObject.Find("UIContainer/ConfirmDlg"));
            Destroy(GameObject.Find("UIContainer/AvatarSaveDlg"));

            string compJPTitle = LanguageJP.AVATAR_SELL_COMPLETE_TITLE;
            string PrefabPath = "Game/Main/Avatar/Prefab/AvatarSellCompletePopup";
            List<ConfirmButton> buttons = new List<ConfirmButton>();
            buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));
            GameObject avatarSellCompDlg = PopupDlgController.Popup(compJPTitle, PrefabPath, buttons, true);
            AvatarSellCompletePopup avatarSellCompletePopup = avatarSellCompDlg.GetComponentInChildren<AvatarSellCompletePopup>();
            avatarSellCompletePopup.SetText(text);
        }

        //数据更新回调
        private void UpdateCallBack(PlayerItem playerItem)
        {
            // Only the shared serial list is edited; playerItemList sees the removal only while it
            // is still that same list object.
            BELLocalPlayerData.serialBELPlayerItemList.Remove(playerItem);
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
            GenerateGrid();
        }

        //按钮注册
        private void BtnEventRegister()
        {
            haveBtn.onValueChanged.AddListener(HaveBtnClick);
            jpBtn.onValueChanged.AddListener(JpBtnClick);
            leftArrow.onClick.AddListener(RightArrowClick);
            rightArrow.onClick.AddListener(LeftArrowClicked);
        }

        //销毁物体
        private void DestoryObjects()
        {
            foreach (GameObject gameObject in destroyObjects)
            {
                Destroy(gameObject);
            }
        }
        #endregion
    }
}
