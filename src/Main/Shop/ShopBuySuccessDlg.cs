/*
 * Success dialog after buying a regular shop item. Its one follow-up button is chosen by the shop
 * category: use the item now (category 1), view it in the album (5) or open the present box (4).
 * SetData must be called before Start, which reads the stored buy info to pick the listener and
 * texts. Any other category gets no listener. Each handler opens its target page or dialog and
 * removes the dialog the purchase came from.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Common.Language;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Main.Item;
using Game.Main.StoryPage;
using Game.Main.Album;
using Game.Util;
using Game.Common.Sound;

namespace Game.Main.Shop
{
    public class ShopBuySuccessDlg : BuySuccessDlgCommon
    {
        public Button nextActionBtn;
        public Text buttonText;
        public Text BtnDescriptionText;

        private BELShopItemBuyInfo shopItemBuyInfo;

        void Start()
        {
            // Category 1 hides the description box. Categories 5 and 4 keep it visible and set its
            // text.
            if (shopItemBuyInfo.itemShop.category == 1)
            {
                nextActionBtn.onClick.AddListener(UserItemClickHandler);
                buttonText.text = LanguageJP.SHOP_ITEMBUY_NOW_USE;
                BtnDescriptionText.transform.parent.gameObject.SetActive(false);
            }
            else if (shopItemBuyInfo.itemShop.category == 5)
            {
                nextActionBtn.onClick.AddListener(GoToAlbumClickHandler);
                buttonText.text = LanguageJP.SHOP_ITEMBUY_ALBUM;
                BtnDescriptionText.text = LanguageJP.BUY_SCENARIO_DLG;
            }
            else if (shopItemBuyInfo.itemShop.category == 4)
            {
                nextActionBtn.onClick.AddListener(GoToPresentBoxClickHandler);
                buttonText.text = LanguageJP.SHOP_ITEMBUY_PRESENTBOX;
                BtnDescriptionText.text = LanguageJP.BUY_SETITEM_DLG;
            }

            SetUp();
        }

        public void SetData(BELShopItemBuyInfo itemBuyInfo)
        {
            shopItemBuyInfo = itemBuyInfo;
        }

        private void UserItemClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            // The master item id is converted to int to find the player's owned copy. If none is
            // found, no dialog opens, but this one still closes.
            PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByMItemId(System.Convert.ToInt32(shopItemBuyInfo.item.id));
            if (playerItem != null)
            {
                BELPlayerItem belplayItem = BELLocalPlayerData.GetBELPlayerItem(playerItem, 0, string.Empty);

                // Favor items get their own dialog, and experience and memory items use dedicated
                // prefabs. Every other type falls back to the common item use dialog; its
                // ItemUseCommonDlg is found among the children.
                if (belplayItem.item_type == (int)ItemType.FAVOR_ITEM)
                {
                    // This local gameObject only exists inside its branch, so the Destroy at the
                    // end still removes this success dialog.
                    GameObject gameObject = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FavorUpItemDlg", SceneConstant.UIContainer.transform);
                    FavorUpItemDlg favorUpDlg = gameObject.GetComponent<FavorUpItemDlg>();
                    favorUpDlg.SetData(belplayItem);
                }
                else if (belplayItem.item_type == (int)ItemType.EXP_ITEM)
                {
                    GameObject gameObject = GameObjectFactory.Create("Game/Main/Item/Prefab/EXPUseDlg", SceneConstant.UIContainer.transform);
                    ItemUseCommonDlg favorUpDlg = gameObject.GetComponentInChildren<ItemUseCommonDlg>();
                    favorUpDlg.SetData(belplayItem);
                }
                else if (belplayItem.item_type == (int)ItemType.MEMORY_ITEM)
                {
                    GameObject gameObject = GameObjectFactory.Create("Game/Main/Item/Prefab/MemoryUseDlg", SceneConstant.UIContainer.transform);
                    ItemUseCommonDlg favorUpDlg = gameObject.GetComponentInChildren<ItemUseCommonDlg>();
                    favorUpDlg.SetData(belplayItem);
                }
                else
                {
                    GameObject gameObject = GameObjectFactory.Create("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
                    ItemUseCommonDlg favorUpDlg = gameObject.GetComponentInChildren<ItemUseCommonDlg>();
                    favorUpDlg.SetData(belplayItem);
                }
            }
            Destroy(gameObject);
        }

        private void GoToAlbumClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            // Reuses an open album detail page and stacks a new one only when none is present.
            Transform album = SceneConstant.sceneContainer.pageContainer.FindChild("AlbumDetail");
            if (album == null)
            {
                album = StackViewFactory.Create("Game/Main/Album/prefab/AlbumDetail", SceneConstant.sceneContainer.pageContainer, true).transform;
            }

            AlbumDetails albumDetail = album.GetComponent<AlbumDetails>();

            var mItemShopDetailList = MasterData.GetMItemShopDetailListByItemShopId(shopItemBuyInfo.itemShop.id);
            MItemShopDetail picItemDetailInfo = new MItemShopDetail();
            // Keeps the last detail entry that has a nonzero album character id. If none has one,
            // the default-constructed entry is used.
            foreach(var mItemShopDetail in mItemShopDetailList)
            {
                if(mItemShopDetail.m_album_character_id != 0)
                {
                    picItemDetailInfo = mItemShopDetail;
                }
            }

            // Resolves the album character to its character, then stores that character and its
            // group id in PlayerSenceData.
            PlayerSenceData.currentCharacter = MasterData.GetMcharacter(MasterData.GetMAlbumCharacterById(picItemDetailInfo.m_album_character_id).m_character_id);
            PlayerSenceData.currentMCharacterGroupId = PlayerSenceData.currentCharacter.m_character_group_id;
            DestroyObject("UIContainer/LimitedItemBuy");
        }

        private void GoToItemListClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            GameObject itemList = GameObjectFactory.Create("Game/Main/Item/Prefab/Item", SceneConstant.UIContainer.transform);
            DestroyObject("UIContainer/ShopItemDlg");
        }

        private void GoToPresentBoxClickHandler()
        {
            // Opens the present box page and removes the limited item purchase dialog by its path.
            StackViewFactory.Create("Game/Main/Present/Prefab/PresentBoxTemp", SceneConstant.sceneContainer.pageContainer, true);
            DestroyObject("UIContainer/LimitedItemBuy");
        }

        void OnDestroy()
        {
            // RemoveAllListeners covers whichever handler Start added for the category.
            nextActionBtn.onClick.RemoveAllListeners();
        }
    }
}
