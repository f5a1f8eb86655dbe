/*
 * Album entry for one ending complete sheet chapter; its read-id list starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Game.Common.Api.Model
{
	public class BELEndingCompleteSheetInfo : BELAlbum
	{
		public string title;
		public int chapter_group_index;//章の番号
		public int m_ending_complete_sheet_scenario_id;
		public string characterName;
		public List<int> hasReadAlbumDetailIdList = new List<int>();
	}
}
