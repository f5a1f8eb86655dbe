/*
 * Popup for choosing how many items to spend, showing the owned count, the chosen count and a
 * value before and after. Init shows the player's avatar save limit. The arrow buttons move
 * ChoiceNum between 0 and ownNum, shifting limitNum by unit per step and printing it after the
 * arrow. SetAddGroupItemData instead fills the same labels for a single-step item use, showing the
 * current value and that value plus one, and SetAddNumBtnActive hides the arrows.
 */
using Game.Common.Assetbundle;
using Game.Common.Language;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main
{
    public class SpreadPopup : MonoBehaviour
    {

        #region Fields

        /// <summary>
        /// 左側の矢印
        /// </summary>
        public Button LeftArrow;
        /// <summary>
        /// 右側の矢印
        /// </summary>
        public Button RightArrow;
        /// <summary>
        /// アイテム名
        /// </summary>
        public Text itemName;
        /// <summary>
        /// アイテム説明
        /// </summary>
        public Text itemDescription;
        /// <summary>
        /// アイテム画像
        /// </summary>
        public Image itemImage;
        /// <summary>
        /// 所有ラべール
        /// </summary>
        public Text keepLabel;
        /// <summary>
        /// 現在使用数
        /// </summary>
        public Text NowNumber;
        /// <summary>
        /// 所有数
        /// </summary>
        public Text OwnLabel;
        /// <summary>
        /// 説明数
        /// </summary>
        public Text numDesText;
        /// <summary>
        /// 拡張前数
        /// </summary>
        public Text SaveLabel;
        /// <summary>
        /// 拡張後数
        /// </summary>
        public Text SpreadLabel;
        /// <summary>
        /// 確認テキスト
        /// </summary>
        public Text confrimText;
        /// <summary>
        ///  制限値
        /// </summary>
        public int limitNum;
        /// <summary>
        /// 所有値
        /// </summary>
        public int ownNum;
        /// <summary>
        /// 変化の大きさ
        /// </summary>
        public int unit = 5;
        /// <summary>
        /// 選択数
        /// </summary>
        public int ChoiceNum = 1;

        #endregion

        #region unity lifestyle

        // Use this for initialization
        void Start()
        {
            // The listeners are added once here, so the arrow logic is live as soon as the object
            // starts, whichever setter filled the labels.
            LeftArrow.onClick.AddListener(LeftArrowOnClick);
            RightArrow.onClick.AddListener(RightArrowOnClick);
            keepLabel.text = LanguageJP.ITEM_OWNTEXT;
        }

        #endregion

        #region Interface

        public void Init()
        {
            // ownNum must be set before Init, since it is shown here and caps the right arrow.
            OwnLabel.text = ownNum.ToString();
            NowNumber.text = ChoiceNum.ToString();
            PlayerAvatarLimit limit = PlayerDataGetter.GetPlayerAvatarLimit();
            limitNum = limit.avatar_save_limit_num;
            SaveLabel.text = limitNum.ToString();
            // Before and after start out equal because limitNum has not yet been shifted by any
            // arrow press.
            SpreadLabel.text = "⇒" + SaveLabel.text;
        }
        /// <summary>
        /// 表示非表示設定
        /// </summary>
        /// <param name="isShow"></param>
        public void SetAddNumBtnActive(bool isShow)
        {
            LeftArrow.gameObject.SetActive(isShow);
            RightArrow.gameObject.SetActive(isShow);
        }


        public void SetAddGroupItemData(int ownCount, int useCount, int nowValue, string name, string description, string imageResourceName)
        {
            itemName.text = name;
            itemDescription.text = description;
            // Loads the item image from the Item asset bundle into itemImage through a setter
            // component added to this object on each call.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), imageResourceName, itemImage);

            OwnLabel.text = ownCount.ToString();
            NowNumber.text = useCount.ToString();
            SaveLabel.text = nowValue.ToString();
            // Always shows a single step, e.g. nowValue 3 gives "3" and "⇒4", whatever counts are
            // passed in.
            SpreadLabel.text = "⇒" + (nowValue + 1).ToString();

            numDesText.text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_USEITEMVALUETEXT;
            confrimText.text = LanguageJP.MENU_SCENARIOSWITCH_ADDSCENARIO_USEITEMCONFIRMTEXT;
        }
        #endregion

        #region "UI EVENT"
        /// <summary>
        /// 左側のボタン
        /// </summary>
        private void LeftArrowOnClick()
        {
            // ChoiceNum never drops below 0; each step down takes unit off limitNum, e.g. 55 with
            // unit 5 becomes 50.
            if (ChoiceNum > 0)
            {
                ChoiceNum--;
                //現在数
                NowNumber.text = ChoiceNum.ToString();
                limitNum -= unit;
                SpreadLabel.text = "⇒" + limitNum;
            }

        }

        /// <summary>
        /// 右側のボタン
        /// </summary>
        private void RightArrowOnClick()
        {
            // The upper bound is ownNum; e.g. with limit 50 and unit 5, two presses take ChoiceNum
            // from 1 to 3 and show "⇒60".
            if (ChoiceNum < ownNum)
            {
                ChoiceNum++;
                NowNumber.text = ChoiceNum.ToString();

                limitNum += unit;
                SpreadLabel.text = "⇒" + limitNum;
            }

        }
        #endregion
    }
}
