/*
 * Shows one character's album scenarios as a scrolling grid of thumbnails and plays the chosen
 * scenario after a confirmation dialog. SetData loads the trunk list for a character. Init then
 * hands the current list to the grid's item controller and infinite scroll components and sizes
 * the arrow buttons, and the three tab handlers swap the list and rerun Init. A thumbnail click
 * builds the ordered file list and stores the scenario type and path in fields, then opens the
 * dialog whose confirm callback plays from those fields. SetData must run before Start, since Init
 * reads the list's Count.
 */
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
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
using Game.Common.Factory;

namespace Game.Main.Album
{
    public class ScenarioPage : GridScroll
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
        /// Entries for the current tab; SetData and each tab handler replace it rather than merging
        /// into it.
        /// </summary>
        private List<BELAlbumScenarioInfo> scenarioInfoList;
        private AlbumThumb selectedThumb;
        private AlbumType albumType;
        private MCharacter character;
        /// <summary>
        /// Ordered file names of the read parts of the last clicked scenario; together with
        /// scenarioType and utageFilePath it is filled before the dialog opens and read only when
        /// the player confirms.
        /// </summary>
        private List<string> scenarioInfoDetailList;

        private int scenarioType;
        private string utageFilePath;
        #endregion

        #region Unity lifecycle
        private void Start()
        {
            leftArrow.onClick.AddListener(RightArrowClick);
            rightArrow.onClick.AddListener(LeftArrowClicked);
            // Init runs as a coroutine here and in every tab handler; if SetData was not called
            // first, scenarioInfoList is still null and Init's first line throws.
            StartCoroutine(Init());
        }

        #endregion

        #region Implments
        public void SetData(MCharacter character)
        {
            this.character = character;
            // A null character maps to id 0, which is then passed on as the character filter.
            this.characterId = character == null ? 0 : character.id;
            this.albumType = AlbumType.Trunk;
            // The trunk list is the only one loaded with locked entries included, here and in
            // TrunkCgClickHandler.
            scenarioInfoList = BELLocalPlayerData.GetAlbumScenarioByType(albumType, characterId, true);
        }

        public IEnumerator Init()
        {
            SetArrowBtn(scenarioInfoList.Count,
                       this.itemWidth,
                       this.itemSpace,
                       this.scrollCount);

            // Either component may be missing from the grid; each one is fed only if present, so
            // the page works with either scroll setup.
            var itemcontroller = this.grid.GetComponent<ItemControllerScenarioPage>();
            if (itemcontroller != null)
            {
                itemcontroller.AlbumInfoItemClick = new AlbumThumb.AlbumThumbClick(AlbumThumbItemClick);
                itemcontroller.SetData<ScenarioPage>(this, AlbumTabType.Scenario, scenarioInfoList);
            }
            
            var infiniteScroll = this.grid.GetComponent<InfiniteScrollDoubleRow>();
            if (infiniteScroll != null)
            {
                infiniteScroll.SetData(scenarioInfoList);
            }

            // Yields once so the method can be started as a coroutine; all the work above runs
            // synchronously in the first step.
            yield return 1;
        }

        public void AlbumThumbItemClick(AlbumThumb albumThumb)
        {
            selectedThumb = albumThumb;
            // Must come before the dialog is created: besides returning the list, it sets
            // scenarioType and utageFilePath, which ConfirmCallBack reads.
            this.scenarioInfoDetailList = GetScenarioInfoDetailList(albumThumb.albumScenario);

            var confrimDlg = GameObjectFactory.Create("Game/Main/Album/Prefab/AlbumDetailConfirmDlg", SceneConstant.UIContainer.transform);
            var confrimCompoment = confrimDlg.GetComponent<AlbumDlg>();
            confrimCompoment.readScenario = new AlbumDlg.ReadScenarioDelegate(ConfirmCallBack);

            confrimDlg.GetComponentInChildren<AlbumDlg>().SetData(albumThumb.albumScenario);
        }

        public void ConfirmCallBack()
        {
            // Plays from the values stored by the last thumbnail click; if that click found no
            // read details, type and path keep the values from an earlier click.
            ScenarioController.GetInstance().PlaySingle(scenarioType, utageFilePath, scenarioInfoDetailList, ScenarioEntrance.None, null, true);
        }

        public void TrunkCgClickHandler()
        {
            albumType = AlbumType.Trunk;
            // Rereads the list from player data on each switch, so the tab reflects the current
            // state.
            scenarioInfoList = BELLocalPlayerData.GetAlbumScenarioByType(albumType, characterId, includeLock: true);
            StartCoroutine(Init());
        }

        public void EventCgClickHandler()
        {
            albumType = AlbumType.Events;
            scenarioInfoList = BELLocalPlayerData.GetAlbumScenarioByType(albumType, characterId, includeLock: false);
            StartCoroutine(Init());
        }

        public void GachaCgClickHandler()
        {
            albumType = AlbumType.Extra;
            scenarioInfoList = BELLocalPlayerData.GetAlbumScenarioByType(albumType, characterId, includeLock: false);
            StartCoroutine(Init());
        }

        private void DestroyList()
        {
            foreach (var item in itemList)
            {
                Destroy(item);
            }
            itemList.Clear();
        }

        private int TotalCount(BELAlbumScenarioInfo scenarioInfo)
        {
            // Scans every master detail entry, so the cost grows with the whole master table, not
            // with one scenario; e.g. three entries carrying this scenario's album id give 3.
            var count = 0;
            foreach (DictionaryEntry entry in GlobalData.MasterData.albumScenarioDetailHb)
            {
                if ((entry.Value as MAlbumScenarioDetail).m_album_scenario_id == scenarioInfo.m_album_scenario_id)
                {
                    count++;
                }
            }
            return count;
        }

        private List<string> GetScenarioInfoDetailList(BELAlbumScenarioInfo scenarioInfo)
        {
            List<string> tempScenarioInfoDetailList = new List<string>();
            //検索したシナリオ詳細
            List<MAlbumScenarioDetail> selectedItems = new List<MAlbumScenarioDetail>();

            //一次配列検索した対象シナリオのID
            List<int> compareId = scenarioInfo.hasReadAlbumDetailIdList;
            //全アルバムシナリオ詳細マスタ
            Hashtable allMasters = GlobalData.MasterData.albumScenarioDetailHb;

            // Nested linear search: each read id takes the first master entry with that id and
            // stops. An id absent from the master is skipped silently, and a repeated id adds its
            // entry twice.
            foreach (var id in compareId)
            {
                foreach (DictionaryEntry entry in allMasters)
                {
                    MAlbumScenarioDetail temp = entry.Value as MAlbumScenarioDetail;
                    if (temp.id == id)
                    {
                        selectedItems.Add(temp);
                        break;
                    }
                }
            }
            // Sort uses the detail type's default comparison, which sets the playback order; it
            // throws if that type defines none.
            selectedItems.Sort();

            foreach (var item in selectedItems)
            {
                MScenario scenario = GlobalData.MasterData.GetMScenario(item.m_scenario_id);
                tempScenarioInfoDetailList.Add(scenario.utage_file_name);
            }
            // Type and path come from the first detail after sorting; with no read details the
            // list is empty and both fields keep their earlier values.
            if (selectedItems.Count > 0)
            {
                MScenario scenario = GlobalData.MasterData.GetMScenario(selectedItems[0].m_scenario_id);
                this.scenarioType = scenario.scenario_type;
                this.utageFilePath = scenario.utage_file_path;
            }


            return tempScenarioInfoDetailList;
        }
        #endregion
    }
}
