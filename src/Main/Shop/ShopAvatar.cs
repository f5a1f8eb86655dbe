/*
 * Avatar material shop tab. LoadData, called before Start, stores the dialog, category,
 * subcategory and a tab index. Start shows one toggle for each subcategory of the category, then
 * either turns the saved toggle on or runs Init. Init gathers the item types to show, keeps
 * AvatarMaterial shop rows that are inside their time window and whose material has one of those
 * types, and passes them to ItemControllerShopAvatar and the InfiniteScroll. SwitchButtonHandler
 * changes the subcategory, records the chosen tab on the dialog and runs Init again.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Scroll;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.MasterEntities;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.GlobalData;
using Game.Common;
using Game.Util;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.Assetbundle;
using System.Collections.Generic;
using System.Linq;

namespace Game.Main.Shop
{
	public class ShopAvatar : GridDisplay
	{
		/// <summary>
		/// Owning dialog; it holds the saved scroll offset and the current sub tab that Init and
		/// SwitchButtonHandler read and write.
		/// </summary>
		private ShopAvatarDlg shopAvatarDlg;

		public GameObject grid;

		public GameObject mask;

		/// <summary>
		/// Start indexes this list up to index 3, so it needs at least 4 toggles; subCategoryText
		/// is indexed the same way.
		/// </summary>
		public List<Toggle> subCategoryBtn = new List<Toggle>();

		public List<Text> subCategoryText = new List<Text>();

		private PlayerCharacterGroup currentPlayerCharacterGroup;

		/// <summary>
		/// Rows for the current filter. Init appends to it, and SwitchButtonHandler clears it
		/// first.
		/// </summary>
		private List<BELAvatarBuyInfo> shopOnAvatar = new List<BELAvatarBuyInfo>();

		/// <summary>
		/// Stays ShopAll until LoadData sets it; with ShopAll, Start fills no subcategory toggles.
		/// </summary>
		private AvatarCategory avatarCategory = AvatarCategory.ShopAll;
		private AvatarSubCategory avatarSubCategory;

		private List<GameObject> tempList = new List<GameObject>();

		private float width = 280;
		private float height = 430;

		/// <summary>
		/// Tab to turn back on in Start, or one of the two reset constants, which means no tab is
		/// restored.
		/// </summary>
		private int subTypeTabNum;

		void Start()
		{
			int currentArraySize = 0;

			if (avatarCategory != AvatarCategory.ShopAll)
			{
				var json = MasterData.AvatarSubCategoryNameDictionary[avatarCategory];
				// The subcategory entries are deep-copied, and each one sets a toggle's object
				// name from KeyName and its label from Name.
				var characterAvatarCategoryDictionary = json.DeepCopyWithReflection();
				foreach (var item in characterAvatarCategoryDictionary.Select((value, index) => new { value, index }))
				{
					subCategoryBtn[item.index].gameObject.name = item.value[(int)SubCategoryData.KeyName];
					subCategoryBtn[item.index].gameObject.SetActive(true);
					subCategoryText[item.index].text = item.value[(int)SubCategoryData.Name];
					currentArraySize++;
				}
			}

			// スロット情報の更新（消費系や他のカテゴリは３つ見せる）
			for (int boxIndex = currentArraySize; boxIndex < 4; boxIndex++)
			{
				// Hides the toggles after the filled ones: 3 subcategories hide only index 3, and
				// ShopAll hides all four.
				subCategoryBtn[boxIndex].gameObject.SetActive(false);
			}

			// サブカテゴリボタンを表示するタブの場合、タブの番号を保つ
			if (avatarSubCategory != AvatarSubCategory.None && subTypeTabNum != Constants.SHOP_ITEM_RESET_NUM_BY_BUY && subTypeTabNum != Constants.SHOP_ITEM_RESET_NUM_BY_SELECT_TAB)
			{
				// This branch does not start Init itself.
				subCategoryBtn[subTypeTabNum].isOn = true;
			}
			// サブカテゴリボタンを表示しないor薬は購入後に最初からやる場合
			else
			{
				// Runs when no subcategory is set or the tab number is one of the reset values.
				StartCoroutine(Init());
			}
		}

		public void LoadData(ShopAvatarDlg shopAvatarDlg,
		                     PlayerCharacterGroup currentGroup,
		                     AvatarCategory type,
		                     AvatarSubCategory subType = AvatarSubCategory.None,
		                     int subTabNum = -1)
		{
			if (subTabNum == -1)
			{
				// The default -1 becomes SHOP_ITEM_RESET_NUM_BY_SELECT_TAB, which makes Init start
				// the scroll at 0.
				subTabNum = Constants.SHOP_ITEM_RESET_NUM_BY_SELECT_TAB;
			}
			currentPlayerCharacterGroup = currentGroup;
			this.shopAvatarDlg = shopAvatarDlg;
			avatarCategory = type;
			avatarSubCategory = subType;
			subTypeTabNum = subTabNum;
		}

		public IEnumerator Init()
		{
			// Only AvatarMaterial rows in the Normal subcategory are considered.
			var itemShopAvatarMaterial = MasterData.GetMItemShopByCategory((int)ItemShopCategory.AvatarMaterial, (int)ItemShopSubCategory.Normal);
			var currentTime = PlayerDataGetter.GetSystemInfo().current_time.TimestampToDateTime();
			List<int> itemCategoryList = new List<int>();
			// キャラの場合は、そのキャラのアイテムを取得
			if (avatarSubCategory == AvatarSubCategory.None)
			{
				// With no subcategory set, the item types of every subcategory in the category are
				// merged, so subcategories with {1,2} and {3} give {1,2,3}.
				var subCategoryList = MasterData.AvatarCategoryDictionary[avatarCategory];
				var category = MasterData.AvatarSubCategoryDictionary;
				foreach (AvatarSubCategory subCategory in subCategoryList)
				{
					itemCategoryList.AddRange(category[subCategory]);
				}
			}
			else
			{
				// Uses the dictionary's own list directly, not a copy.
				itemCategoryList = MasterData.AvatarSubCategoryDictionary[avatarSubCategory];
			}

			foreach (var item in itemShopAvatarMaterial)
			{
				// Skips rows outside their time window, using the rule in IsItemShow.
				if (!IsItemShow(currentTime, item))
				{
					continue;
				}

				int materialId = MasterData.GetMaterialIdByItemShopId(item.id);
				var avatarMaterial = MasterData.GetMAvatarMaterial(materialId);
				// A row is added once for each matching entry, so a type listed twice in
				// itemCategoryList would add the row twice.
				foreach (var itemTypeNum in itemCategoryList)
				{
					if (avatarMaterial.item_type != itemTypeNum)
					{
						continue;
					}

					var avatarBuyInfo = new BELAvatarBuyInfo();
					avatarBuyInfo.id = item.id;
					avatarBuyInfo.itemShop = item;
					avatarBuyInfo.avatarMaterial = avatarMaterial;

					shopOnAvatar.Add(avatarBuyInfo);

				}

            }

			SetArrowBtn (grid, shopOnAvatar.Count, width, 3);

			var itemController = grid.GetComponent<ItemControllerShopAvatar>();
			if (itemController != null)
			{
				itemController.SetData(shopAvatarDlg, shopOnAvatar);
			}

			var itemScroll = grid.GetComponent<InfiniteScroll>();
			if (itemScroll != null)
			{
				// Creates at most CREATE_DETAULT_ITEM_COUNT cells, or fewer if there are fewer
				// rows.
				itemScroll.defaultItemCount = shopOnAvatar.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : shopOnAvatar.Count;
				itemScroll.CreatDefaultItem();
			}
			// Uses 0 after a tab selection and the dialog's saved offset otherwise; the saved
			// value is then set back to 0 so it is used only once.
			grid.gameObject.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = (subTypeTabNum == Constants.SHOP_ITEM_RESET_NUM_BY_SELECT_TAB) ? 0 : shopAvatarDlg.horizontalNormalizedPosition;
			shopAvatarDlg.horizontalNormalizedPosition = 0;
			yield return 1;
		}

		/// <summary>
		/// アイテム自分が使用できる/アイテムの時間制限によって
		/// 使用できない場合はfalseのリターンを返す
		/// </summary>
		/// <param name="currentTime">現在時刻</param>
		/// <param name="item">アイテム</param>
		/// <returns></returns>
		private bool IsItemShow(DateTime currentTime, MItemShop item)
		{
			// The row is hidden when now is before start_at or after end_at; an empty date leaves
			// that side open, so a row with neither date always shows.
			var mItemShopCondition = MasterData.GetMItemShopCondition(item.m_item_shop_condition_id);
			// FROMが入っている場合、現在日時（先）とのチェック
			if (!string.IsNullOrEmpty(mItemShopCondition.start_at))
			{
				DateTime startTime = Convert.ToDateTime(mItemShopCondition.start_at);
				if (currentTime < startTime)
				{
					return false;
				}
			}
			// TOが入っている場合、現在日時（≦先）とのチェック
			if (!string.IsNullOrEmpty(mItemShopCondition.end_at))
			{
				DateTime endTime = Convert.ToDateTime(mItemShopCondition.end_at);
				if (currentTime > endTime)
				{
					return false;
				}
			}

			return true;
		}

		public void SwitchButtonHandler(string tabName)
		{
			// サブカテゴリボタンを押下するごとに、サブカテゴリを更新
			avatarSubCategory = (AvatarSubCategory)Enum.Parse(typeof(AvatarSubCategory), tabName);

			// Enum.Parse above throws if tabName is not an AvatarSubCategory name; the accepted
			// name is stored on the dialog.
			shopAvatarDlg.subTabName = tabName;

			// Records the index of the toggle that is on; if several are on, the last one wins.
			foreach (var item in subCategoryBtn.Select((v, i) => new { v, i }))
			{
				if (item.v.isOn)
				{
					shopAvatarDlg.currentSubTabNum = item.i;
				}
			}

			// 表示中のアバター情報をリセットする
			shopOnAvatar.Clear();

			// Clearing first matters because Init appends to shopOnAvatar.
			StartCoroutine(Init());
		}
	}
}
