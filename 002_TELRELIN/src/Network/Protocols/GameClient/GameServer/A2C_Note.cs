/*
 * Delivers a note id and a list of string parameters from the account server. PackMembers writes
 * the id as an unsigned 32-bit value and then the array. UnpackMembers reads them back in that
 * same order, so swapping either pair on one side would misread the message.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A notice from the account server: a _STRINGDATA_ id and the values for its format string.
    /// </summary>
    public class A2C_Note : ProtocolBase
    {
        public uint uNoteID;
        /// <summary>
        /// Empty rather than null by default, so a note with no values packs an empty array.
        /// </summary>
        public string[] Params = new string[0];

        public A2C_Note()
        {
            ID = ProtocolID.A2C_Note;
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
            packer.Pack_uint32(uNoteID);
            packer.PackArray(Params);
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
            uNoteID = Unpacker.Get_uint32();
            // Replaces the array as a whole; the old contents are not merged.
            Params = Unpacker.GetArray_string();
        }
    }
}
