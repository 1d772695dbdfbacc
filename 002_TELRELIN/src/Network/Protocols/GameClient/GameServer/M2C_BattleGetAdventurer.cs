/*
 * Serializes a battle's adventurer winnings as four parallel arrays after the ProtocolBase part.
 * DefaultPack optionally writes the protocol id, then calls PackMembers and stores the bytes in
 * Data. DefaultUnpack does the reverse and records in UnpackedIndex how far it read.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Adventurers won in a battle. The arrays run in parallel; a zero uAdventurerID is no
    /// adventurer and takes no unique id.
    /// </summary>
    public class M2C_BattleGetAdventurer : ProtocolBase
    {
        /// <summary>
        /// Each array starts empty, so a message with nothing set packs four empty lists rather
        /// than nulls.
        /// </summary>
        public long[] lUniqID = new long[0];
        public uint[] uAdventurerID = new uint[0];
        public byte[] cRank = new byte[0];
        public uint[] uPeculiarity = new uint[0];

        public M2C_BattleGetAdventurer()
        {
            ID = ProtocolID.M2C_BattleGetAdventurer;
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
            // The arrays are written in the order unique id, adventurer id, rank, peculiarity, and
            // UnpackMembers must read them back in that same order.
            packer.PackArray(lUniqID);
            packer.PackArray(uAdventurerID);
            packer.PackArray(cRank);
            packer.PackArray(uPeculiarity);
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
            // Each array is taken as it comes and their lengths are never compared. Code that
            // pairs lUniqID[i] with uAdventurerID[i] must check that i is in range of both.
            lUniqID = Unpacker.GetArray_int64();
            uAdventurerID = Unpacker.GetArray_uint32();
            cRank = Unpacker.GetArray_byte();
            uPeculiarity = Unpacker.GetArray_uint32();
        }
    }
}
