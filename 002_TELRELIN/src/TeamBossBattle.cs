/*
 * Runs a team boss fight with one boss and at most four rounds of actions. The boss is placed in
 * monster slot 2, which is battler index 5, and starts already reduced by protocol.own. Main is a
 * coroutine that yields after each batch of action results, so the caller can consume
 * m_ActionResules between steps. Poison ticks are capped relative to the boss's current HP. On the
 * fourth round the boss's action ends the fight by killing all adventurers still standing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TeamBossBattle : VestigesBattle
{
    public TeamBossBattle(_POINTDATA_ pointData, bool boss, bool bCosmos, bool bFirst, M2C_DB_ADVENTURER_DATA[] adventurers, DB_ITEM_DATA[] itemList, int friendIndex, out _MONSTERDATA_[] monsterDatas, out _MAGICDATA_[][] adventurerMagics, BattleAI battle, M2C_CreateBattle protocol)
        :base(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol)
    {
        // Battler 5 is the boss because monster slot i maps to battler index 2*i+1. protocol.own
        // is subtracted, so a positive value starts the boss wounded.
        m_Battlers[5].AddHP(-protocol.own);
    }

    protected override _MONSTERDATA_[] GetMonsterDatas()
    {
        _MONSTERDATA_[] monsterDatas = new _MONSTERDATA_[3];
        {
            monsterDatas[2] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uBoss);
        }
        return monsterDatas;
    }
    /// <summary>
    /// After four actions the result is forced to 2 whatever the HP state. Earlier, the base rules
    /// decide.
    /// </summary>
    public override int GetWinnder()
    {
        if (m_nAction >= 4)
            return 2;

        return base.GetWinnder();
    }
    public override int GetBossHP()
    {
        return m_Battlers[5].m_nHP;
    }
    /// <summary>
    /// Applies per-turn poison to each living battler, then lets each active magic adjust the
    /// amount through OnHit. Magics whose OnHit returns false are removed, and the battler is
    /// flagged for attribute recalculation.
    /// </summary>
    protected override void ExecuteBuff()
    {
        foreach (Battler battler in m_Battlers)
        {
            if (null == battler || battler.m_nHP <= 0) continue;

            if (battler.m_bNeedCalc)
                battler.CalcAttr();

            int value = battler.m_nPosPoison + battler.m_nNegPoison;

            for (int i = 0; i < battler.m_Magics.Count; ++i)
            {
                if (battler.m_Magics[i].OnHit(null, null, battler.m_nPosPoison + battler.m_nNegPoison, ref value))
                    continue;

                // i is stepped back so the element shifted into this slot is not skipped.
                battler.m_Magics.RemoveAt(i--);
                battler.m_bNeedCalc = true;
            }

            // If the magics flipped the sign of the net poison, for example turning damage into
            // healing, the tick is cancelled rather than applied.
            if (Math.Sign(value) != Math.Sign(battler.m_nPosPoison + battler.m_nNegPoison))
                value = 0;
            // Damage is capped at 5000 and at 1% of the boss's current HP for every battler. With
            // the boss at 300000 HP, a tick of -4000 becomes -3000.
            if (value < -5000)
                value = -5000;
            if (value < -GetBossHP() / 100)
                value = -GetBossHP() / 100;

            // An HP result is produced only when AddHP's return differs from the stored HP.
            if (battler.AddHP(value) != battler.m_nHP)
                CreateHPResult(battler, value, false, (float)battler.m_nHP / (float)battler.m_CalcAttr.nMaxHP);

            if (battler.m_nHP <= 0)
                CreateDeadResult(battler);
            else if (battler.m_bNeedCalc)
                CreateBuffResult(battler);
        }
    }

    /// <summary>
    /// m_nAction keeps its block-of-four base and adds the round. For example, 9 becomes 8, 9, 10,
    /// 11 across the rounds, and 12 at the end. Every exit path increments m_Linkable. A combo
    /// decrements it, so a round that ends right after a combo leaves it unchanged.
    /// </summary>
    protected override IEnumerator Main()
    {
        for (int i = 0; i < 4; ++i)
        {
            m_nAction = m_nAction / 4 * 4 + i;

            m_ActionResules.Clear();
            ExecuteBuff();
            if (m_ActionResules.Count > 0)
                yield return null;
            if (GetWinnder() != 0)
            {
                ++m_Linkable;
                yield break;
            }

            int[] magic_effect_pairs = CheckCombo();
            if (null != magic_effect_pairs)
            {
                --m_Linkable;
                m_ActionResules.Clear();
                CreateComboResult(magic_effect_pairs);
                yield return null;
                ExecuteCombo(magic_effect_pairs, 0);
                if (m_ActionResules.Count > 0)
                    yield return null;

                if (GetWinnder() != 0)
                {
                    ++m_Linkable;
                    yield break;
                }
            }

            foreach (Battler attacker in m_Battlers)
            {
                ExecuteCast(attacker);
                // On the last round, once the boss has acted, its hurt, HP and miss results are
                // dropped. Every living adventurer in slots 0, 2 and 4 gets a death result
                // instead.
                if (i == 3 && attacker == m_Battlers[5])
                {
                    for (int j = 0; j < m_ActionResules.Count; ++j)
                    {
                        if (m_ActionResules[j] is HurtResult || m_ActionResules[j] is HPResult || m_ActionResules[j] is MissResult)
                            m_ActionResules.RemoveAt(j--);
                    }
                    if (null != m_Battlers[0] && m_Battlers[0].m_nHP > 0)
                        CreateDeadResult(m_Battlers[0]);
                    if (null != m_Battlers[2] && m_Battlers[2].m_nHP > 0)
                        CreateDeadResult(m_Battlers[2]);
                    if (null != m_Battlers[4] && m_Battlers[4].m_nHP > 0)
                        CreateDeadResult(m_Battlers[4]);
                }
                if (m_ActionResules.Count > 0)
                    yield return null;

                if (GetWinnder() != 0)
                {
                    ++m_Linkable;
                    yield break;
                }
            }
        }
        m_nAction = m_nAction / 4 * 4 + 4;

        ++m_Linkable;
    }

    /// <summary>
    /// One cosmos-mode step. First buffs run. Then either a cosmos combo or each even-index battler
    /// with a chosen skill other than 0 or 99 casts. Then a single enemy skill is chosen and cast.
    /// A winner found midway ends the step before ShuffleTarget.
    /// </summary>
    protected virtual IEnumerator MainCosmos()
    {
        ++m_nAction;

        m_ActionResules.Clear();
        ExecuteBuff();
        if (m_ActionResules.Count > 0)
            yield return null;

        int[] magic_effect_pairs = CheckCosmosCombo();
        if (null != magic_effect_pairs)
        {
            m_ActionResules.Clear();
            CreateComboResult(magic_effect_pairs);
            yield return null;
            ExecuteCosmosCombo(magic_effect_pairs, 0);
            if (m_ActionResules.Count > 0)
                yield return null;

            if (GetWinnder() != 0)
            {
                yield break;
            }
        }
        else
        {
            for (int i = 0; i < m_Battlers.Length; i += 2)
            {
                if (null == m_Battlers[i])
                    continue;
                if (m_Battlers[i].m_nUseSkill == 0 || m_Battlers[i].m_nUseSkill == 99)
                    continue;

                ExecuteCast2(m_Battlers[i]);
                if (m_ActionResules.Count > 0)
                    yield return null;
                if (GetWinnder() != 0)
                {
                    yield break;
                }
            }
        }
        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i])
                continue;

            // Every monster's chosen skill is cleared so that only the one picked below casts this
            // step.
            m_Battlers[i].m_nUseSkill = 0;
        }
        // Each entry encodes monster slot*10 + skill. The first entry whose monster is alive wins,
        // so 23 selects battler 5 with skill 3. If none are alive, the last entry examined is
        // used.
        int nESkill = 0;
        for (int i = 0; i < m_EnemySkillAry.Length; ++i)
        {
            nESkill = m_EnemySkillAry[i];
            if (m_Battlers[nESkill / 10 * 2 + 1].m_nHP > 0)
                break;
        }
        m_Battlers[nESkill / 10 * 2 + 1].m_nUseSkill = nESkill % 10;

        for (int i = 1; i < m_Battlers.Length; i += 2)
        {
            if (null == m_Battlers[i])
                continue;
            if (m_Battlers[i].m_nUseSkill != 0)
            {
                ExecuteCast2(m_Battlers[i]);

                // When the step counter reaches exactly 4, the monster's cast is replaced by death
                // results for all living adventurers, as on Main's last round.
                if (m_nAction == 4)
                {
                    for (int j = 0; j < m_ActionResules.Count; ++j)
                    {
                        if (m_ActionResules[j] is HurtResult || m_ActionResules[j] is HPResult || m_ActionResules[j] is MissResult)
                            m_ActionResules.RemoveAt(j--);
                    }
                    if (null != m_Battlers[0] && m_Battlers[0].m_nHP > 0)
                        CreateDeadResult(m_Battlers[0]);
                    if (null != m_Battlers[2] && m_Battlers[2].m_nHP > 0)
                        CreateDeadResult(m_Battlers[2]);
                    if (null != m_Battlers[4] && m_Battlers[4].m_nHP > 0)
                        CreateDeadResult(m_Battlers[4]);
                }
                if (m_ActionResules.Count > 0)
                    yield return null;

                if (GetWinnder() != 0)
                {
                    yield break;
                }
            }
        }

        ShuffleTarget();
    }
}
