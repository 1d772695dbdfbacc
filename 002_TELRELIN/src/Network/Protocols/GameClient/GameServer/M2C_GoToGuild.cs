/*
 * Moves a one-byte guild fetch type and a list of guild records across the wire, after whatever
 * the base class packs. The byte is written first and the array second.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GoToGuild.
    /// </summary>
    public class M2C_GoToGuild : ProtocolBase
    {
        /// <summary>
        /// Passed through as a raw byte; this class gives its values no meaning.
        /// </summary>
        public byte cGuildGetType;
        public M2C_DB_GUILD_DATA[] Guilds = new M2C_DB_GUILD_DATA[0];

        public M2C_GoToGuild()
        {
            ID = ProtocolID.M2C_GoToGuild;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Data holds the finished buffer. With packID false, the buffer starts directly at the
            // base members, so the receiver must call DefaultUnpack with unpackID false as well.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cGuildGetType);
            packer.PackArray(Guilds);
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
            Guilds = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILD_DATA>();
        }
    }
}
