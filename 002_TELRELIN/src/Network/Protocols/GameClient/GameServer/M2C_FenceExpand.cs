/*
 * Replies to a fence expansion with the amount the limit grew by, nLimitAdd as int32, and the
 * points spent, lPoint as int64, after the optional id and base fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_FenceExpand.
    /// </summary>
    public class M2C_FenceExpand : ProtocolBase
    {
        /// <summary>
        /// Packed as a 32-bit value, unlike lPoint, which is 64-bit; changing either type means
        /// changing both its Pack and its Get call.
        /// </summary>
        public int nLimitAdd;
        /// <summary>
        /// Points spent.
        /// </summary>
        public long lPoint;

        public M2C_FenceExpand()
        {
            ID = ProtocolID.M2C_FenceExpand;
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
            packer.Pack_int32(nLimitAdd);
            packer.Pack_int64(lPoint);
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
            nLimitAdd = Unpacker.Get_int32();
            // Read as int64 to match Pack_int64 above; reading it with Get_int32 would not match
            // what was written.
            lPoint = Unpacker.Get_int64();
        }
    }
}
