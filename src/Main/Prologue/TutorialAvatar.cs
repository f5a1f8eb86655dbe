using Game.Common.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Prologue
{
    /// <summary>
    /// after the name entry: the avatar the new player starts with; OK plays the rest of the prologue
    /// </summary>
    public class TutorialAvatar : MonoBehaviour
    {
        public Button okBtn;

        private void Start()
        {
            okBtn.onClick.AddListener(OkBtnOnClickHandler);
        }

        private void OkBtnOnClickHandler()
        {
            okBtn.enabled = false;
            SceneConstant.sceneContainer.pageContainer.GetComponentInChildren<ProloguePage>(true).PlayLastPrologue();
        }
    }
}
