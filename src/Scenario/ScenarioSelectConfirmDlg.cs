/*
 * Confirmation dialog that shows a message and destroys itself on either button; only OK runs the
 * stored callback, before the destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using VoidDelegate = Game.Common.Delegate.DelegateConstant.VoidDelegate;

namespace Game.Scenario
{
	public class ScenarioSelectConfirmDlg : MonoBehaviour
	{
		public Text text;

		private VoidDelegate voidDelegate;

		public void SetData(string text, VoidDelegate voidDelegate)
		{
			this.text.text = text;
			this.voidDelegate = voidDelegate;
		}

		public void OnClickOKHandler()
		{
			if (voidDelegate != null)
			{
				voidDelegate();
			}

			Destroy(gameObject);
		}

		public void CancelBtnOnClickHandler()
		{
			Destroy(gameObject);
		}
	}
}
