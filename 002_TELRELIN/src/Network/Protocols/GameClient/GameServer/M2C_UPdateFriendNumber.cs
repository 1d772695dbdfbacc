/*
 * Carries one 64-bit friend count. It is written with Pack_int64 after the base members and read
 * back with Get_int64, so values beyond the 32-bit range survive.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_UpdateFriendNumber.
    /// </summary>
    public class M2C_UPdateFriendNumber : ProtocolBase
    {
        /// <summary>
        /// A signed long, so it must be packed and read as int64 on both sides; a 32-bit read would
        /// leave the reader out of step.
        /// </summary>
        public long lFriendNumber;

        public M2C_UPdateFriendNumber()
        {
            ID = ProtocolID.M2C_UPdateFriendNumber;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Data is replaced with a new buffer on each call.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lFriendNumber);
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
            lFriendNumber = Unpacker.Get_int64();
        }
    }
}
