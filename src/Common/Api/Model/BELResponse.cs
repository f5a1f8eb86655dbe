/*
 * Wraps a BELAPIInfo payload with update, system and master-data sections in one Response subtype,
 * and declares the chapter-bonus records that BELAPIInfo references; the event variant adds a
 * have_bonus_scenario flag.
 */
using Game.Api.Model.PlayerSignIn;

namespace Game.Common.Api.Model
{
    public class BELResponse : Response
    {
        public BELAPIInfo API_INFO;

        public UpdateInfoData UPDATE_INFO;

        public SystemInfoData SYSTEM_INFO;

        public MasterDataInfo MASTER_DATA;
    }

    public class ChapterBonusItem
    {
        public int m_reward_id;
        public string name;
        public string description;
        public string image_resource_name;
    }

    public class EventChapterBonusItem
    {
        public int m_reward_id;
        public string name;
        public string description;
        public string image_resource_name;
        public bool have_bonus_scenario;
    }
}
