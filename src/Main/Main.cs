/*
 * Builds the main scene once its prefabs are preloaded. Start is a coroutine that waits for
 * PrefabPreloader, clears sound, creates the header container and records it and its Header on
 * SceneConstant.sceneContainer, then pushes MyPage onto the page container. Update reads that
 * stored header.
 */
using Game.Common.Api.Model;
using Game.Main;
using Game.Main.MyPage;
using Game.Common.Loading;
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Common.Api.BusinessEntities;
using System.Collections;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Common.Api;
using Game.Common.Module;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Sound;
using Game.Common.Language;

namespace Game.Main
{
	public class Main : MonoBehaviour 
	{
		// Use this for initialization
		IEnumerator Start () 
		{
			PrefabPreloader prefabPreloader = gameObject.GetComponent<PrefabPreloader>();

			yield return StartCoroutine(prefabPreloader.StartPreLoad());

			//BGM音声のクリア

			SoundPlayer.GetInstance().ClearSound();

			GameObject headerContainer = GameObjectFactory.Create("Game/Main/MyPage/Prefab/HeaderContainer", SceneConstant.sceneContainer.transform);

			SceneConstant.sceneContainer.headerContainer = headerContainer.transform;
								
			SceneConstant.sceneContainer.header = headerContainer.transform.FindChild("Header").GetComponent<Game.Common.Module.Header>();

			GameObjectFactory.Create(SceneConstant.sceneContainer.pageContainer);
			
			StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer, false);
		}
		
		// Update is called once per frame
		void Update () 
		{
			// The null check covers the frames before Start has created the header. After that,
			// each left mouse release asks the side menu to auto-hide.
			if(Input.GetMouseButtonUp(0) && SceneConstant.sceneContainer.header != null)
			{
				SceneConstant.sceneContainer.header.sideMenu.AutoHide();
			}
		}
	}

	public class MainConstant
	{
		public static GameObject SceneContainer;
		
		public static GameObject ScenarioContainer;
	}
}
