/*
 * Field-only row linking a shop row to an item id, an avatar material id and an album character
 * id.
 */
namespace Game.Common.MasterEntities
{
    public class MItemShopDetail
    {
        public int id;
        public int m_item_shop_id;
        public int m_item_id;
        public int m_avatar_material_id;
        public int m_album_character_id;
    }
}
