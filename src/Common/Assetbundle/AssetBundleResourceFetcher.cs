/*
 * Component that fills a list of UI Images from one asset bundle. GetImagesFromAssetBundle stores
 * the list and asks an AssetBundleGetter for the bundle. The handler then loads each named texture
 * into its Image, raises sendComplete and destroys itself. sendComplete must be subscribed before
 * the request, because the getter can call back before GetImagesFromAssetBundle returns.
 */
using System.Collections.Generic;
using Game.Common.Delegate;
using Game.Common.MyAvatarImage;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Assetbundle
{
	public class AssetBundleResourceFetcher : MonoBehaviour
	{
		public DelegateConstant.VoidDelegate sendComplete;

		private List<AvatarImageData> resourceNameList;

		public void GetImagesFromAssetBundle(string assetBundleName, List<AvatarImageData> list)
		{
			resourceNameList = list;
			SceneConstant.coroutine.AddComponent<AssetBundleGetter>().Get(assetBundleName, GetAssetBundleForImagesCompleteHandler);
		}

		private void GetAssetBundleForImagesCompleteHandler(AssetBundle assetBundle)
		{
			foreach (AvatarImageData resourceName in resourceNameList)
			{
				GetSprite(assetBundle, resourceName.name, resourceName.image);
			}
			sendComplete();
			UnityEngine.Object.Destroy(this);
		}

		private void GetSprite(AssetBundle assetBundle, string str, Image image)
		{
			if (!string.IsNullOrEmpty(str))
			{
				AssetBundleRequest assetBundleRequest = assetBundle.LoadAssetAsync(str);
				Texture2D texture2D = assetBundleRequest.asset as Texture2D;
				if (null != texture2D)
				{
					// Sprite covers the whole texture, with its pivot at the centre, 100 pixels
					// per unit and a FullRect mesh.
					image.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100f, 0u, SpriteMeshType.FullRect);
					image.color = new Color(255f, 255f, 255f, 255f);
				}
				else
				{
					image.color = new Color(0f, 0f, 0f, 0f);
				}
			}
			else
			{
				// An empty name or a missing texture hides the Image with zero alpha and leaves
				// its current sprite in place.
				image.color = new Color(0f, 0f, 0f, 0f);
			}
		}
	}
}
