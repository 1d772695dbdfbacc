/*
 * Reports the story ids saved by a fast save, plus three 64-bit totals: lAddCrystals, lReputations
 * and lFreePoints. The body is the base fields, the Storys array, then the three longs in that
 * fixed order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_FastSaveStory.
    /// </summary>
    public class M2C_FastSaveStory : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so an untouched reply packs an empty list.
        /// </summary>
        public uint[] Storys = new uint[0];
        public long lAddCrystals;
        public long lReputations;
        public long lFreePoints;

        public M2C_FastSaveStory()
        {
            ID = ProtocolID.M2C_FastSaveStory;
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
            packer.PackArray(Storys);
            // The three int64 values are read back by position, so their order here must match the
            // three reads in UnpackMembers; swapping two lines would silently exchange, for
            // example, crystals and reputations.
            packer.Pack_int64(lAddCrystals);
            packer.Pack_int64(lReputations);
            packer.Pack_int64(lFreePoints);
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
            Storys = Unpacker.GetArray_uint32();
            lAddCrystals = Unpacker.Get_int64();
            lReputations = Unpacker.Get_int64();
            // This is the last field read, so UnpackedIndex ends right after lFreePoints.
            lFreePoints = Unpacker.Get_int64();
        }
    }
}
