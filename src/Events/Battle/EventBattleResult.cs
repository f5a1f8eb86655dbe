/*
 * Shows the outcome of one event battle. SetResultData takes the server response; Start reads it
 * from PlayerSenceData.eventResponse unless fromVS is set. It then loads the SP gauge and fever
 * banner, picks a character image and result text, and writes the point and money gains. A DOTween
 * loop keeps two images turning back and forth, and Update steps the SP display as the lobby does.
 * Back returns to the previous view, first requesting a new guest list when too few unplayed
 * guests remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.Delegate;
using Game.Util;
using Game.Common.MasterEntities;
using System.IO;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.View;
using Game.Events.Avatar;

namespace Game.Events.Battle
{
	public class EventBattleResult : MonoBehaviour
	{
		public Image animeA;
		public Image animeB;
		public Image result;
		public Text upPointText;
		public Text characterAName;
		public Text characterAFansAdd;
		public Text characterBFansAdd;
		public Text characterATotalFans;
		public Text characterBTotalFans;
		public Image MaxIcon;
		public Text SPNum; 
		public Image SPIcon;//SP图标
		public GameObject fever;
		public Text feverTime;
		public Image character;
		public Text message;
		public GameObject animate;

		/// <summary>
		/// When true, Start skips loading the result, so SetResultData has to be called from
		/// outside.
		/// </summary>
		public bool fromVS;
		public BELAPIInfo apiInfo;
		private EventFeverTime feverTimeScript;
		private bool SPUpdate = false;
		private float delta = 0f;
		private int guestPlayerCount = 4;
		private int feverTimes = 5;

		private int recoveryTime = 60;//SP自动恢复时间60s/格
		private float increaseInterval = 1f;
		/// <summary>
		/// Copied from the response in SetResultData; PlayFeverAnima uses it to choose the win
		/// sound.
		/// </summary>
		private bool isWin = false;
		private int increaseMild = 0;
		private UpdateInfoData updateInfoData;
		/// <summary>
		/// The same one-time read of the system SP cap as in the lobby.
		/// </summary>
		private int spMax = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
		private bool duringFever;
		private EventCharacter eventCharacter;

		public Slider SP;
		public Text SPTxt;
		public Button toShop;

		public Text description;

		void Start()
		{
			if(!fromVS)
				SetResultData(PlayerSenceData.eventResponse);
		}

		/// <summary>
		/// A first fever in this response takes priority: the fever sound and effect play and the
		/// win sound is skipped. Otherwise a win plays the win sound with PlayerBgSound passed as
		/// the callback that starts the battle music again.
		/// </summary>
		public void PlayFeverAnima() {
			if (isFeverTimeAnimation()) {//播放fevertime动画
				SoundControll.getInstance().CreateSound("fever", null);
				GameObjectFactory.Create("Game/Main/Battle/Prefab/FeverAnima", SceneConstant.animeEffectContainer.transform);
			} else if(isWin){//播放胜利音效，然后重置音效为battle background
				SoundControll.getInstance().CreateSound("win", AssetBundleName.Sound.ToString(), PlayerBgSound);
			}
		}

		void InitData() {
			
			// The rotation loop starts as soon as data loading begins.
			StartAnimation();

            // eventCharacter must be set here, because BattleResultBody and the total points text
            // in SetResultData read it afterwards.
            eventCharacter = EventInstance.GetInstance().GetCurrentEventCharacter();
			SP.value = PlayerDataGetter.GetPlayer().player_login_info.GetSliderSp();
			SPNum.text = PlayerDataGetter.GetPlayer().player_login_info.GetSP().ToString();
			SPUpdate = true;
			feverTimeScript = this.GetComponentInChildren<EventFeverTime>();
			// Without a child EventFeverTime the banner is left unchanged and no end callback is
			// registered.
			if(null != feverTimeScript){
				var isFever = feverTimeScript.isFeverTime();
				if(isFever){
					// In fever, the banner text includes the event's unit name and the banner is
					// shown; the registered callback hides it when the countdown ends.
					this.feverTimeScript.fevertimeDesc.text = string.Format(LanguageJP.EVENT_BATTLE_RESULT_FEVER_TIME, EventInstance.GetInstance().GetEvent().unit_name);
					this.feverTimeScript.feverObj.SetActive(true);
				}
				this.feverTimeScript.UpdateFeverTimeCallBack = this.UpdateFeverTimeCallBack;
			}
		}

		private void PlayerBgSound() {
            Game.Common.Sound.SoundControll.getInstance().CreateSound("battle01", Game.Common.Assetbundle.AssetBundleName.Bgm.ToString());
		}

		public void SetResultData(BELResponse response)
		{
			// apiInfo and isWin are stored before InitData and BattleResultBody, which both read
			// them.
			this.apiInfo = response.API_INFO;
			this.isWin = apiInfo.is_win;
			this.updateInfoData = response.UPDATE_INFO;
			
			InitData();
			BattleResultBody();
			// A loss replaces the result sprite, hides the animated object and shows a button that
			// opens the shop dialog.
			if (!apiInfo.is_win)
			{
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Battle.ToString(), "result_lose_youlose", result);
				animate.SetActive(false);
				toShop.gameObject.SetActive(true);
                toShop.onClick.AddListener(BtnToShop);
			}

            this.characterAName.text = EventInstance.GetInstance().GetEvent().unit_name;
            // The bonus line appears only for a positive up_point; zero or less hides it.
            if (this.apiInfo.up_point > 0) {
                this.upPointText.text = string.Format(LanguageJP.EVENT_BATTLE_RESULT_UP_POINT_TEXT,this.apiInfo.up_point);
                this.upPointText.gameObject.SetActive(true);
            } else {
                this.upPointText.gameObject.SetActive(false);
            }
			
			// The gains get a leading plus sign, while the totals come from the event character
			// and the player record.
			this.characterAFansAdd.text = "+" + this.apiInfo.add_point.ToString();
			this.characterBFansAdd.text = "+" + this.apiInfo.add_money.ToString();
            this.characterATotalFans.text = this.eventCharacter.point.ToString();
			this.characterBTotalFans.text = PlayerDataGetter.GetPlayer().money.ToString();
		}

		public void SetSPValue() {
			this.SP.value = PlayerDataGetter.GetPlayer().player_login_info.GetSliderSp();
			int playerSP = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
			this.SPNum.text = playerSP.ToString();
			if (playerSP == spMax) {
				SPIcon.fillAmount = 100;
			}
		}
		void BattleResultBody()
		{
			// Picks one description at random from the master entries for this character and
			// outcome. With an empty list, Next(0, 0) returns 0 and the null branch leaves the
			// text empty.
			System.Random rd = new System.Random();
			List<MBattleResultDescription> battleResultDescriptions = MasterData.GetBattleResultDescription(eventCharacter.m_event_character_id,apiInfo.is_win);
			int tempRandom = rd.Next(0,battleResultDescriptions.Count);
            MBattleResultDescription battleResultDescription = battleResultDescriptions.Count == 0? null : battleResultDescriptions[tempRandom];
			if (apiInfo.is_win)
			{
				// The sprite name is the character's image resource name plus "_battle_win" or
				// "_battle_lose".
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.EventCharacter.ToString(), MasterData.GetMEventCharacter(eventCharacter.m_event_character_id).image_resource_name + "_battle_win", character);
			} else {
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.EventCharacter.ToString(), MasterData.GetMEventCharacter(eventCharacter.m_event_character_id).image_resource_name + "_battle_lose", character);
			}
			description.text = battleResultDescription == null ? string.Empty : battleResultDescription.description;
		}

		/// <summary>
		/// Opens the shop avatar dialog in the UI container.
		/// </summary>
		void BtnToShop(){
            GameObject item = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarDlg", SceneConstant.UIContainer.transform);
        }
		
		/// <summary>
		/// Invoked by EventFeverTime when its countdown reaches zero, hiding the fever banner.
		/// </summary>
		private void UpdateFeverTimeCallBack(){
			this.fever.SetActive(false);
		}

		void Update()
        {
			if(!this.SPUpdate) {
				return;
			}
            // Steps the slider as the lobby does, e.g. a slider of 40 after a step shows "60". The
            // icon fill advances once per second and wraps after recoveryTime ticks.
            if (this.SP.value > 0)
            {
                delta += UnityEngine.Time.deltaTime;
                if (delta > recoveryTime)
                {
                    delta = 0;
                    this.SP.value = this.SP.value - 1;
                    this.SPNum.text = (100 - this.SP.value).ToString();
                    if (this.SP.value == 0)
                    {
                        SPNum.gameObject.SetActive(false);
                        MaxIcon.gameObject.SetActive(true);

                    }
                }

                increaseInterval += Time.deltaTime;
                if (increaseInterval >= 1f) {
                    float tempFloat = 1f * (increaseMild / (float)recoveryTime);//每秒增加进度
                    
                    increaseMild += 1;
                    if(SPIcon.fillAmount >= 1f){//时间是数据的时候，置空
                        SPIcon.fillAmount = 0;
                    } else {
                        SPIcon.fillAmount = tempFloat;
                    }
                    increaseInterval = 0;
                    if (increaseMild >= recoveryTime) {
                        increaseMild = 0;
                    }
                }
            }
        }
        /// <summary>
        /// A turns to -180 and B to 180 over two seconds. A's completion starts ResetBegin, which
        /// turns both back to 0 and then calls StartAnimation again, giving an endless four-second
        /// cycle driven only by A's callbacks.
        /// </summary>
        void StartAnimation()
        {
            animeA.rectTransform.DORotate(new Vector3(0, 0, -180), 2.0f).SetEase(Ease.Linear).OnComplete(ResetBegin);
            animeB.rectTransform.DORotate(new Vector3(0, 0, 180), 2.0f).SetEase(Ease.Linear);
        }
        void ResetBegin()
        {
            animeA.rectTransform.DORotate(new Vector3(0, 0, 0), 2.0f).SetEase(Ease.Linear).OnComplete(StartAnimation);
            animeB.rectTransform.DORotate(new Vector3(0, 0, 0), 2.0f).SetEase(Ease.Linear);
        }

        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Show();
     
        }

		/// <summary>
		/// Returns the response's is_first_fever flag.
		/// </summary>
		public bool isFeverTimeAnimation() {
			bool success = false;
            if (apiInfo.is_first_fever)
            {
                success = true;
            }
            else{
                success = false;
            }
			return success;
		}
        /// <summary>
        /// The guest logic runs when no guest has been battled yet, or when fewer than
        /// guestPlayerCount unplayed guests remain. For example, with 10 guests in total and 7
        /// battled, 7 + 4 &gt; 10, so a new list is requested first.
        /// </summary>
        public void Back(){
            if(PlayerSenceData.eventHadPKGuestList.Count == 0 || PlayerSenceData.eventHadPKGuestList.Count + guestPlayerCount > PlayerSenceData.eventTotalNum){
                EventBattleGuestInfo();
            }else{
                ViewController.GetInstance().Back(null, true);
            }
        }

        /// <summary>
        /// The logic component is attached to this object, and its callback is assigned before
        /// launch is set to true. EventBattleGuestCallBack goes back whatever the success flag is.
        /// </summary>
        void EventBattleGuestInfo(){
            BELEventBattlePKGuestLogic eventBattlePKGuestLogic = this.gameObject.AddComponent<BELEventBattlePKGuestLogic>();
			eventBattlePKGuestLogic.functionDel = this.EventBattleGuestCallBack;
			eventBattlePKGuestLogic.launch = true;
        }

        void EventBattleGuestCallBack(bool success, object obj){
            ViewController.GetInstance().Back(null, true);
        }
	}
}
