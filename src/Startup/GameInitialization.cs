/*
 * Does one-time setup at launch: engine settings, DOTween, and publishing the scene's shared
 * objects through SceneConstant's static fields, most kept alive across scene loads. It then
 * builds the scene, scenario, anime-effect and mask containers under UIContainer, and GameRestorer
 * keeps exactly these four when it clears the UI.
 */
using DG.Tweening;
using Game.Common.Scene;
using Game.Scenario;
using Game.Common.Data;
using Game.Common.Sound;
using Game.Common.Factory;
using UnityEngine;
using UnityEngine.EventSystems;
using Game.Main;

namespace Game.Startup
{

    public class GameInitialization : MonoBehaviour
    {
        public GameStartup      gameStartup;
        public GameObject       coroutine;
        public SceneController  sceneController;
        public Canvas           canvas;
        public EventSystem      eventSystem;
        public GameObject       UIContainer;
        public GameObject       tapEffectContainer;
        public GameObject       debuger;
        public GameDebuger      gameDebuger;
        public Camera           camera;

        /// <summary>
        /// set some Constant
        /// </summary>
        public void Init()
        {
            // Caps the frame rate at 60, pauses the app when it loses focus, and accepts only one
            // touch at a time.
            Application.targetFrameRate = 60;
            Application.runInBackground = false;
            Input.multiTouchEnabled     = false;
            DOTween.Init();

            SceneConstant.gameStartup = gameStartup;
            SceneConstant.tapEffectContainer = tapEffectContainer;
            DontDestroyOnLoad(tapEffectContainer);

            SceneConstant.coroutine = coroutine;
            DontDestroyOnLoad(coroutine);

            SceneConstant.sceneController = sceneController;
            DontDestroyOnLoad(sceneController);
            SceneConstant.canvas = canvas;
            DontDestroyOnLoad(canvas);
            
            SceneConstant.eventSystem = eventSystem;
            DontDestroyOnLoad(eventSystem);

            SceneConstant.UIContainer = UIContainer;
            DontDestroyOnLoad(UIContainer);

            SceneConstant.debuger = debuger;
            DontDestroyOnLoad(debuger);

            SceneConstant.gameDebuger = gameDebuger;
            // GameDebuger gets the same debuger object so that its SetDebugPlayer can register it.
            gameDebuger.debuger = debuger;

            SceneConstant.tapEffectContainer = tapEffectContainer;
            DontDestroyOnLoad(tapEffectContainer);

            DontDestroyOnLoad(camera);

            // These containers are created only after UIContainer is published, because they are
            // parented through SceneConstant.UIContainer.
            GameObject sceneContianer = GameObjectFactory.Create("Game/Main/MyPage/Prefab/SceneContainer", SceneConstant.UIContainer.transform);
            SceneConstant.sceneContainer = sceneContianer.GetComponent<SceneContainer>();

            GameObject scenarioContainer = GameObjectFactory.Create("Game/Main/MyPage/Prefab/ScenarioContainer", SceneConstant.UIContainer.transform);
            SceneConstant.scenarioContainer = scenarioContainer.GetComponent<ScenarioContainer>();

            GameObject animeEffectContainer = GameObjectFactory.Create("Game/Main/MyPage/Prefab/AnimeEffectContainer", SceneConstant.UIContainer.transform);
            SceneConstant.animeEffectContainer = animeEffectContainer;
            
            GameObject mask = GameObjectFactory.Create("Game/Common/Prefab/Mask", SceneConstant.UIContainer.transform);
            SceneConstant.mask = mask;
            // Moving the mask to the last sibling draws it above the containers created before it.
            mask.transform.SetSiblingIndex(mask.transform.parent.childCount - 1);
            DontDestroyOnLoad(sceneContianer);
            DontDestroyOnLoad(scenarioContainer);

            // The flag is only ever set to true here and is never cleared; Debug.isDebugBuild is
            // also true in the Editor.
            if (Debug.isDebugBuild)
            {
                GameConstant.IS_DEBUGPLAYER = true;
            }
        }
    }
}
