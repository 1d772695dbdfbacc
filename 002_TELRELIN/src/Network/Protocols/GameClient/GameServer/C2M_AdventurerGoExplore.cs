/*
 * Tells the game server which adventurer to send on which exploration. The adventurer id is a
 * signed 64-bit value and the exploration id an unsigned 32-bit one, written in that order.
 * UnpackMembers reads them in the same order, so the two lists must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Sends an adventurer out exploring.
    /// </summary>
    public class C2M_AdventurerGoExplore : ProtocolBase
    {
        /// <summary>
        /// Signed 64-bit, unlike uAdventurerID in C2A_CreateCharacter, which is an unsigned 32-bit
        /// value.
        /// </summary>
        public long lAdventurerID;
        public uint uExploreID;

        public C2M_AdventurerGoExplore()
        {
            ID = ProtocolID.C2M_AdventurerGoExplore;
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
            packer.Pack_int64(lAdventurerID);
            packer.Pack_uint32(uExploreID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Position just past uExploreID.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAdventurerID = Unpacker.Get_int64();
            uExploreID = Unpacker.Get_uint32();
        }
    }
}
