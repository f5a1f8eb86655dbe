/*
 * Offers two shortcuts: a favor-up item dialog and the secret scenario page.
 */
namespace Game.Main.StoryPage {

    using Common.Scene;
    using Common.Factory;
    using UnityEngine;
    using UnityEngine.UI;

    public class ReadMoreStory : MonoBehaviour {
        public Button favorUpBtn;
        public Button secretBtn;

        void Start() {
            secretBtn.onClick.AddListener(SecretBtnOnClickHandler);
            favorUpBtn.onClick.AddListener(FavorUpBtnOnClickHandler);
        }

        /// <summary>
        /// The first owned item of type 105 with a positive count opens its use dialog; otherwise
        /// the lack dialog opens without any master-data check.
        /// </summary>
        void FavorUpBtnOnClickHandler() {
            foreach (var item in Common.Api.Model.BELLocalPlayerData.GetBELPlayerItemFromMItem()) {
                if (item.item_type == 105 && item.num > 0) {
                    GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FavorUpItemDlg", SceneConstant.UIContainer.transform).GetComponent<FavorUpItemDlg>().SetData(item);
                    return;
                }
            }
            GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ExpUpLackDlg", SceneConstant.UIContainer.transform);
        }

        void SecretBtnOnClickHandler() {
            // The secret page is parented to the scene container, not the UI container used for
            // the dialogs.
            GameObjectFactory.Create("Game/Main/StoryPage/Prefab/SecretScenario", SceneConstant.sceneContainer.transform);
        }

        void OnDestroy() {
            favorUpBtn.onClick.RemoveListener(FavorUpBtnOnClickHandler);
            secretBtn.onClick.RemoveListener(SecretBtnOnClickHandler);
        }
    }
}
