/*
 * Packs and unpacks the request that takes the award of a finished guild boss fight. Two 64-bit
 * values travel after the base members: the boss ID first, then the guild ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Takes the award of a finished guild boss fight.
    /// </summary>
    public class C2M_SaveTeamBossAward : ProtocolBase
    {
        public long lBossID;
        /// <summary>
        /// Unlike C2M_ReadPost and C2M_PostGuildMsg, the guild ID comes second here; UnpackMembers
        /// follows the same boss-then-guild order.
        /// </summary>
        public long lGuildID;

        public C2M_SaveTeamBossAward()
        {
            ID = ProtocolID.C2M_SaveTeamBossAward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The header is written only when packID is true; without it, Data holds just the
                // base members and the two IDs.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lBossID);
            packer.Pack_int64(lGuildID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lBossID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
        }
    }
}
