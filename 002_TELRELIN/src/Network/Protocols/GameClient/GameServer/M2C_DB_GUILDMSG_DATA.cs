/*
 * Serializes a guild board message: its two ids, the author's name and picture, title, body and
 * post time. PackMembers writes these after the ProtocolBase part in that order, and UnpackMembers
 * reads them back the same way. DefaultPack and DefaultUnpack write or read the protocol id in
 * front when asked.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A guild board post or reply. A post has lUniqueID == lPostID; a reply carries the post's
    /// lPostID and its own lUniqueID.
    /// </summary>
    public class M2C_DB_GUILDMSG_DATA : ProtocolBase
    {
        /// <summary>
        /// For example, a post with id 7 has lUniqueID 7 and lPostID 7, while a reply to it with id
        /// 9 has lUniqueID 9 and lPostID 7. Comparing the two fields tells posts and replies apart.
        /// </summary>
        public long lUniqueID;
        public long lPostID;
        public string pPostName = string.Empty;
        public uint uPic;
        public string pPostTitle = string.Empty;
        public string pPostContent = string.Empty;
        public long lPostTime;

        public M2C_DB_GUILDMSG_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILDMSG_DATA;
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
            // The two ids are adjacent signed 64-bit values. Swapping them on only one side would
            // make posts look like replies on the other.
            packer.Pack_int64(lUniqueID);
            packer.Pack_int64(lPostID);
            packer.Pack_string(pPostName);
            packer.Pack_uint32(uPic);
            packer.Pack_string(pPostTitle);
            packer.Pack_string(pPostContent);
            packer.Pack_int64(lPostTime);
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
            lPostID = Unpacker.Get_int64();
            pPostName = Unpacker.Get_string();
            uPic = Unpacker.Get_uint32();
            pPostTitle = Unpacker.Get_string();
            pPostContent = Unpacker.Get_string();
            lPostTime = Unpacker.Get_int64();
        }
    }
}
