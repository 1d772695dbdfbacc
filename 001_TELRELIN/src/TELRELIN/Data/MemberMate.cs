/*
 * Plain data record for a member: login time, name, invite ID, level, type and adventurer data
 * that starts as Empty.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
    public class MemberMate
    {
        public long lLoginTime = 0;

        public string pName = string.Empty;

        public string pInviteID = string.Empty;

        public byte cLevel = 1;

        public byte cType = 1;

		public M2C_DB_ADVENTURER_DATA adventurers = M2C_DB_ADVENTURER_DATA.Empty;
    }
}
