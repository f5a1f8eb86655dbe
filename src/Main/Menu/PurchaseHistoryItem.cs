/*
 * One row of the purchase history list. SetData fills the coin amount and paid money through
 * LanguageJP format strings, and shows the purchase time by converting the timestamp with
 * DateTimeUtil. ItemIsNull switches the row between its normal widgets and a single "no purchases"
 * message. Start sets the buy-time label, which SetData does not touch.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
    public class PurchaseHistoryItem : MonoBehaviour
    {
        public Image itemImage;
        public Text itemName;
        public Text itemCostTitle;
        public Text itemCost;
        public Text itemBuyTimeText;
        public Text itemBuyTime;
        public Text nullText;
        public Image itemBg;

        // Use this for initialization
        void Start()
        {
            // Start runs after the creator has already called SetData or ItemIsNull in the same
            // frame, and it writes only the static label.
            SetStaticText();
        }


        public void SetData(PlayerPurchaseInfo purchaseInfo)
        {
            // coin and py_money are turned into strings before they are placed into the language
            // format strings.
            itemName.text = string.Format(LanguageJP.MENU_PURCHASEHISTORY_ITEMCOIN, purchaseInfo.coin.ToString());
            itemCost.text = string.Format(LanguageJP.MENU_PURCHASEHISTORY_ITEMPAYMONEY, purchaseInfo.py_money.ToString());
            DateTime time = DateTimeUtil.TimestampToDateTime(purchaseInfo.py_create_time);
            // Keeps three spaces between date and time, for example "2020-01-02   13:04:05". The
            // time's kind depends on DateTimeUtil.
            itemBuyTime.text = time.ToString("yyyy-MM-dd   HH:mm:ss");
        }

        void SetStaticText()
        {
            itemBuyTimeText.text = LanguageJP.MENU_PURCHASEHITEM_ITEMBUYTIMETEXT;
        }

        public void ItemIsNull(bool isNull)
        {
            // true hides the seven row widgets and shows nullText with its message. false reverses
            // the visibility but leaves nullText's text as it was.
            if (isNull)
            {
                itemImage.gameObject.SetActive(false);
                itemName.gameObject.SetActive(false);
                itemCostTitle.gameObject.SetActive(false);
                itemCost.gameObject.SetActive(false);
                itemBuyTimeText.gameObject.SetActive(false);
                itemBuyTime.gameObject.SetActive(false);
                itemBg.gameObject.SetActive(false);
                nullText.gameObject.SetActive(true);
                nullText.text = LanguageJP.MENU_PURCHASEHITEM_NULLTEXT;
            }
            else
            {
                itemImage.gameObject.SetActive(true);
                itemName.gameObject.SetActive(true);
                itemCostTitle.gameObject.SetActive(true);
                itemCost.gameObject.SetActive(true);
                itemBuyTimeText.gameObject.SetActive(true);
                itemBuyTime.gameObject.SetActive(true);
                itemBg.gameObject.SetActive(true);
                nullText.gameObject.SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
