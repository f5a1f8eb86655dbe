/*
 * Feeds characters to an InfiniteScroll carousel and wraps the item index so the list repeats in
 * both directions. SetData must run before items update, because it sets both the list and the
 * count used to size the content width.
 */
using Game.Common.MasterEntities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Main.Prologue
{
    [RequireComponent(typeof(InfiniteScroll))]
    public class ItemControllerCharacterGroupSelect : UIBehaviour, IInfiniteScrollSetup
    {
        /// <summary>
        /// Item count used for the content width. It stays 30 until SetData replaces it with the
        /// list size.
        /// </summary>
        private int max = 30;

        private List<MCharacter> mCharacterList = new List<MCharacter>();

        public void SetData(List<MCharacter> products)
        {
            mCharacterList = products;
            max = products.Count;
        }

        public void OnPostSetupItems()
        {
            InfiniteScroll infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;

            RectTransform rt = GetComponent<RectTransform>();

            Vector2 delta = rt.sizeDelta;
            // Width is item size times count; for example, ItemScale 200 with 4 characters gives
            // 800.
            delta.x = infiniteScroll.ItemScale * (int)max;
            rt.sizeDelta = delta;
        }

        public void OnUpdateItem(int itemCount, GameObject obj)
        {
            CharacterGroupSelectProfile profile = obj.GetComponent<CharacterGroupSelectProfile>();

            // The list must not be empty, or the modulo divides by zero. Non-negative indexes wrap
            // forward; for example, with 3 characters, index 4 gives 1.
            if (0 <= itemCount)
            {
                profile.SetData(mCharacterList[itemCount % mCharacterList.Count]);
            }
            else
            {
                // C# % keeps the dividend's sign, so negative indexes count back from the end.
                // With 3 characters, -1 gives 2, -2 gives 1, -3 gives 0 and -4 gives 2 again.
                profile.SetData(mCharacterList[mCharacterList.Count - 1 + (itemCount + 1) % mCharacterList.Count]);
            }

        }
    }
}
