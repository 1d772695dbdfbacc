/*
 * Packs a contribution request, a 64-bit guild ID followed by a one-byte type, and reads it back.
 * DefaultPack writes the optional 32-bit protocol ID, the base members, then lGuild and cType into
 * Data. DefaultUnpack reads them in the same order and notes where it stopped.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Contributes to the guild; cType 1 pays crystals, 2 pays points.
    /// </summary>
    public class C2M_GuildContribution : ProtocolBase
    {
        public long lGuild;
        /// <summary>
        /// Any byte from 0 to 255 is packed; nothing here limits it to particular values.
        /// </summary>
        public byte cType;

        public C2M_GuildContribution()
        {
            ID = ProtocolID.C2M_GuildContribution;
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
            packer.Pack_int64(lGuild);
            packer.Pack_byte(cType);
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
            lGuild = Unpacker.Get_int64();
            // Read after lGuild; swapping these two reads would mix the type byte into the guild
            // ID.
            cType = Unpacker.Get_byte();
        }
    }
}
