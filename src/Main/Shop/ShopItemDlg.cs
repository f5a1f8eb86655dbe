/*
 * Runs the shop's item dialog. The middle panel scales in vertically. A single Shop_Item prefab
 * under tabContainer shows the selected tab, and its ItemBuy component loads that tab's category.
 * SwitchTabHandler destroys the current instance before creating the next, so only one tab
 * instance exists at a time. The prefix of the tab name before the first underscore picks both the
 * category and the toggle to switch on.
 */
using System.Collections.Generic;

namespace Game.Main.Shop
{
	using Common;
	using Common.Delegate;
	using Common.Sound;
	using DG.Tweening;
	using Game.Api.Model;
	using PlayerSignIn = Game.Api.Model.PlayerSignIn;
	using Game.Common.Factory;
	using UnityEngine;
	using UnityEngine.UI;

	public class ShopItemDlg : MonoBehaviour
	{
		public Button closeBtn;
		public Transform tabContainer;
		public GameObject middel;

		public List<Toggle> tabToggleList = new List<Toggle>();

		string tabName;
		GameObject currentTab;

		[HideInInspector]
		public bool isItemCanBuy = true;
		PlayerSignIn.PlayerCharacterGroup currentPlayerCharacterGroup;

		public float horizontalNormalizedPosition;

		void Awake()
		{
			// Awake squashes the panel to 0.3 height, so the DOScaleY tween in Start grows it back
			// to full height over 0.3 seconds.
			middel.transform.localScale = new Vector3(1, 0.3f, 1);
		}

		// Use this for initialization
		void Start()
		{
			middel.transform.DOScaleY(1, 0.3f);
			closeBtn.onClick.AddListener(CloseButtonOnClickHandler);

			//ページ遷移でインスタンスされた時
			if (tabName == null)
			{
				//最初は回復タブから
				tabName = "RecoverySp_Btn";
				// tabName is still null here unless SwitchTabHandler ran before Start. In that
				// case the recovery tab is built directly, without going through ScenceSwitch or
				// setting a toggle.
				currentTab = GameObjectFactory.Create("Game/Main/Shop/Prefab/Shop_Item", tabContainer);
				ItemBuy shopItemBuyControl = currentTab.GetComponent<ItemBuy>();
				shopItemBuyControl.LoadData(this, (int)ShopItemCategory.ShopRecoverTab);
			}
			
		}

		//選択タブを再度押下した時はリセットする
		public void ShopItemReset()
		{
			// Rebuilds the current tab as a new instance, which discards whatever state the old
			// instance held.
			SwitchTabHandler(tabName);
		}
		
		public void SwitchTabHandler(string tabName)
		{
			Destroy(currentTab);
			this.tabName = tabName;
			currentTab = GameObjectFactory.Create("Game/Main/Shop/Prefab/Shop_Item", tabContainer);
			// Example: "RecoverySp_Btn" splits to "RecoverySp". A prefix that no case matches
			// leaves the new tab unloaded and all toggles unchanged.
			ScenceSwitch(currentTab, tabName.Split('_')[0]);
		}

		private void ScenceSwitch(GameObject targetTab, string tabName)
		{
			ItemBuy shopItemBuyControl = targetTab.GetComponent<ItemBuy>();

			switch (tabName)
			{
				case "RecoverySp" :
					shopItemBuyControl.LoadData(this, (int)ShopItemCategory.ShopRecoverTab);
					// The toggle indexes expect tabToggleList to be ordered recovery, medal,
					// others.
					tabToggleList[0].isOn = true;
					break;
				case "GachaMedal" :
					shopItemBuyControl.LoadData(this, (int)ShopItemCategory.ShopMedalTab);
					tabToggleList[1].isOn = true;
					break;
				case "Others" :
					shopItemBuyControl.LoadData(this, (int)ShopItemCategory.ShopItemTab);
					tabToggleList[2].isOn = true;
					break;
				default:
					break;
			}

		}

		private void CloseButtonOnClickHandler()
		{
			// Destroying the dialog triggers OnDestroy, which removes this listener.
			Destroy(this.gameObject);
		}

		void OnDestroy()
		{
			closeBtn.onClick.RemoveListener(CloseButtonOnClickHandler);
		}
	}
}
