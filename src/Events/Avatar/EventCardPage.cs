/*
 * Shows a scrollable grid of the player's avatar materials of one type (body, face or make) for an
 * event character, where a tap equips or unequips an item and a press opens a sell popup. SetData
 * is the entry point: it restores the tab and sort order kept on the parent EventAvatarEdit, loads
 * the item list for that type and builds the grid through the grid's ItemControllerEventCardPage
 * and InfiniteScrollDoubleRow components. The tab and sort toggles, wired up in Start, reload or
 * re-sort playerItemList, rebuild the grid and write the choice back to EventAvatarEdit. A tap
 * changes the serial numbers and materials on the shared BELEventPlayerCharacter and the caller's
 * avatarInUsingList, then sends CharacterDecorate upward. Selling runs from the popup to a confirm
 * dialog, then a sell logic component, then callbacks that show the money change, refresh the
 * capacity text and rebuild the grid.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Main.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Events.Avatar
{
    /// <summary>
    /// Derives from GridScroll, which supplies the grid, leftArrow, rightArrow, SetArrowBtn and the
    /// arrow click handlers used below.
    /// </summary>
    public class EventCardPage : GridScroll
    {
        /// <summary>
        /// Items of the current itemType, used as the grid's data; it is replaced on each type
        /// switch or sort and shrinks when an item is sold.
        /// </summary>
        private List<PlayerItem> playerItemList = new List<PlayerItem>();
        /// <summary>
        /// Items currently worn. This is the caller's list, changed in place by taps, so the caller
        /// sees every equip and unequip; thumbnails also get it to mark the worn items.
        /// </summary>
        private List<PlayerItem> avatarInUsingList;
        /// <summary>
        /// Optional second list of items that, like the worn ones, cannot be sold; null means only
        /// avatarInUsingList is checked.
        /// </summary>
        private List<PlayerItem> avatarInUsingOriginList;
        /// <summary>
        /// Objects that DestoryObjects destroys when the sort order changes.
        /// </summary>
        private List<GameObject> destroyObjects = new List<GameObject>();

        /// <summary>
        /// Shared by the sort toggles and the type toggles: the handler that ran last stores its
        /// toggle here, and each handler returns early when its own toggle is already stored.
        /// </summary>
        private Toggle currentTab;

        /// <summary>
        /// Width and spacing of one grid cell in pixels, passed to SetArrowBtn for paging.
        /// </summary>
        private int itemWidth = 230;
        private int itemSpace = 16;

        private SortType sortType;

        [HideInInspector]
        public ItemType itemType;
        /// <summary>
        /// The character being dressed; taps write its body, face and make serial numbers and
        /// materials.
        /// </summary>
        private BELEventPlayerCharacter eventPlayerCharacter;

        /// <summary>
        /// Player money read just before a sale starts, so the completion message can show the
        /// amounts before and after.
        /// </summary>
        private int beforeMoney;
        /// <summary>
        /// Set to the last tapped item on each tap.
        /// </summary>
        private PlayerItem currentSelectItem;

        private EventAvatarEdit eventAvatarEdit;

        public Toggle bodyToggle;
        public Toggle faceToggle;
        public Toggle makingToggle;

        //ここから所持・図鑑
        public Toggle haveBtn;
        public Toggle jpBtn;

        public Text package;  //  パッケージの容量
        /// <summary>
        /// Shown in place of the capacity panel while the face tab is active.
        /// </summary>
        public Text faceText;
        // Use this for initialization
        private void Start()
        {
            // Registering the listeners here, once, rather than in SetData keeps repeated SetData
            // calls from adding the same handlers again.
            BtnEventRegister();
        }

        public void SetData(BELEventPlayerCharacter eventPlayerCharacter, List<PlayerItem> avatarInUsingList, List<PlayerItem> avatarInUsingOriginList = null)
        {
            // Runs before itemType is reloaded below, so it turns on the toggle for the type held
            // from the previous call, or for the field's initial value on the first call.
            OpenTabOn();

            this.avatarInUsingList = avatarInUsingList;
            this.avatarInUsingOriginList = avatarInUsingOriginList;
            this.eventPlayerCharacter = eventPlayerCharacter;

            // EventAvatarEdit must be on a parent object; it keeps the sort order and item type
            // across openings of this page.
            eventAvatarEdit = GetComponentInParent<EventAvatarEdit>();

            // Both branches yield eventAvatarEdit.sortType, so this copies the stored sort order.
            sortType = ((int)eventAvatarEdit.sortType == (int)SortType.Default) ? SortType.Default : eventAvatarEdit.sortType;
            // None falls back to Body; for example, a first opening with cardItemType None shows
            // body items and turns on the body toggle on the next SetData.
            itemType = ((int)eventAvatarEdit.cardItemType == (int)ItemType.None) ? ItemType.Body : eventAvatarEdit.cardItemType;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);

            // Toggles between the face text and the capacity panel before the capacity text is
            // filled in.
            PackageChoice();
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(),
                PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);

            // The grid is built before the sort toggle is set. Setting isOn in OpenSortToggle,
            // before currentTab is assigned, can raise onValueChanged, in which case the sort
            // handler re-sorts and rebuilds the grid again.
            GenerateGrid();
            OpenSortToggle();
        }

        /// <summary>
        ///  前選択されていたトグルに戻る
        /// </summary>
        private void OpenTabOn()
        {
            switch (itemType)
            {
                case ItemType.Body:
                    bodyToggle.isOn = true;
                    break;
                case ItemType.Face:
                    faceToggle.isOn = true;
                    break;
                case ItemType.Make:
                    makingToggle.isOn = true;
                    break;
                // None or any other type leaves all three toggles as they are.
                default:
                    break;
            }
        }

        /// <summary>
        ///  前選択されていたSotoggleに戻る
        /// </summary>
        private void OpenSortToggle()
        {
            switch (sortType)
            {
                case SortType.Default:
                // Default and CreateTime share the same toggle, so an unset sort shows as sorted
                // by creation time.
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

        /// <summary>
        /// The face tab hides the capacity panel (the parent of package) and shows faceText
        /// instead; body and make do the reverse.
        /// </summary>
        private void PackageChoice()
        {
            if (itemType == ItemType.Face)
            {
                faceText.gameObject.SetActive(true);
                package.transform.parent.gameObject.SetActive(false);

            }
            else
            {
                faceText.gameObject.SetActive(false);
                package.transform.parent.gameObject.SetActive(true);
            }
        }

        private void GenerateGrid()
        {
            // Passes the item count, cell width and spacing so the base class can set up the
            // paging arrows.
            SetArrowBtn(playerItemList.Count, itemWidth, itemSpace, 3);
            // Either component, both or neither may be on grid; each one that is present gets the
            // current list.
            var itemController = grid.GetComponent<ItemControllerEventCardPage>();

            if (itemController != null)
            {
                itemController.SetData(this, playerItemList, avatarInUsingList, eventPlayerCharacter);
            }
            var itemController2 = grid.GetComponent<InfiniteScrollDoubleRow>();

            if (itemController2 != null)
            {
                itemController2.SetData(playerItemList);
            }
        }

        //*********************************************************************
        // 編集画面でアイテムが押された時に呼ばれる
        //********************************************************************

        public void AvatarMakingThumbClick(AvatarMakingThumb avatarMakingThumb)
        {
            bool canCancel = false;
            PlayerItem playerItem = avatarMakingThumb.playerItem;
            currentSelectItem = playerItem;
            ItemType itemType = (ItemType)playerItem.item_type;
            GameObject oldGameObject = null;
            GameObject newGameObject = null;
            // canCancel on the thumbnail means the item is already worn, so a tap unequips it;
            // otherwise the tap equips it.
            if (avatarMakingThumb.canCancel)
            {
                switch (itemType)
                {
                    case ItemType.Body:
                        {
                            // Unequipping sets the serial number to 0 (nothing chosen) and puts
                            // back the event character's own default material for that slot.
                            eventPlayerCharacter.bodySerialNum = 0;
                            eventPlayerCharacter.bodyAvatarMaterial = MasterData.GetMAvatarMaterial(eventPlayerCharacter.eventCharacter.body_m_avatar_material_id);
                            break;
                        }
                    case ItemType.Face:
                        {
                            eventPlayerCharacter.faceSerialNum = 0;
                            eventPlayerCharacter.faceAvatarMaterial = MasterData.GetMAvatarMaterial(eventPlayerCharacter.eventCharacter.face_m_avatar_material_id);
                            break;
                        }
                    case ItemType.Make:
                        {
                            eventPlayerCharacter.makeSerialNum = 0;
                            eventPlayerCharacter.makingAvatarMaterial = MasterData.GetMAvatarMaterial(eventPlayerCharacter.eventCharacter.making_m_avatar_material_id);
                            break;
                        }
                }
                avatarInUsingList.Remove(playerItem);
                // Thumbnails are named avatarMakingThumb_ plus the material id, so this finds the
                // tapped item's own thumbnail so it can be redrawn against the updated worn list.
                newGameObject = grid.transform.Find("avatarMakingThumb_" + playerItem.m_avatar_material_id).gameObject;
                // canCancel is never set to true in this method, so this marks the thumbnail as
                // not worn.
                avatarMakingThumb.canCancel = canCancel;
                newGameObject.GetComponent<AvatarMakingThumb>().SetData(playerItem, avatarInUsingList);
                //キャラクター作成　装飾副アイコン　着せ替え
                SendMessageUpwards("CharacterDecorate", avatarMakingThumb);
            }
            else
            {
                // Example: body 12 is worn and the user taps 15. The thumbnail
                // avatarMakingThumb_12 is taken as the old one, bodySerialNum becomes 15, and 15
                // is added to the worn list and marked cancelable. The old thumbnail is then reset
                // and item 12 is removed from the list.
                int oldSerialNum = 0; //old 一回目ので値
                switch (itemType)
                {
                    case ItemType.Body:
                        oldSerialNum = eventPlayerCharacter.bodySerialNum;
                        // A serial number of 0 means nothing was chosen. The Find check skips an
                        // old item whose thumbnail is not in the current grid.
                        if (eventPlayerCharacter.bodySerialNum != 0 && grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.bodySerialNum) != null)
                        {
                            oldGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.bodySerialNum).gameObject;
                        }
                        // The serial number fields hold the material id, the same value used in
                        // thumbnail names.
                        eventPlayerCharacter.bodySerialNum = playerItem.m_avatar_material_id;
                        break;
                    case ItemType.Face:
                        oldSerialNum = eventPlayerCharacter.faceSerialNum;
                        if (eventPlayerCharacter.faceSerialNum != 0 && grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.faceSerialNum) != null)
                        {
                            oldGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.faceSerialNum).gameObject;
                        }
                        eventPlayerCharacter.faceSerialNum = playerItem.m_avatar_material_id;
                        break;
                    case ItemType.Make:
                        oldSerialNum = eventPlayerCharacter.makeSerialNum;
                        if (eventPlayerCharacter.makeSerialNum != 0 && grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.makeSerialNum) != null)
                        {
                            oldGameObject = grid.transform.Find("avatarMakingThumb_" + eventPlayerCharacter.makeSerialNum).gameObject;
                        }
                        eventPlayerCharacter.makeSerialNum = playerItem.m_avatar_material_id;
                        break;
                }
                avatarMakingThumb.canCancel = true;
                avatarInUsingList.Add(playerItem);
                avatarMakingThumb.SetData(playerItem, avatarInUsingList);
                SendMessageUpwards("CharacterDecorate", avatarMakingThumb);
                // The old item is removed only after the new one is added and decorated, and only
                // when its thumbnail was found above.
                if (null != oldGameObject)
                {
                    var oldItemController = oldGameObject.GetComponent<AvatarMakingThumb>();
                    oldItemController.canCancel = canCancel;
                    avatarInUsingList.Remove(oldItemController.playerItem);
                    oldItemController.SetData(oldItemController.playerItem, avatarInUsingList);
                }

            }

        }

        public void AvatarMakingThumbPress(AvatarMakingThumb avatarMakingThumb)
        {
            string title = LanguageJP.AVATAR_SELL_TITLE;
            string prefabPath = "Game/Main/Avatar/Prefab/AvatarSellPopup";

            GameObject popupObj = PopupDlgController.Popup(title, prefabPath,
                new List<ConfirmButton>()
                {
                    new ConfirmButton(ConfirmButtonType.NoBtn,LanguageJP.CLOSE_BTN,null, true, true)
                }, true);
            AvatarSellPopup avatarSellPopup = popupObj.GetComponentInChildren<AvatarSellPopup>();
            PlayerItem playerItem = avatarMakingThumb.playerItem;
            // An item that is worn now, or that is listed in the optional origin list, opens the
            // popup with selling turned off.
            bool canSell = avatarInUsingList.Contains(playerItem) || (avatarInUsingOriginList != null && avatarInUsingOriginList.Contains(playerItem)) ? false : true;
            avatarSellPopup.SetData(avatarMakingThumb.playerItem, canSell, false);
            avatarSellPopup.avatarSellClick = AvatarSellClick;
        }

        private void AvatarSellClick(PlayerItem playerItem, int num)
        {
            GameObject avatarSaveObj = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSaveDlg", SceneConstant.UIContainer.transform);
            AvatarSaveConfirm avatarSaveConfirm = avatarSaveObj.GetComponent<AvatarSaveConfirm>();
            // The quantity is fixed at 1; the num given by the popup is not used here or in
            // AvatarSellConfirm.
            avatarSaveConfirm.SetData(playerItem, 1);
            avatarSaveConfirm.AvatarSellConfirm = AvatarSellConfirm;
        }

        private void AvatarSellConfirm(PlayerItem playerItem, int num)
        {
            beforeMoney = PlayerDataGetter.GetPlayer().money;

            // The sell logic is added as a component on this object and fully configured before
            // launch is set.
            BELAvatarMaterialSellLogic sellLogic = gameObject.AddComponent<BELAvatarMaterialSellLogic>();
            sellLogic.playerItem = playerItem;
            sellLogic.num = 1;

            // functionDel gets the result, used for the completion popup; UpdateCallBack gets the
            // sold item, used to refresh the lists.
            sellLogic.functionDel = AvatarMaterialSellCallBack;
            sellLogic.UpdateCallBack = UpdateCallBack;

            sellLogic.launch = true;
        }

        private void AvatarMaterialSellCallBack(bool success, object obj)
        {
            // Money is read again after the sale, so for example before 1000 and after 1200 both
            // appear, formatted, in the completion text.
            int afterMoney = PlayerDataGetter.GetPlayer().money;

            string conplete = string.Format(LanguageJP.AVATAR_SELL_COMPLETE, StringUtils.NumberFormat(beforeMoney), StringUtils.NumberFormat(afterMoney));

            // Closes the confirm and save dialogs by their paths under UIContainer before the
            // completion popup opens.
            Destroy(GameObject.Find("UIContainer/ConfirmDlg"));
            Destroy(GameObject.Find("UIContainer/AvatarSaveDlg"));

            string titleText = LanguageJP.AVATAR_SELL_COMPLETE_TITLE;
            string prefabPath = "Game/Main/Avatar/Prefab/AvatarSellCompletePopup";

            GameObject popupObj = PopupDlgController.Popup(titleText, prefabPath,
              new List<ConfirmButton>()
              {
                  new ConfirmButton(ConfirmButtonType.YesBtn,LanguageJP.OK_BTN,null, true, true)
              }, true);

            AvatarSellCompletePopup avatarSellCompletePopup = popupObj.GetComponentInChildren<AvatarSellCompletePopup>();

            avatarSellCompletePopup.SetText(conplete);
        }

        private void UpdateCallBack(PlayerItem playerItem)
        {
            // Removes the sold item from the global item list and the grid's list, then refreshes
            // the capacity text and rebuilds the grid from the shortened list.
            BELLocalPlayerData.serialBELPlayerItemList.Remove(playerItem);
            playerItemList.Remove(playerItem);
            package.text = string.Format(LanguageJP.AVATAR_PACKAGE_SPACE, AvatarCharacterData.PackageSpace(),
                PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);

            GenerateGrid();
        }

        private void HaveBtnClick(bool valueChanged)
        {
            // Ignores the event sent when a toggle turns off, and a repeat turn-on of the tab that
            // is already current.
            if (!valueChanged || currentTab == haveBtn)
                return;

            currentTab = haveBtn;
            DestoryObjects();

            // Stores the new sort order on EventAvatarEdit so the next SetData reopens with it,
            // then re-sorts the current list.
            sortType = SortType.CreateTime;
            eventAvatarEdit.sortType = sortType;
            playerItemList = SortPlayerItemList.SortPlayerItem(playerItemList, sortType, true);

            GenerateGrid();
        }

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

        private void BodyToggleClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == bodyToggle)
            {
                return;
            }

            // Switching type reloads the list from BELLocalPlayerData without applying sortType,
            // and writes the type back for the next opening.
            itemType = ItemType.Body;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            eventAvatarEdit.cardItemType = itemType;
            currentTab = bodyToggle;
            PackageChoice();
            GenerateGrid();
        }

        private void FaceToggleClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == faceToggle)
            {
                return;
            }

            // Runs while itemType still holds the previous type; the call after the assignment is
            // the one that shows the face layout.
            PackageChoice();

            itemType = ItemType.Face;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);

            eventAvatarEdit.cardItemType = itemType;
            currentTab = faceToggle;
            PackageChoice();
            GenerateGrid();
        }

        private void MakingToggleClick(bool valueChanged)
        {
            if (!valueChanged || currentTab == makingToggle)
            {
                return;
            }

            itemType = ItemType.Make;
            playerItemList = BELLocalPlayerData.GetBELPlayerItemWrapperListByType((int)itemType);
            eventAvatarEdit.cardItemType = itemType;
            currentTab = makingToggle;
            PackageChoice();
            GenerateGrid();
        }



        /// <summary>
        /// Destroys each listed object; the list itself is left as it is.
        /// </summary>
        private void DestoryObjects()
        {
            foreach (var obj in destroyObjects)
            {
                Destroy(obj);
            }
        }

        private void BtnEventRegister()
        {
            haveBtn.onValueChanged.AddListener(HaveBtnClick);
            jpBtn.onValueChanged.AddListener(JpBtnClick);
            bodyToggle.onValueChanged.AddListener(BodyToggleClick);
            faceToggle.onValueChanged.AddListener(FaceToggleClick);
            makingToggle.onValueChanged.AddListener(MakingToggleClick);

            //ページ送りボタン
            leftArrow.onClick.AddListener(RightArrowClick);
            //前のページ送りボタン
            rightArrow.onClick.AddListener(LeftArrowClicked);
        }
    }
}
