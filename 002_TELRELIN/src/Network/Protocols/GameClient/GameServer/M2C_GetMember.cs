/*
 * Returns a guild's members as an M2C_DB_GUILDMEMBER_DATA array, followed by nApplys as int32.
 * Both follow the optional id and base fields and are read back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetMember.
    /// </summary>
    public class M2C_GetMember : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so the reply can be packed even when no members are set.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
        /// <summary>
        /// Number of applicants waiting.
        /// </summary>
        public int nApplys;

        public M2C_GetMember()
        {
            ID = ProtocolID.M2C_GetMember;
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
            packer.PackArray(Members);
            // Packed after the member array, so a reader has to consume every member entry before
            // it reaches this count.
            packer.Pack_int32(nApplys);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Ends past nApplys.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
            nApplys = Unpacker.Get_int32();
        }
    }
}
