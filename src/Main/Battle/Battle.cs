/*
 * The battle lobby screen. It fills a row of challenger images from a guest list, either requested
 * again through BELGuestPlayerListLogic when isNew is set or taken from the list PlayerDataGetter
 * already holds. The first slot may be a boss instead of a guest. Tapping a challenger checks SP:
 * with enough SP a versus confirmation opens, otherwise an SP-recovery dialog or a shortage
 * dialog. Start also fills BattleInfo and its fever state, swaps two lights every second, and
 * moves certain tutorial pages on.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Tutorial;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class Battle : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives this screen; OnDestroy sets it back to true, so the next opening
        /// requests a new guest list unless something clears it first.
        /// </summary>
        public static bool isNew = true;
        public Button BackBtn;
        public Button AvatarBtn;
        public Image MaxIcon;

        public Transform light;
        public Transform turnlight;
        public Button resetBtn;

        private float delta = 0f;
        private string rightBodyName = string.Empty, rightFaceName = string.Empty, rightMakingName = string.Empty;
        private string bodyName = string.Empty, faceName = string.Empty, makingName = string.Empty;
        private string backgroundName = string.Empty, effectName = string.Empty, logoName = string.Empty;

        private List<GuestPlayer> challengerList;
        /// <summary>
        /// SP cost of one battle; below it a challenger tap opens a recovery or shortage dialog
        /// instead of the confirmation.
        /// </summary>
        private int battleSP = 1;

        private int increaseMild;

        private BattleInfo battleInfo;
        private FeverTime feverTimeScript;
        private Game.Common.Api.Model.BELResponse belResponse;

        public Transform customerAvatarImageParent;
        private List<GameObject> customAvatarImageList = new List<GameObject>();
        private int recoveryTime = 60;
        private float increaseInterval = 1.0f;

        void Start()
        {
            SoundControll.getInstance().CreateSound("battle01", AssetBundleName.Bgm.ToString());

            belResponse = PlayerSenceData.response;
            // A new visit clears the record of guests already fought and requests a new list;
            // otherwise the list PlayerDataGetter already holds is shown again.
            if(isNew)
            {
                PlayerSenceData.hadPKGuestList.Clear();
                BattlePKDataInit();
            }
            else
            {
                GuestPlayer(ConvertToList(PlayerDataGetter.GetGuestPlayerList()));
            }                
            
            BackBtn.onClick.AddListener(BackBtnOnClickHandler);
            AvatarBtn.onClick.AddListener(AvatarBtnOnClickHandler);           

            // BattleInfo must be found in the children before its fever script is read on the next
            // lines.
            battleInfo = this.GetComponentInChildren<Game.Main.Battle.BattleInfo>();     
            battleInfo.SetData(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
            feverTimeScript = battleInfo.feverTimeScript;
            feverTimeScript.UpdateFeverText();
            // Called by name, so renaming StartLight stops the blinking without a compile error.
            InvokeRepeating("StartLight", 0f, 1f);

            // Tutorial pages L000 and L012 both pass through this screen, and the tutorial moves
            // on as soon as it opens.
            if (TutorialController.getInstance().IsTutorialPageNum("L000")
                || TutorialController.getInstance().IsTutorialPageNum("L012"))
            {
                TutorialController.getInstance().ShowTutorialMain().BattleStepNext();
            }
        }

        /// <summary>
        /// The list request runs in a component added to this object; the images are built only
        /// when its callback reports success.
        /// </summary>
        private void BattlePKDataInit()
        {
            
            BELGuestPlayerListLogic listLogic = gameObject.AddComponent<BELGuestPlayerListLogic>();
            listLogic.functionDel = GuestPlayerLogicCallBack;
            listLogic.launch = true;
        }

        private void GuestPlayerLogicCallBack(bool success, object obj)
        {
            if (success)
            {
                GuestPlayer(ConvertToList(PlayerDataGetter.GetGuestPlayerList()));
            }
        }


        /// <summary>
        /// Swapping the two positions each second makes light and turnlight trade places.
        /// </summary>
        private void StartLight()
        {
            Vector3 tempPos = turnlight.localPosition;
            turnlight.localPosition = light.localPosition;
            light.localPosition = tempPos;            
        }

        void BackBtnOnClickHandler()
        {
            ViewController controller = ViewController.GetInstance();
            controller.Back(null,true);
        }

        void AvatarBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);
        }

        /// <summary>
        /// Handler for a guest image tap. go is the object raised by the image event; it is
        /// destroyed only when SP is short, after the recovery or shortage dialog has been opened.
        /// </summary>
        void BattleInfoHandler(GameObject go,GuestPlayer guest)
        {
            int spCurrent = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            if (spCurrent >= battleSP)
            {
                GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/BattleVSConfirm", SceneConstant.UIContainer.transform);
                BattleVSConfirm script = obj.GetComponent<BattleVSConfirm>();
                script.SetData(go, guest);
            }
            else
            {
                // Any owned item of type 101 with a positive count leads to the recovery dialog;
                // without one, the shortage dialog opens.
                PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType(101);
                if (null != playerItem && playerItem.num > 0)
                {
                    GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/AddLPDlg", SceneConstant.UIContainer.transform);
                    AddSPDlg script = obj.GetComponent<AddSPDlg>();
                }
                else
                {
                    GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/LPLackDlg", SceneConstant.UIContainer.transform);
                    LPShortageDlg script = obj.GetComponent<LPShortageDlg>();
                }
                Destroy(go);
            }
        }

        /// <summary>
        /// Same SP check as BattleInfoHandler, but the confirmation is given the boss id instead of
        /// a guest.
        /// </summary>
        void BattleBossInfoHandler(GameObject go,int appearedBossId)
        {
            int spCurrent = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType(101);
            if (spCurrent >= battleSP)
            {
                GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/BattleVSConfirm", SceneConstant.UIContainer.transform);
                BattleVSConfirm script = obj.GetComponent<BattleVSConfirm>();
                script.SetBossData(go, appearedBossId);
            }
            else
            {
                if (null != playerItem && playerItem.num > 0)
                {
                    GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/AddLPDlg", SceneConstant.UIContainer.transform);
                    AddSPDlg script = obj.GetComponent<AddSPDlg>();

                }
                else
                {
                    GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/LPLackDlg", SceneConstant.UIContainer.transform);
                    LPShortageDlg script = obj.GetComponent<LPShortageDlg>();
                }
                Destroy(go);
            }
        }

        /// <summary>
        /// Rebuilds the row of challenger images from the given list. Existing images are removed
        /// first and every new image is subscribed to the matching handler.
        /// </summary>
        void GuestPlayer(List<GuestPlayer> guestPlayerList)
        {
            if (customAvatarImageList.Count > 0)
            {
                // StartCoroutine runs the body up to its first yield at once, so the old list is
                // cleared and Destroy is called on the old images before the new ones are created.
                StartCoroutine("DestroyGameObject");
            }

            challengerList = guestPlayerList;
            int count = 0;

            for (int i = 0; i < challengerList.Count; i++)
            {
                int bossId = GetMBattleBossId();
                AvatarData avatarData = new AvatarData(challengerList[count]);

                GameObject customAvatarImgObj;
                // With a boss id, slot 0 is the boss and uses no guest, so count trails i by one.
                // Example: 3 guests and a boss give the boss in slot 0 and guests 0 and 1 in slots
                // 1 and 2, and guest 2 is not shown. Without a boss, count equals i.
                if (bossId != 0 && i == 0)
                {
                    customAvatarImgObj = GameObjectFactory.Create("Game/Main/Battle/Prefab/BattleBossImage", customerAvatarImageParent);
                    CustomerAvatarImage customAvatarImgEvent = customAvatarImgObj.GetComponent<CustomerAvatarImage>();
                    customAvatarImgEvent.SetBossData(bossId, i);
                    customAvatarImgEvent.sendAppearedBoss += BattleBossInfoHandler;
                }
                else
                {
                    customAvatarImgObj = GameObjectFactory.Create("Game/Main/Battle/Prefab/CustomerAvatarImage", customerAvatarImageParent);
                    CustomerAvatarImage customAvatarImgEvent = customAvatarImgObj.GetComponent<CustomerAvatarImage>();
                    customAvatarImgEvent.SetData(avatarData, challengerList[count], i);
                    customAvatarImgEvent.sendBattleInfo += BattleInfoHandler;
                    count++;
                }

                customAvatarImageList.Add(customAvatarImgObj);
            }
        }

        void OnEnable()
        {
            if (null != SceneConstant.sceneContainer.header)
            {
                SceneConstant.sceneContainer.header.Show();
            }
        }

        /// <summary>
        /// L000 forces no boss, L012 forces the tutorial boss, and outside those pages the boss id
        /// stored in PlayerSenceData is used; 0 means no boss.
        /// </summary>
        private int GetMBattleBossId()
        {
            if (TutorialController.getInstance().IsTutorialPageNum("L000"))
            {
                return 0;
            }
            else if (TutorialController.getInstance().IsTutorialPageNum("L012"))
            {
                return Game.Common.ConstDef.Constants.TUTORIAL_BOSS_ID;
            }
            else
            {
                return PlayerSenceData.mBossId;
            }
        }

        /// <summary>
        /// Started by name from GuestPlayer; it clears challengerList and removes every current
        /// image.
        /// </summary>
        IEnumerator DestroyGameObject()
        {
            challengerList.Clear();
            customAvatarImageList.ForEach(game =>
            {
                Destroy(game);
            });
            customAvatarImageList.Clear();
            yield return 1;
        }

        /// <summary>
        /// Resetting isNew here makes the next visit request a new list.
        /// </summary>
        void OnDestroy()
        {
            isNew = true;
            this.BackBtn.onClick.RemoveListener(this.BackBtnOnClickHandler);
            this.AvatarBtn.onClick.RemoveListener(this.AvatarBtnOnClickHandler);
        }
                
        /// <summary>
        /// Always returns the first character of the guest, so player_character_list must not be
        /// empty.
        /// </summary>
        PlayerCharacter GetPlayerCharacter(GuestPlayer guestPlayer,bool isLeft = true)
        {
            PlayerCharacter pcVocative = null;
            PlayerCharacter pcFavorableComment = guestPlayer.player_character_list[0];

            pcVocative = guestPlayer.player_character_list[0];
            return pcVocative;
        }

        /// <summary>
        /// Once fever time has ended, it turns the stars off and clears the shared fever flag; it
        /// does nothing while BattleInfo or its fever script is missing.
        /// </summary>
        void UpdateFeverStars()
        {
            if(battleInfo != null && feverTimeScript != null)
            {
                bool isFever = feverTimeScript.isFeverTime();
                if(!isFever)
                {
                    battleInfo.ForbiddenFeverTime();
                    PlayerSenceData.duringFeverTime = false;
                }
            }

        }

        /// <summary>
        /// Keeps the dictionary values in its enumeration order; the keys are dropped.
        /// </summary>
        private List<GuestPlayer> ConvertToList(Dictionary<int, GuestPlayer> guestPlayerDictionary)
        {
            List<GuestPlayer> list = new List<GuestPlayer>();
            foreach (KeyValuePair<int, GuestPlayer> pair in guestPlayerDictionary)
            {
                list.Add(pair.Value);
            }

            return list;
        }
    }
}
