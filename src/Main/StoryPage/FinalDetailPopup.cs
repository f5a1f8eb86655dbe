/*
 * Popup that only closes itself: the close button destroys the object, and OnDestroy detaches the
 * listener added in Start.
 */
namespace Game.Main.StoryPage {

    using Common.GlobalData;
    using Game.Common.Api.Model;
	using UnityEngine;
    using UnityEngine.UI;


    public class FinalDetailPopup : MonoBehaviour {
        public Button closeBtn;

        void Start() {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }


        void CloseBtnClickHandler()
        {
            Destroy(gameObject);
        }


        private void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }
}
