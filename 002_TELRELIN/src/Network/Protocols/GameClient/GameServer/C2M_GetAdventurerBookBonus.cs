/*
 * Carries one 32-bit book ID between a byte buffer and the uBookID field. Packing writes the
 * protocol ID first when asked, then the base members, then the book ID. Unpacking reads in that
 * same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Takes the bonus of a completed adventurer book entry.
    /// </summary>
    public class C2M_GetAdventurerBookBonus : ProtocolBase
    {
        /// <summary>
        /// Written and read as an unsigned 32-bit value, so its range is 0 to 4294967295.
        /// </summary>
        public uint uBookID;

        public C2M_GetAdventurerBookBonus()
        {
            ID = ProtocolID.C2M_GetAdventurerBookBonus;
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
            packer.Pack_uint32(uBookID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // The unpacker's Index after the last read is kept so the caller can see how far into
            // UnpackData this message reached.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uBookID = Unpacker.Get_uint32();
        }
    }
}
