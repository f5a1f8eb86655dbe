/*
 * Tears down per-session state so the game can go back to the start splash. It releases sounds,
 * cached player data, the battle timer and all pooled asset bundles, then passes every UIContainer
 * child except the four persistent containers to a caller-supplied destroy delegate.
 */
using System.Collections.Generic;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;

namespace Game.Startup
{
    public class GameRestorer
    {
        public delegate void DestroyGameObjectDelegate(GameObject obj);

        private static List<string> dontDestoryList;

        /// <summary>
        /// Runs on first use of the class and reads from SceneConstant, so GameInitialization.Init
        /// must have set those four fields first or the type fails to initialize.
        /// </summary>
        static GameRestorer()
        {
            dontDestoryList = new List<string>()
            {
                SceneConstant.scenarioContainer.gameObject.name,
                SceneConstant.sceneContainer.gameObject.name,
                SceneConstant.mask.name,
                SceneConstant.animeEffectContainer.name
            };
        }

        public static void Restore(DestroyGameObjectDelegate DestroyGameObject)
        {
            // Delete all sounds.
            SoundControll.getInstance().DeleteAllSounds();
            SoundDto.DestroyInstance();

            PlayerSenceData.ClearCache();

            // Battle data initialization
            BattleSPTimer.GetInstance().Dispose();

            ReleaseAssetBundles();
            DestroyComponents(DestroyGameObject);
        }

        public static void DestroyComponents(DestroyGameObjectDelegate DestroyGameObject)
        {
            // A null delegate means nothing under UIContainer is removed.
            if (DestroyGameObject == null)
            {
                return;
            }
            // Children are matched by name, so any other child with a kept name also survives.
            // Walking by index works with a deferred destroy such as Object.Destroy.
            int num = SceneConstant.UIContainer.transform.childCount;
            for (int i = 0; i < num; i++)
            {
                GameObject obj = SceneConstant.UIContainer.transform.GetChild(i).gameObject;
                if (!dontDestoryList.Contains(obj.name))
                {
                    DestroyGameObject(obj);
                }
            }
        }

        private static void ReleaseAssetBundles()
        {
            List<string> list = AssetBundlePool.GetAssetBundleNames();
            foreach (var name in list)
            {
                AssetBundle bundle = AssetBundlePool.Get(name);
                if (null != bundle)
                {
                    // Unload(true) also destroys assets already loaded from the bundle.
                    bundle.Unload(true);
                    AssetBundlePool.ClearAssetBundle(name);
                }
            }
        }

    }
}
