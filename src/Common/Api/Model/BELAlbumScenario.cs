namespace Game.Common.Api.Model
{


	/// <summary>
	/// BEL album scenario.
	/// </summary>
	public class BELAlbumScenario
	{

		//ID
		public int id = 0;

		//シナリオ期最終ページの台詞
		public string title = null;

		//シナリオ期最終ページの画称datasheet名
		public string image_resource_name = null;

		//1:シナリオ期最後の画屏 0:そのほか
		public int type = 0;
	}
}
