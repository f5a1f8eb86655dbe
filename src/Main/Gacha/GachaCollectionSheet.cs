/*
 * Builds the gacha collection screen for one gacha. Awake loads the player's gacha history.
 * SetData keeps the deck entries that belong to the current character group or to group 0, turns
 * each into a collection material marked owned or not, and sorts them by rarity id. Rarity 3 items
 * are laid out in superRareGrid here, and rarity 2 items go to the GachaCollectionSheetPart on the
 * same GameObject. Start loads the two rarity header images and hooks the back button to
 * ViewController.Back.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Game.Common.GlobalData;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Common.Scroll;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Sound;
using Game.Main.Menu;

namespace Game.Main.Gacha
{
    public class GachaCollectionSheet : GridDisplay
    {
        public GameObject superRareGrid;

        public Button backBtn;

        public Image realityRareImage;

        public Image realitySuperRareImage;

        public PlayerCharacterGroup currentPlayerCharacterGroup;

        /// <summary>
        /// Filled in Awake and only read afterwards; GetGachaCollectionMeterial scans it, so
        /// SetData relies on Awake having run first.
        /// </summary>
        private Dictionary<int, PlayerGachaHistoryInfo> playerGachaHistory;

        private GachaInfo gachaInfo;

        private List<GameObject> superRareList = new List<GameObject>();

        /// <summary>
        /// Rarity buckets filled by SetData and never cleared, so a second SetData call adds every
        /// entry again.
        /// </summary>
        private List<BELGachaCollectionMeterial> avatarMaterialRarityOne = new List<BELGachaCollectionMeterial>();
        private List<BELGachaCollectionMeterial> avatarMaterialRarityTwo = new List<BELGachaCollectionMeterial>();
        private List<BELGachaCollectionMeterial> avatarMaterialRarityThree = new List<BELGachaCollectionMeterial>();

        /// <summary>
        /// Cell width and height passed to SetHorizontalContainerWidth; GachaCollectionSheetPart
        /// uses the same 185 and 177.
        /// </summary>
        private int width = 185;
        private int height = 177;

        void Awake()
        {
            playerGachaHistory = PlayerDataGetter.GetPlayerGachaHistoryInfoList();
        }

        // Use this for initialization
        void Start()
        {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "reality_rare-l", realityRareImage);
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "reality_superrare-l", realitySuperRareImage);

            backBtn.onClick.AddListener(BackBtnClickHandler);
        }

        public void SetData(GachaInfo gachaInfo)
        {
            this.gachaInfo = gachaInfo;

            currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());

            List<MGachaDeck> gachaDeckList = MasterData.GetMGachaDeckListByGachaId(gachaInfo.id);
            foreach (var avatarMaterial in gachaDeckList)
            {
                // Group id 0 matches every character group, so such entries are shown whichever
                // group is current.
                if (avatarMaterial.m_character_group_id == currentPlayerCharacterGroup.m_character_group_id || avatarMaterial.m_character_group_id == 0)
                {
                    // Resolves the deck entry's reward to its avatar material id, then to the
                    // material master record.
                    MAvatarMaterial ma = MasterData.GetMAvatarMaterial(MasterData.GetRewardDetai(avatarMaterial.m_reward_id).m_avatar_material_id);
                    BELGachaCollectionMeterial gachaCollectionMeterial = GetGachaCollectionMeterial(ma);
                    // Rarity ids other than 1, 2 and 3 fall to default and are left out.
                    switch (gachaCollectionMeterial.avatarMaterial.m_avatar_material_rarity_id)
                    {
                        case 1:
                            avatarMaterialRarityOne.Add(gachaCollectionMeterial);
                            break;
                        case 2:
                            avatarMaterialRarityTwo.Add(gachaCollectionMeterial);
                            break;
                        case 3:
                            avatarMaterialRarityThree.Add(gachaCollectionMeterial);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Both coroutines build all their items before their first yield, so the grids are
            // filled during this call.
            StartCoroutine(SetSuperRareData(avatarMaterialRarityThree));

            // GetComponent needs a GachaCollectionSheetPart on this same GameObject.
            StartCoroutine(gameObject.GetComponent<GachaCollectionSheetPart>().SetRareData(avatarMaterialRarityTwo));
        }

        /// <summary>
        /// ガチャ素材を取得します
        /// </summary>
        /// <param name="avatarMaterial">アバターマテリアル</param>
        public BELGachaCollectionMeterial GetGachaCollectionMeterial(MAvatarMaterial avatarMaterial)
        {
            BELGachaCollectionMeterial gachaCollectionMeterial = new BELGachaCollectionMeterial();

            gachaCollectionMeterial.avatarMaterial = avatarMaterial;
            gachaCollectionMeterial.avatarMaterialImage = MasterData.GetMAvatarMaterialImage(avatarMaterial.id);
            gachaCollectionMeterial.id = avatarMaterial.id;
            // Any nonzero bonus scenario id marks the item as a bonus, which the detail popup uses
            // to show its head image.
            gachaCollectionMeterial.isBonus = avatarMaterial.m_bonus_scenario_id == 0? false :true;

            // Linear scan over all history entries that returns at the first one whose avatar
            // material id matches; with no match the item is unowned.
            foreach (var info in playerGachaHistory)
            {
                PlayerGachaHistoryInfo playerGachaHistory = info.Value;

                if (playerGachaHistory.m_avatar_material_id == avatarMaterial.id)
                {
                    gachaCollectionMeterial.isOwn = true;
                    return gachaCollectionMeterial;
                }
            }
            gachaCollectionMeterial.isOwn = false;
            return gachaCollectionMeterial;
        }

        /// <summary>
        /// 演出データを設定する
        /// </summary>
        /// <param name="gachaCollectionMaterialList"></param>
        public IEnumerator SetSuperRareData(List<BELGachaCollectionMeterial> gachaCollectionMaterialList)
        {
			foreach (var item in gachaCollectionMaterialList)
            {
                GameObject superRareItem = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaCollectionSheetItem", superRareGrid.transform);
                // Appends the material id to the instance name so each cell can be told apart; for
                // example, id 42 adds 42.
                superRareItem.name += item.id.ToString();
                GachaCollectionSheetItem superRareItemScript = superRareItem.GetComponent<GachaCollectionSheetItem>();
                // isSuperRare must be set before SetData, which reads it to pick the SR frame.
                superRareItemScript.isSuperRare = true;
                superRareItemScript.SetData(item);

                superRareList.Add(superRareItem);
            }

            SetHorizontalContainerWidth(superRareGrid, width, height, superRareList.Count, 5);

			yield return 1;
        }

		void BackBtnClickHandler()
		{
            ViewController.GetInstance().Back();
		}
    }
}
