/*
 * Defines row types filled from named columns through the base's static getters: workshop recipes,
 * reinforcement attributes grouped by group number, three probability values, filter words, and
 * VIP level parameters. Two types also register each new instance from their constructors.
 * _ITEMREINDATA_ files it under its group and id, and _FILTERDATA_ appends it to the list that
 * IsFilterWord scans. Lookups therefore only see rows built before the call.
 */
namespace TELRELIN.GameData
{
    public class _WORKSHOPDATA_ : _GAMEDATA_<_WORKSHOPDATA_>
    {
		public uint uID = GetUInt("id");																	
		public byte cWorkShopType = GetByte("type");														
		public int nParam = GetInt("param");																
		public int nResult = GetInt("result");															
        public long lCrystal = GetLong("crystal");	
	    public int[] nMaterial = GetintToArray("material", 5);
        public byte[] cMRank = GetByteToArray("rank",5);
    }

    public class _ITEMREINDATA_ : _GAMEDATA_<_ITEMREINDATA_>
    {
        /// <summary>
        /// Field initialisers run before this body, so ugroup already holds the row's group here.
        /// The group's inner SortedList is created on its first row. A second row with the same
        /// group and id makes SortedList.Add throw ArgumentException.
        /// </summary>
        public _ITEMREINDATA_()
        {
            if (ItemReinCollection.Keys.Contains(ugroup))
                ItemReinCollection[ugroup].Add(id, this);
            else
            {
                System.Collections.Generic.SortedList<uint, _ITEMREINDATA_> _add = new System.Collections.Generic.SortedList<uint, _ITEMREINDATA_>();
                _add.Add(id, this);
                ItemReinCollection.Add(ugroup, _add);
            }
        }

        public uint ugroup = GetUInt("group");
        public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData(delegate(string p) { return GetInt(p); });
        protected static System.Collections.Generic.SortedList<uint, System.Collections.Generic.SortedList<uint, _ITEMREINDATA_>> ItemReinCollection = new System.Collections.Generic.SortedList<uint, System.Collections.Generic.SortedList<uint, _ITEMREINDATA_>>();
        /// <summary>
        /// For a known group this returns the live inner list, so changes to it alter the shared
        /// collection. An unknown group gets a new empty list that is not stored.
        /// </summary>
        public static System.Collections.Generic.SortedList<uint, _ITEMREINDATA_> GetItemReinData( uint ugroup )
        { 
            if( ItemReinCollection.ContainsKey(ugroup) )
                return ItemReinCollection[ugroup];
            
            return new System.Collections.Generic.SortedList<uint, _ITEMREINDATA_>();
        }

    }

    public class _PROBUPDATA_ : _GAMEDATA_<_PROBUPDATA_>
    {
        public int[] nProbUp = GetintToArray( "prob", 3 );

        public int GetSkillLevelUpProb()
        {
            return nProbUp[0];
        }
        public int GetSkillLevelUpProbUp()
        {
            return nProbUp[1];
        }
        public int GetPecuChangeProbUp()
        {
            return nProbUp[2];
        }
    }

    public class _FILTERDATA_ : _GAMEDATA_<_FILTERDATA_>
    {
        public _FILTERDATA_()
        {
            FilterCollection.Add(this);
        }

        protected static System.Collections.Generic.List<_FILTERDATA_> FilterCollection = new System.Collections.Generic.List<_FILTERDATA_>();
        public string pFilterString    = GetString("text");

        /// <summary>
        /// Returns true as soon as any registered filter text occurs anywhere in pInput; filter
        /// "ab" matches "cabin". A null pInput throws NullReferenceException.
        /// </summary>
        public static bool IsFilterWord( string pInput )
        {
            foreach (var _data in FilterCollection)
            {
                if (pInput.IndexOf(_data.pFilterString) >= 0)
                    return true;
            }
            return false;
        }
    }

    public class _VIPDATA_ : _GAMEDATA_<_VIPDATA_>
    {
        public uint uID = GetUInt("id");
        public byte cLevel = GetByte("level");
        public int nPoint = GetInt("point");
        public int[] nParam = GetintToArray("param", 7);

        /// <summary>
        /// Each VIP getter returns one fixed slot of nParam, 0 through 6 in declaration order.
        /// </summary>
        public int GetBattleSpeedLimit()
        {
            return nParam[0];
        }

        public int GetEnergyResumeLimit()
        {
            return nParam[1];
        }

        public int GetAdventurerBuyLimit()
        {
            return nParam[2];
        }

        public int GetVestigesBonusUp()
        {
            return nParam[3];
        }

        public int GetStrengthenBonusUp()
        {
            return nParam[4];
        }

        public int GetExploreBonusUp()
        {
            return nParam[5];
        }

        public int GetSkillBonusUp()
        {
            return nParam[6];
        }
    }
}
