using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>
    /// One point (stage) of a vestiges map. ugroup is the _VESTIGESDATA_ id of the map it belongs
    /// to; GetMapData lists a map's points in id order.
    /// </summary>
    public class _POINTDATA_ : _GAMEDATA_<_POINTDATA_>
    {
        public uint ugroup              = GetUInt("group");
        public string pPointName        = GetString("name");
        public string pAtlas            = GetString("atlas");
        public string pSprite           = GetString("sprite");
        public uint uRound              = GetUInt("round");
        public uint uBoss               = GetUInt("boss");
        /// <summary>
        /// Monster ids, one list in one cell; each battle round draws from it at random.
        /// </summary>
        public uint[] uMonsters         = GetUIntArray("monsters");
        /// <summary>
        /// Pairs of round and dialog id, in one cell: "2,101,3,102" plays dialog 101 before round
        /// 2 and dialog 102 before round 3.
        /// </summary>
        public uint[] uMeDialog         = GetUIntArray("me_dialog");
        public uint uEdDialog           = GetUInt("ed_dialog");
        public uint uEnergy             = GetUInt("energy");
        public uint uOpen               = GetUInt("open");
        public uint uContribution       = GetUInt("contribution");
        public int nTerritoryScore      = GetInt("territory_score");
        public uint uOwnCrystal         = GetUInt("own_crystal");
        public uint uOwnReputation      = GetUInt("own_reputation");
        public int nOwnDrop             = GetInt("own_drop");

        /// <summary>
        /// Map to its points keyed by id; filled by the constructors.
        /// </summary>
        protected static SortedList<uint, SortedList<uint, _POINTDATA_>> MapCollection = new SortedList<uint, SortedList<uint, _POINTDATA_>>();

        /// <summary>
        /// Clears the grouping first, because rows add themselves to it as they are built.
        /// </summary>
        public static new void Load(List<Hashtable> Data_list)
        {
            MapCollection.Clear();
            _GAMEDATA_<_POINTDATA_>.Load(Data_list);
        }

        public _POINTDATA_() : base()
        {
            if (MapCollection.ContainsKey(ugroup))
                MapCollection[ugroup].Add(id, this);
            else
            {
                SortedList<uint, _POINTDATA_> _add = new SortedList<uint, _POINTDATA_>();
                _add.Add(id, this);
                MapCollection.Add(ugroup, _add);
            }
        }

        /// <summary>
        /// The points of one map keyed by point id. The stored list itself is returned; an unknown
        /// map gives a fresh empty list.
        /// </summary>
        public static SortedList<uint, _POINTDATA_> GetMapData(uint uVestiges)
        {
            if (MapCollection.ContainsKey(uVestiges))
                return MapCollection[uVestiges];

            return new SortedList<uint, _POINTDATA_>();
        }
    }
}
