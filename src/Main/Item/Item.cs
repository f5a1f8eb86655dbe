using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Main.StoryPage;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Item
{
    /// <summary>
    /// Popup listing the player's owned items. The card opens with a vertical scale tween, and the
    /// grid is filled only once that tween finishes.
    /// </summary>
    public class Item : GridDisplay
    {

        public Button closeBtn;//close button
        public GameObject grid;// contain own item list
        public GameObject middel;// card background
        public Text notReceiveText;// text when not have item

        private List<GameObject> itemList = new List<GameObject>();//item list object

        private List<BELPlayerItem> playerItemList;  // all item in that player
        private List<BELPlayerItem> ownPlayerItem = new List<BELPlayerItem>();  // item that have num more than zero
        private BELPlayerItem selectedItem;    // currently selected item

        private GameObject itemUseCommonDlg;   // dialog for item that use

        private GameObject itemChange;   // dialog for other item that cannot be use
        private float width = 285f;
        private float height = 415f;

        void Awake()
        {
            // Start tweens Y from 0.3 to 1, so the card must begin squashed here. Without this the
            // tween would have nothing to grow.
            middel.transform.localScale = new Vector3(1, 0.3f, 1);
        }

        void Start()
        {

            closeBtn.onClick.AddListener(CloseBtnClicked);

            // AddItems runs from OnComplete, so thumbs are built only after the card has fully
            // opened, 0.3 seconds later.
            middel.transform.DOScaleY(1, 0.3f).OnComplete(AddItems);
        }

        void AddItems()
        {
            StartCoroutine(Init());
        }

        //fetch item from local player data
        IEnumerator Init()
        {
            playerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();

            foreach (BELPlayerItem playerItem in playerItemList)
            {
                // if item num is zero, not show in list
                if (playerItem.num <= 0)
                {
                    continue;
                }
                // Only entries with num above zero are kept. An empty result leaves the grid empty
                // and shows the no-item text below.
                ownPlayerItem.Add(playerItem);
                
            }

            SetArrowBtn(grid, ownPlayerItem.Count, width, 3);

            ItemControllerOwnItem itemController = grid.GetComponent<ItemControllerOwnItem>();
            if (itemController != null)
            {//if have itemController,SetData about ownPlayerItem
                // The controller keeps this same list object, not a copy, so RefreshGrid's Clear
                // and refill act on the data it reads.
                itemController.SetData(ownPlayerItem);
            }

            InfiniteScroll itemScroll = grid.GetComponent<InfiniteScroll>();
            if (itemScroll != null)
            {//if have itemscroll, creatDefaultItem
                // The number of pre-built items is capped at the constant. With fewer owned items,
                // that count is used instead, and zero items creates none.
                itemScroll.defaultItemCount = ownPlayerItem.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : ownPlayerItem.Count;
                itemScroll.CreatDefaultItem();
            }

            if (ownPlayerItem.Count <= 0)
            {//if not have item, noitem_text active true
                notReceiveText.text = LanguageJP.ITEM_OWNITEM_NOITEM;
                notReceiveText.gameObject.SetActive(true);
            }
            else
            {
                notReceiveText.gameObject.SetActive(false);
            }

            yield return 1;

        }

        public void RefreshGrid()
        {//refresh grid display
            // Init appends to ownPlayerItem, so without this Clear every refresh would list each
            // item twice.
            ownPlayerItem.Clear();
            StartCoroutine(Init());
        }

        private void ClosePopup()
        {
            Destroy(itemChange);
        }

        public void CloseBtnClicked()
        {
            // Destroying the popup triggers OnDestroy, which unhooks this listener.
            Destroy(this.gameObject);
        }

        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnClicked);

        }
    }
}
