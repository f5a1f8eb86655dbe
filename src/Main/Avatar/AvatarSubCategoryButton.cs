/*
 * Forwards a Toggle's state changes for one avatar sub-category. Start subscribes to the Toggle on
 * the same object, and each change recolours the tab label and passes the category and new state
 * to ToggleClick when it is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;

namespace Game.Main.Avatar
{
	public class AvatarSubCategoryButton : MonoBehaviour {
		
		public AvatarSubCategory avatarSubCategory;
		public delegate void SubCategoryDelegate(AvatarSubCategory avatarSubCategory, bool value);
		public SubCategoryDelegate ToggleClick;
		public Text label;
		
		public TabLabel tabLavel;
		
		private Toggle toggle;
		private void Start () {
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnValueChanged);
		}

		void OnValueChanged (bool value) {
			tabLavel.SetColor(value);
			if (ToggleClick != null)
			{
				ToggleClick(avatarSubCategory, value);
			}
		}

	}
}
