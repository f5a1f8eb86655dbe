/*
 * Drives one avatar-material cell in a scrolling grid. SetData fills the price and count text from
 * a PlayerItem. SetAvatarMakingThumbStatus then loads the rarity and body sprites, and marks the
 * cell as in use when the item's material id is in the shared in-use list. Pointer events feed a
 * small press state machine: OnPointerDown records the position and time, Update turns a held,
 * nearly still press into the long-press callback, and OnPointerClick raises the click callback
 * only when no long press fired.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;
using Game.Common.Api.Model;
using Game.Events.Avatar;

namespace Game.Main.Avatar
{
    public class AvatarMakingThumb : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public PlayerItem playerItem;

        public Image itemBg;
        public Image shadow;
        public Image body;
        public Image icon;
        public Image useImg;
        public Image speclialIcon;
        public Text priceText;
        public Text itemNumText;

        /// <summary>
        /// True while the item is in the in-use list; for face items it makes OnPointerClick drop
        /// the click (see PreventSelectedFaceClick).
        /// </summary>
        [HideInInspector]
        public bool canCancel = false;

        [HideInInspector]
        public bool isUsing = false;

        [HideInInspector]
        public ItemType itemType;

        /// <summary>
        /// Gate for the long press; while false, Update never raises avatarMakingThumbPress.
        /// </summary>
        [HideInInspector]
        public bool canSell = true;

        [HideInInspector]
        public bool allowClick;

        public bool isEvent;
        /// <summary>
        /// Screen position and Time.time captured at pointer down; Update compares against them to
        /// tell a hold from a drag.
        /// </summary>
        private Vector3 mousePosition = Vector3.zero;
        private bool isPress;
        /// <summary>
        /// Set when a long press reached its callback, so the click that follows the release is
        /// swallowed; cleared on the next pointer down.
        /// </summary>
        private bool pressHandled;
        private float startTime;

        private List<PlayerItem> avatarInUsingList;
        private BELEventPlayerCharacter eventCharacter;

        public delegate void AvatarMakingThumbClickDelegate(AvatarMakingThumb avatarThumb);
        public AvatarMakingThumbClickDelegate avatarMakingThumbClick;

        public delegate void AvatarMakingThumbPressDelegate(AvatarMakingThumb avatarThumb);
        public AvatarMakingThumbPressDelegate avatarMakingThumbPress;

        /// <summary>
        /// Precondition: playerItem.MAvatarMaterial must be set, since the price, sprites and
        /// rarity are all read from it.
        /// </summary>
        public void SetData(PlayerItem playerItem, List<PlayerItem> avatarInUsingList)
        {
            this.playerItem = playerItem;
            priceText.text = playerItem.MAvatarMaterial.avatar_point.ToString();
            // For example, num 3 shows "×3".
            itemNumText.text = "×" + playerItem.num.ToString();
            SetAvatarInUsingList(avatarInUsingList);
        }

        public void SetAvatarInUsingList(List<PlayerItem> avatarInUsingList)
        {
            this.avatarInUsingList = avatarInUsingList;
            SetAvatarMakingThumbStatus();
        }

        /// <summary>
        /// StartCoroutine runs each routine synchronously up to its first yield, so the sprite
        /// requests and the in-use flags are applied before this method returns.
        /// </summary>
        public void SetAvatarMakingThumbStatus()
        {
            isEvent = EventInstance.GetInstance().isEvent;
            allowClick = true;
            StartCoroutine(RarityImage(playerItem.MAvatarMaterial.m_avatar_material_rarity_id));
            StartCoroutine(ClassicSetting(playerItem.item_type));
            StartCoroutine(StatusSetting());
        }
        private void Update()
        {
            if (isPress)
            {
                // A long press means the pointer stays within 5 pixels of its down position on
                // each axis for at least 0.7 seconds. For example, down at (200,300) at t=1.0 and
                // at (203,298) at t=1.8 qualifies.
                if (Mathf.Abs(Input.mousePosition.y - mousePosition.y) < 5f &&
                    Mathf.Abs(Input.mousePosition.x - mousePosition.x) < 5f &&
                    Time.time - startTime >= 0.7f &&
                    canSell)
                {
                    // Cleared first so a hold fires at most once per press, even when the checks
                    // below fail.
                    isPress = false;
                    // Only items with a positive sell price and a listener count as handled;
                    // otherwise the click after release still goes through.
                    if (avatarMakingThumbPress != null && playerItem.MAvatarMaterial != null && playerItem.MAvatarMaterial.sell_price > 0)
                    {
                        pressHandled = true;
                        avatarMakingThumbPress(this);
                    }
                }
            }
        }
        public void OnPointerClick(PointerEventData data)
        {
            if (!allowClick) {
                return;
            }
            // Unity sends pointer-up before click, so isPress is normally already false here;
            // pressHandled is what stops the click after a long press.
            if (!isPress && !pressHandled && avatarMakingThumbClick != null && PreventSelectedFaceClick())
            {
                avatarMakingThumbClick(this);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPress = true;
            pressHandled = false;
            mousePosition = Input.mousePosition;
            startTime = Time.time;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isPress = false;
        }

        private IEnumerator RarityImage(int rarityNum)
        {
            // Sprite names are built from the RarityType member's name: a small star variant for
            // the icon and a large variant for the background.
            string rarityImageName = ("reality_" + (RarityType)rarityNum) + "-s_star";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), rarityImageName, icon);

            string rarityThumbName = ("reality_" + (RarityType)rarityNum) + "-l";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), rarityThumbName, itemBg);

            yield return 1;
        }

        private IEnumerator ClassicSetting(int itemTypeNum)
        {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), playerItem.MAvatarMaterial.image_resource_name, body);

            yield return 1;
        }

        private bool IsUsingAvatar()
        {
            // Matches by material id, not by reference, so a different PlayerItem with the same
            // material still counts as in use; avatarInUsingList must already be set.
            foreach (PlayerItem item in avatarInUsingList)
            {
                if (item.m_avatar_material_id == playerItem.m_avatar_material_id)
                {
                    return true;
                }
            }
            return false;
        }

        private IEnumerator StatusSetting()
        {
            // Sets the in-use mark, the shadow and both flags together, so canCancel and isUsing
            // always agree after this runs.
            if (IsUsingAvatar() == true)
            {
                useImg.gameObject.SetActive(true);
                canCancel = true;
                isUsing = true;
                shadow.gameObject.SetActive(true);
            }
            else
            {
                useImg.gameObject.SetActive(false);
                canCancel = false;
                isUsing = false;
                shadow.gameObject.SetActive(false);
            }
            yield return 1;
        }

        /// <summary>
        /// Returns false only for a face item that is in use, so clicking the equipped face does
        /// nothing while other in-use items stay clickable.
        /// </summary>
        private bool PreventSelectedFaceClick()
        {
            if (playerItem.item_type == (int)ItemType.face &&
                canCancel == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
