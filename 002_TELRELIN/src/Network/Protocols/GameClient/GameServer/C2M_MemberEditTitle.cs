/*
 * Packs a guild ID and two strings, pInviteCode and pTitle, and reads them back. DefaultPack
 * writes the optional 32-bit protocol ID, the base members, lGuildID, pInviteCode and pTitle into
 * Data. DefaultUnpack follows that order and saves where it stopped in UnpackedIndex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Sets a member's title.
    /// </summary>
    public class C2M_MemberEditTitle : ProtocolBase
    {
        public long lGuildID;
        /// <summary>
        /// Both strings start empty rather than null; unpacking overwrites them.
        /// </summary>
        public string pInviteCode = string.Empty;
        public string pTitle = string.Empty;

        public C2M_MemberEditTitle()
        {
            ID = ProtocolID.C2M_MemberEditTitle;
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
            // Order matters here: both fields are strings, so swapping these writes without
            // swapping the reads would silently exchange the code and the title.
            packer.Pack_string(pTitle);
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
            lGuildID = Unpacker.Get_int64();
            pInviteCode = Unpacker.Get_string();
            pTitle = Unpacker.Get_string();
        }
    }
}
