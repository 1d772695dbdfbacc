/*
 * Describes one territory as a nested message: the holding guild's name and picture number, then
 * two signed scores. M2C_RequestTerritory packs an array of these. PackMembers and UnpackMembers
 * must keep the order string, uint32, int32, int32.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// One guild territory: who holds it and the scores.
    /// </summary>
    public class M2C_TerritoryData : ProtocolBase
    {
        /// <summary>
        /// Empty while no guild holds it.
        /// </summary>
        public string pOwnGuildName = string.Empty;
        public uint uOwnGuildPic;
        /// <summary>
        /// Both scores are signed, so values below zero survive the round trip, unlike
        /// uOwnGuildPic.
        /// </summary>
        public int nSelfScore;
        public int nLeadScore;

        public M2C_TerritoryData()
        {
            ID = ProtocolID.M2C_TerritoryData;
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
            // The string comes first, and its packed length varies, which moves the three numbers
            // after it. These four lines must therefore stay in this order on both sides.
            packer.Pack_string(pOwnGuildName);
            packer.Pack_uint32(uOwnGuildPic);
            packer.Pack_int32(nSelfScore);
            packer.Pack_int32(nLeadScore);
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
            pOwnGuildName = Unpacker.Get_string();
            uOwnGuildPic = Unpacker.Get_uint32();
            nSelfScore = Unpacker.Get_int32();
            // This is the last field read, so UnpackedIndex ends just after nLeadScore.
            nLeadScore = Unpacker.Get_int32();
        }
    }
}
