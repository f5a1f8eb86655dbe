/*
 * Stands in for what Unity scene and prefab files carry. Static tables list, for each prefab path,
 * the scripts, moved parts, lists, tabs, button, slider and scroll wiring, hidden parts and clip
 * ends that a built prefab should get. Install gives Engine the prefab-to-script names and two
 * callbacks: Build, which makes a scene's roots from its index, and Fill, which applies the table
 * rows matching a freshly built prefab in a fixed order. BuildBoot makes the boot scene and wires
 * its references before waking it. Tab and ClipEnd are small scripts that Fill adds to replay
 * toggle and animation-event calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Game.Common.Scene;
using Game.Common.Scroll;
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
            { "Game/Main/Album/Prefab/Avatar_Page", "AvatarPage" },
            { "Game/Main/Album/Prefab/Event_Page", "EventPage" },
            { "Game/Main/Album/Prefab/Scenario_Page", "ScenarioPage" },
            { "Game/Main/Album/Prefab/VoiceScenario_Page", "VoiceScenarioPage" },
            { "Game/Main/Album/Prefab/CompleteSheet/CharacterEndSheet_Page", "CharacterEndSheetPage" },
            { "Game/Main/Avatar/Prefab/Avatar", "AvatarEdit" },
            { "Game/Main/Avatar/Prefab/AvatarEditPage", "AvatarEditTabPage" },
            { "Game/Main/Avatar/Prefab/AvatarSaveDlg", "AvatarSaveConfirm" },
            { "Game/Main/Battle/Prefab/AddLPDlg", "AddSPDlg" },
            { "Game/Main/Battle/Prefab/BattleBossImage", "CustomerAvatarImage" },
            { "Game/Main/Battle/Prefab/BattlePK", "BattleAnim" },
            { "Game/Main/Battle/Prefab/LPLackDlg", "LPShortageDlg" },
            { "Game/Main/LoginBonus/Prefab/LoginBonus", "PlayerLoginBonus" },
            { "Game/Main/Present/Prefab/LoginBonusDlg", "LoginBonusDlgScript" },
            { "Game/Main/Present/Prefab/LoginBonusItem", "LoginBonusItemScript" },
            { "Game/Main/Present/Prefab/PresentThumb", "PresentItemScript" },
            { "Game/Main/Shop/Prefab/Shop", "ShopTop" },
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
            new[] { "Game/Main/Battle/Prefab/BattleResult", "BackBtn", "Back" },
            new[] { "Game/Events/Battle/Prefab/EventBattleResult", "BackBtn", "Back" },
            new[] { "Game/Main/LoginBonus/Prefab/LoginBonus", "okBtn", "BonusBtnConfirm" },
            new[] { "Game/Main/Shop/Prefab/ShopBuySuccessDlg", "itemListBtn", "GoToItemListClickHandler" },
            new[] { "Game/Prologue/prefab/CharacterGroupItem", "", "CharacterSelectedClickedHandler" },
            new[] { "Game/Prologue/prefab/CharacterItem", "", "CharacterSelectedClickedHandler" },
            new[] { "Game/Prologue/Prefab/CharacterGroupSelectDetail", "okBtn", "OkBtnClickedHandler" },
            new[] { "Game/Main/Scenario/Prefab/ScenarioSelectConfirmDlg", "okBtn", "OnClickOKHandler" },
            new[] { "Game/Main/Scenario/Prefab/ScenarioSelectConfirmDlg", "cancelBtn", "CancelBtnOnClickHandler" },
            new[] { "Game/Prologue/prefab/AlbumCharacterItem", "", "ItemClicked" },
            new[] { "Game/Main/Avatar/Prefab/AvatarSellPopup", "sellBtn", "SellClickHandler" },
            new[] { "Game/Main/Avatar/Prefab/AvatarSellPopup", "closeBtn", "ColsePanel" },
            new[] { "Game/Main/Avatar/Prefab/AvatarSaveDlg", "okBtn", "ConfirmClickeHandler" },
            new[] { "Game/Main/Avatar/Prefab/AvatarSaveDlg", "cancelBtn", "CancleClickeHandler" },
            new[] { "Game/Main/Avatar/Prefab/AvatarSavePopup", "saveBtn", "ConfirmClickedHandler" },
        };

        // Parts that a prefab holds hidden until its script shows them: prefab path, part.
        public static readonly string[][] HiddenParts =
        {
            new[] { "Game/Main/MyPage/Prefab/ScenarioContainer", "scenarioSelection" },
            new[] { "Game/Events/Battle/Prefab/EventBattleResult", "toShop" },
            new[] { "Game/Main/MyPage/Prefab/ScenarioContainer", "closeButton" },
            new[] { "Game/Main/MyPage/Prefab/MyPage", "CharacterMessage/taiga" },
            new[] { "Game/Main/MyPage/Prefab/MyPage", "CharacterMessage/touma" },
            new[] { "Game/Main/MyPage/Prefab/MyPage", "CharacterMessage/kanato" },
            new[] { "Game/Main/MyPage/Prefab/MyPage", "CharacterMessage/yu" },
            new[] { "Game/Main/Present/Prefab/LoginBonusItem", "bonusGet" },
            new[] { "Game/Main/Gacha/Prefab/GachaDetail", "gachaBtn" },
            new[] { "Game/Main/Gacha/Prefab/GachaDetail", "gachaFreeBtn" },
            new[] { "Game/Main/Gacha/Prefab/GachaDetail", "moneyGachaBtn" },
            new[] { "Game/Main/Gacha/Prefab/GachaGet", "newGetImage" },
            new[] { "Game/Main/Shop/Prefab/ShopAvatarGachaBuySuccessDlg", "goToAvatarBtn" },
            new[] { "Game/Main/Shop/Prefab/ShopAvatarGachaBuySuccessDlg", "goToGachaBtn" },
        };

        // Parts that a prefab holds with their script (what its GetComponentInChildren finds): prefab path, script.
        public static readonly (string, Type)[] ScriptParts =
        {
            ("Game/Main/Battle/Prefab/Battle", typeof(Game.Main.Battle.BattleInfo)),
            ("Game/Main/Battle/Prefab/BattleResult", typeof(Game.Main.Battle.FeverTime)),
            ("Game/Main/MyPage/Prefab/MyPage", typeof(Game.Main.MyPage.CharacterMessage)),
            ("Game/Main/MyPage/Prefab/MyPage", typeof(Game.Main.StoryPage.ReadMoreStory)),
            ("Game/Main/MyPage/Prefab/HeaderContainer", typeof(Game.Common.Module.Header)),
        };

        // Scripts that a prefab's parts carry (what a GetComponent on the part finds): prefab path, the part (empty:
        // the prefab's root), the script.
        public static readonly (string, string, Type)[] PartScripts =
        {
            ("Game/Main/MyPage/Prefab/MyPage", "", typeof(Game.Main.MyPage.InformationTask)),
            ("Game/Main/MyPage/Prefab/MyPage", "newsContainer", typeof(Game.Main.MyPage.InformationUnit)),
            ("Game/Main/Shop/Prefab/Shop_Avatar", "grid", typeof(Game.Main.Shop.ItemControllerShopAvatar)),
            ("Game/Main/Shop/Prefab/Shop_Avatar", "grid/itemBase/ShopAvatarThumb", typeof(Game.Main.Shop.ShopAvatarThumb)),
        };

        // Parts that sit inside another part of the same prefab (shown and hidden with it): prefab path, part,
        // the part it sits in.
        public static readonly string[][] NestedParts =
        {
            new[] { "Game/Main/Menu/Prefab/ScenarioAddItem", "addScenarioBtn", "addItem" },
            new[] { "Game/Main/Menu/Prefab/ScenarioAddItem", "chooseCharacterBtn", "addGroup" },
            new[] { "Game/Main/Battle/Prefab/Battle", "BattleInfo/feverTimeScript/timeText", "BattleInfo/feverTimeScript/feverObj" },
            new[] { "Game/Main/Battle/Prefab/BattleResult", "FeverTime/timeText", "FeverTime/feverObj" },
            new[] { "Game/Main/Battle/Prefab/BattleResult", "toShop", "message" },
            new[] { "Game/Main/Shop/Prefab/ShopBuySuccessDlg", "BtnDescriptionText", "description" },
            new[] { "Game/Main/MyPage/Prefab/HeaderContainer", "Header/sideMenu/myPageBtn", "Header/sideMenu/menuList" },
            new[] { "Game/Main/MyPage/Prefab/HeaderContainer", "Header/sideMenu/statusBtn", "Header/sideMenu/menuList" },
            new[] { "Game/Main/MyPage/Prefab/HeaderContainer", "Header/sideMenu/shopBtn", "Header/sideMenu/menuList" },
            new[] { "Game/Main/MyPage/Prefab/HeaderContainer", "Header/sideMenu/albumBtn", "Header/sideMenu/menuList" },
            new[] { "Game/Main/MyPage/Prefab/HeaderContainer", "Header/sideMenu/optionBtn", "Header/sideMenu/menuList" },
            new[] { "Game/Main/Album/Prefab/EndingCompleteSheet", "completeStatusPercentage", "completeStatusObj" },
            new[] { "Game/Main/Shop/Prefab/Shop_Avatar", "grid/itemBase/ShopAvatarThumb/itemPriceText", "grid/itemBase/ShopAvatarThumb/coinPrice/coinPriceBg" },
            new[] { "Game/Main/Shop/Prefab/Shop_Avatar", "grid/itemBase/ShopAvatarThumb/moneyPriceText", "grid/itemBase/ShopAvatarThumb/moneyPrice/moneyPriceBg" },
        };

        // Parts that sit deeper in the prefab than their script's field shows: prefab path, part, the path where
        // it sits (its last name is the part's name there).
        public static readonly string[][] PartPaths =
        {
            new[] { "Game/Main/Album/Prefab/AlbumDetail", "tabContainer", "Content/Middle/TabContainer" },
        };

        // Lists that a prefab's inspector fills with its parts: prefab path, list field, the parts in order.
        public static readonly string[][] ListParts =
        {
            new[] { "Game/Main/Battle/Prefab/LevelUpDlg", "onDialogText", "characterName", "beforeLevel", "afterLevel", "beforeSkillPoint", "afterSkillPoint", "voiceScenario" },
            new[] { "Game/Main/Shop/Prefab/ShopItemDlg", "tabToggleList", "RecoverySp_Btn", "GachaMedal_Btn", "Others_Btn" },
            new[] { "Game/Main/Shop/Prefab/Shop_Avatar", "subCategoryBtn", "subTabs/subTab1", "subTabs/subTab2", "subTabs/subTab3", "subTabs/subTab4" },
            new[] { "Game/Main/Shop/Prefab/Shop_Avatar", "subCategoryText", "subTabs/subTab1/label", "subTabs/subTab2/label", "subTabs/subTab3/label", "subTabs/subTab4/label" },
            new[] { "Game/Main/Avatar/Prefab/AvatarEditPage", "subCategoryToggleList", "subTabs/subTab1", "subTabs/subTab2", "subTabs/subTab3", "subTabs/subTab4" },
            new[] { "Game/Main/Album/Prefab/EndingCompleteSheet", "characterTabs", "tabs/CharacterCommon_Btn", "tabs/CharacterFirst_Btn", "tabs/CharacterSecond_Btn", "tabs/CharacterThird_Btn" },
            new[] { "Game/Main/Status/Prefab/Status", "charaSelectTabList", "tabs/chara1_Btn", "tabs/chara2_Btn", "tabs/chara3_Btn" },
            new[] { "Game/Main/Album/Prefab/EndingCompleteSheet", "characterTabsName", "tabs/CharacterCommon_Btn/label", "tabs/CharacterFirst_Btn/label", "tabs/CharacterSecond_Btn/label", "tabs/CharacterThird_Btn/label" },
        };

        // Tabs: toggles of one group that, once turned on, call a method of the prefab's script with the tab's
        // name: prefab path, method (empty: the tab's own script answers), the tabs.
        public static readonly string[][] Tabs =
        {
            new[] { "Game/Main/Shop/Prefab/ShopItemDlg", "SwitchTabHandler", "RecoverySp_Btn", "GachaMedal_Btn", "Others_Btn" },
            new[] { "Game/Main/Shop/Prefab/ShopAvatarDlg", "SwitchTabHandler", "tabs/ShopAll_Btn", "tabs/Card_Btn", "tabs/Scene_Btn" },
            new[] { "Game/Main/Shop/Prefab/Shop_Avatar", "SwitchButtonHandler", "subTabs/subTab1", "subTabs/subTab2", "subTabs/subTab3", "subTabs/subTab4" },
            new[] { "Game/Main/Avatar/Prefab/Avatar", "SwitchTabHandler", "tabs/All_Btn", "tabs/Card_Btn", "tabs/Scene_Btn" },
            new[] { "Game/Events/Avatar/Prefab/EventAvatarEdit", "SwitchTabHandler", "tabs/Event_Card_Btn", "tabs/Event_Scene_Btn", "tabs/Event_Storage_Btn" },
            new[] { "Game/Main/Album/Prefab/AlbumDetail", "SwitchTabHandler", "Content/Middle/TitleContainer/TabButtonGroup/Event_Btn",
                "Content/Middle/TitleContainer/TabButtonGroup/Scenario_Btn", "Content/Middle/TitleContainer/TabButtonGroup/VoiceScenario_Btn",
                "Content/Middle/TitleContainer/TabButtonGroup/Avatar_Btn" },
            new[] { "Game/Main/Status/Prefab/Status", "", "tabs/chara1_Btn", "tabs/chara2_Btn", "tabs/chara3_Btn" },
            new[] { "Game/Main/Ranking/Prefab/Ranking", "SwitchTabHandler", "tabs/CurrentMonth_Btn", "tabs/Total_Btn" },
            new[] { "Game/Main/Album/Prefab/EndingCompleteSheet", "SwitchTabHandler", "tabs/CharacterCommon_Btn", "tabs/CharacterFirst_Btn", "tabs/CharacterSecond_Btn", "tabs/CharacterThird_Btn" },
        };

        // Parts that the game fills at runtime (pages, dialogs): they hold only what they are given.
        public static readonly string[][] Containers =
        {
            new[] { "Game/Main/MyPage/Prefab/SceneContainer", "pageContainer" },
        };

        // Parts that lie over another part of the same prefab and take its taps while they are shown
        // (and not let through by a CanvasGroup): the cover, the covered.
        public static readonly string[][] Covers =
        {
            new[] { "StartTop/whiteBg", "StartBumper/startButton" },
            new[] { "NameEntry/unavailableBtn", "NameEntry/EnterBtn" },
            new[] { "BeforeLoginCheckDlg/checkBtnNotActive", "BeforeLoginCheckDlg/checkNumBtn" },
            new[] { "AvatarSellPopup/diableBtn", "AvatarSellPopup/sellBtn" },
            new[] { "ScenarioContinuePage", "ScenarioContainer/menuButton" },
        };

        // Sliders that a prefab's inspector sets up: prefab path, the slider's part, its maximum, the method of the
        // prefab's script that it calls with each new value.
        public static readonly string[][] SliderCalls =
        {
            new[] { "Game/Main/Menu/Prefab/Option", "BGMSlider", "100", "BGMValueChange" },
            new[] { "Game/Main/Menu/Prefab/Option", "SESlider", "100", "SEValueChange" },
            new[] { "Game/Main/Menu/Prefab/Option", "VoiceSlider", "100", "VoiceValueChange" },
            new[] { "Game/Main/StoryPage/Prefab/OptionPopup", "SpeedSlider", "100", "SpeedValueChange" },
            new[] { "Game/Main/StoryPage/Prefab/OptionPopup", "DepthSlider", "100", "DepthValueChange" },
        };

        // Scroll views whose ScrollRect's onValueChanged a prefab's inspector wires to the OnValueChanged of its
        // GridDisplay: prefab path, the GridDisplay's part (empty: the prefab's root), the grid that carries the
        // ScrollRect (where the script finds it) and is its content.
        public static readonly string[][] ScrollCalls =
        {
            new[] { "Game/Main/MyPage/Prefab/MyPage", "newsContainer", "newsContainer" },
            new[] { "Game/Main/Present/Prefab/PresentBoxTemp", "", "grid" },
        };

        // Animation clips that a prefab plays once shown, whose end calls a method of its script (an animation
        // event): prefab path, the clip's length in seconds, the method.
        public static readonly string[][] ClipEnds =
        {
            // the clash of the two avatars; the game names no length for it: a plain clip time
            new[] { "Game/Main/Battle/Prefab/BattlePK", "3", "End" },
        };

        /// <summary>
        /// GameHost.Boot calls this before BuildBoot, so every scene and prefab built later already
        /// goes through Build and Fill.
        /// </summary>
        public static void Install()
        {
            // Engine gets its own copy of the table, so later changes to PrefabScripts don't reach
            // it.
            Engine.PrefabScripts = new Dictionary<string, string>(PrefabScripts);
            Engine.SceneBuilder = Build;
            Engine.PrefabBuilt = Fill;
        }

        /// <summary>
        /// What a prefab file holds that a blank prefab can't know, put in when the prefab is built.
        /// </summary>
        private static void Fill(string path, GameObject built)
        {
            // Only the call matters, not its result. ScriptParts names the scripts that the game's
            // own GetComponentInChildren looks for, and this makes that same lookup while the
            // prefab is being built.
            foreach ((string part, Type script) in ScriptParts)
            {
                // The first item of each ScriptParts row is the prefab path, even though the loop
                // names it part.
                if (part == path)
                {
                    built.GetComponentInChildren(script);
                }
            }
            // An empty part means the prefab's root; any other part is looked up by its path below
            // the root, and the script's lookup is made there.
            foreach ((string prefab, string part, Type script) in PartScripts)
            {
                if (prefab == path)
                {
                    (part == "" ? built.transform : built.transform.Find(part)).GetComponent(script);
                }
            }
            // Nesting runs before the later steps, so any later row that names a moved part must
            // use its new path. For example, Header/sideMenu/myPageBtn becomes
            // Header/sideMenu/menuList/myPageBtn. Once menuList is hidden, Collect in GameHost
            // skips the button along with it.
            foreach (string[] nest in NestedParts)
            {
                if (nest[0] != path)
                {
                    continue;
                }
                Transform prefab = built.transform;
                // Passing false keeps the part's local position, rotation and scale as they were
                // under its old parent.
                prefab.Find(nest[1]).SetParent(prefab.Find(nest[2]), false);
            }
            foreach (string[] part in PartPaths)
            {
                if (part[0] != path)
                {
                    continue;
                }
                Transform prefab = built.transform;
                Transform moved = prefab.Find(part[1]);
                // For "Content/Middle/TabContainer", last is 14. tabContainer is moved under
                // Content/Middle and renamed TabContainer. With no slash, last is -1, so the part
                // goes to the prefab's root and takes the whole string as its name.
                int last = part[2].LastIndexOf('/');
                moved.SetParent(last < 0 ? prefab : prefab.Find(part[2].Substring(0, last)), false);
                moved.name = part[2].Substring(last + 1);
            }
            // The list is looked up on the scripts of the prefab's root only. Each root script
            // that has a public field of that name gets the parts appended, after anything the
            // list already holds.
            foreach (string[] list in ListParts)
            {
                if (list[0] != path)
                {
                    continue;
                }
                GameObject prefab = built;
                foreach (MonoBehaviour script in prefab.GetComponents<MonoBehaviour>())
                {
                    FieldInfo field = script.GetType().GetField(list[1]);
                    if (field != null)
                    {
                        // The field must already hold a generic list; the cast and
                        // GetGenericArguments rely on this.
                        IList items = (IList)field.GetValue(script);
                        for (int i = 2; i < list.Length; i++)
                        {
                            Type type = field.FieldType.GetGenericArguments()[0];
                            Transform part = prefab.transform.Find(list[i]);
                            // The parts go into the list in the row's order, either as objects or
                            // as their component of the list's element type. For example,
                            // Shop_Avatar's subCategoryText gets the four subTabs/subTabN/label
                            // components.
                            items.Add(type == typeof(GameObject) ? part.gameObject : part.GetComponent(type));
                        }
                    }
                }
            }
            // Each tab's toggle joins the ToggleGroup on its parent, so turning one tab on turns
            // the others in the group off.
            foreach (string[] tabs in Tabs)
            {
                if (tabs[0] != path)
                {
                    continue;
                }
                GameObject prefab = built;
                for (int i = 2; i < tabs.Length; i++)
                {
                    Transform part = prefab.transform.Find(tabs[i]);
                    part.GetComponent<Toggle>().group = part.parent.GetComponent<ToggleGroup>();
                    // With an empty method, the row only sets the grouping and adds no Tab.
                    if (tabs[1] == "")
                    {
                        continue;
                    }
                    Tab tab = part.gameObject.AddComponent<Tab>();
                    // The target is the first script on the prefab's root that has a public method
                    // of that name. A root script without it is passed over.
                    tab.target = Array.Find(prefab.GetComponents<MonoBehaviour>(), s => s.GetType().GetMethod(tabs[1]) != null);
                    tab.method = tabs[1];
                }
            }
            foreach (string[] container in Containers)
            {
                if (container[0] != path)
                {
                    continue;
                }
                Engine.Seal(built.transform.Find(container[1]).gameObject);
            }
            // A hidden part stays in the prefab but inactive. Neither it nor anything under it
            // shows in GameHost's lists until a script sets it active again. MyPage's
            // CharacterMessage/taiga is one example.
            foreach (string[] part in HiddenParts)
            {
                if (part[0] != path)
                {
                    continue;
                }
                built.transform.Find(part[1]).gameObject.SetActive(false);
            }
            // Every script on the prefab's root that has a parameterless instance method of that
            // name, public or not, gets its own listener. For example, ConfirmDlg's CloseBtn click
            // calls CloseBtnClick.
            foreach (string[] call in ButtonCalls)
            {
                if (call[0] != path)
                {
                    continue;
                }
                GameObject prefab = built;
                Transform part = call[1] == "" ? prefab.transform : prefab.transform.Find(call[1]);
                foreach (MonoBehaviour script in prefab.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = script.GetType().GetMethod(call[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        // AddPersistentListener adds the call as a persistent listener, the same
                        // kind an inspector saves, rather than one added at runtime.
                        UnityEventTools.AddPersistentListener(part.GetComponent<Button>().onClick,
                            (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, method));
                    }
                }
            }
            // For example, Option's BGMSlider gets a maximum of 100 and calls BGMValueChange with
            // each new value. The method must take a single float for the delegate to bind.
            foreach (string[] call in SliderCalls)
            {
                if (call[0] != path)
                {
                    continue;
                }
                GameObject prefab = built;
                Slider slider = prefab.transform.Find(call[1]).GetComponent<Slider>();
                slider.maxValue = float.Parse(call[2]);
                // The script is the first one on the prefab's root that has a public method of
                // that name.
                MonoBehaviour script = Array.Find(prefab.GetComponents<MonoBehaviour>(), s => s.GetType().GetMethod(call[3]) != null);
                UnityEventTools.AddPersistentListener(slider.onValueChanged, (UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), script, call[3]));
            }
            foreach (string[] call in ScrollCalls)
            {
                if (call[0] != path)
                {
                    continue;
                }
                Transform prefab = built.transform;
                GridDisplay display = (call[1] == "" ? prefab : prefab.Find(call[1])).GetComponent<GridDisplay>();
                ScrollRect scroll = prefab.Find(call[2]).GetComponent<ScrollRect>();
                // The grid is both the ScrollRect's carrier and its content, so content is set to
                // the ScrollRect's own transform. In MyPage, for example, newsContainer plays both
                // roles.
                scroll.content = (RectTransform)scroll.transform;
                // The method group becomes the ScrollRect event's Vector2 listener, so the
                // GridDisplay's OnValueChanged must take a Vector2.
                UnityEventTools.AddPersistentListener(scroll.onValueChanged, display.OnValueChanged);
            }
            foreach (string[] clip in ClipEnds)
            {
                if (clip[0] != path)
                {
                    continue;
                }
                // ClipEnd sits on the prefab's root. Its message therefore reaches every script
                // there that has the method; for example, BattlePK's scripts get End three seconds
                // after it starts.
                ClipEnd end = built.AddComponent<ClipEnd>();
                end.length = float.Parse(clip[1]);
                end.method = clip[2];
            }
        }

        /// <summary>
        /// The boot scene: GameStartup starts the game from its Start.
        /// </summary>
        public static void BuildBoot()
        {
            // The startup object stays inactive while its scripts are added and linked to each
            // other. This way they only wake at SetActive(true), once every reference below is
            // filled in.
            GameObject startup = Inactive("GameStartup");
            GameStartup gameStartup = startup.AddComponent<GameStartup>();
            GameInitialization init = startup.AddComponent<GameInitialization>();
            startup.AddComponent<KPIExample>();
            gameStartup.gameInitialization = init;
            init.gameStartup = gameStartup;

            // These objects are separate scene roots; only UIContainer and TapEffectContainer sit
            // under the canvas.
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

            // Activating last wakes GameStartup and GameInitialization with their fields already
            // set; per the summary, GameStartup's Start then starts the game.
            startup.SetActive(true);
        }

        /// <summary>
        /// The roots of the scene with this index (SceneEnum).
        /// </summary>
        public static void Build(int index)
        {
            // An index with no case here builds nothing.
            switch ((SceneEnum)index)
            {
                case SceneEnum.StartSplash:
                    // A single script with nothing to wire is made active at once.
                    new GameObject("StartSplash").AddComponent<Game.StartSplash.StartSplash>();
                    break;
                case SceneEnum.Main:
                    // Main stays inactive until PrefabPreloader and Main both exist, so neither
                    // wakes before the other is there.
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
                    // The CanvasGroup sits on the scenario root itself, beside the controller.
                    controller.canvasGroup = scenario.AddComponent<CanvasGroup>();
                    GameObject engine = Child(scenario, "AdvEngine");
                    controller.advEngine = engine.AddComponent<AdvEngine>();
                    controller.advEngineStarter = engine.AddComponent<AdvEngineStarter>();
                    // The scenario player's SendMessageTarget is the root that holds the
                    // controller, set before the root is activated.
                    controller.advEngine.ScenarioPlayer.SendMessageTarget = scenario;
                    scenario.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Makes a root object that starts inactive, so scripts added to it wait until it is
        /// activated.
        /// </summary>
        private static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Passing false keeps the child's local values as they are under its new parent.
        /// </summary>
        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }

    /// <summary>
    /// A tab of a prefab (Scenes.Tabs): once its toggle is turned on it calls the method with the tab's name.
    /// </summary>
    public class Tab : MonoBehaviour
    {
        /// <summary>
        /// Fill sets target and method right after adding the Tab.
        /// </summary>
        public MonoBehaviour target;
        public string method;

        /// <summary>
        /// The listener reads target and method only when the toggle changes, so Fill can set them
        /// after Awake has run.
        /// </summary>
        private void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(on =>
            {
                if (on)
                {
                    // The message carries the tab object's own name, the last part of its path:
                    // tabs/Card_Btn sends "Card_Btn". Turning a toggle off sends nothing.
                    target.SendMessage(method, name);
                }
            });
        }
    }

    /// <summary>
    /// An animation clip of a prefab (Scenes.ClipEnds): once its length has passed it calls the method, as the
    /// clip's end event would.
    /// </summary>
    public class ClipEnd : MonoBehaviour
    {
        /// <summary>
        /// Set by Fill from the row's length in seconds.
        /// </summary>
        public float length;
        public string method;

        /// <summary>
        /// Start runs as a coroutine, so the wait follows the engine's own time and host Wait calls
        /// move it forward.
        /// </summary>
        private IEnumerator Start()
        {
            yield return new WaitForSeconds(length);
            // SendMessage goes to the object ClipEnd is on, that is, the prefab's root.
            SendMessage(method);
        }
    }
}
