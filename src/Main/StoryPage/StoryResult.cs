/*
 * Shows the story result for one character. Start reads the current character group and the favor
 * gain, then SetData picks the character whose favor changed since the group given to
 * SetBeforePlayerCharacterGroup. SetData loads that character's heart, name and face sprites and
 * writes its favor percentage. SetBeforePlayerCharacterGroup and canShowHeartEffect must be set
 * before Start, because SetData reads both before its first yield. The OK button runs
 * checkTypeOfCheckpoint if it is set, otherwise it opens the ticket check view.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.ConstDef;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game.Main.StoryPage{
	public class StoryResult : MonoBehaviour{

		public delegate void CheckTypeOfCheckpoint();
		/// <summary>
		/// 確認ボタン
		/// </summary>
		public Button okButton;
		/// <summary>
		/// ハートアニメーション
		/// </summary>
		public Image charaFavorHeart;
		/// <summary>
		/// キャラクター特別度の数値
		/// </summary>
		public Text charaFavorValue;
		/// <summary>
		/// キャラクター特別度の数値の背景
		/// </summary>
		public Text charaFavorValueBg;
		/// <summary>
		/// キャラクター名
		/// </summary>
		public Image charaName;
		/// <summary>
		/// キャラクター画像
		/// </summary>
		public Image faceImage;
		/// <summary>
		/// 好感度アップの表示
		/// </summary>
		public Text upFavorText;

		/// <summary>
		/// Group from before the story. While this is null, no character counts as changed, so the
		/// selected character is shown.
		/// </summary>
		private PlayerCharacterGroup beforePlayerCharacterGroup;

		private PlayerCharacterGroup currentPlayerCharacterGroup;

		private MCharacter mCharacter;

		private int favorUpPoint;

		private Vector3 heartScale;

		/// <summary>
		/// 代理を使用する時と使用する時のチェックポイントを保存します
		/// </summary>
		public CheckTypeOfCheckpoint checkTypeOfCheckpoint;

		[HideInInspector]
		public bool canShowHeartEffect;

		private void Start () {
			okButton.onClick.AddListener (ButtonOnClickHandler);

			currentPlayerCharacterGroup = PlayerDataGetter.GetCurrentPlayerCharacterGroup();

			favorUpPoint = PlayerSenceData.favorUpPoint;
			StartCoroutine (SetData());
			upFavorText.text = string.Format (LanguageJP.STORY_FAVOR_UP_TEXT, favorUpPoint);
		}

		private IEnumerator SetData(){

			PlayerCharacter favorUpCharacter = currentPlayerCharacterGroup.SelectedPlayerCharacter ();
			// The loop does not break, so if several characters changed, the last one in list
			// order wins.
			foreach(PlayerCharacter playerCharacter in currentPlayerCharacterGroup.player_character_list)
			{
				if(FavorChangePlayerIndex(playerCharacter) == 0)
				{
					favorUpCharacter = playerCharacter;
				}
			}

			mCharacter = favorUpCharacter.MCharacter;

			// A favor of zero or less hides the heart instead of loading a tier sprite.
			if(favorUpCharacter.favor_point > 0)
			{
				float charaALevel = GetPointLevel (favorUpCharacter.favor_point);

				// For example, favor_point 57 gives level 60f, so the sprite name is "heart_60".
				string charaFavorImageName = "heart_" + charaALevel.ToString ();

				this.gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (AssetBundleName.Common.ToString (), charaFavorImageName, charaFavorHeart);
			}
			else{
				charaFavorHeart.gameObject.SetActive (false);
			}

			string charaNameImageName = "status_" + mCharacter.image_resource_name;

			this.gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (AssetBundleName.Character.ToString (), charaNameImageName, charaName);

			charaName.SetNativeSize ();

			string aFaceImageName = GetFaceImage();
			charaFavorValue.text = favorUpCharacter.favor_point + "%";
			charaFavorValueBg.text = favorUpCharacter.favor_point + "%";
			// The suffix from GetFaceImage is empty for a small gain, which gives "resule_" + name
			// + "_img".
			string statusImageName = "resule_" + mCharacter.image_resource_name + aFaceImageName + "_img";

			this.gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (AssetBundleName.Character.ToString (), statusImageName, faceImage);
			faceImage.gameObject.SetActive(true);

			// This is read only once, during Start, so setting it later has no effect here.
			if(canShowHeartEffect)
			{
				ShowHeartEffect ();
			}

			yield return 1;
		}

		public void SetBeforePlayerCharacterGroup(PlayerCharacterGroup characterGroup)
		{
			beforePlayerCharacterGroup = characterGroup;
		}

		/// <summary>
		/// Returns 0 when an entry in the before group has the same id but a different favor_point.
		/// Returns 1 when the character is unchanged or absent, and -1 when there is no before
		/// group.
		/// </summary>
		private int FavorChangePlayerIndex(PlayerCharacter playerCharacter)
		{
			if (beforePlayerCharacterGroup != null) {
				
				foreach (PlayerCharacter tmpPlayerCharacter in beforePlayerCharacterGroup.player_character_list)
				{
					if(tmpPlayerCharacter.id == playerCharacter.id && tmpPlayerCharacter.favor_point != playerCharacter.favor_point)
						return 0;
				}
				return 1;
			}
			return -1;
		}

		public void ShowHeartEffect()
		{
			heartScale = charaFavorHeart.transform.localScale;
			charaFavorHeart.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			// Starts at 0.7 and grows to 1.3 over 0.5s after a 0.5s delay, with z tweened to 0.
			// ComeBackScale then restores the scale saved above.
			charaFavorHeart.transform.DOScale (new Vector3 (1.3f, 1.3f, 0f), 0.5f).SetDelay(0.5f).SetLoops (1).OnComplete (ComeBackScale);
		}

		private void ComeBackScale()
		{
			charaFavorHeart.transform.localScale = heartScale;
		}
			
		/// <summary>
		/// Rounds up to the ceiling of the point's tier, so 21–40 gives 40, 81–95 gives 95 and
		/// anything above 95 gives 100.
		/// </summary>
		private float GetPointLevel(int point)
		{
			if (point <= 20) {
				return 20f;	
			}
			if (point <= 40) {
				return 40f;	
			}
			if (point <= 60) {
				return 60f;	
			}
			if (point <= 80) {
				return 80f;	
			}
			if (point <= 95) {
				return 95f;	
			}
			return 100f;
		}

		/// <summary>
		/// A gain at or above the large boundary gives "_LARGE", at or below the small boundary
		/// gives an empty suffix, and anything between gives "_MIDDLE". The large check comes
		/// first, so it wins if the two ranges overlap.
		/// </summary>
		private string GetFaceImage ()
		{
			if (favorUpPoint >= Constants.FAVOR_POINT_OVER_LARGE_BOUNDARY ) {
				return "_LARGE";
			}

			if (favorUpPoint <= Constants.FAVOR_POINT_UNDER_SMALL_BOUNDARY ) {
				return string.Empty;
			}
			return "_MIDDLE";
		}

		/// <summary>
		/// Removes the click listener that Start added.
		/// </summary>
		private void Destroy () {
			okButton.onClick.RemoveListener (ButtonOnClickHandler);
		}

		private void ButtonOnClickHandler () {
			if (checkTypeOfCheckpoint != null)
			{
				checkTypeOfCheckpoint ();
			}
			else
			{
				StackViewFactory.Create ("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer, true);
			}
		}

		/// <summary>
		/// Hides the shared header each time this object is enabled.
		/// </summary>
		void OnEnable () {
			SceneConstant.sceneContainer.header.Hide ();
		}

	}
}
