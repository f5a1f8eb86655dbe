/*
 * Reacts to tab and button state changes. Both handlers hide the background while on and, on
 * turning on, send SwitchTabHandler or SwitchButtonHandler upward with this object's name; the tab
 * handler also recolours its label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Avatar
{
	public class TabButton : MonoBehaviour {
		
		public Image background;
		
		public TabLabel tabLavel;

		public void ToggleOnValueChangedHandler (bool isChanged){
			tabLavel.SetColor(isChanged);
			
			background.enabled = !isChanged;
			if (isChanged)
	        {
	            gameObject.SendMessageUpwards("SwitchTabHandler", gameObject.name);
			}
		}

		public void ButtonOnValueChangedHandler (bool isChanged){
			if (background != null) {
				background.enabled = !isChanged;
			}
			if (isChanged)
			{
				gameObject.SendMessageUpwards("SwitchButtonHandler", gameObject.name);
			}
		}
	}
}
