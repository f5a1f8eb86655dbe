/*
 * Row holding an ending complete sheet master id beside the inherited id.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerEndingCompleteSheetInfo : PlayerResponse
	{
		public int m_ending_complete_sheet_id;
	}
}
