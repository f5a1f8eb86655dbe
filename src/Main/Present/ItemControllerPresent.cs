/*
 * Feeds present-box rows to the InfiniteScroll on the same object. SetData stores the list and its
 * count. OnPostSetupItems subscribes to item updates and sizes the content to fit. OnUpdateItem
 * binds each recycled cell to its entry. SetData must run before OnPostSetupItems, because the
 * width is computed from max.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Factory;
using Game.Common.Sound;
using UnityEngine.EventSystems;
using Game.Common.Api.Model;
using Game.Common.Data;
using UnityEngine.UI;
using Game.Common.Scene;
using Game.Api.Model.PlayerSignIn;
using TopSceneMenu = Game.Common.Scene.SceneConstant.TopSceneMenu;
using Game.Common.Language;
using Game.Common.MasterEntities;

namespace Game.Main.Present
{
    [RequireComponent(typeof(InfiniteScroll))]
    public class ItemControllerPresent : UIBehaviour, IInfiniteScrollSetup
    {
        private PresentBoxTemp present;
        /// <summary>
        /// Row count; it stays 30 until SetData replaces it with the list's Count.
        /// </summary>
        private int max = 30;
        private List<PresentBox> presentBoxList = new List<PresentBox>();

        public void SetData(PresentBoxTemp present, List<PresentBox> presentBoxList)
        {
            this.presentBoxList = presentBoxList;
            this.present = present;

            max = presentBoxList.Count;
        }

        /// <summary>
        /// Setupitemsの後に呼ばれる
        /// </summary>
        public void OnPostSetupItems()
        {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(this.OnUpdateItem);

            // Elastic lets the list overshoot its ends and spring back.
            this.GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;

            // ここでSizeを変更する
            var rectTransform = this.GetComponent<RectTransform>();
            var size = rectTransform.sizeDelta;
            // The content grows along x, so an item scale of 100 and 12 presents gives a width of
            // 1200.
            size.x = infiniteScroll.ItemScale * this.max;
            rectTransform.sizeDelta = size;

        }

        /// <summary>
        /// アイテム更新時に呼ばれる
        /// </summary>
        public void OnUpdateItem(int itemCount, GameObject obj)
        {
            // Recycled cells whose index falls outside 0..max-1 are hidden instead of bound, which
            // keeps the list index in range.
            if (itemCount < 0 || max <= itemCount)
            {
                obj.SetActive(false);
                return;
            }

            obj.SetActive(true);

            var item = obj.GetComponentInChildren<PresentItemScript>();
            item.UpdateItem(present,presentBoxList[itemCount]);
        }
    }
}
