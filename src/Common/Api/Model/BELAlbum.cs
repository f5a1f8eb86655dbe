/*
 * Album fields shared by the CG and scenario album records.
 */
namespace Game.Common.Api.Model
{
	public class BELAlbum
	{
		public int id;
		public int m_character_id;
		/// <summary>
		/// Starts false, so a new entry reads as not opened.
		/// </summary>
		public bool isOpened = false;
	}
}
