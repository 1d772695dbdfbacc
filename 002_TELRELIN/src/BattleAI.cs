/*
 * Runs a seeded, turn-based battle between two sides that sit in alternating slots of m_Battlers,
 * even indices on one side and odd on the other. Every visible event is recorded as an
 * ActionResult in m_ActionResules, for a caller to read each time the coroutine pauses.
 * CreateBattle picks a subclass, StartMain or StartMainCosmos reorders the even side from an order
 * byte array and starts an iterator (Main or MainCosmos), and ExecuteMain advances it. Each action
 * runs upkeep (ExecuteBuff), optional combos that spend m_Linkable, then individual casts, all
 * through BaseMagic.CastMagic. Every random draw comes from the single m_Random, so the order of
 * calls that draw from it fixes the outcome for a given seed.
 */
using System;
using System.Collections.Generic;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using GameServer = TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Coroutine;

public class BattleAI : CoroutineManager
{
    /// <summary>
    /// Both the number of magic slots each Battler holds and the number of actions Main runs per
    /// round; m_nAction % TOTAL_ACTION picks which magic every battler uses on a given action.
    /// </summary>
    public const int TOTAL_ACTION = 4;

    /// <summary>
    /// Single stream for hit, critical, damage variance, drops, random targeting and shuffles. It
    /// may be carried over from a previous BattleAI by the constructor, so adding, removing or
    /// reordering draws changes every later outcome.
    /// </summary>
    protected TELRELIN.Random m_Random;
    /// <summary>
    /// Created by StartMain or StartMainCosmos and stepped by ExecuteMain.
    /// </summary>
    protected Coroutine m_Coroutine;

    /// <summary>
    /// Target selectors indexed by a magic's cRange value 0 to 9, filled in the constructor.
    /// Several methods compare entries against specific methods to tell which selector a magic
    /// uses.
    /// </summary>
    protected RangeFunc[] m_RangeFuncs = new RangeFunc[10];
    protected delegate List<Battler> RangeFunc(Battler attacker);

    /// <summary>
    /// Events of the latest step only; most execute methods clear it first, so the consumer must
    /// read it every time the coroutine pauses.
    /// </summary>
    public List<ActionResult> m_ActionResules = new List<ActionResult>();
    /// <summary>
    /// Collects every drop across the battles that share it through the constructor; unlike
    /// m_ActionResules it is never cleared here.
    /// </summary>
    public List<DropResult> m_Drops;

    /// <summary>
    /// Combo points of the even side. Main spends 1 per combo and adds 1 at round end or when a
    /// winner appears; in cosmos mode casts add to it up to a cap of 75, and cosmos combos spend
    /// 25, 50 or 75.
    /// </summary>
    public int m_Linkable;
    /// <summary>
    /// Odd-side counterpart of m_Linkable, spent and refilled by Main only when bIsPVP is set.
    /// </summary>
    public int m_EnemyLinkable;
    /// <summary>
    /// Searched from last to first by the combo checks, so a later entry wins when several match.
    /// </summary>
    public List<_COMBODATA_> m_ComboDatas;
    /// <summary>
    /// Battlers by slot: even indices form one side and odd indices the other, and index parity is
    /// how range functions, drop rules and the winner check tell the sides apart. Entries may be
    /// null.
    /// </summary>
    protected Battler[] m_Battlers;
    /// <summary>
    /// Running action counter; BaseMagic reads it to time effects and casts read it to pick the
    /// magic slot.
    /// </summary>
    protected int m_nAction;
	
    /// <summary>
    /// Turns on the odd side's combo and its m_EnemyLinkable gains in Main.
    /// </summary>
    protected bool bIsPVP;
	/// <summary>
	/// Shuffled codes from ShuffleTarget, each odd slot / 2 * 10 plus a 1-based magic position;
	/// MainCosmos and GetNextTarget take the first entry whose owner is alive.
	/// </summary>
	protected int[] m_EnemySkillAry;

	/// <summary>
	/// When set, casts outside combos by slots 0, 2 and 4 raise m_Linkable in CastMagic.
	/// </summary>
	public bool m_bCosmosMode;
    /// <summary>
    /// Tier chosen by CheckCosmosCombo (0, 1 or 2), added to the base magic ids in
    /// ExecuteCosmosCombo.
    /// </summary>
    public int m_CosmosComboAdd;

    /// <summary>
    /// With no previous battle, starts a fresh random stream from seed with linkable counts 2 and
    /// 1. Otherwise it reuses the earlier battle's m_Random and m_Drops and copies its linkable
    /// counts, so chained battles continue one deterministic sequence and one drop list.
    /// </summary>
    protected BattleAI(int seed, BattleAI battle)
    {
        // Func
        m_RangeFuncs[0] = RangeFuncNone;
        m_RangeFuncs[1] = RangeFuncOurSingle;
        m_RangeFuncs[2] = RangeFuncEnemySingle;
        m_RangeFuncs[3] = RangeFuncOurRandom;
        m_RangeFuncs[4] = RangeFuncEnemyRandom;
        m_RangeFuncs[5] = RangeFuncOurNext;
        m_RangeFuncs[6] = RangeFuncEnemyNext;
        m_RangeFuncs[7] = RangeFuncOurAll;
        m_RangeFuncs[8] = RangeFuncEnemyAll;
        m_RangeFuncs[9] = RangeFuncOurBody;

        if (null == battle)
        {
            m_Random = new TELRELIN.Random(seed);
            m_Drops = new List<DropResult>();
            m_Linkable = 2;
            m_EnemyLinkable = 1;
        }
        else
        {
            m_Random = battle.m_Random;
            m_Drops = battle.m_Drops;
            m_Linkable = battle.m_Linkable;
            m_EnemyLinkable = battle.m_EnemyLinkable;
        }
    }

    public int Action
    {
        get
        {
            return m_nAction;
        }
    }

	/// <summary>
	/// Chooses the subclass by testing in a fixed order: PVP flag first, then an activity of cType
	/// 1, then own equal to -1, then a point with uRound 1, and VestigesBattle otherwise. A
	/// protocol that matches several tests gets the earliest one. With a null protocol only the
	/// uRound test applies. The out parameters are filled by the chosen constructor.
	/// </summary>
	public static BattleAI CreateBattle(_POINTDATA_ pointData, bool boss, bool bCosmos, bool bFirst, GameServer.M2C_DB_ADVENTURER_DATA[] adventurers, GameServer.DB_ITEM_DATA[] itemList, int friendIndex, out _MONSTERDATA_[] monsterDatas, out _MAGICDATA_[][] adventurerMagics, BattleAI battle, GameServer.M2C_CreateBattle protocol)
    {
        if(null != protocol && protocol.bPVPMode)
            return new PVPBattle(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol);
		if(null != protocol && protocol.ActivityData != null && protocol.ActivityData.cType == 1)
			return new ChaosBattle(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol);
		if(null != protocol && protocol.own == -1)
			return new TerritoryBattle(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol);
		if(pointData.uRound == 1)
			return new TeamBossBattle(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol);
		return new VestigesBattle(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol);
	}

    /// <summary>
    /// Empty list; every caller skips the cast when the target list is empty.
    /// </summary>
    protected List<Battler> RangeFuncNone(Battler attacker)
    {
        return new List<Battler>();
    }

    /// <summary>
    /// Targets only the caster.
    /// </summary>
    protected List<Battler> RangeFuncOurSingle(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        list.Add(attacker);

        return list;
    }

    /// <summary>
    /// Walks from the attacker's m_nTarget in steps of 2 with wrap-around and returns the first
    /// living battler: with six slots and target 3 it tries 3, 5, 1. Empty if all slots of that
    /// parity are null or dead.
    /// </summary>
    protected List<Battler> RangeFuncEnemySingle(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            Battler battler = m_Battlers[(attacker.m_nTarget + i) % m_Battlers.Length];
            if (null == battler || battler.m_nHP <= 0)
                continue;

            list.Add(battler);
            break;
        }

        return list;
    }

    /// <summary>
    /// Gathers the living battlers of the attacker's parity and keeps one, chosen by a single draw
    /// from m_Random; no draw is made when none is alive.
    /// </summary>
    protected List<Battler> RangeFuncOurRandom(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = attacker.m_nIndex % 2; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP > 0)
                list.Add(m_Battlers[i]);
        }

        if (list.Count <= 0)
            return new List<Battler>();

        Battler randomBattler = list[TELRELIN.Utility.GetRandomInt(m_Random, list.Count)];

        list.Clear();
        list.Add(randomBattler);

        return list;
    }

    /// <summary>
    /// Same as RangeFuncOurRandom on the opposite parity, (index + 1) % 2.
    /// </summary>
    protected List<Battler> RangeFuncEnemyRandom(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = (attacker.m_nIndex + 1) % 2; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP > 0)
                list.Add(m_Battlers[i]);
        }

        if (list.Count <= 0)
            return new List<Battler>();

        Battler randomBattler = list[TELRELIN.Utility.GetRandomInt(m_Random, list.Count)];

        list.Clear();
        list.Add(randomBattler);

        return list;
    }

    /// <summary>
    /// Starts two slots after the attacker on its own side and wraps, so the attacker is tried
    /// last: with six slots and attacker 4 it tries 0, 2, 4. Returns the first living one.
    /// </summary>
    protected List<Battler> RangeFuncOurNext(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            Battler battler = m_Battlers[(attacker.m_nIndex + i + 2) % m_Battlers.Length];
            if (null == battler || battler.m_nHP <= 0)
                continue;

            list.Add(battler);
            break;
        }

        return list;
    }

    /// <summary>
    /// Like RangeFuncEnemySingle but starts two slots past m_nTarget: target 1 with six slots tries
    /// 3, 5, 1.
    /// </summary>
    protected List<Battler> RangeFuncEnemyNext(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            Battler battler = m_Battlers[(attacker.m_nTarget + i + 2) % m_Battlers.Length];
            if (null == battler || battler.m_nHP <= 0)
                continue;

            list.Add(battler);
            break;
        }

        return list;
    }

    /// <summary>
    /// Every living battler of the attacker's parity, attacker included, in slot order.
    /// </summary>
    protected List<Battler> RangeFuncOurAll(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = attacker.m_nIndex % 2; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP > 0)
                list.Add(m_Battlers[i]);
        }

        return list;
    }

    /// <summary>
    /// Every living battler of the opposite parity, in slot order.
    /// </summary>
    protected List<Battler> RangeFuncEnemyAll(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = (attacker.m_nIndex + 1) % 2; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP > 0)
                list.Add(m_Battlers[i]);
        }

        return list;
    }

    /// <summary>
    /// Returns the first non-null dead battler on the attacker's side. If none is dead it falls
    /// back to the attacker, so the list is never empty.
    /// </summary>
    protected List<Battler> RangeFuncOurBody(Battler attacker)
    {
        List<Battler> list = new List<Battler>();

        for (int i = attacker.m_nIndex % 2; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP <= 0)
            {
                list.Add(m_Battlers[i]);
                break;
            }
        }

        if (0 >= list.Count)
            list.Add(attacker);

        return list;
    }

    /// <summary>
    /// Recorded before any of the cast's effects, so consumers see the attack ahead of the misses,
    /// HP changes and deaths it causes; defenders are stored as slot indices.
    /// </summary>
    protected void CreateAttackResult(Battler attacker, _MAGICDATA_ magicdata, uint effect, List<Battler> defenders)
    {
        AttackResult attackResult = new AttackResult();

        attackResult.owner = attacker.m_nIndex;
        attackResult.name = attacker.m_pName;
        attackResult.magicdata = magicdata;
        attackResult.effect = effect;
        attackResult.defenders = new List<int>(defenders.Count);

        foreach (Battler battler in defenders)
        {
            attackResult.defenders.Add(battler.m_nIndex);
        }

        m_ActionResules.Add(attackResult);
    }

    protected void CreateMissResult(Battler defender)
    {
        MissResult missResult = new MissResult();

        missResult.owner = defender.m_nIndex;
        missResult.name = defender.m_pName;

        m_ActionResules.Add(missResult);
    }

    /// <summary>
    /// rate is the HP fraction after the change, floored at 0 because AddHP lets HP go negative; HP
    /// -30 of 500 gives 0 rather than -0.06.
    /// </summary>
    protected void CreateHPResult(Battler defender, int delta, bool critical, float rate)
    {
        HPResult hpResult = new HPResult();

        hpResult.owner = defender.m_nIndex;
        hpResult.name = defender.m_pName;
        hpResult.delta = delta;
        hpResult.critical = critical;
        hpResult.rate = Math.Max(rate, 0f);

        m_ActionResules.Add(hpResult);
    }

    protected void CreateHurtResult(Battler defender, int nAddEffect)
    {
        HurtResult hurtResult = new HurtResult();

        hurtResult.owner = defender.m_nIndex;
        hurtResult.name = defender.m_pName;
        hurtResult.nAddEffect = nAddEffect;

        m_ActionResules.Add(hurtResult);
    }

    /// <summary>
    /// Records the death, then rolls drops for odd-indexed battlers only. The adventurer roll and
    /// the item roll are independent, so one death can yield both. Each Prob100 draw happens only
    /// when the index and drop-id tests pass, so battlers without drops consume no random numbers.
    /// Finally the dead battler loses every attached magic and is flagged for recalculation.
    /// </summary>
    protected void CreateDeadResult(Battler defender)
    {
        DeadResult deadResult = new DeadResult();

        deadResult.owner = defender.m_nIndex;
        deadResult.name = defender.m_pName;

        m_ActionResules.Add(deadResult);
		
		// 掉落随从
        if (defender.m_nIndex % 2 != 0 && defender.m_uDropAdventurer != 0 && TELRELIN.Utility.Prob100(m_Random, defender.m_nDropProb))
        {
            DropResult dropResult = new DropResult();

            dropResult.owner = defender.m_nIndex;
            dropResult.name = defender.m_pName;
            dropResult.adventurer = defender.m_uDropAdventurer;
            dropResult.rank = defender.m_cDropRank;

            m_ActionResules.Add(dropResult);
            // Also kept in m_Drops, so the drop survives later clears of m_ActionResules.
            m_Drops.Add(dropResult);
        }
		
		// 掉落道具
        if (defender.m_nIndex % 2 != 0 && defender.m_uDropItem != 0 && TELRELIN.Utility.Prob100(m_Random, defender.m_nDropItemProb))
        {
            DropResult dropResult = new DropResult();

            dropResult.owner = defender.m_nIndex;
            dropResult.name = defender.m_pName;
            dropResult.item = defender.m_uDropItem;
            // Item drops carry rank 0 and leave adventurer at 0, which is how the two kinds
            // differ.
            dropResult.rank = 0;

            m_ActionResules.Add(dropResult);
            m_Drops.Add(dropResult);
        }

        if (defender.m_Magics.Count > 0)
        {
            defender.m_Magics.Clear();
            defender.m_bNeedCalc = true;
        }
    }

    protected void CreateRebornResult(Battler defender)
    {
        RebornResult rebornResult = new RebornResult();

        rebornResult.owner = defender.m_nIndex;
        rebornResult.name = defender.m_pName;

        m_ActionResules.Add(rebornResult);
    }

    /// <summary>
    /// Reports the net effect of attached magics as differences from the initial attributes,
    /// recalculating first if flagged. Pairs are summed before subtracting: initial ATK 100 and
    /// critical 5 against calculated 120 and 10 give atk_critical 25. Each magic sets at most one
    /// of seal, shield and rebound through the else-if chain; CosmosShieldMagic sets none of them.
    /// </summary>
    protected void CreateBuffResult(Battler defender)
    {
        if (defender.m_bNeedCalc)
            defender.CalcAttr();

        BuffResult buffResult = new BuffResult();

        buffResult.owner = defender.m_nIndex;
        buffResult.name = defender.m_pName;
        buffResult.seal = false;
        buffResult.shield = false;
        buffResult.rebound = false;
        buffResult.magicdatas = new List<_MAGICDATA_>(defender.m_Magics.Count);

        foreach (BaseMagic magic in defender.m_Magics)
        {
            buffResult.magicdatas.Add(magic.m_MagicData);

            if (magic is SealMagic)
                buffResult.seal = true;
            else if (magic is ShieldMagic)
                buffResult.shield = true;
            else if (magic is ReboundMagic)
                buffResult.rebound = true;
        }

        buffResult.atk_critical = defender.m_CalcAttr.nATK + defender.m_CalcAttr.nCritical - (defender.m_InitAttr.nATK + defender.m_InitAttr.nCritical);
        buffResult.def = defender.m_CalcAttr.nDEF - defender.m_InitAttr.nDEF;
        buffResult.resume = defender.m_CalcAttr.nResume - defender.m_InitAttr.nResume;
        buffResult.hit_dodge = defender.m_CalcAttr.nHit + defender.m_CalcAttr.nDodge - (defender.m_InitAttr.nHit + defender.m_InitAttr.nDodge);
        // Net poison per tick, positive regeneration plus negative poison, the same sum
        // ExecuteBuff applies.
        buffResult.poison = defender.m_nPosPoison + defender.m_nNegPoison;
        buffResult.absorb = defender.m_nAbsorb > 0;

        m_ActionResules.Add(buffResult);
    }

    /// <summary>
    /// Stores the given array itself, so later changes to it show in the result.
    /// </summary>
    protected void CreateComboResult(int[] magic_effect_pairs)
    {
        ComboResult comboResult = new ComboResult();

        comboResult.magic_effect_pairs = magic_effect_pairs;

        m_ActionResules.Add(comboResult);
    }

    protected void CreateEnemyComboResult(int[] magic_effect_pairs)
    {
        EnemyComboResult enemyComboResult = new EnemyComboResult(); 

        enemyComboResult.magic_effect_pairs = magic_effect_pairs;

        m_ActionResules.Add(enemyComboResult);
    }

    /// <summary>
    /// nShields is the digit-packed shield display value; 0 signals that the shield has broken.
    /// </summary>
    protected void CreateCosmosShieldResult(Battler defender, int shields)
    {
        CosmosShieldResult cosmoShield = new CosmosShieldResult();
        
        cosmoShield.owner = defender.m_nIndex;
        cosmoShield.name = defender.m_pName;
        cosmoShield.nShields = shields;
        cosmoShield.bBoss = defender.m_bIsFinalBoss;

        m_ActionResules.Add(cosmoShield);
    }
	
	/// <summary>
	/// Previews the targets of the next odd-side skill as a bit mask. It takes the first entry of
	/// m_EnemySkillAry whose owner is alive, the same rule MainCosmos uses; if none is alive,
	/// nSkill is left at the last entry. Code 24 decodes to slot 24 / 10 * 2 + 1 = 5 and magic
	/// index 24 % 10 - 1 = 3.
	/// </summary>
	public int GetNextTarget()
	{
        int nSkill = 0;
        for (int i = 0; i < m_EnemySkillAry.Length;i++)
        {
            nSkill = m_EnemySkillAry[i];
            if (m_Battlers[nSkill / 10 * 2 + 1].m_nHP > 0)
            {
                break;
            }
        }
        _MAGICDATA_ magicdata = m_Battlers[nSkill / 10 * 2 + 1].m_MagicDatas[nSkill % 10 - 1];
        int nOwner = nSkill / 10 * 2 + 1;

        // m_Random is swapped for a new TELRELIN.Random built from the current one while the four
        // lists are computed, then restored, so the random picks made here draw from that new
        // instance. Selectors run in the final else branch come after the restore and use
        // m_Random.
        TELRELIN.Random randomRand = m_Random;
        m_Random = new TELRELIN.Random(randomRand);

        List<Battler> randomEnemyList = RangeFuncEnemyRandom(m_Battlers[nOwner]);
        List<Battler> allEnemyList = RangeFuncEnemyAll(m_Battlers[nOwner]);
        List<Battler> randomOurList = RangeFuncOurRandom(m_Battlers[nOwner]);
        List<Battler> allOurList = RangeFuncOurAll(m_Battlers[nOwner]);

        m_Random = randomRand;

        List<Battler> targetList = new List<Battler>();

        if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyRandom)
            targetList = randomEnemyList;
        else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyAll)
            targetList = allEnemyList;
        else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurRandom)
            targetList = randomOurList;
        else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurAll)
            targetList = allOurList;
        else
            targetList = m_RangeFuncs[(int)magicdata.cRange](m_Battlers[(nSkill / 10) * 2 + 1]);

        // Each target adds its own bit: even slots 0, 2 and 4 give 2, 4 and 8; odd slots 1, 3 and
        // 5 give 16, 32 and 64.
        int targets =0;
        foreach(Battler target in targetList)
        {
            switch (target.m_nIndex)
            {
            case 0:
                targets += 2;
                break;
            case 2:
                targets += 4;
                break;
            case 4:
                targets += 8;
                break;
            case 1:
                targets += 16;
                break;
            case 3:
                targets += 32;
                break;
            case 5:
                targets += 64;
                break;
            default:
                break;
            }
        } // foreach(Battler target in targetList)

        // For enemy-directed ranges the caster's slot is added as well, 128, 256 or 512 for slots
        // 1, 3 and 5. Slot 3 hitting living slots 0 and 4 with an all-enemy magic gives 2 + 8 +
        // 256 = 266.
        if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyAll ||
            m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyRandom ||
            m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyNext ||
            m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemySingle)
        {
            if (nOwner == 1)
            {
                targets += 128;
            }
            else if(nOwner == 3)
            {
                targets += 256;
            }
            else if (nOwner == 5)
            {
                targets += 512;
            }
        }

        return targets;
	}

    /// <summary>
    /// Rebuilds m_EnemySkillAry for the odd side. Each living odd battler adds one code per magic,
    /// slot / 2 * 10 plus its 1-based position. Each dead odd battler adds four copies of code slot
    /// / 2 * 10 + 4 for every living odd battler. With slots 1 and 3 alive and 5 dead, the list is
    /// 1 to 4 and 11 to 14, plus four 4s and four 14s.
    /// </summary>
    public void ShuffleTarget()
    {
        List<int> skills = new List<int>();

        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if (null != m_Battlers[i] && m_Battlers[i].m_nHP > 0)
            {
                for (int j = 0; j < m_Battlers[i].m_MagicDatas.Length; j++)
                {
                    skills.Add(i / 2 * 10 + j + 1);
                }
            }
            else if (null != m_Battlers[i] && m_Battlers[i].m_nHP <= 0)
            {
                for (int k = 1; k < m_Battlers.Length; k += 2)
                {
                    if (null != m_Battlers[k] && m_Battlers[k].m_nHP > 0)
                    {
                        skills.Add(k / 2 * 10 + 3 + 1);
                        skills.Add(k / 2 * 10 + 3 + 1);
                        skills.Add(k / 2 * 10 + 3 + 1);
                        skills.Add(k / 2 * 10 + 3 + 1);
                    }
                }
            }
        }

        // Each position is swapped with an index drawn over the whole array, one draw per element,
        // so the number of draws equals the array length.
        int[] shuffled = skills.ToArray();
        int swapIndex = 0;
        int temp = 0;
        for (int i = 0; i < shuffled.Length; i++)
        {
            swapIndex = TELRELIN.Utility.GetRandomInt(m_Random, shuffled.Length);
            temp = shuffled[i];
            shuffled[i] = shuffled[swapIndex];
            shuffled[swapIndex] = temp;
        }

        m_EnemySkillAry = new int[shuffled.Length];
        for (int i = 0; i < m_EnemySkillAry.Length; i++)
        {
            m_EnemySkillAry[i] = shuffled[i];
        }
    }

    /// <summary>
    /// Counts down each battler's m_nRecoverShield once per call. When it reaches zero and
    /// m_nOldShield is nonzero, it recasts game-data magic 20001 on that magic's range with the
    /// first parameter set to m_nOldShield. CosmosShieldMagic.OnHit sets the counter to 9 when the
    /// last shield breaks, and MainCosmos calls this once per action. The cast passes true for
    /// bCosmosNoAdd, so m_Linkable does not rise.
    /// </summary>
    public void CheckRecoverShield()
    {
        foreach (Battler battler in m_Battlers)
        {
            if (battler != null)
            {
                if (battler.m_nRecoverShield > 0)
                {
                    battler.m_nRecoverShield--;
                    if (battler.m_nRecoverShield == 0)
                    {
                        _MAGICDATA_ magicData = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData(20001u);
                        if (battler.m_nOldShield != 0)
                        {
                            // Writes into the nParam array of the object GetData returned, so that
                            // object keeps the value after this call.
                            magicData.nParam[0] = battler.m_nOldShield;
                            List<Battler> list = m_RangeFuncs[(int)magicData.cRange](battler);
                            if (list.Count > 0)
                            {
                                BaseMagic.CastMagic(this, battler, magicData, magicData.uGroup, list, true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 when no even-index battler is alive, 2 when no odd-index battler is alive, and 0
    /// while both sides have someone standing. If both sides are wiped out, the even check comes
    /// first and 1 is returned.
    /// </summary>
    public virtual int GetWinnder()
    {
        bool alive_our = false;
        bool alive_enemy = false;
        foreach (Battler battler in m_Battlers)
        {
            if (null == battler || battler.m_nHP <= 0)
                continue;

            if (0 == battler.m_nIndex % 2)
                alive_enemy = true;
            else
                alive_our = true;
        }

        if (false == alive_enemy)
            return 1;

        if (false == alive_our)
            return 2;

        return 0;
    }

    /// <summary>
    /// Rebuilds m_Battlers with odd slots unchanged and even slots reordered, reorders each even
    /// battler's magics, then creates the Main coroutine. The last byte of orders holds the slot
    /// order as base-4 digits, lowest first, where digit d places the battler formerly at slot d *
    /// 2. orders[k] holds the magic order for even slot 2k in the same form. Battlers move by
    /// reference, so their m_nIndex and m_nTarget are rewritten.
    /// </summary>
    public virtual void StartMain(byte[] orders)
    {
        Battler[] battlers = m_Battlers;
        m_Battlers = new Battler[battlers.Length];

        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            m_Battlers[i] = battlers[i];
        }

        // Byte 6 gives digits 2, 1, 0: slot 0 takes the battler from slot 4, slot 2 keeps its own,
        // and slot 4 takes the one from slot 0.
        byte order = orders[orders.Length - 1];

        for (int j = 0; j < m_Battlers.Length; j += 2)
        {
            m_Battlers[j] = battlers[order % 4 * 2];
            if (null != m_Battlers[j])
            {
                m_Battlers[j].m_nIndex = j;
                // Each even battler faces the odd slot right after it, the starting point of
                // RangeFuncEnemySingle.
                m_Battlers[j].m_nTarget = j + 1;
            }
            order /= 4;
        }

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i])
                continue;

            // Each digit names the old magic index for the next new position; byte 27 gives digits
            // 3, 2, 1, 0 and reverses four magics.
            order = orders[i / 2];

            _MAGICDATA_[] magicdatas = m_Battlers[i].m_MagicDatas;
            // A new array is built so the old one can still be read while the new positions are
            // filled.
            m_Battlers[i].m_MagicDatas = new _MAGICDATA_[magicdatas.Length];
            for (int j = 0; j < magicdatas.Length; j++)
            {
                m_Battlers[i].m_MagicDatas[j] = magicdatas[order % 4];
                order /= 4;
            }
        }

        m_Coroutine = new Coroutine(Main());
    }

    /// <summary>
    /// Reorders even slots from orders[0] as StartMain does, reads one skill choice from orders[1],
    /// then creates the MainCosmos coroutine. The choice's tens digit selects the battler whose
    /// m_cInitOrder matches, and its units digit becomes that battler's m_nUseSkill; other even
    /// battlers get 0. Byte 12 gives skill 2 to the battler with m_cInitOrder 1. The value 99
    /// instead gives 99, the combo request, to each even battler whose m_cInitOrder is not 9.
    /// </summary>
    public virtual void StartMainCosmos(byte[] orders)
    {
        Battler[] battlers = m_Battlers;
        m_Battlers = new Battler[battlers.Length];

        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            m_Battlers[i] = battlers[i];
        }

        // Our's sequential recombination
        byte order = orders[0];

        for (int j = 0; j < m_Battlers.Length; j += 2)
        {
            m_Battlers[j] = battlers[order % 4 * 2];
            if (null != m_Battlers[j])
            {
                m_Battlers[j].m_nIndex = j;
                m_Battlers[j].m_nTarget = j + 1;
            }
            order /= 4;
        }

        order = orders[1];

        for (int i = 0; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i])
                continue;

            m_Battlers[i].m_nUseSkill = 0;
            if (m_Battlers[i].m_cInitOrder == order / 10)
            {
                _MAGICDATA_[] magicdatas = m_Battlers[i].m_MagicDatas;              
                for (int j = 0; j < magicdatas.Length; j++)
                {
                    m_Battlers[i].m_MagicDatas[j] = magicdatas[j];
                    if (j == order % 10 - 1)
                        m_Battlers[i].m_nUseSkill = j + 1;
                }
            }
            else if (order == 99)
            {
                m_Battlers[i].m_nUseSkill = 99;
            }
        }

        m_Coroutine = new Coroutine(MainCosmos());
    }

    /// <summary>
    /// Per-action upkeep for every living battler in slot order. It applies the net poison tick
    /// through the battler's attached magics and reports any HP change or death. It then drops
    /// magics whose duration has run out and reports the new buff state.
    /// </summary>
    protected virtual void ExecuteBuff()
    {
        foreach (Battler battler in m_Battlers)
        {
            // player
            if (null == battler || battler.m_nHP <= 0)
                continue;

            if (battler.m_bNeedCalc)
                battler.CalcAttr();

            // poison
            int delta = battler.m_nPosPoison + battler.m_nNegPoison;
            for (int i = 0; i < battler.m_Magics.Count; ++i)
            {
                // Poison reaches OnHit with a null attacker and magicdata: ShieldMagic soaks it
                // into its shield, while CosmosShieldMagic and ReboundMagic let it pass. A magic
                // returning false is removed, and i steps back so the next magic is not skipped.
                if (battler.m_Magics[i].OnHit(null, null, battler.m_nPosPoison + battler.m_nNegPoison, ref delta))
                    continue;

                battler.m_Magics.RemoveAt(i--);
                battler.m_bNeedCalc = true;
            }

            // If a modifier flipped the sign of the tick, for example turning damage into healing,
            // the tick becomes 0.
            if (Math.Sign(delta) != Math.Sign(battler.m_nPosPoison + battler.m_nNegPoison))
                delta = 0;

            // AddHP returns the HP before the change, so an HPResult is made only when HP actually
            // moved; a regeneration tick at full HP creates none.
            if (battler.AddHP(delta) != battler.m_nHP)
                CreateHPResult(battler, delta, false, (float)battler.m_nHP / battler.m_CalcAttr.nMaxHP);

            // A battler killed by poison skips the duration pass, since CreateDeadResult has
            // already cleared its magics.
            if (battler.m_nHP <= 0)
            {
                CreateDeadResult(battler);
                continue;
            }

            // magics
            for (int i = 0; i < battler.m_Magics.Count; ++i)
            {
                // OnAction is false once the magic has lasted its nRound actions; it is then
                // removed and the battler is flagged for recalculation.
                if (battler.m_Magics[i].OnAction())
                    continue;

                battler.m_Magics.RemoveAt(i--);
                battler.m_bNeedCalc = true;
            }

            if (battler.m_bNeedCalc)
                CreateBuffResult(battler);
        }
    }

    /// <summary>
    /// Tests whether the even side can combo on this action. It needs at least five slots,
    /// m_Linkable above 0 and slots 0, 2 and 4 alive, then offers each member's magic for m_nAction
    /// % 4 to every combo entry from last to first. Returns the first non-null pair array, or null
    /// for no combo; Main does the spending.
    /// </summary>
    protected virtual int[] CheckCombo()
    {
        // One person is missing no combo
        if (m_Battlers.Length < 5 || m_Linkable <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[0] || m_Battlers[0].m_nHP <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[2] || m_Battlers[2].m_nHP <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[4] || m_Battlers[4].m_nHP <= 0)
            return null;

        int[] magic_effect_pairs = null;

        // Check combo
        for (int i = m_ComboDatas.Count - 1; i >= 0; --i)
        {
            if (null != (magic_effect_pairs = m_ComboDatas[i].IsSatisfy(
                m_Battlers[0].m_MagicDatas[m_nAction % 4],
                m_Battlers[2].m_MagicDatas[m_nAction % 4],
                m_Battlers[4].m_MagicDatas[m_nAction % 4])))
            {
                break;
            }
        }

        return magic_effect_pairs;
    }

    /// <summary>
    /// Same test for odd slots 1, 3 and 5, gated by m_EnemyLinkable instead of m_Linkable.
    /// </summary>
    protected virtual int[] CheckEnemyCombo()
    {
        // One person is missing no combo
        if (m_Battlers.Length < 5 || m_EnemyLinkable <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[1] || m_Battlers[1].m_nHP <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[3] || m_Battlers[3].m_nHP <= 0)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[5] || m_Battlers[5].m_nHP <= 0)
            return null;

        int[] magic_effect_pairs = null;

        // Check combo
        for (int i = m_ComboDatas.Count - 1; i >= 0; --i)
        {
            if (null != (magic_effect_pairs = m_ComboDatas[i].IsSatisfy(
                m_Battlers[1].m_MagicDatas[m_nAction % 4],
                m_Battlers[3].m_MagicDatas[m_nAction % 4],
                m_Battlers[5].m_MagicDatas[m_nAction % 4])))
            {
                break;
            }
        }

        return magic_effect_pairs;
    }


    /// <summary>
    /// Cosmos combo test: slots 0, 2 and 4 must all be alive with m_nUseSkill 99, and m_Linkable
    /// must be at least 25. Only the highest tier m_Linkable can afford is tried: 75 or more tries
    /// combo id 7, 50 to 74 id 6, 25 to 49 id 5. On success the tier's cost is deducted and
    /// m_CosmosComboAdd becomes 2, 1 or 0. With m_Linkable 60 only id 6 is tried, and a failure
    /// there does not fall back to id 5.
    /// </summary>
    protected virtual int[] CheckCosmosCombo()
    {
        // One person is missing no combo
        if (m_Battlers.Length < 5 || m_Linkable < 25)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[0] || m_Battlers[0].m_nHP <= 0 || m_Battlers[0].m_nUseSkill != 99)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[2] || m_Battlers[2].m_nHP <= 0 || m_Battlers[2].m_nUseSkill != 99)
            return null;

        // One person is missing no combo
        if (null == m_Battlers[4] || m_Battlers[4].m_nHP <= 0 || m_Battlers[4].m_nUseSkill != 99)
            return null;

        int[] magic_effect_pairs = null;

        int[] lighttype = new int[3];
        int[] heavytype = new int[3];

        for (int i = 0; i < 3; i++)
        {
            lighttype[i] = 0;
            heavytype[i] = 0;
        }

        // Scans exactly four magics per battler, storing the 1-based position of the first magic
        // with cColor 0 in lighttype and with cColor 1 in heavytype; a position is kept once set
        // because the zero test then fails.
        for(int i = 0; i < 4; i++)
        {
            if(m_Battlers[0].m_MagicDatas[i].cColor == 0 && lighttype[0] == 0)
            {
                lighttype[0] = i + 1;
            }else if(m_Battlers[0].m_MagicDatas[i].cColor == 1 && heavytype[0] == 0)
            {
                heavytype[0] = i + 1;
            }

            if (m_Battlers[2].m_MagicDatas[i].cColor == 0 && lighttype[1] == 0)
            {
                lighttype[1] = i + 1;
            }
            else if (m_Battlers[2].m_MagicDatas[i].cColor == 1 && heavytype[1] == 0)
            {
                heavytype[1] = i + 1;
            }

            if (m_Battlers[4].m_MagicDatas[i].cColor == 0 && lighttype[2] == 0)
            {
                lighttype[2] = i + 1;
            }
            else if (m_Battlers[4].m_MagicDatas[i].cColor == 1 && heavytype[2] == 0)
            {
                heavytype[2] = i + 1;
            }
        }

        if (m_Linkable >= 75)
        {
            // Check combo
            for (int i = m_ComboDatas.Count - 1; i >= 0; --i)
            {
                if (m_ComboDatas[i].id == 7)
                {
                    // A member with no magic of cColor 0 leaves 0 here and blocks this tier.
                    if (0 < lighttype[0] && 0 < lighttype[1] && 0 < lighttype[2])
                    {
                        if (null != (magic_effect_pairs = m_ComboDatas[i].IsSatisfy(
                                                m_Battlers[0].m_MagicDatas[lighttype[0] - 1],
                                                m_Battlers[2].m_MagicDatas[lighttype[1] - 1],
                                                m_Battlers[4].m_MagicDatas[lighttype[2] - 1])))
                        {
                            // The cost is deducted only after IsSatisfy returns non-null; an entry
                            // with a matching id that fails leaves m_Linkable unchanged, and the
                            // search moves on to earlier entries.
                            m_Linkable -= 75;
                            m_CosmosComboAdd = 2;
                            break;
                        }
                    }
                }
            }
        }
        else if (m_Linkable >= 50)
        {
            // Check combo
            for (int i = m_ComboDatas.Count - 1; i >= 0; --i)
            {
                if (m_ComboDatas[i].id == 6)
                {
                    if (0 < lighttype[0] && 0 < lighttype[1] && 0 < lighttype[2])
                    {
                        if (null != (magic_effect_pairs = m_ComboDatas[i].IsSatisfy(
                                                m_Battlers[0].m_MagicDatas[lighttype[0] - 1],
                                                m_Battlers[2].m_MagicDatas[lighttype[1] - 1],
                                                m_Battlers[4].m_MagicDatas[lighttype[2] - 1])))
                        {
                            m_Linkable -= 50;
                            m_CosmosComboAdd = 1;
                            break;
                        }
                    }
                }
            }
        }
        else if (m_Linkable >= 25)
        {
            // Check combo
            for (int i = m_ComboDatas.Count - 1; i >= 0; --i)
            {
                if (m_ComboDatas[i].id == 5)
                {
                    if (0 < lighttype[0] && 0 < lighttype[1] && 0 < lighttype[2])
                    {
                        if (null != (magic_effect_pairs = m_ComboDatas[i].IsSatisfy(
                                                m_Battlers[0].m_MagicDatas[lighttype[0] - 1],
                                                m_Battlers[2].m_MagicDatas[lighttype[1] - 1],
                                                m_Battlers[4].m_MagicDatas[lighttype[2] - 1])))
                        {
                            m_Linkable -= 25;
                            m_CosmosComboAdd = 0;
                            break;
                        }
                    }
                }
            }
        }

        return magic_effect_pairs;
    }

    /// <summary>
    /// Runs a cosmos combo for the side whose first slot is nIndex. The random and all-target lists
    /// are drawn once up front from m_Battlers[nIndex]'s viewpoint, so every member using one of
    /// those ranges hits the same targets. Each member's magic is not its own but a game-data id
    /// picked by attack type plus m_CosmosComboAdd: 18, 38 or 58 at tier 0, up to 20, 40 or 60 at
    /// tier 2.
    /// </summary>
    protected virtual void ExecuteCosmosCombo(int[] magic_effect_pairs, int nIndex = 0)
    {
        List<Battler> list_random_enemy = RangeFuncEnemyRandom(m_Battlers[nIndex]);
        List<Battler> list_all_enemy = RangeFuncEnemyAll(m_Battlers[nIndex]);

        List<Battler> list_rando_our = RangeFuncOurRandom(m_Battlers[nIndex]);
        List<Battler> list_all_our = RangeFuncOurAll(m_Battlers[nIndex]);

        m_ActionResules.Clear();

        // Pairs are read as magic and effect at i and i + 1 while i < Length - 2, so the last pair
        // is not cast here. Pair k goes to slot nIndex + 2k, or to slot nIndex when that index is
        // past the end.
        for (int i = 0; i < magic_effect_pairs.Length - 2; i += 2)
        {
            Battler attacker = (i + nIndex) < m_Battlers.Length ? m_Battlers[nIndex + i] : m_Battlers[nIndex];

            if (attacker.m_bNeedCalc)
                attacker.CalcAttr();

            // get magic data
            _MAGICDATA_ magicdata = null;

            // Light, Heavy and every other attack type map to separate base ids.
            if(attacker.m_Type==_GAMEDATA_.AtkType.Light)
            {
                magicdata = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData((uint)(18 + m_CosmosComboAdd));
            }
            else if (attacker.m_Type == _GAMEDATA_.AtkType.Heavy)
            {
                magicdata = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData((uint)(38 + m_CosmosComboAdd));
            }
            else
            {
                magicdata = _GAMEDATA_<UInt32, _MAGICDATA_>.GetData((uint)(58 + m_CosmosComboAdd));
            }

            if (null == magicdata)
                continue;

            // The seal checks apply only to negative entries; positive entries bypass the
            // m_bEnable flags.
            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableNormal && magicdata.IsNormal())
                continue;

            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableAttack && false == magicdata.IsNormal() && magicdata.IsAttack())
                continue;

            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableHeal && false == magicdata.IsNormal() && magicdata.IsAssist())
                continue;

            int[] nParam = magicdata.nParam;

            // A negative entry is a percentage scale: Damage and Recover parameters become -param
            // * value / 100, so -150 on a parameter of 80 gives 120. Other rules keep their
            // values, and the original array is put back after the cast.
            if (magic_effect_pairs[i] < 0)
            {
                magicdata.nParam = new int[nParam.Length];

                for (int j = 0; j < nParam.Length; ++j)
                {
                    if (magicdata.cRule[j] == _MAGICDATA_.Rule.Damage || magicdata.cRule[j] == _MAGICDATA_.Rule.Recover)
                        magicdata.nParam[j] = -nParam[j] * magic_effect_pairs[i] / 100;
                    else
                        magicdata.nParam[j] = nParam[j];
                }
            }

            List<Battler> list;
            // Negative entries pick targets afresh; other entries reuse the shared precomputed
            // list when the range matches one of them.
            if (magic_effect_pairs[i] < 0)
                list = m_RangeFuncs[(int)magicdata.cRange](attacker);
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyRandom)
                list = list_random_enemy;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyAll)
                list = list_all_enemy;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurRandom)
                list = list_rando_our;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurAll)
                list = list_all_our;
            else
                list = m_RangeFuncs[(int)magicdata.cRange](attacker);

            // A negative effect entry falls back to the magic's own group id.
            uint effect = magic_effect_pairs[i + 1] < 0 ? magicdata.uGroup : (uint)magic_effect_pairs[i + 1];
            if (0 < list.Count)
            {
                BaseMagic.CastMagic(this, attacker, magicdata, effect, list, true);
            }

            // Puts the parameter array back even when the cast was skipped for lack of targets.
            magicdata.nParam = nParam;
        } // for (int i = 0 ; i < magic_effect_pairs.Length - 2 ; i += 2)

        list_random_enemy = null;
        list_all_enemy = null;

        list_rando_our = null;
        list_all_our = null;
    }

    /// <summary>
    /// Runs a normal combo for the side whose first slot is nIndex, with the same pair layout,
    /// shared target lists and scaling as ExecuteCosmosCombo. A positive entry is a magic group id,
    /// fetched at the level of the attacker's current magic and at least level 1. A negative entry
    /// uses the attacker's own current magic, scaled. An entry of 0 yields no magic and that member
    /// is skipped. Casts pass true for bCosmosNoAdd, so combos never raise m_Linkable.
    /// </summary>
    protected virtual void ExecuteCombo(int[] magic_effect_pairs, int nIndex = 0)
    {
        List<Battler> list_random_enemy = RangeFuncEnemyRandom(m_Battlers[nIndex]);
        List<Battler> list_all_enemy = RangeFuncEnemyAll(m_Battlers[nIndex]);

        List<Battler> list_rando_our = RangeFuncOurRandom(m_Battlers[nIndex]);
        List<Battler> list_all_our = RangeFuncOurAll(m_Battlers[nIndex]);

        m_ActionResules.Clear();

        for (int i = 0; i < magic_effect_pairs.Length - 2; i += 2)
        {
            Battler attacker = (i + nIndex) < m_Battlers.Length ? m_Battlers[nIndex + i] : m_Battlers[nIndex];

            if (attacker.m_bNeedCalc)
                attacker.CalcAttr();

            // get magic data
            _MAGICDATA_ magicdata = null;
            if (magic_effect_pairs[i] > 0)
                magicdata = _MAGICDATA_.GetMagicGroupLevel((uint)magic_effect_pairs[i], Math.Max(attacker.m_MagicDatas[m_nAction % TOTAL_ACTION].cLevel, (byte)1));
            else if (magic_effect_pairs[i] < 0)
                magicdata = attacker.m_MagicDatas[m_nAction % TOTAL_ACTION];

            if (null == magicdata)
                continue;

            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableNormal && magicdata.IsNormal())
                continue;

            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableAttack && false == magicdata.IsNormal() && magicdata.IsAttack())
                continue;

            if (magic_effect_pairs[i] < 0 && false == attacker.m_bEnableHeal && false == magicdata.IsNormal() && magicdata.IsAssist())
                continue;

            // Kept so the battler's own magic data gets its unscaled parameters back after the
            // cast.
            int[] nParam = magicdata.nParam;

            if (magic_effect_pairs[i] < 0)
            {
                magicdata.nParam = new int[nParam.Length];

                for (int j = 0; j < nParam.Length; ++j)
                {
                    if (magicdata.cRule[j] == _MAGICDATA_.Rule.Damage || magicdata.cRule[j] == _MAGICDATA_.Rule.Recover)
                        magicdata.nParam[j] = -nParam[j] * magic_effect_pairs[i] / 100;
                    else
                        magicdata.nParam[j] = nParam[j];
                }
            }

            List<Battler> list;
            if (magic_effect_pairs[i] < 0)
                list = m_RangeFuncs[(int)magicdata.cRange](attacker);
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyRandom)
                list = list_random_enemy;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncEnemyAll)
                list = list_all_enemy;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurRandom)
                list = list_rando_our;
            else if (m_RangeFuncs[(int)magicdata.cRange] == RangeFuncOurAll)
                list = list_all_our;
            else
                list = m_RangeFuncs[(int)magicdata.cRange](attacker);

            uint effect = magic_effect_pairs[i + 1] < 0 ? magicdata.uGroup : (uint)magic_effect_pairs[i + 1];
            if (0 < list.Count)
                BaseMagic.CastMagic(this, attacker, magicdata, effect, list, true);

            magicdata.nParam = nParam;
        } // for (int i = 0 ; i < magic_effect_pairs.Length - 2 ; i += 2)
        
        list_random_enemy = null;
        list_all_enemy = null;

        list_rando_our = null;
        list_all_our = null;
    }

    /// <summary>
    /// Single cast on the current action. It clears the previous step's results, skips null or dead
    /// battlers, recalculates if flagged, then casts the magic at m_nAction % 4. It skips the cast
    /// if a seal flag forbids the magic or the range finds no target. Normal magics need
    /// m_bEnableNormal, other attack magics need m_bEnableAttack, and other assist magics need
    /// m_bEnableHeal. Skipped casts leave m_ActionResules empty, so Main does not pause for them.
    /// </summary>
    protected virtual void ExecuteCast(Battler attacker)
    {
        m_ActionResules.Clear();

        if (null == attacker || attacker.m_nHP <= 0)
            return;

        // Recalculation
        if (attacker.m_bNeedCalc)
            attacker.CalcAttr();

        // magic data
        _MAGICDATA_ magicdata = attacker.m_MagicDatas[m_nAction % TOTAL_ACTION];

        if (null == magicdata)
            return;

        if (false == attacker.m_bEnableNormal && magicdata.IsNormal())
            return;

        if (false == attacker.m_bEnableAttack && false == magicdata.IsNormal() && magicdata.IsAttack())
            return;

        if (false == attacker.m_bEnableHeal && false == magicdata.IsNormal() && magicdata.IsAssist())
            return;

        // Calculate target
        List<Battler> defend = m_RangeFuncs[(int)magicdata.cRange](attacker);

        if (defend.Count <= 0)
            return;

        // Cast
		BaseMagic.CastMagic(this, attacker, magicdata, magicdata.uGroup, defend, false);
	}

    /// <summary>
    /// Cosmos-mode cast of the battler's chosen skill, m_nUseSkill, 1-based; callers pass only
    /// battlers with a non-zero choice, and for even slots not 99. Unlike ExecuteCast, a sealed
    /// battler produces a HurtResult with 0, so the step still pauses and shows something.
    /// </summary>
    protected virtual void ExecuteCast2(Battler attacker)
    {
        m_ActionResules.Clear();

        if (null == attacker || attacker.m_nHP <= 0)
            return;

        // Recalculation
        if (attacker.m_bNeedCalc)
            attacker.CalcAttr();

        // magic data
        _MAGICDATA_ magicdata = attacker.m_MagicDatas[attacker.m_nUseSkill - 1];

        if (null == magicdata)
            return;

        if (false == attacker.m_bEnableNormal && magicdata.IsNormal())
        {
            CreateHurtResult(attacker, 0);
            return;
        }

        if (false == attacker.m_bEnableAttack && false == magicdata.IsNormal() && magicdata.IsAttack())
        {
            CreateHurtResult(attacker, 0);
            return;
        }

        if (false == attacker.m_bEnableHeal && false == magicdata.IsNormal() && magicdata.IsAssist())
        {
            CreateHurtResult(attacker, 0);
            return;
        }

        // Calculate target
        List<Battler> defend = m_RangeFuncs[(int)magicdata.cRange](attacker);

        if (defend.Count <= 0)
            return;

        // Cast
        BaseMagic.CastMagic(this, attacker, magicdata, magicdata.uGroup, defend, false);
    }

    /// <summary>
    /// Runs one cosmos action per coroutine. It runs upkeep, then either a cosmos combo or the
    /// chosen casts of the even side, then a single odd-side cast. It finally reshuffles odd skills
    /// and counts down shield recovery. Each yield hands the current m_ActionResules to the caller,
    /// and a winner ends the coroutine before the reshuffle.
    /// </summary>
    protected virtual System.Collections.IEnumerator MainCosmos()
    {
        // Each cosmos run is one action, so attached effects age by one per run.
        m_nAction++;

        // Buff and MagicRound
        m_ActionResules.Clear();
        ExecuteBuff();
        if (m_ActionResules.Count > 0)
            yield return null;

        // Check Combo
        int[] magic_effect_pairs = CheckCosmosCombo();
        if (null != magic_effect_pairs)
        {
            // Execute Combo
            m_ActionResules.Clear();
            // The combo announcement is yielded on its own before its effects, which
            // ExecuteCosmosCombo clears and replaces.
            CreateComboResult(magic_effect_pairs);

            if (m_ActionResules.Count > 0)
                yield return null;

            ExecuteCosmosCombo(magic_effect_pairs, 0);
            if (m_ActionResules.Count > 0)
                yield return null;

            // Winner or loser has appeared
            if (GetWinnder() != 0)
                yield break;
        }
        else
        {
            // Without a combo, each even battler with a real choice (neither 0 nor 99) casts; a 99
            // request whose combo failed casts nothing.
            for (int i = 0; i < m_Battlers.Length; i += 2)
            {
                if (null == m_Battlers[i])
                    continue;

                if (m_Battlers[i].m_nUseSkill != 0 && m_Battlers[i].m_nUseSkill != 99)
                {
                    // Execute Cast
                    ExecuteCast2(m_Battlers[i]);
                    if (m_ActionResules.Count > 0)
                        yield return null;

                    // Winner or loser has appeared
                    if (GetWinnder() != 0)
                        yield break;                
                }            
            } // for (int i = 0; i < m_Battlers.Length; i += 2)         
        }

        // Clears every odd battler's choice so that only the one picked below acts.
        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i])
                continue;

            m_Battlers[i].m_nUseSkill = 0;
        }

        // Same first-living-entry rule as GetNextTarget, so the previewed skill is the one used
        // unless its owner died in between.
        int nESkill = 0;
        for (int i = 0; i < m_EnemySkillAry.Length; i++)
        {
            nESkill = m_EnemySkillAry[i];
            if (m_Battlers[nESkill / 10 * 2 + 1].m_nHP > 0)
            {
                break;
            }
        }

        // The units digit is the 1-based magic that ExecuteCast2 uses.
        m_Battlers[nESkill / 10 * 2 + 1].m_nUseSkill = nESkill % 10;


        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if(null == m_Battlers[i])
                continue;

            if (m_Battlers[i].m_nUseSkill != 0)
            {
                // Execute Cast
                ExecuteCast2(m_Battlers[i]);
                if (m_ActionResules.Count > 0)
                    yield return null;

                // Winner or loser has appeared
                if (GetWinnder() != 0)
                    yield break;
            }
        } // for (int i = 1; i < m_Battlers.Length; i += 2)

        // Reshuffled after acting, so GetNextTarget called now previews the next action.
        ShuffleTarget();
        CheckRecoverShield();
    }

    /// <summary>
    /// Plays one round of TOTAL_ACTION actions. Each action runs upkeep, an even-side combo if
    /// CheckCombo allows, and an odd-side combo in PVP; then every battler casts in slot order,
    /// combo members included. m_nAction is aligned, so a round started at 8 runs 8 to 11 and ends
    /// at 12. Ending early on a winner skips that final advance but still adds linkable points.
    /// </summary>
    protected virtual System.Collections.IEnumerator Main()
    {
        for (int i = 0; i < TOTAL_ACTION; ++i)
        {
            // Rounds down to the start of the current round and adds i: 9 with i 2 gives 10.
            m_nAction = (m_nAction / TOTAL_ACTION) * TOTAL_ACTION + i;       

            // Buff and MagicRound
            m_ActionResules.Clear();
            ExecuteBuff();
            if (m_ActionResules.Count > 0)
                yield return null;

            // Winner or loser has appeared
            if (GetWinnder() != 0)
            {
                // Each place that finds a winner adds 1 to m_Linkable, and 1 to m_EnemyLinkable in
                // PVP, in place of the end-of-round gain that is never reached.
                m_Linkable += 1;
                if (bIsPVP)
                {
                    m_EnemyLinkable += 1;
                }
                yield break;
            }
            // Check Combo
            int[] magic_effect_pairs = CheckCombo();
		    if (null != magic_effect_pairs)
            {
                // Execute Combo
                m_ActionResules.Clear();
                // The combo costs one point before its effects run.
                m_Linkable--;
                CreateComboResult(magic_effect_pairs);

                if (m_ActionResules.Count > 0)
                    yield return null;

                ExecuteCombo(magic_effect_pairs, 0);

                if (m_ActionResules.Count > 0)
                    yield return null;				

				// Winner or loser has appeared
				if (GetWinnder() != 0)
				{
					// A win right after the even-side combo raises only m_Linkable, even in PVP; a
					// win after the odd-side combo raises only m_EnemyLinkable.
					m_Linkable += 1;
				    yield break;
				}
            }

            if (bIsPVP)
            {
                // Check Enemy Combo
                magic_effect_pairs = CheckEnemyCombo();
                if (null != magic_effect_pairs)
                {
                    // Execute Combo
                    m_ActionResules.Clear();
                    m_EnemyLinkable--;
                    CreateEnemyComboResult(magic_effect_pairs);

                    if (m_ActionResules.Count > 0)
                        yield return null;

                    ExecuteCombo(magic_effect_pairs, 1);

                    if (m_ActionResules.Count > 0)
                        yield return null;

                    // Winner or loser has appeared
                    if (GetWinnder() != 0)
                    {
                        m_EnemyLinkable += 1;
                        yield break;
                    }
                }
            }

            // Execute Cast
			foreach (Battler attacker in m_Battlers)
			{
				// ExecuteCast clears results on each call, so a pause happens only for battlers
				// that actually produced events.
				ExecuteCast(attacker);

                if (m_ActionResules.Count > 0)
                    yield return null;

				// Winner or loser has appeared
				if (GetWinnder() != 0)
				{
					m_Linkable += 1;
					if (bIsPVP)
					{
						m_EnemyLinkable += 1;
					}
				    yield break;
				}
			}
        }

        // Moves to the next round's first action and adds one point per round: starting at 2,
        // combos on two actions of a round leave 2 - 2 + 1 = 1.
        m_nAction = (m_nAction / TOTAL_ACTION) * TOTAL_ACTION + TOTAL_ACTION;
        m_Linkable += 1;
        if (bIsPVP)
        {
            m_EnemyLinkable += 1;
        }
    }

    /// <summary>
    /// Type advantage used by damage and by cosmos linkable gain. It is 0 when either side is Light
    /// or both types match. Otherwise, reading the types as integers, it is 10 when (3 + attacker -
    /// defender) % 3 is 1 and -5 in the other case. DamageMagic multiplies by 10 + coeff, so 10
    /// doubles damage, -5 halves it and 0 leaves it as is.
    /// </summary>
    protected virtual int GetAtkTypeCoeff(Battler attacker, Battler defender)
    {
        if (attacker.m_Type == _GAMEDATA_.AtkType.Light ||
            defender.m_Type == _GAMEDATA_.AtkType.Light ||
            attacker.m_Type == defender.m_Type)
            return 0;
        
        return (int)((3 + attacker.m_Type - defender.m_Type) % 3) == 1 ? 10 : -5;
    }

    /// <summary>
    /// Must follow StartMain or StartMainCosmos, which create m_Coroutine; returns what
    /// Coroutine.Execute reports.
    /// </summary>
    public bool ExecuteMain()
    {
        return m_Coroutine.Execute();
    }

    /// <summary>
    /// Reads slot 5's HP, which may be negative because AddHP has no lower bound.
    /// </summary>
    public virtual int GetBossHP()
    {
        return m_Battlers[5].m_nHP;
    }

    /// <summary>
    /// Appends a CosmosShieldResult for every living odd battler's magic whose first rule is
    /// CosmosShield, recalculating the battler first if flagged. It does not clear m_ActionResules,
    /// so these results add to what is already there. The shield value is the remaining list joined
    /// as decimal digits from first to last: 3 and 2 give 32.
    /// </summary>
    public void GetHaveCosmosShield()
    {
        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i] || m_Battlers[i].m_nHP <= 0)
                continue;

            Battler battler = m_Battlers[i];
            if (battler.m_bNeedCalc)
                battler.CalcAttr();

            for (int j = 0; j < battler.m_Magics.Count; j++)
            {
                if (battler.m_Magics[j].m_MagicData.cRule[0] != _MAGICDATA_.Rule.CosmosShield)
                    continue;

                CosmosShieldResult cosmoShield = new CosmosShieldResult();

                cosmoShield.owner = battler.m_nIndex;
                cosmoShield.name = battler.m_pName;

                CosmosShieldMagic magic = battler.m_Magics[j] as CosmosShieldMagic;
                string nDisplayShield = string.Empty;
                foreach (int shield in magic.m_Shields)
                {
                    nDisplayShield += shield.ToString();
                }

                cosmoShield.nShields = Convert.ToInt32(nDisplayShield);
                cosmoShield.bBoss = magic.m_bBoss;

                m_ActionResules.Add(cosmoShield);
            }
        }
    }
    
	/// <summary>
	/// Mutable per-slot combat state. m_InitAttr holds base attributes; m_CalcAttr, the enable
	/// flags, poison and absorb are derived by CalcAttr from m_Magics, and m_bNeedCalc marks them
	/// stale whenever that list changes.
	/// </summary>
	protected class Battler
    {
        public string m_pName;
        public int m_nIndex;
        /// <summary>
        /// Starting slot for RangeFuncEnemySingle and RangeFuncEnemyNext.
        /// </summary>
        public int m_nTarget;
        public _ATTRIBDATA_ m_InitAttr;
        public _ATTRIBDATA_ m_CalcAttr;
        /// <summary>
        /// One magic per action, TOTAL_ACTION entries, indexed by m_nAction % TOTAL_ACTION.
        /// </summary>
        public _MAGICDATA_[] m_MagicDatas = new _MAGICDATA_[TOTAL_ACTION];
        public _GAMEDATA_.AtkType m_Type;
        public bool m_bEnableNormal;
        public bool m_bEnableAttack;
        public bool m_bEnableHeal;
        public List<BaseMagic> m_Magics = new List<BaseMagic>();
        public bool m_bNeedCalc;
        public int m_nHP;
        /// <summary>
        /// Strongest regeneration from PoisonMagic, 0 or above.
        /// </summary>
        public int m_nPosPoison;
        /// <summary>
        /// Strongest poison, 0 or below; the per-tick change is the sum of both fields.
        /// </summary>
        public int m_nNegPoison;
        public int m_nAbsorb;
        /// <summary>
        /// Drop settings, an adventurer with rank and percent chance and an item with its own
        /// chance, used only when an odd-slot battler dies.
        /// </summary>
        public UInt32 m_uDropAdventurer;
        public byte m_cDropRank;
        public int m_nDropProb;
        public UInt32 m_uDropItem;
        public int m_nDropItemProb;
        /// <summary>
        /// Matched against the tens digit of the cosmos skill choice in StartMainCosmos.
        /// </summary>
        public byte m_cInitOrder;
        /// <summary>
        /// Cosmos choice: 0 none, 1 to 4 a 1-based magic, 99 a combo request on the even side.
        /// </summary>
        public int m_nUseSkill;
        /// <summary>
        /// Actions left before CheckRecoverShield restores the cosmos shield; 0 means no countdown.
        /// </summary>
        public int m_nRecoverShield;
        public int m_nOldShield;
        public bool m_bIsFinalBoss;

        public Battler()
        {
        }

        /// <summary>
        /// Rebuilds derived state from scratch. It copies the initial attributes, re-enables every
        /// action and zeroes poison and absorb, then lets each attached magic apply itself in list
        /// order through OnCalc. HP is then capped at the new maximum, so losing a max-HP buff also
        /// lowers current HP.
        /// </summary>
        public void CalcAttr()
        {
            m_bNeedCalc = false;

            // init attr
            m_CalcAttr = new _ATTRIBDATA_(m_InitAttr);
            m_bEnableNormal = true;
            m_bEnableAttack = true;
            m_bEnableHeal = true;
            m_nPosPoison = 0;
            m_nNegPoison = 0;
            m_nAbsorb = 0;

            // cast
            foreach (BaseMagic magic in m_Magics)
            {
                magic.OnCalc();
            }

            // correct hp
            if (m_nHP > m_CalcAttr.nMaxHP)
                m_nHP = m_CalcAttr.nMaxHP;
        } // public void CalcAttr()

        /// <summary>
        /// Adds delta, capped at maximum HP with no lower bound, and returns the old value so
        /// callers can tell whether HP changed: healing 50 at 480 of 500 sets 500 and returns 480.
        /// </summary>
        public int AddHP(int delta)
        {
            int oldValue = m_nHP;

            m_nHP += delta;
            if (m_nHP > m_CalcAttr.nMaxHP)
                m_nHP = m_CalcAttr.nMaxHP;

            return oldValue;
        }
    }	

    /// <summary>
    /// Base for every rule effect. A subclass constructor does the immediate work and adds the
    /// object to the defender's m_Magics when the effect should last; hit tells CastMagic whether
    /// to go on to the magic's next rule.
    /// </summary>
    protected class BaseMagic
    {    
        public _MAGICDATA_ m_MagicData;
        public int m_nRuleIndex;

        public BattleAI m_AI;
        public Battler m_Defender;
        /// <summary>
        /// Action on which the effect began, compared against in OnAction.
        /// </summary>
        public int m_nStartAction;

        public BaseMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
        {
            m_MagicData = magicdata;
            m_nRuleIndex = ruleIndex;
            m_Defender = defender;
            m_nStartAction = ai.m_nAction;
            m_AI = ai;
            hit = false;
        }

        /// <summary>
        /// True while fewer than nRound actions have passed since the effect began: started on
        /// action 5 with nRound 3, it survives actions 6 and 7 and is removed at action 8.
        /// </summary>
        public bool OnAction()
        {
            return (m_AI.m_nAction - m_nStartAction < m_MagicData.nRound[m_nRuleIndex]);
        }

        public virtual void OnCalc()
        {
        }

        /// <summary>
        /// Asked before OnHit during damage; only CosmosShieldMagic returns something other than 0.
        /// </summary>
        public virtual int OnBroken(Battler attacker, _MAGICDATA_ magicdata)
        {
            return 0;
        }

        /// <summary>
        /// Called for each incoming HP change. input is the raw change and output the running value
        /// after earlier magics; returning false removes this magic. Poison ticks pass a null
        /// attacker and magicdata.
        /// </summary>
        public virtual bool OnHit(Battler attacker, _MAGICDATA_ magicdata, int input, ref int output)
        {
            return true;
        }

        /// <summary>
        /// Same-side targets are always hit. Otherwise the attacker's hit minus the defender's
        /// dodge goes to Utility.Clamp with bounds 10 and 90; hit 80 and dodge 20 give 60.
        /// </summary>
        protected static int CalcDamageHitProb(Battler attacker, Battler defender, int magicdataprob)
        {
            // hit
            if ((attacker.m_nIndex % 2) == (defender.m_nIndex % 2))
            {
                return 100;
            }
            else
            {
                return TELRELIN.Utility.Clamp(attacker.m_CalcAttr.nHit - defender.m_CalcAttr.nDodge, 10, 90);
            }
        }

        /// <summary>
        /// Same-side targets always 100; otherwise the magic's chance is scaled by the defender's
        /// resistance: 80 with resistance 25 gives 80 * 75 / 100 = 60.
        /// </summary>
        protected static int CalcBuffHitProb(Battler attacker, Battler defender, int magicdataprob)
        {
            // hit
            if ((attacker.m_nIndex % 2) == (defender.m_nIndex % 2))
            {
                return 100;
            }
            else
            {
                return magicdataprob * (100 - defender.m_CalcAttr.nResistance) / 100;
            }
        }

        /// <summary>
        /// Central path for every cast. It records the AttackResult, adds cosmos linkable gain,
        /// then for each defender in turn recalculates it and applies the magic's rules in order by
        /// building the matching BaseMagic subclass. Rule processing for a defender stops at the
        /// first rule whose hit is false, which includes unknown rules and CosmosShield, or once
        /// the attacker has died, for example from rebound damage.
        /// </summary>
        public static void CastMagic(BattleAI ai, Battler attacker, _MAGICDATA_ magicdata, uint effect, List<Battler> defenders, bool bCosmosNoAdd)
        {
            ai.CreateAttackResult(attacker, magicdata, effect, defenders);
            // Cosmos linkable calculation
            if (ai.m_bCosmosMode && !bCosmosNoAdd)
            {
                // Cosmos gain for even-slot casts outside combos: 1 per cast, plus, for magics of
                // cColor 0 or 1, the best type bonus over all defenders (1 neutral, 3 advantage, 0
                // disadvantage). Hitting one neutral and one advantaged target gives 1 + 3 = 4.
                if ((attacker.m_nIndex == 0 || attacker.m_nIndex == 2 || attacker.m_nIndex == 4))
                {
                    ai.m_Linkable++;

                    int forLinkCount = 0;
                    int getTypeCoeff = -1;
                    if (magicdata.cColor == 0 || magicdata.cColor == 1)
                    {
                        foreach (Battler defender in defenders)
                        {
                            getTypeCoeff = -1;
                            getTypeCoeff = ai.GetAtkTypeCoeff(attacker, defender);

                            if (getTypeCoeff == 0)
                            {
                                forLinkCount = forLinkCount > 1 ? forLinkCount : 1;
                            }else if (getTypeCoeff == 10)
                            {
                                forLinkCount = forLinkCount > 3 ? forLinkCount : 3;
                            }else if (getTypeCoeff == -5)
                            {
                                forLinkCount = forLinkCount > 0 ? forLinkCount : 0;
                            }
                        }

                        ai.m_Linkable += forLinkCount;
                    }
                }

                // The cap of 75 equals the highest cosmos tier cost and is applied on any cast in
                // cosmos mode that did not pass bCosmosNoAdd.
                if (ai.m_Linkable >= 75)
                {
                    ai.m_Linkable = 75;
                }
            }

            // do it
            foreach (Battler defender in defenders)
            {
                if (defender.m_bNeedCalc)
                    defender.CalcAttr();

                for (int index = 0; index < magicdata.cRule.Length; ++index)
                {
                    BaseMagic magic = null;
                    bool hit = false;
                    switch (magicdata.cRule[index])
                    {
                    case _MAGICDATA_.Rule.Damage:
                        magic = new DamageMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Recover:
                        magic = new RecoverMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Reborn:
                        magic = new RebornMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Buff:
                        magic = new BuffMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Poison:
                        magic = new PoisonMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Seal:
                        magic = new SealMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Shield:
                        magic = new ShieldMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Remove:
                        magic = new RemoveMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Rebound:
                        magic = new ReboundMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.Absorb:
                        magic = new AbsorbMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    case _MAGICDATA_.Rule.CosmosShield:
                        magic = new CosmosShieldMagic(ai, magicdata, index, attacker, defender, out hit);
                        break;
                    default:
                        break;
                    }

                    // not conitnue
                    if (false == hit)
                        break;

                    if (attacker.m_nHP <= 0)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Deals nRound hits, each rolled separately for hit and critical. Damage is ATK * (100 - DEF)
    /// * (10 + type coefficient) * param * a GetRandomInt factor with bounds 95 and 105, doubled on
    /// a critical and divided by 10,000,000. ATK 200, DEF 20, neutral type, param 100 and factor
    /// 100 give 160. The first factor is cast to long, so the product is computed in long. hit ends
    /// true if any hit landed.
    /// </summary>
    protected class DamageMagic : BaseMagic
    {
        public DamageMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            int hitProb = CalcDamageHitProb(attacker, defender, magicdata.nProb[ruleIndex]);
            hit = false;

            for (int i = 0; i < magicdata.nRound[ruleIndex]; ++i)
            {
                // hit
                if (false == TELRELIN.Utility.Prob100(ai.m_Random, hitProb))
                {
                    ai.CreateMissResult(defender);
                    continue;
                }

                hit = true;

                // calc
                long delta = (long)attacker.m_CalcAttr.nATK * (long)(100 - defender.m_CalcAttr.nDEF) * (10 + ai.GetAtkTypeCoeff(attacker, defender)) * magicdata.nParam[ruleIndex] * TELRELIN.Utility.GetRandomInt(ai.m_Random, 95, 105);

                // critical
                bool critical = TELRELIN.Utility.Prob100(ai.m_Random, 5 + attacker.m_CalcAttr.nCritical);
                if (critical)
                    delta *= 2;
                // Results below a tenth of the attacker's ATK are then raised to it, so the ATK
                // 200 example never deals less than 20 before shields.
                delta /= 10000000L;

                // min
                if (delta < attacker.m_CalcAttr.nATK / 10)
                    delta = attacker.m_CalcAttr.nATK / 10;

                // negate
                delta = -delta;

                // hit
                int newDelta = (int)delta;
                bool recalc = false;
                bool isCosmosShield = false;
                int nAddEffect = 0;

                // Defender magics adjust the damage in list order, each seeing the original delta
                // as input and the running newDelta as output. A CosmosShieldMagic is asked
                // OnBroken first, and that value goes into the HurtResult. A magic returning false
                // from OnHit is removed.
                for (int j = 0; j < defender.m_Magics.Count; ++j)
                {
                    if (defender.m_Magics[j].m_MagicData.cRule[0] == _MAGICDATA_.Rule.CosmosShield)
                    {
                        nAddEffect = defender.m_Magics[j].OnBroken(attacker, magicdata);
                    }

                    if (defender.m_Magics[j].OnHit(attacker, magicdata, (int)delta, ref newDelta))
                        continue;

                    if (defender.m_Magics[j].m_MagicData.cRule[0] == _MAGICDATA_.Rule.CosmosShield)
                    {
                        isCosmosShield = true;
                    }

                    defender.m_Magics.RemoveAt(j--);
                    defender.m_bNeedCalc = recalc = true;
                }

                // correct delta
                if (Math.Sign(newDelta) != Math.Sign(delta))
                    newDelta = 0;

                // Buff and shield changes are reported before the HP change, so the shield loss
                // appears first.
                if (recalc)
                    ai.CreateBuffResult(defender);

                if(isCosmosShield)
                    ai.CreateCosmosShieldResult(defender, 0);               

                defender.AddHP(newDelta);

                m_AI.CreateHPResult(defender, newDelta, critical, (float)defender.m_nHP / (float)defender.m_CalcAttr.nMaxHP);
                if (defender.m_nHP <= 0)
                {
                    m_AI.CreateDeadResult(defender);
                }
                else if(newDelta < 0)
                {
                    m_AI.CreateHurtResult(defender, nAddEffect);
                }

                // absorb
                if (delta < 0 && attacker.m_nHP > 0)
                {
                    // Absorb heals from the damage actually dealt after shields: 160 dealt with
                    // absorb 25 heals 40.
                    newDelta = -newDelta * attacker.m_nAbsorb / 100;
                    if (attacker.AddHP(newDelta) != attacker.m_nHP)
                        m_AI.CreateHPResult(attacker, newDelta, false, (float)attacker.m_nHP / (float)attacker.m_CalcAttr.nMaxHP);
                }

                // Remaining hits are dropped once the defender dies.
                if (defender.m_nHP <= 0)
                    break;
            } // for (int i = 0; i < magicdata.nRound[ruleIndex]; ++i)
        } // public DamageMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)
    }

    /// <summary>
    /// Changes HP by the magic's parameter over nRound rolls, using the damage hit chance, so
    /// allies are always hit. A non-negative parameter adds both sides' resume: 100 with resumes 10
    /// and 5 gives 115, or 230 on a critical. A negative parameter is applied as it is, passes
    /// through defender shields and can kill.
    /// </summary>
    protected class RecoverMagic : BaseMagic
    {
        public RecoverMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            int hitProb = CalcDamageHitProb(attacker, defender, magicdata.nProb[ruleIndex]);
            hit = false;

            for (int i = 0; i < magicdata.nRound[ruleIndex]; ++i)
            {
                // hit
                if (false == TELRELIN.Utility.Prob100(ai.m_Random, hitProb))
                {
                    ai.CreateMissResult(defender);
                    continue;
                }

                hit = true;

                // calc
                int delta = magicdata.nParam[ruleIndex];
                if (delta >= 0)
                    delta += attacker.m_CalcAttr.nResume + defender.m_CalcAttr.nResume;

                // critical
                bool critical = TELRELIN.Utility.Prob100(ai.m_Random, 5 + attacker.m_CalcAttr.nCritical);
                if (critical)
                    delta *= 2;

                // hit
                int newDelta = delta;
                bool recalc = false;
                for (int j = 0; j < defender.m_Magics.Count; ++j)
                {
                    if (defender.m_Magics[j].OnHit(attacker, magicdata, delta, ref newDelta))
                        continue;

                    defender.m_Magics.RemoveAt(j--);
                    defender.m_bNeedCalc = recalc = true;
                }

                // correct delta
                if (Math.Sign(newDelta) != Math.Sign(delta))
                    newDelta = 0;

                if (recalc)
                    ai.CreateBuffResult(defender);

                defender.AddHP(newDelta);

                m_AI.CreateHPResult(defender, newDelta, critical, (float)defender.m_nHP / (float)defender.m_CalcAttr.nMaxHP);
                if (defender.m_nHP <= 0)
                {
                    m_AI.CreateDeadResult(defender);
                }
                else if(newDelta < 0)
                {
                    m_AI.CreateHurtResult(defender, 0);
                }

                // absorb
                if (delta < 0 && attacker.m_nHP > 0)
                {
                    // Here absorb uses delta from before the defender's magics changed it, whereas
                    // DamageMagic uses the amount left after shields.
                    delta = -delta * attacker.m_nAbsorb / 100;
                    if (attacker.AddHP(delta) != attacker.m_nHP)
                        m_AI.CreateHPResult(attacker, delta, false, (float)attacker.m_nHP / (float)attacker.m_CalcAttr.nMaxHP);
                }

                if (defender.m_nHP <= 0)
                    break;
            } // for (int i = 0; i < magicdata.nRound[ruleIndex]; ++i)
        } // public RecoverMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)
    }

    /// <summary>
    /// Always reports hit, so later rules still apply, but acts only on a dead defender. Negative
    /// HP is reset to 0 before adding maxHP * param / 100, floored at 0; with maximum 800 and param
    /// 25 the battler returns with 200. A RebornResult appears only when that amount is positive,
    /// while the HPResult is made either way.
    /// </summary>
    protected class RebornMagic : BaseMagic
    {
        public RebornMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = true;
            if (defender.m_nHP > 0)
                return;

            // Compatible
            if (defender.m_nHP < 0)
                defender.m_nHP = 0;

            // calc
            int delta = defender.m_CalcAttr.nMaxHP * magicdata.nParam[ruleIndex] / 100;
            if (delta < 0)
                delta = 0;

            // dead -> alive
            if (defender.m_nHP <= 0 && delta > 0)
                m_AI.CreateRebornResult(defender);

            // alive
            defender.AddHP(delta);

            m_AI.CreateHPResult(defender, delta, false, (float)defender.m_nHP / (float)defender.m_CalcAttr.nMaxHP);
        } // public RebornMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)
    }

    /// <summary>
    /// Rolls the buff hit chance; a miss is reported only for the magic's first rule, so a
    /// multi-rule magic shows one miss. On a hit it attaches itself, marks the defender stale and
    /// reports the new buff state. OnCalc then adds the magic's Attr to the calculated attributes
    /// on every recalculation until the buff expires.
    /// </summary>
    protected class BuffMagic : BaseMagic
    {
        public BuffMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            defender.m_bNeedCalc = true;
            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        } // public BuffMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        public override void OnCalc()
        {
            m_Defender.m_CalcAttr += m_MagicData.Attr;
        }
    }

    /// <summary>
    /// Attaches like BuffMagic. OnCalc turns the parameter into a share of maximum HP and keeps
    /// only the strongest of each sign. With maximum 1000, a -5 poison and a 3 regeneration give
    /// -50 and 30, a tick of -20.
    /// </summary>
    protected class PoisonMagic : BaseMagic
    {
        public PoisonMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            defender.m_bNeedCalc = true;
            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        }

        public override void OnCalc()
        {
            int delta = m_Defender.m_CalcAttr.nMaxHP * m_MagicData.nParam[m_nRuleIndex] / 100;

            if (m_Defender.m_nPosPoison < delta)
            {
                m_Defender.m_nPosPoison = delta;
            }

            if (m_Defender.m_nNegPoison > delta)
            {
                m_Defender.m_nNegPoison = delta;
            }
        }
    }

    // 封印
    protected class SealMagic : BaseMagic
    {
        /// <summary>
        /// Attaches like BuffMagic; OnCalc clears enable flags by parameter: 1 normal magics, 2
        /// attack magics, 3 assist magics, 4 all three, anything else none.
        /// </summary>
        public SealMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            defender.m_bNeedCalc = true;
            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        } // public SealMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        // 封住
        public override void OnCalc()
        {
            switch (m_MagicData.nParam[m_nRuleIndex])
            {
            case 1:
                m_Defender.m_bEnableNormal = false;
                break;
            case 2:
                m_Defender.m_bEnableAttack = false;
                break;
            case 3:
                m_Defender.m_bEnableHeal = false;
                break;
            case 4:
                m_Defender.m_bEnableNormal = m_Defender.m_bEnableAttack = m_Defender.m_bEnableHeal = false;
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// Absorbs negative HP changes up to m_nShield without touching attributes, so it does not mark
    /// the defender stale.
    /// </summary>
    protected class ShieldMagic : BaseMagic
    {
        private int m_nShield;

        public ShieldMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            m_nShield = magicdata.nParam[ruleIndex];
            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        } // public ShieldMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        /// <summary>
        /// Healing passes through. Damage smaller than the remaining shield is fully soaked: shield
        /// 100 with output -30 leaves 70 and 0. Otherwise the shield is spent and the rest passes,
        /// so -150 becomes -50 and -100 becomes 0; returning false then removes the shield.
        /// </summary>
        public override bool OnHit(Battler attacker, _MAGICDATA_ magicdata, int input, ref int output)
        {
            if (output >= 0)
                return true;

            if (m_nShield + output > 0)
            {
                m_nShield += output;
                output = 0;
                return true;
            }

            output = output + m_nShield;
            m_nShield = 0;
            return false;
        }
    }


    /// <summary>
    /// Stack of shield values. The constructor leaves hit false, so CastMagic applies none of the
    /// magic's later rules to that defender. A defender that already holds one, or a parameter of 0
    /// or less, gets nothing new. Otherwise the parameter's decimal digits are read from lowest to
    /// highest: 1, 2 and 3 are kept, 4 becomes a GetRandomInt value with bounds 1 and 4, and other
    /// digits are skipped. Parameter 123 gives 3, 2, 1, and the last entry, 1, breaks first.
    /// </summary>
    protected class CosmosShieldMagic : BaseMagic
    {
        /// <summary>
        /// Copy of the defender's final-boss flag, carried into display results.
        /// </summary>
        public bool m_bBoss;
        public List<int> m_Shields = new List<int>();

        public CosmosShieldMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            for(int i = 0; i < defender.m_Magics.Count; i++)
            {
                if(defender.m_Magics[i] is CosmosShieldMagic)
                {
                    return;
                }
            }

            int shield = magicdata.nParam[ruleIndex];
            int nDIsplayShield = shield;

            if (shield <= 0)
                return;

            for(; shield > 0; shield=shield/10)
            {
                switch(shield%10)
                {
                    case 1:
                        m_Shields.Add(1);break;
                    case 2:
                        m_Shields.Add(2);break;
                    case 3:
                        m_Shields.Add(3);break;
                    case 4:
                        m_Shields.Add(TELRELIN.Utility.GetRandomInt(ai.m_Random,1,4));break;
                    default:
                        break;
                }
            }

            m_bBoss = m_Defender.m_bIsFinalBoss;
            defender.m_Magics.Add(this);
            m_AI.CreateCosmosShieldResult(m_Defender, nDIsplayShield);
        } // public CosmosShieldMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        /// <summary>
        /// Healing and poison ticks pass unchanged. Damage is cut by 40% plus 10% per remaining
        /// shield with integer division, so three shields turn -100 into -30. A normal magic whose
        /// attacker type, read as an integer, equals the last shield value breaks it. When the last
        /// one breaks, the recovery countdown starts at 9 and false removes the magic. Otherwise
        /// the remaining values are reported joined as digits, so 3 and 2 show 32.
        /// </summary>
        public override bool OnHit(Battler attacker, _MAGICDATA_ magicdata, int input, ref int output)
        {
            // 治疗
            if (input >= 0 || magicdata == null)
                return base.OnHit(attacker, magicdata, input, ref output);

            output = output * (100 - (40 + m_Shields.Count * 10)) / 100;

            if (magicdata.IsNormal() && (int)attacker.m_Type == m_Shields[m_Shields.Count - 1])
            {
                m_Shields.RemoveAt(m_Shields.Count - 1);
                string nDIsplayShield = string.Empty;

                foreach (int shield in m_Shields)
                {
                    nDIsplayShield += shield;
                }

                if (m_Shields.Count == 0)
                {
                    m_Defender.m_nRecoverShield = 9;
                    return m_Shields.Count > 0; 
                }
                else
                {
                    m_AI.CreateCosmosShieldResult(m_Defender, Convert.ToInt32(nDIsplayShield));
                }
            }

            return m_Shields.Count > 0;
        }

        /// <summary>
        /// Same test as the break in OnHit and called before it, so it tells in advance whether
        /// this hit removes a shield: 1 if so, -1 if not.
        /// </summary>
        public override int OnBroken(Battler attacker, _MAGICDATA_ magicdata)
        {
            if (magicdata.IsNormal() && (int)attacker.m_Type == m_Shields[m_Shields.Count - 1])
            {
                return 1;
            }

            return -1;
        }
    }

    /// <summary>
    /// Uses the damage hit chance, so removal on allies always lands. Parameter 1 strips assist
    /// magics, 2 strips attack magics, 3 strips all, and anything else strips none; the walk steps
    /// back after each removal.
    /// </summary>
    protected class RemoveMagic : BaseMagic
    {
        public RemoveMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcDamageHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            CondFunc condFunc;
            if (1 == magicdata.nParam[ruleIndex])
                condFunc = CanRemoveAssist;
            else if (2 == magicdata.nParam[ruleIndex])
                condFunc = CanRemoveDebuff;
            else if (3 == magicdata.nParam[ruleIndex])
                condFunc = CanRemoveAll;
            else
                condFunc = CanRemoveNone;

            bool recal = false;
            for (int i = 0; i < defender.m_Magics.Count; ++i)
            {
                if (false == condFunc(defender.m_Magics[i].m_MagicData))
                    continue;
                defender.m_Magics.RemoveAt(i--);
                defender.m_bNeedCalc = recal = true;
            }

            if (recal)
                ai.CreateBuffResult(defender);
        } // public RemoveMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        private delegate bool CondFunc(_MAGICDATA_ magicdata);

        private bool CanRemoveAssist(_MAGICDATA_ magicdata)
        {
            return magicdata.IsAssist();
        }

        private bool CanRemoveDebuff(_MAGICDATA_ magicdata)
        {
            return magicdata.IsAttack();
        }

        private bool CanRemoveAll(_MAGICDATA_ magicdata)
        {
            return true;
        }

        private bool CanRemoveNone(_MAGICDATA_ magicdata)
        {
            return false;
        }
    }

    protected class ReboundMagic : BaseMagic
    {
        /// <summary>
        /// Attaches without recalculation. On each incoming damage with a known attacker, the
        /// attacker takes input * param / 100 of the raw damage, so -200 with 30 gives -60, and may
        /// die from it. The defender's own damage is left unchanged, and OnHit never returns false,
        /// so it lasts until its duration ends.
        /// </summary>
        public ReboundMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        } // public ReboundMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        public override bool OnHit(Battler attacker, _MAGICDATA_ magicdata, int input, ref int output)
        {
            // modify only delta value
            if (null == attacker || input >= 0)
                return true;

            int delta = input * m_MagicData.nParam[m_nRuleIndex] / 100;

            if (attacker.AddHP(delta) != attacker.m_nHP)
                m_AI.CreateHPResult(attacker, delta, false, (float)attacker.m_nHP / (float)attacker.m_CalcAttr.nMaxHP);

            if (attacker.m_nHP <= 0)
                m_AI.CreateDeadResult(attacker);

            return true;
        }
    }

    /// <summary>
    /// Attaches like BuffMagic; OnCalc keeps the highest absorb percentage among attached absorb
    /// magics, which DamageMagic and RecoverMagic use to heal the attacker.
    /// </summary>
    protected class AbsorbMagic : BaseMagic
    {
        public AbsorbMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender, out bool hit)
            : base(ai, magicdata, ruleIndex, attacker, defender, out hit)
        {
            hit = TELRELIN.Utility.Prob100(ai.m_Random, CalcBuffHitProb(attacker, defender, magicdata.nProb[ruleIndex]));
            if (false == hit && 0 == ruleIndex)
                ai.CreateMissResult(defender);

            if (false == hit)
                return;

            defender.m_bNeedCalc = true;
            defender.m_Magics.Add(this);
            ai.CreateBuffResult(defender);
        } // public AbsorbMagic(int ruleIndex, Battler attacker, Battler defender, out bool hit)

        public override void OnCalc()
        {
            if (m_Defender.m_nAbsorb < m_MagicData.nParam[m_nRuleIndex])
                m_Defender.m_nAbsorb = m_MagicData.nParam[m_nRuleIndex];
        }
    }

    /// <summary>
    /// Base event: owner is the slot index of the battler concerned, name its display name.
    /// </summary>
    public class ActionResult
    {
        public int owner;
        public string name;
    }

    /// <summary>
    /// effect is the group id shown for the cast; combos may pass one that differs from the magic's
    /// uGroup.
    /// </summary>
    public class AttackResult : ActionResult
    {
        public _MAGICDATA_ magicdata;
        public uint effect;
        public List<int> defenders; // index no
        public override string ToString()
        {
            string ret = name + " attack " + magicdata.pName + "(" + magicdata.id + ") to ";
            foreach (int i in defenders)
            {
                ret += i + ", ";
            }

            return ret;
        }
    }

    public class MissResult : ActionResult
    {
        public override string ToString()
        {
            return name + " miss";
        }
    }

    /// <summary>
    /// delta is the change applied (negative for damage), rate the HP fraction after it.
    /// </summary>
    public class HPResult : ActionResult
    {
        public int delta;
        public bool critical;
        public float rate;
        public override string ToString()
        {
            return name + " jump " + delta;
        }
    }

    /// <summary>
    /// nAddEffect is from CosmosShieldMagic.OnBroken, 1 when the hit broke a shield and -1 when
    /// not; it is 0 when no cosmos shield was present or the hurt did not come from DamageMagic.
    /// </summary>
    public class HurtResult : ActionResult
    {
        public int nAddEffect;

        public override string ToString()
        {
            return name + " hurt AddEffect " + nAddEffect;
        }
    }


    public class DeadResult : ActionResult
    {
        public override string ToString()
        {
            return name + " dead";
        }
    }

    public class RebornResult : ActionResult
    {
        public override string ToString()
        {
            return name + " reborn";
        }
    }

    /// <summary>
    /// Snapshot of a battler's attached magics and their net attribute changes, filled by
    /// CreateBuffResult.
    /// </summary>
    public class BuffResult : ActionResult
    {
        public List<_MAGICDATA_> magicdatas;
        public int atk_critical;
        public int def;
        public int resume;	
        public int hit_dodge;
        public int poison;
        public bool seal;
        public bool shield;
        public bool rebound;
        public bool absorb;

        // Used to clear all buffs

        private static BuffResult g_Empty;
        /// <summary>
        /// A single lazily created instance shared by every caller, with zero values, false flags
        /// and magicdatas left null; changing its fields changes it for all users.
        /// </summary>
        public static BuffResult Empty
        {
            get
            {
                if(g_Empty == null)
                {
                    g_Empty = new BuffResult();

                    g_Empty.atk_critical = 0;
                    g_Empty.def = 0;
                    g_Empty.resume = 0;
                    g_Empty.hit_dodge = 0;
                    g_Empty.poison = 0;
                    g_Empty.seal = false;
                    g_Empty.shield = false;
                    g_Empty.rebound = false;
                    g_Empty.absorb = false;
                }

                return g_Empty;
            }
        }

        public override string ToString()
        {
            string ret = name + " buff ";
            foreach (_MAGICDATA_ magicdata in magicdatas)
            {
                ret += magicdata.pName + ", ";
            }

            return ret;
        }
    }

    /// <summary>
    /// Carries the pair array chosen for the even side; EnemyComboResult carries the odd side's.
    /// </summary>
    public class ComboResult : ActionResult
    {
        public int[] magic_effect_pairs;
        public override string ToString()
        {
            return "combo";
        }
    }

    public class EnemyComboResult : ActionResult
    {
        public int[] magic_effect_pairs;
        public override string ToString()
        {
            return "enemycombo";
        }
    }

    public class ShieldResult : ActionResult
    {
        public override string ToString()
        {
            return name + " shield";
        }
    }

    /// <summary>
    /// nShields is the digit-packed remaining shield list, 0 after a break; Empty is one shared
    /// zeroed instance.
    /// </summary>
    public class CosmosShieldResult : ActionResult
    {
        public int nShields;
        public bool bBoss;
        // Used to clear all buffs

        private static CosmosShieldResult g_Empty;
        public static CosmosShieldResult Empty
        {
            get
            {
                if (g_Empty == null)
                {
                    g_Empty = new CosmosShieldResult();

                    g_Empty.nShields = 0;
                }

                return g_Empty;
            }
        }

        public override string ToString()
        {
            string ret = name + " Cosmosshield "+nShields.ToString()+" ";
            return ret;
        }
    }

    /// <summary>
    /// adventurer and rank are set for adventurer drops and item for item drops; ToString shows
    /// only the adventurer fields.
    /// </summary>
    public class DropResult : ActionResult
    {
        public UInt32 adventurer;
        public byte rank;
        public UInt32 item;

        public override string ToString()
        {
            return name + " drop " + adventurer + " rank " + rank;
        }
    }
}
