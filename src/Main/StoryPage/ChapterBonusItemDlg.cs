/*
 * Runs a reward dialog after a story chapter, set up in one of three ways: SetData for a chapter
 * bonus, SetScenarioResetData for a fixed scenario-reset reward, or SetEventChapterGet for an
 * event chapter bonus. The two reward-based setups look up the reward detail in master data and
 * load either an avatar-material sprite or an item sprite into itemImage. Start wires the two
 * buttons. The present button tears down open scenario pages and leaves the scenario for the
 * present box. The close button calls closeHandle and passes state to the StoryResult page. Both
 * paths destroy the dialog, and OnDestroy unhooks the listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Assetbundle;
using Game.Common.MasterEntities;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Scenario;
using Game.Common.Api.Model;

namespace Game.Main.StoryPage
{
    public class ChapterBonusItemDlg : MonoBehaviour
    {
        /// <summary>
        /// Only SetScenarioResetData and SetEventChapterGet write this; after SetData it keeps
        /// whatever text the prefab gives it.
        /// </summary>
        public Text title;
        public Image itemImage;
        /// <summary>
        /// Shown instead of itemImage for the scenario-reset reward; each setup method activates
        /// exactly one of these two images.
        /// </summary>
        public Image addGroupItem;
        public Text name;
        public Text description;
        /// <summary>
        /// Only SetEventChapterGet shows or hides this.
        /// </summary>
        public Text bottomText;

        // ボタンの参照
        public Button gotoPresentBtn;
        public Button closeBtn;

        // 代理の宣言　ここから
        public delegate void CloseHandleDelegate();
        /// <summary>
        /// Optional; the close button calls it, if set, before updating the StoryResult page, while
        /// the present button path never calls it.
        /// </summary>
        public CloseHandleDelegate closeHandle;
        // 代理の宣言　ここまで

        // チャプターボーナスを受け取る関数
        public void SetData(ChapterBonusItem chapterBonus)
        {
            // 変更してアイテム真
            name.text = chapterBonus.name;
            description.text = chapterBonus.description;
            itemImage.gameObject.SetActive(true);
            addGroupItem.gameObject.SetActive(false);
            // Only two reward shapes get a sprite: an avatar material with no item, or an item
            // with no avatar material. If both ids are zero or both are set, itemImage keeps
            // whatever sprite it already had.
            MRewardDetail reward = Common.GlobalData.MasterData.GetRewardDetai(chapterBonus.m_reward_id);
            if (reward.m_item_id == 0 && reward.m_avatar_material_id != 0)
            {
                MAvatarMaterial avatarMaterial = Common.GlobalData.MasterData.GetMAvatarMaterial(reward.m_avatar_material_id);
                // Avatar sprites come from the Avatar bundle and, unlike the item branch, are not
                // resized to native size.
                gameObject.AddComponent<AssetBundleSpriteSetter>().
                    CreateSprite(AssetBundleName.Avatar.ToString(), avatarMaterial.image_resource_name, itemImage);
            }
            else if (reward.m_item_id != 0 && reward.m_avatar_material_id == 0)
            {
                MItem item = Common.GlobalData.MasterData.GetMItem(reward.m_item_id);
                gameObject.AddComponent<AssetBundleSpriteSetter>().
                        CreateSprite(AssetBundleName.Item.ToString(), item.image_resource_name, itemImage);
                itemImage.SetNativeSize();
            }
        }

        // シナリオリセットを受け取る関数
        public void SetScenarioResetData()
        {
            // 変更してアイテム偽
            itemImage.gameObject.SetActive(false);
            // The reset reward draws a fixed sprite name from the Item bundle into addGroupItem
            // and uses fixed language texts instead of master data.
            addGroupItem.gameObject.SetActive(true);
            gameObject.AddComponent<AssetBundleSpriteSetter>().
                CreateSprite(AssetBundleName.Item.ToString(), "shiori_smb", addGroupItem);
            itemImage.SetNativeSize();
            title.text = LanguageJP.MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_TITLE;
            name.text = LanguageJP.MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_NAME;
            description.text = LanguageJP.MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_DESCRIPT;
        }

        // イベントチャプターボーナス受け取りを受け取る関数
        public void SetEventChapterGet(EventChapterBonusItem eventChapterBonus)
        {
            // With the present button hidden, the close button is moved to the local origin so it
            // sits alone; closing is the only way out of this variant.
            gotoPresentBtn.gameObject.SetActive(false);
            closeBtn.transform.localPosition = Vector3.zero;

            title.text = LanguageJP.EVENT_CHAPTERBONUS_ITEM_TITLE;
            // The footer note appears only when the event bonus comes with a bonus scenario.
            if (eventChapterBonus.have_bonus_scenario)
            {
                bottomText.text = LanguageJP.EVENT_CHAPTERBONUS_ITEM_BOTTOMTEXT;
                bottomText.gameObject.SetActive(true);
            }
            else
            {
                bottomText.gameObject.SetActive(false);
            }

            name.text = eventChapterBonus.name;
            description.text = eventChapterBonus.description;

            itemImage.gameObject.SetActive(true);
            addGroupItem.gameObject.SetActive(false);

            // Same avatar-or-item choice as in SetData.
            MRewardDetail reward = Common.GlobalData.MasterData.GetRewardDetai(eventChapterBonus.m_reward_id);
            if (reward.m_item_id == 0 && reward.m_avatar_material_id != 0)
            {
                MAvatarMaterial avatarMaterial = Common.GlobalData.MasterData.GetMAvatarMaterial(reward.m_avatar_material_id);
                gameObject.AddComponent<AssetBundleSpriteSetter>().
                    CreateSprite(AssetBundleName.Avatar.ToString(), avatarMaterial.image_resource_name, itemImage);
            }
            else if (reward.m_item_id != 0 && reward.m_avatar_material_id == 0)
            {
                MItem item = Common.GlobalData.MasterData.GetMItem(reward.m_item_id);
                gameObject.AddComponent<AssetBundleSpriteSetter>().
                        CreateSprite(AssetBundleName.Item.ToString(), item.image_resource_name, itemImage);
                itemImage.SetNativeSize();
            }

        }

        // Use this for initialization
        void Start()
        {
            gotoPresentBtn.onClick.AddListener(GotoPresentBtnClickHandler);
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        // プレゼント画面へ遷移する
        private void GotoPresentBtnClickHandler()
        {
            Game.Common.Sound.SoundControll.getInstance().CreateSound("tap", null, null);

            // Destroy the ScenarioContinuePage in the UIContainer
            Transform scenarioContinuePage = SceneConstant.UIContainer.transform.FindChild("ScenarioContinuePage");
            // FindChild returns null when the page is not open, so each page is destroyed only if
            // it is present.
            if (scenarioContinuePage != null)
            {
                UnityEngine.Object.Destroy(scenarioContinuePage.gameObject);
            }

            // Destroy the ScenarioEndPage in the UIContainer
            Transform scenarioEndPage = SceneConstant.UIContainer.transform.FindChild("ScenarioEndPage");
            if (scenarioEndPage != null)
            {
                UnityEngine.Object.Destroy(scenarioEndPage.gameObject);
            }

            // Scenario data is cleared before leaving, then Leave is handed the present box prefab
            // path as the next screen.
            ScenarioController.GetInstance().ClearCurrentScenarioData();
            ScenarioController.GetInstance().Leave("Game/Main/Present/Prefab/PresentBoxTemp"); ;

            UnityEngine.Object.Destroy(gameObject);
        }

        private void CloseBtnClickHandler()
        {
            Game.Common.Sound.SoundControll.getInstance().CreateSound("tap", null, null);
            // The caller's handler runs first, before the StoryResult page is updated and the
            // dialog is destroyed.
            if (closeHandle != null)
            { // 代理の呼ぶ
                closeHandle();
            }

            // ストーリー結果画面に変化前のキャラクターグループを設定する
            Transform storyResultPage = SceneConstant.sceneContainer.pageContainer.FindChild("StoryResult");
            if (storyResultPage != null)
            {
                StoryResult tempStoryResult = storyResultPage.GetComponent<StoryResult>();
                // Hands StoryResult the character group recorded before the scenario's changes,
                // and lets its heart effect play.
                tempStoryResult.SetBeforePlayerCharacterGroup(ScenarioAPISender.GetInstance().beforePlayerCharacterGroup);
                tempStoryResult.canShowHeartEffect = true;
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Mirrors the listeners added in Start.
            gotoPresentBtn.onClick.RemoveListener(GotoPresentBtnClickHandler);
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }

    }

}
