/*
 * Carries two 64-bit identifiers, lPostID and lUniqueID, back to the client after a message
 * deletion. PackMembers and UnpackMembers must list the fields in the same order, base fields
 * first, because the reader takes values by position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_DelMsg.
    /// </summary>
    public class M2C_DelMsg : ProtocolBase
    {
        public long lPostID;
        public long lUniqueID;

        public M2C_DelMsg()
        {
            ID = ProtocolID.M2C_DelMsg;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Data is replaced, not appended to, on each call.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // lPostID is written before lUniqueID; swapping either line alone would make the other
            // side read the two values into the wrong fields.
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
            lPostID = Unpacker.Get_int64();
            lUniqueID = Unpacker.Get_int64();
        }
    }
}
