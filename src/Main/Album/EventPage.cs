/*
 * Shows the player's CG album for one character as a two-row scrolling grid. SetData picks the
 * character and loads the trunk list. Start wires the arrows and runs Init, which sets up the
 * arrows from the list size and hands the list to the grid's item controller and scroller. The
 * three click handlers reload the list for another album type and rerun Init. Clicking a thumb
 * opens a confirm dialog whose callback builds a photo view from the master CG details of the
 * selected thumb.
 */
namespace Game.Main.Album
{
    using System.Collections;
    using System.Collections.Generic;
    using Game.Api.Model;
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Api.Model;
    using Game.Common.Debug;
    using Game.Common.GlobalData;
    using Game.Common.PhotoMusicView;
    using Game.Common.Scroll;
    using Game.Common.Factory;
    using Game.Common.Scene;
	using UnityEngine;
    using UnityEngine.UI;
	using Game.Common.MasterEntities;

	public class EventPage : GridScroll
    {
        public MCharacter character;
        private int characterId;

        public List<GameObject> itemList = new List<GameObject>();
        private int itemWidth = 226;
        private int itemSpace = 10;
        private int scrollCount = 4;
        private List<BELAlbumCgInfo> cgInfoList;

        private AlbumType albumType;
        private AlbumThumb selectedThumb;

        #region 初期化

        void Start()
        {
            this.leftArrow.onClick.AddListener(this.RightArrowClick);
            this.rightArrow.onClick.AddListener(this.LeftArrowClicked);
            StartCoroutine(this.Init());
        }

        public void SetData(MCharacter character)
        {
            this.character = character;
            // A null character maps to id 0, which every later list request uses.
            this.characterId = (character == null) ? 0 : this.character.id;
            this.albumType = AlbumType.Trunk;
            this.cgInfoList = BELLocalPlayerData.GetAlbumCgByType(this.albumType, this.characterId, true);
        }

        public IEnumerator Init()
        {
            // Reads cgInfoList, so SetData has to run before Start calls this; the arrows are
            // sized from the count with the fixed width 226, spacing 10 and step of 4.
            this.SetArrowBtn(this.cgInfoList.Count, this.itemWidth, this.itemSpace, this.scrollCount);

            //ItemController
            var itemController = this.grid.GetComponent<ItemControllerEventPage>();
            if (itemController != null)
            {
                itemController.AlbumInfoItemClick = this.AlbumThumbItemClick;
                itemController.SetData(this, AlbumTabType.Cg, this.cgInfoList);
            }

            var scroll = this.grid.GetComponent<InfiniteScrollDoubleRow>();
            if (scroll != null)
            {
                scroll.SetData(this.cgInfoList);
            }

            // All the work happens before this single yield, which only lets the method run as a
            // coroutine.
            yield return 1;
        }


        public void AlbumThumbItemClick(AlbumThumb albumThumb)
        {
            // Kept because ConfirmCallBack runs later, after the dialog is confirmed, and builds
            // the photo list from this thumb.
            this.selectedThumb = albumThumb;
            var dlg = GameObjectFactory.Create("Game/Main/Album/Prefab/AlbumDetailConfirmDlg", SceneConstant.UIContainer.transform);
            var albumDlg = dlg.GetComponent<AlbumDlg>();
            albumDlg.readScenario = this.ConfirmCallBack;

            var dlgInstance = dlg.GetComponentInChildren<AlbumDlg>();
            dlgInstance.SetData(albumThumb.albumItem);
        }

        public void ConfirmCallBack()
        {
            var photoView = GameObjectFactory.Create("Game/Common/Prefab/PhotoView", SceneConstant.UIContainer.transform);
            var photoViewGame = photoView.GetComponent<Common.PhotoMusicView.PhotoView>();
            photoViewGame.SetData(this.GetCGInfoDetailList());
        }

        /// <summary>
        /// ＋ボタンを押した時の挙動
        /// </summary>
        public void TrunkCgClickHandler()
        {
            this.albumType = AlbumType.Trunk;
            this.cgInfoList = BELLocalPlayerData.GetAlbumCgByType(this.albumType, this.characterId, true);
            StartCoroutine(this.Init());
        }

        public void EventCgClickHandler()
        {
            this.albumType = AlbumType.Events;
            this.cgInfoList = BELLocalPlayerData.GetAlbumCgByType(this.albumType, this.characterId, false);
            StartCoroutine(this.Init());
        }

        public void EndingCgClickHandler()
        {
            this.albumType = AlbumType.Ending;
            this.cgInfoList = BELLocalPlayerData.GetAlbumCgByType(this.albumType, this.characterId, false);
            StartCoroutine(this.Init());
        }

        #endregion

        /// <summary>
        /// アイテムのインスタンスを破棄する。
        /// </summary>
        private void DestroyList()
        {
            foreach (var item in this.itemList)
            {
                Destroy(item);
            }
            this.itemList.Clear();
        }

        /// <summary>
        /// 回想CG閲覧にてwebからのレスポンスの内容を加工して、
        /// PhotoViewに渡す。
        /// </summary>
        /// <returns></returns>
        private BELCGPhotoView GetCGInfoDetailList()
        {
            var photoViewObj = new BELCGPhotoView();
            var photoDatas = new List<PhotoData>();
            var photoDetailList = new List<MCGDetail>();
            var selectedCg = this.selectedThumb.albumItem;

            // Hashtableに完全なマスターがないと動かない。
            var masterData = GlobalData.MasterData.cgDetailHb;
            // Scans the whole master CG detail table and keeps only the entries whose CG id
            // matches the selected thumb's item.
            foreach (var cgDetailItem in masterData)
            {
                var cgDetail = (DictionaryEntry)cgDetailItem;
                var photoDetailModel = cgDetail.Value as MCGDetail;
                if (photoDetailModel.m_cg_id != this.selectedThumb.albumItem.id)
                {
                    continue;
                }
                photoDetailList.Add(photoDetailModel);
            }
            // 再読込を防ぐためにソートする。
            photoDetailList.Sort();

            // One PhotoData per sorted detail, carrying its image name and lines, so the view
            // follows the sorted order.
            foreach (var photoDetailModel in photoDetailList)
            {
                photoDatas.Add(new PhotoData(photoDetailModel.image_resource_name, photoDetailModel.lines));
            }

            photoViewObj.photoViewList = photoDatas;
            // The voice is taken from the thumb's album item, not from the details.
            photoViewObj.voiceName = this.selectedThumb.albumItem.voice_resource_name;
            return photoViewObj;
        }
    }
}
