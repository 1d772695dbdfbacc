/*
 * Asks to delete a guild post or one of its replies. It sends three signed 64-bit ids, guild, post
 * and unique id, in that order. Since all three share a type, swapping two of them in only one
 * member method would still read without error but target the wrong message.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Deletes a guild post (lUniqueID == lPostID) or one reply to it.
    /// </summary>
    public class C2M_DelMsg : ProtocolBase
    {
        public long lGuildID;
        public long lPostID;
        /// <summary>
        /// Example: lPostID 12 with lUniqueID 12 targets post 12 itself, while lPostID 12 with
        /// lUniqueID 30 targets reply 30 under post 12.
        /// </summary>
        public long lUniqueID;

        public C2M_DelMsg()
        {
            ID = ProtocolID.C2M_DelMsg;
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
            packer.Pack_int64(lPostID);
            packer.Pack_int64(lUniqueID);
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
            lPostID = Unpacker.Get_int64();
            lUniqueID = Unpacker.Get_int64();
        }
    }
}
