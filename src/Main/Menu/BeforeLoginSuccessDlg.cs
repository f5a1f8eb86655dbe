/*
 * Shows the fixed success texts after a serial code is accepted. One button opens the present box
 * page and the other just closes; each plays a tap sound and destroys this dialog.
 */
#region

using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Game.Main.Menu
{
    public class BeforeLoginSuccessDlg : MonoBehaviour
    {
        public Text title;
        public Text mainText;

        public Button gotoPresentBtn;
        public Button closeBtn;

        // Use this for initialization
        private void Start()
        {
            gotoPresentBtn.onClick.AddListener(GotoPresentBtnClickHandler);
            closeBtn.onClick.AddListener(CloseBtnClickHandler);

            SetStaticText();
        }

        private void SetStaticText()
        {
            title.text = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_SUCCESS_TITLE;
            mainText.text = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_SUCCESS_MAINTEXT;
        }

        private void GotoPresentBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");

            // Opens the present box prefab as a stacked view in the page container before the
            // dialog removes itself.
            StackViewFactory.Create("Game/Main/Present/Prefab/PresentBoxTemp",
                SceneConstant.sceneContainer.pageContainer,
                true);

            Destroy(gameObject);
        }

        private void CloseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");

            Destroy(gameObject);
        }
    }
}
