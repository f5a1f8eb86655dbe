/*
 * Fills one thumbnail of the secret list from an MCharacterSecretInfo: lock overlay, new badge,
 * small character icon, name image and description. Clicking it opens a SecretDetailDlg under the
 * UI container. The first click records the id as seen through SecretScenario.AddNewSecretId. It
 * also hands the dialog OpenSecret, so the lock can be refreshed after the secret is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Data;
using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;

namespace Game.Main.StoryPage {
	/// <summary>
	/// それぞれの秘密シナリオのサムネビュースクリプト
	/// </summary>
	public class SecretScenarioThumb : MonoBehaviour {

		/// <summary>
		/// ロックオブジェクト
		/// </summary>
		public GameObject locked;

		///キャラクタージャンル画像オブジェクト
		public GameObject secretImageInfo;

		/// <summary>
		/// ニューアイコン画像
		/// </summary>
		public Image newIcon;

		/// <summary>
		/// キャラクター画像
		/// </summary>
		public Image characterHeadIcon;

		/// <summary>
		/// キャラクター名前画像
		/// </summary>
		public Image characterNameImage;

		/// <summary>
		/// 扉シナリオの説明テキスト
		/// </summary>
		public Text description;

		/// <summary>
		/// 秘密シナリオデータ情報
		/// </summary>
		private MCharacterSecretInfo characterSecretInfo;

		/// <summary>
		/// True until the first click; clearing it stops the same id from being appended again
		/// while this thumbnail exists.
		/// </summary>
		private bool secretIsNew;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start () {
			// The click listener sits on the Button of secretImageInfo, not on this object;
			// OnDestroy removes it from the same button.
			secretImageInfo.GetComponent<Button> ().onClick.AddListener (ItemClickHandler);
		}

		/// <summary>
		/// データをセットするメソッド
		/// </summary>
		public void SetData (MCharacterSecretInfo characterSecretInfo, bool isNew) {

			this.characterSecretInfo = characterSecretInfo;
			this.secretIsNew = isNew;

			// Character master data is looked up by m_character_id and supplies the resource name
			// used by both image paths below.
			MCharacter mCharacter = MasterData.GetMcharacter (characterSecretInfo.m_character_id);

			// has_read of 0 shows the lock; any other value hides it.
			locked.gameObject.SetActive(characterSecretInfo.has_read == 0 ? true : false);

			newIcon.gameObject.SetActive (secretIsNew);

			//キャラクターの画像とキャラクター名の読み込み
			characterHeadIcon.sprite = Util.PrefabImage.Get (string.Format ("Game/Main/StoryPage/Prefab/Image/common_chibiicon_{0}", mCharacter.image_resource_name));

			string imageName = "status_" + mCharacter.image_resource_name;

			// The name image comes from the Character asset bundle as "status_" plus the resource
			// name; each SetData call adds another setter component.
			this.gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (AssetBundleName.Character.ToString (), imageName, characterNameImage);

			characterNameImage.SetNativeSize ();

			description.text = characterSecretInfo.description;

		}

		/// <summary>
		/// ボタンクリック処理（シナリオを呼び出す）
		/// </summary>
		private void ItemClickHandler () {

			/// シナリオの呼び出し
			GameObject ticketCheck = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/SecretDetailDlg", SceneConstant.UIContainer.transform);

			SecretDetailDlg secretDetailDlgScript = ticketCheck.GetComponent<SecretDetailDlg> ();

			secretDetailDlgScript.SetData (characterSecretInfo);

			// The gate makes the id get recorded and the badge hidden only once per thumbnail.
			if (secretIsNew)
			{
				SecretScenario.AddNewSecretId (characterSecretInfo.m_character_secret_id);
				secretIsNew = false;
				newIcon.gameObject.SetActive (secretIsNew);
			}

			// The callback is assigned after the dialog has received its data.
			secretDetailDlgScript.openSecret = OpenSecret;
		}

		/// <summary>
		/// 秘密シナリオ開放後の表示更新
		/// </summary>
		public void OpenSecret (MCharacterSecretInfo characterSecretInfo) {
			// The stored info is replaced as well, so a later click passes the updated data to a
			// new dialog.
			this.characterSecretInfo = characterSecretInfo;
			locked.gameObject.SetActive(characterSecretInfo.has_read == 0 ? true : false);
		}

		void OnDestroy () {
			secretImageInfo.GetComponent<Button> ().onClick.RemoveListener (ItemClickHandler);
		}
	}
}
