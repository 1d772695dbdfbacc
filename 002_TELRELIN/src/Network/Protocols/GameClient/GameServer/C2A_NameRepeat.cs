/*
 * Sends a character name to be checked, and A2C_NameRepeat answers it. The name is the only field,
 * written as one string after the base members. The protocol ID is placed in front only when
 * packID is true.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Asks whether a character name is taken.
    /// </summary>
    public class C2A_NameRepeat : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so packing before it is set asks about an empty name.
        /// </summary>
        public string pName = string.Empty;

        public C2A_NameRepeat()
        {
            ID = ProtocolID.C2A_NameRepeat;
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
            packer.Pack_string(pName);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the unpacker's position once the name has been read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pName = Unpacker.Get_string();
        }
    }
}
