/*
 * Lays out the rare cells in rareGrid for the collection screen, which passes it the rarity 2
 * materials. SetRareData creates one GachaCollectionSheetItem per material with isSuperRare false
 * and appends the id to each name. It then sizes the grid through GridDisplay's
 * SetHorizontalContainerWidth with 185 by 177 cells and 5.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.View;
using Game.Common.Scroll;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Gacha
{
    public class GachaCollectionSheetPart : GridDisplay
    {
        public GameObject rareGrid;

        private List<GameObject> rareList = new List<GameObject>();

        private int width = 185;
        private int height = 177;

        public IEnumerator SetRareData(List<BELGachaCollectionMeterial> gachaCollectionMaterialList)
        {
            foreach (var item in gachaCollectionMaterialList)
            {
                GameObject rareItem = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaCollectionSheetItem", rareGrid.transform);
                rareItem.name += item.id.ToString();
                GachaCollectionSheetItem rareItemScript = rareItem.GetComponent<GachaCollectionSheetItem>();
                rareItemScript.isSuperRare = false;
                rareItemScript.SetData(item);

                rareList.Add(rareItem);
            }

            SetHorizontalContainerWidth(rareGrid, width, height, rareList.Count, 5);

            // The whole loop and the layout run before this first yield, so the coroutine does its
            // work in the frame it is started.
            yield return 1;
        }
    }
}
