namespace Game.Common.Api.Model
{
	/// <summary>
	/// BELCG. CGシナリオ演出 すべての画屏に対するスクリプト
	/// </summary>
	public class BELCG
	{

		//id
		public int id = 0;
		
		//character
		public BELCharacter character = null;
		
		//title
		public string title = null;
		
		//type
		public int type = 0;
		
		//image_resources名
		public string image_resource_name = null;
		
		//音声resources名
		public string voice_resource_name = null;
	}
}
