/*
 * Serialises a guild list request of three fields: a one-byte mode, a name string and a flag.
 * DefaultPack writes an optional 32-bit protocol ID, then the base members, then the fields in
 * declared order, and stores the bytes in Data. DefaultUnpack reads them back in that same order
 * and records where it stopped.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Asks for the guild list, sorted or searched as cGuildGetType says.
    /// </summary>
    public class C2M_GoToGuild : ProtocolBase
    {
        /// <summary>
        /// One byte, 0 to 255; this class attaches no meaning to the values.
        /// </summary>
        public byte cGuildGetType;
        /// <summary>
        /// Searched name; empty for a plain list.
        /// </summary>
        public string GuildName = string.Empty;
        /// <summary>
        /// Packed last as a boolean, after the name.
        /// </summary>
        public bool bHaveGuild;

        public C2M_GoToGuild()
        {
            ID = ProtocolID.C2M_GoToGuild;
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
            packer.Pack_byte(cGuildGetType);
            packer.Pack_string(GuildName);
            packer.Pack_boolean(bHaveGuild);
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
            cGuildGetType = Unpacker.Get_byte();
            // Replaces the initial empty string with whatever string was read.
            GuildName = Unpacker.Get_string();
            bHaveGuild = Unpacker.Get_boolean();
        }
    }
}
