/*
 * Builds the avatar material entries for an event check point and shows them as thumbnails. Start
 * pairs each scenario check-point material with its master material and shop entry, marks it owned
 * when the player holds at least one item of it, then starts ShowAvatarItem. That coroutine
 * creates thumbnails in the coin or free container, marks those the current event character wears,
 * and one frame later plays a mission animation if the static isNeedShowAnim flag is set.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Events.Avatar;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Game.Events.StoryPage
{
	public class EventAvatarCheckPoint : MonoBehaviour
	{
		/// <summary> コイン容器 </summary>
		public GameObject coinContainer;

		/// <summary> 無料容器 </summary>
		public GameObject freeContainer;

		public Text messageText;

		/// <summary> 衣装素材リスト </summary>
		private List<MEventsCheckPointKeyMaterial> checkPointMaterialList;

		/// <summary> 衣装素材リスト(BEL) </summary>
		private List<BELAvatarCheckMaterial> avatarCheckMaterialList = new List<BELAvatarCheckMaterial>();

		/// <summary>
		/// Static and shared by every instance; ShowAvatarItem clears it after starting the
		/// animation, so one setting of the flag plays it once.
		/// </summary>
		public static bool isNeedShowAnim = false;

		private void Start()
		{
			EventInstance.GetInstance().CreateBgSprite(transform);

			Dictionary<int, PlayerItem> playerItems = PlayerDataGetter.GetPlayerItemDictionary();

            checkPointMaterialList = Game.Scenario.ScenarioData.ScenarioEventsCheckPoint.m_check_point_key_material_list;

            foreach (MEventsCheckPointKeyMaterial item in checkPointMaterialList)
			{
				MAvatarMaterial avatarMaterial = Game.Common.GlobalData.MasterData.GetMAvatarMaterial(item.m_avatar_material_id);

				MItemShop itemShop = Game.Common.GlobalData.MasterData.GetMItemShopByAvatarMaterialId(item.m_avatar_material_id);

				BELAvatarCheckMaterial avatarCheckMaterial = new BELAvatarCheckMaterial();
				avatarCheckMaterial.avatarMaterialId = item.m_avatar_material_id;
				avatarCheckMaterial.eventCheckPointMaterial = item;
				avatarCheckMaterial.avatarMaterial = avatarMaterial;
				avatarCheckMaterial.mItemShop = itemShop;
				avatarCheckMaterial.isOwn = false;
				foreach (KeyValuePair<int, PlayerItem> pair in playerItems)
				{
					PlayerItem playerItem = pair.Value;
					// Zero material ids never match, and a held count of zero does not count as
					// owned; the first match ends the search.
					if (playerItem.m_avatar_material_id != 0 && playerItem.m_avatar_material_id == item.m_avatar_material_id && playerItem.num > 0)
					{
						avatarCheckMaterial.isOwn = true;
						break;
					}
				}
				avatarCheckMaterialList.Add(avatarCheckMaterial);
			}
			StartCoroutine(ShowAvatarItem());
		}

		private IEnumerator ShowAvatarItem()
		{
			EventCharacter eventCharacter = EventInstance.GetInstance().GetCurrentEventCharacter();

			int count = 0;
			foreach (BELAvatarCheckMaterial avatarCheck in avatarCheckMaterialList)
			{
				bool currentWear = false;

				// Only the first two entries get thumbnails; with four materials, the third and
				// fourth are skipped.
				if (count >= 2)
				{
					break;
				}

				// Counts as worn when the material is the character's body, making or face
				// material.
				if (eventCharacter.body_m_avatar_material_id == avatarCheck.avatarMaterialId ||
					eventCharacter.making_m_avatar_material_id == avatarCheck.avatarMaterialId ||
					eventCharacter.face_m_avatar_material_id == avatarCheck.avatarMaterialId)
				{
					currentWear = true;
				}

				// A nonzero coin price puts the thumbnail in the coin container, and a price of 0
				// puts it in the free one.
				if (avatarCheck.mItemShop.coin_price != 0)
				{
					GameObject avatarCheckThumb = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/AvatarCheckMaterialThumb", coinContainer.transform);

					Game.Main.StoryPage.AvatarCheckMaterialThumb avatarCheckThumbScript = avatarCheckThumb.GetComponent<Game.Main.StoryPage.AvatarCheckMaterialThumb>();

					avatarCheckThumbScript.SetData(avatarCheck, false);

					ActiveWearIcon(avatarCheckThumbScript, currentWear);
				}
				else
				{
					GameObject avatarCheckThumb = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/AvatarCheckMaterialThumb", freeContainer.transform);

					Game.Main.StoryPage.AvatarCheckMaterialThumb avatarCheckThumbScript = avatarCheckThumb.GetComponent<Game.Main.StoryPage.AvatarCheckMaterialThumb>();

					avatarCheckThumbScript.SetData(avatarCheck, false);

					ActiveWearIcon(avatarCheckThumbScript, currentWear);
				}
				count++;
			}

			// Waits one frame after the thumbnails are created before the animation check.
			yield return 1;

			if (isNeedShowAnim)
			{

				StartCoroutine(ShowAnim());
				isNeedShowAnim = false;
			}
		}

		private void ActiveWearIcon(Game.Main.StoryPage.AvatarCheckMaterialThumb thumb, bool isWear)
		{
			thumb.iconWear.gameObject.SetActive(isWear);
		}

		private IEnumerator ShowAnim()
		{
			// The effect is created 0.2 seconds after ShowAnim starts, under the scene's animation
			// effect container.
			yield return new WaitForSeconds(0.2f);
			GameObjectFactory.Create("Game/Common/Prefab/MissionAnim", Game.Common.Scene.SceneConstant.animeEffectContainer.transform);
		}
	}
}
