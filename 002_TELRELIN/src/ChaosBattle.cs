/*
 * Picks the monster line-up for a chaos battle, limited to monsters of the same type as a
 * reference monster named by the activity data. Normal fights fill three slots at random from the
 * point's matching monsters. Boss fights place a boss chosen by point in slot 0 and one matching
 * monster in slot 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ChaosBattle : VestigesBattle
{
    public ChaosBattle(_POINTDATA_ pointData, bool boss, bool bCosmos, bool bFirst, M2C_DB_ADVENTURER_DATA[] adventurers, DB_ITEM_DATA[] itemList, int friendIndex, out _MONSTERDATA_[] monsterDatas, out _MAGICDATA_[][] adventurerMagics, BattleAI battle, M2C_CreateBattle protocol)
        :base(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol)
    {

    }

    /// <summary>
    /// The base constructor calls this override before this class's constructor body runs, but
    /// after m_Boss, m_PointData and m_Protocol are set.
    /// </summary>
    protected override _MONSTERDATA_[] GetMonsterDatas()
    {
        _MONSTERDATA_[] monsterDatas = new _MONSTERDATA_[3];
        List<uint> monsters = new List<uint>();
        if (!m_Boss)
        {
            _MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)m_Protocol.ActivityData.nParam[2]);
            byte type = (byte)monster.cType;
            // Only the point's monsters whose type equals the reference monster's type become
            // candidates.
            foreach (uint id in m_PointData.uMonsters)
            {
                monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(id);
                if ((byte)monster.cType == type)
                    monsters.Add(id);
            }

            for (int i = 0; i < monsterDatas.Length; ++i)
            {
                // When no point monster shares the type, the slot is drawn from the full point
                // list instead.
                if(monsters.Count==0)
                    monsterDatas[i] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uMonsters[Utility.GetRandomInt(m_Random, m_PointData.uMonsters.Length)]);
                else
                    monsterDatas[i] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(monsters[Utility.GetRandomInt(m_Random, monsters.Count)]);
            }
        }
        else
        {
            // The boss id steps by 100 for each point after the base point in nParam[1]. For
            // example, nParam[2] 5000, point id 12 and nParam[1] 10 give 5000 + 2*100 = 5200. Slot
            // 1 stays null and gets no battler.
            monsterDatas[0] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)(m_Protocol.ActivityData.nParam[2] + ((long)(ulong)m_PointData.id - m_Protocol.ActivityData.nParam[1])*100));
            foreach (uint id in m_PointData.uMonsters)
            {
                _MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(id);
                if (monster.cType == monsterDatas[0].cType)
                    monsters.Add(id);
            }
            monsterDatas[2] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(monsters[Utility.GetRandomInt(m_Random, monsters.Count)]);
        }
        return monsterDatas;
    }
}
