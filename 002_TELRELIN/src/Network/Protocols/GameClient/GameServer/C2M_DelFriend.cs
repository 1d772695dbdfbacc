/*
 * Asks to remove a friend, sending the user's id and the friend's id as two strings. Both ids are
 * strings here, not numbers, and they travel in the order user then friend. Swapping them in only
 * one of PackMembers or UnpackMembers would quietly exchange the two ids.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Removes a friend.
    /// </summary>
    public class C2M_DelFriend : ProtocolBase
    {
        /// <summary>
        /// Both ids start empty, so an unset one packs as an empty string.
        /// </summary>
        public string pUserID = string.Empty;
        public string pFriendID = string.Empty;

        public C2M_DelFriend()
        {
            ID = ProtocolID.C2M_DelFriend;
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
            packer.Pack_string(pUserID);
            packer.Pack_string(pFriendID);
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
            pUserID = Unpacker.Get_string();
            // Read second, matching its place in PackMembers.
            pFriendID = Unpacker.Get_string();
        }
    }
}
