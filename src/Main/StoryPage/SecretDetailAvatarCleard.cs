/*
 * Fills a detail panel for one character secret that rewards an avatar material. The material's
 * item type picks the asset bundle for its image. The panel shows whether the player owns the
 * material, its title and its price with matching icons, and wires the view button. SetData must
 * run before any click, because both button handlers read the stored secret info. For an unread
 * secret, the button sends an open request through a logic component; on success it swaps to the
 * play handler, fires showAnima and refreshes the SecretScenario page grid.
 */
namespace Game.Main.StoryPage {
    using Common.Api.BusinessEntities;
	using Common.Api.Model;
	using Common.Assetbundle;
	using Common.GlobalData;
	using Common.Sound;
    using UnityEngine;
    using UnityEngine.UI;
	using Util;

    public class SecretDetailAvatarCleard : MonoBehaviour {
        public Image avatarImage;
        public Text avatarDescription;
        public GameObject avatarOwn;
        public Image coinIcon;
        public Text cost;
        public Image unitIcon;
        public Button viewBtn;

        private Api.Model.PlayerSignIn.MCharacterSecretInfo characterSecretInfo;
        private Common.MasterEntities.MAvatarMaterial mAvatarMaterial;

        public delegate void ShowAnimaDelegate();
        /// <summary>
        /// Optional hook run after a secret is opened successfully; a null value is skipped.
        /// </summary>
        public ShowAnimaDelegate showAnima;

        void Start() {

        }

        public void SetData(Api.Model.PlayerSignIn.MCharacterSecretInfo characterSecretInfo) {
            this.characterSecretInfo = characterSecretInfo;
            mAvatarMaterial = GlobalData.MasterData.GetMAvatarMaterial(characterSecretInfo.m_avatar_material_id);
            var itemShop = GlobalData.MasterData.GetMItemShopByAvatarMaterialId(characterSecretInfo.m_avatar_material_id);
            // Item types not listed here load no sprite, so avatarImage keeps whatever image it
            // already shows.
            switch (mAvatarMaterial.item_type) {
                //make -> logo
                case 112:
                    SetItemImage(AssetBundleName.Make, mAvatarMaterial.image_resource_name);
                    break;
                //face hair_color hair_style
                case 11:
                    SetItemImage(AssetBundleName.Face, mAvatarMaterial.image_resource_name);
                    break;
                //body -> suit rare_suit effect_suit spe_suit
                case 111:
                    SetItemImage(AssetBundleName.Body, mAvatarMaterial.image_resource_name);
                    break;
                //logo -> emblem
                case 110:
                    SetItemImage(AssetBundleName.Logo, mAvatarMaterial.image_resource_name);
                    break;
                //effect -> effect
                case 109:
                    SetItemImage(AssetBundleName.Effect, mAvatarMaterial.image_resource_name);
                    break;
                //background
                case 16:
                    SetItemImage(AssetBundleName.Background, mAvatarMaterial.image_resource_name);
                    break;
            }

            var playerItemList = Common.Data.PlayerDataGetter.GetPlayerItemDictionary();
            bool isHasItem = false;
            // An entry counts as owned only if its material id is non-zero, equals this secret's
            // id and its num is above zero; for example, a matching entry with num 0 is ignored.
            // The scan stops at the first owned match.
            foreach (var each in playerItemList) {
                var playerItem = each.Value;
                if (playerItem.m_avatar_material_id != 0 && playerItem.m_avatar_material_id == characterSecretInfo.m_avatar_material_id) {
                    if (playerItem.num > 0) {
                        isHasItem = true;
                        break;
                    }
                }
            }

            avatarOwn.SetActive(isHasItem);

            avatarDescription.text = mAvatarMaterial.title;
            // A non-zero coin_price picks the coin sprites and shows that price; otherwise it
            // shows the horo sprites and money_price. For example, coin_price 0 with money_price
            // 300 gives horo icons and a formatted 300.
            if (itemShop.coin_price != 0) {
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", coinIcon);
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", unitIcon);
            } else {
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", coinIcon);
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", unitIcon);
            }
            cost.text = NumberFormat.NumberThreeSprite(itemShop.coin_price != 0 ? itemShop.coin_price : itemShop.money_price);

            // Only a has_read value of 1 counts as read; any other value gets the open handler and
            // the open label.
            if (characterSecretInfo.has_read == 1) {
                viewBtn.GetComponentInChildren<Text>().text = Common.Language.LanguageJP.STORYPAGE_SECRETDETAIL_VIEWSECRET;
                viewBtn.onClick.AddListener(ViewBtnClickViewHandler);
            } else {
                viewBtn.onClick.AddListener(ViewBtnClickOpenHandler);
                viewBtn.GetComponentInChildren<Text>().text = Common.Language.LanguageJP.STORYPAGE_SECRETDETAIL_OPENSECRET;
            }
        }

        private void ViewBtnClickViewHandler() {
            SoundControll.getInstance().CreateSound("tap");
            // Plays the scenario from the stored path and file name, then closes the detail dialog
            // by destroying SecretDetailDlg under the UI container, if it is there.
            Scenario.ScenarioController.GetInstance().PlaySingle(characterSecretInfo.scenario_type, characterSecretInfo.utage_file_path, characterSecretInfo.utage_file_name);

            var t = Common.Scene.SceneConstant.UIContainer.transform.FindChild("SecretDetailDlg");
            if (t != null) {
                Destroy(t.gameObject);
            }
        }

        private void ViewBtnClickOpenHandler() {
            SoundControll.getInstance().CreateSound("tap");

            // Each click adds a new logic component to this object. The secret id and completion
            // callback are assigned before launch is set to true.
            BELOpenSecretLogic logic = gameObject.AddComponent<BELOpenSecretLogic>();
            logic.character_secret_id = characterSecretInfo.m_character_secret_id;
            logic.functionDel = OpenSecretFinished;
            logic.launch = true;
        }

        /// <summary>
        /// On failure nothing changes, so the button keeps the open handler and the player can
        /// press it again.
        /// </summary>
        private void OpenSecretFinished(bool succeed, object obj) {
            if (succeed) {
                // Old listeners are cleared first so the open handler does not fire alongside the
                // view handler added below.
                viewBtn.onClick.RemoveAllListeners();
                viewBtn.GetComponentInChildren<Text>().text = Common.Language.LanguageJP.STORYPAGE_SECRETDETAIL_VIEWSECRET;
                viewBtn.onClick.AddListener(ViewBtnClickViewHandler);
                if (showAnima != null) {
                    showAnima();
                }

                // The SecretScenario page is looked up under the page container; its grid is
                // refreshed only if the page is found.
                var t = Common.Scene.SceneConstant.sceneContainer.pageContainer.FindChild("SecretScenario");
                if (t != null) {
                    SecretScenario script = t.GetComponent<SecretScenario>();
                    script.RefreshGrid();
                }
            }
        }

        /// <summary>
        /// Each call adds a separate AssetBundleSpriteSetter component to this object, which loads
        /// the named sprite into avatarImage.
        /// </summary>
        private void SetItemImage(AssetBundleName type, string sourcName) {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, avatarImage);
        }

        /// <summary>
        /// Drops every listener added by SetData or OpenSecretFinished when the panel is destroyed.
        /// </summary>
        private void OnDestroy() {
            viewBtn.onClick.RemoveAllListeners();
        }
    }
}
