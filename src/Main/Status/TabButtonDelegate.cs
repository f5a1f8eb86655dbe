/*
 * Relays a Toggle turning on to an assigned callback; Start subscribes, and turning off or a null
 * callback does nothing.
 */
using Game.Common.Delegate;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Status
{
[RequireComponent(typeof(Toggle))]
public class TabButtonDelegate : MonoBehaviour
{
	public Text label;
	public DelegateConstant.VoidDelegate voidDelegate;

	private void Start()
	{
		base.gameObject.GetComponent<Toggle>().onValueChanged.AddListener(ToggleOnValueChangedHandler);
	}

	public void ToggleOnValueChangedHandler(bool isChanged)
	{
		if (!isChanged) {
			return;
		}
		if (voidDelegate != null) {
			voidDelegate();
		}
	}
}

}
