/*
 * Shows the outcome of a battle from a BELResponse: the win or lose art, a randomly chosen
 * character line and voice, and the experience and money gained. SetResultData is the entry point.
 * Start calls it with PlayerSenceData.response, or the versus dialog calls it directly with fromVS
 * set to true. It stores apiInfo, which every later step reads. When the clash animation ends,
 * PKAnimationOnComplete plays the fever or win sound and opens the follow-up dialogs. Back returns
 * to the previous view, first refreshing the opponent list when too few unfought guests remain.
 */
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Module;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Tutorial;
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle{
    public class BattleResult : MonoBehaviour{

        public Image animeA;                // 第１アニメーション

        public Image animeB;                // 第２アニメーション

        public Image result;                // 戦闘結果画像（勝ち・負け）

        public Text totalExpsAdd;           // 合計経験値増加量テキスト

        public Text totalExps;              // 合計経験値テキスト

        public Text moneyAdd;               // グレートポイント増加量テキスト

        public Text totalMoney;             // 合計グレートポイントテキスト

        public Image MaxIcon;               // 最大増加量オブジェクト

        public GameObject fever;            // フィーバー発生時のオブジェクト

        public Image character;             // 勝つ時のキャラ画像
 
        public Text message;

        public GameObject animate;         // フィーバー時エフェクト

        public Button toShop;               // ショップへボタン

        public Text description;            // キャラ説明文

        /// <summary>
        /// Must be set before Start runs. When true, Start skips SetResultData because the creator
        /// has already passed the response in.
        /// </summary>
        public bool fromVS;                 // VSバトルを通じて発生したバトル結果の場合true

        public BELAPIInfo apiInfo;

        private PlayerCharacterGroup currentPlayerGroup;    // 現在選択中のプレイヤーキャラクターグループ

        private FeverTime feverTimeScript;                  // フィーバータイムの状態更新用スクリプト

        private bool isWin = false;                         // 戦闘に勝ったかどうか

        private PlayerCharacter currentCharacter;           // プレイヤーが選択中のキャラクター

        private bool duringFever = false;                   // フィーバー中かどうか

        private string voiceName;                           // 勝利時ボイス

        private GameObject voice;                           // ボイスオブジェクト

        /// <summary>
        /// Back adds this to the number of guests already fought when deciding whether the guest
        /// list must be reloaded.
        /// </summary>
        private int guestPlayerCount = 4;


        // 開始時処理
        void Start(){

            // The battle BGM is started here only when no root object named win_sound exists.
            GameObject goToFind = GameObject.Find("/win_sound");
            if(goToFind == null){
                // サウンド再生
                SoundControll.getInstance().CreateSound("battle01", AssetBundleName.Bgm.ToString(), null);
            }

            // Versus results are filled by the creator before Start runs; without this check they
            // would be set a second time from the shared response.
            if (!this.fromVS)
            {
                SetResultData(PlayerSenceData.response);
            }
        }

        /// <summary>
        /// Also used as the item drop dialog's close handler, so after a drop the level-up dialog
        /// opens only when after_level exceeds before_level.
        /// </summary>
        public void CloseBtnOnClickHandler(){
            if (this.apiInfo.level_up_details != null && this.apiInfo.level_up_details.after_level > this.apiInfo.level_up_details.before_level)
            {
                GameObjectFactory.Create("Game/Main/Battle/Prefab/LevelUpDlg", SceneConstant.UIContainer.GetComponentInChildren<SceneContainer>().transform);
            }
        }
        /// <summary>
        /// リザルト表示後の両アバターアニメーションアニメーション完了メソッド
        /// </summary>
        public void PKAnimationOnComplete(){

            // Fever takes precedence: on the first fever the fever sound and FeverAnima play
            // instead of the win music, even on a win.
            if(this.isFeverTimeAnimation()){
                SoundControll.getInstance().CreateSound("fever");
                GameObjectFactory.Create("Game/Main/Battle/Prefab/FeverAnima", SceneConstant.animeEffectContainer.transform);
            }
            else if (isWin)
            {
                // PlayerBgSound goes to CreateSound with the win music; it restores the battle BGM
                // only while the result page still exists.
                SoundControll.getInstance().CreateSound("win", AssetBundleName.Bgm.ToString(),  PlayerBgSound);
            }

            SetDlg();

        }

        /// <summary>
        /// Opens at most one dialog directly, and a reward drop wins over a level-up. The voice
        /// plays only without a level-up: before_level 5 and after_level 6 opens the level-up
        /// dialog and skips the voice, while 5 to 5 plays it.
        /// </summary>
        private void SetDlg()
        {
            if (this.apiInfo.drop_m_reward_id != 0)
            {
                GameObject dlg = GameObjectFactory.Create("Game/Main/Battle/Prefab/ItemDropDlg", SceneConstant.UIContainer.GetComponentInChildren<SceneContainer>().transform);
                dlg.GetComponent<ItemDropDlg>().closeBtnOnClickHandler = CloseBtnOnClickHandler;
            }
            // レベルアップした場合はレベルアップダイアログを表示する
            else if (this.apiInfo.level_up_details != null && this.apiInfo.level_up_details.after_level > this.apiInfo.level_up_details.before_level)
            {
                GameObjectFactory.Create("Game/Main/Battle/Prefab/LevelUpDlg", SceneConstant.UIContainer.GetComponentInChildren<SceneContainer>().transform);
            }


            if (this.apiInfo.level_up_details == null || this.apiInfo.level_up_details.after_level <= this.apiInfo.level_up_details.before_level)
            {
                SoundControll.getInstance().CreateSound(voiceName);
            }
        }
        /// <summary>
        /// 戦闘データ初期化(画面遷移)
        /// </summary>
        private void InitData() {

            // アバター同士切り替わるアニメーション
            this.StartAnimation();

            // isFeverTime is called for its side effects: it loads fever_end_at and the remaining
            // seconds, and hides feverObj when no fever is running. This must happen before the
            // text is drawn and the end callback is hooked.
            this.feverTimeScript = this.GetComponentInChildren<FeverTime>();
            if(null != feverTimeScript){
                feverTimeScript.isFeverTime();
                feverTimeScript.UpdateFeverText();
                feverTimeScript.UpdateFeverTimeCallBack = this.UpdateFeverTimeCallBack;
            }

            // On tutorial pages L000 or L012, showing the result advances the tutorial to its next
            // battle step.
            if (TutorialController.getInstance().IsTutorialPageNum("L000") || TutorialController.getInstance().IsTutorialPageNum("L012"))
            {
                TutorialController.getInstance().ShowTutorialMain().BattleStepNext();
            }
        }

        /// <summary>
        /// 戦闘場背景音に戻す
        /// </summary>
        private void PlayerBgSound(){
            // バトル結果画面でない場合はサウンドを戻さない
            Transform tranBattleResult = SceneConstant.sceneContainer.pageContainer.FindChild("BattleResult");
            // The win music can end after the player has left. This check keeps the battle BGM
            // from restarting on another page.
            if(tranBattleResult == null){
                return;
            }

            // サウンド再生
            SoundControll.getInstance().CreateSound("battle01", AssetBundleName.Bgm.ToString(), null);
        }

        // 戻る
        public void Back()
        {
            Battle.isNew = false;

            // The guest list is reloaded when none have been fought or when fought plus
            // guestPlayerCount exceeds totalNum. For example, with totalNum 10, 7 fought gives 11
            // and reloads, while 6 fought gives 10 and goes straight back.
            if (PlayerSenceData.hadPKGuestList.Count == 0 || PlayerSenceData.hadPKGuestList.Count + guestPlayerCount > PlayerSenceData.totalNum)
            {
                BattlePKDataInit();
            }
            else
            {
                ViewController.GetInstance().Back();
            }
        }

        /// <summary>
        /// 対戦相手の初期化データ
        /// </summary>
        private void BattlePKDataInit()
        {
            BELGuestPlayerListLogic belGuestPlayerListLogic = gameObject.AddComponent<BELGuestPlayerListLogic>();
            // The callback is assigned before launch, so the outcome reaches
            // GuestPlayerLogicCallBack.
            belGuestPlayerListLogic.functionDel = this.GuestPlayerLogicCallBack;
            belGuestPlayerListLogic.launch = true;
        }

        private void GuestPlayerLogicCallBack(bool success, object obj)
        {

            // On failure the view stays on the result page.
            if (success)
            {
                ViewController.GetInstance().Back();
            }
        }

        /// 戦闘データのセット
        public void SetResultData(BELResponse response)
        {

            // apiInfo, currentPlayerGroup and currentCharacter must be set before BattleResultBody
            // and the text updates below, which read them.
            this.apiInfo = response.API_INFO;

            //戦闘結果が勝ちだったかのフラグ
            this.isWin = this.apiInfo.is_win;

            //プレイヤーごと現在選択されているキャラクターグループの取得
            this.currentPlayerGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());

            //プレイヤーごと現在選択されているキャラクターグループの中の現在選択されているプレイヤーキャラクターの取得
            this.currentCharacter = PlayerDataGetter.GetCurrentSelectedPlayerCharacter();

            this.BattleResultBody();

            //戦闘に勝った場合
            if (this.apiInfo.is_win)
            {
                // On a win the shop button's parent row is hidden and the fever effect is shown.
                // On a loss the lose image replaces the result sprite and the shop button gets its
                // listener.
                toShop.transform.parent.gameObject.SetActive(false);
                animate.SetActive(true);
            }
            //戦闘に負けた場合
            else
            {
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Battle.ToString(), "result_lose_youlose", result);

                animate.SetActive(false);
                //メッセージ横ショップへのボタン
                this.toShop.onClick.AddListener(BtnToShop);
            }

            //プレイヤーごと現在選択されているキャラクターグループの中の現在選択されているプレイヤーキャラクター
            PlayerCharacter playerCharacter = currentPlayerGroup.SelectedPlayerCharacter();

            //アニメーション後のResult表示
            this.totalExpsAdd.text = "+" + NumberFormat.NumberThreeSprite(this.apiInfo.selected_character_add_exp);
            // The totals come from local player data rather than apiInfo.
            this.totalExps.text = NumberFormat.NumberThreeSprite(playerCharacter.experience_point);

            this.moneyAdd.text = "+" + NumberFormat.NumberThreeSprite((int)this.apiInfo.add_money);
            this.totalMoney.text = NumberFormat.NumberThreeSprite(PlayerDataGetter.GetPlayer().money);

            // Runs last, so the animation and fever display start only after all texts are set.
            this.InitData();
        }

        /// グループ先頭のプレイヤーキャラクターの取得
        private PlayerCharacter GetPlayerCharacter(PlayerCharacterGroup characterGroup)
        {
            // Returns the group's first character; an empty list makes the index access throw.
            return characterGroup.player_character_list[0];
        }

        private void BattleResultBody()
        {
            
            List<MBattleResultDescription> mBattleResultDescriptionList = GlobalData.MasterData.GetBattleResultDescription(this.currentCharacter.m_character_id, this.apiInfo.is_win);

            System.Random rand = new System.Random();
            // Next's upper bound is exclusive, so with 3 descriptions resultType is 0, 1 or 2.
            int resultType = rand.Next(0, mBattleResultDescriptionList.Count);

            MBattleResultDescription mBattleResultDescription = mBattleResultDescriptionList[resultType];
            MCharacter mCharacter = this.currentCharacter.MCharacter;

            // For example, a winning description with image_resource_name abc loads result_win_abc
            // from the character bundle.
            string filename =  "result_" + (mBattleResultDescription.is_win ? "win_" : "lose_") + mCharacter.image_resource_name;

            // Set picture of winner/loser character
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), filename, character);

            // Set result message
            this.description.text = mBattleResultDescription.description;

            // Set name of voice
            this.voiceName = mBattleResultDescription.voice_resource_name;

        }

        //ショップへ行くボタン
        private void BtnToShop(){
            GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarDlg", SceneConstant.UIContainer.transform);
        }


        #region Fever

        /// <summary>
        /// Handed to FeverTime in InitData. FeverTime calls it on every frame once no seconds
        /// remain, so it runs repeatedly.
        /// </summary>
        private void UpdateFeverTimeCallBack(){
            // フィーバー終了時に窮極無敵を非active
            fever.SetActive(false);
        }

        // レーザーアニメーションを入れ替える
        private void StartAnimation()
        {
            // Rotates A to -180 and B to 180 over 2 seconds. Only A's tween chains to ResetBegin,
            // which turns both back to 0 and then calls StartAnimation again, giving a 4-second
            // loop.
            animeA.rectTransform.DORotate(new Vector3(0, 0, -180), 2, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(ResetBegin);
            animeB.rectTransform.DORotate(new Vector3(0, 0, 180), 2, RotateMode.Fast).SetEase(Ease.Linear);
        }

        // 無限ループ
        private void ResetBegin() {
            // B needs no callback because it shares A's duration and ease; A alone drives the
            // loop.
            animeA.rectTransform.DORotate(new Vector3(0, 0, 0), 2, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(StartAnimation);
            animeB.rectTransform.DORotate(new Vector3(0, 0, 0), 2, RotateMode.Fast).SetEase(Ease.Linear);
        }

        #endregion
        private void OnEnable()
        {
            // The shared header is shown each time this page is enabled.
            SceneConstant.sceneContainer.header.Show();
        }
        /// <summary>
        /// フィーバー時帰還処理発生の判定
        /// </summary>
        /// <returns></returns>
        public bool isFeverTimeAnimation(){
            bool isAni = false;
            // The result simply mirrors apiInfo.is_first_fever.
            if (this.apiInfo.is_first_fever)
            {
                isAni = true;
                return isAni;
            }
            else
            {
                isAni = false;
                return isAni;
            }
        }
    }
}
