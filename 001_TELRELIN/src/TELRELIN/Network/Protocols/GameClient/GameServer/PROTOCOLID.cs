/*
 * Type bytes for the older message classes: each client request (C2M) takes an odd value, and the
 * server reply named with _RESULT takes the next even value.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Type bytes of the older message classes (their ProtocolType). Each message has its own value.
    /// </summary>
    public static class PROTOCOLID
    {
        public const Byte C2M_CALL_ADVENTURER = 1;
        public const Byte M2C_CALL_ADVENTURER_RESULT = 2;
        public const Byte C2M_CHANGE_LEADER = 3;
        public const Byte M2C_CHANGE_LEADER_RESULT = 4;
        public const Byte C2M_CHANGE_GROUP_NAME = 5;
        public const Byte M2C_CHANGE_GROUP_NAME_RESULT = 6;
        public const Byte C2M_ADVENTURER_QUEST_TIP = 7;
        public const Byte M2C_ADVENTURER_QUEST_TIP_RESULT = 8;
        public const Byte C2M_ADVENTURER_TRANSFERREDTRACE = 9;
        public const Byte M2C_ADVENTURER_TRANSFERREDTRACE_RESULT = 10;
        public const Byte C2M_ADVENTURER_ORDERDATA = 11;
        public const Byte M2C_ADVENTURER_ORDERDATA_RESULT = 12;
        /// <summary>
        /// Values 13 to 16 are server messages that have no C2M partner in this list.
        /// </summary>
        public const Byte M2C_GROUP_MEMBER_CHANGE = 13;
        /// <summary>
        /// This value differs from M2C_ADVENTURER_TRANSFERREDTRACE_RESULT (10), even though the two
        /// names differ only by that suffix.
        /// </summary>
        public const Byte M2C_ADVENTURER_TRANSFERREDTRACE = 14;
        public const Byte M2C_ADVENTURER_ATTACKQUEST = 15;
        public const Byte M2C_ADVENTURER_LEADER = 16;
    }
}
