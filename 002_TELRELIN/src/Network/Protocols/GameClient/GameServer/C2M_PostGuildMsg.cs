/*
 * Packs and unpacks a guild board write, which is either a new post or a reply. PackMembers writes
 * the guild ID, post ID, title, content and the bIsPost flag in that order, and UnpackMembers
 * reads them back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Writes a guild post (bIsPost, lPostID 0) or a reply to post lPostID.
    /// </summary>
    public class C2M_PostGuildMsg : ProtocolBase
    {
        public long lGuildID;
        /// <summary>
        /// Left at 0 when bIsPost is true; for a reply it names the post being answered.
        /// </summary>
        public long lPostID;
        public string pTitle = string.Empty;
        /// <summary>
        /// Title and content start empty rather than null, so a reply that sets only content still
        /// has a title string to pack.
        /// </summary>
        public string pContent = string.Empty;
        public bool bIsPost;

        public C2M_PostGuildMsg()
        {
            ID = ProtocolID.C2M_PostGuildMsg;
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
            packer.Pack_string(pTitle);
            packer.Pack_string(pContent);
            packer.Pack_boolean(bIsPost);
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
            pTitle = Unpacker.Get_string();
            pContent = Unpacker.Get_string();
            bIsPost = Unpacker.Get_boolean();
        }
    }
}
