/*
 * Chapter group within a character group, with index, texts and a last-group flag.
 */
namespace Game.Common.Api.Model
{
	public class BELChapterGroup
	{
		public int id;
		public BELCharacterGroup characterGroup;
		public int chapter_group_index;
		public string title;
		public string description;
		public bool is_last_chapter_group;
	}
}
