/*
 * Builds and wires the game's common pop-up UI, and sends JSON POST requests. The UI parts are a
 * stacked photo viewer that removes itself once every thumbnail is dismissed, a full-screen image
 * sizer, avatar sell and save popups, confirm dialogs and menus, scenario choice buttons and a web
 * view dialog. Confirm dialogs, menus and choice lists share one flow: a static controller creates
 * a prefab under a container, assigns a list of plain button descriptions, then calls Show. Show
 * turns each description into a prefab button whose click passes the button's GameObject back to
 * the owner's handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Game.Common.PhotoMusicView
{
	/// <summary>
	/// Shows one thumbnail per photo, stacked as children of this object, plays an optional voice
	/// clip, and destroys itself once the last thumbnail reports that it has been dismissed.
	/// </summary>
	public class PhotoView : MonoBehaviour
	{
		/// <summary>
		/// References the list from the model passed to SetData, so it is the same list that
		/// SetData reversed in place.
		/// </summary>
		private List<PhotoData> photoDataList;

		/// <summary>
		/// Thumbnails still on screen; CheckPhotoViewThumbListCount shrinks this list, and the view
		/// is destroyed when it is empty.
		/// </summary>
		private List<GameObject> photoViewThumbGameObjectList;

		private string voiceResourceName;

		/// <summary>
		/// Must run before any thumbnail is dismissed, because it creates the list that
		/// CheckPhotoViewThumbListCount removes from.
		/// </summary>
		public void SetData(Game.Common.Api.Model.BELCGPhotoView cgPhotoView)
		{
			// Reverses the caller's list in place. In a Unity UI hierarchy, later siblings draw
			// over earlier ones, so after the reversal the model's first photo is created last and
			// shows on top of the stack.
			cgPhotoView.photoViewList.Reverse();
			this.photoDataList = cgPhotoView.photoViewList;
			this.voiceResourceName = cgPhotoView.voiceName;
			this.photoViewThumbGameObjectList = new List<GameObject>();
			foreach (PhotoData current in this.photoDataList)
			{
				GameObject gameObject = Game.Common.Factory.GameObjectFactory.Create("Game/Common/Prefab/PhotoViewThumb", base.transform);
				PhotoViewThumb component = gameObject.GetComponent<PhotoViewThumb>();
				// Adds a separate sprite setter to this view's own GameObject for each photo. It
				// loads the photo's image from the Album bundle into that thumbnail's image.
				base.gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(Game.Common.Assetbundle.AssetBundleName.Album.ToString(), current.image_resource_name, component.viewThumbImage);
				// The thumb copies this into its text field in its Start, so it must be assigned
				// here, right after creation and before the thumb's first frame.
				component.text = current.lines;
				// The voice icon is the same for every thumbnail: it shows on all of them when the
				// model has a voice name, and on none of them otherwise.
				if (!string.IsNullOrEmpty(this.voiceResourceName))
				{
					component.voice.gameObject.SetActive(true);
				}
				this.photoViewThumbGameObjectList.Add(gameObject);
			}
			// Invoke finds the method by its string name, so renaming StartToPlayVoice would stop
			// the voice from playing without any compile error. The one-second delay lets the
			// thumbnails appear before the clip starts.
			base.Invoke("StartToPlayVoice", 1f);
		}

		private void StartToPlayVoice()
		{
			Game.Common.Sound.SoundControll.getInstance().CreateSound(this.voiceResourceName, Game.Common.Assetbundle.AssetBundleName.Sound.ToString(), null);
		}

		/// <summary>
		/// Called by name through SendMessageUpwards from PhotoViewThumb.FadeCompleteHandler.
		/// Removing an object that is not in the list leaves the count unchanged. Destroying this
		/// view also destroys any thumbnails still parented to it.
		/// </summary>
		public void CheckPhotoViewThumbListCount(GameObject photoViewThumbGameObject)
		{
			this.photoViewThumbGameObjectList.Remove(photoViewThumbGameObject);
			if (this.photoViewThumbGameObjectList.Count <= 0)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}

namespace Game.Common.PhotoMusicView
{
	/// <summary>
	/// A thumbnail dismissed in two taps. The first tap fades out the sub canvas group; the second
	/// fades out the whole thumb, tells the parent view, plays music and destroys the thumb.
	/// </summary>
	public class PhotoViewThumb : PhotoMusicViewThumb
	{
		private const float DURATION = 0.5f;

		public UnityEngine.UI.Text textField;

		public string text;

		public string voiceResourceName;

		public UnityEngine.UI.Image voice;

		/// <summary>
		/// Is 0 until the first fade finishes, then 1. Taps made while the first fade is still
		/// running see 0 and start that fade again. Any value other than 0 or 1 makes taps do
		/// nothing.
		/// </summary>
		public int clickCount;

		private void Start()
		{
			// In UnityEvent the listener runs on the button's click; OnDestroy removes it again
			// with an equal delegate.
			this.viewThumbButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ViewThumbButtonOnClickHandler));
			this.textField.text = this.text;
		}

		private void OnDestroy()
		{
			// A new UnityAction built for the same target and method compares equal to the one
			// added in Start, so RemoveListener does find and remove it.
			this.viewThumbButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.ViewThumbButtonOnClickHandler));
		}

		private void ViewThumbButtonOnClickHandler()
		{
			// Picks the step from clickCount: 0 fades the sub group (0.5 s), and 1 fades the whole
			// canvas group (0.5 s). The next step is only unlocked from the tween's completion
			// callback.
			if (this.clickCount != 0)
			{
				if (this.clickCount == 1)
				{
					this.canvasGroup.DOFade(0f, 0.5f).OnComplete(delegate
					{
						this.FadeCompleteHandler();
					});
				}
			}
			else
			{
				this.subCanvasGroup.DOFade(0f, 0.5f).OnComplete(delegate
				{
					this.SubFadeCompleteHandler();
				});
			}
		}

		private void SubFadeCompleteHandler()
		{
			this.clickCount = 1;
		}

		private void FadeCompleteHandler()
		{
			// Reaches PhotoView.CheckPhotoViewThumbListCount on this object or an ancestor.
			// DontRequireReceiver avoids an error when no ancestor has that method. This runs
			// before Destroy, and Destroy only takes effect at the end of the frame, so the
			// GameObject passed is still valid.
			base.SendMessageUpwards("CheckPhotoViewThumbListCount", base.gameObject, SendMessageOptions.DontRequireReceiver);
			// Plays the "album" track from the Bgm bundle each time a thumbnail is fully
			// dismissed.
			Game.Common.Sound.SoundControll.getInstance().CreateSound("album", Game.Common.Assetbundle.AssetBundleName.Bgm.ToString(), null);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}

namespace Game.Common.PhotoMusicView
{
	/// <summary>
	/// Turns an assigned texture into a sprite and sizes its RectTransform from the texture's and
	/// the screen's aspect ratios, using GameConstant.CANVAS_WIDTH as the canvas width.
	/// </summary>
	public class ScaleableFullScreenImage : MonoBehaviour
	{
		public Texture2D texture2d;

		public UnityEngine.UI.Image image;

		public RectTransform rectTransform;

		private void Start()
		{
			// With no texture, Start leaves the image and the size as they were set up in the
			// scene.
			if (this.texture2d != null)
			{
				// Uses the full texture rectangle, a centred pivot (0.5, 0.5) and 100 pixels per
				// unit.
				this.image.sprite = Sprite.Create(this.texture2d, new Rect(0f, 0f, this.texture2d.width, this.texture2d.height), new Vector2(0.5f, 0.5f), 100f);
				// Casting to float before dividing avoids integer division. For example, 1000/2000
				// gives 0.5 rather than 0.
				float textureAspect = (float)this.texture2d.width / this.texture2d.height;
				float screenAspect = (float)Screen.width / Screen.height;
				// Canvas height is derived by keeping the canvas width fixed and applying the
				// screen's aspect. For example, a 1920x1080 screen has aspect 1.777…, so the
				// height is CANVAS_WIDTH / 1.777….
				float canvasHeight = GameConstant.CANVAS_WIDTH / screenAspect;
				// Landscape textures match the canvas height: a 2000x1000 texture (aspect 2) gets
				// the size (2 × canvasHeight, canvasHeight). Other textures match the canvas
				// width: a 1000x2000 texture (aspect 0.5) gets (CANVAS_WIDTH, 2 × CANVAS_WIDTH). A
				// square texture is not wider than it is tall, so it takes the width branch.
				if (this.texture2d.width > this.texture2d.height)
				{
					this.rectTransform.sizeDelta = new Vector2(canvasHeight * textureAspect, canvasHeight);
				}
				else
				{
					this.rectTransform.sizeDelta = new Vector2(GameConstant.CANVAS_WIDTH, GameConstant.CANVAS_WIDTH / textureAspect);
				}
			}
		}

		private void OnDestroy()
		{
			// Frees the texture's memory through Resources.UnloadAsset and then destroys the Image
			// component, so the sprite built in Start is not used after this object is gone.
			Resources.UnloadAsset(this.texture2d);
			UnityEngine.Object.Destroy(this.image);
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Api.Model.PlayerSignIn;
	using Game.Common.Language;
	using Game.Common.Sound;
	using Game.Util;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Sell confirmation for an avatar item. It shows the total coin gain and hands the item and
	/// count to AvatarSellConfirm when the player confirms.
	/// </summary>
	public class AvatarSaveConfirm : MonoBehaviour
	{
		/// <summary>
		/// Receives the item and the count given to SetData when the player confirms.
		/// </summary>
		public delegate void AvatarSellConfirmDelegate(Game.Api.Model.PlayerSignIn.PlayerItem playerItem, int num);

		public delegate void BtnClicked();

		private PlayerItem playerItem;

		private int num;

		public Text coin;

		public AvatarSaveConfirm.AvatarSellConfirmDelegate AvatarSellConfirm;

		public AvatarSaveConfirm.BtnClicked ConfirmClicked;

		/// <summary>
		/// Shows sell_price × num inside the localized confirmation format. For example, a
		/// sell_price of 50 with num 3 shows 150, formatted by StringUtils.NumberFormat.
		/// </summary>
		public void SetData(PlayerItem playerItem, int num = 1)
		{
			this.playerItem = playerItem;
			this.num = num;
			this.coin.text = string.Format(LanguageJP.AVATAR_SELL_CONFIRM, StringUtils.NumberFormat(playerItem.MAvatarMaterial.sell_price * this.num));
		}

		/// <summary>
		/// Confirm does not close this popup. Whoever handles AvatarSellConfirm must destroy it;
		/// with no handler, only the sound plays.
		/// </summary>
		public void ConfirmClickeHandler()
		{
			SoundControll.getInstance().CreateSound("enter", null, null);
			if (this.AvatarSellConfirm != null)
			{
				this.AvatarSellConfirm(this.playerItem, this.num);
			}
		}

		public void CancleClickeHandler()
		{
			SoundControll.getInstance().CreateSound("cancel", null, null);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Language;
	using Game.Common.Sound;
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	/// <summary>
	/// Asks whether to save before leaving. Confirm runs ConfirmClicked. The close button just
	/// dismisses the popup. "Don't save" dismisses it and goes back one view.
	/// </summary>
	public class AvatarSavePopup : MonoBehaviour
	{
		public delegate void BtnClicked();

		public AvatarSavePopup.BtnClicked ConfirmClicked;

		public Button closeBtn;

		public Button dontSave;

		private void Start()
		{
			this.closeBtn.onClick.AddListener(new UnityAction(this.CancleClickedHandler));
			this.dontSave.onClick.AddListener(new UnityAction(this.DontSave));
		}

		/// <summary>
		/// When ConfirmClicked is null, only the sound plays and the popup stays open.
		/// </summary>
		public void ConfirmClickedHandler()
		{
			SoundControll.getInstance().CreateSound("enter", null, null);
			if (this.ConfirmClicked != null)
			{
				// StartCoroutine runs the coroutine at once up to its first yield, so
				// ConfirmClicked is called before the Destroy on the next line. Destroying the
				// GameObject at the end of the frame stops the coroutine before it resumes.
				base.StartCoroutine("StartCoroutineConfirmClick");
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public IEnumerator StartCoroutineConfirmClick()
		{
			this.ConfirmClicked();
			yield return 1;
		}

		/// <summary>
		/// Wired to closeBtn in Start. It only dismisses the popup and, unlike DontSave, does not
		/// navigate.
		/// </summary>
		public void CancleClickedHandler()
		{
			SoundControll.getInstance().CreateSound("tap", null, null);
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Destroy is deferred to the end of the frame, so the Back call still runs after it. Back
		/// is called with a null first argument and true as its second.
		/// </summary>
		public void DontSave()
		{
			SoundControll.getInstance().CreateSound("cancel", null, null);
			UnityEngine.Object.Destroy(base.gameObject);
			Game.Common.View.ViewController.GetInstance().Back(null, true);
		}

		/// <summary>
		/// The new UnityAction instances compare equal to the ones added in Start, so both
		/// listeners are removed.
		/// </summary>
		private void OnDestroy()
		{
			this.closeBtn.onClick.RemoveListener(new UnityAction(this.CancleClickedHandler));
			this.dontSave.onClick.RemoveListener(new UnityAction(this.DontSave));
		}
	}
}

namespace Game.Common.Popup
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Shows a text message, such as the result of a sale, set by the caller through SetText.
	/// </summary>
	public class AvatarSellCompletePopup : MonoBehaviour
	{
		public Text moneyChange;

		private void Start()
		{
		}

		public void SetText(string text)
		{
			this.moneyChange.text = text;
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Api.Model.PlayerSignIn;
	using Game.Common.Assetbundle;
	using Game.Common.Delegate;
	using Game.Common.GlobalData;
	using Game.Common.Sound;
	using Game.Util;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Sell dialog for one avatar item. It fills in the item's details and icons, lets the player
	/// pick a quantity with a NumberCounter, keeps the price in step with that quantity, and
	/// reports the sale.
	/// </summary>
	public class AvatarSellPopup : MonoBehaviour
	{
		public delegate void AvatarSellDelegate(Game.Api.Model.PlayerSignIn.PlayerItem playerItem, int num);

		public delegate void AvatarSellClicked();

		public delegate void RemovePlayerItemInUsingDelegate(Game.Api.Model.PlayerSignIn.PlayerItem playerItem);

		private PlayerItem playerItem;

		/// <summary>
		/// Stored by SetData; it also decides whether diableBtn is shown and how the counter's
		/// limit is worked out.
		/// </summary>
		private bool canSell;

		/// <summary>
		/// Made active when canSell is false.
		/// </summary>
		public GameObject diableBtn;

		public Image rarityIcon;

		public Text avatarPoint;

		public Text price;

		public Image playerItemImage;

		public Text avatarDesc;

		public Text category;

		public Image moneyIcon;

		/// <summary>
		/// Price of a single item, cached from sell_price so CalculatePrice can multiply it by each
		/// new counter value.
		/// </summary>
		private int oneItemPrice;

		public AvatarSellPopup.AvatarSellDelegate avatarSellClick;

		public AvatarSellPopup.AvatarSellClicked JackeSellHandler;

		public AvatarSellPopup.RemovePlayerItemInUsingDelegate sellPlayerUsingitem;

		public NumberCounter numberCounter;

		/// <summary>
		/// Calls the handlers in order: first avatarSellClick with the counter's current count,
		/// then sellPlayerUsingitem with the item. It then destroys the popup.
		/// </summary>
		public void SellClickHandler()
		{
			SoundControll.getInstance().CreateSound("enter", null, null);
			if (this.avatarSellClick != null)
			{
				this.avatarSellClick(this.playerItem, this.numberCounter.Count);
			}
			if (this.sellPlayerUsingitem != null)
			{
				this.sellPlayerUsingitem(this.playerItem);
			}
			this.ColsePanel();
		}

		/// <summary>
		/// Sets up the whole popup. The counter callback is assigned before the first
		/// CalculatePrice, so the price shown starts at one item and then follows the counter.
		/// </summary>
		public void SetData(PlayerItem playerItem, bool canSell = true, bool isUsing = false)
		{
			this.playerItem = playerItem;
			this.canSell = canSell;
			this.category.text = MasterData.GetAvatarCategoryName(playerItem.item_type);
			base.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", this.moneyIcon);
			this.diableBtn.SetActive(!canSell);
			this.avatarDesc.text = playerItem.MAvatarMaterial.title;
			this.avatarPoint.text = playerItem.MAvatarMaterial.avatar_point.ToString();
			this.oneItemPrice = playerItem.MAvatarMaterial.sell_price;
			// Casting the number to GlobalData.RarityType makes the string concatenation use the
			// enum member's name. A number with no named member is written as digits instead.
			string sprite_name = "reality_" + (GlobalData.RarityType)playerItem.MAvatarMaterialRarity.rarity_num + "-s";
			base.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), sprite_name, this.rarityIcon);
			// The second argument is the owned count, minus one only when the item can be sold and
			// is in use. For example, 3 owned and in use gives 2; 3 owned and not in use gives 3.
			this.numberCounter.SetData(1, (canSell && isUsing) ? (playerItem.num - 1) : playerItem.num);
			this.numberCounter.clickCallback = new DelegateConstant.IntDelegate(this.CalculatePrice);
			this.CalculatePrice(1);
			base.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), playerItem.MAvatarMaterial.image_resource_name, this.playerItemImage);
		}

		public void CalculatePrice(int itemNum)
		{
			// For example, a one-item price of 120 at quantity 4 shows the formatted value of 480.
			this.price.text = StringUtils.NumberFormat(this.oneItemPrice * itemNum).ToString();
		}

		public void ColsePanel()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}

namespace Game.Common.Popup
{
	using System;

	/// <summary>
	/// A plain description of one dialog button, not a component. ConfirmObject.CreateButtons turns
	/// each description into a ConfirmBtn prefab instance, and the name of confirmButtonType picks
	/// the prefab.
	/// </summary>
	public class ConfirmButton : UIButton
	{
		public ConfirmButtonType confirmButtonType;

		public bool isConfirmDlgAutoClose;

		public Game.Common.Delegate.DelegateConstant.VoidDelegate buttonOnClick;

		public bool isEnabled;

		/// <summary>
		/// If only type and text are given, the button has no click callback, closes the dialog
		/// when clicked and is interactable.
		/// </summary>
		public ConfirmButton(ConfirmButtonType type, string text, Game.Common.Delegate.DelegateConstant.VoidDelegate onClick = null, bool isAuto = true, bool enabled = true)
		{
			this.confirmButtonType = type;
			this.buttonText = text;
			this.buttonOnClick = onClick;
			this.isConfirmDlgAutoClose = isAuto;
			this.isEnabled = enabled;
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Assetbundle;
	using Game.Common.Scene;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// The component on each created confirm button. It adds the auto-close flag that
	/// ConfirmObject.BtnOnClickHandler checks.
	/// </summary>
	public class ConfirmBtn : UIBtn
	{
		public bool isConfirmDlgAutoClose;
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Scene;
	using Game.Common.Sound;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Confirm dialog with a title, text or custom content, and a row of buttons. It is built by
	/// PopupDlgController.
	/// </summary>
	public class ConfirmDlg : ConfirmObject
	{
		public Text title;

		public GameObject prefab;

		public Text textField;

		public Image bg;

		public Transform content;

		public override void Show()
		{
			// Before showing, any "WebViewDlg" child of the UI container is closed through its
			// normal close path, which runs that dialog's BeforeCloseHandler and CloseHandler.
			Transform transform = SceneConstant.UIContainer.transform.FindChild("WebViewDlg");
			if (transform != null)
			{
				WebViewDlg component = transform.GetComponent<WebViewDlg>();
				component.BeforeCloseClickedHandler();
			}
			if (this.confirmButtonList != null)
			{
				// More than two buttons get 20 units of spacing in the layout group. Each button
				// is sized 174×64.
				if (this.confirmButtonList.Count > 2)
				{
					this.container.spacing = 20f;
				}
				this.CreateButtons(new Vector2(174f, 64f));
			}
			else
			{
				Debuger.Log("no buttons");
			}
		}

		public void CloseBtnClick()
		{
			SoundControll.getInstance().CreateSound("cancel", null, null);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}

namespace Game.Common.Popup
{
	using System;

	/// <summary>
	/// Menu variant of the confirm object. It builds wider buttons (400×62) and, unlike ConfirmDlg,
	/// does not close an open web view.
	/// </summary>
	public class ConfirmMenu : ConfirmObject
	{
		public override void Show()
		{
			if (this.confirmButtonList != null)
			{
				this.CreateButtons(new UnityEngine.Vector2(400f, 62f));
			}
			else
			{
				Debuger.Log("no buttons");
			}
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Delegate;
	using Game.Common.Sound;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Base class for dialogs and menus built from a ConfirmButton list. It creates the buttons and
	/// handles their clicks, playing a sound and running each button's callback.
	/// </summary>
	public class ConfirmObject : MonoBehaviour
	{
		public HorizontalOrVerticalLayoutGroup container;

		public List<ConfirmButton> confirmButtonList;

		public Button CloseBtn;

		public virtual void Show()
		{
		}

		public void ColsePanel()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Gets each created button's GameObject by way of UIBtn.gameObjectDelegate. Destroy takes
		/// effect at the end of the frame, so the sound and voidDelegate still run after it. Yes
		/// plays "enter", No plays "cancel", and other types play nothing.
		/// </summary>
		protected virtual void BtnOnClickHandler(GameObject go)
		{
			ConfirmBtn component = go.GetComponent<ConfirmBtn>();
			if (component.isConfirmDlgAutoClose)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			ConfirmButtonType confirmButtonType = component.confirmButtonType;
			if (confirmButtonType != ConfirmButtonType.YesBtn)
			{
				if (confirmButtonType == ConfirmButtonType.NoBtn)
				{
					SoundControll.getInstance().CreateSound("cancel", null, null);
				}
			}
			else
			{
				SoundControll.getInstance().CreateSound("enter", null, null);
			}
			if (component.voidDelegate != null)
			{
				component.voidDelegate();
			}
		}

		public void ShowCloseButton()
		{
			this.CloseBtn.gameObject.SetActive(true);
		}

		/// <summary>
		/// Needs confirmButtonList to be set first; a null list throws here. Each button's prefab
		/// path comes from its type name, for example "Game/Common/Prefab/YesBtn" for YesBtn. Its
		/// LayoutElement gets the given preferred width and height.
		/// </summary>
		protected virtual void CreateButtons(Vector2 vector2)
		{
			foreach (ConfirmButton current in this.confirmButtonList)
			{
				string prefab = "Game/Common/Prefab/" + current.confirmButtonType.ToString();
				GameObject parent = Game.Common.Factory.GameObjectFactory.Create(prefab, this.container.transform);
				LayoutElement component = parent.GetComponent<LayoutElement>();
				component.preferredWidth = vector2.x;
				component.preferredHeight = vector2.y;
				ConfirmBtn component2 = parent.GetComponent<ConfirmBtn>();
				component2.text.text = current.buttonText;
				component2.confirmButtonType = current.confirmButtonType;
				component2.isConfirmDlgAutoClose = current.isConfirmDlgAutoClose;
				component2.voidDelegate = current.buttonOnClick;
				// Routes this button's clicks back to this object. UIBtn calls gameObjectDelegate
				// without a null check, so it must be set before the button can be clicked.
				component2.gameObjectDelegate = new DelegateConstant.GameObjectDelegate(this.BtnOnClickHandler);
				// A disabled description still produces a visible button, just not a clickable
				// one.
				component2.button.interactable = current.isEnabled;
			}
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Factory;
	using Game.Common.Scene;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Static entry points that build a ConfirmDlg under the scene's UI container and return its
	/// GameObject.
	/// </summary>
	public class PopupDlgController
	{
		public static GameObject Popup(string title, string content, List<ConfirmButton> confirmButtonList, bool isPrefab = false)
		{
			return PopupDlgController.InstantiateDlg(title, content, confirmButtonList, isPrefab);
		}

		public static GameObject Popup(string title, GameObject content, Vector2 anchoredPosition, Vector3 localScale, List<ConfirmButton> confirmButtonList)
		{
			return PopupDlgController.InstantiateDlg(title, content, anchoredPosition, localScale, confirmButtonList);
		}

		/// <summary>
		/// Assigns the button list before calling Show, because Show reads it to build the buttons.
		/// </summary>
		private static GameObject InstantiateDlg(string title, GameObject content, Vector2 anchoredPosition, Vector3 localScale, List<ConfirmButton> confirmButtonList)
		{
			GameObject result = GameObjectFactory.Create("Game/Common/Prefab/ConfirmDlg", SceneConstant.UIContainer.transform);
			ConfirmDlg component = result.GetComponent<ConfirmDlg>();
			component.title.text = title;
			PopupDlgController.CreatePrefab(component, content, anchoredPosition, localScale);
			component.confirmButtonList = confirmButtonList;
			component.Show();
			return result;
		}

		/// <summary>
		/// Moves an existing content object under the dialog's content transform, then applies the
		/// given scale and anchored position.
		/// </summary>
		private static void CreatePrefab(ConfirmDlg confirmDlg, GameObject content, Vector2 anchoredPosition, Vector3 localScale)
		{
			confirmDlg.prefab = content;
			content.transform.SetParent(confirmDlg.content);
			RectTransform component = content.GetComponent<RectTransform>();
			component.localScale = localScale;
			component.anchoredPosition = anchoredPosition;
		}

		/// <summary>
		/// When isPrefab is true, content is a prefab path rather than text. The prefab is created
		/// next to textField, under the same parent, and textField keeps its prefab text.
		/// </summary>
		private static GameObject InstantiateDlg(string title, string content, List<ConfirmButton> confirmButtonList, bool isPrefab)
		{
			GameObject result = GameObjectFactory.Create("Game/Common/Prefab/ConfirmDlg", SceneConstant.UIContainer.transform);
			ConfirmDlg component = result.GetComponent<ConfirmDlg>();
			component.title.text = title;
			if (!isPrefab)
			{
				component.textField.text = content;
			}
			else
			{
				component.prefab = GameObjectFactory.Create(content, component.textField.transform.parent);
			}
			component.confirmButtonList = confirmButtonList;
			component.Show();
			return result;
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Factory;
	using Game.Common.Scene;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Builds a ConfirmMenu under the UI container from a button list and returns its GameObject.
	/// </summary>
	public class PopupMenuController
	{
		public static GameObject Popup(List<ConfirmButton> confirmButtonList)
		{
			return PopupMenuController.InstantiateMenu(confirmButtonList);
		}

		private static GameObject InstantiateMenu(List<ConfirmButton> confirmButtonList)
		{
			GameObject result = GameObjectFactory.Create("Game/Common/Prefab/ConfirmMenu", SceneConstant.UIContainer.transform);
			ConfirmMenu component = result.GetComponent<ConfirmMenu>();
			component.confirmButtonList = confirmButtonList;
			component.Show();
			return result;
		}
	}
}

namespace Game.Common.Popup
{
	using Game.Common.Factory;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Builds a ScenarioSelectionContainer under a container the caller gives, fills it with
	/// scenario choice buttons and returns it.
	/// </summary>
	public class PopupSelectionController
	{
		public static GameObject Popup(List<ScenarioSelectionButton> scenarioSelectionButtonList, Transform container)
		{
			return PopupSelectionController.InstantiateSelectionContainer(scenarioSelectionButtonList, container);
		}

		private static GameObject InstantiateSelectionContainer(List<ScenarioSelectionButton> scenarioSelectionButtonList, Transform container)
		{
			GameObject result = GameObjectFactory.Create("Game/Main/Scenario/Prefab/ScenarioSelectionContainer", container);
			ScenarioSelectionContainer component = result.GetComponent<ScenarioSelectionContainer>();
			component.scenarioSelectionButtonList = scenarioSelectionButtonList;
			component.Show();
			return result;
		}
	}
	/// <summary>
	/// Scenario choice button. Because it declares its own Start, Unity calls that Start instead of
	/// UIBtn.Start. A tap therefore opens a confirmation dialog, and only confirming goes on to
	/// UIBtn.BtnOnClickHandler and the container's handler.
	/// </summary>
	public class ScenarioSelectionBtn : UIBtn
	{
		public Game.Common.Delegate.DelegateConstant.ScenarioChoiceDelegate scenarioChoiceDelegate;

		public Game.Common.Api.Model.ScenarioChoice scenarioChoice;

		public GameObject selectedIcon;

		private void Start()
		{
			// Marks a choice the model flags as already selected.
			this.selectedIcon.SetActive(this.scenarioChoice.is_selected);
			this.button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickSelectHandler));
		}

		public void OnClickSelectHandler()
		{
			GameObject gameObject = Game.Common.Factory.GameObjectFactory.Create("Game/Main/Scenario/Prefab/ScenarioSelectConfirmDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
			Game.Scenario.ScenarioSelectConfirmDlg component = gameObject.GetComponent<Game.Scenario.ScenarioSelectConfirmDlg>();
			// Passes the inherited BtnOnClickHandler as the confirm callback. On confirm, that
			// calls gameObjectDelegate, which ScenarioSelectionContainer set to its own handler.
			component.SetData(this.scenarioChoice.message, new Game.Common.Delegate.DelegateConstant.VoidDelegate(this.BtnOnClickHandler));
		}

		private void OnDestroy()
		{
			this.button.onClick.RemoveAllListeners();
		}
	}
	/// <summary>
	/// Description of one scenario choice button. Its label text is taken from the choice's
	/// message.
	/// </summary>
	public class ScenarioSelectionButton : UIButton
	{
		public ScenarioSelectionButtonType selectionButtonType;

		public Game.Common.Api.Model.ScenarioChoice scenarioChoice;

		public Game.Common.Delegate.DelegateConstant.ScenarioChoiceDelegate buttonOnClick;

		public ScenarioSelectionButton(ScenarioSelectionButtonType type, Game.Common.Api.Model.ScenarioChoice choice, Game.Common.Delegate.DelegateConstant.ScenarioChoiceDelegate onClick)
		{
			this.selectionButtonType = type;
			this.buttonOnClick = onClick;
			this.scenarioChoice = choice;
			this.buttonText = choice.message;
		}
	}
	/// <summary>
	/// Creates one ScenarioSelectionBtn per description and passes each confirmed choice to that
	/// description's callback.
	/// </summary>
	public class ScenarioSelectionContainer : MonoBehaviour
	{
		public VerticalLayoutGroup container;

		public List<ScenarioSelectionButton> scenarioSelectionButtonList;

		public void Show()
		{
			this.CreateButtons();
		}

		/// <summary>
		/// Runs only after the player confirms in ScenarioSelectConfirmDlg; it passes the button's
		/// ScenarioChoice to its callback when one is set.
		/// </summary>
		private void BtnOnClickHandler(GameObject go)
		{
			ScenarioSelectionBtn component = go.GetComponent<ScenarioSelectionBtn>();
			if (component.scenarioChoiceDelegate != null)
			{
				component.scenarioChoiceDelegate(component.scenarioChoice);
			}
		}

		private void CreateButtons()
		{
			foreach (ScenarioSelectionButton current in this.scenarioSelectionButtonList)
			{
				// The prefab path comes from the button type's name under the scenario prefab
				// folder.
				string target = "Game/Main/Scenario/Prefab/" + current.selectionButtonType.ToString();
				GameObject gameObject = Game.Common.Factory.GameObjectFactory.Instantiate(target, this.container.transform);
				ScenarioSelectionBtn component = gameObject.GetComponent<ScenarioSelectionBtn>();
				component.scenarioChoice = current.scenarioChoice;
				component.text.text = current.buttonText;
				component.scenarioChoiceDelegate = current.buttonOnClick;
				component.gameObjectDelegate = new Game.Common.Delegate.DelegateConstant.GameObjectDelegate(this.BtnOnClickHandler);
			}
		}
	}
	/// <summary>
	/// Base button component. A click passes this button's own GameObject to gameObjectDelegate, so
	/// one owner handler can serve many buttons.
	/// </summary>
	public class UIBtn : MonoBehaviour
	{
		public Text text;

		public Button button;

		public ConfirmButtonType confirmButtonType;

		public Game.Common.Delegate.DelegateConstant.VoidDelegate voidDelegate;

		public Game.Common.Delegate.DelegateConstant.GameObjectDelegate gameObjectDelegate;

		protected void Start()
		{
			this.button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.BtnOnClickHandler));
		}

		/// <summary>
		/// Clears both delegates so the destroyed button no longer holds references to its owner or
		/// callbacks.
		/// </summary>
		private void OnDestroy()
		{
			this.button.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.BtnOnClickHandler));
			this.voidDelegate = null;
			this.gameObjectDelegate = null;
		}

		protected virtual void BtnOnClickHandler()
		{
			// No null check: a click before gameObjectDelegate is set throws a
			// NullReferenceException.
			this.gameObjectDelegate(base.gameObject);
		}
	}
	public class UIButton
	{
		public string buttonText;
	}
	/// <summary>
	/// Dialog that opens a page from the common server in a WebViewController and runs optional
	/// callbacks before and after closing.
	/// </summary>
	public class WebViewDlg : MonoBehaviour
	{
		public delegate void BeforeCloseHandlerDeletgate();

		public delegate void CloseHandlerDelegate();

		public WebViewDlg.BeforeCloseHandlerDeletgate BeforeCloseHandler;

		public WebViewDlg.CloseHandlerDelegate CloseHandler;

		public Button closeBtn;

		public Text titleText;

		private Game.Common.WebView.WebViewController webViewController;

		/// <summary>
		/// Built from ServiceConfig.COMMON_SERVER_IP_ADDRESS when the component is created; OpenUrl
		/// appends the relative path given by the caller.
		/// </summary>
		private string webViewMainUrlStr = Game.Common.Net.ServiceConfig.COMMON_SERVER_IP_ADDRESS + "/webview/";

		/// <summary>
		/// Copied into the controller inside OpenUrl, so it must be set before OpenUrl is called.
		/// </summary>
		public int NewsInfoId { get; set; }

		private void Start()
		{
			this.closeBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.BeforeCloseClickedHandler));
		}

		/// <summary>
		/// The final address is the server address, then "/webview/", then url. For example, url
		/// "news" opens …/webview/news.
		/// </summary>
		public void OpenUrl(string url, string title = "")
		{
			this.titleText.text = title;
			this.webViewController = new Game.Common.WebView.WebViewController();
			this.webViewController.newInfoId = this.NewsInfoId;
			this.webViewController.Open(this.webViewMainUrlStr + url, base.gameObject);
		}

		private void OnDestroy()
		{
			this.closeBtn.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.BeforeCloseClickedHandler));
		}

		/// <summary>
		/// Must run after OpenUrl, because it calls Close on the controller created there. The
		/// order is BeforeCloseHandler, closing the web view, Destroy (deferred to the end of the
		/// frame), then CloseHandler. ConfirmDlg.Show also calls this.
		/// </summary>
		public void BeforeCloseClickedHandler()
		{
			if (this.BeforeCloseHandler != null)
			{
				this.BeforeCloseHandler();
			}
			this.webViewController.Close();
			UnityEngine.Object.Destroy(base.gameObject);
			if (this.CloseHandler != null)
			{
				this.CloseHandler();
			}
		}
	}
}

namespace Game.Common.Request
{
	using Game.Common.CommonConstants;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;

	/// <summary>
	/// Sends JSON over HTTP POST through Unity's WWW and reports a status string and the response
	/// body to a callback.
	/// </summary>
	public class HttpRequest
	{
		public delegate void HttpCallback(string status, string contents);

		/// <summary>
		/// The status passed to the callback when WWW reports no error.
		/// </summary>
		public static string success = "OK";

		/// <summary>
		/// A coroutine, so it must be started with StartCoroutine. The callback runs once the
		/// request finishes, and only when responseHandler is not null.
		/// </summary>
		public static IEnumerator Post(string url, string postJsonStr, HttpRequest.HttpCallback responseHandler)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json; charset=UTF-8");
			// The length is the UTF-8 byte count, which matches the bytes sent below. For example,
			// "é" counts as 2 bytes, not 1 character.
			headers.Add("Content-Length", Encoding.UTF8.GetByteCount(postJsonStr).ToString());
			// Each identity or version header is added only when its value is set; empty or null
			// values leave the header out.
			if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().PLAYER_UUID_VALUE))
			{
				headers.Add("UUID", ConstantsManager.GetInstance().PLAYER_UUID_VALUE);
			}
			if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().PLAYER_DEVICE_ID_VALUE))
			{
				headers.Add("Device-ID", ConstantsManager.GetInstance().PLAYER_DEVICE_ID_VALUE);
			}
			if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().CLIENT_VERSION))
			{
				headers.Add("Client-Version", ConstantsManager.GetInstance().CLIENT_VERSION);
			}
			if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().RESOURCE_VERSION))
			{
				headers.Add("Resource-Version", ConstantsManager.GetInstance().RESOURCE_VERSION);
			}
			headers.Add("Device-Platform", "android");
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] postData = encoding.GetBytes(postJsonStr);
			WWW www = new WWW(url, postData, headers);
			// Pauses the coroutine until the request completes.
			yield return www;
			Debuger.Log("www.error: " + www.error);
			Debuger.Log("statusCode(error): " + (www.responseHeaders.ContainsKey("STATUS") ? www.responseHeaders["STATUS"] : string.Empty));
			// On error, the status is taken from the "STATUS" response header, then from the
			// "NULL" header, and otherwise from the error text. The body is passed along too, so
			// the caller can read any error content from the server.
			if (!string.IsNullOrEmpty(www.error))
			{
				string statusCode;
				if (www.responseHeaders.ContainsKey("STATUS"))
				{
					statusCode = www.responseHeaders["STATUS"];
				}
				else if (www.responseHeaders.ContainsKey("NULL"))
				{
					statusCode = www.responseHeaders["NULL"];
				}
				else
				{
					statusCode = www.error;
				}
				if (responseHandler != null)
				{
					responseHandler(statusCode, www.text);
				}
			}
			else if (responseHandler != null)
			{
				// A request with no error reports "OK" together with the response body.
				responseHandler(HttpRequest.success, www.text);
			}
		}
	}
}
