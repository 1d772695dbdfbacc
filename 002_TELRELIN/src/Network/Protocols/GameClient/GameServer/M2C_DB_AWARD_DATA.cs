/*
 * Serializes one finished award as its id followed by its finish time, after the ProtocolBase
 * part. DefaultPack and DefaultUnpack write or read the protocol id in front when asked.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A finished award (achievement or daily task).
    /// </summary>
    public class M2C_DB_AWARD_DATA : ProtocolBase
    {
        public uint uAwardID;
        /// <summary>
        /// Ticks when the award was finished.
        /// </summary>
        public long lFinishTime;

        public M2C_DB_AWARD_DATA()
        {
            ID = ProtocolID.M2C_DB_AWARD_DATA;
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
            packer.Pack_uint32(uAwardID);
            // The finish time is written as a signed 64-bit value, the same width as a .NET
            // DateTime tick count.
            packer.Pack_int64(lFinishTime);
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
            uAwardID = Unpacker.Get_uint32();
            // The id must be read before the time here, because PackMembers writes them in that
            // order and nothing on the wire labels either value.
            lFinishTime = Unpacker.Get_int64();
        }
    }
}
