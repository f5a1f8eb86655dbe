// Stand-in for the game's server, the tutorial: the tutorial value that the client sends (a bit for each
// tutorial and step done) is kept with the player.
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;

namespace GameServer.Api
{
    public static class Tutorial
    {
        [Api(APIs.UPDATE_TUTORIAL)]
        public static object UpdateTutorial(Request request)
        {
            PlayerState player = request.NeedPlayer();
            player.tutorial_status = request.Int("tutorial_status");
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            return answer;
        }
    }
}
