/*
 * Carries a batch of adventurer book records, each a nested ProtocolBase. They are packed as one
 * array after the base members and rebuilt with GetArray_ProtocolBase at the same spot.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Adventurer book entries that changed.
    /// </summary>
    public class M2C_UpdateAdventurerBook : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so a message with no entries still packs an empty array rather than
        /// null.
        /// </summary>
        public M2C_DB_ADVENTURERBOOK_DATA[] dbBookData = new M2C_DB_ADVENTURERBOOK_DATA[0];

        public M2C_UpdateAdventurerBook()
        {
            ID = ProtocolID.M2C_UpdateAdventurerBook;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // With packID true the ID goes first, so the receiver must unpack with unpackID true.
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
            packer.PackArray(dbBookData);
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
            // Replaces the whole array; the new entries are not merged with what the object held
            // before.
            dbBookData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURERBOOK_DATA>();
        }
    }
}
