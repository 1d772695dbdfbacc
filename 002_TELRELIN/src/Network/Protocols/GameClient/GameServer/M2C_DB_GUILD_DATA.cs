/*
 * Serializes one guild's summary: id, name, emblem, level, member count, contribution, master
 * name, introduction, total territory and team boss number. PackMembers writes these after the
 * ProtocolBase part in that order, and UnpackMembers reads them back the same way. DefaultPack and
 * DefaultUnpack wrap both and handle the optional protocol id. The record is also packed nested
 * inside the guild creation reply.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A guild as listed, ranked and shown in detail.
    /// </summary>
    public class M2C_DB_GUILD_DATA : ProtocolBase
    {
        public long lUniqueID;
        public string pName = string.Empty;
        /// <summary>
        /// Guild emblem; the sprite name is the number.
        /// </summary>
        public uint uPic;
        /// <summary>
        /// Stored as a byte, so the guild level carried here runs from 0 to 255.
        /// </summary>
        public byte cLevel;
        public uint uMemberNumber;
        /// <summary>
        /// Guild contribution is unsigned 32-bit, unlike the signed 64-bit totals on the member
        /// record. Moving a member total into this field needs an explicit cast.
        /// </summary>
        public uint uContribution;
        public string pMasterName = string.Empty;
        public string pIntroduction = string.Empty;
        /// <summary>
        /// Territory is signed while its neighbours are unsigned. Both methods must keep using the
        /// matching Pack_int32 and Get_int32.
        /// </summary>
        public int nTotalTerritory;
        public uint uTeamBossNumber;

        public M2C_DB_GUILD_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILD_DATA;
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
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(pName);
            packer.Pack_uint32(uPic);
            packer.Pack_byte(cLevel);
            packer.Pack_uint32(uMemberNumber);
            packer.Pack_uint32(uContribution);
            packer.Pack_string(pMasterName);
            packer.Pack_string(pIntroduction);
            packer.Pack_int32(nTotalTerritory);
            packer.Pack_uint32(uTeamBossNumber);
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
            lUniqueID = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            uPic = Unpacker.Get_uint32();
            cLevel = Unpacker.Get_byte();
            uMemberNumber = Unpacker.Get_uint32();
            uContribution = Unpacker.Get_uint32();
            pMasterName = Unpacker.Get_string();
            pIntroduction = Unpacker.Get_string();
            nTotalTerritory = Unpacker.Get_int32();
            uTeamBossNumber = Unpacker.Get_uint32();
        }
    }
}
