/*
 * Album entry for a voice scenario, adding title, image, scenario, character name and read-list
 * fields to BELAlbum.
 */
using System.Collections.Generic;

namespace Game.Common.Api.Model
{
	public class BELAlbumVoiceScenarioInfo : BELAlbum
	{
		public string title;
		public string image_resource_name;
		public int m_scenario_id;
		public string characterName;
		public List<int> hasReadAlbumDetailIdList = new List<int>();//既読のボイスシナリオIDの配列
	}
}
