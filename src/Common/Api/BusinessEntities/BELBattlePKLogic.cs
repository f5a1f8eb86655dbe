/*
 * Sends a player-versus-player battle request for a chosen guest player and boss, then copies the
 * server's updated player, character group, character, present box and album voice data into local
 * storage. After storing, it refreshes the scene header's money, SP and name, restarts the local
 * SP recovery clock, and passes the success flag to the caller's delegate.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELBattlePKLogic : BELGeneralAPILogic
    {
        public int guest_player_id;
        public int boss_id;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // While the tutorial controller is on page "L000", both ids are sent as zero and the
            // values set on guest_player_id and boss_id are not used.
            if (Game.Tutorial.TutorialController.getInstance().IsTutorialPageNum("L000"))
            {
                data["guest_player_id"] = 0;
                data["boss_id"] = 0;
            }
            else
            {
                data["guest_player_id"] = this.guest_player_id;
                data["boss_id"] = this.boss_id;
            }
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.BATTLE_PK, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            Game.Api.Model.PlayerSignIn.Player player = response.UPDATE_INFO.player;
            PlayerDataSetter.SetPlayer(player);
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(response.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerCharacterDictionary(response.UPDATE_INFO.player_character_list);
            // Copies the server time from the response into the locally held system info.
            PlayerDataGetter.GetSystemInfo().current_time = response.SYSTEM_INFO.current_time;
            PlayerDataSetter.SetPresentBoxDictionary(response.UPDATE_INFO.present_box_list);
            PlayerDataSetter.SetPresentBoxCount(response.UPDATE_INFO.present_box_count);
            PlayerDataSetter.SetPlayerAlbumVoiceScenarioInfoDictionary(response.UPDATE_INFO.player_album_voice_scenario_info_list);
            Scene.SceneConstant.sceneContainer.header.SetMoneyNum(player.money);
            Scene.SceneConstant.sceneContainer.header.SPUpdate();
            Scene.SceneConstant.sceneContainer.header.SetAndRefreshPlayerName();
            // Stamps the current local time as the start point for local SP recovery, alongside
            // the SP refresh in the header just above.
            Game.Api.Model.PlayerSignIn.PlayerLoginInfo.local_recover_sp_start_at = Game.Util.DateTimeUtil.GetCurrentLocalTimeStamp();
            if (base.functionDel != null)
            {
                // Success here is read from response.is_error, not from API_INFO.is_error as in
                // most of the other handlers in this namespace.
                base.functionDel(!response.is_error, obj);
            }
        }
    }
}
