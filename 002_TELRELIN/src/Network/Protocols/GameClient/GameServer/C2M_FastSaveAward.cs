/*
 * Claims finished awards in one request, sending two lists of unsigned 32-bit values, the normal
 * awards first and the activity awards second. Each list is written with PackArray and read back
 * with GetArray_uint32 in the same order. Swapping them on one side would file each list under the
 * other name.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Takes every finished award at once.
    /// </summary>
    public class C2M_FastSaveAward : ProtocolBase
    {
        /// <summary>
        /// Both lists start as empty arrays, so an untouched request packs two empty lists.
        /// </summary>
        public uint[] uNormalAward = new uint[0];
        public uint[] uActivityAward = new uint[0];

        public C2M_FastSaveAward()
        {
            ID = ProtocolID.C2M_FastSaveAward;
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
            packer.PackArray(uNormalAward);
            packer.PackArray(uActivityAward);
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
            // Each array is replaced by the one read, not appended to.
            uNormalAward = Unpacker.GetArray_uint32();
            uActivityAward = Unpacker.GetArray_uint32();
        }
    }
}
