/*
 * Plain data holder for a music entry: an id, a character group and two resource names.
 */
using UnityEngine;
using Game.Common.Api.Model;

namespace Game.Common.Api.Model
{
	public class BELMusic
	{
		
		//ID
		public int id = 0;
		//BELCharacterGroupスクリプトの繋げる
		public BELCharacterGroup characterGroup = null;
		//画像資源名
		public string image_resource_name = null;
		//音楽資源名
		public string music_resource_name = null;

	}
	
}
