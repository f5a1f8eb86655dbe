/*
 * Page for a story checkpoint that needs a fan count, measured as the player's highest experience
 * value against the goal in ScenarioCheckPoint. SetStatus writes the current, goal and remaining
 * values, sets the progress bar, and shows either the not-achieved panel or the check button. The
 * check button plays a mission-clear animation; its close handler sends the checkpoint request,
 * and success opens the TicketCheck page. The other buttons open the battle page, an
 * experience-item dialog, or the lack-of-items dialog. A static flag lets another screen request a
 * one-time mission animation on the next Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Util;
using Game.Common.Api;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.MasterEntities;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.Common.Assetbundle;
using Game.Main.Item;
using Game.Main.Battle;

namespace Game.Main.StoryPage 
{
    using static Game.Scenario.ScenarioData;
    public class FanCheckPoint : MonoBehaviour
    {

        /// <summary>
        /// Set from outside; Start consumes it, so only the next page start shows the mission
        /// animation.
        /// </summary>
        public static bool isNeedShowAnim = false;
        /// <summary>
        /// 目標達成時のチェックボタン。
        /// </summary>
        public Button checkButton;

        /// <summary>
        /// 未だ達成しないパネルを表する画像
        /// </summary>
        public GameObject notAchievePanel;

        /// <summary>
        /// 未達成の文字を表する画像
        /// </summary>
        public GameObject notAchieve;

        /// <summary>
        /// ゲストの戦闘するボタン。
        /// </summary>
        public Button battleBtn;

        /// <summary>
        /// アイテムを使うボタン。
        /// </summary>
        public Button useItemBtn;

        /// <summary>
        /// 現在のファンの数のテキスット。
        /// </summary>
        public Text currentFan;

        /// <summary>
        /// 到達するファンの数のテキスット。
        /// </summary>
        public Text achieveFan;

        /// <summary>
        /// 願うファン増加のテキスット。
        /// </summary>
        public Text wantFan;

        /// <summary>
        /// 進行状況のスライダー。
        /// </summary>
        public Slider slider;

        /// <summary>
        /// 説明のテキスット。
        /// </summary>
        public Text description;

        // 目標ポイントを達成した後のチェックボタンの重複クリック防止フラグ
        bool btnCanClick = true;

		// Use this for initialization
		void Start ()
        {
            // Switches the background music to the "mypage" track from the Bgm bundle each time
            // the page starts.
            Common.Sound.SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString(), null);
            // 戦闘でファン獲得のボタンを追加する。
            battleBtn.onClick.AddListener(BattleBtnClickHandler);

            useItemBtn.onClick.AddListener(useItemBtnClickHandler);

            // スライダーをコントロールする。
            slider.enabled = false;

            // 現在のファンの数を表示する。
            SetStatus();

            // 崇拝のファン獲得のチェックボタンを追加する。
            checkButton.onClick.AddListener(CheckButtonOnClickHandler);

            // ゲームアニメを表示する
            if (isNeedShowAnim)
            {
                // The flag is cleared right after the coroutine starts, so later starts skip the
                // animation until something sets it again.
                StartCoroutine(ShowAnim());
                isNeedShowAnim = false;
            }

            // 重複クリック防止フラグ初期化
            btnCanClick = true;
        }

        /// <summary>
        /// 現在のファンの数を表示する処理。
        /// </summary>
        public void SetStatus()
        {
            // 現在のファンの数を取得みて、表示する。
            int experiencePoint = PlayerDataGetter.GetCurrentHighestExpNum();

            currentFan.text = NumberFormat.NumberThreeSprite(experiencePoint).ToString();

            // 目標崇拝数を取得して、表示する。
            achieveFan.text = NumberFormat.NumberThreeSprite(ScenarioCheckPoint.experience_point).ToString();

            // 目標の文字を取得して、表する。（40人様に喜んでいただくのはきっと夢じゃありません。）
            description.text = ScenarioCheckPoint.description;

            // Reaching the goal exactly counts as achieved. Example with goal 40: a value of 30
            // shows 10 still wanted and a bar at 30/40 = 0.75; a value of 50 shows 0 wanted, and
            // its ratio of 1.25 is capped at 1 when the slider is set. The float cast keeps the
            // ratio from being integer-divided to 0.
            if (experiencePoint >= ScenarioCheckPoint.experience_point)
            {
                // 目標を超えると、
                notAchievePanel.SetActive(false);
                notAchieve.SetActive(false);

                checkButton.gameObject.SetActive(true);

                // Both branches place the three widgets at the same positions; only the panels,
                // the check button and the remaining count differ.
                currentFan.transform.localPosition = new Vector3(62f, 85f, 0f);
                slider.transform.localPosition = new Vector3(0f, -20f, 0f);
                achieveFan.transform.localPosition = new Vector3(117f, 25f, 0f);
                wantFan.text = "0";
            }
            else
            {
                // 未達成を表する。
                notAchievePanel.SetActive(true);
                notAchieve.SetActive(true);

                checkButton.gameObject.SetActive(false);

                currentFan.transform.localPosition = new Vector3(62f, 85f, 0f);
                slider.transform.localPosition = new Vector3(0f, -20f, 0f);
                achieveFan.transform.localPosition = new Vector3(117f, 25f, 0f);
                // Remaining fans are goal minus current, which is positive here because current is
                // below the goal.
                wantFan.text = NumberFormat.NumberThreeSprite(ScenarioCheckPoint.experience_point - experiencePoint).ToString();
            }

            // スライダーの値を設置する。
            slider.value = Mathf.Min((float)experiencePoint / ScenarioCheckPoint.experience_point, 1f);
        }
        IEnumerator ShowAnim()
        {
            // Short wait before the mission animation is spawned in the effect container.
            yield return new WaitForSeconds(0.2f);
            Game.Common.Factory.GameObjectFactory.Create("Game/Common/Prefab/MissionAnim", SceneConstant.animeEffectContainer.transform);
        }

        void OnDestroy()
        {
            // 崇拝のファン獲得のチェックボタンを削除する。
            checkButton.onClick.RemoveListener(CheckButtonOnClickHandler);
            battleBtn.onClick.RemoveListener(BattleBtnClickHandler);
            useItemBtn.onClick.RemoveListener(useItemBtnClickHandler);
        }

        /// <summary>
        /// 崇拝のファン獲得処理
        /// </summary>
        void CheckButtonOnClickHandler()
        {
            // Blocks repeat presses while the animation and request are in flight; only the
            // request's completion handler resets the flag.
            if (!btnCanClick) return;

            btnCanClick = false;
            GameObject go = GameObjectFactory.Create("Game/Common/Prefab/MissionClearAnim", SceneConstant.animeEffectContainer.transform);
            MissionClearAnim missionClearAnim = go.GetComponent<MissionClearAnim>();
            // The checkpoint request goes out only when the animation closes, not on the click
            // itself.
            missionClearAnim.closeHandler = CloseMissionClearAnim;
        }

        void CloseMissionClearAnim()
        {
            SendScenarioCheckpointAPI();
        }

        // リクエスト終了処理
        void BELScenarioCheckpointCompleteHandler(bool success, object obj)
        {
            if (success)
            { // 表を表示する
                // TicketCheck is pushed onto the page stack only on success; a failure just
                // re-enables the check button.
                StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer, true);
            }

            // 重複クリック防止フラグ初期化
            btnCanClick = true;
        }

        void SendScenarioCheckpointAPI()
        {
            // A new request component is added to this object for each send.
            BELScenarioCheckpointLogic bELScenarioCheckpointLogic = gameObject.AddComponent<BELScenarioCheckpointLogic>();
            bELScenarioCheckpointLogic.functionDel = BELScenarioCheckpointCompleteHandler;
            bELScenarioCheckpointLogic.launch = true;
        }

        // 戦闘でファン獲
        void BattleBtnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Battle/Prefab/Battle", SceneConstant.sceneContainer.pageContainer, true);
        }

        /// <summary>
        /// アイテムを使うボタンクリック
        /// </summary>
        private void useItemBtnClickHandler()
        {
            // Only the first owned item of type 106 is offered: the loop returns after opening
            // EXPUseDlg for it, so later type-106 items are never shown.
            List<BELPlayerItem> playerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();

            foreach (BELPlayerItem playerItem in playerItemList)
            {
                if (playerItem.item_type == 106 && playerItem.num > 0)
                {
                    GameObject go = GameObjectFactory.Create("Game/Main/Item/Prefab/EXPUseDlg", SceneConstant.UIContainer.transform);
                    ItemUseCommonDlg dlg = go.GetComponentInChildren<ItemUseCommonDlg>();
                    dlg.SetData(playerItem);
                    return;
                }
            }

            // 増加経験値アイテムの数は「0」の場合、
            MItem mItem = Common.GlobalData.MasterData.GetMItemByType(106);
            // Reached only when no type-106 item is owned. The lack dialog is shown only if master
            // data defines such an item; otherwise the click does nothing.
            if (mItem != null)
            {// 経験値アイテム不足ダイアログを表示する
                GameObject go = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ExpUpLackDlg", SceneConstant.UIContainer.transform);
            }
        }

        void OnEnable()
        {
            // ヘッドを表示するする
			if(SceneConstant.sceneContainer.header != null) {
				// Runs each time the page is enabled, and the header is shown again only if the
				// scene container has one.
				SceneConstant.sceneContainer.header.Show();
			}
        }

    }
}
