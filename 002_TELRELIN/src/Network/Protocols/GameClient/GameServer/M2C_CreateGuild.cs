/*
 * Carries the result of creating a guild: two flags, a message, the guild record and the creator's
 * member record. PackMembers writes them after the ProtocolBase part in that order, and
 * UnpackMembers reads them back in the same order. Both nested records are packed and read with
 * the same false flag.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_CreateGuild.
    /// </summary>
    public class M2C_CreateGuild : ProtocolBase
    {
        /// <summary>
        /// The two flags are single booleans packed back to back. Swapping bIsCreate and bIsSuccess
        /// in one method but not the other would silently swap their meaning on the receiving side.
        /// </summary>
        public bool bIsCreate;
        public bool bIsSuccess;
        public string pMsg = string.Empty;
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

        public M2C_CreateGuild()
        {
            ID = ProtocolID.M2C_CreateGuild;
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
            packer.Pack_boolean(bIsSuccess);
            packer.Pack_string(pMsg);
            packer.PackProtocolBase(Guild, false);
            packer.PackProtocolBase(Member, false);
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
            bIsSuccess = Unpacker.Get_boolean();
            pMsg = Unpacker.Get_string();
            // The nested records returned here replace the default instances created at
            // construction.
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
    }
}
