/*
 * Draws the SP gauge. PositionLocation maps an SP value to a fill amount for the bar, in steps of
 * tenths, and to a hand-placed position for the heart icon, and writes the number as text. Values
 * go into buckets of ten. For example, sp = 35 falls in 31 to 40, giving fillAmount 0.4 and a
 * heart at (-130, -40). Any value above 90 gives a full bar at (0, 10).
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Scroll;
using Game.Common.Factory;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;
using Game.Common.MyAvatarImage;
using Game.Common.Scene;
using Game.Common.Popup;
using Game.Util;
using Game.Common.Data;
using Game.Common.Language;

namespace Game.Main.MyPage
{
	public class BattleSPPosition : MonoBehaviour
	{
		public Text spValue;
		public GameObject heart;

		public Image Bar;


		public void PositionLocation(int sp)
		{
			// Nothing is changed unless all three UI references are assigned.
			if (Bar == null || heart == null || spValue == null) {
				return;
			}
			Vector3 location ;
			// Zero and 1 to 10 share a heart position. Only the bar fill differs: 0 versus 0.1.
			if (sp == 0) {
				Bar.fillAmount = 0f;
				location = new Vector3 (-140, -110, 0);
			} else if (sp > 0 && sp <= 10) {
				Bar.fillAmount = 0.1f;
				location = new Vector3 (-140, -110, 0);
			} else if (sp > 10 && sp <= 20) {
				Bar.fillAmount = 0.2f;
				location = new Vector3 (-140, -90, 0);
			} else if (sp > 20 && sp <= 30) {
				Bar.fillAmount = 0.3f;
				location = new Vector3 (-140, -60, 0);
			} else if (sp > 30 && sp <= 40) {
				Bar.fillAmount = 0.4f;
				location = new Vector3 (-130, -40, 0);
			} else if (sp > 40 && sp <= 50) {
				Bar.fillAmount = 0.5f;
				location = new Vector3 (-120, -20, 0);
			} else if (sp > 50 && sp <= 60) {
				Bar.fillAmount = 0.6f;
				location = new Vector3 (-100, 0, 0);
			} else if (sp > 60 && sp <= 70) {
				Bar.fillAmount = 0.7f;
				location = new Vector3(-70,0,0);
			} else if (sp > 70 && sp <= 80) {
				Bar.fillAmount = 0.8f;
				location = new Vector3(-40,10,0);
			} else if (sp > 80 && sp <= 90) {
				Bar.fillAmount = 0.9f;
				location = new Vector3(-10,10,0);
			} else {
				Bar.fillAmount = 1f;
				location = new Vector3(0,10,0);
			}

			if (spValue != null) {
				spValue.text = sp.ToString ();
				// Uses anchoredPosition3D, so the coordinates are relative to the heart's anchors,
				// not to world space.
				heart.GetComponent<RectTransform>().anchoredPosition3D = location;
			}
					
		}
	}
}
