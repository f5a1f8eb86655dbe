/*
 * Drives one add slot in the scenario switch grid, in one of two modes chosen by SetData. In the
 * empty-slot mode, the add button opens a use dialog for an owned item of type 104, or a shortage
 * dialog when the player owns none; a successful use calls RefreshGroupList. In the other mode,
 * for a save with no character group, the choose button starts a chain: prologue page, character
 * select, group creation, prologue scenario 3, and finally BackSwitchScenario, which rebuilds the
 * view stack. The static characterSelectGo carries the character select view from the select step
 * to the later callbacks.
 */
using System.Collections;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Main.Item;
using Game.Main.Prologue;
using Game.Scenario;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
	public class ScenarioAddItem : MonoBehaviour
    {
        public Button addScenarioBtn;
        public Button chooseCharacterBtn;
        public Text tipMessage;
        public Image itemImage;
        public Image bgImage;
        public GameObject addItem;
        public GameObject addGroup;

        /// <summary>
        /// Shared by every instance and set only in SelectCharacterHandler; OkBtnClickedHandler and
        /// BackSwitchScenario read it, so SelectCharacterHandler must have run earlier in the same
        /// flow.
        /// </summary>
        public static GameObject characterSelectGo;

        private PlayerSave playerSave;

        public delegate void RefreshDelegate();
        /// <summary>
        /// ScenarioSwitch sets this to its grid rebuild; it is called after a successful slot add
        /// and skipped when unset.
        /// </summary>
        public RefreshDelegate RefreshGroupList;

        void Start()
        {
            addScenarioBtn.onClick.AddListener(AddScenarioBtnOnClickHandler);
            chooseCharacterBtn.onClick.AddListener(ChooseCharacterBtnOnClickHandler);
        }

        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Show();
        }

        /// <summary>
        /// isNull true shows the purchase slot (addItem, tip and item icon); false shows addGroup
        /// with the prologue background for an existing save that has no group. SetStaticText must
        /// run after these SetActive calls, because it only fills text on active controls.
        /// </summary>
        public void SetData(bool isNull, PlayerSave player)
        {
            if (isNull)
            {
                addItem.SetActive(true);
                addGroup.SetActive(false);
                tipMessage.gameObject.SetActive(true);
                // A new sprite setter component is added to this object each time SetData runs
                // with isNull true.
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), "Logbo_icon_mahounoshiori", itemImage);
                itemImage.SetNativeSize();
            }
            else
            {
                addItem.SetActive(false);
                addGroup.SetActive(true);
                bgImage.sprite = Util.PrefabImage.Get("Game/Main/Menu/Prefab/Image/area_CharaChange_toPrologue");
                tipMessage.gameObject.SetActive(false);
            }
            playerSave = player;
            SetStaticText();
        }

        /// <summary>
        /// IsActive is false when the control's object or any parent is inactive, so hidden buttons
        /// and a hidden tip keep their prefab text.
        /// </summary>
        private void SetStaticText()
        {
            if (addScenarioBtn.IsActive())
            {
                addScenarioBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_ADDBUTTONTEXT;
            }
            if (chooseCharacterBtn.IsActive())
            {
                chooseCharacterBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_CHOOSECHARATEXT;
            }
            if (tipMessage.IsActive())
            {
                tipMessage.text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_TIPMESSAGE;
            }
        }

        /// <summary>
        /// Looks for item type 104 in the local inventory. If found, it wraps the item in a
        /// BELPlayerItem and opens the common use dialog; if not, it looks up the master item of
        /// that type and opens the shortage dialog. It does nothing when the master data has no
        /// such item.
        /// </summary>
        private void AddScenarioBtnOnClickHandler()
        {
            PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType(104);
            if (playerItem != null)
            {
                BELPlayerItem belPlayerItem = BELLocalPlayerData.GetBELPlayerItem(playerItem, 0, string.Empty);
                GameObject obj = GameObjectFactory.Create("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
                ItemUseCommonDlg itemUseCommonDlg = obj.GetComponentInChildren<ItemUseCommonDlg>();
                itemUseCommonDlg.SetData(belPlayerItem);
            }
            else
            {
                Debuger.Log("buy item ...");
                MItem mItem = Common.GlobalData.MasterData.GetMItemByType(104);
                if (mItem != null)
                {
                    GameObject useLackDlg = GameObjectFactory.Create("Game/Main/Menu/Prefab/ItemUseLackDlg", SceneConstant.UIContainer.transform);
                    ItemUseLackDlg itemUseLackDlg = useLackDlg.GetComponent<ItemUseLackDlg>();
                    itemUseLackDlg.SetData(mItem);
                }
            }
        }

        /// <summary>
        /// Asks for one item of type 104 to be used through a BELCharacterGroupAddSpace component
        /// attached to this object; functionDel routes the outcome to UseItemCallBack.
        /// </summary>
        public void UseItemBtnOnClickHandler()
        {
            BELCharacterGroupAddSpace belCharacterGroupAddSpace = gameObject.AddComponent<BELCharacterGroupAddSpace>();
            belCharacterGroupAddSpace.item_type = 104;
            belCharacterGroupAddSpace.num = 1;
            belCharacterGroupAddSpace.functionDel = UseItemCallBack;
            belCharacterGroupAddSpace.launch = true;
        }

        /// <summary>
        /// Failure is ignored; on success the owning grid rebuilds so the new slot appears.
        /// </summary>
        public void UseItemCallBack(bool success, System.Object obj)
        {
            if (success)
            {
                if (RefreshGroupList != null)
                {
                    RefreshGroupList();
                }
            }
        }

        /// <summary>
        /// Opens the prologue page in group mode and registers SelectCharacterHandler as the page's
        /// selection callback.
        /// </summary>
        private void ChooseCharacterBtnOnClickHandler()
        {
            GameObject gameObject = GameObjectFactory.Create("Game/Prologue/prefab/Prologue", SceneConstant.sceneContainer.pageContainer);
            ProloguePage prologuePage = gameObject.GetComponent<ProloguePage>();
            prologuePage.SetData(Common.GlobalData.PrologueType.GroupPrologue);
            prologuePage.selectCharacterHandler = SelectCharacterHandler;
        }

        public void GroupPrologueComplete()
        {
            ScenarioController.GetInstance().isShowMenu = true;
            StartCoroutine(PlaySecond());
        }

        /// <summary>
        /// Hides the header before the one-second pause, then plays prologue scenario 2 with
        /// SelectCharacterHandler as its completion callback.
        /// </summary>
        private IEnumerator PlaySecond()
        {
            SceneConstant.sceneContainer.header.Hide();
            yield return new WaitForSeconds(1);
            ScenarioController.GetInstance().PlaySingle(1, Constants.PROLOGUE_SCENARIO_NAME, Constants.PROLOGUE_SCENARIO_2, ScenarioEntrance.None, SelectCharacterHandler);
        }

        /// <summary>
        /// Removes a leftover GachaTempBg page if one exists, opens the character select view and
        /// keeps it in characterSelectGo for the later steps.
        /// </summary>
        public void SelectCharacterHandler()
        {
            ScenarioController.GetInstance().isShowMenu = true;

            Transform gachaTempBg = SceneConstant.sceneContainer.pageContainer.FindChild("GachaTempBg");
            if (gachaTempBg != null)
                Destroy(gachaTempBg.gameObject);

            GameObject gameObject = StackViewFactory.Create("Game/Prologue/prefab/CharacterSelect", SceneConstant.sceneContainer.pageContainer).gameObject;
            characterSelectGo = gameObject;
            CharacterSelect characterSelect = gameObject.GetComponent<CharacterSelect>();
            characterSelect.Init(false);
            characterSelect.OkBtnHandler = OkBtnClickedHandler;
        }

        /// <summary>
        /// A null list means there is nothing to submit. Cancel buttons on the chosen items are
        /// disabled so the selection stays fixed while the group creation component, attached to
        /// the select view, runs.
        /// </summary>
        public void OkBtnClickedHandler(System.Collections.Generic.List<CharacterItem> selectedCharactList, GameObject game)
        {
            if (selectedCharactList == null)
            {
                return;
            }
            foreach (CharacterItem characterItem in selectedCharactList)
            {
                characterItem.cancelBtn.GetComponent<Button>().enabled = false;
            }

            BELCharacterGroupCreateLogic belCharacterGroupCreateLogic = characterSelectGo.AddComponent<BELCharacterGroupCreateLogic>();
            belCharacterGroupCreateLogic.functionDel = SelectFinished;
            belCharacterGroupCreateLogic.launch = true;
        }

        /// <summary>
        /// Only a successful group creation moves on to prologue scenario 3, which ends in
        /// BackSwitchScenario.
        /// </summary>
        public void SelectFinished(bool success, System.Object obj)
        {
            if (!success)
            {
                return;
            }
            ScenarioController.GetInstance().PlaySingle(1, Constants.PROLOGUE_SCENARIO_NAME, Constants.PROLOGUE_SCENARIO_3, ScenarioEntrance.None, BackSwitchScenario);
        }

        /// <summary>
        /// Closes the character select view and plays a sound. It then pushes MyPage, Menu and
        /// ScenarioSwitch in that order, so ScenarioSwitch ends up on top.
        /// </summary>
        private void BackSwitchScenario()
        {
            ScenarioController.GetInstance().isShowMenu = true;
            characterSelectGo.GetComponent<CharacterSelect>().Back();
            SoundControll.getInstance().CreateSound("daysN03", null, null);

            ViewStackController.GetInstance().Push("Game/Main/MyPage/Prefab/MyPage");
            ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/Menu");
            ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/ScenarioSwitch");
        }
    }
}
