/*
 * Builds the monthly login bonus calendar. Init instantiates one LoginBonusItem per reward, one
 * per frame, marks the days already collected, and, when isFirstLogin is set, animates the stamp
 * on today's item. isCanClick stays false until Init finishes, so items cannot open detail popups
 * while the grid is filling. isFirstLogin is public and static, and Init clears it after one
 * display, so reopening the dialog shows today as already stamped.
 */
using DG;
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = Game.Common.Scene.SceneConstant.Action;
using SecondAction = Game.Common.Scene.SceneConstant.SecondAction;
using TopPageId = Game.Common.Scene.SceneConstant.TopPageId;
using Game.Common.Language;

namespace Game.Main.Present
{
    public class LoginBonusDlgScript : MonoBehaviour
    {
        public LoginBonusDlgScript.ClosePopupDelegate ClosePopup;
        public Button closeBtn;
        public GameObject grid;
        public Text title;
        public Text bottomText;

        [HideInInspector] public bool isCanClick = false;
        public static bool isFirstLogin = false;
        private List<BELLoginBonusInfo> loginBonusList;
        private GameObject currentGetBonusItem;
        public delegate void ClosePopupDelegate();
        void Start()
        {
            SetStaticText();
            closeBtn.onClick.AddListener(CloseBtnClick);
            StartCoroutine(Init());
        }

        private void SetStaticText()
        {
            bottomText.text = LanguageJP.PRESENT_PACKAGEFULL_LOGINBONUSDLG_BOTTOMTEXT;
        }

        IEnumerator Init()
        {
            loginBonusList = BELLocalPlayerData.GetLoginBonusInfo();
            PlayerLoginBonusInfo playerLoginBonusInfo = PlayerDataGetter.GetPlayerLoginBonusInfo();
            MLoginBonus loginBonus = GlobalData.MasterData.GetMLoginBonusByTime(playerLoginBonusInfo.m_login_bonus_id);
            title.text = loginBonus.title;
            // count is the 1-based day number compared with month_logined_times.
            int count = 1;
            foreach (BELLoginBonusInfo loginBonusInfo in loginBonusList)
            {
                var loginBonusItemObject = GameObjectFactory.Create("Game/Main/Present/Prefab/LoginBonusItem", grid.transform);
                loginBonusItemObject.name = "LoginBonusItem_" + count;
                var loginBonusItemScript = loginBonusItemObject.GetComponent<LoginBonusItemScript>();
                loginBonusItemScript.loginBonusDlg = this;
                // With month_logined_times = 5, days 1 to 4 are stamped. Day 5 is stamped only
                // when isFirstLogin is false, and otherwise it is kept for the animation. Days 6
                // onward stay unstamped.
                if (count < playerLoginBonusInfo.month_logined_times)
                {
                    // isGet must be set before SetData, which is the only place that reads it.
                    loginBonusItemScript.isGet = true;
                }
                if (count == playerLoginBonusInfo.month_logined_times)
                {
                    if (isFirstLogin)
                    {
                        currentGetBonusItem = loginBonusItemObject;
                    } else
                    {
                        loginBonusItemScript.isGet = true;
                    }
                }
                loginBonusItemScript.SetData(count, loginBonusInfo);
                count++;
                // Yields one frame per item, so a long month is spread over several frames instead
                // of one.
                yield return 0;
            }

            if (currentGetBonusItem != null && isFirstLogin)
            {
                // Disabling the grid layout stops it from repositioning the cells when today's
                // item is reordered below.
                grid.GetComponent<GridLayoutGroup>().enabled = false;
                // Raising today's item in draw order lets its enlarged stamp render over the
                // neighboring cells.
                currentGetBonusItem.GetComponent<RectTransform>().SetSiblingIndex(50);
                currentGetBonusItem.GetComponent<LoginBonusItemScript>().BonusGetAnima(isFirstLogin);
            }
            isFirstLogin = false;
            isCanClick = true;
        }

        /// <summary>
        /// Notifies the opener first, then destroys the dialog, which takes effect at the end of
        /// the frame.
        /// </summary>
        public void CloseBtnClick()
        {
            if (ClosePopup != null)
            {
                ClosePopup();
            }
            Destroy(this.gameObject);
        }

    }
}
