/*
 * Holds shared scene-wide references in static fields and drives Unity scene loading through
 * coroutines. Load shows a long loading prefab under the UI container and replaces the current
 * scene with the one at the enum's index. When that finishes, it removes the prefab, clears the
 * page container and tutorial objects, and unloads unused assets. LoadAdditive adds a scene on top
 * of the current one and raises sendDestroyLoadingUI when done. Both loaders store their pending
 * operation in one field, which Update polls every frame to raise sendLoadingProgress as a
 * percentage.
 */
namespace Game.Common.Scene
{
    using Common.Delegate;
    using Common.Factory;
    using Startup;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// SceneController reads UIContainer and sceneContainer from here without null checks, so they
    /// must be assigned before any load starts.
    /// </summary>
    public class SceneConstant
    {
        public static GameStartup gameStartup;
        public static GameObject coroutine;
        public static SceneController sceneController;
        public static Canvas canvas;
        public static EventSystem eventSystem;
        public static GameObject UIContainer;
        public static GameObject debuger;
        public static Game.Main.SceneContainer sceneContainer;
        public static Game.Scenario.ScenarioContainer scenarioContainer;
        public static GameObject animeEffectContainer;
        public static GameObject tapEffectContainer;
        public static GameDebuger gameDebuger;
	public static GameObject mask;

        public enum Action { }
        public enum SecondAction { }
        public enum TopPageId { }
        public enum TopSceneMenu { }
    }

    public class SceneController : MonoBehaviour
    {
        /// <summary>
        /// Both loaders share this field, so a load started before the previous one finishes
        /// overwrites it and Update reports only the newer one.
        /// </summary>
        private AsyncOperation asyncOperation;

        public event DelegateConstant.IntDelegate sendLoadingProgress;
        public event DelegateConstant.VoidDelegate sendDestroyLoadingUI;

        public void Load(SceneEnum sceneConstant)
        {
            StartCoroutine(LoadScene(sceneConstant));
        }

        public void LoadAdditive(SceneEnum sceneConstant)
        {
            StartCoroutine(LoadSceneAdditive(sceneConstant));
        }

        /// <summary>
        /// 切换场景同时加载Loading
        /// </summary>
        /// <param name="sceneConstant"></param>
        /// <returns></returns>
        private IEnumerator LoadScene(SceneEnum sceneConstant)
        {
            GameObject longLoadingUI = GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
            // The enum value is used directly as the build index, so enum values must match the
            // scene order in the build settings.
            asyncOperation = Application.LoadLevelAsync((int)sceneConstant);
            yield return asyncOperation;
            Object.Destroy(longLoadingUI);
            Debuger.Log("LoadScene: " + sceneConstant + " Complete!");
            DestroyChildrenInPageContainer();
            Resources.UnloadUnusedAssets();
        }

        private IEnumerator LoadSceneAdditive(SceneEnum sceneConstant)
        {
            asyncOperation = Application.LoadLevelAdditiveAsync((int)sceneConstant);
            yield return asyncOperation;
            Debuger.Log("LoadSceneAdditive: " + sceneConstant + " Complete!");
            if (sendDestroyLoadingUI != null)
            {
                sendDestroyLoadingUI();
            }
        }
        
        private IEnumerator LoadLoading()
        {
            yield return Application.LoadLevelAdditiveAsync((int)SceneEnum.Loading);
        }

        private void DestroyChildrenInPageContainer()
        {
            // Object.Destroy takes effect at the end of the frame, so childCount stays fixed
            // during this loop and indexing by i reaches every child.
            for (int i = 0; i < SceneConstant.sceneContainer.pageContainer.transform.childCount; i++)
            {
                Object.Destroy(SceneConstant.sceneContainer.pageContainer.transform.GetChild(i).gameObject);
            }
            if (SceneConstant.sceneContainer.transform.FindChild("MyPageTutorial") != null)
            {
                Object.Destroy(SceneConstant.sceneContainer.transform.FindChild("MyPageTutorial").gameObject);
            }
            if (SceneConstant.sceneContainer.transform.FindChild("TutorialMain") != null)
            {
                Object.Destroy(SceneConstant.sceneContainer.transform.FindChild("TutorialMain").gameObject);
            }
        }

        private void Update()
        {
            if (asyncOperation != null && !asyncOperation.isDone)
            {
                if (sendLoadingProgress != null)
                {
                    // Progress is a fraction scaled to a whole percentage, for example 0.456 times
                    // 100 truncates to 45.
                    sendLoadingProgress((int)(asyncOperation.progress * 100));
                }
            }
            else
            {
                // Clearing the finished operation stops further progress events until the next
                // load assigns a new one.
                asyncOperation = null;
            }
        }
    }
}
