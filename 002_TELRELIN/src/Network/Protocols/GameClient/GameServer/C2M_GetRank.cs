/*
 * Moves the one-byte selector cType between the object and a byte buffer. Packing writes an
 * optional 32-bit protocol ID, then the base members, then the byte, and keeps the buffer in Data.
 * Unpacking reads in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Asks for one ranking, chosen by cType.
    /// </summary>
    public class C2M_GetRank : ProtocolBase
    {
        /// <summary>
        /// A single byte, so only values 0 to 255 fit; nothing here checks which values are
        /// meaningful.
        /// </summary>
        public byte cType;

        public C2M_GetRank()
        {
            ID = ProtocolID.C2M_GetRank;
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
            // Read last, matching the Pack_byte call in PackMembers.
            cType = Unpacker.Get_byte();
        }
    }
}
