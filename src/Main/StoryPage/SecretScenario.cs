/*
 * Builds the secret-scenario list screen, in two stages. On Start it attaches a business-entity
 * logic component whose completion callback rebuilds the grid from the player's secret dictionary.
 * Each entry gets a thumbnail prefab, marked new when its id is missing from a comma-separated id
 * list kept in PlayerPrefs under one key. Thumbnails call the static AddNewSecretId to append an
 * id once it has been seen. The created thumbnails are tracked in tempList, so each refresh
 * destroys the previous set before building again.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Data;
using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Language;
using Game.Common.View;
using System.Collections;
using System.Collections.Generic;
using Game.Common.MasterEntities;
using System;

namespace Game.Main.StoryPage {

	/// <summary>
	/// 秘密シナリオ一覧のビュースクリプト
	/// </summary>
	public class SecretScenario : GridDisplay {

		/// <summary>
		/// PlayerPrefs key for the seen secret ids, stored as one comma-separated string such as
		/// "3,7,12". It is shared by the instance reader and the static AddNewSecretId.
		/// </summary>
		private const string secretIdStrKey = "SECRETID";
		/// <summary>
		/// グリッドのオブジェクト
		/// </summary>
		public GameObject grid;

		/// <summary>
		/// 戻るボタン
		/// </summary>
		public Button backBtn;

		/// <summary>
		/// シナリオがない時の文字
		/// </summary>
		public GameObject noneSecretText;

		/// <summary>
		/// サムネリストの一時オブジェクト
		/// </summary>
		private List<GameObject> tempList = new List<GameObject> ();

		/// <summary>
		/// グリッド一つ横幅
		/// </summary>
		private float width = 500;

		/// <summary>
		/// グリッド一つ縦幅
		/// </summary>
		private float height = 430;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start () {
			backBtn.onClick.AddListener (BackBtnClickHandler);

			// The grid is not built here: RefreshGrid only runs from EndingStartFinish, the
			// callback handed to this component.
			BELScenarioEndingStartLogic businessEntitiesLogic = base.gameObject.AddComponent<BELScenarioEndingStartLogic>();
			businessEntitiesLogic.functionDel = EndingStartFinish;
			businessEntitiesLogic.launch = true;
		}

		/// <summary>
		/// Both succeed and obj are ignored, so the grid is rebuilt whatever the request's outcome.
		/// </summary>
		private void EndingStartFinish(bool succeed, object obj)
		{
			RefreshGrid ();
		}

		/// <summary>
		/// GridのDestroyと再生成メソッド
		/// 秘密シナリオ一覧の再生成時に使える
		/// </summary>
		public void RefreshGrid () {
			//一時オブジェクトのデストロイ
			foreach (GameObject obj in tempList) {
				// Unity's Destroy is deferred to the end of the frame, but the list is cleared at
				// once so it only holds the new thumbnails.
				Destroy (obj);
			}
			tempList.Clear ();

			Dictionary<int,MCharacterSecretInfo> characterSecretDictionary = PlayerDataGetter.GetMCharacterSecretDictionary();

			if(characterSecretDictionary != null && characterSecretDictionary.Count > 0)
			{
				StartCoroutine (Init (characterSecretDictionary));
			}
			else
			{
				// Shown when the dictionary is null or empty; in that case no coroutine runs and
				// no thumbnails are created.
				noneSecretText.SetActive(true);
			}

			// StartCoroutine runs Init up to its first yield synchronously, and Init has no yield
			// before its loop. So tempList.Count already counts the new thumbnails here, each
			// sized 500 by 430.
			SetHorizontalContainerWidth (grid, width, height, tempList.Count, 2);

		}

		/// <summary>
		/// 初期化メソッド
		/// </summary>
		private IEnumerator Init(Dictionary<int, MCharacterSecretInfo> characterSecretDictionary)
		{
			// The seen-id list is read once before the loop rather than once per entry.
			List<int> secretIds = GetSecretIds ();

			foreach(var entry in characterSecretDictionary )
			{
				MCharacterSecretInfo characterSecret = entry.Value;
			
				GameObject secretScenarioThumb = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/SecretScenarioThumb", grid.transform);
				SecretScenarioThumb secretScenarioThumbScript = secretScenarioThumb.GetComponent<SecretScenarioThumb>();

				bool isNew = false;

				// Example: stored "3,7" and secret id 12 gives isNew true; id 7 gives false.
				if (!secretIds.Contains(characterSecret.m_character_secret_id))
				{
					isNew = true;
				}

				secretScenarioThumbScript.SetData (characterSecret, isNew);

				tempList.Add(secretScenarioThumb);
			}

			// This is the only yield, so all thumbnail creation happens within the StartCoroutine
			// call.
			yield return 1;

		}

		private List<int> GetSecretIds()
		{
			List<int> ids = new List<int> ();

			// Unity returns an empty string when the key is absent, which leaves the list empty
			// and marks every secret as new.
			string idStr = PlayerPrefs.GetString (secretIdStrKey);

			if (!string.IsNullOrEmpty (idStr)) 
			{
				string[] strs = idStr.Split(',');

				foreach (string str in strs)
				{
					// Convert.ToInt32 throws on a non-numeric piece, such as the empty piece from
					// ",,".
					ids.Add (Convert.ToInt32 (str));
				}
			}

			return ids;
		}

		/// <summary>
		/// Joins the ids with a leading comma and then drops the first character: [3,7] becomes
		/// ",3,7", then "3,7". An empty list stores an empty string.
		/// </summary>
		private void SetSecretAllIds(List<int> secretIdS)
		{
			string allIds = string.Empty;

			foreach (int id in secretIdS)
			{
				allIds = allIds + "," + id.ToString ();
			}

			PlayerPrefs.SetString (secretIdStrKey, allIds.Length > 0 ? allIds.Substring(1) : allIds);
		}

		/// <summary>
		/// Appends without checking for duplicates; the thumbnail calls this only while its isNew
		/// flag is still set.
		/// </summary>
		public static void AddNewSecretId(int id)
		{
			string idStr = PlayerPrefs.GetString (secretIdStrKey);

			if (!string.IsNullOrEmpty (idStr)) 
			{
				idStr = idStr + "," + id.ToString ();
			}
			else 
			{
				idStr = id.ToString ();
			}

			PlayerPrefs.SetString (secretIdStrKey, idStr);
		}

		/// <summary>
		/// 戻るボタンの処理
		/// </summary>
		private void BackBtnClickHandler () {

			ViewController.GetInstance ().Back (null, true);
		}
			
		/// <summary>
		/// The header is shown whenever this screen becomes active, in contrast to the result
		/// screen, which hides it.
		/// </summary>
		void OnEnable () {
			SceneConstant.sceneContainer.header.Show ();
		}

		void OnDestroy () {
			backBtn.onClick.RemoveListener (BackBtnClickHandler);
		}

	}
}
