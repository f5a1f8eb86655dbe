/*
 * Creates a page filling the canvas (GameConstant size) at zero anchored position and unit scale,
 * leaving creation and the optional transition animation to ViewController.
 */
using Game.Common.View;
using UnityEngine;

namespace Game.Common.Factory
{
    /// <summary>
    /// ページ(StackView)を生成して遷移する
    /// </summary>
    public class StackViewFactory
    {
        public static StackView Create(string path, Transform parent, bool hasAnimation = true)
        {
            Vector2 sizeDelta = new Vector2(GameConstant.CANVAS_WIDTH, GameConstant.CANVAS_HEIGHT);
            return ViewController.GetInstance().InstantiateStackView(path, Vector2.zero, sizeDelta, Vector3.one, parent, hasAnimation);
        }
    }
}
