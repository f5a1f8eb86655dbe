/*
 * Top-of-screen header filled from the current player and system data. Start hooks up the coin-buy
 * button and runs Refresh. Show reactivates the header and refreshes again. The public Set and
 * update methods let other code push single values without a full refresh. The coin-buy button
 * plays a tap sound and opens a shop panel under the UI container.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Module
{
    /// <summary>
    /// 画面上部のヘッダー。名前、マネー、コイン、チケット、SPを出す
    /// </summary>
    public class Header : MonoBehaviour
    {
        public Text playerName;
        public Text moneyNum;
        public Text coinNum;
        public Text freeTicketNum;
        public Text ticketNum;
        public Text spNum;
        public Slider spSlider;
        public Button coinBuyBtn;
        public SideMenu sideMenu;

        private void Start()
        {
            // The listener added here is removed in OnDestroy, so the button keeps no handler for
            // a destroyed header.
            coinBuyBtn.onClick.AddListener(CoinBuyBtnOnClickHandler);
            Refresh();
        }

        private void OnDestroy()
        {
            coinBuyBtn.onClick.RemoveListener(CoinBuyBtnOnClickHandler);
        }

        private void CoinBuyBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            // Each click creates another panel; SetCoinBuyBtn(false) is how callers stop further
            // clicks.
            GameObjectFactory.Create("Game/Main/Shop/Prefab/CoinBuy", SceneConstant.UIContainer.transform);
        }

        /// <summary>
        /// コイン購入ボタンを押せるかどうか
        /// </summary>
        public void SetCoinBuyBtn(bool isEnabled)
        {
            coinBuyBtn.interactable = isEnabled;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Refreshing after activation shows values that changed while the header was hidden.
            Refresh();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetMoneyNum(int money)
        {
            moneyNum.text = StringUtils.NumberFormat(money);
        }

        public void SetCoinNum(int coin)
        {
            coinNum.text = StringUtils.NumberFormat(coin);
        }

        public void SetTicketNum(int freeTicket, int defaultTicket, int ticket)
        {
            // Free tickets show as a current/default pair, e.g. 2/5, without number formatting;
            // paid tickets go through NumberFormat.
            freeTicketNum.text = freeTicket + "/" + defaultTicket;
            ticketNum.text = StringUtils.NumberFormat(ticket);
        }

        public void SetAndRefreshPlayerName()
        {
            playerName.text = PlayerDataGetter.GetPlayer().Name();
        }

        public void SPUpdate()
        {
            PlayerLoginInfo playerLoginInfo = PlayerDataGetter.GetPlayer().player_login_info;
            int maxSp = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
            // The label reads current/max, e.g. 30/100, while the slider value comes from
            // GetSliderSp rather than the GetSP number in the label.
            spNum.text = playerLoginInfo.GetSP() + "/" + maxSp;
            spSlider.maxValue = maxSp;
            spSlider.value = playerLoginInfo.GetSliderSp();
        }

        private void Refresh()
        {
            Player player = PlayerDataGetter.GetPlayer();
            SetAndRefreshPlayerName();
            SetMoneyNum(player.money);
            // Free and paid coins are summed: 100 free plus 250 paid shows 350.
            SetCoinNum(player.free_coin + player.coin);
            // The default ticket count comes from system parameters, not from the player record.
            SetTicketNum(player.player_login_info.free_ticket_num, PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM, player.player_login_info.ticket_num);
            SPUpdate();
        }
    }
}
