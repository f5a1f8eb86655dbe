using Game.Common.Delegate;
using Game.Common.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Game.StartSplash
{
    /// <summary>
    /// the start screen: the title fades in over the start button
    /// </summary>
    public class StartBumper : MonoBehaviour
    {
        public Button startButton;

        public DelegateConstant.VoidDelegate voidDelegate;

        private void Start()
        {
            startButton.onClick.AddListener(StartButtonOnClickHandler);
        }

        private void OnDestroy()
        {
            startButton.onClick.RemoveListener(StartButtonOnClickHandler);
        }

        public void Display()
        {
            StartTop startTop = GameObjectFactory.Create("Game/StartSplash/Prefab/StartTop", transform).GetComponent<StartTop>();
            StartCoroutine(startTop.ShowImage());
        }

        /// <summary>
        /// the button stays off until the start fails (its caller turns it on again)
        /// </summary>
        private void StartButtonOnClickHandler()
        {
            startButton.enabled = false;
            if (voidDelegate != null)
            {
                voidDelegate();
            }
        }
    }
}
