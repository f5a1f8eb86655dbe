/*
 * Shows the result of one gacha draw and lets the player draw again from the same gacha. SetData
 * fills the texts and sprites from the drawn material. Start then binds the continue button to the
 * coin flow or the money flow according to gachaInfo, so SetData has to run first. A confirmed
 * draw adds a BELGachaPayLogic whose result reaches GachaPayFinished, which either plays a
 * scenario followed by a ContinuePage or EndPage, or goes straight to PageCallBack. PageCallBack
 * opens a new GachaGet page with a temporary background and a GachaAnim, and the GachaAnim later
 * calls back into OpenGachaGetPage. btnCanClick blocks the buttons from SetData until
 * ShowGachaBonus finishes, and while a payment is pending.
 */
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Main.StoryPage;
using Game.Scenario;
using Game.Util;
using UnityEngine;

namespace Game.Main.Gacha
{
    public class GachaGet : MonoBehaviour
    {
        [SerializeField]
        public UnityEngine.UI.Image effectImage;

        [SerializeField]
        public UnityEngine.UI.Image rareGetImage;

        [SerializeField]
        public UnityEngine.UI.Image itemImage;

        [SerializeField]
        public UnityEngine.UI.Image headImage;

        [SerializeField]
        public UnityEngine.UI.Image newGetImage;

        [SerializeField]
        public UnityEngine.UI.Text itemTitle;

        [SerializeField]
        public UnityEngine.UI.Text ptValue;

        [SerializeField]
        public UnityEngine.UI.Image iconDetailImage;

        [SerializeField]
        public UnityEngine.UI.Image onlySuitImage;

        [SerializeField]
        public UnityEngine.UI.Button continueGachaBtn;

        [SerializeField]
        public UnityEngine.UI.Button backBtn;

        [SerializeField]
        public UnityEngine.UI.Text categoryText;

        /// <summary>
        /// Material currently shown. GachaPayFinished replaces it with the newly drawn one before
        /// OpenContinuePage or OpenEndPage reads it.
        /// </summary>
        private BELGachaCollectionMeterial gachaCollectionMeterial;

        /// <summary>
        /// Gacha this page draws from. Its is_money_gacha picks the continue flow, and its price is
        /// compared with the player's balance.
        /// </summary>
        private GachaInfo gachaInfo;

        /// <summary>
        /// Gate for the continue and back buttons. SetData and GachaConfirmGachaBtnClick clear it;
        /// ShowGachaBonus and a failed payment set it again.
        /// </summary>
        private bool btnCanClick = true;

        /// <summary>
        /// Reads gachaInfo, so it relies on SetData being called right after the page is created.
        /// PageCallBack does this before Unity runs Start.
        /// </summary>
        private void Start()
        {
            if(gachaInfo.is_money_gacha)
            {
                continueGachaBtn.onClick.AddListener(ContinueMoneyGachaBtnClickHandler);
            }
            else
            {
                continueGachaBtn.onClick.AddListener(ContinueGachaBtnClickHandler);
            }
            backBtn.onClick.AddListener(BackBtnClickHandler);
            // Removes the page container's child named GachaTempBg if there is one; PageCallBack
            // creates a GachaTempBg prefab there just after creating this page.
            Transform gachaBgObj = SceneConstant.sceneContainer.pageContainer.FindChild(
                "GachaTempBg");
            if (gachaBgObj != null)
            {
                Destroy(gachaBgObj.gameObject);
            }
        }

        /// <summary>
        /// Entry point once the draw animation is over (see OpenGachaGetPage). It starts the
        /// delayed bonus check and switches the background music to mypage.
        /// </summary>
        public void GachaSuccee(BELGachaCollectionMeterial tempGachaCollectionMeterial)
        {
            StartCoroutine(ShowGachaBonus(tempGachaCollectionMeterial));
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
        }

        private System.Collections.IEnumerator ShowGachaBonus(BELGachaCollectionMeterial tempGachaCollectionMeterial)
        {
            // Waits one second before the bonus dialog appears and the buttons unlock, so taps
            // during that second are ignored.
            yield return new WaitForSeconds(1f);
            // isBonus is true when the draw response carried a bonus scenario file name, and the
            // dialog then offers to play that scenario.
            if (tempGachaCollectionMeterial.isBonus)
            {
                GameObject gachaSRgetDlg = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaSRgetDlg", SceneConstant.UIContainer.transform);
                GachaSRgetDlg gachaSRgetDlgScript = gachaSRgetDlg.GetComponent<GachaSRgetDlg>();
                gachaSRgetDlgScript.SetData(tempGachaCollectionMeterial);
            }
            btnCanClick = true;
        }

        /// <summary>
        /// Fills the page from the drawn material. Rarity sprite names come from the RarityType
        /// enum name: a rarity id whose member is named X gives reality_X-s for the small icon and
        /// reality_X-l for the large background, and an id with no member becomes its plain number.
        /// </summary>
        public void SetData(BELGachaCollectionMeterial gachaCollectionMeterial, GachaInfo gachaInfo)
        {
            this.gachaCollectionMeterial = gachaCollectionMeterial;
            this.gachaInfo = gachaInfo;
            itemTitle.text = gachaCollectionMeterial.avatarMaterial.title;
            categoryText.text = Game.Common.GlobalData.MasterData.GetAvatarCategoryName(gachaCollectionMeterial.avatarMaterial.item_type);
            ptValue.text = NumberFormat.NumberThreeSprite(gachaCollectionMeterial.avatarMaterial.avatar_point);
            // Each sprite load adds its own AssetBundleSpriteSetter component to this object, so
            // each SetData call adds three.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), gachaCollectionMeterial.avatarMaterial.image_resource_name, itemImage);
            string rareiconName = "reality_" + (Game.Common.GlobalData.RarityType)gachaCollectionMeterial.avatarMaterial.m_avatar_material_rarity_id + "-s";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), rareiconName, iconDetailImage);
            // The head image is shown only for a bonus draw.
            headImage.gameObject.SetActive(gachaCollectionMeterial.isBonus);
            // isOwn holds the response's is_new flag (see GachaPayFinished), so the pulsing new
            // mark appears for a newly obtained item.
            if(gachaCollectionMeterial.isOwn)
            {
                NewGetImageScale();
            }
            // The buttons stay locked until GachaSuccee runs ShowGachaBonus to completion.
            btnCanClick = false;
            string rareBgName = "reality_" + (Game.Common.GlobalData.RarityType)gachaCollectionMeterial.avatarMaterial.m_avatar_material_rarity_id + "-l";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), rareBgName, rareGetImage);
        }

        /// <summary>
        /// Spins the effect image to -180 degrees around Z over 3.5 seconds at constant speed,
        /// repeating forever.
        /// </summary>
        private void EffectImageRotate()
        {
            effectImage.gameObject.SetActive(true);
            effectImage.rectTransform.DORotate(new Vector3(0, 0, -180), 3.5f).SetEase(Ease.Linear).SetLoops(-1);
        }

        /// <summary>
        /// Shows the new mark and scales it to 1 and back over 0.8 seconds each way, repeating
        /// forever.
        /// </summary>
        private void NewGetImageScale()
        {
            newGetImage.gameObject.SetActive(true);
            newGetImage.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Coin flow: compares the player's count of item type 102 (0 if they hold none) with the
        /// gacha price. With enough coins, the confirm button starts a new draw; with too few, it
        /// leads to the shop. For example, 5 coins against a price of 10 shows the shop variant.
        /// </summary>
        private void ContinueGachaBtnClickHandler()
        {
            if (!btnCanClick)
            {
                return;
            }
            PlayerItem playerCoinItem = BELLocalPlayerData.GetPlayerItemByType(102);
            int coinNum = playerCoinItem == null ? 0 : playerCoinItem.num;
            GameObject confirmGachaDlg = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
            GachaConfirmDlg confirmGachaDlgScript = confirmGachaDlg.GetComponent<GachaConfirmDlg>();
            if (coinNum >= gachaInfo.price)
            {
                confirmGachaDlgScript.SetData(true, gachaInfo.price);
                confirmGachaDlgScript.confirmBtnClick = GachaConfirmGachaBtnClick;
            }
            else
            {
                confirmGachaDlgScript.SetData(false);
                confirmGachaDlgScript.confirmBtnClick = GachaConfirmGotoShopBtnClick;
            }
        }

        /// <summary>
        /// Money flow: the same check is made against the player's money. When money is short, the
        /// dialog is given no confirm callback at all.
        /// </summary>
        private void ContinueMoneyGachaBtnClickHandler()
        {
            if (!btnCanClick)
            {
                return;
            }
            int money = PlayerDataGetter.GetPlayer().money;
            GameObject confirmGachaDlg = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
            GachaConfirmDlg confirmGachaDlgScript = confirmGachaDlg.GetComponent<GachaConfirmDlg>();
            if (money >= gachaInfo.price)
            {
                confirmGachaDlgScript.SetMoneyCoinGachaData(true, gachaInfo.price);
                confirmGachaDlgScript.confirmBtnClick = GachaConfirmGachaBtnClick;
            }
            else
            {
                confirmGachaDlgScript.SetMoneyCoinGachaData(false);
            }
        }

        /// <summary>
        /// Receives the result of the pay request, with obj read as a BELResponse. On success, its
        /// API_INFO is copied into a fresh material, and null or empty scenario names and paths are
        /// stored as empty strings.
        /// </summary>
        private void GachaPayFinished(bool succeed, object obj)
        {
            BELResponse response = obj as BELResponse;
            if (succeed && !response.API_INFO.is_error)
            {
                MAvatarMaterial tempMAvatarMaterial = Game.Common.GlobalData.MasterData.GetMAvatarMaterial(response.API_INFO.m_avatar_material_id);
                BELGachaCollectionMeterial tempGachaCollectionMeterial = new BELGachaCollectionMeterial();
                tempGachaCollectionMeterial.avatarMaterial = tempMAvatarMaterial;
                tempGachaCollectionMeterial.avatarMaterialImage = Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage(tempMAvatarMaterial.id);
                tempGachaCollectionMeterial.id = tempMAvatarMaterial.id;
                // is_new becomes isOwn, which SetData uses to show the new mark.
                tempGachaCollectionMeterial.isOwn = response.API_INFO.is_new;
                tempGachaCollectionMeterial.gacha_utage_file_name = string.IsNullOrEmpty(response.API_INFO.gacha_utage_file_name) ? string.Empty : response.API_INFO.gacha_utage_file_name; ;
                tempGachaCollectionMeterial.gacha_utage_file_path = string.IsNullOrEmpty(response.API_INFO.gacha_utage_file_path) ? string.Empty : response.API_INFO.gacha_utage_file_path; ;
                tempGachaCollectionMeterial.gacha_scenario_type = response.API_INFO.gacha_scenario_type;
                tempGachaCollectionMeterial.bonus_utage_file_name = string.IsNullOrEmpty(response.API_INFO.bonus_utage_file_name) ? string.Empty : response.API_INFO.bonus_utage_file_name;
                tempGachaCollectionMeterial.bonus_utage_file_path = string.IsNullOrEmpty(response.API_INFO.bonus_utage_file_path) ? string.Empty : response.API_INFO.bonus_utage_file_path;
                tempGachaCollectionMeterial.bonus_scenario_type = response.API_INFO.bonus_scenario_type;
                // The field and the local refer to the same object, so the isBonus value set below
                // is still seen through the field.
                gachaCollectionMeterial = tempGachaCollectionMeterial;
                if (!string.IsNullOrEmpty(response.API_INFO.bonus_utage_file_name))
                {
                    tempGachaCollectionMeterial.isBonus = true;
                }
                else
                {
                    tempGachaCollectionMeterial.isBonus = false;
                }
                // There are three outcomes. If a gacha scenario exists and is not flagged
                // is_scenario_end, it plays and then opens the ContinuePage. If a flagged scenario
                // exists, it plays and then opens the EndPage. With no scenario, control goes
                // straight to PageCallBack. The two pages also reach PageCallBack through their
                // click callback.
                if (!string.IsNullOrEmpty(response.API_INFO.gacha_utage_file_name) && !response.API_INFO.is_scenario_end)
                {
                    GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaAnima", SceneConstant.animeEffectContainer.transform);
                    ScenarioController.GetInstance().PlaySingle(response.API_INFO.gacha_scenario_type, response.API_INFO.gacha_utage_file_path, response.API_INFO.gacha_utage_file_name, ScenarioEntrance.None, OpenContinuePage, true);
                }
                else if (!string.IsNullOrEmpty(response.API_INFO.gacha_utage_file_name) && response.API_INFO.is_scenario_end)
                {
                    GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaAnima", SceneConstant.animeEffectContainer.transform);
                    ScenarioController.GetInstance().PlaySingle(
                        response.API_INFO.gacha_scenario_type,
                        response.API_INFO.gacha_utage_file_path,
                        response.API_INFO.gacha_utage_file_name,
                        ScenarioEntrance.None,
                        OpenEndPage,
                        true);
                }
                else
                {
                    PageCallBack(gachaCollectionMeterial);
                }
            }
            else
            {
                // A failed request or an error response unlocks the buttons and shows the confirm
                // dialog in its not-enough state, with the confirm button leading to the shop.
                btnCanClick = true;
                GameObject resultDlg = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
                GachaConfirmDlg resultDlgDlgScript = resultDlg.GetComponent<GachaConfirmDlg>();
                resultDlgDlgScript.SetData(false);
                resultDlgDlgScript.confirmBtnClick = GachaConfirmGotoShopBtnClick;
            }
        }
        /// <summary>
        /// Completion callback for PlaySingle. It hands the stored material to the story page and
        /// routes the page's click back to PageCallBack; OpenEndPage does the same with an EndPage.
        /// </summary>
        private void OpenContinuePage()
        {
            GameObject go = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ContinuePage", SceneConstant.UIContainer.transform);
            go.GetComponent<ContinuePage>().SetData(gachaCollectionMeterial);
            go.GetComponent<ContinuePage>().clickCallBack = PageCallBack;
        }
        private void OpenEndPage()
        {
            GameObject go = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/EndPage", SceneConstant.UIContainer.transform);
            go.GetComponent<EndPage>().SetData(gachaCollectionMeterial);
            go.GetComponent<EndPage>().clickCallBack = PageCallBack;
        }

        /// <summary>
        /// Callback given to GachaAnim. It looks up the page container's child named GachaGet and,
        /// if one is found, starts its bonus check and music; otherwise nothing happens.
        /// </summary>
        private void OpenGachaGetPage(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            Transform transform = SceneConstant.sceneContainer.pageContainer.FindChild(
                "GachaGet");
            if (transform != null)
            {
                GachaGet gachaGet = transform.GetComponent<GachaGet>();
                gachaGet.GachaSuccee(gachaCollectionMeterial);
            }
        }

        /// <summary>
        /// Opens the next result page: a new GachaGet that carries this page's gachaInfo, so
        /// repeated draws keep using the same gacha. It then creates the temporary background and
        /// the draw animation, which receives the material and OpenGachaGetPage as its callback.
        /// </summary>
        private void PageCallBack(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            GameObject gachaResult = StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaGet", SceneConstant.sceneContainer.pageContainer).gameObject;
            GachaGet gachaGetScript = gachaResult.GetComponent<GachaGet>();
            gachaGetScript.SetData(gachaCollectionMeterial, gachaInfo);
            GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaTempBg", SceneConstant.sceneContainer.pageContainer);
            GameObject gachaAnimObj = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaAnim", SceneConstant.animeEffectContainer.transform);
            GachaAnim gachaAnimScript = gachaAnimObj.GetComponent<GachaAnim>();
            gachaAnimScript.gachaCollectionMeterial = gachaCollectionMeterial;
            gachaAnimScript.OpenGachaGet = OpenGachaGetPage;
        }

        /// <summary>
        /// Stops every playing sound, then starts the pay request by adding a BELGachaPayLogic to
        /// this object. The request uses the gacha id stored in PlayerSenceData (set when a
        /// GachaThumb is clicked) and has GachaPayFinished as its result handler.
        /// </summary>
        public void GachaConfirmGachaBtnClick()
        {
            Game.Common.Sound.SoundControll.getInstance().DeleteAllSounds();
            BELGachaPayLogic gachaPayFunction = gameObject.AddComponent<BELGachaPayLogic>();
            gachaPayFunction.gachaId = Game.Common.GlobalData.PlayerSenceData.gachaId;
            gachaPayFunction.functionDel = GachaPayFinished;
            gachaPayFunction.launch = true;
            // Locks the buttons while the request is pending. GachaPayFinished unlocks them only
            // on failure, since success opens a new page.
            btnCanClick = false;
        }

        /// <summary>
        /// Opens the shop item dialog on its GachaMedal_Btn tab.
        /// </summary>
        public void GachaConfirmGotoShopBtnClick()
        {
            GameObject shopTop = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            Game.Main.Shop.ShopItemDlg shopItemDlgScript = shopTop.GetComponent<Game.Main.Shop.ShopItemDlg>();
            shopItemDlgScript.SwitchTabHandler("GachaMedal_Btn");
        }

        private void BackBtnClickHandler()
        {
            if(!btnCanClick)
            {
                return;
            }
            // Pops three views off the stack and then creates a new GachaTop page in the page
            // container.
            ViewStackController.GetInstance().Pop();
            ViewStackController.GetInstance().Pop();
            ViewStackController.GetInstance().Pop();
            StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaTop",SceneConstant.sceneContainer.pageContainer);
        }

        /// <summary>
        /// Hides the header whenever the page is enabled; GachaTop shows it again in its own
        /// OnEnable.
        /// </summary>
        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Hide();
        }

        void OnDestroy()
        {
            continueGachaBtn.onClick.RemoveListener(ContinueGachaBtnClickHandler);
            backBtn.onClick.RemoveListener(BackBtnClickHandler);
        }
    }
}
