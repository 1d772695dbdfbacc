/*
 * Packs and unpacks the request that gives a guild member a post, carried as the byte cType.
 * DefaultPack and DefaultUnpack each wrap PackMembers or UnpackMembers and add an optional 32-bit
 * ID header. Data receives the packed bytes, and UnpackedIndex receives the reader's final
 * position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Sets a member's post (cType as in M2C_DB_GUILDMEMBER_DATA).
    /// </summary>
    public class C2M_MemberTypeSet : ProtocolBase
    {
        public long lGuildID;
        /// <summary>
        /// Defaults to an empty string, not null, so a message whose invite code is never set still
        /// carries a string value.
        /// </summary>
        public string pInviteCode = string.Empty;
        public byte cType;

        public C2M_MemberTypeSet()
        {
            ID = ProtocolID.C2M_MemberTypeSet;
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
            packer.Pack_int64(lGuildID);
            packer.Pack_string(pInviteCode);
            packer.Pack_byte(cType);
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
            // Fields are read in exactly the order PackMembers wrote them: guild ID, invite code,
            // then cType.
            lGuildID = Unpacker.Get_int64();
            pInviteCode = Unpacker.Get_string();
            cType = Unpacker.Get_byte();
        }
    }
}
