/*
 * Packs and unpacks the reply to C2M_AddTeamBossPoint: a nested guild member record followed by
 * the points spent. The member is packed with PackProtocolBase and read with GetProtocolBase, both
 * passing false for the ID flag. The two calls must agree, or the nested record and lNeedPoint are
 * misread.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_AddTeamBossPoint.
    /// </summary>
    public class M2C_AddTeamBossPoint : ProtocolBase
    {
        /// <summary>
        /// Reassigned on unpack from GetProtocolBase rather than filled in place.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
        /// <summary>
        /// Points spent on the attempt.
        /// </summary>
        public long lNeedPoint;

        public M2C_AddTeamBossPoint()
        {
            ID = ProtocolID.M2C_AddTeamBossPoint;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(Member, false);
            packer.Pack_int64(lNeedPoint);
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
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            lNeedPoint = Unpacker.Get_int64();
        }
    }
}
