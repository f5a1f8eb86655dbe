/*
 * Shows a versus screen for two players. Start moves each player object under its slot (go1, go2),
 * sets its scale, size and position, hides its ButtonBg child and shows the names. A click on the
 * button calls End, which runs AnimOverCallBack and destroys the screen, so the player and name
 * fields must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleAnim : MonoBehaviour 
{
	public delegate void AnimOverCallBackDelegate();

	/// <summary>
	/// Optional; End checks for null, so the screen also closes when nothing is registered.
	/// </summary>
	public AnimOverCallBackDelegate AnimOverCallBack;

	public GameObject player1;
	public GameObject player2;
	public string playerName1;
	public string playerName2;

	public Text text1;
	public Text text2;

	public Button button;

	public Transform go1;
	public Transform go2;

	void Start()
	{
		text1.text = playerName1;
		text2.text = playerName2;

		player1.transform.SetParent(go1);
		player2.transform.SetParent(go2);

		player1.transform.localScale = new Vector3(1.75f, 1.75f, 2f);
		player2.transform.localScale = new Vector3(2.04f, 2.04f, 2f);
		// Both local positions are zeroed first, and the anchoredPosition values set below then
		// give the final place inside each slot.
		player2.transform.localPosition = player1.transform.localPosition = Vector3.zero;

		RectTransform rectTransform1 = player1.GetComponent<RectTransform>();
		RectTransform rectTransform2 = player2.GetComponent<RectTransform>();

		player1.transform.FindChild ("ButtonBg").gameObject.SetActive(false);
		player2.transform.FindChild ("ButtonBg").gameObject.SetActive(false);

		rectTransform1.anchoredPosition = new Vector2 (210f, 210f);
		rectTransform2.anchoredPosition = new Vector2 (260f, 253f);

		rectTransform1.sizeDelta = new Vector2 (206f, 164f);
		rectTransform2.sizeDelta = new Vector2 (240f, 233f);

		rectTransform1.pivot = rectTransform2.pivot = new Vector2 (0.5f, 0.5f);

		button.onClick.AddListener(ButtonOnClickHandler);
	}

	void OnDestroy()
	{
		button.onClick.RemoveListener(ButtonOnClickHandler);
	}

	void ButtonOnClickHandler()
	{
		End();
	}

	/// <summary>
	/// Runs the callback before Destroy, so it still sees this screen; OnDestroy then removes the
	/// button listener.
	/// </summary>
	public void End()
	{
		if(AnimOverCallBack != null)
		{
			AnimOverCallBack();
		}
		Destroy(gameObject);
	}

}
