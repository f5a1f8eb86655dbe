/*
 * Resets the player's free ticket count to the system default when the server's current time falls
 * on a new day compared with when tickets were last granted. Only the passed player object is
 * changed.
 */
namespace Game.Main.StoryPage {
    using Common.Api;
    using Common.Data;
    using Common.Scene;
    using Common.Api.Model;
    using Common.Popup;
    using Common.Api.BusinessEntities;
    using Util;

    public class FreeTicketNum {
        public FreeTicketNum() {
        }

        public void CheckFreeTicketNum(Api.Model.PlayerSignIn.Player player,Api.Model.PlayerSignIn.SystemInfoData systemInfo) {
            if (DateTimeUtil.IsNewDay(DateTimeUtil.TimestampToDateTime(systemInfo.current_time), DateTimeUtil.TimestampToDateTime(player.player_login_info.last_get_ticket_at))) {
                player.player_login_info.free_ticket_num = systemInfo.m_parameter.DEFAULT_TICKET_NUM;
            }
        }
    }
}
