/*
 * Shows the detail dialog for one character secret. SetData fills the header texts and the lock
 * overlay from the MCharacterSecretInfo, then instantiates one bottom panel prefab under
 * bottomContainer. A nonzero fan_num selects the fan/favor panel. Otherwise the player's items and
 * the current character group choose among three panels: the avatar is worn, owned but not worn,
 * or not owned. Each child panel gets callbacks into this dialog: close it, play the unlock
 * animation, or, after a purchase, clear bottomContainer and run SetData again. Closing destroys
 * the dialog's GameObject, and OnDestroy removes the close listener that Start added.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Main.Gacha;
using Game.Scenario;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.StoryPage
{
	/// <summary>
	/// 隠しスレット詳细ダイアログ
	/// </summary>
	public partial class SecretDetailDlg : MonoBehaviour
	{
		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public Button closeBtn;

		#region アイドル親愛度
		/// <summary>
		/// 「隠りスレット」の詳細//隠しスレット
		/// </summary>
		public Text titleValue;

		/// <summary>
		/// 隠しスレットタイトル
		/// </summary>
		public Text secretTitle;

		/// <summary>
		/// 隠しスレットイメージ
		/// </summary>
		public Image secretImage;

		/// <summary>
		/// ロックボタン
		/// </summary>
		public GameObject locked;

		/// <summary>
		/// 鍵のイメージ
		/// </summary>
		public Image lockIcon;

		/// <summary>
		/// 隠しスレットの説明
		/// </summary>
		public Text secretDescription;
		#endregion

		#region
		/// <summary>
		/// 隠しスレット基本情報
		/// </summary>
		private MCharacterSecretInfo characterSecretInfo;
		#endregion

		/// <summary>
		/// 隠しスレットを読むタイプ
		/// </summary>
		public delegate void OpenSecretDelegate(MCharacterSecretInfo characterSecretInfo);

		/// <summary>
		/// Called by RefreshItem with the stored secret; if it is null, RefreshItem does nothing.
		/// </summary>
		public OpenSecretDelegate openSecret;

		/// <summary>
		/// 下の大きいコンテナ
		/// </summary>
		public GameObject bottomContainer;

		private void Start()
		{
			// Added once here rather than in SetData, because SetData runs again on every
			// RefreshData.
			this.closeBtn.onClick.AddListener(this.CloseBtnClickHandler);
		}


		public void SetData(MCharacterSecretInfo characterSecretInfo)
		{
			// Stored so RefreshItem can hand the same secret to openSecret.
			this.characterSecretInfo = characterSecretInfo;

			MCharacter mcharacter = MasterData.GetMcharacter(characterSecretInfo.m_character_id);
			titleValue.text = string.Format(LanguageJP.STORYPAGE_SECRETTHUMB_DETAIL_TITLE, mcharacter.name);
			secretTitle.text = characterSecretInfo.title;
			// The lock overlay is shown only while has_read is 0; any other value hides it.
			this.locked.SetActive(characterSecretInfo.has_read == 0 ? true : false);
			secretDescription.text = characterSecretInfo.description;
			// アイドル平愛度隠りスレット解放
			if (characterSecretInfo.fan_num != 0)
			{
				// When fan_num is nonzero this is the only panel created, and the avatar ownership
				// checks below are skipped.
				GameObject fanFavorSecret = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/SecretDetail_FanFavorSecret", this.bottomContainer.transform);
				SecretDetailFanFavorSecret secretFanFavorSecretDetail = fanFavorSecret.GetComponent<SecretDetailFanFavorSecret>();
				secretFanFavorSecretDetail.SetData(characterSecretInfo);
				// Closing from the child destroys this dialog, and with it the child panel under
				// bottomContainer.
				secretFanFavorSecretDetail.closeParentClickHandler = this.CloseBtnClickHandler;
				secretFanFavorSecretDetail.showAnima = this.PlayOpenLockAnima;
			}
			else
			{
				#region アバター解放条件
				// An avatar counts as owned when some item has the secret's material id, the id is
				// nonzero, and num is above zero; an item with id 0 never matches.
				Dictionary<int, PlayerItem> playerItemDictionary = PlayerDataGetter.GetPlayerItemDictionary();
				bool avatarbageSecret = false;
				foreach (KeyValuePair<int, PlayerItem> pair in playerItemDictionary)
				{
					PlayerItem item = pair.Value;
					if (item.m_avatar_material_id != 0 && item.m_avatar_material_id == characterSecretInfo.m_avatar_material_id && item.num > 0)
					{
						avatarbageSecret = true;
						break;
					}
				}

				bool isWear = false;
				if (avatarbageSecret)
				{
					// Wear is checked only for owned avatars, against the character entry in the
					// current group that has the secret's character id.
					PlayerCharacterGroup currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
					foreach (PlayerCharacter playerCharacter in currentPlayerCharacterGroup.player_character_list)
					{
						if (characterSecretInfo.m_character_id == playerCharacter.m_character_id)
						{
							// A match in any one of the body, making or face slots counts as worn.
							if (playerCharacter.body_m_avatar_material_id == characterSecretInfo.m_avatar_material_id
								|| playerCharacter.making_m_avatar_material_id == characterSecretInfo.m_avatar_material_id
								|| playerCharacter.face_m_avatar_material_id == characterSecretInfo.m_avatar_material_id)
							{
								isWear = true;
							}

							// Stops at the first entry for this character, whether or not it wears
							// the material.
							break;
						}
					}
				}
				#endregion

				// Worn is tested before owned; isWear can only be true when avatarbageSecret is
				// true, so the three branches do not overlap.
				if (isWear)
				{
					GameObject avatarCleared = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/SecretDetail_AvatarCleard",
						this.bottomContainer.transform);
					SecretDetailAvatarCleard secretDetailAvatarCleard = avatarCleared.GetComponent<SecretDetailAvatarCleard>();
					secretDetailAvatarCleard.SetData(characterSecretInfo);
					secretDetailAvatarCleard.showAnima = this.PlayOpenLockAnima;
				}
				else if (avatarbageSecret)
				{
					// Owned but not worn: this child can only close the dialog.
					GameObject noWearAvatarSecret = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/SecretDetail_NoWearAvatarSecret",
						this.bottomContainer.transform);
					SecretDetailNoWearAvatarSecret secretDetailNoWearAvatarSecret = noWearAvatarSecret.GetComponent<SecretDetailNoWearAvatarSecret>();
					secretDetailNoWearAvatarSecret.SetData(characterSecretInfo);
					secretDetailNoWearAvatarSecret.closeParentClickHandler = this.CloseBtnClickHandler;
				}
				else
				{
					// Not owned: after a purchase the child calls RefreshData, which runs the
					// ownership check above again.
					GameObject noAvatarSecret = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/SecretDetail_NoAvatarSecret",
						this.bottomContainer.transform);
					SecretDetailNoAvatarSecret secretDetailNoAvatarSecret = noAvatarSecret.GetComponent<SecretDetailNoAvatarSecret>();
					secretDetailNoAvatarSecret.SetData(characterSecretInfo);
					secretDetailNoAvatarSecret.RefreshParent = new SecretDetailNoAvatarSecret.RefreshParentHandler(this.RefreshData);
				}
			}			
		}

		/// <summary>
		/// 下の大きいコンテナを全部削除して
		/// </summary>
		/// <param name="characterSecretInfo"></param>
		private void RefreshData(MCharacterSecretInfo characterSecretInfo)
		{
			// Counts down from childCount to 1 and destroys child i-1; with one child, i=1
			// destroys index 0. Unity's Destroy takes effect at the end of the frame, so the old
			// panel still exists while SetData adds the new one.
			for (int i = this.bottomContainer.transform.childCount; i > 0; i--)
			{
				Destroy(this.bottomContainer.transform.GetChild(i - 1).gameObject);
			}

			// Rebuilds with the same secret, so the header and panel choice are recomputed from
			// current player data.
			this.SetData(characterSecretInfo);
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void RefreshItem()
		{
			// openSecret is optional; without it nothing happens.
			if (this.openSecret != null)
			{
				openSecret(characterSecretInfo);
			}
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		private void CloseBtnClickHandler()
		{
			// Destroying the dialog also destroys its child panels, so their OnDestroy cleanup
			// runs too.
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			// Pairs with the listener added in Start.
			this.closeBtn.onClick.RemoveListener(this.CloseBtnClickHandler);
		}

	}
}
