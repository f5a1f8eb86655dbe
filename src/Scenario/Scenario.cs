/*
 * Base MonoBehaviour wrapping a Utage AdvEngine for story playback. It forwards skip, auto and end
 * requests, toggles the backlog view, starts the label held by ScenarioController and performs
 * quick saves. Results flow out through three delegate fields that owners assign; IsWait is
 * static, so every Scenario instance shares it.
 */
using System.Collections;
using UnityEngine;
using Utage;
using Game.Common.Delegate;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Data;
using DG.Tweening;

namespace Game.Scenario
{
    public class Scenario : MonoBehaviour
    {
        public const string SCENARIO_TEXT_PATH = "ScenarioText/";

        /// <summary>
        /// These are called without null checks (in QuickSave and in NormalScenario.OnWait), so
        /// owners must assign them before those paths run.
        /// </summary>
        public DelegateConstant.VoidDelegate SendScenarioComplete;
        public DelegateConstant.VoidDelegate SendScenarioResult;
        public DelegateConstant.VoidDelegate SendScenarioSaveComplete;

        public AdvEngine advEngine;
        public AdvEngineStarter advEngineStarter;

        public static bool IsWait;

        protected GameObject loadingUI;

        protected bool hasSendEvent;

        protected bool hasLoadUnread;

        public void Skip(bool isSkip)
        {
            advEngine.Config.IsSkip = isSkip;
        }

        public void Auto(bool isAuto)
        {
            advEngine.Config.IsAutoBrPage = isAuto;
        }

        public void End()
        {
            advEngine.ScenarioPlayer.EndScenario();
        }

        public void Save()
        {
            StartCoroutine(QuickSave());
        }

        IEnumerator QuickSave()
        {
            // Waiting for end of frame lets rendering finish before the save. A 1x1 texture is set
            // as the capture and cleared right after QuickSave, and then the completion delegate
            // fires.
            yield return new WaitForEndOfFrame();

            advEngine.SaveManager.CaptureTexture = new Texture2D(1, 1);
            advEngine.QuickSave();
            advEngine.SaveManager.ClearCaptureTexture();
            SendScenarioSaveComplete();
        }

        public void ShowOrHideLog(bool isShow)
        {
            if (isShow)
            {
                advEngine.UiManager.Status = AdvUiManager.UiStatus.Backlog;
            }
            else
            {
                advEngine.UiManager.Status = AdvUiManager.UiStatus.Default;
            }
        }

        public virtual void Play(bool isSave = true)
        {
            advEngine.StartGame(ScenarioController.CurrentScenarioLabel);
        }

        protected Player nl;

        protected void SetName()
        {
            // Scene data names take priority. Otherwise the player record is fetched once and
            // cached in nl, and it is fetched again on later calls only while it is still null.
            if (!string.IsNullOrEmpty(PlayerSenceData.playerFirstName))
            {
                advEngine.Param.TrySetParameter("player_name", PlayerSenceData.playerFirstName + " " + PlayerSenceData.playerLastName);
                advEngine.Param.TrySetParameter("player_firstname", PlayerSenceData.playerLastName);
                advEngine.Param.TrySetParameter("player_lastname", PlayerSenceData.playerFirstName);
            }
            else
            {
                if (nl == null)
                {
                    nl = PlayerDataGetter.GetPlayer();
                }
                if (nl != null)
                {
                    advEngine.Param.TrySetParameter("player_name", nl.first_name + " " + nl.last_name);
                    advEngine.Param.TrySetParameter("player_firstname", nl.last_name);
                    advEngine.Param.TrySetParameter("player_lastname", nl.first_name);
                }
            }
        }
    }
}
