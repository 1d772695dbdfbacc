/*
 * Describes one item row and derives its stacking and equipment-parameter rules from its type.
 */
namespace TELRELIN.GameData
{
    public class _ITEMDATA_ : _GAMEDATA_<_ITEMDATA_>
    {
        public enum Type
        {
            AMULET = 1,
			WEAPON,
            MATERIAL,
            RESETEQUIP,
            QUEST,
			TICKET,
        }
				
		public const int MAX_REIN_TIMES = 3;															

		public uint uID = GetUInt("id");																	
		public string pName = GetString("name");															
		public Type type = (Type)GetByte("type");																
		public string pAtlas = GetString("atlas");															
		public string pSprite = GetString("sprite");															
		public int nExpLimit = GetInt("exp_limit");															
		public int nSell = GetInt("sell");																	
		public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData( delegate(string p){ return GetInt(p); } );
		public int[] nParam = GetintToArray("param", 3);  																				
		public string pDescription = GetString("description");												
		
		/// <summary>
		/// Materials, reset-equip items, quest items and tickets stack. Amulets, weapons and any
		/// other type value do not.
		/// </summary>
		public bool CanStack()
        {
            if (type == Type.MATERIAL || type == Type.RESETEQUIP || type == Type.QUEST || type == Type.TICKET)
                return true;
		    return false;
        }
		
		/// <summary>
		/// The limit is 9 for every item, whatever its type and whether or not it can stack.
		/// </summary>
		public uint GetStackMaxLimit()
		{
			return 9;
		}

        /// <summary>
        /// The three parameter getters apply only to amulets and weapons, reading slots 0, 1 and 2
        /// in turn. Every other type gets 0 without reading nParam.
        /// </summary>
        public int GetReinGroup()
        {
            if (type == Type.AMULET || type == Type.WEAPON )
            {
                return nParam[0];
            }
                
            return 0;
        }

        public int GetWeaponMakeGroup()
        {
            if ( type == Type.AMULET || type == Type.WEAPON )
            {
                return nParam[1];
            }
           
            return 0;
        }

        public int GetReinMaterial()
        {
            if (type == Type.AMULET || type == Type.WEAPON)
            {
                return nParam[2];
            }

            return 0;
        }
    }
}
