/*
 * Spawns a tap effect under tapEffectContainer on each left-button press, unless the selected UI
 * object is the mask.
 */
namespace Game.Common.Scene
{
    using Game.Common.Factory;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// 点击的额外表现控制类
    /// </summary>
    public class TapEffectController : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject != SceneConstant.mask)
            {
                // On a screen 2272 px wide, x is 2, so a press at (1000, 500) spawns the effect at
                // (500, 250).
                float x = Screen.width / 1136f;
                GameObjectFactory.Instantiate("Game/Common/Prefab/TapEffect", new Vector3(Input.mousePosition.x / x, Input.mousePosition.y / x, -100f), Vector3.one, SceneConstant.tapEffectContainer.transform);
            }
        }
    }
}
