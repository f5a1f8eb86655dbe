/*
 * Adds nothing; any non-move configuration, like this one, makes ViewAnimationController fade.
 */
using Game.Common;
using UnityEngine;

namespace Game.Common.View.AnimationConfiguration
{
	public class StackViewFadeAnimationConfiguration : StackViewAnimationConfiguration
	{
	}
}
