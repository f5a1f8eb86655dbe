/*
 * Hides the scene header when it starts, then calls GameObjectFactory.Create with this object's
 * own transform.
 */
using UnityEngine;
using Game.Common.Factory;
using Game.Common.Scene;

namespace Game.Main.Gacha
{
    public class GachaTempBg : MonoBehaviour {

	    // Use this for initialization
	    void Start () {
            SceneConstant.sceneContainer.header.Hide();
            GameObjectFactory.Create(gameObject.transform);
	    }
    }
}
