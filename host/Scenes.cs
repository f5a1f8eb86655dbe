using System;
using System.Collections.Generic;
using Game.Common.Scene;
using Game.Main;
using Game.Scenario;
using Game.Startup;
using UnityEngine;
using UnityEditor.Events;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utage;

namespace Host
{
    /// <summary>
    /// What the Unity scene files hold: the boot scene, the root of each scene by its index,
    /// and the script of each prefab whose name differs from its script.
    /// </summary>
    public static class Scenes
    {
        // Found from the callers: the script each looks up on the prefab it has just made.
        public static readonly Dictionary<string, string> PrefabScripts = new Dictionary<string, string>
        {
            { "Game/Common/Prefab/LongLoading", "LongDownload" },
            { "Game/Common/Prefab/YesBtn", "ConfirmBtn" },
            { "Game/Common/Prefab/NoBtn", "ConfirmBtn" },
            { "Game/Common/Prefab/NotClickBtn", "ConfirmBtn" },
            { "Game/Main/Album/Prefab/AlbumDetail", "AlbumDetails" },
            { "Game/Main/Album/Prefab/AlbumDetailConfirmDlg", "AlbumDlg" },
            { "Game/Main/Album/Prefab/Avatar_SpreadPopup", "AvatarSpreadPopup" },
            { "Game/Main/Avatar/Prefab/AvatarSaveDlg", "AvatarSaveConfirm" },
            { "Game/Main/Battle/Prefab/AddLPDlg", "AddSPDlg" },
            { "Game/Main/Battle/Prefab/BattleBossImage", "CustomerAvatarImage" },
            { "Game/Main/Battle/Prefab/BattlePK", "BattleAnim" },
            { "Game/Main/Battle/Prefab/LPLackDlg", "LPShortageDlg" },
            { "Game/Main/Gacha/Prefab/GachaTempBg", "GachaAnim" },
            { "Game/Main/LoginBonus/Prefab/LoginBonus", "PlayerLoginBonus" },
            { "Game/Main/Present/Prefab/LoginBonusDlg", "LoginBonusDlgScript" },
            { "Game/Main/Present/Prefab/LoginBonusItem", "LoginBonusItemScript" },
            { "Game/Main/Present/Prefab/PresentThumb", "PresentItemScript" },
            { "Game/Main/Shop/Prefab/Shop_Avatar", "ShopAvatar" },
            { "Game/Main/Shop/Prefab/Shop_Item", "ItemBuy" },
            { "Game/Main/StoryPage/Prefab/SecretDetail_AvatarCleard", "SecretDetailAvatarCleard" },
            { "Game/Main/StoryPage/Prefab/SecretDetail_FanFavorSecret", "SecretDetailFanFavorSecret" },
            { "Game/Main/StoryPage/Prefab/SecretDetail_NoAvatarSecret", "SecretDetailNoAvatarSecret" },
            { "Game/Main/StoryPage/Prefab/SecretDetail_NoWearAvatarSecret", "SecretDetailNoWearAvatarSecret" },
            { "Game/Prologue/Prefab/Prologue", "ProloguePage" },
            { "Game/Prologue/prefab/Prologue", "ProloguePage" },
        };

        // Buttons that a prefab's inspector wires to a method of its script: prefab path, the button's part
        // (empty: the prefab's root), the method.
        public static readonly string[][] ButtonCalls =
        {
            new[] { "Game/Common/Prefab/ConfirmDlg", "CloseBtn", "CloseBtnClick" },
            new[] { "Game/Prologue/prefab/CharacterGroupItem", "", "CharacterSelectedClickedHandler" },
            new[] { "Game/Prologue/prefab/CharacterItem", "", "CharacterSelectedClickedHandler" },
            new[] { "Game/Prologue/Prefab/CharacterGroupSelectDetail", "okBtn", "OkBtnClickedHandler" },
        };

        // Parts that a prefab holds hidden until its script shows them: prefab path, part.
        public static readonly string[][] HiddenParts =
        {
            new[] { "Game/Main/MyPage/Prefab/ScenarioContainer", "scenarioSelection" },
        };

        // Parts that lie over another part of the same prefab and take its taps while they are shown
        // (and not let through by a CanvasGroup): the cover, the covered.
        public static readonly string[][] Covers =
        {
            new[] { "StartTop/whiteBg", "StartBumper/startButton" },
            new[] { "NameEntry/unavailableBtn", "NameEntry/EnterBtn" },
        };

        public static void Install()
        {
            Engine.PrefabScripts = new Dictionary<string, string>(PrefabScripts);
            Engine.SceneBuilder = Build;
            foreach (string[] part in HiddenParts)
            {
                Resources.Load<GameObject>(part[0]).transform.Find(part[1]).gameObject.SetActive(false);
            }
            foreach (string[] call in ButtonCalls)
            {
                GameObject prefab = Resources.Load<GameObject>(call[0]);
                Transform part = call[1] == "" ? prefab.transform : prefab.transform.Find(call[1]);
                foreach (MonoBehaviour script in prefab.GetComponents<MonoBehaviour>())
                {
                    if (script.GetType().GetMethod(call[2], Type.EmptyTypes) != null)
                    {
                        UnityEventTools.AddPersistentListener(part.GetComponent<Button>().onClick,
                            (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, call[2]));
                    }
                }
            }
        }

        /// <summary>
        /// The boot scene: GameStartup starts the game from its Start.
        /// </summary>
        public static void BuildBoot()
        {
            GameObject startup = Inactive("GameStartup");
            GameStartup gameStartup = startup.AddComponent<GameStartup>();
            GameInitialization init = startup.AddComponent<GameInitialization>();
            startup.AddComponent<KPIExample>();
            gameStartup.gameInitialization = init;
            init.gameStartup = gameStartup;

            init.coroutine = new GameObject("Coroutine");
            init.sceneController = new GameObject("SceneController").AddComponent<SceneController>();
            init.camera = new GameObject("Main Camera").AddComponent<Camera>();
            init.eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            init.canvas = new GameObject("Canvas").AddComponent<Canvas>();
            init.UIContainer = Child(init.canvas.gameObject, "UIContainer");
            init.tapEffectContainer = Child(init.canvas.gameObject, "TapEffectContainer");
            init.tapEffectContainer.AddComponent<TapEffectController>();
            init.debuger = new GameObject("Debuger");
            init.gameDebuger = init.debuger.AddComponent<GameDebuger>();

            startup.SetActive(true);
        }

        /// <summary>
        /// The roots of the scene with this index (SceneEnum).
        /// </summary>
        public static void Build(int index)
        {
            switch ((SceneEnum)index)
            {
                case SceneEnum.StartSplash:
                    new GameObject("StartSplash").AddComponent<Game.StartSplash.StartSplash>();
                    break;
                case SceneEnum.Main:
                    GameObject main = Inactive("Main");
                    main.AddComponent<PrefabPreloader>();
                    main.AddComponent<Main>();
                    main.SetActive(true);
                    break;
                case SceneEnum.Loading:
                    new GameObject("Loading").AddComponent<Game.Loading.Loading>();
                    break;
                case SceneEnum.Scenario:
                    GameObject scenario = Inactive("Scenario");
                    ScenarioEngineController controller = scenario.AddComponent<ScenarioEngineController>();
                    controller.canvasGroup = scenario.AddComponent<CanvasGroup>();
                    GameObject engine = Child(scenario, "AdvEngine");
                    controller.advEngine = engine.AddComponent<AdvEngine>();
                    controller.advEngineStarter = engine.AddComponent<AdvEngineStarter>();
                    controller.advEngine.ScenarioPlayer.SendMessageTarget = scenario;
                    scenario.SetActive(true);
                    break;
            }
        }

        private static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
