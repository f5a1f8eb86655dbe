/*
 * A screen pushed by page navigation: Show activates its GameObject, and Destroy removes the whole
 * GameObject, not only this component.
 */
using UnityEngine;

namespace Game.Common
{
    /// <summary>
    /// ページ遷移で積まれる画面
    /// </summary>
    public class StackView : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
