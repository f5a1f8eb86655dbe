/*
 * Scenario album entry adding scenario ids, display fields and read progress to the shared album
 * fields.
 */
using Game.Common.MasterEntities;
using System.Collections.Generic;

namespace Game.Common.Api.Model
{
	public class BELAlbumScenarioInfo : BELAlbum
	{
		public int m_album_scenario_id;
		public int m_album_scenario_detail_id;
		public string title;
		public string image_resource_name;
		public int type;
		public string utage_file_name;
		public string characterName;
		public int totalCount;//アルバム詳細の総数
		/// <summary>
		/// Initialized empty, so a new instance never holds null here.
		/// </summary>
		public List<int> hasReadAlbumDetailIdList = new List<int>();//アルバム詳細IDの配列
	}
}
