/*
 * Raises adventurer drop chances in territory battles when the protocol's own value is -1, using
 * the point's nOwnDrop percentage.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TerritoryBattle : VestigesBattle
{
    public TerritoryBattle(_POINTDATA_ pointData, bool boss, bool bCosmos, bool bFirst, M2C_DB_ADVENTURER_DATA[] adventurers, DB_ITEM_DATA[] itemList, int friendIndex, out _MONSTERDATA_[] monsterDatas, out _MAGICDATA_[][] adventurerMagics, BattleAI battle, M2C_CreateBattle protocol)
        :base(pointData, boss, bCosmos, bFirst, adventurers, itemList, friendIndex, out monsterDatas, out adventurerMagics, battle, protocol)
    {

    }

    protected override int GetDropProb(_MONSTERDATA_ monsterdata)
    {
        int prop = monsterdata.nDropProb;
        // With a base of 200 and nOwnDrop 50, the chance becomes 200 + 100 = 300. Integer division
        // truncates fractional bonuses.
        if (m_Protocol.own == -1)
            prop += prop * m_PointData.nOwnDrop / 100;
        return prop;
    }
}
