/*
 * Wraps a single guild message record for the wire. It packs the base members and then the record,
 * and unpacks them back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_PostGuildMsg.
    /// </summary>
    public class M2C_PostGuildMsg : ProtocolBase
    {
        /// <summary>
        /// Created empty so the reply can be packed before a message is assigned. After unpacking,
        /// it refers to the newly read record.
        /// </summary>
        public M2C_DB_GUILDMSG_DATA GuildMsg = new M2C_DB_GUILDMSG_DATA();

        public M2C_PostGuildMsg()
        {
            ID = ProtocolID.M2C_PostGuildMsg;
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
            // Passes false, as UnpackMembers does to GetProtocolBase. Changing one call without
            // the other risks reading the record differently from how it was written.
            packer.PackProtocolBase(GuildMsg, false);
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
            GuildMsg = Unpacker.GetProtocolBase<M2C_DB_GUILDMSG_DATA>(false);
        }
    }
}
