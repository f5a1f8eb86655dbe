/*
 * Shows an age-range picker before a coin purchase and acts on the server's answer. SetData stores
 * the product, wires the three range buttons and the close button, and fills in the texts. Each
 * range button plays a tap sound and calls AgeCheck with 1, 2 or 3, which sends the choice through
 * a BELAgeCheckLogic component and disables the range buttons until AgeCheckCallBack runs. The
 * callback reads the updated player's age_range: 3 starts payment at once, while 1 or 2 first
 * shows a notice whose OK runs a charge-limit check (PurchuseRequest, then PurchuseCallBack)
 * before payment. With isOnlyAgeCheck set, the choice is only saved and no payment starts.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Payment;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
    public class AgeConfirmMenu : MonoBehaviour
    {
        public Button youngBtn;
        public Button middleBtn;
        public Button olderBtn;
        public Button closeBtn;
        public Text title;
        public Text desc;
        public Text age16Limit;
        public Text ageMiddleLimit;
        public Text age20Greater;
        /// <summary>
        /// Product the purchase flow pays for; set by SetData and read again by PurchuseRequest and
        /// the payment calls after the age answer arrives.
        /// </summary>
        public MProduct product;

        //標準画面かどうか
        public bool isOnlyAgeCheck = false;

        private void Start()
        {
        }

        /// <summary>
        /// Must run before any button works, because the listeners are only added here; OnDestroy
        /// removes the same four.
        /// </summary>
        public void SetData(MProduct product)
        {
            this.product = product;
            youngBtn.onClick.AddListener(YoungButtonOnClickHandler);
            middleBtn.onClick.AddListener(MiddleButtonOnClickHandler);
            olderBtn.onClick.AddListener(OlderButtonOnClickHandler);
            closeBtn.onClick.AddListener(CloseButtonOnClickHandler);
            TextSetting();
        }

        /// <summary>
        /// Button labels are written to the first Text found under each button, so every button
        /// prefab needs a child Text component.
        /// </summary>
        private void TextSetting()
        {
            youngBtn.gameObject.GetComponentInChildren<Text>().text = LanguageJP.SHOP_AGE16_LIMIT;
            middleBtn.gameObject.GetComponentInChildren<Text>().text = LanguageJP.SHOP_AGE16_19_LIMITE;
            olderBtn.gameObject.GetComponentInChildren<Text>().text = LanguageJP.SHOP_AGE20_GREATER;
            title.text = LanguageJP.SHOP_AGE_CHECK_TITLE;
            desc.text = LanguageJP.SHOP_AGE_POPUP_DESC;
            age16Limit.text = LanguageJP.SHOP_AGE16_LIMITE_DESC;
            ageMiddleLimit.text = LanguageJP.SHOP_AGE16_19_LIMITE_DESC;
            age20Greater.text = LanguageJP.SHOP_AGE20_GREATE_DESC;
        }

        private void YoungButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);
            AgeCheck(1);
        }

        private void MiddleButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);
            AgeCheck(2);
        }

        private void OlderButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);
            AgeCheck(3);
        }

        /// <summary>
        /// ageRange is 1, 2 or 3 from the three buttons. The range buttons are disabled first so
        /// another tap cannot start a second request while this one is open. The logic component is
        /// added to the shared SceneConstant.coroutine object, and launch is set only after
        /// age_range and functionDel are filled in.
        /// </summary>
        private void AgeCheck(int ageRange)
        {
            ActiveStatusSwitch(false);
            BELAgeCheckLogic logic = SceneConstant.coroutine.AddComponent<BELAgeCheckLogic>();
            logic.age_range = ageRange;
            logic.functionDel = AgeCheckCallBack;
            logic.launch = true;
        }

        private void AgeCheckCallBack(bool success, object obj)
        {
            // Buttons are turned back on before branching, so they work again whenever the menu
            // stays open, as it does when success is false.
            ActiveStatusSwitch(true);
            BELResponse response = obj as BELResponse;
            Player player = response.UPDATE_INFO.player;

            // In age-check-only mode the success flag is not read. The menu is closed either way,
            // and players with range 1 or 2 also get a notice whose OK button has no handler.
            if (isOnlyAgeCheck)
            {
                //標準画面
                if (player.age_range < 3 && player.age_range > 0)
                {
                    OnlyAgeCheckCallBack();
                    string btnTitle = LanguageJP.SHOP_AGE_CHECK_TITLE;
                    string btnContent = LanguageJP.SHOP_AGE_CHECK_CONTENT;
                    List<ConfirmButton> buttonList = new List<ConfirmButton>();
                    buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
                    GameObject gameObjec = PopupDlgController.Popup(btnTitle, btnContent, buttonList);
                }
                else
                {
                    OnlyAgeCheckCallBack();
                }
            }
            else if (success)
            {
                // For range 1 or 2 this menu is destroyed and a notice is shown whose OK button
                // calls PurchuseRequest, so the charge-limit check starts only once the player
                // confirms. For any value other than 1, 2 or 3, the menu stays open and nothing
                // starts.
                if (player.age_range < 3 && player.age_range > 0)//20未満
                {
                    Destroy(gameObject);
                    string btnTitle = LanguageJP.SHOP_AGE_CHECK_TITLE;
                    string btnContent = LanguageJP.SHOP_AGE_CHECK_CONTENT;
                    List<ConfirmButton> buttonList = new List<ConfirmButton>();
                    buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, PurchuseRequest, true, true));
                    GameObject popupObject = PopupDlgController.Popup(btnTitle, btnContent, buttonList);
                }
                else if (player.age_range == 3)
                {
                    // Range 3 skips the charge-limit check: the menu is removed and payment starts
                    // for the stored product.
                    OnlyAgeCheckCallBack();
                    PaymentManager.GetInstance().StartPay(product.product_id);
                }
            }
            else
            {
                Debuger.LogError("age check error!");
            }
        }

        /// <summary>
        /// Finds the menu by the UIContainer/AgeConfirmMenu path rather than through this
        /// component's own gameObject; if nothing is at that path, nothing is destroyed.
        /// </summary>
        private void OnlyAgeCheckCallBack()
        {
            GameObject gameObject = GameObject.Find("UIContainer/AgeConfirmMenu");
            if (null != gameObject)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Runs when the player confirms the notice. A BELCheckChargeLimitLogic on the shared
        /// coroutine object asks whether the stored product may still be charged, and
        /// PurchuseCallBack handles the answer.
        /// </summary>
        private void PurchuseRequest()
        {
            BELCheckChargeLimitLogic logic = SceneConstant.coroutine.AddComponent<BELCheckChargeLimitLogic>();
            logic.product = product;
            logic.functionDel = PurchuseCallBack;
            logic.launch = true;
        }

        /// <summary>
        /// On success, can_charge decides the outcome. If false, an over-limit popup appears with a
        /// single NO_BTN-labelled button and no handler. If true, the menu found at the UIContainer
        /// path is closed and payment starts. When success is false nothing happens here.
        /// </summary>
        private void PurchuseCallBack(bool success, object obj)
        {
            BELResponse response = obj as BELResponse;

            if (success)
            {
                if (!response.API_INFO.can_charge)
                {
                    string btnTitle = LanguageJP.SHOP_COIN_OVER_TITLE;
                    string btnContent = LanguageJP.SHOP_COIN_OVER_CONTENT;
                    List<ConfirmButton> buttonList = new List<ConfirmButton>();
                    buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.NO_BTN, null, true, true));
                    PopupDlgController.Popup(btnTitle, btnContent, buttonList);
                }
                else
                {
                    GameObject gameObject = GameObject.Find("UIContainer/AgeConfirmMenu");
                    if (null != gameObject)
                    {
                        Destroy(gameObject);
                    }
                    PaymentManager.GetInstance().StartPay(product.product_id);
                }
            }
        }

        private void CloseButtonOnClickHandler()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Removes the four listeners added in SetData.
        /// </summary>
        private void OnDestroy()
        {
            youngBtn.onClick.RemoveListener(YoungButtonOnClickHandler);
            middleBtn.onClick.RemoveListener(MiddleButtonOnClickHandler);
            olderBtn.onClick.RemoveListener(OlderButtonOnClickHandler);
            closeBtn.onClick.RemoveListener(CloseButtonOnClickHandler);
        }

        /// <summary>
        /// Only the three range buttons are toggled; closeBtn stays usable, so the menu can still
        /// be closed while a request is open.
        /// </summary>
        private void ActiveStatusSwitch(bool status)
        {
            youngBtn.enabled = status;
            middleBtn.enabled = status;
            olderBtn.enabled = status;
        }
    }
}
