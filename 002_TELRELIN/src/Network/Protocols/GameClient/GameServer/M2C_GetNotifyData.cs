/*
 * Sends a list of uint32 minute offsets after the optional id and base fields. The list is written
 * with PackArray and read with GetArray_uint32.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetNotifyData: minutes until each notification.
    /// </summary>
    public class M2C_GetNotifyData : ProtocolBase
    {
        /// <summary>
        /// Starts empty; being uint32, no entry can carry a negative offset.
        /// </summary>
        public uint[] uTimeDiffMinute = new uint[0];

        public M2C_GetNotifyData()
        {
            ID = ProtocolID.M2C_GetNotifyData;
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
            // The array is the whole body after the base fields.
            packer.PackArray(uTimeDiffMinute);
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
            // The new array replaces the old one, whatever its length was.
            uTimeDiffMinute = Unpacker.GetArray_uint32();
        }
    }
}
