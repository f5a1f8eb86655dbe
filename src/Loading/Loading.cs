/*
 * On start, creates the long loading UI prefab under the scene's UI container and then destroys
 * its own GameObject, so it only acts as a one-time spawner.
 */
using UnityEngine;
using Game.Common.Scene;
using Game.Common.Factory;

namespace Game.Loading
{
	public class Loading : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			InitLoading ();
		}

		private void InitLoading()
		{
			GameObjectFactory.Create ("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
			Destroy (this.gameObject);
		}
	}
}
