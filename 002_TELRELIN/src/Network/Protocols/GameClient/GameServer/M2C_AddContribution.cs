/*
 * Packs and unpacks the message holding contribution the player has earned for the guild. Its only
 * field, a signed 64-bit amount, follows the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Contribution the player has earned for the guild.
    /// </summary>
    public class M2C_AddContribution : ProtocolBase
    {
        /// <summary>
        /// Because the field is a signed 64-bit value, its type allows a negative amount, and
        /// packing and unpacking pass it through with no range check.
        /// </summary>
        public long lAddContribution;

        public M2C_AddContribution()
        {
            ID = ProtocolID.M2C_AddContribution;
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
            packer.Pack_int64(lAddContribution);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // When the header is read, ID takes the value from the buffer instead of the one
                // the constructor gave it.
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAddContribution = Unpacker.Get_int64();
        }
    }
}
