namespace Game.Common.Api.Model
{


	/// <summary>
	/// シナリオ自体の情報
	/// </summary>

	public class BELScenario
	{
		
		//ID
		public int id = 0;

		//BEL chapter groupのManyと連結する
		public BELChapterGroup chapterGroup = null;

		// のBEL chapterのManyと連結する
		public BELChapter chapter = null;

		//シナリオ番号
		public int scenario_index = 0;

		//シナリオ期名称 
		public string title = null;

		//file名のdatasheet
		public string utage_file_name = null;
		
		//BEL check pointとの連結
		public BELCheckPoint checkPoint = null;

		//選択肢
		public BELScenarioChoice scenarioChoice = null;
		
		//次のシナリオ期
		public BELScenario nextScenario = null;

		//CGのリンク
		public BELCG cg = null;

		//シナリオ類型
		public int scenario_type = 0;

		//Total scenario詳細
		public BELAlbumScenarioDetail albumScenarioDetail;

		//キャラクター情報
		public BELCharacter character	=	null;

		//音楽の情報
		public BELMusic music	=	null;

		//チケツ消費数
		public int ticket_num	=	0;

	}
}
