/*
 * Switches the visible stack view: Forward shows a new view and animates it over the current one,
 * and Back rebuilds the previous view from its path in ViewStackController and animates back to
 * it. The current view lives in a static field shared through the lazily created singleton.
 * Animations run on a new ViewAnimationController added to the shared coroutine object; without
 * animation, Push destroys the outgoing view directly.
 */
using DG.Tweening;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Module;
using DG.Tweening.Plugins.Options;
using Game.Common.Scene;
using Game.Common.Util;
using System;
using UnityEngine;
using Game.Tutorial;

namespace Game.Common.View
{
    public class ViewController
    {
        private static ViewController VIEW_CONTROLLER;

        /// <summary>
        /// The view most recently shown by Push; it becomes the outgoing view on the next
        /// transition.
        /// </summary>
        private static StackView currentStackView;

        public static ViewController GetInstance()
        {
            if (VIEW_CONTROLLER == null)
            {
                VIEW_CONTROLLER = new ViewController();
            }

            return VIEW_CONTROLLER;
        }

        private void Push(StackView moveInStackView, AnimationConfiguration.StackViewAnimationConfiguration stackViewAnimationConfiguration = null, bool hasAnimation = true)
        {
            // A null configuration means fade.
            if (stackViewAnimationConfiguration == null)
            {
                stackViewAnimationConfiguration = new AnimationConfiguration.StackViewFadeAnimationConfiguration();
            }

            StackView moveOutStackView = currentStackView;
            currentStackView = moveInStackView;
            moveInStackView.Show();

            if (hasAnimation)
            {
                // For non-tutorial users, a CanvasGroup with blocksRaycasts off stops input on the
                // scene container during the tween; ViewAnimationController removes it when the
                // outgoing view finishes, or immediately when there is none.
                if(TutorialController.getInstance().isTutorialUser == false)
                {
                    CanvasGroup group = SceneConstant.sceneContainer.gameObject.AddComponent<CanvasGroup>();
                    group.blocksRaycasts = false;
                }
                Animate(moveOutStackView, moveInStackView, stackViewAnimationConfiguration);
            }else if (moveOutStackView != null)
            {
                UnityEngine.Object.Destroy(moveOutStackView.gameObject);//遷移元のstackViewを削除
            }
        }

        public StackView Forward(StackView moveInStackView = null, AnimationConfiguration.StackViewAnimationConfiguration stackViewAnimationConfiguration = null, bool hasAnimation = true)
        {
            Push(moveInStackView, stackViewAnimationConfiguration, hasAnimation);
            return moveInStackView;
        }

        /// <summary>
        /// これはBack用です
        /// </summary>
        /// <param name="stackViewAnimationConfiguration"></param>
        /// <param name="hasAnimation"></param>
        /// <returns></returns>
        public StackView Back(AnimationConfiguration.StackViewAnimationConfiguration stackViewAnimationConfiguration = null, bool hasAnimation = true)
        {

            // The default back transition is a fade; Reverse only mirrors the slide offsets.
            if (stackViewAnimationConfiguration == null)
            {
                stackViewAnimationConfiguration = new AnimationConfiguration.StackViewFadeAnimationConfiguration();
                stackViewAnimationConfiguration.Reverse();
            }

            StackView moveOutStackView = currentStackView;
            // This first Pop discards the path of the view being left; the second, inside Pop(),
            // takes the previous path and recreates that view.
            ViewStackController.GetInstance().Pop();
            StackView moveInStackView = Pop();
            moveInStackView.Show();

            if (hasAnimation)
            {
                Animate(moveOutStackView, moveInStackView, stackViewAnimationConfiguration);
            }

            return moveInStackView;
        }

        private void Animate(StackView moveOutStackView, StackView moveInStackView, AnimationConfiguration.StackViewAnimationConfiguration stackViewAnimationConfiguration)
        {
            ViewAnimationController viewAnimationController = SceneConstant.coroutine.AddComponent<ViewAnimationController>();
            viewAnimationController.Animate(moveOutStackView, moveInStackView, stackViewAnimationConfiguration);
        }

        private StackView Pop()
        {
            // Parents the recreated view to the scene container's page container, or to the UI
            // container when no scene container exists.
            return StackViewFactory.Create(ViewStackController.GetInstance().Pop(), SceneConstant.sceneContainer == null ? SceneConstant.UIContainer.transform : SceneConstant.sceneContainer.pageContainer, true);
        }

        public StackView InstantiateStackView(string path, Vector2 position, Vector2 sizeDelta, Vector3 scale, Transform parent, bool hasAnimation = true)
        {
            SideMenu.currentSideMenuEnum = SideMenuEnum.None;
            ViewController viewController = ViewController.GetInstance();
            // Records the path so Back can rebuild this view later, then instantiates with the
            // RectTransform overload, attaches a StackView and runs Forward with the default fade.
            ViewStackController.GetInstance().Push(path);
            GameObject go = InstantiateController.GetInstance().InstantiateGameObject(path, position, sizeDelta, scale, parent);
            StackView stackView = go.AddComponent<StackView>();
            viewController.Forward(stackView, null, hasAnimation);
            return stackView;
        }
    }
}
