/*
 * Packs and unpacks the request that marks a story as seen. After the base members it carries the
 * unsigned 32-bit story ID and then the bIsInBattle flag, in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Marks a story as seen.
    /// </summary>
    public class C2M_SaveStory : ProtocolBase
    {
        /// <summary>
        /// Unsigned, unlike the signed 64-bit IDs in the guild messages, so it is packed with
        /// Pack_uint32 and read with Get_uint32.
        /// </summary>
        public uint uStoryID;
        public bool bIsInBattle;

        public C2M_SaveStory()
        {
            ID = ProtocolID.C2M_SaveStory;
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
            packer.Pack_uint32(uStoryID);
            packer.Pack_boolean(bIsInBattle);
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
            uStoryID = Unpacker.Get_uint32();
            bIsInBattle = Unpacker.Get_boolean();
        }
    }
}
