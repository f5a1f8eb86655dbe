/*
 * Each time the object is enabled, slides the background in from the left and the logo in from the
 * right over 0.5 s. It raises sendScenarioSelectionComplete when the background's tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VoidDelegate = Game.Common.Delegate.DelegateConstant.VoidDelegate;

public class ScenarioSelection : MonoBehaviour
{
	private const float DURATION = 0.5f;

	public Image bg;
	public Image logo;

	public event VoidDelegate sendScenarioSelectionComplete;

	private void OnEnable()
	{
		bg.rectTransform.DOLocalMoveX(-(1000 + 136), DURATION, true).From()
			.OnComplete(OnCompleteHandler);
		logo.rectTransform.DOLocalMoveX(1000 + 136, DURATION, true)
			.From();
	}

	private void OnCompleteHandler()
	{
		sendScenarioSelectionComplete();
	}
}
