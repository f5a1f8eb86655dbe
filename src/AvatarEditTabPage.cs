/*
 * Shows one avatar category as a scrolling grid of the player's avatar items, lets the player
 * filter, sort, equip and sell them, and reports changes to the parent AvatarEdit. SetData
 * receives the category plus the working and last-saved worn-item lists, which are the same list
 * objects the parent holds, so equipping here edits the parent's state directly. Each filter or
 * sort change, and each finished sale, reruns GenerateGrid, which rebuilds the item list from
 * player data and hands it to the grid components. After a worn-item change it broadcasts
 * SetAvatarMakingThumbStatus to the thumbnails and sends CharacterDecorate upward so the parent
 * redraws the avatar.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AvatarEditTabPage : GridDisplay
{
	/// <summary>
	/// Working list of worn items, shared by reference with AvatarEdit; the click handlers add and
	/// remove entries here, and the parent reads it in CharacterDecorate.
	/// </summary>
	private List<PlayerItem> avatarInUsingList;

	/// <summary>
	/// Worn items as of the last successful save; only read here, to decide whether an item may be
	/// sold and whether it belongs to the saved outfit.
	/// </summary>
	private List<PlayerItem> avatarInUsingOriginList;

	/// <summary>
	/// Filtered and sorted items now shown; each GenerateGrid run replaces it wholesale.
	/// </summary>
	private List<PlayerItem> playerItemList;

	public GameObject grid;

	private Toggle currentTab;

	/// <summary>
	/// Active sort key; it is also copied back to AvatarEdit so that a recreated tab page starts
	/// with the same sort.
	/// </summary>
	private Game.Common.GlobalData.SortType sortType;

	/// <summary>
	/// Money before a sale, kept so the completion message can show the before and after amounts.
	/// </summary>
	private int beforeMoney;

	/// <summary>
	/// Item of the last clicked thumbnail; AvatarBodyChangeConfirm uses it to find that thumbnail
	/// again by name.
	/// </summary>
	private PlayerItem currentSelectItem;

	private Game.Main.Avatar.AvatarEdit avatarEdit;

	public Toggle haveBtn;

	public Toggle jpBtn;

	public Toggle orderBtn;

	public Text package;

	public AvatarCategory currentCategory;

	private AvatarSubCategory currentSubCategory;

	private List<GameObject> destroyObjects = new List<GameObject>();

	private bool isAscendingOrder = true;

	/// <summary>
	/// Up to four sub-category toggles; BtnEventRegister destroys the entries beyond the category's
	/// sub-category count.
	/// </summary>
	public List<Toggle> subCategoryToggleList = new List<Toggle>();

	private void Start()
	{
		this.BtnEventRegister();
	}

	public void SetData(AvatarCategory currentCategory, List<PlayerItem> avatarInUsingList, List<PlayerItem> avatarInUsingOriginList)
	{
		this.currentCategory = currentCategory;
		this.avatarInUsingList = avatarInUsingList;
		this.avatarInUsingOriginList = avatarInUsingOriginList;
		// The parent is found by walking up the hierarchy; the stored sort choice is read from it
		// and written back to it.
		this.avatarEdit = base.GetComponentInParent<Game.Main.Avatar.AvatarEdit>();
		this.playerItemList = new List<PlayerItem>(Game.Common.Data.PlayerDataGetter.GetPlayerAvatarItemDictionary().Values);
		this.package.text = string.Format(Game.Common.Language.LanguageJP.AVATAR_PACKAGE_SPACE, Game.Main.Avatar.AvatarCharacterData.PackageSpace(), Game.Common.Data.PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
		// Default is mapped to Name. OpenSortToggle handles only Default, CreateTime and Point, so
		// a Name sort leaves both sort toggles as they are.
		this.sortType = ((this.avatarEdit.sortType == Game.Common.GlobalData.SortType.Default) ? Game.Common.GlobalData.SortType.Name : this.avatarEdit.sortType);
		this.isAscendingOrder = this.avatarEdit.isAscendingOrder;
		this.OpenSortToggle();
		this.scrollSpeed = 0.1f;
		// The grid is built here and again only after later filter, sort or sale events.
		this.StartCoroutine(this.GenerateGrid());
	}

	private void BtnEventRegister()
	{
		this.haveBtn.onValueChanged.AddListener(new UnityAction<bool>(this.HaveBtnClick));
		this.jpBtn.onValueChanged.AddListener(new UnityAction<bool>(this.JpBtnClick));
		this.orderBtn.onValueChanged.AddListener(new UnityAction<bool>(this.OrderBtnClick));
		int num = 0;
		// For Whole no sub-category buttons are set up, so num stays 0 and all four toggles are
		// destroyed below.
		if (this.currentCategory != AvatarCategory.Whole)
		{
			// Each entry holds an AvatarSubCategory member name at index 0 and a label at index 1;
			// the entry's position picks the toggle it configures.
			List<List<string>> subCategoryList = MasterData.AvatarSubCategoryNameDictionary[this.currentCategory];
			foreach (var entry in subCategoryList.Select((List<string> value, int index) => new
			{
				index,
				value
			}))
			{
				Game.Main.Avatar.AvatarSubCategoryButton component = this.subCategoryToggleList[entry.index].GetComponent<Game.Main.Avatar.AvatarSubCategoryButton>();
				component.ToggleClick = new Game.Main.Avatar.AvatarSubCategoryButton.SubCategoryDelegate(this.ToogleClick);
				// Enum.Parse throws if the master-data name is not an AvatarSubCategory member.
				component.avatarSubCategory = (AvatarSubCategory)Enum.Parse(typeof(AvatarSubCategory), entry.value[0]);
				component.label.text = entry.value[1];
				num++;
			}
		}
		// Removes the toggles the category does not use; with two sub-categories, toggles 2 and 3
		// are destroyed. The list is expected to hold four toggles.
		for (int i = num; i < 4; i++)
		{
			UnityEngine.Object.Destroy(this.subCategoryToggleList[i].gameObject);
		}
	}

	private void HaveBtnClick(bool valueChanged)
	{
		// Ignores the toggle turning off and repeated events for the tab already active, so the
		// grid is rebuilt only on a real switch.
		if (!valueChanged || this.currentTab == this.haveBtn)
		{
			return;
		}
		this.currentTab = this.haveBtn;
		this.sortType = Game.Common.GlobalData.SortType.CreateTime;
		this.SetSortDataToAvataEdit();
		this.StartCoroutine(this.GenerateGrid());
	}

	private void JpBtnClick(bool valueChanged)
	{
		if (!valueChanged || this.currentTab == this.jpBtn)
		{
			return;
		}
		this.currentTab = this.jpBtn;
		this.sortType = Game.Common.GlobalData.SortType.Point;
		this.SetSortDataToAvataEdit();
		this.StartCoroutine(this.GenerateGrid());
	}

	private void OrderBtnClick(bool valueChanged)
	{
		// Toggle on means descending order; off means ascending.
		this.isAscendingOrder = !valueChanged;
		this.SetSortDataToAvataEdit();
		this.StartCoroutine(this.GenerateGrid());
	}

	/// <summary>
	/// Storing the choice on the parent lets it outlive this page when SwitchTabHandler recreates
	/// it.
	/// </summary>
	private void SetSortDataToAvataEdit()
	{
		this.avatarEdit.sortType = this.sortType;
		this.avatarEdit.isAscendingOrder = this.isAscendingOrder;
	}

	private void OpenSortToggle()
	{
		switch (this.sortType)
		{
		case Game.Common.GlobalData.SortType.Default:
		case Game.Common.GlobalData.SortType.CreateTime:
			this.haveBtn.isOn = true;
			this.currentTab = this.haveBtn;
			break;
		case Game.Common.GlobalData.SortType.Point:
			this.jpBtn.isOn = true;
			this.currentTab = this.jpBtn;
			break;
		}
	}

	private void PackageChoice()
	{
		this.package.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// All the work runs before the single yield, so the grid is refreshed in the same frame the
	/// coroutine starts.
	/// </summary>
	private IEnumerator GenerateGrid()
	{
		// Reads the item dictionary afresh rather than reusing playerItemList, so sold items drop
		// out and the category, sub-category and sort apply together.
		this.playerItemList = Game.Common.Api.Model.SortPlayerItemList.FormatPlayerItem(new List<PlayerItem>(Game.Common.Data.PlayerDataGetter.GetPlayerAvatarItemDictionary().Values), this.currentCategory, this.currentSubCategory, this.sortType, this.isAscendingOrder);
		Game.Main.Avatar.ItemControllerAvatarEditTabPage itemControllerAvatarEditTabPage = this.grid.GetComponent<Game.Main.Avatar.ItemControllerAvatarEditTabPage>();
		if (itemControllerAvatarEditTabPage != null)
		{
			// The controller gets the click and long-press handlers and the worn list, which the
			// thumbnails use to show their equipped state.
			itemControllerAvatarEditTabPage.SetData(new Game.Main.Avatar.ItemControllerAvatarEditTabPage.AvatarMakingThumbClickDelegate(this.AvatarMakingThumbClick), new Game.Main.Avatar.ItemControllerAvatarEditTabPage.AvatarMakingThumbPressDelegate(this.AvatarMakingThumbPress), this.playerItemList, this.avatarInUsingList);
		}
		InfiniteScrollDoubleRow component = this.grid.GetComponent<InfiniteScrollDoubleRow>();
		if (component != null)
		{
			component.SetData(this.playerItemList);
		}
		base.SetArrowBtn(this.grid, this.playerItemList.Count, component.CellScale, 4);
		yield return 1;
	}

	/// <summary>
	/// canCancel marks a thumbnail whose item is worn. A click on such a thumbnail unequips the
	/// item; a click on any other thumbnail equips it and replaces conflicting items.
	/// </summary>
	public void AvatarMakingThumbClick(Game.Main.Avatar.AvatarMakingThumb avatarMakingThumb)
	{
		PlayerItem playerItem = avatarMakingThumb.playerItem;
		this.currentSelectItem = playerItem;
		if (avatarMakingThumb.canCancel)
		{
			this.RemovePlayerItemInUsingList(playerItem);
			avatarMakingThumb.canCancel = false;
		}
		else
		{
			this.AvatarInUsingListAdd(playerItem);
			avatarMakingThumb.canCancel = true;
		}
		// BroadcastMessage reaches this object and its children so every thumbnail refreshes;
		// SendMessageUpwards reaches AvatarEdit's private CharacterDecorate.
		base.BroadcastMessage("SetAvatarMakingThumbStatus");
		base.SendMessageUpwards("CharacterDecorate");
	}

	private void RemovePlayerItemInUsingList(PlayerItem playerItem)
	{
		// Walks backwards so that removing an entry does not skip the next one; every entry with
		// the same material id is removed, not only the first.
		for (int i = this.avatarInUsingList.Count - 1; i >= 0; i--)
		{
			PlayerItem playerItem2 = this.avatarInUsingList[i];
			if (playerItem2.m_avatar_material_id == playerItem.m_avatar_material_id)
			{
				this.avatarInUsingList.Remove(playerItem2);
			}
		}
	}

	private void AvatarBodyChangeConfirm()
	{
		// Relies on the grid having a child named avatarMakingThumb_ followed by the item id of
		// the last clicked item.
		GameObject gameObject = this.grid.transform.Find("avatarMakingThumb_" + this.currentSelectItem.m_item_id).gameObject;
		Game.Main.Avatar.AvatarMakingThumb component = gameObject.GetComponent<Game.Main.Avatar.AvatarMakingThumb>();
		component.canCancel = true;
		component.SetData(this.currentSelectItem, this.avatarInUsingList);
		base.SendMessageUpwards("CharacterDecorate");
	}

	public void AvatarMakingThumbPress(Game.Main.Avatar.AvatarMakingThumb avatarMakingThumb1)
	{
		GameObject gameObject = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSellPopup", SceneConstant.UIContainer.transform, true, false);
		AvatarSellPopup componentInChildren = gameObject.GetComponentInChildren<AvatarSellPopup>();
		PlayerItem playerItem = avatarMakingThumb1.playerItem;
		// Selling is allowed unless the item is in the saved outfit and only one copy is owned;
		// the popup is also told whether the item is in the saved outfit.
		componentInChildren.SetData(avatarMakingThumb1.playerItem, this.CanSellAvaterMaterial(playerItem), this.isUsingAvatarMaterial(playerItem));
		componentInChildren.avatarSellClick = new AvatarSellPopup.AvatarSellDelegate(this.AvatarSellClick);
		// Only an item that was equipped in this session but not saved gets a popup that can drop
		// it from the worn list when it is sold.
		if (this.IsAvatarInUsingList(playerItem) && !this.isUsingAvatarMaterial(playerItem))
		{
			componentInChildren.sellPlayerUsingitem = new AvatarSellPopup.RemovePlayerItemInUsingDelegate(this.RemovePlayerItemInUsingList);
		}
	}

	/// <summary>
	/// Example: an item in the saved outfit with num 1 returns false; with num 2 it returns true,
	/// leaving one copy for the outfit. Items that are not in the saved outfit return true.
	/// </summary>
	private bool CanSellAvaterMaterial(PlayerItem playerItem)
	{
		foreach (PlayerItem playerItem2 in this.avatarInUsingOriginList)
		{
			if (playerItem2.id == playerItem.id && playerItem.num == 1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Matches by id against the last-saved worn list.
	/// </summary>
	private bool isUsingAvatarMaterial(PlayerItem playerItem)
	{
		foreach (PlayerItem playerItem2 in this.avatarInUsingOriginList)
		{
			if (playerItem2.id == playerItem.id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches by id against the working worn list, which may differ from the saved one.
	/// </summary>
	private bool IsAvatarInUsingList(PlayerItem playerItem)
	{
		foreach (PlayerItem playerItem2 in this.avatarInUsingList)
		{
			if (playerItem2.id == playerItem.id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sell flow: the long-press popup leads here, this confirm dialog leads to AvatarSellConfirm,
	/// and that method starts the sell request.
	/// </summary>
	private void AvatarSellClick(PlayerItem playerItem, int num)
	{
		GameObject gameObject = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSaveDlg", SceneConstant.UIContainer.transform, true, false);
		AvatarSaveConfirm component = gameObject.GetComponent<AvatarSaveConfirm>();
		component.SetData(playerItem, num);
		component.AvatarSellConfirm = new AvatarSaveConfirm.AvatarSellConfirmDelegate(this.AvatarSellConfirm);
	}

	private void AvatarSellConfirm(PlayerItem playerItem, int num)
	{
		// Captured before the request so the callback can compare it with the updated money.
		this.beforeMoney = Game.Common.Data.PlayerDataGetter.GetPlayer().money;
		BELAvatarMaterialSellLogic bELAvatarMaterialSellLogic = base.gameObject.AddComponent<BELAvatarMaterialSellLogic>();
		bELAvatarMaterialSellLogic.playerItem = playerItem;
		bELAvatarMaterialSellLogic.num = num;
		bELAvatarMaterialSellLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.AvatarMaterialSellCallBack);
		bELAvatarMaterialSellLogic.UpdateCallBack = new BELAvatarMaterialSellLogic.UpdateCallBackDelegate(this.UpdateCallBack);
		// launch is set after the item, the count and both callbacks are in place.
		bELAvatarMaterialSellLogic.launch = true;
	}

	/// <summary>
	/// Shows the money before and after the sale, closes the confirm and save dialogs by their
	/// paths under UIContainer, and opens the completion popup.
	/// </summary>
	private void AvatarMaterialSellCallBack(bool success, object obj)
	{
		int money = Game.Common.Data.PlayerDataGetter.GetPlayer().money;
		string msg = string.Format(Game.Common.Language.LanguageJP.AVATAR_SELL_COMPLETE, StringUtils.NumberFormat(this.beforeMoney), StringUtils.NumberFormat(money));
		UnityEngine.Object.Destroy(GameObject.Find("UIContainer/ConfirmDlg"));
		UnityEngine.Object.Destroy(GameObject.Find("UIContainer/AvatarSaveDlg"));
		string title = Game.Common.Language.LanguageJP.AVATAR_SELL_COMPLETE_TITLE;
		string path = "Game/Main/Avatar/Prefab/AvatarSellCompletePopup";
		List<ConfirmButton> list = new List<ConfirmButton>();
		list.Add(new ConfirmButton(ConfirmButtonType.YesBtn, Game.Common.Language.LanguageJP.OK_BTN, null, true, true));
		GameObject gameObject = PopupDlgController.Popup(title, path, list, true);
		gameObject.GetComponentInChildren<AvatarSellCompletePopup>().SetText(msg);
	}

	/// <summary>
	/// Runs after a sale updates item data. It refreshes the package count, rebuilds the grid and
	/// thumbnails, and redraws the avatar because a sold item may have left the worn list.
	/// </summary>
	private void UpdateCallBack(PlayerItem playerItem)
	{
		this.package.text = string.Format(Game.Common.Language.LanguageJP.AVATAR_PACKAGE_SPACE, Game.Main.Avatar.AvatarCharacterData.PackageSpace(), Game.Common.Data.PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
		this.StartCoroutine(this.GenerateGrid());
		base.BroadcastMessage("SetAvatarMakingThumbStatus");
		base.SendMessageUpwards("CharacterDecorate");
	}

	private void DestoryObjects()
	{
		foreach (GameObject obj in this.destroyObjects)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// When a toggle turns off, None is set and the grid is rebuilt without that sub-category
	/// selection.
	/// </summary>
	public void ToogleClick(AvatarSubCategory avatarSubCategory, bool value)
	{
		this.currentSubCategory = (value ? avatarSubCategory : AvatarSubCategory.None);
		this.StartCoroutine(this.GenerateGrid());
	}

	/// <summary>
	/// Equipping removes every worn item that shares a layer index with the new one, then appends
	/// the new one. Example: worn layers {2,5} and new layers {5,8} intersect in {5}, so the worn
	/// item is removed.
	/// </summary>
	private void AvatarInUsingListAdd(PlayerItem playerItem)
	{
		for (int i = this.avatarInUsingList.Count - 1; i >= 0; i--)
		{
			PlayerItem playerItem2 = this.avatarInUsingList[i];
			int[] array = playerItem2.MAvatarMaterial.LayerIndexList.Intersect(playerItem.MAvatarMaterial.LayerIndexList).ToArray<int>();
			if (array.Length > 0)
			{
				this.RemovePlayerItemInUsingList(playerItem2);
			}
		}
		this.avatarInUsingList.Add(playerItem);
	}
}
