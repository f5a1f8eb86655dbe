/*
 * Chapter with its character group and chapter group objects, index, texts, image and last-chapter
 * flag.
 */
namespace Game.Common.Api.Model
{
	public class BELChapter
	{
		public int id;
		public BELCharacterGroup characterGroup;
		public BELChapterGroup chapterGroup;
		public int chapter_index;
		public string title;
		public string description;
		public string image_resource_name;
		public bool is_last_chapter;
	}
}
