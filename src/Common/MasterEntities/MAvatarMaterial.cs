/*
 * Avatar material row; its comma-separated layer_index text is parsed into a new int list each
 * time LayerIndexList is read.
 */
using System.Collections.Generic;

namespace Game.Common.MasterEntities
{
    public class MAvatarMaterial
    {
        public int id;
        public int item_type;
        public int m_avatar_material_rarity_id;
        public string title;
        public string image_resource_name;
        public int avatar_point;
        public int sell_price;
        public int m_bonus_scenario_id;
        public bool is_charge_material;
        /// <summary>
        /// 使うレイヤー（カンマ区切り）
        /// </summary>
        public string layer_index;

        public List<int> LayerIndexList
        {
            get
            {
                var list = new List<int>();
                // Null or empty text gives an empty list, not an exception.
                if (string.IsNullOrEmpty(layer_index))
                    return list;
                // Example: "2,5" gives [2, 5]; an empty piece, as in "2,,5", makes int.Parse throw
                // FormatException.
                foreach (var index in layer_index.Split(','))
                    list.Add(int.Parse(index));
                return list;
            }
        }
    }
}
