/*
 * Bobs the arrow forever. After 0.3 s it eases to anchor zero over 0.5 s, waits 0.45 s (0.3 ×
 * 1.5), returns to (0, 35) over 0.5 s and then restarts, a 1.75 s cycle.
 */
using DG.Tweening;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Main.Prologue;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tutorial
{
	public class TutorialArrow : MonoBehaviour
	{
		public Image        arrowImage;

		private Vector3		anchorFromPos	= new Vector3(0, 35, 0);
		private Vector3		anchorToPos		= Vector3.zero;
		private float		duringTime		= 0.5f;
		private float		duringTime2		= 0.3f;

		void Start ()
		{
			Play();		
		}

		private void Play()
		{
			arrowImage.GetComponent<RectTransform>()
				.DOAnchorPos(anchorToPos, duringTime).SetDelay(duringTime2).SetEase(Ease.InSine).OnComplete(()=> 
				{
					arrowImage.GetComponent<RectTransform>().
					DOAnchorPos(anchorFromPos, duringTime).SetDelay(duringTime2 * 1.5f).OnComplete(() => 
					{
						Play();
					});
				});

		}

	}
}
