/*
 * Lists the characters entered for the current event and enters the one the player picks through a
 * server call. Start hides the header, reads the event id, sets the background and notice text,
 * and then starts a coroutine that builds one CharacterItem per master entry for this event.
 * Characters the player has already finished are marked CLEAN and get a text confirm popup; the
 * others get a detail popup. Both confirm buttons call CharacterSelectedCallBack, which uses the
 * item stored in tempItem by the click handler and opens the event home page on success.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Main.Prologue;
using Game.StartSplash;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Scenario;
using Game.Events.Avatar;
using Game.Common.Api.BusinessEntities;

namespace Game.Events.Prologue
{
    public class EventCharacterSelect : MonoBehaviour
    {
        public Text notice;
        public GameObject container;
        /// <summary>
        /// CharacterSelectedClickHandler refuses further picks once this list's count reaches
        /// totalCount, which is 1.
        /// </summary>
        private List<CharacterItem> selectedCharacters = new List<CharacterItem>();
        public delegate void OkBtnHandlerDelegate(List<CharacterItem> selectedCharactList, GameObject game);
        public OkBtnHandlerDelegate OkBtnHandler;
        private CharacterItem selectedItem;
        /// <summary>
        /// The last clicked item. It is set before each popup opens and read by
        /// CharacterSelectedCallBack when the player confirms.
        /// </summary>
        private CharacterItem tempItem;

        private CharacterItem lastedItem;

        private int totalCount = 1;

        private int eventId;

        private List<GameObject> destroyObjects = new List<GameObject>();

        public GameObject charaMore;

        void Start()
        {
            Game.Common.Scene.SceneConstant.sceneContainer.header.Hide();
            eventId = EventInstance.GetInstance().currentEventId;
            EventInstance.GetInstance().CreateBgSprite(transform);
            notice.text = string.Format(LanguageJP.EVENT_CHARACTER_SELECTE_NOTICE, EventInstance.GetInstance().GetEvent().unit_name);
            // The coroutine is started by its name string, so renaming FetchEventCharacter breaks
            // this call.
            StartCoroutine("FetchEventCharacter");
        }
        IEnumerator FetchEventCharacter()
        {
            // Walks every master entry and keeps only those for this event. Items appear in
            // hashtable enumeration order.
            Hashtable characterEntry = MasterData.eventCharacterEntryHb;

            foreach (DictionaryEntry entry in characterEntry)
            {
                MEventCharacterEntry character = (entry.Value as MEventCharacterEntry);
                
                if (character.m_event_id != eventId)
                    continue;
                MEventCharacter eventCharacter = MasterData.GetMEventCharacter(character.m_event_character_id);

                //cleanedが1であれば「CLEAN」マークを表示する。
                bool hasClean = IsHasClean(eventCharacter);
                
                var characterObject = GameObjectFactory.Create("Game/Prologue/prefab/CharacterItem", container.transform);
                // Appends the character id so each instantiated item has a distinct name.
                characterObject.name = characterObject.name + character.m_event_character_id;
                CharacterItem characterScript = characterObject.GetComponent<CharacterItem>();
                // The click handler is chosen by clear status: finished characters get the text
                // confirmation, and the others get the profile detail dialog.
                if (!hasClean)
                {
                    characterScript.CharacterSelectedClick = CharacterSelectedClickHandler;
                }
                else
                {
                    characterScript.CharacterSelectedClick = CharacterCleanSelectedClick;
                }
               
                characterScript.CharacterCancleClick = CharacterCancleClickHandler;
                characterScript.SetData(eventCharacter, false);
                characterScript.clean.SetActive(hasClean);
                destroyObjects.Add(characterObject);
            }

            // With exactly one character in the event, the charaMore indicator is hidden.
            if (destroyObjects.Count == 1)
            {
                charaMore.SetActive(false);
            }
            // The whole list is built before this first yield, so creation finishes within the
            // frame the coroutine starts.
            yield return 1;
        }

        /// <summary>
        /// Returns true only when the player's event character data has an entry for this master
        /// character with has_finished == 1. Missing data counts as not finished.
        /// </summary>
        bool IsHasClean(MEventCharacter item)
        {
            Dictionary<int, EventCharacter> eventCharacterDic = PlayerDataGetter.GetEventCharacterDictionary();
            if (eventCharacterDic == null)
            {
                return false;
            }
            foreach (KeyValuePair<int, EventCharacter> item1 in eventCharacterDic)
            {
                EventCharacter chara = item1.Value;
                if (chara.m_event_character_id == item.id && chara.has_finished == 1)
                {
                    return true;
                }
            }
            return false;
        }

        void CharacterCleanSelectedClick(CharacterItem characterItem)
        {
            tempItem = characterItem;
            string unitName = EventInstance.GetInstance().GetEvent().unit_name;
            PopupDlgController.Popup(LanguageJP.CONFIRM,
                string.Format(LanguageJP.EVENT_CLEANED_SELECTED_CONTENT,characterItem.eventCharacter.name,unitName,unitName),
                new List<ConfirmButton>(){
                    new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, CharacterSelectedCallBack, true),
                    new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN)});


        }

        public void CharacterSelectedClickHandler(CharacterItem characterItem)
        {

            // Ignores the click once the selection limit is reached.
            if (selectedCharacters.Count >= totalCount)
            {
                return;
            }

            //弹出
            tempItem = characterItem;
            GameObject confirmDlgGo = PopupDlgController.Popup(LanguageJP.PROFILE,
                                      "Game/StartSplash/Prefab/ChooseCharacterDetailConfirmDlg",
                                      new List<ConfirmButton>(){
                                        new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.YES_BTN, CharacterSelectedCallBack, true),
                                        new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN)}, true);

            /******************************** 詳細 ********************************/

            Transform chooseCharacterDetailConfirmDlg = confirmDlgGo.transform.FindChild("Container/Content/ChooseCharacterDetailConfirmDlg");
            // The detail panel is found by its path inside the popup. If it is absent, the popup
            // opens without character details.
            if (chooseCharacterDetailConfirmDlg != null)
            {
                ChooseCharacterDetailConfirmDlg chooseCharacterDetailConfirmDlg01 = chooseCharacterDetailConfirmDlg.GetComponent<ChooseCharacterDetailConfirmDlg>();
                chooseCharacterDetailConfirmDlg01.SetData(characterItem, true);
                // Loads the sprite named "<image_resource_name>_Detail" from the NewsEvent bundle
                // into the detail image.
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.NewsEvent.ToString(), characterItem.eventCharacter.image_resource_name + "_Detail", chooseCharacterDetailConfirmDlg01.characterDetail);
            }
        }

        public void CharacterSelectedCallBack()
        {
            var eventEntryLogic = gameObject.AddComponent<BELEventEntryLogic>();
            // Sends the character stored in tempItem, which is the one whose popup was confirmed.
            eventEntryLogic.eventCharacter = tempItem.eventCharacter;
            eventEntryLogic.functionDel = EventEntryCallBack;
            eventEntryLogic.launch = true;
        }
        void EventEntryCallBack(bool success, object obj)
        {
            if (success)
            {
                // Only a successful entry moves on to the event home page. On failure the
                // selection screen stays as it is.
                StackViewFactory.Create("Game/Events/MyPage/Prefab/EventMyPage", SceneConstant.sceneContainer.pageContainer);
            }
        }

        

        /// <summary>
        /// Clears the item's selected look and re-enables its button, then drops any selected entry
        /// with the same character id.
        /// </summary>
        public void CharacterCancleClickHandler(CharacterItem characterItem)
        {
            characterItem.shadow.SetActive(false);
            characterItem.selectBtn.enabled = true;
            CharacterItem charToRemove = null;
            foreach (CharacterItem charact in selectedCharacters)
            {
                if (charact.eventCharacter.id == characterItem.eventCharacter.id)
                {
                    charToRemove = charact;
                }
            }
            selectedCharacters.Remove(charToRemove);
        }

        /// <summary>
        /// Destroys every character item the coroutine created.
        /// </summary>
        void Destory()
        {
            foreach (GameObject gobj in destroyObjects)
            {
                GameObject.Destroy(gobj);
            }
        }

        public void Back()
        {
            ViewController.GetInstance().Back();

        }
    }
}
