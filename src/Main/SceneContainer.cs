/*
 * Holds public references to the scene's root transforms and its header for other screens to use.
 * The header fields are hidden from the Inspector, so their values are expected to come from code
 * rather than the editor.
 */
using UnityEngine;
using UnityEngine.UI;

using Game.Common.View;
using UnityEngine.Events;
using DG.Tweening;
using Game.Common.Module;
using Game.Common.Api.Model;
using obj = Game.Common.Cache.ObjectCache;
using Game.Common.Language;
using Game.Common.Cache;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.Factory;
using Game.Common.ConstDef;

namespace Game.Main
{
    /// <summary>
    /// シーン親
    /// </summary>
    public class SceneContainer : MonoBehaviour
    {
		public Transform sceneContainer;
		public Transform pageContainer;
		//ヘッダー
		[HideInInspector]
		public Transform headerContainer;
		[HideInInspector]
		public Header header;


        /// <summary>
        /// Deactivating this object also hides every child under it and stops their updates.
        /// Reactivating it fires OnEnable on the active children.
        /// </summary>
        public void ShowOrHide(bool isShow){
            gameObject.SetActive (isShow);
        }
    }
}
