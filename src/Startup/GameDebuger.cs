/*
 * Registers the persistent debug object. When the debug-player flag is on, it also enables logging
 * and adds an FPS display and an exception catcher under that object.
 */
using DG.Tweening;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Factory;
using UnityEngine;

namespace Game.Startup
{
    public class GameDebuger : MonoBehaviour
    {
        [HideInInspector]
        public GameObject debuger;

        /// <summary>
        /// GameInitialization.Init fills the debuger field and sets the flag only in debug builds,
        /// so this must run after Init.
        /// </summary>
        public void SetDebugPlayer()
        {
            SceneConstant.debuger = debuger;
            DontDestroyOnLoad(debuger);
            
            //フレームレートの可視化
            if (GameConstant.IS_DEBUGPLAYER)
            {
                Debuger.EnableLog = true;

                GameObject fPS = GameObjectFactory.Create("Game/Common/Prefab/FPS", debuger.transform);
                DontDestroyOnLoad(fPS);
                
                //例外検知
                GameObject exceptionCatcher = GameObjectFactory.Create("Game/Common/Prefab/ExceptionCatcher", debuger.transform);
                DontDestroyOnLoad(exceptionCatcher);
            }
        }
    }
}
