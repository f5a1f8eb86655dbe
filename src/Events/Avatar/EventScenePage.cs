/*
 * Drives the event avatar grid for one item category (effect, background or logo) and lets the
 * player equip or sell items in it. SetData receives the event character and the shared in-use
 * lists, loads the category's items, restores the tab and sort order kept on the parent
 * EventAvatarEdit, and builds the grid. The tab and sort toggles then reload or reorder
 * playerItemList and rebuild through GenerateGrid. A thumbnail tap edits the character's serial
 * numbers and the in-use list and notifies the parents, while a long press runs a chain of popup,
 * confirmation and sell-logic callbacks that ends by dropping the sold item and rebuilding.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common;
using Game.Main.Avatar;
using Game.Common.Api.Model;
using System.Collections.Generic;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Util;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Common.Api.BusinessEntities;

namespace Game.Events.Avatar
{
    public class EventScenePage : GridScroll
    {
        /// <summary>
        /// Holds the selection, with one serial number and one material per category; 0 and null
        /// mean the slot is empty.
        /// </summary>
        private BELEventPlayerCharacter eventPlayerCharacter;
        //角色正在使用的avatarList
        private List<PlayerItem> avatarInUsingList;
        //原始角色正在使用的avatarList
        private List<PlayerItem> avatarInUsingOriginList;
        //this.avatarList
        private List<PlayerItem> playerItemList;
        private SortType sortType;
        [HideInInspector]
        public ItemType itemType;
        //当前tab
        private Toggle currentTab;
        //销售物品之前的平米果数
        private int beforeMoney;
        
        //活动页面的特殊属性
        private EventAvatarEdit eventAvatarEdit;       
        //需要销毁的物品列表
        private List<GameObject> destroyObjects = new List<GameObject>();
        //宽度
        private int itemWidth = 230;
        private int itemSpace = 16;

        public Toggle effectToggle;
        public Toggle bgToggle;
        public Toggle logoToggle;
        public Toggle haveBtn;
        public Toggle jpBtn;
        public Text package;

        /// <summary>
        /// Listeners are added here, so toggle changes that SetData makes before Start has run
        /// reach no handler.
        /// </summary>
        private void Start()
        {
            BtnEventRegister();
        }

        //按钮注册
        private void BtnEventRegister()
        {
            haveBtn.onValueChanged.AddListener(HaveBtnClick);
            jpBtn.onValueChanged.AddListener(JpBtnClick);
            effectToggle.onValueChanged.AddListener(EffectToggleClick);
            bgToggle.onValueChanged.AddListener(BgToggleClick);
            logoToggle.onValueChanged.AddListener(LogoToggleClick);
            leftArrow.onClick.AddListener(RightArrowClick);
            rightArrow.onClick.AddListener(LeftArrowClicked);
        }

        /// <summary>
        /// Both in-use lists are kept by reference and changed by clicks, so the caller sees every
        /// equip and unequip.
        /// </summary>
        public void SetData(BELEventPlayerCharacter eventPlayerCharacter, List<PlayerItem> avatarInUsingList, List<PlayerItem> avatarInUsingOriginList)
        {
            this.eventPlayerCharacter = eventPlayerCharacter;
            this.avatarInUsingList = avatarInUsingList;
            this.avatarInUsingOriginList = avatarInUsingOriginList;
            //设置无默认判断
            itemType = 0 == itemType ? ItemType.Logo : itemType;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            // Fetched before OpenTabOn because turning a tab toggle on can invoke its handler,
            // which writes itemType back to eventAvatarEdit.
            eventAvatarEdit = GetComponentInParent<EventAvatarEdit>();
            OpenTabOn();
            //来自其他的界面可能有设置排序
            sortType = SortType.Default == eventAvatarEdit.sortType ? SortType.Default : eventAvatarEdit.sortType;
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
            // Marking haveBtn as current first makes HaveBtnClick ignore the isOn change in
            // OpenSortToggle, so the Default and CreateTime cases are not sorted again; the Point
            // case differs from currentTab and can still reach JpBtnClick.
            currentTab = haveBtn;
            GenerateGrid();
            OpenSortToggle();
        }

        //指定特定标签为打开状态
        private void OpenTabOn()
        {
            switch (itemType)
            {
                case ItemType.Effect:
                    effectToggle.isOn = true;
                    break;
                case ItemType.Background:
                    bgToggle.isOn = true;
                    break;
                case ItemType.Logo:
                    logoToggle.isOn = true;
                    break;
            }
        }

        //开启Toogle选中排序,默认所有
        private void OpenSortToggle()
        {
            // Default and CreateTime both map to the have tab; a sort value not listed here leaves
            // the toggles and currentTab unchanged.
            switch (sortType)
            {
                case SortType.Default:
                case SortType.CreateTime:
                    haveBtn.isOn = true;
                    currentTab = haveBtn;
                    break;
                case SortType.Point:
                    jpBtn.isOn = true;
                    currentTab = jpBtn;
                    break;
            }
        }

        #region handler

        //特效Toggle按钮回调
        private void EffectToggleClick(bool valueChanged)
        {
            // The toggle being switched off also fires, with false, and re-selecting the current
            // tab changes nothing, so both cases return early.
            if (!valueChanged || currentTab == effectToggle)
            {
                return;
            }
            itemType = ItemType.Effect;
            // The list is reloaded from BELLocalPlayerData as returned, without applying sortType,
            // and itemType is written back so the parent keeps the chosen tab.
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            eventAvatarEdit.itemType = itemType;
            currentTab = effectToggle;
            GenerateGrid();
        }

        //背景Toggle按钮回调
        private void BgToggleClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == bgToggle)
            {
                return;
            }
            itemType = ItemType.Background;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            eventAvatarEdit.itemType = itemType;
            currentTab = bgToggle;
            GenerateGrid();
        }

        //LogoToggle按钮回调
        private void LogoToggleClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == logoToggle)
            {
                return;
            }
            itemType = ItemType.Logo;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            eventAvatarEdit.itemType = itemType;
            currentTab = logoToggle;
            GenerateGrid();
        }        

        //默认所有按钮
        private void HaveBtnClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == haveBtn)
            {
                return;
            }
            currentTab = haveBtn;
            DestoryObjects();
            // Sorts the list already loaded for the current category rather than reloading it; the
            // order is stored on eventAvatarEdit so that SetData restores it next time.
            sortType = SortType.CreateTime;
            eventAvatarEdit.sortType = sortType;
            playerItemList = SortPlayerItemList.SortPlayerItem(playerItemList, sortType, true);
            GenerateGrid();
        }

        //积分排序按钮
        private void JpBtnClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == jpBtn)
            {
                return;
            }
            currentTab = jpBtn;
            DestoryObjects();
            sortType = SortType.Point;
            eventAvatarEdit.sortType = sortType;
            playerItemList = SortPlayerItemList.SortPlayerItem(playerItemList, sortType, true);
            GenerateGrid();
        }

        //生成网格
        private void GenerateGrid()
        {
            // Arrow state comes from the item count with width 230 and spacing 16. The item
            // controller and the infinite scroll each get the same list, and each is skipped when
            // its component is missing from grid.
            SetArrowBtn(playerItemList.Count, itemWidth, itemSpace, 3);
            ItemControllerEventCardPage itemController = grid.GetComponent<ItemControllerEventCardPage>();
            if (null != itemController)
            {
                itemController.SetData(this, playerItemList, avatarInUsingList, eventPlayerCharacter);
            }

            InfiniteScrollDoubleRow infiniteScroll = grid.GetComponent<InfiniteScrollDoubleRow>();
            if (null != infiniteScroll)
            {
                infiniteScroll.SetData(playerItemList);
            }
        }

        //物品选中
        public void AvatarMakingThumbClick(AvatarMakingThumb avatarMakingThumb)
        {
            PlayerItem playerItem = avatarMakingThumb.playerItem;
            GameObject prevGameObject = null;
            GameObject currentGameObject = null;
            ItemType currentItemType = (ItemType)playerItem.item_type;
            //如果物品已经选中
            if (avatarMakingThumb.canCancel)
            {
                // Unequipping resets the category's slot to 0 and null. The thumbnail is then
                // found by its name, which is built from the material id like every thumbnail
                // under grid, and refreshed.
                switch (currentItemType)
                {
                    case ItemType.Background:
                        eventPlayerCharacter.bgSerialNum = 0;
                        eventPlayerCharacter.backgroundAvatarMaterial = null;
                        break;
                    case ItemType.Effect:
                        eventPlayerCharacter.effectSerialNum = 0;
                        eventPlayerCharacter.effectAvatarMaterial = null;
                        break;
                    case ItemType.Logo:
                        eventPlayerCharacter.logoSerialNum = 0;
                        eventPlayerCharacter.logoAvatarMaterial = null;
                        break;
                }
                avatarInUsingList.Remove(playerItem);
                // 取消后取消界面已选中标志
                currentGameObject = grid.transform.Find("avatarMakingThumb_" + playerItem.m_avatar_material_id).gameObject;
                avatarMakingThumb.canCancel = false;
                currentGameObject.GetComponent<AvatarMakingThumb>().SetData(playerItem, avatarInUsingList);
            }
            else
            {
                // Equipping swaps the slot: the previous thumbnail is looked up by the old serial
                // number before that number is overwritten with the new material id. Example: with
                // logo slot 12 and a tap on item 15, avatarMakingThumb_12 is found, logoSerialNum
                // becomes 15, item 15 is added to avatarInUsingList, and below, 12 is unmarked and
                // removed.
                switch (currentItemType)
                {
                    case ItemType.Background:
                        // 0 is skipped because it marks an empty slot. The Find result is checked
                        // for null, so an absent thumbnail leaves prevGameObject null.
                        if (0 != eventPlayerCharacter.bgSerialNum && null != grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.bgSerialNum))
                        {
                            //serialNum=0不是值,在grid中查询serialNum时,会抛出异常
                            prevGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.bgSerialNum).gameObject;
                        }
                        eventPlayerCharacter.bgSerialNum = playerItem.m_avatar_material_id;
                        break;
                    case ItemType.Effect:
                        if (0 != eventPlayerCharacter.effectSerialNum && null != grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.effectSerialNum))
                        {
                            //serialNum=0不是值,在grid中查询serialNum时,会抛出异常
                            prevGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.effectSerialNum).gameObject;
                        }
                        eventPlayerCharacter.effectSerialNum = playerItem.m_avatar_material_id;
                        break;
                    case ItemType.Logo:
                        if (0 != eventPlayerCharacter.logoSerialNum && null != grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.logoSerialNum))
                        {
                            //serialNum=0不是值,在grid中查询serialNum时,会抛出异常
                            prevGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.logoSerialNum).gameObject;
                        }
                        eventPlayerCharacter.logoSerialNum = playerItem.m_avatar_material_id;
                        break;
                }
                avatarMakingThumb.canCancel = true;
                avatarInUsingList.Add(playerItem);
                avatarMakingThumb.SetData(playerItem, avatarInUsingList);
                // The previous item leaves avatarInUsingList only through its thumbnail, so it is
                // removed only when that child exists under grid.
                if (null != prevGameObject)
                {
                    //解决移动端GC,部分页面无该GameObject
                    AvatarMakingThumb prevAvatarMakingThumb = prevGameObject.GetComponent<AvatarMakingThumb>();
                    prevAvatarMakingThumb.canCancel = false;
                    avatarInUsingList.Remove(prevAvatarMakingThumb.playerItem);
                    prevAvatarMakingThumb.SetData(prevAvatarMakingThumb.playerItem, avatarInUsingList);
                }
            }
            // Sent after all state changes, so a CharacterDecorate method on this object or its
            // ancestors sees the updated eventPlayerCharacter.
            SendMessageUpwards("CharacterDecorate", avatarMakingThumb);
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
            // The num from the popup is not passed on; the confirmation is set up for a quantity
            // of 1.
            avatarSaveConfirm.SetData(playerItem, 1);
            avatarSaveConfirm.AvatarSellConfirm = AvatarSellConfirm;
        }

        //物品销售确定按钮
        private void AvatarSellConfirm(PlayerItem playerItem, int num)
        {
            //销毁前获取之前的数据
            beforeMoney = PlayerDataGetter.GetPlayer().money;
            // Each confirmation adds a new BELAvatarMaterialSellLogic to this GameObject, with
            // both callbacks assigned before launch is set.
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
            // The balance read now is paired with beforeMoney, which was stored at confirmation,
            // so the message shows the money before and after the sale.
            int afterMoney = PlayerDataGetter.GetPlayer().money;
            string text = string.Format(LanguageJP.AVATAR_SELL_COMPLETE, StringUtils.NumberFormat(beforeMoney), StringUtils.NumberFormat(afterMoney));
            // The confirmation and save dialogs are removed by their paths under UIContainer
            // before the completion popup opens.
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
            // The item leaves both the shared serial list and this page's category list, and then
            // the package count and the grid are refreshed from the reduced data.
            BELLocalPlayerData.serialBELPlayerItemList.Remove(playerItem);
            playerItemList.Remove(playerItem);
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
            GenerateGrid();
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
