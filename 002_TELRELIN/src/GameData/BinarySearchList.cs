using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>
    /// Range lookups on sorted lists by binary search over the keys.
    /// </summary>
    public static class BinarySearchList
    {
        /// <summary>
        /// The values whose keys lie from lo to hi, both included, in key order; empty when none
        /// do or when lo is above hi.
        /// </summary>
        public static List<T> RangeValue<K, T>(SortedList<K, T> list, K lo, K hi)
        {
            List<T> result = new List<T>();
            IList<K> keys = list.Keys;
            IComparer<K> comparer = list.Comparer;

            // First index whose key is not below lo.
            int first = 0;
            int last = keys.Count;
            while (first < last)
            {
                int mid = first + (last - first) / 2;
                if (comparer.Compare(keys[mid], lo) < 0)
                    first = mid + 1;
                else
                    last = mid;
            }

            IList<T> values = list.Values;
            for (int i = first; i < keys.Count && comparer.Compare(keys[i], hi) <= 0; ++i)
                result.Add(values[i]);
            return result;
        }
    }
}
