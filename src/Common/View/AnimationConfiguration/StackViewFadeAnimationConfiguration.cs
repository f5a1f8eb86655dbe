using Game.Common;
using Game.Common.Constant;
using Game.Common.Label;
using UnityEngine;

namespace Game.Common.View.AnimationConfiguration
{
	public class StackViewFadeAnimationConfiguration : StackViewAnimationConfiguration
	{
	}
}
