/*
 * Holds the friend identifier returned for a friend deletion and turns it into bytes or back.
 * Packing writes an optional uint32 id, the base class fields, then pFriendID, and unpacking reads
 * the same sequence.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_DelFriend.
    /// </summary>
    public class M2C_DelFriend : ProtocolBase
    {
        public string pFriendID = string.Empty;

        public M2C_DelFriend()
        {
            ID = ProtocolID.M2C_DelFriend;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // When packID is false the buffer starts directly with the base fields, so the
            // receiver must unpack with unpackID false as well or every field shifts.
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
            // Records where reading stopped, just past pFriendID.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pFriendID = Unpacker.Get_string();
        }
    }
}
