/*
 * Builds the avatar check-point page. Start plays the page BGM and may open the tutorial. It then
 * turns each key material of ScenarioCheckPoint into a BELAvatarCheckMaterial, working out
 * ownership from the player's items. The ShowAvatarItem coroutine fills the two AvatarMissionItem
 * slots and, one frame later, plays the mission animation if the static isNeedShowAnim flag is
 * set.
 */
namespace Game.Main.StoryPage {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Common.Factory;
	using Common.Scene;
	using Common.Assetbundle;
	using UnityEngine.UI;
	using Common.MasterEntities;
	using Common.GlobalData;
	using Api.Model.PlayerSignIn;
	using Common.Data;
	using Api.Model;
	using static Scenario.ScenarioData;
	using Tutorial;
	using Common.Sound;
	using Events.Avatar;

	public class AvatarCheckPoint : MonoBehaviour {
		[SerializeField]
		public AvatarMissionItem coinContainer;
		[SerializeField]
		public AvatarMissionItem freeContainer;

		/// <summary>
		/// Only the first two built entries are shown, so the key material list must hold at least
		/// two or the indexing throws.
		/// </summary>
		private const int ShowAvatarItemNum = 2;
		private List<Common.Api.Model.MCheckPointKeyMaterial> checkPointMaterialList;
		private List<Common.Api.Model.BELAvatarCheckMaterial> avatarCheckMaterialList = new List<Common.Api.Model.BELAvatarCheckMaterial>();

		/// <summary>
		/// Static, so it can be set before this page exists; ShowAvatarItem consumes it and clears
		/// it.
		/// </summary>
		public static bool isNeedShowAnim = false;

		private void Start() {
			SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
			if(!TutorialController.getInstance().scenarioTutorialIsEnd) {
				TutorialController.getInstance().ShowTutorialMain().ShowAvatarCheckPointTutorial();
			}

			var dic = Common.Data.PlayerDataGetter.GetPlayerItemDictionary();
			checkPointMaterialList = ScenarioCheckPoint.m_check_point_key_material_list;
			foreach(var cp in checkPointMaterialList) {
				var avatarMaterial = Common.GlobalData.MasterData.GetMAvatarMaterial(cp.m_avatar_material_id);
				var mItemShop = Common.GlobalData.MasterData.GetMItemShopByAvatarMaterialId(cp.m_avatar_material_id);

				var avatarCheckMaterial = new Common.Api.Model.BELAvatarCheckMaterial();
				avatarCheckMaterial.avatarMaterialId = cp.m_avatar_material_id;
				avatarCheckMaterial.checkPointKeyMaterial = cp;
				avatarCheckMaterial.avatarMaterial = avatarMaterial;
				avatarCheckMaterial.mItemShop = mItemShop;
				avatarCheckMaterial.isOwn = false;
				foreach(var pair in dic) {
					var item = pair.Value;
					// A material counts as owned when some player item has the same nonzero
					// material id and num above 0. A zero id never matches, even if cp's id is
					// also 0.
					if(item.m_avatar_material_id != 0 && item.m_avatar_material_id == cp.m_avatar_material_id && item.num > 0) {
						avatarCheckMaterial.isOwn = true;
						break;
					}
				}
				avatarCheckMaterialList.Add(avatarCheckMaterial);
			}
			StartCoroutine(ShowAvatarItem());
		}

		private IEnumerator ShowAnim() {

			// Waits 0.2 seconds before spawning the MissionAnim prefab in the effect container.
			yield return new WaitForSeconds(0.2f);

			var eff = GameObjectFactory.Create("Game/Common/Prefab/MissionAnim", SceneConstant.animeEffectContainer.transform);
		}

		private IEnumerator ShowAvatarItem() {
			var currentPlayerCharacterGroup = Common.Api.Model.BELLocalPlayerData.GetCurrentPlayerCharacterGroup(Common.Data.PlayerDataGetter.GetPlayerCharacterGroupDictionary());
			for(int i = 0; i < ShowAvatarItemNum; i++) {
				var avatarCheck = avatarCheckMaterialList[i];
				bool currentWear = false;
				// The worn-item list is fetched again for each slot. currentWear becomes true when
				// any worn item has this material's id.
				List<PlayerItem> useingPlayerAvatarList = Common.Data.PlayerDataGetter.GetUsingPlayerAvatarItem();
				foreach(var item in useingPlayerAvatarList) {
					if(item.m_avatar_material_id == avatarCheck.avatarMaterialId) {
						currentWear = true;
						break;
					}
				}
				// The slot depends only on money_price: an entry with money_price 0 fills
				// coinContainer and any other fills freeContainer. If both entries take the same
				// branch, the second SetData lands on the same item.
				if(avatarCheck.mItemShop.money_price == 0) {
					coinContainer.SetData(avatarCheck, currentWear);
				} else {
					freeContainer.SetData(avatarCheck, currentWear);
				}

			}
			// Yielding waits one frame before the optional animation starts.
			yield return 1;
			if(isNeedShowAnim) {
				StartCoroutine(ShowAnim());
				isNeedShowAnim = false;
			}
		}

		void OnEnable() {
			if(SceneConstant.sceneContainer.header != null) {
				SceneConstant.sceneContainer.header.Show();
			}
		}
	}
}
