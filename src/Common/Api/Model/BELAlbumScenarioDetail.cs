/*
 * Plain data holder that links a BELAlbumScenario to a file name and an album_order value.
 */
namespace Game.Common.Api.Model
{
	/// <summary>
	/// シナリオと繋げるマーカ
	/// ロジックはBELAlbumScenarioから
	/// </summary>
	public class BELAlbumScenarioDetail
	{
		
		
		//ID
		public int id = 0;
		
		//シナリオ期最終ページコードへのリンク
		public BELAlbumScenario albumScenario;


		public string utage_file_name = null;

		public int album_order = 0;
		


	}
}
