/*
 * Describes one award row read from editor data. Each public field is filled by its initializer,
 * which reads the named column through the inherited GetString, GetByte, GetUInt and GetInt
 * helpers while the instance is being constructed. The three byte-backed enums give meaning to the
 * type, type2 and fintype1 columns. Only the first set of completion columns (fintype1, finterm1,
 * finval1) is read. The remaining fields are reward amounts plus a card pack id and its rank.
 */
using TELRELIN;

namespace TELRELIN.GameData
{
    // 编辑器中的Award的数据结构
	public class _AWARDDATA_ : _GAMEDATA_<_AWARDDATA_>
	{
        /// <summary>
        /// Backed by byte so a raw column byte can be cast straight into it; the cast does no range
        /// check, so a byte outside 0 to 2 yields an unnamed AwardType.
        /// </summary>
        public enum AwardType : byte
        {
            EVERYDAY                = 0 ,
            ONCE                    = 1 ,
            EVERYTWOWEEK            = 2 ,
        }
		
        /// <summary>
        /// COUNT is 9, equal to the number of members before it (CLOSE 0 through NOSHOW 8).
        /// </summary>
        public enum AwardType2 : byte
        {
            CLOSE                   = 0 ,
            MALL                    = 1 ,
            GROWUP                  = 2 ,
            ADVENTURER              = 3 ,
            VESTIGES                = 4 ,
            GROUP                   = 5 ,
            PVP                     = 6 ,
            DAILY                   = 7 ,
            NOSHOW                  = 8 ,
            COUNT                   = 9 ,
        }

        /// <summary>
        /// Values start at 1 and no member is 0, so a row whose fintype1 byte is 0 casts to an
        /// unnamed value instead of failing.
        /// </summary>
        public enum AwardFinType : byte
        {
            ADVENTURER_FEEL         = 1 ,
            ADVENTURER_NUMBER       = 2 ,
            SURMOUNT_VESTIGES       = 3 ,
            FRIEND_NUMBER           = 4 ,
            FRIEND_HELP             = 5 ,
            STRANGER_HELP           = 6 ,
            VESTIGES_WIN            = 7 ,
            PLAYER_LEVEL            = 8 ,
            POINT_BUY               = 9 ,
            LOGIN_NUMBER            = 10,
            ALL_HP                  = 11,
            ALL_ATK                 = 12,
            ALL_RESUME              = 13,
            REPUTATION_ONEDRAW      = 14,
            REPUTATION_TENDRAW      = 15,
            POINT_ONEDRAW           = 16,
            POINT_TENDRAW           = 17,
            ADVENTURER_RANK         = 18,
            VESTIGES_BATTLE         = 19,
            ADVENTURER_LEVEL        = 20,
            LOGIN                   = 21,
            INVITECODE              = 22,
            LOCK_AWARD              = 23,
            GUILD_CONTRIBUTION      = 24,
            GUILD_VESTIGES          = 25,
            GUILD_BOSS              = 26,
            GUILD_POST              = 27,
            GUILD_REPLY             = 28,
            PVP                     = 29,
            PVP_WIN                 = 30,
            PVP_LOSE                = 31,
            PVP_RANK                = 32,
            PVP_POINT               = 33,
            INVITECODE2             = 34,
            SURMOUNT_OLD_ACTIVITY   = 35,
            SURMOUNT_NEW_ACTIVITY   = 36,
        }

		public string pName             = GetString("name");
		public string pTitle            = GetString("title");
		/// <summary>
		/// The byte read by GetByte is cast with no check, so an unlisted value is stored as it is
		/// and matches none of the named members.
		/// </summary>
		public AwardType cType          = (AwardType)GetByte("type");                             //是否为每日统计
		public AwardType2 cType2        = (AwardType2)GetByte("type2");
		public uint uBefore             = GetUInt("before_quest");                             //前置副本（雷迪亚线章节需要）
		public AwardFinType cFinType    = (AwardFinType)GetByte("fintype1");
		public uint uFinterm            = GetUInt("finterm1");                         //冒险者阶段|证物殿堂|等级 需要交互的冒险者ID  / 冒险者数量
		public int nFinval              = GetInt("finval1");                        //冒险者阶段|证物殿堂|等级 的要求等级步骤 | 冒险者数量的要求数量
		public uint uReputation         = GetUInt("reputation");                        //声望奖励数
		public uint uCrystal            = GetUInt("crystal");                           //潜影水晶奖励数
		public uint uEnergy             = GetUInt("energy");                           //活动代币奖励数
		public uint uExp                = GetUInt("exp");                           //经验奖励数
		public uint uPoint              = GetUInt("point");                             //积分奖励数
		public uint uCard               = GetUInt("card");                              //卡包id
		/// <summary>
		/// Read as a single byte, so a rank above 255 cannot be represented here.
		/// </summary>
		public byte cCardRank           = GetByte("rank");                              //卡包评级
	}
}
