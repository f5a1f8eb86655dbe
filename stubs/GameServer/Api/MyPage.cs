// Stand-in for the game's server, MyPage: the news (master.json's "information" rows: the MyPage carousel and
// pickup banner, the web view pages with their links, the review reward) and the present box (receive up to the
// avatar storage, delete).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class MyPage
    {
        public const string WEBVIEW_DIR = "webview/";
        public const string NOTICE_PAGE = "notice.html";
        private const int TICKET_ITEM_TYPE = 100;

        /// <summary>
        /// the news shown now
        /// </summary>
        public static List<JObject> News(Master master, int now)
        {
            return master.Rows("information").Where(r => Master.Int(r, "start_at") <= now
                && (Master.Int(r, "end_at") == 0 || now < Master.Int(r, "end_at"))).ToList();
        }

        public static List<Information> Informations(Request request)
        {
            return News(request.Master, request.Now).Select(r => Json.Read<Information>(r.ToString())).ToList();
        }

        /// <summary>
        /// when the news last changed (the client's news badge)
        /// </summary>
        public static int WebpageDisplayTime(Master master, int now)
        {
            return News(master, now).Select(r => Master.Int(r, "start_at")).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// a web view page: the notice page lists every news, a news page its own; each news links to what it
        /// announces (a "unity:" link is handed to the game)
        /// </summary>
        public static byte[] WebPage(Master master, string page, int now)
        {
            StringBuilder html = new StringBuilder("<html><body>\n");
            foreach (JObject news in News(master, now).Where(r => page == NOTICE_PAGE || Master.Str(r, "url") == page))
            {
                html.Append("<h2>").Append(WebUtility.HtmlEncode(Master.Str(news, "title"))).Append("</h2>\n");
                html.Append("<a href=\"unity:").Append(WebUtility.HtmlEncode(Master.Str(news, "link"))).Append("\">")
                    .Append(WebUtility.HtmlEncode(Master.Str(news, "link_text"))).Append("</a>\n");
            }
            return Encoding.UTF8.GetBytes(html.Append("</body></html>\n").ToString());
        }

        /// <summary>
        /// the reward of a review news goes to the present box, once
        /// </summary>
        [Api(APIs.NEWS_REVIEW_REWARD)]
        public static object ReviewReward(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int infoId = request.Int("infoId");
            JObject news = request.Master.Rows("information").FirstOrDefault(r => Master.Int(r, "id") == infoId && (bool?)r["is_review"] == true);
            BELResponse answer = request.Answer();
            if (news == null || player.review_rewarded_list.Contains(infoId))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            player.review_rewarded_list.Add(infoId);
            Start.AddPresent(request, player, Master.Int(news, "m_reward_id"), Master.Str(news, "title"), Master.Str(news, "reward_message"));
            answer.UPDATE_INFO = PresentBoxInfo(player);
            return answer;
        }

        /// <summary>
        /// each present is received whole or stays: avatar parts only while they fit in the avatar storage
        /// </summary>
        [Api(APIs.PRESENTBOX_RECEIVE)]
        public static object Receive(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            foreach (int id in (request.Body["player_present_box_ids"] ?? new JArray()).Select(t => (int)t))
            {
                PresentBox present = player.present_box_list.FirstOrDefault(p => p.id == id);
                if (present == null)
                {
                    continue;
                }
                List<JObject> details = request.Master.Rows("m_reward_detail").Where(d => Master.Int(d, "m_reward_id") == present.m_reward_id).ToList();
                int parts = details.Count(d => Master.Int(d, "m_avatar_material_id") != 0) * present.num;
                if (parts > 0 && AvatarPartNum(player) + parts > player.player_avatar_limit.avatar_material_limit_num)
                {
                    answer.API_INFO.ng_count++;
                    continue;
                }
                foreach (JObject detail in details)
                {
                    Give(request, player, detail, present.num);
                }
                player.present_box_list.Remove(present);
                answer.API_INFO.ok_count++;
            }
            answer.UPDATE_INFO = PresentBoxInfo(player);
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            return answer;
        }

        [Api(APIs.PRESENTBOX_DEL)]
        public static object Delete(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int id = request.Int("id");
            BELResponse answer = request.Answer();
            answer.API_INFO.is_error = player.present_box_list.RemoveAll(p => p.id == id) == 0;
            answer.UPDATE_INFO = PresentBoxInfo(player);
            return answer;
        }

        private static UpdateInfoData PresentBoxInfo(PlayerState player)
        {
            UpdateInfoData info = new UpdateInfoData();
            info.present_box_list = player.present_box_list;
            info.present_box_count = player.present_box_list.Count;
            return info;
        }

        private static int AvatarPartNum(PlayerState player)
        {
            return player.player_item_list.Where(i => i.m_avatar_material_id != 0).Sum(i => i.num);
        }

        /// <summary>
        /// a present's or a shop row's detail: tickets count in the login info, avatar parts and other items are
        /// kept as player items
        /// </summary>
        public static void Give(Request request, PlayerState player, JObject detail, int num)
        {
            int mItemId = Master.Int(detail, "m_item_id");
            int mAvatarMaterialId = Master.Int(detail, "m_avatar_material_id");
            if (mItemId != 0 && Master.Int(request.Master.Row("m_item", mItemId), "item_type") == TICKET_ITEM_TYPE)
            {
                player.player.player_login_info.ticket_num += num;
            }
            else if (mItemId != 0)
            {
                Start.AddItem(request, player, mItemId, num);
            }
            else if (mAvatarMaterialId != 0)
            {
                Shop.AddMaterial(request, player, mAvatarMaterialId, num);
            }
        }
    }
}
