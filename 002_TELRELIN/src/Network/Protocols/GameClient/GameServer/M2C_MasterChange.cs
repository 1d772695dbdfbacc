/*
 * Serialises a guild master change as three nested records in order: the guild, then two member
 * records of the same type. The base class's members come ahead of them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_MasterChange: the guild, the player's own record and the new master's.
    /// </summary>
    public class M2C_MasterChange : ProtocolBase
    {
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        /// <summary>
        /// Member and NewMaster share one type, so only their position in the stream tells them
        /// apart. Swapping the two reads in UnpackMembers would silently exchange them.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
        public M2C_DB_GUILDMEMBER_DATA NewMaster = new M2C_DB_GUILDMEMBER_DATA();

        public M2C_MasterChange()
        {
            ID = ProtocolID.M2C_MasterChange;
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
            packer.PackProtocolBase(Guild, false);
            packer.PackProtocolBase(Member, false);
            // Must stay after Member: the reader assigns the second record to Member and the third
            // to NewMaster purely by order.
            packer.PackProtocolBase(NewMaster, false);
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
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            NewMaster = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
    }
}
