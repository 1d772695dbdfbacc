/*
 * Sends back one adventurer's data when its exploration is called off. The adventurer record is
 * nested through PackProtocolBase and GetProtocolBase with the flag false, inside the usual
 * optional id and base fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// An adventurer's exploring was called off.
    /// </summary>
    public class M2C_ExploreCancel : ProtocolBase
    {
        /// <summary>
        /// A fresh default record, so a reply packed without filling it still has an object to
        /// write.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA adventurerData = new M2C_DB_ADVENTURER_DATA();

        public M2C_ExploreCancel()
        {
            ID = ProtocolID.M2C_ExploreCancel;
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
            packer.PackProtocolBase(adventurerData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // Reading the id here assumes the sender packed with packID true.
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Overwrites the field with the record read from the stream.
            adventurerData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
        }
    }
}
