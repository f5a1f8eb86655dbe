/*
 * Shows one owned item in a scroll cell and opens a dialog that suits its type when its button is
 * pressed. The scroll controller calls UpdateItem for each visible cell, which runs SetData.
 * SetData fills the texts and image and uses item_type to decide whether the button works.
 * DetailBtnClicked picks a dialog prefab by the same item_type and passes it the item. The
 * playerItem field links the two, so a click always acts on the item most recently set into this
 * cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Main.StoryPage;
using Game.Common.Language;

namespace Game.Main.Item
{
    public class ItemThumb : MonoBehaviour
    {

        public delegate void PopupClicked(ItemThumb itemThumb);
        public Image itemImage; // item image
        public Text title; // item title
        public Text body; // item body
        public Text num; // item num
        public Text btnText; // text inside button
        public Button detailBtn; // button for use item

        public GameObject notActive; // object when it not active

        public BELPlayerItem playerItem; // Item that in this thumb
        public PopupClicked PopupClickHandler;

        void Start()
        {
            // The listener is added once per thumb, not in SetData, because a recycled cell gets
            // SetData many times and would otherwise stack listeners.
            detailBtn.onClick.AddListener(DetailBtnClicked);
        }
        /// <summary>
        ///  item data to set in thumb
        /// </summary>
        /// <param name="playerItem"></param>
        public void SetData(BELPlayerItem playerItem)
        {

            this.playerItem = playerItem;

            // create sprite
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), playerItem.item.image_resource_name, itemImage);

            num.text = playerItem.num.ToString();
            title.text = playerItem.item.name;
            body.text = playerItem.item.description;
            btnText.text = LanguageJP.ITEM_BTN;

            // Type 102 items get the overlay and a disabled Button and return before any other
            // check.
            if (playerItem.item_type == 102)
            {//if its gacha ticket, make it not active and make btn not active
                notActive.SetActive(true);
                detailBtn.enabled = false;
                return;
            }
            if (playerItem.item_type == 104)
            {
                Dictionary<int, PlayerSave> playerSave = PlayerDataGetter.GetPlayerSaveDictionary();
                PlayerItem playerItemGet = BELLocalPlayerData.GetPlayerItemByType(104);
                int healItemNum = playerItemGet == null ? 0 : playerItemGet.num;
                // Type 104 items are blocked once the save count reaches MAX_CHARACTER_GROUP_NUM;
                // for example, with a limit of 5 and 5 saves the button is disabled.
                if (playerSave.Count >= PlayerDataGetter.GetSystemInfo().m_parameter.MAX_CHARACTER_GROUP_NUM)
                {
                    //if player saves are full, make it not active
                    notActive.SetActive(true);
                    detailBtn.enabled = false;
                    return;
                }
                else
                {
                    // State is reset explicitly because a recycled cell may still show the overlay
                    // left by a blocked item.
                    notActive.SetActive(false);
                    detailBtn.enabled = true;
                }

            }
            else
            {//for other item
                // Same reset for all other types, since the cell may last have held a blocked
                // item.
                notActive.SetActive(false);
                detailBtn.enabled = true;
                return;
            }

        }

        public void DetailBtnClicked()
        {
   
            // Dispatches on item_type: 105 opens the favor dialog, 102 only logs, 106 opens the
            // EXP dialog, 104 opens the memory dialog, and any other type opens the common dialog.
            // Each dialog is created under the UI container and given this item.
            if (playerItem.item_type == 105)
            {
                // This dialog's component is taken from the created root with GetComponent, while
                // the other branches search children.
                GameObject FavorItemUseDlgPrefab = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FavorUpItemDlg", SceneConstant.UIContainer.transform);

                FavorUpItemDlg FavorUpDlg = FavorItemUseDlgPrefab.GetComponent<FavorUpItemDlg>();

                FavorUpDlg.SetData(playerItem);

            }
            else if (playerItem.item_type == 102)
            {//if its gacha ticket

                // No dialog opens; SetData normally disables the button for this type already.
                Debuger.Log("item is gacha ticket...");
            }
            else if (playerItem.item_type == 106)
            {//if its exp up
                GameObject EXPUseDlgPrefab = GameObjectFactory.Create("Game/Main/Item/Prefab/EXPUseDlg", SceneConstant.UIContainer.transform);

                ItemUseCommonDlg itemUseEXPDlg = EXPUseDlgPrefab.GetComponentInChildren<ItemUseCommonDlg>();
                
                itemUseEXPDlg.SetData(playerItem);
            }
            else if (playerItem.item_type == 104)
            {
                GameObject memoryUseDlgPrefab = GameObjectFactory.Create("Game/Main/Item/Prefab/MemoryUseDlg", SceneConstant.UIContainer.transform);
                ItemUseCommonDlg MemoryUseDlgPrefab = memoryUseDlgPrefab.GetComponentInChildren<ItemUseCommonDlg>();

                MemoryUseDlgPrefab.SetData(playerItem);


            }
            else
            {//for other item
 
                GameObject ItemUseCommonDlgPrefab = GameObjectFactory.Create("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);

                ItemUseCommonDlg ItemUseDlg = ItemUseCommonDlgPrefab.GetComponentInChildren<ItemUseCommonDlg>();

                ItemUseDlg.SetData(playerItem);

            }
        }
        // set data to display
        public void UpdateItem(BELPlayerItem playerItem)
        {
            SetData(playerItem);
        }
    }
}
