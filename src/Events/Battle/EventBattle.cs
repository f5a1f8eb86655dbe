/*
 * Drives the event battle lobby. On start it plays the battle music, marks the session as an
 * event, wires the back and avatar-edit buttons, and builds the player's event avatar; only then
 * does it fill the SP gauge, the points panel and up to four guest cards. Each guest card reports
 * a tap to BattleInfoHandler, which opens a versus, SP-refill or shortage dialog depending on
 * stored SP and gold items. Update steps the SP display every second and, while the shared fever
 * flag is set, asks EventFeverTime whether the fever is over so the stars can be cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.GlobalData;
using System;
using Game.Common.Sound;
using Game.Common.Assetbundle;
using Game.Common.View;
using Game.Common.Scene;
using Game.Common.MyAvatarImage;
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.Data;
using Game.Events.Avatar;
using Game.Common.Language;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Main.Avatar;
using Game.Main.Battle;
using Game.Common.Api.BusinessEntities;
using System.Linq;

namespace Game.Events.Battle
{
    public class EventBattle : MonoBehaviour
    {

        public Button BackBtn;
        public Button AvatarBtn;

        public Slider sp;
        public Image MaxIcon;
        public Text spNum;
        public Image spIcon;

        public Transform light;
        public Transform turnlight;
        
        public Button resetBtn;
        public Transform avatarItem;
        /// <summary>
        /// Seconds counted toward the next one-step slider change; it goes back to 0 each time it
        /// passes recoveryTime.
        /// </summary>
        private float delta = 0f;
        /// <summary>
        /// Upper bound on guest cards; GetRandomGuestDictionary stops collecting once it has this
        /// many.
        /// </summary>
        private int guestPlayerCount = 4;
        /// <summary>
        /// Minimum stored SP a guest tap needs to open the versus confirmation instead of a refill
        /// or shortage dialog.
        /// </summary>
        private int battleSP = 20;

        private string rightBodyName;
        private string rightFaceName;
        private string rightMakingName;

        private string bodyName;
        private string faceName;
        private string makingName;
        private string backgroundName;

        private string effectName;

        private string logoName;

        /// <summary>
        /// Seconds per SP recovery step. It is used both for slider stepping and as the divisor of
        /// the icon fill fraction.
        /// </summary>
        private int recoveryTime = 60;
        /// <summary>
        /// Starts at 1, so the first Update after InitData already runs the once-per-second icon
        /// block.
        /// </summary>
        private float increaseInterval = 1f;
        /// <summary>
        /// Counts the one-second ticks inside the current recovery step and wraps to 0 at
        /// recoveryTime.
        /// </summary>
        private int increaseMild = 0;
        EventBattleInfo battleInfo;
        EventFeverTime feverTimeScript;
        public Transform customerAvatarImageParent;

        /// <summary>
        /// Update does nothing until InitData has loaded the slider and label.
        /// </summary>
        private bool spUpdate = false;
        private List<GameObject> customAvatarImageList = new List<GameObject>();

        /// <summary>
        /// Read once, when the component is created, from the system parameters held by
        /// PlayerDataGetter.
        /// </summary>
        private int spMax = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;

        void Start()
        {
            SoundControll.getInstance().CreateSound("battle01", AssetBundleName.Bgm.ToString());
            EventInstance.GetInstance().isEvent = true;
            BtnEventRegister();
            CreateAvatar();
            // InitData runs last, so the player's avatar already exists when the points panel and
            // guest cards are built.
            InitData();
        }

        void InitData() {
            sp.value = PlayerDataGetter.GetPlayer().player_login_info.GetSliderSp();
            spNum.text = PlayerDataGetter.GetPlayer().player_login_info.GetSP().ToString();
            spUpdate = true;
            // battleInfo.SetData must run before feverTimeScript is read below, because SetData is
            // what finds EventFeverTime and stores it on the info panel.
            battleInfo = this.GetComponentInChildren<EventBattleInfo>();
            battleInfo.SetData(EventInstance.GetInstance().GetCurrentEventCharacter());
            feverTimeScript = battleInfo.feverTimeScript;
            CreateCustomAvatars();
            // Calls StartLight at once and then every second, alternating the two light
            // transforms.
            InvokeRepeating("StartLight", 0f, 1f);
        }

        void StartLight()
        {
            // Each call swaps the two local positions, so the highlights trade places and repeated
            // calls blink between two spots.
            var position = turnlight.localPosition;
            turnlight.localPosition = light.localPosition;
            light.localPosition = position;
        }
        void CreateAvatar()
        {
            var avatar = avatarItem.gameObject.AddComponent<EventCreateAvatarManager>();
            EventCharacter character = Game.Events.Avatar.EventInstance.GetInstance().GetCurrentEventCharacter();
            avatar.CreateEventAvatar(character, true, null);
        }

        void BtnEventRegister()
        {
            BackBtn.onClick.AddListener(Back);
            AvatarBtn.onClick.AddListener(AvatarSkip);
        }

        void Back() {
            ViewController.GetInstance().Back(null, true);
        }
        public void CreateCustomAvatars()
        {
			// index is the guest's position among the chosen guests (0 to guestPlayerCount - 1)
			// and is handed to each card.
			Dictionary<int, EventGuestPlayer> guestDictionary = GetRandomGuestDictionary(PlayerDataGetter.GetEventGuestPlayerDictionary());
            
			int index = 0;
			foreach (KeyValuePair<int, EventGuestPlayer> keyValue in guestDictionary){
                CreateCustomAvatar(keyValue.Value, index);
                index ++;
            }
        }
        void CreateCustomAvatar(EventGuestPlayer eventGuestPlayer, int index)
        {
            // Each card gets its own prefab instance under customerAvatarImageParent and is
            // subscribed so a tap reaches BattleInfoHandler. It is then kept in
            // customAvatarImageList.
            var avatarData = new EventCreateAvatarManager().CreateEventAvatarTarget(eventGuestPlayer, true);
            GameObject custom = GameObjectFactory.Create("Game/Main/Battle/Prefab/CustomerAvatarImage", customerAvatarImageParent);
            CustomerAvatarImage customerAvatarImage = custom.GetComponent<CustomerAvatarImage>();
            customerAvatarImage.SetData(avatarData, eventGuestPlayer, index);
            customerAvatarImage.sendEventBattleInfo += BattleInfoHandler;
            customAvatarImageList.Add(custom);
        }       
        void BattleInfoHandler(GameObject go, EventGuestPlayer guest) {
            // Stored SP is checked first and a gold item second. For example, with SP 25 the
            // versus dialog opens, and with SP 10 plus one gold item the refill dialog opens.
            int playerSP = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            PlayerItem item = BELLocalPlayerData.GetPlayerItemByType((int)ItemType.GOLD);
            if (playerSP >= battleSP) {//背包里面有SP
                GameObject vsDialog = GameObjectFactory.Create("Game/Main/Battle/Prefab/BattleVSConfirm", SceneConstant.UIContainer.transform);
                BattleVSConfirm battleVSConfirm = vsDialog.GetComponent<BattleVSConfirm>();
                battleVSConfirm.SetData(go, guest);
            } else if (item != null && item.num > 0) {//背包里没有SP，但有个金币道具
                GameObject addSPDlg = GameObjectFactory.Create("Game/Main/Battle/Prefab/AddLPDlg", SceneConstant.UIContainer.transform);
                AddSPDlg addSP = addSPDlg.GetComponent<AddSPDlg>();
                // After a refill the dialog calls SetAPValue, so this screen's gauge and label
                // show the new SP.
                addSP.setAPValueHandler = SetAPValue;
            } else {//SP和道具金币都没有，提示条去商店
                GameObject lpLackDlg = GameObjectFactory.Create("Game/Main/Battle/Prefab/LPLackDlg", SceneConstant.UIContainer.transform);
                LPShortageDlg  lpShortageDlg = lpLackDlg.GetComponent<LPShortageDlg>();
            }
        }

        public void SetAPValue() {
            int playerSP = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            // Reloads the slider and label from the player record rather than local counters, so
            // Update carries on from the refreshed value.
            this.sp.value = PlayerDataGetter.GetPlayer().player_login_info.GetSliderSp();
            this.spNum.text = playerSP.ToString();
            if (playerSP == spMax) {
                spIcon.fillAmount = 100;
            }
        }

        /// <summary>
        /// Walks the source dictionary in its enumeration order, skips guests already battled in
        /// this event (eventHadPKGuestList), ignores repeated player ids and stops at
        /// guestPlayerCount entries. A null or empty source gives an empty dictionary, so no cards
        /// are created.
        /// </summary>
        Dictionary<int, EventGuestPlayer> GetRandomGuestDictionary(Dictionary<int, EventGuestPlayer> eventGuestPlayerDictionary) {
            Dictionary<int, EventGuestPlayer> dictionary = new Dictionary<int, EventGuestPlayer>();
            if (eventGuestPlayerDictionary == null || eventGuestPlayerDictionary.Keys.Count == 0) {
                return dictionary;
            }
            foreach (KeyValuePair<int,EventGuestPlayer> pair in eventGuestPlayerDictionary)
            {
                int randomMemberIndex = new System.Random().Next(eventGuestPlayerDictionary.Keys.Count);
                // The limit is checked before the current pair is looked at, so no more than
                // guestPlayerCount entries are ever added.
                if (dictionary.Keys.Count >= guestPlayerCount) {
                    break;
                }
                EventGuestPlayer eventGuestPlayer = pair.Value;
                if (PlayerSenceData.eventHadPKGuestList.Contains(eventGuestPlayer.player_id)){
                    continue;
                }
                if (!dictionary.ContainsKey(eventGuestPlayer.player_id))
                {
                    dictionary.Add(eventGuestPlayer.player_id, eventGuestPlayer);
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Opens avatar edit as a stacked page above this one in the page container.
        /// </summary>
        void AvatarSkip() {
            StackViewFactory.Create("Game/Events/Avatar/Prefab/EventAvatarEdit", SceneConstant.sceneContainer.pageContainer, true);
        }

        void Update() {
            if(!this.spUpdate) {
                return;
            }
            // The recovery display only runs while the slider is above 0; when it reaches 0 the
            // number is hidden and the max icon shown.
            if (this.sp.value > 0) {
                delta += UnityEngine.Time.deltaTime;
                // Every recoveryTime seconds the slider drops by one and the label shows 100 minus
                // the slider, e.g. a slider of 30 shows "70".
                if (delta > recoveryTime) {
                    delta = 0;
                    this.sp.value = this.sp.value - 1;
                    this.spNum.text = (100 - this.sp.value).ToString();
                    if (this.sp.value == 0) {
                        spNum.gameObject.SetActive(false);
                        MaxIcon.gameObject.SetActive(true);
                        spIcon.fillAmount = 1;
                    }
                }

                increaseInterval += Time.deltaTime;
                if (increaseInterval >= 1f) {
                    // The fill uses the count before it is incremented, e.g. increaseMild 30 of 60
                    // gives 0.5; an icon that is already full is emptied on the next tick instead.
                    float tempFloat = 1f * (increaseMild / (float)recoveryTime);//每秒增加进度
                    
                    increaseMild += 1;
                    if(spIcon.fillAmount >= 1f){//时间是数据的时候，置空
                        spIcon.fillAmount = 0;
                    } else {
                        spIcon.fillAmount = tempFloat;
                    }
                    increaseInterval = 0;
                    if (increaseMild >= recoveryTime) {
                        increaseMild = 0;
                    }
                    // Fever is re-checked at most once per second, and only while the shared flag
                    // says a fever is running.
                    if(PlayerSenceData.eventDuringFeverTime) UpdateFeverStars();
                }
            }
        }

        /// <summary>
        /// When the fever has ended, this clears the stars and resets the shared flag, which stops
        /// further checks from Update. isFeverTime also refreshes its countdown fields and hides
        /// its own icon when not in fever.
        /// </summary>
        void UpdateFeverStars(){
            if (battleInfo != null && feverTimeScript != null){
                bool isFever = feverTimeScript.isFeverTime();
                if (!isFever){
                    battleInfo.ForbiddenFeverTime();
                    PlayerSenceData.eventDuringFeverTime = false;
                }
            }
        }

        /// <summary>
        /// Shows the shared header each time the view becomes active, including on return from a
        /// stacked page.
        /// </summary>
        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Show();
        }
    }
}
