/*
 * Purchase history page. Start attaches a BELPurchaseHistoryLogic component, gives it
 * GetPurchaseHistoryFinish as its callback and launches the request. On success, the Init
 * coroutine creates one PurchaseHistoryItem row under grid for each record, sizes the grid at 165
 * units per row, and allows vertical scrolling only beyond two rows. A null or empty list produces
 * a single placeholder row. On failure no rows are built.
 */
using Game;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Common.View;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
    public class PurchaseHistory : MonoBehaviour
    {
        public Button backBtn;
        public Scrollbar scrollBar;
        public GameObject grid;

        // Use this for initialization
        void Start()
        {
            backBtn.onClick.AddListener(BackBtnOnClickHandler);
            // The logic is added to this page's own GameObject, so Unity destroys it together with
            // the page.
            BELPurchaseHistoryLogic logic = gameObject.AddComponent<BELPurchaseHistoryLogic>();
            logic.functionDel = GetPurchaseHistoryFinish;
            logic.launch = true;
        }

        public void GetPurchaseHistoryFinish(bool success, object obj)
        {
            // The as-cast yields null for anything other than a BELResponse, and the success path
            // dereferences it, so a successful call must pass one.
            BELResponse response = obj as BELResponse;
            if (success)
            {
                StartCoroutine(Init(response.API_INFO.player_purchase_info));
            }
        }

        public IEnumerator Init(List<PlayerPurchaseInfo> playerPurchaseList)
        {
            // Counts the rows created, numbered from 1. It stays 0 on the empty path, which keeps
            // scrolling off below.
            int index = 0;
            if (playerPurchaseList != null && playerPurchaseList.Count > 0)
            {
                foreach (PlayerPurchaseInfo item in playerPurchaseList)
                {
                    index += 1;

                    GameObject purchaseHistoryItem = GameObjectFactory.Create("Game/Main/Menu/Prefab/PurchaseHistoryItem", grid.transform);
                    // Rows are named PurchaseHistoryItem_1, PurchaseHistoryItem_2 and so on, in
                    // list order.
                    purchaseHistoryItem.name = string.Format("PurchaseHistoryItem_{0}", index.ToString());

                    PurchaseHistoryItem purchaseHistoryItemScript = purchaseHistoryItem.GetComponent<PurchaseHistoryItem>();
                    purchaseHistoryItemScript.SetData(item);

                    scrollBar.gameObject.SetActive(true);
                }

                SetGridHight(playerPurchaseList.Count);
            }
            else
            {
                GameObject purchaseHistoryItem = GameObjectFactory.Create("Game/Main/Menu/Prefab/PurchaseHistoryItem", grid.transform);
                purchaseHistoryItem.name = "PurchaseHistoryItem_null";

                PurchaseHistoryItem purchaseHistoryItemScript = purchaseHistoryItem.GetComponent<PurchaseHistoryItem>();
                purchaseHistoryItemScript.ItemIsNull(true);

                // The placeholder row reserves the height of two rows: 2 × 165 = 330.
                SetGridHight(2);

                scrollBar.gameObject.SetActive(false);
            }

            // Example: three records leave index at 3, which turns scrolling on with a grid height
            // of 495. Two records keep it off.
            if (index > 2)
            {
                grid.GetComponentInParent<ScrollRect>().vertical = true;
            }
            else
            {
                grid.GetComponentInParent<ScrollRect>().vertical = false;
            }


            // Everything above this yield runs in the same frame that StartCoroutine is called.
            yield return 1;
        }

        public void SetGridHight(int count)
        {
            RectTransform trans = grid.transform.GetComponent<RectTransform>();
            float w = trans.rect.width;
            // Keeps the current width and sets the height to 165 per row, so a count of 4 gives
            // 660.
            trans.sizeDelta = new Vector2(w, 165 * count);
        }

        void BackBtnOnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        // Update is called once per frame
        void Update()
        {

        }


        void OnDestroy()
        {
            backBtn.onClick.RemoveListener(BackBtnOnClickHandler);
        }

    }
}
