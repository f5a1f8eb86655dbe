/*
 * Tap target shown at scenario end: Start reports the cleared scenario to tracking, taps are
 * ignored for the first half second, then a tap opens MyPage and destroys this page after a delay.
 */
namespace Game.Main.StoryPage {
    using UnityEngine.EventSystems;
    using UnityEngine;
    using Game.Common.Factory;
    using Common.Scene;
    using UnityEngine.UI;
    using System.Collections;



    public class ScenarioEndPage : MonoBehaviour,IPointerClickHandler {
        public delegate void CloseHandlerDelegate();

        bool canClick = false;

        public CloseHandlerDelegate closeHandler;

        void Start() {
            GameObjectFactory.Create(gameObject.transform);
            Manager.AdjustManager.Instance().SendTrackEventClearScenario();

            StartCoroutine(LetCanClick());
        }


        IEnumerator LetCanClick()
        {
            //0.5秒后才可以点击，防止意外情况，解决某些玩家点击导致界面关闭，无法查看后续内容
            yield return new WaitForSeconds(0.5f);
            canClick = true;
        }


        public void OnPointerClick(PointerEventData eventData) {
            if (!canClick)
            {
                return;
            }
            // Cleared at once so further taps during the delayed destroy cannot create MyPage
            // again.
            canClick = false;
            StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer,false);
            //下面两句顺序不能变，因为Destroy有0.5秒延迟，但是StackViewManage.backCallbackDelegate::Pop()会立刻调用，如果先Destroy此ScenarioEndPage，再Create，会导致BackPage实例化后被立刻摧毁
            Destroy(gameObject, 0.5F);
		}
        
    }
}
