/*
 * Builds the battlers for a point battle. Monsters go in odd indexes and adventurers in even ones,
 * so slot i's monster, at index 2i+1, faces the adventurer at index 2i. Derived classes change the
 * line-up, drop chances and turn flow by overriding the virtual hooks, which the constructor calls
 * once its own fields are set. Peculiarity bonuses and combo lists are computed once and copied
 * from a previous battle when one is passed in. This keeps chained battles consistent.
 */
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class VestigesBattle : BattleAI
{
    /// <summary>
    /// Read by GetMonsterDatas and by the target adjustment in StartMain and StartMainCosmos.
    /// </summary>
    protected bool m_Boss;
    private _PECULIARITYDATA_ m_LeaderPecuData;
    private _PECULIARITYDATA_ m_FriendPecuData;
    /// <summary>
    /// Percent multipliers for the peculiarity bonuses. 100 means the table values apply unscaled.
    /// </summary>
    private int m_LeaderPecuRate;
    private int m_FriendPecuRate;
    protected _POINTDATA_ m_PointData;
    protected M2C_CreateBattle m_Protocol;

    public VestigesBattle(_POINTDATA_ pointData, bool boss, bool bCosmos, bool bFirst, M2C_DB_ADVENTURER_DATA[] adventurers, DB_ITEM_DATA[] itemList, int friendIndex, out _MONSTERDATA_[] monsterDatas, out _MAGICDATA_[][] adventurerMagics, BattleAI battle, M2C_CreateBattle protocol)
        : base(protocol.seed, battle)
    {
        // These fields must be set before GetMonsterDatas, because overrides read them.
        m_Boss = boss;

        m_PointData = pointData;
        m_Protocol = protocol;

        monsterDatas = GetMonsterDatas();
        // The array is twice the larger side, so each slot pair always has room for one monster
        // and one adventurer.
        m_Battlers = new Battler[Math.Max(monsterDatas.Length, adventurers.Length) * 2];

        if (bCosmos)
        {
            // Only the first battle of a cosmos sequence resets m_Linkable.
            if (bFirst)
                m_Linkable = 0;

            m_bCosmosMode = true;
        }

        for (int i = 0; i < monsterDatas.Length; ++i)
        {
            if (monsterDatas[i] == null) continue;

            Battler battler = m_Battlers[2 * i + 1] = new Battler();

            battler.m_pName = monsterDatas[i].pName;
            battler.m_nIndex = 2 * i + 1;
            // Each monster initially targets the adventurer in the same slot.
            battler.m_nTarget = 2 * i;
            battler.m_Type = monsterDatas[i].cType;
            battler.m_InitAttr = monsterDatas[i].Attr;
            battler.CalcAttr();

            for (int j = 0; j < 4 && j < monsterDatas[i].uSkills.Length; ++j)
            {
                battler.m_MagicDatas[j] = _GAMEDATA_<uint, _MAGICDATA_>.GetData(monsterDatas[i].uSkills[j]);
            }
            // Skill slots left empty, or beyond the monster's skill list, fall back to its normal
            // attack.
            for (int j = 0; j < 4; ++j)
            {
                if (battler.m_MagicDatas[j] == null)
                    battler.m_MagicDatas[j] = _GAMEDATA_<uint, _MAGICDATA_>.GetData(monsterDatas[i].uNormalAttack);
            }

            battler.m_nHP = battler.m_CalcAttr.nMaxHP;

            battler.m_uDropAdventurer = monsterDatas[i].uDropAdventurer;
            battler.m_cDropRank = monsterDatas[i].cDropRank;
            battler.m_nDropProb = GetDropProb(monsterDatas[i]);

            battler.m_uDropItem = monsterDatas[i].uDropItem;
            battler.m_nDropItemProb = GetDropItemProb(monsterDatas[i]);
            if (monsterDatas[i].id == pointData.uBoss)
            {
                battler.m_bIsFinalBoss = true;
            }
            else
            {
                battler.m_bIsFinalBoss = false;
            }

            // A non-empty shield string is parsed as an integer and cast as a fixed magic entry on
            // the monster's range targets. A string that fails to parse is ignored, and the
            // battler stays without a shield.
            if (monsterDatas[i].pShields != string.Empty)
            {
                _MAGICDATA_ tempdata = new _MAGICDATA_();
                tempdata = _GAMEDATA_<uint, _MAGICDATA_>.GetData(20001);
                if (null == tempdata) continue;
                try
                {
                    tempdata.nParam[0] = Convert.ToInt32(monsterDatas[i].pShields);
                    battler.m_nOldShield = tempdata.nParam[0];
                    List<Battler> targets = m_RangeFuncs[(int)tempdata.cRange](battler);
                    if (targets.Count > 0)
                    {
                        BaseMagic.CastMagic(this, battler, tempdata, tempdata.uGroup, targets, true);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        adventurerMagics = new _MAGICDATA_[adventurers.Length][];
        // A null battle also takes this branch, so the bonuses are computed fresh.
        if (!(battle is VestigesBattle))
        {
            m_LeaderPecuData = null != adventurers[0] ? _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(adventurers[0].uPecuiliarity) : null;
            m_LeaderPecuRate = 100;
            // Rank raises the rate by 10 per rank above 1, so rank 3 gives 120.
            if (null != adventurers[0] && adventurers[0].cRank > 0)
                m_LeaderPecuRate += adventurers[0].cRank * 10 - 10;

            if (m_LeaderPecuData != null && m_LeaderPecuData.cWeek != 0)
            {
                // The seed is also used as seconds from Utility.g_StartTime. When that day of the
                // week matches cWeek modulo 7, the rate doubles its base with +100.
                if (m_LeaderPecuData.cWeek % 7 == (int)Utility.g_StartTime.AddSeconds(protocol.seed).DayOfWeek)
                    m_LeaderPecuRate += 100;
            }
            // The leader gains 20 more when adventurer 1 shares its peculiarity, unless adventurer
            // 1 is the friend.
            if (friendIndex != 1 && adventurers.Length > 1 && null != adventurers[0] && null != adventurers[1] && adventurers[1].uPecuiliarity == adventurers[0].uPecuiliarity)
                m_LeaderPecuRate += 20;

            m_FriendPecuData = friendIndex < adventurers.Length && null != adventurers[friendIndex] ? _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(adventurers[friendIndex].uPecuiliarity) : null;
            m_FriendPecuRate = 100;
            if (null != m_FriendPecuData && adventurers[friendIndex].cRank > 0)
                m_FriendPecuRate += adventurers[friendIndex].cRank * 10 - 10;
            if (m_FriendPecuData != null && m_FriendPecuData.cWeek != 0)
            {
                if (m_FriendPecuData.cWeek % 7 == (int)Utility.g_StartTime.AddSeconds(protocol.seed).DayOfWeek)
                    m_FriendPecuRate += 100;
            }
        }
        else
        {
            m_LeaderPecuData = (battle as VestigesBattle).m_LeaderPecuData;
            m_FriendPecuData = (battle as VestigesBattle).m_FriendPecuData;
            m_LeaderPecuRate = (battle as VestigesBattle).m_LeaderPecuRate;
            m_FriendPecuRate = (battle as VestigesBattle).m_FriendPecuRate;
        }

        for (int i = 0; i < adventurers.Length; ++i)
        {
            if (null == adventurers[i])
            {
                // Empty party slots still get an all-null magic array. Because of this, the combo
                // filter below rejects every combo when any slot is empty.
                adventurerMagics[i] = new _MAGICDATA_[4];
                continue;
            }
            Battler battler = m_Battlers[2 * i] = new Battler();

            _ADVENTURERDATA_ adventurerdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurers[i].uAdventurerID);

            if (null != adventurerdata)
            {
                battler.m_pName = adventurerdata.pName;

                battler.m_Type = adventurerdata.cType;

                _ATTRIBDATA_ zAttr = adventurerdata.GetAttr(adventurers[i].cLevel, adventurers[i].cRank);
                // Each item owned by this adventurer (lAdventurer matches lUniqueID) adds its
                // stats to the level and rank attributes.
                foreach (DB_ITEM_DATA item in itemList)
                {
                    if (item.lAdventurer == adventurers[i].lUniqueID)
                    {
                        _ATTRIBDATA_ itemAttr = new _ATTRIBDATA_();
                        itemAttr.nMaxHP = item.nHP;
                        itemAttr.nATK = item.nAtk;
                        itemAttr.nDEF = item.nDef;
                        itemAttr.nResume = item.nResume;
                        itemAttr.nHit = item.nHit;
                        itemAttr.nDodge = item.nDodge;
                        itemAttr.nCritical = item.nCritical;
                        itemAttr.nResistance = item.nResistance;
                        zAttr += itemAttr;
                    }
                }
                battler.m_InitAttr = zAttr;
                battler.m_cInitOrder = (byte)i;
                battler.m_nIndex = 2 * i;
            }
            else
            {
                battler.m_pName = string.Empty;

                battler.m_Type = _GAMEDATA_.AtkType.NONE;

                battler.m_InitAttr = new _ATTRIBDATA_();
            }

            if (null != m_LeaderPecuData)
            {
                // cRange 4 applies to every adventurer, and otherwise only to matching types.
                // AttrRate is scaled by rate/10000 and AttrAdd by rate/100. Leader and friend
                // bonuses stack, with the friend's applied to the already boosted attributes.
                if (m_LeaderPecuData.cRange == 4 || m_LeaderPecuData.cRange == (byte)battler.m_Type)
                    battler.m_InitAttr = battler.m_InitAttr + battler.m_InitAttr * m_LeaderPecuData.AttrRate * m_LeaderPecuRate / 10000 + m_LeaderPecuData.AttrAdd * m_LeaderPecuRate / 100;
            }
            if (null != m_FriendPecuData)
            {
                if (m_FriendPecuData.cRange == 4 || m_FriendPecuData.cRange == (byte)battler.m_Type)
                    battler.m_InitAttr = battler.m_InitAttr + battler.m_InitAttr * m_FriendPecuData.AttrRate * m_FriendPecuRate / 10000 + m_FriendPecuData.AttrAdd * m_FriendPecuRate / 100;
            }

            battler.CalcAttr();

            // This shares the battler's array instead of copying it, so the skills filled in below
            // also appear in adventurerMagics.
            adventurerMagics[i] = battler.m_MagicDatas;

            for (int j = 0; j < 4 && j < adventurers[i].uSkills.Length; ++j)
            {
                battler.m_MagicDatas[j] = _GAMEDATA_<uint, _MAGICDATA_>.GetData(adventurers[i].uSkills[j]);
            }
            for (int j = 0; j < 4; ++j)
            {
                // Normal-attack fallback needs adventurer data, so slots of unknown adventurers
                // may stay null.
                if (null == battler.m_MagicDatas[j] && null != adventurerdata)
                    battler.m_MagicDatas[j] = _GAMEDATA_<uint, _MAGICDATA_>.GetData(adventurerdata.uNormalAttack);
            }

            battler.m_nHP = battler.m_CalcAttr.nMaxHP;
        }

        // Parties of fewer than three get no combos. Otherwise a combo is kept only if every
        // adventurer has at least one skill that satisfies it. The inner index reaching the
        // array's length means no skill matched, and the outer index reaching the end means all
        // adventurers matched.
        if (null != battle)
            m_ComboDatas = battle.m_ComboDatas;
        else if (adventurers.Length < 3)
            m_ComboDatas = new List<_COMBODATA_>();
        else
        {
            m_ComboDatas = new List<_COMBODATA_>(_GAMEDATA_<uint, _COMBODATA_>.GetMaxCount());
            // Iteration stops at the first null entry from GetByIndex.
            for (int index = 0; ; ++index)
            {
                _COMBODATA_ combodata = _GAMEDATA_<uint, _COMBODATA_>.GetByIndex(index);

                if (null == combodata)
                    break;
                int i = 0;
                for (; i < adventurerMagics.Length; ++i)
                {
                    int j = 0;
                    for (; j < adventurerMagics[i].Length; ++j)
                    {
                        if (null != adventurerMagics[i][j] && combodata.IsSatisfy(adventurerMagics[i][j]))
                            break;
                    }
                    if (j >= adventurerMagics[i].Length)
                        break;
                }
                if (i >= adventurerMagics.Length)
                    m_ComboDatas.Add(combodata);
            }
        }
        ShuffleTarget();
    }

    /// <summary>
    /// Normal fights draw three monsters at random, and duplicates are possible. Boss fights place
    /// the point boss in slot 0, at index 1, and a random monster in slot 2. Slot 1 stays null.
    /// </summary>
    protected virtual _MONSTERDATA_[] GetMonsterDatas()
    {
        _MONSTERDATA_[] monsterDatas = new _MONSTERDATA_[3];
        if (!m_Boss)
        {
            for (int i = 0; i < monsterDatas.Length; ++i)
                monsterDatas[i] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uMonsters[Utility.GetRandomInt(m_Random, m_PointData.uMonsters.Length)]);
        }
        else
        {
            monsterDatas[0] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uBoss);
            monsterDatas[2] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uMonsters[Utility.GetRandomInt(m_Random, m_PointData.uMonsters.Length)]);
        }
        return monsterDatas;
    }

    protected virtual int GetDropProb(_MONSTERDATA_ monsterdata)
    {
        int prop = monsterdata.nDropProb;
        // Activity type 4 scales the chance up by nParam[2] percent. For example, 40 with a
        // parameter of 50 becomes 60.
        if (null != m_Protocol.ActivityData && m_Protocol.ActivityData.cType == 4)
            prop += prop * m_Protocol.ActivityData.nParam[2] / 100;
        return prop;
    }
    protected virtual int GetDropItemProb(_MONSTERDATA_ monsterdata)
    {
        int prop = monsterdata.nDropItemProb;
        if (null != m_Protocol.ActivityData && m_Protocol.ActivityData.cType == 4)
            prop += prop * m_Protocol.ActivityData.nParam[2] / 100;
        return prop;
    }

    public override void StartMain(byte[] orders)
    {
        base.StartMain(orders);
        // In the base boss layout index 3 is empty, so after the base setup the middle adventurer
        // is pointed at index 1, the boss.
        if (m_Boss && m_Battlers.Length > 2 && null != m_Battlers[2])
            m_Battlers[2].m_nTarget = 1;
    }

    public override void StartMainCosmos(byte[] orders)
    {
        base.StartMainCosmos(orders);
        if (m_Boss && m_Battlers.Length > 2 && null != m_Battlers[2])
            m_Battlers[2].m_nTarget = 1;
    }
}
