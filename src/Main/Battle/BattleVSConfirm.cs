/*
 * Confirmation dialog before a versus battle against a human guest, an event guest or a boss.
 * SetData or SetBossData places the opponent preview under container, fills the labels and wires
 * the start button to the matching handler. Pressing start sends the battle request through a
 * logic component added to this object. On success it starts the clash animation, opens the
 * matching result page with the response and destroys the dialog. While the dialog is open, the SP
 * recovery labels are refreshed every frame.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Module;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Events.Avatar;
using Game.Events.Battle;
using Game.Tutorial;
using Game.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle{

    public class BattleVSConfirm : MonoBehaviour{
        /**
         * VS確認画面を生成するオブジェクトとスクリプト
         */
        public Transform container;

        public Button startVSBtn;                   // OKボタン

        public Button closeBtn;                     // 閉じるボタン

        public GameObject closeNotActive;           // 閉じるボタンを無効化する

        public Text opponentName;                   // 対戦相手の名前

        public Text opponentFAN;                    // 対戦相手のFAN数

        private int mBossId;

        private GuestPlayer guest;

        private EventGuestPlayer eventGuest;

        public GameObject battlePKAvatar;            // VSを開始した際にアバターがぶつかるリアルAVATAR

        public GameObject ownPKAvatar;               // VSを開始した際にぶつかるバーチャルAVATAR

        private BELResponse response;

        /// <summary>
        /// Rich-text prefix for the level label; level 12 renders as a small Lv. followed by 12.
        /// </summary>
        private static string FANTEXT = "<size=20>Lv.</size>";

        public Text currentSP;
        public Text remaindTime;

        void Start(){
            closeBtn.onClick.AddListener(CloseBtnOnClickHandler);
            this.SPUpdate();
            // In the tutorial battle step the close button is disabled and an overlay marks it
            // inactive, so the battle must be started.
            if (TutorialController.getInstance().IsTutorialCurrentStep(TutorialStep.Battle.ToString()))
            {
                this.closeBtn.enabled = false;
                this.closeNotActive.SetActive(true);
            }
        }
        /// <summary>
        /// SP時間表示更新
        /// </summary>
        void Update(){
            SPUpdate();
        }
        /// <summary>
        /// 対戦相手が人間の場合
        /// </summary>
        /// <param name="go"></param>
        /// <param name="guest"></param>
        public void SetData(GameObject go, GuestPlayer guest){
            this.guest = guest;
            go.transform.SetParent(this.container);
            // Stretches the preview into container with unit scale, zero size delta and zero
            // anchored and local position.
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.localScale = Vector3.one;
            rt.sizeDelta = rt.anchoredPosition = Vector2.zero;
            go.transform.localPosition = Vector3.zero;
            opponentName.text = guest.player_name;
            opponentFAN.text = FANTEXT + guest.SelectedPlayerCharacter().level;

            startVSBtn.onClick.AddListener(StartBtnOnClickHandler);
        }
        /// <summary>
        /// 対戦相手がイベントポイントの場合
        /// </summary>
        /// <param name="go"></param>
        /// <param name="eventGuest"></param>
        public void SetData(GameObject go,EventGuestPlayer eventGuest){
            this.eventGuest = eventGuest;
            go.transform.SetParent(this.container);
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.localScale = Vector3.one;
            rt.sizeDelta = rt.anchoredPosition = Vector2.zero;
            go.transform.localPosition = Vector3.zero;
            // The event name goes on the first line. The second line is unit_name formatted into
            // EVENT_VS_POINT_TEXT, followed by the guest's point.
            opponentName.text = eventGuest.player_name + "\n" + string.Format(LanguageJP.EVENT_VS_POINT_TEXT, EventInstance.GetInstance().GetEvent().unit_name) + " " + eventGuest.point;
            startVSBtn.onClick.AddListener(StartEventBtnVSHandler);
        }
        /// <summary>
        /// APIから読み込んだテスタメントボスの場合
        /// </summary>
        /// <param name="go"></param>
        /// <param name="appearedBossId"></param>
        public void SetBossData(GameObject go, int appearedBossId)
        {
            this.mBossId = appearedBossId;

            go.transform.SetParent(this.container);
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.localScale = Vector3.one;
            rt.sizeDelta = rt.anchoredPosition = Vector2.zero;
            go.transform.localPosition = Vector3.zero;

            opponentName.text = GlobalData.MasterData.GetBattleBoss(appearedBossId).name;
            // Bosses have no level, so the level label is hidden.
            opponentFAN.gameObject.SetActive(false);

            startVSBtn.onClick.AddListener(StartBtnOnClickHandler);
        }

        /// <summary>
        /// バトルPKのデータ取得
        /// </summary>
        private void GetPKResult()
        {
            /**======= 必要なデータを準備する======= */

            BELBattlePKLogic belBattlePKLogic = gameObject.AddComponent<BELBattlePKLogic>();

            belBattlePKLogic.functionDel = this.ResultBattlePK;

            // A non-null guest marks a human battle; otherwise mBossId is sent. The guest id goes
            // into hadPKGuestList, which BattleResult.Back counts when deciding whether to reload
            // the guest list.
            if (this.guest != null)
            {
                belBattlePKLogic.guest_player_id = this.guest.player_id;
                PlayerSenceData.hadPKGuestList.Add(this.guest.player_id);
            }
            else {
                belBattlePKLogic.boss_id = this.mBossId;

            }

            // functionDel is assigned before launch, so ResultBattlePK is attached when the
            // request starts.
            belBattlePKLogic.launch = true;
        }
        /// <summary>
        /// バトル結果返した際
        /// </summary>
        /// <param name="success"></param>
        /// <param name="obj"></param>
        private void ResultBattlePK(bool success, object obj)
        {
           
            // response is stored before StartPKAnim because NormalAnimOverCallBack reads it to
            // fill the result page. On failure the dialog stays open, and its start listener was
            // already removed on click.
            this.response = obj as BELResponse;
            if (success)
            {
                StartPKAnim();

                PlayerSenceData.response = this.response;

                // The SP recovery timer restarts after each successful battle.
                BattleSP.GetInstance().RestartTime();

                // The clash keeps running after this destroy because StartPKAnim passed unparented
                // clones, not the dialog's own avatar.
                Destroy(this.gameObject);
            }
        }

        private void StartPKAnim()
        {
            // The own avatar is cloned from the Battle page and the opponent's from this dialog.
            // The result page is created right after StartPK returns. PlayBattleFeverAnim is
            // handed to StartPK as the callback that later reaches that page.
            ownPKAvatar = Instantiate(SceneConstant.sceneContainer.pageContainer.Find("Battle/Top/BattleAvatar").gameObject);
            battlePKAvatar = this.gameObject.transform.Find("Container/Content/Top/BattleAvatar").gameObject;

            Player player = PlayerDataGetter.GetPlayer();

            String guestName;
            if (guest != null)
            {
                guestName = guest.player_name;
            }
            else {
                // Without a guest, the opponent name comes from the boss master data.
                guestName = GlobalData.MasterData.GetBattleBoss(this.mBossId).name;
            }

            new BattlePK().StartPK(ownPKAvatar, player.first_name + " " + player.last_name, Instantiate(battlePKAvatar), guestName, PlayBattleFeverAnim);
            NormalAnimOverCallBack();
        }
        /// <summary>
        /// BATTLE回想の場合、パネルを本画面から遷移する
        /// </summary>
        private void PlayBattleFeverAnim()
        {
            // Finds the result page by name and, if present, runs PKAnimationOnComplete, which
            // plays the fever or win sound and opens the follow-up dialogs.
            Transform tranBattleResult = SceneConstant.sceneContainer.pageContainer.FindChild("BattleResult");
            if (tranBattleResult != null)
            {
                tranBattleResult.GetComponent<BattleResult>().PKAnimationOnComplete();
            }
        }

        private void StartEventPKAnim(){
            // Same flow as StartPKAnim, but the own avatar comes from the EventBattle page and the
            // flow ends in AnimOverCallBack.
            ownPKAvatar = Instantiate(SceneConstant.sceneContainer.pageContainer.Find("EventBattle/Top/BattleAvatar").gameObject);
            battlePKAvatar = this.gameObject.transform.Find("Container/Content/Top/BattleAvatar").gameObject;

            Player player = PlayerDataGetter.GetPlayer();
            new BattlePK().StartPK(ownPKAvatar, player.first_name + " " + player.last_name, Instantiate(battlePKAvatar), eventGuest.player_name, PlayEventBattleFeverAnim);

            AnimOverCallBack();
        }
        /// <summary>
        /// バトル回想の場合、パネルを本画面から遷移する
        /// </summary>
        private void PlayEventBattleFeverAnim()
        {
            //フィーバー処理発生のオブジェクトで
            Transform tranEventBattleResult = SceneConstant.sceneContainer.pageContainer.FindChild("EventBattleResult");
            if (tranEventBattleResult != null)
            {
                // Only the event result page is told to play its fever animation here.
                tranEventBattleResult.GetComponent<EventBattleResult>().PlayFeverAnima();
            }
        }
        /// <summary>
        /// PKスタートボタン
        /// </summary>
        private void StartBtnOnClickHandler()
        {
            // Removing the listener first keeps a second tap from sending another battle request.
            startVSBtn.onClick.RemoveListener(this.StartBtnOnClickHandler);
            //点ボタンボイス

            SoundControll.getInstance().CreateSound("enter");
            
            GetPKResult();
            
        }
        // イベントgHandle
        private void StartEventBtnVSHandler(){

            startVSBtn.onClick.RemoveListener(this.StartEventBtnVSHandler);
            //点ボタンボイス
            SoundControll.getInstance().CreateSound("enter");
            this.EventStartVS();

        }
        private void CloseBtnOnClickHandler(){
            //キャンセルボイス
            SoundControll.getInstance().CreateSound("cancel");
            //バトルPK対戦相手の表示画面を閉じる
            Destroy(this.gameObject);
        }

        private void OnDestroy()
        {
            startVSBtn.onClick.RemoveListener(this.StartBtnOnClickHandler);
            closeBtn.onClick.RemoveListener(CloseBtnOnClickHandler);
        }
        // イベントVS
        private void EventStartVS(){
            //対戦準備
            PlayerSenceData.eventHadPKGuestList.Add(this.eventGuest.player_id);
            /**======= 必要なデータを準備する======= */
            BELEventBattlePKLogic belEventBattlePKLogic = this.gameObject.AddComponent<BELEventBattlePKLogic>();
            // The event guest id is recorded before the request is sent, and the whole eventGuest
            // goes to the logic component.
            belEventBattlePKLogic.functionDel = this.EventResultBattlePK;
            belEventBattlePKLogic.eventGuest = this.eventGuest;
            belEventBattlePKLogic.launch = true;
        }
         /// <summary>
         /// イベントVSのバトル結果
         /// </summary>
         /// <param name="success"></param>
         /// <param name="obj"></param>
        private void EventResultBattlePK(bool success, object obj)
        {

            this.response = obj as BELResponse;
            if (success) {
                // Unlike the normal path, the shared eventResponse is stored before the animation
                // starts.
                PlayerSenceData.eventResponse = this.response;

                StartEventPKAnim();

                BattleSP.GetInstance().RestartTime();
                Destroy(this.gameObject);
            }

        }
        /// <summary>
        /// バトルアニメーション完了したら、結果情報オブジェクト生成メソッドを実行する
        /// </summary>
        private void NormalAnimOverCallBack(){

            //VSは本パネルからバトル結果を表示するため、表示生成する
             GameObject go = StackViewFactory.Create("Game/Main/Battle/Prefab/BattleResult", SceneConstant.sceneContainer.pageContainer, true).gameObject;
             // fromVS must be set before the new page's Start runs, so that Start does not load
             // the shared response itself.
             go.GetComponent<BattleResult>().fromVS = true;
             go.GetComponent<BattleResult>().SetResultData(this.response);

        }
        /// <summary>
        /// VSバトルアニメーション完了メソッド
        /// </summary>
        private void AnimOverCallBack(){
            //VSバトル
            GameObject go = StackViewFactory.Create("Game/Events/Battle/Prefab/EventBattleResult" ,SceneConstant.sceneContainer.pageContainer, true).gameObject;
            go.GetComponent<EventBattleResult>().fromVS = true;
            go.GetComponent<EventBattleResult>().SetResultData(this.response);
        }
        /// <summary>
        /// SP時間の関連データ
        /// </summary>
        public void SPUpdate(){
            // Recomputes the SP labels from to_sp_max_at; Update calls this every frame.
            SPRecoveryTime.RecoveryTime(PlayerDataGetter.GetPlayer().player_login_info.to_sp_max_at,this.currentSP,this.remaindTime);
        }
    }
}
