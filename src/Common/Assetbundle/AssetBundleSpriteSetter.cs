/*
 * Component that sets sprites on Images by adding an AssetBundleResourceFetcher to the same
 * GameObject, then destroys itself when that fetcher raises sendComplete. CreateSprites uses the
 * given bundle name for a whole list. CreateSprite first maps a broad bundle name and a sprite
 * name to a more specific bundle by substring tests, then fetches that one sprite.
 */
using System.Collections.Generic;
using Game.Common.MyAvatarImage;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Assetbundle
{
	public class AssetBundleSpriteSetter : MonoBehaviour
	{
		private AssetBundleResourceFetcher assetBundleResourceFetcher;

		public void CreateSprites(string assetBundleName, List<AvatarImageData> list)
		{
			assetBundleResourceFetcher = base.gameObject.AddComponent<AssetBundleResourceFetcher>();
			// Subscribed before the request, since completion can fire inside
			// GetImagesFromAssetBundle.
			assetBundleResourceFetcher.sendComplete += new Delegate.DelegateConstant.VoidDelegate(CompleteHandler);
			assetBundleResourceFetcher.GetImagesFromAssetBundle(assetBundleName, list);
		}

		public void CreateSprite(string assetBundleName, string spriteName, Image image)
		{
			string assetBundleName2 = GetAssetBundleName(assetBundleName, spriteName);
			assetBundleResourceFetcher = base.gameObject.AddComponent<AssetBundleResourceFetcher>();
			List<AvatarImageData> list = new List<AvatarImageData>();
			list.Add(new AvatarImageData(spriteName, image));
			assetBundleResourceFetcher.sendComplete += new Delegate.DelegateConstant.VoidDelegate(CompleteHandler);
			assetBundleResourceFetcher.GetImagesFromAssetBundle(assetBundleName2, list);
		}

		private void CompleteHandler()
		{
			// Detaches this handler from the fetcher, which destroys itself after raising
			// sendComplete, before this component is destroyed.
			assetBundleResourceFetcher.sendComplete -= new Delegate.DelegateConstant.VoidDelegate(CompleteHandler);
			UnityEngine.Object.Destroy(this);
		}

		/// <summary>
		/// Case-sensitive substring tests in a fixed order, and the first match wins. For example,
		/// Avatar with th_av_hair_01 returns Thumbnail, because th_av is tested before av_hair.
		/// </summary>
		private string GetAssetBundleName(string assetBundleName, string spriteName)
		{
			if (assetBundleName == AssetBundleName.Avatar.ToString())
			{
				if (spriteName.Contains("th_av"))
				{
					return AssetBundleName.Thumbnail.ToString();
				}
				if (spriteName.Contains("av_hair"))
				{
					return AssetBundleName.Hair.ToString();
				}
				if (spriteName.Contains("av_eye"))
				{
					return AssetBundleName.Eye.ToString();
				}
				if (spriteName.Contains("av_lip"))
				{
					return AssetBundleName.Lip.ToString();
				}
				if (spriteName.Contains("av_make"))
				{
					return AssetBundleName.Make.ToString();
				}
				if (spriteName.Contains("av_outer"))
				{
					return AssetBundleName.Outer.ToString();
				}
				if (spriteName.Contains("av_inner"))
				{
					return AssetBundleName.Inner.ToString();
				}
				if (spriteName.Contains("av_bottoms"))
				{
					return AssetBundleName.Bottoms.ToString();
				}
				if (spriteName.Contains("av_shoes"))
				{
					return AssetBundleName.Shoes.ToString();
				}
				if (spriteName.Contains("av_hand"))
				{
					return AssetBundleName.Hand.ToString();
				}
				// av_AChair does not contain av_hair, so hair ornaments do not fall into the Hair
				// test above.
				if (spriteName.Contains("av_AChair"))
				{
					return AssetBundleName.HairOrnament.ToString();
				}
				if (spriteName.Contains("av_ACear"))
				{
					return AssetBundleName.Earrings.ToString();
				}
				if (spriteName.Contains("av_ACneck"))
				{
					return AssetBundleName.Necklace.ToString();
				}
				if (spriteName.Contains("av_ACface"))
				{
					return AssetBundleName.Face.ToString();
				}
				if (spriteName.Contains("av_AChand"))
				{
					return AssetBundleName.HandOrnament.ToString();
				}
				if (spriteName.Contains("av_objectB"))
				{
					return AssetBundleName.ObjectB.ToString();
				}
				if (spriteName.Contains("av_objectF"))
				{
					return AssetBundleName.ObjectF.ToString();
				}
				if (spriteName.Contains("av_kare"))
				{
					return AssetBundleName.Kare.ToString();
				}
				if (spriteName.Contains("av_set"))
				{
					return AssetBundleName.Setup.ToString();
				}
				// Any Avatar sprite that matches none of the tests falls back to the Background
				// bundle.
				return AssetBundleName.Background.ToString();
			}
			if (assetBundleName == AssetBundleName.Album.ToString())
			{
				// th_il is checked first, so th_il_H01, which also contains il_H, maps to
				// AlbumThumbnail, and other album names without il_H go to AlbumPictureE.
				if (spriteName.Contains("th_il"))
				{
					return AssetBundleName.AlbumThumbnail.ToString();
				}
				if (spriteName.Contains("il_H"))
				{
					return AssetBundleName.AlbumPictureH.ToString();
				}
				return AssetBundleName.AlbumPictureE.ToString();
			}
			if (assetBundleName == AssetBundleName.Character.ToString())
			{
				if (spriteName.Contains("status_character"))
				{
					return AssetBundleName.CharacterStatus.ToString();
				}
				if (spriteName.Contains("characterselect"))
				{
					return AssetBundleName.CharacterSelect.ToString();
				}
				if (spriteName.Contains("album_character"))
				{
					return AssetBundleName.CharacterAlbum.ToString();
				}
				// resul matches any name containing result, once the status, select and album
				// tests have failed; anything left goes to CharacterCommon.
				if (spriteName.Contains("resul"))
				{
					return AssetBundleName.CharacterResult.ToString();
				}
				return AssetBundleName.CharacterCommon.ToString();
			}
			// Bundle names other than Avatar, Album and Character pass through unchanged.
			return assetBundleName;
		}
	}
}
