/*
 * Item type codes: face is an alias of Face (11), no member has 13, and other values sit in
 * separate ranges from 100 and from 200.
 */
namespace Game.Common.GlobalData
{
    public enum ItemType
    {
        None = 0,
        Body = 10,
        Face = 11,
        face = Face,
        Make = 12,
        Effect = 14,
        Logo = 15,
        Background = 16,
        SongTicket = 100,
        GOLD = 101,
        GachaMedal = 102,
        MEMORY_ITEM = 104,
        FAVOR_ITEM = 105,
        EXP_ITEM = 106,
        AvatarSaveIncreaseTicket = 113,
        EventCard = 201,
        EventScene = 202
    }
}
