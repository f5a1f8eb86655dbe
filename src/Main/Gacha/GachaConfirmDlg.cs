/*
 * Confirmation dialog shown before a gacha pull. The caller sets confirmBtnClick and calls one
 * setup method, which chooses between the pull and shop buttons, sets the message and hooks the
 * shown button. Either button, when pressed, plays a tap sound, runs confirmBtnClick and destroys
 * the dialog. Cancel is hooked in Start, and OnDestroy removes every listener.
 */
using UnityEngine;
using DG.Tweening;
using Game.Common.GlobalData;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Util;
using UnityEngine.UI;
using Game.Common.View;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Main.Shop;
using Game.Common.Data;
using Game.Common.Sound;
using Game.Main.Menu;

namespace Game.Main.Gacha
{
    public class GachaConfirmDlg : MonoBehaviour
    {
        public Button gachaBtn;

        public Button goToShopBtn;

        public Button cancleBtn;

        public Text mainText;

        void Start()
        {
            cancleBtn.onClick.AddListener(CancleBtnClickHandler);
        }

        /// <summary>
        /// ダイアログデータのセット
        /// </summary>
        /// <param name="isTicketFull">チケットはあるか否か</param>
        public void SetData(bool isTicketFull, int gachaPrece = 0)
        {
            // With enough medals the pull button is shown and the price goes into the TICKETFULL
            // format; for example, gachaPrece 3 gives ガチャメダル×3, and the default 0 shows ×0.
            // Otherwise the shop button is shown with the TICKETLACK text.
            if (isTicketFull == true)
            {
                gachaBtn.gameObject.SetActive(true);
                goToShopBtn.gameObject.SetActive(false);
                mainText.text = string.Format(Game.Common.Language.LanguageJP.GACHA_GACHACONFIRM_TICKETFULL_MAINTEXT, "ガチャメダル×" + gachaPrece);
                // Listeners are added per setup call, which is why OnDestroy clears these two
                // buttons with RemoveAllListeners.
                gachaBtn.onClick.AddListener(GachaBtnClickHandler);
            }
            else
            {
                gachaBtn.gameObject.SetActive(false);
                goToShopBtn.gameObject.SetActive(true);
                mainText.text = Game.Common.Language.LanguageJP.GACHA_GACHACONFIRM_TICKETLACK_MAINTEXT;
                goToShopBtn.onClick.AddListener(GoToShopBtnClickHandler);
            }
        }

        /// <summary>
        /// 無料ガチャ用ダイアログデータのセット
        /// </summary>
        public void SetFreeGachaData()
        {
            // Free first pull: shows the pull button with a fixed message and no price.
            gachaBtn.gameObject.SetActive(true);
            goToShopBtn.gameObject.SetActive(false);
            mainText.text = "ガチャをまわしますか？\n（初回のみ無料で回せます）";
            gachaBtn.onClick.AddListener(GachaBtnClickHandler);
        }

        /// <summary>
        /// 無料通貨ガチャ用ダイアログデータのセット
        /// </summary>
        /// <param name="isTicketFull">チケットはあるか否か</param>
        public void SetMoneyCoinGachaData(bool isTicketFull, int gachaPrece = 0)
        {
            if (isTicketFull == true)
            {
                gachaBtn.gameObject.SetActive(true);
                goToShopBtn.gameObject.SetActive(false);
                mainText.text = string.Format(Game.Common.Language.LanguageJP.GACHA_GACHACONFIRM_TICKETFULL_MAINTEXT, "無料通貨×" + gachaPrece);
                gachaBtn.onClick.AddListener(GachaBtnClickHandler);
            }
            else
            {
                // Without enough coins both action buttons stay hidden, leaving only cancel.
                goToShopBtn.gameObject.SetActive(false);
                gachaBtn.gameObject.SetActive(false);
                mainText.text = Game.Common.Language.LanguageJP.FREE_COIN_UNIT + "が不足しています";
            }
        }

        /// <summary>
        /// ガチャを実行ボタンクリックイベント
        /// </summary>
        private void GachaBtnClickHandler()
        {
            // With no confirmBtnClick set, a press does nothing: no sound plays and the dialog
            // stays open.
            if (confirmBtnClick != null)
            {
                SoundControll.getInstance().CreateSound("tap", null);

                confirmBtnClick();

                Destroy(gameObject);
            }

        }

        /// <summary>
        /// ショップにいくボタンクリックイベント
        /// </summary>
        private void GoToShopBtnClickHandler()
        {
            // Runs the same parameterless confirmBtnClick as the pull button.
            if (confirmBtnClick != null)
            {
                SoundControll.getInstance().CreateSound("tap", null);

                confirmBtnClick();

                Destroy(gameObject);
            }
        }

        /// <summary>
        /// キャンセルボタンクリックイベント
        /// </summary>
        private void CancleBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel", null);

            Destroy(gameObject);
        }

        void OnDestroy()
        {
            cancleBtn.onClick.RemoveListener(CancleBtnClickHandler);

            gachaBtn.onClick.RemoveAllListeners();
            goToShopBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Callback run by both action buttons just before the dialog destroys itself.
        /// </summary>
        public delegate void ConfirmBtnClickeDelegate();

        public ConfirmBtnClickeDelegate confirmBtnClick = null;
    }
}
