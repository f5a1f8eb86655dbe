/*
 * Wraps the Adjust SDK: Init starts it with the app token, and the Send methods track character
 * select, charge and scenario clear events by their event tokens.
 */
using com.adjust.sdk;
using Game.Common.Payment;

namespace Game.Manager
{
    public class AdjustManager
    {
        private const string APP_TOKEN = "gameapptoken";
        private const string EVENT_TOKEN_CHARACTER_SELECT = "chrsel";
        private const string EVENT_TOKEN_CHARGE = "charge";
        private const string EVENT_TOKEN_CLEAR_SCENARIO = "clrscn";

        private static AdjustManager instance;

        public static AdjustManager Instance()
        {
            if (instance == null)
            {
                instance = new AdjustManager();
            }
            return instance;
        }

        public void Init()
        {
            // In the production environment, events are reported as live data, not as sandbox
            // tests.
            Adjust.start(new AdjustConfig(APP_TOKEN, AdjustEnvironment.Production));
        }

        public void SendTrackEventCharacterSelect()
        {
            Adjust.trackEvent(new AdjustEvent(EVENT_TOKEN_CHARACTER_SELECT));
        }

        public void SendTrackEventCharge(PaymentModel paymentModel)
        {
            AdjustEvent adjustEvent = new AdjustEvent(EVENT_TOKEN_CHARGE);
            // The charge event carries the payment's price and currency as revenue.
            adjustEvent.setRevenue(paymentModel.price, paymentModel.currency);
            Adjust.trackEvent(adjustEvent);
        }

        public void SendTrackEventClearScenario()
        {
            Adjust.trackEvent(new AdjustEvent(EVENT_TOKEN_CLEAR_SCENARIO));
        }
    }
}
