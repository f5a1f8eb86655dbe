/*
 * A clickable news thumbnail. SetData stores the item and wires the button, and a click forwards
 * that stored item to whatever handler is in InformationClick at that moment.
 */
using UnityEngine;
using Game.Common.ConstDef;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Common.MyAvatarImage;
using Game.Common.Assetbundle;

namespace Game.Main.MyPage
{
    public class InformationThumb: MonoBehaviour
	{
		public Button button;
		public Image image;

		private Information information;

		public InformationClickDelegate InformationClick;
		public delegate void InformationClickDelegate(Information info);

		///<summary>
		/// 画像とボタン情報を設定する
		///</summary>
		public void SetData(Information information)
		{
			this.information = information;
			// Adds a listener on every SetData call.
			button.onClick.AddListener(BindingBtnClick);

		}

		private void BindingBtnClick()
		{
			// Clicks are ignored while no handler is assigned.
			if (InformationClick == null)
			{
				return;
			}
			InformationClick.Invoke(information);
		}
	}
}
