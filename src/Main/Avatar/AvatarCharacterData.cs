/*
 * Static helpers for the avatar change screen. They read the first character of a player's
 * character group, decide whether edited avatar or character data differ from the originals,
 * resolve image resource names from master data and read the save capacity. Each IsChange overload
 * compares original and current values and, as a side effect, enables or disables the save and
 * reset buttons together. Callers can therefore run it after every edit and use the returned flag.
 * The class holds no state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using Game.Common.MasterEntities;
using Game.Common.Data;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Sound;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Avatar
{
	/// <summary>
	/// アバター変更データ
	/// </summary>
	public class AvatarCharacterData
	{
		public AvatarCharacterData()
		{

		}
		/// <summary>
		/// Returns the first entry of the group's list, which is the left character; an empty list
		/// makes the index fail.
		/// </summary>
		public static BELPlayerCharacter GetPlayerCharacter(BELPlayerCharacterGroup currentCharacterGroup)
		{
			BELPlayerCharacter chara = null;
			BELPlayerCharacter temp = currentCharacterGroup.playerCharacterList[0];

			//コンテキストの最初のオブジェクトが左となっております
			chara = currentCharacterGroup.playerCharacterList[0];

			return chara;
		}
		/// <summary>
		/// True only when the first (left) character's id equals the group's selected character id.
		/// </summary>
		public static bool FirstCharacterIsLeft(BELPlayerCharacterGroup currentCharacterGroup)
		{
			BELPlayerCharacter temp = currentCharacterGroup.playerCharacterList[0];
			//選択されたキャラクターIDが左かどうかの判断
			if (temp.character.id == currentCharacterGroup.selected_m_character_id)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// ボタンの有効状態を変更
		/// </summary>
		/// <param name="active"></param>
		/// <param name="saveBtn"></param>
		/// <param name="resetBtn"></param>
		static void ModifyButtonActive(bool active, Button saveBtn, Button resetBtn)
		{
			// Each button's enabled flag and its overlay child are set to opposite states, so a
			// disabled button shows its grey-out object; the child lookup by name fails if that
			// child is missing.
			saveBtn.GetComponent<Button>().enabled = active;
			saveBtn.transform.Find("Savedisable").gameObject.SetActive(!active);

			resetBtn.GetComponent<Button>().enabled = active;
			resetBtn.transform.Find("Resetdisable").gameObject.SetActive(!active);
		}
		/// <summary>
		/// 値を変更するかどうかの判断
		/// </summary>
		/// <param name="originAva"></param>
		/// <param name="Ava"></param>
		/// <param name="originChara"></param>
		/// <param name="Chara"></param>
		/// <param name="saveBtn"></param>
		/// <param name="resetBtn"></param>
		/// <returns></returns>
		public static bool IsChange(AvatarData originAva, AvatarData Ava, PlayerCharacter originChara, PlayerCharacter Chara, Button saveBtn, Button resetBtn)
		{
			// The data counts as unchanged only if both the material sets and the character ids
			// match; any difference returns true and enables both buttons.
			bool isNotChange = IsEqual(originAva, Ava) && IsEqual(originChara, Chara);
			bool active = !isNotChange;
			ModifyButtonActive(active, saveBtn, resetBtn);
			return active;
		}
		public static bool IsChange(BELPlayerCharacterGroup originCurrentCharacterGroup, BELPlayerCharacterGroup currentCharacterGroup, Button saveBtn, Button resetBtn)
		{

			// Compares the two groups through ReflectUtils rather than field by field in this
			// class; whatever it reports as unequal counts as a change.
			bool isNotChange = Game.Util.ReflectUtils.isEqual(originCurrentCharacterGroup, currentCharacterGroup);
			bool active = !isNotChange;
			ModifyButtonActive(active, saveBtn, resetBtn);
			return active;
		}

		public static bool IsChange(BELEventPlayerCharacter originPlayerCharacter, BELEventPlayerCharacter currentPlayerCharacter, Button saveBtn, Button resetBtn)
		{
			bool isNotChange = Game.Util.ReflectUtils.isEqual(originPlayerCharacter, currentPlayerCharacter);
			bool active = !isNotChange;
			ModifyButtonActive(active, saveBtn, resetBtn);
			return active;
		}
		/// <summary>
		/// 保存スペース設定
		/// </summary>
		/// <returns></returns>
		public static int PackageSpace()
		{
			// The save capacity comes straight from the player's stored avatar possession number.
			return BELLocalPlayerData.GetPlayerAvatarPossessionNum();
		}
		/// <summary>
		/// 右側べキャラID設定
		/// </summary>
		/// <param name="m_character_group_id"></param>
		/// <param name="left_character_id"></param>
		/// <returns></returns>
		public static int GetRightCharacterId(int m_character_group_id, int left_character_id)
		{
			// Plain subtraction, so the group id is treated as the sum of its two character ids,
			// e.g. group 30 with left 12 gives right 18.
			return m_character_group_id - left_character_id;
		}

		/// <summary>
		/// 親キャラクターの判断
		/// </summary>
		/// <param name="currentCharacterGroup"></param>
		/// <returns></returns>
		public static bool IsLeftTop(BELPlayerCharacterGroup currentCharacterGroup)
		{
			return true;
		}
		/// <summary>
		/// 装備イメージ名取得
		/// </summary>
		/// <param name="serialNum"></param>
		/// <param name="currentCharacterGroup"></param>
		/// <param name="eventCharacter"></param>
		/// <returns></returns>
		public static string GetEquipmentResourceName(int serialNum, BELPlayerCharacterGroup currentCharacterGroup = null, BELEventPlayerCharacter eventCharacter = null)
		{
			// With a group, the first character whose body, face or make serial number matches
			// supplies the master character's image name, and no match returns null. Without a
			// group the event character is used and must not be null.
			if (currentCharacterGroup != null)
			{
				foreach (BELPlayerCharacter character in currentCharacterGroup.playerCharacterList)
				{
					if (character.bodySerialNum == serialNum || character.faceSerialNum == serialNum || character.makeSerialNum == serialNum)
					{
						return GlobalData.MasterData.GetMcharacter(character.character.id).image_resource_name;
					}
				}
			}
			else
			{
				return GlobalData.MasterData.GetMEventCharacter(eventCharacter.eventCharacter.id).image_resource_name;
			}
			return null;
		}

		/// <summary>
		/// 画像リソース名取得
		/// </summary>
		/// <param name="character">Character.</param>
		/// <param name="avatarImages">Avatar images.</param>
		public static string GetImageName(int character, List<MAvatarMaterialImage> avatarImages)
		{
			var name = string.Empty;
			MAvatarMaterial mAvatarMaterial = null;
			// The first image whose character id matches wins; an empty list or no match returns
			// an empty string.
			if (avatarImages.Count > 0)
			{
				//アバター取得
				mAvatarMaterial = GlobalData.MasterData.GetMAvatarMaterial(avatarImages[0].m_avatar_material_id);
				foreach (var avatarImage in avatarImages)
				{
					if (avatarImage.m_character_id == character)
					{
						name = avatarImage.image_resource_name;
						break;
					}
				}
			}
			return name;
		}
		/// <summary>
		/// 判断能否一致
		/// </summary>
		/// <returns><c>true</c>, if equal was ised, <c>false</c> otherwise.</returns>
		/// <param name="a">比較元</param>
		/// <param name="b">比較先</param>
		public static bool IsEqual(AvatarData a, AvatarData b)
		{
			//　個数判断
			if (a.avatarMaterialDictionary.Count != b.avatarMaterialDictionary.Count)
			{
				return false;
			}

			//　一つずつ判定
			foreach (KeyValuePair<int, MAvatarMaterial> pair in a.avatarMaterialDictionary)
			{
				//　存在するかどうか
				if (!b.avatarMaterialDictionary.ContainsKey(pair.Key))
				{
					// Equal counts plus every key of a being present in b mean both dictionaries
					// hold the same keys. Values are compared by material id only, e.g. {1: id 40}
					// and {1: id 41} differ, while two distinct objects with id 40 match.
					return false;
				}

				//　ID一致判定
				if (b.avatarMaterialDictionary[pair.Key].id != pair.Value.id)
				{
					return false;
				}
			}

			//　何もなければ一致
			return true;
		}

		/// <summary>
		/// 判断能否一致
		/// </summary>
		/// <param name="a">比較元</param>
		/// <param name="b">比較先</param>
		public static bool IsEqual(PlayerCharacter a, PlayerCharacter b)
		{
			//　ID一致判定
			return a.id == b.id;
		}
	}
}
