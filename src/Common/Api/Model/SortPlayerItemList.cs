/*
 * Filters and orders avatar items. PlayerItem lists go through FormatPlayerItem, which keeps items
 * whose item_type belongs to a category or sub-category in MasterData's dictionaries, then orders
 * them with LINQ by creation time or avatar point. BELPlayerItem lists use an insertion sort
 * instead: SortPlayerItem builds a fresh list by placing each item with CheckAndInsert, which
 * relies on this class's Compare under the chosen SortType. Neither path reorders the list it is
 * given.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;

/// <summary>
///   Sort player item list
/// </summary>
namespace Game.Common.Api.Model
{
    #region BEL data

    public class SortPlayerItemList : IComparer<BELPlayerItem>
    {
        /// <summary>
        /// Set by the constructor; the parameterless constructor leaves it at the enum's default
        /// value.
        /// </summary>
        private SortType sortType;

        public SortPlayerItemList()
        {
        }

        public SortPlayerItemList(SortType sortType)
        {
            this.sortType = sortType;
        }

        #region BEL SORT AND FILTER

        /// <summary>
        /// When subCategory is None the whole category is expanded; otherwise the category argument
        /// is ignored and only that sub-category is kept. The filtered list is then ordered by
        /// SortPlayerItem.
        /// </summary>
        public static List<PlayerItem> FormatPlayerItem(
            List<PlayerItem> list,
            AvatarCategory category,
            AvatarSubCategory subCategory = AvatarSubCategory.None,
            SortType type = SortType.CreateTime,
            bool isAssending = true)
        {
            var returnList = new List<PlayerItem>();
            if (subCategory == AvatarSubCategory.None)
                returnList = FilterCategoryPlayerItem(list, category);
            else
                returnList = FilterSubCategoryPlayerItem(list, subCategory);
            returnList = SortPlayerItem(returnList, type, isAssending);
            return returnList;
        }

        public static List<PlayerItem> FormatPlayerItem(
            List<PlayerItem> list,
            AvatarSubCategory subCategory,
            SortType type = SortType.CreateTime,
            bool isAssending = true)
        {
            var returnList = FilterSubCategoryPlayerItem(list, subCategory);
            returnList = SortPlayerItem(returnList, type, isAssending);
            return returnList;
        }

        /// <summary>
        /// Concatenates one sub-category filter for each int in the category's list, cast to
        /// AvatarSubCategory, so results are grouped in that order until sorted, and an item
        /// matching two listed sub-categories appears twice; a category missing from the dictionary
        /// throws KeyNotFoundException.
        /// </summary>
        public static List<PlayerItem> FilterCategoryPlayerItem(List<PlayerItem> list, AvatarCategory category)
        {
            var returnList = new List<PlayerItem>();
            List<int> item_types = MasterData.AvatarCategoryDictionary[category];
            foreach (var item_type in item_types)
                returnList.AddRange(FilterSubCategoryPlayerItem(list, (AvatarSubCategory)item_type));
            return returnList;
        }

        /// <summary>
        /// Keeps the input order, testing each item's item_type against the sub-category's int
        /// list; a missing sub-category key throws KeyNotFoundException.
        /// </summary>
        public static List<PlayerItem> FilterSubCategoryPlayerItem(List<PlayerItem> list, AvatarSubCategory subCategory)
        {
            var returnList = new List<PlayerItem>();
            List<int> item_types = MasterData.AvatarSubCategoryDictionary[subCategory];
            foreach (PlayerItem item in list)
                if (item_types.Contains(item.item_type))
                    returnList.Add(item);

            return returnList;
        }

        /// <summary>
        /// With isAssending true, CreateTime puts the newest created_at first while Point puts the
        /// lowest avatar_point first; false reverses both. Ties fall back to ascending
        /// m_avatar_material_id, e.g. created_at 5 and 9 with true give 9 then 5. Any other
        /// SortType returns the same list object unsorted, and Point reads MAvatarMaterial on every
        /// item.
        /// </summary>
        public static List<PlayerItem> SortPlayerItem(
            List<PlayerItem> list,
            SortType type = SortType.CreateTime,
            bool isAssending = true)
        {
            if (isAssending)
            {
                if (type == SortType.CreateTime)
                {
                    return list.OrderByDescending(a => a.created_at)
                        .ThenBy(a => a.m_avatar_material_id)
                        .ToList();
                }
                else if (type == SortType.Point)
                {
                    return list.OrderBy(a => a.MAvatarMaterial.avatar_point)
                        .ThenBy(a => a.m_avatar_material_id)
                        .ToList();
                }
            }
            else
            {
                if (type == SortType.CreateTime)
                {
                    return list.OrderBy(a => a.created_at)
                        .ThenBy(a => a.m_avatar_material_id)
                        .ToList();
                }
                else if (type == SortType.Point)
                {
                    return list.OrderByDescending(a => a.MAvatarMaterial.avatar_point)
                        .ThenBy(a => a.m_avatar_material_id)
                        .ToList();
                }
            }
            return list;
        }

        #endregion

        #region BEL SORT LIST

        /// <summary>
        /// Builds a new list by inserting items one by one, so the final order follows Compare's
        /// sign rules, and the work grows with the square of the item count.
        /// </summary>
        public static List<BELPlayerItem> SortPlayerItem(List<BELPlayerItem> list, SortType type)
        {
            var newList = new List<BELPlayerItem>();

            var sorter = new SortPlayerItemList(type);

            foreach (BELPlayerItem info in list)
                // sort cause problems , thus it better if created a converter to check and sort list
                CheckAndInsert(newList, sorter, info);

            return newList;
        }

        /// <summary>
        /// Inserts info before the first existing entry where Compare(existing, info) is 1,
        /// otherwise appends it; with CreateTime, existing created_at [10, 30] and a new 20,
        /// Compare(10,20) is -1 and Compare(30,20) is 1, so 20 lands at index 1, giving [10, 20,
        /// 30].
        /// </summary>
        private static void CheckAndInsert(List<BELPlayerItem> newList, SortPlayerItemList sorter, BELPlayerItem info)
        {
            for (var i = 0; i < newList.Count; i++)
            {
                BELPlayerItem mInfo = newList[i];

                var compareValue = sorter.Compare(mInfo, info);
                if (compareValue == 1)
                {
                    newList.Insert(i, info);
                    return;
                }

                // Compare yields 0 only for a SortType outside its three cases; then every item
                // falls through to the append and input order is kept.
                if (compareValue == 0)
                    continue;
            }

            newList.Add(info);
        }

        /// <summary>
        /// Never returns 0 for the three handled types, so equal keys still get an order: under
        /// CreateTime or Default an equal created_at gives -1, placing a new item after its equals,
        /// and Default behaves exactly like CreateTime.
        /// </summary>
        public int Compare(BELPlayerItem A, BELPlayerItem B)
        {
            var value = 0;
            switch (sortType)
            {
                case SortType.CreateTime:
                    if (A.created_at > B.created_at)
                        value = 1;
                    else
                        value = -1;

                    break;
                // Flipped signs put higher avatar_point first, and equal points give 1; for
                // existing 50 and 30 with a new 30, Compare(50,30) is -1 and Compare(30,30) is 1,
                // yielding [50, new 30, old 30].
                case SortType.Point:
                    if (A.avatarMaterial.avatar_point > B.avatarMaterial.avatar_point)
                        value = -1;
                    else
                        value = 1;

                    break;
                case SortType.Default:
                    if (A.created_at > B.created_at)
                        value = 1;
                    else
                        value = -1;

                    break;
            }

            return value;
        }

        #endregion
    }

    #endregion
}
