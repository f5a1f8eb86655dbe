/*
 * Gacha list page. Start plays the mypage music. It then either requests the gacha list through
 * BELGachaListGetLogic or, when haveGachaList is set, builds the grid straight from the dictionary
 * held by PlayerDataGetter. Both routes end in Init, which creates one GachaThumb per entry and
 * sizes the grid. Start also shows the player's count of item type 102, and a successful list
 * request advances the gacha tutorial if it has not ended.
 */
using Game.Api.Model.PlayerSignIn;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Scroll;
using Game.Util;
using Game.Common.GlobalData;
using Game.Tutorial;

namespace Game.Main.Gacha
{
    public class GachaTop : GridDisplay
    {

        [SerializeField]
        public Button backBtn;

        [SerializeField]
        public GameObject grid;

        [SerializeField]
        public Text ticketNum;

        /// <summary>
        /// Thumbnails created by Init; their count feeds the grid sizing.
        /// </summary>
        List<GameObject> itemList = new List<GameObject>();

        /// <summary>
        /// Cell width, passed with height to SetHorizontalContainerWidth.
        /// </summary>
        private float width = 345f;

        private float height = 420f;

        /// <summary>
        /// Must be set before Start runs in order to skip the list request and reuse the dictionary
        /// already held by PlayerDataGetter.
        /// </summary>
        [HideInInspector]
        public bool haveGachaList;

        void Start()
        {
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
            backBtn.onClick.AddListener(BackBtnClickHandler);
            if (!haveGachaList)
            {
                BELGachaListGetLogic gachaListGetFunction = gameObject.AddComponent<BELGachaListGetLogic>();
                gachaListGetFunction.functionDel = GachaListGetFinish;
                gachaListGetFunction.launch = true;
            }
            else
            {
                Dictionary<int, GachaInfo> gachaDiction = PlayerDataGetter.GetPlayerGachaInfoDictionary();
                StartCoroutine(Init(gachaDiction));
            }
            //获得代币数量
            PlayerItem playerTicketItem = BELLocalPlayerData.GetPlayerItemByType(102);
            // A missing item shows 0; otherwise the count goes through NumberThreeSprite.
            if (playerTicketItem == null)
            {
                ticketNum.text = "0";
            }
            else
            {
                ticketNum.text = NumberFormat.NumberThreeSprite(playerTicketItem.num);
            }
        }


        private void BackBtnClickHandler()
        {
            ViewStackController.GetInstance().Push("Game/Main/MyPage/Prefab/MyPage");
            ViewStackController.GetInstance().Push("Game/Main/Gacha/Prefab/GachaTop");
            ViewController.GetInstance().Back(null, true);
        }
        

        public void GachaListGetFinish(bool succeed, object obj)
        {
            // A failed request creates no thumbnails and does nothing else.
            if (succeed)
            {
                Dictionary<int, GachaInfo> gachaDiction = PlayerDataGetter.GetPlayerGachaInfoDictionary();
                StartCoroutine(Init(gachaDiction));

                if (!TutorialController.getInstance().gachaTutorialIsEnd)
                {
                    TutorialController.getInstance().ShowTutorialMain().ShowGachaTutorialNext();
                }
            }
        }

        /// <summary>
        /// All thumbnails are created during the coroutine's first step, in the dictionary's
        /// enumeration order; the coroutine then waits one frame and ends. Sizing uses 345 by 420
        /// cells, the item count and 3.
        /// </summary>
        public IEnumerator Init(Dictionary<int, GachaInfo> gachaDiction)
        {
            foreach (KeyValuePair<int, GachaInfo> entry in gachaDiction)
            {
                GameObject gachaThumb = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaThumb", grid.transform);
                GachaThumb gachaThumbScript = gachaThumb.GetComponent<GachaThumb>();
                gachaThumbScript.SetData(entry.Value);
                itemList.Add(gachaThumb);
            }
            SetHorizontalContainerWidth(grid, width, height, itemList.Count, 3);
            yield return 1;
        }

        void OnEnable()
        {
            // The header is checked for null before it is shown.
            if (SceneConstant.sceneContainer.header != null)
            {
                SceneConstant.sceneContainer.header.Show();
            }
        }


    }
}
