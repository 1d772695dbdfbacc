/*
 * Returns a list of story ids as a uint32 array after the optional id and base fields, read back
 * with GetArray_uint32.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetStory: the unlocked story ids.
    /// </summary>
    public class M2C_GetStory : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so a player with no stories still gets an empty list.
        /// </summary>
        public uint[] Story = new uint[0];

        public M2C_GetStory()
        {
            ID = ProtocolID.M2C_GetStory;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Skipped when packID is false, in which case DefaultUnpack must be called with
                // unpackID false too.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(Story);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Marks where reading stopped, after Story.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Story = Unpacker.GetArray_uint32();
        }
    }
}
