/*
 * Drives the ending completion sheet screen, with one page showing either the common tab or one of
 * three character tabs for the current character group, plus a character image, a name and the
 * share of that character's sheet entries the player holds. Awake creates the first page, and
 * Start labels the tabs and turns on the initial toggle. SwitchTabHandler destroys the page,
 * builds a new one and routes through SetData, which loads sprites, fills the status and rewires
 * the album button. The team button flips the shared group id between 1 and 2 and restarts from
 * the common tab, and the shown character is shared through PlayerSenceData.currentCharacter.
 */
using System.Collections.Generic;

namespace Game.Main.Album
{
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Assetbundle;
    using Game.Common.ConstDef;
    using Game.Common.Data;
    using Game.Common.Debug;
    using Game.Common.Factory;
    using Game.Common.GlobalData;
    using Game.Common.MyAvatarImage;
    using Game.Common.Scene;
    using Game.Common.Sound;
    using Game.Common.View;
    using Game.Common.MasterEntities;
    using UnityEngine;
    using UnityEngine.UI;

    public class EndingCompleteSheet : MonoBehaviour
    {
        public Button backBtn;
        public Button jampAlbumBtn;
        public Transform tabContainer;
        /// <summary>
        /// Character of the current tab; null stands for the common tab and is read by the album
        /// button handler and the percentage calculation.
        /// </summary>
        public MCharacter character;
        public Image charaImg;
        /// <summary>
        /// Page instance under tabContainer; replaced on every tab switch, and SetData reads its
        /// CharacterEndSheetPage component.
        /// </summary>
        private GameObject currentTab;
        public Button changeTeamBtn;
        public Image changeTeamBtnImage;
        public List<Toggle> characterTabs;
        public List<Text> characterTabsName;
        public Text completeCharacterName;
        public Text completeStatusPercentage;
        public GameObject completeStatusObj;
        /// <summary>
        /// Picks the tab turned on in Start: 0 selects the common tab, otherwise the id modulo 3
        /// picks one of the three character tabs.
        /// </summary>
        public int firstTabCharacterId;

        #region Lifecycle Hook

        /// <summary>
        /// Created here so that currentTab already exists when SetData is called, even before Start
        /// runs.
        /// </summary>
        void Awake()
        {
            // 最初のタブの作成。
            currentTab = GameObjectFactory.Create("Game/Main/Album/Prefab/CompleteSheet/CharacterEndSheet_Page", tabContainer);
        }

        void Start()
        {
            // 音楽
            SoundControll.getInstance().CreateSound("album",AssetBundleName.Bgm.ToString(), null);
            // アルバム画面へ戻るボタンのリスナ設定
            this.backBtn.onClick.AddListener(this.BackBtnOnClickHandler);

            // キャラクリスト取得
            this.TabNameSet();

            // Runs after TabNameSet so the labels already match the group when a toggle is turned
            // on.
            this.FirstTabSet(firstTabCharacterId);
        }

        /// <summary>
        /// 引数で渡したキャラクターでタブを開く。
        /// </summary>
        /// <param name="mCharacter"></param>
        public void SetData(MCharacter mCharacter)
        {
            this.character = mCharacter;
            var currentTabComponent = this.currentTab.GetComponent<CharacterEndSheetPage>();
            if (currentTabComponent != null)
            {
                // A character tab loads that character's page with group 0 and points the album
                // button at the album detail; the common tab passes character 0 with the current
                // group id and points it at the album top page instead.
                if (this.character != null)
                {
                    currentTabComponent.SetData(this.character.id, 0);
                    this.jampAlbumBtn.onClick.AddListener(this.AlbumButtonOnClickHandler);
                }
                else
                {
                    currentTabComponent.SetData(0, PlayerSenceData.currentMCharacterGroupId);
                    this.jampAlbumBtn.onClick.AddListener(this.AlbumTopPageButtonClickHandter);
                }
            }

            this.AssembleSprite();
 
            CompleteStatusSetData();

            // チームを変えるボタンの画像をセット
            var cnahgeTeamBtnImageName = "switch_" + GlobalData.MasterData.GetMCharacterGroup(PlayerSenceData.currentMCharacterGroupId == 1 ? 2 : 1).image_resource_name;
            // The switch button shows the other group's image: group 1 loads group 2's resource
            // name with a switch_ prefix, and any other group id loads group 1's.
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), cnahgeTeamBtnImageName, this.changeTeamBtnImage);
        }

        void AssembleSprite()
        {
            var avatarCreated = new List<AvatarImageData>();

            // An id of 0 is handled like null, as the common tab. There the image is chosen only
            // for group ids 1 and 2, and another group id activates the image without loading a
            // new sprite.
            if (this.character == null || this.character.id == 0) // 共通編
            {
                this.charaImg.gameObject.SetActive(true);

                // キャラクター画像1
                if (PlayerSenceData.currentMCharacterGroupId == 1)
                {
                    var charactorName = "compsheet_" + GlobalData.MasterData.GetMCharacterGroup(1).image_resource_name + "_img";
                    this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), charactorName, this.charaImg);
                }
                // キャラクター画像2
                else if (PlayerSenceData.currentMCharacterGroupId == 2)
                {
                    var charactorName = "compsheet_" + GlobalData.MasterData.GetMCharacterGroup(2).image_resource_name + "_img";
                    this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), charactorName, this.charaImg);
                }
            }
            else // キャラ編
            {
                this.charaImg.gameObject.SetActive(true);
                // Character tabs use the album_ prefix with the character's own resource name,
                // e.g. a resource name X gives album_X_img.
                var _characterName = "album_" + this.character.image_resource_name + "_img";
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), _characterName, this.charaImg);
            }
        }
        /// <summary>
        /// Shows the shared header and requests the album track every time the object becomes
        /// active, not only on first show.
        /// </summary>
        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Show();
            // 音楽
            SoundControll.getInstance().CreateSound("album", AssetBundleName.Bgm.ToString(), null); 
        }

        void BackBtnOnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        /// <summary>
        /// When an AlbumDetail page is present in the page container the listeners are left in
        /// place; otherwise the album and back listeners are removed.
        /// </summary>
        void OnDestroy()
        {
            //次ページがアルバム詳細でない場合にイベント削除
            UnityEngine.Transform _transfrom = SceneConstant.sceneContainer.pageContainer.Find("AlbumDetail");
            if (_transfrom == null)
            {
                this.jampAlbumBtn.onClick.RemoveListener(this.AlbumButtonOnClickHandler);
                this.backBtn.onClick.RemoveListener(this.BackBtnOnClickHandler);
            }
        }

        #endregion

        #region event handler

        public void SwitchTabHandler(string tabName)
        {
            // Both album handlers are removed first because SetData adds one of them again for the
            // new tab; without this, one click would run the handlers of every earlier tab.
            this.jampAlbumBtn.onClick.RemoveListener(this.AlbumButtonOnClickHandler);
            this.jampAlbumBtn.onClick.RemoveListener(this.AlbumTopPageButtonClickHandter);

            Destroy(this.currentTab);

            // Only the part before the first underscore is used as the key that ScenceSwitch
            // matches, e.g. "CharacterFirst_X" gives CharacterFirst.
            var characterName = tabName.Split('_'); // "Story_大空青"

            this.currentTab = GameObjectFactory.Create("Game/Main/Album/Prefab/CompleteSheet/CharacterEndSheet_Page", this.tabContainer);
            this.ScenceSwitch(this.currentTab, characterName[0]);
        }

        /// <summary>
        /// シーン切り替えを行う。
        /// </summary>
        /// <param name="targetTab">作成済みのタブ。</param>
        /// <param name="tabName">表示されたタブの名前。</param>
        void ScenceSwitch(GameObject targetTab, string tabName)
        {
            var currentTabComponent = targetTab.GetComponent<CharacterEndSheetPage>();
            // Group 1 maps the three character tabs to master ids 1, 2 and 3, and any other group
            // id maps them to 4, 5 and 6. An unknown tab name leaves the new page unfilled and
            // keeps the previous character.
            switch (tabName)
            {
                case "CharacterCommon":
                    this.SetData(null);
                    break;
                case "CharacterFirst":
                    this.character = (PlayerSenceData.currentMCharacterGroupId == 1) ? GlobalData.MasterData.GetMcharacter(1) : GlobalData.MasterData.GetMcharacter(4);
                    this.SetData(this.character);
                    break;
                case "CharacterSecond":
                    this.character = (PlayerSenceData.currentMCharacterGroupId == 1) ? GlobalData.MasterData.GetMcharacter(2) : GlobalData.MasterData.GetMcharacter(5);
                    this.SetData(this.character);
                    break;
                case "CharacterThird":
                    this.character = (PlayerSenceData.currentMCharacterGroupId == 1) ? GlobalData.MasterData.GetMcharacter(3) : GlobalData.MasterData.GetMcharacter(6);
                    this.SetData(this.character);
                    break;
                default:
                    break;
            }

            // Stored after every switch, including the common tab where character is null, so
            // later screens read the character last shown.
            PlayerSenceData.currentCharacter = character;
        }

        /// <summary>
        /// キャラリストの切り替えボタン押下時の処理。
        /// </summary>
        void TabNameSet()
        {
            // Adds the team button listener on each call, which is why ChangeTeamBtnOnClickHandter
            // removes it before calling here again.
            this.changeTeamBtn.onClick.AddListener(this.ChangeTeamBtnOnClickHandter);

            // Tab 0 shows the group description and tabs 1 to 3 the names of the group's three
            // characters; group ids other than 1 and 2 leave the labels unchanged.
            if (PlayerSenceData.currentMCharacterGroupId == 1)
            {
                this.characterTabsName[0].text = GlobalData.MasterData.GetMCharacterGroup(1).description;
                this.characterTabsName[1].text = GlobalData.MasterData.GetMcharacter(1).name;
                this.characterTabsName[2].text = GlobalData.MasterData.GetMcharacter(2).name;
                this.characterTabsName[3].text = GlobalData.MasterData.GetMcharacter(3).name;
            }
            else if (PlayerSenceData.currentMCharacterGroupId == 2)
            {
                this.characterTabsName[0].text = GlobalData.MasterData.GetMCharacterGroup(2).description;
                this.characterTabsName[1].text = GlobalData.MasterData.GetMcharacter(4).name;
                this.characterTabsName[2].text = GlobalData.MasterData.GetMcharacter(5).name;
                this.characterTabsName[3].text = GlobalData.MasterData.GetMcharacter(6).name;
            }
        }

        /// <summary>
        /// 初期タブを設定。
        /// </summary>
        /// <param name="mCharacterId"></param>
        void FirstTabSet(int mCharacterId)
        {
            // 共通エンド
            if (mCharacterId == 0)
            {
                // Other ids are laid out three per group, so the remainder picks the character
                // tab: id 5 leaves 2 and turns on tab 2, id 6 leaves 0 and turns on tab 3.
                this.characterTabs[0].isOn = true;
            }
            // アイドリスト. cute. Red.　１回目。1, 4, 7, 10, 13, 16
            else if (mCharacterId % 3 == 1)
            {
                this.characterTabs[0 + 1].isOn = true;
            }
            // アイドリスト. cute. 2回目。2, 5, 8, 11, 14, 17
            else if (mCharacterId % 3 == 2)
            {
                this.characterTabs[0 + 2].isOn = true;
            }
            // アイドリスト. cute. 3回目。3, 6, 9, 12, 15, 18
            else if (mCharacterId % 3 == 0)
            {
                this.characterTabs[0 + 3].isOn = true;
            }
        }

        /// <summary>
        /// 最後のシーンまで周回した時に出てくるアルバムボタンの処理
        /// </summary>
        private void AlbumButtonOnClickHandler()
        {
            var initAlbumDetail = StackViewFactory.Create("Game/Main/Album/Prefab/AlbumDetail", SceneConstant.sceneContainer.pageContainer, true);
            var gameObject = initAlbumDetail.gameObject;
            var albumDetails = gameObject.GetComponent<AlbumDetails>();
            // On the common tab the detail page gets the character last stored in PlayerSenceData;
            // otherwise the current character is stored there first and then passed on.
            if (this.character == null)
            {
                albumDetails.character = PlayerSenceData.currentCharacter;
            }
            else
            {
                PlayerSenceData.currentCharacter = this.character;
                albumDetails.character = this.character;
            }
        }
        /// <summary>
        /// 最後のシーンまで周回した時に出てくるアルバムボタンの処理(From AlbumTop)
        /// </summary>
        private void AlbumTopPageButtonClickHandter()
        {
            StackViewFactory.Create("Game/Main/Album/Prefab/Album", SceneConstant.sceneContainer.pageContainer, true);
        }

        public void ChangeTeamBtnOnClickHandter() {
            if (PlayerSenceData.currentMCharacterGroupId == 1) {
                // 1の場合は2に、2の場合は1に切り替わる
                PlayerSenceData.currentMCharacterGroupId = 2;
            } else if (PlayerSenceData.currentMCharacterGroupId == 2) {
                PlayerSenceData.currentMCharacterGroupId = 1;
            }

            // Removed here because TabNameSet adds it again; without the removal, each click would
            // register the handler once more.
            this.changeTeamBtn.onClick.RemoveListener(this.ChangeTeamBtnOnClickHandter);
            // All four toggles are cleared before FirstTabSet(0) turns the common tab on, so the
            // new group starts from the common tab.
            for (var i = 0; i < 4; i++)
            {
                this.characterTabs[i].isOn = false;
            }
            this.TabNameSet();
            this.FirstTabSet(0);
        }

        /// <summary>
        /// エンディングコンプシートのパーセンテージをセット
        /// </summary>
        private void CompleteStatusSetData()
        {
            // The percentage row is shown only for character tabs; the common tab shows a fixed
            // label and hides the row.
            if (this.character != null)
            {
                this.completeCharacterName.text = this.character.name;
                this.completeStatusObj.gameObject.SetActive(true);
                this.completeStatusPercentage.text = GetEndingCompleteStatusPercentage().ToString() + "%";
            }
            else
            {
                this.completeCharacterName.text = "共通編";
                this.completeStatusObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// エンディングコンプシートのパーセンテージを算出
        /// </summary>
        /// <returns>
        /// Number エンディングコンプシートのパーセンテージ
        /// </returns>
        private int GetEndingCompleteStatusPercentage()
        {
            // ユーザーの取得済みパーセンテージ
            var _status = 0;
            List<int> _masterEndingCompeleteSheetNumList = new List<int>();

            // The master list holds the sheet ids that count toward this character, or, with id 0,
            // toward the current group's common part. The result is the number of the player's
            // entries whose id is in that list, as a share of its size.
            if (this.character != null)
            {
                _masterEndingCompeleteSheetNumList = GlobalData.MasterData.MEndingCompeleteSheetNumList(
                    this.character.id,
                    this.character.m_character_group_id
                );
            }
            else
            {
                _masterEndingCompeleteSheetNumList = GlobalData.MasterData.MEndingCompeleteSheetNumList(
                    0,
                    PlayerSenceData.currentMCharacterGroupId
                );
            }

            foreach (var _playerSheetInfo in PlayerDataGetter.GetPlayerEndingCompleteSheetInfoDictionary())
            {
                var _playerEndingCompleteSheetInfo = _playerSheetInfo.Value;
                if (_masterEndingCompeleteSheetNumList.Contains(_playerEndingCompleteSheetInfo.m_ending_complete_sheet_id))
                {
                    _status++;
                }
            }

            // The share is truncated, e.g. 7 of 9 gives 77.7, returned as 77, and the cap keeps
            // the value at 100 whenever the count exceeds the list size.
            var _result = (int)((float)_status / (float)_masterEndingCompeleteSheetNumList.Count * 100);

            return _result > 100 ? 100 : _result;
        }
        #endregion
    }
}
