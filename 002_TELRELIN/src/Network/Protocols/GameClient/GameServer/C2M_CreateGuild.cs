/*
 * Carries the fields for either creating a guild or editing one, chosen by bIsCreate. Every field
 * is packed in both cases, in the order flag, guild id, name, introduction, picture. The layout is
 * therefore the same for both actions, and UnpackMembers reads it without looking at the flag
 * first.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Creates a guild, or edits the player's guild when bIsCreate is false.
    /// </summary>
    public class C2M_CreateGuild : ProtocolBase
    {
        /// <summary>
        /// Example: true with any lGuildID creates a guild, while false with lGuildID 42 edits
        /// guild 42.
        /// </summary>
        public bool bIsCreate;
        /// <summary>
        /// The guild to edit; unused when creating.
        /// </summary>
        public long lGuildID;
        public string pGuildName = string.Empty;
        public string pGuildIntroduction = string.Empty;
        /// <summary>
        /// Unsigned 32-bit picture value, packed last.
        /// </summary>
        public uint uGuildPic;

        public C2M_CreateGuild()
        {
            ID = ProtocolID.C2M_CreateGuild;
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
            packer.Pack_boolean(bIsCreate);
            // Sent even when creating, so the field's bytes are always present.
            packer.Pack_int64(lGuildID);
            packer.Pack_string(pGuildName);
            packer.Pack_string(pGuildIntroduction);
            packer.Pack_uint32(uGuildPic);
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
            bIsCreate = Unpacker.Get_boolean();
            lGuildID = Unpacker.Get_int64();
            pGuildName = Unpacker.Get_string();
            pGuildIntroduction = Unpacker.Get_string();
            uGuildPic = Unpacker.Get_uint32();
        }
    }
}
