/*
 * Builds a player-versus-player battle from an M2C_CreateBattle message and then runs it as a
 * stepped coroutine. The constructor lays battlers out in pairs, with player i at even slot 2*i
 * and enemy i at the odd slot after it. It works out leader peculiarity bonuses, fills each side's
 * four skill slots, and collects combos that the skill arrays in adventurerMagics satisfy.
 * StartMain comes after the constructor: it reorders player slots and their skills from the order
 * bytes, shuffles enemy skills with m_Random, and wraps Main in a CoroutineManager.Coroutine.
 * CoroutineManager steps each registered coroutine once per Execute call, and a routine may yield
 * another IEnumerator to run it as a nested call.
 */
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Coroutine;

public class PVPBattle : VestigesBattle
{
    /// <summary>
    /// Player-side leader peculiarity, read from adventurers[0]. It is null when that leader is
    /// null or has no table entry, and it is applied to player battlers whose type its cRange
    /// covers.
    /// </summary>
    _PECULIARITYDATA_ m_LeaderPecuData;
    /// <summary>
    /// Second player-side peculiarity. The constructor's computing branch sets it to null, so only
    /// a value copied from a previous battle can apply it.
    /// </summary>
    _PECULIARITYDATA_ m_FriendPecuData;
    /// <summary>
    /// Percentage scale for m_LeaderPecuData: it starts at 100 and gains rank, weekday and
    /// matching-pair bonuses.
    /// </summary>
    int m_LeaderPecuRate;
    int m_FriendPecuRate;
    /// <summary>
    /// Enemy-side counterpart of m_LeaderPecuData, read from protocol.enemys[0] and applied to
    /// enemy battlers.
    /// </summary>
    _PECULIARITYDATA_ m_EnemyLeaderPecuData;
    int m_EnemyLeaderPecuRate;

    public PVPBattle(_POINTDATA_ pointData,
        bool boss, bool bCosmos, bool bFirst,
        M2C_DB_ADVENTURER_DATA[] adventurers,
        DB_ITEM_DATA[] itemList,
        int friendIndex,
        out _MONSTERDATA_[] monsterDatas,
        out _MAGICDATA_[][] adventurerMagics,
        BattleAI battle,
        M2C_CreateBattle protocol)
        : base(pointData, boss, bCosmos, bFirst, adventurers, itemList,
        friendIndex, out monsterDatas, out adventurerMagics, battle, protocol)
    {

        // m_Protocol has to be assigned before GetMonsterDatas runs, because that method reads
        // m_Protocol.enemys.
        m_Boss = boss;
        m_PointData = pointData;
        m_Protocol = protocol;

        monsterDatas = GetMonsterDatas();

        // Two slots per position. GetMonsterDatas always returns 3 entries, so the array holds at
        // least 6 slots; with 5 enemies it holds 10.
        m_Battlers = new Battler[Math.Max(monsterDatas.Length, protocol.enemys.Length) * 2];

        bIsPVP = true;

        m_Linkable = 1;

        adventurerMagics = new _MAGICDATA_[adventurers.Length][];
        // A null battle is not a VestigesBattle, so a fresh battle computes its bonuses here. Any
        // other battle has them copied from it, read as a PVPBattle.
        if (!(battle is VestigesBattle))
        {
            m_LeaderPecuData = adventurers[0] != null ? _GAMEDATA_<UInt32, _PECULIARITYDATA_>.GetData(adventurers[0].uPecuiliarity) : null;
            m_LeaderPecuRate = 100;
            m_EnemyLeaderPecuData = protocol.enemys[0] != null ? _GAMEDATA_<UInt32, _PECULIARITYDATA_>.GetData(protocol.enemys[0].uPecuiliarity) : null;
            m_EnemyLeaderPecuRate = 100;
            // Rank adds 10 for each rank above 1: cRank 3 gives 100 + 20 = 120, and cRank 1 adds
            // nothing.
            if (adventurers[0] != null && adventurers[0].cRank > 0)
            {
                m_LeaderPecuRate += adventurers[0].cRank * 10 - 10;
            }
            // cWeek is taken mod 7 and compared with the weekday of g_StartTime plus protocol.seed
            // seconds, so the day comes from the seed rather than the local clock. cWeek 7 gives 0
            // (Sunday), and cWeek 0 skips the bonus.
            if (m_LeaderPecuData != null && m_LeaderPecuData.cWeek != 0)
            {
                int week = m_LeaderPecuData.cWeek % 7;
                DateTime now = TELRELIN.Utility.g_StartTime.AddSeconds(protocol.seed);

                if (week == (int)now.DayOfWeek)
                {
                    m_LeaderPecuRate += 100;
                }
            }
            // A leader and second member that share a peculiarity add 20, except when friendIndex
            // is 1. Example: rank 3, a matching weekday and a matching pair give 100 + 20 + 100 +
            // 20 = 240.
            if (friendIndex != 1 && adventurers.Length > 1 && adventurers[0] != null && adventurers[1] != null && adventurers[1].uPecuiliarity == adventurers[0].uPecuiliarity)
            {
                m_LeaderPecuRate += 20;
            }

            // The same rank, weekday and pair rules as for the player leader, applied here to
            // enemys[0] and enemys[1].
            if (protocol.enemys[0] != null && protocol.enemys[0].cRank > 0)
            {
                m_EnemyLeaderPecuRate += protocol.enemys[0].cRank * 10 - 10;
            }
            if (m_EnemyLeaderPecuData != null && m_EnemyLeaderPecuData.cWeek != 0)
            {
                int week = m_EnemyLeaderPecuData.cWeek % 7;
                DateTime now = TELRELIN.Utility.g_StartTime.AddSeconds(protocol.seed);

                if (week == (int)now.DayOfWeek)
                {
                    m_EnemyLeaderPecuRate += 100;
                }
            }
            if (friendIndex != 1 && protocol.enemys.Length > 1 && protocol.enemys[0] != null && protocol.enemys[1] != null && protocol.enemys[1].uPecuiliarity == protocol.enemys[0].uPecuiliarity)
            {
                m_EnemyLeaderPecuRate += 20;
            }

            // The computing branch leaves the friend bonus off, at a neutral 100 percent.
            m_FriendPecuData = null;
            m_FriendPecuRate = 100;
        }
        else
        {
            m_LeaderPecuData = (battle as PVPBattle).m_LeaderPecuData;
            m_FriendPecuData = (battle as PVPBattle).m_FriendPecuData;
            m_LeaderPecuRate = (battle as PVPBattle).m_LeaderPecuRate;
            m_FriendPecuRate = (battle as PVPBattle).m_FriendPecuRate;
            m_EnemyLeaderPecuData = (battle as PVPBattle).m_EnemyLeaderPecuData;
            m_EnemyLeaderPecuRate = (battle as PVPBattle).m_EnemyLeaderPecuRate;
        }

        // Enemies are built first, and their magic arrays go into adventurerMagics[i] so the first
        // combo scan sees them.
        for (int i = 0; i < protocol.enemys.Length; i++)
        {
            if (protocol.enemys[i] == null)
                continue;
            // Enemy i takes odd slot 2*i+1 and faces player slot 2*i.
            Battler b = m_Battlers[2 * i + 1] = new PVPBattle.Battler();
            _ADVENTURERDATA_ data = _GAMEDATA_<UInt32, _ADVENTURERDATA_>.GetData(protocol.enemys[i].uAdventurerID);
            if (data != null)
            {
                b.m_pName = data.pName;
                b.m_Type = data.cType;
                b.m_InitAttr = data.GetAttr(protocol.enemys[i].cLevel, protocol.enemys[i].cRank);
                b.m_nIndex = 2 * i + 1;
                b.m_nTarget = 2 * i;
            }
            else
            {
                // An enemy with no table data keeps its battler but gets no attributes, skills or
                // HP, and adventurerMagics[i] stays null.
                continue;
            }
            if (m_EnemyLeaderPecuData != null)
            {
                // cRange 4 covers every type; any other value must equal the battler's type byte.
                // The rate acts as a percent: the AttrRate term is multiplied by the rate and
                // divided by 10000, and AttrAdd is multiplied by the rate over 100.
                if (m_EnemyLeaderPecuData.cRange == 4 || m_EnemyLeaderPecuData.cRange == (Byte)b.m_Type)
                {
                    b.m_InitAttr = b.m_InitAttr + b.m_InitAttr * m_EnemyLeaderPecuData.AttrRate * m_EnemyLeaderPecuRate / 10000 + m_EnemyLeaderPecuData.AttrAdd * m_EnemyLeaderPecuRate / 100;
                }
            }
            b.CalcAttr();
            // The array is stored before it is filled, so the writes below also show through
            // adventurerMagics[i].
            adventurerMagics[i] = b.m_MagicDatas;
            // At most four listed skills are used, and an id the table does not know leaves a null
            // slot.
            for (int j = 0; j < 4 && j < protocol.enemys[i].uSkills.Length; j++)
            {
                b.m_MagicDatas[j] = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData(protocol.enemys[i].uSkills[j]);
            }
            // Empty slots, including those past a short uSkills list, fall back to the
            // adventurer's normal attack.
            for (int j = 0; j < 4; j++)
            {
                if (b.m_MagicDatas[j] == null && data != null)
                {
                    b.m_MagicDatas[j] = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData(data.uNormalAttack);
                }
            }
            // HP starts full, at the maximum that CalcAttr has just derived.
            b.m_nHP = (int)b.m_CalcAttr.nMaxHP;
        }

        // With a previous battle, its combo list is shared. A party of fewer than three members
        // gets no combos.
        if (battle != null)
        {
            m_ComboDatas = battle.m_ComboDatas;
        }
        else if (adventurers.Length < 3)
        {
            m_ComboDatas = new List<_COMBODATA_>();
        }
        else
        {
            // Walks the combo table by index until GetByIndex returns null. A combo is kept only
            // if each adventurerMagics entry has at least one skill that satisfies it; a null
            // entry ends the check and drops the combo.
            m_ComboDatas = new List<_COMBODATA_>(_GAMEDATA_<UInt32, _COMBODATA_>.GetMaxCount());
            for (int i = 0; ; i++)
            {
                _COMBODATA_ data = _GAMEDATA_<UInt32, _COMBODATA_>.GetByIndex(i);
                if (data == null)
                    break;
                int j = 0;
                for (; j < adventurerMagics.Length; j++)
                {
                    if (adventurerMagics[j] == null)
                    {
                        break;
                    }
                    int k = 0;

                    for (; k < adventurerMagics[j].Length; k++)
                    {
                        if (adventurerMagics[j][k] != null && data.IsSatisfy(adventurerMagics[j][k]))
                            break;
                    }

                    if (k >= adventurerMagics[j].Length)
                    {
                        break;
                    }
                }

                if (j >= adventurerMagics.Length)
                {
                    m_ComboDatas.Add(data);
                }
            }
        }

        // Player battlers take the even slots. Each one overwrites adventurerMagics[i], so entries
        // that held enemy skills now hold player skills.
        for (int i = 0; i < adventurers.Length; i++)
        {
            if (adventurers[i] == null)
            {
                // An empty position still gets a four-slot array of nulls, so the second combo
                // scan can read every entry.
                adventurerMagics[i] = new _MAGICDATA_[4];
                continue;
            }
            // m_nTarget is not set for player battlers here; StartMain assigns it after
            // reordering.
            Battler b = m_Battlers[2 * i] = new PVPBattle.Battler();

            _ADVENTURERDATA_ data = _GAMEDATA_<UInt32, _ADVENTURERDATA_>.GetData(adventurers[i].uAdventurerID);
            if (data != null)
            {
                b.m_pName = data.pName;
                b.m_Type = data.cType;
                b.m_InitAttr = data.GetAttr(adventurers[i].cLevel, adventurers[i].cRank);
            }
            else
            {
                // An adventurer with no table data becomes a blank battler with no type and
                // default attributes, and it gets no normal-attack fallback below.
                b.m_pName = "";
                b.m_Type = _GAMEDATA_.AtkType.NONE;
                b.m_InitAttr = new _ATTRIBDATA_();
            }

            // Leader and friend bonuses stack: the friend term is computed from attributes that
            // already include the leader term.
            if (m_LeaderPecuData != null)
            {
                if (m_LeaderPecuData.cRange == 4 || m_LeaderPecuData.cRange == (Byte)b.m_Type)
                {
                    b.m_InitAttr = b.m_InitAttr + b.m_InitAttr * m_LeaderPecuData.AttrRate * m_LeaderPecuRate / 10000 + m_LeaderPecuData.AttrAdd * m_LeaderPecuRate / 100;
                }
            }
            if (m_FriendPecuData != null)
            {
                if (m_FriendPecuData.cRange == 4 || m_FriendPecuData.cRange == (Byte)b.m_Type)
                {
                    b.m_InitAttr = b.m_InitAttr + b.m_InitAttr * m_FriendPecuData.AttrRate * m_FriendPecuRate / 10000 + m_FriendPecuData.AttrAdd * m_FriendPecuRate / 100;
                }
            }
            b.CalcAttr();
            // m_cInitOrder keeps the original party position. StartMain later moves battlers and
            // rewrites m_nIndex, but not this field.
            b.m_cInitOrder = (Byte)i;
            b.m_nIndex = 2 * i;
            adventurerMagics[i] = b.m_MagicDatas;
            for (int j = 0; j < 4 && j < adventurers[i].uSkills.Length; j++)
            {
                b.m_MagicDatas[j] = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData(adventurers[i].uSkills[j]);
            }
            for (int j = 0; j < 4; j++)
            {
                if (b.m_MagicDatas[j] == null && data != null)
                {
                    b.m_MagicDatas[j] = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData(data.uNormalAttack);
                }
            }
            b.m_nHP = (int)b.m_CalcAttr.nMaxHP;
        }
        // The scan runs again now that player skills overwrite adventurerMagics. Combos
        // found in the enemy pass stay, and each combo is added once.
        if (battle != null)
        {
            m_ComboDatas = battle.m_ComboDatas;
        }
        else if (adventurers.Length < 3)
        {
            if (m_ComboDatas.Count == 0)
            {
                m_ComboDatas = new List<_COMBODATA_>();
            }
        }
        else
        {
            if (m_ComboDatas.Count == 0)
            {
                m_ComboDatas = new List<_COMBODATA_>(_GAMEDATA_<UInt32, _COMBODATA_>.GetMaxCount());
            }
            // There is no null check on adventurerMagics[j] in this pass, because the player loop
            // has just assigned every entry.
            for (int i = 0; ; i++)
            {
                _COMBODATA_ data = _GAMEDATA_<UInt32, _COMBODATA_>.GetByIndex(i);
                if (data == null)
                    break;
                int j = 0;
                for (; j < adventurerMagics.Length; j++)
                {
                    int k = 0;
                    for (; k < adventurerMagics[j].Length; k++)
                    {
                        if (adventurerMagics[j][k] != null && data.IsSatisfy(adventurerMagics[j][k]))
                            break;
                    }

                    if (k >= adventurerMagics[j].Length)
                    {
                        break;
                    }
                }
                if (j >= adventurerMagics.Length && !m_ComboDatas.Contains(data))
                {
                    m_ComboDatas.Add(data);
                }
            }
        }
        ShuffleTarget();
    }

    protected override _MONSTERDATA_[] GetMonsterDatas()
    {
        // Always three entries, read from enemys[0..2]. Missing or null enemies, and entries without
        // data, stay empty.
        _MONSTERDATA_[] monsterDatas = new _MONSTERDATA_[3];

        for (int i = 0; i < 3; i++)
        {
            monsterDatas[i] = new _MONSTERDATA_();
            if (i >= m_Protocol.enemys.Length || m_Protocol.enemys[i] == null)
                continue;
            _ADVENTURERDATA_ data = _GAMEDATA_<UInt32, _ADVENTURERDATA_>.GetData(m_Protocol.enemys[i].uAdventurerID);
            if (data == null)
                continue;
            // Only display fields and the type are copied; battle stats live on the battlers the
            // constructor builds.
            monsterDatas[i].pAtlas = data.pAtlas;
            monsterDatas[i].pName = data.pName;
            monsterDatas[i].pSprite = data.pSprite;
            monsterDatas[i].cType = data.cType;
        }

        return monsterDatas;
    }

    public override void StartMain(Byte[] orders)
    {
        // Odd enemy slots are copied across unchanged; only player slots and skill orders are
        // rearranged.
        Battler[] beforeSortBattlers = m_Battlers;
        m_Battlers = new Battler[beforeSortBattlers.Length];

        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            m_Battlers[i] = beforeSortBattlers[i];
        }

        // The last order byte holds one 2-bit pick per player slot, lowest bits first, and each
        // pick names the original player placed there. Example: 6 (binary 00 01 10) puts player 2
        // in slot 0, player 1 in slot 2 and player 0 in slot 4.
        int index = orders[orders.Length - 1];

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            m_Battlers[i] = beforeSortBattlers[(index % 4) * 2];
            if (m_Battlers[i] != null)
            {
                m_Battlers[i].m_nIndex = i;
                // Each placed player now targets the enemy directly after it.
                m_Battlers[i].m_nTarget = i + 1;
            }
            index /= 4;
        }

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            if (m_Battlers[i] == null)
                continue;
            // orders[k] reorders the skills of whoever now sits in player slot k, using two bits
            // per skill. Example: 27 (binary 00 01 10 11) reverses the four skills, and 228 keeps
            // them as they are.
            index = orders[i / 2];
            _MAGICDATA_[] datas = m_Battlers[i].m_MagicDatas;
            // A new array is filled, so every pick reads the unchanged old order. Past four skills
            // the bits run out, and the remaining slots all get datas[0].
            m_Battlers[i].m_MagicDatas = new _MAGICDATA_[datas.Length];

            for (int j = 0; j < datas.Length; j++)
            {
                m_Battlers[i].m_MagicDatas[j] = datas[index % 4];
                index /= 4;
            }
        }

        // Each enemy at slots 1, 3 and 5 gets four random swaps from m_Random, so those slots must
        // hold battlers. The calls alternate between the three enemies, so reordering them changes
        // which swaps a given seed produces.
        for (int i = 0; i < 4; i++)
        {
            int index3 = TELRELIN.Utility.GetRandomInt(m_Random, 4);
            _MAGICDATA_ temp = m_Battlers[1].m_MagicDatas[i];
            m_Battlers[1].m_MagicDatas[i] = m_Battlers[1].m_MagicDatas[index3];
            m_Battlers[1].m_MagicDatas[index3] = temp;
            index3 = TELRELIN.Utility.GetRandomInt(m_Random, 4);
            temp = m_Battlers[3].m_MagicDatas[i];
            m_Battlers[3].m_MagicDatas[i] = m_Battlers[3].m_MagicDatas[index3];
            m_Battlers[3].m_MagicDatas[index3] = temp;
            index3 = TELRELIN.Utility.GetRandomInt(m_Random, 4);
            temp = m_Battlers[5].m_MagicDatas[i];
            m_Battlers[5].m_MagicDatas[i] = m_Battlers[5].m_MagicDatas[index3];
            m_Battlers[5].m_MagicDatas[index3] = temp;
        }

        m_Coroutine = new CoroutineManager.Coroutine(Main());
    }
}
namespace TELRELIN.Coroutine
{
    public class CoroutineManager
    {
        /// <summary>
        /// One coroutine together with its call stack. Yielding an IEnumerator suspends the current
        /// routine and runs the yielded one until it finishes.
        /// </summary>
        protected class Coroutine
        {
            System.Collections.IEnumerator currentRoutine;
            readonly Stack<System.Collections.IEnumerator> stackFrame = new Stack<System.Collections.IEnumerator>();
            /// <summary>
            /// Counts Execute calls, including calls that only switch routines or end the
            /// coroutine.
            /// </summary>
            public UInt32 m_uFrameCount { get; private set; }

            public Coroutine(System.Collections.IEnumerator entryPoint)
            {
                this.currentRoutine = entryPoint;
                m_uFrameCount = 0;
            }

            /// <summary>
            /// Advances one step per call. Pushing a yielded IEnumerator, or popping back from a
            /// finished inner routine, each costs a call without advancing the other routine.
            /// Example: a parent yields a child that yields once; call 1 pushes, call 2 runs the
            /// child, call 3 returns to the parent and call 4 resumes it. Returns false only when
            /// the outermost routine ends.
            /// </summary>
            public bool Execute()
            {
                ++m_uFrameCount;
                if (this.currentRoutine.MoveNext())
                {
                    System.Collections.IEnumerator entryPoint = this.currentRoutine.Current as System.Collections.IEnumerator;
                    if (null != entryPoint)
                    {
                        this.stackFrame.Push(this.currentRoutine);
                        this.currentRoutine = entryPoint;
                    }
                }
                else if (0 < stackFrame.Count)
                {
                    this.currentRoutine = stackFrame.Pop();
                }
                else
                {
                    //End Of Coroutine
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Static, so handles are unique across all managers. The value 0 is skipped because it
        /// marks that no coroutine is current.
        /// </summary>
        static UInt32 m_uHandle = 1;
        UInt32 m_uCurrentCoroutine;

        /// <summary>
        /// Sorted by handle, so each tick steps coroutines in ascending handle order.
        /// </summary>
        SortedDictionary<UInt32, Coroutine> m_Dict = new SortedDictionary<UInt32, Coroutine>();

        /// <summary>
        /// The returned handle is used by StopCoroutine and the query methods. The coroutine takes
        /// its first step on the next Execute.
        /// </summary>
        public UInt32 StartCoroutine(System.Collections.IEnumerator entryPoint)
        {
            if (0 == m_uHandle)
                m_uHandle++;
            m_Dict.Add(m_uHandle, new Coroutine(entryPoint));
            return m_uHandle++;
        }

        public void StopCoroutine(UInt32 handle)
        {
            m_Dict.Remove(handle);
        }

        /// <summary>
        /// Acts only during Execute; outside it the current handle is 0 and the call does nothing.
        /// </summary>
        public void StopCurrentCoroutine()
        {
            if(m_uCurrentCoroutine != 0)
                StopCoroutine(m_uCurrentCoroutine);
        }

        public Boolean HaveCoroutine(UInt32 handle)
        {
            Coroutine coroutine;
            return m_Dict.TryGetValue(handle, out coroutine);
        }

        /// <summary>
        /// UInt32.MaxValue signals a handle that is unknown or has finished.
        /// </summary>
        public UInt32 GetCoroutineFrameCount(UInt32 handle)
        {
            Coroutine coroutine;
            if (m_Dict.TryGetValue(handle, out coroutine))
            {
                return coroutine.m_uFrameCount;
            }
            return UInt32.MaxValue;
        }

        public UInt32 CurrentCoroutine { get { return m_uCurrentCoroutine; } }

        /// <summary>
        /// Iterates over a copy, so a step may start or stop coroutines without breaking the loop.
        /// A coroutine stopped by an earlier one still takes its step in this tick, while one
        /// started during the tick waits for the next.
        /// </summary>
        public void Execute()
        {
            SortedDictionary<UInt32, Coroutine> m_DictCopy = new SortedDictionary<UInt32,Coroutine>(m_Dict);

            foreach (KeyValuePair<UInt32, Coroutine> it in m_DictCopy)
            {
                m_uCurrentCoroutine = it.Key;
                try{
                    if (!it.Value.Execute())
                    {
                        m_Dict.Remove(it.Key);
                    }
                }
                catch
                {
                    // An exception from a step ends that coroutine and is not rethrown; the
                    // remaining coroutines still run.
                    m_Dict.Remove(it.Key);
                }
            }
            // Reset so that StopCurrentCoroutine has no effect between ticks.
            m_uCurrentCoroutine = 0;
        }
    }
}
