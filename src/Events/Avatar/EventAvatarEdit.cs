/*
 * Drives the event avatar edit screen: it loads the player's event character, keeps a deep-copied
 * baseline, collects the owned items currently worn, and hands the live character and both
 * worn-item lists to whichever tab page sits in tabContainer. The header photo and avatar points
 * are rebuilt from the character's six material slots. Saving adds a BELEventAvatarEdit component
 * whose callback, on success, replaces both baselines so AvatarCharacterData.IsChange compares
 * against the saved state. Back checks IsChange first; with unsaved changes the save prompt goes
 * through the same save path and leaves only after the success popup's OK.
 */
using System;
using System.Collections.Generic;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Main.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Events.Avatar
{
    public class EventAvatarEdit : MonoBehaviour
    {
        public Button back;                                                                         //返回按钮

        /// <summary>
        /// Parent of the single tab page prefab; SwitchTabHandler destroys the old page before
        /// creating the next one here.
        /// </summary>
        public Transform tabContainer;                                                              //tab容器

        /// <summary>
        /// Parent for the avatar image that CreatePhoto instantiates on its first call; later calls
        /// reuse that object.
        /// </summary>
        public GameObject container;                                                                //头像图片容器

        /// <summary>
        /// Item type for the Event_Scene tab; 0 means unset, so CurrentTabScript falls back to
        /// ItemType.EventScene, and a set value is handed again to each new scene page after tab
        /// switches.
        /// </summary>
        [HideInInspector]
        public ItemType itemType;                                                                   //选择tab的itemType

        /// <summary>
        /// Same scheme for the Event_Card tab, with ItemType.EventCard as the default when 0.
        /// </summary>
        [HideInInspector]
        public ItemType cardItemType;                                                               //选择tab的做牌符itemType

        [HideInInspector]
        public SortType sortType;                                                                   //排序类型

        /// <summary>
        /// Owned items whose material matches one of the character's six slots; this same list
        /// object is passed to every tab page.
        /// </summary>
        private List<PlayerItem> avatarInUsingList;                                                 //穿戴的头像物品

        /// <summary>
        /// Baseline of the worn items: after InitData a new list holding the same item objects,
        /// after a successful save a deep copy.
        /// </summary>
        private List<PlayerItem> avatarInUsingOriginList;                                           //穿戴的头像物品

        private GameObject currentTab;                                                              //当前tab

        /// <summary>
        /// Must be Event_Card, Event_Scene or Event_Storage for CurrentTabScript to give the page
        /// its data; any other name leaves the page unconfigured.
        /// </summary>
        private string currentTabName;                                                              //当前tab名称

        private GameObject avatarImageGameObject;                                                   //头像图片

        /// <summary>
        /// Live character that the tab pages receive and that saving hands to BELEventAvatarEdit.
        /// </summary>
        private BELEventPlayerCharacter eventCharacter;                                             //当前头像对象

        /// <summary>
        /// Used for comparison in IsChange; replaced with a new deep copy by InitData and after
        /// each successful save.
        /// </summary>
        private BELEventPlayerCharacter originEventCharacter;                                       //原始头像对象

        /// <summary>
        /// 氪石点/头像分名称
        /// </summary>

        public Text avatarPoint;

        /// <summary>
        /// Shows the event character's name, set in CharacterInfomation.
        /// </summary>
        public Text cardTabName;

        public Button backBtn;

        /// <summary>
        /// 头像仓库下的按钮
        /// </summary>

        public Button saveBtn;

        public Button resetBtn;


        /// <summary>
        /// Result of the latest IsChange call from Back, ResetAvatar or a successful save;
        /// BackConfirmSuccess navigates only when it is false.
        /// </summary>
        private bool isChange;

        /// <summary>
        /// Set when a save starts from the Back prompt so the success popup's OK also leaves the
        /// screen; cleared after navigating.
        /// </summary>
        private bool isBackConfirm;

        private bool flag = default(bool);

        /// <summary>
        /// The card page is created before InitData because InitData ends with CurrentTabScript,
        /// which reads the page component from currentTab.
        /// </summary>
        private void Start()
        {

            SceneConstant.sceneContainer.header.Hide();

            currentTabName = "Event_Card";
            currentTab = GameObjectFactory.Create("Game/Events/Avatar/Prefab/Event_Card_Page", tabContainer);

            InitData();
            BtnEventRegister();

            EventInstance.GetInstance().CreateBgSprite(this.transform);


        }



        /// <summary>
        /// Reloads all editing state from BELLocalPlayerData and is also run by ResetAvatar; the
        /// baseline is copied before anything can be edited, then the header and the current tab
        /// are refreshed.
        /// </summary>
        private void InitData()
        {
            EventInstance.GetInstance().isEvent = true;
            BELLocalPlayerData.serialBELPlayerItemList = new List<PlayerItem>(Common.Data.PlayerDataGetter.GetPlayerAvatarItemDictionary().Values);

            /**
             * 上传用的对象
             * **/
            eventCharacter = BELLocalPlayerData.GetEventPlayerCharacter();

            /**
             * 判断是否改变的初始对象
             * 深拷贝
             * **/
            originEventCharacter = ReflectUtils.DeepCopyWithReflection<BELEventPlayerCharacter>(eventCharacter);
            var worn = new[] { eventCharacter.bodyAvatarMaterial, eventCharacter.faceAvatarMaterial, eventCharacter.makingAvatarMaterial,
                eventCharacter.backgroundAvatarMaterial, eventCharacter.logoAvatarMaterial, eventCharacter.effectAvatarMaterial };
            // Array.IndexOf compares each item's material with the six slot values using Equals; a
            // result of -1 means the item is not worn.
            avatarInUsingList = BELLocalPlayerData.serialBELPlayerItemList.FindAll(item => Array.IndexOf(worn, item.MAvatarMaterial) >= 0);
            // A separate list with the same elements, so later adds or removes on
            // avatarInUsingList do not change it.
            avatarInUsingOriginList = new List<PlayerItem>(avatarInUsingList);

            CharacterInfomation();
            CurrentTabScript();

        }

        private void BtnEventRegister()
        {
            backBtn.onClick.AddListener(Back);
            saveBtn.onClick.AddListener(SaveAvatar);
            resetBtn.onClick.AddListener(ResetAvatar);
        }

        /// <summary>
        /// 切换tab
        /// </summary>
        /// <param name="tabName"></param>
        public void SwitchTabHandler(string tabName)
        {
            // Unity's Destroy completes at the end of the frame, while currentTab is reassigned
            // right away to the new page.
            Destroy(currentTab);

            // Strips the last underscore and what follows: "Event_Scene_Btn" becomes
            // "Event_Scene", loads Event_Scene_Page and becomes currentTabName. A name without an
            // underscore gives -1, and Substring then throws.
            int strIndex = tabName.LastIndexOf('_');

            tabName = tabName.Substring(0, strIndex);
            currentTab = GameObjectFactory.Create("Game/Events/Avatar/Prefab/" + tabName + "_Page", tabContainer);
            currentTabName = tabName;

            CurrentTabScript();

        }

        private void CurrentTabScript()
        {

            switch (currentTabName)
            {

                case "Event_Card":
                    // Keeps the card type chosen earlier; only an unset (0) value gets the
                    // EventCard default.
                    cardItemType = cardItemType == 0 ? ItemType.EventCard : cardItemType;

                    EventCharacterPage();

                    break;

                case "Event_Scene":
                    itemType = itemType == 0 ? ItemType.EventScene : itemType;

                    EventScenePage();

                    break;

                // The storage page gets no item type, only the shared character and lists.
                case "Event_Storage":


                    EventStoragePage();

                    break;

                default:
                    break;
            }

        }

        private void EventCharacterPage()
        {
            EventCardPage eventCharacterController = currentTab.GetComponent<EventCardPage>();

            eventCharacterController.itemType = cardItemType;

            // References are passed rather than copies, so the page and this screen work on the
            // same character and lists.
            eventCharacterController.SetData(eventCharacter, avatarInUsingList, avatarInUsingOriginList);

        }

        private void EventScenePage()
        {
            EventScenePage eventScenePage = currentTab.GetComponent<EventScenePage>();

            eventScenePage.itemType = itemType;

            eventScenePage.SetData(eventCharacter, avatarInUsingList, avatarInUsingOriginList);

        }



        private void EventStoragePage()
        {
            EventStoragePage eventStoragePage = currentTab.GetComponent<EventStoragePage>();

            eventStoragePage.SetData(eventCharacter, avatarInUsingList, avatarInUsingOriginList);

        }

        /// <summary>
        /// Body, face and making names come from AvatarCharacterData.GetImageName with the
        /// character's id; background, effect and logo use the first image entry's
        /// image_resource_name. An empty making, background, effect or logo slot gives
        /// String.Empty, but body and face are read without a null check, so they must be set.
        /// </summary>
        private void CreatePhoto()
        {

            String bodyImageName = AvatarCharacterData.GetImageName(eventCharacter.eventCharacter.id, MasterData.GetMAvatarMaterialImage(eventCharacter.bodyAvatarMaterial.id));

            String faceImageName = AvatarCharacterData.GetImageName(eventCharacter.eventCharacter.id, MasterData.GetMAvatarMaterialImage(eventCharacter.faceAvatarMaterial.id));

            String makingImageName = eventCharacter.makingAvatarMaterial == null ? String.Empty :
            AvatarCharacterData.GetImageName(eventCharacter.eventCharacter.id, MasterData.GetMAvatarMaterialImage(eventCharacter.makingAvatarMaterial.id));

            //背景素材名
            String backgroudImageName = eventCharacter.backgroundAvatarMaterial == null ? String.Empty :
             MasterData.GetMAvatarMaterialImage(eventCharacter.backgroundAvatarMaterial.id)[0].image_resource_name;
            //效果素材名
            String effectImageName = eventCharacter.effectAvatarMaterial == null ? String.Empty :
            MasterData.GetMAvatarMaterialImage(eventCharacter.effectAvatarMaterial.id)[0].image_resource_name;
            //logo素材名
            String logoImageName = eventCharacter.logoAvatarMaterial == null ? String.Empty :
            MasterData.GetMAvatarMaterialImage(eventCharacter.logoAvatarMaterial.id)[0].image_resource_name;

            AvatarData avatarData = new AvatarData(bodyImageName,
                                                   faceImageName,
                                                   makingImageName,
                                                   backgroudImageName,
                                                   effectImageName,
                                                   logoImageName);
            // The first call creates the image under container and resets its scale to one; later
            // calls hand the existing object to the other Create overload, so no second image is
            // instantiated here.
            if (avatarImageGameObject == null)
            {
                avatarImageGameObject = EventAvatarImage.Create(avatarData, container.transform, false);
                avatarImageGameObject.transform.localScale = Vector3.one;
            }
            else
            {
                EventAvatarImage.Create(avatarData, avatarImageGameObject);
            }


        }

        private void CharacterDecorate(AvatarMakingThumb avatarThumb)
        {
            flag = true;
            PlayerItem avatarItem = avatarThumb.playerItem;
            switch ((ItemType)avatarItem.item_type)
            {
                case ItemType.Body:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.bodyAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
                case ItemType.Face:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.faceAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
                case ItemType.Make:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.makingAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
                case ItemType.Background:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.backgroundAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
                case ItemType.Logo:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.logoAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
                case ItemType.Effect:
                    if (avatarThumb.canCancel)
                    {
                        eventCharacter.effectAvatarMaterial = avatarItem.MAvatarMaterial;
                    }
                    break;
            }

            avatarPoint.text = BELLocalPlayerData.GetEventCharacterAvatarPoint(eventCharacter).ToString();
            CreatePhoto();

            // 更换状态判断
            // 替换是否改变判断
            AvatarCharacterData.IsChange(originEventCharacter, eventCharacter, saveBtn, resetBtn);
        }

        private void CharacterInfomation()
        {
            /**
             * 设置上方头像信息和氪石点信息
             * */
            cardTabName.text = eventCharacter.eventCharacter.name;
            // Points go through StringUtils.NumberFormat before display.
            avatarPoint.text = StringUtils.NumberFormat(BELLocalPlayerData.GetEventCharacterAvatarPoint(eventCharacter));
            CreatePhoto();
        }




        /// <summary>
        /// 保存头像
        /// </summary>
        private void SaveAvatar()
        {
            ConfirmAvatarEdit();
        }


        /// <summary>
        /// Each call adds a new BELEventAvatarEdit component to this GameObject; the character and
        /// the callback are assigned before launch is set to true, and AvatarEditSuccessCallBack
        /// receives the outcome.
        /// </summary>
        private void ConfirmAvatarEdit()
        {
            BELEventAvatarEdit bELEventAvatarEdit = gameObject.AddComponent<BELEventAvatarEdit>();

            bELEventAvatarEdit.eventCharacter = eventCharacter;

            bELEventAvatarEdit.functionDel = new BELGeneralAPILogic.FunctionDel(AvatarEditSuccessCallBack);
            bELEventAvatarEdit.launch = true;
        }

        private void AvatarEditSuccessCallBack(bool succeed, object obj)
        {

            // On success both baselines become deep copies of the current state, the tab is given
            // the new baseline list, and IsChange is rerun against it.
            if (succeed)
            {
                /**
                 * 重新设置判断保存的原始对象
                 * */
                originEventCharacter = ReflectUtils.DeepCopyWithReflection<BELEventPlayerCharacter>(eventCharacter);

                /**
               * 重新设置穿戴物品原始素材
               * **/
                avatarInUsingOriginList = ReflectUtils.DeepCopyWithReflection<List<PlayerItem>>(avatarInUsingList);

                CurrentTabScript();

                isChange = AvatarCharacterData.IsChange(originEventCharacter, eventCharacter, saveBtn, resetBtn);

                String title = LanguageJP.CHARACTER_SAVE_TITLE;
                String contents = LanguageJP.SAVE_COMPLETE;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                // OK runs BackConfirmSuccess, which leaves the screen only when this save came
                // from the Back prompt.
                btns.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, BackConfirmSuccess, true));
                PopupDlgController.Popup(title, contents, btns, false);
            }
            else
            {
                // On failure the baselines stay as they were, so the edits still count as unsaved.
                String title = LanguageJP.CHARACTER_SAVE_TITLE;
                String contents = LanguageJP.SAVE_FAILURE;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.CLOSE_BTN, null, true));
                PopupDlgController.Popup(title, contents, btns, false);
            }
        }



        private void BackConfirmSuccess()
        {
            // A plain Save leaves isBackConfirm false, so OK only closes the popup; a save started
            // from Back navigates and clears the flag.
            if (isBackConfirm && !isChange)
            {
                ViewController.GetInstance().Back(null, true);
                isBackConfirm = false;
            }
        }

        /// <summary>
        /// 重置按钮
        /// </summary>
        private void ResetAvatar()
        {

            eventCharacter = originEventCharacter;

            // InitData rereads the character from BELLocalPlayerData, takes a new baseline and new
            // worn lists, redraws the photo and points, and reconfigures the current tab.
            InitData();
            CurrentTabScript();

            // IsChange is rerun with the save and reset buttons after the reload.
            isChange = AvatarCharacterData.IsChange(originEventCharacter, eventCharacter, saveBtn, resetBtn);

        }


        private void Back()
        {
            // Changes are measured against the baseline at the moment Back is pressed.
            isChange = AvatarCharacterData.IsChange(originEventCharacter, eventCharacter, saveBtn, resetBtn);

            if (isChange)
            {
                GameObject saveView = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSavePopup", SceneConstant.UIContainer.transform);

                AvatarSavePopup sv = saveView.GetComponent<AvatarSavePopup>();

                // Confirming the popup saves through BackConfirmCallBack; leaving waits for the
                // save result.
                sv.ConfirmClicked = BackConfirmCallBack;
            }
            else
            {
                // Nothing differs from the baseline, so the screen closes without a request.
                ViewController.GetInstance().Back(null, true);
            }
        }

        private void BackConfirmCallBack()
        {
            // The flag is set before the save starts so that the success popup's OK can see it.
            isBackConfirm = true;
            ConfirmAvatarEdit();
        }


    }
}
