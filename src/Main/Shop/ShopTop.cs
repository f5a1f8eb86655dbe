/*
 * Shows the shop's landing screen. It starts the my-page BGM, and each button opens its own shop
 * dialog prefab under the shared UI container without keeping a reference to it. Enabling the
 * screen marks Shop as the current side-menu entry and shows the header. The back button places
 * MyPage and then Shop on the view stack before asking the view controller to go back.
 */
namespace Game.Main.Shop
{
	using Common;
	using Common.Assetbundle;
	using Common.Factory;
	using Common.Module;
	using Common.Scene;
	using Common.Sound;
	using Common.View;
	using UnityEngine;
	using UnityEngine.UI;

	public class ShopTop : MonoBehaviour
	{
		public Button backBtn;
		public Button avatarBuyBtn;
		public Button ticketBuyBtn;
		public Button itemBuyBtn;
		public Button coinBuyBtn;
		public Button limitBuyBtn;

		void Start()
		{
			// The BGM clip is fetched by name from the Bgm asset bundle.
			SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
			backBtn.onClick.AddListener(BackBtnClickHandler);
			avatarBuyBtn.onClick.AddListener(AvatarBuyButtonOnClickHandler);
			ticketBuyBtn.onClick.AddListener(TicketBuyButtonOnClickHandler);
			itemBuyBtn.onClick.AddListener(ItemBuyButtonOnClickHandler);
			coinBuyBtn.onClick.AddListener(CoinBuyButtonOnClickHandler);
			limitBuyBtn.onClick.AddListener(LimitBuyButtonOnClickHandler);
		}

		void OnEnable()
		{
			// When the scene container has no header yet, both the side-menu state and the header
			// display are left untouched.
			if (SceneConstant.sceneContainer.header != null)
			{
				SideMenu.currentSideMenuEnum = SideMenuEnum.Shop;
				SceneConstant.sceneContainer.header.Show();
			}
		}

		void OnDestroy()
		{
			backBtn.onClick.RemoveListener(BackBtnClickHandler);
			avatarBuyBtn.onClick.RemoveListener(AvatarBuyButtonOnClickHandler);
			ticketBuyBtn.onClick.RemoveListener(TicketBuyButtonOnClickHandler);
			itemBuyBtn.onClick.RemoveListener(ItemBuyButtonOnClickHandler);
			coinBuyBtn.onClick.RemoveListener(CoinBuyButtonOnClickHandler);
		}

		/// <summary>
		/// 個人衣装購入ボタンクリック時
		/// </summary>
		private void AvatarBuyButtonOnClickHandler()
		{
			// The dialog is parented to UIContainer, not to this screen, so its lifetime is
			// separate from ShopTop. The returned object is not used afterwards.
			GameObject shopAvatarBuyConfirm = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarDlg", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// チケット購入ボタンクリック時
		/// </summary>
		private void TicketBuyButtonOnClickHandler()
		{
			GameObject shopTicketBuyDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/TicketBuy", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// アイテム購入ボタンクリック時
		/// </summary>
		private void ItemBuyButtonOnClickHandler()
		{
			// This opens ShopItemDlg. Its Start then loads the recovery tab by default.
			GameObject shopItemDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// コイン購入ボタンクリック時
		/// </summary>
		private void CoinBuyButtonOnClickHandler()
		{
			GameObject coinBuy = GameObjectFactory.Create("Game/Main/Shop/Prefab/CoinBuy", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// 期間限定アイテム購入ボタンクリック時
		/// </summary>
		private void LimitBuyButtonOnClickHandler()
		{
			// The limited-time shop is a separate prefab from the regular item dialog.
			GameObject limitItemShopDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/LimitedItemBuy", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// 戻るボタンクリック時の遷移
		/// </summary>
		private void BackBtnClickHandler()
		{
			// MyPage is pushed before Shop, immediately before Back. The place Back returns to
			// depends on these two pushes and their order.
			ViewStackController.GetInstance().Push("Game/Main/MyPage/Prefab/MyPage");
			ViewStackController.GetInstance().Push("Game/Main/Shop/Prefab/Shop");
			ViewController.GetInstance().Back(null, true);
		}

	}
}
