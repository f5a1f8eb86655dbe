/*
 * Lists a character's voice scenarios as a scrolling grid of thumbnails and plays the chosen one
 * after a confirmation dialog. SetData loads the list, and Init passes it to whichever scroll
 * components the grid has and sizes the arrows. A thumbnail click stores the chosen scenario's
 * type, path and file name in fields before the dialog opens, so its confirm callback can play it.
 * SetData must run before Start, since Init reads the list's Count.
 */
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Common.Sound;
using Game.Common.Util;
using Game.Scenario;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.MasterEntities;
using Game.Common.Factory;

namespace Game.Main.Album
{
    public class VoiceScenarioPage : GridScroll
    {
        #region Fields(Public)
        // キャラクター設定
        public int characterId = 0;

        // コンテンツ表示用
        public List<GameObject> itemList = new List<GameObject>();

        //商品アイテムの横幅
        private int itemWidth = 226;

        //商品アイテムの間隔
        private int itemSpace = 10;

        //1行に表示するアイテム数
        private int scrollCount = 4;

        /// <summary>
        /// Loaded once per SetData call; no handler on this page replaces it afterwards.
        /// </summary>
        private List<BELAlbumVoiceScenarioInfo> voiceScenarioInfoList;
        private AlbumThumb selectedThumb;
        private MCharacter character;
        private string voiceScenarioUtageFile;
        private int scenarioType;
        private string utageFilePath;
        #endregion

        #region Unity lifecycle
        private void Start()
        {
            leftArrow.onClick.AddListener(RightArrowClick);
            rightArrow.onClick.AddListener(LeftArrowClicked);
            StartCoroutine(Init());
        }
        #endregion

        #region Implments

        public void SetData(MCharacter character)
        {
            this.character = character;
            this.characterId = character == null ? 0 : character.id;
            // A null character is filtered as id 0.
            voiceScenarioInfoList = BELLocalPlayerData.GetAlbumVoiceScenario(characterId);
        }

        public IEnumerator Init()
        {
            SetArrowBtn(voiceScenarioInfoList.Count,
                       this.itemWidth,
                       this.itemSpace,
                       this.scrollCount);

            var itemcontroller = this.grid.GetComponent<ItemControllerScenarioPage>();

            if (itemcontroller != null)
            {
                itemcontroller.AlbumInfoItemClick = new AlbumThumb.AlbumThumbClick(AlbumThumbItemClick);
                itemcontroller.SetData<VoiceScenarioPage>(this, AlbumTabType.Voice, voiceScenarioInfoList);
            }

            var infiniteScroll = this.grid.GetComponent<InfiniteScrollDoubleRow>();
            if (infiniteScroll != null)
            {
                infiniteScroll.SetData(voiceScenarioInfoList);
            }

            // A single yield, so Init can run through StartCoroutine; all the setup happens before
            // it.
            yield return 1;
        }

        public void AlbumThumbItemClick(AlbumThumb albumThumb)
        {
            selectedThumb = albumThumb;
            // Fills the three fields ConfirmCallBack needs; it must come before the dialog so a
            // confirm always sees the clicked entry.
            this.SetScenarioInfoDetail(albumThumb.albumvoiceScenario);

            var confrimDlg = GameObjectFactory.Create("Game/Main/Album/Prefab/AlbumDetailConfirmDlg", SceneConstant.UIContainer.transform);
            var confrimCompoment = confrimDlg.GetComponent<AlbumDlg>();
            confrimCompoment.readScenario = new AlbumDlg.ReadScenarioDelegate(ConfirmCallBack);

            confrimDlg.GetComponentInChildren<AlbumDlg>().SetData(albumThumb.albumvoiceScenario);
        }


        public void ConfirmCallBack()
        {
            // Passes one file name, not a list, because each voice entry resolves to a single
            // master scenario.
            ScenarioController.GetInstance().PlaySingle(scenarioType, utageFilePath, voiceScenarioUtageFile, ScenarioEntrance.None, null, true);
        }
        /// <summary>
        /// Destroys the list.
        /// </summary>
        private void DestroyList()
        {
            foreach (var item in itemList)
            {
                Destroy(item);
            }
            itemList.Clear();
        }

        private void SetScenarioInfoDetail(BELAlbumVoiceScenarioInfo voiceScenarioInfo)
        {
            //シナリオ情報取得
            MScenario scenario = GlobalData.MasterData.GetMScenario(voiceScenarioInfo.m_scenario_id);
            this.scenarioType = scenario.scenario_type;
            this.utageFilePath = scenario.utage_file_path;
            // All three values come from the one master scenario named by the entry's
            // m_scenario_id; each click overwrites the previous ones.
            this.voiceScenarioUtageFile = scenario.utage_file_name;
        }

        #endregion
    }
}
