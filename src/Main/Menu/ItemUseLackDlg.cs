/*
 * Tells the player an item is lacking and offers to open the shop. The owner calls SetData with
 * the master item to fill its name, description and image. Start fills the fixed texts, and since
 * the two touch different fields, the call order doesn't matter. The buy button opens the shop
 * dialog on a preset tab and both buttons close this dialog.
 */
#region

using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Main.Shop;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Game.Main.Menu
{
    public class ItemUseLackDlg : MonoBehaviour
    {
        public Text titleText;
        public Image itemImage;

        public Text popupLabel;
        public Text description;
        public Text keepLabel;

        public Text tipMessageText;


        public Button buyItemBtn;
        public Button cancelBtn;

        // Use this for initialization
        private void Start()
        {
            SetStaticText();

            buyItemBtn.onClick.AddListener(BuyItemBtnOnClickHandler);
            cancelBtn.onClick.AddListener(CancelBtnOnClickHandler);
        }

        private void SetStaticText()
        {
            titleText.text = LanguageJP.PURCHASE_CONFIRM_DLG_TITLE;

            keepLabel.text = LanguageJP.ITEM_OWNTEXT;
            tipMessageText.text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_ITEMLACKTEXT;

            buyItemBtn.GetComponentInChildren<Text>().text = LanguageJP.GOTOSHOP;
        }

        public void SetData(MItem mItem)
        {
            popupLabel.text = mItem.name;
            description.text = mItem.description;

            // The sprite is loaded from the Item asset bundle by a helper component attached to
            // this object, which then applies it to itemImage.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), mItem.image_resource_name, itemImage);
        }

        private void BuyItemBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("enter");

            GameObject obj = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);

            ShopItemDlg shopItemDlg = obj.GetComponent<ShopItemDlg>();

            // Switches the new shop dialog to the tab keyed "Others_Btn" right after creating it,
            // before this dialog is destroyed.
            shopItemDlg.SwitchTabHandler("Others_Btn");

            Destroy(gameObject);
        }

        private void CancelBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel");

            Destroy(gameObject);
        }
    }
}
