namespace Game.Common.Api.Model
{
	/// <summary>
	/// BelScenario選択肢
	/// </summary>
	public class BELScenarioChoice
	{
	
		
		
		//ID
		public int id = 0;

		//説明
		public string description = null;
	
		
	}

}
