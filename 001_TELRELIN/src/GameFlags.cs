/// <summary>
/// Bits of an adventurer's uFlag (M2C_DB_ADVENTURER_DATA) that the screens name; the bits are
/// those of _ADVENTURERDATA_.FLAG_*. PVPFA is the PvP leader, PVPMA and PVPMA2 the two mates.
/// </summary>
public enum EAdventurerFlag : uint
{
    PVPFA = 0x2000000,              // _ADVENTURERDATA_.FLAG_PVP_0
    PVPMA = 0x4000000,              // _ADVENTURERDATA_.FLAG_PVP_1
    PVPMA2 = 0x8000000,             // _ADVENTURERDATA_.FLAG_PVP_2
}

/// <summary>
/// An adventurer away on an exploration can be given no item (_ADVENTURERDATA_.FLAG_EXPLORE).
/// </summary>
public enum ADVENTURERFLAG : uint
{
    ADVENTURERFLAG_REMOVELOCATE = 0x4000,
}

/// <summary>
/// Bit index (not mask) in an adventurer's uFlag: 1 &lt;&lt; 14 is _ADVENTURERDATA_.FLAG_EXPLORE.
/// </summary>
public enum ADVENTURER_FLAG
{
    ADVENTURER_FLAG_EXPLORE = 14,
}

/// <summary>
/// The lock the player sets on an adventurer (_ADVENTURERDATA_.FLAG_LOCK).
/// </summary>
public enum DB_ADVENTURER_FLAG : uint
{
    LOCK = 0x01,
}

/// <summary>
/// The lock the player sets on an adventurer (_ADVENTURERDATA_.FLAG_LOCK).
/// </summary>
public enum EM_AdventurerFlag : uint
{
    AdventurerFlag_Locked = 0x01,
}

/// <summary>
/// ADVENTURERFLAG_REFINELOCK is an adventurer's uFlag bit (away exploring, so it cannot be
/// refined; _ADVENTURERDATA_.FLAG_EXPLORE). IS_PECULIARITY_FINISH is a player's m_uFlag bit: the
/// peculiarity change tutorial was seen (TutoriaPic sends 0x08 for PECUCHANGE).
/// </summary>
public enum FLAG : uint
{
    ADVENTURERFLAG_REFINELOCK = 0x4000,
    IS_PECULIARITY_FINISH = 0x08,
}

/// <summary>
/// Bits of the player's m_uFlag: INVITE is set once an invite code was entered.
/// </summary>
public enum SERV_PLAYERFLAG : uint
{
    INVITE = 0x01,
}

/// <summary>
/// Bits sent in C2M_ModifyFlag.add; HIGHVIP is the tutorial summary bit (C2M_ModifyFlag.FLAG_TUTORIAL_SUMMARY):
/// the invite code window ends the summary where TutorialWnd.FinishSummary does not send 0x02 itself.
/// </summary>
public enum _FLAGSTYPE : uint
{
    HIGHVIP = 0x02,
}

/// <summary>
/// DB_ACTIVITY_DATA.cType. MONSTER (1) puts the monster nParam[2] on the map and is fought as a
/// ChaosBattle; TRAP (4) is the lucky trial: a day's vestiges with nParam[2] percent more drops,
/// not listed among the activity maps. BOSS, COUNT and MAIDHALL name a point in nParam[1] (COUNT
/// allows two tries a point, MAIDHALL shows the monster nParam[4]); TERRITORY adds nParam[2]
/// percent to the territory battle's contribution.
/// </summary>
public enum ACTIVITY
{
    ACTIVITY_MONSTER = 1,
    ACTIVITY_BOSS = 2,
    ACTIVITY_COUNT = 3,
    ACTIVITY_TRAP = 4,
    ACTIVITY_MAIDHALL = 5,
    ACTIVITY_TERRITORY = 6,
}

/// <summary>
/// Slots of _EXPDATA_.g_MallCost (the _EXPDATA_.MALL_* numbers).
/// </summary>
public enum MallCostType
{
    MallCostType_EnergyBuy = 3,     // MALL_ENERGYRESUME
    MallCostType_ExploreBuy = 5,    // MALL_EXPLORERESUME
}

/// <summary>
/// C2M_GoToGuild.cGuildGetType: 1 is a search by name (to join), 2 random, 3 by member count,
/// 4 by level, 5 newest; only the sort orders are remembered.
/// </summary>
public enum GuildGetType
{
    JOIN = 1,
}
