/*
 * CG detail row that sorts by its own id.
 */
using System;

namespace Game.Common.MasterEntities
{
    public class MCGDetail : IComparable<MCGDetail>
    {
        public int id;
        public int m_cg_id;
        public string image_resource_name;
        public string lines;

        public int CompareTo(MCGDetail other)
        {
            // Ascending id order, which List.Sort uses when no comparer is given.
            return id.CompareTo(other.id);
        }
    }
}
