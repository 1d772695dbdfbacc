/*
 * Collects game-wide limits and index constants for base parameters, statuses, resistances, avatar
 * parts, equipment slots and chat types. It also holds formulas that derive combat figures from a
 * base-parameter array. Each formula reads that array at BASEPARAM_* indices, so the array needs
 * at least BASEPARAM_MAX entries. Each formula adds its float terms and truncates the sum toward
 * zero when casting to int.
 */
namespace TELRELIN.Defines
{
    public static class COMDEF
    {

        public const ushort MAX_HP = 9999;
        public const ushort MAX_MP = 9999;
        public const uint MAX_EXP = 99999999;
        public const ushort MAX_LV = 999;
        public const uint MAX_GOLD = 99999999;

        public const byte MAX_INVENTORY_CAPACITY = 100;

        public const int MAX_ACTIVETIMEGAGE_COUNT = 1000;

        public const uint MAX_LOGIN_ID = 400000000;

        // char data ==========================================
        // char sex
        public const byte GENDER_MALE = 0;              // male
        public const byte GENDER_FAMALE = 1;              // famale

        /// <summary>
        /// Indices into the status array that the Get* formulas take; BASEPARAM_MAX is the count of
        /// these indices.
        /// </summary>
        public const byte BASEPARAM_STR = 0;          // strength
        public const byte BASEPARAM_VIT = 1;          // vitality
        public const byte BASEPARAM_DEX = 2;          // dexterity
        public const byte BASEPARAM_AGI = 3;          // agility
        public const byte BASEPARAM_INT = 4;          // intelligence
        public const byte BASEPARAM_MND = 5;          // mind
        public const byte BASEPARAM_MAX = 6;          // max

        /// <summary>
        /// Index positions for derived character statuses; CHARSTATUS_MAX is their count.
        /// </summary>
        public const byte CHARSTATUS_PHY_ATK = 0;     // Attack Power (Phys.)
        public const byte CHARSTATUS_PHY_DEF = 1;     // Defense Power (Phys.)
        public const byte CHARSTATUS_ELE_ATK = 2;     // Attack Power (Mgk.)
        public const byte CHARSTATUS_ELE_DEF = 3;     // Defense Power (Mgk.)
        public const byte CHARSTATUS_GUARD_RATE = 4;  // Block Rate
        public const byte CHARSTATUS_GUARD_PHY_DEF = 5; // Defense El Block (Phys.)
        public const byte CHARSTATUS_GUARD_ELE_DEF = 6; // Defense El Block (Mgk.)
        public const byte CHARSTATUS_ACCURACY = 7;    /* hit propability */
        public const byte CHARSTATUS_DODGE = 8;           // dodge
        public const byte CHARSTATUS_MAX = 9;

        /// <summary>
        /// Resistance indices: the eight attack kinds occupy 0 to 7 and RESIST_C_MAX counts them.
        /// The two absence rates therefore start at 8, and RESIST_MAX 10 covers all ten entries.
        /// </summary>
        public const byte CHARSTATUS_RESIST_SLASH = 0;     //斬
        public const byte CHARSTATUS_RESIST_STAB = 1;          //刺
        public const byte CHARSTATUS_RESIST_STRIKE = 2;      //殴
        public const byte CHARSTATUS_RESIST_FIRE = 3;        //火
        public const byte CHARSTATUS_RESIST_WATER = 4;       //水
        public const byte CHARSTATUS_RESIST_WIND = 5;          //風
        public const byte CHARSTATUS_RESIST_EARTH = 6;        //土
        public const byte CHARSTATUS_RESIST_SPIRIT = 7;      //精
        public const byte CHARSTATUS_RESIST_C_MAX = 8;        //最
        public const byte CHARSTATUS_RESIST_PHY_ABSENCE = 8; /* Physical attack  absence Rate */
        public const byte CHARSTATUS_RESIST_ELE_ABSENCE = 9; /* Magical Damage absence Rate */
        public const byte CHARSTATUS_RESIST_MAX = 10;

        /// <summary>
        /// AVA_BASE_MAX, EQUIP_PARTS_MAX, EQUIP_OUTLOOK_MAX and JOB_OUTLOOK_MAX each equal the
        /// number of indices in their group.
        /// </summary>
        public const byte AVA_BASE_FACE = 0;
        public const byte AVA_BASE_HAIR = 1;
        public const byte AVA_BASE_HAIRCOLOR = 2;
        public const byte AVA_BASE_BIRTHDAY = 3;
        public const byte AVA_BASE_MAX = 4;

        public const byte EQUIP_PARTS_HELMET = 0;
        public const byte EQUIP_PARTS_ARMOR = 1;
        public const byte EQUIP_PARTS_GLOVES = 2;
        public const byte EQUIP_PARTS_BOOTS = 3;
        public const byte EQUIP_PARTS_ACCESSORY = 4;
        public const byte EQUIP_PARTS_MAX = 5;

        public const byte EQUIP_OUTLOOK_HEAD = 0;
        public const byte EQUIP_OUTLOOK_MASK = 1;
        public const byte EQUIP_OUTLOOK_BACK = 2;
        public const byte EQUIP_OUTLOOK_RIDE = 3;
        public const byte EQUIP_OUTLOOK_SUIT = 4;
        public const byte EQUIP_OUTLOOK_SHIELDLEFT = 5;
        public const byte EQUIP_OUTLOOK_SHIELDRIGHT = 6;
        public const byte EQUIP_OUTLOOK_WEAPONLEFT = 7;
        public const byte EQUIP_OUTLOOK_WEAPONRIGHT = 8;
        public const byte EQUIP_OUTLOOK_MAX = 9;

        public const byte JOB_OUTLOOK_SUIT = 0;
        public const byte JOB_OUTLOOK_LSHIELD = 1;
        public const byte JOB_OUTLOOK_RSHIELD = 2;
        public const byte JOB_OUTLOOK_LWEAPON = 3;
        public const byte JOB_OUTLOOK_RWEAPON = 4;
        public const byte JOB_OUTLOOK_MAX = 5;
        // char data ==========================================
        // char status define
        public const byte CHAR_F_STATE_BATTLE_MASK = 1;
        // char status define
        public const byte CHAT_TYPE_SAY           = 1;
	    public const byte CHAT_TYPE_GUILD         = 2;
	    public const byte CHAT_TYPE_GROUP         = 3;
	    public const byte CHAT_TYPE_PRIVATE       = 4;
        public const byte CHAT_TYPE_BORADCAST = 5;
        public const byte CHAT_TYPE_SYSTEM = 6;
        public const byte CHAT_TYPE_MESSSAGEBOX = 7;

 
        /// <summary>
        /// Example: level 10 with VIT 10, STR 10 and MND 10 gives 135 + 10 + 45 + 15 = 205. The
        /// result is not clamped to MAX_HP here.
        /// </summary>
        public static int GetMaxHp(int level, int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_VIT] * 13.5f + level + (float)status[(int)COMDEF.BASEPARAM_STR] * 4.5f + (float)status[(int)COMDEF.BASEPARAM_MND] * 1.5f);
        }
        /// <summary>
        /// Example: level 10 with MND 20, INT 10 and VIT 10 gives 130 + 10 + 15 + 5 = 160.
        /// </summary>
        public static int GetMaxMp(int level, int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_MND] * 6.5f + level + (float)status[(int)COMDEF.BASEPARAM_INT] * 1.5f + (float)status[(int)COMDEF.BASEPARAM_VIT] * 0.5f);
        }
        /// <summary>
        /// Example: STR 20, DEX 18 and VIT 7 give 60 + 10 + 2 = 72. The fractional parts are summed
        /// before the single truncation.
        /// </summary>
        public static int GetAttackPower_Physics(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_STR] * 3f + (float)status[(int)COMDEF.BASEPARAM_DEX] / 1.8f + (float)status[(int)COMDEF.BASEPARAM_VIT] / 3.5f);
        }
        /// <summary>
        /// Same shape as physical attack, with VIT as the main term and MND as the minor one.
        /// </summary>
        public static int GetDiffencePower_Physics(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_VIT] * 3f + (float)status[(int)COMDEF.BASEPARAM_DEX] / 1.8f + (float)status[(int)COMDEF.BASEPARAM_MND] / 3.5f);
        }
        /// <summary>
        /// The magical pair uses INT or MND as the main term and puts AGI where the physical
        /// formulas use DEX.
        /// </summary>
        public static int GetAttackPower_Magical(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_INT] * 3f + (float)status[(int)COMDEF.BASEPARAM_AGI] / 1.8f + (float)status[(int)COMDEF.BASEPARAM_MND] / 3.5f);
        }
        public static int GetDiffencePower_Magical(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_MND] * 3f + (float)status[(int)COMDEF.BASEPARAM_AGI] / 1.8f + (float)status[(int)COMDEF.BASEPARAM_VIT] / 3.5f);
        }
        /// <summary>
        /// DEX weighs most here; evasion uses the same shape with AGI and DEX swapped and INT in
        /// place of STR.
        /// </summary>
        public static int GetHitRate(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_DEX] * 2.3f + (float)status[(int)COMDEF.BASEPARAM_AGI] + (float)status[(int)COMDEF.BASEPARAM_STR] * 0.8f);
        }
        public static int GetEvasion(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_AGI] * 2.3f + (float)status[(int)COMDEF.BASEPARAM_DEX] + (float)status[(int)COMDEF.BASEPARAM_INT] * 0.8f);
        }
        /// <summary>
        /// Differs from evasion only in dividing DEX by 1.5 instead of adding it at full weight.
        /// </summary>
        public static int GetSpeed(int[] status)
        {
            return (int)((float)status[(int)COMDEF.BASEPARAM_AGI] * 2.3f + (float)status[(int)COMDEF.BASEPARAM_DEX] / 1.5f + (float)status[(int)COMDEF.BASEPARAM_INT] * 0.8f);
        }
    }

}
