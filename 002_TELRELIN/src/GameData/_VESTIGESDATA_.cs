using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>
    /// One vestiges map. uType is its degree: 1 to 9 are the difficulty tiers, and higher values
    /// are the special lists (35 and 40 activity, 41 team boss).
    /// </summary>
    public class _VESTIGESDATA_ : _GAMEDATA_<_VESTIGESDATA_>
    {
        public uint uType               = GetUInt("type");
        public string pVestigesName     = GetString("name");
        public string pExplain          = GetString("explain");
        public string pAtlas            = GetString("atlas");
        public string pSprite           = GetString("sprite");
        public string pBarAtlas         = GetString("bar_atlas");
        public string pBarSprite        = GetString("bar_sprite");
        /// <summary>
        /// The level that opens the map: the player's level for a difficulty tier, the guild's for
        /// a team boss.
        /// </summary>
        public byte cOpenCondition      = GetByte("open_condition");

        /// <summary>
        /// Degree to its maps keyed by id; filled by the constructors.
        /// </summary>
        protected static SortedList<uint, SortedList<uint, _VESTIGESDATA_>> DegreeCollection = new SortedList<uint, SortedList<uint, _VESTIGESDATA_>>();

        /// <summary>
        /// Clears the grouping first, because rows add themselves to it as they are built.
        /// </summary>
        public static new void Load(List<Hashtable> Data_list)
        {
            DegreeCollection.Clear();
            _GAMEDATA_<_VESTIGESDATA_>.Load(Data_list);
        }

        public _VESTIGESDATA_() : base()
        {
            if (DegreeCollection.ContainsKey(uType))
                DegreeCollection[uType].Add(id, this);
            else
            {
                SortedList<uint, _VESTIGESDATA_> _add = new SortedList<uint, _VESTIGESDATA_>();
                _add.Add(id, this);
                DegreeCollection.Add(uType, _add);
            }
        }

        /// <summary>
        /// The maps of one degree keyed by id. The stored list itself is returned; an unknown
        /// degree gives a fresh empty list.
        /// </summary>
        public static SortedList<uint, _VESTIGESDATA_> GetDegressDataList(uint uDegree)
        {
            if (DegreeCollection.ContainsKey(uDegree))
                return DegreeCollection[uDegree];

            return new SortedList<uint, _VESTIGESDATA_>();
        }

        /// <summary>
        /// Every degree that has a map, ascending.
        /// </summary>
        public static IList<uint> GetDegreeKind()
        {
            return DegreeCollection.Keys;
        }

        /// <summary>
        /// The open level of the degree's first map (lowest id); 0 for an unknown degree.
        /// </summary>
        public static byte GetDegreeLimitLV(uint uDegree)
        {
            if (!DegreeCollection.ContainsKey(uDegree) || DegreeCollection[uDegree].Count == 0)
                return 0;

            return DegreeCollection[uDegree].Values[0].cOpenCondition;
        }
    }
}
