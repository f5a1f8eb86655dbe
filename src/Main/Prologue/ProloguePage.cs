/*
 * Drives a player through the prologue scenarios, the character group choice, the group creation
 * request and the final sign-in that loads the main scene. SetData picks the entry point from the
 * PrologueType. Each later step is started from the callback of the step before, so the chain
 * moves on only through those callbacks. The page must stay in the page container after the name
 * entry, because TutorialAvatar finds it there to call PlayLastPrologue.
 */
using System.Collections.Generic;
using Game.Common.Api.BusinessEntities;
using Game.Common.ConstDef;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Scenario;
using Game.Util;
using UnityEngine;

namespace Game.Main.Prologue
{
    /// <summary>
    /// the prologue of a new character group: the prologue scenario, then the group is chosen
    /// (CharacterGroupSelect, CHARACTER_GROUP_CREATE), the next part of the prologue is played and the player
    /// signs in to the main scene. A new player (no device id yet) is registered (auth) before the group is made.
    /// RegisterStep2 plays the prologue on from the label it was left at, RegisterStep3 starts at the choice.
    /// With a selectCharacterHandler, the caller goes on after the prologue scenario; without, a group prologue
    /// (a player who has a name) plays the last part of the prologue after the group is made and signs in.
    /// </summary>
    public class ProloguePage : MonoBehaviour
    {
        private const int PROLOGUE_SCENARIO_TYPE = 1;
        private const string PROLOGUE_SCENARIO_1 = "Prologue1";
        private const string TEAM_SELECT_PATH = "Game/Prologue/prefab/CharacterGroupSelect";

        public DelegateConstant.VoidDelegate selectCharacterHandler;

        private int selectedCharacterGroupId;

        /// <summary>
        /// Kept so that CreateComplete can tell a group prologue from registration.
        /// </summary>
        private PrologueType prologueType;

        public void SetData(PrologueType prologueType)
        {
            this.prologueType = prologueType;
            switch (prologueType)
            {
                case PrologueType.RegisterStep1:
                    PrologueController.getInstance().isPrologue = true;
                    // The resume label is stored before playing, so RegisterStep2 can start this
                    // scenario again after a restart.
                    PrologueController.getInstance().prologueProgress = PROLOGUE_SCENARIO_1;
                    PlayPrologue(PROLOGUE_SCENARIO_1);
                    break;
                case PrologueType.RegisterStep2:
                    // Progress that was never saved reads as an empty string, which is passed on
                    // as the label.
                    PlayPrologue(PrologueController.getInstance().prologueProgress);
                    break;
                case PrologueType.RegisterStep3:
                    ShowCharacterGroupSelect();
                    break;
                case PrologueType.GroupPrologue:
                    // Unlike RegisterStep1, this neither marks the device as in prologue nor
                    // stores progress.
                    PlayPrologue(PROLOGUE_SCENARIO_1);
                    break;
            }
        }

        private void PlayPrologue(string label)
        {
            ScenarioController.GetInstance().PlaySingle(PROLOGUE_SCENARIO_TYPE, Constants.PROLOGUE_SCENARIO_NAME, new List<string> { label }, ScenarioEntrance.None, PrologueComplete, false);
        }

        private void PrologueComplete()
        {
            if (selectCharacterHandler != null)
            {
                selectCharacterHandler();
                // The caller takes over, so this page removes itself and no group selection is
                // shown.
                Destroy(gameObject);
                return;
            }
            ShowCharacterGroupSelect();
        }

        private void ShowCharacterGroupSelect()
        {
            GameObject characterGroupSelect = StackViewFactory.Create(TEAM_SELECT_PATH, SceneConstant.sceneContainer.pageContainer, true).gameObject;
            // The selection screen reports back through OkBtnHandler; the chosen id is kept in a
            // field for the request that may follow auth and sign-in.
            characterGroupSelect.GetComponent<CharacterGroupSelect>().OkBtnHandler = CharacterGroupSelected;
        }

        private void CharacterGroupSelected(CharacterGroupItem characterGroupItem)
        {
            selectedCharacterGroupId = characterGroupItem.mCharacterGroup.id;
            if (string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()))
            {
                BELAuthLogic auth = SceneConstant.coroutine.AddComponent<BELAuthLogic>();
                auth.playerUuid = AppSystemInfo.GetPlayerUuid();
                auth.functionDel = AuthComplete;
                auth.launch = true;
            }
            else
            {
                CreateCharacterGroup();
            }
        }

        private void AuthComplete(bool succeed, object obj)
        {
            // On failure, this and AuthSignInComplete start nothing further, so the group is not
            // created.
            if (succeed)
            {
                BELPlayerSigninLogic logic = SceneConstant.coroutine.AddComponent<BELPlayerSigninLogic>();
                logic.functionDel = AuthSignInComplete;
                logic.launch = true;
            }
        }

        private void AuthSignInComplete(bool succeed, object obj)
        {
            if (succeed)
            {
                CreateCharacterGroup();
            }
        }

        private void CreateCharacterGroup()
        {
            BELCharacterGroupCreateLogic logic = SceneConstant.coroutine.AddComponent<BELCharacterGroupCreateLogic>();
            logic.m_character_group_id = selectedCharacterGroupId;
            logic.functionDel = CreateComplete;
            logic.launch = true;
        }

        private void CreateComplete(bool succeed, object obj)
        {
            if (succeed && prologueType == PrologueType.GroupPrologue)
            {
                // A group prologue skips the name change and signs in right after the last part.
                ScenarioController.GetInstance().PlaySingle(PROLOGUE_SCENARIO_TYPE, Constants.PROLOGUE_SCENARIO_NAME, new List<string>(Constants.PROLOGUE_SCENARIO_3), ScenarioEntrance.None, SignInAfterName, false);
            }
            else if (succeed)
            {
                // No completion handler is passed: after NameEntry, the flow returns through
                // TutorialAvatar calling PlayLastPrologue.
                ScenarioController.GetInstance().PlaySingle(PROLOGUE_SCENARIO_TYPE, Constants.PROLOGUE_SCENARIO_NAME, new List<string>(Constants.PROLOGUE_SCENARIO_2), ScenarioEntrance.NameEntry, null, false);
            }
        }

        /// <summary>
        /// after the name entry (TutorialAvatar): the last part of the prologue, then sign in
        /// </summary>
        public void PlayLastPrologue()
        {
            ScenarioController.GetInstance().PlaySingle(PROLOGUE_SCENARIO_TYPE, Constants.PROLOGUE_SCENARIO_NAME, new List<string>(Constants.PROLOGUE_SCENARIO_3), ScenarioEntrance.None, SignIn, false);
        }

        private void SignIn()
        {
            // The long loading screen is put up before the name change and sign-in requests start.
            GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
            BELStatusChangeNameLogic changeName = SceneConstant.coroutine.AddComponent<BELStatusChangeNameLogic>();
            changeName.firstName = PrologueController.getInstance().prologueFirstName;
            changeName.lastName = PrologueController.getInstance().prologueLastName;
            // Sign-in follows whether or not the name change succeeded.
            changeName.functionDel = (succeed, obj) => SignInAfterName();
            changeName.launch = true;
        }

        private void SignInAfterName()
        {
            BELPlayerSigninLogic logic = SceneConstant.coroutine.AddComponent<BELPlayerSigninLogic>();
            logic.functionDel = SignInComplete;
            logic.shortLoading = false;
            logic.launch = true;
        }

        private void SignInComplete(bool succeed, object obj)
        {
            if (succeed)
            {
                // Cleared only after a successful sign-in, so a failed sign-in leaves the prologue
                // flag set for the next launch.
                PrologueController.getInstance().isPrologue = false;
                // The server time difference is set before the main scene loads.
                DateTimeUtil.SetTimeDifferenceSeconds();
                SceneConstant.sceneController.Load(SceneEnum.Main);
            }
        }
    }
}
