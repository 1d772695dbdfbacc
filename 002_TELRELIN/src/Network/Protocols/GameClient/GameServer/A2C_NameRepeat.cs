/*
 * Answers a name check with one boolean, packed after the base class's members. The ID goes first
 * only when DefaultPack is called with packID true. DefaultUnpack must then be called with the
 * matching unpackID, or every later field is read from the wrong offset.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2A_NameRepeat.
    /// </summary>
    public class A2C_NameRepeat : ProtocolBase
    {
        /// <summary>
        /// Defaults to false until it is set or unpacked.
        /// </summary>
        public bool bIsRepeat;

        public A2C_NameRepeat()
        {
            ID = ProtocolID.A2C_NameRepeat;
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
            packer.Pack_boolean(bIsRepeat);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the unpacker's position after the boolean has been read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bIsRepeat = Unpacker.Get_boolean();
        }
    }
}
