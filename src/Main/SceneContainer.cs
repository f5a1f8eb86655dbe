using UnityEngine;
using UnityEngine.UI;

using Game.Common.View;
using UnityEngine.Events;
using DG.Tweening;
using Game.Common.Route;
using Game.Common.Module;
using Game.Common.Api.Model;
using obj = Game.Common.Cache.ObjectCache;
using Game.Common.Notification.Push;
using Game.Common.Language;
using Game.Common.Cache;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.Factory;
using Game.Common.Api.Route.MSAPIs;
using Game.Common.Api.Route.AVAPIs;
using Game.Common.Authentication;
using Game.Common.Api.Route.V4_8;
using Game.Common.Api.Route.V4_9;
using Game.Common.ConstDef;
using Game.Common.Extension;
using Game.Common.RobotApi;
using Game.Common.Notification;
using Game.Common.Api.Route.V4_10;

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


        public void ShowOrHide(bool isShow){
            gameObject.SetActive (isShow);
        }
    }
}
