/*
 * Holds the timing, slide positions and fade alphas that ViewAnimationController reads when
 * switching stack views; the configuration's concrete type, not its values, chooses between slide
 * and fade. The defaults give a one-second, non-snapping tween.
 */
using Game.Common;
using UnityEngine;

namespace Game.Common.View.AnimationConfiguration
{
	public class StackViewAnimationConfiguration
	{
		private const float duration = 1;
		private const bool snapping = false;
		/// <summary>
		/// The incoming view starts 1136 units to the left; Reverse flips this to +1136.
		/// </summary>
		private Vector3 moveInStackViewStartPosition = new Vector3(-1136f, 0, 0);
		private Vector3 moveInStackViewTargetPosition = Vector3.zero;

        private Vector3 moveOutStackViewTargetPosition = new Vector3(1136f, 0, 0);

        private int fadeInStackViewTargetAlpha = 1;
        /// <summary>
        /// Left at 0, so by default an outgoing view fades out completely.
        /// </summary>
        private int fadeOutStackViewTargetAlpha;

        public float Duration
        {
            get { return duration; }
        }

        public bool Snapping
        {
            get { return snapping; }
        }

        public Vector3 MoveInStackViewStartPosition
        {
            get { return moveInStackViewStartPosition; }
        }

        public Vector3 MoveInStackViewTargetPosition
        {
            get { return moveInStackViewTargetPosition; }
        }

        public Vector3 MoveOutStackViewTargetPosition
        {
            get { return moveOutStackViewTargetPosition; }
        }

        public int FadeInStackViewStartAlpha
        {
            get { return fadeInStackViewTargetAlpha; }
            set { fadeInStackViewTargetAlpha = value; }
        }

        public int FadeOutStackViewTargetAlpha
        {
            get { return fadeOutStackViewTargetAlpha; }
            set { fadeOutStackViewTargetAlpha = value; }
        }

        /// <summary>
        /// Mirrors the horizontal slide by negating only the two x offsets, e.g. a -1136 start
        /// becomes 1136; alphas, duration and target positions stay as they are, and a second call
        /// restores the original.
        /// </summary>
        public virtual void Reverse()
        {
            moveInStackViewStartPosition.x *= -1;
            moveOutStackViewTargetPosition.x *= -1;
        }
    }
}
